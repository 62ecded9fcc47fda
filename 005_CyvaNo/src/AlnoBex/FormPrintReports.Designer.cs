using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoBex
{
	public partial class FormPrintReports
	{
		/// <summary>
		/// The list of report sections (a tick, the name, the hidden COMBINED_REPORT_TYPE), the
		/// author and case title boxes and the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dts_formlist = new DataSet("FormList");
			this.FormListTable = new DataTable("FormListTable");
			this.dataColumn1 = new DataColumn(FORMLIST_COLUMN.FLAG.ToString(), typeof(bool));
			this.dataColumn2 = new DataColumn(FORMLIST_COLUMN.NAME.ToString(), typeof(string));
			this.dataColumn3 = new DataColumn(FORMLIST_COLUMN.FCM_TYPE.ToString(), typeof(int));
			this.FormListTable.Columns.AddRange(new DataColumn[] { this.dataColumn1, this.dataColumn2, this.dataColumn3 });
			this.m_dts_formlist.Tables.Add(this.FormListTable);

			this.m_grd_reportlist = new Janus.Windows.GridEX.GridEX();
			this.m_pnl_top = new Panel();
			this.m_pnl_bottom = new Panel();
			this.m_lbl_authorname = new Label();
			this.m_lbl_casetitle = new Label();
			this.m_txt_authorname = new Janus.Windows.GridEX.EditControls.MaskedEditBox();
			this.m_txt_casetitle = new Janus.Windows.GridEX.EditControls.MaskedEditBox();
			this.m_chk_all = new Janus.Windows.EditControls.UICheckBox();
			this.m_btn_generate = new Janus.Windows.EditControls.UIButton();
			this.m_btn_cancel = new Janus.Windows.EditControls.UIButton();

			// author and case title
			this.m_lbl_authorname.Text = "Author:";
			this.m_lbl_authorname.SetBounds(8, 10, 80, 20);
			this.m_txt_authorname.SetBounds(92, 8, 280, 20);
			this.m_lbl_casetitle.Text = "Case title:";
			this.m_lbl_casetitle.SetBounds(8, 36, 80, 20);
			this.m_txt_casetitle.SetBounds(92, 34, 280, 20);
			this.m_pnl_top.Dock = DockStyle.Top;
			this.m_pnl_top.Height = 62;
			this.m_pnl_top.Controls.AddRange(new Control[] { this.m_lbl_authorname, this.m_txt_authorname, this.m_lbl_casetitle, this.m_txt_casetitle });

			// the section list: only the tick is editable
			this.m_grd_reportlist.Name = "m_grd_reportlist";
			this.m_grd_reportlist.Dock = DockStyle.Fill;
			this.m_grd_reportlist.AutoGenerateColumns = false;
			DataGridViewCheckBoxColumn flag_column = new DataGridViewCheckBoxColumn();
			flag_column.DataPropertyName = this.dataColumn1.ColumnName;
			flag_column.HeaderText = "";
			flag_column.Width = 30;
			DataGridViewTextBoxColumn name_column = new DataGridViewTextBoxColumn();
			name_column.DataPropertyName = this.dataColumn2.ColumnName;
			name_column.HeaderText = "Report";
			name_column.ReadOnly = true;
			name_column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			DataGridViewTextBoxColumn type_column = new DataGridViewTextBoxColumn();
			type_column.DataPropertyName = this.dataColumn3.ColumnName;
			type_column.Visible = false;
			this.m_grd_reportlist.Columns.AddRange(new DataGridViewColumn[] { flag_column, name_column, type_column });
			this.m_grd_reportlist.DataSource = this.FormListTable;

			// check all and the buttons
			this.m_chk_all.Text = "Check all";
			this.m_chk_all.SetBounds(8, 10, 100, 22);
			this.m_chk_all.CheckedChanged += new System.EventHandler(this.OnCheckAllChanged);
			this.m_btn_generate.Text = "Generate";
			this.m_btn_generate.SetBounds(212, 8, 80, 26);
			this.m_btn_generate.Click += new System.EventHandler(this.OnGenerateClick);
			this.m_btn_cancel.Text = "Cancel";
			this.m_btn_cancel.SetBounds(298, 8, 80, 26);
			this.m_btn_cancel.Click += new System.EventHandler(this.OnCancelClick);
			this.m_pnl_bottom.Dock = DockStyle.Bottom;
			this.m_pnl_bottom.Height = 42;
			this.m_pnl_bottom.Controls.AddRange(new Control[] { this.m_chk_all, this.m_btn_generate, this.m_btn_cancel });

			this.AcceptButton = this.m_btn_generate;
			this.CancelButton = this.m_btn_cancel;
			this.ClientSize = new Size(386, 520);
			this.Controls.Add(this.m_grd_reportlist);
			this.Controls.Add(this.m_pnl_top);
			this.Controls.Add(this.m_pnl_bottom);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Print Reports";
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Activated += new System.EventHandler(this.OnFormActivate);
			this.Deactivate += new System.EventHandler(this.OnFormDeactivate);
		}
	}
}
