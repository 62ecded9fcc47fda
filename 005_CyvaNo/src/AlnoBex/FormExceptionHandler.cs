/*
 * Shows a fixed-size, topmost dialog that reports an error, offers to send a bug report and to
 * relaunch, and can expand to show exception details. InitializeComponent builds the controls and
 * wires up the button clicks and the Load event. The load handler closes the splash screen and
 * records the form width. The details toggle reuses that width while switching the form between a
 * short and a tall height. The send button passes the stored log file name to the report
 * submission, and callers read the restart flag through a getter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyvaNo;
using Microsoft.Win32;

namespace AlnoBex
{
    #region AlnoBex Form Exception Handler Class

    /// -----------------------------------------------------------------------------
    /// <summary>
    /// AlnoBex Form Exception Handler Class
    /// </summary>
    /// -----------------------------------------------------------------------------
	public partial class FormExceptionHandler : Form
	{
        #region Private Member Variables

        /// <summary>
        /// Its caption also holds the state of the details view: text starting with "View" means
        /// the details are hidden.
        /// </summary>
        private Janus.Windows.EditControls.UIButton m_btn_details;
        private RichTextBox m_txt_exception_detail;
        private Janus.Windows.EditControls.UIButton m_btn_ok;
        private FormMain                            m_frm_main;
        private RichTextBox                         m_rtb_user_message;
        private bool                                m_restart_main_form;
        /// <summary>
        /// It sits at y 128, below the initial 120-pixel-high client area, so it comes into view
        /// only when the form is made taller.
        /// </summary>
        private Panel                               m_pnl_details;
        private string                              m_version_string;
        private string                              m_log_file_name;
        private CheckBox                            m_chk_restart;
        private int             m_width;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components;

        #endregion
        
        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        /// -----------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose; during finalization
            // only the base cleanup runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Get restart main form state
        /// </summary>
        /// <returns></returns>
        /// -----------------------------------------------------------------------------
        public bool GetRestartMainForm()
        {
            return m_restart_main_form;
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Submit a Mantis bug report
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void DoSendBugReport()
        {
            SubmitMantisBugReport(m_log_file_name);
        }
		private void InitializeComponent()
		{
            m_btn_details = new Janus.Windows.EditControls.UIButton();
            m_pnl_details = new System.Windows.Forms.Panel();
            m_txt_exception_detail = new System.Windows.Forms.RichTextBox();
            m_rtb_user_message = new System.Windows.Forms.RichTextBox();
            m_btn_ok = new Janus.Windows.EditControls.UIButton();
            m_chk_restart = new System.Windows.Forms.CheckBox();
            m_pnl_details.SuspendLayout();
            SuspendLayout();
            // 
            // m_btn_details
            // 
            m_btn_details.Location = new System.Drawing.Point(8, 88);
            m_btn_details.Name = "m_btn_details";
            m_btn_details.Size = new System.Drawing.Size(144, 23);
            m_btn_details.TabIndex = 0;
            m_btn_details.Text = "View Exception Details >>";
            m_btn_details.Click += new System.EventHandler(OnViewExceptionDetails);
            // 
            // m_pnl_details
            // 
            m_pnl_details.Controls.Add(m_txt_exception_detail);
            m_pnl_details.Location = new System.Drawing.Point(8, 128);
            m_pnl_details.Name = "m_pnl_details";
            m_pnl_details.Size = new System.Drawing.Size(344, 232);
            m_pnl_details.TabIndex = 1;
            // 
            // m_txt_exception_detail
            // 
            m_txt_exception_detail.Dock = System.Windows.Forms.DockStyle.Fill;
            m_txt_exception_detail.Location = new System.Drawing.Point(0, 0);
            m_txt_exception_detail.Name = "m_txt_exception_detail";
            m_txt_exception_detail.ReadOnly = true;
            m_txt_exception_detail.Size = new System.Drawing.Size(344, 232);
            m_txt_exception_detail.TabIndex = 1;
            m_txt_exception_detail.Text = "";
            // 
            // m_rtb_user_message
            // 
            m_rtb_user_message.BackColor = System.Drawing.SystemColors.Control;
            m_rtb_user_message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_rtb_user_message.Location = new System.Drawing.Point(8, 8);
            m_rtb_user_message.Name = "m_rtb_user_message";
            m_rtb_user_message.ReadOnly = true;
            m_rtb_user_message.Size = new System.Drawing.Size(344, 48);
            m_rtb_user_message.TabIndex = 2;
            m_rtb_user_message.Text = "An error has occurred. We apologize for the inconvience.  Please help us to impro" +
                "ve the GALLATRO by submitting an automatically generated  bug report.";
            // 
            // m_btn_ok
            // 
            m_btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_btn_ok.Location = new System.Drawing.Point(256, 88);
            m_btn_ok.Name = "m_btn_ok";
            m_btn_ok.Size = new System.Drawing.Size(97, 24);
            m_btn_ok.TabIndex = 3;
            m_btn_ok.Text = "Send Bug Report";
            m_btn_ok.Click += new System.EventHandler(OnSendBugReport);
            // 
            // m_chk_restart
            // 
            m_chk_restart.Checked = true;
            m_chk_restart.CheckState = System.Windows.Forms.CheckState.Checked;
            m_chk_restart.Location = new System.Drawing.Point(8, 56);
            m_chk_restart.Name = "m_chk_restart";
            m_chk_restart.Size = new System.Drawing.Size(344, 24);
            m_chk_restart.TabIndex = 5;
            m_chk_restart.Text = "Relaunch the GALLATRO to recover unsaved changes?";
            // 
            // FormExceptionHandler
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(362, 120);
            Controls.Add(m_chk_restart);
            Controls.Add(m_btn_ok);
            Controls.Add(m_rtb_user_message);
            Controls.Add(m_pnl_details);
            Controls.Add(m_btn_details);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormExceptionHandler";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Exception";
            TopMost = true;
            Load += new System.EventHandler(FormExceptionHandler_Load);
            m_pnl_details.ResumeLayout(false);
            ResumeLayout(false);

        }
        #region Event Handlers

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Event handler for view exception details
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// -----------------------------------------------------------------------------
        private void OnViewExceptionDetails(Object sender, EventArgs e)
        {
            // The button's own caption decides which way to toggle, so the caption and the form
            // height must change together or the next click goes the wrong way. For example, the
            // first click sees "View Exception Details >>", grows the form to 400 high and sets a
            // caption starting with "<<". The second click then takes the else branch and shrinks
            // the form back to 152.
            if(m_btn_details.Text.StartsWith("View"))
            {
                m_txt_exception_detail.Visible = true;
                // Width stays at the value captured on load, so only the height changes.
                this.Size = new System.Drawing.Size(m_width, 400);
                m_btn_details.Text = "<< Hide Exception Details";
            }
            else
            {
                m_txt_exception_detail.Visible = false;
                this.Size = new System.Drawing.Size(m_width,152);
                m_btn_details.Text = "View Exception Details >>";
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Handle form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// -----------------------------------------------------------------------------
        private void FormExceptionHandler_Load(System.Object sender, System.EventArgs e)
        {
            FormSplash.CloseSplash();
            // The width the details toggle keeps, taken once the form is scaled to its font (Mono
            // scales it on load).
            m_width = Width;
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Send bug report
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// -----------------------------------------------------------------------------
        private void OnSendBugReport(Object sender, EventArgs e)
        {
            DoSendBugReport();
        }
        #endregion
    }

	#endregion AlnoBex Form Exception Handler Class
}
