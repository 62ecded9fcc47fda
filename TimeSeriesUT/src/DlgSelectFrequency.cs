/*
 * Shows the time series file name and offers the frequencies of DataAccess.Freqs, with Monthly
 * selected at start. Next hands the selected frequency's text and this form to a new
 * DlgEnterTimeData page, and About shows FormDlgAbout modally over this form.
 */
using System;
using System.Windows.Forms;

namespace AlnoBex
{
	/// <summary>
	/// The first page of the tool: the file in use and the frequency to edit. Next opens the
	/// data-entry page (DlgEnterTimeData), whose Back shows this page again and whose closing
	/// closes it.
	/// </summary>
	public class DlgSelectFrequency : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label m_lbl_file;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox m_cbx_frequency;
		private System.Windows.Forms.Button m_btn_about;
		private System.Windows.Forms.Button m_btn_next;

		public DlgSelectFrequency()
		{
			InitializeComponent();
			m_lbl_file.Text = DataAccess.Filename;
			m_cbx_frequency.Items.AddRange(DataAccess.Freqs);
			// The FreqType values are the positions in Freqs.
			m_cbx_frequency.SelectedIndex = (int)DataAccess.FreqType.Monthly;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.m_lbl_file = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_cbx_frequency = new System.Windows.Forms.ComboBox();
			this.m_btn_about = new System.Windows.Forms.Button();
			this.m_btn_next = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.label1.Text = "Time series file:";
			this.label1.SetBounds(8, 10, 100, 20);
			this.m_lbl_file.AutoEllipsis = true;
			this.m_lbl_file.SetBounds(108, 10, 380, 20);
			this.label2.Text = "Frequency:";
			this.label2.SetBounds(8, 42, 100, 20);
			this.m_cbx_frequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbx_frequency.SetBounds(108, 40, 120, 21);
			this.m_btn_about.Text = "About";
			this.m_btn_about.SetBounds(8, 80, 80, 24);
			this.m_btn_about.Click += new System.EventHandler(this.OnAboutClick);
			this.m_btn_next.Text = "Next >";
			this.m_btn_next.SetBounds(408, 80, 80, 24);
			this.m_btn_next.Click += new System.EventHandler(this.OnNextClick);
			this.AcceptButton = this.m_btn_next;
			this.ClientSize = new System.Drawing.Size(496, 112);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.m_lbl_file, this.label2, this.m_cbx_frequency, this.m_btn_about, this.m_btn_next});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Time Series Update Tool";
			this.ResumeLayout(false);
		}

		private void OnNextClick(object sender, System.EventArgs e)
		{
			new DlgEnterTimeData(this, (string)m_cbx_frequency.SelectedItem).Show();
			// The form is hidden, not closed, because Program runs it with Application.Run, so
			// closing it would end the message loop and the page just opened with it.
			this.Hide();
		}

		private void OnAboutClick(object sender, System.EventArgs e)
		{
			new FormDlgAbout().ShowDialog(this);
		}
	}
}
