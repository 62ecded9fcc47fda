namespace CyvaNo
{
	/// <summary>
	/// Readers of the mirror matrices that the portfolio and higher-moment analyses use.
	/// </summary>
	public unsafe partial class BinaryDocumentMirror
	{
		public bool GetActiveReturnMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveReturn, output); }
		public bool GetReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.Returns, output); }
		public bool GetCompleteHistoricalReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.CompleteHistoricalReturns, output); }
	}
}
