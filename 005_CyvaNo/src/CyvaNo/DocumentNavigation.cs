/*
 * Reads instrument data for the active portfolio. The count comes from the binary document mirror,
 * and the rows come from the active instruments row held by HelperPortfolioConstruction.
 * GetInstrumentNames builds on GetInstrumentRows.
 */
namespace CyvaNo
{
	internal class DocumentNavigation
	{
		public DocumentNavigation()
		{
		}

		public static int GetNumInstruments()
		{
			return (BinaryDocumentMirror.Instance().GetNumInstruments());
		}

		public static Document.InstrumentRow[] GetInstrumentRows()
		{				
			Document.InstrumentsRow instrostuments_row = null;
			Document.InstrumentRow[] instrument_rows = null;

				// get instrument rows row
			instrostuments_row = CyvaNo.HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			// With no active instruments row the result stays null, so callers such as
			// GetInstrumentNames must test for it.
			if(instrostuments_row != null)
			{
				instrument_rows = instrostuments_row.GetInstrumentRows();
			}

			return (instrument_rows);
		}

		/// <summary>
		/// The instrument names in display order; none while there is no active instruments row.
		/// </summary>
		public static string[] GetInstrumentNames()
		{
			Document.InstrumentRow[] rows = GetInstrumentRows();
			if(rows == null)
			{
				return new string[0];
			}
			// Sorting a copy leaves the array from GetInstrumentRows in its original order. For
			// example, rows with display orders 2, 0, 1 give names ordered by 0, 1, 2.
			rows = (Document.InstrumentRow[])rows.Clone();
			System.Array.Sort(rows, delegate(Document.InstrumentRow a, Document.InstrumentRow b) { return a.m_display_order.CompareTo(b.m_display_order); });
			string[] names = new string[rows.Length];
			for(int i = 0; i < rows.Length; i++)
			{
				names[i] = rows[i].m_name;
			}
			return names;
		}
	}
}
