using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlnoBex
{
	public partial class FormDlgAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label lblComanyName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblAppTitle;
		private System.Windows.Forms.Label lblCopyright;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormDlgAbout));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.lblComanyName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblAppTitle = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(160, 152);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.lblComanyName);
			this.panel1.Controls.Add(this.lblVersion);
			this.panel1.Controls.Add(this.lblAppTitle);
			this.panel1.Controls.Add(this.lblCopyright);
			this.panel1.Location = new System.Drawing.Point(176, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(224, 152);
			this.panel1.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Version: ";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(11, 123);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(192, 24);
			this.button1.TabIndex = 4;
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.OnOKClick);
			// 
			// lblComanyName
			// 
			this.lblComanyName.Location = new System.Drawing.Point(8, 67);
			this.lblComanyName.Name = "lblComanyName";
			this.lblComanyName.Size = new System.Drawing.Size(208, 16);
			this.lblComanyName.TabIndex = 3;
			this.lblComanyName.Text = "label2";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(61, 35);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(128, 16);
			this.lblVersion.TabIndex = 2;
			this.lblVersion.Text = "label2";
			// 
			// lblAppTitle
			// 
			this.lblAppTitle.Location = new System.Drawing.Point(8, 8);
			this.lblAppTitle.Name = "lblAppTitle";
			this.lblAppTitle.Size = new System.Drawing.Size(208, 16);
			this.lblAppTitle.TabIndex = 1;
			this.lblAppTitle.Text = "label2";			
			// 
			// lblCopyright
			// 
			this.lblCopyright.Location = new System.Drawing.Point(8, 88);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(208, 32);
			this.lblCopyright.TabIndex = 0;
			this.lblCopyright.Tag = "";
			this.lblCopyright.Text = "Copyright (C) 2004";
			this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormDlgAbout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 166);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDlgAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Time Series Update Tool";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnOKClick(object sender, System.EventArgs e)
		{
			// When the form is shown modally, setting DialogResult closes it, and ShowDialog
			// returns OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
