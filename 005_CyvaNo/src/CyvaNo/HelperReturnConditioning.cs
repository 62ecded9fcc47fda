/*
 * Keeps the active scenario's base currency and real-returns flag, and rebuilds
 * currency-conversion and inflation matrices when historical data changes. A lazily created
 * singleton receives DocumentObserver callbacks, but only OnCompleteHistoricalReturnsChange does
 * any work. The two setters write the scenario row obtained from HelperPortfolioConstruction. Only
 * when the stored value actually differs do they recompute the reduced time-series date list and
 * fire OnTimeSeriesDateListChange, so other observers can react.
 */
using CyvaNo;

namespace CyvaNo
{
	public partial class HelperReturnConditioning : DocumentObserver
	{		
	// singleton class
		private static HelperReturnConditioning m_instance = null;
	
		/// <summary>
		/// Creates the instance on the first call and returns that same instance afterwards.
		/// </summary>
		public static HelperReturnConditioning Instance()
		{
				// initialize singleton
			if(m_instance == null)
			{
				m_instance = new HelperReturnConditioning();
			}

			return m_instance;
		}

		public bool SetBaseCurrency(string currency)
		{
			Document.ScenarioRow scenario_row = null;
			bool retVal = false;

				// modify scenario row
			scenario_row = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			if(scenario_row != null)
			{
				bool change_ts_date_list = false;

				// Only a different currency triggers recalculation. Setting the current value
				// again still returns true but rebuilds nothing.
				if (scenario_row.m_base_currency.CompareTo(currency) != 0)
					change_ts_date_list = true;

				scenario_row.m_base_currency = currency;
				if(change_ts_date_list)
				{
					// The USD-to-base and inflation matrices are rebuilt for the new currency
					// before the date list is reduced and observers are notified.
					Instance().UpdateCompleteConvertUSDToBaseMatrix();
					Instance().UpdateCompleteInflationMatrix();
					UpdateReducedTimeSeriesDateList();
					DocumentObserver.FireOnTimeSeriesDateListChange();
				}

				retVal = true;
			}

			return retVal;
		}

		public bool SetRealReturns(bool real_returns)
		{
			Document.ScenarioRow scenario_row = null;
			bool retVal = false;

				// modify scenario row
			scenario_row = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			if(scenario_row != null)
			{
				bool change_time_series_date_list = false;
				// A change in real returns recomputes only the date list, not the conversion
				// matrices.
				if(scenario_row.m_real_returns != real_returns)
					change_time_series_date_list = true;

				scenario_row.m_real_returns = real_returns;

				retVal = true;

				if(change_time_series_date_list)
				{
					UpdateReducedTimeSeriesDateList();
					DocumentObserver.FireOnTimeSeriesDateListChange();
				}
			}

			return (retVal);
		}

		/// <summary>
		/// Writes the Zenrifen value for the i-th date of date_list into output_buffer[i], so the
		/// buffer must hold at least date_list.Count doubles. Entries that are not TimeSeriesDate,
		/// or that have no series row, are left untouched. Always returns true.
		/// </summary>
		private unsafe bool PopulateSingleFXSeries(double* output_buffer, Matricies.SummaryRow fx_series, System.Collections.ArrayList date_list)
		{
			HelperTimeSeries.TimeSeriesDate t_date;
			Matricies.SeriesRow series_row = null;

			for(int i = 0; i < date_list.Count; i++)
			{
				t_date = date_list[i] as HelperTimeSeries.TimeSeriesDate;
				if(t_date != null)
				{
					if((series_row = HelperTimeSeries.Instance().GetSeriesRowBySourceFrequencyTimeAndSeriesName(TIME_SERIES_DATA_SOURCE.Zenrifen, t_date, fx_series.SeriesName)) != null)
					{
						output_buffer[i] = series_row.Value;
					}
				}
			}

			return (true);
		}

		public override void OnNewDocOpen()
		{
		}
		public override void OnDocClose()
		{
		}
		public override void OnDisplayOrderChange()
		{
		}
		public override void OnInstrumentsChange()
		{
		}
		public override void OnAssetTypeIndicatorChange()
		{
		}
		public override void OnSelectedHistoricalReturnsChange()
		{
		}
		/// <summary>
		/// New complete historical returns invalidate all three matrices. They are rebuilt in this
		/// order: to-USD, then USD-to-base, then inflation.
		/// </summary>
		public override void OnCompleteHistoricalReturnsChange()
		{
			UpdateCompleteConvertToUSDMatrix();
			UpdateCompleteConvertUSDToBaseMatrix();
			UpdateCompleteInflationMatrix();
		}
		public override void OnExpectedReturnsChange()
		{
		}
		public override void OnExpectedRisksChange()
		{
		}
		public override void OnCorrelationChange()
		{
		}
		public override void OnCurrentWeightsChange()
		{
		}
		public override void OnBenchmark1WeightsChange()
		{
		}
		public override void OnBenchmark2WeightsChange()
		{
		}
		public override void OnTransactionCostsChange()
		{
		}
		public override void OnMaxWeightsChange()
		{
		}
		public override void OnMinWeightsChange()
		{
		}
	}
}
