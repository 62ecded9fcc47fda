/*
 * Searches case-insensitively with wildcard matching and returns the 1-based position as a double.
 * The start position (only with three arguments), the text to search in and the text to find are
 * read in that order. Any of them may be an array, and both texts are uppercased. With no array
 * argument DoSearch runs once. Otherwise SetupArray builds the result, each cell whose items all
 * read gets its own uppercased DoSearch, and UnPack returns the result.
 */
using System;
using System.Globalization;

namespace FlexCel.Core
{
	internal sealed class TSearchToken: TBaseParsedToken 
	{
		/// <summary>
		/// Each call creates a new token, and no instance is shared.
		/// </summary>
		internal static TSearchToken Instance(int ArgCount)
		{
			return new TSearchToken(ArgCount);
		}

		private TSearchToken(int ArgCount): base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object[,] values1 = null, values2 = null, values3 = null;
			int start_num = 0;
			object e;
			if (FArgCount > 2)
			{
				e = GetUIntArgument(FTokenList, wi, ref start_num, out values1);
				if (e != null) return e;
			}
			else
			{
				start_num = 1;
			}
			

			string within_text = string.Empty; 
			e = GetStringArgument(FTokenList, wi, ref within_text, out values2);
			if (e != null) return e;
			if (within_text != null) within_text = within_text.ToUpper(CultureInfo.CurrentCulture); 

			string find_text = string.Empty; 
			e = GetStringArgument(FTokenList, wi, ref find_text, out values3);
			if (e != null) return e;
			if (find_text != null) find_text = find_text.ToUpper(CultureInfo.CurrentCulture); 
			
			if (values1 == null && values2 == null && values3 == null) return DoSearch(find_text, within_text, start_num);

			object[,] res;
			SetupArray(ref values1, ref values2, ref values3, start_num, within_text, find_text, out res);

			for (int i = 0; i < res.GetLength(0); i++)
				for (int j = 0; j < res.GetLength(1); j++)
				{
					if (GetUIntItem(ref res, ref values1, i,j, out start_num) && 
						GetStringItem(ref res, ref values2, i,j, out within_text))
					{
						// ToUpper() uses the current culture, matching the explicit culture used
						// in the single-value path.
						within_text = within_text.ToUpper(); //normally this cannot fail, as UpperToken uses the same criteria.
						if (GetStringItem(ref res, ref values3, i,j, out find_text))
						{
							find_text = find_text.ToUpper();
							res[i,j] = DoSearch(find_text, within_text, start_num);
						}
					}
				}

			return UnPack(res);
		}

		private static object DoSearch(string FindText, string WithinText, int start_num)
		{
			// The range rules match FIND: the start may be one past the end, and an empty find
			// text returns the start itself.
			if (start_num - 1 < 0 || start_num - 1 > WithinText.Length) return TFlxFormulaErrorValue.ErrValue;

			if (FindText.Length == 0) return (double)start_num;

			int index = TWildcardMatch.IndexOf(FindText, WithinText, start_num - 1);
			if (index >= 0) return (double)(index + 1);

			return TFlxFormulaErrorValue.ErrValue;
		}
	}
}
