using System.IO;
using System.Linq;
using CyvaNo;
using Xunit;

namespace Tests
{
	// The time series the program ships (Document/TimeSeries next to the exe) and how they are found.
	public partial class TimeSeriesTests
	{
		static readonly string s_base_dir = Path.GetDirectoryName(typeof(Matricies).Assembly.Location);

		static Matricies LoadVendorFile()
		{
			Matricies doc = new Matricies();
			doc.ReadXml(Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument-cache.xml"));
			return doc;
		}

		// The summary row of a series in the Matrix of one frequency, walked as TSDocumentIndex walks it.
		static Matricies.SummaryRow FindSummary(Matricies doc, string frequency, string name)
		{
			for (int i = 0; i < doc.Matrix.Count; i++) {
				Matricies.MatrixRow matrix = doc.Matrix[i];
				if (matrix.Frequency == frequency)
					return matrix.GetSummaryStatsRows()[0].GetSummaryRows().FirstOrDefault(s => s.SeriesName == name);
			}
			return null;
		}

		[Fact]
		public void VendorFileLoadsAndItsSeriesAreFoundByNameAndFrequency()
		{
			Matricies doc = LoadVendorFile();

			Assert.Equal(new[] { "Monthly", "Daily", "Quarterly" }, Enumerable.Range(0, doc.Matrix.Count).Select(i => doc.Matrix[i].Frequency));
			Matricies.SummaryRow monthly = FindSummary(doc, "Monthly", "US Large Cap Equity");
			Matricies.SummaryRow quarterly = FindSummary(doc, "Quarterly", "US Large Cap Equity");
			Assert.Equal(120, (int)monthly["NumObservations"]);
			Assert.Equal("Q1/2000", quarterly.FirstTime);
			Assert.Null(FindSummary(doc, "Daily", "US Large Cap Equity"));
			Assert.Equal("Currency", FindSummary(doc, "Monthly", "EUR/USD")["AssetClass"]);
			Assert.Equal("Inflation", FindSummary(doc, "Monthly", "US CPI Inflation")["AssetClass"]);
			Assert.False(monthly.Selected);

			// The values of a date nest under its Observation: Europe Equity starts on the 25th monthly date.
			Matricies.ObservationRow[] dates = doc.Matrix[0].GetObservationsRows()[0].GetObservationRows();
			Assert.Equal("01/2002", dates[24].Time);
			Assert.DoesNotContain(dates[23].GetSeriesRows(), s => s.Name == "Europe Equity");
			Assert.Contains(dates[24].GetSeriesRows(), s => s.Name == "Europe Equity");
		}
	}
}
