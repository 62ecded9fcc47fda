using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaNo
{
	public partial class FormGetViewsConfidence
	{
		// A grid of instrument names, views and confidences (columns named after COLUMNS) over OK
		// and Cancel.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dts_views = new DataSet("Views");
			this.m_tbl_views = new DataTable("Views");
			this.dataColumn1 = new DataColumn(COLUMNS.NAME.ToString(), typeof(string));
			this.dataColumn2 = new DataColumn(COLUMNS.VIEWS.ToString(), typeof(string));
			this.dataColumn3 = new DataColumn(COLUMNS.CONFIDENCE.ToString(), typeof(string));
			this.m_tbl_views.Columns.AddRange(new DataColumn[] { dataColumn1, dataColumn2, dataColumn3 });
			this.m_dts_views.Tables.Add(this.m_tbl_views);
			this.m_tbl_views.RowChanged += new DataRowChangeEventHandler(this.m_tbl_views_RowChanged);

			this.mnu_copy_table_excel = new MenuItem("Copy table", new System.EventHandler(this.OnCopyTableToExcel));
			this.mnu_paste_views = new MenuItem("Paste views", new System.EventHandler(this.OnPasteViews));
			this.mnu_paste_confidence = new MenuItem("Paste confidence", new System.EventHandler(this.OnPasteConfidence));
			this.m_ctx_get_views_confidence = new ContextMenu(new MenuItem[] { mnu_copy_table_excel, mnu_paste_views, mnu_paste_confidence });

			this.m_grd_views = new Janus.Windows.GridEX.GridEX();
			this.m_grd_views.Dock = DockStyle.Fill;
			this.m_grd_views.ContextMenu = this.m_ctx_get_views_confidence;
			this.m_grd_views.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.m_grd_views_CellValueChanged);

			this.m_btn_ok = new Janus.Windows.EditControls.UIButton();
			this.m_btn_ok.Text = "OK";
			this.m_btn_ok.Bounds = new Rectangle(200, 8, 80, 24);
			this.m_btn_ok.Click += new System.EventHandler(this.OnOkClick);
			this.m_btn_cancel = new Janus.Windows.EditControls.UIButton();
			this.m_btn_cancel.Text = "Cancel";
			this.m_btn_cancel.Bounds = new Rectangle(290, 8, 80, 24);
			this.m_btn_cancel.Click += new System.EventHandler(this.OnCancelClick);
			this.panel1 = new Panel();
			this.panel1.Dock = DockStyle.Bottom;
			this.panel1.Height = 40;
			this.panel1.Controls.AddRange(new Control[] { m_btn_ok, m_btn_cancel });

			this.Controls.Add(this.m_grd_views);
			this.Controls.Add(this.panel1);
			// Bound once the grid is on the form, whose binding context generates its columns.
			this.m_grd_views.DataSource = this.m_tbl_views;
			this.m_grd_views.RetrieveStructure();
			this.ClientSize = new Size(380, 300);
			this.Text = "Views and Confidence";
			this.Activated += new System.EventHandler(this.OnFormActivate);
			this.Deactivate += new System.EventHandler(this.OnFormDeactivate);
		}
	}
}
