namespace CyvaNo
{
	using System;
	using System.Windows.Forms;

	public partial class ShowBinDoc
	{
		/// <summary>
		/// The mirror's state fills the window and is read again every second while "Update" is
		/// checked.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			m_tmr_refresh = new Timer(components);
			m_chk_update = new CheckBox();
			m_output = new RichTextBox();
			SuspendLayout();
			m_tmr_refresh.Interval = 1000;
			m_tmr_refresh.Tick += new EventHandler(OnTimerTick);
			m_chk_update.Checked = true;
			m_chk_update.Dock = DockStyle.Top;
			m_chk_update.Text = "Update";
			m_output.Dock = DockStyle.Fill;
			m_output.ReadOnly = true;
			m_output.Font = new System.Drawing.Font("Courier New", 8.25F);
			ClientSize = new System.Drawing.Size(480, 560);
			Controls.Add(m_output);
			Controls.Add(m_chk_update);
			Name = "ShowBinDoc";
			Text = "Binary Document";
			ResumeLayout(false);
		}
	}
}
