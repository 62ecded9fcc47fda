using System;
using System.Collections;
using System.Data;

namespace CyvaNo
{
	// The other part of HelperAssetSelection is in ADVISOR.cs.
	public partial class HelperAssetSelection
	{
		protected HelperAssetSelection()
		{
			m_asset_classes = new ArrayList();
			m_countries = new ArrayList();
			m_currencies = new ArrayList();
			m_country_block = new ArrayList();
			m_currency_block = new ArrayList();
			m_denominated_currency = new ArrayList();
		}

		/// <summary>
		/// An instrument's id is its series name; the second and later selections of one series
		/// carry their number after the duplicate delimiter ("name*_*_*2"), as
		/// ExtractDuplicateAssetId reads it.
		/// </summary>
		protected string GenerateAssetId(DataRow row)
		{
			string asset_id = row[(int)SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString();
			object duplicate = row[(int)SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID];
			if(duplicate != DBNull.Value && Convert.ToInt32(duplicate) > 0)
			{
				asset_id += m_dup_asset_id_delim + Convert.ToInt32(duplicate);
			}
			return asset_id;
		}

		/// <summary>
		/// Takes the assets chosen on the selection form into the case. When the instruments are
		/// the same in the same order only their names change (CanUpdateTimeSeriesOnly); otherwise
		/// the instruments are rebuilt from the chosen rows, and weights of instruments no longer
		/// chosen are dropped. Then the complete historical returns are rebuilt from the series:
		/// one row per date from the earliest first date to the latest last date of the series,
		/// one column per instrument in display order, NaN where a series has no value; the common
		/// begin and end indexes mark the dates on which all series have values.
		/// </summary>
		public unsafe bool OnAssetSelectionFormDeactivate(DataTable datatable)
		{
			HelperPortfolioConstruction construction = HelperPortfolioConstruction.Instance();
			Document.InstrumentsRow instruments = construction.GetActiveInstrumentsRow();
			if(instruments == null)
			{
				return false;
			}

			if(!CanUpdateTimeSeriesOnly(datatable))
			{
				DocumentManager.DeleteAllRows(instruments.GetInstrumentRows());
				DataTable table = instruments.Table.DataSet.Tables["Instrument"];
				foreach(DataRow row in datatable.Rows)
				{
					Document.InstrumentRow instrument = (Document.InstrumentRow)table.NewRow();
					string type = row[(int)SELECTED_ASSETS_COLUMNS.ASSET_CLASS].ToString();
					instrument.m_display_order = Convert.ToInt32(row[(int)SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER]);
					instrument.m_instrument_id = GenerateAssetId(row);
					instrument.m_name = row[(int)SELECTED_ASSETS_COLUMNS.DISPLAY_NAME].ToString();
					instrument.m_time_series_name = row[(int)SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString();
					instrument.m_type = Enum.IsDefined(typeof(ASSET_TYPE), type) ? type : ASSET_TYPE.Asset.ToString();
					// The source reads "Custom" or, for a series no longer found, "Not found - Custom".
					instrument.m_zenrifen_supplied = !row[(int)SELECTED_ASSETS_COLUMNS.SOURCE].ToString().EndsWith(TIME_SERIES_DATA_SOURCE.Custom.ToString());
					instrument.m_transaction_cost = 0;
					instrument.SetParentRow(instruments);
					table.Rows.Add(instrument);
				}
				if(datatable.Rows.Count > 0)
				{
					instruments.m_periodicity = datatable.Rows[0][(int)SELECTED_ASSETS_COLUMNS.FREQUENCY].ToString();
				}
				construction.RefreshHashtable();
				construction.DeleteCurrentInfo();
				construction.DeleteBenchmark(BENCHMARK_TYPES.BENCHMARK1);
				construction.DeleteBenchmark(BENCHMARK_TYPES.BENCHMARK2);
				RefreshNumberOfInstruments();
				RefreshPeriodicity();
				FireOnInstrumentsChange();
				// The weights of the instruments still chosen stay in the case, in their new order.
				construction.RefreshCurrentWeightsMatrix();
				construction.RefreshBenchmark1WeightsMatrix();
				construction.RefreshBenchmark2WeightsMatrix();
			}

			ArrayList keys = CreateTimeSeriesKeyList(datatable);
			ArrayList dates = GetDatesBetween(GetMLEFirstDate(datatable), GetMLELastDate(datatable));
			double[] returns = new double[dates.Count * keys.Count];
			for(int j = 0; j < keys.Count; j++)
			{
				HelperTimeSeries.TimeSeriesKey key = (HelperTimeSeries.TimeSeriesKey)keys[j];
				for(int t = 0; t < dates.Count; t++)
				{
					Matricies.SeriesRow value = (key == null) ? null : HelperTimeSeries.Instance().GetSeriesRowBySourceFrequencyTimeAndSeriesName(key.m_source, (HelperTimeSeries.TimeSeriesDate)dates[t], key.m_series_name);
					returns[j * dates.Count + t] = (value == null) ? double.NaN : value.Value;
				}
			}
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetMatrix(dates.Count, keys.Count);
			fixed(double* p = returns)
			{
				if(Library.NativeMethods.array_ref_set_numeric_mxDouble(matrix.m_pr, p, returns.Length) == -1)
				{
					Library.NativeMethods.ben();
				}
			}

			HelperTimeSeries.TimeSeriesDate common_first = GetMaxFirstDate(datatable);
			HelperTimeSeries.TimeSeriesDate common_last = GetMinLastDate(datatable);
			bool common = (common_first != null && common_last != null);
			BinaryDocumentMirror.Instance().SetCommonBeginDateIndex(common ? dates.BinarySearch(common_first) : -1);
			BinaryDocumentMirror.Instance().SetCommonEndDateIndex(common ? dates.BinarySearch(common_last) : -1);
			bool updated = UpdateHistoricalReturnMatricies(&matrix, dates);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return updated;
		}

		// The dates of both series documents at the dates' frequency from first to last, in time
		// order; none when either is missing.
		private static ArrayList GetDatesBetween(HelperTimeSeries.TimeSeriesDate first, HelperTimeSeries.TimeSeriesDate last)
		{
			ArrayList dates = new ArrayList();
			Hashtable seen = new Hashtable();
			TSDocumentIndex[] indexes = { TSDocumentManager.Instance().GetTimeSeriesDocumentIndex(), TSDocumentManager.Instance().GetTimeSeriesPropDocumentIndex() };
			for(int i = 0; first != null && last != null && i < indexes.Length; i++)
			{
				TSDocumentIndex.IndexByFrequency index = (indexes[i] == null) ? null : indexes[i].GetIndexByFrequency(first.m_frequency);
				foreach(HelperTimeSeries.TimeSeriesDate date in (index == null) ? new ArrayList() : index.m_observation_dates)
				{
					if(date >= first && date <= last && !seen.ContainsKey(date.GetDateString()))
					{
						seen[date.GetDateString()] = date;
						dates.Add(date);
					}
				}
			}
			dates.Sort(new HelperTimeSeries.TimeSeriesDateComparer());
			return dates;
		}

		// Adds each value of the series' attributes not listed yet to the search filter lists,
		// kept sorted.
		protected void PopulateSearchFilterComboBoxesProcessTable(Matricies.SummaryDataTable table)
		{
			string[] columns = { "AssetClass", "Country", "Currency", "CountryBlock", "CurrencyBlock", "DenominatedCurrency" };
			ArrayList[] lists = { m_asset_classes, m_countries, m_currencies, m_country_block, m_currency_block, m_denominated_currency };
			foreach(DataRow row in table.Rows)
			{
				for(int i = 0; i < columns.Length; i++)
				{
					string value = row[columns[i]].ToString();
					if(value.Length > 0 && !lists[i].Contains(value))
					{
						lists[i].Add(value);
						lists[i].Sort();
					}
				}
			}
		}
	}
}
