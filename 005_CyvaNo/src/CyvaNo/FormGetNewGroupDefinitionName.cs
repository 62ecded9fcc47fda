/*
 * A fixed-size modal dialog that asks for a new group definition name. The text is copied into a
 * static field only when OK is clicked, and GetNewName returns that field, so a cancel leaves
 * whatever was stored before. ResetString clears both the field and the text box.
 */
namespace CyvaNo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	
	public class FormGetNewGroupDefinitionName : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private Janus.Windows.GridEX.EditControls.EditBox m_txt_new_group_name;
		private Janus.Windows.EditControls.UIButton m_btn_ok;
		private Janus.Windows.EditControls.UIButton m_btn_cancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Static, so it is shared across instances and keeps its value after the dialog closes.
		/// </summary>
		protected static string m_new_text = null;
    
		/// <summary>
		/// Constructor
		/// </summary>
		public FormGetNewGroupDefinitionName()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}// end Dispose
		#region Windows Form Designer generated code

		/// <summary>
		/// InitForm
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.m_txt_new_group_name = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_btn_ok = new Janus.Windows.EditControls.UIButton();
			this.m_btn_cancel = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(184, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Enter New Group Definition Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_txt_new_group_name
			// 
			this.m_txt_new_group_name.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.m_txt_new_group_name.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.m_txt_new_group_name.Location = new System.Drawing.Point(24, 40);
			this.m_txt_new_group_name.Name = "m_txt_new_group_name";
			this.m_txt_new_group_name.Size = new System.Drawing.Size(256, 20);
			this.m_txt_new_group_name.TabIndex = 2;
			this.m_txt_new_group_name.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.m_txt_new_group_name.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			this.m_txt_new_group_name.WordWrap = false;
			// 
			// m_btn_ok
			// 
			this.m_btn_ok.Appearance = Janus.Windows.UI.Appearance.FlatBorderless;
			this.m_btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btn_ok.Location = new System.Drawing.Point(72, 72);
			this.m_btn_ok.Name = "m_btn_ok";
			this.m_btn_ok.Size = new System.Drawing.Size(75, 23);
			this.m_btn_ok.TabIndex = 3;
			this.m_btn_ok.Text = "&OK";
			this.m_btn_ok.Click += new System.EventHandler(this.m_btn_ok_Click);
			// 
			// m_btn_cancel
			// 
			this.m_btn_cancel.Appearance = Janus.Windows.UI.Appearance.FlatBorderless;
			this.m_btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btn_cancel.Location = new System.Drawing.Point(160, 72);
			this.m_btn_cancel.Name = "m_btn_cancel";
			this.m_btn_cancel.Size = new System.Drawing.Size(75, 23);
			this.m_btn_cancel.TabIndex = 4;
			this.m_btn_cancel.Text = "&Cancel";
			this.m_btn_cancel.Click += new System.EventHandler(this.m_btn_cancel_Click);
			// 
			// FormGetNewGroupDefinitionName
			// 
			this.AcceptButton = this.m_btn_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btn_cancel;
			this.ClientSize = new System.Drawing.Size(306, 109);
			this.Controls.Add(this.m_btn_cancel);
			this.Controls.Add(this.m_btn_ok);
			this.Controls.Add(this.m_txt_new_group_name);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(312, 136);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(312, 136);
			this.Name = "FormGetNewGroupDefinitionName";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Group Definition";
			this.ResumeLayout(false);
		}// end InitForm
		#endregion

		protected void CustomInit()
		{
		}//end CustomInitialization

		/// <summary>
		/// Call this before showing the dialog again; otherwise a cancel makes GetNewName return
		/// the previous name.
		/// </summary>
		public void ResetString()
		{
			m_new_text = null;
			m_txt_new_group_name.Text = null;
		}//end ResetString

		public string GetNewName()
		{
			return m_new_text;
		}//end GetNewName

		protected void DoOnStringInputChange()
		{
			m_new_text = m_txt_new_group_name.Text;
		}//end DoOnStringInputChange

		private void m_btn_ok_Click(object sender, System.EventArgs e)
		{
			// The text is captured before Close, while the text box is still available.
			this.DoOnStringInputChange();
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}//end m_btn_ok_Click

		private void m_btn_cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}//end m_btn_cancel_Click
	}//end FormGetNewGroupDefinitionName 
}//end namespace CyvaNo
