/*
 * Each test writes its inputs into the shared BinaryDocumentMirror (returns, risk estimates,
 * benchmark and optimal weights, utility settings). It then asks a helper instance, a static
 * helper function or a form to compute from them, and checks the result against numbers worked out
 * by hand in the test. The helpers read only what is in the mirror at the time of the call, so
 * every input must be set before the computation it feeds. The mirror is one instance for the
 * whole process, and its state outlives each test. Matrix, imported from Tests.Matrices, builds
 * the native input matrices.
 */
using System;
using CyvaNo;
using Xunit;
using static Tests.Matrices;

namespace Tests
{
	// The analyses of the optimal-portfolio and higher-moment steps: analytics of given weights
	// from the case's estimates, the distribution of a portfolio's historical returns, the seeded
	// simulations and the historical performance metrics.
	[Collection("Program")]
	public unsafe class AnalysisTests
	{
		/// <summary>
		/// The same singleton on every access, so a value one test leaves in it is still there for
		/// the next test unless overwritten.
		/// </summary>
		static BinaryDocumentMirror Mirror { get { return BinaryDocumentMirror.Instance(); } }

		// A rows by cols matrix from values in column order.

		[Fact]
		public void AnalyticsOfWeightsAreReturnRiskAndTrackingErrorAgainstTheBenchmark()
		{
			// mu = (10%, 5%), sigma = (20%, 10%), correlation 0.5.
			Mirror.SetActiveReturnMatrix(Matrix(2, 1, 0.10, 0.05));
			// The historical risk row is filled in place through its native arrays; the analytics
			// pair the volatilities with the correlations, so the covariance of assets 1 and 2 is
			// 0.2 * 0.1 * 0.5 = 0.01.
			BinaryDocumentMirror.RiskEstimationRowStruct* risk = Mirror.GetRiskEstimationRowStructMatrix(RISK_ESTIMATION_TYPES.Historical);
			Library.NativeMethods.array_ref_set(risk->m_risk.m_pr, Matrix(2, 1, 0.2, 0.1)->m_pr);
			Library.NativeMethods.array_ref_set(risk->m_corr.m_pr, Matrix(2, 2, 1.0, 0.5, 0.5, 1.0)->m_pr);
			Mirror.SetActiveBenchmark1WeightsMatrix(Matrix(2, 1, 0.5, 0.5));
			// An empty matrix as the second benchmark clears any left by an earlier test; the NaN
			// checked for the second relative return rests on it.
			Mirror.SetActiveBenchmark2WeightsMatrix(mwCommon.CreatePointer());

			HelperPortfolioAnalysis.PortfolioAnalytics analytics = new HelperPortfolioAnalysis.PortfolioAnalytics();
			Assert.True(HelperPortfolioAnalysis.Instance().CalculatePortfolioAnalytics(&analytics, Matrix(2, 1, 0.6, 0.4), RISK_ESTIMATION_TYPES.Historical));

			// 0.6 * 0.10 + 0.4 * 0.05 = 0.08.
			Assert.Equal(0.08, analytics.m_return, 12);
			// w'Sigma w = 0.36*0.04 + 0.16*0.01 + 2*0.6*0.4*0.5*0.2*0.1 = 0.0208.
			Assert.Equal(Math.Sqrt(0.0208), analytics.m_risk, 12);
			// The benchmark earns 0.5 * 0.10 + 0.5 * 0.05 = 0.075, so the excess is 0.08 - 0.075 =
			// 0.005.
			Assert.Equal(0.005, analytics.m_relative_return, 12);
			// Active weights (0.1, -0.1): 0.0004 + 0.0001 - 0.0002.
			Assert.Equal(Math.Sqrt(0.0003), analytics.m_relative_risk, 12);
			// No second benchmark: nothing to be relative to.
			Assert.True(double.IsNaN(analytics.m_relative_return2));

			// Weights that do not fit the estimates give no analytics.
			Assert.False(HelperPortfolioAnalysis.Instance().CalculatePortfolioAnalytics(&analytics, Matrix(3, 1, 0.2, 0.3, 0.5), RISK_ESTIMATION_TYPES.Historical));
		}

		[Fact]
		public void OptimalIsTheUserPortfolioAndTheAlternativesFollowTheDisplayOrder()
		{
			// Portfolios are stored by source and by the number in the last argument. Below,
			// Optimal gives the User portfolio, OptimalAlternative with 3 gives the one stored at
			// 3 (the Increment one), and with 0 it finds none and fails.
			Mirror.SetOptimalWeights(Matrix(2, 1, 0.7, 0.3), OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
			Mirror.SetOptimalWeights(Matrix(2, 1, 0.2, 0.8), OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, 3);
			Mirror.SetOptimalWeights(Matrix(2, 1, 0.1, 0.9), OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			mwArray* output = mwCommon.CreatePointer();

			Assert.True(HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, 3));
			Assert.Equal(new[] { 0.7, 0.3 }, HelperPortfolioAnalysis.ReadVector(output));
			Assert.True(HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, 3));
			Assert.Equal(new[] { 0.2, 0.8 }, HelperPortfolioAnalysis.ReadVector(output));
			Assert.False(HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, 0));
			// Both helpers read the mean-variance full-scale portfolio at order 2.
			Assert.True(HelperHigherMoments.Instance().GetSelectedPortfolioAsMatrix(output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance, 0));
			Assert.Equal(new[] { 0.1, 0.9 }, HelperPortfolioAnalysis.ReadVector(output));
		}

		[Fact]
		public void HigherMomentsAreThoseOfThePortfolioHistoricalReturns()
		{
			// Asset 2 returns twice asset 1, so weights (0.5, 0.25) give asset 1's series.
			double[] x = { -0.02, -0.01, 0.0, 0.01, 0.02 };
			// Five periods by two assets in column order: the first five numbers are asset 1, the
			// last five asset 2, each twice asset 1.
			Mirror.SetReturnsMatrix(Matrix(5, 2, -0.02, -0.01, 0.0, 0.01, 0.02, -0.04, -0.02, 0.0, 0.02, 0.04));
			double[] series = HelperHigherMoments.Instance().GetPortfolioReturnSeries(Matrix(2, 1, 0.5, 0.25));
			Assert.Equal(x.Length, series.Length);
			for (int t = 0; t < x.Length; t++)
				Assert.Equal(x[t], series[t], 12);

			double[] moments = HelperHigherMoments.CalculateHigherMoments(series);
			Assert.Equal(0.0, moments[(int)HelperHigherMoments.MOMENTS.MEAN], 12);
			// The squares of the deviations sum to 0.001; divided by n - 1 = 4 that is a variance
			// of 2.5e-4.
			Assert.Equal(Math.Sqrt(2.5e-4), moments[(int)HelperHigherMoments.MOMENTS.STANDARD_DEVIATION], 12);
			Assert.Equal(0.0, moments[(int)HelperHigherMoments.MOMENTS.SKEWNESS], 9);
			// Sample excess kurtosis: 1.25 * 5.44 - 8.
			Assert.Equal(-1.2, moments[(int)HelperHigherMoments.MOMENTS.KURTOSIS], 9);
			// Jarque-Bera 5/6 * (1.44/4) = 0.3 and its chi-square(2) p-value exp(-0.15).
			Assert.Equal(0.3, moments[(int)HelperHigherMoments.MOMENTS.JARQUE_BERA], 9);
			Assert.Equal(Math.Exp(-0.15), moments[(int)HelperHigherMoments.MOMENTS.JARQUE_BERA_P_VALUE], 9);

			// Too short a series has no moments.
			Assert.True(double.IsNaN(HelperHigherMoments.CalculateHigherMoments(new double[] { 0.1, 0.2 })[(int)HelperHigherMoments.MOMENTS.MEAN]));
		}

		[Fact]
		public unsafe void UtilityRowsTakeTheFullScaleRunsUtilityOverThePortfoliosReturns()
		{
			ConstructTests.SelectTwoAssets();
			Mirror.SetDataFrequency(DATA_FREQUENCY.Monthly);
			Mirror.SetReturnsMatrix(Matrix(5, 2, -0.02, -0.01, 0.0, 0.01, 0.02, -0.04, -0.02, 0.0, 0.02, 0.04));
			Mirror.SetActiveCurrentWeightsMatrix(Matrix(2, 1, 0.5, 0.5));
			// A log-utility run that holds asset 1; its mean-variance equivalent at risk aversion 2.5.
			Mirror.SetOptimalWeights(Matrix(2, 1, 1.0, 0.0), OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			Mirror.SetOptimalWeights(Matrix(2, 1, 1.0, 0.0), OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			HelperFullScaleOptimization.Instance().WriteFSOParamsToBinDoc((int)UTILITY_TYPES.POWER, 12, 1.0, 0, 0, 0, 0, 0, 0);
			HelperFullScaleOptimization.Instance().WriteMVORiskAversionToBinDoc(2.5);
			double fso = 0.0, current = 0.0;
			// The full-scale portfolio earns asset 1's returns 0.01 * (t - 2); the current
			// half-and-half portfolio earns 0.5x + 0.5 * 2x = 0.015 * (t - 2). Each expected
			// utility is the mean of log(1 + r) over the five periods.
			for (int t = 0; t < 5; t++)
			{
				fso += Math.Log(1.0 + 0.01 * (t - 2)) / 5;
				current += Math.Log(1.0 + 0.015 * (t - 2)) / 5;
			}

			using (AlnoBex.FormHigherMomentPortfolioAnalysis form = new AlnoBex.FormHigherMomentPortfolioAnalysis())
			{
				form.PopulatePortfoliosTableData();
				// The table is read by reflection from the private field m_tbl_portfolios, so
				// renaming that field breaks this test without a compile error.
				System.Data.DataTable table = (System.Data.DataTable)typeof(AlnoBex.FormHigherMomentPortfolioAnalysis).GetField("m_tbl_portfolios", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
				// The utility row's index is 2 plus the UTILITY offset of the additional rows; the
				// row after it holds the relative utility checked last.
				int utility = 2 + (int)AlnoBex.FormHigherMomentPortfolioAnalysis.PORTFOLIO_TABLE_ADDITIONAL_ROWS.UTILITY;
				Assert.Equal(fso, (double)table.Rows[utility][(int)AlnoBex.FormHigherMomentPortfolioAnalysis.PORTFOLIO_TABLE_COLUMNS.FSO], 12);
				Assert.Equal(current, (double)table.Rows[utility][(int)AlnoBex.FormHigherMomentPortfolioAnalysis.PORTFOLIO_TABLE_COLUMNS.CURRENT], 12);
				// Relative utility: the difference to the full-scale portfolio, in %.
				Assert.Equal((current - fso) * 100.0, (double)table.Rows[utility + 1][(int)AlnoBex.FormHigherMomentPortfolioAnalysis.PORTFOLIO_TABLE_COLUMNS.CURRENT], 10);
			}
		}

		[Fact]
		public void RiskMeasuresAreEmpiricalOrForTheNormalWithTheSameMoments()
		{
			double[] series = { -0.02, -0.01, 0.0, 0.01, 0.02 };
			// Empirical: two of the five returns (-0.02 and -0.01) lie below 0, giving 0.4; for
			// the normal with mean 0 it is 0.5.
			Assert.Equal(0.4, HelperHigherMoments.ProbabilityLessThan(series, 0.0, false), 12);
			Assert.Equal(0.5, HelperHigherMoments.ProbabilityLessThan(series, 0.0, true), 12);
			// 95% VaR of a 1,000 portfolio: 1.6449 standard deviations below a zero mean.
			Assert.Equal(1.6448536 * Math.Sqrt(2.5e-4) * 1000.0, HelperHigherMoments.ValueAtRisk(series, 0.95, 1000.0, true), 4);
			// The empirical VaR is only checked to be positive, since the fifth percentile of five
			// points depends on how the helper picks between them.
			Assert.True(HelperHigherMoments.ValueAtRisk(series, 0.95, 1000.0, false) > 0.0);

			double[] centres;
			// Two bins over -0.02 to 0.02 are each 0.02 wide: -0.02 and -0.01 fall in the first;
			// 0.0, 0.01 and the maximum 0.02 in the second, giving counts 2 and 3 and centres
			// -0.01 and 0.01.
			int[] counts = HelperHigherMoments.Histogram(series, 2, out centres);
			Assert.Equal(new[] { 2, 3 }, counts);
			Assert.Equal(-0.01, centres[0], 12);
			Assert.Equal(0.01, centres[1], 12);
		}

		[Fact]
		public void DrawdownIsTheLargestFallFromAPeakAndTrailingReturnsCompound()
		{
			double[] returns = { 0.10, -0.50, 0.20, 1.00 };
			// Values 1.1, 0.55, 0.66, 1.32: the fall from 1.1 to 0.55 is half the peak.
			Assert.Equal(0.5, HelperInvestmentPerformanceMetrics.MaximumDrawdown(returns), 12);
			// Returns that only rise never fall from a peak, so the drawdown is 0.
			Assert.Equal(0.0, HelperInvestmentPerformanceMetrics.MaximumDrawdown(new[] { 0.01, 0.02 }), 12);
			// The last two returns compound as 1.2 * 2.0 - 1 = 1.4.
			Assert.Equal(1.4, HelperInvestmentPerformanceMetrics.TrailingReturn(returns, 2), 12);
			// Five periods from a four-return series cannot be covered, so the result is NaN.
			Assert.True(double.IsNaN(HelperInvestmentPerformanceMetrics.TrailingReturn(returns, 5)));
		}
	}
}
