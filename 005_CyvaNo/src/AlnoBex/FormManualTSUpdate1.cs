/*
 * Dialog that replaces the time series cache with one taken from a chosen zip file. On load it
 * shows the time stamp and schema version of the series in use. Picking a zip through the location
 * box's ellipsis button checks the file, shows its time stamp and enables Update. The accepted XML
 * path is kept in m_xml_file_location. The Closing handler copies that file into the cache when
 * the dialog result is OK, then deletes it whatever the result.
 */
namespace AlnoBex
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CyvaNo;

	public partial class FormManualTSUpdate1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lbl_time;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_location;
		private System.Windows.Forms.LinkLabel m_lnk_label;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label m_lbl_format;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label m_lbl_current_version;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.OpenFileDialog m_dlg_file_open;
		private System.Windows.Forms.Button m_btn_cancel2;
		private System.Windows.Forms.Button m_btn_upgrade2;
		private Janus.Windows.EditControls.UIButton m_btn_upgrade;
		private Janus.Windows.EditControls.UIButton m_btn_cancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Path of the XML file accepted from the chosen zip. It is null until a valid pick, and
		/// the form deletes that file when it is replaced or when the form closes.
		/// </summary>
		private string m_xml_file_location;

		public FormManualTSUpdate1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void DoOnSelectZipFile(string filename)
		{
			string xml_file = VerifyZipFile(filename);
			if (xml_file != null)
			{
				CyvaNo.TSDocumentManager.TimeSeriesInfo ts_info = CyvaNo.TSDocumentManager.Instance().PopulateTimeSeriesInfo(xml_file);
				m_lbl_time.Text = ts_info.m_time_date_stamp;
				// Deletes the previously accepted file before storing the new path, so picking
				// twice leaves only the latest file on disk.
				if ((m_xml_file_location != null)
					&& (System.IO.File.Exists(m_xml_file_location)))
				{
					System.IO.File.Delete(m_xml_file_location);
				}
				m_xml_file_location = xml_file;
				m_btn_upgrade.Enabled = true;
			}
			else
			{
				// An invalid pick disables Update but keeps the earlier path, so that file is
				// still deleted on close.
				m_btn_upgrade.Enabled = false;
				m_lbl_time.Text = "Invalid timeseries update file";
			}
		}
		private void RepopulateForm()
		{
			this.m_lbl_current_version.Text = CyvaNo.TSDocumentManager.Instance().GetZenrifenTimeSeriesInfo().m_time_date_stamp;
			this.m_lbl_format.Text = CyvaNo.TSDocumentManager.Instance().GetZenrifenTimeSeriesInfo().m_schema_version_number;
		}

		private void DoOnUpdateClick()
		{
			// Overwrites tsdocument-cache.xml in the base directory's Document/TimeSeries folder.
			// With no file held, File.Exists gets null and returns false, so nothing is copied.
			if (System.IO.File.Exists(m_xml_file_location))
			{
				System.IO.File.Copy(m_xml_file_location, String.Format("{0}/Document/TimeSeries/{1}", TSDocumentManager.Instance().GetBaseDirectory(), "tsdocument-cache.xml"), true);
			}
		}

		private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormManualTSUpdate1));
            this.m_dlg_file_open = new System.Windows.Forms.OpenFileDialog();
            this.m_lbl_time = new System.Windows.Forms.Label();
            this.m_edt_location = new Janus.Windows.GridEX.EditControls.EditBox();
            this.m_lnk_label = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btn_cancel2 = new System.Windows.Forms.Button();
            this.m_lbl_format = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_btn_upgrade2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.m_lbl_current_version = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_btn_upgrade = new Janus.Windows.EditControls.UIButton();
            this.m_btn_cancel = new Janus.Windows.EditControls.UIButton();
            this.SuspendLayout();
            // 
            // m_dlg_file_open
            // 
            this.m_dlg_file_open.Filter = "Zip files|*.zip";
            // 
            // m_lbl_time
            // 
            this.m_lbl_time.Location = new System.Drawing.Point(288, 116);
            this.m_lbl_time.Name = "m_lbl_time";
            this.m_lbl_time.Size = new System.Drawing.Size(274, 24);
            this.m_lbl_time.TabIndex = 31;
            // 
            // m_edt_location
            // 
            this.m_edt_location.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.m_edt_location.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.m_edt_location.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
            this.m_edt_location.Location = new System.Drawing.Point(288, 90);
            this.m_edt_location.Name = "m_edt_location";
            this.m_edt_location.ReadOnly = true;
            this.m_edt_location.Size = new System.Drawing.Size(272, 20);
            this.m_edt_location.TabIndex = 30;
            this.m_edt_location.Text = "Select the time series update zip file";
            this.m_edt_location.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            this.m_edt_location.VisualStyle = Janus.Windows.GridEX.VisualStyle.TransparentFlexible;
            this.m_edt_location.ButtonClick += new System.EventHandler(this.OnButtonClicked);
            // 
            // m_lnk_label
            // 
            this.m_lnk_label.LinkArea = new System.Windows.Forms.LinkArea(6, 4);
            this.m_lnk_label.Location = new System.Drawing.Point(168, 10);
            this.m_lnk_label.Name = "m_lnk_label";
            this.m_lnk_label.Size = new System.Drawing.Size(256, 23);
            this.m_lnk_label.TabIndex = 33;
            this.m_lnk_label.TabStop = true;
            this.m_lnk_label.Text = "Click here to download the latest time series";
            this.m_lnk_label.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(168, 116);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 24);
            this.label2.TabIndex = 32;
            this.label2.Text = "Update File Status:";
            // 
            // m_btn_cancel2
            // 
            this.m_btn_cancel2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btn_cancel2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btn_cancel2.Location = new System.Drawing.Point(264, 150);
            this.m_btn_cancel2.Name = "m_btn_cancel2";
            this.m_btn_cancel2.Size = new System.Drawing.Size(88, 23);
            this.m_btn_cancel2.TabIndex = 29;
            this.m_btn_cancel2.Text = "Cancel";
            this.m_btn_cancel2.Visible = false;
            // 
            // m_lbl_format
            // 
            this.m_lbl_format.Location = new System.Drawing.Point(288, 38);
            this.m_lbl_format.Name = "m_lbl_format";
            this.m_lbl_format.Size = new System.Drawing.Size(136, 24);
            this.m_lbl_format.TabIndex = 28;
            this.m_lbl_format.Text = "Format";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(168, 38);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 24);
            this.label4.TabIndex = 27;
            this.label4.Text = "Time Series Format:";
            // 
            // m_btn_upgrade2
            // 
            this.m_btn_upgrade2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btn_upgrade2.Enabled = false;
            this.m_btn_upgrade2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btn_upgrade2.Location = new System.Drawing.Point(168, 150);
            this.m_btn_upgrade2.Name = "m_btn_upgrade2";
            this.m_btn_upgrade2.Size = new System.Drawing.Size(88, 23);
            this.m_btn_upgrade2.TabIndex = 26;
            this.m_btn_upgrade2.Text = "Update";
            this.m_btn_upgrade2.Visible = false;
            this.m_btn_upgrade2.Click += new System.EventHandler(this.OnUpdateClick);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(168, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 24);
            this.label3.TabIndex = 25;
            this.label3.Text = "Update File:";
            // 
            // m_lbl_current_version
            // 
            this.m_lbl_current_version.Location = new System.Drawing.Point(288, 64);
            this.m_lbl_current_version.Name = "m_lbl_current_version";
            this.m_lbl_current_version.Size = new System.Drawing.Size(139, 24);
            this.m_lbl_current_version.TabIndex = 24;
            this.m_lbl_current_version.Text = "Current";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(168, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 24);
            this.label1.TabIndex = 23;
            this.label1.Text = "Time Series in Use:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(160, 152);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;
            // 
            // m_btn_upgrade
            // 
            this.m_btn_upgrade.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btn_upgrade.Enabled = false;
            this.m_btn_upgrade.Location = new System.Drawing.Point(400, 150);
            this.m_btn_upgrade.Name = "m_btn_upgrade";
            this.m_btn_upgrade.ShowFocusRectangle = false;
            this.m_btn_upgrade.Size = new System.Drawing.Size(75, 23);
            this.m_btn_upgrade.TabIndex = 34;
            this.m_btn_upgrade.Text = "&Update";
            this.m_btn_upgrade.UseThemes = false;
            this.m_btn_upgrade.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.m_btn_upgrade.Click += new System.EventHandler(this.OnUpdateClick);
            // 
            // m_btn_cancel
            // 
            this.m_btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btn_cancel.Location = new System.Drawing.Point(482, 150);
            this.m_btn_cancel.Name = "m_btn_cancel";
            this.m_btn_cancel.ShowFocusRectangle = false;
            this.m_btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.m_btn_cancel.TabIndex = 35;
            this.m_btn_cancel.Text = "&Cancel";
            this.m_btn_cancel.UseThemes = false;
            this.m_btn_cancel.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.m_btn_cancel.Click += new System.EventHandler(this.m_btn_cancel_Click);
            // 
            // FormManualTSUpdate1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.m_btn_cancel2;
            this.ClientSize = new System.Drawing.Size(570, 182);
            this.Controls.Add(this.m_btn_cancel);
            this.Controls.Add(this.m_btn_upgrade);
            this.Controls.Add(this.m_edt_location);
            this.Controls.Add(this.m_lnk_label);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_btn_cancel2);
            this.Controls.Add(this.m_lbl_format);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_btn_upgrade2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_lbl_current_version);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.m_lbl_time);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormManualTSUpdate1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Zenrifen Timeseries From File";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);

        }

		private void OnButtonClicked(object sender, System.EventArgs e)
		{
			// Only an OK result updates the box text and checks the file; cancelling the dialog
			// keeps the current selection.
			if (m_dlg_file_open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_edt_location.Text = m_dlg_file_open.FileName;
				DoOnSelectZipFile(m_dlg_file_open.FileName);
			}
		}

		private void OnUpdateClick(object sender, System.EventArgs e)
		{
			// The copy is made in OnFormClosing, which under Mono runs before this handler (the
			// button's DialogResult closes the form first).
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void OnLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.timeseries-downloads.example/timeseries/V1.10/TimeSeriesIndex.html");
		}

		private void OnFormLoad(object sender, System.EventArgs e)
		{
			this.RepopulateForm();
			// Starts with no file held, so closing without a pick copies and deletes nothing.
			m_xml_file_location = null;
		}

		private void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This runs on every close; an update (OK) copies the extracted file before it is deleted.
			if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
				DoOnUpdateClick();
			if ((m_xml_file_location != null)
				&& (System.IO.File.Exists(m_xml_file_location)))
			{
				System.IO.File.Delete(m_xml_file_location);
			}
		}

		private void m_btn_cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

	}
}
