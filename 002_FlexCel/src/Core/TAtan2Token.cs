using System;

namespace FlexCel.Core
{
	internal sealed class TAtan2Token: TNDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAtan2Token Instance = new TAtan2Token();
		
		private TAtan2Token(): base(2)
		{
		}

		/// <summary>
		/// Argument order is reversed from Math.Atan2, and a zero vector gives #DIV/0! instead of
		/// 0.
		/// </summary>
		protected override object Calc(double[] x)
		{
			if (x[0] == 0 && x[1] == 0) return TFlxFormulaErrorValue.ErrDiv0;
			return Math.Atan2(x[0], x[1]);
		}
	}
}
