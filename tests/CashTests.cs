using AlnoBex;
using CyvaNo;
using Xunit;
using static Tests.Matrices;

namespace Tests
{
	// Cash-flow setup, wealth analysis and income analysis: the schedule of the
	// setup, the wealth paths it feeds and the measures taken over them.
	[Collection("Program")]
	public unsafe class CashTests
	{
		static BinaryDocumentMirror Mirror { get { return BinaryDocumentMirror.Instance(); } }
		static readonly double[] OneAsset = { 1.0 };

		// 100,000 invested for three years, 10,000 contributed at the start of each year, one
		// asset with the given annual mean and risk.
		static BinaryDocumentMirror.CashFlowAnalysisRowStruct Case(double mean, double risk, SIMULATION_METHOD method)
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct cf = new BinaryDocumentMirror.CashFlowAnalysisRowStruct();
			cf.initial_wealth = 100000.0;
			cf.annual_contribution = 10000.0;
			cf.annual_spending_rate = 0.0;
			cf.growth_rate = 0.0;
			cf.disperse_rate = 0.0;
			cf.cashflow_frequency = 1;
			cf.investment_horizon = 3.0;
			cf.is_cashflow_constantgrowth = true;
			cf.effective_total_tax_rate = 0.0;
			Mirror.SetCashFlowAnalysisRowStruct(cf);
			Mirror.SetActiveReturnMatrix(Matrix(mean));
			Mirror.SetActiveRiskMatrix(Matrix(risk));
			Mirror.SetActiveCorrelationMatrix(Matrix(1.0));
			HelperSimulation.Instance().SetSimulationMethodToDocument(method);
			HelperSimulation.Instance().SetParametersToDocument(2000, cf.investment_horizon);
			return cf;
		}

		[Fact]
		public void SetupGridCompoundsTheConstantGrowthFlowsAndHandsThemToTheAnalyses()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct cf = Case(0.05, 0.0, SIMULATION_METHOD.MONTE_CARLO);
			cf.annual_contribution = 1000.0;
			cf.growth_rate = 0.1;
			Mirror.SetCashFlowAnalysisRowStruct(cf);
			using (FormCashFlowSetup form = new FormCashFlowSetup())
			{
				form.OnFormActivate();
				form.OnFormDeActivate();
			}
			Assert.Equal(3, Mirror.GetNumCashFlows(false));
			Assert.Equal(new[] { 1000.0, 1100.0, 1210.0 }, new[] { Mirror.GetCashFlow(0, false), Mirror.GetCashFlow(1, false), Mirror.GetCashFlow(2, false) });

			// A new horizon moves the end date the case keeps to the start plus its months.
			using (FormCashFlowSetup form = new FormCashFlowSetup())
			{
				form.OnFormActivate();
				Field<System.Windows.Forms.NumericUpDown>(form, "m_nmr_horizon").Value = 4;
				BinaryDocumentMirror.CashFlowAnalysisRowStruct* row = Mirror.GetCashFlowAnalysisRowStruct();
				Assert.Equal(System.DateTime.FromOADate(row->start_date).AddMonths(48), System.DateTime.FromOADate(row->end_date));
			}
		}

		[Fact]
		public void WithoutVolatilityEveryPercentileIsTheCompoundedScheduleAfterTax()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct cf = Case(0.05, 0.0, SIMULATION_METHOD.MONTE_CARLO);
			cf.effective_total_tax_rate = 0.2;
			Mirror.SetCashFlowAnalysisRowStruct(cf);

			double[,] wealth = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.WealthDistribution, OneAsset, false, true);

			// Flows at the start of the year, the year's 5% taxed at 20%: 110,000 * 1.04, then
			// (114,400 + 10,000) * 1.04, then (129,376 + 10,000) * 1.04.
			Assert.Equal(4, wealth.GetLength(0));
			for (int q = 0; q < 5; q++)
			{
				Assert.Equal(100000.0, wealth[0, q], 6);
				Assert.Equal(144951.04, wealth[3, q], 6);
			}
		}

		[Fact]
		public void TargetProbabilityIsTheShareOfPathsAtOrAboveAndPotentialThePercentileBelowConfidence()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct cf = Case(0.07, 0.15, SIMULATION_METHOD.MONTE_CARLO);
			double[,] wealth = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.WealthDistribution, OneAsset, false, false);

			cf.target_date_wealth = wealth[0, 2];
			cf.target_date_confidence = 0.95;
			Mirror.SetCashFlowAnalysisRowStruct(cf);
			double[,] probability = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.TargetWealthProbability, OneAsset, false, false);
			double[,] potential = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.WealthPotential, OneAsset, false, false);

			// The same seeded paths: half of them end at or above the median, and the wealth
			// reached with 95% confidence is the 5th percentile.
			Assert.Equal(0.5, probability[0, 0], 3);
			Assert.Equal(wealth[0, 0], potential[0, 0], 6);
		}

		[Fact]
		public void BootstrapCompoundsTheDrawsOfOneCashFlowPeriod()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct cf = Case(0.0, 0.0, SIMULATION_METHOD.BOOTSTRAP);
			cf.annual_contribution = 0.0;
			cf.investment_horizon = 2.0;
			Mirror.SetCashFlowAnalysisRowStruct(cf);
			Mirror.SetDataFrequency(DATA_FREQUENCY.Monthly);
			double[] history = new double[24];
			for (int i = 0; i < history.Length; i++)
				history[i] = 0.01;
			Mirror.SetReturnsMatrix(Matrix(history));

			double[,] wealth = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.WealthDistribution, OneAsset, false, false);

			// Twelve monthly draws make a year, two years 24.
			Assert.Equal(100000.0 * System.Math.Pow(1.01, 24), wealth[0, 2], 6);
		}

		static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
		}

		[Fact]
		public void APortfolioTickListsItsWealthAndTheTaxTickIsHonoured()
		{
			Case(0.05, 0.0, SIMULATION_METHOD.MONTE_CARLO);
			Mirror.SetActiveCurrentWeightsMatrix(Matrix(1.0));
			using (FormCashFlowAnalysis form = new FormCashFlowAnalysis())
			{
				form.OnFormActivate();
				Field<System.Windows.Forms.RadioButton>(form, "m_rdb_wealthdistribution").Checked = true;
				Field<System.Windows.Forms.CheckBox>(form, "m_chk_current").Checked = true;
				System.Data.DataTable data = Field<System.Data.DataTable>(form, "m_tbl_data_distribution");
				// The median at the horizon: 110,000 * 1.05, (115,500 + 10,000) * 1.05, ...
				Assert.Equal(148863.75, (double)data.Rows[2][1], 6);

				System.Windows.Forms.CheckBox tax = Field<System.Windows.Forms.CheckBox>(form, "m_chk_effective_tax");
				tax.Checked = true;
				Field<System.Windows.Forms.NumericUpDown>(form, "m_nmr_effective_tax_rate").Value = 0.2m;
				Assert.Equal(144951.04, (double)data.Rows[2][1], 6);
				tax.Checked = false;
				Assert.Equal(148863.75, (double)data.Rows[2][1], 6);
			}
		}

		[Fact]
		public void IncomeIsTheAnnuityTheWealthBuysAfterTaxesLeavingTheRemainder()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct cf = Case(0.05, 0.0, SIMULATION_METHOD.MONTE_CARLO);
			cf.target_date_interest_rate = 0.0;
			cf.annuity_horizon = 10.0;
			cf.target_date_wealth_remainder = 10000.0;
			cf.transition_tax_rate = 0.1;
			cf.target_annuity_tax_rate = 0.2;
			cf.the_inflation_rate = 0.02;
			Mirror.SetCashFlowAnalysisRowStruct(cf);

			double[,] income = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.IncomeDistribution, OneAsset, false, false);
			double[,] real = HelperCashFlows.Instance().CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.IncomeDistribution, OneAsset, true, false);

			// Wealth 148,863.75 after three years; 90% of it less the remainder, over ten years,
			// 80% kept after the annuity tax; the real income is in money of year 0.
			Assert.Equal(9918.19, income[0, 2], 6);
			Assert.Equal(9918.19 / System.Math.Pow(1.02, 3), real[0, 2], 6);
		}
	}
}
