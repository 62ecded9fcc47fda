
namespace CyvaNo
{
	public abstract partial class DocumentObserver
	{
		/// <summary>
		/// The helpers that state no priority load the mirror from the document when a case opens,
		/// and the observers that read what they loaded (full-scale optimisation, performance
		/// metrics, charts) state MEDIUM or LOW; so the default is HIGH.
		/// </summary>
		protected DocumentObserver() : this(OBSERVER_PRIORITY.HIGH)
		{
		}

		/// <summary>
		/// An empty matrix the observers set mirror matrices to when they clear them. It stands
		/// wherever an mwArray* is expected.
		/// </summary>
		public unsafe class DocObserverEmptyMatrix
		{
			private mwArray* m_matrix = mwCommon.CreatePointer();

			public static implicit operator mwArray*(DocObserverEmptyMatrix empty)
			{
				return empty.m_matrix;
			}
		}
	}
}
