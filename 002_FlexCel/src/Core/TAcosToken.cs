using System;

namespace FlexCel.Core
{
	internal sealed class TAcosToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAcosToken Instance = new TAcosToken();
		
		private TAcosToken() 
		{
		}

		/// <summary>
		/// Arccosine is defined only on [-1, 1], so anything outside gives #NUM!.
		/// </summary>
		protected override object Calc(double x)
		{
			if (Math.Abs(x) > 1.0) return TFlxFormulaErrorValue.ErrNum;
			
			return Math.Acos(x);
		}
	}
}
