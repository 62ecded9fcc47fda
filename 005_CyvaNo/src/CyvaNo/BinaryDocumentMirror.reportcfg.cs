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
	}
}
