using System;

namespace FlexCel.Core
{
	internal sealed class TSinToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TSinToken Instance = new TSinToken();
		
		private TSinToken() 
		{
		}

		/// <summary>
		/// Takes radians, not degrees.
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Sin(x);
		}
	}
}
