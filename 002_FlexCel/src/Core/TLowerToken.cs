using System;

namespace FlexCel.Core
{
	internal sealed class TLowerToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TLowerToken Instance = new TLowerToken();
		
		private TLowerToken() 
		{
		}

		/// <summary>
		/// Uses the current culture.
		/// </summary>
		protected override object Calc(string s)
		{
			return s.ToLower();
		}
	}
}
