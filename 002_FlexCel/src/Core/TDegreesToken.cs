using System;


namespace FlexCel.Core
{
	internal sealed class TDegreesToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TDegreesToken Instance = new TDegreesToken();
		
		private TDegreesToken() 
		{
		}

		/// <summary>
		/// Radians to degrees; pi gives 180.
		/// </summary>
		protected override object Calc(double x)
		{
			return x / Math.PI * 180.0;
		}
	}
}
