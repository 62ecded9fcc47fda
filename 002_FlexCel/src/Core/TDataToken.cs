/*
 * Wraps a fixed value as a token. Evaluation returns the value unchanged; as a reference it yields
 * the value only when it is an error, and otherwise #N/A.
 */
namespace FlexCel.Core
{
    /// <summary>
	/// Token corresponding to a dataholder.
	/// </summary>
	internal class TDataToken: TBaseParsedToken
	{
		internal TDataToken(object aData): base(0)
		{
            Data = aData;
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
            return Data;
		}

		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
            if (Data is TFlxFormulaErrorValue) return Data;
			return base.EvaluateRef(FTokenList, wi);
		}

        private readonly object Data;
	}
}
