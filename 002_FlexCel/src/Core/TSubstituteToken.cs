/*
 * Replaces occurrences of old text with new text inside a text: all of them, or only the nth when
 * a fourth argument gives a positive instance number. The arguments are read as instance number
 * (with four arguments), new text, old text, then text.
 */
using System;

namespace FlexCel.Core
{
	internal sealed class TSubstituteToken: TBaseParsedToken 
	{
		internal static readonly TSubstituteToken Instance3 = new TSubstituteToken(3);
		internal static readonly TSubstituteToken Instance4 = new TSubstituteToken(4);
		
		/// <summary>
		/// The three- and four-argument tokens are shared, and any other count gets a new one.
		/// </summary>
		internal static TSubstituteToken Instance(int ArgCount)
		{
			if (ArgCount == 3) return Instance3;
			if (ArgCount == 4) return Instance4;
			return new TSubstituteToken(ArgCount);
		}

		private TSubstituteToken(int ArgCount): base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int something = 0;
			object r;
			if (FArgCount > 3)
			{
				r = FTokenList.EvaluateToken(wi);
				if (r is TFlxFormulaErrorValue) return r;
				if (!GetUInt(r, out something)) return TFlxFormulaErrorValue.ErrValue;
				if (something <= 0) return TFlxFormulaErrorValue.ErrValue;
			}

			r = FTokenList.EvaluateToken(wi);
			if (r is TFlxFormulaErrorValue) return r;
			string new_text = FlxConvert.ToString(r);

			r = FTokenList.EvaluateToken(wi);
			if (r is TFlxFormulaErrorValue) return r;
			string old_text = FlxConvert.ToString(r);

			r = FTokenList.EvaluateToken(wi);			
			if (r is TFlxFormulaErrorValue) return r;
			string text = FlxConvert.ToString(r);

			if (old_text.Length == 0) return text;
		
			if (FArgCount <= 3) return text.Replace(old_text, new_text);

			// Each pass searches from just after the previous match start, so overlapping matches
			// count. "aaa" with old text "aa" and instance 2 matches at index 1. If there are
			// fewer matches than the instance number, the text is returned unchanged.
			int i = -1;
			for (int j = 0; j < something; j++)
			{
				i = text.IndexOf(old_text, i + 1);
				if (i < 0) return text;
			}

			if (i >= 0) return text.Substring(0, i) + new_text + text.Substring(i + old_text.Length);
			return text;
		}

	}
}
