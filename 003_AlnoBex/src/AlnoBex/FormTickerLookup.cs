/*
 * Shows ticker search results in a grid placed beside its owner form, and sends a picked row back
 * to that owner. Each update call shows the form, moves it, binds the resolver's results to the
 * grid and rebuilds the grid layout. Double-clicking a row passes the row's first two column
 * values to the owner through IUpdateable, so the owner must be a Form that implements that
 * interface.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace AlnoBex
{
	public partial class FormTickerLookup :	System.Windows.Forms.Form
	{
		public TickerNameResolver	tickerResolver = new TickerNameResolver();

		private Janus.Windows.GridEX.GridEX m_datagrid_ticker;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public void UpdateTicker(string search)
		{
			this.Show();
			MoveForm();
			m_datagrid_ticker.DataSource = tickerResolver.SearchTicker(search);
			m_datagrid_ticker.RetrieveStructure();
		}

		public void UpdateDescription(string search)
		{
			this.Show();
			MoveForm();
			
			m_datagrid_ticker.DataSource = tickerResolver.SearchDescription(search);
			m_datagrid_ticker.RetrieveStructure();
		}

		public void MoveForm()
		{
			Point formLocation = new Point();
			Point plocation;

			plocation = ((System.Windows.Forms.Form)this.Owner).Location;

			formLocation = ((System.Windows.Forms.Form)this.Owner).Location;
			
			// Puts this form's top-left at the owner's right edge, level with its top: an owner at
			// (100,50) with width 400 gives (500,50).
			formLocation = new Point(((System.Windows.Forms.Form)this.Owner).Width + formLocation.X , plocation.Y );

			this.Location = formLocation;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}



		private void m_datagrid_ticker_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
		{
		}

		private void tickergrid_onRowDoubleClick(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
		{
			// Index 0 and index 1 are passed in that order, so the search results must list their
			// columns in the order UpdateCompanyTicker expects.
			DataRowView temp = e.Row.DataRow as DataRowView;

			(this.Owner as IUpdateable).UpdateCompanyTicker(temp[0].ToString(), temp[1].ToString()) ;
		}

	}
}
