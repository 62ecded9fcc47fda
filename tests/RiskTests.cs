/*
 * Checks the risk helpers' results against closed-form normal values and against each other:
 * portfolio VaR, CVaR, probability of loss, joint probability of loss, Monte Carlo and bootstrap
 * VaR, and asset risk budgets, attributions and sensitivities. Each test fills the helpers' input
 * structs and passes them by address, and the result comes back through a pointer to a local
 * double or an mwArray pointer. Several tests first write estimates, weights or selected assets
 * into the BinaryDocumentMirror and other singletons. For that reason they join the "Program"
 * collection, sharing its started program, and xUnit does not run members of one collection in
 * parallel.
 */
using System;
using CyvaNo;
using MathNet.Numerics.Distributions;
using Xunit;
using static Tests.Matrices;

namespace Tests
{
	// The portfolio-level (VaR, POL, JPOL) and asset-level (risk budgets, VaR sensitivities)
	// risk analyses, through their helpers.
	[Collection("Program")]
	public unsafe class RiskTests
	{
		/// <summary>
		/// Instance() is called on every use rather than cached, so every test works on whatever
		/// instance the helper class hands out, including state that earlier tests left in it.
		/// </summary>
		static HelperPortfolioLevelRiskAnalysis Portfolio { get { return HelperPortfolioLevelRiskAnalysis.Instance(); } }
		static HelperAssetLevelRiskAnalysis Asset { get { return HelperAssetLevelRiskAnalysis.Instance(); } }

		// Return 8%, risk 20% a year; relative return 2%, tracking error 10%; value 100, 95% VaR.
		static HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs Inputs(double horizon)
		{
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs inputs = new HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs();
			inputs.portfolio_value = 100.0;
			// The threshold is the tail probability: 0.05 gives the 95% level, whose normal
			// quantile 1.644854 the VaR checks below use.
			inputs.threshold = 0.05;
			// The horizon is in years; 0.25 is a quarter, so sqrt(horizon) = 0.5 in the VaR
			// traces.
			inputs.horizon = horizon;
			inputs.portfolio_return = 0.08;
			inputs.portfolio_risk = 0.20;
			inputs.relative_return = 0.02;
			inputs.relative_risk = 0.10;
			return inputs;
		}

		// Two uncorrelated assets of 8% and 4% return and 20% risk; benchmark 1 holds the second.
		internal static void SetTwoAssetEstimates()
		{
			// The estimates go into the program-wide mirror and replace the estimates set by any
			// earlier test. Asset 1 minus asset 2 then has variance 0.04 + 0.04 = 0.08, the
			// relative risk the joint test uses.
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			mirror.SetActiveReturnMatrix(Matrix(2, 1, 0.08, 0.04));
			mirror.SetActiveRiskMatrix(Matrix(2, 1, 0.20, 0.20));
			mirror.SetActiveCorrelationMatrix(Matrix(2, 2, 1.0, 0.0, 0.0, 1.0));
			// Benchmark weights (0, 1) measure relative return against asset 2 alone.
			mirror.SetActiveBenchmark1WeightsMatrix(Matrix(2, 1, 0.0, 1.0));
		}

		/// <summary>
		/// The inputs are three assets with weights 0.5, 0.3 and 0.2 over half a year. The risk
		/// budget test rebuilds the portfolio mean and risk from these same numbers, so the two
		/// must be changed together.
		/// </summary>
		static HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs AssetInputs()
		{
			HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs inputs = new HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs();
			inputs.num_instruments = 3;
			inputs.portfolio_value = 1000.0;
			inputs.yearly_operational_time_horizon = 0.5;
			inputs.threshold = 0.05;
			inputs.delta = 1e-6;
			inputs.frequency = 12;
			inputs.expected_returns = *Matrix(3, 1, 0.06, 0.09, 0.03);
			inputs.risks = *Matrix(3, 1, 0.15, 0.25, 0.05);
			inputs.correlation = *Matrix(3, 3, 1.0, 0.4, 0.1, 0.4, 1.0, 0.2, 0.1, 0.2, 1.0);
			inputs.weights = *Matrix(3, 1, 0.5, 0.3, 0.2);
			inputs.series = *mwCommon.CreatePointer();
			return inputs;
		}

		[Fact]
		public void VaRIsTheNormalQuantileLossScaledByTheSquareRootOfTheHorizon()
		{
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs inputs = Inputs(0.25);
			double var_abs, var_rel, cvar_abs, p_within;

			Portfolio.CalculateAbsVAR(&var_abs, &inputs, 0.25);
			Portfolio.CalculateRelVAR(&var_rel, &inputs, 0.25);
			// z(0.95) = 1.6449: 100 * (1.6449 * 0.20 * sqrt(0.25) - 0.08 * 0.25)
			Assert.Equal(14.44854, var_abs, 4);
			// Traced: 100 * (1.644854 * 0.10 * 0.5 - 0.02 * 0.25) = 100 * (0.0822427 - 0.005) ≈
			// 7.724.
			Assert.Equal(100.0 * (1.644854 * 0.10 * 0.5 - 0.02 * 0.25), var_rel, 3);

			// Within the horizon: the loss level that is touched with the VaR's 5%.
			Portfolio.CalculateAbsCVAR(&cvar_abs, &inputs, 0.25);
			Assert.True(cvar_abs > var_abs);
			// CPOL takes the loss as a fraction of value, hence the division by the value of 100.
			// Getting 0.05 back shows that CPOL inverts the CVaR calculation.
			Portfolio.CalculateAbsCPOL(&p_within, &inputs, cvar_abs / 100.0);
			Assert.Equal(0.05, p_within, 6);
		}

		[Fact]
		public void ProbabilityOfLossAtTheEndAndWithinTheHorizon()
		{
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs inputs = Inputs(1.0);
			double pol, rel_pol, within;

			// (-0.10 - 0.08) / 0.20 = -0.9
			Portfolio.CalculateAbsPOL(&pol, &inputs, 0.10);
			Assert.Equal(Normal.CDF(0, 1, -0.9), pol, 10);
			// Relative: (-0.08 - 0.02) / 0.10 = -1.0.
			Portfolio.CalculateRelPOL(&rel_pol, &inputs, 0.08);
			Assert.Equal(Normal.CDF(0, 1, -1.0), rel_pol, 10);

			// Without drift the path touches the threshold twice as often as it ends below it.
			inputs.portfolio_return = 0.0;
			// By the reflection principle with zero drift, the within-horizon probability is 2 *
			// Φ(-0.10 / 0.20) = 2 * Φ(-0.5), twice the end-of-horizon value.
			Portfolio.CalculateAbsPOL(&pol, &inputs, 0.10);
			Portfolio.CalculateAbsCPOL(&within, &inputs, 0.10);
			Assert.Equal(2.0 * pol, within, 10);
		}

		[Fact]
		public void JointProbabilityOfLossIsTheBivariateNormalOfAbsoluteAndRelativeReturn()
		{
			SetTwoAssetEstimates();
			// Weights (1, 0) hold only asset 1, so the absolute risk is 0.20 and the relative
			// return, asset 1 minus asset 2, has risk sqrt(0.08), as set below.
			mwArray* weights = Matrix(2, 1, 1.0, 0.0);
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs inputs = Inputs(1.0);
			inputs.portfolio_return = 0.0;
			inputs.relative_return = 0.0;
			inputs.portfolio_risk = 0.20;
			inputs.relative_risk = Math.Sqrt(0.08);
			double jpol;

			// Asset 1 against asset 1 minus asset 2: correlation 1/sqrt(2); at both means
			// P = 1/4 + asin(rho) / (2 pi) = 3/8.
			Assert.True(Portfolio.CalculateJPOL(&jpol, weights, &inputs, 0.0, 0.0, RISK_ESTIMATION_TYPES.None));
			Assert.Equal(0.375, jpol, 6);
		}

		[Fact]
		public void SimulatedVaRIsRepeatableAndNearTheNormalVaR()
		{
			SetTwoAssetEstimates();
			// Equal weights give a return of 0.5 * 0.08 + 0.5 * 0.04 = 0.06 and a variance of 0.25
			// * 0.04 + 0.25 * 0.04 = 0.02. The analytic inputs repeat these values, for a VaR of
			// about 100 * (1.644854 * 0.1414 - 0.06) ≈ 17.26.
			mwArray* weights = Matrix(2, 1, 0.5, 0.5);
			double analytic, first, second;
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs inputs = Inputs(1.0);
			inputs.portfolio_return = 0.06;
			inputs.portfolio_risk = Math.Sqrt(0.02);

			Portfolio.CalculateAbsVAR(&analytic, &inputs, 1.0);
			Assert.True(Portfolio.CalculateAbsMCVaR(&first, weights, 100.0, 1.0, 0.05));
			// This overload takes the inputs struct instead of the value 100. An identical result
			// shows that the simulated draws repeat from call to call.
			Assert.True(Portfolio.CalculateAbsMCVaR(&second, weights, inputs, 1.0, 0.05));
			Assert.Equal(first, second);
			Assert.InRange(first, 0.9 * analytic, 1.1 * analytic);
		}

		[Fact]
		public void BootstrapVaRDrawsFromTheSelectedReturnsOfTheCase()
		{
			// Two monthly series as the selection step hands them over; their selected returns
			// become the case's returns matrix, which the bootstrap draws months from.
			ConstructTests.SelectTwoAssets();
			// Each row is a date and each column a selected asset; r is the equal-weight
			// portfolio's return at each date.
			double[,] selected = HelperReturnConditioning.Instance().GetSelectedReturns();
			double[] r = new double[selected.GetLength(0)];
			for (int t = 0; t < r.Length; t++)
				r[t] = 0.5 * selected[t, 0] + 0.5 * selected[t, 1];
			// The method and its parameters are written to the document before the simulated VaR
			// is computed.
			HelperSimulation.Instance().SetSimulationMethodToDocument(SIMULATION_METHOD.BOOTSTRAP);
			HelperSimulation.Instance().SetParametersToDocument(2000, 1.0);
			double var, analytic;

			Assert.True(Portfolio.CalculateAbsMCVaR(&var, Matrix(2, 1, 0.5, 0.5), 100.0, 1.0, 0.05));
			// Near the normal VaR of the twelve-month sum of the portfolio's returns.
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs inputs = Inputs(1.0);
			// The monthly mean times 12 and the standard deviation times sqrt(12) scale r to one
			// year, matching the horizon of 1.0.
			inputs.portfolio_return = 12.0 * MathNet.Numerics.Statistics.Statistics.Mean(r);
			inputs.portfolio_risk = Math.Sqrt(12.0) * MathNet.Numerics.Statistics.Statistics.StandardDeviation(r);
			Portfolio.CalculateAbsVAR(&analytic, &inputs, 1.0);
			// The band is 20% here, wider than the 10% allowed for the normal simulation.
			Assert.InRange(var, 0.8 * analytic, 1.2 * analytic);
		}

		static T Field<T>(object form, string name)
		{
			// GetField returns null for a name that does not exist, so a renamed field fails here
			// when GetValue is called on null.
			return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
		}

		[Fact]
		public void PortfolioRiskAllocationRowsAreNamedInDisplayOrder()
		{
			ConstructTests.SelectTwoAssets();
			SetTwoAssetEstimates();
			BinaryDocumentMirror.Instance().SetActiveCurrentWeightsMatrix(Matrix(2, 1, 0.6, 0.4));
			Portfolio.SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current);
			using (FormPortfolioLevelRiskAnalysis form = new FormPortfolioLevelRiskAnalysis())
			{
				// RepopulateForm fills the form's tables without the form being shown, so the
				// allocations table can be read at once.
				form.RepopulateForm(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR);
				System.Data.DataTable allocations = Field<System.Data.DataTable>(form, "m_tbl_allocations");
				Assert.Equal("US", allocations.Rows[0][0]);
				Assert.Equal("Europe", allocations.Rows[1][0]);
			}
		}

		// Europe moved up: the instruments' table order is not their display order.
		[Fact]
		public void AssetRiskResultRowsAreNamedInDisplayOrder()
		{
			ConstructTests.SelectTwoAssets(2, 1);
			SetTwoAssetEstimates();
			BinaryDocumentMirror.Instance().SetActiveCurrentWeightsMatrix(Matrix(2, 1, 0.6, 0.4));
			Asset.SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current);
			using (FormAssetLevelRiskAnalysis form = new FormAssetLevelRiskAnalysis())
			{
				form.RepopulateForm(ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget);
				System.Data.DataTable results = Field<System.Data.DataTable>(form, "m_tbl_results");
				Assert.Equal("Europe", results.Rows[0][(int)FormAssetLevelRiskAnalysis.RESULT_COLUMNS.RC_NAME]);
				Assert.Equal("US", results.Rows[1][(int)FormAssetLevelRiskAnalysis.RESULT_COLUMNS.RC_NAME]);
			}
		}

		[Fact]
		public void AssetRiskShowsTheOptimalRiskAversionAndNoStaleResults()
		{
			ConstructTests.SelectTwoAssets();
			SetTwoAssetEstimates();
			BinaryDocumentMirror.Instance().SetOptimalWeights(Matrix(2, 1, 0.7, 0.3), OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
			// The risk aversion is set through the pointer to the same User row, index 1, that
			// holds the optimal weights, so the form reads 3.0 back from that row.
			BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1)->m_risk_aversion_coefficient = 3.0;
			Asset.SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal);
			using (FormAssetLevelRiskAnalysis form = new FormAssetLevelRiskAnalysis())
			{
				form.RepopulateForm(ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget);
				System.Data.DataTable summary = Field<System.Data.DataTable>(form, "m_tbl_quick_summary");
				System.Data.DataTable results = Field<System.Data.DataTable>(form, "m_tbl_results");
				Assert.Equal(3.0, summary.Rows[(int)FormAssetLevelRiskAnalysis.QUICK_SUMMARY_ROWS.QS_AVERSION][(int)FormAssetLevelRiskAnalysis.QUICK_SUMMARY_COLUMNS.QS_ABS]);
				Assert.IsType<double>(results.Rows[0][(int)FormAssetLevelRiskAnalysis.RESULT_COLUMNS.RC_RESULT]);

				// Simulation without a run for this horizon computes nothing and shows nothing.
				Janus.Windows.ButtonBar.ButtonBar method = Field<Janus.Windows.ButtonBar.ButtonBar>(form, "m_bbr_analysis_method");
				method.SelectedItem = method.Groups[0].Items[1];
				HelperSimulation.Instance().SetParametersToDocument(1000, 7.0);
				// results was fetched before this call, so the assertion holds only if the form
				// clears and refills the same table rather than replacing it.
				form.RepopulateForm(ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget);
				Assert.Equal(DBNull.Value, results.Rows[0][(int)FormAssetLevelRiskAnalysis.RESULT_COLUMNS.RC_RESULT]);
			}
		}

		[Fact]
		public void RiskBudgetsSumToThePortfolioVaRAndAttributionsToOne()
		{
			HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs inputs = AssetInputs();
			HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs portfolio = new HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs();
			// w'mu and sqrt(w'Sw) of AssetInputs
			portfolio.portfolio_value = 1000.0;
			portfolio.threshold = 0.05;
			// This gives a mean of 0.063 per year.
			portfolio.portfolio_return = 0.5 * 0.06 + 0.3 * 0.09 + 0.2 * 0.03;
			// The diagonal terms give 0.01135 and the pairs give 2 * 0.002475 = 0.00495, so the
			// variance is 0.0163 and the risk about 0.1277.
			portfolio.portfolio_risk = Math.Sqrt(0.25 * 0.0225 + 0.09 * 0.0625 + 0.04 * 0.0025
				+ 2 * (0.5 * 0.3 * 0.4 * 0.15 * 0.25 + 0.5 * 0.2 * 0.1 * 0.15 * 0.05 + 0.3 * 0.2 * 0.2 * 0.25 * 0.05));
			mwArray* budget = mwCommon.CreatePointer();
			mwArray* attribution = mwCommon.CreatePointer();
			double var, cvar;

			Assert.True(Asset.CalculateRiskBudget(budget, &inputs));
			Assert.True(Asset.CalculateRiskBudgetAttribution(attribution, &inputs));
			// The horizon 0.5 matches yearly_operational_time_horizon in AssetInputs; VaR ≈ 1000 *
			// (1.644854 * 0.1277 * sqrt(0.5) - 0.063 * 0.5) ≈ 117.0.
			Portfolio.CalculateAbsVAR(&var, &portfolio, 0.5);
			double[] parts = Values(budget, 3);
			Assert.Equal(var, parts[0] + parts[1] + parts[2], 8);
			double[] shares = Values(attribution, 3);
			Assert.Equal(1.0, shares[0] + shares[1] + shares[2], 10);

			// The continuous budget splits the within-horizon VaR.
			Assert.True(Asset.CalculateContinuousRiskBudget(budget, &inputs));
			Portfolio.CalculateAbsCVAR(&cvar, &portfolio, 0.5);
			parts = Values(budget, 3);
			// The continuous budget is checked to only 3 decimal places, looser than the 8 used
			// for the plain budget.
			Assert.Equal(cvar, parts[0] + parts[1] + parts[2], 3);
		}

		[Fact]
		public void VaRSensitivityIsTheChangeOfVaRPerUnitWeight()
		{
			HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs inputs = AssetInputs();
			mwArray* sensitivity = mwCommon.CreatePointer();
			mwArray* budget = mwCommon.CreatePointer();

			Assert.True(Asset.CalculateVarSensitivity(sensitivity, &inputs));
			Assert.True(Asset.CalculateRiskBudget(budget, &inputs));
			// Euler: each component is the weight times the marginal VaR.
			double[] marginal = Values(sensitivity, 3);
			double[] parts = Values(budget, 3);
			// These must equal the weights in AssetInputs, or each part is compared against the
			// wrong weight.
			double[] w = { 0.5, 0.3, 0.2 };
			for (int i = 0; i < 3; i++)
				Assert.Equal(parts[i], w[i] * marginal[i], 2);
		}

		[Fact]
		public void SampleRiskBudgetsComeFromTheSimulatedTail()
		{
			HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs inputs = AssetInputs();
			mwArray* budget = mwCommon.CreatePointer();
			mwArray* analytic = mwCommon.CreatePointer();

			// Because the sample budget is drawn, only its total, within 20% of the analytic
			// total, and the order of the first and third assets are checked.
			Assert.True(Asset.CalculateSampleRiskBudget(budget, &inputs));
			Assert.True(Asset.CalculateRiskBudget(analytic, &inputs));
			double[] sample = Values(budget, 3);
			double[] exact = Values(analytic, 3);
			double total = exact[0] + exact[1] + exact[2];
			Assert.InRange(sample[0] + sample[1] + sample[2], 0.8 * total, 1.2 * total);
			// The low-risk third asset carries less than the first in both.
			Assert.True(sample[0] > sample[2] && exact[0] > exact[2]);
		}
	}
}
