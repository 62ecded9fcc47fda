/*
 * Drives a Windows Forms screen that analyses portfolios by higher moments. It keeps summary,
 * allocation, higher-moment, distribution and portfolio tables that back the grids and charts. The
 * user's choices are pushed to the HelperHigherMoments singleton, and the form then repopulates
 * itself: the selected portfolio comes from the radio buttons, the risk measure from the VaR or
 * probability-below-threshold buttons, and numeric parameters from the up-down controls. On
 * activation the form sets control ranges, rebuilds its tables, recalculates analytics and
 * refreshes. On deactivation it writes the current parameters back to the binary document. The
 * nested module class forwards the host's activate, deactivate and report callbacks to the form.
 * The m_loading_from_document flag stops document loads from being written straight back.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;

using RENDALIN;
using CyvaNo;
using VelroRia;
using CynoVan;
using WPAReports;

using Xceed.Chart.Core;

namespace AlnoBex
{
	public partial class FormHigherMomentPortfolioAnalysis : System.Windows.Forms.Form
	{
		private UIPanelManager m_pnm_higher_moments;
		private UIPanelGroup m_pnl_grp_top;
		private UIPanelGroup m_pnl_grp_bottom;
		private UIPanelGroup m_pnl_grp_top_parameters;
		private UIPanel m_pnl_top_summary;
		private UIPanelInnerContainer m_pnl_top_summaryContainer;
		private UIPanel m_pnl_top_parameters_portfolio_select;
		private UIPanelInnerContainer m_pnl_top_parameters_portfolio_selectContainer;
		private UIPanel m_pnl_bottom_allocation;
		private UIPanelInnerContainer m_pnl_bottom_allocationContainer;
		private UIPanel m_pnl_bottom_higher_moments;
		private UIPanelInnerContainer m_pnl_bottom_higher_momentsContainer;
		private UIPanel m_pnl_bottom_distributions;
		private UIPanelInnerContainer m_pnl_bottom_distributionsContainer;
        private UIRadioButton m_rdb_fso_portfolio;
		private Panel m_pnl_container_portfolio_selection;

		/// <summary>
		/// Static, so every instance shares it; CustomInit overwrites it on each construction,
		/// leaving it pointing at the module of the most recently built form.
		/// </summary>
		public static BaseModuleFormHigherMomentPortfolioAnalysis m_bm_form_highermoment_portfolio_analysis;
		protected bool m_init_charts;
		protected double m_bin_count;
		/// <summary>
		/// Shared by all instances; the static constructor sets it to 0.05.
		/// </summary>
		protected static double m_jbtest_significance;
		protected static int m_util_temp;
        protected static double m_theta_temp;
        /// <summary>
        /// Set to true only inside UpdateAnalysisTypeFromDocument; while it is true,
        /// DoOnParameterChanged does not push control values to the bin document.
        /// </summary>
        protected bool m_loading_from_document;

        private UIRadioButton m_rdb_mv_fso_portfolio;
		private Panel m_pnl_container_summary;
		private DataTable m_tbl_summary;
		private DataColumn dataColumn1;
		private DataSet m_dts_results;
		private DataTable m_tbl_allocation;
		private DataColumn dataColumn4;
		private DataColumn dataColumn5;
		private Panel m_pnl_container_allocation;
		private DataTable m_tbl_higher_moments;
		private DataColumn dataColumn6;
		private DataColumn dataColumn7;
		private DataColumn dataColumn8;
		private DataColumn dataColumn9;
		private Panel m_pnl_container_higher_moments;
		private Panel m_pnl_distributions;
		private GridEX m_grd_allocation;
		private GridEX m_grd_higher_moments;
		private GridEX m_grd_distributions;
		private DataColumn dataColumn2;
		private DataColumn dataColumn3;
		private DataColumn dataColumn12;
		private DataColumn dataColumn13;
		private GridEX m_grd_summary;
		private UIRadioButton m_rdb_benchmark1;
		private UIRadioButton m_rdb_current;
		private UIRadioButton m_rdb_benchmark2;
		private System.ComponentModel.IContainer components;
		private ContextMenu m_ctx_summary;
		private MenuItem menuItem1;
		private ContextMenu m_ctx_fso_allocation;
		private MenuItem menuItem2;
		private ContextMenu m_ctx_higher_moments;
		private MenuItem menuItem3;
		private ContextMenu m_ctx_distributions;
		private MenuItem menuItem4;
		private MenuItem menuItem5;
		private DataColumn dataColumn14;
		private UIPanel m_pnl_top_measure;
		private UIPanelInnerContainer m_pnl_top_measureContainer;
		private Panel panel1;
		private UIRadioButton m_rdb_probability_less_than;
		private UIRadioButton m_rdb_var;
		private NumericUpDown m_nmr_threshold;
		private Label m_lbl_threshold;
		private Label m_lbl_portfolio_value;
		private NumericUpDown m_nmr_portfolio_value;
		private GridEX gridEX1;
		private DataColumn dataColumn15;
		private DataTable m_tbl_distributions;
		private DataColumn dataColumn10;
		private NumericUpDown m_nmr_var_threshold;
		private Label m_lbl_var_threshold;
		private UIPanel m_pnl_bottom_portfolio_table;
		private UIPanelInnerContainer m_pnl_bottom_portfolio_tableContainer;
		private Panel panel3;
		private DataTable m_tbl_portfolios;
		private DataColumn dataColumn11;
		private DataColumn dataColumn17;
		private DataColumn dataColumn18;
		private DataColumn dataColumn19;
		private DataColumn dataColumn20;
		private DataColumn dataColumn21;
		private GridEX m_grd_portfolios;
		private DataColumn dataColumn22;
		private ContextMenu m_ctx_xceed;
		private Panel panel4;
		private NumericUpDown m_nmr_bin;
		private Label label1;
        private UIComboBox m_cbx_utility_periodicity;
        private Label m_lbl_histogram_horizon;
        private UIPanelGroup m_pnl_top_parameters_group;
        private UIPanel m_pnl_info;
        private UIPanelInnerContainer m_pnl_infoContainer;
        private UIPanelGroup m_pnl_top_parameters_group_define;
        private Panel panel6;
        private Panel m_pnl_in_info;
        private UIPanel m_pnl_top_parameters;
        private UIPanelInnerContainer m_pnl_top_parametersContainer;
        private Label m_lbl_info;
        private ContextMenu m_ctx_portfolios;
        private MenuItem menuItem6;
        private Xceed.Chart.ChartControl m_xcd_allocation;
        private Xceed.Chart.ChartControl m_xcd_distributions;
        private Panel m_pnl_histogrambin;
        private Panel m_pnl_line;
        private Panel m_pnl_line2;
        private DataColumn dataColumn23;
        private Panel m_pnl_line3;
        private DataColumn dataColumn16;

		protected double ObjectToDoubleDBNullCheck(Object obj)
		{
			double d = double.NaN;

			if (!Convert.IsDBNull(obj))
			{
				try
				{
					d = Convert.ToDouble(obj);
				}
				catch (Exception e)
				{
				}
			}

			return d;
		}

        /// <summary>
        /// InitializeComponent must run before CustomInit, because CustomInit writes Tags on radio
        /// buttons that the designer code creates.
        /// </summary>
        public FormHigherMomentPortfolioAnalysis()
        {
			// needed for Windows Form Designer support
			InitializeComponent();
			CustomInit();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// The Tags 1 and 2 are read back in DoOnRiskMeasureCheckedChanged and cast to
		/// PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE. They must therefore equal that enum's values for VaR
		/// and probability-less-than.
		/// </summary>
		protected void CustomInit()
		{
			m_bm_form_highermoment_portfolio_analysis = new BaseModuleFormHigherMomentPortfolioAnalysis(this);

			this.m_rdb_var.Tag = 1;
			this.m_rdb_probability_less_than.Tag = 2;

            m_loading_from_document = false;
		}

		/// <summary>
		/// Forwards to the two-argument NaNTest overload with null as the second argument.
		/// </summary>
		protected Object NaNTest(double value)
		{
			return NaNTest(value, null);
		}

		/// <summary>
		/// Licence state drives three cases for the full-scale controls. Valid: the FSO and MV-FSO
		/// radios and grid columns are enabled and shown. Invalid but teaser: they are shown but
		/// the radios are disabled. Invalid and not teaser: they are hidden. Benchmark 2 is enabled
		/// and shown in every case.
		/// </summary>
		protected void UpdateLicenseInformation()
		{
			bool is_teaser = WPALicenseManager.QueryFeatureIsTeaser(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.FULL_SCALE_OPTIMIZATION);
			bool is_valid  = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.FULL_SCALE_OPTIMIZATION);

			this.m_rdb_fso_portfolio.Enabled = is_valid;
			this.m_rdb_mv_fso_portfolio.Enabled = is_valid;

			if (!is_valid)
			{
				this.m_rdb_fso_portfolio.Visible = is_teaser;
				this.m_rdb_mv_fso_portfolio.Visible = is_teaser;

				this.m_grd_portfolios.RootTable.Columns[(Int32)PORTFOLIO_TABLE_COLUMNS.FSO].Visible = is_teaser;
				this.m_grd_portfolios.RootTable.Columns[(Int32)PORTFOLIO_TABLE_COLUMNS.MVO].Visible = is_teaser;
			}
			else
			{
				this.m_rdb_fso_portfolio.Visible = true;
				this.m_rdb_mv_fso_portfolio.Visible = true;

				this.m_grd_portfolios.RootTable.Columns[(Int32)PORTFOLIO_TABLE_COLUMNS.FSO].Visible = true;
				this.m_grd_portfolios.RootTable.Columns[(Int32)PORTFOLIO_TABLE_COLUMNS.MVO].Visible = true;
			}

			this.m_rdb_benchmark2.Enabled = true;
			this.m_rdb_benchmark2.Visible = true;
			this.m_grd_portfolios.RootTable.Columns[(Int32)PORTFOLIO_TABLE_COLUMNS.BENCHMARK2].Visible = true;
		}

		/// <summary>
		/// Order matters on activation. Numeric ranges come first, because NumericUpDown rejects a
		/// Value outside Minimum..Maximum, and later steps may assign values. Then the tables are
		/// rebuilt, analytics recalculated, selection and distributions refreshed, and the
		/// periodicity box filled before the form is repopulated.
		/// </summary>
		protected void DoOnFormActivate()
		{
            // The threshold may go as low as -1 and moves in steps of 0.01, e.g. -1.00, -0.99, and
            // so on.
            m_nmr_threshold.Minimum = (decimal)(double)-1.0;
            m_nmr_threshold.Increment = (decimal)(double)0.01;
            m_nmr_portfolio_value.Minimum = (decimal)(double)0.0;
            m_nmr_portfolio_value.Maximum = (decimal)(double)1.0E15;
            m_nmr_portfolio_value.Increment = (decimal)(double)1.0;
            m_nmr_var_threshold.Minimum = (decimal)(double)0.0;
            // Keeps the VaR threshold in [0, 0.99999999999999], so it can never reach 1.
            m_nmr_var_threshold.Maximum = (decimal)(double)0.99999999999999;

			m_init_charts = true;
			this.InitializeDistributionTable();
			this.InitializeSummaryTable();
            this.EnableDisableControls();
            // Recalculation of all portfolio analytics runs before the summary and distribution
            // refreshes that follow it.
            HelperPortfolioAnalysis.Instance().RecalculateAllPortfolioAnalytics();
            DoOnPortfolioSelectionChanged();
            this.PopulatePortfolioDistributionData();

            InitializeUtilPeriodicityCBX();

            RepopulateForm();

            // Only activation passes true here; every other caller in this class passes false.
            this.DoOnUtilityPeriodicityChanged(true);
		}


        /// <summary>
        /// Saves the four parameter controls to the bin document without checking
        /// m_loading_from_document. The (int) cast truncates a decimal bin count (7.6 becomes 7),
        /// while DoOnParameterChanged uses Convert.ToInt32, which rounds (7.6 becomes 8). The two
        /// agree for whole values.
        /// </summary>
        protected void DoOnFormDeActivate()
        {
            decimal bins = m_nmr_bin.Value;
            decimal threshold = m_nmr_threshold.Value;
            decimal var_threshold = m_nmr_var_threshold.Value;
            decimal portfolio_value = m_nmr_portfolio_value.Value;
            HelperHigherMoments.Instance().SetParametersToBinDoc((double)portfolio_value, (double)var_threshold, (double)threshold, GetUtilityPeriodicityFromFormControl(), (int)bins);
        }

		/// <summary>
		/// Builds one zero-height bar per instrument, later filled with weights, and labels axis 0
		/// "Weight (%)". It reads instrument names from rows 0..n-1 of m_tbl_allocation, so that
		/// table must already hold at least n rows in instrument order.
		/// </summary>
		protected void InitializeAllocationChart()
		{
			HelperXceedCharts.Instance().InitializeBasicBarChart(this.m_xcd_allocation);

			Chart barChart0 = m_xcd_allocation.Charts.GetAt(0);

			Int32 numInstruments = DocumentNavigation.GetNumInstruments();
	
			BarSeries barSeries1 = new BarSeries();
			try
			{
				barSeries1 = barChart0.Series[0] as BarSeries;
			} 
			catch (Exception e)
			{
			}

			barChart0.Axes.GetAxis(2).Labels.Clear();
			Xceed.Chart.Core.Axis axisY = barChart0.Axes.GetAxis(0);
			axisY.Title = "Weight (%)";
	
			Xceed.Chart.Core.SeriesInteractivity interactivity = barSeries1.Interactivity;
			Xceed.Chart.Core.DataSeries tooltips = interactivity.Tooltips;
			tooltips.Clear();

			for (Int32 i = 0; i < numInstruments; i++)
			{
				String inst = m_tbl_allocation.Rows[i][(Int32)ALLOCATION_COLUMNS.NAME] as String;

				// With 20 or fewer instruments the category axis shows names; above that each
				// label is a single space, so label count still matches bar count. Example: 25
				// instruments give 25 blank labels but 25 named tooltips.
				if (numInstruments <= 20)
				{
					barChart0.Axes.GetAxis(2).Labels.Add(inst);
				}
				else
				{
					barChart0.Axes.GetAxis(2).Labels.Add(" ");
				}

				tooltips.Add(inst);
				barSeries1.Add(0.0);
			}

			interactivity.Tooltips = tooltips;
			barSeries1.Interactivity = interactivity;
		}

		/// <summary>
		/// Makes the distribution chart fill its panel and sit on top. It empties the first chart's
		/// series so the distribution data can be drawn fresh, and sets all four walls to width 1.
		/// </summary>
		protected void InitializeDistributionChart()
		{
			this.m_xcd_distributions.Dock = DockStyle.Fill;
			this.m_xcd_distributions.BringToFront();
			Chart barChart0 = m_xcd_distributions.Charts.GetAt(0);

			barChart0.Series.Clear();
	
			barChart0.Walls.GetWall(Xceed.Chart.Core.ChartWallType.Bottom).Width = 1.0F;
			barChart0.Walls.GetWall(Xceed.Chart.Core.ChartWallType.Top).Width = 1.0F;
			barChart0.Walls.GetWall(Xceed.Chart.Core.ChartWallType.Left).Width = 1.0F;
			barChart0.Walls.GetWall(Xceed.Chart.Core.ChartWallType.Right).Width = 1.0F;
		}

		/// <summary>
		/// Rebuilds the summary table as exactly three rows that match SUMMARY_ROWS: full-scale at
		/// 0, mean-variance at 1, and the selected portfolio at 2. The selected row gets no name
		/// here; UpdateSummaryTable fills it and needs row 2 to exist.
		/// </summary>
		protected void InitializeSummaryTable()
		{
			m_tbl_summary.Rows.Clear();

			DataRow row1 = m_tbl_summary.NewRow();
			DataRow row2 = m_tbl_summary.NewRow();
			DataRow row3 = m_tbl_summary.NewRow();
			DataRow row4 = m_tbl_summary.NewRow();
			DataRow row5 = m_tbl_summary.NewRow();

			row1[0] = "Full-Scale Optimal";
			row2[0] = "Mean-Variance Optimal";

			m_tbl_summary.Rows.Add(row1);
			m_tbl_summary.Rows.Add(row2);
			m_tbl_summary.Rows.Add(row3);
		}

		/// <summary>
		/// Only current, benchmark 1 and benchmark 2 have a name to show in row 2. FSO, MVO and
		/// NONE all end in the else branch, which blanks the name and sets every metric cell in
		/// that row to DBNull. On the named branch only the name cell is written; the metric cells
		/// keep their earlier contents.
		/// </summary>
		protected void UpdateSummaryTable(PORTFOLIO_SELECTED selected)
		{
            String str;
            if (selected == PORTFOLIO_SELECTED.CURRENT)
            {
                str = this.m_rdb_current.Text;
            }
            else if (selected == PORTFOLIO_SELECTED.BENCHMARK1)
            {
                str = this.m_rdb_benchmark1.Text;
            }
            else if (selected == PORTFOLIO_SELECTED.BENCHMARK2)
            {
                str = this.m_rdb_benchmark2.Text;
            }
            else
            {
                str = null;
            }

			if (str != null)
			{
				this.m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.NAME] = str;
			}
			else
			{
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.NAME]		   = null;
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.UTILITY]      = System.DBNull.Value;
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.RELATIVE_UTILITY] = System.DBNull.Value;
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.RISK]	       = System.DBNull.Value;
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.RETURN]       = System.DBNull.Value;
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.SKEWNESS]	   = System.DBNull.Value;
				m_tbl_summary.Rows[2][(Int32)SUMMARY_COLUMNS.KURTOSIS]     = System.DBNull.Value;
			}

			m_grd_summary.Refresh();
		}


        /// <summary>
        /// Replaces the distribution table with TOTAL (15) empty rows and names the measure rows.
        /// Rows 3, 5, 8 and 10, and the JBLABEL and JBTEST rows, get no name here.
        /// </summary>
        protected void InitializeDistributionTable()
        {
            m_tbl_distributions.Rows.Clear();
  
            // Counts down from 15 to 1, so exactly 15 rows are added. Stopping at u > 0 keeps the
            // unsigned counter from wrapping.
            for (UInt32 u = (UInt32)DISTRIBUTION_ROWS.TOTAL; u > 0; u--)
            {
                DataRow row = m_tbl_distributions.NewRow();
                m_tbl_distributions.Rows.Add(row);
            }

            this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.RISK_MEASURE_EMPIRICAL, (Int32)DISTRIBUTION_COLUMNS.NAME, "Empirical");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.RISK_MEASURE_ANALYTICAL, (Int32)DISTRIBUTION_COLUMNS.NAME, "Analytical");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.RISK_MEASURE_SPREAD, (Int32)DISTRIBUTION_COLUMNS.NAME, "Spread");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.SUCCESS_RATE, (Int32)DISTRIBUTION_COLUMNS.NAME, "Success Rate");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.UTILITY, (Int32)DISTRIBUTION_COLUMNS.NAME, "Utility");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.RELATIVE_UTILITY, (Int32)DISTRIBUTION_COLUMNS.NAME, "Relative Utility (%)");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.RETURN, (Int32)DISTRIBUTION_COLUMNS.NAME, "Portfolio Return");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.SKEWNESS, (Int32)DISTRIBUTION_COLUMNS.NAME, "Skewness");
			this.UpdateData(m_tbl_distributions, (Int32)DISTRIBUTION_ROWS.KURTOSIS, (Int32)DISTRIBUTION_COLUMNS.NAME, "Kurtosis");
			
			m_grd_distributions.Refresh();
		}

		/// <summary>
		/// Appends TOTAL (10) rows after whatever is already in the table and does not clear it
		/// first. The row labels are placed at numInstruments plus each offset, so the table must
		/// already hold exactly the instrument rows. Example with 8 instruments: Utility lands in
		/// row 10, Relative Utility in 11, Return in 12, Risk in 13, Skewness in 14 and Kurtosis in
		/// 15, out of 18 rows.
		/// </summary>
		protected void InitializePortfoliosTable()
		{
			Int32 numInstruments = DocumentNavigation.GetNumInstruments();

			for (UInt32 u = (UInt32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.TOTAL; u > 0; u--)
			{
				DataRow row = m_tbl_portfolios.NewRow();
				m_tbl_portfolios.Rows.Add(row);
			}

			this.UpdateData(m_tbl_portfolios, numInstruments + (Int32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.UTILITY, (Int32)PORTFOLIO_TABLE_COLUMNS.NAME, "Utility");
			this.UpdateData(m_tbl_portfolios, numInstruments +  (Int32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.RELATIVE_UTILITY, (Int32)PORTFOLIO_TABLE_COLUMNS.NAME, "Relative Utility");
			this.UpdateData(m_tbl_portfolios, numInstruments +  (Int32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.SKEWNESS, (Int32)PORTFOLIO_TABLE_COLUMNS.NAME, "Skewness");
			this.UpdateData(m_tbl_portfolios, numInstruments +  (Int32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.KURTOSIS, (Int32)PORTFOLIO_TABLE_COLUMNS.NAME, "Kurtosis");
			this.UpdateData(m_tbl_portfolios, numInstruments +  (Int32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.RETURN, (Int32)PORTFOLIO_TABLE_COLUMNS.NAME, "Return");
			this.UpdateData(m_tbl_portfolios, numInstruments +  (Int32)PORTFOLIO_TABLE_ADDITIONAL_ROWS.RISK, (Int32)PORTFOLIO_TABLE_COLUMNS.NAME, "Risk");
		}

        /// <summary>
        /// None unchecks all five radios. Each other case checks its radio only if that radio is
        /// enabled, so a disabled choice leaves the current selection as it was. Optimal and
        /// OptimalAlternative change nothing on this form.
        /// </summary>
        protected void SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
        {
            switch (type)
            {
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None:
                    m_rdb_current.Checked = false;
                    m_rdb_benchmark1.Checked = false;
                    m_rdb_benchmark2.Checked = false;
                    m_rdb_fso_portfolio.Checked = false;
                    m_rdb_mv_fso_portfolio.Checked = false;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
                    if (m_rdb_current.Enabled)
                    {
                        m_rdb_current.Checked = true;
                    }
                    else
                    {
                    }
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
                    if (m_rdb_benchmark1.Enabled)
                    {
                        m_rdb_benchmark1.Checked = true;
                    }
                    else
                    {
                    }
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
                    if (m_rdb_benchmark2.Enabled)
                    {
                        m_rdb_benchmark2.Checked = true;
                    }
                    else
                    {
                    }
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale:
                    if (m_rdb_fso_portfolio.Enabled)
                    {
                        m_rdb_fso_portfolio.Checked = true;
                    }
                    else
                    {
                    }
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance:
                    if (m_rdb_mv_fso_portfolio.Enabled)
                    {
                        m_rdb_mv_fso_portfolio.Checked = true;
                    }
                    else
                    {
                    }
                    break;
            }
        }

		/// <summary>
		/// Writes obj into column 1 of the row at numInstruments plus the offset. Example: with 10
		/// instruments, RISK (2) goes to row 12. If that row does not exist, the exception is
		/// swallowed and nothing is written.
		/// </summary>
		protected void PopulateAllocationAdditionalSummary(ALLOCATION_ADDITIONAL_ROWS add_row, Object obj)
        {
			Int32 numInstruments = DocumentNavigation.GetNumInstruments();
			try
			{
				this.m_tbl_allocation.Rows[numInstruments+(Int32)add_row][1] = obj;
			}
			catch (System.Exception e)
			{
			}
        }

        protected void UpdateThresholdGraphIndicator(double threshold)
        {

        }

        /// <summary>
        /// Has no bounds check, so a bad row or column index throws to the caller.
        /// </summary>
        protected void UpdateData(DataTable tbl, Int32 row, Int32 col, Object obj)
        {
            tbl.Rows[row][col] = obj;
        }

        protected Object ObtainData(DataTable tbl, Int32 row, Int32 col)
        {
            return tbl.Rows[row][col];
        }

        /// <summary>
        /// Marked unsafe because it reads the document's higher-moments struct through a raw
        /// pointer. The radio for the stored analysis type is checked; any other type leaves both
        /// radios as they are. The three loaded values must lie inside the ranges set in
        /// DoOnFormActivate.
        /// </summary>
        protected unsafe void UpdateAnalysisTypeFromDocument(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
        {
            // A value change may trigger DoOnParameterChanged while the controls are being set one
            // by one. With the flag up, that handler does not write back a mix of new and old
            // values.
            this.m_loading_from_document = true;

            if (type == PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR)
            {
                m_rdb_var.Checked = true;
            }
            else if (type == PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.POL)
            {
                m_rdb_probability_less_than.Checked = true;
            }

            BinaryDocumentMirror.HigherMomentsAnalysisRowStruct* hm_analysis = BinaryDocumentMirror.Instance().GetHigherMomentsAnalysisRowStruct();

            // A null pointer means no stored analysis row exists, and the controls keep their
            // current values.
            if (hm_analysis != null)
            {
                m_nmr_portfolio_value.Value = Convert.ToDecimal(hm_analysis->m_portfolio_value);
                m_nmr_threshold.Value = Convert.ToDecimal(hm_analysis->m_threshold);
                m_nmr_var_threshold.Value = Convert.ToDecimal(hm_analysis->m_var_threshold);
            }

            this.m_loading_from_document = false;

            this.m_nmr_portfolio_value.Refresh();
            this.m_nmr_threshold.Refresh();
            this.m_nmr_var_threshold.Refresh();
        }

        /// <summary>
        /// The first checked radio, tested in this fixed order, decides the summary row. If none is
        /// checked, the summary is left untouched.
        /// </summary>
        protected void DoOnPortfolioSelectionChanged()
        {
            if (m_rdb_current.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.CURRENT);
            }
            else if (m_rdb_benchmark1.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.BENCHMARK1);
            }
            else if (m_rdb_benchmark2.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.BENCHMARK2);
            }
            else if (m_rdb_fso_portfolio.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.FSO);
            }
            else if (m_rdb_mv_fso_portfolio.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.MVO);
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the radio being unchecked and for the one being checked.
        /// Only a sender that is now checked records the new selection and repopulates, so each
        /// switch does that work once. The distribution data is refreshed on both calls.
        /// </summary>
        protected void DoOnPortfolioSelectionChanged(Object sender)
        {
            if (m_rdb_current.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.CURRENT);
            }
            else if (m_rdb_benchmark1.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.BENCHMARK1);
            }
            else if (m_rdb_benchmark2.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.BENCHMARK2);
            }
            else if (m_rdb_fso_portfolio.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.FSO);
            }
            else if (m_rdb_mv_fso_portfolio.Checked)
            {
                this.UpdateSummaryTable(PORTFOLIO_SELECTED.MVO);
            }

            UIRadioButton rdb_button = sender as UIRadioButton;
            if (rdb_button != null)
            {
                if (rdb_button.Checked)
                {
                    // Tag is turned to text and parsed as Int16, so it must hold the integer of a
                    // PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO value.
                    object obj = rdb_button.Tag;
                    HelperHigherMoments.Instance().SetSelectedPortfolio((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)Convert.ToInt16(obj.ToString()));
                    DoOnUtilityPeriodicityChanged(false);
                    RepopulateForm();
                }
            }

            this.PopulatePortfolioDistributionData();
        }

        /// <summary>
        /// Control enablement is updated first. The sender's Tag (1 or 2, from CustomInit) then
        /// becomes the analysis type. Any failure in that step is swallowed, and the distribution
        /// and portfolio tables are refreshed either way.
        /// </summary>
        protected void DoOnRiskMeasureCheckedChanged(object sender)
        {
            this.EnableDisableControls();

            try
            {
                Int32 type = Convert.ToInt16((sender as UIRadioButton).Tag);
                CyvaNo.HelperHigherMoments.Instance().SetHigherMomentPortfolioRiskAnalysisType((PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE)type);
            }
            catch (Exception err)
            {
            }

            this.PopulatePortfolioDistributionData();
            this.PopulatePortfoliosTableData();
        }

        /// <summary>
        /// Saves all four controls together unless values are being loaded from the document. The
        /// dependent tables are refreshed in both cases.
        /// </summary>
        protected void DoOnParameterChanged()
        {
            if (!m_loading_from_document)
            {
                decimal bins = m_nmr_bin.Value;
                decimal threshold = m_nmr_threshold.Value;
                decimal var_threshold = m_nmr_var_threshold.Value;
                decimal portfolio_value = m_nmr_portfolio_value.Value;
                HelperHigherMoments.Instance().SetParametersToBinDoc((double)portfolio_value, (double)var_threshold, (double)threshold, GetUtilityPeriodicityFromFormControl(), Convert.ToInt32(bins));
            }

            this.PopulatePortfolioDistributionData();
            this.PopulatePortfoliosTableData();
        }

        /// <summary>
        /// The integer division frequency / util_periodicity runs first. Example: 60 returns,
        /// frequency 12 and periodicity 3 give 12/3 = 4, then 60/4 = 15 points, so true. With 18
        /// returns, 18/4 = 4.5 truncates to 4, which is below 5, so false. A util_periodicity of 0
        /// throws DivideByZeroException.
        /// </summary>
        protected bool CheckSufficientDataPoints(double num_returns, Int32 util_periodicity, Int32 frequency)
        {
            Int32 num_dist_points = (Int32)(num_returns / (frequency / util_periodicity));
            if (num_dist_points < 5)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Picks the data and start handler pair by the report template type. Any other type leaves
        /// rpt without handlers from this form.
        /// </summary>
        protected void DoOnGenerateReport(WPAReportsBaseClass rpt)
        {
            if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.HIGHER_MOMENTS)
            {
                WPAReportsBaseClass.OnDataInitializeHandler on_data_init = new WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler);
                rpt.SetOnDataInitializeHandler(on_data_init);

                WPAReportsBaseClass.OnReportStartHandler onreportstart = new WPAReportsBaseClass.OnReportStartHandler(OnReportStartHandler);
                rpt.SetOnReportStartHandler(onreportstart);
            }
            else if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.PORTFOLIO_HIGHER_MOMENTS)
            {
                WPAReportsBaseClass.OnDataInitializeHandler on_data_init = new WPAReportsBaseClass.OnDataInitializeHandler(OnPortfolioHigherMomentsReportDataInitializeHandler);
                rpt.SetOnDataInitializeHandler(on_data_init);

                WPAReportsBaseClass.OnReportStartHandler onreportstart = new WPAReportsBaseClass.OnReportStartHandler(OnPortfolioHigherMomentsReportStartHandler);
                rpt.SetOnReportStartHandler(onreportstart);
            }
            else if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.DISTRIBUTION_METRICS)
            {
                WPAReportsBaseClass.OnDataInitializeHandler on_data_init = new WPAReportsBaseClass.OnDataInitializeHandler(OnDistributionMetricsReportDataInitializeHandler);
                rpt.SetOnDataInitializeHandler(on_data_init);

                WPAReportsBaseClass.OnReportStartHandler onreportstart = new WPAReportsBaseClass.OnReportStartHandler(OnDistributionMetricsReportStartHandler);
                rpt.SetOnReportStartHandler(onreportstart);
            }
        }

        /// <summary>
        /// Hands the higher-moments table to the report under the name "tbl".
        /// </summary>
        protected void OnReportDataInitializeHandler(WPAReportsBaseClass rpt)
        {
            rpt.AddDataTable("tbl", m_tbl_higher_moments);
        }

        /// <summary>
        /// The title uses the selected portfolio's name. The subtitle is the probability radio's
        /// text when it is checked; otherwise it is the VaR radio's text, including when neither is
        /// checked.
        /// </summary>
        protected void OnDistributionMetricsReportDataInitializeHandler(WPAReportsBaseClass rpt)
        {
            String TableTitle = String.Format("{0} Distribution Metrics", CyvaNo.HelperCustomReportConfig.Instance().GetPortfolioNameFromEnumType(CyvaNo.HelperHigherMoments.Instance().GetSelectedPortfolio(), 1));
            rpt.SetFieldValue("TableTitle", TableTitle);

            if (this.m_rdb_probability_less_than.Checked)
            {
                rpt.SetFieldValue("TableSubTitle", this.m_rdb_probability_less_than.Text);
            }
            else
            {
                rpt.SetFieldValue("TableSubTitle", this.m_rdb_var.Text);
            }

            rpt.AddDataTable("tbl", m_tbl_distributions);
        }

        /// <summary>
        /// These public virtual entry points are what the nested module class calls; each one
        /// forwards to its Do... method.
        /// </summary>
        public virtual void OnFormActivate()
        {
            DoOnFormActivate();
        }

        public virtual void OnFormDeActivate()
        {
            DoOnFormDeActivate();
        }

        public virtual void OnGenerateReport(WPAReportsBaseClass rpt)
        {
            DoOnGenerateReport(rpt);
        }

        /// <summary>
        /// Row indices of m_tbl_summary, in the order InitializeSummaryTable adds them.
        /// </summary>
        public enum SUMMARY_ROWS
        {
            FSO                        = 0,
            SELECTED                   = 2,
            MVO                        = 1
        }

        public enum HIGHER_MOMENTS_COLUMNS
        {
            NAME    = 0,
            SKEWNESS= 1,
            KURTOSIS= 2,
            JBTEST  = 3
        }

        /// <summary>
        /// Row indices into m_tbl_distributions. The gaps at 3, 5, 8 and 10 are unnamed rows. TOTAL
        /// is the row count (15), not a row.
        /// </summary>
        public enum DISTRIBUTION_ROWS
        {
            RISK_MEASURE_EMPIRICAL                 = 0,
            RISK_MEASURE_ANALYTICAL                = 1,
            RISK_MEASURE_SPREAD                    = 2,
            SUCCESS_RATE                           = 4,
            UTILITY                                = 6,
            RELATIVE_UTILITY                       = 7,
            RETURN                                 = 9,
            SKEWNESS                               = 11,
            KURTOSIS                               = 12,
            JBLABEL                                = 13,
            JBTEST                                 = 14,
            TOTAL                                  = 15
        }

        /// <summary>
        /// Column indices of m_tbl_summary, as written in UpdateSummaryTable.
        /// </summary>
        public enum SUMMARY_COLUMNS
        {
            NAME        = 0,
            UTILITY     = 1,
            RETURN      = 2,
            SKEWNESS    = 3,
            KURTOSIS    = 4,
            RELATIVE_UTILITY= 5,
            JBTEST      = 6,
            RISK        = 7
        }

        /// <summary>
        /// Offsets added to the instrument count to reach the rows after the instruments. TOTAL (4)
        /// counts those extra rows.
        /// </summary>
        public enum ALLOCATION_ADDITIONAL_ROWS
        {
            RETURN        = 1,
            RISK          = 2,
            RISK_AVERSION = 3,
            TOTAL         = 4
        }

        public enum ALLOCATION_COLUMNS
        {
            NAME          = 0,
            ALLOCATION    = 1
        }

        /// <summary>
        /// The values are not contiguous: FSO is 6 and MVO is 7. UpdateSummaryTable compares them
        /// only by name.
        /// </summary>
        public enum PORTFOLIO_SELECTED
        {
            FSO = 6,
            NONE = 0,
            CURRENT = 1,
            BENCHMARK1 = 2,
            BENCHMARK2 = 3,
            MVO = 7
        }

        public enum DISTRIBUTION_COLUMNS
        {
            NAME            = 0,
            RESULT          = 1,
            RESULT_STRING   = 2
        }

        /// <summary>
        /// Offsets added to numInstruments in m_tbl_portfolios. Offsets 0, 1 and 8 have no name,
        /// and TOTAL (10) is the number of rows appended.
        /// </summary>
        public enum PORTFOLIO_TABLE_ADDITIONAL_ROWS
        {
            UTILITY         = 2,
            RELATIVE_UTILITY  = 3,
            RETURN          = 4,
            RISK            = 5,
            SKEWNESS        = 6,
            KURTOSIS        = 7,
            EMPIRICAL_RISK  = 9,
            TOTAL           = 10

        }

        /// <summary>
        /// FSO is column 4 and MVO is column 5, despite the order they are declared in. TOTAL works
        /// out to 6 columns.
        /// </summary>
        public enum PORTFOLIO_TABLE_COLUMNS
        {
            NAME            = 0,
            CURRENT         = 1,
            BENCHMARK1      = 2,
            BENCHMARK2      = 3,
            MVO             = 5,
            FSO             = 4,
            TOTAL           = (MVO + 1)
        }

        private void m_pnl_grp_bottom_SelectedPanelChanged(object sender, Janus.Windows.UI.Dock.PanelActionEventArgs e)
        {
        }

        private void FormHigherMomentPortfolioAnalysis_Load(object sender, System.EventArgs e)
        {
        }

		private void OnPortfolioSelectionChanged(object sender, System.EventArgs e)
		{
            DoOnPortfolioSelectionChanged(sender);
		}

        private void OnCtxSummaryCopyClick(object sender, EventArgs e)
        {
            JanusUtils.HandleCopyTableClick(this.m_grd_summary, true);
        }

        private void OnCtxFSOAllocationCopyClick(object sender, EventArgs e)
        {
            JanusUtils.HandleCopyTableClick(this.m_grd_allocation, true);
        }

        private void OnCtxHigherMomentsCopyClick(object sender, EventArgs e)
        {
            JanusUtils.HandleCopyTableClick(this.m_grd_higher_moments, true);
        }

        private void OnCtxDistributionsCopyClick(object sender, EventArgs e)
        {
            JanusUtils.HandleCopyTableClick(this.m_grd_distributions, true);
        }

        /// <summary>
        /// SourceControl is the control the context menu was opened on, so one menu serves both
        /// charts.
        /// </summary>
        private void OnCtxXceedCopyClick(object sender, EventArgs e)
        {
            Xceed.Chart.ChartControl chart = (this.m_ctx_xceed.SourceControl as Xceed.Chart.ChartControl);
            HelperXceedCharts.Instance().CopyChartToClipboardThreadSafe(chart);
        }

        /// <summary>
        /// Runs once per type, before any instance exists, and sets the shared statics to their
        /// defaults.
        /// </summary>
        static FormHigherMomentPortfolioAnalysis()
        {
            m_bm_form_highermoment_portfolio_analysis = null;
            m_jbtest_significance = 0.05;
            m_util_temp = 0;
            m_theta_temp = 0;
        }

        private void OnRiskMeasureCheckedChanged(object sender, EventArgs e)
        {
            DoOnRiskMeasureCheckedChanged(sender);
        }

        private void OnParameterChanged(object sender, EventArgs e)
        {
            this.DoOnParameterChanged();
        }

        private void m_pnl_top_parameters_portfolio_select_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A bin-count change only reruns the periodicity update. The new bin count reaches the bin
        /// document on the next DoOnParameterChanged or on deactivation.
        /// </summary>
        private void OnBinCountChanged(object sender, EventArgs e)
        {
            DoOnUtilityPeriodicityChanged(false);
        }

        /// <summary>
        /// The periodicity is applied first, then the parameters (including the new periodicity)
        /// are saved, and only then is the form repopulated.
        /// </summary>
        private void OnSelectedUtilityChanged(object sender, System.EventArgs e)
        {
            DoOnUtilityPeriodicityChanged(false);
            DoOnParameterChanged();
            RepopulateForm();
        }

        private void OnCtxPortfoliosCopyClick(object sender, EventArgs e)
        {
            JanusUtils.HandleCopyTableClick(this.m_grd_portfolios, true);
        }

		/// <summary>
		/// Adapter through which the host module framework reaches the form. Activate and
		/// deactivate go through the form's virtual methods. Report generation calls
		/// DoOnGenerateReport directly, so an override of OnGenerateReport in a derived form is not
		/// reached this way.
		/// </summary>
		public class BaseModuleFormHigherMomentPortfolioAnalysis : BaseModuleControl
		{
			public FormHigherMomentPortfolioAnalysis m_form_highermoment_portfolio_analysis;

			public BaseModuleFormHigherMomentPortfolioAnalysis(FormHigherMomentPortfolioAnalysis form) : base(form)
			{
				this.m_form_highermoment_portfolio_analysis = form;
			}

			public override void OnFormActivate()
			{
				this.m_form_highermoment_portfolio_analysis.OnFormActivate();
			}

	        public override void OnFormDeActivate()
	        {
	            this.m_form_highermoment_portfolio_analysis.OnFormDeActivate();
	        }

	        public override void OnGenerateReport(WPAReportsBaseClass rpt)
	        {
	            m_form_highermoment_portfolio_analysis.DoOnGenerateReport(rpt);
	        }
		}
    }
}
