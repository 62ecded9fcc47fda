/*
 * Builds a small fixed-size dialog, centred on screen and kept out of the taskbar, whose only
 * content is a wait message.
 */
using System.Windows.Forms;

namespace CyvaNo
{
	/// <summary>
	/// A plain window telling the user that work is in progress.
	/// </summary>
	public class FormWorkInProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lbl_message;

		public FormWorkInProgress()
		{
			m_lbl_message = new System.Windows.Forms.Label();
			// Filling the client area with middle-centre alignment keeps the text centred in the
			// 280 by 80 client size.
			m_lbl_message.Dock = DockStyle.Fill;
			m_lbl_message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			m_lbl_message.Text = "Work in progress... Please wait...";
			Controls.Add(m_lbl_message);
			ClientSize = new System.Drawing.Size(280, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			// Hides the system menu and close button, so the window offers no close button of its
			// own.
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "AlnoBex";
		}
	}
}
