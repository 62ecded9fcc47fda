using System.Collections;

namespace CyvaNo
{
	public unsafe partial class BinaryDocumentMirror
	{
		// The per-instrument tax vectors (HelperTaxes, FormDefineTaxes), keyed by the InstrumentTax
		// column they are saved to; each holds one value per instrument in display order.
		private Hashtable m_tax_vectors = new Hashtable();

		/// <summary>
		/// The vector stored under the column name, or null when none is.
		/// </summary>
		public ArrayList GetTaxVector(string column)
		{
			return m_tax_vectors[column] as ArrayList;
		}

		public void SetTaxVector(string column, ArrayList values)
		{
			// The calculated effective tax rates are computed from the other vectors.
			if (column != HelperTaxes.CALCULATED_EFFECTIVE_TAX_RATE)
				Changed(m_tax_vectors[column], values);
			m_tax_vectors[column] = values;
		}
	}
}
