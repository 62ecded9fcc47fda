using System;

namespace FlexCel.Core
{
	internal sealed class TAcoshToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAcoshToken Instance = new TAcoshToken();
		
		private TAcoshToken() 
		{
		}

		/// <summary>
		/// Below 1, the square root of x - 1 gives NaN, so a #NUM! error value is returned.
		/// </summary>
		protected override object Calc(double x)
		{
			if (x < 1) return TFlxFormulaErrorValue.ErrNum;
			return Math.Log(x + Math.Sqrt(x + 1) * Math.Sqrt(x - 1));
		}
	}
}
