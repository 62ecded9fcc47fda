/*
 * Finds one text inside another, case-sensitively, and returns the 1-based position. With three
 * arguments the start position is read first, then the text to search in, then the text to find.
 */
using System;

namespace FlexCel.Core
{
	internal sealed class TFindToken: TBaseParsedToken 
	{
		private static readonly TFindToken Instance2 = new TFindToken(2);
		private static readonly TFindToken Instance3 = new TFindToken(3);
		
		/// <summary>
		/// The two- and three-argument tokens are shared, and any other count gets a new token.
		/// </summary>
		internal static TFindToken Instance(int ArgCount)
		{
			if (ArgCount == 2) return Instance2;
			if (ArgCount == 3) return Instance3;
			return new TFindToken(ArgCount);
		}

		private TFindToken(int ArgCount): base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int start_num;
			object r;
			if (FArgCount > 2)
			{
				r = FTokenList.EvaluateToken(wi);
				if (r is TFlxFormulaErrorValue) return r;
				if (!GetUInt(r, out start_num)) return TFlxFormulaErrorValue.ErrValue;

			}
			else
			{
				start_num = 1;
			}

			r = FTokenList.EvaluateToken(wi);
			if (r is TFlxFormulaErrorValue) return r;
			string within_text = FlxConvert.ToString(r);

			r = FTokenList.EvaluateToken(wi);
			if (r is TFlxFormulaErrorValue) return r;
			string find_text = FlxConvert.ToString(r);

			// The start may be one past the end. For a 3-character text, 4 is accepted and 5 gives
			// #VALUE!.
			if (start_num - 1 < 0 || start_num - 1 > within_text.Length) return TFlxFormulaErrorValue.ErrValue;

			// An empty find text that passes the range check matches at start_num itself.
			if (find_text.Length == 0) return start_num;

			int index = within_text.IndexOf(find_text, start_num - 1);
			if (index >= 0) return index + 1;

			return TFlxFormulaErrorValue.ErrValue;
		}
	}
}
