using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaNo
{
	public partial class FormGetMarketWeights
	{
		public FormGetMarketWeights()
		{
			InitializeComponent();
		}

		// A grid of instrument names and weights (columns named after COLUMNS) over OK and Cancel.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dts_market_weights = new DataSet("MarketWeights");
			this.m_tbl_market_weights = new DataTable("MarketWeights");
			this.dataColumn1 = new DataColumn(COLUMNS.NAME.ToString(), typeof(string));
			this.dataColumn2 = new DataColumn(COLUMNS.WEIGHT.ToString(), typeof(double));
			this.m_tbl_market_weights.Columns.AddRange(new DataColumn[] { dataColumn1, dataColumn2 });
			this.m_dts_market_weights.Tables.Add(this.m_tbl_market_weights);

			this.mnu_copy_table_excel = new MenuItem("Copy table", new System.EventHandler(this.OnCopyTableToExcel));
			this.mnu_paste_weights = new MenuItem("Paste weights", new System.EventHandler(this.OnPasteWeights));
			this.m_ctx_get_market_weights = new ContextMenu(new MenuItem[] { mnu_copy_table_excel, mnu_paste_weights });

			this.m_grd_market_returns = new Janus.Windows.GridEX.GridEX();
			this.m_grd_market_returns.Dock = DockStyle.Fill;
			this.m_grd_market_returns.ContextMenu = this.m_ctx_get_market_weights;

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
			this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);

			this.Controls.Add(this.m_grd_market_returns);
			this.Controls.Add(this.panel1);
			this.m_grd_market_returns.DataSource = this.m_tbl_market_weights;
			this.ClientSize = new Size(380, 300);
			this.Text = "Market Portfolio Weights";
			this.AcceptButton = this.m_btn_ok;
			this.CancelButton = this.m_btn_cancel;
		}
	}
}
