using System.Runtime.InteropServices;

namespace AlnoBex
{
	public partial class FormCashFlowAnalysis
	{
		/// <summary>
		/// The analysis results the charts show, held while the form is active: four matrices side
		/// by side in unmanaged memory (0, 8, 0x10, 0x18), the layout Module.FillFromLastResult
		/// copies the last result across.
		/// </summary>
		public unsafe class ResultsHolder
		{
			public mwArray* display_results;
			public mwArray* display_attributes;
			public mwArray* display_allocations;
			public mwArray* last_results;

			public ResultsHolder()
			{
				display_results = (mwArray*)Marshal.AllocHGlobal(4 * sizeof(mwArray));
				for (int i = 0; i < 4; i++)
				{
					display_results[i] = new mwArray();
					display_results[i].m_pr = Library.NativeMethods.mclGetEmptyArray();
				}
				display_attributes = display_results + 1;
				display_allocations = display_results + 2;
				last_results = display_results + 3;
			}

			/// <summary>
			/// Releases the four matrices and their memory.
			/// </summary>
			public void DeallocateParametricResults()
			{
				for (int i = 0; i < 4; i++)
				{
					Library.NativeMethods.ref_count_obj_release(display_results[i].m_pr);
				}
				Marshal.FreeHGlobal((System.IntPtr)display_results);
				display_results = display_attributes = display_allocations = last_results = null;
			}
		}
	}
}
