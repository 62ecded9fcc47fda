using System;

namespace FlexCel.Core
{
	internal sealed class TTanToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TTanToken Instance = new TTanToken();
		
		private TTanToken() 
		{
		}

		/// <summary>
		/// Takes radians; near odd multiples of pi/2 it returns very large values.
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Tan(x);
		}
	}
}
