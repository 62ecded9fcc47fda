/*
 * Shows a checkable grid of printable reports and builds one combined report from the rows the
 * user ticks. When the grid is filled, each row starts ticked only if its report belongs to the
 * workflow form that is current. License features decide which groups of rows appear at all. On
 * Generate, the ticked report types are collected in grid order, and the flow manager is told
 * about every form whose data those reports draw on. The case title and author are stored in the
 * shared helper, the combined report is built and shown in a viewer, and the dialog closes.
 * Activating and deactivating the dialog loads and saves the same two text fields through that
 * helper.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Resources;
using System.Windows.Forms;
using VelroRia;
using CyvaNo;
using CynoVan;
using WPAReports;

namespace AlnoBex
{
	public partial class FormPrintReports : Form
	{
		/// <summary>
		/// Grid that displays the report list; it is refreshed after every change made to table 0
		/// of m_dts_formlist.
		/// </summary>
		private Janus.Windows.GridEX.GridEX m_grd_reportlist;
		/// <summary>
		/// Every method reads and writes this dataset's first table, which holds one row per
		/// offered report, so its column order must match FORMLIST_COLUMN.
		/// </summary>
		private DataSet m_dts_formlist;
		private System.Data.DataTable FormListTable;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private Janus.Windows.EditControls.UIButton m_btn_generate;
		private Janus.Windows.EditControls.UIButton m_btn_cancel;
		private System.Windows.Forms.Panel m_pnl_bottom;
		private Janus.Windows.EditControls.UICheckBox m_chk_all;

		/// <summary>
		/// Column ordinals of the report list table: FLAG holds the tick state read as a boolean,
		/// NAME the label shown, and FCM_TYPE the COMBINED_REPORT_TYPE value, which is read back as
		/// an int.
		/// </summary>
		public enum FORMLIST_COLUMN
		{
			FLAG = 0,
				NAME = 1,
				FCM_TYPE = 2
		}
		private System.Data.DataColumn dataColumn3;
		/// <summary>
		/// Author name; its text goes both to the report builder and to the shared helper that
		/// keeps it between activations.
		/// </summary>
		private Janus.Windows.GridEX.EditControls.MaskedEditBox m_txt_authorname;
		private System.Windows.Forms.Panel m_pnl_top;
		private System.Windows.Forms.Label m_lbl_authorname;
		private System.Windows.Forms.Label m_lbl_casetitle;
		/// <summary>
		/// Case title; it is passed to the report builder, the viewer and the shared helper.
		/// </summary>
		private Janus.Windows.GridEX.EditControls.MaskedEditBox m_txt_casetitle;
		private delegate void ReportGenFunction();
	
		private ReportGenFunction m_report_gen_function = null;
		private WPAReportsBaseClass m_generated_report = null;
		private bool m_ignore_parameter_events;
		private System.ComponentModel.Container components;


		/// <summary>
		/// Creates the dialog with its report rows already in place, ticked for the form that is
		/// current when it is constructed.
		/// </summary>
		public FormPrintReports()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must follow InitializeComponent, because it fills the dataset and refreshes the grid
			// that call creates.
			PopulateFormGrid();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose releases the component container; a finalizer call skips
			// straight to the base class.
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Private Methods
		private void GenerateReport()
		{
			return;
		}
		private void GenPRAReport()
		{
			return;
		}
		#endregion Private Methods

		#region Protected Methods
		/// <summary>
		/// Rebuilds the report list from scratch: it creates one row per report, ticks the rows
		/// that belong to the current form, and then adds only the groups that the license features
		/// allow.
		/// </summary>
		protected void PopulateFormGrid()
		{
			bool				l_state;
			DataRow				rw_formlist;

			// Clearing first lets this run again without duplicating rows; BeginLoadData suspends
			// notifications and constraint checks until EndLoadData at the end.
			m_dts_formlist.Tables[0].Rows.Clear();
			m_dts_formlist.Tables[0].BeginLoadData();

			// FLAG is true only when the current form is the one the report covers. For example,
			// with risk estimation current, Expected Risk, Turbulent Risk Regime and Correlation
			// Matrix start ticked and every other row starts unticked.
			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION);
			// NewRow only creates a detached row with the table's columns; a row joins the table
			// and the grid only through Rows.Add below.
			rw_formlist				= m_dts_formlist.Tables[0].NewRow();
			rw_formlist[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_formlist[(int)FORMLIST_COLUMN.NAME]		= "Portfolio Setup";
			rw_formlist[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.CURRENT_BENCHMARK;
			
			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES);
			DataRow rw_taxes				= m_dts_formlist.Tables[0].NewRow();
			rw_taxes[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_taxes[(int)FORMLIST_COLUMN.NAME]			= "Effective Tax Rates";
			rw_taxes[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.EFFECTIVE_TAX_RATES;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			DataRow rw_risk					= m_dts_formlist.Tables[0].NewRow();
			rw_risk[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_risk[(int)FORMLIST_COLUMN.NAME]			= "Expected Risk";
			rw_risk[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.RISK;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			DataRow rw_trr					= m_dts_formlist.Tables[0].NewRow();
			rw_trr[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_trr[(int)FORMLIST_COLUMN.NAME]			= "Turbulent Risk Regime";
			rw_trr[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.TURBULENT_RISK_REGIME;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			DataRow rw_corr					= m_dts_formlist.Tables[0].NewRow();
			rw_corr[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_corr[(int)FORMLIST_COLUMN.NAME]			= "Correlation Matrix (Active)";
			rw_corr[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.CORRELATION;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
			DataRow rw_return				= m_dts_formlist.Tables[0].NewRow();
			rw_return[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_return[(int)FORMLIST_COLUMN.NAME]			= "Expected Returns";
			rw_return[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.RETURN;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
			DataRow rw_poc					= m_dts_formlist.Tables[0].NewRow();
			rw_poc[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_poc[(int)FORMLIST_COLUMN.NAME]			= "Parametric Optimization Configuration";
			rw_poc[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.PARAMETRIC_OPTIMIZATION_CONFIG;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);
			DataRow rw_pa_abs				= m_dts_formlist.Tables[0].NewRow();
			rw_pa_abs[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_pa_abs[(int)FORMLIST_COLUMN.NAME]		= "Portfolio Attributes: Absolute Allocations";
			rw_pa_abs[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.ABSOLUTE_ALLOCATIONS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);
			DataRow rw_pa_rel				= m_dts_formlist.Tables[0].NewRow();
			rw_pa_rel[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_pa_rel[(int)FORMLIST_COLUMN.NAME]		= "Portfolio Attributes: Relative Allocations";
			rw_pa_rel[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.RELATIVE_ALLOCATIONS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);
			DataRow rw_hm_hm				= m_dts_formlist.Tables[0].NewRow();
			rw_hm_hm[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_hm_hm[(int)FORMLIST_COLUMN.NAME]			= "Higher Moments";
			rw_hm_hm[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.HIGHER_MOMENTS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);
			DataRow rw_hm_dm				= m_dts_formlist.Tables[0].NewRow();
			rw_hm_dm[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_hm_dm[(int)FORMLIST_COLUMN.NAME]			= "Higher Moments: Distribution Metrics";
			rw_hm_dm[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.DISTRIBUTION_METRICS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			DataRow rw_eol_var				= m_dts_formlist.Tables[0].NewRow();
			rw_eol_var[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_eol_var[(int)FORMLIST_COLUMN.NAME]		= "Exposure to Loss: Value at Risk";
			rw_eol_var[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.VALUE_AT_RISK;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			DataRow rw_eol_prob				= m_dts_formlist.Tables[0].NewRow();
			rw_eol_prob[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_eol_prob[(int)FORMLIST_COLUMN.NAME]		= "Exposure to Loss: Probability of Loss";
			rw_eol_prob[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.PROBABILITY_OF_LOSS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			DataRow rw_eol_jpol				= m_dts_formlist.Tables[0].NewRow();
			rw_eol_jpol[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_eol_jpol[(int)FORMLIST_COLUMN.NAME]		= "Exposure to Loss: Joint Probability of Loss";
			rw_eol_jpol[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.JPOL;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			DataRow rw_ra_rb				= m_dts_formlist.Tables[0].NewRow();
			rw_ra_rb[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_ra_rb[(int)FORMLIST_COLUMN.NAME]			= "Risk Budgets";
			rw_ra_rb[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.RISK_BUDGETS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			DataRow rw_ra_crb				= m_dts_formlist.Tables[0].NewRow();
			rw_ra_crb[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_ra_crb[(int)FORMLIST_COLUMN.NAME]		= "Continuous Risk Budgets";
			rw_ra_crb[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.CONTINUOUS_RISK_BUDGETS;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			DataRow rw_ra_va				= m_dts_formlist.Tables[0].NewRow();
			rw_ra_va[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_ra_va[(int)FORMLIST_COLUMN.NAME]			= "Value at Risk Sensitivities";
			rw_ra_va[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.VAR_SENSITIVITIES;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP);
			DataRow rw_cf_setup				= m_dts_formlist.Tables[0].NewRow();
			rw_cf_setup[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_cf_setup[(int)FORMLIST_COLUMN.NAME]			= "Cash Flows Setup";
			rw_cf_setup[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.CASH_FLOWS_SETUP;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
			DataRow rw_cf_wd				= m_dts_formlist.Tables[0].NewRow();
			rw_cf_wd[(int)FORMLIST_COLUMN.FLAG]			= l_state;
			rw_cf_wd[(int)FORMLIST_COLUMN.NAME]			= "Wealth Distribution";
			rw_cf_wd[(int)FORMLIST_COLUMN.FCM_TYPE]		= COMBINED_REPORT_TYPE.WEALTH_DISTRIBUTION;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
			DataRow rw_cf_wprob				= m_dts_formlist.Tables[0].NewRow();
			rw_cf_wprob[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_cf_wprob[(int)FORMLIST_COLUMN.NAME]		= "Probability of Achieving Target Wealth";
			rw_cf_wprob[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.WEALTH_PROBABILITY;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
			DataRow rw_cf_wpot				= m_dts_formlist.Tables[0].NewRow();
			rw_cf_wpot[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_cf_wpot[(int)FORMLIST_COLUMN.NAME]		= "Wealth Potential";
			rw_cf_wpot[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.WEALTH_POTENTIAL;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS);
			DataRow rw_cf_ind				= m_dts_formlist.Tables[0].NewRow();
			rw_cf_ind[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_cf_ind[(int)FORMLIST_COLUMN.NAME]		= "Income Distribution";
			rw_cf_ind[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.INCOME_DISTRIBTION;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS);
			DataRow rw_cf_inprob			= m_dts_formlist.Tables[0].NewRow();
			rw_cf_inprob[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_cf_inprob[(int)FORMLIST_COLUMN.NAME]		= "Probability of Achieving Target Income";
			rw_cf_inprob[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.INCOME_PROBABILITY;

			l_state = (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS);
			DataRow rw_cf_inpot				= m_dts_formlist.Tables[0].NewRow();
			rw_cf_inpot[(int)FORMLIST_COLUMN.FLAG]		= l_state;
			rw_cf_inpot[(int)FORMLIST_COLUMN.NAME]		= "Income Potential";
			rw_cf_inpot[(int)FORMLIST_COLUMN.FCM_TYPE]	= COMBINED_REPORT_TYPE.INCOME_POTENTIAL;

			// Each flag is queried once here and then decides which optional groups below are
			// added.
			bool l_financial_planner = (WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER) == true);
			bool l_wealth_income = (WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.WEALTH_AND_INCOME_ANALYSIS) == true);
			bool l_full_scale = (WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.FULL_SCALE_OPTIMIZATION) == true);

			// Populate the grid with the rows
			m_dts_formlist.Tables[0].Rows.Add(rw_formlist);
			m_dts_formlist.Tables[0].Rows.Add(rw_taxes);
			m_dts_formlist.Tables[0].Rows.Add(rw_risk);
			m_dts_formlist.Tables[0].Rows.Add(rw_trr);
			m_dts_formlist.Tables[0].Rows.Add(rw_corr);
			m_dts_formlist.Tables[0].Rows.Add(rw_return);
			m_dts_formlist.Tables[0].Rows.Add(rw_poc);
			m_dts_formlist.Tables[0].Rows.Add(rw_pa_abs);
			m_dts_formlist.Tables[0].Rows.Add(rw_pa_rel);

			// Higher moments rows appear unless the financial planner feature is licensed without
			// full-scale optimization. Planner true and full-scale false omits them, planner true
			// and full-scale true shows them, and planner false always shows them.
			if (l_financial_planner == false || l_full_scale == true)
			{
				m_dts_formlist.Tables[0].Rows.Add(rw_hm_hm);
				m_dts_formlist.Tables[0].Rows.Add(rw_hm_dm);
			}

			m_dts_formlist.Tables[0].Rows.Add(rw_eol_prob);
			m_dts_formlist.Tables[0].Rows.Add(rw_eol_var);
			m_dts_formlist.Tables[0].Rows.Add(rw_eol_jpol);

			// Asset risk rows (risk budgets, continuous risk budgets and VaR sensitivities) appear
			// only when the financial planner feature is not licensed.
			if (l_financial_planner == false)
			{
				m_dts_formlist.Tables[0].Rows.Add(rw_ra_rb);
				m_dts_formlist.Tables[0].Rows.Add(rw_ra_crb);
				m_dts_formlist.Tables[0].Rows.Add(rw_ra_va);
			}

			// All seven cash-flow, wealth and income rows need either the financial planner
			// feature or the wealth-and-income feature; with neither, the built rows are
			// discarded.
			if (l_financial_planner == true || l_wealth_income == true)
			{
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_setup);
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_wd);
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_wprob);
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_wpot);
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_ind);
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_inprob);
				m_dts_formlist.Tables[0].Rows.Add(rw_cf_inpot);
			}

			// End the load data
			m_dts_formlist.Tables[0].EndLoadData();

			// Refresh the grid.
			m_grd_reportlist.Refresh();
		}
		/// <summary>
		/// Sets every row's FLAG to the check box's current state, so unticking "all" also clears
		/// rows that started ticked for the current form. An empty table leaves nothing to change.
		/// </summary>
		protected void DoOnCheckAllClick()
		{
			int l_cntr;

			for (l_cntr = 0; l_cntr < m_dts_formlist.Tables[0].Rows.Count; l_cntr++)
			{
				bool l_checked = (m_chk_all.Checked) ? true : false;
				m_dts_formlist.Tables[0].Rows[l_cntr][(int)AlnoBex.FormPrintReports.FORMLIST_COLUMN.FLAG] = l_checked;
			}

			m_grd_reportlist.Refresh();
		}
		/// <summary>
		/// Collects the ticked report types and prepares the flow-manager state of each form they
		/// depend on. It then stores the parameters, builds the combined report stamped with the
		/// product name and version, shows it, and closes the dialog.
		/// </summary>
		protected void DoOnGenerateClick()
		{
			int							l_cntr;
			ArrayList					l_checked_rows				= new ArrayList();
			ArrayList					l_report_fcm_list			= null;
			string						l_author_name;
			string						l_case_title;
			string						l_result;
			string[]					l_version_parts;
			FileVersionInfo				l_version_info;
			FormFlexCelReportViewer		l_form_viewer;
			WPAReportsBaseClass			l_report					= null;


			// Enumerate the grid to determine which reports we need to generate.
			for (l_cntr = 0; l_cntr < m_dts_formlist.Tables[0].Rows.Count; l_cntr++)
			{
				if (Convert.ToBoolean(m_dts_formlist.Tables[0].Rows[l_cntr][(int)AlnoBex.FormPrintReports.FORMLIST_COLUMN.FLAG]))
				{
					// The type is stored as an int, so the Contains checks below must cast each
					// enum value to int; a boxed enum would not equal a boxed int in an ArrayList.
					int		l_report_type	= Convert.ToInt32(m_dts_formlist.Tables[0].Rows[l_cntr][(int)AlnoBex.FormPrintReports.FORMLIST_COLUMN.FCM_TYPE]);

					// l_checked_rows keeps the grid's top-to-bottom order; this is the order the
					// builder receives.
					l_checked_rows.Add(l_report_type);
				}
			}

			// Copy the checked report parts to a secondary list; the copy is used
			// to prepare the form states, the original list is passed to the
			// report builder.
			l_report_fcm_list		= new ArrayList(l_checked_rows);

			// Validate that we can actually generate this report.
			// Preset to the current state.
			FormFlowControlManager.FLOW_CONTROL_MANAGER l_current_form;
			// Deactivating and then reactivating the current form passes it through the flow
			// manager before the forms behind the selected reports are notified.
			l_current_form = FormFlowControlManager.Instance().GetCurrentForm();

			FormFlowControlManager.Instance().DeActivateForm(l_current_form);
			FormFlowControlManager.Instance().ActivateForm(l_current_form);

			// Now, for each form we mean to generate a report for make sure th
			// state ...
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.CURRENT_BENCHMARK))
			{
				// Each selected report type maps to the form that supplies its data. Several types
				// share a form (risk, correlation and turbulent risk regime all map to risk
				// estimation), so one form can be notified more than once.
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION);
			}

			// Selecting the tax report notifies the define-taxes form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.EFFECTIVE_TAX_RATES))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.RISK))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.CORRELATION))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			}

			// Expected returns come from the return estimation form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.RETURN))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
			}

			// Selecting the optimization configuration report notifies the configure-optimization
			// form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.PARAMETRIC_OPTIMIZATION_CONFIG))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
			}

			// Absolute and relative allocations both notify the portfolio analysis form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.ABSOLUTE_ALLOCATIONS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.RELATIVE_ALLOCATIONS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.TURBULENT_RISK_REGIME))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			}

			// Higher moments and distribution metrics both notify the higher moments analysis
			// form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.HIGHER_MOMENTS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.DISTRIBUTION_METRICS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);
			}

			// The three exposure-to-loss reports notify the portfolio risk analysis form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.VALUE_AT_RISK))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.PROBABILITY_OF_LOSS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.JPOL))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			}

			// The three asset risk reports notify the asset risk analysis form.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.RISK_BUDGETS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.CONTINUOUS_RISK_BUDGETS))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			}

			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.VAR_SENSITIVITIES))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			}

			// Any one of the seven cash-flow or income types notifies both cash-flow forms, setup
			// first and then analysis, whichever of them was ticked.
			if (l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.CASH_FLOWS_SETUP) ||
				l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.WEALTH_DISTRIBUTION) ||
				l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.WEALTH_PROBABILITY) ||
				l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.WEALTH_POTENTIAL) ||
				l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.INCOME_DISTRIBTION) ||
				l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.INCOME_PROBABILITY) ||
				l_report_fcm_list.Contains((int)COMBINED_REPORT_TYPE.INCOME_POTENTIAL))
			{
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP);
				FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
			}

			// Finall, we can generate the report.
			l_author_name			= m_txt_authorname.Text;
			l_case_title			= m_txt_casetitle.Text;
			// Stays null when no version can be read, which leaves the plain product name below.
			l_result				= null;
			// Kept before the build, whose root report names the case and author from them.
			SaveParametersToDocument();

			l_version_info = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
			if (l_version_info != null)
			{
				l_version_parts = l_version_info.FileVersion.Split(",".ToCharArray());
				if (l_version_parts[(l_version_parts.Length - 1)] != null)
					l_result = l_version_parts[(l_version_parts.Length - 1)].ToString();
			}

			// Product name used when no version suffix was found.
			string l_product_name = "AlnoBex™";
            if (l_result != null)
                l_product_name = string.Format("AlnoBex™ (v{0})", l_result);

			// Receives the ordered list of ticked types together with the author, the case title
			// and the product name; a null result means no viewer is opened, but the dialog still
			// closes.
			l_report = new WPAReportBuilder().GenCombinedReport( l_checked_rows, l_author_name, l_case_title, l_product_name);

			// Attempt to open the report in a new form.
			if (l_report != null)
			{
				// The viewer opens the file the report wrote, and it is shown modelessly so it
				// stays open after this dialog closes.
				l_form_viewer = new FormFlexCelReportViewer(l_report.GetReportOutputPath());
				l_form_viewer.SetCaseTitle(l_case_title);

				// Redisplay it, this will force the main window to be focused.
				l_form_viewer.Show();
				// The zoom is set after Show, once the viewer window exists.
				l_form_viewer.UpdateZoom(100);
			}

			// Close the current form window.
			base.Close();

			return;
		}
		/// <summary>
		/// Writes the current case title and author into the shared helper; the middle argument is
		/// passed as null.
		/// </summary>
		protected void SaveParametersToDocument()
		{
			HelperPRA.Instance().SetReportsParameters(m_txt_casetitle.Text, null, m_txt_authorname.Text);
		}
		/// <summary>
		/// Copies the stored case title and author into the text boxes; a null value from the
		/// helper leaves that box's current text unchanged.
		/// </summary>
		protected void LoadParametersFromDocment()
		{
			if (HelperPRA.Instance().GetCaseTitle() != null)
				m_txt_casetitle.Text = HelperPRA.Instance().GetCaseTitle();
			if (HelperPRA.Instance().GetAuthorName() != null)
				m_txt_authorname.Text = HelperPRA.Instance().GetAuthorName();
		}
		#endregion Protected Methods

		#region Event Handling
		/// <summary>
		/// Sets DialogResult to Cancel before closing, so a caller that shows the dialog modally
		/// can tell that nothing was generated.
		/// </summary>
		private void OnCancelClick(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			base.Close();
		}

		/// <summary>
		/// Runs the whole generation path, which ends by closing the dialog.
		/// </summary>
		private void OnGenerateClick(object sender, System.EventArgs e)
		{
			DoOnGenerateClick();
		}

		/// <summary>
		/// Fires on every change of the check box, so changing it from code also re-ticks or clears
		/// all rows.
		/// </summary>
		private void OnCheckAllChanged(object sender, System.EventArgs e)
		{
			DoOnCheckAllClick();
		}

		private void OnFormLoad(object sender, System.EventArgs e)
		{
		}

		#endregion Event Handling

		/// <summary>
		/// Saving on deactivate keeps typed values in the helper while the user works in another
		/// window.
		/// </summary>
		private void OnFormDeactivate(object sender, System.EventArgs e)
		{
			SaveParametersToDocument();
		}

		/// <summary>
		/// Reloading on activate picks up any values the helper received while the dialog was
		/// inactive; because deactivation saved first, the user's own typing survives the switch.
		/// </summary>
		private void OnFormActivate(object sender, System.EventArgs e)
		{
			LoadParametersFromDocment();
		}



	}
}
