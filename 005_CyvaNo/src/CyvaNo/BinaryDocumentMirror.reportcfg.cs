namespace CyvaNo
{
	public unsafe partial class BinaryDocumentMirror
	{
		/// <summary>
		/// Whether the PRA report carries the wealth, income and cash-flow sections; the flag is
		/// kept with the case's report settings (HelperPRA).
		/// </summary>
		public bool GetIncludeWealthAndIncomeAnalysisInPRA()
		{
			return HelperPRA.Instance().GetIncludeWealthAndIncomeAnalysisInReport();
		}

		// The active estimates and the selected historical returns, read by the custom report.
		public bool GetActiveReturnMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveReturn, output); }
		public bool GetActiveRiskMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveRisk, output); }
		public bool GetActiveCorrelationMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveCorrelation, output); }
		public bool GetReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.Returns, output); }
	}
}
