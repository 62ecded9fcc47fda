/*
 * Backs a Windows Forms screen for building a custom report: the user picks up to three portfolios
 * and their display labels, edits field/value report variables, orders report sections by moving
 * them between an available grid and a selected grid, and sets a cover logo path and page
 * numbering. The settings live in the BinaryDocumentMirror singleton's custom report settings
 * struct. Activation runs Repopulate to copy that struct into the DataTables and controls, and the
 * edit handlers write changes back, with m_is_loading_from_document suppressing write-backs while
 * the form fills its own controls. Double-clicks and drag and drop both end in
 * DoOnSectionRowDoubleClicked, which edits m_tbl_report_sections and then rewrites the stored
 * section list. The nested BaseModule class relays activation and report-generation callbacks to
 * the form, and DoOnGenerateReport attaches data-initialize and report-start handlers chosen by
 * the template type.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Janus.Windows.UI.Dock;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using VelroRia;


namespace AlnoBex
{
        /// <summary>
		/// Run-time customized form for generating reports
		/// </summary>
	public partial class FormCustomReportConfig : System.Windows.Forms.Form
	{
		#region BaseModuleFormCustomReportConfig
		/// <summary>
		/// required BaseModule implementation as defined in the BaseModule architecture
		/// </summary>
		public class BaseModuleFormCustomReportConfig : CyvaNo.BaseModuleControl
		{
			/// <summary>
			/// Holds the owning form so that each BaseModule override below can forward to the
			/// matching public virtual method on that form.
			/// </summary>
			public BaseModuleFormCustomReportConfig(FormCustomReportConfig form) : base(form)
			{
				m_form_custom_report_config = form;
			}
			
			public override void OnFormActivate()
			{
				m_form_custom_report_config.OnFormActivate();
			}
			
			public override void OnFormDeActivate()
			{
				m_form_custom_report_config.OnFormDeActivate();
			}
			
			public override void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
			{
				m_form_custom_report_config.OnGenerateReport(rpt);
			}
			
			/// <summary>
			/// Set once in the constructor; every override dereferences it, so the wrapper is only
			/// usable for the form it was built with.
			/// </summary>
			public FormCustomReportConfig m_form_custom_report_config;
		}
		#endregion
		
		#region Data Members		
		/// <summary>
		/// required for Windows Form Designer support
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// required in BaseModule architecture
		/// </summary>
		public static FormCustomReportConfig.BaseModuleFormCustomReportConfig m_bm_form_custom_report_config = null;
		
		// GUI members of this form
		private UIPanelManager m_pnl_manager;
		private UIPanelGroup m_pnl_main_top;
		private UIPanelGroup m_pnl_top_parameters;
		private UIPanel m_pnl_template_settings;
		private UIPanelInnerContainer m_pnl_template_settingsContainer;
		private UIPanelGroup m_pnl_main_bottom;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_layout;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_selected_portfolios;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_selected_portfoliosContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_report_variables;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_report_variablesContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_masterlist;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_masterlistContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_customlist;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_customlistContainer;
		private System.Windows.Forms.Panel m_pnl_settings_buttons;
		private System.Data.DataSet m_dts_data;
		private System.Data.DataTable m_tbl_templates;
		private System.Data.DataColumn dataColumn1;
		private Janus.Windows.GridEX.GridEX m_grd_templates;
		private System.Windows.Forms.Panel m_pnl_in_info;
		private Janus.Windows.EditControls.UIComboBox m_cbx_portfolio1;
		private Janus.Windows.EditControls.UIComboBox m_cbx_portfolio2;
		private System.Windows.Forms.Label m_lbl_portfolio1;
		private System.Windows.Forms.Label m_lbl_portfolio2;
		private Janus.Windows.EditControls.UIButton m_btn_generate;
		private System.Data.DataTable m_tbl_custom_variables;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_section_parameters;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_section_parametersContainer;
		private System.Data.DataTable m_tbl_available_sections;
		private System.Data.DataTable m_tbl_report_sections;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private Janus.Windows.EditControls.UIButton m_btn_new_settings;
		private Janus.Windows.EditControls.UIButton m_btn_remove_settings;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_top_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_information;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_informationContainer;
		private Janus.Windows.GridEX.GridEX m_grd_available_sections;
		private Janus.Windows.GridEX.GridEX m_grd_report_sections;
		private Janus.Windows.GridEX.GridEX m_grd_custom_variables;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
		private System.Data.DataColumn dataColumn10;
		private System.Data.DataColumn dataColumn11;
		private System.Data.DataColumn dataColumn12;
		private System.Data.DataColumn dataColumn13;
		private System.Data.DataTable m_tbl_allocation;
		private System.Data.DataColumn dataColumn14;
		private System.Data.DataColumn dataColumn15;
		private System.Data.DataColumn dataColumn16;
		private System.Data.DataSet m_dts_report_tables;
		private System.Data.DataTable m_tbl_var;
		private System.Data.DataTable m_tbl_pol;
		private System.Data.DataTable m_tbl_wealth_probability;
		private System.Data.DataColumn dataColumn17;
		private System.Data.DataColumn dataColumn18;
		private System.Data.DataColumn dataColumn19;
		private System.Data.DataColumn dataColumn20;
		private System.Data.DataTable m_tbl_income_probability;
		private System.Data.DataColumn dataColumn21;
		private System.Data.DataColumn dataColumn22;
		private System.Data.DataColumn dataColumn23;
		private System.Data.DataColumn dataColumn24;
		private System.Windows.Forms.Label m_lbl_portfolio3;
		private Janus.Windows.EditControls.UIComboBox m_cbx_portfolio3;
		private Janus.Windows.EditControls.UIGroupBox m_grp_mandatory_portfolios;
		private System.Data.DataTable m_tbl_returnrisk;
		private System.Data.DataColumn dataColumn25;
		private System.Data.DataColumn dataColumn26;
		private System.Data.DataColumn dataColumn27;
		private System.Data.DataTable m_tbl_frontier;
		private System.Data.DataColumn dataColumn28;
		private System.Data.DataColumn dataColumn29;
		private System.Data.DataTable m_tbl_cumulativereturns;
		private System.Data.DataColumn dataColumn30;
		private System.Data.DataColumn dataColumn31;
		private System.Data.DataColumn dataColumn32;
		private System.Data.DataColumn dataColumn33;
		private System.Data.DataTable m_tbl_maxdrawdown;
		private System.Data.DataColumn dataColumn34;
		private System.Data.DataColumn dataColumn35;
		private System.Data.DataColumn dataColumn36;
		private System.Data.DataColumn dataColumn37;
		private System.Data.DataTable m_tbl_trailingreturns;
		private System.Data.DataColumn dataColumn38;
		private System.Data.DataColumn dataColumn39;
		private System.Data.DataColumn dataColumn40;
		private System.Data.DataColumn dataColumn41;
		private Janus.Windows.EditControls.UIGroupBox m_grp_portfoliolabels;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_portfolio1_label;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_portfolio2_label;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_portfolio3_label;
		private Janus.Windows.UI.Tab.UITab m_tab_section_parameters;
		private Janus.Windows.UI.Tab.UITabPage m_tab_pg_introduction;
		private System.Windows.Forms.Label m_lbl_title;
		private System.Windows.Forms.Label m_lbl_text;
		private System.Data.DataColumn dataColumn42;
		private UIPanel m_pnl_custominfo;
		private UIPanelInnerContainer m_pnl_custominfoContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_info2;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_info2Container;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_right_top_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_coverLogo;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_coverLogoContainer;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_logoPath;
		private System.Windows.Forms.Label m_lbl_customLogo;
		private System.Windows.Forms.OpenFileDialog m_dlg_openFile;
		private System.Windows.Forms.Button m_btn_loadImage;
		private System.Windows.Forms.PictureBox m_pbx_customLogo;
		private System.Data.DataTable dataTable1;
		private UICheckBox m_chk_showPageNumbers;
		private UIComboBox m_cbx_pageSize;
		
		/// <summary>
		/// Guard flag checked by the edit handlers: while true, changes to grids and controls are
		/// not written back to the binary document. It is a plain bool, not a counter, so any
		/// nested populate method that sets it back to false ends the guard for its caller too.
		/// </summary>
		private bool m_is_loading_from_document;
		/// <summary>
		/// Row position under the cursor at the last mouse-down in either section grid; used as the
		/// drag payload and as the source row for a single-row drop.
		/// </summary>
		private int m_source_index;
		/// <summary>
		/// Static, so it is shared by every instance of this form: holds the RowIndex of each
		/// selected row in the grid the current drag started from, rebuilt on each left-button
		/// mouse move.
		/// </summary>
		private static ArrayList m_list_source_index = new ArrayList();
		/// <summary>
		/// Static: the grid that received the last mouse-down, compared with the drop target to
		/// tell a move within one grid from a move between grids.
		/// </summary>
		private static object m_source = null;
		private System.Drawing.Image m_customLogoImage;
		#endregion

        /// <summary>
		/// column identifiers for the Variables table
		/// </summary>
		public enum CUSTOM_VARIABLES_COLUMNS
		{
			/// <summary>
			/// Column positions in m_tbl_custom_variables, used as DataRow indexers; COUNT is the
			/// number of columns, so a new column must go before it.
			/// </summary>
			FIELD = 0,
			VALUE = 1,
			COUNT = 2,
		}
		
		/// <summary>
		/// column identifiers for the Available and Selected Report Sections tables
		/// </summary>
		public enum REPORT_SECTION_TABLE_COLUMNS
		{
			/// <summary>
			/// SECTIONS holds the display string and VALUES the section value; both the available
			/// and selected section tables share this layout, which lets rows be copied column by
			/// column between them.
			/// </summary>
			SECTIONS = 0,
			VALUES = 1,
		}

		/// <summary>
		/// column identifiers for the Portfolio Allocation table
		/// </summary>
		public enum ALLOCATION_TABLE_COLUMNS
		{
			/// <summary>
			/// Column positions for the allocation table: the name column first, then one column
			/// per selected portfolio numbered 1 to 3.
			/// </summary>
			NAME = 0,
			PORTFOLIO1 = 1,
			PORTFOLIO2 = 2,
			PORTFOLIO3 = 3,
		}

		/// <summary>
		/// column identifiers for the Probability of Exposure to Loss table
		/// </summary>
		public enum EXPOSURE_TO_LOSS_TBL_COLUMNS
		{
			/// <summary>
			/// COUNT here is 3, the number of columns: a name column and two loss probability
			/// columns.
			/// </summary>
			NAME = 0,
			ENDOFHORIZON = 1,
			WITHINHORIZON = 2,
			COUNT = 3,
		}

		/// <summary>
		/// column identifiers for the Efficient Frontier table
		/// </summary>
		public enum RETURNRISK_TABLE_COLUMNS
		{
			NAME = 0,
			RETURN = 1,
			RISK = 2,
		}
		
		/// <summary>
		/// column identifiers for the Efficient Frontier table
		/// </summary>
		public enum FRONTIER_TABLE_COLUMNS
		{
			/// <summary>
			/// RISK comes before RETURN in this table, the reverse of RETURNRISK_TABLE_COLUMNS, so
			/// indexes from one enum must not be used on the other table.
			/// </summary>
			RISK = 0,
			RETURN = 1,
			COUNT = 2,
		}

		/// <summary>
		/// column identifiers for the Historical Returns
		/// </summary>
		public enum CUMULGROWTH_TABLE_COLUMNS
		{
			/// <summary>
			/// DATE is column 0 and each portfolio's value follows in selection order; COUNT gives
			/// the total of 4 columns.
			/// </summary>
			DATE = 0,
			PORTFOLIO1 = 1,
			PORTFOLIO2 = 2,
			PORTFOLIO3 = 3,
			COUNT = 4,

		}

		/// <summary>
		/// column identifiers for the Maximum Drawdown Table
		/// </summary>
		public enum MAXDRAWDOWN_TABLE_COLUMNS
		{
			/// <summary>
			/// Unlike the other tables, the label column comes last here, at index 3, after the
			/// three portfolio columns.
			/// </summary>
			PORTFOLIO1 = 0,
			PORTFOLIO2 = 1,
			PORTFOLIO3 = 2,
			LABEL = 3,
			COUNT = 4,
		}

		/// <summary>
		/// column identifiers for the Trailing Returns Table
		/// </summary>
		public enum TRAILINGRETURNS_TABLE_COLUMNS
		{
			/// <summary>
			/// Label first, then one column per selected portfolio; COUNT is the column total, 4.
			/// </summary>
			LABEL = 0,
			PORTFOLIO1 = 1,
			PORTFOLIO2 = 2,
			PORTFOLIO3 = 3,
			COUNT = 4,
		}


        #region Constructor		
		/// <summary>
		/// InitializeComponent must run first because CustomInit reads and changes controls it
		/// creates.
		/// </summary>
		public FormCustomReportConfig()
		{
			//
			// required for Windows Form Designer support
			//
			InitializeComponent();
			CustomInit();
		}
		#endregion
		
		#region Dispose
		/// <summary>
		/// clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer-created components only on an explicit dispose, not during
			// finalization, then lets the base form release its own resources.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region CustomInit and Navigation
		/// <summary>
		/// initializations not created by the Visual Studio IDE go here
		/// </summary>
		protected void CustomInit()
		{
			// The image button and logo preview start hidden; UpdateSectionInformationLabels also
			// hides the preview each time a section is selected.
			m_btn_loadImage.Visible = false;
			m_pbx_customLogo.Visible = false;
			
			// initialize the BaseModule
			m_bm_form_custom_report_config = new BaseModuleFormCustomReportConfig(this);
			
			// change UIComboBox behavior
			this.m_cbx_portfolio1.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			// DropDownList keeps the user from typing free text, so each portfolio combo can only
			// hold one of its listed entries.
			this.m_cbx_portfolio2.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.m_cbx_portfolio3.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			
			// handle all multiple selection in the grids in the same way
			this.m_grd_available_sections.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
			// Multiple selection lets the drag handlers collect several rows into
			// m_list_source_index and move them in one drop.
			this.m_grd_report_sections.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
			
			// the page size combo is hidden
			this.m_cbx_pageSize.Visible = false;
		}
		
		/// <summary>
		/// executes whenever the form is activated indirectly by menu interface
		/// </summary>
		protected void DoOnActivate()
		{
			// The portfolio combos are set up before Repopulate, which then selects the stored
			// portfolio in each of them.
			InitializeSelectedPortfoliosComboBoxes();
			Repopulate();
		}
		
		/// <summary>
		/// executes whenever the form is deactivated indirectly through the menu interface
		/// </summary>
		protected void DoOnDeActivate()
		{
		}
		
		/// <summary>
		/// required in the BaseModule architecture
		/// </summary>
		public virtual void OnFormActivate()
		{

			// Reached through BaseModuleFormCustomReportConfig.OnFormActivate, so each activation
			// reloads every control from the binary document and overwrites any unsaved on-screen
			// state.
			DoOnActivate();
		}
		
		/// <summary>
		/// required in the BaseModule architecture
		/// </summary>
		public virtual void OnFormDeActivate()
		{
		}

		/// <summary>
		/// Reached through the BaseModule wrapper when a report is about to be generated; the work
		/// is done in DoOnGenerateReport.
		/// </summary>
		public virtual void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{
			DoOnGenerateReport(rpt);
		}
		#endregion
			
		#region DataInitialize Event Handlers
		/// <summary>
		/// generates the appropriate report with the specified data handlers
		/// </summary>
		protected void DoOnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{

			// Chooses handlers by the report's template type: each matched type gets one
			// data-initialize handler, which fills report fields, and one report-start handler.
			// The two asset allocation types share handlers. A type matching none of these
			// branches gets no handlers from this form.
			if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.COVER_PAGE)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnCoverPageDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnCoverPageReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.LEGAL_DISCLAIMER)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnLegalDisclaimerDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnLegalDisclaimerReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.INVESTMENT_POLICY)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnInvestmentPolicyStatementDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnInvestmentPolicyStatementReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.ASSET_ALLOCATION || rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.ASSET_ALLOCATION_DOLLAR)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnAssetAllocationDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnAssetAllocationReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.PROBABILITY_OF_LOSS)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnProbabilityOfLossDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnProbabilityOfLossReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.VALUE_AT_RISK)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnValueAtRiskDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnValueAtRiskReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.EXPECTED_RETURNS_AND_RISK)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnExpectedReturnAndRiskAssumptionsDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnExpectedReturnAndRiskAssumptionsReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.EFFICIENT_FRONTIER)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnEfficientFrontierDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnEfficientFrontierReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.MAXIMUM_DRAWDOWN)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnMaximumDrawdownDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnMaximumDrawdownReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.TRAILING_RETURNS)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnTrailingReturnsDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnTrailingReturnsReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.CUMULATIVE_GROWTH)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnHistoricalPerformanceDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnHistoricalPerformanceReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.WFP_CUSTOM_REPORT)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnWFPCustomReportDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnWFPCustomReportStartHandler));
			}
			else if (rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.PORTFOLIO_ANALYSIS)
			{
				rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(this.OnPRAReportDataInitializeHandler));
				rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(this.OnPRAReportStartHandler));
			}
		}
		

		/// <summary>
		/// populate all GUI objects from the BinaryDocumentMirror
		/// </summary>
		protected void Repopulate()
		{
			// skip user edit events
			m_is_loading_from_document = true;
			
			// repopulate the low-level settings stored in the binary document
			
			CyvaNo.BinaryDocumentMirror.CustomReportSettingsRowStruct settings_row_struct = CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			
			
			// A null logo path is shown as the literal "(default)"; OnLogoPathClick clears that
			// text when the field is clicked, and the cover-page handler treats it as a request
			// for the built-in logo.
			if( settings_row_struct.m_customLogoPath != null)
			{
				m_edt_logoPath.Text = settings_row_struct.m_customLogoPath;
			}
			else
				m_edt_logoPath.Text = "(default)";
				
			// Assigning Checked raises the change handler, but the guard flag set above keeps it
			// from writing the same value back.
			m_chk_showPageNumbers.Checked = settings_row_struct.m_showPageNumbers;
			
			// Each stored portfolio string is turned into a portfolio value by the helper and
			// selected in combo 1, 2 or 3 together with its saved display order.
			SetSelectedPortfolioInComboBox(1, CyvaNo.HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(settings_row_struct.m_selected_portfolio1), settings_row_struct.m_selected_portfolio1_display_order);
			SetSelectedPortfolioInComboBox(2, CyvaNo.HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(settings_row_struct.m_selected_portfolio2), settings_row_struct.m_selected_portfolio2_display_order);
			SetSelectedPortfolioInComboBox(3, CyvaNo.HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(settings_row_struct.m_selected_portfolio3), settings_row_struct.m_selected_portfolio3_display_order);

			// The label boxes are filled from the helper after the combos are set, so the text
			// shown is the display name stored for each portfolio number.
			this.m_edt_portfolio1_label.Text = CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioDisplayName(1);
			this.m_edt_portfolio2_label.Text = CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioDisplayName(2);
			this.m_edt_portfolio3_label.Text = CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioDisplayName(3);

			// Both calls below set and then clear m_is_loading_from_document themselves, so from
			// here on the guard is already off; the final assignment only confirms that.
			PopulateReportCustomVariablesFromBinaryDocumentMirror();
			PopulateSelectedReportSectionsFromBinaryDocumentMirror();
			
			// Ends the guard so later user edits are written back to the binary document.
			m_is_loading_from_document = false;
		}
		
		/// <summary>
		/// select the selected portfolio in the combobox with portfolio_number
		/// </summary>
		protected void SetSelectedPortfolioInComboBox(int portfolio_number, CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio)
		{
			// Convenience overload that passes a display order of 0.
			SetSelectedPortfolioInComboBox(portfolio_number, portfolio, 0);
		}
		
		/// <summary>
		/// update the summary information label attached to the respective section
		/// </summary>
		protected void DoOnGrdRowSelectionChanged(object sender, EventArgs e)
		{
			// if any rows have been selected
			if (0 < ((Janus.Windows.GridEX.GridEX)sender).SelectedItems.Count)
			{
				// Handles several selected rows by updating the labels once per row; each call
				// overwrites the last, so the labels end up describing the final selected item.
				// The row's VALUES cell is turned into a section value through its string form.
				for (int i = 0; i < ((Janus.Windows.GridEX.GridEX)sender).SelectedItems.Count; ++i)
				{
					// determine the selected section for this row
					int row_index = ((Janus.Windows.GridEX.GridEX)sender).SelectedItems[i].Position;
					DataTable tbl = (((Janus.Windows.GridEX.GridEX)sender).DataSource as DataTable);
					CyvaNo.CUSTOM_REPORT_SECTIONS section = CyvaNo.HelperCustomReportConfig.Instance().GetReportSectionTypeFromTypeString((tbl.Rows[row_index])[(int)REPORT_SECTION_TABLE_COLUMNS.VALUES].ToString());
					UpdateSectionInformationLabels(section);
				}
			}
		}

		/// <summary>
		/// Fills the title and description labels for a section: the title comes from the helper's
		/// display string and the text is fixed per section.
		/// </summary>
		protected void UpdateSectionInformationLabels(CyvaNo.CUSTOM_REPORT_SECTIONS section)
		{
			// The logo preview is hidden on every selection, whatever the section.
			this.m_pbx_customLogo.Visible = false;
			// handle the specific report template labels and graph preview
			string lblTitleText = CyvaNo.HelperCustomReportConfig.Instance().GetReportSectionStringFromEnum(section);
			string lblTextText = "";
			switch (section)
			{
				case CyvaNo.CUSTOM_REPORT_SECTIONS.COVER_PAGE :
					lblTextText = "The cover page presents author, client and case information specified in the \"Client and Report Information\" tab.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.LEGAL_DISCLAIMER :
					lblTextText = "A general statement intended to specify the scope of rights, obligations, and liabilities of the report in a legally-recognized relationship.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.ASSET_ALLOCATION :
					lblTextText = "Provides an overview and side-by-side comparison of return, risk, and allocation for specified portfolios";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.EFFICIENT_FRONTIER :
					lblTextText = "Illustrates a risk-reward graph that is a continium of optimal portfolios at different risk-preference points, including the specified portfolios.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.VALUE_AT_RISK :
					lblTextText = "Reports the potential dollar-loss at a given probability for the specified portfolios at the end of the investment horizon. Within-horizon dollar-loss is also presented to contrast risk exposure throughout the investment horizon.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.PROBABILITY_OF_LOSS :
					lblTextText = "Reports the likelihood of a specified loss at the end as well as throughout the investment horizon.";
					break;
                case CyvaNo.CUSTOM_REPORT_SECTIONS.CUMULATIVE_GROWTH:
					lblTextText = "Presents the historical cumulative performance on the selected portfolios and demonstrates investment growth from inception to a specified horizon.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.MAXIMUM_DRAWDOWN :
					lblTextText = "Compares the largest drop from a peak of an investment to a bottom (low) across various time-frames";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.TRAILING_RETURNS :
					lblTextText = "Provides historical performance over the past five, three, and one-year for the selected portfolios.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.TURBULENT_RISK_ANALYSIS :
					lblTextText = "Partitions historical returns into those returns associated with normal periods and those associated with periods of market turbulence.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_WEALTH :
					lblTextText = "Snapshots the distribution of wealth at the end of the investment horizon, taking into account the expected returns and risk of the respective portfolios, cash flows, and effective tax rates.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_WEALTH_PROBABILITY :
					lblTextText = "Charts the likelihood of achieving a specified target wealth for the specified portfolios throughout the investment horizon.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.WEALTH_POTENTIAL :
					lblTextText = "Charts potential wealth at a given probability for the specified portfolios throughout the investment horizon.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_INCOME :
					lblTextText = "Snapshots the distribution of income at the end of the investment horizon, taking into account the expected returns and risk of the respective portfolios, cash flows, and effective tax rates.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_INCOME_PROBABILITY :
					lblTextText = "Charts the likelihood of achieving a specified target income for the specified portfolios throughout the annuity horizon.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.INCOME_POTENTIAL :
					lblTextText = "Charts potential income at a given probability for the specified portfolios throughout the annuity horizon.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_RETURN_ASSUMPTIONS :
					lblTextText = "Presents the expected returns and expected risk used throughout the report";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CORRELATION_MATRIX :
					lblTextText = "Presents the expected correlation coefficients for all instruments used in the report";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_EFFECTIVE_TAX_RATES :
					lblTextText = "Presents effective tax rates and derivation (if applicable) used in wealth and income analysis.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CASH_FLOWS :
					lblTextText = "Presents a schedule of contributions and disbursements used in wealth and income analysis";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_OPTIMIZATION_CONFIG :
					lblTextText = "Describes the optimization parameters and constraints for the portfolio construction process";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_MVTE_INFORMATION :
					lblTextText = "Provides a theoretical background for the portfolio construction process.";
					break;
				case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_REFERENCES :
					lblTextText = "The theoretical validation of the analysis in these reports are described in a collection of technical papers listed in this section.";
					break;
				default :
					lblTitleText = "Custom Reports";
					lblTextText = "Define custom reports.";
                    // For any value not listed above the labels fall back to generic text, and the
                    // current logo path text is written to the settings through the same handler
                    // the edit box uses; it does nothing while the form is loading.
                    OnLogoPathTextChanged(null, null);
					break;
			}
			// Both labels are assigned only after the switch, so the default branch can replace
			// the title it was given at the start.
			this.m_lbl_title.Text = lblTitleText;
			this.m_lbl_text.Text = lblTextText;
			
		}
		
		/// <summary>
		/// fill the Variables DataTable with data from the binary document
		/// </summary>
		protected void PopulateReportCustomVariablesFromBinaryDocumentMirror()
		{
			// Sets the guard so that filling the table cannot trigger
			// DoOnReportCustomVariablesChanged, which would rebuild the stored list from a
			// half-filled table.
			m_is_loading_from_document = true;
			
			// populate the variables DataGrid from the binary document
			m_tbl_custom_variables.BeginLoadData();
			{
				// The table is cleared first, so each call replaces its rows rather than adding to
				// them; BeginLoadData and EndLoadData bracket the whole reload.
				m_tbl_custom_variables.Rows.Clear();
				
				// create the default currency symbol if it doesnt already exist!
				if (null == CyvaNo.HelperCustomReportConfig.Instance().GetCustomReportVariable("Currency Symbol"))
				{
					// Makes sure a "Currency Symbol" variable exists, defaulting to "$", before
					// the stored variables are read below.
					CyvaNo.HelperCustomReportConfig.Instance().SetCustomReportVariable("Currency Symbol", "$");
				}
				
				// Copies the stored variables in list order, one table row per struct.
				for (int i = 0; i < CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables.Count; ++i)
				{
					CyvaNo.BinaryDocumentMirror.CustomReportVariableStruct variable = (CyvaNo.BinaryDocumentMirror.CustomReportVariableStruct)(CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables[i]);
					DataRow new_row = m_tbl_custom_variables.NewRow();
					// A null field name or value is left unset, so that cell holds DBNull instead
					// of a string.
					if (variable.m_field_name != null)
					{
						new_row[(int)CUSTOM_VARIABLES_COLUMNS.FIELD] = variable.m_field_name;
					}
					if (variable.m_value != null)
					{
						new_row[(int)CUSTOM_VARIABLES_COLUMNS.VALUE] = variable.m_value;
					}
					
					m_tbl_custom_variables.Rows.Add(new_row);
				}
			}
			// Ends the bulk load after every row has been added.
			m_tbl_custom_variables.EndLoadData();
			
			// repopulate the grid because it doesnt appear to do it automatically
			m_grd_custom_variables.Refresh();
			
			// Clears the guard; PopulateSelectedReportSectionsFromBinaryDocumentMirror sets it
			// again when Repopulate calls it next.
			m_is_loading_from_document = false;
		}

		
		/// <summary>
		/// fill the Available Sections DataTable with data from the binary document
		/// </summary>
		protected void PopulateAvailableReportSections()
		{
			// Rebuilds the available list as every section below COUNT that is neither excluded by
			// the license checks nor already in m_tbl_report_sections, so it must run after the
			// selected table has been filled.
			m_is_loading_from_document = true;
			
			// The section value itself is the loop counter, running from 0 up to but not including
			// COUNT.
			CyvaNo.CUSTOM_REPORT_SECTIONS i = new CyvaNo.CUSTOM_REPORT_SECTIONS();

			m_tbl_available_sections.BeginLoadData();
			{
				// Cleared and rebuilt in full each time, so calling it again is harmless and it
				// reflects the current selected table.
				m_tbl_available_sections.Rows.Clear();
				
				// search through all possible report sections
				for (i = 0; i < CyvaNo.CUSTOM_REPORT_SECTIONS.COUNT; ++i)
				{
					bool is_available_flag = false;
					// A true is_available_flag means the section is left out of the list. Without
					// the wealth and income feature, the wealth, income and cash flow sections are
					// excluded.
					if(!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.WEALTH_AND_INCOME_ANALYSIS))
					{
						switch(i)
						{
							case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_WEALTH :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_WEALTH_PROBABILITY :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.WEALTH_POTENTIAL :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_INCOME :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_INCOME_PROBABILITY :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.INCOME_POTENTIAL :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CASH_FLOWS :
								is_available_flag = true;
								break;
						}
					}
					// The optimization appendix is excluded only when neither full-scale nor
					// parametric optimization is licensed; either one is enough to keep it.
					if(!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.FULL_SCALE_OPTIMIZATION) &&
						!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION) &&
							i == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_OPTIMIZATION_CONFIG)
					{
						is_available_flag = true;
					}	
						
					// Only sections not excluded by the license checks go on to the selected-table
					// search.
					if( !is_available_flag)
					{
						
						// search through the selected report sections
						bool report_section_chosen_flag = false;
						// Linear search through the selected table that stops at the first row
						// whose VALUES cell maps to this section.
						for (int j = 0; j < m_tbl_report_sections.Rows.Count; ++j)
						{
							if (report_section_chosen_flag)
								break;
							
							// Each selected row's VALUES cell goes through its string form and
							// back to a section value before it is compared with the loop counter.
							report_section_chosen_flag = (CyvaNo.CUSTOM_REPORT_SECTIONS)CyvaNo.HelperCustomReportConfig.Instance().GetReportSectionTypeFromTypeString(m_tbl_report_sections.Rows[j][(int)REPORT_SECTION_TABLE_COLUMNS.VALUES].ToString()) == (CyvaNo.CUSTOM_REPORT_SECTIONS)i;
						}
						
						// if this report section is available then add it to the available section table
						if (!report_section_chosen_flag)
						{
							DataRow new_row = m_tbl_available_sections.NewRow();
							new_row[(int)REPORT_SECTION_TABLE_COLUMNS.SECTIONS] = CyvaNo.HelperCustomReportConfig.Instance().GetReportSectionStringFromEnum((CyvaNo.CUSTOM_REPORT_SECTIONS)i);					
							// VALUES stores the section value and SECTIONS its display string, the
							// same layout as the selected table, so rows can be copied across by
							// column index.
							new_row[(int)REPORT_SECTION_TABLE_COLUMNS.VALUES] = i;
							
							m_tbl_available_sections.Rows.Add(new_row);
						}
					}
				}
			}
			// Ends the bulk load after every available row has been added.
			m_tbl_available_sections.EndLoadData();

			// repopulate the grids because they doesnt appear to do it automatically
			m_grd_available_sections.Refresh();
			// Both grids are refreshed because a move always changes both lists.
			m_grd_report_sections.Refresh();
			
			m_is_loading_from_document = false;			
		}
		
		/// <summary>
		/// fill the Selected Sections DataTable with data from the binary document
		/// </summary>
		protected void PopulateSelectedReportSectionsFromBinaryDocumentMirror()
		{
			// Guards the load so that table edits do not write back into m_list_sections while it
			// is being read.
			m_is_loading_from_document = true;
			
			// populate the report sections DataTable
			m_tbl_report_sections.BeginLoadData();
			{
				m_tbl_report_sections.Rows.Clear();
				for (int i = 0; i < CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_sections.Count; ++i)
				{
					// Each stored entry is converted with ToString and mapped to a section value
					// by the helper, which accepts whatever was stored by
					// UpdateSelectedReportSectionsInBinaryDocumentMirror.
					CyvaNo.CUSTOM_REPORT_SECTIONS report_section = (CyvaNo.CUSTOM_REPORT_SECTIONS)CyvaNo.HelperCustomReportConfig.Instance().GetReportSectionTypeFromTypeString((string)(CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_sections[i]).ToString());
					DataRow new_row = m_tbl_report_sections.NewRow();
					
					bool is_available_flag = false;
					if(!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.WEALTH_AND_INCOME_ANALYSIS))
					{
						switch(report_section)
						{
							case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_WEALTH :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.WEALTH_POTENTIAL :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_WEALTH_PROBABILITY :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_INCOME :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.INCOME_POTENTIAL :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_INCOME_PROBABILITY :
							case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CASH_FLOWS :
								is_available_flag = true;
								break;
						}
					}
					if(!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.FULL_SCALE_OPTIMIZATION) &&
						!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION) &&
							report_section == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_OPTIMIZATION_CONFIG)
					{
						is_available_flag = true;
					}	
					// An entry that maps to COUNT is dropped, as is any section excluded by the
					// license checks above, so stored sections the user is not licensed for do not
					// appear.
					if (report_section != CyvaNo.CUSTOM_REPORT_SECTIONS.COUNT && !is_available_flag)
					{
						new_row[(int)REPORT_SECTION_TABLE_COLUMNS.VALUES] = report_section;					
						new_row[(int)REPORT_SECTION_TABLE_COLUMNS.SECTIONS] = CyvaNo.HelperCustomReportConfig.Instance().GetReportSectionStringFromEnum(report_section);					
					
						m_tbl_report_sections.Rows.Add(new_row);
					}
				}
			}
			m_tbl_report_sections.EndLoadData();

			m_is_loading_from_document = false;			
			// The guard is cleared before this call, and the called method sets and clears it
			// again on its own; the available list is rebuilt from the selected table just loaded.
			PopulateAvailableReportSections();
		}
		
		/// <summary>
		/// handles the double-click event to add/remove sections
		/// </summary>
		protected void DoOnSectionRowDoubleClicked(Janus.Windows.GridEX.GridEX grd, int row_index, int insert_index)
		{
			// skip user edit events
			if (!m_is_loading_from_document)
			{
				// move a selected report section to the selected report sections table
				if (grd.Name.CompareTo("m_grd_report_sections") == 0)
				{
					// create the new propagated row
					DataRow new_row = m_tbl_report_sections.NewRow();
					// Moving within the selected grid: the row is copied into a new row before
					// RemoveAt, because the original row is detached once it is removed.
					new_row[0] = m_tbl_report_sections.Rows[row_index][0];
					new_row[1] = m_tbl_report_sections.Rows[row_index][1];
					
					// and remove from the selected report section table
					m_tbl_report_sections.Rows.RemoveAt(row_index);
					
					// smartly add the new row to the existing table
					if (insert_index >= 0)
					{
						// A non-negative insert_index reinserts the row at that position in the
						// table after the removal. With -1, as from a double-click or a drop onto
						// the available grid, the row is not reinserted, so the section leaves the
						// selected list and reappears as available when the list is rebuilt below.
						m_tbl_report_sections.Rows.InsertAt(new_row, insert_index);
					}
					else if (insert_index == -3)
					{
						// With -3 the position passed is past the end, which
						// DataRowCollection.InsertAt treats as an append.
						m_tbl_report_sections.Rows.InsertAt(new_row, m_tbl_report_sections.Rows.Count + 1);
					}

					// Commits the removal and insertion in the table.
					m_tbl_report_sections.AcceptChanges();
					
					// re-populate the available report sections
					PopulateAvailableReportSections();
				}
				// move an available report section to the selected report sections table
				else
				{
					// create the new propagated row
					DataRow new_row = m_tbl_report_sections.NewRow();
					// Moving from the available grid: values are copied from the available row
					// into a new row of the selected table, which shares the same column layout.
					new_row[0] = m_tbl_available_sections.Rows[row_index][0];
					new_row[1] = m_tbl_available_sections.Rows[row_index][1];
					
					// smartly add the new row to the existing table
					if (insert_index >= 0)
					{
						// A drop on a row inserts the section at that position; anything else,
						// such as a double-click with -1, appends it to the end of the selected
						// list.
						m_tbl_report_sections.Rows.InsertAt(new_row, insert_index);
						m_tbl_report_sections.AcceptChanges();
					}
					else
					{
						// Appended at the end of the selected list.
						m_tbl_report_sections.Rows.Add(new_row);
					}
					// and remove from the available reports table
					m_tbl_available_sections.Rows.RemoveAt(row_index);
				}
			
				// now update the secondary views
				m_grd_available_sections.Refresh();
				// After either branch both grids are refreshed and the stored section list is
				// rewritten from m_tbl_report_sections, so the document always follows the table
				// order.
				m_grd_report_sections.Refresh();
			
				// Writes the updated order to the binary document; the guard check at the top of
				// this method also applies there.
				UpdateSelectedReportSectionsInBinaryDocumentMirror();
			}
		}
		
		/// <summary>
		/// handle the double-click event while avoiding extra/duplicate events
		/// </summary>
		protected void DoOnSectionRowDoubleClicked(Janus.Windows.GridEX.GridEX grd, Janus.Windows.GridEX.RowActionEventArgs e)
		{
			// skip user edit events
			if (!m_is_loading_from_document)
			{
				int row_index;

					// locate the row from the RowAction
					Janus.Windows.GridEX.GridEXRow grdrow = e.Row;
					// Turns the double-clicked row's position into the index of its DataTable row,
					// which is what the move method uses.
					row_index = grd.GetRow(grdrow.Position).RowIndex;
				
				// -1 means no target position: a section in the available grid is appended to the
				// selected list, and a section in the selected grid is removed from it.
				DoOnSectionRowDoubleClicked(grd, row_index, -1);
			}
		}
		
		/// <summary>
		/// retrieve the row swhich the drag event started from
		/// </summary>
		protected void DoOnAvailableSectionsGridMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Janus.Windows.GridEX.GridEX grd = sender as Janus.Windows.GridEX.GridEX;
			// Records the row under the cursor and the grid it belongs to; the drop handlers use
			// both to decide what to move and from where.
			m_source_index = grd.RowPositionFromPoint(e.X, e.Y);
			
			m_source = sender;
		}
		
		/// <summary>
		/// drag drop events, available section table
		/// </summary>
		protected void DoOnAvailableSectionsGridMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// if the drag event was initiated by the mouse
			if (e.Button == MouseButtons.Left)
			{
				// locate the selected row from the current cursor position
				m_list_source_index.Clear();
				// Each left-button move rebuilds the static list of selected row indexes before
				// starting the drag, so the list matches the current selection.
				Janus.Windows.GridEX.GridEX grd = sender as Janus.Windows.GridEX.GridEX;

				// if the grid is in multiselect mode then make a list of all the source rows
				if (0 < grd.SelectedItems.Count)
				{
					for (int i = 0; i < grd.SelectedItems.Count; ++i)
					{
						// Stores the row's DataTable index (RowIndex), which is what the move
						// method indexes. The drag payload itself is the boxed m_source_index, an
						// int, which is what the drag-over check looks for.
						int g_position = (grd.SelectedItems[i].GetRow().RowIndex);
						m_list_source_index.Add(g_position);
					}
				}//if
			
				// Initiates the drag event
				DoDragDrop(m_source_index, DragDropEffects.Move);
			}//if mouse left button down
		}
		
		/// <summary>
		/// retrieve the row which the drag event started from
		/// </summary>
		protected void DoOnReportSectionsGrdMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// bind the rowindex for the grid
			m_source_index = (sender as Janus.Windows.GridEX.GridEX).RowPositionFromPoint(e.X, e.Y);
			// Same bookkeeping as the available grid's mouse-down: the row under the cursor and
			// the grid it was clicked in.
			m_source = sender;
		}
		
		/// <summary>
		/// Event handler for the drag drop/move event
		/// </summary>
		protected void DoOnReportSectionsGrdMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Get the GridEX object which will initiate the drag event
			if (e.Button == MouseButtons.Left) 
			{
				// locate the selected row from the current cursor position
				m_list_source_index.Clear();
				Janus.Windows.GridEX.GridEX grd = sender as Janus.Windows.GridEX.GridEX;
			
				// if the grid is in multiselect mode then make a list of all the source rows
				if ( 0 < grd.SelectedItems.Count)
				{		
					for (int i = 0 ; i < grd.SelectedItems.Count ; ++i)
					{					
						// Records the selected rows' RowIndex values for a multi-row drop; the
						// drag then starts carrying m_source_index as an int.
						int g_position = (grd.SelectedItems[i].GetRow().RowIndex);											
						m_list_source_index.Add(g_position);
					}
				}
				// Initiates the drag event
				DoDragDrop(m_source_index, DragDropEffects.Move);
			}
		}
		
		/// <summary>
		/// DragDrop event handler
		/// </summary>
		protected void DoOnSelectedReportSectionDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Get the GridEX object on which you drag the item
			Janus.Windows.GridEX.GridEX grd = sender as Janus.Windows.GridEX.GridEX;
			// Get the drop location in client coordinates
			Point pnt = new Point(e.X, e.Y);
			// Convert the client coordinates into the GridEX client coordinates
			Point cliPnt = grd.PointToClient(pnt);
			// The drop point arrives in screen coordinates and is converted to the grid's client
			// coordinates before it is mapped to a target row.
			Point grdPnt = cliPnt;
			// Get the Target row from the location
			int target_index = grd.RowPositionFromPoint(grdPnt.X, grdPnt.Y);
			
			// Sorted ascending so that the loop below can walk the sources from the highest index
			// down.
			m_list_source_index.Sort();

			// add each source that was selected to the stack in reverse order
			if(m_list_source_index.Count > 1)
			{
				int i =  m_list_source_index.Count - 1;
				{
					if(i >= 0)
					{
						// With more than one source, each is moved in turn to the target position,
						// clamped at 0, starting from the highest index. A single source skips all
						// this and moves m_source_index straight to target_index.
						int insert_index = System.Math.Max(target_index, 0);
						do
						{
							int row_index = Convert.ToInt32(m_list_source_index[i]);
							// within the same grid, rows already moved form a block at insert_index
							if (sender == m_source && i < m_list_source_index.Count - 1)
							{
								// Within one grid, rows already moved form a block at
								// insert_index. For a source below that point, the removal shifts
								// the block up, so insert_index drops by one. For example, sources
								// 1 and 3 dropped at 5 give: row 3 moved to 5, then row 1 moved to
								// 4. For a source at or past that point, the index is shifted down
								// by the number of rows already placed. For example, sources 4 and
								// 5 dropped at 1 give: row 5 moved to 1, then row 4 read as row 5
								// and moved to 1.
								if (row_index >= insert_index)
									row_index += m_list_source_index.Count - 1 - i;
								else
									--insert_index;
							}
							
							// perform the move/copy
							this.DoOnSectionRowDoubleClicked((m_source as Janus.Windows.GridEX.GridEX), row_index, insert_index);
							// Counts down so that earlier, lower indexes stay valid after the
							// higher rows have been removed from their source table.
							--i;	
						} while(i >= 0);
					}
				}
			}
			else
			{
				// single report section selected
				
				// perform the move/copy
				this.DoOnSectionRowDoubleClicked((m_source as Janus.Windows.GridEX.GridEX), m_source_index, target_index);
			}
		}
		
		/// <summary>
		/// DragOver event handler
		/// Ensure that only valid items are being dropped
		/// </summary>
		protected void DoOnSelectedReportSectionDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Ensure that the list item index is contained in the data
			if (e.Data.GetDataPresent(typeof(System.Int32))) 
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}
		
		/// <summary>
		/// the drag and drop behavior for the Sections Available grid
		/// </summary>
		protected void DoOnAvailableSectionsDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// cant returning data from where you got it
			if (sender != m_source)
			{
				// Dropping onto the grid the drag began in does nothing. Otherwise each selected
				// source row is moved with -1, from the highest index down, so removals do not
				// shift rows still waiting to be moved.
				m_list_source_index.Sort();

				// add each source that was selected to the stack in reverse order
				int i =  m_list_source_index.Count - 1;
				if(i >= 0)
				{
					// Sending -1 from the selected grid removes each section from the selected
					// list, and it returns to the available list when that list is rebuilt.
					do
					{
						
						// perform the move/copy
						this.DoOnSectionRowDoubleClicked((m_source as Janus.Windows.GridEX.GridEX), Convert.ToInt32(m_list_source_index[i]), -1);
						--i;	
					} while(i >= 0);
				}
			}
		}
		
		/// <summary>
		///  the drag and drop behavior for the Sections Available grid
		/// </summary>
		protected void DoOnAvailableSectionsDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Both grids accept only drags carrying an int row index.
			DoOnSelectedReportSectionDragOver(sender, e);
		}
		
		/// <summary>
		/// save the selected report sections to the binary document
		/// </summary>
		protected void UpdateSelectedReportSectionsInBinaryDocumentMirror()
		{
			// dont do this when loading from a document
			if (!m_is_loading_from_document)
			{
				// The stored list is cleared and rebuilt from the table in row order, so the
				// document's section order always matches the selected grid.
				CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_sections.Clear();
				
				// store the report sections from the DataTable to the binary document
				for (int i = 0; i < m_tbl_report_sections.Rows.Count; ++i)
				{
					// The VALUES cell is stored as is; a DBNull cell is skipped rather than saved.
					if (!System.Convert.IsDBNull(m_tbl_report_sections.Rows[i][(int)REPORT_SECTION_TABLE_COLUMNS.VALUES]))
					{
						CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_sections.Add(m_tbl_report_sections.Rows[i][(int)REPORT_SECTION_TABLE_COLUMNS.VALUES]);
					}
				}
				
				// Marks the document as changed after the list has been rewritten.
				CyvaNo.BinaryDocumentMirror.Instance().SetChangesToDocFlag();
			}
		}
		
		/// <summary>
		/// store custom variable values in the bindery document
		/// </summary>
		protected void DoOnReportCustomVariablesChanged()
		{
			if (!m_is_loading_from_document)
			{
				CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables.Clear();
				
				// store the variables from the DataTable to the binary document
				for (int i = 0; i < m_tbl_custom_variables.Rows.Count; ++i)
				{
					// Rebuilds the stored variables from the table: the field is stored as a
					// string, so a DBNull field becomes an empty string, while the value cell is
					// passed through unchanged and may still be DBNull.
					CyvaNo.BinaryDocumentMirror.CustomReportVariableStruct variable_struct = new CyvaNo.BinaryDocumentMirror.CustomReportVariableStruct(m_tbl_custom_variables.Rows[i][(int)CUSTOM_VARIABLES_COLUMNS.FIELD].ToString(), m_tbl_custom_variables.Rows[i][(int)CUSTOM_VARIABLES_COLUMNS.VALUE]);
					CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_list_report_variables.Add(variable_struct);
					// Marks the document changed once for each row; the mark is set only when the
					// loop adds at least one row.
					CyvaNo.BinaryDocumentMirror.Instance().SetChangesToDocFlag();
				}
			}
		}
		
		/// <summary>
		/// store the custom names in the bindery document
		/// </summary>
		protected void DoOnPortfolioLabelChanged()
		{
			if( !m_is_loading_from_document)
			{
				// All three labels are written whenever any one of them changes, so the helper
				// always holds the current text of every box.
				CyvaNo.HelperCustomReportConfig.Instance().SetSelectedPortfolioDisplayName(1, this.m_edt_portfolio1_label.Text);
				CyvaNo.HelperCustomReportConfig.Instance().SetSelectedPortfolioDisplayName(2, this.m_edt_portfolio2_label.Text);
				CyvaNo.HelperCustomReportConfig.Instance().SetSelectedPortfolioDisplayName(3, this.m_edt_portfolio3_label.Text);
			}
		}
		
		/// <summary>
		/// coverts the page size settings to an enum and stores it in the custom binary doc
		/// </summary>
		protected void DoOnPageSizeSelectedItemChanged(object sender, EventArgs e)
		{
			// OK to assume a custom report binary doc was already sucessfully loaded.
			object selected = this.m_cbx_pageSize.SelectedItem.Value;
			// Only a non-null, non-DBNull value is stored, as its string form. This handler does
			// not check the loading guard.
			if( selected != null && !System.Convert.IsDBNull(selected))
			{
				CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_pageSize = selected.ToString();
			}
		}
		
		/// <summary>
		/// update the grd_allocation DataTable with the selected portfolios weight allocation
		/// </summary>
		protected void PopulateWeightAllocationTable(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_oder, int portfolio_number)
		{
			// Defaults the last argument to false.
			PopulateWeightAllocationTable(portfolio, display_oder, portfolio_number, false);
		}
		
		protected void PopulateDataTableRow(DataTable tbl, int row, int col, object value)
		{
			// row is 1-based. When the table is too short, empty rows are appended until it has
			// row rows. For example, a 2-row table asked for row 4 gets two new rows, and then
			// Rows[3][col] is set.
			if (tbl.Rows.Count < row)
			{
				// add empty rows as necessary
				do
				{
					DataRow new_row = tbl.NewRow();
					tbl.Rows.Add(new_row);
				} while(tbl.Rows.Count < row);
			}
			
			// Converts the 1-based row number to the 0-based DataRow index; row must be at least
			// 1.
			tbl.Rows[row-1][col] = value;
		}
		
		/// <summary>
		/// generates a custom report with the options as defined it the form
		/// </summary>
		protected void DoOnGenerateButtonClick()
		{
			// messy workaround to flow control issues which arise from the "lack" of a data handler for the cashflow when number of report sections is unknown.....
			string caseTitle = null;
			// The case title variable is read once, as its string form, and passed to the viewer;
			// it stays null when the variable is missing.
			if( CyvaNo.HelperCustomReportConfig.Instance().GetCustomReportVariable("Case Title") != null)
			{
				caseTitle = CyvaNo.HelperCustomReportConfig.Instance().GetCustomReportVariable("Case Title").ToString();
			}
			
			bool cash_flows_activate = false;
			bool return_activations = false;
			bool optimization_activation = false;
			// Walks the selected sections and tells the flow manager to activate the screens their
			// data needs. Each group of sections triggers its notifications only once per click,
			// however many of its sections are selected.
			for (int i = 0; i < CyvaNo.HelperCustomReportConfig.Instance().CountSelectedReportSections(); ++i)
			{
				CyvaNo.CUSTOM_REPORT_SECTIONS section = CyvaNo.HelperCustomReportConfig.Instance().GetSelectedReportSection(i);
				switch (section)
				{
					case CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CASH_FLOWS :
					case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_WEALTH :
					case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_WEALTH_PROBABILITY :
					case CyvaNo.CUSTOM_REPORT_SECTIONS.WEALTH_POTENTIAL :
					case CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_INCOME :
					case CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_INCOME_PROBABILITY :
					case CyvaNo.CUSTOM_REPORT_SECTIONS.INCOME_POTENTIAL :
					{
						// Any wealth, income or cash flow section activates both the cash flow
						// setup and cash flow analysis screens.
						if (!cash_flows_activate)
						{
							CyvaNo.FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP);
							CyvaNo.FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
							cash_flows_activate = true;
						}
						break;
					}
				}
				// Either the return assumptions or the correlation matrix appendix activates both
				// return and risk estimation.
				if (section == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_RETURN_ASSUMPTIONS || section == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CORRELATION_MATRIX)
				{
					if (!return_activations)
					{
						CyvaNo.FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
						CyvaNo.FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
						return_activations = true;
					}
				}
				// The optimization appendix activates optimization configuration.
				if (section == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_OPTIMIZATION_CONFIG)
				{
					if (!optimization_activation)
					{
						CyvaNo.FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
						optimization_activation = true;
					}
				}
			}
				
			
			// generate the report
			AlnoBex.WPAReportBuilder reportBuilder = new WPAReportBuilder();
			// The report is built only after the notifications above have run; a null result shows
			// no viewer.
			WPAReports.WPAReportsBaseClass rpt = reportBuilder.GenWFPCustomReport();
			if( rpt != null)
			{
				// The viewer is opened on the file path the report reports as its output, then set
				// to 100% zoom after it has been shown.
				CynoVan.FormFlexCelReportViewer frm_flex_report_viewer = new CynoVan.FormFlexCelReportViewer(rpt.GetReportOutputPath());
				frm_flex_report_viewer.SetCaseTitle( caseTitle ); // may be null
				frm_flex_report_viewer.Show();			
				frm_flex_report_viewer.UpdateZoom(100);
			}
		}
		
		protected void OnWFPCustomReportDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnCoverPageDataInitializeHandler (rpt);
			// The custom report gets the same fields as the cover page, plus a ShowPageNumber
			// field taken from the checkbox.
			rpt.SetFieldValue("ShowPageNumber", m_chk_showPageNumbers.Checked ? true : false );
		}
		
		protected void OnPRAReportDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// This report reuses the cover page fields: the custom variables and the logo bytes.
			OnCoverPageDataInitializeHandler (rpt);
		}
		
		/// <summary>
		/// store the custom logo image and custom variables in the rtf export
		/// </summary>
		protected void OnCoverPageDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			CyvaNo.BinaryDocumentMirror.CustomReportSettingsRowStruct settings_row_struct = CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			// Every stored variable is copied to a report field with the same name; an entry that
			// is not a CustomReportVariableStruct is skipped.
			if (settings_row_struct != null)
			{
				// set the custom fields
				for (int i = 0; i < settings_row_struct.m_list_report_variables.Count; ++i)
				{
					CyvaNo.BinaryDocumentMirror.CustomReportVariableStruct variable = settings_row_struct.m_list_report_variables[i] as CyvaNo.BinaryDocumentMirror.CustomReportVariableStruct;
					if (null != variable)
					{
						rpt.SetFieldValue(variable.m_field_name, variable.m_value);
					}
				}
				
				// use the default logo if no custom logo file is available
				string logo_path = this.m_edt_logoPath.Text;
				// The path typed in the form is used only when it names an existing file;
				// "(default)" or a missing file switches to a logo under the application's startup
				// folder.
				if(logo_path.CompareTo("(default)") == 0 || !System.IO.File.Exists(logo_path))
				{
					// Which built-in logo is used depends on whether the
					// ZENRIFEN_FINANCIAL_PLANNER feature is licensed.
					if (WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER))
					{
						logo_path = System.IO.Path.Combine(Application.StartupPath, "WFPLogoWeb.jpg");
					}
					else
					{
						logo_path = System.IO.Path.Combine(Application.StartupPath, "WPALogoWeb.jpg");
					}	
				}
				
				// If even the chosen built-in logo is missing, the CustomLogoImage field is not
				// set at all.
				if(System.IO.File.Exists(logo_path))
				{
					
					// open the logo image, create a byte array from it
					System.IO.FileStream imgStream = new System.IO.FileStream(logo_path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					// The whole file is read into a byte array sized from the stream length, and
					// the stream is closed before the bytes are passed to the report.
					byte[] fileBytes = new byte[imgStream.Length];
					fileBytes.Initialize();
					imgStream.Read(fileBytes, 0, fileBytes.Length);
					imgStream.Close();
					
					// store the image binary bytes to the report
					rpt.SetFieldValue("CustomLogoImage", fileBytes);
				}
			}
		}
		
		protected void OnLegalDisclaimerDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// The legal disclaimer gets the same fields as the cover page.
			OnCoverPageDataInitializeHandler (rpt);
		}
		#endregion
		
		#region ReportStart Event Handlers
		protected void OnEfficientFrontierReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// The status message is shown only when a FormStatus instance exists; these start
			// handlers change nothing else in the report.
			if (null != FormStatus.Instance())
			{
				FormStatus.Instance().UpdateStatusMessage("Generating report (Efficient Frontier)...");
			}
		}
		
		protected void OnHistoricalPerformanceReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			if (null != FormStatus.Instance())
			{
				FormStatus.Instance().UpdateStatusMessage("Generating report (Cumulative Growth)...");
			}
		}
		
		protected void OnMaximumDrawdownReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			if (null != FormStatus.Instance())
			{
				FormStatus.Instance().UpdateStatusMessage("Generating report (Maximum Drawdown)...");
			}
		}
		
		protected void OnTrailingReturnsReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			if (null != FormStatus.Instance())
			{
				FormStatus.Instance().UpdateStatusMessage("Generating report (Trailing Returns)...");
			}
		}
		#endregion
		
		#region Event Handlers
		
		private void OnSelectedPortfolio1IndexChanged(object sender, System.EventArgs e)
		{
			// Each combo's change handler passes its own portfolio number, 1 to 3, to the shared
			// handler.
			DoOnSelectedPortfolioChanged(1);
		}

		private void OnSelectedPortfolio2IndexChanged(object sender, System.EventArgs e)
		{
			DoOnSelectedPortfolioChanged(2);
		}

        private void OnCustomVariableRecordUpdated(object sender, System.EventArgs e)
		{
			// Any record update rewrites the whole stored variable list from the table.
			DoOnReportCustomVariablesChanged();
		}
		
		private void OnAvailableSectionsGrdRowDoubleClick(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
		{
			// The grid is passed by field rather than through sender, because the move method
			// tells the two grids apart by control name.
			DoOnSectionRowDoubleClicked(m_grd_available_sections, e);
		}
		
		private void OnSelectedSectionsGrdRowDoubleClick(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
		{
			// Double-clicking a selected section removes it from the selected list.
			DoOnSectionRowDoubleClicked(m_grd_report_sections, e);
		}

		private void OnGenerateButtonClick(object sender, System.EventArgs e)
		{
			DoOnGenerateButtonClick();
		}

		private void OnSelectedPortfolio3IndexChanged(object sender, System.EventArgs e)
		{
			DoOnSelectedPortfolioChanged(3);
		}
		
		private void OnPortfolioLabelTextChanged(object sender, System.EventArgs e)
		{
			DoOnPortfolioLabelChanged();
		}
		
		private void OnAvailableSectionsGridMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.DoOnAvailableSectionsGridMouseDown(sender, e);
		}

		private void OnSelectedReportSectionDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.DoOnSelectedReportSectionDragDrop(sender, e);
		}

		private void OnSelectedReportSectionDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.DoOnSelectedReportSectionDragOver(sender, e);
		}

		private void OnAvailableSectionsGridMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.DoOnAvailableSectionsGridMouseMove(sender, e);
		}
		
		private void OnReportSectionsGrdMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.DoOnReportSectionsGrdMouseDown(sender, e);
		}

		private void OnReportSectionsGrdMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.DoOnReportSectionsGrdMouseMove(sender, e);
		}

		private void OnAvailableSectionsGrdDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.DoOnAvailableSectionsDragDrop(sender, e);
		}
		
		private void OnAvailableSectionsGrdDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			this.DoOnAvailableSectionsDragOver(sender, e);
		}

		private void OnAvailableSectionsGrdRowSelectionChanged(object sender, EventArgs e)
		{
			this.DoOnGrdRowSelectionChanged(sender, e);
		}		
		
		private void OnReportSectionsGrdRowSelectionChanged(object sender, EventArgs e)
		{
			this.DoOnGrdRowSelectionChanged(sender, e);
		}
		
		private void OnLogoPathClick(object sender, EventArgs e)
		{
			// Clears the "(default)" placeholder on click so the user can type a path; any other
			// text is left as it is.
			if(this.m_edt_logoPath.Text.CompareTo("(default)") == 0)
			{
				this.m_edt_logoPath.Text = "";
			}
		}
		
		private void OnButtonLoadImageClick(object sender, EventArgs e)
		{
		}
		
		private void OnLogoPathTextChanged(object sender, EventArgs e)
		{
			if (!m_is_loading_from_document)
			{
                // The text is stored exactly as typed, including "(default)"; whether the file
                // exists is only checked when the cover page is generated.
                CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_customLogoPath = this.m_edt_logoPath.Text;
			}
		}
		
		private void OnPrintPageNumbersCheckedChanged(object sender, EventArgs e)
		{
			if (!m_is_loading_from_document)
			{
				// Stores the checkbox state outside of document loading;
				// OnWFPCustomReportDataInitializeHandler reads the checkbox itself when a report
				// is generated.
				CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct().m_showPageNumbers = m_chk_showPageNumbers.Checked;
			}
		}
		
		private void OnPageSizeSelectedItemChanged(object sender, EventArgs e)
		{
			// The page size combo is hidden by CustomInit, so this runs only when its selection is
			// changed from code.
			DoOnPageSizeSelectedItemChanged(sender, e);
		}
		
		#endregion
	}//public
}
