/*
 * Evaluates the union operator (,) between two operands. Evaluate combines the two values through
 * the aggregate, while EvaluateRef joins the two reference lists. In both, the first operand is
 * read before the second, and an error in either is returned at once.
 */
namespace FlexCel.Core
{
	/// <summary>
	/// The union token
	/// </summary>
	internal class TUnionToken: TBaseParsedToken
	{
		/// <summary>
		/// The only instance of this class
		/// </summary>
		internal static readonly TUnionToken Instance = new TUnionToken();
		private TUnionToken():base(2)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object v1 = FTokenList.EvaluateToken(wi, f, STotal);
			if (v1 is TFlxFormulaErrorValue) return v1;
			object v2 = FTokenList.EvaluateToken(wi, f, STotal);
			if (v2 is TFlxFormulaErrorValue) return v2;

			// The aggregate decides how the two values are combined, e.g. summed when the union is
			// an argument of SUM.
			return f.AggValues(v1,v2);
		}

		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			TAddressList adr1 = null;
            object[,] ab = null;
            object Result;
            Result = GetRangeOrArray(FTokenList, wi, out adr1, out ab, false);
			// A non-null result is an error or value that is returned as is instead of an address
			// list.
			if (Result != null) return Result;

			TAddressList adr2 = null;

            ab = null;
            Result = GetRangeOrArray(FTokenList, wi, out adr2, out ab, false);
            if (Result != null) return Result;

			// The second operand's areas are appended to the first list, which is then returned as
			// the union.
			adr1.Add(adr2);
			return adr1;

		}
	}
}
