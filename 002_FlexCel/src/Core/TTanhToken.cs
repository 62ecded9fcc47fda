using System;

namespace FlexCel.Core
{
	internal sealed class TTanhToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TTanhToken Instance = new TTanhToken();
		
		private TTanhToken() 
		{
		}

		/// <summary>
		/// Hyperbolic tangent; the result always lies within [-1, 1].
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Tanh(x);
		}
	}
}
