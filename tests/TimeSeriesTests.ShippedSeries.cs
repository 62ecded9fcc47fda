using System.Collections;
using System.Data;
using System.IO;
using CyvaNo;
using Xunit;

namespace Tests
{
	// The shipped series as the program loads them at start (TSDocumentManager) and looks them up (HelperTimeSeries).
	public partial class TimeSeriesTests
	{
		internal static TSDocumentManager LoadShippedSeries()
		{
			TSDocumentManager manager = TSDocumentManager.Instance();
			manager.SetBaseDirectory(s_base_dir);
			manager.SetNameOfZenrifenFilename("tsdocument-cache.xml");
			manager.SetNameOfPropFilename("tsdocument-prop-cache.xml");
			Assert.True(manager.LoadZenrifenTimeSeries());
			Assert.True(manager.LoadLocalPropFile());
			return manager;
		}

		static HelperTimeSeries.TimeSeriesKey Key(string name)
		{
			return new HelperTimeSeries.TimeSeriesKey("Monthly", TIME_SERIES_DATA_SOURCE.Zenrifen, name);
		}

		[Fact]
		public void StartLoadsBothSeriesFilesAndLooksSeriesUpBySourceFrequencyAndName()
		{
			TSDocumentManager manager = LoadShippedSeries();

			Assert.Equal("1.10", manager.GetZenrifenTimeSeriesInfo().m_schema_version_number);
			Assert.Equal(manager.GetLocalCustomTimeSeries(), manager.GetCustomTimeSeriesInfo().m_path);
			HelperTimeSeries helper = HelperTimeSeries.Instance();
			Assert.Equal("US Large Cap", helper.GetSummaryRowByTimeSeriesKey(Key("US Large Cap Equity")).SeriesShortName);
			Assert.Equal("Q4/2009", helper.GetLastTimeSeriesDate(new HelperTimeSeries.TimeSeriesKey(TIME_SERIES_DATA_FREQUENCY.Quarterly, TIME_SERIES_DATA_SOURCE.Zenrifen, "US Large Cap Equity")).GetDateString());
			Assert.Null(helper.GetSummaryRowByTimeSeriesKey(new HelperTimeSeries.TimeSeriesKey(TIME_SERIES_DATA_FREQUENCY.Daily, TIME_SERIES_DATA_SOURCE.Zenrifen, "US Large Cap Equity")));
			// Custom series are found only in the custom source.
			Assert.NotNull(helper.GetSummaryRowByTimeSeriesKey(new HelperTimeSeries.TimeSeriesKey("Monthly", TIME_SERIES_DATA_SOURCE.Custom, "Client Hedge Fund")));
			Assert.Null(helper.GetSummaryRowByTimeSeriesKey(Key("Client Hedge Fund")));

			// The FX value of a date, as the currency conversion reads it.
			HelperTimeSeries.TimeSeriesDate date = new HelperTimeSeries.TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY.Monthly, "03/2005");
			Assert.InRange(helper.GetSeriesRowBySourceFrequencyTimeAndSeriesName(TIME_SERIES_DATA_SOURCE.Zenrifen, date, "EUR/USD").Value, -0.5, 0.5);
			Assert.Null(helper.GetSeriesRowBySourceFrequencyTimeAndSeriesName(TIME_SERIES_DATA_SOURCE.Zenrifen, new HelperTimeSeries.TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY.Monthly, "03/2012"), "EUR/USD"));
		}

		[Fact]
		public void DateListOverSelectedSeriesIsTheirCommonRange()
		{
			LoadShippedSeries();
			HelperTimeSeries helper = HelperTimeSeries.Instance();
			// Europe Equity starts 01/2002, US Treasury Bills end 06/2009, US Large Cap Equity spans 2000-2009.
			HelperTimeSeries.TimeSeriesDate first = null, last = null;
			foreach (string name in new[] { "US Large Cap Equity", "Europe Equity", "US Treasury Bills" }) {
				HelperTimeSeries.TimeSeriesDate f = helper.GetFirstTimeSeriesDate(Key(name));
				HelperTimeSeries.TimeSeriesDate l = helper.GetLastTimeSeriesDate(Key(name));
				if (first == null || f > first) first = f;
				if (last == null || l < last) last = l;
			}
			Assert.Equal("01/2002", first.GetDateString());
			Assert.Equal("06/2009", last.GetDateString());

			// The index keeps the dates in time order, so the range is found by binary search across year ends.
			ArrayList dates = TSDocumentManager.Instance().GetTimeSeriesDocumentIndex().GetIndexByFrequency(TIME_SERIES_DATA_FREQUENCY.Monthly).m_observation_dates;
			int begin = dates.BinarySearch(first), end = dates.BinarySearch(last);
			Assert.Equal(90, end - begin + 1);
			Assert.True(new HelperTimeSeries.TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY.Monthly, "12/2001") < first);
			Assert.True(new HelperTimeSeries.TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY.Quarterly, "Q1/2010") > new HelperTimeSeries.TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY.Quarterly, "Q4/2009"));
			// Text not in the frequency's format is no date, so a start date of that text is refused.
			Assert.Equal(0, HelperTimeSeries.TimeSeriesDate.ToInteger(new HelperTimeSeries.TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY.Monthly, "2005-03-01")));
		}

		[Fact]
		public void AlternateCustomFileIsUsedWhileItExistsElseTheLocalOne()
		{
			// The choice is kept in the registry values CustomLocal and CustomAlternate of the program's key.
			RENDALIN.RegistryHelper.Init(Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\AlnoBexTests"));
			TSDocumentManager manager = LoadShippedSeries();
			HelperTimeSeries.TimeSeriesKey fx = new HelperTimeSeries.TimeSeriesKey("Monthly", TIME_SERIES_DATA_SOURCE.Custom, "EUR/USD");
			string alternate = Path.Combine(s_base_dir, "Document/TimeSeries/tsdocument-cache.xml");

			manager.SetAlternativeCustomTimeSeries(alternate, false);
			Assert.False(manager.UseLocalCustomTimeSeries());
			Assert.NotNull(HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey(fx));

			manager.SetAlternativeCustomTimeSeries(Path.Combine(s_base_dir, "no-such-cache.xml"), false);
			Assert.True(manager.UseLocalCustomTimeSeries());
			Assert.Equal(manager.GetLocalCustomTimeSeries(), manager.GetCustomTimeSeriesInfo().m_path);
			Assert.Null(HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey(fx));
			manager.SetAlternativeCustomTimeSeries("", true);
		}

		[Fact]
		public void SelectedAssetsBecomeInstrumentsAndTheReducedDatesTheirCommonRangeWithConversionValues()
		{
			LoadShippedSeries();
			DocumentManager.SetBaseDirectory(s_base_dir);
			DocumentManager.Instance();
			DataTable selected = new DataTable();
			for (int i = 0; i < (int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.COUNT; i++)
				selected.Columns.Add();
			// US Large Cap Equity has values 01/2000-12/2009, Europe Equity from 01/2002; EUR/USD and US CPI all along.
			selected.Rows.Add("US Large Cap Equity", "US", "", "Asset", "Zenrifen", "", "Monthly", 1, false, 0);
			selected.Rows.Add("Europe Equity", "Europe", "", "Asset", "Zenrifen", "", "Monthly", 2, false, 0);
			HelperPortfolioConstruction construction = HelperPortfolioConstruction.Instance();
			construction.SetRealReturns(false);
			construction.SetBaseCurrency("USD");

			Assert.True(HelperAssetSelection.Instance().OnAssetSelectionFormDeactivate(selected));
			Assert.Equal(2, DocumentNavigation.GetNumInstruments());
			Assert.Equal("Europe Equity", construction.GetInstrumentRowByDisplayOrder(2).m_time_series_name);
			ArrayList reduced = null;
			Assert.True(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref reduced));
			Assert.Equal(new[] { "01/2002", "12/2009" }, new[] { ((HelperTimeSeries.TimeSeriesDate)reduced[0]).GetDateString(), ((HelperTimeSeries.TimeSeriesDate)reduced[reduced.Count - 1]).GetDateString() });
			Assert.Equal(96, reduced.Count);

			// Real returns in EUR need a EUR inflation series, which the file does not have; in USD they use US CPI.
			construction.SetBaseCurrency("EUR");
			Assert.True(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref reduced));
			Assert.Equal(96, reduced.Count);
			construction.SetRealReturns(true);
			Assert.False(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref reduced));
			construction.SetBaseCurrency("USD");
			Assert.True(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref reduced));
			Assert.Equal(96, reduced.Count);
			construction.SetRealReturns(false);
		}
	}
}
