/*
 * Builds the asset-level risk analysis form in code and fills it from the document.
 * InitializeComponent lays out a top strip with the portfolio choice, the risk measure, the
 * parameters and the analysis method. Below it sit a summary grid, a results grid and a bar chart,
 * all bound to one DataSet. RepopulateForm raises m_loading_from_document while it copies the
 * helper's settings into the controls, then reuses unmanaged result, weight and input blocks that
 * its first call allocates. It writes one results row per asset plus the extra rows, runs the
 * selected calculation, and fills the quick summary and the chart from the tables. RunSimulation
 * stores the method, path count and horizon in the document, and CheckSimulationSavedMatchCurrent
 * later compares against that horizon.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Janus.Windows.ButtonBar;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using VelroRia;
using WPAReports;

namespace CyvaNo
{
	public unsafe partial class FormAssetLevelRiskAnalysis
	{
		/// <summary>
		/// Both stay null until the first RepopulateForm. Its null test on m_results_block is the
		/// one place these two blocks and the two input blocks are allocated.
		/// </summary>
		private ResultStruct* m_results_block = null;
		private mwArray* m_weights_block = null;

		// The document's portfolio slots, as BinaryDocumentMirror.GetPortfolioName numbers them.
		public enum PORTFOLIO
		{
			PORTFOLIO_CURRENT = 1,
			PORTFOLIO_BENCHMARK_1 = 2,
			PORTFOLIO_BENCHMARK_2 = 3
		};

		// The simulation method list's order (SIMULATION_METHOD).
		public enum SimMethod
		{
			/// <summary>
			/// These values double as the item values of the simulation method combo, which adds
			/// them in this order.
			/// </summary>
			MONTE_CARLO = 0,
			BOOSTRAP = 1
		};

		/// <summary>
		/// The results of one analysis: per-asset vectors and the portfolio's VaR (or CVaR).
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ResultStruct
		{
			/// <summary>
			/// Sequential layout keeps the four mwArray fields next to each other. RepopulateForm
			/// relies on this when it walks them as an array of four starting at
			/// &amp;var_sensitivity, so they must stay first and in one run.
			/// </summary>
			public mwArray var_sensitivity;
			public mwArray risk_budget;
			public mwArray risk_budget_attribution;
			public mwArray specific_risk_budget;
			/// <summary>
			/// NaN means there is no portfolio figure, and RepopulateForm then shows an empty cell.
			/// </summary>
			public double portfolio;
		}

		/// <summary>
		/// Controls docked to the same parent are laid out from the last one added, so
		/// AddRange(panel5, panel4, panel3, panel2) puts panel2 leftmost and panel5 filling the
		/// rest. In the same way, panel1 takes the top of the form with panel6 below it. Inside
		/// panel6 the summary grid takes the top, the chart the right 360 pixels and the results
		/// grid the rest. The frequency-style defaults, such as Analytic selected and 1000 paths,
		/// are set here before any document value arrives.
		/// </summary>
		private void InitializeComponent()
		{
			// CustomInit clears this; until then no handler writes back or repopulates.
			this.m_loading_from_document = true;
			this.components = new System.ComponentModel.Container();
			this.m_tip_asset_risk_analysis = new ToolTip(this.components);
			this.m_dts_results = new DataSet("Results");
			this.m_tbl_results = new DataTable("Results");
			this.m_tbl_quick_summary = new DataTable("QuickSummary");
			this.dataColumn5 = new DataColumn(RESULT_COLUMNS.RC_NAME.ToString(), typeof(string));
			this.dataColumn6 = new DataColumn(RESULT_COLUMNS.RC_RESULT.ToString(), typeof(double));
			this.dataColumn7 = new DataColumn(RESULT_COLUMNS.RC_WEIGHT.ToString(), typeof(double));
			this.dataColumn8 = new DataColumn(RESULT_COLUMNS.RC_COMPONENT.ToString(), typeof(double));
			this.dataColumn1 = new DataColumn(QUICK_SUMMARY_COLUMNS.QS_ROW_TITLE.ToString(), typeof(string));
			this.dataColumn2 = new DataColumn(QUICK_SUMMARY_COLUMNS.QS_ABS.ToString(), typeof(double));
			this.dataColumn3 = new DataColumn(QUICK_SUMMARY_COLUMNS.QS_REL.ToString(), typeof(double));
			this.dataColumn4 = new DataColumn(QUICK_SUMMARY_COLUMNS.QS_REL2.ToString(), typeof(double));
			this.m_tbl_results.Columns.AddRange(new DataColumn[] { dataColumn5, dataColumn6, dataColumn7, dataColumn8 });
			this.m_tbl_quick_summary.Columns.AddRange(new DataColumn[] { dataColumn1, dataColumn2, dataColumn3, dataColumn4 });
			this.m_dts_results.Tables.AddRange(new DataTable[] { m_tbl_results, m_tbl_quick_summary });

			this.panel1 = new Panel();
			this.panel2 = new Panel();
			this.panel3 = new Panel();
			this.panel4 = new Panel();
			this.panel5 = new Panel();
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Height = 180;
			this.panel2.Dock = DockStyle.Left;
			this.panel2.Width = 230;
			this.panel3.Dock = DockStyle.Left;
			this.panel3.Width = 170;
			this.panel4.Dock = DockStyle.Left;
			this.panel4.Width = 260;
			this.panel5.Dock = DockStyle.Fill;

			this.m_rdb_current = NewRadio("Current", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, 8);
			this.m_rdb_benchmark1 = NewRadio("Benchmark 1", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, 30);
			this.m_rdb_benchmark2 = NewRadio("Benchmark 2", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, 52);
			this.m_rdb_optimal = NewRadio("Optimal", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, 74);
			this.m_rdb_optimal_alternative = NewRadio("Optimal alternative", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, 96);
			this.m_lbl_risk_aversion = NewLabel("Risk aversion", 8, 122);
			this.m_lbl_minus = NewLabel("-", 8, 146);
			this.m_lbl_minus.Width = 12;
			this.m_trk_optimal_portfolios = new TrackBar();
			this.m_trk_optimal_portfolios.Bounds = new Rectangle(20, 140, 180, 30);
			this.m_trk_optimal_portfolios.Minimum = 1;
			this.m_trk_optimal_portfolios.Maximum = 10;
			this.m_trk_optimal_portfolios.Value = 1;
			this.m_trk_optimal_portfolios.ValueChanged += new EventHandler(this.OnOptimalDisplayOrderChanged);
			this.m_lbl_plus = NewLabel("+", 204, 146);
			this.m_lbl_plus.Width = 14;
			foreach (UIRadioButton rdb in new UIRadioButton[] { m_rdb_current, m_rdb_benchmark1, m_rdb_benchmark2, m_rdb_optimal, m_rdb_optimal_alternative })
			{
				rdb.CheckedChanged += new EventHandler(this.OnPortfolioAnalysisSelectionChanged);
			}
			this.panel2.Controls.AddRange(new Control[] { m_rdb_current, m_rdb_benchmark1, m_rdb_benchmark2, m_rdb_optimal, m_rdb_optimal_alternative, m_lbl_risk_aversion, m_lbl_minus, m_trk_optimal_portfolios, m_lbl_plus });

			this.m_rdb_risk_budget = NewRadio("Risk budgets", (int)ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget, 8);
			this.m_rdb_c_risk_budget = NewRadio("Continuous risk budgets", (int)ASSET_LEVEL_RISK_ANALYSIS_TYPE.CRiskBudget, 30);
			this.m_rdb_var = NewRadio("VaR sensitivities", (int)ASSET_LEVEL_RISK_ANALYSIS_TYPE.VARSensitivty, 52);
			foreach (UIRadioButton rdb in new UIRadioButton[] { m_rdb_risk_budget, m_rdb_c_risk_budget, m_rdb_var })
			{
				rdb.CheckedChanged += new EventHandler(this.OnRiskMeasureChange);
			}
			this.panel3.Controls.AddRange(new Control[] { m_rdb_risk_budget, m_rdb_c_risk_budget, m_rdb_var });

			this.m_lbl_time_horizon = NewLabel("Time horizon (years)", 8, 10);
			this.m_nmr_time_horizon = NewNumber(0.0833M, 100M, 2, 0.25M, 8);
			this.m_lbl_portfolio_value = NewLabel("Portfolio value", 8, 36);
			this.m_nmr_portfolio_value = NewNumber(0M, 1000000000000M, 0, 1000M, 34);
			this.label5 = NewLabel("VaR threshold", 8, 62);
			this.m_nmr_threshold = NewNumber(0.0001M, 0.5M, 4, 0.01M, 60);
			this.m_lbl_delta = NewLabel("Increment: ", 8, 88);
			this.m_lbl_delta_symbol = NewLabel("", 110, 88);
			this.m_lbl_delta_symbol.Width = 24;
			this.m_nmr_delta = NewNumber(0.0001M, 1M, 4, 0.01M, 86);
			this.label4 = NewLabel("", 8, 114);
			this.panel4.Controls.AddRange(new Control[] { m_lbl_time_horizon, m_nmr_time_horizon, m_lbl_portfolio_value, m_nmr_portfolio_value, label5, m_nmr_threshold, m_lbl_delta, m_lbl_delta_symbol, m_nmr_delta, label4 });

			this.m_bbr_analysis_method = new ButtonBar();
			this.m_bbr_analysis_method.Bounds = new Rectangle(8, 8, 120, 76);
			ButtonBarGroup methods = new ButtonBarGroup("Analysis method");
			methods.Items.Add(new ButtonBarItem("Analytic", ANALYSIS_ITEMS.ANALYTIC.ToString()));
			methods.Items.Add(new ButtonBarItem("Simulation", ANALYSIS_ITEMS.SIMULATION.ToString()));
			this.m_bbr_analysis_method.Groups.Add(methods);
			this.m_bbr_analysis_method.SelectedItem = methods.Items[0];
			this.m_bbr_analysis_method.ItemClick += new ItemEventHandler(this.OnAnalysisMethodItemClick);
			this.m_cbx_simulation_method = new UIComboBox();
			this.m_cbx_simulation_method.Bounds = new Rectangle(8, 88, 120, 22);
			this.m_cbx_simulation_method.ComboStyle = ComboStyle.DropDownList;
			this.m_cbx_simulation_method.Items.Add(SimMethod.MONTE_CARLO, "Monte-Carlo");
			this.m_cbx_simulation_method.Items.Add(SimMethod.BOOSTRAP, "Bootstrap");
			this.m_cbx_simulation_method.SelectedIndexChanged += new EventHandler(this.OnSimulationMethodIndexChanged);
			this.m_cbx_simulation_method.DroppingDown += new System.ComponentModel.CancelEventHandler(this.OnSimMethodDroppingDown);
			this.m_lbl_npaths = NewLabel("Paths", 8, 116);
			this.m_lbl_npaths.Width = 40;
			this.m_nmr_npaths = new NumericUpDown();
			this.m_nmr_npaths.Bounds = new Rectangle(50, 114, 78, 20);
			this.m_nmr_npaths.Minimum = 50M;
			this.m_nmr_npaths.Maximum = 100000M;
			this.m_nmr_npaths.Value = 1000M;
			this.m_nmr_npaths.ValueChanged += new EventHandler(this.OnSimulationParamsChange);
			this.m_btn_runsimulation = new UIButton();
			this.m_btn_runsimulation.Bounds = new Rectangle(8, 140, 120, 24);
			this.m_btn_runsimulation.Text = "Run";
			this.m_btn_runsimulation.Click += new EventHandler(this.OnSimulationRunClick);
			this.panel5.Controls.AddRange(new Control[] { m_bbr_analysis_method, m_cbx_simulation_method, m_lbl_npaths, m_nmr_npaths, m_btn_runsimulation });
			this.panel1.Controls.AddRange(new Control[] { panel5, panel4, panel3, panel2 });

			this.menuItem1 = new MenuItem("Copy", new EventHandler(this.OnResultsSummaryCopyToExcel));
			this.menuItem2 = new MenuItem("Copy", new EventHandler(this.OnCopyResultTableToExcel));
			this.menuItem3 = new MenuItem("Copy", new EventHandler(this.OnXceedCopy));
			this.m_ctx_results_summary = new ContextMenu(new MenuItem[] { menuItem1 });
			this.m_ctx_results = new ContextMenu(new MenuItem[] { menuItem2 });
			this.m_ctx_xceed = new ContextMenu(new MenuItem[] { menuItem3 });
			this.m_grd_results_summary = new GridEX();
			this.m_grd_results_summary.Dock = DockStyle.Top;
			this.m_grd_results_summary.Height = 100;
			this.m_grd_results_summary.DataSource = m_dts_results;
			this.m_grd_results_summary.DataMember = m_tbl_quick_summary.TableName;
			RENDALIN.JanusUtils.AddColumns(this.m_grd_results_summary, m_tbl_quick_summary, "", "Absolute", "Relative (B1)", "Relative (B2)");
			this.m_grd_results_summary.ContextMenu = m_ctx_results_summary;
			this.m_grd_results = new GridEX();
			this.m_grd_results.Dock = DockStyle.Fill;
			this.m_grd_results.DataSource = m_dts_results;
			this.m_grd_results.DataMember = m_tbl_results.TableName;
			RENDALIN.JanusUtils.AddColumns(this.m_grd_results, m_tbl_results, "Name", "Result", "Weight", "Component");
			this.m_grd_results.ContextMenu = m_ctx_results;
			this.m_xcd_asset_risk_analysis = new Xceed.Chart.ChartControl();
			this.m_xcd_asset_risk_analysis.Dock = DockStyle.Right;
			this.m_xcd_asset_risk_analysis.Width = 360;
			this.m_xcd_asset_risk_analysis.ContextMenu = m_ctx_xceed;
			this.panel6 = new Panel();
			this.panel6.Dock = DockStyle.Fill;
			this.panel6.Controls.AddRange(new Control[] { m_grd_results, m_xcd_asset_risk_analysis, m_grd_results_summary });

			this.ClientSize = new Size(1000, 640);
			this.Controls.AddRange(new Control[] { panel6, panel1 });
			this.Text = "Asset Level Risk Analysis";
			this.Load += new EventHandler(this.Form1_Load);
		}

		/// <summary>
		/// The enum value is kept in Tag as decimal text. Every radio sits at left 8 and is 200
		/// wide, so callers give only the vertical position; InitializeComponent stacks them 22
		/// pixels apart.
		/// </summary>
		private static UIRadioButton NewRadio(string text, int tag, int top)
		{
			UIRadioButton rdb = new UIRadioButton();
			rdb.Text = text;
			rdb.Tag = tag.ToString();
			rdb.Bounds = new Rectangle(8, top, 200, 20);
			return rdb;
		}

		private static Label NewLabel(string text, int left, int top)
		{
			Label lbl = new Label();
			lbl.Text = text;
			lbl.Bounds = new Rectangle(left, top, 130, 18);
			return lbl;
		}

		/// <summary>
		/// Not static because it wires the instance handler OnRiskParamsChange. Every box it makes
		/// sits in the parameter column at left 140. For example, the threshold box takes 0.0001 to
		/// 0.5 with 4 decimals and steps of 0.01.
		/// </summary>
		private NumericUpDown NewNumber(decimal min, decimal max, int decimals, decimal increment, int top)
		{
			NumericUpDown nmr = new NumericUpDown();
			nmr.Bounds = new Rectangle(140, top, 100, 20);
			nmr.Minimum = min;
			nmr.Maximum = max;
			nmr.DecimalPlaces = decimals;
			nmr.Increment = increment;
			nmr.ValueChanged += new EventHandler(this.OnRiskParamsChange);
			return nmr;
		}

		public void EnableDisableControls()
		{
			// A null selection counts as analytic, so all four simulation controls are disabled.
			// The licence update runs after these settings.
			bool simulation = (m_bbr_analysis_method.SelectedItem != null) && (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			m_nmr_npaths.Enabled = simulation;
			m_lbl_npaths.Enabled = simulation;
			m_btn_runsimulation.Enabled = simulation;
			m_cbx_simulation_method.Enabled = simulation;
			UpdateLicenseInformation();
		}

		/// <summary>
		/// True when the last simulation run was for the horizon of these inputs, so its paths
		/// stand for them.
		/// </summary>
		public bool CheckSimulationSavedMatchCurrent(HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs inputs)
		{
			// Only the horizon is compared, within 1e-9 years, against the one RunSimulation
			// stored. For example, a stored 0.25 against inputs of 0.25 gives true, and against
			// 0.5 gives false.
			return Math.Abs(HelperSimulation.Instance().GetTimeHorizonFromDocument() - inputs.yearly_operational_time_horizon) < 1e-9;
		}

		// Writes the first count values of a result vector into a column of the results table.
		public void PopulateResultColumn(RESULT_COLUMNS column, mwArray* values, uint count)
		{
			double[] v = HelperPortfolioLevelRiskAnalysis.ReadVector(values);
			// Stops at count or at the table's last row, whichever comes first. A null vector, a
			// short vector or a NaN entry writes DBNull, so those cells show empty rather than
			// keeping old values.
			for (int i = 0; i < count && i < m_tbl_results.Rows.Count; i++)
			{
				object val = DBNull.Value;
				if (v != null && i < v.Length && !Double.IsNaN(v[i]))
				{
					val = v[i];
				}
				m_tbl_results.Rows[i][(int)column] = val;
			}
		}

		private static decimal Clamp(NumericUpDown nmr, double value)
		{
			// NaN maps to the box's minimum, and anything else is clipped into [Minimum, Maximum],
			// because setting Value outside that range throws. For example, a horizon of 0.02 in
			// the 0.0833–100 box shows 0.0833.
			decimal d = Double.IsNaN(value) ? nmr.Minimum : System.Convert.ToDecimal(value);
			return Math.Max(nmr.Minimum, Math.Min(nmr.Maximum, d));
		}

		private static mwArray NewArray()
		{
			mwArray m = new mwArray();
			m.m_pr = Library.NativeMethods.mclGetEmptyArray();
			return m;
		}

		/// <summary>
		/// Shows the document's settings and the selected measure for the selected portfolio: the
		/// assets' rows, two blank lines and the portfolio's VaR (CVaR for continuous budgets).
		/// </summary>
		public void RepopulateForm(ASSET_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			HelperAssetLevelRiskAnalysis helper = HelperAssetLevelRiskAnalysis.Instance();
			// The previous flag is restored rather than cleared, so a call made while the form is
			// still loading stays in loading mode.
			bool old = m_loading_from_document;
			m_loading_from_document = true;
			// The track bar checks the alternative portfolio when it moves, so the selection comes after it.
			SelectOptimalPortfolioDisplayOrder(helper.GetOptimalPortfolioDisplayOrder());
			SelectPortfolioUnderAnalysis(helper.GetSelectedPortfolio());
			SelectRiskAnalysisPortfolios(type);
			m_nmr_time_horizon.Value = Clamp(m_nmr_time_horizon, helper.GetTimeHorizonFromDocument());
			m_nmr_portfolio_value.Value = Clamp(m_nmr_portfolio_value, helper.GetPortfolioValueFromDocument());
			m_nmr_threshold.Value = Clamp(m_nmr_threshold, helper.GetThresholdFromDocument());
			m_nmr_delta.Value = Clamp(m_nmr_delta, helper.GetDeltaFromDocument());
			m_loading_from_document = old;

			// Both tables are emptied before any early return, so a None measure or unreadable
			// weights leaves the grids blank.
			m_tbl_results.Rows.Clear();
			m_tbl_quick_summary.Rows.Clear();
			// Activation clears the result and weight pointers; they point again at the blocks kept
			// here for the form's lifetime.
			if (m_results_block == null)
			{
				// AllocHGlobal does not zero memory, so each result vector gets an empty array and
				// the asset inputs get a default struct before first use.
				m_results_block = (ResultStruct*)Marshal.AllocHGlobal(sizeof(ResultStruct));
				m_results_block->var_sensitivity = NewArray();
				m_results_block->risk_budget = NewArray();
				m_results_block->risk_budget_attribution = NewArray();
				m_results_block->specific_risk_budget = NewArray();
				m_weights_block = mwCommon.CreatePointer();
				m_inputs = (HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs*)Marshal.AllocHGlobal(sizeof(HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs));
				*m_inputs = new HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs();
				m_portfolio_inputs = (HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs*)Marshal.AllocHGlobal(sizeof(HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs));
			}
			m_results = m_results_block;
			m_weights = m_weights_block;
			// Reads the selected portfolio's weights into m_weights. If there is no measure or the
			// read fails, the method stops with empty tables.
			if (type == ASSET_LEVEL_RISK_ANALYSIS_TYPE.None || !helper.GetSelectedPortfolioAsMatrix(m_weights))
			{
				return;
			}
			double horizon = helper.GetTimeHorizonFromDocument();
			double value = helper.GetPortfolioValueFromDocument();
			double threshold = helper.GetThresholdFromDocument();
			helper.SetCommonInputs(m_inputs, m_weights, value, horizon, threshold, helper.GetDeltaFromDocument());
			// Both helpers get the same weights, value, horizon and threshold. A false from the
			// portfolio-level helper ends the refresh before any rows are added.
			if (!HelperPortfolioLevelRiskAnalysis.Instance().SetCommonInputs(m_portfolio_inputs, m_weights, value, threshold, horizon))
			{
				return;
			}
			// Relies on a selected item, which InitializeComponent sets to Analytic.
			m_is_simulation = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);

			double[] w = HelperPortfolioLevelRiskAnalysis.ReadVector(m_weights);
			string[] names = DocumentNavigation.GetInstrumentNames();
			int n = w.Length;
			// One row per asset, then RR_TOTAL_EXTRA_ROWS more for the blank lines and the
			// portfolio line.
			for (int i = 0; i < n + (int)RESULT_ROWS_EXTRA_INFO.RR_TOTAL_EXTRA_ROWS; i++)
			{
				m_tbl_results.Rows.Add(m_tbl_results.NewRow());
			}
			for (int i = 0; i < n; i++)
			{
				// A missing name falls back to the 1-based position. For example, a fifth asset
				// with only four names is labelled 5.
				m_tbl_results.Rows[i][(int)RESULT_COLUMNS.RC_NAME] = (i < names.Length) ? names[i] : (i + 1).ToString();
				m_tbl_results.Rows[i][(int)RESULT_COLUMNS.RC_WEIGHT] = w[i];
			}
			// A calculation that fails or does not run leaves its results empty, not the last ones.
			m_results->portfolio = Double.NaN;
			// Each old vector is released before an empty array replaces it.
			mwArray* vectors = &m_results->var_sensitivity;
			for (int i = 0; i < 4; i++)
			{
				Library.NativeMethods.ref_count_obj_release(vectors[i].m_pr);
				vectors[i] = NewArray();
			}
			switch (type)
			{
				case ASSET_LEVEL_RISK_ANALYSIS_TYPE.VARSensitivty:
					PopulateResultSummaryWithVARSensitivityAnalysis(m_inputs, m_portfolio_inputs);
					break;
				case ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget:
					PopulateResultSummaryWithRiskBudgetAnalysis(m_inputs, m_portfolio_inputs);
					break;
				case ASSET_LEVEL_RISK_ANALYSIS_TYPE.CRiskBudget:
					// Only continuous budgets set these captions, and the captions stay as set
					// afterwards.
					m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_RESULT].Caption = "Asset";
					m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_COMPONENT].Caption = "% of Portfolio";
					if (!m_is_simulation)
					{
						CalculateAnalyticalContinuousRiskBudgetResults();
					}
					else if (CheckSimulationSavedMatchCurrent(*m_inputs))
					{
						// The empirical results are computed only when the stored simulation
						// horizon matches. Otherwise the two columns below are written empty from
						// the cleared vectors.
						CalculateEmpiricalContinuousRiskBudgetResultsThread();
					}
					PopulateResultColumn(RESULT_COLUMNS.RC_RESULT, &m_results->specific_risk_budget, (uint)n);
					PopulateResultColumn(RESULT_COLUMNS.RC_COMPONENT, &m_results->risk_budget_attribution, (uint)n);
					break;
			}
			// The portfolio line comes after the asset rows and the blank lines.
			int portfolio_row = n + (int)RESULT_ROWS_EXTRA_INFO.RR_BLANK_LINES + (int)RESULT_ROWS_EXTRA_INFO.RR_PORTFOLIO_VAR;
			m_tbl_results.Rows[portfolio_row][(int)RESULT_COLUMNS.RC_NAME] = "Portfolio";
			m_tbl_results.Rows[portfolio_row][(int)RESULT_COLUMNS.RC_RESULT] = Double.IsNaN(m_results->portfolio) ? (object)DBNull.Value : m_results->portfolio;
			// The summary and the chart read the freshly filled tables and inputs, so they come
			// last.
			PopulateQuickSummary();
			PopulateChart(n);
		}

		// A bar per asset of the result column.
		private void PopulateChart(int n)
		{
			// Replaces the first chart's series with one bar per asset, labelled with the asset
			// name. An empty result draws as 0.
			Xceed.Chart.Core.Chart chart = m_xcd_asset_risk_analysis.Charts.GetAt(0);
			Xceed.Chart.Core.BarSeries bars = new Xceed.Chart.Core.BarSeries();
			chart.Series.Clear();
			for (int i = 0; i < n; i++)
			{
				object value = m_tbl_results.Rows[i][(int)RESULT_COLUMNS.RC_RESULT];
				bars.Add((value == DBNull.Value) ? 0.0 : (double)value);
				bars.Labels.Add(m_tbl_results.Rows[i][(int)RESULT_COLUMNS.RC_NAME]);
			}
			chart.Series.Add(bars);
			m_xcd_asset_risk_analysis.Invalidate();
		}

		// Return and risk of the portfolio, and over benchmarks 1 and 2 (relative figures); the
		// risk aversion the optimal portfolio or alternative was found with.
		private void PopulateQuickSummary()
		{
			HelperAssetLevelRiskAnalysis helper = HelperAssetLevelRiskAnalysis.Instance();
			BinaryDocumentMirror.OptimalPortfolioRowStruct* optimal = null;
			// Only Optimal and OptimalAlternative look up an optimal row. Optimal takes user row
			// 1, and the alternative takes the increment row at the track bar's display order.
			if (helper.GetSelectedPortfolio() == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal)
				optimal = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
			else if (helper.GetSelectedPortfolio() == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative)
				optimal = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, helper.GetOptimalPortfolioDisplayOrder());
			for (int r = 0; r < (int)QUICK_SUMMARY_ROWS.QS_ROW_COUNT; r++)
			{
				m_tbl_quick_summary.Rows.Add(m_tbl_quick_summary.NewRow());
			}
			m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RETURN][(int)QUICK_SUMMARY_COLUMNS.QS_ROW_TITLE] = "Return";
			m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RISK][(int)QUICK_SUMMARY_COLUMNS.QS_ROW_TITLE] = "Risk";
			m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_AVERSION][(int)QUICK_SUMMARY_COLUMNS.QS_ROW_TITLE] = "Risk aversion";
			m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RETURN][(int)QUICK_SUMMARY_COLUMNS.QS_ABS] = m_portfolio_inputs->portfolio_return;
			m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RISK][(int)QUICK_SUMMARY_COLUMNS.QS_ABS] = m_portfolio_inputs->portfolio_risk;
			// Risk aversion stays empty for other portfolios or when the coefficient is NaN.
			if (optimal != null && !Double.IsNaN(optimal->m_risk_aversion_coefficient))
				m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_AVERSION][(int)QUICK_SUMMARY_COLUMNS.QS_ABS] = optimal->m_risk_aversion_coefficient;
			// The figures relative to benchmark 1 are shown only when the relative risk is a
			// number.
			if (!Double.IsNaN(m_portfolio_inputs->relative_risk))
			{
				m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RETURN][(int)QUICK_SUMMARY_COLUMNS.QS_REL] = m_portfolio_inputs->relative_return;
				m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RISK][(int)QUICK_SUMMARY_COLUMNS.QS_REL] = m_portfolio_inputs->relative_risk;
			}
			// Benchmark 2 comes back as [return, risk]. A null result leaves that column empty.
			double[] b2 = HelperPortfolioLevelRiskAnalysis.RelativeReturnAndRisk(m_weights, 2);
			if (b2 != null)
			{
				m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RETURN][(int)QUICK_SUMMARY_COLUMNS.QS_REL2] = b2[0];
				m_tbl_quick_summary.Rows[(int)QUICK_SUMMARY_ROWS.QS_RISK][(int)QUICK_SUMMARY_COLUMNS.QS_REL2] = b2[1];
			}
		}

		// Stores the simulation's method and path count and the horizon it is run for, which
		// CheckSimulationSavedMatchCurrent compares; the measures simulate from them.
		private void RunSimulation(SIMULATION_METHOD method)
		{
			HelperSimulation.Instance().SetSimulationMethodToDocument(method);
			// The path box has no decimals, so the conversion keeps its whole value. The horizon
			// is the one the check later compares.
			HelperSimulation.Instance().SetParametersToDocument(System.Convert.ToInt32(m_nmr_npaths.Value), System.Convert.ToDouble(m_nmr_time_horizon.Value));
			// The status window may not exist, and then nothing is closed.
			if (FormStatus.Instance() != null)
			{
				FormStatus.Instance().CloseStatus();
			}
		}

		public void DoOnSimulationRunClickThread()
		{
			RunSimulation(SIMULATION_METHOD.MONTE_CARLO);
		}

		public void DoOnBootstrapRunClickThread()
		{
			RunSimulation(SIMULATION_METHOD.BOOTSTRAP);
		}

		// The report shows the results table on screen and the parameters it was computed from.
		protected void OnReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			// The field values are the on-screen parameters, so the report matches the tables it
			// receives.
			rpt.SetFieldValue("PortfolioName", GetSelectedPortfolioName());
			rpt.SetFieldValue("TimeHorizon", m_nmr_time_horizon.Value);
			rpt.SetFieldValue("PortfolioValue", m_nmr_portfolio_value.Value);
			rpt.SetFieldValue("Threshold", m_nmr_threshold.Value);
			rpt.SetFieldValue("Delta", m_nmr_delta.Value);
			rpt.AddDataTable("tbl", m_tbl_results);
			rpt.AddDataTable("summary", m_tbl_quick_summary);
		}
	}
}
