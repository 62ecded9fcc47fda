/*
 * Builds the main window: the menus, file dialogs, timers, the button bar of workflow steps, the
 * explorer bar, the back and next buttons, the docked panels, the status log and the status bar,
 * with every handler wired up. After that, the form keeps its title and its licence-dependent
 * steps up to date and runs the save commands. Save falls back to Save As when the document
 * manager reports it could not save. UpdateForLicenseInformation routes each step through
 * EnableDisableForLicense, whose return value also sets the matching report menu items.
 */
namespace CyvaNo
{
	using System;
	using System.Windows.Forms;
	using AlnoBex;
	using Janus.Windows.ButtonBar;
	using Janus.Windows.ExplorerBar;
	using Janus.Windows.UI.Dock;

	public partial class FormMain
	{
		/// <summary>
		/// Menu items are built here but handed to the form's Menu only in OnLoad.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			mainMenu1 = new MainMenu();
			m_dlg_open_file = new OpenFileDialog();
			m_dlg_save_as = new SaveFileDialog();
			m_dlg_export_time_series = new SaveFileDialog();
			m_dlg_export_xls = new SaveFileDialog();
			m_dlg_export_mat = new SaveFileDialog();
			m_dlg_import_simulated = new SaveFileDialog();
			m_tmr_refresh_form_title = new Timer(components);
			m_tmr_status_panel = new Timer(components);
			m_pnl_manager = new UIPanelManager(components);
			m_pnl_main = new UIPanelGroup();
			m_pnl_lhs = new UIPanelGroup();
			m_pnl_navigation = new UIPanel();
			m_pnl_navigationContainer = new UIPanelInnerContainer();
			m_pnl_backnext = new UIPanel();
			m_pnl_backnextContainer = new UIPanelInnerContainer();
			m_pnl_explorer = new UIPanel();
			m_pnl_explorerContainer = new UIPanelInnerContainer();
			m_pnl_workspace = new UIPanel();
			m_pnl_workspaceContainer = new UIPanelInnerContainer();
			m_pnl_status = new UIPanel();
			m_pnl_statusContainer = new UIPanelInnerContainer();
			m_pnl_mainHolder = new Panel();
			m_pnl_workspaceMain = new Panel();
			m_pnl_BN = new Panel();
			m_bar_form_navigation = new Janus.Windows.ButtonBar.ButtonBar();
			m_explorer_bar = new Janus.Windows.ExplorerBar.ExplorerBar();
			m_btn_back = new Janus.Windows.EditControls.UIButton();
			m_btn_next = new Janus.Windows.EditControls.UIButton();
			m_statusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
			m_rtb_status = new RichTextBox();
			SuspendLayout();

			//
			// menu
			//
			m_mnu_new = new MenuItem("&New", new EventHandler(OnNewFileClick), Shortcut.CtrlN);
			m_mnu_open = new MenuItem("&Open...", new EventHandler(OnFileOpenClick), Shortcut.CtrlO);
			m_mnu_save = new MenuItem("&Save", new EventHandler(OnFileSaveClick), Shortcut.CtrlS);
			m_mnu_save_as = new MenuItem("Save &As...", new EventHandler(OnFileSaveAsClick));
			m_mnu_export_splitter = new MenuItem("-");
			m_mnu_export_time_series = new MenuItem("Export Time Series to PM Flat File...", new EventHandler(OnExportTimeSeriesClick));
			// Exporting to Excel or MATLAB and importing simulated returns have no handlers; their
			// items are not shown.
			m_mnu_export_excel = new MenuItem("Export to Excel...");
			m_mnu_export_mat = new MenuItem("Export to MATLAB...");
			m_mnu_import_simret = new MenuItem("Import Simulated Returns...");
			m_mnu_export_excel.Visible = false;
			m_mnu_export_mat.Visible = false;
			m_mnu_import_simret.Visible = false;
			menuItem2 = new MenuItem("-");
			menuItem3 = new MenuItem("E&xit", new EventHandler(OnFileExitClick));
			menuItem1 = new MenuItem("&File", new MenuItem[] { m_mnu_new, m_mnu_open, m_mnu_save, m_mnu_save_as, m_mnu_export_splitter, m_mnu_export_time_series, m_mnu_export_excel, m_mnu_export_mat, m_mnu_import_simret, menuItem2, menuItem3 });

			menuItem5 = new MenuItem("Update Zenrifen Time Series...", new EventHandler(OnUpgradeTimeSeries));
			menuItem6 = new MenuItem("Update Zenrifen Time Series From File...", new EventHandler(OnManualUpdateTimeSeries));
			menuItem7 = new MenuItem("Locate Custom Time Series...", new EventHandler(OnLocateCustomTimeSeries));
			menuItem4 = new MenuItem("&Time Series", new MenuItem[] { menuItem5, menuItem6, menuItem7 });

			m_mnu_individual_reports = new MenuItem("Individual Reports...", new EventHandler(OnPrintReportClick));
			m_mnu_portfolio_analysis = new MenuItem("Portfolio Analysis Report", new EventHandler(OnPRAClick));
			m_mnu_customReports = new MenuItem("Custom Reports", new EventHandler(OnCustomReportsMenuItemClick));
			menuItem8 = new MenuItem("&Reports", new MenuItem[] { m_mnu_individual_reports, m_mnu_portfolio_analysis, m_mnu_customReports });

			// The shortcut items' text is the step number that m_mnu_sClick opens.
			m_mnu_navigation_shortcuts = new MenuItem("Navigation Shortcuts");
			for (int i = (int)FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN; i <= (int)FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG; ++i)
			{
				MenuItem item = new MenuItem(i.ToString(), new EventHandler(m_mnu_sClick));
				if (i == (int)FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION)
				{
					m_mnu_sc_parametric_optimization = item;
				}
				m_mnu_navigation_shortcuts.MenuItems.Add(item);
			}
			m_mnu_statusLogs = new MenuItem("Status Logs", new EventHandler(OnStatusLogsMenuItemClick));
			m_mnu_item_clearlog = new MenuItem("Clear Log", new EventHandler(OnClearLogClick));
			menuItem11 = new MenuItem("Binary Document...", new EventHandler(menuItem11_Click));
			menuItem9 = new MenuItem("&View", new MenuItem[] { m_mnu_statusLogs, m_mnu_item_clearlog, m_mnu_navigation_shortcuts, menuItem11 });

			menuItem12 = new MenuItem("Licensing Information...", new EventHandler(OnLicensingInformationClick));
			menuItem13 = new MenuItem("&About...", new EventHandler(OnAboutClick));
			menuItem10 = new MenuItem("&Help", new MenuItem[] { menuItem12, menuItem13 });
			mainMenu1.MenuItems.AddRange(new MenuItem[] { menuItem1, menuItem4, menuItem8, menuItem9, menuItem10 });

			//
			// dialogs
			//
			m_dlg_open_file.Filter = "Case files (*.xml)|*.xml|All files (*.*)|*.*";
			m_dlg_save_as.Filter = "Case files (*.xml)|*.xml|All files (*.*)|*.*";
			m_dlg_save_as.DefaultExt = "xml";
			m_dlg_export_time_series.Filter = "PM flat files (*.txt)|*.txt|All files (*.*)|*.*";
			m_dlg_export_time_series.DefaultExt = "txt";
			m_dlg_export_xls.Filter = "Excel files (*.xls)|*.xls";
			m_dlg_export_mat.Filter = "MATLAB files (*.mat)|*.mat";
			m_dlg_import_simulated.Filter = "MATLAB files (*.mat)|*.mat";

			//
			// timers
			//
			m_tmr_refresh_form_title.Interval = 1000;
			m_tmr_refresh_form_title.Tick += new EventHandler(OnRefreshFormTitle);
			m_tmr_refresh_form_title.Enabled = true;
			m_tmr_status_panel.Interval = 5000;
			m_tmr_status_panel.Tick += new EventHandler(OnStatusPanelTimerTick);

			//
			// button bar: group and item positions are the ones FormFlowControlManager looks up,
			// and each item's TagString is the number of its step
			//
			AddButtonBarGroup("Getting Started", new string[] { "Welcome", "Select Asset Series", "Define Portfolios", "Define Taxes" },
				new FormFlowControlManager.FLOW_CONTROL_MANAGER[] { FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES });
			AddButtonBarGroup("Expectations", new string[] { "Risk Expectations", "Return Expectations" },
				new FormFlowControlManager.FLOW_CONTROL_MANAGER[] { FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION });
			AddButtonBarGroup("Optimization", new string[] { "Parametric Optimization", "Full-Scale Optimization" },
				new FormFlowControlManager.FLOW_CONTROL_MANAGER[] { FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION });
			AddButtonBarGroup("Analysis", new string[] { "Optimal Portfolios", "Higher Moments", "Portfolio VaR and Loss", "Risk Budgets" },
				new FormFlowControlManager.FLOW_CONTROL_MANAGER[] { FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS });
			AddButtonBarGroup("Wealth and Income", new string[] { "Cash Flow Setup", "Cash Flow Analysis", "Income Analysis" },
				new FormFlowControlManager.FLOW_CONTROL_MANAGER[] { FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS });
			AddButtonBarGroup("Reports", new string[] { "Generate Reports", "Custom Report" },
				new FormFlowControlManager.FLOW_CONTROL_MANAGER[] { FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG });
			m_bar_form_navigation.Dock = DockStyle.Fill;
			m_bar_form_navigation.ItemClick += new Janus.Windows.ButtonBar.ItemEventHandler(OnOutlookBarItemClick);

			//
			// explorer bar: group 0 starts a case, group 1 holds one item per recent file, group 2
			// the videos (file names in the Videos folder)
			//
			ExplorerBarGroup start_group = new ExplorerBarGroup("Getting Started", "FileOpen");
			start_group.Items.Add(new ExplorerBarItem("CreateNew", "Create a new case"));
			start_group.Items.Add(new ExplorerBarItem("OpenExisting", "Open an existing case..."));
			m_explorer_bar.Groups.Add(start_group);
			ExplorerBarGroup recent_group = new ExplorerBarGroup("Recent Cases", "FileOpen");
			for (int i = 1; i <= RENDALIN.FileHistory.GetMaxEntries(); ++i)
			{
				recent_group.Items.Add(new ExplorerBarItem("RecentFile" + i.ToString(), ""));
			}
			m_explorer_bar.Groups.Add(recent_group);
			ExplorerBarGroup video_group = new ExplorerBarGroup("Videos", "Video");
			string[] video_texts = { "Tour", "Within-Horizon Risk", "Multi-Goal Optimization", "Risk Regimes", "Full-Scale Optimization" };
			string[] video_files = { "Tour.wmv", "WithinHorizon.wmv", "MultigoalOptimization.wmv", "RiskRegimes.wmv", "FullScaleOptimization.wmv" };
			for (int i = 0; i < (int)VIDEO_LINKS.TOTAL; ++i)
			{
				ExplorerBarItem item = new ExplorerBarItem("Video" + i.ToString(), video_texts[i]);
				item.TagString = video_files[i];
				video_group.Items.Add(item);
			}
			m_explorer_bar.Groups.Add(video_group);
			m_explorer_bar.Dock = DockStyle.Fill;
			m_explorer_bar.ItemClick += new Janus.Windows.ExplorerBar.ItemEventHandler(OnExplorerBarItemClick);

			//
			// back and next
			//
			m_btn_back.Text = "< Back";
			m_btn_back.Location = new System.Drawing.Point(8, 8);
			m_btn_back.Size = new System.Drawing.Size(90, 24);
			m_btn_back.Click += new EventHandler(OnBtnBackClick);
			m_btn_next.Text = "Next >";
			m_btn_next.Location = new System.Drawing.Point(106, 8);
			m_btn_next.Size = new System.Drawing.Size(90, 24);
			m_btn_next.Click += new EventHandler(OnBtnNextClicked);
			m_pnl_BN.Dock = DockStyle.Fill;
			m_pnl_BN.Controls.Add(m_btn_back);
			m_pnl_BN.Controls.Add(m_btn_next);

			//
			// panels: the left-hand group stacks navigation, back/next and the explorer bar beside
			// the workspace, where the step forms are shown
			//
			m_pnl_navigation.InnerContainer = m_pnl_navigationContainer;
			m_pnl_navigationContainer.Controls.Add(m_bar_form_navigation);
			m_pnl_navigation.Size = new System.Drawing.Size(220, 240);
			m_pnl_backnext.InnerContainer = m_pnl_backnextContainer;
			m_pnl_backnextContainer.Controls.Add(m_pnl_BN);
			m_pnl_backnext.Size = new System.Drawing.Size(220, 40);
			m_pnl_explorer.InnerContainer = m_pnl_explorerContainer;
			m_pnl_explorerContainer.Controls.Add(m_explorer_bar);
			m_pnl_lhs.GroupStyle = PanelGroupStyle.HorizontalTiles;
			m_pnl_lhs.Size = new System.Drawing.Size(220, 600);
			m_pnl_lhs.Panels.Add(m_pnl_navigation);
			m_pnl_lhs.Panels.Add(m_pnl_backnext);
			m_pnl_lhs.Panels.Add(m_pnl_explorer);
			m_pnl_workspaceMain.Dock = DockStyle.Fill;
			m_pnl_mainHolder.Dock = DockStyle.Fill;
			m_pnl_mainHolder.Controls.Add(m_pnl_workspaceMain);
			m_pnl_workspace.InnerContainer = m_pnl_workspaceContainer;
			m_pnl_workspaceContainer.Controls.Add(m_pnl_mainHolder);
			m_pnl_main.GroupStyle = PanelGroupStyle.VerticalTiles;
			m_pnl_main.Panels.Add(m_pnl_lhs);
			m_pnl_main.Panels.Add(m_pnl_workspace);
			m_pnl_manager.ContainerControl = this;
			m_pnl_manager.BeginPanelInfo();
			m_pnl_manager.Panels.Add(m_pnl_main);
			m_pnl_manager.EndPanelInfo();

			// The status log sits under the workspace; the logger opens and closes it.
			m_rtb_status.Dock = DockStyle.Fill;
			m_rtb_status.ReadOnly = true;
			m_pnl_status.InnerContainer = m_pnl_statusContainer;
			m_pnl_statusContainer.Controls.Add(m_rtb_status);
			m_pnl_status.Dock = DockStyle.Bottom;
			m_pnl_status.Height = 120;

			// Panel 0 is the document in use, panel 1 the messages of the logger.
			Janus.Windows.UI.StatusBar.UIStatusBarPanel panel_document = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			panel_document.Key = "Document";
			panel_document.AutoSize = StatusBarPanelAutoSize.Contents;
			Janus.Windows.UI.StatusBar.UIStatusBarPanel panel_message = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			panel_message.Key = "Message";
			panel_message.AutoSize = StatusBarPanelAutoSize.Spring;
			m_statusBar.Panels.Add(panel_document);
			m_statusBar.Panels.Add(panel_message);

			ClientSize = new System.Drawing.Size(1024, 720);
			Controls.Add(m_pnl_status);
			Controls.Add(m_statusBar);
			m_pnl_main.BringToFront();
			Name = "FormMain";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "AlnoBex";
			Load += new EventHandler(Form1_Load);
			Closing += new System.ComponentModel.CancelEventHandler(OnFormClosing);
			ResumeLayout(false);
		}

		/// <summary>
		/// The menu is attached once the form has loaded: a form that the licence check closed
		/// while loading has no window left to attach it to.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!IsDisposed)
			{
				Menu = mainMenu1;
			}
		}

		/// <summary>
		/// Texts and steps are paired by index, so item_texts needs at least as many entries as
		/// forms. Each item's tag is the step's integer value written as text.
		/// </summary>
		private void AddButtonBarGroup(string text, string[] item_texts, FormFlowControlManager.FLOW_CONTROL_MANAGER[] forms)
		{
			ButtonBarGroup group = new ButtonBarGroup(text);
			for (int i = 0; i < forms.Length; ++i)
			{
				group.Items.Add(new ButtonBarItem(item_texts[i], ((int)forms[i]).ToString()));
			}
			m_bar_form_navigation.Groups.Add(group);
		}

		/// <summary>
		/// The title names the product and the case in use, with a star while the case has unsaved
		/// changes; the recent files are brought up to date with it.
		/// </summary>
		public void UpdateTitleBar()
		{
			string product = "AlnoBex";
			if (WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER))
			{
				product = "Zenrifen Financial Planner";
			}
			string document = DocumentManager.GetDocumentInUse();
			string changed = BinaryDocumentMirror.Instance().GetChangesToDocFlag() ? "*" : "";
			// With no document in use the title is just the product name. A case saved as
			// cases\a.xml with unsaved changes gives "AlnoBex - [a.xml*]".
			string title = document == null ? product : String.Format("{0} - [{1}{2}]", product, System.IO.Path.GetFileName(document), changed);
			// The status bar and the recent files are touched only when the title actually
			// changes, so repeated calls with nothing new do no further work.
			if (Text != title)
			{
				Text = title;
				// Panel 0 shows the full path, not just the file name, or is emptied when no
				// document is in use.
				m_statusBar.Panels[0].Text = document;
				UpdateRecentFiles();
			}
		}

		/// <summary>
		/// Steps whose licence feature may not be used are greyed out, and hidden unless the
		/// licence offers them as a teaser; the report menu items follow their steps.
		/// </summary>
		public void UpdateForLicenseInformation()
		{
			// A form closed by a refused licence has no steps left to update.
			if (this.IsDisposed)
			{
				return;
			}
			EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.PARAMETRIC_OPTIMIZATION);
			EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION, WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.FULL_SCALE_OPTIMIZATION);
			m_mnu_portfolio_analysis.Enabled = EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.RPT_PORTFOLIO_ANALYSIS);
			m_mnu_customReports.Enabled = EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.CUSTOM_REPORTS);

			// The wealth and income steps come with either licence.
			WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING wealth = WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.WEALTH_AND_INCOME_ANALYSIS;
			// When the wealth feature is refused, the planner feature decides both whether the
			// steps are usable and whether they show as a teaser.
			if (!WPALicenseManager.QueryFeatureOKToUse(wealth))
			{
				wealth = WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER;
			}
			EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, wealth);
			EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth);
			EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_INCOME_ANALYSIS, wealth);
		}

		private bool EnableDisableForLicense(FormFlowControlManager.FLOW_CONTROL_MANAGER form, WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING feature)
		{
			bool ok_to_use = WPALicenseManager.QueryFeatureOKToUse(feature);
			// Usability and teaser status are queried separately, so a step can be disabled yet
			// stay visible.
			FormFlowControlManager.Instance().EnableDisableForm(form, ok_to_use, WPALicenseManager.QueryFeatureIsTeaser(feature));
			return ok_to_use;
		}

		/// <summary>
		/// A case that has no file yet is saved under a name the user picks.
		/// </summary>
		public void OnFileSaveClick(object sender, EventArgs e)
		{
			RENDALIN.MessageLogger.Log_With_Date("Menu Item: Save File");
			// A false result sends the user to Save As; if that dialog is cancelled nothing is
			// saved, but the title is still refreshed.
			if (!DocumentManager.DoOnFileSaveClick())
			{
				this.OnFileSaveAsClick(sender, e);
			}
			this.UpdateTitleBar();
		}

		/// <summary>
		/// As with opening, the template file is refused and the dialog opens again.
		/// </summary>
		public void OnFileSaveAsClick(object sender, EventArgs e)
		{
			RENDALIN.MessageLogger.Log_With_Date("Menu Item: Save File As");
			while (true)
			{
				if (this.m_dlg_save_as.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				// The chosen path must differ from the template name as a string; otherwise the
				// loop shows the warning and reopens the dialog until another name is picked or
				// the dialog is cancelled.
				if (this.m_dlg_save_as.FileName.CompareTo(DocumentManager.GetDocumentTemplateFileName()) != 0)
				{
					break;
				}
				MessageBox.Show("The document template is for system purposes only");
			}
			DocumentManager.DoOnFileSaveAsClick(this.m_dlg_save_as.FileName);
			this.UpdateTitleBar();
		}

		/// <summary>
		/// A logged message stays in the status bar until the timer, restarted by each message,
		/// runs out.
		/// </summary>
		private void OnStatusPanelTimerTick(object sender, EventArgs e)
		{
			m_tmr_status_panel.Enabled = false;
			// Clearing panel 1 removes the last logged message.
			m_statusBar.Panels[1].Text = "";
		}
	}
}
