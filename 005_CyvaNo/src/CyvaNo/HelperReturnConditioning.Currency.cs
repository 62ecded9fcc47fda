using System;
using System.Collections;
using System.IO;

namespace CyvaNo
{
	/// <summary>
	/// Conversion of the instruments' returns to the scenario's base currency and to real returns,
	/// from the Zenrifen series. All values are periodic returns as decimal fractions, one row per
	/// date of a date list and, where there is one, one column per instrument in display order:
	/// - a series named "CUR/USD" holds the return of one unit of CUR measured in USD;
	/// - ConvertToUSD (dates x instruments): the CUR/USD return of the instrument's currency (0 for
	///   USD), so the instrument's USD return is (1 + r)(1 + fx) - 1;
	/// - ConvertUSDToBase (dates x 1): the return of one USD measured in the base currency,
	///   1 / (1 + b) - 1 with b the BASE/USD return (0 for a USD base), applied the same way;
	/// - Inflation (dates x 1): the base currency's "Inflation" series, so the real return is
	///   (1 + r) / (1 + i) - 1.
	/// A date on which a needed series has no value holds NaN there.
	/// </summary>
	public partial class HelperReturnConditioning
	{
		private const string USD = "USD";

		// The matrices of the selected period (the reduced dates from the scenario's start to its
		// end date) follow every change of the date list or of the period, the returns matrix
		// (dates x instruments) among them.
		public override unsafe void OnTimeSeriesDateListChange()
		{
			ArrayList dates = GetSelectedDates();
			double[,] selected = GetSelectedReturns();
			double[][] columns = new double[selected.GetLength(1)][];
			for(int j = 0; j < columns.Length; j++)
			{
				columns[j] = new double[dates.Count];
				for(int t = 0; t < dates.Count; t++)
					columns[j][t] = selected[t, j];
			}
			mwArray returns = ToMatrix(columns, dates.Count);
			BinaryDocumentMirror.Instance().SetReturnsMatrix(&returns);
			Library.NativeMethods.ref_count_obj_release(returns.m_pr);
			mwArray to_usd = ToMatrix(ConvertToUSDColumns(dates), dates.Count);
			mwArray usd_to_base = ToMatrix(new double[][] { ConvertUSDToBaseColumn(dates) }, dates.Count);
			mwArray inflation = ToMatrix(new double[][] { InflationColumn(dates) }, dates.Count);
			BinaryDocumentMirror.Instance().SetSelectedConvertToUSDMatrix(&to_usd);
			BinaryDocumentMirror.Instance().SetSelectedConvertUSDToBaseMatrix(&usd_to_base);
			BinaryDocumentMirror.Instance().SetSelectedInflationMatrix(&inflation);
			Library.NativeMethods.ref_count_obj_release(to_usd.m_pr);
			Library.NativeMethods.ref_count_obj_release(usd_to_base.m_pr);
			Library.NativeMethods.ref_count_obj_release(inflation.m_pr);
		}

		public unsafe bool UpdateCompleteConvertToUSDMatrix()
		{
			ArrayList dates = GetCompleteDates();
			mwArray matrix = ToMatrix(ConvertToUSDColumns(dates), dates.Count);
			BinaryDocumentMirror.Instance().SetCompleteConvertToUSDMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return true;
		}

		public unsafe bool UpdateCompleteConvertUSDToBaseMatrix()
		{
			ArrayList dates = GetCompleteDates();
			mwArray matrix = ToMatrix(new double[][] { ConvertUSDToBaseColumn(dates) }, dates.Count);
			BinaryDocumentMirror.Instance().SetCompleteConvertUSDToBaseMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return true;
		}

		public unsafe bool UpdateCompleteInflationMatrix()
		{
			ArrayList dates = GetCompleteDates();
			mwArray matrix = ToMatrix(new double[][] { InflationColumn(dates) }, dates.Count);
			BinaryDocumentMirror.Instance().SetCompleteInflationMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return true;
		}

		/// <summary>
		/// The reduced date list holds the dates of the complete list in its common range (from
		/// the common begin to the common end index, on which every instrument's series has a
		/// value; the whole list while they are not set) on which every conversion the scenario
		/// needs has a value: the FX series of each instrument's currency, that of the base
		/// currency, and the inflation series when real returns are asked for.
		/// </summary>
		public bool UpdateReducedTimeSeriesDateList()
		{
			ArrayList dates = GetCompleteDates();
			double[][] to_usd = ConvertToUSDColumns(dates);
			double[] usd_to_base = ConvertUSDToBaseColumn(dates);
			double[] inflation = InflationColumn(dates);
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			bool real_returns = (scenario != null && !scenario.IsNull("m_real_returns") && scenario.m_real_returns);

			int begin = BinaryDocumentMirror.Instance().GetCommonBeginDateIndex();
			int end = BinaryDocumentMirror.Instance().GetCommonEndDateIndex();
			ArrayList reduced = new ArrayList();
			for(int t = Math.Max(begin, 0); t < dates.Count && (end < 0 || t <= end); t++)
			{
				bool complete = !double.IsNaN(usd_to_base[t]) && !(real_returns && double.IsNaN(inflation[t]));
				for(int j = 0; complete && j < to_usd.Length; j++)
				{
					complete = !double.IsNaN(to_usd[j][t]);
				}
				if(complete)
				{
					reduced.Add(dates[t]);
				}
			}
			BinaryDocumentMirror.Instance().SetReducedTimeSeriesDateList(reduced);
			return true;
		}

		/// <summary>
		/// Writes the selected period's series of the instruments as text: a header of "Date" and
		/// the instruments' names, then one line per date with the returns, tab-separated.
		/// </summary>
		public bool ExportSelectedTimeSeriesToFile(string file)
		{
			ArrayList dates = GetSelectedDates();
			Document.InstrumentRow[] instruments = GetInstrumentsInDisplayOrder();
			using(StreamWriter writer = new StreamWriter(file))
			{
				writer.Write("Date");
				for(int j = 0; j < instruments.Length; j++)
				{
					writer.Write("\t" + instruments[j].m_name);
				}
				writer.WriteLine();
				for(int t = 0; t < dates.Count; t++)
				{
					HelperTimeSeries.TimeSeriesDate date = (HelperTimeSeries.TimeSeriesDate)dates[t];
					writer.Write(date.GetDateString());
					for(int j = 0; j < instruments.Length; j++)
					{
						Matricies.SeriesRow value = HelperTimeSeries.Instance().GetSeriesRowBySourceFrequencyTimeAndSeriesName(GetSource(instruments[j]), date, instruments[j].m_time_series_name);
						writer.Write("\t" + ((value == null) ? "" : value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
					}
					writer.WriteLine();
				}
			}
			return true;
		}

		private ArrayList GetCompleteDates()
		{
			ArrayList dates = BinaryDocumentMirror.Instance().GetCompleteTimeSeriesDateList();
			return (dates == null) ? new ArrayList() : dates;
		}

		// The reduced dates from the scenario's start date to its end date; all of them when
		// either is not set.
		private ArrayList GetSelectedDates()
		{
			ArrayList reduced = null;
			ArrayList selected = new ArrayList();
			if(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref reduced))
			{
				HelperTimeSeries.TimeSeriesDate start = null, end = null;
				bool has_start = HelperPortfolioConstruction.Instance().GetStartDate(ref start);
				bool has_end = HelperPortfolioConstruction.Instance().GetEndDate(ref end);
				foreach(HelperTimeSeries.TimeSeriesDate date in reduced)
				{
					if((!has_start || date >= start) && (!has_end || date <= end))
					{
						selected.Add(date);
					}
				}
			}
			return selected;
		}

		private static Document.InstrumentRow[] GetInstrumentsInDisplayOrder()
		{
			Document.InstrumentRow[] instruments = new Document.InstrumentRow[DocumentNavigation.GetNumInstruments()];
			for(int j = 0; j < instruments.Length; j++)
			{
				instruments[j] = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(j + 1);
			}
			return Array.FindAll(instruments, delegate(Document.InstrumentRow row) { return row != null; });
		}

		private static TIME_SERIES_DATA_SOURCE GetSource(Document.InstrumentRow instrument)
		{
			return (!instrument.IsNull("m_zenrifen_supplied") && !instrument.m_zenrifen_supplied) ? TIME_SERIES_DATA_SOURCE.Custom : TIME_SERIES_DATA_SOURCE.Zenrifen;
		}

		private static string GetBaseCurrency()
		{
			string base_currency = USD;
			HelperPortfolioConstruction.Instance().GetBaseCurrency(ref base_currency);
			return (base_currency == null || base_currency.Length == 0) ? USD : base_currency;
		}

		private double[][] ConvertToUSDColumns(ArrayList dates)
		{
			Document.InstrumentRow[] instruments = GetInstrumentsInDisplayOrder();
			double[][] columns = new double[instruments.Length][];
			for(int j = 0; j < instruments.Length; j++)
			{
				HelperTimeSeries.TimeSeriesKey key = new HelperTimeSeries.TimeSeriesKey(BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency(), GetSource(instruments[j]), instruments[j].m_time_series_name);
				Matricies.SummaryRow series = HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey(key);
				string currency = (series == null || series.IsNull("Currency")) ? USD : (string)series["Currency"];
				columns[j] = GetFXColumn(currency, dates);
			}
			return columns;
		}

		private double[] ConvertUSDToBaseColumn(ArrayList dates)
		{
			double[] column = GetFXColumn(GetBaseCurrency(), dates);
			for(int t = 0; t < column.Length; t++)
			{
				column[t] = 1.0 / (1.0 + column[t]) - 1.0;
			}
			return column;
		}

		private double[] GetFXColumn(string currency, ArrayList dates)
		{
			if(currency == USD)
			{
				return new double[dates.Count];
			}
			HelperTimeSeries.TimeSeriesKey key = new HelperTimeSeries.TimeSeriesKey(BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency(), TIME_SERIES_DATA_SOURCE.Zenrifen, currency + "/USD");
			return GetSeriesColumn(HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey(key), dates);
		}

		private double[] InflationColumn(ArrayList dates)
		{
			Matricies.SummaryRow inflation = null;
			Matricies inflation_document = TSDocumentManager.Instance().GetTimeSeriesDocument();
			string frequency = BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency().ToString();
			string currency = GetBaseCurrency();
			for(int i = 0; inflation_document != null && inflation == null && i < inflation_document.Summary.Rows.Count; i++)
			{
				Matricies.SummaryRow row = (Matricies.SummaryRow)inflation_document.Summary.Rows[i];
				if(row["AssetClass"].Equals("Inflation") && row["Currency"].Equals(currency) && row.Frequency == frequency)
				{
					inflation = row;
				}
			}
			return GetSeriesColumn(inflation, dates);
		}

		// The series' values on the dates, NaN where it has none.
		private unsafe double[] GetSeriesColumn(Matricies.SummaryRow series, ArrayList dates)
		{
			double[] column = new double[dates.Count];
			for(int t = 0; t < column.Length; t++)
			{
				column[t] = double.NaN;
			}
			if(series != null)
			{
				fixed(double* p = column)
				{
					PopulateSingleFXSeries(p, series, dates);
				}
			}
			return column;
		}

		// A rows by columns.Length matrix, stored column by column.
		private static unsafe mwArray ToMatrix(double[][] columns, int rows)
		{
			double[] values = new double[rows * columns.Length];
			for(int j = 0; j < columns.Length; j++)
			{
				Array.Copy(columns[j], 0, values, j * rows, rows);
			}
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetMatrix(rows, columns.Length);
			fixed(double* p = values)
			{
				if(Library.NativeMethods.array_ref_set_numeric_mxDouble(matrix.m_pr, p, values.Length) == -1)
				{
					Library.NativeMethods.ben();
				}
			}
			return matrix;
		}
	}
}
