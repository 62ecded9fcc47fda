/*
 * Drives a portfolio analysis screen in which radio buttons choose the portfolio under analysis
 * (current, two benchmarks, optimal, or an alternative picked with a track bar). That choice is
 * pushed into the shared HelperPortfolioAnalysis singleton, and the form is repopulated from it.
 * Activation marks the charts for initialisation, enables controls, recalculates all analytics,
 * docks the two chart controls, repopulates, and only then shows the charts. A nested
 * BaseModuleControl adapter forwards activate, deactivate and report calls from the host into the
 * form. The m_loading_from_document flag stops control events from writing back into the helper
 * while values are loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Xceed.Chart.Core;
using Xceed.Chart.GraphicsCore;
using RENDALIN;
using AlnoBex;
using WPAReports;

namespace CyvaNo
{
    public partial class FormOptimalPortfolioAnalysis : System.Windows.Forms.Form
	{
        /// <summary>
        /// Bar chart of per-instrument weights; it gets one bar and one tooltip per instrument in
        /// InitializeAbsoluteWeightChart.
        /// </summary>
        private Xceed.Chart.ChartControl m_xcd_absolute_allocations;
        private System.Data.DataSet m_dts_optimal_portfolios;
        /// <summary>
        /// Column 0 of each row holds the instrument name that InitializeAbsoluteWeightChart reads
        /// for labels and tooltips, matching ALLOCATION_COLUMNS.NAME.
        /// </summary>
        private System.Data.DataTable m_tbl_allocations;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private Janus.Windows.GridEX.GridEX m_grd_allocations;
        private System.Data.DataTable m_tbl_quick_summary;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private Janus.Windows.GridEX.GridEX m_grd_deviations;
        private System.Data.DataTable m_tbl_deviations;
        private System.Data.DataColumn dataColumn6;
        private System.Data.DataColumn dataColumn7;
        private System.Data.DataColumn dataColumn8;
        private System.Data.DataColumn dataColumn9;
        private System.Data.DataColumn dataColumn10;
        private System.Data.DataColumn dataColumn11;
        private System.Data.DataColumn dataColumn12;
        private System.Data.DataColumn dataColumn13;
        private System.Data.DataColumn dataColumn14;
        private System.Data.DataColumn dataColumn15;
        private System.Data.DataColumn dataColumn16;
        private System.Data.DataColumn dataColumn17;
        private System.Data.DataColumn dataColumn18;
        private System.Data.DataColumn dataColumn19;
        private System.Data.DataColumn dataColumn20;
        private System.Data.DataColumn dataColumn21;
        private Janus.Windows.GridEX.GridEX m_grd_results_summary;
        private System.Windows.Forms.Label m_lbl_risk_aversion;
        private System.Windows.Forms.Label m_lbl_minus;
        private System.Windows.Forms.Label m_lbl_plus;
        private System.Windows.Forms.ToolTip m_tip_optimal_portfolio_analysis;
        /// <summary>
        /// Each copy context menu sends one specific grid to HandleCopyTableClick through its own
        /// handler.
        /// </summary>
        private System.Windows.Forms.ContextMenu m_ctx_abs_weights;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ContextMenu m_ctx_rel_weights;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.ContextMenu m_ctx_results_summary;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Data.DataTable m_tbl_absolute_weights;
        private System.Data.DataColumn dataColumn22;
        private System.Data.DataColumn dataColumn23;
        private System.Data.DataColumn dataColumn24;
        private System.Data.DataColumn dataColumn25;
        private System.Data.DataColumn dataColumn26;
        private System.Data.DataColumn dataColumn27;
        private System.Data.DataColumn dataColumn28;
        private System.Data.DataColumn dataColumn29;
        private System.Data.DataColumn dataColumn30;
        private System.Data.DataColumn dataColumn31;
        private System.Data.DataColumn dataColumn32;
        private System.Data.DataColumn dataColumn33;
        private System.Data.DataColumn dataColumn34;
        private System.Data.DataColumn dataColumn35;
        private System.Data.DataColumn dataColumn36;
        private System.Data.DataColumn dataColumn37;
        private System.Data.DataColumn dataColumn38;
        private Janus.Windows.GridEX.GridEX m_grd_absolute_allocations;
        private System.Windows.Forms.ContextMenu m_ctx_all_abs_weights;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        /// <summary>
        /// SourceControl of this menu tells OnCtxXceedCopy which chart control the menu was opened
        /// on.
        /// </summary>
        private System.Windows.Forms.ContextMenu m_ctx_xceed_allocation;
        private System.Windows.Forms.ContextMenu m_ctx_xceed_surface;
        private System.Windows.Forms.MenuItem menuItem6;
        private Janus.Windows.UI.Dock.UIPanelManager m_pnl_mgr_portfolio_attributes;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_result;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters_user;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_summary;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_summaryContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_select_portfolio;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_select_portfolioContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_parameters_empty;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_parameters_emptyContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_portfolio_allocation;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_portfolio_allocationContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_absolute_allocations;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_absolute_allocationsContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_relative_allocations;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_relative_allocationsContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_efficient_surface;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_efficient_surfaceContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        /// <summary>
        /// Its Value is the optimal-portfolio display order written to HelperPortfolioAnalysis, and
        /// SelectOptimalPortfolioDisplayOrder only moves it within Minimum..Maximum.
        /// </summary>
        private System.Windows.Forms.TrackBar m_trk_optimal_portfolios;
        /// <summary>
        /// Holds two charts: index 0 is the efficient surface (shape series) and index 1 is the
        /// efficient frontier (point series).
        /// </summary>
        private Xceed.Chart.ChartControl m_xcd_efficient_portfolios;
        /// <summary>
        /// The Enabled state of each portfolio radio button decides whether that portfolio gets an
        /// entry in both efficient-portfolio charts. Each Tag must convert to an integer value of
        /// PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.
        /// </summary>
        private Janus.Windows.EditControls.UIRadioButton m_rdb_current;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_optimal;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_optimal_alternative;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_benchmark2;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_benchmark1;
        private System.Windows.Forms.Panel m_pnl_line;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run before CustomInit, because the adapter built there wraps
        /// this fully constructed form.
        /// </summary>
        public FormOptimalPortfolioAnalysis()	{
            InitializeComponent();
            CustomInit();
        }

        /// <summary>
        /// Only managed resources held in the designer container are released, and only when called
        /// from Dispose rather than the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adapter that lets the module framework drive this form: each override simply forwards to
        /// the matching virtual method on the wrapped form.
        /// </summary>
        public  class BaseModuleFormOptimalPortfolioAnalysis : BaseModuleControl
        {
            public FormOptimalPortfolioAnalysis m_form_optimal_portfolio_analysis;
            public BaseModuleFormOptimalPortfolioAnalysis(FormOptimalPortfolioAnalysis form) : base(form)
            {
                m_form_optimal_portfolio_analysis = form;
            }

            public override void OnFormActivate()
            {
                m_form_optimal_portfolio_analysis.OnFormActivate();
            }
            public override void OnFormDeActivate()
            {
                m_form_optimal_portfolio_analysis.OnFormDeActivate();
            }
            public override void OnGenerateReport(WPAReportsBaseClass rpt)
            {
                m_form_optimal_portfolio_analysis.OnGenerateReport(rpt);
            }
        };

        /// <summary>
        /// Stores the adapter in a static field, so creating another form of this type replaces the
        /// adapter reachable through that field. The load flag starts cleared so that user events
        /// act immediately.
        /// </summary>
        public void CustomInit()
        {
            m_bm_form_optimal_portfolio_analysis = new BaseModuleFormOptimalPortfolioAnalysis(this);
            m_loading_from_document = false;
        }

        /// <summary>
        /// Benchmark 2 and results-summary column 3 are always shown. The optimisation controls are
        /// enabled only when licensed; unlicensed controls stay visible (but disabled) in teaser
        /// mode and are hidden otherwise. Example: allow=false, teaser=true gives visible, greyed
        /// controls; allow=false, teaser=false hides them.
        /// </summary>
        public void UpdateLicenseInformation()
        {
            bool allow_optimization = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
            bool is_optimization_teaser = WPALicenseManager.QueryFeatureIsTeaser(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);

            this.m_rdb_benchmark2.Enabled = true;
            this.m_rdb_benchmark2.Visible = true;
            this.m_grd_results_summary.RootTable.Columns[3].Visible = true;

            // Set enabled//visibleness
            this.m_rdb_optimal.Enabled = allow_optimization;
            this.m_rdb_optimal_alternative.Enabled = allow_optimization;
            this.m_trk_optimal_portfolios.Enabled = allow_optimization;
            this.m_lbl_minus.Enabled = allow_optimization;
            this.m_lbl_plus.Enabled = allow_optimization;
            this.m_lbl_risk_aversion.Enabled = allow_optimization;

            // The Visible values below are written on every call, so a licence change in either
            // direction is reflected the next time this runs.
            if (!allow_optimization)
            {
                // Unauthorized but teaser?, show radio button
                this.m_rdb_optimal.Visible = is_optimization_teaser;
                this.m_rdb_optimal_alternative.Visible = is_optimization_teaser;
                this.m_trk_optimal_portfolios.Visible = is_optimization_teaser;
                this.m_lbl_minus.Visible = is_optimization_teaser;
                this.m_lbl_plus.Visible = is_optimization_teaser;
                this.m_lbl_risk_aversion.Visible = is_optimization_teaser;
            }
            else
            {
                // Authorized make sure all visible
                this.m_rdb_optimal.Visible = true;
                this.m_rdb_optimal_alternative.Visible = true;
                this.m_trk_optimal_portfolios.Visible = true;
                this.m_lbl_minus.Visible = true;
                this.m_lbl_plus.Visible = true;
                this.m_lbl_risk_aversion.Visible = true;
            }
        }

        /// <summary>
        /// Order matters: the chart flag and control states are set and analytics recalculated
        /// before RepopulateForm reads them. The charts are made visible only after their content
        /// has been rebuilt. OnLoadClick reuses this whole sequence.
        /// </summary>
        public void DoOnFormActivated()
        {
            m_init_charts = true;
            EnableDisableControls();
            HelperPortfolioAnalysis.Instance().RecalculateAllPortfolioAnalytics();

            this.m_xcd_absolute_allocations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_xcd_efficient_portfolios.Dock = System.Windows.Forms.DockStyle.Fill;
            RepopulateForm();
            this.m_xcd_absolute_allocations.Visible = true;
            this.m_xcd_efficient_portfolios.Visible = true;
        }

        public void PopulatePortfolioMetrics()
        {
        }

        public void SelectDisplayForEfficentPortfolios(EFFICIENT_PORTFOLIO_DISPLAY_TYPE type)
        {
        }
        
        /// <summary>
        /// An order inside the track bar's range moves the slider. An order outside it leaves the
        /// slider alone and instead writes the slider's current value back to the helper. Example:
        /// with range 0..9, requesting 12 stores the existing slider position, so helper and slider
        /// stay in agreement.
        /// </summary>
        public void SelectOptimalPortfolioDisplayOrder(int display_order)
        {
            if ((display_order >= m_trk_optimal_portfolios.Minimum) && (display_order <= m_trk_optimal_portfolios.Maximum))
            {
                m_trk_optimal_portfolios.Value = display_order;
            }
            else
            {
               HelperPortfolioAnalysis.Instance().SetOptimalPortfolioDisplayOrder(m_trk_optimal_portfolios.Value);
            }
        }
        /// <summary>
        /// None clears the current, benchmark 1, benchmark 2 and optimal buttons. Each other known
        /// value checks its one button.
        /// </summary>
        public void SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
        {
            switch (type)
            {
                case (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None):
                    {
                        m_rdb_current.Checked = false;
                        m_rdb_benchmark1.Checked = false;
                        m_rdb_benchmark2.Checked = false;
                        m_rdb_optimal.Checked = false;
                        break;
                    }
                case (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current):
                    {
                        m_rdb_current.Checked = true;
                        break;
                    }
                case (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1):
                    {
                        m_rdb_benchmark1.Checked = true;
                        break;
                    }
                case (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2):
                    {
                        m_rdb_benchmark2.Checked = true;
                        break;
                    }
                case (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal):
                    {
                        m_rdb_optimal.Checked = true;
                        break;
                    }
                case (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative):
                    {
                        m_rdb_optimal_alternative.Checked = true;
                        break;
                    }
                // An unrecognised value touches no button and resets the helper's selection to
                // None.
                default:
                    {
                        HelperPortfolioAnalysis.Instance().SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None);
                        break;
                    }
            };
        }

        /// <summary>
        /// Builds one zero-valued bar per instrument, named from the allocations table. The table
        /// must have at least GetNumInstruments() rows, or the row indexer throws.
        /// </summary>
        public void InitializeAbsoluteWeightChart()
        {
            int num_instruments = DocumentNavigation.GetNumInstruments();
            HelperXceedCharts.Instance().InitializeBasicBarChart(m_xcd_absolute_allocations);
            Xceed.Chart.Core.Chart chart = m_xcd_absolute_allocations.Charts.GetAt(0);
            Xceed.Chart.Core.BarSeries series = new Xceed.Chart.Core.BarSeries();
            // If reading the chart's first series throws, the locally constructed BarSeries
            // remains the target of the loop below.
            try
            {
               series = chart.Series[0] as BarSeries;
            }
            catch (Exception)
            {
            }

            string name;
            Axis valueAxis; 
            DataSeries tooltips;
            valueAxis = chart.Axes.GetAxis(StandardAxis.PrimaryX);
            chart.Axes.GetAxis(StandardAxis.PrimaryY).Title = "Weight (%)";
            SeriesInteractivity interactivity = series.Interactivity;
            tooltips = interactivity.Tooltips;
            tooltips.Clear();
            for (int rows = 0; rows < num_instruments; rows++)
            {
                name = (string)m_tbl_allocations.Rows[rows][0];
                // Axis labels are added only for 20 or fewer instruments. With 21 or more, names
                // appear only as tooltips.
                if (num_instruments <= 20)
                    valueAxis.Labels.Add(name);
                tooltips.Add(name);
                series.Add(0.0d);
            }
            // The modified tooltip collection and interactivity object are assigned back so the
            // series carries the new tooltips.
            interactivity.Tooltips = tooltips;
            series.Interactivity = interactivity;
        }

        /// <summary>
        /// Both charts are built first, then the surface chart (index 0) is made the active one.
        /// </summary>
        public void InitializeEfficientPortfoliosChart()
        {
            InitializeEfficientSurfaceChart();
            InitializeEfficientFrontierChart();
            this.m_xcd_efficient_portfolios.Charts.ActiveChart = 0;
        }

        /// <summary>
        /// Clears all value, label, X and Z data, then adds one shape per enabled portfolio button.
        /// The fixed order is current, benchmark 1, benchmark 2, optimal, then ten alternatives.
        /// Every entry gets fixed index coordinates, a zero value and a uniform size of 3, so
        /// disabling a button removes its entry from the surface.
        /// </summary>
        public void InitializeEfficientSurfaceChart()
        {
            Xceed.Chart.Core.ShapeSeries series;
            Xceed.Chart.Core.Chart chart = m_xcd_efficient_portfolios.Charts.GetAt(0);
            series = chart.Series[0] as Xceed.Chart.Core.ShapeSeries;
            series.Labels.Clear();
            series.Values.Clear();
            series.XValues.Clear();
            series.ZValues.Clear();

            if (m_rdb_current.Enabled)
            {
                // Current and benchmark entries take their labels from the radio button text,
                // while the optimal and alternative entries use fixed strings.
                series.AddShape((double)0, (double)0, 0.0, 3, 3, 3, m_rdb_current.Text);
            }
            if (m_rdb_benchmark1.Enabled)
            {
                series.AddShape((double)1, (double)0, 0.0, 3, 3, 3, m_rdb_benchmark1.Text);
            }
            if (m_rdb_benchmark2.Enabled)
            {
                series.AddShape((double)2, (double)0, 0.0, 3, 3, 3, m_rdb_benchmark2.Text);
            }
            if (m_rdb_optimal.Enabled)
            {
                series.AddShape((double)3, (double)0, 0.0, 3, 3, 3, "Optimal");
            }
            // The ten alternatives share the first coordinate and step the second from 0 to 9.
            if (m_rdb_optimal_alternative.Enabled)
            {
                series.AddShape((double)0, (double)0, 0.0, 3, 3, 3, "Alternative 1");
                series.AddShape((double)0, (double)1, 0.0, 3, 3, 3, "Alternative 2");
                series.AddShape((double)0, (double)2, 0.0, 3, 3, 3, "Alternative 3");
                series.AddShape((double)0, (double)3, 0.0, 3, 3, 3, "Alternative 4");
                series.AddShape((double)0, (double)4, 0.0, 3, 3, 3, "Alternative 5");
                series.AddShape((double)0, (double)5, 0.0, 3, 3, 3, "Alternative 6");
                series.AddShape((double)0, (double)6, 0.0, 3, 3, 3, "Alternative 7");
                series.AddShape((double)0, (double)7, 0.0, 3, 3, 3, "Alternative 8");
                series.AddShape((double)0, (double)8, 0.0, 3, 3, 3, "Alternative 9");
                series.AddShape((double)0, (double)9, 0.0, 3, 3, 3, "Alternative 10");
            }
            series.Appearance.FillMode = AppearanceFillMode.Series;
            // Delete y axis stripes
            chart.Axes.GetAxis(StandardAxis.PrimaryY).Stripes.Clear();
            chart.Axes.GetAxis(StandardAxis.PrimaryY).Title = "Expected Return (%)";
            // The Y range is automatic but rounded outward to whole ticks, and it always includes
            // the zero origin.
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.AutoMin = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.AutoMax = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.RoundToTickMax = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.RoundToTickMin = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.UseOrigin = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.Origin = 0.0;
            // Delete x axis stripes
            chart.Axes.GetAxis(StandardAxis.PrimaryX).Stripes.Clear();
            // X and depth axes start at a fixed minimum of 0 with no tick rounding, so the first
            // index position sits on the axis.
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.AutoMin = false;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.Min = 0;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.RoundToTickMin = false;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.UseOrigin = true;
            // Delete depth axis stripes
            chart.Axes.GetAxis(StandardAxis.Depth).Stripes.Clear();

            chart.Axes.GetAxis(StandardAxis.Depth).NumericScale.AutoMin = false;
            chart.Axes.GetAxis(StandardAxis.Depth).NumericScale.Min = 0;

            chart.Axes.GetAxis(StandardAxis.Depth).NumericScale.RoundToTickMin = false;
            chart.Axes.GetAxis(StandardAxis.Depth).NumericScale.UseOrigin = true;
            // Each call adds another tooltip operation to the chart control, which shares them
            // between both charts.
            TooltipInteractivityOperation tip_io = new TooltipInteractivityOperation();
            tip_io.Active = true;
            m_xcd_efficient_portfolios.InteractivityOperations.Add(tip_io);
            m_xcd_efficient_portfolios.Refresh();
        }

        /// <summary>
        /// Places the frontier chart at a fixed 100 x 165 size with stretched margins (8, 15, 84,
        /// 70). It then rebuilds its point series from the enabled portfolio buttons in the same
        /// order as the surface chart.
        /// </summary>
        public void InitializeEfficientFrontierChart()
        {
            Xceed.Chart.Core.Chart chart = m_xcd_efficient_portfolios.Charts.GetAt(1);
            chart.Height = 100.0f;
            chart.Width = 165.0f;
            chart.MarginMode = Xceed.Chart.GraphicsCore.MarginMode.Stretch;
            RectangleF entire_chart_margin = new RectangleF();
            entire_chart_margin = new RectangleF(8.0f, 15.0f, 84.0f, 70.0f);

            chart.Margins = entire_chart_margin;

            Xceed.Chart.Core.PointSeries series;
            series = chart.Series[0] as PointSeries;
            series.Labels.Clear();
            series.Values.Clear();
            series.XValues.Clear();
            
            // Current and the two benchmarks sit at X 0, 1 and 2, and optimal at X 3, all with a
            // zero value.
            if (m_rdb_current.Enabled)
            {
                series.AddPoint(0.0, 0.0, 0.0, m_rdb_current.Text);
            }
            if (m_rdb_benchmark1.Enabled)
            {
                series.AddPoint(1.0, 0.0, 0.0, m_rdb_benchmark1.Text);
            }
            if (m_rdb_benchmark2.Enabled)
            {
                series.AddPoint(2.0, 0.0, 0.0, m_rdb_benchmark2.Text);
            }
            if (m_rdb_optimal.Enabled)
            {
                series.AddPoint(3.0, 0.0, 0.0, "Optimal");
            }
            // The alternatives lie on a diagonal: Alternative n is placed at (n-1, n-1).
            if (m_rdb_optimal_alternative.Enabled)
            {
                series.AddPoint(0.0, 0.0, 0.0, "Alternative 1");
                series.AddPoint(1.0, 1.0, 0.0, "Alternative 2");
                series.AddPoint(2.0, 2.0, 0.0, "Alternative 3");
                series.AddPoint(3.0, 3.0, 0.0, "Alternative 4");
                series.AddPoint(4.0, 4.0, 0.0, "Alternative 5");
                series.AddPoint(5.0, 5.0, 0.0, "Alternative 6");
                series.AddPoint(6.0, 6.0, 0.0, "Alternative 7");
                series.AddPoint(7.0, 7.0, 0.0, "Alternative 8");
                series.AddPoint(8.0, 8.0, 0.0, "Alternative 9");
                series.AddPoint(9.0, 9.0, 0.0, "Alternative 10");
            }
            series.Appearance.FillMode = AppearanceFillMode.Series;
            // Delete y axis stripes
            chart.Axes.GetAxis(StandardAxis.PrimaryY).Stripes.Clear();
            chart.Axes.GetAxis(StandardAxis.PrimaryY).Title = "Expected Return (%)";
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.AutoMin = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.AutoMax = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.RoundToTickMax = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.RoundToTickMin = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.UseOrigin = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryY).NumericScale.Origin = 0.0;
            // Numeric x axis without stripes
            chart.Axes.GetAxis(StandardAxis.PrimaryX).ScaleMode = Xceed.Chart.Core.AxisScaleMode.Numeric;

            chart.Axes.GetAxis(StandardAxis.PrimaryX).Stripes.Clear();
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.AutoMin = false;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.AutoMax = true;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.Min = 0;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.RoundToTickMin = false;
            chart.Axes.GetAxis(StandardAxis.PrimaryX).NumericScale.UseOrigin = true;
            // Hide depth axis
            chart.Axes.GetAxis(StandardAxis.Depth).Visible = false;

            TooltipInteractivityOperation tip_io = new TooltipInteractivityOperation();
            tip_io.Active = true;
            m_xcd_efficient_portfolios.InteractivityOperations.Add(tip_io);
            m_xcd_efficient_portfolios.Refresh();
        }

        /// <summary>
        /// Registers a data-initialise handler and a report-start handler suited to the report
        /// template. Absolute allocations and relative allocations each get their own pair, and any
        /// other template type is left without handlers from this form.
        /// </summary>
        protected  void DoOnGenerateReport(WPAReportsBaseClass rpt)
        {
            if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.PORTFOLIO_ALLOCATIONS)
            {
                WPAReportsBaseClass.OnDataInitializeHandler m_physent_data_init = new WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler);
                rpt.SetOnDataInitializeHandler(m_physent_data_init);
                WPAReportsBaseClass.OnReportStartHandler m_physent_report_start_hndlr = new WPAReportsBaseClass.OnReportStartHandler(OnReportStartHandler);
                rpt.SetOnReportStartHandler(m_physent_report_start_hndlr);
            }
            else if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.RELATIVE_PORTFOLIO_ALLOCATIONS)
            {
                WPAReportsBaseClass.OnDataInitializeHandler m_physent_data_init = new WPAReportsBaseClass.OnDataInitializeHandler(this.OnRelativeAllocationsReportDataInitializeHandler);
                rpt.SetOnDataInitializeHandler(m_physent_data_init);
                WPAReportsBaseClass.OnReportStartHandler m_physent_report_start_hndlr = new WPAReportsBaseClass.OnReportStartHandler(OnRelativeAllocationsReportStartHandler);
                rpt.SetOnReportStartHandler(m_physent_report_start_hndlr);
            }
        }


        /// <summary>
        /// Ignored while loading from a document. Otherwise only a radio button that is now checked
        /// updates the helper, so a button losing its check changes nothing. Its Tag text becomes
        /// the enum value (Tag "3" gives value 3), and then the form repopulates. A null Tag would
        /// throw.
        /// </summary>
        protected  void DoOnPortfolioAnalysisChanged(object sender)
        {
            if(!m_loading_from_document)
            {
                Janus.Windows.EditControls.UIRadioButton check_box_selected = sender as Janus.Windows.EditControls.UIRadioButton;

                if (check_box_selected != null)
                {
                    if (check_box_selected.Checked)
                    {
                        Object obj = check_box_selected.Tag;
                        HelperPortfolioAnalysis.Instance().SetSelectedPortfolio((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)Convert.ToInt16(obj.ToString()));
                        RepopulateForm();
                    }
                }
            }
        }

        /// <summary>
        /// Always stores the slider value in the helper outside document loading. The form is
        /// redrawn only when the alternative portfolio is the current selection.
        /// </summary>
        protected  void DoOnOptimalDisplayOrderChanged()
        {
            if(!m_loading_from_document)
            {
                HelperPortfolioAnalysis.Instance().SetOptimalPortfolioDisplayOrder(m_trk_optimal_portfolios.Value);
                if (m_rdb_optimal_alternative.Checked)
                {
                    RepopulateForm();
                }
            }
        }

        /// <summary>
        /// Host-facing entry points, reached through the adapter, that route to the Do*
        /// implementations.
        /// </summary>
        public virtual void OnFormActivate()
        {
            DoOnFormActivated();
        }
        public virtual void OnFormDeActivate()
        {
        }
        public virtual void OnGenerateReport(WPAReportsBaseClass rpt)
        {
            DoOnGenerateReport(rpt);
        }
        
        private void OnLoadClick(object sender, System.EventArgs e)
        {
            DoOnFormActivated();
        }
        private void OnPortfolioAnalysisSelectionChanged(object sender, System.EventArgs e)
        {
            DoOnPortfolioAnalysisChanged(sender);
        }

        /// <summary>
        /// The display order is stored before the alternative selection is applied, so the helper
        /// already holds the new order when that portfolio is selected.
        /// </summary>
        private void OnOptimalDisplayOrderChanged(object sender, System.EventArgs e)
        {
            DoOnOptimalDisplayOrderChanged();
            SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative);             
        }

        private void label2_Click(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// The four copy handlers each pass one fixed grid to HandleCopyTableClick with the same
        /// true flag.
        /// </summary>
        private void OnCopyAbsTableToExcel(object sender, System.EventArgs e)
        {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_allocations, true);
        }

        private void OnCopyRelTableToExcel(object sender, System.EventArgs e)
        {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_deviations, true);
        }

        private void OnResultsSummaryCopyToExcel(object sender, System.EventArgs e)
        {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_results_summary, true);
        }

        private void OnCopyAllAbsWeightsTableToExcel(object sender, System.EventArgs e)
        {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_absolute_allocations, true);
        }

        /// <summary>
        /// Resolves the chart from the menu's SourceControl, so one menu can serve whichever chart
        /// it was opened on. The copy then goes through the helper's thread-safe clipboard method.
        /// </summary>
        private void OnCtxXceedCopy(object sender, System.EventArgs e)
        {
            Xceed.Chart.ChartControl chart = m_ctx_xceed_allocation.SourceControl as Xceed.Chart.ChartControl;
            AlnoBex.HelperXceedCharts.Instance().CopyChartToClipboardThreadSafe(chart);
        }

        private void OnCtxXceedSurfaceCopy(object sender, System.EventArgs e)
        {
            Xceed.Chart.ChartControl chart = m_ctx_xceed_surface.SourceControl as Xceed.Chart.ChartControl;
            AlnoBex.HelperXceedCharts.Instance().CopyChartToClipboardThreadSafe(chart);
        }

        private void m_xcd_efficient_portfolios_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Column indexes of the allocations table: name in column 0 and weight in column 1.
        /// </summary>
        public enum ALLOCATION_COLUMNS
        {
            ALLOCATION = 1,
            NAME = 0
        }

        /// <summary>
        /// Row counts and offsets for extra allocation rows: 8 extra rows in total, 2 of them
        /// blank, with absolute, relative and second relative return/risk rows at offsets 1 to 6.
        /// </summary>
        public enum ALLOCATION_CONFIG
        {
            ALLOC_TOTAL_EXTRA_ROWS = 8,
            ALLOC_NUM_BLANK_LINES = 2,
            ALLOC_REL_RISK2 = 6,
            ALLOC_REL_RETURN2 = 5,
            ALLOC_REL_RISK = 4,
            ALLOC_REL_RETURN = 3,
            ALLOC_ABS_RISK = 2,
            ALLOC_ABS_RETURN = 1
        }

        /// <summary>
        /// Deviation table column indexes: name 0, reference 1, current 2, benchmarks 3 and 4,
        /// alternatives 1 to 10 at 5 to 14, and optimal last at 15.
        /// </summary>
        public enum DEVIATION_COLUMNS
        {
            BENCHMARK2 = 4,
            BENCHMARK1 = 3,
            OPTIMAL = 15,
            ALT10 = 14,
            ALT9 = 13,
            ALT8 = 12,
            ALT7 = 11,
            ALT6 = 10,
            ALT5 = 9,
            ALT4 = 8,
            ALT3 = 7,
            ALT2 = 6,
            ALT1 = 5,
            CURRENT = 2,
            REFERENCE = 1,
            NAME = 0
        }

        /// <summary>
        /// Same layout of extra rows as ALLOCATION_CONFIG, used for the deviations table.
        /// </summary>
        public enum DEVIATION_CONFIG
        {
            TOTAL_EXTRA_ROWS = 8,
            NUM_BLANK_LINES = 2,
            DEV_REL_RISK2 = 6,
            DEV_REL_RETURN2 = 5,
            DEV_REL_RISK = 4,
            DEV_REL_RETURN = 3,
            DEV_ABS_RISK = 2,
            DEV_ABS_RETURN = 1
        }

        /// <summary>
        /// Quick summary column indexes. The row-title column is index 2, between the relative
        /// columns 1 and 3, and there are 4 columns in total.
        /// </summary>
        public enum QUICK_SUMMARY_COLUMNS
        {
            QS_COL_COUNT = 4,
            QS_REL2 = 3,
            QS_REL = 1,
            QS_ABS = 0,
            QS_ROW_TITLE = 2
        };

        /// <summary>
        /// Quick summary has 3 rows: return at 0, risk at 1, aversion at 2.
        /// </summary>
        public enum QUICK_SUMMARY_ROWS
        {
            QS_ROW_COUNT = 3,
            QS_AVERSION = 2,
            QS_RISK = 1,
            QS_RETURN = 0
        };

        /// <summary>
        /// While true, selection and slider events neither write to HelperPortfolioAnalysis nor
        /// repopulate the form. CustomInit starts it as false.
        /// </summary>
        protected bool m_loading_from_document;

        /// <summary>
        /// Set to true on every activation, before EnableDisableControls and RepopulateForm run.
        /// </summary>
        protected bool m_init_charts;
        /// <summary>
        /// Static, so it holds the adapter of the most recently constructed instance of this form.
        /// </summary>
        public static BaseModuleFormOptimalPortfolioAnalysis m_bm_form_optimal_portfolio_analysis = null;
    }

}
