/*
 * Builds and drives a form that analyses portfolios by the shape of their return distribution, not
 * only by mean and variance. InitializeComponent creates a dataset of five tables, grids bound to
 * it, two charts, and radio buttons and numeric inputs for the portfolio and the risk measure,
 * then nests them in docking panel groups. Weights come from native arrays through helper
 * singletons. GetPeriodReturns compounds the portfolio's historical returns over the chosen
 * horizon, and these returns feed the moments, risk measures, utilities and histogram that the two
 * Populate methods write into the tables before refetching the grids. The m_loading_from_document
 * flag is raised while state is read from the case, so DoOnUtilityPeriodicityChanged does not
 * write it back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;
using CyvaNo;
using WPAReports;
using Xceed.Chart.Core;

namespace AlnoBex
{
	public partial class FormHigherMomentPortfolioAnalysis
	{
		/// <summary>
		/// Copies the columns of all five tables, in table order, into a 23-slot array and then
		/// into the dataColumn fields. If the column enums grow past 23 columns, the copy throws
		/// IndexOutOfRangeException. If they shrink, the last fields stay null.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dts_results = new DataSet("HigherMoments");
			this.m_tbl_summary = NewTable("Summary", typeof(SUMMARY_COLUMNS));
			this.m_tbl_allocation = NewTable("Allocation", typeof(ALLOCATION_COLUMNS));
			this.m_tbl_higher_moments = NewTable("HigherMoments", typeof(HIGHER_MOMENTS_COLUMNS));
			this.m_tbl_distributions = NewTable("Distributions", typeof(DISTRIBUTION_COLUMNS));
			this.m_tbl_portfolios = NewTable("Portfolios", typeof(PORTFOLIO_TABLE_COLUMNS));
			this.m_dts_results.Tables.AddRange(new DataTable[] { m_tbl_summary, m_tbl_allocation, m_tbl_higher_moments, m_tbl_distributions, m_tbl_portfolios });
			// The column fields in table order.
			DataColumn[] columns = new DataColumn[23];
			int n = 0;
			foreach (DataTable table in m_dts_results.Tables)
				foreach (DataColumn column in table.Columns)
					columns[n++] = column;
			dataColumn1 = columns[0]; dataColumn2 = columns[1]; dataColumn3 = columns[2]; dataColumn4 = columns[3]; dataColumn5 = columns[4];
			dataColumn6 = columns[5]; dataColumn7 = columns[6]; dataColumn8 = columns[7]; dataColumn9 = columns[8]; dataColumn10 = columns[9];
			dataColumn11 = columns[10]; dataColumn12 = columns[11]; dataColumn13 = columns[12]; dataColumn14 = columns[13]; dataColumn15 = columns[14];
			dataColumn16 = columns[15]; dataColumn17 = columns[16]; dataColumn18 = columns[17]; dataColumn19 = columns[18]; dataColumn20 = columns[19];
			dataColumn21 = columns[20]; dataColumn22 = columns[21]; dataColumn23 = columns[22];

			this.menuItem1 = new MenuItem("Copy", new EventHandler(this.OnCtxSummaryCopyClick));
			this.m_ctx_summary = new ContextMenu(new MenuItem[] { menuItem1 });
			this.menuItem2 = new MenuItem("Copy", new EventHandler(this.OnCtxFSOAllocationCopyClick));
			this.m_ctx_fso_allocation = new ContextMenu(new MenuItem[] { menuItem2 });
			this.menuItem3 = new MenuItem("Copy", new EventHandler(this.OnCtxHigherMomentsCopyClick));
			this.m_ctx_higher_moments = new ContextMenu(new MenuItem[] { menuItem3 });
			this.menuItem4 = new MenuItem("Copy", new EventHandler(this.OnCtxDistributionsCopyClick));
			this.m_ctx_distributions = new ContextMenu(new MenuItem[] { menuItem4 });
			this.menuItem5 = new MenuItem("Copy", new EventHandler(this.OnCtxXceedCopyClick));
			this.m_ctx_xceed = new ContextMenu(new MenuItem[] { menuItem5 });
			this.menuItem6 = new MenuItem("Copy", new EventHandler(this.OnCtxPortfoliosCopyClick));
			this.m_ctx_portfolios = new ContextMenu(new MenuItem[] { menuItem6 });

			this.m_grd_summary = NewGrid(m_tbl_summary, m_ctx_summary);
			this.m_grd_allocation = NewGrid(m_tbl_allocation, m_ctx_fso_allocation);
			this.m_grd_higher_moments = NewGrid(m_tbl_higher_moments, m_ctx_higher_moments);
			this.m_grd_distributions = NewGrid(m_tbl_distributions, m_ctx_distributions);
			this.m_grd_portfolios = NewGrid(m_tbl_portfolios, m_ctx_portfolios);
			this.gridEX1 = new GridEX();
			this.gridEX1.Visible = false;
			this.m_xcd_allocation = new Xceed.Chart.ChartControl();
			this.m_xcd_allocation.ContextMenu = m_ctx_xceed;
			this.m_xcd_allocation.Dock = DockStyle.Fill;
			this.m_xcd_distributions = new Xceed.Chart.ChartControl();
			this.m_xcd_distributions.ContextMenu = m_ctx_xceed;

			// Portfolio choice; tags are PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO values.
			this.m_rdb_current = NewRadio("Current", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, 8, 8, new EventHandler(this.OnPortfolioSelectionChanged));
			this.m_rdb_benchmark1 = NewRadio("Benchmark 1", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, 8, 30, new EventHandler(this.OnPortfolioSelectionChanged));
			this.m_rdb_benchmark2 = NewRadio("Benchmark 2", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, 8, 52, new EventHandler(this.OnPortfolioSelectionChanged));
			this.m_rdb_fso_portfolio = NewRadio("Full-Scale Optimal", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale, 8, 74, new EventHandler(this.OnPortfolioSelectionChanged));
			this.m_rdb_mv_fso_portfolio = NewRadio("Mean-Variance Optimal", (int)PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance, 8, 96, new EventHandler(this.OnPortfolioSelectionChanged));
			this.m_pnl_container_portfolio_selection = new Panel();
			this.m_pnl_container_portfolio_selection.Dock = DockStyle.Fill;
			this.m_pnl_container_portfolio_selection.Controls.AddRange(new Control[] { m_rdb_current, m_rdb_benchmark1, m_rdb_benchmark2, m_rdb_fso_portfolio, m_rdb_mv_fso_portfolio });

			// Risk measure and its parameters; CustomInit sets the radio tags.
			this.m_rdb_var = NewRadio("Value at Risk", 0, 8, 8, new EventHandler(this.OnRiskMeasureCheckedChanged));
			this.m_rdb_probability_less_than = NewRadio("Probability Less Than", 0, 8, 30, new EventHandler(this.OnRiskMeasureCheckedChanged));
			this.m_lbl_var_threshold = NewLabel("VaR Confidence", 180, 8);
			this.m_nmr_var_threshold = NewNumeric(300, 6, 4, new decimal(0.95));
			this.m_lbl_threshold = NewLabel("Threshold Return", 180, 32);
			this.m_nmr_threshold = NewNumeric(300, 30, 4, 0);
			this.m_lbl_portfolio_value = NewLabel("Portfolio Value", 180, 56);
			this.m_nmr_portfolio_value = NewNumeric(300, 54, 2, 1000000);
			this.m_nmr_portfolio_value.Maximum = 1000000000000000m;
			this.label1 = NewLabel("Histogram Bins", 8, 8);
			this.m_nmr_bin = NewNumeric(120, 6, 0, 20);
			this.m_nmr_bin.Minimum = 1;
			this.m_nmr_bin.ValueChanged += new EventHandler(this.OnBinCountChanged);
			this.m_lbl_histogram_horizon = NewLabel("Return Horizon", 8, 32);
			this.m_cbx_utility_periodicity = new UIComboBox();
			this.m_cbx_utility_periodicity.SetBounds(120, 30, 120, 20);
			this.m_cbx_utility_periodicity.SelectedIndexChanged += new EventHandler(this.OnSelectedUtilityChanged);
			this.m_pnl_histogrambin = new Panel();
			this.m_pnl_histogrambin.SetBounds(172, 78, 260, 60);
			this.m_pnl_histogrambin.Controls.AddRange(new Control[] { label1, m_nmr_bin, m_lbl_histogram_horizon, m_cbx_utility_periodicity });
			this.m_pnl_line = NewLine(170, 4, 1, 76);
			this.m_pnl_line2 = NewLine(410, 4, 1, 76);
			this.m_pnl_line3 = NewLine(0, 0, 1, 1);
			this.panel1 = new Panel();
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Controls.AddRange(new Control[] { m_rdb_var, m_rdb_probability_less_than, m_pnl_line, m_lbl_var_threshold, m_nmr_var_threshold, m_lbl_threshold, m_nmr_threshold, m_lbl_portfolio_value, m_nmr_portfolio_value, m_pnl_line2, m_pnl_histogrambin });
			foreach (NumericUpDown numeric in new NumericUpDown[] { m_nmr_var_threshold, m_nmr_threshold, m_nmr_portfolio_value })
				numeric.ValueChanged += new EventHandler(this.OnParameterChanged);
			this.m_lbl_info = NewLabel("The distribution of the portfolio's historical returns over the return horizon.", 4, 4);
			this.m_lbl_info.Dock = DockStyle.Fill;
			this.m_pnl_in_info = new Panel();
			this.m_pnl_in_info.Dock = DockStyle.Fill;
			this.m_pnl_in_info.Controls.Add(m_lbl_info);
			this.panel6 = new Panel();
			this.panel6.Dock = DockStyle.Fill;
			this.panel6.Controls.Add(m_pnl_in_info);

			this.m_pnl_container_summary = Fill(m_grd_summary);
			this.m_pnl_container_allocation = new Panel();
			this.m_pnl_container_allocation.Dock = DockStyle.Fill;
			this.m_grd_allocation.Dock = DockStyle.Left;
			this.m_grd_allocation.Width = 260;
			this.m_pnl_container_allocation.Controls.Add(m_xcd_allocation);
			this.m_pnl_container_allocation.Controls.Add(m_grd_allocation);
			this.m_pnl_container_higher_moments = Fill(m_grd_higher_moments);
			this.m_pnl_distributions = new Panel();
			this.m_pnl_distributions.Dock = DockStyle.Fill;
			this.m_grd_distributions.Dock = DockStyle.Left;
			this.m_grd_distributions.Width = 300;
			this.m_xcd_distributions.Dock = DockStyle.Fill;
			this.m_pnl_distributions.Controls.Add(m_xcd_distributions);
			this.m_pnl_distributions.Controls.Add(m_grd_distributions);
			this.panel3 = Fill(m_grd_portfolios);
			this.panel4 = new Panel();

			this.m_pnm_higher_moments = new UIPanelManager(this.components);
			this.m_pnl_top_parameters_portfolio_select = NewDockPanel("Portfolio Under Analysis", out m_pnl_top_parameters_portfolio_selectContainer, m_pnl_container_portfolio_selection);
			this.m_pnl_top_parameters_portfolio_select.Width = 200;
			this.m_pnl_top_parameters_portfolio_select.Click += new EventHandler(this.m_pnl_top_parameters_portfolio_select_Click);
			this.m_pnl_top_measure = NewDockPanel("Risk Measure", out m_pnl_top_measureContainer, panel1);
			this.m_pnl_top_parameters = NewDockPanel("Parameters", out m_pnl_top_parametersContainer, panel4);
			this.m_pnl_info = NewDockPanel("Info", out m_pnl_infoContainer, panel6);
			this.m_pnl_top_summary = NewDockPanel("Summary", out m_pnl_top_summaryContainer, m_pnl_container_summary);
			this.m_pnl_bottom_distributions = NewDockPanel("Distribution", out m_pnl_bottom_distributionsContainer, m_pnl_distributions);
			this.m_pnl_bottom_portfolio_table = NewDockPanel("Portfolios", out m_pnl_bottom_portfolio_tableContainer, panel3);
			this.m_pnl_bottom_higher_moments = NewDockPanel("Higher Moments", out m_pnl_bottom_higher_momentsContainer, m_pnl_container_higher_moments);
			this.m_pnl_bottom_allocation = NewDockPanel("Allocation", out m_pnl_bottom_allocationContainer, m_pnl_container_allocation);
			// Only the summary panel of the top row is kept out of view, as the portfolios table
			// shows the same values.
			this.m_pnl_top_summary.Closed = true;
			this.m_pnl_top_parameters.Closed = true;
			this.m_pnl_info.Closed = true;

			this.m_pnl_top_parameters_group_define = NewGroup(PanelGroupStyle.VerticalTiles, m_pnl_top_parameters_portfolio_select, m_pnl_top_measure);
			this.m_pnl_top_parameters_group = NewGroup(PanelGroupStyle.VerticalTiles, m_pnl_top_parameters_group_define, m_pnl_top_parameters, m_pnl_info);
			this.m_pnl_grp_top_parameters = NewGroup(PanelGroupStyle.VerticalTiles, m_pnl_top_parameters_group, m_pnl_top_summary);
			this.m_pnl_grp_top = NewGroup(PanelGroupStyle.VerticalTiles, m_pnl_grp_top_parameters);
			this.m_pnl_grp_top.Height = 140;
			this.m_pnl_grp_bottom = NewGroup(PanelGroupStyle.Tab, m_pnl_bottom_distributions, m_pnl_bottom_portfolio_table, m_pnl_bottom_higher_moments, m_pnl_bottom_allocation);
			this.m_pnl_grp_bottom.SelectedPanelChanged += new PanelActionEventHandler(this.m_pnl_grp_bottom_SelectedPanelChanged);
			UIPanelGroup main = NewGroup(PanelGroupStyle.HorizontalTiles, m_pnl_grp_top, m_pnl_grp_bottom);
			main.Dock = DockStyle.Fill;
			this.m_pnm_higher_moments.Panels.Add(main);

			this.ClientSize = new Size(900, 600);
			this.Controls.Add(main);
			this.Text = "Higher Moments";
			this.Load += new EventHandler(this.FormHigherMomentPortfolioAnalysis_Load);
		}

		/// <summary>
		/// Builds one table from a column enum. Each enum name becomes a column, except TOTAL. NAME
		/// and RESULT_STRING hold strings and every other column holds doubles.
		/// </summary>
		private static DataTable NewTable(string name, Type columns_enum)
		{
			DataTable table = new DataTable(name);
			foreach (string column in Enum.GetNames(columns_enum))
			{
				// Enum.GetNames lists names in order of their values, so columns are normally
				// added in value order.
				int index = (int)Enum.Parse(columns_enum, column);
				if (column == "TOTAL")
					continue;
				// Columns in index order; names and labels as text, the rest numbers.
				DataColumn data_column = new DataColumn(column, (column == "NAME" || column == "RESULT_STRING") ? typeof(string) : typeof(double));
				table.Columns.Add(data_column);
				// Moves the new column to its enum value, but no further than the last position
				// that exists so far. For values 0, 1 and 2, each column lands at its own value. A
				// third column with value 5 is clamped to position 2.
				data_column.SetOrdinal(Math.Min(index, table.Columns.Count - 1));
			}
			return table;
		}

		/// <summary>
		/// Every grid binds to the shared dataset and picks its table by name. Each grid gets its
		/// own BindingContext, so moving the current row in one grid does not move it in the
		/// others. RetrieveStructure reads the table's columns at this point, so it has to run
		/// after DataSource and DataMember are set.
		/// </summary>
		private GridEX NewGrid(DataTable table, ContextMenu menu)
		{
			GridEX grid = new GridEX();
			grid.Dock = DockStyle.Fill;
			grid.ContextMenu = menu;
			grid.DataSource = m_dts_results;
			grid.DataMember = table.TableName;
			grid.BindingContext = new BindingContext();
			grid.RetrieveStructure();
			return grid;
		}

		/// <summary>
		/// The tag goes with the button into its CheckedChanged handler. Every button is 160 by 20
		/// pixels.
		/// </summary>
		private static UIRadioButton NewRadio(string text, int tag, int x, int y, EventHandler handler)
		{
			UIRadioButton button = new UIRadioButton();
			button.Text = text;
			button.Tag = tag;
			button.SetBounds(x, y, 160, 20);
			button.CheckedChanged += handler;
			return button;
		}

		private static Label NewLabel(string text, int x, int y)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(x, y, 110, 18);
			return label;
		}

		/// <summary>
		/// Minimum and Maximum are widened before Value is set. Without this, the default range of
		/// 0 to 100 would reject start values such as 1000000 and throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static NumericUpDown NewNumeric(int x, int y, int decimals, decimal value)
		{
			NumericUpDown numeric = new NumericUpDown();
			numeric.DecimalPlaces = decimals;
			numeric.Minimum = -1000000000000000m;
			numeric.Maximum = 1000000000000000m;
			numeric.Value = value;
			numeric.SetBounds(x, y, 100, 20);
			return numeric;
		}

		/// <summary>
		/// A one-pixel panel in the dark system colour, used as a separator line.
		/// </summary>
		private static Panel NewLine(int x, int y, int width, int height)
		{
			Panel line = new Panel();
			line.SetBounds(x, y, width, height);
			line.BackColor = SystemColors.ControlDark;
			return line;
		}

		private static Panel Fill(Control content)
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Fill;
			content.Dock = DockStyle.Fill;
			panel.Controls.Add(content);
			return panel;
		}

		/// <summary>
		/// The inner container is handed out through the out parameter so the form can keep it in a
		/// field as well as in the panel.
		/// </summary>
		private static UIPanel NewDockPanel(string text, out UIPanelInnerContainer container, Control content)
		{
			UIPanel panel = new UIPanel();
			panel.Text = text;
			container = new UIPanelInnerContainer();
			panel.InnerContainer = container;
			container.Controls.Add(content);
			return panel;
		}

		/// <summary>
		/// Panels are added in argument order, which fixes the order of the tiles or tabs.
		/// </summary>
		private static UIPanelGroup NewGroup(PanelGroupStyle style, params UIPanelBase[] panels)
		{
			UIPanelGroup group = new UIPanelGroup();
			group.GroupStyle = style;
			foreach (UIPanelBase panel in panels)
				group.Panels.Add(panel);
			return group;
		}

		// NaN and infinities show as the replacement, or as an empty cell when it is null.
		protected Object NaNTest(double value, Object replacement)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return (replacement == null) ? DBNull.Value : replacement;
			// Finite values are returned unchanged, boxed as object.
			return value;
		}

		// A portfolio can be chosen when its weights can be had; the thresholds follow the
		// risk measure.
		public unsafe void EnableDisableControls()
		{
			// A portfolio button is enabled exactly when GetWeights returns weights for that
			// portfolio.
			m_rdb_current.Enabled = GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current) != null;
			m_rdb_benchmark1.Enabled = GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1) != null;
			UpdateLicenseInformation();
			m_rdb_benchmark2.Enabled = GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2) != null;
			// The two full-scale buttons are only re-checked while they are still enabled. This
			// method never enables them again once they are off.
			if (m_rdb_fso_portfolio.Enabled)
				m_rdb_fso_portfolio.Enabled = GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale) != null;
			if (m_rdb_mv_fso_portfolio.Enabled)
				m_rdb_mv_fso_portfolio.Enabled = GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance) != null;

			// The VaR confidence and portfolio value inputs follow the VaR button, and the
			// threshold input follows the probability button.
			m_nmr_var_threshold.Enabled = m_lbl_var_threshold.Enabled = m_rdb_var.Checked;
			m_nmr_portfolio_value.Enabled = m_lbl_portfolio_value.Enabled = m_rdb_var.Checked;
			m_nmr_threshold.Enabled = m_lbl_threshold.Enabled = m_rdb_probability_less_than.Checked;
		}

		/// <summary>
		/// The helper fills an empty native array with the portfolio's weights in the
		/// optimal-portfolio display order. The weights are copied into a managed vector only when
		/// the helper returns true, otherwise the result is null. The native reference is released
		/// after the copy, so the returned array does not depend on it.
		/// </summary>
		private unsafe double[] GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
		{
			mwArray weights = new mwArray();
			weights.m_pr = Library.NativeMethods.mclGetEmptyArray();
			double[] values = HelperHigherMoments.Instance().GetSelectedPortfolioAsMatrix(&weights, type, HelperHigherMoments.Instance().GetOptimalPortfolioDisplayOrder()) ? HelperPortfolioAnalysis.ReadVector(&weights) : null;
			Library.NativeMethods.ref_count_obj_release(weights.m_pr);
			return values;
		}

		/// <summary>
		/// The portfolio's historical returns compounded over the utility period: each
		/// frequency / utility periodicity consecutive returns make one (60 monthly returns give
		/// 20 quarterly ones). Null without weights or returns.
		/// </summary>
		private unsafe double[] GetPeriodReturns(double[] weights)
		{
			// No weights means no returns, and the method returns null before any native call.
			if (weights == null)
				return null;
			double[] series;
			// Pins the weights so the pointer stays valid while the native array is filled from
			// it.
			fixed (double* p = weights)
			{
				mwArray w = new mwArray();
				w.m_pr = Library.NativeMethods.mclGetEmptyArray();
				Library.NativeMethods.array_ref_set_numeric_mxDouble(w.m_pr, p, weights.Length);
				series = HelperHigherMoments.Instance().GetPortfolioReturnSeries(&w);
				Library.NativeMethods.ref_count_obj_release(w.m_pr);
			}
			int utility_periodicity = GetUtilityPeriodicityFromFormControl();
			// Integer division gives the number of data periods per horizon period. Frequency 12
			// with horizon 4 gives 3. A horizon of 12 gives 1, as does a horizon of 0 or less.
			int step = (utility_periodicity > 0) ? BinaryDocumentMirror.Instance().GetDataFrequency() / utility_periodicity : 1;
			if (series == null || step <= 1)
				return series;
			// Returns left over after the last full group are dropped. For example, 61 monthly
			// returns with a step of 3 give 20 periods, and the last return is unused.
			double[] period_returns = new double[series.Length / step];
			for (int k = 0; k < period_returns.Length; k++)
			{
				double growth = 1.0;
				// Each group is compounded rather than summed. Returns of 0.01, 0.02 and -0.01
				// give 1.01 × 1.02 × 0.99 = 1.019898, so the period return is 0.019898.
				for (int t = k * step; t < (k + 1) * step; t++)
					growth *= 1.0 + series[t];
				period_returns[k] = growth - 1.0;
			}
			return period_returns;
		}

		/// <summary>
		/// The mean utility of the period returns under the utility of the full-scale run (its type
		/// and parameters); NaN before a run or without returns.
		/// </summary>
		private unsafe double MeanUtility(double[] returns)
		{
			// The utility type and its parameters come from row 1 of the full-scale results. If
			// that row is null, the result is NaN.
			BinaryDocumentMirror.OptimalPortfolioRowStruct* fso = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			if (fso == null || returns == null || returns.Length == 0)
				return double.NaN;
			double total = 0.0, dU;
			foreach (double R in returns)
				total += HelperFullScaleOptimization.EvaluateUtility(fso->m_utility_type, fso->m_gamma1, fso->m_gamma2, fso->m_theta, fso->m_A, fso->m_B, fso->m_lambda1, fso->m_lambda2, R, out dU);
			// The arithmetic mean of the per-return utilities. The derivative dU is not used.
			return total / returns.Length;
		}

		// The utility less that of the full-scale portfolio over the same returns, in %.
		private double RelativeUtility(double utility)
		{
			// Recomputes the full-scale portfolio's weights, period returns and mean utility on
			// every call, so each call repeats the native round trip.
			return HelperFullScaleOptimization.Instance().CalculateRelativeUtility(utility, MeanUtility(GetPeriodReturns(GetWeights(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale)))) * 100.0;
		}

		// The risk aversion of the full-scale run's mean-variance equivalent, for the full-scale
		// portfolios; NaN for the others.
		private unsafe double RiskAversion(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
		{
			// Takes the risk aversion from row 2 of the full-scale results.
			BinaryDocumentMirror.OptimalPortfolioRowStruct* mv = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			bool full_scale = (type == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale || type == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance);
			return (full_scale && mv != null) ? mv->m_risk_aversion_coefficient : double.NaN;
		}

		// The portfolio the buttons name.
		private PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetCheckedPortfolio()
		{
			// The first checked button in this order decides the result. None is returned when no
			// button is checked.
			if (m_rdb_current.Checked) return PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current;
			if (m_rdb_benchmark1.Checked) return PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1;
			if (m_rdb_benchmark2.Checked) return PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2;
			if (m_rdb_fso_portfolio.Checked) return PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale;
			if (m_rdb_mv_fso_portfolio.Checked) return PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance;
			return PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
		}

		/// <summary>
		/// The distribution of the selected portfolio's period returns: the risk measure (VaR at
		/// the confidence on the portfolio value, or the probability of a return below the
		/// threshold) empirically and for a normal distribution with the same mean and standard
		/// deviation, their spread, the success rate (share of returns at or above the threshold),
		/// the utility and relative utility, the mean return (%), skewness, excess kurtosis and the
		/// Jarque-Bera test at m_jbtest_significance; the histogram in the chart and the allocation.
		/// </summary>
		public void PopulatePortfolioDistributionData()
		{
			// This method only writes into existing rows, so it does nothing until the
			// distribution table has at least TOTAL rows.
			if (m_tbl_distributions.Rows.Count < (int)DISTRIBUTION_ROWS.TOTAL)
				return;
			double[] weights = GetWeights(GetCheckedPortfolio());
			double[] returns = GetPeriodReturns(weights);
			double[] moments = HelperHigherMoments.CalculateHigherMoments(returns);
			double utility = MeanUtility(returns);
			bool var = m_rdb_var.Checked;
			double empirical, analytical;
			if (var)
			{
				// The final argument selects the empirical estimate (false) or the normal estimate
				// from the mean and standard deviation (true).
				empirical = HelperHigherMoments.ValueAtRisk(returns, (double)m_nmr_var_threshold.Value, (double)m_nmr_portfolio_value.Value, false);
				analytical = HelperHigherMoments.ValueAtRisk(returns, (double)m_nmr_var_threshold.Value, (double)m_nmr_portfolio_value.Value, true);
			}
			else
			{
				// Probabilities are scaled to percent, so 0.05 is shown as 5.
				empirical = HelperHigherMoments.ProbabilityLessThan(returns, (double)m_nmr_threshold.Value, false) * 100.0;
				analytical = HelperHigherMoments.ProbabilityLessThan(returns, (double)m_nmr_threshold.Value, true) * 100.0;
			}
			// The success rate always uses the threshold input, even while VaR is selected. An
			// empirical probability of 0.2 below the threshold gives 80.
			double success = 100.0 - HelperHigherMoments.ProbabilityLessThan(returns, (double)m_nmr_threshold.Value, false) * 100.0;

			SetResult(DISTRIBUTION_ROWS.RISK_MEASURE_EMPIRICAL, empirical);
			SetResult(DISTRIBUTION_ROWS.RISK_MEASURE_ANALYTICAL, analytical);
			SetResult(DISTRIBUTION_ROWS.RISK_MEASURE_SPREAD, empirical - analytical);
			SetResult(DISTRIBUTION_ROWS.SUCCESS_RATE, success);
			SetResult(DISTRIBUTION_ROWS.UTILITY, utility);
			SetResult(DISTRIBUTION_ROWS.RELATIVE_UTILITY, RelativeUtility(utility));
			SetResult(DISTRIBUTION_ROWS.RETURN, moments[(int)HelperHigherMoments.MOMENTS.MEAN] * 100.0);
			SetResult(DISTRIBUTION_ROWS.SKEWNESS, moments[(int)HelperHigherMoments.MOMENTS.SKEWNESS]);
			SetResult(DISTRIBUTION_ROWS.KURTOSIS, moments[(int)HelperHigherMoments.MOMENTS.KURTOSIS]);
			double p_value = moments[(int)HelperHigherMoments.MOMENTS.JARQUE_BERA_P_VALUE];
			UpdateData(m_tbl_distributions, (int)DISTRIBUTION_ROWS.JBLABEL, (int)DISTRIBUTION_COLUMNS.NAME, "Jarque-Bera Test");
			SetResult(DISTRIBUTION_ROWS.JBTEST, p_value);
			// For example, a p-value of 0.03 against a significance of 0.05 reads "Not normal". A
			// NaN p-value leaves the cell empty.
			UpdateData(m_tbl_distributions, (int)DISTRIBUTION_ROWS.JBTEST, (int)DISTRIBUTION_COLUMNS.RESULT_STRING,
				double.IsNaN(p_value) ? (object)DBNull.Value : (p_value < m_jbtest_significance ? "Not normal" : "Normal"));
			// Refetch makes the grid show the table values that were just changed.
			m_grd_distributions.Refetch();

			// Instrument rows, a blank one, then return, risk and risk aversion.
			string[] names = DocumentNavigation.GetInstrumentNames();
			// The allocation rows are rebuilt only when their count no longer equals the number of
			// instruments plus the additional rows, for example after the instrument list changes.
			if (m_tbl_allocation.Rows.Count != names.Length + (int)ALLOCATION_ADDITIONAL_ROWS.TOTAL)
			{
				m_tbl_allocation.Rows.Clear();
				foreach (string name in names)
					m_tbl_allocation.Rows.Add(name, DBNull.Value);
				for (int k = 0; k < (int)ALLOCATION_ADDITIONAL_ROWS.TOTAL; k++)
					m_tbl_allocation.Rows.Add(m_tbl_allocation.NewRow());
				m_tbl_allocation.Rows[names.Length + (int)ALLOCATION_ADDITIONAL_ROWS.RETURN][(int)ALLOCATION_COLUMNS.NAME] = "Return (%)";
				m_tbl_allocation.Rows[names.Length + (int)ALLOCATION_ADDITIONAL_ROWS.RISK][(int)ALLOCATION_COLUMNS.NAME] = "Risk (%)";
				m_tbl_allocation.Rows[names.Length + (int)ALLOCATION_ADDITIONAL_ROWS.RISK_AVERSION][(int)ALLOCATION_COLUMNS.NAME] = "Risk Aversion";
				// New rows require new charts, so the chart setup below runs once on the next
				// pass.
				m_init_charts = true;
			}

			// The histogram of the period returns (%).
			if (m_init_charts)
			{
				InitializeDistributionChart();
				InitializeAllocationChart();
				m_init_charts = false;
			}
			// The histogram series is cleared and rebuilt on every call, and the x labels are
			// rebuilt with it.
			Chart chart = m_xcd_distributions.Charts.GetAt(0);
			chart.Series.Clear();
			BarSeries bars = new BarSeries();
			double[] centres;
			int[] counts = HelperHigherMoments.Histogram(returns, (int)m_nmr_bin.Value, out centres);
			chart.Axes.GetAxis(StandardAxis.PrimaryX).Labels.Clear();
			for (int b = 0; b < counts.Length; b++)
			{
				bars.Add((double)counts[b]);
				// Each label is a bin centre in percent with two decimals. A centre of 0.015 is
				// shown as "1.50".
				chart.Axes.GetAxis(StandardAxis.PrimaryX).Labels.Add((centres[b] * 100.0).ToString("0.00"));
			}
			chart.Series.Add(bars);
			m_xcd_distributions.Refresh();

			// The allocation of the portfolio under analysis (%).
			SeriesBase allocation = (m_xcd_allocation.Charts.GetAt(0).Series.Count > 0) ? m_xcd_allocation.Charts.GetAt(0).Series[0] : null;
			for (int i = 0; i < names.Length; i++)
			{
				// Instruments beyond the weights, or any instrument when there are no weights, get
				// NaN. NaN shows as an empty cell and as a zero bar.
				double w = (weights != null && i < weights.Length) ? weights[i] * 100.0 : double.NaN;
				m_tbl_allocation.Rows[i][(int)ALLOCATION_COLUMNS.ALLOCATION] = NaNTest(w);
				if (allocation != null && i < allocation.Values.Count)
					allocation.Values[i] = double.IsNaN(w) ? 0.0 : w;
			}
			PopulateAllocationAdditionalSummary(ALLOCATION_ADDITIONAL_ROWS.RETURN, NaNTest(moments[(int)HelperHigherMoments.MOMENTS.MEAN] * 100.0));
			PopulateAllocationAdditionalSummary(ALLOCATION_ADDITIONAL_ROWS.RISK, NaNTest(moments[(int)HelperHigherMoments.MOMENTS.STANDARD_DEVIATION] * 100.0));
			PopulateAllocationAdditionalSummary(ALLOCATION_ADDITIONAL_ROWS.RISK_AVERSION, NaNTest(RiskAversion(GetCheckedPortfolio())));
			m_xcd_allocation.Refresh();
			m_grd_allocation.Refetch();
		}

		/// <summary>
		/// Writes the RESULT column of one distribution row. NaN and infinities become an empty
		/// cell.
		/// </summary>
		private void SetResult(DISTRIBUTION_ROWS row, double value)
		{
			UpdateData(m_tbl_distributions, (int)row, (int)DISTRIBUTION_COLUMNS.RESULT, NaNTest(value));
		}

		/// <summary>
		/// Weights (%) of the current, benchmark and full-scale portfolios side by side, with the
		/// utility, relative utility, return and risk (mean and standard deviation of the period
		/// returns, %), skewness and excess kurtosis of each below; the summary and higher-moment tables from the same
		/// values.
		/// </summary>
		public void PopulatePortfoliosTableData()
		{
			// The instrument rows come first, so the additional rows written below sit at
			// names.Length plus their offset.
			string[] names = DocumentNavigation.GetInstrumentNames();
			m_tbl_portfolios.Rows.Clear();
			for (int i = 0; i < names.Length; i++)
			{
				DataRow row = m_tbl_portfolios.NewRow();
				row[(int)PORTFOLIO_TABLE_COLUMNS.NAME] = names[i];
				m_tbl_portfolios.Rows.Add(row);
			}
			InitializePortfoliosTable();

			// These three arrays are read by the same index p, so they must keep the same length
			// and order.
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] types = {
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance };
			PORTFOLIO_TABLE_COLUMNS[] columns = { PORTFOLIO_TABLE_COLUMNS.CURRENT, PORTFOLIO_TABLE_COLUMNS.BENCHMARK1, PORTFOLIO_TABLE_COLUMNS.BENCHMARK2, PORTFOLIO_TABLE_COLUMNS.FSO, PORTFOLIO_TABLE_COLUMNS.MVO };
			string[] labels = { m_rdb_current.Text, m_rdb_benchmark1.Text, m_rdb_benchmark2.Text, m_rdb_fso_portfolio.Text, m_rdb_mv_fso_portfolio.Text };
			// The higher-moments table gets one new row for each portfolio that has weights.
			m_tbl_higher_moments.Rows.Clear();
			for (int p = 0; p < types.Length; p++)
			{
				double[] weights = GetWeights(types[p]);
				// A portfolio without weights is skipped. Its column stays empty because the rows
				// were just cleared.
				if (weights == null)
					continue;
				double[] returns = GetPeriodReturns(weights);
				double[] moments = HelperHigherMoments.CalculateHigherMoments(returns);
				double utility = MeanUtility(returns);
				int column = (int)columns[p];
				// Stops at the shorter of the instrument list and the weight vector.
				for (int i = 0; i < names.Length && i < weights.Length; i++)
					m_tbl_portfolios.Rows[i][column] = weights[i] * 100.0;
				UpdateData(m_tbl_portfolios, names.Length + (int)PORTFOLIO_TABLE_ADDITIONAL_ROWS.UTILITY, column, NaNTest(utility));
				UpdateData(m_tbl_portfolios, names.Length + (int)PORTFOLIO_TABLE_ADDITIONAL_ROWS.RELATIVE_UTILITY, column, NaNTest(RelativeUtility(utility)));
				UpdateData(m_tbl_portfolios, names.Length + (int)PORTFOLIO_TABLE_ADDITIONAL_ROWS.RETURN, column, NaNTest(moments[(int)HelperHigherMoments.MOMENTS.MEAN] * 100.0));
				UpdateData(m_tbl_portfolios, names.Length + (int)PORTFOLIO_TABLE_ADDITIONAL_ROWS.RISK, column, NaNTest(moments[(int)HelperHigherMoments.MOMENTS.STANDARD_DEVIATION] * 100.0));
				UpdateData(m_tbl_portfolios, names.Length + (int)PORTFOLIO_TABLE_ADDITIONAL_ROWS.SKEWNESS, column, NaNTest(moments[(int)HelperHigherMoments.MOMENTS.SKEWNESS]));
				UpdateData(m_tbl_portfolios, names.Length + (int)PORTFOLIO_TABLE_ADDITIONAL_ROWS.KURTOSIS, column, NaNTest(moments[(int)HelperHigherMoments.MOMENTS.KURTOSIS]));
				m_tbl_higher_moments.Rows.Add(labels[p], NaNTest(moments[(int)HelperHigherMoments.MOMENTS.SKEWNESS]), NaNTest(moments[(int)HelperHigherMoments.MOMENTS.KURTOSIS]), NaNTest(moments[(int)HelperHigherMoments.MOMENTS.JARQUE_BERA_P_VALUE]));

				// Summary rows: full-scale, mean-variance and the portfolio under analysis.
				int summary_row = (types[p] == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale) ? (int)SUMMARY_ROWS.FSO
					: (types[p] == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance) ? (int)SUMMARY_ROWS.MVO
					: (types[p] == GetCheckedPortfolio()) ? (int)SUMMARY_ROWS.SELECTED : -1;
				// A portfolio that is neither full-scale nor checked gets -1 and leaves the
				// summary alone. A checked full-scale portfolio fills its own FSO or MVO row, not
				// SELECTED.
				if (summary_row >= 0 && summary_row < m_tbl_summary.Rows.Count)
				{
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.UTILITY] = NaNTest(utility);
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.RELATIVE_UTILITY] = NaNTest(RelativeUtility(utility));
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.RETURN] = NaNTest(moments[(int)HelperHigherMoments.MOMENTS.MEAN] * 100.0);
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.RISK] = NaNTest(moments[(int)HelperHigherMoments.MOMENTS.STANDARD_DEVIATION] * 100.0);
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.SKEWNESS] = NaNTest(moments[(int)HelperHigherMoments.MOMENTS.SKEWNESS]);
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.KURTOSIS] = NaNTest(moments[(int)HelperHigherMoments.MOMENTS.KURTOSIS]);
					m_tbl_summary.Rows[summary_row][(int)SUMMARY_COLUMNS.JBTEST] = NaNTest(moments[(int)HelperHigherMoments.MOMENTS.JARQUE_BERA_P_VALUE]);
				}
			}
			// All three grids are refetched after the loop so they show the rewritten tables.
			m_grd_portfolios.Refetch();
			m_grd_higher_moments.Refetch();
			m_grd_summary.Refetch();
		}

		/// <summary>
		/// Return horizons the data allows: periods per year that divide the data frequency
		/// (monthly data: monthly, quarterly, semi-annual, annual).
		/// </summary>
		protected void InitializeUtilPeriodicityCBX()
		{
			// Offers only horizons that divide the data frequency. Frequency 12 keeps monthly,
			// quarterly, semi-annual and annual. Frequency 52 keeps weekly, quarterly, semi-annual
			// and annual.
			int frequency = BinaryDocumentMirror.Instance().GetDataFrequency();
			int[] periodicities = { 252, 52, 12, 4, 2, 1 };
			string[] names = { "Daily", "Weekly", "Monthly", "Quarterly", "Semi-Annual", "Annual" };
			// The flag is raised while the items change, and DoOnUtilityPeriodicityChanged checks
			// it before saving to the case.
			m_loading_from_document = true;
			m_cbx_utility_periodicity.Items.Clear();
			for (int i = 0; i < periodicities.Length; i++)
			{
				if (periodicities[i] <= frequency && frequency % periodicities[i] == 0)
				{
					m_cbx_utility_periodicity.Items.Add(periodicities[i], names[i]);
				}
			}
			m_loading_from_document = false;
		}

		// Periods per year of the chosen return horizon; the data frequency when none is chosen.
		protected int GetUtilityPeriodicityFromFormControl()
		{
			// With no selection, the data frequency is returned, which makes GetPeriodReturns use
			// the raw returns.
			UIComboItem item = m_cbx_utility_periodicity.SelectedItem;
			return (item != null && item.Value != null) ? Convert.ToInt32(item.Value) : BinaryDocumentMirror.Instance().GetDataFrequency();
		}

		/// <summary>
		/// from_document: selects the horizon and bin count stored in the case; otherwise stores the
		/// chosen ones. A horizon that leaves fewer than five returns falls back to the data
		/// frequency.
		/// </summary>
		public unsafe void DoOnUtilityPeriodicityChanged(bool from_document)
		{
			// When from_document is true, the case is read first. In every case, the horizon is
			// then checked and the results are refreshed.
			int frequency = BinaryDocumentMirror.Instance().GetDataFrequency();
			if (from_document)
			{
				// These defaults stay in place if the case leaves them unchanged.
				int periodicity = frequency;
				int bins = (int)m_nmr_bin.Value;
				HelperHigherMoments.Instance().GetHistogramUtilityPeriodicityFromDocument(&periodicity);
				HelperHigherMoments.Instance().GetHistogramBinCountFromDocument(&bins);
				m_loading_from_document = true;
				// If no item matches the stored horizon, the selection is left as it was.
				for (int i = 0; i < m_cbx_utility_periodicity.Items.Count; i++)
				{
					if (Convert.ToInt32(m_cbx_utility_periodicity.Items[i].Value) == periodicity)
						m_cbx_utility_periodicity.SelectedIndex = i;
				}
				// A bin count outside the input's range is ignored, which avoids an exception from
				// setting Value.
				if (bins >= m_nmr_bin.Minimum && bins <= m_nmr_bin.Maximum)
					m_nmr_bin.Value = bins;
				m_loading_from_document = false;
			}

			double[] series = GetPeriodReturnsOfSelection();
			int utility_periodicity = GetUtilityPeriodicityFromFormControl();
			// The number of raw returns is estimated as the period count times the step. For
			// example, 20 quarterly returns from monthly data count as 60. If that is too few, the
			// combo falls back to the item equal to the data frequency.
			if (series != null && utility_periodicity > 0 && !CheckSufficientDataPoints(series.Length * (frequency / utility_periodicity), utility_periodicity, frequency))
			{
				for (int i = 0; i < m_cbx_utility_periodicity.Items.Count; i++)
				{
					if (Convert.ToInt32(m_cbx_utility_periodicity.Items[i].Value) == frequency)
						m_cbx_utility_periodicity.SelectedIndex = i;
				}
			}
			// Only a change made by the user is saved back to the case.
			if (!from_document && !m_loading_from_document)
				HelperHigherMoments.Instance().SetHistogramParametersToDocument((int)m_nmr_bin.Value, GetUtilityPeriodicityFromFormControl());
			PopulatePortfolioDistributionData();
		}

		/// <summary>
		/// Period returns of whichever portfolio button is checked. The result is null when that
		/// portfolio has no weights.
		/// </summary>
		private double[] GetPeriodReturnsOfSelection()
		{
			return GetPeriodReturns(GetWeights(GetCheckedPortfolio()));
		}

		// Shows the selection, risk measure and parameters stored in the case, then the results.
		public void RepopulateForm()
		{
			// The flag is raised while the selection is set from the case, so the change is not
			// saved back to it.
			m_loading_from_document = true;
			SelectPortfolioUnderAnalysis(HelperHigherMoments.Instance().GetSelectedPortfolio());
			m_loading_from_document = false;
			HelperHigherMoments.Instance().LoadParametersFromDocument();
			UpdateAnalysisTypeFromDocument(HelperHigherMoments.Instance().GetHigherMomentPortfolioRiskAnalysisType());
			// The results that follow read the checked buttons and inputs, so the selection and
			// parameters must be in place first.
			DoOnPortfolioSelectionChanged();
			EnableDisableControls();
			PopulatePortfolioDistributionData();
			PopulatePortfoliosTableData();
		}

		protected void OnReportStartHandler(WPAReportsBaseClass rpt)
		{
			StatusMessage("Portfolio Metrics");
		}

		protected void OnPortfolioHigherMomentsReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			// The report reads the portfolios table under the name "tbl".
			rpt.AddDataTable("tbl", m_tbl_portfolios);
		}

		protected void OnPortfolioHigherMomentsReportStartHandler(WPAReportsBaseClass rpt)
		{
			StatusMessage("Higher Moments");
		}

		protected void OnDistributionMetricsReportStartHandler(WPAReportsBaseClass rpt)
		{
			StatusMessage("Distribution Metrics");
		}

		private static void StatusMessage(string report_name)
		{
			// The status line is updated only when the status form instance exists.
			if (VelroRia.FormStatus.Instance() != null)
				VelroRia.FormStatus.Instance().UpdateStatusMessage(String.Format("Generating report ({0})...", report_name));
		}
	}
}
