using System.Collections.Generic;
using System.Text;

namespace FlexCel.Core
{
	internal sealed class TCleanToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TCleanToken Instance = new TCleanToken();
		
		private TCleanToken() 
		{
		}

		protected override object Calc(string s)
		{
			StringBuilder sb = new StringBuilder(s);
			// Walks backwards so that removing a character does not shift the ones still to be
			// checked.
			for (int i = s.Length - 1; i >= 0; i--)
			{
				// Removes only control characters below 32.
				if (sb[i] < ' ') sb.Remove(i, 1);
			}
			
			return sb.ToString();
		}
	}
}
