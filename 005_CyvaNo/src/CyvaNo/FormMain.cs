/*
 * Hosts the application's main window: docking panels, menus, an explorer bar of videos and recent
 * files, and a navigation button bar, with most work handed to FormFlowControlManager,
 * DocumentManager and the licence manager. The constructor stores the form as a static singleton
 * and wires the message logger and flow-control manager to its controls. The load handler then
 * checks the licence, loads the workspace forms and closes the splash. Paths that replace or close
 * the current document go through PromptForSaveChanges, which reads the change flag kept on
 * BinaryDocumentMirror. The m_request_to_close flag is raised during load and shutdown and exposed
 * through GetRequestToClose.
 */
namespace CyvaNo
{
    using Janus.Windows.ExplorerBar;
    using Janus.Windows.UI.Dock;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class FormMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private MenuItem m_mnu_sc_parametric_optimization;
        private MenuItem menuItem11;
        private MenuItem menuItem12;
        private MenuItem menuItem13;
        private MenuItem menuItem17;
        private MenuItem menuItem22;
        private MenuItem menuItem23;
        private MenuItem menuItem24;
        private MenuItem menuItem25;
        private MenuItem menuItem26;
        private MenuItem menuItem27;
        private MenuItem menuItem28;
        private MenuItem menuItem29;
        private MenuItem menuItem30;
        private MenuItem menuItem31;
        private MenuItem menuItem32;
        private MenuItem menuItem33;
        private MenuItem menuItem34;
        private MenuItem menuItem35;
        private MenuItem menuItem36;
        private MenuItem menuItem37;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set through SetClosingDueToException; when true, OnFormClosing skips the save prompt and
        /// the flow-control teardown and lets the close go ahead.
        /// </summary>
        private bool m_closing_due_to_exception = false;
        private System.Windows.Forms.SaveFileDialog m_dlg_export_time_series;
        private System.Windows.Forms.OpenFileDialog m_dlg_open_file;
        private System.Windows.Forms.SaveFileDialog m_dlg_save_as;
        private System.Windows.Forms.ContextMenu m_mnu_statuspanel;
        /// <summary>
        /// Holds the most recently opened document viewer from menuItem11_Click; OnFormClosing
        /// closes it if it is still visible.
        /// </summary>
        private ShowBinDoc m_frm_show_bin_doc;
        private MenuItem m_mnu_export_splitter;
        private MenuItem m_mnu_export_time_series;
        private MenuItem m_mnu_new;
        private MenuItem m_mnu_open;
        private MenuItem m_mnu_save;
        private MenuItem m_mnu_save_as;
        /// <summary>
        /// Static handle returned by Instance(); set in the constructor, so it refers to the last
        /// FormMain built.
        /// </summary>
        private static FormMain m_instance;
        private System.Windows.Forms.Timer m_tmr_refresh_form_title;
        private System.Windows.Forms.Timer m_tmr_status_panel;
        private MenuItem menuItem14;
        private MenuItem menuItem15;
        private MenuItem menuItem16;
        private MenuItem menuItem38;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private MenuItem menuItem5;
        private MenuItem menuItem20;
        private MenuItem menuItem21;
        private MenuItem menuItem39;
        private MenuItem menuItem6;
        private MenuItem menuItem7;
        private MenuItem menuItem8;
        private MenuItem menuItem9;
        private Janus.Windows.ButtonBar.ButtonBar m_bar_form_navigation;
        private Janus.Windows.ExplorerBar.ExplorerBar m_explorer_bar;
        private MenuItem m_mnu_customReports;
        private MenuItem m_mnu_export_excel;
        private MenuItem m_mnu_export_mat;
        private MenuItem m_mnu_import_simret;
        private MenuItem m_mnu_individual_reports;
        private MenuItem m_mnu_item_clearlog;
        private MenuItem m_mnu_navigation_shortcuts;
        private SaveFileDialog m_dlg_export_mat;
        private SaveFileDialog m_dlg_export_xls;
        private SaveFileDialog m_dlg_import_simulated;
        private MenuItem m_mnu_portfolio_analysis;
        private MenuItem m_mnu_statusLogs;
        private Janus.Windows.EditControls.UIButton m_btn_next;
        private Janus.Windows.EditControls.UIButton m_btn_back;
        private MenuItem menuItem1;
        private MenuItem menuItem10;
        private MenuItem menuItem18;
        private MenuItem menuItem19;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_lhs;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_workspace;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_workspaceContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_explorer;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_explorerContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_backnext;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_backnextContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_navigation;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_navigationContainer;
        private Janus.Windows.UI.StatusBar.UIStatusBar m_statusBar;
        private Panel m_pnl_workspaceMain;
        private Panel m_pnl_mainHolder;
        private Panel m_pnl_BN;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_status;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_statusContainer;
        private RichTextBox m_rtb_status;
        private UIPanelManager m_pnl_manager;
        /// <summary>
        /// True while Form1_Load runs, and from the start of OnFormClosing until that close is
        /// cancelled; read through GetRequestToClose.
        /// </summary>
        private bool m_request_to_close;

        public FormMain()
        {
            // The controls must exist before the logger and flow-control manager are handed the
            // status bar, status panel, workspace panel and button bar below.
            this.InitializeComponent();
            m_instance = this;
            this.m_frm_show_bin_doc = null;
            this.m_closing_due_to_exception = false;
            this.m_request_to_close = false;

            // The logger writes to the second status-bar panel (index 1), so the designer layout
            // must give the status bar at least two panels.
            RENDALIN.MessageLogger.Initialize(this.m_statusBar, this.m_statusBar.Panels[1], this.m_pnl_status, this.m_rtb_status);
            // Creates the flow-control singleton that Form1_Load and every navigation handler
            // later reach through FormFlowControlManager.Instance().
            FormFlowControlManager.CreateInstance(m_pnl_workspaceMain, m_bar_form_navigation);
            this.UpdateHotLinks();
        }

        /// <summary>
        /// Standard designer dispose: the component container is released only on an explicit
        /// dispose, not on the finalizer path.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Size size;
            Size size2;
            Size maxClip;
            RENDALIN.MessageLogger.Log_With_Date("Main Form: Activated");
            // Raised for the whole load, so GetRequestToClose reports true until the last line
            // resets it; the early return after a refused licence leaves it set.
            m_request_to_close = true;
            m_pnl_main.BringToFront();
            this.UpdateTitleBar();
            // False means no failure is known yet, so no up-front prompt is shown; the check loops
            // on the licence manager and closes the form if the user cancels.
            this.PerformLicenseCheck(false);
            // A refused licence has closed and disposed the form already, so nothing is left to load.
            if (this.IsDisposed)
            {
                return;
            }
            this.UpdateForLicenseInformation();

            // The workspace panel is undocked and shrunk to 2 by 2 pixels while the workspace
            // forms are loaded into it, then docked to Fill again afterwards.
            this.m_pnl_workspaceMain.Dock = System.Windows.Forms.DockStyle.None;
            maxClip = new System.Drawing.Size(2, 2);
            m_pnl_workspaceMain.Size = maxClip;

            FormFlowControlManager.Instance().LoadXceedForms();
            // Clearing the change flag after the forms load means PromptForSaveChanges sees no
            // unsaved edits until something sets the flag again.
            BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
            this.m_pnl_workspaceMain.Dock = System.Windows.Forms.DockStyle.Fill;
            size = this.m_pnl_navigation.Size;
            size2 = size;
            // Only the height changes: the navigation panel keeps its width and becomes 240 pixels
            // tall.
            size2.Height = 240;
            this.m_pnl_navigation.Size = size2;
            FormSplash.CloseSplash();

            // When a case file was loaded at startup, the flow manager jumps straight to the
            // asset-selection form.
            if ((DocumentManager.GetLoadedCaseFileOnStartup()))
            {
                FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
            }
            this.m_request_to_close = false;

        }

        private void OnOutlookBarItemClick(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
        {
            if (e != null)
            {
                // The button's TagString carries the numeric form id, so a tag of "3" becomes
                // FLOW_CONTROL_MANAGER value 3. A non-numeric tag makes Convert.ToInt16 throw
                // FormatException before anything is logged.
                FormFlowControlManager.FLOW_CONTROL_MANAGER form = (FormFlowControlManager.FLOW_CONTROL_MANAGER) Convert.ToInt16(e.Item.TagString);
                RENDALIN.MessageLogger.Log_With_Date("Main Form: Button Item: " + e.Item.Text + "->" + e.Item.TagString);
                FormFlowControlManager.Instance().SetCurrentForm(form);
                this.UpdateHotLinks();
            }
        }

        private void UpdateHotLinks()
        {
        }

        /// <summary>
        /// Returns the form stored by the constructor, or null if no FormMain has been built.
        /// </summary>
        public static FormMain Instance()
        {
            return m_instance;
        }

        private void OnHotLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel label = sender as LinkLabel;
            if (label != null)
            {
                RENDALIN.MessageLogger.Log_With_Date("Main Form: Hot Link Clicked: " + label.Text);
                // The label's Tag holds the hot-button number; Convert.ToInt16 turns a null Tag
                // into 0 and throws on text that is not a number.
                FormFlowControlManager.FLOW_CONTROL_MANAGER_HOT_BUTTONS hot_button = (FormFlowControlManager.FLOW_CONTROL_MANAGER_HOT_BUTTONS) Convert.ToInt16(label.Tag);
                FormFlowControlManager.Instance().DoHotButton(hot_button);
                this.UpdateHotLinks();
            }
        }

        private void OnFormClosing(object sender, CancelEventArgs e)
        {
            RENDALIN.MessageLogger.Log_With_Date("Main Form: Starting Shutdown Process");
            m_request_to_close = true;
            // A close caused by an exception skips the save prompt and the teardown below, and it
            // is never cancelled.
            if (!this.m_closing_due_to_exception)
            {
                if (this.PromptForSaveChanges())
                {
                    if ((this.m_frm_show_bin_doc != null) && this.m_frm_show_bin_doc.Visible)
                    {
                        this.m_frm_show_bin_doc.Close();
                    }
                    // The flow-control singleton is torn down only once the user has agreed to
                    // close, so a cancelled close leaves navigation working.
                    FormFlowControlManager.DeleteInstance();
                }
                else
                {
                    // Cancel in the save prompt keeps the window open and drops the close flag
                    // raised above.
                    e.Cancel = true;
                    m_request_to_close = false;
                    RENDALIN.MessageLogger.Log_With_Date("Main Form: Shutdown process failed to terminate");
                }
            }
        }

        private void OnBtnBackClick(object sender, EventArgs e)
        {
            FormFlowControlManager.Instance().DoHotButton(FormFlowControlManager.FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_BACK);
        }

        private void OnBtnNextClicked(object sender, EventArgs e)
        {
            FormFlowControlManager.Instance().DoHotButton(FormFlowControlManager.FLOW_CONTROL_MANAGER_HOT_BUTTONS.HB_NEXT);
        }

        private void menuItem11_Click(object sender, EventArgs e)
        {
            // A new viewer is created on every click; the field keeps only the latest one.
            this.m_frm_show_bin_doc = new ShowBinDoc();
            this.m_frm_show_bin_doc.Show();
        }

        public void OnNewFileClick(object sender, EventArgs e)
        {
            // Cancel in the save prompt aborts; Yes or No go on to replace the document.
            if (this.PromptForSaveChanges())
            {
                DocumentManager.DoOnCreateNewClick();
                this.UpdateTitleBar();
            }
        }


        public void OnFileOpenClick(object sender, EventArgs e)
        {
            RENDALIN.MessageLogger.Log_With_Date("Menu Item: Open File");
            // Loops so that picking the document template does not end the command: the user is
            // warned, then shown the save prompt and the file dialog again. Leaving either one by
            // cancelling returns without opening anything.
            while (true)
            {
                if (!this.PromptForSaveChanges())
                {
                    return;
                }
                if (this.m_dlg_open_file.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // String.CompareTo is a case-sensitive culture comparison, so only a path spelled
                // exactly like the template path is refused.
                if (this.m_dlg_open_file.FileName.CompareTo(DocumentManager.GetDocumentTemplateFileName()) != 0)
                {
                    break;
                }
                System.Windows.Forms.MessageBox.Show("The document template is for system purposes only");
            }
            // After the break, the chosen path is the one still held by the dialog.
            DocumentManager.DoOnFileOpenClick(this.m_dlg_open_file.FileName);
            this.UpdateTitleBar();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool PromptForSaveChanges()
        {
            System.Windows.Forms.DialogResult result;
            string s;
            bool flag = true;
            if (BinaryDocumentMirror.Instance().GetChangesToDocFlag())
            {
                s = "AlnoBex";
                // The caption of the message box depends on which licence feature is enabled.
                if (AlnoBex.WPALicenseManager.QueryFeatureOKToUse(AlnoBex.WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER))
                {
                    s = "Zenrifen Financial Planner";
                }
                result = System.Windows.Forms.MessageBox.Show("Do you want to save changes?", s, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    this.OnFileSaveClick(null, null);
                }
                else if (result != System.Windows.Forms.DialogResult.No)
                {
                    if (result == System.Windows.Forms.DialogResult.Cancel)
                    {
                        flag = false;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Marks the next close as exception-driven; OnFormClosing then skips the save prompt.
        /// </summary>
        public void SetClosingDueToException([MarshalAs(UnmanagedType.U1)] bool b)
        {
            this.m_closing_due_to_exception = b;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetRequestToClose()
        {
            return m_request_to_close;
        }

        /// <summary>
        /// Fills the explorer bar's second group (index 1) from the file history, which is 1-based:
        /// history entry i goes to item i-1. The full path goes into the tag and tooltip, and the
        /// visible text is the abbreviated form. An entry with no file disables its item and blanks
        /// its text, tooltip and tag.
        /// </summary>
        protected void UpdateRecentFiles()
        {
            int total_items = RENDALIN.FileHistory.GetMaxEntries();
            for (int i = 1; i <= total_items; i++)
            {
                string s = RENDALIN.FileHistory.GetRecentFile(i, true);
                ExplorerBarItem item = m_explorer_bar.Groups[1].Items[i - 1];
                if (item != null)
                {
                    if (s != null)
                    {
                        item.TagString = s;
                        item.ToolTipText = s;
                        string s2 = RENDALIN.FileHistory.GetRecentFileAbbreviated(i, false);
                        item.Text = s2;
                        item.Enabled = true;
                    }
                    else
                    {
                        item.Enabled = false;
                        item.Text = "";
                        item.ToolTipText = "";
                        item.TagString = "";
                    }
                }
            }

        }


        /// <summary>
        /// TOTAL is 5, the count of the link values 0 to 4 listed with it.
        /// </summary>
        protected enum VIDEO_LINKS
        {
            TOTAL = 5,
            FSO_VIDEO = 4,
            RISK_REGIMES = 3,
            MULTIGOAL_OPTIMIZATION = 2,
            WITHIN_HORIZON = 1,
            WPA_TOUR = 0
        }

        protected void DoVideoClick(ExplorerBarItem item)
        {
            // The item's tag holds the video's file name; the caption is set and the video plays
            // only when SetFileName accepts it.
            bool ok_to_show = AlnoBex.FormVideoDisplay.SetFileName(item.TagString);
            if (ok_to_show)
            {
                AlnoBex.FormVideoDisplay.SetCaption(item.Text);
                AlnoBex.FormVideoDisplay.ShowVideo();
            }
        }

        /// <summary>
        /// Chooses an action by the prefix of the item's key. Recent-file items carry their path in
        /// the tag, set by UpdateRecentFiles.
        /// </summary>
        protected void DoRecentFileClick(ExplorerBarItem item)
        {
            // Find out which kind of item this is
            if (item.Key.StartsWith("RecentFile"))
            {
                // It's a recent file, open it if it exists
                if (System.IO.File.Exists(item.TagString))
                {
                    if (this.PromptForSaveChanges())
                    {
                        DocumentManager.DoOnFileOpenClick(item.TagString);
                        this.UpdateTitleBar();
                    }
                }
            }
            else if (item.Key.StartsWith("CreateNew"))
            {
                if (this.PromptForSaveChanges())
                {
                    DocumentManager.DoOnCreateNewClick();
                    this.UpdateTitleBar();
                }
            }
            else if (item.Key.StartsWith("OpenExisting"))
            {
                // OnFileOpenClick runs its own save prompt, so none is shown here.
                this.OnFileOpenClick(null, null);
            }

        }

        private void OnFileExitClick(object sender, EventArgs e)
        {
            // OnFormClosing asks about unsaved changes.
            this.Close();
        }

        private void OnAboutClick(object sender, EventArgs e)
        {
            AlnoBex.FormDlgAbout about = new AlnoBex.FormDlgAbout();
            about.ShowDialog();
        }

        /// <summary>
        /// The group's tag picks the action: items in a "Video" group play a video, items in a
        /// "FileOpen" group open or create documents, and items in any other group do nothing.
        /// </summary>
        private void OnExplorerBarItemClick(object sender, Janus.Windows.ExplorerBar.ItemEventArgs e)
        {
            string s = e.Item.Group.TagString;
            if (s.CompareTo("Video") == 0)
            {
                DoVideoClick(e.Item);
            }
            else if (s.CompareTo("FileOpen") == 0)
            {
                DoRecentFileClick(e.Item);
            }
        }

        private void OnExportTimeSeriesClick(object sender, EventArgs e)
        {
            RENDALIN.MessageLogger.Log_With_Date("Menu Item: EXport to PM Flat File");
            if (this.m_dlg_export_time_series.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // An export may not overwrite the template file; this uses the same comparison as
                // OnFileOpenClick.
                if (this.m_dlg_export_time_series.FileName.CompareTo(DocumentManager.GetDocumentTemplateFileName()) != 0)
                {
                    HelperReturnConditioning.Instance().ExportSelectedTimeSeriesToFile(this.m_dlg_export_time_series.FileName);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("The document template is for system purposes only");
                }
            }
        }

        private void OnRefreshFormTitle(object sender, EventArgs e)
        {
            this.UpdateTitleBar();
        }

        /// <summary>
        /// Setting Enabled to false and then true restarts the WinForms timer, so each call moves
        /// its next tick a full interval away.
        /// </summary>
        public void StartTimerStatusPanel()
        {
            this.m_tmr_status_panel.Enabled = false;
            this.m_tmr_status_panel.Enabled = true;
        }

        private void OnLicensingInformationClick(object sender, EventArgs e)
        {
            // After the licence form closes, the registry is read again so the checks below see
            // what the user entered.
            AlnoBex.WPALicenseManager.ShowLicenseManagerForm(AlnoBex.WPALicenseManager.SHOW_FORM_REASON.MENU_CLICK);
            AlnoBex.WPALicenseManager.InitFromRegistry();
            // CheckAll returning any reason other than MENU_CLICK counts as a known bad licence,
            // so PerformLicenseCheck asks OK or Cancel at once.
            bool license_is_known_false = AlnoBex.WPALicenseManager.CheckAll() != AlnoBex.WPALicenseManager.SHOW_FORM_REASON.MENU_CLICK;
            this.PerformLicenseCheck(license_is_known_false);
            this.UpdateForLicenseInformation();
            // The flow jumps to the welcome screen only when the user saved a licence.
            if (AlnoBex.WPALicenseManager.LicenseSavedClicked())
            {
                FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
                this.UpdateHotLinks();
            }
        }

        private void OnUpgradeTimeSeries(object sender, EventArgs e)
        {
            RENDALIN.MessageLogger.Log_With_Date("Menu Item: Update Time Series");
            AlnoBex.FormUpdateTimeSeries series = new AlnoBex.FormUpdateTimeSeries();
            if (series.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The asset-selection form is deactivated before the series reload and reactivated
                // after it, and only when it is the current form. The reload and
                // DoOnTimeSeriesChange sit between the two notifications.
                if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS)
                {
                    FormFlowControlManager.Instance().NotifyDeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                }
                TSDocumentManager.Instance().LoadZenrifenTimeSeries();
                FormAssetSelection.Instance().DoOnTimeSeriesChange();
                if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS)
                {
                    FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                }
            }
        }

        /// <summary>
        /// With license_is_known_false set, the splash is closed and an OK/Cancel prompt comes
        /// first, and Cancel closes the form. Otherwise, and after OK, the loop asks the licence
        /// manager: a licensed result returns, OK asks again, and Cancel leaves the loop and closes
        /// the form. Form1_Load checks IsDisposed after calling it for this reason.
        /// </summary>
        private void PerformLicenseCheck([MarshalAs(UnmanagedType.U1)] bool license_is_known_false)
        {
            System.Windows.Forms.DialogResult result;
            string err_txt = "The AlnoBex is not licensed. Press OK to reenter license information, Cancel to exit application.";
            string err_cap = "Invalid License";
            if (license_is_known_false)
            {
                FormSplash.CloseSplash();
                if (System.Windows.Forms.MessageBox.Show(err_txt, err_cap, System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
                {
                    this.Close();
                    return;
                }
            }

            while (true)
            {
                if (AlnoBex.WPALicenseManager.IsWPALicensedToRun())
                {
                    return;
                }
                result = System.Windows.Forms.MessageBox.Show(err_txt, err_cap, System.Windows.Forms.MessageBoxButtons.OKCancel);
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    break;
                }
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }
            this.Close();
        }

        private void m_mnu_sClick(object sender, EventArgs e)
        {
            string item_name = (sender as MenuItem).Text;
            // The menu item's caption is the form number itself, so a caption of "12" becomes
            // FLOW_CONTROL_MANAGER value 12; a caption that is not a number throws
            // FormatException.
            FormFlowControlManager.FLOW_CONTROL_MANAGER form = (FormFlowControlManager.FLOW_CONTROL_MANAGER) Convert.ToInt16(item_name);
            FormFlowControlManager.Instance().DoHotButtonForm(form);
            this.UpdateHotLinks();
        }

        private void OnPrintReportClick(object sender, EventArgs e)
        {
            AlnoBex.FormPrintReports p = new AlnoBex.FormPrintReports();
            p.Show();
        }

        private void OnLocateCustomTimeSeries(object sender, EventArgs e)
        {
            AlnoBex.FormLocateCustomTimeSeries series = new AlnoBex.FormLocateCustomTimeSeries();
            RENDALIN.MessageLogger.Log_With_Date("Menu Item: LCSV raw data file");
            if (series.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Same deactivate, notify and reactivate order as OnUpgradeTimeSeries, but without
                // reloading the series through TSDocumentManager.
                if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS)
                {
                    FormFlowControlManager.Instance().NotifyDeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                }
                FormAssetSelection.Instance().DoOnTimeSeriesChange();
                if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS)
                {
                    FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                }
            }
        }

        private void OnPRAClick(object sender, EventArgs e)
        {
            FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS);
            this.UpdateHotLinks();
        }

        private void OnManualUpdateTimeSeries(object sender, EventArgs e)
        {
            AlnoBex.FormManualTSUpdate1 series = new AlnoBex.FormManualTSUpdate1();
            RENDALIN.MessageLogger.Log_With_Date("Menu Item: Manual time series update");
            if (series.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Same sequence as OnUpgradeTimeSeries: the series are reloaded and the
                // asset-selection form is told of the change between its deactivate and activate
                // notifications.
                if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS)
                {
                    FormFlowControlManager.Instance().NotifyDeActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                }
                TSDocumentManager.Instance().LoadZenrifenTimeSeries();
                FormAssetSelection.Instance().DoOnTimeSeriesChange();
                if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS)
                {
                    FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
                }
            }
        }

        private void OnClearLogClick(object sender, EventArgs e)
        {
            RENDALIN.MessageLogger.Instance();
            RENDALIN.MessageLogger.ClearLog();
        }

        private void OnStatusLogsMenuItemClick(object sender, EventArgs e)
        {
            // Clearing Closed reopens the status-log panel if the user had closed it.
            this.m_pnl_status.Closed = false;
        }

        private void OnCustomReportsMenuItemClick(object sender, EventArgs e)
        {
            FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG);
            this.UpdateHotLinks();
        }
    
    }
}
