using System;
using System.Data;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.Random;
using MathNet.Numerics.Statistics;

namespace CyvaNo
{
	/// <summary>
	/// The cash-flow document plumbing and the wealth and income analyses.
	///
	/// Conventions of the analyses:
	/// - Time runs in cash-flow periods of 1/f years, f = cashflow_frequency (1, 2, 4 or 12). The
	///   investment horizon of H years has N = floor(f * H) periods.
	/// - Contributions c(t) and disbursements d(t) fall at the beginning of period t, in nominal
	///   terms (real ones when is_cashflow_real, then grown by inflation to nominal):
	///   W(t+1) = (W(t) + c(t) - d(t)) * (1 + r(t) * (1 - tax)), W(0) = initial wealth, where tax is
	///   the effective total tax rate charged on each period's return (a loss gives a credit).
	/// - Constant growth flows: c(t) = c0 * (1 + g)^(t / f), the setup grid's formula.
	/// - The active expected returns and risks are annual. Normal simulation draws period returns
	///   with mean (1 + mu)^(1/f) - 1 and deviation sigma / sqrt(f); with sigma = 0 each path is the
	///   compounded schedule. The bootstrap draws the portfolio's historical returns (data
	///   frequency m) with replacement and compounds m/f of them into one period.
	/// - Real values divide by (1 + inflation)^(t / f).
	/// - Income at year t: the wealth then, less the transition tax, buys a level annuity of
	///   f * annuity_horizon payments at the end of each period, at the periodic rate of the annual
	///   interest rate, leaving the remainder after the last payment. Income is the year's payments
	///   after the annuity tax.
	/// - Distributions are the 5th, 25th, 50th, 75th and 95th percentiles over the paths; the
	///   probability of a target is the share of paths at or above it; the potential at confidence c
	///   is the value reached with probability c, the (1 - c) percentile.
	/// Simulations use a fixed seed, so the same inputs give the same results.
	/// </summary>
	public unsafe partial class HelperCashFlows
	{
		public static readonly double[] DISTRIBUTION_PERCENTILES = { 0.05, 0.25, 0.50, 0.75, 0.95 };
		public const int SIMULATION_SEED = 12345;

		// The wealth distribution of the last CalculateWealthMatrix run: nominal [0], real [1].
		private double[][,] m_wealth_matrix = new double[2][,];

		private HelperCashFlows()
		{
		}

		#region Document rows
		public Document.CashFlowAnalysisRow GetCashFlowAnalysisRow()
		{
			DataRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_CashFlowAnalysis");
			return (rows.Length > 0) ? (Document.CashFlowAnalysisRow)rows[0] : null;
		}

		// The scenario's cash-flow row, created when there is none.
		private Document.CashFlowAnalysisRow GetOrAddCashFlowAnalysisRow()
		{
			Document.CashFlowAnalysisRow row = GetCashFlowAnalysisRow();
			DataRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			if (row == null && scenario != null)
			{
				DataTable table = scenario.Table.DataSet.Tables["CashFlowAnalysis"];
				row = (Document.CashFlowAnalysisRow)table.NewRow();
				row["Scenario_Id"] = scenario["Scenario_Id"];
				table.Rows.Add(row);
			}
			return row;
		}

		/// <summary>
		/// Stores the type's name in the income or the wealth method column.
		/// </summary>
		public bool SetCashFlowAnalysisType(CASH_FLOW_ANALYSIS_TYPE type, bool is_income_analysis)
		{
			Document.CashFlowAnalysisRow row = GetOrAddCashFlowAnalysisRow();
			if (row == null)
				return false;
			if (is_income_analysis)
				row.m_income_analysis_method = type.ToString();
			else
				row.m_analysis_method = type.ToString();
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
			return true;
		}

		public bool SaveCashFlowAttributesToDocument()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
			Document.CashFlowAnalysisRow row = GetOrAddCashFlowAnalysisRow();
			if (cf == null || row == null)
				return false;
			row.m_cashflow_frequency = cf->cashflow_frequency;
			row.m_confidence = cf->target_date_confidence;
			row.m_disperse_rate = cf->disperse_rate;
			row.m_growth_rate = cf->growth_rate;
			row.m_horizon = cf->investment_horizon;
			row.m_target_horizon = cf->annuity_horizon;
			row.m_inflation_rate = cf->the_inflation_rate;
			row.m_effective_tax_rate = cf->effective_total_tax_rate;
			row.m_interest_rate = cf->target_date_interest_rate;
			row.m_is_cashflow_beginmonth = cf->is_cashflow_beginmonth;
			row.m_is_cashflow_constantgrowth = cf->is_cashflow_constantgrowth;
			row.m_is_cashflow_real = cf->is_cashflow_real;
			row.m_remainder = cf->target_date_wealth_remainder;
			row.m_target_wealth = cf->target_date_wealth;
			row.m_target_income = cf->target_annuity_wealth;
			row.m_start_date = cf->start_date;
			row.m_end_date = cf->end_date;
			row.m_annuity_tax_rate = cf->target_annuity_tax_rate;
			row.m_transition_tax_rate = cf->transition_tax_rate;
			row.m_selected_portfolio = ((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)cf->selected_portfolio1_index).ToString();
			row.m_selected_portfolio2 = ((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)cf->selected_portfolio2_index).ToString();
			row.m_selected_portfolio3 = ((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)cf->selected_portfolio3_index).ToString();
			row.m_display_order = cf->selected_portfolio1_display_order;
			row.m_display_order2 = cf->selected_portfolio2_display_order;
			row.m_display_order3 = cf->selected_portfolio3_display_order;
			return true;
		}

		// The CashFlows rows hold one amount each: its period, whether it is a disbursement, the
		// amount and (on contributions) the period's note.
		private static DataTable GetCashFlowsTable(DataRow parent)
		{
			return parent.Table.DataSet.Tables["CashFlows"];
		}

		/// <summary>
		/// Reads the contributions (false) or the disbursements (true), with the notes of the
		/// contributions, into the mirror.
		/// </summary>
		public bool LoadCashFlowsFromDocument(bool is_disbursement)
		{
			Document.CashFlowAnalysisRow row = GetCashFlowAnalysisRow();
			if (row == null)
				return false;
			GetCashFlowsTable(row);
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			mirror.SetNumCashFlows(0, is_disbursement);
			foreach (DataRow flow in row.GetChildRows("CashFlowAnalysis_CashFlows"))
			{
				// A case file read back may hold the values as text, hence the conversions.
				if (flow.IsNull("m_period") || flow.IsNull("m_is_disbursement") || Convert.ToBoolean(flow["m_is_disbursement"]) != is_disbursement)
					continue;
				int period = Convert.ToInt32(flow["m_period"]);
				mirror.SetCashFlow(period, flow.IsNull("m_value") ? 0.0 : Convert.ToDouble(flow["m_value"], System.Globalization.CultureInfo.InvariantCulture), is_disbursement);
				if (!is_disbursement && !flow.IsNull("m_note"))
					mirror.SetCashFlowNote(period, flow["m_note"]);
			}
			return true;
		}

		public bool SaveCashFlowsToDocument(bool is_disbursement)
		{
			Document.CashFlowAnalysisRow row = GetOrAddCashFlowAnalysisRow();
			if (row == null)
				return false;
			DataTable table = GetCashFlowsTable(row);
			foreach (DataRow flow in row.GetChildRows("CashFlowAnalysis_CashFlows"))
			{
				if (!flow.IsNull("m_is_disbursement") && Convert.ToBoolean(flow["m_is_disbursement"]) == is_disbursement)
					flow.Delete();
			}
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			for (int i = 0; i < mirror.GetNumCashFlows(is_disbursement); i++)
			{
				DataRow flow = table.NewRow();
				flow["CashFlowAnalysis_Id"] = row["CashFlowAnalysis_Id"];
				flow["m_period"] = i;
				flow["m_is_disbursement"] = is_disbursement;
				flow["m_value"] = mirror.GetCashFlow(i, is_disbursement);
				object note = mirror.GetCashFlowNote(i);
				if (!is_disbursement && note != null)
					flow["m_note"] = note;
				table.Rows.Add(flow);
			}
			return true;
		}
		#endregion

		#region Dates
		/// <summary>
		/// The date as the given format, or when it is empty by frequency: "Q1 2024" for 4, the
		/// year for 1, the month and year otherwise.
		/// </summary>
		public String FormatDateString(ref DateTime date, int frequency, String format)
		{
			if (format != null && format.Length > 0)
				return date.ToString(format);
			if (frequency == 4)
				return string.Format("Q{0} {1}", (date.Month - 1) / 3 + 1, date.Year);
			if (frequency == 1)
				return date.ToString("yyyy");
			return date.ToString("MMMM yyyy");
		}
		#endregion

		#region Simulation settings
		// The method and path count the case's simulation settings hold (HelperSimulation).
		public SIMULATION_METHOD GetSimulationMethod()
		{
			return HelperSimulation.Instance().GetSimulationMethodFromDocument();
		}

		public int GetSimulationPaths()
		{
			return Math.Max(1, HelperSimulation.Instance().GetNumberOfSimulationPathsFromDocument());
		}
		#endregion

		#region Wealth calculation
		/// <summary>
		/// The wealth distribution (years by the five percentiles) of the portfolio, nominal or
		/// real; false when the inputs are missing.
		/// </summary>
		public bool CalculateWealthMatrix(mwArray weights, bool is_real)
		{
			double[] w = ReadVector(&weights);
			if (w == null || BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct() == null)
				return false;
			double[,] result = CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE.WealthDistribution, w, is_real, true);
			m_wealth_matrix[is_real ? 1 : 0] = result;
			return result != null;
		}

		public double[,] GetWealthMatrix(bool is_real)
		{
			return m_wealth_matrix[is_real ? 1 : 0];
		}

		/// <summary>
		/// The results of an analysis for one portfolio, one row per year from 0 (or only the
		/// horizon when all_years is false): the five percentiles for the distributions, else one
		/// column (probability or potential). Null when the inputs are missing.
		/// </summary>
		public double[,] CalculateAnalysis(CASH_FLOW_ANALYSIS_TYPE type, double[] weights, bool is_real, bool all_years)
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
			if (cf == null || weights == null)
				return null;
			int f = Math.Max(1, cf->cashflow_frequency);
			int periods = (int)Math.Floor(f * cf->investment_horizon);
			double[][] returns = SimulatePeriodReturns(weights, f, periods);
			if (returns == null)
				return null;
			double[] contributions, disbursements;
			GetCashFlowSchedule(periods, out contributions, out disbursements);
			double[][] values = new double[returns.Length][];
			bool is_income = type == CASH_FLOW_ANALYSIS_TYPE.IncomeDistribution || type == CASH_FLOW_ANALYSIS_TYPE.TargetIncomeProbability || type == CASH_FLOW_ANALYSIS_TYPE.IncomePotential;
			for (int p = 0; p < returns.Length; p++)
			{
				double[] wealth = WealthPath(cf->initial_wealth, contributions, disbursements, returns[p], cf->effective_total_tax_rate);
				values[p] = YearlyValues(wealth, f);
				for (int y = 0; y < values[p].Length; y++)
				{
					if (is_income)
						values[p][y] = AnnualIncome(values[p][y], cf->target_date_interest_rate, f, cf->annuity_horizon, cf->target_date_wealth_remainder, cf->transition_tax_rate, cf->target_annuity_tax_rate);
					if (is_real)
						values[p][y] /= Math.Pow(1.0 + cf->the_inflation_rate, y);
				}
			}
			int years = values[0].Length;
			int first = all_years ? 0 : years - 1;
			double[,] result;
			switch (type)
			{
				case CASH_FLOW_ANALYSIS_TYPE.TargetWealthProbability:
				case CASH_FLOW_ANALYSIS_TYPE.TargetIncomeProbability:
					double target = is_income ? cf->target_annuity_wealth : cf->target_date_wealth;
					result = new double[years - first, 1];
					for (int y = first; y < years; y++)
						result[y - first, 0] = ProbabilityAtLeast(Column(values, y), target);
					break;
				case CASH_FLOW_ANALYSIS_TYPE.WealthPotential:
				case CASH_FLOW_ANALYSIS_TYPE.IncomePotential:
					result = new double[years - first, 1];
					for (int y = first; y < years; y++)
						result[y - first, 0] = Potential(Column(values, y), cf->target_date_confidence);
					break;
				default:
					result = new double[years - first, DISTRIBUTION_PERCENTILES.Length];
					for (int y = first; y < years; y++)
					{
						double[] column = Column(values, y);
						for (int q = 0; q < DISTRIBUTION_PERCENTILES.Length; q++)
							result[y - first, q] = Percentile(column, DISTRIBUTION_PERCENTILES[q]);
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// The contributions and disbursements of the first periods, nominal: from the growth
		/// rates for constant growth, else the amounts of the setup grid.
		/// </summary>
		public void GetCashFlowSchedule(int periods, out double[] contributions, out double[] disbursements)
		{
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = mirror.GetCashFlowAnalysisRowStruct();
			int f = Math.Max(1, cf->cashflow_frequency);
			contributions = new double[periods];
			disbursements = new double[periods];
			for (int t = 0; t < periods; t++)
			{
				if (cf->is_cashflow_constantgrowth)
				{
					contributions[t] = GrowthCashFlow(cf->annual_contribution, cf->growth_rate, t, f);
					disbursements[t] = GrowthCashFlow(cf->annual_spending_rate, cf->disperse_rate, t, f);
				}
				else
				{
					contributions[t] = mirror.GetCashFlow(t, false);
					disbursements[t] = mirror.GetCashFlow(t, true);
				}
				if (cf->is_cashflow_real)
				{
					double inflation = Math.Pow(1.0 + cf->the_inflation_rate, (double)t / f);
					contributions[t] *= inflation;
					disbursements[t] *= inflation;
				}
			}
		}

		// Period returns of the portfolio, paths by periods, by the chosen method.
		private double[][] SimulatePeriodReturns(double[] weights, int f, int periods)
		{
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			if (GetSimulationMethod() == SIMULATION_METHOD.BOOTSTRAP)
			{
				double[] history = PortfolioHistory(weights);
				if (history == null || history.Length == 0)
					return null;
				return BootstrapPeriodReturns(history, mirror.GetDataFrequency(), f, periods, GetSimulationPaths(), SIMULATION_SEED);
			}
			double mean, risk;
			if (!HelperPortfolioLevelRiskAnalysis.PortfolioReturnAndRisk(weights, out mean, out risk))
				return null;
			return NormalPeriodReturns(mean, risk, f, periods, GetSimulationPaths(), SIMULATION_SEED);
		}

		// The portfolio's historical returns R w at the data frequency.
		private double[] PortfolioHistory(double[] w)
		{
			mwArray* r = mwCommon.CreatePointer();
			try
			{
				BinaryDocumentMirror.Instance().GetReturnsMatrix(r);
				double[] data = ReadVector(r);
				if (data == null || w.Length == 0 || data.Length % w.Length != 0)
					return null;
				int rows = data.Length / w.Length;
				double[] history = new double[rows];
				for (int t = 0; t < rows; t++)
					for (int i = 0; i < w.Length; i++)
						history[t] += data[t + i * rows] * w[i];
				return history;
			}
			finally
			{
				Release(r);
			}
		}
		#endregion

		#region Analysis rules
		public static double GrowthCashFlow(double initial, double growth_rate, int period, int frequency)
		{
			if (double.IsNaN(growth_rate))
				growth_rate = 0.0;
			return initial * Math.Pow(1.0 + growth_rate, (double)period / frequency);
		}

		/// <summary>
		/// Wealth at the start of each period and after the last, flows at the beginning of the
		/// period, each period's return taxed at tax_rate.
		/// </summary>
		public static double[] WealthPath(double initial_wealth, double[] contributions, double[] disbursements, double[] returns, double tax_rate)
		{
			double[] wealth = new double[returns.Length + 1];
			wealth[0] = initial_wealth;
			for (int t = 0; t < returns.Length; t++)
			{
				double invested = wealth[t] + (t < contributions.Length ? contributions[t] : 0.0) - (t < disbursements.Length ? disbursements[t] : 0.0);
				wealth[t + 1] = invested * (1.0 + returns[t] * (1.0 - tax_rate));
			}
			return wealth;
		}

		// The wealth at each whole year 0, 1, ... and at the end of the path.
		private static double[] YearlyValues(double[] wealth, int f)
		{
			int periods = wealth.Length - 1;
			int years = (periods + f - 1) / f;
			double[] values = new double[years + 1];
			for (int y = 0; y <= years; y++)
				values[y] = wealth[Math.Min(y * f, periods)];
			return values;
		}

		public static double[][] NormalPeriodReturns(double annual_mean, double annual_risk, int frequency, int periods, int paths, int seed)
		{
			double mean = Math.Pow(1.0 + annual_mean, 1.0 / frequency) - 1.0;
			double risk = annual_risk / Math.Sqrt(frequency);
			Normal normal = new Normal(mean, risk, new MersenneTwister(seed));
			double[][] returns = new double[Math.Max(1, paths)][];
			for (int p = 0; p < returns.Length; p++)
			{
				returns[p] = new double[periods];
				for (int t = 0; t < periods; t++)
					returns[p][t] = risk > 0.0 ? normal.Sample() : mean;
			}
			return returns;
		}

		public static double[][] BootstrapPeriodReturns(double[] history, int data_frequency, int frequency, int periods, int paths, int seed)
		{
			Random random = new MersenneTwister(seed);
			int draws = Math.Max(1, (int)Math.Round((double)data_frequency / frequency));
			double[][] returns = new double[Math.Max(1, paths)][];
			for (int p = 0; p < returns.Length; p++)
			{
				returns[p] = new double[periods];
				for (int t = 0; t < periods; t++)
				{
					double growth = 1.0;
					for (int k = 0; k < draws; k++)
						growth *= 1.0 + history[random.Next(history.Length)];
					if (data_frequency < frequency)
						growth = Math.Pow(growth, (double)data_frequency / frequency);
					returns[p][t] = growth - 1.0;
				}
			}
			return returns;
		}

		/// <summary>
		/// The yearly income after taxes that the wealth buys as a level annuity.
		/// </summary>
		public static double AnnualIncome(double wealth, double interest_rate, int frequency, double annuity_horizon, double remainder, double transition_tax_rate, double annuity_tax_rate)
		{
			int n = Math.Max(1, (int)Math.Round(frequency * annuity_horizon));
			double rate = Math.Pow(1.0 + interest_rate, 1.0 / frequency) - 1.0;
			double discount = Math.Pow(1.0 + rate, -n);
			double present = wealth * (1.0 - transition_tax_rate) - remainder * discount;
			double payment = rate == 0.0 ? present / n : present * rate / (1.0 - discount);
			return payment * frequency * (1.0 - annuity_tax_rate);
		}

		public static double ProbabilityAtLeast(double[] values, double target)
		{
			int count = 0;
			foreach (double v in values)
			{
				if (v >= target)
					count++;
			}
			return values.Length == 0 ? 0.0 : (double)count / values.Length;
		}

		public static double Potential(double[] values, double confidence)
		{
			return Percentile(values, 1.0 - confidence);
		}

		public static double Percentile(double[] values, double p)
		{
			return Statistics.Quantile(values, p);
		}

		private static double[] Column(double[][] values, int y)
		{
			double[] column = new double[values.Length];
			for (int p = 0; p < values.Length; p++)
				column[p] = values[p][y];
			return column;
		}
		#endregion

		#region Matrices
		// The values of a matrix column by column; null when it is empty.
		public static double[] ReadVector(mwArray* matrix)
		{
			if (matrix == null || matrix->m_pr == 0 || Library.NativeMethods.array_ref_is_empty(matrix->m_pr))
				return null;
			int dims = Library.NativeMethods.array_ref_get_dimensions(matrix->m_pr);
			double* size = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(dims, size, 2);
			Library.NativeMethods.ref_count_obj_release(dims);
			double[] values = new double[(int)(size[0] * size[1])];
			fixed (double* p = values)
				Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, values.Length);
			return values;
		}

		/// <summary>
		/// Makes output the rows by cols matrix of values (column by column).
		/// </summary>
		public static void WriteMatrix(mwArray* output, double[] values, int rows, int cols)
		{
			mwArray temp = new mwArray();
			temp.m_pr = Library.NativeMethods.mclGetMatrix(rows, cols);
			fixed (double* p = values)
				Library.NativeMethods.array_ref_set_numeric_mxDouble(temp.m_pr, p, values.Length);
			if (output->m_pr == 0)
				output->m_pr = Library.NativeMethods.mclGetEmptyArray();
			Library.NativeMethods.array_ref_set(output->m_pr, temp.m_pr);
			Library.NativeMethods.ref_count_obj_release(temp.m_pr);
		}

		private static void Release(mwArray* matrix)
		{
			Library.NativeMethods.ref_count_obj_release(matrix->m_pr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)matrix);
		}
		#endregion
	}
}
