namespace CyvaNo
{
	// The getters the risk analyses read the active estimates and the historical returns with.
	public unsafe partial class BinaryDocumentMirror
	{
		public bool GetActiveReturnMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveReturn, output); }
		public bool GetActiveRiskMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveRisk, output); }
		public bool GetActiveCorrelationMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveCorrelation, output); }
		public bool GetReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.Returns, output); }
	}
}
