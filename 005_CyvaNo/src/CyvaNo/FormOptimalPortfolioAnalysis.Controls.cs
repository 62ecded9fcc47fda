/*
 * Builds and fills a portfolio analysis form from four tables held in one DataSet: allocations, a
 * quick summary, deviations and absolute weights. Each table is bound by name to a grid, and sits
 * next to an allocation bar chart and an efficient portfolio chart inside Janus dock panels.
 * RepopulateForm reads the stored selection and pulls each portfolio's weights through native
 * mwArray calls. It fills every table in percent and then pushes values into the charts.
 * EnableDisableControls decides which portfolios can be picked, and PopulateEfficientPortfolios
 * reuses those Enabled flags to choose its points, so the flags must be current before a
 * repopulate.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using WPAReports;

namespace CyvaNo
{
	public partial class FormOptimalPortfolioAnalysis
	{
		// Radio buttons in PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO order of their Tag values.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dts_optimal_portfolios = new DataSet("OptimalPortfolios");
			this.m_tbl_allocations = new DataTable("Allocations");
			this.m_tbl_quick_summary = new DataTable("QuickSummary");
			this.m_tbl_deviations = new DataTable("Deviations");
			this.m_tbl_absolute_weights = new DataTable("AbsoluteWeights");

			this.dataColumn1 = new DataColumn("NAME", typeof(string));
			this.dataColumn2 = new DataColumn("ALLOCATION", typeof(double));
			this.m_tbl_allocations.Columns.AddRange(new DataColumn[] { dataColumn1, dataColumn2 });

			// QUICK_SUMMARY_COLUMNS order: QS_ABS, QS_REL, QS_ROW_TITLE, QS_REL2.
			this.dataColumn3 = new DataColumn("QS_ABS", typeof(double));
			this.dataColumn4 = new DataColumn("QS_REL", typeof(double));
			this.dataColumn5 = new DataColumn("QS_ROW_TITLE", typeof(string));
			this.m_tbl_quick_summary.Columns.AddRange(new DataColumn[] { dataColumn3, dataColumn4, dataColumn5, new DataColumn("QS_REL2", typeof(double)) });

			// DEVIATION_COLUMNS order, NAME first.
			DataColumn[] deviation_columns = new DataColumn[16];
			string[] deviation_names = Enum.GetNames(typeof(DEVIATION_COLUMNS));
			foreach (string name in deviation_names)
			{
				int index = (int)Enum.Parse(typeof(DEVIATION_COLUMNS), name);
				deviation_columns[index] = new DataColumn(name, index == 0 ? typeof(string) : typeof(double));
			}
			this.dataColumn6 = deviation_columns[0]; this.dataColumn7 = deviation_columns[1]; this.dataColumn8 = deviation_columns[2];
			this.dataColumn9 = deviation_columns[3]; this.dataColumn10 = deviation_columns[4]; this.dataColumn11 = deviation_columns[5];
			this.dataColumn12 = deviation_columns[6]; this.dataColumn13 = deviation_columns[7]; this.dataColumn14 = deviation_columns[8];
			this.dataColumn15 = deviation_columns[9]; this.dataColumn16 = deviation_columns[10]; this.dataColumn17 = deviation_columns[11];
			this.dataColumn18 = deviation_columns[12]; this.dataColumn19 = deviation_columns[13]; this.dataColumn20 = deviation_columns[14];
			this.dataColumn21 = deviation_columns[15];
			this.m_tbl_deviations.Columns.AddRange(deviation_columns);

			// The weights of every portfolio side by side: ABSOLUTE_WEIGHT_COLUMNS order.
			DataColumn[] weight_columns = new DataColumn[17];
			foreach (string name in Enum.GetNames(typeof(ABSOLUTE_WEIGHT_COLUMNS)))
			{
				int index = (int)Enum.Parse(typeof(ABSOLUTE_WEIGHT_COLUMNS), name);
				weight_columns[index] = new DataColumn(name, index == 0 ? typeof(string) : typeof(double));
			}
			this.dataColumn22 = weight_columns[0]; this.dataColumn23 = weight_columns[1]; this.dataColumn24 = weight_columns[2];
			this.dataColumn25 = weight_columns[3]; this.dataColumn26 = weight_columns[4]; this.dataColumn27 = weight_columns[5];
			this.dataColumn28 = weight_columns[6]; this.dataColumn29 = weight_columns[7]; this.dataColumn30 = weight_columns[8];
			this.dataColumn31 = weight_columns[9]; this.dataColumn32 = weight_columns[10]; this.dataColumn33 = weight_columns[11];
			this.dataColumn34 = weight_columns[12]; this.dataColumn35 = weight_columns[13]; this.dataColumn36 = weight_columns[14];
			this.dataColumn37 = weight_columns[15]; this.dataColumn38 = weight_columns[16];
			this.m_tbl_absolute_weights.Columns.AddRange(weight_columns);

			this.m_dts_optimal_portfolios.Tables.AddRange(new DataTable[] { m_tbl_allocations, m_tbl_quick_summary, m_tbl_deviations, m_tbl_absolute_weights });

			this.m_tip_optimal_portfolio_analysis = new ToolTip(this.components);
			this.menuItem1 = new MenuItem("Copy", new EventHandler(this.OnCopyAbsTableToExcel));
			this.m_ctx_abs_weights = new ContextMenu(new MenuItem[] { menuItem1 });
			this.menuItem2 = new MenuItem("Copy", new EventHandler(this.OnCopyRelTableToExcel));
			this.m_ctx_rel_weights = new ContextMenu(new MenuItem[] { menuItem2 });
			this.menuItem3 = new MenuItem("Copy", new EventHandler(this.OnResultsSummaryCopyToExcel));
			this.m_ctx_results_summary = new ContextMenu(new MenuItem[] { menuItem3 });
			this.menuItem4 = new MenuItem("Copy", new EventHandler(this.OnCopyAllAbsWeightsTableToExcel));
			this.m_ctx_all_abs_weights = new ContextMenu(new MenuItem[] { menuItem4 });
			this.menuItem5 = new MenuItem("Copy", new EventHandler(this.OnCtxXceedCopy));
			this.m_ctx_xceed_allocation = new ContextMenu(new MenuItem[] { menuItem5 });
			this.menuItem6 = new MenuItem("Copy", new EventHandler(this.OnCtxXceedSurfaceCopy));
			this.m_ctx_xceed_surface = new ContextMenu(new MenuItem[] { menuItem6 });

			this.m_grd_allocations = NewGrid(m_tbl_allocations, m_ctx_abs_weights);
			this.m_grd_results_summary = NewGrid(m_tbl_quick_summary, m_ctx_results_summary);
			this.m_grd_deviations = NewGrid(m_tbl_deviations, m_ctx_rel_weights);
			this.m_grd_absolute_allocations = NewGrid(m_tbl_absolute_weights, m_ctx_all_abs_weights);

			this.m_xcd_absolute_allocations = new Xceed.Chart.ChartControl();
			this.m_xcd_absolute_allocations.ContextMenu = m_ctx_xceed_allocation;
			// Chart 0 holds the efficient surface shapes, chart 1 the frontier points.
			this.m_xcd_efficient_portfolios = new Xceed.Chart.ChartControl();
			this.m_xcd_efficient_portfolios.Charts.GetAt(0).Series.Add(new Xceed.Chart.Core.ShapeSeries());
			Xceed.Chart.Core.Chart frontier = new Xceed.Chart.Core.Chart();
			frontier.Series.Add(new Xceed.Chart.Core.PointSeries());
			this.m_xcd_efficient_portfolios.Charts.Add(frontier);
			this.m_xcd_efficient_portfolios.ContextMenu = m_ctx_xceed_surface;
			this.m_xcd_efficient_portfolios.Click += new EventHandler(this.m_xcd_efficient_portfolios_Click);

			// Portfolio selection.
			this.m_rdb_current = NewRadio("Current", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, 8, 8);
			this.m_rdb_benchmark1 = NewRadio("Benchmark 1", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, 8, 30);
			this.m_rdb_benchmark2 = NewRadio("Benchmark 2", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, 8, 52);
			this.m_rdb_optimal = NewRadio("Optimal", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, 160, 8);
			this.m_rdb_optimal_alternative = NewRadio("Optimal Alternative", PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, 160, 30);
			this.m_lbl_risk_aversion = new Label();
			this.m_lbl_risk_aversion.Text = "Risk Aversion";
			this.m_lbl_risk_aversion.SetBounds(330, 8, 120, 18);
			this.m_lbl_minus = new Label();
			this.m_lbl_minus.Text = "-";
			this.m_lbl_minus.SetBounds(310, 34, 14, 18);
			this.m_lbl_plus = new Label();
			this.m_lbl_plus.Text = "+";
			this.m_lbl_plus.SetBounds(486, 34, 14, 18);
			// Alternatives 1 to 10 are display orders 1 to 10.
			this.m_trk_optimal_portfolios = new TrackBar();
			this.m_trk_optimal_portfolios.Minimum = 1;
			this.m_trk_optimal_portfolios.Maximum = 10;
			this.m_trk_optimal_portfolios.Value = 1;
			this.m_trk_optimal_portfolios.SetBounds(326, 28, 158, 40);
			this.m_trk_optimal_portfolios.ValueChanged += new EventHandler(this.OnOptimalDisplayOrderChanged);
			this.m_pnl_line = new Panel();
			this.m_pnl_line.SetBounds(150, 8, 1, 60);
			this.m_pnl_line.BackColor = SystemColors.ControlDark;

			this.panel1 = NewPanel(m_grd_results_summary);
			this.panel2 = new Panel();
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Controls.AddRange(new Control[] { m_rdb_current, m_rdb_benchmark1, m_rdb_benchmark2, m_rdb_optimal, m_rdb_optimal_alternative, m_pnl_line, m_lbl_risk_aversion, m_lbl_minus, m_lbl_plus, m_trk_optimal_portfolios });
			this.panel3 = new Panel();
			this.panel3.Dock = DockStyle.Fill;
			this.m_grd_allocations.Dock = DockStyle.Left;
			this.m_grd_allocations.Width = 260;
			this.m_xcd_absolute_allocations.Dock = DockStyle.Fill;
			this.panel3.Controls.Add(m_xcd_absolute_allocations);
			this.panel3.Controls.Add(m_grd_allocations);
			this.panel4 = NewPanel(m_grd_absolute_allocations);
			this.panel5 = NewPanel(m_grd_deviations);
			this.panel6 = NewPanel(m_xcd_efficient_portfolios);

			this.m_pnl_mgr_portfolio_attributes = new UIPanelManager(this.components);
			this.m_pnl_top_parameters_empty = NewDockPanel("", out m_pnl_top_parameters_emptyContainer, null);
			this.m_pnl_top_select_portfolio = NewDockPanel("Portfolio Under Analysis", out m_pnl_top_select_portfolioContainer, panel2);
			this.m_pnl_summary = NewDockPanel("Results Summary", out m_pnl_summaryContainer, panel1);
			this.m_pnl_bottom_portfolio_allocation = NewDockPanel("Portfolio Allocation", out m_pnl_bottom_portfolio_allocationContainer, panel3);
			this.m_pnl_bottom_absolute_allocations = NewDockPanel("Absolute Allocations", out m_pnl_bottom_absolute_allocationsContainer, panel4);
			this.m_pnl_bottom_relative_allocations = NewDockPanel("Relative Allocations", out m_pnl_bottom_relative_allocationsContainer, panel5);
			this.m_pnl_bottom_efficient_surface = NewDockPanel("Efficient Portfolios", out m_pnl_bottom_efficient_surfaceContainer, panel6);
			this.m_pnl_top_select_portfolio.Width = 520;

			this.m_pnl_top_parameters_user = new UIPanelGroup();
			this.m_pnl_top_parameters_user.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_top_parameters_user.Panels.Add(m_pnl_top_select_portfolio);
			this.m_pnl_top_parameters_user.Panels.Add(m_pnl_top_parameters_empty);
			this.m_pnl_top_parameters_user.Width = 520;
			this.m_pnl_top_parameters = new UIPanelGroup();
			this.m_pnl_top_parameters.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_top_parameters.Panels.Add(m_pnl_top_parameters_user);
			this.m_pnl_top_parameters.Panels.Add(m_pnl_summary);
			this.m_pnl_top_parameters.Height = 130;
			this.m_pnl_bottom_result = new UIPanelGroup();
			this.m_pnl_bottom_result.GroupStyle = PanelGroupStyle.Tab;
			this.m_pnl_bottom_result.Panels.Add(m_pnl_bottom_portfolio_allocation);
			this.m_pnl_bottom_result.Panels.Add(m_pnl_bottom_absolute_allocations);
			this.m_pnl_bottom_result.Panels.Add(m_pnl_bottom_relative_allocations);
			this.m_pnl_bottom_result.Panels.Add(m_pnl_bottom_efficient_surface);
			this.m_pnl_main = new UIPanelGroup();
			this.m_pnl_main.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_main.Dock = DockStyle.Fill;
			this.m_pnl_main.Panels.Add(m_pnl_top_parameters);
			this.m_pnl_main.Panels.Add(m_pnl_bottom_result);
			this.m_pnl_mgr_portfolio_attributes.Panels.Add(m_pnl_main);

			this.ClientSize = new Size(900, 600);
			this.Controls.Add(m_pnl_main);
			this.Text = "Portfolio Analysis";
			this.Load += new EventHandler(this.OnLoadClick);
		}

		private Janus.Windows.GridEX.GridEX NewGrid(DataTable table, ContextMenu menu)
		{
			Janus.Windows.GridEX.GridEX grid = new Janus.Windows.GridEX.GridEX();
			grid.Dock = DockStyle.Fill;
			grid.ContextMenu = menu;
			// The grid binds to the shared DataSet and picks its table by name. The table's
			// columns must already exist, because RetrieveStructure builds the grid columns from
			// them.
			grid.DataSource = m_dts_optimal_portfolios;
			grid.DataMember = table.TableName;
			// A private BindingContext keeps this grid's current-row position separate from the
			// other grids bound to the same DataSet.
			grid.BindingContext = new BindingContext();
			grid.RetrieveStructure();
			return grid;
		}

		private Janus.Windows.EditControls.UIRadioButton NewRadio(string text, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, int x, int y)
		{
			Janus.Windows.EditControls.UIRadioButton button = new Janus.Windows.EditControls.UIRadioButton();
			button.Text = text;
			// DoOnPortfolioAnalysisChanged reads the enum value back from the tag as an integer.
			button.Tag = ((int)type).ToString();
			button.SetBounds(x, y, 140, 20);
			// CheckedChanged fires both when a button is checked and when it is unchecked, so the
			// handler runs twice for each switch of selection.
			button.CheckedChanged += new EventHandler(this.OnPortfolioAnalysisSelectionChanged);
			return button;
		}

		private static Panel NewPanel(Control content)
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Fill;
			content.Dock = DockStyle.Fill;
			panel.Controls.Add(content);
			return panel;
		}

		private static UIPanel NewDockPanel(string text, out UIPanelInnerContainer container, Control content)
		{
			UIPanel panel = new UIPanel();
			panel.Text = text;
			container = new UIPanelInnerContainer();
			panel.InnerContainer = container;
			// A null content leaves the inner container empty, as for the untitled top panel.
			if (content != null)
				container.Controls.Add(content);
			return panel;
		}

		/// <summary>
		/// Column order of m_tbl_absolute_weights: the weights of each portfolio.
		/// </summary>
		public enum ABSOLUTE_WEIGHT_COLUMNS
		{
			NAME = 0,
			CURRENT = 1,
			BENCHMARK1 = 2,
			BENCHMARK2 = 3,
			OPTIMAL = 4,
			ALT1 = 5,
			ALT2 = 6,
			ALT3 = 7,
			ALT4 = 8,
			ALT5 = 9,
			ALT6 = 10,
			ALT7 = 11,
			ALT8 = 12,
			ALT9 = 13,
			ALT10 = 14,
			/// <summary>
			/// Each enum value is also the column index, because InitializeComponent places each
			/// column at its enum value; the 17 members fill the 17-slot array exactly.
			/// </summary>
			FULL_SCALE = 15,
			FULL_SCALE_MEAN_VARIANCE = 16
		}

		// A portfolio is available when its weights can be had.
		public unsafe void EnableDisableControls()
		{
			m_rdb_current.Enabled = HasWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, 0);
			m_rdb_benchmark1.Enabled = HasWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, 0);
			m_rdb_benchmark2.Enabled = HasWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, 0);
			// The optimal buttons are checked after this call and can only be switched off here,
			// never back on; a button already disabled stays disabled.
			UpdateLicenseInformation();
			if (m_rdb_optimal.Enabled)
				m_rdb_optimal.Enabled = HasWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, 0);
			if (m_rdb_optimal_alternative.Enabled)
			{
				// Alternatives are probed at display order 1 only, and the track bar follows that
				// result.
				m_rdb_optimal_alternative.Enabled = HasWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, 1);
				m_trk_optimal_portfolios.Enabled = m_rdb_optimal_alternative.Enabled;
			}
		}

		private unsafe bool HasWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, int display_order)
		{
			// The whole weight vector is fetched through the native layer and then discarded; only
			// its presence counts.
			return GetWeights(type, display_order) != null;
		}

		private unsafe double[] GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, int display_order)
		{
			mwArray weights = new mwArray();
			// The handle starts as an empty native array so the helper has something to fill, and
			// so the release call below always has a handle.
			weights.m_pr = Library.NativeMethods.mclGetEmptyArray();
			// The vector is read only when the helper reports success; otherwise null means the
			// portfolio has no weights.
			double[] values = HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(&weights, type, display_order) ? HelperPortfolioAnalysis.ReadVector(&weights) : null;
			// The native array is released on both paths, whether the read succeeded or not.
			Library.NativeMethods.ref_count_obj_release(weights.m_pr);
			return values;
		}

		private static object Percent(double value)
		{
			// NaN becomes DBNull so the grid shows an empty cell; 0.125 becomes 12.5.
			return double.IsNaN(value) ? (object)DBNull.Value : value * 100.0;
		}

		/// <summary>
		/// Shows the stored selection and fills the tables and charts from the analytics
		/// RecalculateAllPortfolioAnalytics found. Weights, returns and risks are shown in percent.
		/// </summary>
		public unsafe void RepopulateForm()
		{
			// Raised only while the controls are set from stored state, and cleared before any
			// table is filled.
			m_loading_from_document = true;
			SelectPortfolioUnderAnalysis(HelperPortfolioAnalysis.Instance().GetSelectedPortfolio());
			SelectOptimalPortfolioDisplayOrder(HelperPortfolioAnalysis.Instance().GetOptimalPortfolioDisplayOrder());
			m_loading_from_document = false;

			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO selected = HelperPortfolioAnalysis.Instance().GetSelectedPortfolio();
			// The order is read back from the track bar after it was set, so it holds the value
			// the control accepted.
			int order = m_trk_optimal_portfolios.Value;
			string[] names = DocumentNavigation.GetInstrumentNames();
			double[] reference = GetWeights(selected, order);

			// The allocation of the portfolio under analysis, then its metrics.
			m_tbl_allocations.Rows.Clear();
			for (int i = 0; i < names.Length; i++)
				m_tbl_allocations.Rows.Add(names[i], (reference != null && i < reference.Length) ? Percent(reference[i]) : DBNull.Value);
			for (int k = 0; k < (int)ALLOCATION_CONFIG.ALLOC_TOTAL_EXTRA_ROWS; k++)
				m_tbl_allocations.Rows.Add(m_tbl_allocations.NewRow());
			HelperPortfolioAnalysis.PortfolioAnalytics analytics = new HelperPortfolioAnalysis.PortfolioAnalytics();
			bool has_analytics = HelperPortfolioAnalysis.Instance().GetPortfolioAnalytics(&analytics, selected, order);
			string[] metric_names = { "Expected Return (%)", "Risk (%)", "Relative Return (%)", "Tracking Error (%)", "Relative Return 2 (%)", "Tracking Error 2 (%)" };
			double[] metric_values = { analytics.m_return, analytics.m_risk, analytics.m_relative_return, analytics.m_relative_risk, analytics.m_relative_return2, analytics.m_relative_risk2 };
			for (int k = 0; k < metric_names.Length; k++)
			{
				// Metric rows start one row after the last instrument, so the row at names.Length
				// stays blank. With 5 names, the metrics go to rows 6 to 11, which needs
				// ALLOC_TOTAL_EXTRA_ROWS to be at least 7.
				DataRow row = m_tbl_allocations.Rows[names.Length + k + 1];
				row[(int)ALLOCATION_COLUMNS.NAME] = metric_names[k];
				row[(int)ALLOCATION_COLUMNS.ALLOCATION] = has_analytics ? Percent(metric_values[k]) : DBNull.Value;
			}

			// Quick summary: return, risk and the alternative's place on the risk aversion scale.
			m_tbl_quick_summary.Rows.Clear();
			m_tbl_quick_summary.Rows.Add(Percent(has_analytics ? analytics.m_return : double.NaN), Percent(has_analytics ? analytics.m_relative_return : double.NaN), "Return (%)", Percent(has_analytics ? analytics.m_relative_return2 : double.NaN));
			m_tbl_quick_summary.Rows.Add(Percent(has_analytics ? analytics.m_risk : double.NaN), Percent(has_analytics ? analytics.m_relative_risk : double.NaN), "Risk (%)", Percent(has_analytics ? analytics.m_relative_risk2 : double.NaN));
			// The third row shows the display order only when an optimal alternative is under
			// analysis.
			m_tbl_quick_summary.Rows.Add(selected == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative ? (object)order : DBNull.Value, DBNull.Value, "Alternative", DBNull.Value);

			// Weights of every portfolio, and their deviations from the portfolio under analysis.
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] types = {
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance };
			int[] weight_columns = { (int)ABSOLUTE_WEIGHT_COLUMNS.CURRENT, (int)ABSOLUTE_WEIGHT_COLUMNS.BENCHMARK1, (int)ABSOLUTE_WEIGHT_COLUMNS.BENCHMARK2,
				(int)ABSOLUTE_WEIGHT_COLUMNS.OPTIMAL, (int)ABSOLUTE_WEIGHT_COLUMNS.FULL_SCALE, (int)ABSOLUTE_WEIGHT_COLUMNS.FULL_SCALE_MEAN_VARIANCE };
			// The two full-scale portfolios have no deviation column, so -1 marks them as skipped
			// in the loop below.
			int[] deviation_columns = { (int)DEVIATION_COLUMNS.CURRENT, (int)DEVIATION_COLUMNS.BENCHMARK1, (int)DEVIATION_COLUMNS.BENCHMARK2, (int)DEVIATION_COLUMNS.OPTIMAL, -1, -1 };
			m_tbl_absolute_weights.Rows.Clear();
			m_tbl_deviations.Rows.Clear();
			for (int i = 0; i < names.Length; i++)
			{
				m_tbl_absolute_weights.Rows.Add(m_tbl_absolute_weights.NewRow());
				m_tbl_absolute_weights.Rows[i][0] = names[i];
				m_tbl_deviations.Rows.Add(m_tbl_deviations.NewRow());
				m_tbl_deviations.Rows[i][(int)DEVIATION_COLUMNS.NAME] = names[i];
				if (reference != null && i < reference.Length)
					m_tbl_deviations.Rows[i][(int)DEVIATION_COLUMNS.REFERENCE] = Percent(reference[i]);
			}
			// Passes 0 to 5 take the fixed portfolios, and passes 6 to 15 take alternatives 1 to
			// 10. For example, p = 6 gives alt = 1 and weight column ALT1 (5), and p = 15 gives
			// alt = 10 and column ALT10 (14).
			for (int p = 0; p < types.Length + 10; p++)
			{
				bool alternative = p >= types.Length;
				int alt = p - types.Length + 1;
				double[] w = alternative ? GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, alt) : GetWeights(types[p], 0);
				int weight_column = alternative ? (int)ABSOLUTE_WEIGHT_COLUMNS.ALT1 + alt - 1 : weight_columns[p];
				int deviation_column = alternative ? (int)DEVIATION_COLUMNS.ALT1 + alt - 1 : deviation_columns[p];
				// Rows are filled only up to the shorter of the name list and the weight vector; a
				// null vector leaves the whole column empty.
				for (int i = 0; w != null && i < names.Length && i < w.Length; i++)
				{
					m_tbl_absolute_weights.Rows[i][weight_column] = Percent(w[i]);
					if (deviation_column >= 0 && reference != null && i < reference.Length)
						m_tbl_deviations.Rows[i][deviation_column] = Percent(w[i] - reference[i]);
				}
			}

			// The chart series are built once, on the first repopulate; after that only their
			// values change.
			if (m_init_charts)
			{
				InitializeAbsoluteWeightChart();
				InitializeEfficientPortfoliosChart();
				m_init_charts = false;
			}
			Xceed.Chart.Core.SeriesBase bars = m_xcd_absolute_allocations.Charts.GetAt(0).Series[0];
			for (int i = 0; i < names.Length && i < bars.Values.Count; i++)
				bars.Values[i] = (reference != null && i < reference.Length) ? reference[i] * 100.0 : 0.0;
			m_xcd_absolute_allocations.Refresh();
			PopulateEfficientPortfolios();
			// Refetch makes the grids show the rows just rewritten in their tables.
			m_grd_allocations.Refetch();
			m_grd_results_summary.Refetch();
			m_grd_absolute_allocations.Refetch();
			m_grd_deviations.Refetch();
		}

		// Places each portfolio of the efficient portfolio charts at (risk, expected return) in
		// percent, in the order the chart initialisers added them.
		private unsafe void PopulateEfficientPortfolios()
		{
			ArrayList points = new ArrayList();
			if (m_rdb_current.Enabled) points.Add(new object[] { PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, 0 });
			if (m_rdb_benchmark1.Enabled) points.Add(new object[] { PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, 0 });
			if (m_rdb_benchmark2.Enabled) points.Add(new object[] { PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, 0 });
			if (m_rdb_optimal.Enabled) points.Add(new object[] { PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, 0 });
			if (m_rdb_optimal_alternative.Enabled)
				for (int alt = 1; alt <= 10; alt++)
					points.Add(new object[] { PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, alt });
			// Both charts, the surface shapes and the frontier points, receive the same points in
			// the same index order.
			for (int c = 0; c < 2; c++)
			{
				Xceed.Chart.Core.XYSeries series = m_xcd_efficient_portfolios.Charts.GetAt(c).Series[0] as Xceed.Chart.Core.XYSeries;
				for (int i = 0; series != null && i < points.Count && i < series.Values.Count; i++)
				{
					object[] point = (object[])points[i];
					HelperPortfolioAnalysis.PortfolioAnalytics analytics = new HelperPortfolioAnalysis.PortfolioAnalytics();
					if (HelperPortfolioAnalysis.Instance().GetPortfolioAnalytics(&analytics, (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)point[0], (int)point[1]))
					{
						series.Values[i] = analytics.m_return * 100.0;
						series.XValues[i] = analytics.m_risk * 100.0;
					}
				}
			}
			m_xcd_efficient_portfolios.Refresh();
		}

		protected void OnReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			// The report reads the absolute weights table under the name "tbl".
			rpt.AddDataTable("tbl", m_tbl_absolute_weights);
		}

		protected void OnReportStartHandler(WPAReportsBaseClass rpt)
		{
			// The status message is posted only when a status form instance exists.
			if (VelroRia.FormStatus.Instance() != null)
				VelroRia.FormStatus.Instance().UpdateStatusMessage("Generating report (Portfolio Allocations)...");
		}

		protected void OnRelativeAllocationsReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			// The relative report reads the deviations table under the same name "tbl".
			rpt.AddDataTable("tbl", m_tbl_deviations);
		}

		protected void OnRelativeAllocationsReportStartHandler(WPAReportsBaseClass rpt)
		{
			if (VelroRia.FormStatus.Instance() != null)
				VelroRia.FormStatus.Instance().UpdateStatusMessage("Generating report (Relative Portfolio Allocations)...");
		}
	}
}
