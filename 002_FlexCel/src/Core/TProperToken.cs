using System;

namespace FlexCel.Core
{
	internal sealed class TProperToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TProperToken Instance = new TProperToken();
		
		private TProperToken() 
		{
		}

		/// <summary>
		/// Only letters count as word characters; digits and apostrophes start a new capital, so
		/// "o'neil 2nd" becomes "O'Neil 2Nd".
		/// </summary>
		protected override object Calc(string s)
		{
			char[] chars = s.ToCharArray();

			for(int i = 0; i < chars.Length; i++)
			{
				//If first char is not letter, use upper case.
				//If it is a letter, but prev char is letter, use lower case.
				//If it is a letter, but prev char is not letter, use upper case.
				if (i > 0 && char.IsLetter(chars[i - 1])) chars[i] = char.ToLower(chars[i]);
				else chars[i] = char.ToUpper(chars[i]);
			}
			return new string(chars);
		}
	}
}
