using System;
using System.Globalization;

namespace FlexCel.Core
{
	internal sealed class TUpperToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TUpperToken Instance = new TUpperToken();
		
		private TUpperToken() 
		{
		}

		/// <summary>
		/// Uses the current culture, so the result can vary with locale.
		/// </summary>
		protected override object Calc(string s)
		{
			return s.ToUpper(CultureInfo.CurrentCulture);
		}
	}
}
