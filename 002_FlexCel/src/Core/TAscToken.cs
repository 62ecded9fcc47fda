using System;

namespace FlexCel.Core
{
	internal sealed class TAscToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TAscToken Instance = new TAscToken();
		
		private TAscToken() 
		{
		}

		/// <summary>
		/// Text comes back unchanged.
		/// </summary>
		protected override object Calc(string s)
		{
			//We will pass the string as it is, and make it work for both Single and Double byte.
			return s;
		}
	}
}
