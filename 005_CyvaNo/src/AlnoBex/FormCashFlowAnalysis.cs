/*
 * Drives a cash-flow analysis form where the user picks up to three portfolios, chooses an
 * analysis measure and enters horizon, rate and tax parameters. Those choices are written into the
 * document's cash-flow row through a pointer, and the results are then redrawn. Activation copies
 * document settings into the controls while m_loading_from_document is set, so the change events
 * that copying raises do not write back. User edits arrive through the private On... handlers,
 * which forward to Do... methods that update the row and call RepopulateForm. Simulations and
 * result population run on worker threads handed to a status timer, and results are read from a
 * ResultsHolder that lives from activation to deactivation.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;



using AlnoBex;
using CyvaNo;
using VelroRia;

namespace AlnoBex
{
	/// <summary>
	/// Summary description for FormCashFlowAnalysis.
	/// </summary>
	public partial class FormCashFlowAnalysis : System.Windows.Forms.Form
	{
		/// <summary>
		/// Docking panels and their inner containers; DoOnFormActivate and
		/// DoOnAnalysisMeasureChange open, close and select them so that the matching result view
		/// and method panel are shown.
		/// </summary>
		private Janus.Windows.UI.Dock.UIPanelManager m_pnl_manager;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_wealthdistribution;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_wealthdistributionContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_targetwealthpol;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_targetwealthpolContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_wealthpotential;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_wealthpotentialContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_incomedistribution;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_incomedistributionContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_summary;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_summaryContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_portfolio;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_portfolioContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_analysismethod;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_analysismethodContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_param_wealthdistribution;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_param_wealthdistributionContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_param_targetwealthpol;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_param_targetwealthpolContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_param_wealthpotential;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_param_wealthpotentialContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_param_incomedistribution;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_param_incomedistributionContainer;

		/// <summary>
		/// Designer component container, released in Dispose when set.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Chooses the display order of the optimal alternative. Its value is stored as the display
		/// order of a selected alternatives portfolio, and changes are applied only after a mouse
		/// release.
		/// </summary>
		private System.Windows.Forms.TrackBar m_trb_alternative;
		private System.Windows.Forms.Label m_lbl_alternative_plus;
		private System.Windows.Forms.Label m_lbl_alternative_minus;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_wealthdistribution;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_incomedistribution;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_wealthpotential;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_targetwealthpol;
		private System.Windows.Forms.Panel m_pnl_in_wealthdistribution;
		private System.Windows.Forms.Panel m_pnl_in_targetwealthpol;
		private System.Windows.Forms.Panel m_pnl_in_wealthpotential;
		private System.Windows.Forms.Panel m_pnl_in_incomedistribution;
		private System.Windows.Forms.Panel m_pnl_in_param_wealthdistribution;
		private System.Windows.Forms.Panel m_pnl_in_param_targetwealthpol;
		private System.Windows.Forms.Panel m_pnl_in_param_wealthpotential;
		private System.Windows.Forms.Panel m_pnl_in_param_incomedistribution;
		private System.Windows.Forms.Label m_lbl_targetdate;
		private System.Windows.Forms.Label m_lbl_inflation_rate;
		private System.Windows.Forms.NumericUpDown m_nmr_inflation_rate;

		/// <summary>
		/// Host-facing adapter for this form. CustomInit overwrites it on every construction, so it
		/// refers to the adapter of the most recently built form.
		/// </summary>
		public static FormCashFlowAnalysis.BaseModuleFormCashFlowAnalysis m_bm_form_cashflow_analysis = null;

		private Xceed.Chart.ChartControl m_xcd_distribution;
		private Xceed.Chart.ChartControl m_xcd_prtarget;
		private System.Data.DataSet m_dts_data;
		private System.Data.DataTable m_tbl_summary;
		private System.Windows.Forms.Label m_lbl_targetwealth;

		private System.Windows.Forms.Label m_lbl_confidence;
		private System.Windows.Forms.Label m_lbl_interestrate;
		private System.Windows.Forms.Label m_lbl_remainder;
		private System.Windows.Forms.NumericUpDown m_nmr_targetwealth;
		private System.Windows.Forms.NumericUpDown m_nmr_confidence;
		private System.Windows.Forms.NumericUpDown m_nmr_interestrate;
		private System.Windows.Forms.NumericUpDown m_nmr_remainder;
		private System.Windows.Forms.NumericUpDown m_nmr_targethorizon;
		private System.Windows.Forms.Panel m_pnl_in_summary;
		private Janus.Windows.EditControls.UIButton m_btn_simulate;
		private System.Windows.Forms.Label m_lbl_paths;
		private System.Windows.Forms.NumericUpDown m_nmr_paths;
		private Janus.Windows.EditControls.UIComboBox m_cbx_simulation;
		private System.Windows.Forms.Label m_lbl_risk_aversion;
		private System.Data.DataTable m_tbl_wealthdistribution;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataTable m_tbl_wealth_potential;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataTable m_tbl_incomedistribution;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataTable m_tbl_targetwealth;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
		private System.Data.DataColumn dataColumn10;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_incomepotential;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_targetincomepol;
		private System.Windows.Forms.Panel panel3;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_incomeanalysismethod;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_incomeanalysismethodContainer;
		private System.Windows.Forms.Panel panel4;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_analysis_method;
		private System.Windows.Forms.NumericUpDown m_nmr_annuity_horizon;
		private System.Windows.Forms.Label m_lbl_annuity_horizon;
		private System.Windows.Forms.NumericUpDown m_nmr_target_income;
		private System.Windows.Forms.Label m_lbl_target_income;
		/// <summary>
		/// Shared chart context menu; DoOnXceedChartCopy reads its SourceControl to find which
		/// chart to copy.
		/// </summary>
		private System.Windows.Forms.ContextMenu m_ctx_xceed;
		private System.Windows.Forms.MenuItem menuItem1;
		private Janus.Windows.EditControls.UICheckBox m_chk_real_results;
		private System.Windows.Forms.NumericUpDown m_nmr_annuity_tax_rate;
		private System.Windows.Forms.Label m_lbl_annuity_tax_rate;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_data;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_dataContainer;
		private System.Windows.Forms.Panel m_pnl_in_data;
		private System.Data.DataTable m_tbl_data_distribution;
		private System.Data.DataColumn dataColumn11;
		private System.Data.DataColumn dataColumn12;
		private System.Data.DataColumn dataColumn13;
		private System.Data.DataTable m_tbl_data_potential;
		private System.Data.DataColumn dataColumn14;
		private System.Data.DataColumn dataColumn15;
		private System.Data.DataColumn dataColumn16;
		private System.Data.DataColumn dataColumn17;
		private Janus.Windows.GridEX.GridEX m_grd_data;
		private System.Windows.Forms.ContextMenu m_ctx_grd;
		private System.Windows.Forms.MenuItem menuItem2;
		private Janus.Windows.EditControls.UICheckBox m_chk_effective_tax;
		private System.Windows.Forms.NumericUpDown m_nmr_effective_tax_rate;
		private Janus.Windows.EditControls.UIGroupBox m_grp_effective_tax_rate;
		private System.Data.DataTable m_tbl_allocations;
		private System.Data.DataColumn dataColumn18;
		private System.Data.DataColumn dataColumn19;
		private Janus.Windows.GridEX.GridEX m_grd_attributes;
		private Janus.Windows.GridEX.GridEX m_grd_allocations2;
		private System.Data.DataTable m_tbl_abs_allocations;
		private System.Data.DataColumn dataColumn20;
		private System.Data.DataColumn dataColumn21;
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
		private Janus.Windows.UI.Dock.UIPanel m_pnl_allocations;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_allocationsContainer;
		private System.Windows.Forms.Panel m_pnl_in_allocations;
		private Janus.Windows.GridEX.GridEX m_grd_allocations;
		private System.Windows.Forms.NumericUpDown m_nmr_transition_tax;
		private System.Windows.Forms.Label m_lbl_transition_tax;
		private System.Data.DataTable m_tbl_rpt_distribution;
		private System.Data.DataColumn dataColumn35;
		private System.Data.DataColumn dataColumn36;
		private System.Data.DataColumn dataColumn37;
		private System.Data.DataColumn dataColumn38;
		private System.Data.DataTable m_tbl_rpt_potential;
		private System.Data.DataColumn dataColumn39;
		private System.Data.DataColumn dataColumn40;
		private System.Data.DataColumn dataColumn41;
		private System.Data.DataColumn dataColumn42;
		private System.Data.DataColumn dataColumn43;
		private System.Data.DataColumn dataColumn44;
		private System.Windows.Forms.Panel m_pnl_line;
		private Janus.Windows.EditControls.UICheckBox m_chk_current;
		private Janus.Windows.EditControls.UICheckBox m_chk_benchmark1;
		private Janus.Windows.EditControls.UICheckBox m_chk_optimal;
		private Janus.Windows.EditControls.UICheckBox m_chk_alternatives;
		private Janus.Windows.EditControls.UICheckBox m_chk_benchmark2;
		private System.Data.DataColumn dataColumn45;
		private System.Data.DataColumn dataColumn46;
		private System.Data.DataColumn dataColumn47;
		private Xceed.Chart.ChartControl m_xcd_legend;
		private System.Windows.Forms.Panel panel5;

		/// <summary>
		/// True while settings are copied from the document into the controls. Change handlers
		/// check it so that programmatic control updates are neither written back to the document
		/// nor trigger recalculation.
		/// </summary>
		private bool m_loading_from_document;
		/// <summary>
		/// Set after the chart initializers first run, so the wealth distribution and potential
		/// charts are set up once per form instance rather than on every activation.
		/// </summary>
		private bool m_is_charts_initialized;
		/// <summary>
		/// Selects the income variant of the form. ShowIncomeTab sets it, and it decides which
		/// analysis-method panel is open and which parameter layout DoOnAnalysisMeasureChange
		/// applies.
		/// </summary>
		private bool m_is_income_form;
		/// <summary>
		/// Mirrors the real-results check box and is copied into the document's show_wealth_indexes
		/// field.
		/// </summary>
		private bool m_is_show_real_results;
		/// <summary>
		/// Set by DoOnPortfolioSelectionChange when a fourth portfolio was ticked and rolled back;
		/// the ...Thread population methods do nothing while it is set.
		/// </summary>
		private bool m_isActionCancelled;
		/// <summary>
		/// Raised by the track bar's mouse-up handler and cleared once the display-order change is
		/// applied, so value changes fired while dragging are ignored.
		/// </summary>
		private bool m_isTrackBarMouseUp;
		/// <summary>
		/// Holds display results, attributes and allocations. It is created on each activation and
		/// released on deactivation, so it is null outside that window.
		/// </summary>
		private ResultsHolder m_results_holder;

		/// <summary>
		/// InitializeComponent must run first, because CustomInit sets properties and tags on the
		/// controls it creates.
		/// </summary>
		public FormCashFlowAnalysis()
		{
			InitializeComponent();
			CustomInit();
		}

		/// <summary>
		/// Releases designer components only on explicit disposal; the base call always runs so the
		/// form's own resources are freed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region "BaseModule_Class"

		/// <summary>
		/// Adapter that lets a module host drive this form through the BaseModuleControl overrides.
		/// Activation and deactivation forward to the form's virtual entry points, and report
		/// generation goes straight to DoOnGenerateReport.
		/// </summary>
		public class BaseModuleFormCashFlowAnalysis: BaseModuleControl
		{
			public FormCashFlowAnalysis m_form_cashflow_analysis;

			public BaseModuleFormCashFlowAnalysis(FormCashFlowAnalysis form):base(form)
			{
				m_form_cashflow_analysis = form;
			}

			public override void OnFormActivate()
			{
				m_form_cashflow_analysis.OnFormActivate();
			}
	
			public override void OnFormDeActivate()
			{
				m_form_cashflow_analysis.OnFormDeActivate();
			}

			/// <summary>
			/// Calls the protected DoOnGenerateReport directly, which the nested class may do,
			/// bypassing the form's virtual OnGenerateReport.
			/// </summary>
			public override void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
			{
				m_form_cashflow_analysis.DoOnGenerateReport(rpt);
			}
		}

		#endregion

		#region "Enumerations"

		/// <summary>
		/// Column indexes of the absolute-allocation table: the name column, then current, two
		/// benchmarks, optimal and ten alternatives. TOTAL_COLUMNS is their count, 15.
		/// </summary>
		public enum ABS_ALLOCATION_COLUMNS : int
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
			TOTAL_COLUMNS = 15
		}

		/// <summary>
		/// Two-column layout of the allocation table: name first, then the allocation value.
		/// </summary>
		public enum ALLOCATION_COLUMNS : int
		{
			NAME = 0,
			ALLOCATION = 1
		}

		/// <summary>
		/// Six numbered allocation measures plus two counts. ALLOC_NUM_BLANK_LINES has the same
		/// value as ALLOC_ABS_RISK, so converting 2 back to a name can give either one.
		/// </summary>
		public enum ALLOCATION_CONFIG : int
		{
			ALLOC_ABS_RETURN = 1,
			ALLOC_ABS_RISK = 2,
			ALLOC_REL_RETURN = 3,
			ALLOC_REL_RISK = 4,
			ALLOC_REL_RETURN2 = 5,
			ALLOC_REL_RISK2 = 6,
			ALLOC_NUM_BLANK_LINES = 2,
			ALLOC_TOTAL_EXTRA_ROWS = 8
		}

		/// <summary>
		/// Indexes of the bottom result panels. Entries 2 and 3 are named unused and hold their
		/// places so that DATA and ALLOCATIONS stay at 4 and 5.
		/// </summary>
		public enum BOTTOM_PANELS : int
		{
			WEALTH_DISTRIBUTION = 0,
			TARGET_PROBABILITY = 1,
			NOT_USED = 2,
			NOT_USED2 = 3,
			DATA = 4,
			ALLOCATIONS = 5
		}

		/// <summary>
		/// Series indexes for a box-and-whisker chart built from two floating bars, two whiskers
		/// and a stick.
		/// </summary>
		public enum BOX_WHISKERS_CHART_SERIES : int
		{
			BottomFloatBar = 0,
			UpperFloatBar = 1,
			TopWhisker = 2,
			BottomWhisker = 3,
			Stick = 4
		}

		/// <summary>
		/// Local numbering of four result views. It is separate from
		/// CyvaNo.CASH_FLOW_ANALYSIS_TYPE, which SelectAnalysisMethodType and the radio-button tags
		/// use.
		/// </summary>
		public enum CASHFLOW_ANALYSIS_TYPE : int
		{
			WEALTH_DISTRIBUTION = 0,
			TARGET_WEALTH_PROBABILITY = 1,
			WEALTH_POTENTIAL = 2,
			DISTRIBUTION_OF_INCOME = 3
		}

		/// <summary>
		/// Three series indexes, with TotalSeries as their count, 3.
		/// </summary>
		public enum CHART_SERIES : int
		{
			Series1 = 0,
			Series2 = 1,
			Series3 = 2,
			TotalSeries = 3
		}

		/// <summary>
		/// Five percentile bands from 5 to 95, indexed 0 to 4; COUNT, 5, sizes arrays holding one
		/// value per band.
		/// </summary>
		public enum CONFIDENCE_DISTRIBUTION : int
		{
			FIVE = 0,
			TWENTY_FIVE = 1,
			FIFTY = 2,
			SEVENTY_FIVE = 3,
			NINETY_FIVE = 4,
			COUNT = 5
		}

		/// <summary>
		/// A label column followed by one column per portfolio slot; the three slots match the
		/// three selections stored in the document.
		/// </summary>
		public enum DATA_DISTRIBUTION_COLUMN : int
		{
			Labels = 0,
			Portfolio1 = 1,
			Portfolio2 = 2,
			Portfolio3 = 3
		}

		/// <summary>
		/// Same layout as the distribution data: labels, then one column per portfolio slot.
		/// </summary>
		public enum DATA_POTENTIAL_COLUMN : int
		{
			Labels = 0,
			Portfolio1 = 1,
			Portfolio2 = 2,
			Portfolio3 = 3
		}

		/// <summary>
		/// Report distribution columns: labels, then the three portfolio slots.
		/// </summary>
		public enum REPORT_DISTRIBUTION_COLUMNS : int
		{
			LABELS = 0,
			PORTFOLIO1 = 1,
			PORTFOLIO2 = 2,
			PORTFOLIO3 = 3
		}

		/// <summary>
		/// Column order of the tulip data: a date, then minimum, lower quartile, median, upper
		/// quartile and maximum; COUNT is 6.
		/// </summary>
		public enum TULIP_DATA_COLUMNS : int
		{
			DATE = 0,
			QMIN = 1,
			Q1 = 2,
			MEDIAN = 3,
			Q3 = 4,
			QMAX = 5,
			COUNT = 6
		}

		#endregion

		/// <summary>
		/// Sets per-instance defaults after the designer has built the controls. The check-box tags
		/// 1 to 5 are the portfolio indexes that DoOnPortfolioSelectionChange writes into the
		/// document slots, so they must keep this mapping.
		/// </summary>
		protected void CustomInit()
		{
			// Replaces the static adapter with one bound to this instance.
			m_bm_form_cashflow_analysis = new FormCashFlowAnalysis.BaseModuleFormCashFlowAnalysis(this);

			m_is_income_form = false;
			m_is_show_real_results = false;
			m_loading_from_document = false;
			m_is_charts_initialized = false;

			// Effective-tax controls start unticked and hidden. DoOnAnalysisMeasureChange later
			// shows the check box but keeps the rate group hidden.
			m_chk_effective_tax.Checked = false;
			m_chk_effective_tax.Visible = false;
			m_grp_effective_tax_rate.Visible = false;

			decimal minimum_horizon;
			minimum_horizon = 1.0m;
			m_nmr_annuity_horizon.Minimum = minimum_horizon;

			decimal minimum = 1.0m;
			// A horizon minimum of 1 means a stored investment horizon below 1 makes the Value
			// assignment in UpdateSimulationParametersFromDocument throw, because a NumericUpDown
			// rejects values outside its range.
			m_nmr_targethorizon.Minimum = minimum;

			m_chk_current.Tag = 1;
			m_chk_benchmark1.Tag = 2;
			m_chk_benchmark2.Tag = 3;
			m_chk_optimal.Tag = 4;
			m_chk_alternatives.Tag = 5;

			m_grd_attributes.Visible = false;
		}		

		/// <summary>
		/// Brings the form up to date with the document on every activation. Order matters here.
		/// The path limits are set before UpdateSimulationParametersFromDocument assigns the stored
		/// path count, the results holder exists before any population runs, and the charts are
		/// initialized before RepopulateForm fills them.
		/// </summary>
		protected unsafe void DoOnFormActivate()
		{
			//set the cash flow analysis frequency
			if (BinaryDocumentMirror.Instance().GetDataFrequency() == 252)
			{
				// With a data frequency of 252 the path spinner allows as few as 50 paths, in
				// steps of 100; every other frequency needs at least 1000 paths, in steps of 1000.
				// Example: a stored count of 500 clears the 50 minimum but falls below 1000
				// otherwise, where assigning it would throw.
				decimal increment;
				decimal minimum;

				minimum = 50.0m;
				m_nmr_paths.Minimum = minimum;

				increment = 100.0m;
				m_nmr_paths.Increment = increment;
			}
			else
			{
				decimal increment;
				decimal minimum;

				minimum = 1000.0m;
				m_nmr_paths.Minimum = minimum;

				increment = 1000.0m;
				m_nmr_paths.Increment = increment;
			}
			// Each activation starts with no pending track-bar release.
			m_isTrackBarMouseUp = false;

			//initialize the results holder
			
			m_results_holder = new ResultsHolder();

			// Signals the setup flow-control step as activated and then deactivated, in that
			// order, before this form loads its own settings.
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP);
			FormFlowControlManager.Instance().NotifyDeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP);

			// From here, change events fired while controls are populated must not write back.
			// UpdateSimulationParametersFromDocument sets this flag itself and clears it on
			// return, so the steps after that call run with it false.
			m_loading_from_document = true;

			//populate portfolio names
			m_chk_current.Text = BinaryDocumentMirror.Instance().GetPortfolioName(1);
			// Only the first three portfolio boxes are renamed, from document portfolios 1 to 3;
			// the optimal and alternatives boxes keep their designer text.
			m_chk_benchmark1.Text = BinaryDocumentMirror.Instance().GetPortfolioName(2);
			m_chk_benchmark2.Text = BinaryDocumentMirror.Instance().GetPortfolioName(3);

			//enable disable controls like the historical start date
			EnableDisableControls();

			//collapse/expand panels accordingly
			m_pnl_analysismethod.Closed = m_is_income_form;
			// Exactly one analysis-method panel stays open: the income one when m_is_income_form
			// is set, the wealth one otherwise. DoOnAnalysisMeasureChange reads this closed state
			// to decide which kind of type to store.
			m_pnl_incomeanalysismethod.Closed = !m_is_income_form;
			
			//refresh the form settings from the document, i.e., move settings to the form
			UpdateSimulationParametersFromDocument();

			//initialize the charts
			if (!m_is_charts_initialized)
			{
				//populate the overall wealth distribution chart
    			InitializeWealthDistributionChart();
				InitializeWealthPotentialChart();

				m_is_charts_initialized = true;
			}

			//set up the effective tax information
			InitializeEffectiveTaxRate();
			
			//go through and populate the form
			RepopulateForm();

			// The remainder spinner steps by a tenth of the document's initial wealth, and by at
			// least 10. Example: an initial wealth of 50000 gives 50000 / 10 = 5000, so each click
			// moves 5000; an initial wealth of 40 gives 4, which is raised to 10. Here
			// investment_horizon carries the wealth value, not a horizon.
			decimal increment_value;
			decimal investment_horizon;
			decimal temp_horizon;
			decimal max;
			
			investment_horizon = System.Convert.ToDecimal(BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->initial_wealth);
			increment_value = investment_horizon;

			temp_horizon = 10.0m;
			max = 10.0m;

			temp_horizon = investment_horizon / max;      // 10% of the value
			increment_value = Math.Max(temp_horizon, 10);  // at least ten

			investment_horizon = increment_value;
			m_nmr_remainder.Increment = investment_horizon;

			// Clears the loading flag so that later control changes count as user edits.
			m_loading_from_document = false;
		}

		/// <summary>
		/// Frees the parametric results before dropping the holder, and skips a null holder, as
		/// when deactivation comes without activation. The next activation builds a fresh holder.
		/// </summary>
		protected void DoOnFormDeActivate()
		{
			if (m_results_holder != null)
			{
				m_results_holder.DeallocateParametricResults();
				m_results_holder = null;
			}

			m_results_holder = null;
		}

		/// <summary>
		/// Ties the optimal-portfolio controls to the parametric optimization licence. Enabled
		/// always follows the licence. Without a licence, a teaser leaves the controls visible but
		/// disabled and no teaser hides them; a full licence shows and enables them.
		/// SelectPortfolioUnderAnalysis skips boxes disabled here.
		/// </summary>
		protected void UpdateLicenseInformation()
		{
			bool is_teaser = WPALicenseManager.QueryFeatureIsTeaser(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
			bool is_licensed = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);

			m_chk_optimal.Enabled = is_licensed;
			m_chk_alternatives.Enabled = is_licensed;
			m_trb_alternative.Enabled = is_licensed;
			m_lbl_alternative_minus.Enabled = is_licensed;
			m_lbl_alternative_plus.Enabled = is_licensed;
			m_lbl_risk_aversion.Enabled = is_licensed;

			if(is_licensed == false)
			{
				m_chk_optimal.Visible = is_teaser;
				m_chk_alternatives.Visible = is_teaser;
				m_trb_alternative.Visible = is_teaser;
				m_lbl_alternative_minus.Visible = is_teaser;
				m_lbl_alternative_plus.Visible = is_teaser;
				m_lbl_risk_aversion.Visible = is_teaser;
			}
			else
			{
				m_chk_optimal.Visible = true;
				m_chk_alternatives.Visible = true;
				m_trb_alternative.Visible = true;
				m_lbl_alternative_minus.Visible = true;
				m_lbl_alternative_plus.Visible = true;
				m_lbl_risk_aversion.Visible = true;
			}
		}

		/// <summary>
		/// Populates wealth-distribution results for the three selected portfolio slots and their
		/// display orders, read from HelperCashFlows. This parameterless form is the ThreadStart
		/// target of PopulateWealthDistributionResultsThread.
		/// </summary>
		protected void PopulateWealthDistributionResults()
		{
			this.PopulateWealthDistributionResults
				(
				HelperCashFlows.Instance().GetSelectedPortfolio(1),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(1),
				HelperCashFlows.Instance().GetSelectedPortfolio(2),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(2),
				HelperCashFlows.Instance().GetSelectedPortfolio(3),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(3),
				true
				);
		}
		/// <summary>
		/// Unless a portfolio selection was just rolled back, hands a worker thread that populates
		/// the results to the status timer with a progress message. It then draws the distribution
		/// chart from the holder's display results, attributes and allocations. The holder must
		/// exist, so this only works between activation and deactivation.
		/// </summary>
		protected void PopulateWealthDistributionResultsThread()
		{
			if (m_isActionCancelled == false)
			{
				Thread temp_thread = new Thread(new ThreadStart(PopulateWealthDistributionResults));
				temp_thread.Priority = ThreadPriority.Normal;

				FormStatus.Instance().ShowStatusTimer(temp_thread, "Calculating results...");

				unsafe
				{
					this.PopulateWealthDistributionChartData(m_results_holder.display_results,
            											     m_results_holder.display_attributes,
												 			 m_results_holder.display_allocations);												 
				}
			}
		}
		/// <summary>
		/// Same three-slot pattern as the wealth-distribution wrapper, here for target wealth
		/// probability.
		/// </summary>
		protected void PopulateTargetWealthProbabilityResults()
		{
			this.PopulateTargetWealthProbabilityResults
				(
				HelperCashFlows.Instance().GetSelectedPortfolio(1),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(1),
				HelperCashFlows.Instance().GetSelectedPortfolio(2),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(2),
				HelperCashFlows.Instance().GetSelectedPortfolio(3),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(3),
				true
				);
		}
		/// <summary>
		/// Potential results with the first two slots fixed to Current and Benchmark1 at display
		/// order 1; only the third slot comes from the caller, and is_tulip is passed through.
		/// </summary>
		protected void PopulateWealthPotentialResults
					(Boolean is_tulip, 
					 PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, 
					 int display_order
					)
		{
			this.PopulateWealthPotentialResults
				(
				is_tulip,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current,
				1,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1,
				1,
				portfolio,
				display_order,
				true
				);
		}
		/// <summary>
		/// Parameterless variant with is_tulip false and all three slots taken from
		/// HelperCashFlows.
		/// </summary>
		protected void PopulateWealthPotentialResults()
		{
			this.PopulateWealthPotentialResults
				(
				false,
				HelperCashFlows.Instance().GetSelectedPortfolio(1),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(1),
				HelperCashFlows.Instance().GetSelectedPortfolio(2),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(2),
				HelperCashFlows.Instance().GetSelectedPortfolio(3),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(3),
				true
				);
		}
		/// <summary>
		/// Three-slot wrapper for the income distribution, used as the thread target of
		/// PopulateIncomeDistributionResultsThread.
		/// </summary>
		protected void PopulateIncomeDistributionResults()
		{
			this.PopulateIncomeDistributionResults
				(
				HelperCashFlows.Instance().GetSelectedPortfolio(1),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(1),
				HelperCashFlows.Instance().GetSelectedPortfolio(2),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(2),
				HelperCashFlows.Instance().GetSelectedPortfolio(3),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(3),
				true
				);
		}
		/// <summary>
		/// Follows the wealth thread method. After the income calculation it draws through
		/// PopulateWealthDistributionChartData, so income and wealth distributions share one chart
		/// routine and the same holder fields.
		/// </summary>
		protected void PopulateIncomeDistributionResultsThread()
		{
			if (m_isActionCancelled == false)
			{
				Thread temp_thread = new Thread(new ThreadStart(PopulateIncomeDistributionResults));
				temp_thread.Priority = ThreadPriority.Normal;

				FormStatus.Instance().ShowStatusTimer(temp_thread, "Calculating results...");

				unsafe
				{
    				this.PopulateWealthDistributionChartData(m_results_holder.display_results,
            										     m_results_holder.display_attributes,
													 	 m_results_holder.display_allocations);													 
				}
			}
		}
		/// <summary>
		/// Three-slot wrapper for target income probability, with all slots taken from
		/// HelperCashFlows.
		/// </summary>
		protected void PopulateTargetIncomeProbabilityResults()
		{
			this.PopulateTargetIncomeProbabilityResults
				(
				HelperCashFlows.Instance().GetSelectedPortfolio(1),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(1),
				HelperCashFlows.Instance().GetSelectedPortfolio(2),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(2),
				HelperCashFlows.Instance().GetSelectedPortfolio(3),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(3),
				true
				);
		}
		/// <summary>
		/// Income counterpart of the potential overload: slots one and two are fixed to Current and
		/// Benchmark1 at order 1, and slot three comes from the caller.
		/// </summary>
		protected void PopulateIncomePotentialResults
					(Boolean is_tulip, 
					 PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, 
					 int display_order)
		{
			this.PopulateIncomePotentialResults
				(
				is_tulip,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current,
				1,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1,
				1,
				portfolio,
				display_order,
				true
				);
		}
		/// <summary>
		/// Parameterless income potential variant, with is_tulip false and all slots taken from
		/// HelperCashFlows.
		/// </summary>
		protected void PopulateIncomePotentialResults()
		{
			this.PopulateIncomePotentialResults
				(
				false,
				HelperCashFlows.Instance().GetSelectedPortfolio(1),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(1),
				HelperCashFlows.Instance().GetSelectedPortfolio(2),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(2),
				HelperCashFlows.Instance().GetSelectedPortfolio(3),
				HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(3),
				true
				);
		}

		/// <summary>
		/// Ticks the check box that matches type, but only if it is enabled. A box disabled by
		/// UpdateLicenseInformation leaves the selection unchanged, and None does nothing. Any
		/// value outside the listed cases resets the helper's selection to None.
		/// </summary>
		protected void SelectPortfolioUnderAnalysis(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
		{
			switch(type)
			{
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None:
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
					if(m_chk_current.Enabled == false)
						break;
					m_chk_current.Checked = true;
		            break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
					if(m_chk_benchmark1.Enabled == false)
						break;
					m_chk_benchmark1.Checked = true;
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
					if(m_chk_benchmark2.Enabled == false)
						break;
					m_chk_benchmark2.Checked = true;
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:
					if(m_chk_optimal.Enabled == false)
						break;
					m_chk_optimal.Checked = true;
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
					if(m_chk_alternatives.Enabled == false)
						break;
					m_chk_alternatives.Checked = true;
					break;
				default:
					HelperCashFlows.Instance().SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None);
					break;
			}
		}		
		/// <summary>
		/// Moves the track bar to display_order when that lies within the bar's range. Otherwise
		/// the bar keeps its value, and that value is written back as the helper's optimal display
		/// order. Example: with a range of 1 to 10 and display_order 0, the bar stays where it is
		/// and its current value is stored.
		/// </summary>
		protected void SelectOptimalPortfolioDisplayOrder(int display_order)
		{
			if((display_order >= m_trb_alternative.Minimum) &&
				(display_order <= m_trb_alternative.Maximum))
			{
				m_trb_alternative.Value = display_order;
			}
			else
			{
				HelperCashFlows.Instance().SetOptimalPortfolioDisplayOrder(m_trb_alternative.Value);
			}
		}		
		/// <summary>
		/// Checks the radio button for the given CyvaNo analysis type. An unknown type checks both
		/// the wealth-distribution and the income-distribution buttons.
		/// </summary>
		protected void SelectAnalysisMethodType(CyvaNo.CASH_FLOW_ANALYSIS_TYPE type)
		{
			switch(type)
			{
				case CyvaNo.CASH_FLOW_ANALYSIS_TYPE.WealthDistribution:
					m_rdb_wealthdistribution.Checked = true;
					break;
				case CyvaNo.CASH_FLOW_ANALYSIS_TYPE.TargetWealthProbability:
					m_rdb_targetwealthpol.Checked = true;
					break;
				case CyvaNo.CASH_FLOW_ANALYSIS_TYPE.WealthPotential:
					m_rdb_wealthpotential.Checked = true;
					break;
				case CyvaNo.CASH_FLOW_ANALYSIS_TYPE.IncomeDistribution:
					m_rdb_incomedistribution.Checked = true;
					break;
				case CyvaNo.CASH_FLOW_ANALYSIS_TYPE.TargetIncomeProbability:
					m_rdb_targetincomepol.Checked = true;
					break;
				case CyvaNo.CASH_FLOW_ANALYSIS_TYPE.IncomePotential:
					m_rdb_incomepotential.Checked = true;
					break;
				default:
					m_rdb_wealthdistribution.Checked = true;
					m_rdb_incomedistribution.Checked = true;
					break;
			}
		}				

		/// <summary>
		/// Runs the method chosen in the simulation combo box. Index 0 starts the simulation path
		/// and index 1 the bootstrap path; any other index does nothing, including the -1 kept when
		/// reading the selection throws.
		/// </summary>
		private void OnSimulateRunClick(object sender, System.EventArgs e)
		{
			int temp_index = -1;

			try
			{
				temp_index = m_cbx_simulation.SelectedIndex;
			}
			catch(Exception)
			{}

			if(temp_index == 0)
				DoOnSimulationRunClick();
			else if(temp_index == 1)
				DoOnBootstrapRunClick();
			return;
		}

		/// <summary>
		/// Limits the selection to three portfolios and records it in the document's three
		/// portfolio slots. Ticked boxes are counted first. If there are more than three, the box
		/// that raised the event is unticked with its handler detached, so the untick does not
		/// re-enter this method, and the action is marked cancelled.
		/// </summary>
		protected unsafe void DoOnPortfolioSelectionChange(object sender)
		{
			int num_portfolios_selected = 0;
			ArrayList selected_portfolios = new ArrayList();

			m_isActionCancelled = false;

			num_portfolios_selected = 0;
			if(m_chk_current.Checked == true)
				num_portfolios_selected = 1;
			if(m_chk_benchmark1.Checked == true)
				num_portfolios_selected += 1;
			if(m_chk_benchmark2.Checked == true)
				num_portfolios_selected += 1;
			if(m_chk_optimal.Checked == true)
				num_portfolios_selected += 1;
			if(m_chk_alternatives.Checked == true)
				num_portfolios_selected += 1;

			if(num_portfolios_selected > 3)
			{
				(sender as Janus.Windows.EditControls.UICheckBox).CheckedChanged -= new System.EventHandler(this.OnSelectedPortfolioChanged);
				(sender as Janus.Windows.EditControls.UICheckBox).Checked = false;
				(sender as Janus.Windows.EditControls.UICheckBox).CheckedChanged += new System.EventHandler(this.OnSelectedPortfolioChanged);
				m_isActionCancelled = true;
			}

			// Tags are collected in a fixed order: current, benchmark 1, benchmark 2, optimal,
			// alternatives. Slot order therefore follows this order, not the order in which the
			// boxes were ticked.
			if(m_chk_current.Checked == true)
				selected_portfolios.Add(m_chk_current.Tag);
			if(m_chk_benchmark1.Checked == true)
				selected_portfolios.Add(m_chk_benchmark1.Tag);
			if(m_chk_benchmark2.Checked == true)
				selected_portfolios.Add(m_chk_benchmark2.Tag);
			if(m_chk_optimal.Checked == true)
				selected_portfolios.Add(m_chk_optimal.Tag);
			if(m_chk_alternatives.Checked == true)
				selected_portfolios.Add(m_chk_alternatives.Tag);

			// Nothing is written to the document while it is being loaded.
			if(m_loading_from_document == false)
			{
				//
				// load the data into the cashflow analysis array
				//

				int alt_display_order;
				// Fills slots 1 to 3 from the collected tags and zeroes any unused slot. Only tag
				// 5, the alternatives box, carries a display order, taken from the track bar; all
				// others store 0. Example: with current and alternatives ticked and the bar at 3,
				// slot 1 = (1, 0), slot 2 = (5, 3) and slot 3 = (0, 0).
				for(int i=0; i < 3; i++)
				{
					alt_display_order = 0;
					if(selected_portfolios.Count > i)
					{
						if(Convert.ToInt32(selected_portfolios[i]) == 5)
							alt_display_order = m_trb_alternative.Value;

						switch(i+1)
						{
							case 1:
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_index = Convert.ToInt32(selected_portfolios[i]);
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_display_order = alt_display_order;
								break;
							case 2:
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_index = Convert.ToInt32(selected_portfolios[i]);
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_display_order = alt_display_order;
								break;
							case 3:
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_index = Convert.ToInt32(selected_portfolios[i]);
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_display_order = alt_display_order;
								break;
						}
					}
					else
					{
						switch(i+1)
						{
							case 1:
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_index = 0;
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio1_display_order = 0;
								break;
							case 2:
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_index = 0;
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio2_display_order = 0;
								break;
							case 3:
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_index = 0;
								BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->selected_portfolio3_display_order = 0;
								break;
						}
					}
				}

				// The slots are written even after a rollback, but the form is cleared and the
				// grid reformatted only when the selection was accepted. The grid is formatted for
				// the income or wealth variant, using that variant's potential and
				// target-probability buttons.
				if(m_isActionCancelled == false)
				{
					//clear the result window
					this.RepopulateForm();

					//format the data grid
					if(m_is_income_form == true)
						this.FormatDataGrid(m_is_income_form, m_rdb_incomepotential.Checked, m_rdb_targetincomepol.Checked, null);
					else
						this.FormatDataGrid(m_is_income_form, m_rdb_wealthpotential.Checked, m_rdb_targetwealthpol.Checked, null);
				}
			}
			return;
		}

		/// <summary>
		/// Applies a track-bar change only after a mouse release and outside loading. The new value
		/// becomes the optimal display order, and the selection is rewritten through
		/// DoOnPortfolioSelectionChange with a null sender. Value changes with no preceding
		/// mouse-up, such as those during a drag, are ignored.
		/// </summary>
		protected void DoOnOptimalDisplayOrderChanged()
		{
			if(m_loading_from_document == false)
			{
				if(m_isTrackBarMouseUp == true)
				{
					HelperCashFlows.Instance().SetOptimalPortfolioDisplayOrder(m_trb_alternative.Value);

					this.DoOnPortfolioSelectionChange(null);

					m_isTrackBarMouseUp = false;
				}
			}
		}

		/// <summary>
		/// Lays out the parameter panel for the checked analysis measure, opens the matching result
		/// panel and formats the data grid. After a user click it also stores the new analysis type
		/// and repopulates. Every control is first reset to a base state, with horizon and
		/// inflation shown and the rest hidden and disabled, and each checked measure then shows
		/// and positions what it needs.
		/// </summary>
		protected void DoOnAnalysisMeasureChange(object sender)
		{
			Janus.Windows.EditControls.UIRadioButton ctrl = sender as Janus.Windows.EditControls.UIRadioButton;
			Object tag_value;

			Point display_targethorizon_title;
			Point display_target_title;
			Point display_margin_title;
			Point display_transitiontax_title;
			Point display_annuitytax_title;
			Point display_remainderrate_title;
			Point display_margin2_title;
			Point display_remainderrate2_title;
			Point display_targethorizon;
			Point display_target;
			Point display_margin;
			Point display_transitiontax;
			Point display_annuitytax;
			Point display_remainderrate;
			Point display_margin2;
			Point display_remainderrate2;

			// Layout grid: rows every 24 pixels from y 18 to 162, labels at x 26 and inputs at x
			// 134, plus a second label and input pair at x 226 and 304 on the last row. Example:
			// the second row puts a label at (26, 42) and its input at (134, 42).
			display_targethorizon_title = new Point(26, 18);
			display_target_title = new Point(26, 42);
			display_margin_title = new Point(26, 66);
			display_transitiontax_title = new Point(26, 90);
			display_annuitytax_title = new Point(26, 114);
			display_remainderrate_title = new Point(26, 138);
			display_margin2_title = new Point(26, 162);
			display_remainderrate2_title = new Point(226, 162);

			display_targethorizon = new Point(134, 18);
			display_target = new Point(134, 42);
			display_margin = new Point(134, 66);
			display_transitiontax = new Point(134, 90);
			display_annuitytax = new Point(134, 114);
			display_remainderrate = new Point(134, 138);
			display_margin2 = new Point(134, 162);
			display_remainderrate2 = new Point(304, 162);

			//
			// Adjust the parameter form to reflect and relocate the target criteria or table criteria
			//

			//disable/enable controls
			m_nmr_targethorizon.Enabled = true;
			m_nmr_annuity_horizon.Enabled = false;
			m_nmr_inflation_rate.Enabled = true;
			m_nmr_interestrate.Enabled = false;
			m_nmr_transition_tax.Enabled = false;
			m_nmr_annuity_tax_rate.Enabled = false;
			m_nmr_remainder.Enabled = false;
			m_nmr_confidence.Enabled = false;
			m_nmr_targetwealth.Enabled = false;
			m_nmr_target_income.Enabled = false;
			// The rate spinner is enabled only while its check box is ticked, which is the enabled
			// state DoOnAnalysisParamsChange reads to decide whether to store the rate.
			m_nmr_effective_tax_rate.Enabled = m_chk_effective_tax.Checked;

			//hide/show unused parameters
			m_nmr_targethorizon.Visible = true;
			m_nmr_annuity_horizon.Visible = false;
			m_nmr_inflation_rate.Visible = true;
			m_nmr_interestrate.Visible = false;
			m_nmr_transition_tax.Visible = false;
			m_nmr_annuity_tax_rate.Visible = false;
			m_nmr_remainder.Visible = false;
			m_nmr_confidence.Visible = false;
			m_nmr_targetwealth.Visible = false;
			m_nmr_target_income.Visible = false;

			m_nmr_effective_tax_rate.Visible = true;

			m_lbl_targetdate.Enabled = true;
			m_lbl_annuity_horizon.Enabled = true;
			m_lbl_inflation_rate.Enabled = true;
			m_lbl_interestrate.Enabled = true;
			m_lbl_transition_tax.Enabled = true;
			m_lbl_annuity_tax_rate.Enabled = true;
			m_lbl_remainder.Enabled = true;
			m_lbl_confidence.Enabled = true;
			m_lbl_targetwealth.Enabled = true;
			m_lbl_target_income.Enabled = true;

			m_chk_effective_tax.Enabled = true;

			m_lbl_targetdate.Visible = true;
			m_lbl_targetdate.Text = "Investment Horizon";
			m_lbl_annuity_horizon.Visible = false;
			m_lbl_inflation_rate.Visible = true;
			m_lbl_interestrate.Visible = false;
			m_lbl_transition_tax.Visible = false;
			m_lbl_annuity_tax_rate.Visible = false;
			m_lbl_remainder.Visible = false;
			m_lbl_confidence.Visible = false;
			m_lbl_targetwealth.Visible = false;
			m_lbl_target_income.Visible = false;

			m_chk_effective_tax.Visible = true;
			m_grp_effective_tax_rate.Visible = false;

			//move the time horizon to its default position
			m_nmr_targethorizon.Location = display_targethorizon;

			//open the distribution panel, close the target panel
			this.m_pnl_wealthdistribution.Closed = false;
			this.m_pnl_targetwealthpol.Closed = true;

			m_pnl_bottom.SelectedPanel = m_pnl_wealthdistribution;

			m_chk_real_results.Enabled = true;

			// The measure checks below are separate ifs, not else-ifs. If several buttons are
			// checked, each block runs in turn and the last one's positions and panel choice
			// stand.
			if(this.m_is_income_form == false)
			{
				// Wealth distribution puts inflation on the second row, the row that the target
				// and confidence inputs use in the other wealth modes.
				if(m_rdb_wealthdistribution.Checked == true)
				{
					//change the inflation location
					m_nmr_inflation_rate.Location = display_target;
					m_lbl_inflation_rate.Location = display_target_title;

					this.m_pnl_wealthdistribution.Text = m_rdb_wealthdistribution.Text;

					this.FormatDataGrid(m_is_income_form, m_rdb_wealthpotential.Checked, m_rdb_targetwealthpol.Checked, null);
				}
				if(m_rdb_targetwealthpol.Checked == true)
				{
					//change the inflation location
					m_nmr_inflation_rate.Location = display_margin;
					m_lbl_inflation_rate.Location = display_margin_title;

					// In target and potential modes the inflation input is shown only when real
					// results are requested; in the distribution modes it stays visible.
					if(m_chk_real_results.Checked == false)
					{
						m_nmr_inflation_rate.Visible = false;
						m_lbl_inflation_rate.Visible = false;
					}

					m_nmr_targetwealth.Enabled = true;
					m_nmr_targetwealth.Location = display_target;
					m_nmr_targetwealth.Visible = true;
					m_lbl_targetwealth.Location = display_target_title;
					m_lbl_targetwealth.Visible = true;

					//close wealth distribution, open target wealth probability
					this.m_pnl_wealthdistribution.Closed = true;
					this.m_pnl_targetwealthpol.Closed = false;

					this.m_pnl_targetwealthpol.Text = m_rdb_targetwealthpol.Text;

					this.m_pnl_bottom.SelectedPanel = m_pnl_targetwealthpol;

					this.FormatDataGrid(m_is_income_form, m_rdb_wealthpotential.Checked, m_rdb_targetwealthpol.Checked, null);
				}
				// Wealth potential shares the target-probability panel, with a confidence input in
				// place of the target wealth.
				if(m_rdb_wealthpotential.Checked == true)
				{
					//change the inflation location
					m_nmr_inflation_rate.Location = display_margin;
					m_lbl_inflation_rate.Location = display_margin_title;

					if(m_chk_real_results.Checked == false)
					{
						m_nmr_inflation_rate.Visible = false;
						m_lbl_inflation_rate.Visible = false;
					}

					m_nmr_confidence.Enabled = true;
					m_nmr_confidence.Location = display_target;
					m_nmr_confidence.Visible = true;
					m_lbl_confidence.Location = display_target_title;
					m_lbl_confidence.Visible = true;

					//close wealth distribution, open target wealth probability
					this.m_pnl_wealthdistribution.Closed = true;
					this.m_pnl_targetwealthpol.Closed = false;

					this.m_pnl_targetwealthpol.Text = m_rdb_wealthpotential.Text;

					this.m_pnl_bottom.SelectedPanel = m_pnl_targetwealthpol;

					this.FormatDataGrid(m_is_income_form, m_rdb_wealthpotential.Checked, m_rdb_targetwealthpol.Checked, null);
				}
			}
			else
			{
				// The income modes share the annuity horizon, interest, transition tax, annuity
				// tax and remainder inputs on rows 2 to 6. The distribution mode puts inflation on
				// row 7 and keeps the distribution panel open.
				if(this.m_rdb_incomedistribution.Checked == true)
				{
					//change the annuity
					m_nmr_annuity_horizon.Location = display_target;
					m_lbl_annuity_horizon.Location = display_target_title;

					m_nmr_annuity_horizon.Enabled = true;
					m_nmr_annuity_horizon.Visible = true;
					m_lbl_annuity_horizon.Visible = true;

					//change the inflation rate
					m_nmr_inflation_rate.Location = display_margin2;
					m_lbl_inflation_rate.Location = display_margin2_title;

					//change the interest rate
					m_nmr_interestrate.Location = display_margin;
					m_lbl_interestrate.Location = display_margin_title;

					m_nmr_interestrate.Enabled = true;
					m_nmr_interestrate.Visible = true;
					m_lbl_interestrate.Visible = true;

					//change the transition tax rate
					m_nmr_transition_tax.Location = display_transitiontax;
					m_lbl_transition_tax.Location = display_transitiontax_title;

					m_nmr_transition_tax.Enabled = true;
					m_nmr_transition_tax.Visible = true;
					m_lbl_transition_tax.Visible = true;

					//change the annuity tax rate
					m_nmr_annuity_tax_rate.Location = display_annuitytax;
					m_lbl_annuity_tax_rate.Location = display_annuitytax_title;

					m_nmr_annuity_tax_rate.Enabled = true;
					m_nmr_annuity_tax_rate.Visible = true;
					m_lbl_annuity_tax_rate.Visible = true;

					//change the remainder
					m_nmr_remainder.Location = display_remainderrate;
					m_lbl_remainder.Location = display_remainderrate_title;

					m_nmr_remainder.Enabled = true;
					m_nmr_remainder.Visible = true;
					m_lbl_remainder.Visible = true;

					this.m_pnl_wealthdistribution.Text = m_rdb_incomedistribution.Text;

					this.FormatDataGrid(m_is_income_form, false, false, null);

				}
				// Target income probability moves inflation to the second pair on row 7, so that
				// the target income can take row 7's first position.
				if(m_rdb_targetincomepol.Checked == true)
				{
					//change the annuity
					m_nmr_annuity_horizon.Location = display_target;
					m_lbl_annuity_horizon.Location = display_target_title;

					m_nmr_annuity_horizon.Enabled = true;
					m_nmr_annuity_horizon.Visible = true;
					m_lbl_annuity_horizon.Visible = true;

					//change the inflation rate
					m_nmr_inflation_rate.Location = display_remainderrate2;
					m_lbl_inflation_rate.Location = display_remainderrate2_title;

					if(m_chk_real_results.Checked == false)
					{
						m_nmr_inflation_rate.Visible = false;
						m_lbl_inflation_rate.Visible = false;
					}

					//change the interest rate
					m_nmr_interestrate.Location = display_margin;
					m_lbl_interestrate.Location = display_margin_title;

					m_nmr_interestrate.Enabled = true;
					m_nmr_interestrate.Visible = true;
					m_lbl_interestrate.Visible = true;

					//change the transition tax rate
					m_nmr_transition_tax.Location = display_transitiontax;
					m_lbl_transition_tax.Location = display_transitiontax_title;

					m_nmr_transition_tax.Enabled = true;
					m_nmr_transition_tax.Visible = true;
					m_lbl_transition_tax.Visible = true;

					//change the annuity tax rate
					m_nmr_annuity_tax_rate.Location = display_annuitytax;
					m_lbl_annuity_tax_rate.Location = display_annuitytax_title;

					m_nmr_annuity_tax_rate.Enabled = true;
					m_nmr_annuity_tax_rate.Visible = true;
					m_lbl_annuity_tax_rate.Visible = true;

					//change the remainder
					m_nmr_remainder.Location = display_remainderrate;
					m_lbl_remainder.Location = display_remainderrate_title;

					m_nmr_remainder.Enabled = true;
					m_nmr_remainder.Visible = true;
					m_lbl_remainder.Visible = true;

					//
					// target
					//

					//change the target income
					m_nmr_target_income.Location = display_margin2;
					m_lbl_target_income.Location = display_margin2_title;

					m_nmr_target_income.Enabled = true;
					m_nmr_target_income.Visible = true;
					m_lbl_target_income.Visible = true;

					//close wealth distribution, open target wealth probability
					this.m_pnl_wealthdistribution.Closed = true;
					this.m_pnl_targetwealthpol.Closed = false;

					this.m_pnl_targetwealthpol.Text = m_rdb_targetincomepol.Text;

					this.m_pnl_bottom.SelectedPanel = m_pnl_targetwealthpol;

					this.FormatDataGrid(m_is_income_form, false, true, null);
				}
				// Income potential uses the same layout, with a confidence input in place of the
				// target income.
				if(m_rdb_incomepotential.Checked == true)
				{
					//change the annuity
					m_nmr_annuity_horizon.Location = display_target;
					m_lbl_annuity_horizon.Location = display_target_title;

					m_nmr_annuity_horizon.Enabled = true;
					m_nmr_annuity_horizon.Visible = true;
					m_lbl_annuity_horizon.Visible = true;

					//change the inflation rate
					m_nmr_inflation_rate.Location = display_remainderrate2;
					m_lbl_inflation_rate.Location = display_remainderrate2_title;

					if(m_chk_real_results.Checked == false)
					{
						m_nmr_inflation_rate.Visible = false;
						m_lbl_inflation_rate.Visible = false;
					}

					//change the interest rate
					m_nmr_interestrate.Location = display_margin;
					m_lbl_interestrate.Location = display_margin_title;

					m_nmr_interestrate.Enabled = true;
					m_nmr_interestrate.Visible = true;
					m_lbl_interestrate.Visible = true;

					//change the transition tax rate
					m_nmr_transition_tax.Location = display_transitiontax;
					m_lbl_transition_tax.Location = display_transitiontax_title;

					m_nmr_transition_tax.Enabled = true;
					m_nmr_transition_tax.Visible = true;
					m_lbl_transition_tax.Visible = true;

					//change the annuity tax rate
					m_nmr_annuity_tax_rate.Location = display_annuitytax;
					m_lbl_annuity_tax_rate.Location = display_annuitytax_title;

					m_nmr_annuity_tax_rate.Enabled = true;
					m_nmr_annuity_tax_rate.Visible = true;
					m_lbl_annuity_tax_rate.Visible = true;

					//change the remainder
					m_nmr_remainder.Location = display_remainderrate;
					m_lbl_remainder.Location = display_remainderrate_title;

					m_nmr_remainder.Enabled = true;
					m_nmr_remainder.Visible = true;
					m_lbl_remainder.Visible = true;

					//
					// target
					//

					//change the confidence
					m_nmr_confidence.Location = display_margin2;
					m_lbl_confidence.Location = display_margin2_title;

					m_nmr_confidence.Enabled = true;
					m_nmr_confidence.Visible = true;
					m_lbl_confidence.Visible = true;

					//close wealth distribution, open target wealth probability
					this.m_pnl_wealthdistribution.Closed = true;
					this.m_pnl_targetwealthpol.Closed = false;

					this.m_pnl_targetwealthpol.Text = m_rdb_incomepotential.Text;

					this.m_pnl_bottom.SelectedPanel = m_pnl_targetwealthpol;

					this.FormatDataGrid(m_is_income_form, true, false, null);
				}
			}
			

			// Only a user click on a button that is now checked is stored. Events from a button
			// being unchecked are ignored, and calls with a null sender change only the layout.
			// The button's tag is read as a CyvaNo analysis type, and the second argument is true
			// when the income method panel is open.
			if(m_loading_from_document == false)
			{
				if(ctrl != null)
				{
					if(ctrl.Checked == true)
					{
						tag_value = ctrl.Tag;

						if(this.m_pnl_incomeanalysismethod.Closed == true)
							HelperCashFlows.Instance().SetCashFlowAnalysisType((CyvaNo.CASH_FLOW_ANALYSIS_TYPE)(Convert.ToInt16(tag_value.ToString())), false);
						else
							HelperCashFlows.Instance().SetCashFlowAnalysisType((CyvaNo.CASH_FLOW_ANALYSIS_TYPE)(Convert.ToInt16(tag_value.ToString())), true);

						this.RepopulateForm();
					}
				}
			}
		}

		/// <summary>
		/// Copies every parameter spinner into the document's cash-flow row, converting each
		/// decimal to double, then repopulates; nothing happens while loading. The effective tax
		/// rate is stored as 0 unless its spinner is enabled, so an unticked box clears any stored
		/// rate.
		/// </summary>
		protected unsafe void DoOnAnalysisParamsChange()
		{
			if(m_loading_from_document == false)
			{
				CyvaNo.BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();

				double cf_investment_horizon;
				double cf_annuity_horizon;
				decimal investment_horizon = m_nmr_targethorizon.Value;
				cf_investment_horizon = Convert.ToDouble(investment_horizon);

				decimal annuity_horizon = m_nmr_annuity_horizon.Value;
				cf_annuity_horizon = Convert.ToDouble(annuity_horizon);

				double cf_inflation_rate;
				decimal inflation_rate = m_nmr_inflation_rate.Value;
				cf_inflation_rate = Convert.ToDouble(inflation_rate);

				double cf_interest_rate;
				decimal interest_rate = m_nmr_interestrate.Value;
				cf_interest_rate = Convert.ToDouble(interest_rate);

				double cf_transition_tax;
				decimal transition_tax = m_nmr_transition_tax.Value;
				cf_transition_tax = Convert.ToDouble(transition_tax);

				double cf_annuity_tax;
				decimal annuity_tax = m_nmr_annuity_tax_rate.Value;
				cf_annuity_tax = Convert.ToDouble(annuity_tax);

				double cf_confidence;
				decimal confidence = m_nmr_confidence.Value;
				cf_confidence = Convert.ToDouble(confidence);

				double cf_target_wealth;
				decimal target_wealth = m_nmr_targetwealth.Value;
				cf_target_wealth = Convert.ToDouble(target_wealth);
			
				double cf_target_annuity;
				decimal target_annuity = m_nmr_target_income.Value;
				cf_target_annuity = Convert.ToDouble(target_annuity);

				double cf_investment_horizon_remainder;
				decimal investment_horizon_remainder = m_nmr_remainder.Value;
				cf_investment_horizon_remainder = Convert.ToDouble(investment_horizon_remainder);

				double effective_tax_rate;
				effective_tax_rate = 0.0;
				if(m_nmr_effective_tax_rate.Enabled == true)
				{
					Decimal tempD = m_nmr_effective_tax_rate.Value;
					effective_tax_rate = Convert.ToDouble(tempD);			
				}

				// Values are written only through a non-null row pointer, but RepopulateForm below
				// runs either way.
				if(cf != null)
				{
					cf->investment_horizon = cf_investment_horizon;
					cf->annuity_horizon = cf_annuity_horizon;
					cf->the_inflation_rate = cf_inflation_rate;
					cf->target_date_interest_rate = cf_interest_rate;
					cf->transition_tax_rate = cf_transition_tax;
					cf->target_annuity_tax_rate = cf_annuity_tax;

					cf->target_date_confidence = cf_confidence;
					cf->target_date_wealth = cf_target_wealth;
					cf->target_annuity_wealth = cf_target_annuity;
					cf->target_date_wealth_remainder = cf_investment_horizon_remainder;
					cf->effective_total_tax_rate = effective_tax_rate;
				}

				RepopulateForm();
			}
		}

		protected void DoOnEffectiveTaxRateCheckedChanged()
		{
			if(m_loading_from_document == false)
			{
				// The spinner follows the check box only for user changes, not while values are
				// loaded; the rate it stands for (0 unticked) is stored and the results recomputed.
				m_nmr_effective_tax_rate.Enabled = m_chk_effective_tax.Checked;
				DoOnAnalysisParamsChange();
			}
		}

		/// <summary>
		/// Hands a worker running DoOnSimulationRunClickThread to the status timer, with the combo
		/// box text in the message, then repopulates the form.
		/// </summary>
		protected void DoOnSimulationRunClick()
		{
			System.Threading.Thread temp_thread = new Thread(new ThreadStart(DoOnSimulationRunClickThread));

			temp_thread.Priority = ThreadPriority.Normal;

			FormStatus.Instance().ShowStatusTimer(temp_thread, string.Format("Performing {0} simulation...", m_cbx_simulation.Text));

			RepopulateForm();
		}

		/// <summary>
		/// Bootstrap counterpart of DoOnSimulationRunClick, with a fixed status message.
		/// </summary>
		protected void DoOnBootstrapRunClick()
		{
			System.Threading.Thread temp_thread = new Thread(new ThreadStart(DoOnBootstrapRunClickThread));
			temp_thread.Priority = ThreadPriority.Normal;

			FormStatus.Instance().ShowStatusTimer(temp_thread, "Performing bootstrap simulation...");

			RepopulateForm();
		}
    
		/// <summary>
		/// Loads the simulation method, path count and investment horizon into the controls. The
		/// method enum is cast straight to a combo index, so its values must match the item order.
		/// Assigning a value outside a spinner's Minimum and Maximum throws, which is why
		/// DoOnFormActivate sets the path limits first. The flag is set on entry and cleared on
		/// return, whatever its earlier value.
		/// </summary>
		protected unsafe void UpdateSimulationParametersFromDocument()
		{
			// transfer simulation settings
			m_loading_from_document = true;

			m_cbx_simulation.SelectedIndex = (int)CyvaNo.HelperSimulation.Instance().GetSimulationMethodFromDocument();

			Decimal temp;
			temp = System.Convert.ToDecimal(CyvaNo.HelperSimulation.Instance().GetNumberOfSimulationPathsFromDocument());
			m_nmr_paths.Value = temp;

			temp = System.Convert.ToDecimal(BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->investment_horizon);
			m_nmr_targethorizon.Value = temp;

			m_loading_from_document = false;
		}

		/// <summary>
		/// Parameter edits only compare the saved simulation with the current settings; they do not
		/// rerun it.
		/// </summary>
		protected void DoOnSimulationParamsChange()
		{
			CheckSimulationSavedMatchCurrent();
		}

		/// <summary>
		/// Runs on every toggle, with no loading check. It stores the choice in the document,
		/// redoes the parameter layout with a null sender so no analysis type is stored, and
		/// repopulates.
		/// </summary>
		protected unsafe void DoOnRealResultsCheckedChanged()
		{
			m_is_show_real_results = m_chk_real_results.Checked;
			BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct()->show_wealth_indexes = m_is_show_real_results;

			this.DoOnAnalysisMeasureChange(null);

			RepopulateForm();
		}

		/// <summary>
		/// The context menu's SourceControl is the chart it was opened on, so one menu serves every
		/// chart; a source that is not a chart passes null to the copy helper.
		/// </summary>
		protected void DoOnXceedChartCopy(object sender, System.EventArgs e)
		{
			Xceed.Chart.ChartControl temp_contrl = (m_ctx_xceed.SourceControl as Xceed.Chart.ChartControl);
			HelperXceedCharts.Instance().DoOnXceedCopy(temp_contrl);
		}

		#region "Public functions"
		/// <summary>
		/// Switches the form to its income variant before activating, so the income method panel
		/// opens, then lays out the parameters without storing a type. Only the constructor sets
		/// the flag back to false.
		/// </summary>
		public void ShowIncomeTab()
		{
			m_is_income_form = true;
			DoOnFormActivate();

			DoOnAnalysisMeasureChange(null);
		}
		/// <summary>
		/// Income deactivation releases the results holder in the same way as the wealth form.
		/// </summary>
		public void IncomeDeActivate()
		{
			DoOnFormDeActivate();
		}
		/// <summary>
		/// Virtual activation entry point that the adapter calls; an override changes what the
		/// host's activation does.
		/// </summary>
		public virtual void OnFormActivate()
		{
			DoOnFormActivate();
		}
		public virtual void OnFormDeActivate()
		{
			DoOnFormDeActivate();
		}
		public virtual void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{
			DoOnGenerateReport(rpt);
		}
		/// <summary>
		/// Does not build the report itself: it registers a data-initialization handler and a start
		/// handler on rpt for the report to call.
		/// </summary>
		protected void DoOnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{
			WPAReports.WPAReportsBaseClass.OnDataInitializeHandler data_init = new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler);
			rpt.SetOnDataInitializeHandler(data_init);

			WPAReports.WPAReportsBaseClass.OnReportStartHandler report_start = new WPAReports.WPAReportsBaseClass.OnReportStartHandler(OnReportStartHandler);
			rpt.SetOnReportStartHandler(report_start);
		}
		/// <summary>
		/// Dispatches on the report's template type to one of six start handlers; any other type is
		/// left untouched.
		/// </summary>
		protected void OnReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			if(rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.WEALTH_PROBABILITY)
				this.OnWealthProbabilityReportStartHandler(rpt);
			else if(rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.INCOME_PROBABILITY)
				this.OnIncomeProbabilityReportStartHandler(rpt);
			else if(rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.WEALTH_DISTRIBUTION)
				this.OnWealthDistributionReportStartHandler(rpt);
			else if(rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.INCOME_DISTRIBUTION)
				this.OnIncomeDistributionReportStartHandler(rpt);
			else if(rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.WEALTH_POTENTIAL)
				this.OnWealthPotentialReportStartHandler(rpt);
			else if(rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.INCOME_POTENTIAL)
				this.OnIncomePotentialReportStartHandler(rpt);
		}
		#endregion

		/// <summary>
		/// The private handlers below are thin event adapters that forward to the matching Do...
		/// methods.
		/// </summary>
		private void OnSelectedPortfolioChanged(object sender, System.EventArgs e)
		{
			this.DoOnPortfolioSelectionChange(sender);
		}
		private void OnAnalysisMeasureChanged(object sender, System.EventArgs e)
		{
			this.DoOnAnalysisMeasureChange(sender);
		}
		private void OnAnalysisParamChanged(object sender, System.EventArgs e)
		{
			this.DoOnAnalysisParamsChange();
		}
		private void OnSimulationParamsChanged(object sender, System.EventArgs e)
		{
			this.DoOnSimulationParamsChange();
		}

		private void OnCopyChartClick(object sender, System.EventArgs e)
		{
			this.DoOnXceedChartCopy(sender, e);
		}
		private void OnRealResultsCheckedChanged(object sender, System.EventArgs e)
		{
			this.DoOnRealResultsCheckedChanged();
		}
		private void OnEffectiveTaxRateCheckedChanged(object sender, System.EventArgs e)
		{
			this.DoOnEffectiveTaxRateCheckedChanged();
		}
		private void OnOptimalDisplayOrderValueChanged(object sender, System.EventArgs e)
		{
			this.DoOnOptimalDisplayOrderChanged();
		}
		/// <summary>
		/// Marks the release before re-running the value-changed path, so the position where the
		/// bar was released is applied once.
		/// </summary>
		private void OnOptimalDisplayOrderMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_isTrackBarMouseUp = true;
			this.OnOptimalDisplayOrderValueChanged(sender, e);
		}
	}
}
