using System;
using System.Collections;
using System.Globalization;

namespace CyvaNo
{
	/// <summary>
	/// Look-ups in the two loaded time-series documents (Zenrifen and custom), through the
	/// per-frequency indexes TSDocumentManager keeps for them.
	/// </summary>
	public class HelperTimeSeries
	{
		// singleton class
		private static HelperTimeSeries m_instance = null;

		public static HelperTimeSeries Instance()
		{
			if(m_instance == null)
			{
				m_instance = new HelperTimeSeries();
			}

			return m_instance;
		}

		/// <summary>
		/// A series is known by its frequency, its source document and its name.
		/// </summary>
		public class TimeSeriesKey
		{
			public TIME_SERIES_DATA_FREQUENCY m_frequency;
			public TIME_SERIES_DATA_SOURCE m_source;
			public string m_series_name;

			public TimeSeriesKey(TIME_SERIES_DATA_FREQUENCY frequency, TIME_SERIES_DATA_SOURCE source, string series_name)
			{
				m_frequency = frequency;
				m_source = source;
				m_series_name = series_name;
			}

			// The frequency is given by name ("Monthly"); an unknown name means Monthly, as in
			// HelperAssetSelection.RowToKey.
			public TimeSeriesKey(string frequency, TIME_SERIES_DATA_SOURCE source, string series_name)
				: this(TimeSeriesDate.ParseFrequency(frequency), source, series_name)
			{
			}
		}

		/// <summary>
		/// A date as the time-series files write it for its frequency: "MM/dd/yyyy" (daily),
		/// "MM/yyyy" (monthly), "Qn/yyyy" (quarterly) or "yyyy" (yearly). Dates order by
		/// ToInteger.
		/// </summary>
		public class TimeSeriesDate : IComparable
		{
			internal TIME_SERIES_DATA_FREQUENCY m_frequency;
			private string m_date;

			public TimeSeriesDate(TIME_SERIES_DATA_FREQUENCY frequency, string date)
			{
				m_frequency = frequency;
				m_date = date;
			}

			public string GetDateString()
			{
				return m_date;
			}

			internal static TIME_SERIES_DATA_FREQUENCY ParseFrequency(string frequency)
			{
				TIME_SERIES_DATA_FREQUENCY freq = TIME_SERIES_DATA_FREQUENCY.Monthly;
				if(frequency != null && Enum.IsDefined(typeof(TIME_SERIES_DATA_FREQUENCY), frequency))
				{
					freq = (TIME_SERIES_DATA_FREQUENCY)Enum.Parse(typeof(TIME_SERIES_DATA_FREQUENCY), frequency);
				}
				return freq;
			}

			/// <summary>
			/// The date as a number that grows with time: yyyymmdd (daily), yyyymm (monthly),
			/// yyyyq (quarterly), yyyy (yearly). A missing date or text not in its frequency's
			/// format gives 0.
			/// </summary>
			public static int ToInteger(TimeSeriesDate date)
			{
				int value = 0;
				if(date != null && date.m_date != null)
				{
					string[] parts = date.m_date.Split('/');
					try
					{
						switch(date.m_frequency)
						{
						case TIME_SERIES_DATA_FREQUENCY.Daily:
							if(parts.Length == 3)
								value = Int32.Parse(parts[2], CultureInfo.InvariantCulture) * 10000 + Int32.Parse(parts[0], CultureInfo.InvariantCulture) * 100 + Int32.Parse(parts[1], CultureInfo.InvariantCulture);
							break;
						case TIME_SERIES_DATA_FREQUENCY.Monthly:
							if(parts.Length == 2)
								value = Int32.Parse(parts[1], CultureInfo.InvariantCulture) * 100 + Int32.Parse(parts[0], CultureInfo.InvariantCulture);
							break;
						case TIME_SERIES_DATA_FREQUENCY.Quarterly:
							if(parts.Length == 2 && parts[0].Length == 2 && (parts[0][0] == 'Q' || parts[0][0] == 'q'))
								value = Int32.Parse(parts[1], CultureInfo.InvariantCulture) * 10 + (parts[0][1] - '0');
							break;
						case TIME_SERIES_DATA_FREQUENCY.Yearly:
							if(parts.Length == 1)
								value = Int32.Parse(parts[0], CultureInfo.InvariantCulture);
							break;
						}
					}
					catch(FormatException)
					{
						value = 0;
					}
				}
				return value;
			}

			public int CompareTo(object obj)
			{
				return ToInteger(this).CompareTo(ToInteger(obj as TimeSeriesDate));
			}

			public static bool operator <(TimeSeriesDate a, TimeSeriesDate b)
			{
				return ToInteger(a) < ToInteger(b);
			}

			public static bool operator >(TimeSeriesDate a, TimeSeriesDate b)
			{
				return ToInteger(a) > ToInteger(b);
			}

			public static bool operator <=(TimeSeriesDate a, TimeSeriesDate b)
			{
				return ToInteger(a) <= ToInteger(b);
			}

			public static bool operator >=(TimeSeriesDate a, TimeSeriesDate b)
			{
				return ToInteger(a) >= ToInteger(b);
			}
		}

		/// <summary>
		/// Sorts date lists in time order.
		/// </summary>
		public class TimeSeriesDateComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return TimeSeriesDate.ToInteger(x as TimeSeriesDate).CompareTo(TimeSeriesDate.ToInteger(y as TimeSeriesDate));
			}
		}

		// The index of the document the source names, for the given frequency.
		private TSDocumentIndex.IndexByFrequency GetIndex(TIME_SERIES_DATA_SOURCE source, TIME_SERIES_DATA_FREQUENCY frequency)
		{
			TSDocumentIndex index = (source == TIME_SERIES_DATA_SOURCE.Zenrifen)
				? TSDocumentManager.Instance().GetTimeSeriesDocumentIndex()
				: TSDocumentManager.Instance().GetTimeSeriesPropDocumentIndex();
			return (index == null) ? null : index.GetIndexByFrequency(frequency);
		}

		/// <summary>
		/// The summary row of the series, or null when its document holds no such series at that
		/// frequency.
		/// </summary>
		public Matricies.SummaryRow GetSummaryRowByTimeSeriesKey(TimeSeriesKey key)
		{
			TSDocumentIndex.IndexByFrequency index = GetIndex(key.m_source, key.m_frequency);
			return (index == null) ? null : index.m_series_name_to_summary[key.m_series_name] as Matricies.SummaryRow;
		}

		/// <summary>
		/// The first date with a value of the series, or null when the series is unknown or empty.
		/// </summary>
		public TimeSeriesDate GetFirstTimeSeriesDate(TimeSeriesKey key)
		{
			Matricies.SummaryRow summary = GetSummaryRowByTimeSeriesKey(key);
			if(summary == null || summary.IsFirstTimeNull())
				return null;
			return new TimeSeriesDate(key.m_frequency, summary.FirstTime);
		}

		/// <summary>
		/// The last date with a value of the series, or null when the series is unknown or empty.
		/// </summary>
		public TimeSeriesDate GetLastTimeSeriesDate(TimeSeriesKey key)
		{
			Matricies.SummaryRow summary = GetSummaryRowByTimeSeriesKey(key);
			if(summary == null || summary.IsLastTimeNull())
				return null;
			return new TimeSeriesDate(key.m_frequency, summary.LastTime);
		}

		/// <summary>
		/// The value of the named series on the given date (at the date's frequency), or null
		/// when the series has no value on that date.
		/// </summary>
		public Matricies.SeriesRow GetSeriesRowBySourceFrequencyTimeAndSeriesName(TIME_SERIES_DATA_SOURCE source, TimeSeriesDate date, string series_name)
		{
			Matricies.SeriesRow row = null;
			TSDocumentIndex.IndexByFrequency index = GetIndex(source, date.m_frequency);
			if(index != null)
			{
				Hashtable observations = index.m_observation_date_to_observations[date.GetDateString()] as Hashtable;
				if(observations != null)
				{
					row = observations[series_name] as Matricies.SeriesRow;
				}
			}
			return row;
		}
	}
}
