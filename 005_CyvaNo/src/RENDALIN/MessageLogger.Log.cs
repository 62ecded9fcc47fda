using System;

namespace RENDALIN
{
	internal partial class MessageLogger
	{
		/// <summary>
		/// Logs the message behind the current date and time, without alerting the user.
		/// </summary>
		public static void Log_With_Date(string message)
		{
			LogMessage(String.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message), false);
		}

		/// <summary>
		/// Appends the message as a line of the log box and shows it in the status bar panel for a
		/// while; a message that alerts the user opens the log panel. Nothing is shown before one
		/// of the initializers has run.
		/// </summary>
		private static void LogMessageUI(string message, bool alert_user)
		{
			if (m_instance == null)
				return;

			m_instance.m_output.AppendText(message + Environment.NewLine);
			if (m_instance.m_statusBarPanel != null)
			{
				m_instance.m_statusBarPanel.Text = message;
				if (CyvaNo.FormMain.Instance() != null)
					CyvaNo.FormMain.Instance().StartTimerStatusPanel();
			}
			if (alert_user)
			{
				m_instance.m_panel.Closed = false;
			}
		}
	}
}
