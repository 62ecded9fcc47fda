/*
 * Runs a Windows Forms screen for asset-level risk analysis. The user picks a portfolio, a risk
 * measure (VaR sensitivity, risk budget or continuous risk budget), the parameters, and an
 * analytic or simulation method. Most handlers store the choice on the
 * HelperAssetLevelRiskAnalysis singleton and then call RepopulateForm. The Populate methods keep
 * the input pointers they are given, choose analytic or empirical calculation from the button bar,
 * and fill the results grid from fields of the shared m_results block through
 * PopulateResultColumn. Empirical steps and simulation runs are wrapped in threads and handed to
 * FormStatus.ShowStatusTimer, while m_loading_from_document stops handlers from writing back
 * values that activation copies in.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using AlnoBex;
using Janus.Windows.EditControls;
using Janus.Windows.ButtonBar;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;
using VelroRia;
using CynoVan;
using WPAReports;
using Xceed.Chart;

namespace CyvaNo
{
	public unsafe partial class FormAssetLevelRiskAnalysis : System.Windows.Forms.Form
	{

        private System.Windows.Forms.Label label4;		
        private DataSet m_dts_results;
        private DataTable m_tbl_results;
        private DataColumn dataColumn6;
        private DataColumn dataColumn7;
        private System.Windows.Forms.NumericUpDown m_nmr_portfolio_value;
        private System.Windows.Forms.Label m_lbl_portfolio_value;
        private System.Windows.Forms.NumericUpDown m_nmr_time_horizon;
        private System.Windows.Forms.Label m_lbl_time_horizon;
        private System.Windows.Forms.NumericUpDown m_nmr_threshold;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar m_trk_optimal_portfolios;
        private GridEX m_grd_results;
        private DataColumn dataColumn8;
        private GridEX m_grd_results_summary;
        private DataTable m_tbl_quick_summary;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        private System.Windows.Forms.Label m_lbl_minus;
        private System.Windows.Forms.Label m_lbl_plus;
        private System.Windows.Forms.Label m_lbl_risk_aversion;
        private System.Windows.Forms.ToolTip m_tip_asset_risk_analysis;
        private System.Windows.Forms.ContextMenu m_ctx_results_summary;
        private MenuItem menuItem1;
        private System.Windows.Forms.ContextMenu m_ctx_results;
        private MenuItem menuItem2;
        private System.Windows.Forms.ContextMenu m_ctx_xceed;
        private MenuItem menuItem3;
        private DataColumn dataColumn4;
        private NumericUpDown m_nmr_npaths;
        private UIPanelManager m_pnl_mgr_asset_level_risk_analysis;
		private UIPanelGroup m_pnl_main;
		private UIPanelGroup m_pnl_top_parameters;		
		private UIPanelGroup m_pbl_bottom_result;
		private UIPanel m_pnl_bottom_summary;
		private UIPanelInnerContainer m_pnl_bottom_summaryContainer;
		private UIPanelGroup m_pnl_bottom_details;
		private UIPanel m_pnl_bottom_results;
		private UIPanelInnerContainer m_pnl_bottom_resultsContainer;
		private UIPanel m_pnl_top_portfolio_selection;
		private UIPanelInnerContainer m_pnl_top_portfolio_selectionContainer;
		private UIPanelGroup m_pnl_top_grp_parameters;
		private UIPanelGroup m_pnl_top_grp_measure_parameters;
		private UIPanel m_pnl_top_risk_measure;
		private UIPanelInnerContainer m_pnl_top_risk_measureContainer;
		private UIPanel m_pnl_top_ui_parameters;
		private UIPanelInnerContainer m_pnl_top_ui_parametersContainer;
		private UIPanel m_pnl_top_analysis_method;
		private UIPanelInnerContainer m_pnl_top_analysis_methodContainer;
		private Panel panel1;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private Panel panel5;
		private Panel panel6;        
		private UIComboBox m_cbx_simulation_method;
		private UIButton m_btn_runsimulation;
		private ButtonBar m_bbr_analysis_method;
		private Label m_lbl_npaths;
		private DataColumn dataColumn5;
		private Label m_lbl_delta;
		private NumericUpDown m_nmr_delta;
		private Label m_lbl_delta_symbol;
		private ChartControl m_xcd_asset_risk_analysis;
		private UIRadioButton m_rdb_benchmark1;
		private UIRadioButton m_rdb_benchmark2;
		private UIRadioButton m_rdb_optimal_alternative;
		private UIRadioButton m_rdb_optimal;
		private UIRadioButton m_rdb_current;
		private UIRadioButton m_rdb_var;
		private UIRadioButton m_rdb_c_risk_budget;
		private UIRadioButton m_rdb_risk_budget;
        private Panel m_pnl_line;
	    
        private System.ComponentModel.IContainer components;

		public FormAssetLevelRiskAnalysis()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
						
			// CustomInit runs after InitializeComponent because it sets text, limits and
			// increments on controls that InitializeComponent creates.
			CustomInit();
			          
		}						

		#region Private variables
        /// <summary>
        /// Raised while activation copies document values into the controls. The portfolio,
        /// display-order, risk-measure and parameter handlers check it and then skip storing to the
        /// helper and repopulating, so programmatic control changes are not fed back as user edits.
        /// </summary>
        protected bool m_loading_from_document;
        protected bool m_init_charts;
        /// <summary>
        /// Static, so it holds the wrapper of the most recently constructed form; CustomInit
        /// replaces it on each construction, and the wrapper forwards activation and report calls
        /// back to that form.
        /// </summary>
        public static FormAssetLevelRiskAnalysis.BaseModuleFormAssetLevelRiskAnalysis m_bm_form_asset_level_risk_analysis = null;
        public DataTable m_tbl_rb, m_tbl_cont, m_tbl_sens;
        public bool m_is_simulation;
        /// <summary>
        /// Raw pointers stored by the PopulateResultSummary methods and read by the Calculate
        /// methods, including the ones run on worker threads, so they must still point at live
        /// structs whenever a calculation runs. Nothing in this class allocates or frees them.
        /// </summary>
        HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs* m_inputs;
        HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs* m_portfolio_inputs;
        /// <summary>
        /// Shared result block: each Calculate method writes one of its fields through a pointer,
        /// and PopulateResultColumn reads the same field. Activation sets it to null, so it must
        /// point at a result struct again before any Calculate or Populate step dereferences it.
        /// </summary>
        ResultStruct* m_results;
        /// <summary>
        /// Weights passed to CalculateAbsMCVaR and CalculateAbsMCCVaR in the empirical paths;
        /// activation resets it to null.
        /// </summary>
        mwArray* m_weights;
        public enum RESULT_ROWS_EXTRA_INFO
        {
            RR_TOTAL_EXTRA_ROWS = 3,
            RR_PORTFOLIO_VAR = 0,
            RR_BLANK_LINES = 2
        };
        /// <summary>
        /// Indices into m_grd_results.RootTable.Columns; RC_RESULT and RC_COMPONENT are the columns
        /// whose captions, tooltips and values the methods below rewrite.
        /// </summary>
        public enum RESULT_COLUMNS
        {
            RC_NAME = 0,
            RC_RESULT = 1,
            RC_WEIGHT = 2,
            RC_COMPONENT = 3
        };
        public enum QUICK_SUMMARY_COLUMNS
        {
            QS_ROW_TITLE = 0,
            QS_ABS = 1,
            QS_REL = 2,
            QS_REL2 = 3,
            QS_COL_COUNT = 4
        };
        public enum QUICK_SUMMARY_ROWS
        {
            QS_RETURN = 0,
            QS_RISK = 1,
            QS_AVERSION = 2,
            QS_ROW_COUNT = 3
        };
        /// <summary>
        /// Positions of the items in the analysis-method button bar; the code compares
        /// SelectedItem.Index with these, and activation selects item 0, which is ANALYTIC.
        /// </summary>
        public enum ANALYSIS_ITEMS
        {
            ANALYTIC = 0,
            SIMULATION = 1
        };
		#endregion
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		private void Form1_Load(object sender, System.EventArgs e) {
            
		}

        /// <summary>
        /// Creates the module wrapper that routes activation and report events to this form, and
        /// sets control defaults. The path-count step of 1000 set here is overwritten by
        /// DoOnFormActivated, which sets both the minimum and the step from the document's data
        /// frequency.
        /// </summary>
        public void CustomInit() {
            FormAssetLevelRiskAnalysis.m_bm_form_asset_level_risk_analysis = new FormAssetLevelRiskAnalysis.BaseModuleFormAssetLevelRiskAnalysis(this);
            m_lbl_delta_symbol.Text = "";
            m_lbl_delta.Text = "Increment: ";
            m_nmr_npaths.Increment = new decimal(1000.0);
            m_nmr_npaths.Maximum = new decimal(100000.0);
            m_loading_from_document = false;

        }

        /// <summary>
        /// Shows the optimal-portfolio controls according to the parametric optimization licence.
        /// When the feature is usable, all six are enabled and visible. When it is not usable but
        /// is a teaser, they are visible but disabled. Otherwise they are disabled and hidden.
        /// </summary>
        public void UpdateLicenseInformation() {
            bool is_feature_enabled;
            bool is_feature_teaser = WPALicenseManager.QueryFeatureIsTeaser(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
            is_feature_enabled = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
                      

            m_rdb_optimal.Enabled = is_feature_enabled;
            m_rdb_optimal_alternative.Enabled = is_feature_enabled;
            m_trk_optimal_portfolios.Enabled = is_feature_enabled;
            m_lbl_minus.Enabled = is_feature_enabled;
            m_lbl_plus.Enabled = is_feature_enabled;
            m_lbl_risk_aversion.Enabled = is_feature_enabled;

            if (!is_feature_enabled) {
                m_rdb_optimal.Visible = is_feature_teaser;
                m_rdb_optimal_alternative.Visible = is_feature_teaser;
                m_trk_optimal_portfolios.Visible = is_feature_teaser;
                m_lbl_minus.Visible = is_feature_teaser;
                m_lbl_plus.Visible = is_feature_teaser;
                m_lbl_risk_aversion.Visible = is_feature_teaser;
            }
            else {
                m_rdb_optimal.Visible = true;
                m_rdb_optimal_alternative.Visible = true;
                m_trk_optimal_portfolios.Visible = true;
                m_lbl_minus.Visible = true;
                m_lbl_plus.Visible = true;
                m_lbl_risk_aversion.Visible = true;
            }
        }

        /// <summary>
        /// Order matters here. The flag goes up before any control is touched, so flag-checking
        /// handlers fired by these updates skip writing back. It drops before RepopulateForm, so
        /// the rebuild runs as a normal update.
        /// </summary>
        public void DoOnFormActivated(ASSET_LEVEL_RISK_ANALYSIS_TYPE type) {
            m_loading_from_document = true;
            m_weights = null;
            m_results = null;
            
            // Activation always starts in the first button-bar item, index 0, which is ANALYTIC.
            m_bbr_analysis_method.SelectedItem = m_bbr_analysis_method.Groups[0].Items[0];            
            
            m_init_charts = true;
            EnableDisableControls();
            UpdateSimulationParametersFromDocument();
            
            // Radio captions are read from the document's portfolio names on each activation, so a
            // renamed portfolio shows its new name.
            m_rdb_current.Text = BinaryDocumentMirror.Instance().GetPortfolioName((int)PORTFOLIO.PORTFOLIO_CURRENT);
            m_rdb_benchmark1.Text = BinaryDocumentMirror.Instance().GetPortfolioName((int)PORTFOLIO.PORTFOLIO_BENCHMARK_1);
            m_rdb_benchmark2.Text = BinaryDocumentMirror.Instance().GetPortfolioName((int)PORTFOLIO.PORTFOLIO_BENCHMARK_2);
            m_loading_from_document = false;
            RepopulateForm(type);
            // Set after the rebuild; a threshold then shows four decimals, e.g. 0.0500 rather than
            // 0.05.
            m_nmr_threshold.DecimalPlaces = 4;
        }

        /// <summary>
        /// Sets the path-count bounds from the document's data frequency before delegating. A
        /// frequency of 252 allows as few as 50 paths in steps of 100, and any other value needs at
        /// least 1000 in steps of 1000. The bounds come first because
        /// UpdateSimulationParametersFromDocument, reached through the overload, writes the stored
        /// count into this control, and NumericUpDown throws for a Value outside Minimum..Maximum.
        /// </summary>
        public void DoOnFormActivated() {
            if (BinaryDocumentMirror.Instance().GetDataFrequency() == 252)
            {
                m_nmr_npaths.Minimum = new decimal(50.0);
                m_nmr_npaths.Increment = new decimal(100.0);
            }
            else
            {
                m_nmr_npaths.Minimum = new decimal(1000.0);
                m_nmr_npaths.Increment = new decimal(1000.0);
            }
            DoOnFormActivated(HelperAssetLevelRiskAnalysis.Instance().GetAssetLevelRiskAnalysisType());
        }

        public void DoOnFormDeActivate() {
            
        }

        public void RepopulateForm() {
            RepopulateForm(HelperAssetLevelRiskAnalysis.Instance().GetAssetLevelRiskAnalysisType());
        }

        /// <summary>
        /// Checks the radio that matches a given selection. None clears the current, benchmark and
        /// optimal radios. Any value not listed leaves the radios as they are and resets the
        /// HelperPortfolioAnalysis selection to None.
        /// </summary>
        public void SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type) {
            switch (type) {
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None:
                    m_rdb_current.Checked = false;
                    m_rdb_benchmark1.Checked = false;
                    m_rdb_benchmark2.Checked = false;
                    m_rdb_optimal.Checked = false;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
                    m_rdb_current.Checked = true;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
                    m_rdb_benchmark1.Checked = true;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
                    m_rdb_benchmark2.Checked = true;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:
                    m_rdb_optimal.Checked = true;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
                    m_rdb_optimal_alternative.Checked = true;
                    break;
                default:
                    HelperPortfolioAnalysis.Instance().SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None);
                    break;
            }


        }

        /// <summary>
        /// Accepts the order only within the track bar's range. For a bar spanning 1 to 10 that
        /// currently shows 3, a request for 15 leaves the bar at 3 and stores 3 as the helper's
        /// display order, so helper and bar agree.
        /// </summary>
        public void SelectOptimalPortfolioDisplayOrder(int display_order) {

            if (display_order >= m_trk_optimal_portfolios.Minimum && display_order <= m_trk_optimal_portfolios.Maximum)
                m_trk_optimal_portfolios.Value = display_order;
            else 
                HelperAssetLevelRiskAnalysis.Instance().SetOptimalPortfolioDisplayOrder(m_trk_optimal_portfolios.Value);

        }

        /// <summary>
        /// Checks the radio for a given risk measure; None clears all three, and a type not listed
        /// leaves the radios unchanged.
        /// </summary>
        public void SelectRiskAnalysisPortfolios(ASSET_LEVEL_RISK_ANALYSIS_TYPE type) {
            switch (type ) {
                case ASSET_LEVEL_RISK_ANALYSIS_TYPE.None:
                    m_rdb_var.Checked = false;
                    m_rdb_c_risk_budget.Checked = false;
                    m_rdb_risk_budget.Checked = false;
                    break;
                case ASSET_LEVEL_RISK_ANALYSIS_TYPE.VARSensitivty:
                    m_rdb_var.Checked = true;
                    break;
                case ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget:
                    m_rdb_risk_budget.Checked = true;
                    break;
                case ASSET_LEVEL_RISK_ANALYSIS_TYPE.CRiskBudget:
                    m_rdb_c_risk_budget.Checked = true;
                    break;                                
            }
        }

        /// <summary>
        /// Analytic path: per-asset sensitivities go into var_sensitivity, and portfolio absolute
        /// VaR goes into portfolio, both over the yearly operational time horizon held in the asset
        /// inputs. This needs the input pointers stored by the Populate methods and a non-null
        /// m_results.
        /// </summary>
        public void CalculateAnalyticalVaRSensitivityResults() {
            HelperAssetLevelRiskAnalysis.Instance().CalculateVarSensitivity(&m_results->var_sensitivity, m_inputs);
            HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsVAR(&m_results->portfolio, m_portfolio_inputs, 
                m_inputs->yearly_operational_time_horizon);
        }

        /// <summary>
        /// Sample-based counterpart of the analytic step. The portfolio figure comes from
        /// CalculateAbsMCVaR with m_weights and the threshold taken from the portfolio inputs. It
        /// is the body of the thread built below, so it closes the status window itself; the null
        /// check covers the case where no status form exists.
        /// </summary>
        public void CalculateEmpiricalVaRSensitivityResults() {
            HelperAssetLevelRiskAnalysis.Instance().CalculateSampleVaRSensitivity(&m_results->var_sensitivity, m_inputs);
            HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCVaR(&m_results->portfolio, m_weights, *m_portfolio_inputs,
                m_inputs->yearly_operational_time_horizon, m_portfolio_inputs->threshold);
            if (FormStatus.Instance() != null) FormStatus.Instance().CloseStatus();
        }

        /// <summary>
        /// Wraps the empirical step in a normal-priority thread and hands it, with its progress
        /// message, to FormStatus.ShowStatusTimer; nothing here starts or joins the thread.
        /// </summary>
        public void CalculateEmpiricalVaRSensitivityResultsThread() {
            Thread t = new Thread(new ThreadStart(this.CalculateEmpiricalVaRSensitivityResults));
            t.Priority = ThreadPriority.Normal;
            FormStatus.Instance().ShowStatusTimer(t, "Calculating results...");
        }

        /// <summary>
        /// Fills the result column with VaR sensitivities for the document's instrument count. The
        /// input pointers go into fields before any calculation, because the Calculate steps, one
        /// of them on another thread, read them from the fields rather than from parameters.
        /// </summary>
        public void PopulateResultSummaryWithVARSensitivityAnalysis(HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs* inputs, 
            HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs* portfolio_inputs) {
            //reset the column headers
            m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_RESULT].Caption = "Sensitivity";

            //get the number of instruments
            int num_instruments = DocumentNavigation.GetNumInstruments();

            m_inputs = inputs;
            m_portfolio_inputs = portfolio_inputs;

            bool simulation_option = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
            // In simulation mode the empirical figures are recomputed only when
            // CheckSimulationSavedMatchCurrent reports that the saved simulation matches these
            // inputs. Otherwise no calculation runs, and the grid below shows the empty results
            // RepopulateForm left in m_results.
            bool results_up_to_date = CheckSimulationSavedMatchCurrent(*inputs);
            if (simulation_option ) {
                if (results_up_to_date) {
                    CalculateEmpiricalVaRSensitivityResultsThread();
                }
            }
            else {

                CalculateAnalyticalVaRSensitivityResults();
            }
              
            //fill in the results grid
            PopulateResultColumn(RESULT_COLUMNS.RC_RESULT, &m_results->var_sensitivity, (uint) num_instruments);         
        }

        /// <summary>
        /// Analytic risk budget: fills risk_budget and risk_budget_attribution, then portfolio
        /// absolute VaR. The two result columns of the risk-budget view are read from the first two
        /// fields.
        /// </summary>
        public void CalculateAnalyticalRiskBudgetResults() {
            HelperAssetLevelRiskAnalysis.Instance().CalculateRiskBudget(&m_results->risk_budget, m_inputs);
            HelperAssetLevelRiskAnalysis.Instance().CalculateRiskBudgetAttribution(&m_results->risk_budget_attribution, m_inputs);
            HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsVAR(&m_results->portfolio, m_portfolio_inputs,
                m_inputs->yearly_operational_time_horizon);
        }

        /// <summary>
        /// Sample-based risk budget and attribution, plus CalculateAbsMCVaR for the portfolio; it
        /// closes the status window when done, because it is the body of the thread below.
        /// </summary>
        public void CalculateEmpiricalRiskBudgetResults() {
            HelperAssetLevelRiskAnalysis.Instance().CalculateSampleRiskBudget(&m_results->risk_budget, m_inputs);
            HelperAssetLevelRiskAnalysis.Instance().CalculateSampleRiskBudgetAttribution(&m_results->risk_budget_attribution, m_inputs);
            HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCVaR(&m_results->portfolio, m_weights, *m_portfolio_inputs,
                m_inputs->yearly_operational_time_horizon, m_portfolio_inputs->threshold);
            if (FormStatus.Instance() != null) FormStatus.Instance().CloseStatus();
        }

        /// <summary>
        /// Same thread hand-off as the sensitivity path, using the empirical risk-budget step as
        /// the thread body.
        /// </summary>
        public void CalculateEmpiricalRiskBudgetResultsThread() {
            Thread t = new Thread(new ThreadStart(this.CalculateEmpiricalRiskBudgetResults));
            t.Priority = ThreadPriority.Normal;
            FormStatus.Instance().ShowStatusTimer(t, "Calculating results...");
        }

        /// <summary>
        /// Same flow as the VaR sensitivity view, but it fills two columns: the asset risk budget
        /// under the caption "Asset" and its attribution under "% of Portfolio".
        /// </summary>
        public void PopulateResultSummaryWithRiskBudgetAnalysis(HelperAssetLevelRiskAnalysis.CommonAssetLevelRiskInputs* inputs, 
            HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs* portfolio_inputs) {
            //reset the column headers
            m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_RESULT].Caption = "Asset";
            m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_COMPONENT].Caption = "% of Portfolio";
            

            //get the number of instruments
            int num_instruments = DocumentNavigation.GetNumInstruments();

            m_inputs = inputs;
            m_portfolio_inputs = portfolio_inputs;
            bool simulation_option = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
            bool results_up_to_date = this.CheckSimulationSavedMatchCurrent(*inputs);
            if (simulation_option) {
                if ( results_up_to_date ){
                        this.CalculateEmpiricalRiskBudgetResultsThread();                    
                }

            }
            else {
                CalculateAnalyticalRiskBudgetResults();
            }

            //fill in the results grid
            PopulateResultColumn(RESULT_COLUMNS.RC_RESULT, &m_results->risk_budget, (uint) num_instruments);
            // Attribution lands in RC_COMPONENT, whose header tooltip describes it as the percent
            // of portfolio value at risk attributed to a component.
            PopulateResultColumn(RESULT_COLUMNS.RC_COMPONENT, &m_results->risk_budget_attribution, (uint) num_instruments);
        }

        /// <summary>
        /// The continuous variant writes asset figures to specific_risk_budget rather than
        /// risk_budget, reuses risk_budget_attribution, and computes the portfolio figure with
        /// CalculateAbsCVAR instead of CalculateAbsVAR.
        /// </summary>
        public void CalculateAnalyticalContinuousRiskBudgetResults() {
            HelperAssetLevelRiskAnalysis.Instance().CalculateContinuousRiskBudget(&m_results->specific_risk_budget, m_inputs);
            HelperAssetLevelRiskAnalysis.Instance().CalculateContinuousRiskBudgetAttribution(&m_results->risk_budget_attribution, m_inputs);
            HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsCVAR(&m_results->portfolio, m_portfolio_inputs, 
                m_inputs->yearly_operational_time_horizon);
        }

        /// <summary>
        /// Sample-based continuous risk budget and attribution, plus CalculateAbsMCCVaR for the
        /// portfolio; it closes the status window as the thread body below.
        /// </summary>
        public void CalculateEmpiricalContinuousRiskBudgetResults() {
            HelperAssetLevelRiskAnalysis.Instance().CalculateSampleContinuousRiskBudget(&m_results->specific_risk_budget, m_inputs);
            HelperAssetLevelRiskAnalysis.Instance().CalculateSampleContinuousRiskBudgetAttribution(&m_results->risk_budget_attribution, m_inputs);
            HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCCVaR(&m_results->portfolio, m_weights, *m_portfolio_inputs,
                m_inputs->yearly_operational_time_horizon, m_portfolio_inputs->threshold);
            if (FormStatus.Instance() != null) FormStatus.Instance().CloseStatus();
        }

        /// <summary>
        /// Hands the empirical continuous step, as a normal-priority thread, to
        /// FormStatus.ShowStatusTimer.
        /// </summary>
        public void CalculateEmpiricalContinuousRiskBudgetResultsThread() {
            Thread t = new Thread(new ThreadStart(this.CalculateEmpiricalContinuousRiskBudgetResults));
            t.Priority = ThreadPriority.Normal;
            FormStatus.Instance().ShowStatusTimer(t, "Calculating results...");
        }

        /// <summary>
        /// The radio's Tag must hold integer text for a PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO
        /// value, e.g. a Tag of "2" selects the member whose value is 2. The Checked test means
        /// only the newly checked radio stores and repopulates, not the one being unchecked.
        /// </summary>
        public void DoOnPortfolioSelectionChange(object sender) {
            if (!m_loading_from_document) {
                UIRadioButton rdb = sender as UIRadioButton;
                if (rdb != null && rdb.Checked) {
                    object radiobutton_option = rdb.Tag;
                    HelperAssetLevelRiskAnalysis.Instance().SetSelectedPortfolio((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)(Convert.ToInt16(radiobutton_option.ToString())));
                    RepopulateForm();
                }
            }
        }

        /// <summary>
        /// Stores the track bar position as the optimal display order; the form is rebuilt only
        /// while the optimal-alternative radio is checked.
        /// </summary>
        public void DoOnOptimalDisplayOrderChanged() {
            if (!m_loading_from_document) {
                HelperAssetLevelRiskAnalysis.Instance().SetOptimalPortfolioDisplayOrder(m_trk_optimal_portfolios.Value);
                if (m_rdb_optimal_alternative.Checked) {
                    RepopulateForm();
                }
            }
        }

        /// <summary>
        /// First enables the parameter inputs and hides the increment controls. Then, for a user
        /// change that leaves a radio checked, it stores the new measure and repopulates. Tooltips
        /// and increment visibility are then set from the measure stored in the helper, not from
        /// the sender, so they also follow a document load; only VARSensitivty shows the increment
        /// input.
        /// </summary>
        public void DoOnRiskMeasureChange(object sender) {
            m_nmr_time_horizon.Enabled = true;
            m_nmr_portfolio_value.Enabled = true;
            m_nmr_threshold.Enabled = true;

            m_lbl_delta.Visible = false;
            m_lbl_delta_symbol.Visible = false;
            m_nmr_delta.Visible = false;

            if (!m_loading_from_document) {
                UIRadioButton rdb = sender as UIRadioButton;
                if (rdb != null && rdb.Checked) {
                    object radiobutton_option = rdb.Tag;
                    HelperAssetLevelRiskAnalysis.Instance().SetAssetLevelRiskAnalysisType((ASSET_LEVEL_RISK_ANALYSIS_TYPE)(Convert.ToInt16(radiobutton_option.ToString())));
                    RepopulateForm();
                }
            }

            m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_RESULT].HeaderToolTip = "Value at risk of one component taken in isolation";            
            m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_COMPONENT].HeaderToolTip = "Percent of portfolio value at risk attributed to a component";

            if (HelperAssetLevelRiskAnalysis.Instance().GetAssetLevelRiskAnalysisType() == ASSET_LEVEL_RISK_ANALYSIS_TYPE.VARSensitivty) {
                m_lbl_delta.Visible = true;
                m_lbl_delta_symbol.Visible = true;
                m_nmr_delta.Visible = true;
                m_grd_results.RootTable.Columns[(int)RESULT_COLUMNS.RC_RESULT].HeaderToolTip = "Component value at risk sensitivity to increment change";
            }
        }

        /// <summary>
        /// Copies the four numeric inputs to the helper in the order time horizon, portfolio value,
        /// threshold, increment. Each decimal becomes a double, e.g. a threshold showing 0.0500
        /// passes 0.05.
        /// </summary>
        public void DoOnAnalysisParamsChange() {
            if (!m_loading_from_document) {
                decimal nmr_time_horizon_value = m_nmr_time_horizon.Value;
                double time_horizon = Convert.ToDouble(nmr_time_horizon_value);

                decimal nmr_portfolio_value = m_nmr_portfolio_value.Value;
                double portfolio_value = Convert.ToDouble(nmr_portfolio_value);

                decimal nmr_threshold_value = m_nmr_threshold.Value;
                double threshold = Convert.ToDouble(nmr_threshold_value);

                decimal nmr_delta_value = m_nmr_delta.Value;
                double delta = Convert.ToDouble(nmr_delta_value);

                HelperAssetLevelRiskAnalysis.Instance().SetRiskParameters(time_horizon, portfolio_value, threshold, delta);
                RepopulateForm();
            }
        }

        /// <summary>
        /// Path count, its label, the run button and the method combo are enabled exactly when the
        /// simulation item is selected. This handler does not check m_loading_from_document, so it
        /// repopulates whatever the flag's state.
        /// </summary>
        public void DoOnAnalysisMethodChange(object sender) {
            bool simulation_option = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
            m_nmr_npaths.Enabled = simulation_option;
            m_lbl_npaths.Enabled = simulation_option;
            m_btn_runsimulation.Enabled = simulation_option;
            m_cbx_simulation_method.Enabled = simulation_option;

            RepopulateForm();
        }

        /// <summary>
        /// Hands a thread running DoOnSimulationRunClickThread to FormStatus.ShowStatusTimer, then
        /// repopulates once that call returns.
        /// </summary>
        public void DoOnSimulationRunClick() {
            Thread t = new Thread(new ThreadStart(this.DoOnSimulationRunClickThread));
            t.Priority = ThreadPriority.Normal;
            FormStatus.Instance().ShowStatusTimer(t, "Performing Monte-Carlo simulation...");

            RepopulateForm();
        }

        /// <summary>
        /// Same pattern for the bootstrap run, with DoOnBootstrapRunClickThread as the thread body.
        /// </summary>
        public void DoOnBootstrapRunClick() {
            Thread t = new Thread(new ThreadStart(this.DoOnBootstrapRunClickThread));
            t.Priority = ThreadPriority.Normal;
            FormStatus.Instance().ShowStatusTimer(t, "Performing bootstrap simulation...");

            RepopulateForm();
        }

        /// <summary>
        /// The document's simulation method value is used directly as the combo index, so the combo
        /// items must follow that enum's order. The path count must lie within the bounds set on
        /// activation.
        /// </summary>
        public void UpdateSimulationParametersFromDocument() {
            m_cbx_simulation_method.SelectedIndex = (int)HelperSimulation.Instance().GetSimulationMethodFromDocument();
            decimal nmr_npaths = Convert.ToDecimal(HelperSimulation.Instance().GetNumberOfSimulationPathsFromDocument());
            m_nmr_npaths.Value = nmr_npaths;

            // Under activation, item 0 (ANALYTIC) is selected just before this runs, so the time
            // horizon is read here only when the method is called with the simulation item
            // selected.
            if (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION) {
                decimal time_horizon = Convert.ToDecimal(HelperAssetLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument());
                m_nmr_time_horizon.Value = time_horizon;
            }
        }


        /// <summary>
        /// Registers this form's data-initialize and report-start callbacks on the report object;
        /// no report data is produced in this method.
        /// </summary>
        protected void DoOnGenerateReport(WPAReportsBaseClass rpt) {
            WPAReportsBaseClass.OnReportStartHandler start_handler;
            WPAReportsBaseClass.OnDataInitializeHandler initialize_handler = new WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler);
            rpt.SetOnDataInitializeHandler(initialize_handler);
            start_handler = new WPAReportsBaseClass.OnReportStartHandler(OnReportStartHandler);
            rpt.SetOnReportStartHandler(start_handler);
        }

        protected void OnReportStartHandler(WPAReportsBaseClass rpt) {
            // Any report type other than CONTINUOUS_RISK_BUDGETS and VAR_SENSITIVITIES is labelled as risk budgets.
            // Each report shows its measure: the radio is chosen and the step computes it, on the
            // form's thread (the builder calls this from its own while the status window shows).
            string report_name = "Risk Budgets";
            UIRadioButton measure = m_rdb_risk_budget;
            if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.CONTINUOUS_RISK_BUDGETS) {
                    report_name = "Continuous Risk Budgets";
                    measure = m_rdb_c_risk_budget;
            }
            else if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.VAR_SENSITIVITIES ) {
                report_name = "VaR Sensitivities";
                measure = m_rdb_var;
            }

            // The status message is updated from the calling thread before the radio change is
            // marshalled.
            if (FormStatus.Instance() != null) FormStatus.Instance().UpdateStatusMessage(String.Format("Generating report ({0}) ...", report_name));
            MethodInvoker choose = delegate { measure.Checked = true; };
            // Invoke is synchronous, so this handler returns only after the measure radio has been
            // checked on the form's thread.
            if (InvokeRequired) Invoke(choose); else choose();
        }

        /// <summary>
        /// Maps the helper's selected portfolio to a display name. An optimal alternative gets its
        /// display order appended, e.g. order 3 gives "Optimal Alternative 3". None, and any value
        /// not listed, gives null.
        /// </summary>
        protected string GetSelectedPortfolioName() {
            string selected_portfolio_name = null;
            switch (HelperAssetLevelRiskAnalysis.Instance().GetSelectedPortfolio()) {
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None:
                    selected_portfolio_name = null;
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
                    selected_portfolio_name = "Current";
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
                    selected_portfolio_name = "Benchmark 1";
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
                    selected_portfolio_name = "Benchmark 2";
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:
                    selected_portfolio_name = "Optimal";
                    break;
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
                    int display_order = HelperAssetLevelRiskAnalysis.Instance().GetOptimalPortfolioDisplayOrder();
                    selected_portfolio_name = String.Format("Optimal Alternative {0}", display_order);
                    break;
            }

            return selected_portfolio_name;
        }

        /// <summary>
        /// Virtual entry points that the module wrapper's activation calls reach; activation
        /// rebuilds the form through DoOnFormActivated.
        /// </summary>
        public virtual void OnFormActivate()
        {
            DoOnFormActivated();
        }

        public virtual void OnFormDeActivate() { 

        }
        public virtual void OnGenerateReport(WPAReportsBaseClass rpt) {
            DoOnGenerateReport(rpt);
        }

        #region Event Handlers
        /// <summary>
        /// Context-menu handlers copy a grid's contents through JanusUtils.HandleCopyTableClick:
        /// the summary grid here and the results grid below.
        /// </summary>
        private void OnResultsSummaryCopyToExcel(object sender, EventArgs e) {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_results_summary, true);
        }

        private void OnCopyResultTableToExcel(object sender, EventArgs e) {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_results, true);
        }

        #region Portfolio Selection
        private void OnPortfolioAnalysisSelectionChanged(object sender, EventArgs e) {
            DoOnPortfolioSelectionChange(sender);
        }

        /// <summary>
        /// The display order is stored before the optimal-alternative radio is checked, so moving
        /// the track bar also switches the analysed portfolio to that alternative.
        /// </summary>
        private void OnOptimalDisplayOrderChanged(object sender, EventArgs e) {
            DoOnOptimalDisplayOrderChanged();
            this.SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative);
        }
        #endregion
	
        #region Parameters
        private void OnRiskParamsChange(object sender, EventArgs e) {
            DoOnAnalysisParamsChange();
        }

        private void OnRiskMeasureChange(object sender, System.EventArgs e) {
            DoOnRiskMeasureChange(sender);                        
        }
        #endregion

        #region Xceed
        /// <summary>
        /// SourceControl is the control the menu was opened on; the as-cast yields null if that is
        /// not a ChartControl, and the result is passed on as it is.
        /// </summary>
        private void OnXceedCopy(object sender, EventArgs e) {
            ChartControl control = m_ctx_xceed.SourceControl as ChartControl;
            HelperXceedCharts.Instance().CopyChartToClipboardThreadSafe(control);
        }
        #endregion

        #region Simulation
        /// <summary>
        /// index stays -1 if reading SelectedIndex throws, and any index other than the two
        /// SimMethod values compared here runs nothing.
        /// </summary>
        private void OnSimulationRunClick(object sender, EventArgs e) {
            int index = -1;
            try {
                index = m_cbx_simulation_method.SelectedIndex;
            }
            catch (Exception) {
            }
            if (index == (int)SimMethod.MONTE_CARLO) 
                DoOnSimulationRunClick();
            else if (index == (int)SimMethod.BOOSTRAP)
                DoOnBootstrapRunClick();
        }

        /// <summary>
        /// Simulation parameter changes, button-bar clicks and combo index changes all go to
        /// DoOnAnalysisMethodChange, so each one refreshes the simulation controls' enabled state
        /// and repopulates.
        /// </summary>
        private void OnSimulationParamsChange(object sender, EventArgs e) {
            DoOnAnalysisMethodChange(sender);
        }
        #endregion
        
        #region Advance Options
        private void OnAnalysisMethodChange(object sender, EventArgs e) {
            DoOnAnalysisMethodChange(sender);
        }

        /// <summary>
        /// Starts the bootstrap run directly, whatever method the combo shows.
        /// </summary>
        private void OnBootstrapRunClick(object sender, EventArgs e) {
            DoOnBootstrapRunClick();
        }
        #endregion

        #endregion

        private void m_pnl_bottom_summary_Click(object sender, EventArgs e) {

        }

        private void OnAnalysisMethodItemClick(object sender, ItemEventArgs e) {
            DoOnAnalysisMethodChange(sender);
        }

        private void OnSimulationMethodIndexChanged(object sender, System.EventArgs e) {
            DoOnAnalysisMethodChange(sender);
        }

        /// <summary>
        /// Evaluated each time the combo is about to drop down, so the row limit follows the
        /// document's current read-only state.
        /// </summary>
        private void OnSimMethodDroppingDown(object sender, System.ComponentModel.CancelEventArgs e) {
            if (BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
            {
                //when estimations are read only make sure the simulation combo
                //displays only the first option
                m_cbx_simulation_method.MaxDropDownItems = 1;
            }
            else
            {
                m_cbx_simulation_method.MaxDropDownItems = 2;
            }
        }

        /// <summary>
        /// Adapter through which BaseModuleControl events reach the form. Activation and
        /// deactivation go through the form's virtual handlers, while report generation calls
        /// DoOnGenerateReport directly.
        /// </summary>
        public class BaseModuleFormAssetLevelRiskAnalysis : BaseModuleControl {
            public FormAssetLevelRiskAnalysis m_form_asset_level_risk_analysis;

            public BaseModuleFormAssetLevelRiskAnalysis(FormAssetLevelRiskAnalysis form) : base(form) {
                m_form_asset_level_risk_analysis = form;
            }

            public override void OnFormActivate() {
                m_form_asset_level_risk_analysis.OnFormActivate();
            }

            public override void OnFormDeActivate() {
                m_form_asset_level_risk_analysis.OnFormDeActivate();
            }

            public override void OnGenerateReport(WPAReportsBaseClass rpt) {
                m_form_asset_level_risk_analysis.DoOnGenerateReport(rpt);
            }
        }

    }
}
