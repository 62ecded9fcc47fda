/*
 * Replaces num_chars characters of a text, starting at 1-based start_num, with new text.
 * DoArguments collects the text, two UInt numbers and the new text, then calls DoOneArg.
 */
using System;

namespace FlexCel.Core
{
	internal sealed class TReplaceToken: TBaseParsedToken 
	{
		internal static readonly TReplaceToken Instance = new TReplaceToken();
		
		private TReplaceToken(): base(4)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object[] Values = new object[4] {String.Empty, 0, 0, string.Empty};
			return DoArguments(FTokenList, wi, FArgCount, ref Values, new TArgType[]{TArgType.String, TArgType.UInt, TArgType.UInt, TArgType.String}, false);
		}

		protected override object DoOneArg(object[] Values)
		{
			string old_text = (string)Values[0];
			int start_num = (int)Values[1];
			int num_chars = (int)Values[2];
			string new_text = (string)Values[3];

			if (start_num <= 0) return TFlxFormulaErrorValue.ErrValue;
			// Both parts are clamped to the text. REPLACE("abcdef",3,2,"X") keeps "ab" and "ef"
			// and gives "abXef", and a start past the end appends the new text.
			string s1 = start_num - 1 < old_text.Length ? old_text.Substring(0, start_num - 1) : old_text;
			string s2 = start_num - 1 + num_chars < old_text.Length ? old_text.Substring(start_num - 1 + num_chars) : string.Empty;

			return s1 + new_text + s2;
		}

	}
}
