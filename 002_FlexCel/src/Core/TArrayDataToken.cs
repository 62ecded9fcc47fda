/*
 * Wraps a constant array as a formula token. Evaluation gives ErrValue for a null or empty array
 * and otherwise passes the whole array to the aggregate's AggArray.
 */
namespace FlexCel.Core
{
	#region Conversion
	internal class TArrayDataToken: TBaseParsedToken
	{
		private object[,] Data;
		internal TArrayDataToken(object[,] aData):base(0)
		{
			Data = aData;
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			if (Data == null || Data.Length == 0 ) return TFlxFormulaErrorValue.ErrValue;
			return f.AggArray(Data);
		}
		
		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			return base.EvaluateRef (FTokenList, wi);
		}
	}
	#endregion
}
