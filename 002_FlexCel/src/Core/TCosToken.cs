using System;

namespace FlexCel.Core
{
	internal sealed class TCosToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TCosToken Instance = new TCosToken();
		
		private TCosToken() 
		{
		}

		/// <summary>
		/// Takes radians, not degrees.
		/// </summary>
		protected override object Calc(double x)
		{
			return Math.Cos(x);
		}
	}
}
