using System.Collections.Generic;

namespace CyvaNo
{
	public unsafe partial class BinaryDocumentMirror
	{
		public bool GetActiveReturnMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveReturn, output); }
		public bool GetActiveRiskMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveRisk, output); }
		public bool GetActiveCorrelationMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveCorrelation, output); }
		public bool GetReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.Returns, output); }

		/// <summary>
		/// Forgets every optimal portfolio. Their rows stay allocated, so pointers handed out
		/// earlier remain valid.
		/// </summary>
		public void ClearAllOptimalWeights()
		{
			m_optimal_rows = new SortedDictionary<long, System.IntPtr>();
			Changed();
		}
	}
}
