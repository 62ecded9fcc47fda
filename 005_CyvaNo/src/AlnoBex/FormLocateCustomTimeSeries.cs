/*
 * Shows a small dialog for choosing between the local custom time series file and an alternative
 * one picked with a file dialog. The constructor reads the current path, the choice and the local
 * path from the TSDocumentManager singleton. The edit box's ellipsis button fills in the
 * alternative path. OK writes the path and the local-or-not flag back to the same singleton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace AlnoBex
{
	public class FormLocateCustomTimeSeries : System.Windows.Forms.Form
	{
		public FormLocateCustomTimeSeries()
		{
			InitializeComponent();
			m_edt_network.Text = CyvaNo.TSDocumentManager.Instance().GetAlternativeCustomTimeSeries();
			m_rdb_local.Checked = CyvaNo.TSDocumentManager.Instance().UseLocalCustomTimeSeries();
			// Both radios are set from the same call, negated, so exactly one starts checked.
			m_rdb_network.Checked = !CyvaNo.TSDocumentManager.Instance().UseLocalCustomTimeSeries();
			// The local radio's caption is the local path itself, which replaces the designer
			// placeholder text.
			m_rdb_local.Text = CyvaNo.TSDocumentManager.Instance().GetLocalCustomTimeSeries();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.m_rdb_local = new System.Windows.Forms.RadioButton();
			this.m_rdb_network = new System.Windows.Forms.RadioButton();
			this.m_dlg_file_open = new System.Windows.Forms.OpenFileDialog();
			this.m_edt_network = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_btn_ok = new Janus.Windows.EditControls.UIButton();
			this.uiButton1 = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// m_rdb_local
			// 
			this.m_rdb_local.Location = new System.Drawing.Point(16, 12);
			this.m_rdb_local.Name = "m_rdb_local";
			this.m_rdb_local.Size = new System.Drawing.Size(400, 40);
			this.m_rdb_local.TabIndex = 0;
			this.m_rdb_local.Text = "radioButton1";
			// 
			// m_rdb_network
			// 
			this.m_rdb_network.Location = new System.Drawing.Point(16, 52);
			this.m_rdb_network.Name = "m_rdb_network";
			this.m_rdb_network.Size = new System.Drawing.Size(16, 40);
			this.m_rdb_network.TabIndex = 1;
			// 
			// m_dlg_file_open
			// 
			this.m_dlg_file_open.Filter = "WPA Time Series (*.xml) | *-cache.xml";
			// 
			// m_edt_network
			// 
			this.m_edt_network.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.m_edt_network.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.m_edt_network.ButtonStyle = Janus.Windows.GridEX.EditControls.EditButtonStyle.Ellipsis;
			this.m_edt_network.Location = new System.Drawing.Point(32, 60);
			this.m_edt_network.Name = "m_edt_network";
			this.m_edt_network.Size = new System.Drawing.Size(392, 20);
			this.m_edt_network.TabIndex = 13;
			this.m_edt_network.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.m_edt_network.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			this.m_edt_network.ButtonClick += new System.EventHandler(this.OnUpdateNetworkClick);
			// 
			// m_btn_ok
			// 
			this.m_btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btn_ok.Location = new System.Drawing.Point(268, 96);
			this.m_btn_ok.Name = "m_btn_ok";
			this.m_btn_ok.ShowFocusRectangle = false;
			this.m_btn_ok.Size = new System.Drawing.Size(75, 23);
			this.m_btn_ok.TabIndex = 14;
			this.m_btn_ok.Text = "&OK";
			this.m_btn_ok.UseThemes = false;
			this.m_btn_ok.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
			this.m_btn_ok.Click += new System.EventHandler(this.button2_Click);
			// 
			// uiButton1
			// 
			this.uiButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.uiButton1.Location = new System.Drawing.Point(350, 96);
			this.uiButton1.Name = "uiButton1";
			this.uiButton1.ShowFocusRectangle = false;
			this.uiButton1.Size = new System.Drawing.Size(75, 23);
			this.uiButton1.TabIndex = 15;
			this.uiButton1.Text = "&Cancel";
			this.uiButton1.UseThemes = false;
			this.uiButton1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
			// 
			// FormLocateCustomTimeSeries
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(434, 128);
			this.Controls.Add(this.uiButton1);
			this.Controls.Add(this.m_btn_ok);
			this.Controls.Add(this.m_edt_network);
			this.Controls.Add(this.m_rdb_network);
			this.Controls.Add(this.m_rdb_local);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLocateCustomTimeSeries";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Locate Custom Time Series";
			this.ResumeLayout(false);

		}

		private void OnUpdateNetworkClick(object sender, EventArgs e)
		{
			// The path and radio change only when the file dialog returns OK; Cancel leaves both
			// as they were.
			if (m_dlg_file_open.ShowDialog() == DialogResult.OK)
			{
				m_edt_network.Text = m_dlg_file_open.FileName;
				m_rdb_network.Checked = true;
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult closes the form after this runs. The flag passed is the
			// local radio, so a network selection is saved as false.
			CyvaNo.TSDocumentManager.Instance().SetAlternativeCustomTimeSeries(m_edt_network.Text,m_rdb_local.Checked);
        }

		private System.Windows.Forms.RadioButton m_rdb_local;
		private System.Windows.Forms.RadioButton m_rdb_network;
		private System.Windows.Forms.OpenFileDialog m_dlg_file_open;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_network;
		private Janus.Windows.EditControls.UIButton m_btn_ok;
		private Janus.Windows.EditControls.UIButton uiButton1;
		private System.ComponentModel.Container components = null;

	}
}
