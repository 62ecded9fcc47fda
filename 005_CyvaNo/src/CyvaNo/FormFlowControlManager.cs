/*
 * Drives navigation between the application's module forms, which are shown one at a time inside a
 * workspace panel and mirrored by items on a Janus button bar. A single instance, built by
 * CreateInstance, fills hashtables keyed by form id: the form controls, each form's button-bar
 * group and item, and the Next and Back hot-button targets. Switching forms goes through
 * SetCurrentForm, which deactivates the form named by m_current_form and then embeds and activates
 * the new one, updating that field. Next and Back look up the current form's entry, skip targets
 * whose bar item is disabled, and open a form only when its bar item is enabled, selecting that
 * item first.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using AlnoBex;

namespace CyvaNo
{
	/// <summary>
	/// Holds one shared instance in m_manager; the constructor is private, so callers go through
	/// CreateInstance and Instance.
	/// </summary>
	class FormFlowControlManager
	{
		/// <summary>
		/// translates flow control form indexes to forms.  The indexes are the enum members which start with FCM_.
		/// </summary>
		public enum FLOW_CONTROL_MANAGER
		{
			/// <summary>
			/// Stands for no form shown; the form table maps it to null, so activating or
			/// deactivating it does nothing.
			/// </summary>
			FCM_NONE = 0,
			FCM_WELCOME_SCREEN = 1,
			FCM_SELECT_ASSETS = 2,
			FCM_PORTFOLIO_CONSTRUCTION = 3,
			FCM_RETURN_ESTIMATION = 4,
			FCM_RISK_ESTIMATION = 5,
			FCM_CONFIGURE_OPTIMIZATION = 6,
			FCM_PORTFOLIO_ANALYSIS = 7,
			FCM_PORTFOLIO_RISK_ANALYSIS = 8,
			FCM_ASSET_RISK_ANALYSIS = 9,
			FCM_FSO_OPTIMIZATION = 10,
			FCM_HIGHER_MOMENTS_ANALYSIS = 11,
			FCM_RPT_PORTFOLIO_ANALYSIS = 12,
			FCM_CASHFLOW_SETUP = 13,
			FCM_CASHFLOW_ANALYSIS = 14,
			FCM_INCOME_ANALYSIS = 15,
			FCM_DEFINE_TAXES = 16,
			FCM_CUSTOM_REPORT_CONFIG = 17
		}

		/// <summary>
		/// Selects which table, Next or Back, GetDisplayText and DoHotButton read; any other value
		/// leaves the table null and those calls do nothing.
		/// </summary>
		public enum FLOW_CONTROL_MANAGER_HOT_BUTTONS
		{
			HB_NEXT = 1,
			HB_BACK = 2,
		}

		/// <summary>
		/// The single instance returned by Instance; null until CreateInstance runs and again after
		/// DeleteInstance.
		/// </summary>
		static protected FormFlowControlManager m_manager = null;

		/// <summary>
		/// Panel that becomes the Parent of whichever form ActivateForm shows, with each form
		/// docked to fill it.
		/// </summary>
		private System.Windows.Forms.Panel m_workspace;
		/// <summary>
		/// Its items' Enabled flags decide whether navigation may open a form, and its selected
		/// item is moved to match the form opened by DoHotButtonForm.
		/// </summary>
		private Janus.Windows.ButtonBar.ButtonBar m_button_bar;
		/// <summary>
		/// Id of the form now shown, or FCM_NONE; only ActivateForm and DeActivateForm change it,
		/// and only when the id resolves to a form control.
		/// </summary>
		private FLOW_CONTROL_MANAGER m_current_form;
		/// <summary>
		/// Maps each id to the form's BaseModuleControl; lookups use 'as', so a missing key or a
		/// value of another type is treated as no form.
		/// </summary>
		private Hashtable m_hsh_form_id_to_form;
		private Hashtable m_hsh_form_id_to_hotbutton_text;
		/// <summary>
		/// Maps a form id to the HotButtonAction for its Next button, or to null where there is no
		/// next form; filled by ConfigureHotButtons.
		/// </summary>
		private Hashtable m_hsh_form_id_to_next;
		/// <summary>
		/// Maps a form id to the HotButtonAction for its Back button, or to null where there is no
		/// previous form.
		/// </summary>
		private Hashtable m_hsh_form_id_to_back;
		/// <summary>
		/// Maps a form id to its ButtonBarLocation; every method that touches a bar item reads it,
		/// so each id passed to them needs an entry that is not null.
		/// </summary>
		private Hashtable m_hsh_form_id_to_buttonbar_location;

		/// <summary>
		/// One navigation step: the kind of action, the form it targets, an action type, and the
		/// caption GetDisplayText returns for it.
		/// </summary>
		public class HotButtonAction
		{
			public HOT_BUTTON_ACTION m_action;
			public FormFlowControlManager.FLOW_CONTROL_MANAGER m_form;
			public HOT_BUTTON_ACTION_TYPES m_action_type;
			public string m_display_text;
			public HotButtonAction(HOT_BUTTON_ACTION action, FLOW_CONTROL_MANAGER form, HOT_BUTTON_ACTION_TYPES action_type, string display_text)
			{
				m_action = action;
				m_form = form;
				m_action_type = action_type;
				m_display_text = display_text;
			}

		}

		/// <summary>
		/// Position of a form's item on m_button_bar, used as
		/// Groups[m_bar_group_index].Items[m_bar_item_index].
		/// </summary>
		public class ButtonBarLocation
		{
			public int m_bar_group_index;
			public int m_bar_item_index;
			public ButtonBarLocation(int bar_group_index, int bar_item_index)
			{
				m_bar_group_index = bar_group_index;
				m_bar_item_index = bar_item_index;
			}
		}

		/// <summary>
		/// ProcessHotButton switches on these: HBA_OPEN_FORM opens the target only if its bar item
		/// is enabled and otherwise walks on past it, while HBA_OPEN_FORM_AND_ACTION calls
		/// DoHotButtonForm directly with no skipping.
		/// </summary>
		public enum HOT_BUTTON_ACTION
		{
			HBA_OPEN_FORM = 0,
			HBA_DO_ACTION = 1,
			HBA_OPEN_FORM_AND_ACTION = 2
		};

		public enum HOT_BUTTON_ACTION_TYPES
		{
			HBAT_OPTIMIZE = 0,
			HBAT_NONE = 1
		};

		/// <summary>
		/// Builds all tables, creates every module form, then shows the welcome screen. The Next
		/// and Back tables must exist before ConfigureHotButtons adds to them, and the location
		/// table must be filled before the final DoHotButtonForm call reads it.
		/// </summary>
		private FormFlowControlManager(System.Windows.Forms.Panel workspace,	Janus.Windows.ButtonBar.ButtonBar button_bar)
		{

			m_workspace = workspace;
			m_button_bar = button_bar;


			m_hsh_form_id_to_next = new Hashtable();
			m_hsh_form_id_to_back = new Hashtable();
			m_hsh_form_id_to_form = new Hashtable();

			ConfigureHotButtons();

			FormWorkInProgress WIP = new FormWorkInProgress();

			// Registers FCM_NONE with no form so lookups for it yield null; Hashtable.Add throws
			// on a repeated key, so each id can be added only once.
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_NONE, null);

			//
			// create portfolio forms
			//

			//Form 1: Welcome screen
			FormWelcomeScreen wc = new FormWelcomeScreen();
			// Stores the form class's static field, read after the instance is created, rather
			// than the local variable; the same pattern follows for each form below.
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, FormWelcomeScreen.m_bm_form_welcome_screen);

			//Form 2: Select Assets Screen
			FormAssetSelection SAS = new FormAssetSelection();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS, FormAssetSelection.m_bm_form_asset_selection);

			//Form 3: Portfolio construction 
			FormPortfolioConstruction PC = new FormPortfolioConstruction();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION, FormPortfolioConstruction.m_bm_form_portfolio_construction);


			FormDefineTaxes DT = new FormDefineTaxes();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, FormDefineTaxes.m_bm_form_define_taxes);

			//Form 5: Expected Return Estimation
			FormReturnEstimation RE = new FormReturnEstimation();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, FormReturnEstimation.m_bm_form_return_estimation);

			//Form 6: Risk Estimation
			FormRiskEstimation CM = new FormRiskEstimation();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, FormRiskEstimation.m_bm_form_risk_estimation);

			//Form 6: Configure Optimization
			FormOptimizationConfig CO = new FormOptimizationConfig();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, FormOptimizationConfig.m_bm_form_optimization_config);
		
			// The full-scale optimization form is given the optimization config instance created
			// just above, so CO must be built first.
			FormFullScaleOptimizationConfig FSO = new FormFullScaleOptimizationConfig(CO);
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION, FormFullScaleOptimizationConfig.m_bm_form_fullscale_optimization_config);
			

			//Form 7: Optimal Portfolio Analysis
			FormOptimalPortfolioAnalysis OPA = new FormOptimalPortfolioAnalysis();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, FormOptimalPortfolioAnalysis.m_bm_form_optimal_portfolio_analysis);


			//Form 7: Optimal Higher Moment Portfolio Analysis
			FormHigherMomentPortfolioAnalysis HMPA = new FormHigherMomentPortfolioAnalysis();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, FormHigherMomentPortfolioAnalysis.m_bm_form_highermoment_portfolio_analysis);

			//Form 8: Portfolio Level Risk Analysis
			FormPortfolioLevelRiskAnalysis PLRA = new FormPortfolioLevelRiskAnalysis();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, FormPortfolioLevelRiskAnalysis.m_bm_portfolio_level_risk_analysis);

			//Form 9: Asset Level Risk Analysis
			FormAssetLevelRiskAnalysis ALRA = new FormAssetLevelRiskAnalysis();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, FormAssetLevelRiskAnalysis.m_bm_form_asset_level_risk_analysis);


			FormCashFlowSetup CFS = new FormCashFlowSetup();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, FormCashFlowSetup.m_bm_form_cashflow_setup);

			FormCashFlowAnalysis CFA = new FormCashFlowAnalysis();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, FormCashFlowAnalysis.m_bm_form_cashflow_analysis);

			// The income analysis form gets a newly created FormCashFlowAnalysis, a separate
			// object from CFA above.
			FormIncomeAnalysis IA = new FormIncomeAnalysis(new FormCashFlowAnalysis());
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS, FormIncomeAnalysis.m_bm_form_income_analysis);

			FormRptPortfolioAnalysis RPA = new FormRptPortfolioAnalysis();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, FormRptPortfolioAnalysis.m_bm_form_rpt_portfolio_analysis);

			FormCustomReportConfig CRC = new FormCustomReportConfig();
			m_hsh_form_id_to_form.Add(FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, FormCustomReportConfig.m_bm_form_custom_report_config);

			//
			//	Create button bar button table for active settings
			//

			ButtonBarLocation loc_wc = new ButtonBarLocation(0,0);
			ButtonBarLocation loc_sas = new ButtonBarLocation(0,1);
			ButtonBarLocation loc_pcf = new ButtonBarLocation(0,2);
			ButtonBarLocation loc_dt = new ButtonBarLocation(0, 3);

			// Return estimation uses loc_idt at group 1 item 1, and risk estimation uses loc_re at
			// group 1 item 0, matching the Next order in which risk comes before return.
			ButtonBarLocation loc_idt = new ButtonBarLocation(1,1);
			ButtonBarLocation loc_re = new ButtonBarLocation(1,0);

			ButtonBarLocation loc_co = new ButtonBarLocation(2,0);
			ButtonBarLocation loc_fso = new ButtonBarLocation(2,1);

			ButtonBarLocation loc_opa = new ButtonBarLocation(3,0);
			ButtonBarLocation loc_hopa = new ButtonBarLocation(3,1);
			ButtonBarLocation loc_pmr = new ButtonBarLocation(3,2);
			ButtonBarLocation loc_pmrs= new ButtonBarLocation(3,3);

			ButtonBarLocation loc_cfs = new ButtonBarLocation(4,0);
			ButtonBarLocation loc_cfa = new ButtonBarLocation(4,1);
			ButtonBarLocation loc_ia = new ButtonBarLocation(4,2);

			ButtonBarLocation loc_rep = new ButtonBarLocation(5,0);
			ButtonBarLocation loc_repc = new ButtonBarLocation(5,1);

			//
			// build easy lookup of button indexes
			//
			m_hsh_form_id_to_buttonbar_location = new Hashtable();
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_NONE, null);

			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, loc_wc);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS, loc_sas);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION, loc_pcf);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, loc_dt);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, loc_idt);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, loc_re);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, loc_co);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION, loc_fso);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, loc_opa);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, loc_hopa);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, loc_pmr);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, loc_pmrs);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, loc_cfs);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, loc_cfa);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS, loc_ia);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, loc_rep);
			m_hsh_form_id_to_buttonbar_location.Add(FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, loc_repc);

			// Starts with no current form, so SetCurrentForm's first DeActivateForm finds nothing
			// to hide.
			m_current_form = FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_NONE;

			// Shows the welcome screen, but only if its bar item at group 0, item 0 is enabled;
			// otherwise m_current_form stays FCM_NONE.
			DoHotButtonForm(FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
		}
		/// <summary>
		/// Returns the shared instance, or null before CreateInstance or after DeleteInstance.
		/// </summary>
		public static FormFlowControlManager Instance()
		{
			return m_manager;
		}
		/// <summary>
		/// Builds a new instance and replaces any earlier one; the constructor creates every form
		/// and shows the welcome screen, so the button bar must already be populated.
		/// </summary>
		public static void CreateInstance(System.Windows.Forms.Panel workspace,
			Janus.Windows.ButtonBar.ButtonBar button_bar)
		{
			m_manager = new FormFlowControlManager(workspace, button_bar);
		}
		/// <summary>
		/// Drops the shared reference only; Instance returns null until CreateInstance runs again.
		/// </summary>
		public static void DeleteInstance()
		{
			if (m_manager != null)
			{
				m_manager = null;
			}
		}

		/// <summary>
		/// Hides the current form and then shows the requested one. If the requested id has no
		/// form, the old form is still hidden and m_current_form ends as FCM_NONE.
		/// </summary>
		public void SetCurrentForm(FLOW_CONTROL_MANAGER _form_id)
		{
			DeActivateForm(m_current_form);

			ActivateForm(_form_id);
		}
		public FLOW_CONTROL_MANAGER GetCurrentForm()
		{
			return m_current_form;
		}

		/// <summary>
		/// Embeds the form in the workspace, shows it, runs its activation hook and records it as
		/// current; an unknown id or FCM_NONE changes nothing.
		/// </summary>
		public void ActivateForm(FLOW_CONTROL_MANAGER _id)
		{
			BaseModuleControl m_ctrl = m_hsh_form_id_to_form[_id] as BaseModuleControl;
			if (m_ctrl != null)
			{
				// TopLevel must be false before Parent is set to a control, since Windows Forms
				// refuses to add a top-level form as a child control.
				m_ctrl.GetFormPointer().TopLevel = false;
				m_ctrl.GetFormPointer().FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;



				// Docking makes the form fill the whole workspace panel, and with the border
				// removed it appears as part of the main window.
				m_ctrl.GetFormPointer().Dock = System.Windows.Forms.DockStyle.Fill;
				m_ctrl.GetFormPointer().Parent = m_workspace;

				m_ctrl.GetFormPointer().Visible = true;




				// The hook runs after the form is visible, and m_current_form is updated last.
				m_ctrl.OnFormActivate();

				m_current_form = _id;
			}
		}

		/// <summary>
		/// Runs only the form's deactivation hook, leaving its visibility and m_current_form as
		/// they are; NotifyActivateForm below is the matching call for activation.
		/// </summary>
		public void NotifyDeActivateForm(FLOW_CONTROL_MANAGER _id)
		{
			BaseModuleControl m_ctrl = m_hsh_form_id_to_form[_id] as BaseModuleControl;
			if (m_ctrl != null)
			{
				m_ctrl.OnFormDeActivate();
			}
		}
		public void NotifyActivateForm(FLOW_CONTROL_MANAGER _id)
		{
			BaseModuleControl m_ctrl = m_hsh_form_id_to_form[_id] as BaseModuleControl;
			if (m_ctrl != null)
			{
				m_ctrl.OnFormActivate();
			}
		}

		/// <summary>
		/// Runs the deactivation hook, then hides the form and resets m_current_form to FCM_NONE,
		/// even if the id given was not the current form.
		/// </summary>
		public void DeActivateForm(FLOW_CONTROL_MANAGER _id)
		{
			BaseModuleControl m_ctrl = m_hsh_form_id_to_form[_id] as BaseModuleControl;
			if (m_ctrl != null)
			{
				m_ctrl.OnFormDeActivate();

				m_ctrl.GetFormPointer().Visible = false;
               
				m_current_form = FLOW_CONTROL_MANAGER.FCM_NONE;
			}
		}

		/// <summary>
		/// Passes the report object to the form with this id; nothing happens when the id has no
		/// form.
		/// </summary>
		public void GenerateReport(FLOW_CONTROL_MANAGER _id, WPAReports.WPAReportsBaseClass _report)
		{
			BaseModuleControl m_ctrl = m_hsh_form_id_to_form[_id] as BaseModuleControl;
			if (m_ctrl != null)
			{
				m_ctrl.OnGenerateReport(_report);
			}
		}

		/// <summary>
		/// Returns the caption for the Next or Back step from the current form, or null when the
		/// button id is neither, the current form has no entry, or the entry is null. For example,
		/// with Select Assets current, HB_NEXT yields "Define Current and Benchmark Portfolios" and
		/// HB_BACK yields "Welcome".
		/// </summary>
		public string GetDisplayText(FLOW_CONTROL_MANAGER_HOT_BUTTONS hot_button_id)
		{
			string str_display_text = null;

			Hashtable hsh_active = null;

			if (hot_button_id == FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_NEXT)
				hsh_active = m_hsh_form_id_to_next;
			else if (hot_button_id == FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_BACK)
				hsh_active = m_hsh_form_id_to_back;

			if (hsh_active != null)
			{
				// FCM_NONE has no entry in either table, so with no form shown this returns null.
				if (hsh_active.ContainsKey(m_current_form))
				{
					HotButtonAction hba = hsh_active[m_current_form] as HotButtonAction;

					if (hba != null)
						str_display_text = hba.m_display_text;
				}
			}
			return str_display_text;

		}

		/// <summary>
		/// Performs the Next or Back step from the current form; an unknown button id or a current
		/// form without an entry does nothing.
		/// </summary>
		public void DoHotButton(FLOW_CONTROL_MANAGER_HOT_BUTTONS hot_button_id)
		{
			Hashtable hsh_active = null;

			if (hot_button_id == FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_NEXT)
				hsh_active = m_hsh_form_id_to_next;
			else if (hot_button_id == FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_BACK)
				hsh_active = m_hsh_form_id_to_back;

			if (hsh_active != null)
			{
				if (hsh_active.ContainsKey(m_current_form))
				{
					// A null entry, as for Back on the welcome screen or Next on the custom report
					// form, is passed on and ignored inside ProcessHotButton.
					ProcessHotButton(hsh_active, m_current_form);
				}
			}

		}

		//
		// hot buttons are an abstraction for simple navigation and main actions
		//
		public void ProcessHotButton(Hashtable active_hash_table, FLOW_CONTROL_MANAGER current_form)
		{
			// active_hash_table is the Next or Back table; current_form is the form to step from,
			// which during a skip is a form that was never opened.
			HotButtonAction hba = active_hash_table[current_form] as HotButtonAction;
			if (hba != null)
			{
				switch (hba.m_action)
				{
					case FormFlowControlManager.HOT_BUTTON_ACTION.HBA_OPEN_FORM:
						// Passes the same table along, so a disabled target is skipped in the same
						// direction.
						DoHotButtonEnabledForm(active_hash_table, hba.m_form);
						break;
					case FormFlowControlManager.HOT_BUTTON_ACTION.HBA_DO_ACTION:
						break;
					case FormFlowControlManager.HOT_BUTTON_ACTION.HBA_OPEN_FORM_AND_ACTION:
						DoHotButtonForm(hba.m_form);
						break;
				}
			}
		}

		public void DoHotButtonAction(HOT_BUTTON_ACTION_TYPES hot_button_action)
		{
			switch (hot_button_action)
			{
				case FormFlowControlManager.HOT_BUTTON_ACTION_TYPES.HBAT_OPTIMIZE:
					break;
				case FormFlowControlManager.HOT_BUTTON_ACTION_TYPES.HBAT_NONE:
					break;
			}
		}

		/// <summary>
		/// Opens the target if its bar item is enabled; otherwise steps again from the target
		/// itself through ProcessHotButton. For example, Next from portfolio construction targets
		/// taxes; if taxes is disabled, the step repeats from taxes and reaches risk estimation.
		/// The walk stops at a null entry, opening nothing.
		/// </summary>
		public void DoHotButtonEnabledForm(Hashtable active_hash_table,  
		                                   FLOW_CONTROL_MANAGER hot_button_form)
		{
			ButtonBarLocation loc = m_hsh_form_id_to_buttonbar_location[hot_button_form] as ButtonBarLocation;


			if (m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index].Enabled)
			{
				DoHotButtonForm(hot_button_form);
			}
			else
			{

				ProcessHotButton(active_hash_table, hot_button_form);
			}
		}

		/// <summary>
		/// Opens a form only when its bar item is enabled, selecting that item first and then
		/// switching through SetCurrentForm; a disabled item leaves everything unchanged.
		/// </summary>
		public void DoHotButtonForm(FLOW_CONTROL_MANAGER hot_button_form)
		{
			ButtonBarLocation loc = m_hsh_form_id_to_buttonbar_location[hot_button_form] as ButtonBarLocation;

			if (m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index].Enabled)
			{
				m_button_bar.SelectedItem = m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index];
				SetCurrentForm(hot_button_form);
			}
		}

		/// <summary>
		/// Selects group 0 item 1, the asset selection item, on the bar only; the shown form and
		/// m_current_form are not changed.
		/// </summary>
		public void MoveNavigationToSelectAssets()
		{
			m_button_bar.SelectedItem = m_button_bar.Groups[0].Items[1];

		}

		/// <summary>
		/// Sets the caption of the form's bar item; the id needs an entry in the location table.
		/// </summary>
		public void LabelButton(FLOW_CONTROL_MANAGER id, string label)
		{
			ButtonBarLocation loc = m_hsh_form_id_to_buttonbar_location[id] as ButtonBarLocation;

			m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index].Text = label;
		}

		/// <summary>
		/// Sets a form's bar item enabled flag; an enabled item is always made visible, while a
		/// disabled one takes the given visibility. The group is then shown only if at least one of
		/// its items is visible; for example, hiding the three items in group 4 hides that group,
		/// and enabling any one of them shows it again.
		/// </summary>
		public void EnableDisableForm(FLOW_CONTROL_MANAGER hot_button_form, bool enabled, bool visible)
		{
			ButtonBarLocation loc = m_hsh_form_id_to_buttonbar_location[hot_button_form] as ButtonBarLocation;

			m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index].Enabled = enabled;
			if (enabled == false)
			{
				m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index].Visible = visible;
			}
			else
			{
				m_button_bar.Groups[loc.m_bar_group_index].Items[loc.m_bar_item_index].Visible = true;
			}

			// Exceptions in the group update are caught and ignored, so the item changes above
			// stay in place.
			try
			{
				Janus.Windows.ButtonBar.ButtonBarGroup bbg = m_button_bar.Groups[loc.m_bar_group_index] as Janus.Windows.ButtonBar.ButtonBarGroup;

				bool visible_group = false;
				for (int b = 0; b < bbg.Items.Count; ++b)
				{
					if (bbg.Items[b].Visible)
					{
						visible_group = true;
						break;
					}
				}

				bbg.Visible = visible_group;
			}
			catch(Exception)
			{
			}
		}


		/// <summary>
		/// Hides the current form, then activates and deactivates each of seven forms in turn, so
		/// each is embedded in the workspace and runs its activation and deactivation hooks once
		/// before being hidden. The current id is saved first because DeActivateForm resets
		/// m_current_form, and that form is reactivated at the end. The bar selection is not
		/// touched, and the result is always null.
		/// </summary>
		public Form LoadXceedForms()
		{
			FormFlowControlManager.FLOW_CONTROL_MANAGER current_form = GetCurrentForm();

			DeActivateForm(current_form);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS);

			ActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);
			DeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS);


			// If no form was current, this reactivates FCM_NONE and nothing is shown.
			ActivateForm(current_form);

			return null;
		}

		/// <summary>
		/// Fills the Next and Back tables as a single chain: welcome, select assets, portfolio
		/// construction, taxes, risk estimation, return estimation, optimization config, full-scale
		/// optimization, optimal portfolios, higher moments, portfolio risk, asset risk, cash flow
		/// setup, cash flow analysis, income analysis, reports, custom report.
		/// </summary>
		protected void ConfigureHotButtons()
		{
			// Buttons which are used by each form are setup as follows:
			// 1st part sets up the 'Next' hot key
			// 2nd part sets up the 'Back' hot key
			//		HBA_OPEN_FORM:  tells FlowControlManager to open the form.
			//		HBAT_NONE: indicates simply to open the form.

			HotButtonAction hbo_wc =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN,			HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Welcome");
			HotButtonAction hbo_sas =new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS,			HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Select Asset Series");
			HotButtonAction hbo_pc =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION,	HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Define Current and Benchmark Portfolios");
            HotButtonAction hbo_dt = new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES,               HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Define Taxes");
			HotButtonAction hbo_re =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION,		HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Define Return Expectations");
			// hbo_re_rs targets risk estimation and hbo_re targets return estimation; each action
			// object is used twice, as Next of the form before its target and as Back of the form
			// after it.
			HotButtonAction hbo_re_rs = new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Define Risk Expectations");
			HotButtonAction hbo_co =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION,		HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Configure Optimization Parameters");
			HotButtonAction hbo_fso = new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION, HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Configure Full-Scale Optimization Parameters");
			HotButtonAction hbo_opa =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS,		HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "View Optimal Portfolios");
			HotButtonAction hbo_hopa =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS,	HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Higher Moments Portfolio Analysis");
			HotButtonAction hbo_pmr =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS,	HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Portfolio VaR and Probability of Loss");
			HotButtonAction hbo_pmrs =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS,		HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Risk Budgets and VaR Sensitivity");
			HotButtonAction hbo_cfs =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP,		HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Cash Flow Setup");
			HotButtonAction hbo_cfa	 =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS,	HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Cashflow Analysis");
			HotButtonAction hbo_ia	 =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS,		HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Income Analysis");
			HotButtonAction hbo_rep =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS,	HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Generate Reports");
			HotButtonAction hbo_repc =	new HotButtonAction(HOT_BUTTON_ACTION.HBA_OPEN_FORM, FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, HOT_BUTTON_ACTION_TYPES.HBAT_NONE, "Custom Report");


			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, hbo_sas);
			// A null entry ends the chain; Back on the welcome screen and Next on the custom
			// report form do nothing and show no caption.
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, null);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS, hbo_pc);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS, hbo_wc);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION, hbo_dt);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION, hbo_sas);

            // After taxes, Next goes to risk estimation, and risk estimation leads on to return
            // estimation; Back mirrors this order.
            m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, hbo_re_rs);
            m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, hbo_pc);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, hbo_re);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, hbo_dt);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, hbo_co);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, hbo_re_rs);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, hbo_fso);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, hbo_re);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION, hbo_opa);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION, hbo_co);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, hbo_hopa);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, hbo_fso);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, hbo_pmr);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, hbo_opa);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, hbo_pmrs);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, hbo_hopa);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, hbo_cfs);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, hbo_pmr);
	
			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, hbo_cfa);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, hbo_pmrs);
	
			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, hbo_ia);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, hbo_cfs);
	
			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS, hbo_rep);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS, hbo_cfa);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, hbo_repc);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, hbo_ia);

			m_hsh_form_id_to_next.Add(FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, null);
			m_hsh_form_id_to_back.Add(FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, hbo_rep);
		}

	}
}
