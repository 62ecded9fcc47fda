using System;

namespace FlexCel.Core
{
	internal sealed class TRadiansToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TRadiansToken Instance = new TRadiansToken();
		
		private TRadiansToken() 
		{
		}

		/// <summary>
		/// Degrees to radians; 180 gives pi.
		/// </summary>
		protected override object Calc(double x)
		{
			return x * Math.PI / 180.0;
		}
	}
}
