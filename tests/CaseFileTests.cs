/*
 * Checks that a case file survives a save and reopen, starting from the shipped template. Open
 * loads the file into a plain XmlDocument, then reloads its root element into an XmlDataDocument
 * built over a fresh Document, so the XML lands in the typed tables. The first test adds an
 * instrument and a weight row under the template's first parent rows, saves to a temp file and
 * reopens it. The second test compares the schema's version attribute with the template's.
 */
using System.Data;
using System.IO;
using System.Xml;
using CyvaNo;
using Xunit;

namespace Tests
{
	// A case file is the XML of the typed DataSet Document, read and written through an
	// XmlDataDocument the way DocumentManager does it; a new case is the shipped template.
	public class CaseFileTests
	{
		static readonly string DocumentDir = Path.Combine(Path.GetDirectoryName(typeof(Document).Assembly.Location), "Document");

		static XmlDataDocument Open(string file)
		{
			XmlDocument reading_doc = new XmlDocument();
			reading_doc.Load(file);
			XmlDataDocument doc = new XmlDataDocument(new Document());
			// Only the root element's markup is reloaded, so an XML declaration or any node
			// outside the root is not carried over.
			doc.LoadXml(reading_doc.DocumentElement.OuterXml);
			return doc;
		}

		[Fact]
		public void NewCaseFromTheTemplateSavesAndOpensAgainWithTheSameRows()
		{
			XmlDataDocument xml = Open(Path.Combine(DocumentDir, "template.xml"));
			Document doc = (Document)xml.DataSet;

			Document.InstrumentRow instrument = (Document.InstrumentRow)doc.Tables["Instrument"].NewRow();
			instrument.m_display_order = 1;
			instrument.m_instrument_id = "SPX_USD_1";
			// Rows[0] requires the template to hold at least one Instruments row and one
			// CPortfolioInstruments row; an empty table makes these lines throw.
			instrument.SetParentRow(doc.Tables["Instruments"].Rows[0]);
			doc.Tables["Instrument"].Rows.Add(instrument);
			Document.CPortfolioInstrumentRow weight = doc.CPortfolioInstrument.NewRow();
			weight.m_instrument_id = "SPX_USD_1";
			weight.m_weight = 0.6;
			weight.CPortfolioInstrumentsRow = (Document.CPortfolioInstrumentsRow)doc.Tables["CPortfolioInstruments"].Rows[0];
			doc.CPortfolioInstrument.AddCPortfolioInstrumentRow(weight);

			// GetTempFileName creates an empty file, and the finally block deletes it even when an
			// assert fails.
			string file = Path.GetTempFileName();
			try
			{
				xml.Save(file);
				XmlDataDocument saved = Open(file);
				Document reopened = (Document)saved.DataSet;

				Assert.Equal(xml.DocumentElement.GetAttribute("m_schema_version_number"), saved.DocumentElement.GetAttribute("m_schema_version_number"));
				// The counts are compared for every table, so each added row must come back as
				// exactly one row in its table.
				foreach (DataTable table in doc.Tables)
				{
					Assert.Equal(table.Rows.Count, reopened.Tables[table.TableName].Rows.Count);
				}
				Document.CPortfolioInstrumentRow saved_weight = (Document.CPortfolioInstrumentRow)reopened.Tables["CPortfolioInstrument"].Rows[0];
				Assert.Equal(0.6, saved_weight.m_weight);
				// The reopened weight row must still reach its CurrentPortfolio row through the
				// CPortfolioInstruments row, which shows the parent links survived the save.
				Assert.NotNull(saved_weight.CPortfolioInstrumentsRow.CurrentPortfolioRow);
				Assert.Equal("SPX_USD_1", ((Document.InstrumentsRow)reopened.Tables["Instruments"].Rows[0]).GetInstrumentRows()[0].m_instrument_id);
			}
			finally
			{
				File.Delete(file);
			}
		}

		// DocumentManager opens the template only if it carries the version the schema states.
		[Fact]
		public void TheTemplateCarriesTheVersionTheSchemaExpects()
		{
			XmlDocument xsd = new XmlDocument();
			xsd.Load(Path.Combine(DocumentDir, "document.xsd"));
			XmlDocument template = new XmlDocument();
			template.Load(Path.Combine(DocumentDir, "template.xml"));
			Assert.Equal(xsd.DocumentElement.GetAttribute("version"), template.DocumentElement.GetAttribute("m_schema_version_number"));
		}
	}
}
