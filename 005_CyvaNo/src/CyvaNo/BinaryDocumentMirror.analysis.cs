namespace CyvaNo
{
	/// <summary>
	/// Readers of the mirror matrices that the portfolio and higher-moment analyses use.
	/// </summary>
	public unsafe partial class BinaryDocumentMirror
	{
		public bool GetCompleteHistoricalReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.CompleteHistoricalReturns, output); }
	}
}
