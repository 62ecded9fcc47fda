using System;
using CyvaNo;

namespace AlnoBex
{
	public partial class FormExceptionHandler
	{
		/// -----------------------------------------------------------------------------
		/// <summary>
		/// Shows the exception behind the details button, hidden until asked for. The relaunch
		/// box is read when the dialog closes; a relaunch closes the main form without the save
		/// prompt.
		/// </summary>
		/// -----------------------------------------------------------------------------
		public FormExceptionHandler(FormMain frm_main, Exception exception, string version_string, string log_file_name)
		{
			InitializeComponent();
			m_frm_main = frm_main;
			m_version_string = version_string;
			m_log_file_name = log_file_name;
			m_txt_exception_detail.Text = exception.ToString();
			m_txt_exception_detail.Visible = false;
			Closed += new EventHandler(OnFormClosed);
		}

		private void OnFormClosed(object sender, EventArgs e)
		{
			m_restart_main_form = m_chk_restart.Checked;
			if (m_restart_main_form && m_frm_main != null)
			{
				m_frm_main.SetClosingDueToException(true);
			}
		}
	}
}
