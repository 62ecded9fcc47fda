/*
 * Routes log messages to a RichTextBox in a docking panel through a static singleton set up by
 * Init or Initialize. Until one of them runs, Instance() returns null, and GetMessageLog and
 * ClearLog, which read m_instance's output box, cannot work. LogMessage calls LogMessageUI
 * directly on the caller's thread. LogMessageThreadSafe marshals the same call onto the main
 * form's thread with the stored delegate.
 */
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.StatusBar;
using System.Windows.Forms;

namespace RENDALIN
{
    internal partial class MessageLogger
	{
		private delegate void LogMessageDelegate(string message, bool alert_user);
		private static LogMessageDelegate m_log_message_delegate = null;
		private static MessageLogger m_instance = null;
		private RichTextBox m_output;
		private UIPanel m_panel;
		private UIStatusBar m_statusBar;
		private UIStatusBarPanel m_statusBarPanel;
		private MessageLogger()
		{
		}

		/// <summary>
		/// Creates nothing; this stays null until an initializer runs.
		/// </summary>
		public static MessageLogger Instance()
		{
			return m_instance;
		}

		/// <summary>
		/// Either initializer replaces the singleton and delegate; a message logged before one of
		/// them runs is not shown.
		/// </summary>
		public static void Init(UIPanel panel, RichTextBox output)
		{
			m_instance = new MessageLogger();
			m_instance.m_output = output;
			m_instance.m_panel = panel;
			m_instance.m_panel.AutoHide = true;

			m_log_message_delegate = new LogMessageDelegate(LogMessageUI);
		}

		public static void Initialize(UIStatusBar statusBar, UIStatusBarPanel statusBarPanel, UIPanel panel, RichTextBox output)
		{
			m_instance = new MessageLogger();
			m_instance.m_statusBarPanel = statusBarPanel;
			m_instance.m_statusBar = statusBar;
			m_instance.m_output = output;
			m_instance.m_panel = panel;
			// Unlike Init, this initializer closes the panel, docks it as auto-hide, and also
			// keeps the status bar references.
			m_instance.m_panel.Closed = true;
			m_instance.m_panel.DockState = PanelDockState.AutoHide;

			m_log_message_delegate = new LogMessageDelegate(LogMessageUI);
		}

		public static void LogMessage(string message, bool alert_user) 
		{
			LogMessageUI(message, alert_user);
		}
		public static void LogMessageThreadSafe(string message, bool alert_user) {
			// Control.Invoke waits until LogMessageUI has run on the form's UI thread.
			CyvaNo.FormMain.Instance().Invoke(m_log_message_delegate, new object[] {
				message,
				alert_user
			} );
		}
		public static string GetMessageLog()
		{
			return m_instance.m_output.Text;
		}
		public static void ClearLog()
		{
			m_instance.m_output.Text = "";
		}
	}
}
