/*
 * Shows a borderless, topmost splash screen with a version label over one of four overlapping
 * full-size pictures. The Set*Splash methods choose the image by sending the other three pictures
 * to the back. The labels were added to Controls first, so they stay in front of every picture. A
 * static reference to the last constructed instance lets CloseSplash close it from anywhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaNo
{
	public class FormSplash : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lbl_version;
		private System.Windows.Forms.Label m_lbl_copyright_string;
		private System.Windows.Forms.PictureBox m_pbx_zenrifen;
		private System.Windows.Forms.PictureBox m_pbx_almerio;
		private System.Windows.Forms.Label m_lbl_companyname;
		private System.Windows.Forms.PictureBox m_pbx_wfp;
		private System.Windows.Forms.PictureBox m_pbx_generic;
		/// <summary>
		/// CloseSplash needs this to be set, so a FormSplash must be constructed before it is
		/// called.
		/// </summary>
		private static FormSplash m_instance = null;
		private System.ComponentModel.Container components = null;

		public FormSplash(String version_string)
		{
			m_instance = this;
			InitializeComponent();
			m_lbl_version.Text = version_string;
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

		public static void CloseSplash()
		{
			m_instance.Close();
		}

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormSplash));
            this.m_pbx_zenrifen = new System.Windows.Forms.PictureBox();
            this.m_lbl_version = new System.Windows.Forms.Label();
            this.m_lbl_copyright_string = new System.Windows.Forms.Label();
            this.m_lbl_companyname = new System.Windows.Forms.Label();
            this.m_pbx_almerio = new System.Windows.Forms.PictureBox();
            this.m_pbx_wfp = new System.Windows.Forms.PictureBox();
            this.m_pbx_generic = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // m_pbx_zenrifen
            // 
            this.m_pbx_zenrifen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbx_zenrifen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pbx_zenrifen.Image = ((System.Drawing.Image)(resources.GetObject("m_pbx_zenrifen.Image")));
            this.m_pbx_zenrifen.Location = new System.Drawing.Point(0, 0);
            this.m_pbx_zenrifen.Name = "m_pbx_zenrifen";
            this.m_pbx_zenrifen.Size = new System.Drawing.Size(280, 490);
            this.m_pbx_zenrifen.TabIndex = 0;
            this.m_pbx_zenrifen.TabStop = false;
            // 
            // m_lbl_version
            // 
            this.m_lbl_version.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbl_version.ForeColor = System.Drawing.Color.Gray;
            this.m_lbl_version.Location = new System.Drawing.Point(8, 426);
            this.m_lbl_version.Name = "m_lbl_version";
            this.m_lbl_version.Size = new System.Drawing.Size(256, 16);
            this.m_lbl_version.TabIndex = 1;
            this.m_lbl_version.Text = "Version X.X.X.XXXX";
            this.m_lbl_version.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_lbl_copyright_string
            // 
            this.m_lbl_copyright_string.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbl_copyright_string.ForeColor = System.Drawing.Color.Gray;
            this.m_lbl_copyright_string.Location = new System.Drawing.Point(8, 462);
            this.m_lbl_copyright_string.Name = "m_lbl_copyright_string";
            this.m_lbl_copyright_string.Size = new System.Drawing.Size(264, 15);
            this.m_lbl_copyright_string.TabIndex = 2;
            this.m_lbl_copyright_string.Text = "Copyright © 2004-2008. All rights reserved.";
            this.m_lbl_copyright_string.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lbl_companyname
            // 
            this.m_lbl_companyname.Font = new System.Drawing.Font("Georgia", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbl_companyname.ForeColor = System.Drawing.Color.Gray;
            this.m_lbl_companyname.Location = new System.Drawing.Point(8, 444);
            this.m_lbl_companyname.Name = "m_lbl_companyname";
            this.m_lbl_companyname.Size = new System.Drawing.Size(264, 15);
            this.m_lbl_companyname.TabIndex = 3;
            this.m_lbl_companyname.Text = "Zenrifen Capital Management, LLC. ";
            this.m_lbl_companyname.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_pbx_almerio
            // 
            this.m_pbx_almerio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbx_almerio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pbx_almerio.Image = ((System.Drawing.Image)(resources.GetObject("m_pbx_almerio.Image")));
            this.m_pbx_almerio.Location = new System.Drawing.Point(0, 0);
            this.m_pbx_almerio.Name = "m_pbx_almerio";
            this.m_pbx_almerio.Size = new System.Drawing.Size(280, 490);
            this.m_pbx_almerio.TabIndex = 4;
            this.m_pbx_almerio.TabStop = false;
            // 
            // m_pbx_wfp
            // 
            this.m_pbx_wfp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbx_wfp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pbx_wfp.Image = ((System.Drawing.Image)(resources.GetObject("m_pbx_wfp.Image")));
            this.m_pbx_wfp.Location = new System.Drawing.Point(0, 0);
            this.m_pbx_wfp.Name = "m_pbx_wfp";
            this.m_pbx_wfp.Size = new System.Drawing.Size(280, 490);
            this.m_pbx_wfp.TabIndex = 5;
            this.m_pbx_wfp.TabStop = false;
            // 
            // m_pbx_generic
            // 
            this.m_pbx_generic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbx_generic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pbx_generic.Image = ((System.Drawing.Image)(resources.GetObject("m_pbx_generic.Image")));
            this.m_pbx_generic.Location = new System.Drawing.Point(0, 0);
            this.m_pbx_generic.Name = "m_pbx_generic";
            this.m_pbx_generic.Size = new System.Drawing.Size(280, 490);
            this.m_pbx_generic.TabIndex = 6;
            this.m_pbx_generic.TabStop = false;
            // 
            // FormSplash
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(280, 490);
            this.Controls.Add(this.m_lbl_companyname);
            this.Controls.Add(this.m_lbl_copyright_string);
            this.Controls.Add(this.m_lbl_version);
            this.Controls.Add(this.m_pbx_generic);
            this.Controls.Add(this.m_pbx_zenrifen);
            this.Controls.Add(this.m_pbx_almerio);
            this.Controls.Add(this.m_pbx_wfp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);

        }

		/// <summary>
		/// The generic image is shorter. The height shrinks from 490 to 360, and each label moves
		/// up by the same 134 pixels, for example 426 to 292.
		/// </summary>
		public void SetGenericSplash()
		{
			Size = new System.Drawing.Size(280,360);
			m_lbl_version.Location = new Point(8,292);
			m_lbl_companyname.Location = new Point(8,310);
			m_lbl_copyright_string.Location = new Point(8,328);
			m_pbx_zenrifen.SendToBack();
			m_pbx_wfp.SendToBack();
			m_pbx_almerio.SendToBack();
		}

		/// <summary>
		/// None of these methods changes the size or labels. They assume the full 490-pixel layout
		/// from InitializeComponent is still in place.
		/// </summary>
		public void SetWPASplash()
		{
			m_pbx_generic.SendToBack();
			m_pbx_wfp.SendToBack();
			m_pbx_almerio.SendToBack();
		}

		public void SetWFPSplash()
		{
			m_pbx_generic.SendToBack();
			m_pbx_zenrifen.SendToBack();
			m_pbx_almerio.SendToBack();
		}

		public void SetAlmeRioSplash()
		{
			m_pbx_generic.SendToBack();
			m_pbx_zenrifen.SendToBack();
			m_pbx_wfp.SendToBack();
		}

}
}
