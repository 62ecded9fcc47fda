/*
 * Receives optimisation progress over DDE and shows it in the feedback form. FSOChannelServer
 * splits each execute command into an item and a value, then queues the update onto the form's
 * thread, where OnChannelItem dispatches on the item. GetFSOChannel creates the server lazily, one
 * per form. InitializeComponent builds docked panels for utility, weights chart, phase, progress
 * and buttons, and ties the timer to the form's thread.
 */
namespace AlnoBex
{
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using NDde;

	public partial class FormFullScaleFeedback
	{
		/// <summary>
		/// The DDE server the optimisation reports to (HelperFullScaleOptimization connects to it
		/// on topic "FSO" and sends "item value" commands). Each command is handed to the form's
		/// update methods on the form's thread.
		/// </summary>
		protected class FSOChannelServer : WPADdeServer
		{
			private FormFullScaleFeedback m_form;

			public FSOChannelServer(FormFullScaleFeedback form)
				: base("AlnoBex", new DdeContext())
			{
				m_form = form;
			}

			protected override ExecuteResult OnExecute(DdeConversation conv, string command)
			{
				// The split is at the first space: "progress 42" gives the item "progress" and the
				// ASCII bytes of "42". With no space, the whole command is the item and the data
				// is empty.
				int space = command.IndexOf(' ');
				string item = (space < 0) ? command : command.Substring(0, space);
				byte[] data = Encoding.ASCII.GetBytes((space < 0) ? "" : command.Substring(space + 1));
				// BeginInvoke needs a live handle, so commands are refused until the form has one
				// and after it is disposed.
				if( m_form.IsDisposed || !m_form.IsHandleCreated )
					return ExecuteResult.NotProcessed;
				// BeginInvoke does not wait, so Processed is returned before the update runs.
				m_form.BeginInvoke(new MethodInvoker(delegate { m_form.OnChannelItem(item, data); }));
				return ExecuteResult.Processed;
			}
		}

		private void OnChannelItem(string item, byte[] data)
		{
			// Unknown items are ignored.
			switch( item )
			{
				case "progress":
					UpdateProgressBar(data);
					UpdateProgressPokeStatus(true);
					break;
				case "phase":
					UpdateSearchPhaseStatus(data);
					break;
				case "weights":
					UpdateWeights(data);
					UpdateWeightsPokeStatus(true);
					break;
				case "utility":
					UpdateExpectedUtility(data);
					UpdateUtilityPokeStatus(true);
					break;
				case "final":
					OnFinalResultFound(data);
					break;
			}
		}

		/// <summary>
		/// The form's DDE server, created on first use.
		/// </summary>
		public DdeServer GetFSOChannel()
		{
			if( m_WPADdeServer == null )
			{
				m_WPADdeServer = new FSOChannelServer(this);
			}
			return m_WPADdeServer;
		}

		public static bool IsAbortRequested()
		{
			return m_is_abort_fso;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_pmg_fso_feedback = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.m_pnl_main = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_data = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_util = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_utilContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_chart = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_chartContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_grpBottom = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_status = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_statusContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_progress = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_progressContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_bottom = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.m_lbl_exp_util = new System.Windows.Forms.Label();
			this.m_lbl_search_phase = new System.Windows.Forms.Label();
			this.m_xcd_realtime_weights = new Xceed.Chart.ChartControl();
			this.m_pbr_fso_progress = new Janus.Windows.EditControls.UIProgressBar();
			this.m_btn_reoptimize = new Janus.Windows.EditControls.UIButton();
			this.m_btn_ok = new Janus.Windows.EditControls.UIButton();
			this.m_btn_cancel = new Janus.Windows.EditControls.UIButton();
			this.m_tmr_realtime = new System.Timers.Timer();
			this.SuspendLayout();

			// Expected utility
			this.label1.Text = "Expected Utility:";
			this.label1.Location = new Point(8, 8);
			this.label1.Size = new Size(110, 20);
			this.m_lbl_exp_util.Text = "";
			this.m_lbl_exp_util.Location = new Point(120, 8);
			this.m_lbl_exp_util.Size = new Size(150, 20);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.m_lbl_exp_util);
			this.m_pnl_utilContainer.Controls.Add(this.panel1);
			this.m_pnl_util.InnerContainer = this.m_pnl_utilContainer;
			this.m_pnl_util.Text = "Utility";
			this.m_pnl_util.Size = new Size(560, 40);

			// Live weights
			this.m_xcd_realtime_weights.Dock = DockStyle.Fill;
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Controls.Add(this.m_xcd_realtime_weights);
			this.m_pnl_chartContainer.Controls.Add(this.panel2);
			this.m_pnl_chart.InnerContainer = this.m_pnl_chartContainer;
			this.m_pnl_chart.Text = "Optimal Weights";

			this.m_pnl_data.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles;
			this.m_pnl_data.Panels.Add(this.m_pnl_util);
			this.m_pnl_data.Panels.Add(this.m_pnl_chart);
			this.m_pnl_data.Size = new Size(560, 300);

			// Search phase and progress
			this.m_lbl_search_phase.Dock = DockStyle.Fill;
			this.m_lbl_search_phase.Text = "Initializing...";
			this.panel3.Dock = DockStyle.Fill;
			this.panel3.Controls.Add(this.m_lbl_search_phase);
			this.m_pnl_statusContainer.Controls.Add(this.panel3);
			this.m_pnl_status.InnerContainer = this.m_pnl_statusContainer;
			this.m_pnl_status.Size = new Size(560, 28);
			this.m_pbr_fso_progress.Dock = DockStyle.Fill;
			this.m_pbr_fso_progress.Minimum = 0;
			this.m_pbr_fso_progress.Maximum = 100;
			this.panel4.Dock = DockStyle.Fill;
			this.panel4.Controls.Add(this.m_pbr_fso_progress);
			this.m_pnl_progressContainer.Controls.Add(this.panel4);
			this.m_pnl_progress.InnerContainer = this.m_pnl_progressContainer;
			this.m_pnl_progress.Size = new Size(560, 28);
			this.m_pnl_grpBottom.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles;
			this.m_pnl_grpBottom.Panels.Add(this.m_pnl_status);
			this.m_pnl_grpBottom.Panels.Add(this.m_pnl_progress);
			this.m_pnl_grpBottom.Size = new Size(560, 60);

			// Buttons
			this.m_btn_reoptimize.Text = "Re-optimize";
			this.m_btn_reoptimize.Location = new Point(250, 6);
			this.m_btn_reoptimize.Size = new Size(95, 24);
			this.m_btn_reoptimize.Click += new System.EventHandler(this.OnRunFSO);
			this.m_btn_ok.Text = "OK";
			this.m_btn_ok.Location = new Point(355, 6);
			this.m_btn_ok.Size = new Size(95, 24);
			this.m_btn_ok.Click += new System.EventHandler(this.OnOKClick);
			this.m_btn_cancel.Text = "Cancel";
			this.m_btn_cancel.Location = new Point(460, 6);
			this.m_btn_cancel.Size = new Size(95, 24);
			this.m_btn_cancel.Click += new System.EventHandler(this.OnCancelClick);
			this.panel5.Dock = DockStyle.Fill;
			this.panel5.Controls.Add(this.m_btn_reoptimize);
			this.panel5.Controls.Add(this.m_btn_ok);
			this.panel5.Controls.Add(this.m_btn_cancel);
			this.m_pnl_bottom.Controls.Add(this.panel5);
			this.m_pnl_bottom.Size = new Size(560, 36);

			this.m_pnl_main.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles;
			this.m_pnl_main.Panels.Add(this.m_pnl_data);
			this.m_pnl_main.Panels.Add(this.m_pnl_grpBottom);
			this.m_pnl_main.Panels.Add(this.m_pnl_bottom);

			this.m_pmg_fso_feedback.ContainerControl = this;
			this.m_pmg_fso_feedback.Panels.Add(this.m_pnl_main);
			this.m_pmg_fso_feedback.EndPanelInfo();

			this.m_tmr_realtime.Enabled = false;
			this.m_tmr_realtime.SynchronizingObject = this;
			this.m_tmr_realtime.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerElapsed);

			this.ClientSize = new Size(570, 420);
			this.Text = "Full-Scale Optimization";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Activated += new System.EventHandler(this.OnFormActivated);
			// .NET activates the form in Show, before StartFSO sends the first weights; Mono activates
			// it later or, with no window manager, never, so the bars are made on load as well.
			this.Load += new System.EventHandler(this.OnFormActivated);
			this.Deactivate += new System.EventHandler(this.OnFormDeActivate);
			this.ResumeLayout(false);
		}
	}
}
