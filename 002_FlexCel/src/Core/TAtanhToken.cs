using System;

namespace FlexCel.Core
{
	internal sealed class TAtanhToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAtanhToken Instance = new TAtanhToken();
		
		private TAtanhToken() 
		{
		}

		/// <summary>
		/// Only valid inside (-1, 1); at the edges Log returns infinity.
		/// </summary>
		protected override object Calc(double x)
		{
			if (Math.Abs(x) >= 1) return TFlxFormulaErrorValue.ErrNum;
			return (Math.Log(1 + x) - Math.Log(1 - x)) / 2;
		}
	}
}
