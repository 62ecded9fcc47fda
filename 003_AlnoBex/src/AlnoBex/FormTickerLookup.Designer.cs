namespace AlnoBex
{
	public partial class FormTickerLookup
	{
		public FormTickerLookup()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.m_datagrid_ticker = new Janus.Windows.GridEX.GridEX();
			this.SuspendLayout();
			//
			// m_datagrid_ticker: bound to each search result by UpdateTicker/UpdateDescription
			//
			this.m_datagrid_ticker.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_datagrid_ticker.ReadOnly = true;
			this.m_datagrid_ticker.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.m_datagrid_ticker_FormattingRow);
			this.m_datagrid_ticker.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.tickergrid_onRowDoubleClick);
			//
			// FormTickerLookup
			//
			this.ClientSize = new System.Drawing.Size(360, 300);
			this.Controls.Add(this.m_datagrid_ticker);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.Text = "Ticker Lookup";
			this.ResumeLayout(false);
		}
	}
}
