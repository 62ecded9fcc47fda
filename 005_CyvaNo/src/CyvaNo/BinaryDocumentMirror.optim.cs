using System.Collections.Generic;

namespace CyvaNo
{
	public unsafe partial class BinaryDocumentMirror
	{

		/// <summary>
		/// Forgets every optimal portfolio. Their rows stay allocated, so pointers handed out
		/// earlier remain valid.
		/// </summary>
		public void ClearAllOptimalWeights()
		{
			Changed(m_optimal_rows.Count, 0);
			m_optimal_rows = new SortedDictionary<long, System.IntPtr>();
		}
	}
}
