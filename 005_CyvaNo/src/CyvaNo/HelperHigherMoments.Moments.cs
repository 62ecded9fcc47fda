using System;
using System.Data;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.Statistics;

namespace CyvaNo
{
	public partial class HelperHigherMoments
	{
		/// <summary>
		/// Index of each value in the array CalculateHigherMoments returns.
		/// </summary>
		public enum MOMENTS
		{
			MEAN = 0,
			STANDARD_DEVIATION = 1,
			SKEWNESS = 2,
			KURTOSIS = 3,
			JARQUE_BERA = 4,
			JARQUE_BERA_P_VALUE = 5,
			COUNT = 6
		}

		// A case holds one higher-moment analysis configuration.
		public Document.HigherMomentPortfolioAnalysisRow GetHigherMomentPortfolioAnalysisConfig()
		{
			Document doc = DocumentManager.Instance();
			DataRow[] rows = (doc == null || doc.Tables["HigherMomentPortfolioAnalysis"] == null) ? new DataRow[0] : doc.Tables["HigherMomentPortfolioAnalysis"].Select();
			return (rows.Length > 0) ? (Document.HigherMomentPortfolioAnalysisRow)rows[0] : null;
		}

		// Stored by name, as GetSelectedPortfolio reads it.
		public bool SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
		{
			Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
			if (row == null)
				return false;
			row.m_selected_portfolio = type.ToString();
			return true;
		}

		public bool SetHigherMomentPortfolioRiskAnalysisType(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
			if (row == null)
				return false;
			row.m_analysis_method = type.ToString();
			return true;
		}

		/// <summary>
		/// The portfolio's historical return in each period, r_t = sum_i R(t,i) w_i, from the
		/// selected historical returns (periods by instruments), or the complete ones when no
		/// selection is made. Null when the weights do not fit the returns.
		/// </summary>
		public unsafe double[] GetPortfolioReturnSeries(mwArray* weights)
		{
			double[] w = HelperPortfolioAnalysis.ReadVector(weights);
			mwArray m = new mwArray();
			m.m_pr = Library.NativeMethods.mclGetEmptyArray();
			double[] returns = null;
			if (BinaryDocumentMirror.Instance().GetReturnsMatrix(&m) || BinaryDocumentMirror.Instance().GetCompleteHistoricalReturnsMatrix(&m))
				returns = HelperPortfolioAnalysis.ReadVector(&m);
			Library.NativeMethods.ref_count_obj_release(m.m_pr);
			if (w == null || returns == null || w.Length == 0 || returns.Length % w.Length != 0)
				return null;

			int periods = returns.Length / w.Length;
			double[] series = new double[periods];
			// Column order: R(t,i) is at t + i * periods.
			for (int t = 0; t < periods; t++)
				for (int i = 0; i < w.Length; i++)
					series[t] += returns[t + i * periods] * w[i];
			return series;
		}

		/// <summary>
		/// Mean, sample standard deviation, sample skewness and excess kurtosis (0 for a normal
		/// distribution) of the series, and the Jarque-Bera statistic n/6 (S^2 + K^2/4) with its
		/// chi-square(2) p-value; values in MOMENTS order, NaN where the series is too short.
		/// </summary>
		public static double[] CalculateHigherMoments(double[] series)
		{
			double[] result = new double[(int)MOMENTS.COUNT];
			for (int i = 0; i < result.Length; i++)
				result[i] = double.NaN;
			if (series == null || series.Length < 4)
				return result;
			result[(int)MOMENTS.MEAN] = series.Mean();
			result[(int)MOMENTS.STANDARD_DEVIATION] = series.StandardDeviation();
			double s = series.Skewness();
			double k = series.Kurtosis();
			result[(int)MOMENTS.SKEWNESS] = s;
			result[(int)MOMENTS.KURTOSIS] = k;
			double jb = series.Length / 6.0 * (s * s + k * k / 4.0);
			result[(int)MOMENTS.JARQUE_BERA] = jb;
			result[(int)MOMENTS.JARQUE_BERA_P_VALUE] = 1.0 - ChiSquared.CDF(2.0, jb);
			return result;
		}

		/// <summary>
		/// The share of returns below the threshold (empirical) and the normal probability with the
		/// series' mean and standard deviation (analytical).
		/// </summary>
		public static double ProbabilityLessThan(double[] series, double threshold, bool analytical)
		{
			if (series == null || series.Length == 0)
				return double.NaN;
			if (analytical)
				return Normal.CDF(series.Mean(), series.StandardDeviation(), threshold);
			int below = 0;
			foreach (double r in series)
				if (r < threshold)
					below++;
			return (double)below / series.Length;
		}

		/// <summary>
		/// Value at risk at the confidence level (0.95 = 95%), as a positive loss on the portfolio
		/// value: empirical from the (1 - confidence) percentile of the series, analytical from the
		/// normal quantile.
		/// </summary>
		public static double ValueAtRisk(double[] series, double confidence, double portfolio_value, bool analytical)
		{
			if (series == null || series.Length == 0)
				return double.NaN;
			double q = analytical
				? Normal.InvCDF(series.Mean(), series.StandardDeviation(), 1.0 - confidence)
				: series.Quantile(1.0 - confidence);
			return -q * portfolio_value;
		}

		/// <summary>
		/// Counts of the series in bin_count equal bins from its minimum to its maximum; centres
		/// receives the middle of each bin.
		/// </summary>
		public static int[] Histogram(double[] series, int bin_count, out double[] centres)
		{
			centres = new double[Math.Max(bin_count, 0)];
			int[] counts = new int[centres.Length];
			if (series == null || series.Length == 0 || bin_count <= 0)
				return counts;
			double min = series.Minimum();
			double width = (series.Maximum() - min) / bin_count;
			for (int b = 0; b < bin_count; b++)
				centres[b] = min + (b + 0.5) * width;
			foreach (double r in series)
			{
				int b = (width > 0) ? (int)((r - min) / width) : 0;
				counts[Math.Min(b, bin_count - 1)]++;
			}
			return counts;
		}
	}
}
