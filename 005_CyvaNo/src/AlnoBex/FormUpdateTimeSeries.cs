using System;
using System.Windows.Forms;
using CyvaNo;

namespace AlnoBex
{
	/// <summary>
	/// Downloads the vendor time-series file from the address shown and, once it reads as a
	/// time-series document, puts it in place of the one the program loads. OK means the file was
	/// replaced; the caller then reloads the series.
	/// </summary>
	public class FormUpdateTimeSeries : System.Windows.Forms.Form
	{
		// The vendor's download address is not part of the source: the user enters the location
		// of the new file (an address or a file path).
		private const string DEFAULT_ADDRESS = "";

		private System.Windows.Forms.Label m_lbl_current;
		private System.Windows.Forms.Label m_lbl_current_version;
		private System.Windows.Forms.Label m_lbl_address;
		private System.Windows.Forms.TextBox m_txt_address;
		private System.Windows.Forms.Label m_lbl_status;
		private System.Windows.Forms.Button m_btn_update;
		private System.Windows.Forms.Button m_btn_cancel;

		public FormUpdateTimeSeries()
		{
			InitializeComponent();
			m_lbl_current_version.Text = TSDocumentManager.Instance().GetZenrifenTimeSeriesInfo().m_time_date_stamp;
		}

		private void InitializeComponent()
		{
			m_lbl_current = new System.Windows.Forms.Label();
			m_lbl_current_version = new System.Windows.Forms.Label();
			m_lbl_address = new System.Windows.Forms.Label();
			m_txt_address = new System.Windows.Forms.TextBox();
			m_lbl_status = new System.Windows.Forms.Label();
			m_btn_update = new System.Windows.Forms.Button();
			m_btn_cancel = new System.Windows.Forms.Button();
			SuspendLayout();
			m_lbl_current.Location = new System.Drawing.Point(8, 11);
			m_lbl_current.Size = new System.Drawing.Size(112, 16);
			m_lbl_current.Text = "Current version:";
			m_lbl_current_version.Location = new System.Drawing.Point(128, 11);
			m_lbl_current_version.Size = new System.Drawing.Size(320, 16);
			m_lbl_address.Location = new System.Drawing.Point(8, 39);
			m_lbl_address.Size = new System.Drawing.Size(112, 16);
			m_lbl_address.Text = "Download from:";
			m_txt_address.Location = new System.Drawing.Point(128, 36);
			m_txt_address.Size = new System.Drawing.Size(320, 20);
			m_txt_address.Text = DEFAULT_ADDRESS;
			m_lbl_status.Location = new System.Drawing.Point(8, 64);
			m_lbl_status.Size = new System.Drawing.Size(440, 32);
			m_btn_update.Location = new System.Drawing.Point(288, 100);
			m_btn_update.Size = new System.Drawing.Size(75, 24);
			m_btn_update.Text = "Update";
			m_btn_update.Click += new EventHandler(OnUpdateClick);
			m_btn_cancel.DialogResult = DialogResult.Cancel;
			m_btn_cancel.Location = new System.Drawing.Point(372, 100);
			m_btn_cancel.Size = new System.Drawing.Size(75, 24);
			m_btn_cancel.Text = "Cancel";
			AcceptButton = m_btn_update;
			CancelButton = m_btn_cancel;
			ClientSize = new System.Drawing.Size(456, 132);
			Controls.Add(m_lbl_current);
			Controls.Add(m_lbl_current_version);
			Controls.Add(m_lbl_address);
			Controls.Add(m_txt_address);
			Controls.Add(m_lbl_status);
			Controls.Add(m_btn_update);
			Controls.Add(m_btn_cancel);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormUpdateTimeSeries";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Update Zenrifen Timeseries";
			ResumeLayout(false);
		}

		/// <summary>
		/// The download goes to a temporary file first, so a failed or invalid download leaves the
		/// series in use untouched.
		/// </summary>
		protected bool DoOnUpdateClick(string address)
		{
			string temp_file = System.IO.Path.GetTempFileName();
			bool success = false;
			try
			{
				using (System.Net.WebClient client = new System.Net.WebClient())
				{
					client.DownloadFile(address, temp_file);
				}
				// The file must read as the Matricies document the program loads, with a Matrix.
				Matricies doc = new Matricies();
				doc.ReadXml(temp_file);
				if (doc.Matrix.Count > 0)
				{
					System.IO.File.Copy(temp_file, String.Format("{0}/Document/TimeSeries/{1}", TSDocumentManager.Instance().GetBaseDirectory(), "tsdocument-cache.xml"), true);
					success = true;
				}
				else
				{
					m_lbl_status.Text = "The downloaded file holds no time series.";
				}
			}
			catch (Exception ex)
			{
				m_lbl_status.Text = "The time series could not be updated: " + ex.Message;
			}
			finally
			{
				System.IO.File.Delete(temp_file);
			}
			return success;
		}

		private void OnUpdateClick(object sender, EventArgs e)
		{
			if (DoOnUpdateClick(m_txt_address.Text))
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
