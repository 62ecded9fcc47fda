using System;

namespace FlexCel.Core
{
	internal sealed class TAsinhToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAsinhToken Instance = new TAsinhToken();
		
		private TAsinhToken() 
		{
		}

		/// <summary>
		/// Inverse hyperbolic sine, ln(x + sqrt(x*x + 1)); it is defined for every x.
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Log(x + Math.Sqrt(1 + x * x));
		}
	}
}
