/*
 * Returns its argument when ConvertToAllowedObject yields a string. Any other value gives an empty
 * string, and an error is returned unchanged.
 */
namespace FlexCel.Core
{
	internal sealed class TTToken: TBaseParsedToken 
	{
		internal static readonly TTToken Instance = new TTToken();
		
		private TTToken(): base(1)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			string s = ConvertToAllowedObject(o) as string;
			if (s == null) return string.Empty;

			return s;
		}
	}
}
