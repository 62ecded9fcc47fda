using System;

namespace FlexCel.Core
{
	internal sealed class TSinhToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TSinhToken Instance = new TSinhToken();
		
		private TSinhToken() 
		{
		}

		/// <summary>
		/// Hyperbolic sine; large inputs overflow to infinity.
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Sinh(x);
		}
	}
}
