using System.Collections;

namespace CyvaNo
{
	public partial class HelperReturnConditioning
	{
		/// <summary>
		/// The instruments' periodic returns on the selected dates (rows) in display order
		/// (columns), in the base currency, (1 + r)(1 + fx)(1 + b) - 1, and real, divided by
		/// (1 + i), when the scenario asks for real returns. A date without a value is NaN.
		/// </summary>
		public double[,] GetSelectedReturns()
		{
			ArrayList dates = GetSelectedDates();
			Document.InstrumentRow[] instruments = GetInstrumentsInDisplayOrder();
			double[][] to_usd = ConvertToUSDColumns(dates);
			double[] usd_to_base = ConvertUSDToBaseColumn(dates);
			double[] inflation = InflationColumn(dates);
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			bool real_returns = (scenario != null && !scenario.IsNull("m_real_returns") && scenario.m_real_returns);

			double[,] returns = new double[dates.Count, instruments.Length];
			for(int j = 0; j < instruments.Length; j++)
			{
				for(int t = 0; t < dates.Count; t++)
				{
					Matricies.SeriesRow value = HelperTimeSeries.Instance().GetSeriesRowBySourceFrequencyTimeAndSeriesName(GetSource(instruments[j]), (HelperTimeSeries.TimeSeriesDate)dates[t], instruments[j].m_time_series_name);
					double r = (value == null) ? double.NaN : (1.0 + value.Value) * (1.0 + to_usd[j][t]) * (1.0 + usd_to_base[t]) - 1.0;
					returns[t, j] = real_returns ? (1.0 + r) / (1.0 + inflation[t]) - 1.0 : r;
				}
			}
			return returns;
		}
	}
}
