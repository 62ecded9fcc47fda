/*
 * Compares two evaluated arguments as text, case-sensitively, and returns a bool. An error in
 * either argument is returned unchanged, and the first argument is checked first.
 */
namespace FlexCel.Core
{
	internal sealed class TExactToken: TBaseParsedToken 
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TExactToken Instance = new TExactToken();
		
		private TExactToken(): base(2)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o1 = FTokenList.EvaluateToken(wi);
			if (o1 is TFlxFormulaErrorValue) return o1;
			object o2 = FTokenList.EvaluateToken(wi);
			if (o2 is TFlxFormulaErrorValue) return o2;

			string s1 = FlxConvert.ToString(o1);
			// A bool becomes the formula token text for TRUE or FALSE instead of its FlxConvert
			// form, so a boolean matches that token text.
			if (o1 is bool) s1 = ((bool)o1) ? TFormulaMessages.TokenString(TFormulaToken.fmTrue): TFormulaMessages.TokenString(TFormulaToken.fmFalse);
			string s2 = FlxConvert.ToString(o2);
			if (o2 is bool) s2 = ((bool)o2) ? TFormulaMessages.TokenString(TFormulaToken.fmTrue): TFormulaMessages.TokenString(TFormulaToken.fmFalse);
			return s1 == s2;
		}

	}
}
