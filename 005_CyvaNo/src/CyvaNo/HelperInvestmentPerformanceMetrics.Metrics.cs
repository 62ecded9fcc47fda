using System;

namespace CyvaNo
{
	/// <summary>
	/// Historical performance of a portfolio's period returns (simple returns, 0.01 = 1%), for the
	/// cumulative growth, maximum drawdown and trailing returns tables.
	/// </summary>
	public partial class HelperInvestmentPerformanceMetrics
	{
		/// <summary>
		/// The value after each period of 1 invested before the first: the product of (1 + r).
		/// </summary>
		public static double[] CumulateReturns(double[] returns)
		{
			double[] growth = new double[returns.Length];
			double value = 1.0;
			for (int t = 0; t < returns.Length; t++)
			{
				value *= 1.0 + returns[t];
				growth[t] = value;
			}
			return growth;
		}

		/// <summary>
		/// The largest fall of the cumulative value from an earlier peak, as a positive fraction of
		/// that peak (0 when it never falls). The starting value 1 counts as a peak.
		/// </summary>
		public static double MaximumDrawdown(double[] returns)
		{
			double peak = 1.0;
			double max_drawdown = 0.0;
			foreach (double value in CumulateReturns(returns))
			{
				peak = Math.Max(peak, value);
				max_drawdown = Math.Max(max_drawdown, (peak - value) / peak);
			}
			return max_drawdown;
		}

		/// <summary>
		/// The compounded return over the last periods returns, NaN when there are fewer.
		/// </summary>
		public static double TrailingReturn(double[] returns, int periods)
		{
			if (periods <= 0 || periods > returns.Length)
				return double.NaN;
			double value = 1.0;
			for (int t = returns.Length - periods; t < returns.Length; t++)
				value *= 1.0 + returns[t];
			return value - 1.0;
		}
	}
}
