/*
 * Builds the window for portfolio value-at-risk, probability-of-loss and joint probability-of-loss
 * analysis, and passes user choices to the HelperPortfolioLevelRiskAnalysis singleton. Each choice
 * is stored there before the form is repopulated. Activation runs through the nested bridge class
 * into DoOnFormActivated, which resets the result pointers and loads document settings. Handlers
 * return early while m_loading_from_document is set. The Calculate* methods write doubles into
 * unmanaged result blocks at fixed 8-byte offsets. The empirical variants run on worker threads
 * handed to FormStatus, and each closes the status window when it finishes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using AlnoBex;
using RENDALIN;
using VelroRia;
using WPAReports;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Xceed.Chart.Core;
using GridEXFormatStyle = Janus.Windows.GridEX.GridEXFormatStyle;

namespace CyvaNo
{
	/// <summary>
	/// Portfolio level risk analysis (value at risk and related statistics).
	/// </summary>
	public partial class FormPortfolioLevelRiskAnalysis : System.Windows.Forms.Form
	{
		/// <summary>
		/// Column positions of the allocation grid: the name is in column 0 and the allocation in
		/// column 1.
		/// </summary>
		public enum ALLOCATION_COLUMNS
		{
			NAME = 0,
			ALLOCATION = 1
		};
		/// <summary>
		/// Enum values may repeat: ALLOC_NUM_BLANK_LINES and ALLOC_ABS_RISK are both 2, so a switch
		/// or a cast from 2 cannot tell them apart.
		/// </summary>
		public enum ALLOCATION_CONFIG
		{
			ALLOC_NUM_BLANK_LINES = 2,
			ALLOC_ABS_RETURN = 1,
			ALLOC_ABS_RISK = 2,
			ALLOC_REL_RETURN = 3,
			ALLOC_REL_RISK = 4,
			ALLOC_REL_RETURN2 = 5,
			ALLOC_REL_RISK2 = 6,
			ALLOC_TOTAL_EXTRA_ROWS = 8			
		};
		/// <summary>
		/// Compared against m_bbr_analysis_method.SelectedItem.Index, so the button order in that
		/// bar must match these values: item 0 is analytic and item 1 is simulation.
		/// </summary>
		public enum ANALYSIS_ITEMS
		{
			ANALYTIC = 0,
			SIMULATION = 1
		};
		/// <summary>
		/// RSR_ROW_COUNT is not a row itself; it takes the next value, 2, which is the number of
		/// rows listed before it.
		/// </summary>
		public enum RESULTS_SUMMARY_ROWS
		{
			RSR_END_OF_HORIZON,
			RSR_WITHIN_HORIZON,
			RSR_ROW_COUNT
		};
		/// <summary>
		/// Implicit values run from 0 for the title column to 4 for RSC_SINGLE.
		/// </summary>
		public enum RESULTS_SUMMARY_COLS
		{
			RSC_ROW_TITLE,
			RSC_ABSOLUTE,
			RSC_RELATIVE,
			RSC_JOINT,
			RSC_SINGLE
		};
		
        /// <summary>
        /// Forwards module lifecycle and report events from BaseModuleControl to the owning form,
        /// so the form's activation, deactivation and report code runs when the host raises these
        /// events.
        /// </summary>
        public class BaseModuleFormPortfolioLevelRiskAnalysis : BaseModuleControl
        {
            /// <summary>
            /// The form that every override forwards to; it is set once in the constructor.
            /// </summary>
            public FormPortfolioLevelRiskAnalysis m_form_portfolio_level_risk_analysis;

            public BaseModuleFormPortfolioLevelRiskAnalysis(FormPortfolioLevelRiskAnalysis form)
                : base(form)
            {
                m_form_portfolio_level_risk_analysis = form;
            }

            public override void
            OnFormActivate()
            {
                m_form_portfolio_level_risk_analysis.OnFormActivate();
            }

            public override void
            OnFormDeActivate()
            {
                m_form_portfolio_level_risk_analysis.OnFormDeActivate();
            }

			public override void
			OnGenerateReport(WPAReportsBaseClass rpt)
			{
				// Calls DoOnGenerateReport directly, not the form's virtual OnGenerateReport.
				m_form_portfolio_level_risk_analysis.DoOnGenerateReport(rpt);
			}
        };

		/// <summary>
		/// Static, so it holds the bridge of the most recently constructed form; each CustomInit
		/// replaces it.
		/// </summary>
		public static BaseModuleFormPortfolioLevelRiskAnalysis m_bm_portfolio_level_risk_analysis = null;

		private System.Data.DataColumn dataColumn5;
		private System.Windows.Forms.NumericUpDown m_nmr_relative_loss;
		private System.Windows.Forms.Label m_lbl_relative_loss;
		private System.Windows.Forms.NumericUpDown m_nmr_absolute_loss;
		private System.Windows.Forms.Label m_lbl_absolute_loss;
		private System.Windows.Forms.NumericUpDown m_nmr_portfolio_value;
		private System.Windows.Forms.Label m_lbl_portfolio_value;
		private System.Windows.Forms.NumericUpDown m_nmr_time_horizon;
		private System.Windows.Forms.Label m_lbl_time_horizon;
		private System.Windows.Forms.Label label4;
		private System.Data.DataSet m_dts_results_summary;
		private System.Data.DataTable m_tbl_results_summary;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Windows.Forms.NumericUpDown m_nmr_var_threshold;
		private Janus.Windows.GridEX.GridEX m_grd_results_summary;
		private Label m_lbl_var_threshold;
		private ToolTip m_tip_portfolio_risk_analysis;
		private Janus.Windows.ButtonBar.ButtonBar m_bbr_jpol_control;
		private ContextMenu m_ctx_results_summary;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private ContextMenu m_ctx_xceed;
		private NumericUpDown m_nmr_npaths;
		private Label m_lbl_npaths;
		private Janus.Windows.UI.Dock.UIPanelManager m_pnl_mgr_portfolio_level_risk_analysis;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_result;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_summary;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_summaryContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_chart;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_chartContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_portfolio;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_portfolioContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_main;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_measure_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_risk_measure;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_risk_measureContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_parameters_config;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_parameters_configContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_analysis_method;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_analysis_methodContainer;
		private Panel panel1;
		private Panel panel3;
		private Panel panel4;
		private Panel panel6;
		private Janus.Windows.ButtonBar.ButtonBar m_bbr_analysis_method;
		private Janus.Windows.EditControls.UIButton m_btn_runsimulation;
		private Janus.Windows.EditControls.UIComboBox m_cbx_simulation_method;
		private Xceed.Chart.ChartControl m_xcd_portfolio_risk_analysis;
		private DataTable m_tbl_allocations;
		private DataColumn dataColumn6;
		private DataColumn dataColumn7;
		private GridEX m_grd_attributes;
		private ContextMenu m_ctx_allocation_grid;
		private MenuItem menuItem3;
		private Panel m_pnl_line;
		private Panel m_pnl_line2;
		private UIRadioButton m_rdb_jprob_of_loss;
		private UIRadioButton m_rdb_prob_of_loss;
		private UIRadioButton m_rdb_var;
		private Panel panel5;
		private UIRadioButton m_rdb_benchmark1;
		private UIRadioButton m_rdb_benchmark2;
		private UIRadioButton m_rdb_optimal_alternative;
		private UIRadioButton m_rdb_optimal;
		private UIRadioButton m_rdb_current;
		private Label m_lbl_risk_aversion;
		private Label m_lbl_minus;
		private TrackBar m_trk_optimal_portfolios;
		private Label m_lbl_plus;
		private Panel panel2;
		private System.ComponentModel.IContainer components;
        public static int x_limit = 0;
		public static int z_limit = 0;
		
		/// <summary>
		/// Guard flag: while true, the selection, parameter and display-order handlers skip writing
		/// to the helper and skip repopulating, so that setting controls from code does not feed
		/// back into the stored state.
		/// </summary>
		public bool m_loading_from_document;
		/// <summary>
		/// Unmanaged array handles created anew on each activation by mwCommon.CreatePointer.
		/// </summary>
		public unsafe mwArray* m_jpol_mesh;
		public unsafe mwArray* m_mesh_index_x;
		public unsafe mwArray* m_mesh_index_z;
		public bool m_is_simulation; // (or else it is analytical)

		// pointers to results, inputs etc
		unsafe private VaRResults* m_var_results;
		unsafe private POLResults* m_pol_results;
		unsafe private JPOLResults* m_jpol_results;
		/// <summary>
		/// The empirical VaR code reads the first two doubles of this block by value; the other
		/// calculations pass the whole pointer on.
		/// </summary>
		unsafe private HelperPortfolioLevelRiskAnalysis.CommonPortfolioLevelRiskInputs* m_inputs;
		/// <summary>
		/// The confidence level passed to every VaR and CVaR calculation.
		/// </summary>
		private double m_confidence;
		private double m_abs_loss;
		private double m_rel_loss;
		private bool m_use_sample_series;
		private bool m_match;
		/// <summary>
		/// Weight array passed to the Monte-Carlo calculations and to the analytic joint
		/// calculation; it is cleared to null on activation.
		/// </summary>
		unsafe private mwArray* m_weights;

		// constructor and initializer functions
		public FormPortfolioLevelRiskAnalysis()
		{
			// CustomInit runs after InitializeComponent because it configures m_nmr_npaths, which
			// must already exist.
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void Form1_Load(object sender, EventArgs e)
		{
		}

		public void CustomInit()
		{
			// Registers this form with the host through the static bridge field.
			m_bm_portfolio_level_risk_analysis = new BaseModuleFormPortfolioLevelRiskAnalysis(this);
			// Increment and Maximum set here are defaults; DoOnFormActivated() later overrides
			// Increment and Minimum according to the data frequency.
			m_nmr_npaths.Increment = new decimal(1000.0);
			m_nmr_npaths.Maximum = new decimal(100000.0);
			m_loading_from_document = false;			
		}

		/// <summary>
		/// Sets what the user can reach in the optimal-portfolio controls from the
		/// PARAMETRIC_OPTIMIZATION license feature.
		/// </summary>
		public void UpdateLicenseInformation()
		{
			bool ok_to_use = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
			bool is_teaser = WPALicenseManager.QueryFeatureIsTeaser(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
			
			m_rdb_optimal.Enabled = ok_to_use;
			m_rdb_optimal_alternative.Enabled = ok_to_use;
			m_trk_optimal_portfolios.Enabled = ok_to_use;
			m_lbl_minus.Enabled = ok_to_use;
			m_lbl_plus.Enabled = ok_to_use;
			m_lbl_risk_aversion.Enabled = ok_to_use;
			
			// Unlicensed controls stay disabled. They remain visible only in teaser mode, so a
			// teaser shows them greyed out and otherwise they are hidden.
			if (ok_to_use == false)
			{
				m_rdb_optimal.Visible = is_teaser;
				m_rdb_optimal_alternative.Visible = is_teaser;
				m_trk_optimal_portfolios.Visible = is_teaser;
				m_lbl_minus.Visible = is_teaser;
				m_lbl_plus.Visible = is_teaser;
				m_lbl_risk_aversion.Visible = is_teaser;
			}
			else
			{
				m_rdb_optimal.Visible = true;
				m_rdb_optimal_alternative.Visible = true;
				m_trk_optimal_portfolios.Visible = true;
				m_lbl_minus.Visible = true;
				m_lbl_plus.Visible = true;
				m_lbl_risk_aversion.Visible = true;
			}

			// The second benchmark is always enabled and visible, whatever the license.
			m_rdb_benchmark2.Enabled = true;
			m_rdb_benchmark2.Visible = true;
		}

		/// <summary>
		/// Resets state for a new activation and redraws the form for the given analysis type.
		/// </summary>
		unsafe public void DoOnFormActivated(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			// Results are cleared so that nothing computed under an earlier activation is reused.
			m_var_results = null;
			m_pol_results = null;
			m_jpol_results = null;
			m_weights = null;
			// Selects item 0, the analytic method. UpdateSimulationParametersFromDocument below
			// therefore skips loading the time horizon during activation.
			m_bbr_analysis_method.SelectedItem = m_bbr_analysis_method.Groups[0].Items[0];
			EnableDisableControls();

			// New mesh handles are allocated on every activation.
			m_jpol_mesh = (mwArray*)mwCommon.CreatePointer();
			m_mesh_index_x = (mwArray*)mwCommon.CreatePointer();
			m_mesh_index_z = (mwArray*)mwCommon.CreatePointer();
			// Chart setup comes before RepopulateForm so that the charts are configured before any
			// results are drawn.
			InitializePortfolioRiskAnalysisChart();
			m_xcd_portfolio_risk_analysis.Dock = DockStyle.Fill;
			UpdateSimulationParametersFromDocument();
			RepopulateForm(type);

            // Decimal places are set after repopulating; the numeric controls show four decimals
            // from here on.
            m_nmr_absolute_loss.DecimalPlaces = 4;
			m_nmr_relative_loss.DecimalPlaces = 4;
            m_nmr_var_threshold.DecimalPlaces = 4;

			// Clears the guard so that user edits from now on reach the helper.
			m_loading_from_document = false;
		}

		public void DoOnFormActivated()
		{
			// The path minimum and increment depend on the document's data frequency. With 252 the
			// control allows 50 paths and steps by 100; otherwise it allows 1000 and steps by
			// 1000. These bounds must be in place before the overload below loads the document's
			// path count into m_nmr_npaths.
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
            DoOnFormActivated(HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioLevelRiskAnalysisType());
			// Radio labels use document portfolio indices 1, 2 and 3; GetSelectedPortfolioName
			// uses the same mapping.
			m_rdb_current.Text = BinaryDocumentMirror.Instance().GetPortfolioName(1);
			m_rdb_benchmark1.Text = BinaryDocumentMirror.Instance().GetPortfolioName(2);
			m_rdb_benchmark2.Text = BinaryDocumentMirror.Instance().GetPortfolioName(3);
		}

		// the general, all-encompassing Repopulate() function
		unsafe public void RepopulateForm()
		{
			// Delegates to the typed overload with the analysis type currently stored in the
			// helper.
			RepopulateForm(HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioLevelRiskAnalysisType());
		}		

		/// <summary>
		/// Sets the portfolio radio buttons to match a stored selection. None clears all five
		/// buttons; each other known value checks only its own button.
		/// </summary>
		public void SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
		{
			switch (type)
			{
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None:			m_rdb_current.Checked = false;
																			m_rdb_benchmark1.Checked = false;
																			m_rdb_benchmark2.Checked = false;
																			m_rdb_optimal.Checked = false;
																			m_rdb_optimal_alternative.Checked = false;	break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:			m_rdb_current.Checked = true;			break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:		m_rdb_benchmark1.Checked = true;		break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:		m_rdb_benchmark2.Checked = true;		break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:			m_rdb_optimal.Checked = true;			break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:	m_rdb_optimal_alternative.Checked = true;		break;
				// Any other value resets the selection kept by HelperPortfolioAnalysis to None and
				// leaves the buttons unchanged.
				default:													HelperPortfolioAnalysis.Instance().SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None);			break;
			};
		}

		public void SelectOptimalPortfolioDisplayOrder(int display_order)
		{
			// A value inside the trackbar range moves the bar. For example, with a range of 1 to
			// 10, an order of 4 moves the bar to 4, while an order of 12 leaves the bar where it
			// is.
			if ((display_order >= m_trk_optimal_portfolios.Minimum) && (display_order <= m_trk_optimal_portfolios.Maximum))
			{
				m_trk_optimal_portfolios.Value = display_order;
			}
			else
			{
				// 2007-02-16: if not, we need to update
				// the helper to be compatible with the
				// control minimum/maximum vals:
				HelperPortfolioLevelRiskAnalysis.Instance().SetOptimalPortfolioDisplayOrder(m_trk_optimal_portfolios.Value);
			}
		}

		/// <summary>
		/// Mirrors the stored analysis type onto the three measure radio buttons; None clears all
		/// three.
		/// </summary>
		public void SelectDisplayForEfficentPortfolios(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			switch (type)
			{
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.None:		m_rdb_var.Checked = false;
																	m_rdb_prob_of_loss.Checked = false;
																	m_rdb_jprob_of_loss.Checked = false;	break;
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.VAR:			m_rdb_var.Checked = true;				break;
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.POL:			m_rdb_prob_of_loss.Checked = true;		break;
				case PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.JPOL:		m_rdb_jprob_of_loss.Checked = true;		break;
			};
		}

		/// <summary>
		/// Runs the four analytic VaR calculations synchronously. It writes absolute VaR, relative
		/// VaR, absolute CVaR and relative CVaR to byte offsets 0, 8, 16 and 24 of m_var_results,
		/// which must therefore point at room for four doubles.
		/// </summary>
		unsafe public void CalculateAnalyticalValueAtRiskResults()
		{
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsVAR((double*)m_var_results, m_inputs, m_confidence);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelVAR((double*)((byte*)m_var_results + 8), m_inputs, m_confidence);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsCVAR((double*)((byte*)m_var_results + 16), m_inputs, m_confidence);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelCVAR((double*)((byte*)m_var_results + 24), m_inputs, m_confidence);
		}

		unsafe public void CalculateEmpiricalValueAtRiskResults()
		{
			// The Monte-Carlo variants take the weights and the first two doubles of m_inputs by
			// value instead of the whole inputs pointer. They fill the same four slots in the same
			// order as the analytic method.
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCVaR((double*)m_var_results, m_weights, *(double*)m_inputs, m_confidence, *((double*)m_inputs + 1));
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelMCVaR((double*)((byte*)m_var_results + 8), m_weights, *(double*)m_inputs, m_confidence, *((double*)m_inputs + 1));
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCCVaR((double*)((byte*)m_var_results + 16), m_weights, *(double*)m_inputs, m_confidence, *((double*)m_inputs + 1));
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelMCCVaR((double*)((byte*)m_var_results + 24), m_weights, *(double*)m_inputs, m_confidence, *((double*)m_inputs + 1));

			// This method is the body of a worker thread, so closing the status window is its last
			// step. The check allows for the status window not existing.
			if (FormStatus.Instance() != null)
			{
				FormStatus.Instance().CloseStatus();
			}
		}

		/// <summary>
		/// Does not start the thread itself. The thread and its status text are handed to
		/// FormStatus.ShowStatusTimer, and the worker closes the status window when it is done.
		/// </summary>
		public void CalculateEmpiricalValueAtRiskResultsThread()
		{
			Thread th = new Thread(new ThreadStart(CalculateEmpiricalValueAtRiskResults));
			th.Priority = ThreadPriority.Normal;
			FormStatus.Instance().ShowStatusTimer(th, "Calculating results...");
		}

		/// <summary>
		/// Analytic probability-of-loss slots: absolute POL at 0, relative POL at 8, then the CPOL
		/// variants at 16 and 24. Absolute figures use m_abs_loss and relative ones use m_rel_loss.
		/// </summary>
		unsafe public void CalculateAnalyticalProbabilityOfLossResults()
		{
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsPOL((double*)m_pol_results, m_inputs, m_abs_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelPOL((double*)((byte*)m_pol_results + 8), m_inputs, m_rel_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsCPOL((double*)((byte*)m_pol_results + 16), m_inputs, m_abs_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelCPOL((double*)((byte*)m_pol_results + 24), m_inputs, m_rel_loss);
		}

		unsafe public void CalculateEmpiricalProbabilityOfLossResults()
		{
			// Same four-slot layout as the analytic POL, computed by the Monte-Carlo helpers with
			// m_weights.
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCPOL((double*)m_pol_results, m_weights, m_inputs, m_abs_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelMCPOL((double*)((byte*)m_pol_results + 8), m_weights, m_inputs, m_rel_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCCPOL((double*)((byte*)m_pol_results + 16), m_weights, m_inputs, m_abs_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelMCCPOL((double*)((byte*)m_pol_results + 24), m_weights, m_inputs, m_rel_loss);

			if (FormStatus.Instance() != null)
			{
				FormStatus.Instance().CloseStatus();
			}
		}

		/// <summary>
		/// The worker is launched through ShowStatusTimer, as in the other Thread methods.
		/// </summary>
		public void CalculateEmpiricalProbabilityOfLossResultsThread()
		{
			Thread th = new Thread(new ThreadStart(CalculateEmpiricalProbabilityOfLossResults));
			th.Priority = ThreadPriority.Normal;
			FormStatus.Instance().ShowStatusTimer(th, "Calculating results...");
		}

		/// <summary>
		/// Fills three slots of m_jpol_results: absolute POL, relative POL, then the joint
		/// probability at offset 16, which takes both loss levels together.
		/// </summary>
		unsafe public void CalculateAnalyticalJointProbabilityOfLossResults()
		{
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsPOL((double*)m_jpol_results, m_inputs, m_abs_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelPOL((double*)((byte*)m_jpol_results + 8), m_inputs, m_rel_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateJPOL((double*)((byte*)m_jpol_results + 16), m_weights, m_inputs, m_abs_loss, m_rel_loss);
		}

		unsafe public void CalculateEmpiricalJointProbabilityOfLossResults()
		{
			// Monte-Carlo version of the three joint slots, laid out as in the analytic method.
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateAbsMCPOL((double*)m_jpol_results, m_weights, m_inputs, m_abs_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateRelMCPOL((double*)((byte*)m_jpol_results + 8), m_weights, m_inputs, m_rel_loss);
			HelperPortfolioLevelRiskAnalysis.Instance().CalculateMCJPOL((double*)((byte*)m_jpol_results + 16), m_weights, m_inputs, m_abs_loss, m_rel_loss);

			if (FormStatus.Instance() != null)
			{
				FormStatus.Instance().CloseStatus();
			}
		}

		public void CalculateEmpiricalJointProbabilityOfLossResultsThread()
		{
			Thread th = new Thread(new ThreadStart(CalculateEmpiricalJointProbabilityOfLossResults));
			th.Priority = ThreadPriority.Normal;
			FormStatus.Instance().ShowStatusTimer(th, "Calculating results...");
		}

		/// <summary>
		/// Arguments are column then row, but the cell is indexed Rows[row][col]. A NaN is stored
		/// as DBNull so that the cell shows empty; for example 0.05 is stored as a boxed double,
		/// while double.NaN leaves a null cell.
		/// </summary>
		public void PopulateDataColumn(DataTable tbl, int col, int row, double value)
		{
			object val = System.DBNull.Value;
			
			if (double.IsNaN(value) == false)
			{
				val = value;
			}
			
			tbl.Rows[row][col] = val;
		}

		/// <summary>
		/// Stores the portfolio chosen by a radio button and redraws. The button's Tag must hold an
		/// integer string equal to a PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO value, because it is
		/// parsed with Convert.ToInt16 and cast.
		/// </summary>
		public void DoOnPortfolioSelectionChange(object sender)
		{
			if (m_loading_from_document == false)
			{
				UIRadioButton rdb = sender as UIRadioButton;

				// Only a button that is now checked is acted on; a button reporting that it was
				// cleared is ignored.
				if ((rdb != null) &&
					(rdb.Checked))
				{
					object tag = rdb.Tag;
					
					HelperPortfolioLevelRiskAnalysis.Instance().SetSelectedPortfolio((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)(System.Convert.ToInt16(tag.ToString())));
					RepopulateForm();
				}
			}
		}

		public void DoOnOptimalDisplayOrderChanged()
		{
			if (m_loading_from_document == false)
			{
				// The order is stored even when a different portfolio is selected, so that it is
				// ready when the optimal alternative is chosen.
				HelperPortfolioLevelRiskAnalysis.Instance().SetOptimalPortfolioDisplayOrder(m_trk_optimal_portfolios.Value);

				// 2007-02-16: repopulate only if need be:
				if (m_rdb_optimal_alternative.Checked)
				{
					RepopulateForm();
				}
			}
		}

		/// <summary>
		/// First hides and disables every parameter control, then shows only those the checked
		/// measure needs. VaR needs horizon, portfolio value and threshold. POL needs horizon and
		/// both loss levels, and JPOL needs the same plus the jpol button bar. Later checks only
		/// add controls, so the hide-all step is what removes controls left over from a previous
		/// measure.
		/// </summary>
		public void DoOnAnalysisMeasureChange(object sender)
		{
			m_nmr_time_horizon.Enabled = false;
			m_nmr_portfolio_value.Enabled = false;
			m_nmr_var_threshold.Enabled = false;
			m_nmr_absolute_loss.Enabled = false;
			m_nmr_relative_loss.Enabled = false;
			m_nmr_time_horizon.Visible = false;
			m_nmr_portfolio_value.Visible = false;
			m_nmr_var_threshold.Visible = false;
			m_nmr_absolute_loss.Visible = false;
			m_nmr_relative_loss.Visible = false;
			m_lbl_portfolio_value.Enabled = false;
			m_lbl_time_horizon.Enabled = false;
			m_lbl_var_threshold.Enabled = false;
			m_lbl_absolute_loss.Enabled = false;
			m_lbl_relative_loss.Enabled = false;
			m_lbl_portfolio_value.Visible = false;
			m_lbl_time_horizon.Visible = false;
			m_lbl_var_threshold.Visible = false;
			m_lbl_absolute_loss.Visible = false;
			m_lbl_relative_loss.Visible = false;
			m_bbr_jpol_control.Visible = false;

			if (m_rdb_var.Checked)
			{
				m_nmr_time_horizon.Enabled = true;
				m_nmr_portfolio_value.Enabled = true;
				m_nmr_var_threshold.Enabled = true;
				m_lbl_portfolio_value.Enabled = true;
				m_lbl_time_horizon.Enabled = true;
				m_lbl_var_threshold.Enabled = true;
				m_nmr_time_horizon.Visible = true;
				m_nmr_portfolio_value.Visible = true;
				m_nmr_var_threshold.Visible = true;
				m_lbl_portfolio_value.Visible = true;
				m_lbl_time_horizon.Visible = true;
				m_lbl_var_threshold.Visible = true;
			}
			if (m_rdb_prob_of_loss.Checked)
			{
				m_nmr_time_horizon.Enabled = true;
				m_nmr_absolute_loss.Enabled = true;
				m_nmr_relative_loss.Enabled = true;
				m_lbl_time_horizon.Enabled = true;
				m_lbl_absolute_loss.Enabled = true;
				m_lbl_relative_loss.Enabled = true;
				m_nmr_time_horizon.Visible = true;
				m_nmr_absolute_loss.Visible = true;
				m_nmr_relative_loss.Visible = true;
				m_lbl_time_horizon.Visible = true;
				m_lbl_absolute_loss.Visible = true;
				m_lbl_relative_loss.Visible = true;
			}
			if (m_rdb_jprob_of_loss.Checked)
			{
				m_nmr_time_horizon.Enabled = true;
				m_nmr_absolute_loss.Enabled = true;
				m_nmr_relative_loss.Enabled = true;
				m_lbl_time_horizon.Enabled = true;
				m_lbl_absolute_loss.Enabled = true;
				m_lbl_relative_loss.Enabled = true;
				m_nmr_time_horizon.Visible = true;
				m_nmr_absolute_loss.Visible = true;
				m_nmr_relative_loss.Visible = true;
				m_lbl_time_horizon.Visible = true;
				m_lbl_absolute_loss.Visible = true;
				m_lbl_relative_loss.Visible = true;
				m_bbr_jpol_control.Visible = true;
			}
			// The visibility work above runs even while loading; only the write to the helper and
			// the repopulate are suppressed.
			if (m_loading_from_document == false)
			{
				UIRadioButton rdb = null;
				
				try
				{
					rdb = sender as UIRadioButton;
				}
				catch (Exception)
				{
				}

				if ((rdb != null) &&
					(rdb.Checked))
				{
					// As with portfolio selection, the Tag must parse as an Int16 matching a
					// PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE value.
					object tag = rdb.Tag;

					HelperPortfolioLevelRiskAnalysis.Instance().SetPortfolioLevelRiskAnalysisType((PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE)(System.Convert.ToInt16(tag.ToString())));
					RepopulateForm();
				}
			}
		}

		public void DoOnAnalysisParamsChange()
		{
			if (m_loading_from_document == false)
			{
				// All five values are read and stored together, including those of hidden
				// controls, so the helper always receives a complete parameter set. Each decimal
				// is converted to double.
				double time_horizon = System.Convert.ToDouble(m_nmr_time_horizon.Value);
				double portfolio_value = System.Convert.ToDouble(m_nmr_portfolio_value.Value);
				double var_threshold = System.Convert.ToDouble(m_nmr_var_threshold.Value);
				double abs_loss = System.Convert.ToDouble(m_nmr_absolute_loss.Value);
				double rel_loss = System.Convert.ToDouble(m_nmr_relative_loss.Value);
				HelperPortfolioLevelRiskAnalysis.Instance().SetRiskParameters(time_horizon, portfolio_value, var_threshold, abs_loss, rel_loss);
				RepopulateForm();
			}
		}

		public void DoOnAnalysisMethodChange(object sender)
		{
			// All simulation controls are enabled only when the selected method's index equals
			// SIMULATION, which is 1; any other index disables them.
			m_nmr_npaths.Enabled = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			m_lbl_npaths.Enabled = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			m_btn_runsimulation.Enabled = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			m_cbx_simulation_method.Enabled = (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION);
			RepopulateForm();
		}

		/// <summary>
		/// RepopulateForm is called as soon as ShowStatusTimer returns. The worker thread itself is
		/// handed to FormStatus along with the status text.
		/// </summary>
		public void DoOnSimulationRunClick()
		{
			Thread th = new Thread(new ThreadStart(DoOnSimulationRunClickThread));
			th.Priority = ThreadPriority.Normal;
			FormStatus.Instance().ShowStatusTimer(th, "Performing Monte-Carlo simulation...");
			RepopulateForm();
		}

		public void DoOnBootstrapRunClick()
		{
			Thread th = new Thread(new ThreadStart(DoOnBootstrapRunClickThread));
			th.Priority = ThreadPriority.Normal;
			FormStatus.Instance().ShowStatusTimer(th, "Performing bootstrap simulation...");			
			RepopulateForm();
		}

		/// <summary>
		/// Loads the simulation method and path count from the document into the controls.
		/// NumericUpDown.Value throws ArgumentOutOfRangeException for values outside Minimum and
		/// Maximum, so the document's path count must fit the bounds set on activation.
		/// </summary>
		public void UpdateSimulationParametersFromDocument()
		{
			// The combo's item order must match the simulation method enum returned by the helper,
			// because the enum value is used as the index.
			m_cbx_simulation_method.SelectedIndex = (int)HelperSimulation.Instance().GetSimulationMethodFromDocument();
			decimal nump = System.Convert.ToDecimal(HelperSimulation.Instance().GetNumberOfSimulationPathsFromDocument());
			m_nmr_npaths.Value = nump;
			
			// The time horizon is loaded from the document only when the simulation method is
			// selected.
			if (m_bbr_analysis_method.SelectedItem.Index == (int)ANALYSIS_ITEMS.SIMULATION)
			{
				decimal num = System.Convert.ToDecimal(HelperPortfolioLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument());
				m_nmr_time_horizon.Value = num;
			}
		}

		/// <summary>
		/// Sets up the two charts and raises the loading guard around the jpol button bar
		/// selection. This keeps m_bbr_jpol_control_ItemSelected from pushing parameters while the
		/// chart is being set up, and the saved value of the guard is put back at the end.
		/// </summary>
		public void InitializePortfolioRiskAnalysisChart()
		{
			bool old = m_loading_from_document;
			m_loading_from_document = true;
			m_bbr_jpol_control.SelectedItem = m_bbr_jpol_control.Groups[0].Items[0];
			
			// Both charts start hidden; code that draws results must make the needed one visible.
			Chart c = m_xcd_portfolio_risk_analysis.Charts.GetAt(0);
			Chart d = m_xcd_portfolio_risk_analysis.Charts.GetAt(1);
			c.Visible = false;
			d.Visible = false;
			
			c.Axes.GetAxis(StandardAxis.Depth).SetMajorShowAtWall(ChartWallType.Floor, true);
			m_xcd_portfolio_risk_analysis.Visible = true;
			d.MarginMode = Xceed.Chart.GraphicsCore.MarginMode.Stretch;
			d.Margins = new System.Drawing.RectangleF(0F, 18F, 100F, 70F);

			// add point tooltip
			Xceed.Chart.GraphicsCore.TooltipInteractivityOperation o = new Xceed.Chart.GraphicsCore.TooltipInteractivityOperation();
			o.Active = true;

			m_xcd_portfolio_risk_analysis.InteractivityOperations.Add(o);

			m_loading_from_document = old;
		}

		/// <summary>
		/// Moves the first constant line on the X axis to x_cutoff and the one on the depth axis to
		/// z_cutoff. A visible line is drawn at 80 percent transparency and a hidden one at 100
		/// percent, fully transparent. y_visible controls the depth-axis line. Any exception, such
		/// as a chart without constant lines, is caught and leaves the chart partly updated or
		/// unchanged.
		/// </summary>
		public void UpdateConstantPlanesOnJPOLChart(Chart chart, double x_cutoff, double z_cutoff, bool x_visible, bool y_visible)
		{
			try
			{
				float x_trans = 80.0F;
				float z_trans = 80.0F;
			
				chart.Axes.GetAxis(StandardAxis.PrimaryX).ConstLines[0].Value = x_cutoff;
				chart.Axes.GetAxis(StandardAxis.Depth).ConstLines[0].Value = z_cutoff;

				if (x_visible == false)
				{
					x_trans = 100.0F;
				}
				if (y_visible == false)
				{
					z_trans = 100.0F;
				}
			
				chart.Axes.GetAxis(StandardAxis.PrimaryX).ConstLines[0].FillEffect.SetTransparencyPercent(x_trans);
				chart.Axes.GetAxis(StandardAxis.Depth).ConstLines[0].FillEffect.SetTransparencyPercent(z_trans);
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// Chooses the data-initialize and report-start handlers that match the report's template
		/// type: probability of loss, value at risk or joint probability of loss. Reports of any
		/// other type are left without handlers from this form.
		/// </summary>
		protected void DoOnGenerateReport(WPAReportsBaseClass rpt)
		{
			if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.PROBABILITY_OF_LOSS)
			{
				WPAReportsBaseClass.OnReportStartHandler h;
				WPAReportsBaseClass.OnDataInitializeHandler e;
	
				e = new WPAReportsBaseClass.OnDataInitializeHandler(this.OnPOLReportDataInitializeHandler);
				rpt.SetOnDataInitializeHandler(e);
				h = new WPAReportsBaseClass.OnReportStartHandler(this.OnPOLReportStartHandler);
				rpt.SetOnReportStartHandler(h);
			}
			else if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.VALUE_AT_RISK)
			{
				WPAReportsBaseClass.OnReportStartHandler h;
				WPAReportsBaseClass.OnDataInitializeHandler e;
	
				e = new WPAReportsBaseClass.OnDataInitializeHandler(this.OnVARReportDataInitializeHandler);
				rpt.SetOnDataInitializeHandler(e);
				h = new WPAReportsBaseClass.OnReportStartHandler(this.OnVARReportStartHandler);
				rpt.SetOnReportStartHandler(h);
			}
			else if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.JPOL)
			{
				WPAReportsBaseClass.OnReportStartHandler p;
				WPAReportsBaseClass.OnDataInitializeHandler e;
	
				e = new WPAReportsBaseClass.OnDataInitializeHandler(this.OnJPOLReportDataInitializeHandler);
				rpt.SetOnDataInitializeHandler(e);
				p = new WPAReportsBaseClass.OnReportStartHandler(this.OnJPOLReportStartHandler);
				rpt.SetOnReportStartHandler(p);
			}
		}
		
		/// <summary>
		/// Document portfolio indices 1, 2 and 3 map to Current, Benchmark1 and Benchmark2. The
		/// optimal alternative is named with its display order, so order 3 gives "Optimal
		/// Alternative 3". None, and any value not listed, returns null.
		/// </summary>
		protected String GetSelectedPortfolioName()
		{
			String s = null;

			switch (HelperPortfolioLevelRiskAnalysis.Instance().GetSelectedPortfolio())
			{
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None:					s = null;																					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:					s = BinaryDocumentMirror.Instance().GetPortfolioName(1);									break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:				s = BinaryDocumentMirror.Instance().GetPortfolioName(2);									break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:				s = BinaryDocumentMirror.Instance().GetPortfolioName(3);									break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:					s = "Optimal";																				break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:		int n = HelperPortfolioLevelRiskAnalysis.Instance().GetOptimalPortfolioDisplayOrder();
																					s = String.Format("Optimal Alternative {0}", n);											break;
			}
			
			return s;
		}

		public virtual void
		OnFormActivate()
		{
			DoOnFormActivated();
		}

		public virtual void
		OnFormDeActivate()
		{
			DoOnFormDeActivated();
		}
		
		public virtual void
		OnGenerateReport(WPAReportsBaseClass rpt)
		{
			DoOnGenerateReport(rpt);
		}
		
		/// <summary>
		/// Copies the results summary grid, column headers included, through JanusUtils.
		/// </summary>
		private void
		OnResultsSummaryCopyToExcel(object sender, EventArgs e)
		{
			JanusUtils.HandleCopyTableClick(m_grd_results_summary, /* copy_col_headers */ true);
		}
		
		private void
		OnPortfolioAnalysisSelectionChanged(object sender, EventArgs e)
		{
			DoOnPortfolioSelectionChange(sender);
		}

		/// <summary>
		/// Stores the new display order, then checks the optimal-alternative button. The repopulate
		/// inside DoOnOptimalDisplayOrderChanged happens only if that button was already checked
		/// before this call.
		/// </summary>
		private void
		OnOptimalDisplayOrderChanged(object sender, EventArgs e)
		{
			DoOnOptimalDisplayOrderChanged();
			SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative);
		}

		private void
		OnRiskParamsChange(object sender, EventArgs e)
		{
			DoOnAnalysisParamsChange();
		}

		/// <summary>
		/// Despite its name, this handler routes to the measure change (VaR, POL, JPOL), not to the
		/// analytic/simulation method change.
		/// </summary>
		private void
		OnAnalysisMethodChange(object sender, EventArgs e)
		{
			DoOnAnalysisMeasureChange(sender);
		}

		/// <summary>
		/// Choosing an item in the jpol button bar pushes all risk parameters to the helper and
		/// redraws.
		/// </summary>
		private void
		m_bbr_jpol_control_ItemSelected(object sender, EventArgs e)
		{
			DoOnAnalysisParamsChange();
		}
		
		private void
		OnXceedCopy(object sender, EventArgs e)
		{
			// The chart is taken from the control that opened the context menu, so one menu can
			// serve any chart it is attached to.
			Xceed.Chart.ChartControl c = m_ctx_xceed.SourceControl as Xceed.Chart.ChartControl;
			HelperXceedCharts.Instance().CopyChartToClipboardThreadSafe(c);
		}
		
		private void
		OnAnalysisMethodChanged(object sender, EventArgs e)
		{
			DoOnAnalysisMethodChange(sender);
		}
		
		private void
		OnSimulationParamsChanged(object sender, EventArgs e)
		{
			DoOnAnalysisMethodChange(sender);
		}

		/// <summary>
		/// Starts a run according to the selected simulation method. If the index cannot be read it
		/// stays -1 and, like any other value that matches neither method, starts no run.
		/// </summary>
		private void
		OnSimulationRunClick(object sender, EventArgs e)
		{
			int sel = -1;
			
			try
			{
				sel = m_cbx_simulation_method.SelectedIndex;
			}
			catch (Exception)
			{
			}
			// The HISTORICAL method starts the run labelled Monte-Carlo simulation, and BOOTSTRAP
			// starts the bootstrap run.
			if (sel == (int)HPatternRecognition.DataSimulationMethod.HISTORICAL)
			{
				DoOnSimulationRunClick();
			}
			else if (sel == (int)HPatternRecognition.DataSimulationMethod.BOOTSTRAP)
			{
				DoOnBootstrapRunClick();
			}
		}
		
		private void
		OnBootstrapRunClick(object sender, EventArgs e)
		{
			DoOnBootstrapRunClick();
		}

		private void
		OnAnalysisMethodItemClick(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
		{
			DoOnAnalysisMethodChange(sender);
		}
		
		private void
		OnSimulationMethodIndexChange(object sender, EventArgs e)
		{
			DoOnAnalysisMethodChange(sender);
		}
		
		/// <summary>
		/// Leaving a parameter field stores the parameters unless joint probability of loss is
		/// selected. In that case the values reach the helper through other handlers, such as the
		/// jpol button bar selection.
		/// </summary>
		private void
		OnLeaveRiskParamsChange(object sender, EventArgs e)
		{
			if (m_rdb_jprob_of_loss.Checked == false) // don't update on each keystroke
			{
				OnRiskParamsChange(sender, e);
			}
		}

		
		/// <summary>
		/// The limit is set again each time the list opens, so a change in the document's read-only
		/// state takes effect at the next drop-down.
		/// </summary>
		private void OnSimMethodDroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// only allow route selection when edit policy doesn't disallow the change of edits
			if (BinaryDocumentMirror.Instance().IsEstimationsReadOnly() == false)
			{
				m_cbx_simulation_method.MaxDropDownItems = 2;
			}
			else
			{
				// force it to show 1 items, to avoid selecting 
				// the ghosted Monte-carlo item
				m_cbx_simulation_method.MaxDropDownItems = 1;
			}
		}

		/// <summary>
		/// Copies the allocation grid, column headers included, using the same helper as the
		/// results summary copy.
		/// </summary>
		private void OnAllocationGridCopyClick(object sender, EventArgs e)
		{
			JanusUtils.HandleCopyTableClick(m_grd_attributes, /* copy_col_headers */ true);
		}
	};
};
