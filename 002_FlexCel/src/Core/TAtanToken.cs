using System;

namespace FlexCel.Core
{
	internal sealed class TAtanToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAtanToken Instance = new TAtanToken();
		
		private TAtanToken() 
		{
		}

		/// <summary>
		/// Result is in radians, within (-pi/2, pi/2).
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Atan(x);
		}
	}
}
