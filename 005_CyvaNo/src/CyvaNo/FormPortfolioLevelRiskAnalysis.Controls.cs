/*
 * Builds the risk-analysis form's controls in code, reloads its settings from the document and
 * shows one measure for the chosen portfolio. InitializeComponent lays out a parameter strip over
 * the grids and chart and wires every control to its handler. RepopulateForm sets the controls
 * under the loading flag, points the input and result structs into one unmanaged block, computes
 * VaR, probability of loss or joint probability of loss, then fills the summary table, the
 * allocation table and the chart. The report handlers pick the measure on the form's thread and
 * pass the tables and parameters on.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using VelroRia;
using WPAReports;

namespace CyvaNo
{
	public partial class FormPortfolioLevelRiskAnalysis
	{
		/// <summary>
		/// One unmanaged block holding the common inputs and the three result structs back to back.
		/// It stays zero until the first RepopulateForm allocates it, and is reused after that.
		/// </summary>
		private IntPtr m_result_blocks = IntPtr.Zero;
		/// <summary>
		/// Created with the result block and handed to m_weights on each repopulate.
		/// </summary>
		unsafe private mwArray* m_weights_block;

		/// <summary>
		/// Docking follows the reverse of each AddRange order, so panel2 docks leftmost, then
		/// panel3 and panel4, and panel5 fills the rest. panel1 takes the top before panel6 fills
		/// the remaining area, and inside grids the summary grid takes the top while the allocation
		/// grid fills below it.
		/// </summary>
		private void InitializeComponent()
		{
			// CustomInit clears this; until then no handler writes back or repopulates.
			this.m_loading_from_document = true;
			this.components = new System.ComponentModel.Container();
			this.m_tip_portfolio_risk_analysis = new ToolTip(this.components);
			this.m_dts_results_summary = new DataSet("ResultsSummary");
			this.m_tbl_results_summary = new DataTable("ResultsSummary");
			this.m_tbl_allocations = new DataTable("Allocations");
			this.dataColumn1 = new DataColumn(RESULTS_SUMMARY_COLS.RSC_ROW_TITLE.ToString(), typeof(string));
			this.dataColumn2 = new DataColumn(RESULTS_SUMMARY_COLS.RSC_ABSOLUTE.ToString(), typeof(double));
			this.dataColumn3 = new DataColumn(RESULTS_SUMMARY_COLS.RSC_RELATIVE.ToString(), typeof(double));
			this.dataColumn4 = new DataColumn(RESULTS_SUMMARY_COLS.RSC_JOINT.ToString(), typeof(double));
			this.dataColumn5 = new DataColumn(RESULTS_SUMMARY_COLS.RSC_SINGLE.ToString(), typeof(double));
			this.dataColumn6 = new DataColumn(ALLOCATION_COLUMNS.NAME.ToString(), typeof(string));
			this.dataColumn7 = new DataColumn(ALLOCATION_COLUMNS.ALLOCATION.ToString(), typeof(double));
			this.m_tbl_results_summary.Columns.AddRange(new DataColumn[] { dataColumn1, dataColumn2, dataColumn3, dataColumn4, dataColumn5 });
			this.m_tbl_allocations.Columns.AddRange(new DataColumn[] { dataColumn6, dataColumn7 });
			this.m_dts_results_summary.Tables.AddRange(new DataTable[] { m_tbl_results_summary, m_tbl_allocations });

			// Top: portfolio, measure, parameters and method side by side.
			this.panel1 = new Panel();
			this.panel2 = new Panel();
			this.panel3 = new Panel();
			this.panel4 = new Panel();
			this.panel5 = new Panel();
			this.panel6 = new Panel();
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Height = 190;
			this.panel2.Dock = DockStyle.Left;
			this.panel2.Width = 230;
			this.panel3.Dock = DockStyle.Left;
			this.panel3.Width = 190;
			this.panel4.Dock = DockStyle.Left;
			this.panel4.Width = 250;
			this.panel5.Dock = DockStyle.Fill;
			this.panel6.Dock = DockStyle.Fill;

			this.m_rdb_current = NewRadio("Current", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, 8);
			this.m_rdb_benchmark1 = NewRadio("Benchmark 1", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, 30);
			this.m_rdb_benchmark2 = NewRadio("Benchmark 2", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, 52);
			this.m_rdb_optimal = NewRadio("Optimal", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, 74);
			this.m_rdb_optimal_alternative = NewRadio("Optimal alternative", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, 96);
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

			this.m_rdb_var = NewRadio("Value at risk", PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR, 8);
			this.m_rdb_prob_of_loss = NewRadio("Probability of loss", PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.POL, 30);
			this.m_rdb_jprob_of_loss = NewRadio("Joint probability of loss", PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.JPOL, 52);
			foreach (UIRadioButton rdb in new UIRadioButton[] { m_rdb_var, m_rdb_prob_of_loss, m_rdb_jprob_of_loss })
			{
				rdb.CheckedChanged += new EventHandler(this.OnAnalysisMethodChange);
			}
			this.m_pnl_line = new Panel();
			this.m_pnl_line.Bounds = new Rectangle(8, 78, 170, 1);
			this.m_pnl_line.BackColor = SystemColors.ControlDark;
			this.m_bbr_jpol_control = new Janus.Windows.ButtonBar.ButtonBar();
			this.m_bbr_jpol_control.Bounds = new Rectangle(8, 84, 170, 100);
			Janus.Windows.ButtonBar.ButtonBarGroup planes = new Janus.Windows.ButtonBar.ButtonBarGroup("Threshold planes");
			planes.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Both", "both"));
			planes.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Absolute", "absolute"));
			planes.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Relative", "relative"));
			this.m_bbr_jpol_control.Groups.Add(planes);
			this.m_bbr_jpol_control.ItemClick += new Janus.Windows.ButtonBar.ItemEventHandler(this.m_bbr_jpol_control_ItemSelected);
			this.panel3.Controls.AddRange(new Control[] { m_rdb_var, m_rdb_prob_of_loss, m_rdb_jprob_of_loss, m_pnl_line, m_bbr_jpol_control });

			this.m_lbl_time_horizon = NewLabel("Time horizon (years)", 8, 10);
			this.m_nmr_time_horizon = NewNumber(0.0833M, 100M, 2, 0.25M, 8);
			this.m_lbl_portfolio_value = NewLabel("Portfolio value", 8, 36);
			this.m_nmr_portfolio_value = NewNumber(0M, 1000000000000M, 0, 1000M, 34);
			this.m_lbl_var_threshold = NewLabel("VaR threshold", 8, 62);
			this.m_nmr_var_threshold = NewNumber(0.0001M, 0.5M, 4, 0.01M, 60);
			this.m_lbl_absolute_loss = NewLabel("Absolute loss", 8, 88);
			this.m_nmr_absolute_loss = NewNumber(-1M, 1M, 4, 0.01M, 86);
			this.m_lbl_relative_loss = NewLabel("Relative loss", 8, 114);
			this.m_nmr_relative_loss = NewNumber(-1M, 1M, 4, 0.01M, 112);
			this.label4 = NewLabel("", 8, 140);
			this.panel4.Controls.AddRange(new Control[] { m_lbl_time_horizon, m_nmr_time_horizon, m_lbl_portfolio_value, m_nmr_portfolio_value, m_lbl_var_threshold, m_nmr_var_threshold, m_lbl_absolute_loss, m_nmr_absolute_loss, m_lbl_relative_loss, m_nmr_relative_loss, label4 });

			this.m_bbr_analysis_method = new Janus.Windows.ButtonBar.ButtonBar();
			this.m_bbr_analysis_method.Bounds = new Rectangle(8, 8, 120, 76);
			Janus.Windows.ButtonBar.ButtonBarGroup methods = new Janus.Windows.ButtonBar.ButtonBarGroup("Analysis method");
			methods.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Analytic", ANALYSIS_ITEMS.ANALYTIC.ToString()));
			methods.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Simulation", ANALYSIS_ITEMS.SIMULATION.ToString()));
			this.m_bbr_analysis_method.Groups.Add(methods);
			this.m_bbr_analysis_method.SelectedItem = methods.Items[0];
			this.m_bbr_analysis_method.ItemClick += new Janus.Windows.ButtonBar.ItemEventHandler(this.OnAnalysisMethodItemClick);
			this.m_cbx_simulation_method = new UIComboBox();
			this.m_cbx_simulation_method.Bounds = new Rectangle(8, 88, 120, 22);
			this.m_cbx_simulation_method.ComboStyle = ComboStyle.DropDownList;
			this.m_cbx_simulation_method.Items.Add(SIMULATION_METHOD.MONTE_CARLO, "Monte-Carlo");
			this.m_cbx_simulation_method.Items.Add(SIMULATION_METHOD.BOOTSTRAP, "Bootstrap");
			this.m_cbx_simulation_method.SelectedIndexChanged += new EventHandler(this.OnSimulationMethodIndexChange);
			this.m_cbx_simulation_method.DroppingDown += new System.ComponentModel.CancelEventHandler(this.OnSimMethodDroppingDown);
			this.m_lbl_npaths = NewLabel("Paths", 8, 116);
			this.m_lbl_npaths.Width = 40;
			this.m_nmr_npaths = new NumericUpDown();
			this.m_nmr_npaths.Bounds = new Rectangle(50, 114, 78, 20);
			this.m_nmr_npaths.Minimum = 50M;
			this.m_nmr_npaths.Maximum = 100000M;
			this.m_nmr_npaths.Value = 1000M;
			this.m_nmr_npaths.ValueChanged += new EventHandler(this.OnSimulationParamsChanged);
			this.m_btn_runsimulation = new UIButton();
			this.m_btn_runsimulation.Bounds = new Rectangle(8, 140, 120, 24);
			this.m_btn_runsimulation.Text = "Run";
			this.m_btn_runsimulation.Click += new EventHandler(this.OnSimulationRunClick);
			this.m_pnl_line2 = new Panel();
			this.panel5.Controls.AddRange(new Control[] { m_bbr_analysis_method, m_cbx_simulation_method, m_lbl_npaths, m_nmr_npaths, m_btn_runsimulation });
			this.panel1.Controls.AddRange(new Control[] { panel5, panel4, panel3, panel2 });

			// Bottom: summary and allocation grids on the left, the chart filling the rest.
			this.menuItem1 = new MenuItem("Copy", new EventHandler(this.OnResultsSummaryCopyToExcel));
			this.menuItem2 = new MenuItem("Copy", new EventHandler(this.OnXceedCopy));
			this.menuItem3 = new MenuItem("Copy", new EventHandler(this.OnAllocationGridCopyClick));
			this.m_ctx_results_summary = new ContextMenu(new MenuItem[] { menuItem1 });
			this.m_ctx_xceed = new ContextMenu(new MenuItem[] { menuItem2 });
			this.m_ctx_allocation_grid = new ContextMenu(new MenuItem[] { menuItem3 });
			this.m_grd_results_summary = new GridEX();
			this.m_grd_results_summary.Dock = DockStyle.Top;
			this.m_grd_results_summary.Height = 90;
			this.m_grd_results_summary.DataSource = m_dts_results_summary;
			this.m_grd_results_summary.DataMember = m_tbl_results_summary.TableName;
			RENDALIN.JanusUtils.AddColumns(this.m_grd_results_summary, m_tbl_results_summary, "", "Absolute", "Relative", "Joint", "Single");
			this.m_grd_results_summary.ContextMenu = m_ctx_results_summary;
			this.m_grd_attributes = new GridEX();
			this.m_grd_attributes.Dock = DockStyle.Fill;
			this.m_grd_attributes.DataSource = m_dts_results_summary;
			this.m_grd_attributes.DataMember = m_tbl_allocations.TableName;
			RENDALIN.JanusUtils.AddColumns(this.m_grd_attributes, m_tbl_allocations, "Name", "Allocation");
			this.m_grd_attributes.ContextMenu = m_ctx_allocation_grid;
			Panel grids = new Panel();
			grids.Dock = DockStyle.Left;
			grids.Width = 420;
			grids.Controls.AddRange(new Control[] { m_grd_attributes, m_grd_results_summary });
			this.m_xcd_portfolio_risk_analysis = new Xceed.Chart.ChartControl();
			this.m_xcd_portfolio_risk_analysis.Charts.Add(new Xceed.Chart.Core.Chart());
			Xceed.Chart.Core.Chart mesh_chart = this.m_xcd_portfolio_risk_analysis.Charts.GetAt(0);
			mesh_chart.Axes.GetAxis(Xceed.Chart.Core.StandardAxis.PrimaryX).ConstLines.Add(new Xceed.Chart.Core.AxisConstLine());
			mesh_chart.Axes.GetAxis(Xceed.Chart.Core.StandardAxis.Depth).ConstLines.Add(new Xceed.Chart.Core.AxisConstLine());
			this.m_xcd_portfolio_risk_analysis.ContextMenu = m_ctx_xceed;
			this.m_xcd_portfolio_risk_analysis.Dock = DockStyle.Fill;
			this.panel6.Controls.AddRange(new Control[] { m_xcd_portfolio_risk_analysis, grids });

			this.ClientSize = new Size(1000, 640);
			this.Controls.AddRange(new Control[] { panel6, panel1 });
			this.Text = "Portfolio Level Risk Analysis";
			this.Load += new EventHandler(this.Form1_Load);
		}

		/// <summary>
		/// Radios share a left of 8 and a size of 200 by 20. Callers space them 22 pixels apart, at
		/// tops 8, 30, 52 and so on.
		/// </summary>
		private static UIRadioButton NewRadio(string text, object tag, int top)
		{
			UIRadioButton rdb = new UIRadioButton();
			rdb.Text = text;
			// The enum is unboxed to int, so the Tag holds its numeric value as text rather than
			// its name.
			rdb.Tag = ((int)tag).ToString();
			rdb.Bounds = new Rectangle(8, top, 200, 20);
			return rdb;
		}

		private static Label NewLabel(string text, int left, int top)
		{
			Label lbl = new Label();
			lbl.Text = text;
			// At 130 wide, a label starting at 8 ends at 138, just before the numeric boxes at
			// 140.
			lbl.Bounds = new Rectangle(left, top, 130, 18);
			return lbl;
		}

		private NumericUpDown NewNumber(decimal min, decimal max, int decimals, decimal increment, int top)
		{
			NumericUpDown nmr = new NumericUpDown();
			nmr.Bounds = new Rectangle(140, top, 100, 20);
			nmr.Minimum = min;
			nmr.Maximum = max;
			nmr.DecimalPlaces = decimals;
			nmr.Increment = increment;
			// Handlers are attached after the range is set, so fixing Minimum and Maximum raises
			// no change event. Raising Minimum above the initial zero moves Value up to it, so the
			// time horizon starts at 0.0833.
			nmr.ValueChanged += new EventHandler(this.OnRiskParamsChange);
			nmr.Leave += new EventHandler(this.OnLeaveRiskParamsChange);
			return nmr;
		}

		public void EnableDisableControls()
		{
			// The item's position in the group is compared with the enum value, so the order of
			// the items added in InitializeComponent must match ANALYSIS_ITEMS. With no selection,
			// the form counts as analytic.
			bool simulation = (m_bbr_analysis_method.SelectedItem != null) && (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			m_nmr_npaths.Enabled = simulation;
			m_lbl_npaths.Enabled = simulation;
			m_btn_runsimulation.Enabled = simulation;
			m_cbx_simulation_method.Enabled = simulation;
			UpdateLicenseInformation();
		}

		public void DoOnFormDeActivated()
		{
		}

		private static decimal Clamp(NumericUpDown nmr, double value)
		{
			// NaN maps to the minimum, and other values are clipped into range. For the time
			// horizon, 0.05 becomes 0.0833 and 150 becomes 100.
			decimal d = Double.IsNaN(value) ? nmr.Minimum : System.Convert.ToDecimal(value);
			return Math.Max(nmr.Minimum, Math.Min(nmr.Maximum, d));
		}

		/// <summary>
		/// Shows the document's settings, then the measure of the selected portfolio: end of the
		/// horizon in the first summary row, within the horizon in the second (JPOL: end only).
		/// </summary>
		unsafe public void RepopulateForm(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			HelperPortfolioLevelRiskAnalysis helper = HelperPortfolioLevelRiskAnalysis.Instance();
			// The flag is saved and restored rather than cleared, so a call made while loading is
			// already under way leaves it set.
			bool old = m_loading_from_document;
			m_loading_from_document = true;
			// The track bar checks the alternative portfolio when it moves, so the selection comes after it.
			SelectOptimalPortfolioDisplayOrder(helper.GetOptimalPortfolioDisplayOrder());
			SelectPortfolioUnderAnalysis(helper.GetSelectedPortfolio());
			SelectDisplayForEfficentPortfolios(type);
			// Values from the document are clamped first, because setting Value outside Minimum
			// and Maximum throws.
			m_nmr_time_horizon.Value = Clamp(m_nmr_time_horizon, helper.GetTimeHorizonFromDocument());
			m_nmr_portfolio_value.Value = Clamp(m_nmr_portfolio_value, helper.GetPortfolioValueFromDocument());
			m_nmr_var_threshold.Value = Clamp(m_nmr_var_threshold, helper.GetVaRThresholdFromDocument());
			m_nmr_absolute_loss.Value = Clamp(m_nmr_absolute_loss, helper.GetAbsLossThresholdFromDocument());
			m_nmr_relative_loss.Value = Clamp(m_nmr_relative_loss, helper.GetRelLossThresholdFromDocument());
			// This runs before the flag is restored, so handlers it sets off still see the loading
			// state.
			DoOnAnalysisMeasureChange(null);
			m_loading_from_document = old;

			// Clearing comes before any early return, so a load that fails leaves empty grids
			// rather than stale results.
			m_tbl_results_summary.Rows.Clear();
			m_tbl_allocations.Rows.Clear();
			// Activation clears the result and weight pointers; they point again at the blocks kept
			// here for the form's lifetime.
			if (m_result_blocks == IntPtr.Zero)
			{
				// The size is the sum of the four structs. The casts below step through it with
				// typed pointer arithmetic: m_inputs + 1 lands sizeof(inputs) bytes further on.
				m_result_blocks = Marshal.AllocHGlobal(sizeof(HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs) + sizeof(VaRResults) + sizeof(POLResults) + sizeof(JPOLResults));
				m_weights_block = mwCommon.CreatePointer();
			}
			m_inputs = (HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs*)m_result_blocks;
			m_var_results = (VaRResults*)(m_inputs + 1);
			m_pol_results = (POLResults*)(m_var_results + 1);
			m_jpol_results = (JPOLResults*)(m_pol_results + 1);
			m_weights = m_weights_block;
			// With no measure, or no weights for the portfolio, the tables stay empty and the
			// chart is left as it was.
			if (type == PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.None || !helper.GetSelectedPortfolioAsMatrix(m_weights))
			{
				return;
			}
			double horizon = helper.GetTimeHorizonFromDocument();
			// m_confidence carries the horizon the VaR calls take, in the place where the asset-level
			// form passes its yearly horizon.
			m_confidence = horizon;
			m_abs_loss = helper.GetAbsLossThresholdFromDocument();
			m_rel_loss = helper.GetRelLossThresholdFromDocument();
			if (!helper.SetCommonInputs(m_inputs, m_weights, helper.GetPortfolioValueFromDocument(), helper.GetVaRThresholdFromDocument(), horizon))
			{
				return;
			}
			m_is_simulation = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			// NaN fills cells a measure does not produce. VaR and POL have no joint figure, and
			// JPOL has no within-horizon row.
			double[] end = new double[] { Double.NaN, Double.NaN, Double.NaN };
			double[] within = new double[] { Double.NaN, Double.NaN };
			switch (type)
			{
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR:
					if (m_is_simulation) CalculateEmpiricalValueAtRiskResultsThread(); else CalculateAnalyticalValueAtRiskResults();
					end = new double[] { m_var_results->abs_var, m_var_results->rel_var, Double.NaN };
					within = new double[] { m_var_results->abs_cvar, m_var_results->rel_cvar };
					break;
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.POL:
					if (m_is_simulation) CalculateEmpiricalProbabilityOfLossResultsThread(); else CalculateAnalyticalProbabilityOfLossResults();
					end = new double[] { m_pol_results->abs_pol, m_pol_results->rel_pol, Double.NaN };
					within = new double[] { m_pol_results->abs_cpol, m_pol_results->rel_cpol };
					break;
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.JPOL:
					if (m_is_simulation) CalculateEmpiricalJointProbabilityOfLossResultsThread(); else CalculateAnalyticalJointProbabilityOfLossResults();
					end = new double[] { m_jpol_results->abs_pol, m_jpol_results->rel_pol, m_jpol_results->jpol };
					break;
			}
			// Rows are added first so that they can be addressed by the RESULTS_SUMMARY_ROWS
			// positions.
			for (int r = 0; r < (int)RESULTS_SUMMARY_ROWS.RSR_ROW_COUNT; r++)
			{
				m_tbl_results_summary.Rows.Add(m_tbl_results_summary.NewRow());
			}
			m_tbl_results_summary.Rows[(int)RESULTS_SUMMARY_ROWS.RSR_END_OF_HORIZON][(int)RESULTS_SUMMARY_COLS.RSC_ROW_TITLE] = "End of horizon";
			m_tbl_results_summary.Rows[(int)RESULTS_SUMMARY_ROWS.RSR_WITHIN_HORIZON][(int)RESULTS_SUMMARY_COLS.RSC_ROW_TITLE] = "Within horizon";
			PopulateDataColumn(m_tbl_results_summary, (int)RESULTS_SUMMARY_COLS.RSC_ABSOLUTE, (int)RESULTS_SUMMARY_ROWS.RSR_END_OF_HORIZON, end[0]);
			PopulateDataColumn(m_tbl_results_summary, (int)RESULTS_SUMMARY_COLS.RSC_RELATIVE, (int)RESULTS_SUMMARY_ROWS.RSR_END_OF_HORIZON, end[1]);
			PopulateDataColumn(m_tbl_results_summary, (int)RESULTS_SUMMARY_COLS.RSC_JOINT, (int)RESULTS_SUMMARY_ROWS.RSR_END_OF_HORIZON, end[2]);
			PopulateDataColumn(m_tbl_results_summary, (int)RESULTS_SUMMARY_COLS.RSC_ABSOLUTE, (int)RESULTS_SUMMARY_ROWS.RSR_WITHIN_HORIZON, within[0]);
			PopulateDataColumn(m_tbl_results_summary, (int)RESULTS_SUMMARY_COLS.RSC_RELATIVE, (int)RESULTS_SUMMARY_ROWS.RSR_WITHIN_HORIZON, within[1]);
			PopulateAllocations();
			PopulateChart(type);
		}

		/// <summary>
		/// VaR and POL: the absolute and relative figure against the horizon, in tenths of the
		/// chosen horizon up to twice it (second chart). JPOL: the joint probability over loss
		/// thresholds from 0 to twice the chosen ones (first chart; the mesh is kept in m_jpol_mesh
		/// by m_mesh_index_x and m_mesh_index_z), with the planes the JPOL bar selects. The chart
		/// shows the analytic figures.
		/// </summary>
		unsafe private void PopulateChart(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			// Fifteen points per axis give a 15 by 15 grid of 225 joint probabilities.
			const int points = 15;
			HelperPortfolioLevelRiskAnalysis helper = HelperPortfolioLevelRiskAnalysis.Instance();
			Xceed.Chart.Core.Chart mesh = m_xcd_portfolio_risk_analysis.Charts.GetAt(0);
			Xceed.Chart.Core.Chart lines = m_xcd_portfolio_risk_analysis.Charts.GetAt(1);
			mesh.Series.Clear();
			lines.Series.Clear();
			mesh.Visible = (type == PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.JPOL);
			lines.Visible = !mesh.Visible;
			if (type == PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.JPOL)
			{
				double[] values = new double[points * points];
				double[] xs = new double[points];
				double[] zs = new double[points];
				Xceed.Chart.Core.PointSeries series = new Xceed.Chart.Core.PointSeries();
				for (int i = 0; i < points; i++)
				{
					// The thresholds run evenly from 0 to twice the chosen loss. With an absolute
					// loss of 0.05, the step is 0.1/14, about 0.00714, and xs[14] is 0.1.
					xs[i] = 2.0 * m_abs_loss * i / (points - 1);
					zs[i] = 2.0 * m_rel_loss * i / (points - 1);
				}
				for (int i = 0; i < points; i++)
				{
					for (int j = 0; j < points; j++)
					{
						double p;
						helper.CalculateJPOL(&p, m_weights, m_inputs, xs[i], zs[j]);
						// The grid is stored with x varying fastest, so i = 2 and j = 1 land at
						// index 2 + 1 × 15 = 17.
						values[i + j * points] = p;
						series.AddPoint(p, xs[i], zs[j], "");
					}
				}
				HelperPortfolioLevelRiskAnalysis.WriteVector(m_jpol_mesh, values);
				HelperPortfolioLevelRiskAnalysis.WriteVector(m_mesh_index_x, xs);
				HelperPortfolioLevelRiskAnalysis.WriteVector(m_mesh_index_z, zs);
				x_limit = points;
				z_limit = points;
				mesh.Series.Add(series);
				// Items sit in the order Both, Absolute, Relative. Index 2 hides the absolute
				// plane and index 1 hides the relative plane, and no selection shows both.
				int plane = (m_bbr_jpol_control.SelectedItem == null) ? 0 : m_bbr_jpol_control.SelectedItem.Index;
				UpdateConstantPlanesOnJPOLChart(mesh, m_abs_loss, m_rel_loss, plane != 2, plane != 1);
			}
			else
			{
				// A copy is varied, so the stored inputs keep the chosen horizon.
				HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs at = *m_inputs;
				Xceed.Chart.Core.LineSeries abs = new Xceed.Chart.Core.LineSeries();
				Xceed.Chart.Core.LineSeries rel = new Xceed.Chart.Core.LineSeries();
				for (int k = 1; k <= 20; k++)
				{
					double a, r;
					// k from 1 to 20 gives 0.1 to 2.0 times the horizon. With a one-year horizon,
					// the points are 0.1, 0.2 … 2.0.
					at.horizon = m_inputs->horizon * k / 10.0;
					if (type == PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR)
					{
						helper.CalculateAbsVAR(&a, &at, at.horizon);
						helper.CalculateRelVAR(&r, &at, at.horizon);
					}
					else
					{
						// POL takes the horizon from the copied struct and the fixed loss
						// thresholds, so only the horizon changes along the line.
						helper.CalculateAbsPOL(&a, &at, m_abs_loss);
						helper.CalculateRelPOL(&r, &at, m_rel_loss);
					}
					abs.AddXY(at.horizon, a);
					rel.AddXY(at.horizon, r);
				}
				lines.Series.Add(abs);
				lines.Series.Add(rel);
			}
			m_xcd_portfolio_risk_analysis.Invalidate();
		}

		// The weights by instrument, a blank line, then the return and risk of the portfolio and
		// over each benchmark (ALLOCATION_CONFIG rows), and a blank line.
		unsafe private void PopulateAllocations()
		{
			double[] w = HelperPortfolioLevelRiskAnalysis.ReadVector(m_weights);
			Document.InstrumentRow[] rows = DocumentNavigation.GetInstrumentRows();
			// A missing weight vector gives zero instrument rows, but the extra summary rows are
			// still added.
			int n = (w == null) ? 0 : w.Length;
			for (int i = 0; i < n + (int)ALLOCATION_CONFIG.ALLOC_TOTAL_EXTRA_ROWS; i++)
			{
				m_tbl_allocations.Rows.Add(m_tbl_allocations.NewRow());
			}
			for (int i = 0; i < n; i++)
			{
				// When no instrument row is found for a weight, its one-based position is shown as
				// the name.
				m_tbl_allocations.Rows[i][(int)ALLOCATION_COLUMNS.NAME] = (rows != null && i < rows.Length) ? InstrumentName(rows, i) : (i + 1).ToString();
				PopulateDataColumn(m_tbl_allocations, (int)ALLOCATION_COLUMNS.ALLOCATION, i, w[i]);
			}
			// The six statistics fill consecutive rows from this offset plus ALLOC_ABS_RETURN, so
			// the place of the blank lines follows the ALLOCATION_CONFIG values.
			int first = n + (int)ALLOCATION_CONFIG.ALLOC_NUM_BLANK_LINES - 1;
			// Benchmark 1 figures come from the common inputs, and benchmark 2 figures come from
			// this call. A null result shows both as NaN.
			double[] b2 = HelperPortfolioLevelRiskAnalysis.RelativeReturnAndRisk(m_weights, 2);
			string[] titles = { "Absolute return", "Absolute risk", "Relative return (benchmark 1)", "Relative risk (benchmark 1)", "Relative return (benchmark 2)", "Relative risk (benchmark 2)" };
			double[] values = { m_inputs->portfolio_return, m_inputs->portfolio_risk, m_inputs->relative_return, m_inputs->relative_risk,
				(b2 == null) ? Double.NaN : b2[0], (b2 == null) ? Double.NaN : b2[1] };
			for (int k = 0; k < titles.Length; k++)
			{
				m_tbl_allocations.Rows[first + (int)ALLOCATION_CONFIG.ALLOC_ABS_RETURN + k][(int)ALLOCATION_COLUMNS.NAME] = titles[k];
				PopulateDataColumn(m_tbl_allocations, (int)ALLOCATION_COLUMNS.ALLOCATION, first + (int)ALLOCATION_CONFIG.ALLOC_ABS_RETURN + k, values[k]);
			}
		}

		// The name of the instrument at display position i (0-based; display orders count from 1).
		private static string InstrumentName(Document.InstrumentRow[] rows, int i)
		{
			// The first row whose display order matches and whose name is set wins, and a matching
			// row without a name is passed over. Failing that, the row at position i is used.
			foreach (Document.InstrumentRow row in rows)
			{
				if (row.m_display_order == i + 1 && !row.IsNull("m_name"))
					return row.m_name;
			}
			return rows[i].IsNull("m_name") ? "" : rows[i].m_name;
		}

		// Stores the simulation's method and path count and the horizon it is run for; the
		// measures then simulate from them.
		private void RunSimulation(SIMULATION_METHOD method)
		{
			// Method, path count and horizon are written to the document, and the status window
			// closes if one is open.
			HelperSimulation.Instance().SetSimulationMethodToDocument(method);
			HelperSimulation.Instance().SetParametersToDocument(System.Convert.ToInt32(m_nmr_npaths.Value), System.Convert.ToDouble(m_nmr_time_horizon.Value));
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

		protected void OnVARReportStartHandler(WPAReportsBaseClass rpt)
		{
			ReportStart("Value at Risk", m_rdb_var);
		}

		protected void OnPOLReportStartHandler(WPAReportsBaseClass rpt)
		{
			ReportStart("Probability of Loss", m_rdb_prob_of_loss);
		}

		protected void OnJPOLReportStartHandler(WPAReportsBaseClass rpt)
		{
			ReportStart("Joint Probability of Loss", m_rdb_jprob_of_loss);
		}

		// Each report shows its measure: the radio is chosen and the step computes it for the
		// portfolio chosen there, on the form's thread (the builder calls this from its own).
		private void ReportStart(string report_name, UIRadioButton measure)
		{
			if (FormStatus.Instance() != null)
			{
				FormStatus.Instance().UpdateStatusMessage(String.Format("Generating report ({0}) ...", report_name));
			}
			// Invoke blocks until the radio is checked and its CheckedChanged handler returns, so
			// the report goes on only after the measure has been set on the form's thread.
			MethodInvoker choose = delegate { measure.Checked = true; };
			if (InvokeRequired) Invoke(choose); else choose();
		}

		protected void OnVARReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			ReportData(rpt, PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR);
		}

		protected void OnPOLReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			ReportData(rpt, PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.POL);
		}

		protected void OnJPOLReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			ReportData(rpt, PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.JPOL);
		}

		// The report shows the results on screen, with the parameters they were computed from.
		private void ReportData(WPAReportsBaseClass rpt, PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			// The measure goes out as the enum name, for example "VAR", and the parameters go out
			// as the decimal values now in the boxes.
			rpt.SetFieldValue("Measure", type.ToString());
			rpt.SetFieldValue("PortfolioName", GetSelectedPortfolioName());
			rpt.SetFieldValue("TimeHorizon", m_nmr_time_horizon.Value);
			rpt.SetFieldValue("PortfolioValue", m_nmr_portfolio_value.Value);
			rpt.SetFieldValue("VaRThreshold", m_nmr_var_threshold.Value);
			rpt.SetFieldValue("AbsoluteLoss", m_nmr_absolute_loss.Value);
			rpt.SetFieldValue("RelativeLoss", m_nmr_relative_loss.Value);
			rpt.AddDataTable("tbl", m_tbl_results_summary);
			rpt.AddDataTable("alloc", m_tbl_allocations);
		}
	}
}
