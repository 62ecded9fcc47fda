namespace FlexCel.Core
{
	/// <summary>
	/// A token that the engine does not support.
	/// </summary>
	/// <remarks>It might be a known but unsupported function or a completely unknown token.</remarks>
	internal sealed class TUnsupportedToken: TBaseParsedToken
	{
        internal TUnsupportedToken(int aArgCount):base(aArgCount)
		{
		}

		/// <summary>
		/// Any unsupported function evaluates to the not available error, whatever its arguments.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			return TFlxFormulaErrorValue.ErrNA;
		}
	}


}
