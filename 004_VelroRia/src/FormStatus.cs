/*
 * Shows a modal status window with a message and a progress bar while a worker thread runs, kept
 * as one shared instance. ShowStatus or ShowStatusTimer stores the thread, resets the bar and
 * opens the form with ShowDialog. Once the form becomes visible, OnVisibleChanged starts the
 * stored thread. The worker then calls CloseStatus, UpdateStatus, GetStatus and GetStatusVisible,
 * which pass through Invoke to private handlers on the UI thread. With the timer enabled, the bar
 * loops in steps of 5 as a busy indicator.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using System.ComponentModel;
using System.Threading;

namespace VelroRia
{
    public class FormStatus : Form
    {
        private delegate void CloseStatusDelegate();
        private delegate int GetStatusDelegate();
        private delegate bool GetStatusVisibleDelegate();
        private delegate void UpdateStatusDelegate(int status);
        private delegate void UpdateStatusWMsgDelegate(String message, int status);
        private Label m_lbl_message;
        private UIProgressBar m_pgb_progress;
        private System.Windows.Forms.Timer m_tmr;
        private IContainer components;
        private Thread m_thread_to_start;
        /// <summary>
        /// Shared instance, cleared when the form closes so the next Instance call builds a new
        /// form.
        /// </summary>
        private static FormStatus m_instance;
        private CloseStatusDelegate m_close_status_delegate;
        private UpdateStatusDelegate m_update_status_delegate;
        private GetStatusDelegate m_get_status_delegate;
        private UpdateStatusWMsgDelegate m_update_status_w_msg_delegate;
        private GetStatusVisibleDelegate m_get_status_visible_delegate;
        /// <summary>
        /// The constructor is private, so Instance is the only way to get a form; the delegates are
        /// bound once here and reused by every Invoke call.
        /// </summary>
        private FormStatus()
        {
            InitializeComponent();
            m_close_status_delegate = CloseStatusUI;
            m_get_status_delegate = GetStatusUI;
            m_update_status_delegate = UpdateStatusUI;
            m_update_status_w_msg_delegate = UpdateStatusUIWMsg;
            m_get_status_visible_delegate = GetStatusVisibleUI;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            m_pgb_progress = new UIProgressBar();
            this.m_lbl_message = new System.Windows.Forms.Label();
            this.m_tmr = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            //m_pgb_progress
            //
            m_pgb_progress.Dock = DockStyle.Bottom;
            m_pgb_progress.Location = new System.Drawing.Point(0, 17);
            m_pgb_progress.Name = "m_pgb_progress";
            m_pgb_progress.Size = new System.Drawing.Size(298, 23);
            m_pgb_progress.TabIndex = 0;
            m_pgb_progress.Text = "uiProgressBar1";
            m_pgb_progress.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            //
            //m_lbl_message
            //
            this.m_lbl_message.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lbl_message.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.m_lbl_message.Location = new System.Drawing.Point(0, 0);
            this.m_lbl_message.Name = "m_lbl_message";
            this.m_lbl_message.Size = new System.Drawing.Size(298, 16);
            this.m_lbl_message.TabIndex = 1;
            this.m_lbl_message.Text = "Calculating Wealth and Income Analysis - Current Portfolio";
            this.m_lbl_message.Click += new System.EventHandler(this.m_lbl_message_Click);
            //
            //m_tmr
            //
            this.m_tmr.Interval = 500;
            this.m_tmr.Tick += new System.EventHandler(this.OnTimerTick);
            //
            //FormStatus
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(298, 40);
            this.ControlBox = false;
            this.Controls.Add(this.m_lbl_message);
            this.Controls.Add(this.m_pgb_progress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStatus";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Creates the form on first use and returns the same object until CloseStatusUI clears it.
        /// </summary>
        public static FormStatus Instance()
        {
            if (m_instance == null) {
                m_instance = new FormStatus();
            }
            return m_instance;
        }
        /// <summary>
        /// ShowDialog is modal, so this call does not return until the form closes; the thread is
        /// started by OnVisibleChanged rather than here, which means it begins only once the window
        /// is on screen.
        /// </summary>
        public void ShowStatus(System.Threading.Thread thread, string message)
        {
            m_thread_to_start = thread;
            m_lbl_message.Text = message;
            m_pgb_progress.Value = 0;
            m_tmr.Enabled = false;
            if (!this.Visible) {
                this.ShowDialog();
            }
        }
        /// <summary>
        /// Same as ShowStatus but enables the timer, so the bar animates even if the worker never
        /// reports progress.
        /// </summary>
        public void ShowStatusTimer(System.Threading.Thread thread, string message)
        {
            m_thread_to_start = thread;
            m_lbl_message.Text = message;
            m_pgb_progress.Value = 0;
            m_tmr.Enabled = true;
            if (!this.Visible) {
                this.ShowDialog();
            }
        }
        /// <summary>
        /// Invoke runs the handler on the UI thread and waits for it, because controls may only be
        /// touched from the thread that created them.
        /// </summary>
        public void CloseStatus()
        {
            this.Invoke(m_close_status_delegate);
        }
        public void UpdateStatus(string message, int status)
        {
            this.Invoke(m_update_status_w_msg_delegate,message,status);
        }
        public void UpdateStatus(int status)
        {
            this.Invoke(m_update_status_delegate,status);
        }
        public int GetStatus()
        {
            // Invoke returns the handler's result as an object, hence the conversion back to int.
            return Convert.ToInt32(this.Invoke(m_get_status_delegate));
        }
        public void UpdateStatusMessage(string message)
        {
            m_lbl_message.Text = message;
        }
        public bool GetStatusVisible()
        {
            return Convert.ToBoolean(this.Invoke(m_get_status_visible_delegate));
        }
        private void CloseStatusUI()
        {
            this.Close();
            // Dropping the static reference after Close makes the next Instance call return a
            // fresh form.
            m_instance = null;
        }
        private void UpdateStatusUI(int status)
        {
            m_pgb_progress.Value = status;
        }
        private int GetStatusUI()
        {
            return m_pgb_progress.Value;
        }
        private void UpdateStatusUIWMsg(string message, int status)
        {
            m_pgb_progress.Value = status;
            m_lbl_message.Text = message;
        }
        private bool GetStatusVisibleUI()
        {
            return this.Visible;
        }
        private void m_lbl_message_Click(object sender, System.EventArgs e)
        {
        }
        private void OnVisibleChanged(object sender, System.EventArgs e)
        {
            // Fires on both show and hide, so the check on Visible limits the start to the moment
            // the form appears.
            if (this.Visible) {
                if ((m_thread_to_start != null)) {
                    m_thread_to_start.Start();
                }
            }
        }
        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // At 95, adding 5 gives 100, which is not over 100, so the bar shows 100; on the next
            // tick 105 exceeds 100 and the bar wraps back to 5.
            if (m_pgb_progress.Value + 5 > 100) {
                m_pgb_progress.Value = 5;
            } else {
                m_pgb_progress.Value = m_pgb_progress.Value + 5;
            }
        }
    }
}
