using System;

namespace FlexCel.Core
{
	internal sealed class TCoshToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TCoshToken Instance = new TCoshToken();
		
		private TCoshToken() 
		{
		}

		/// <summary>
		/// Hyperbolic cosine; large inputs overflow to infinity.
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Cosh(x);
		}
	}
}
