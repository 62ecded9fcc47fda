using System;

namespace FlexCel.Core
{
	internal sealed class TTrimToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TTrimToken Instance = new TTrimToken();
		
		private TTrimToken() 
		{
		}

		/// <summary>
		/// String.Trim removes every whitespace character at the ends, and each run of inner
		/// spaces becomes one space.
		/// </summary>
		protected override object Calc(string s)
		{
			string r = s.Trim(); //Excel docs say that only space characters are removed, but Excel implementation actually removes also \t \r and \n. We will trim the result for best compatibility.
			while (r.IndexOf("  ", StringComparison.Ordinal) >= 0) r = r.Replace("  ", " ");
			return r;
		}
	}
}
