using System.Runtime.InteropServices;

namespace AlnoBex
{
	public partial class FormCashFlowAnalysis
	{
		/// <summary>
		/// The native holder of the analysis results: four matrices at 0, 8, 0x10 and 0x18, as
		/// Module.FillFromLastResult copies them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 0x20)]
		public struct ResultsHolder { }
	}
}
