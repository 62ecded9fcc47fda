/*
 * A dialog that shows a time series table in a Janus GridEX grid and lets the user add dated rows,
 * paste, delete rows and pull data on a separate thread. The constructor's frequency string sets
 * the combo box, and Activated turns the static m_frequency_str into the DataAccess.FreqType in
 * index. The table lives in dt, and each change of frequency, Back and closing pass dt and index
 * to DataAccess.UpdateDataSet when DataAccess.IsModified reports changes. The started flag stays
 * false until the dialog becomes visible, and isYahooUpdating blocks rebinding while a pull runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using RENDALIN;

namespace AlnoBex
{
	public partial class DlgEnterTimeData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private DataGrid m_data_grid2;
		private System.Windows.Forms.Button m_btn_cancel;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Panel panel4;				
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dataTable1;
		private System.Data.DataColumn dataColumn1;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox m_cbx_frequency;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ContextMenu m_ctx_menu;
		private System.Windows.Forms.MenuItem m_mnu_paste;
		private System.Windows.Forms.MenuItem m_mnu_delete_ros;
		private Janus.Windows.GridEX.GridEX m_data_grid;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button butSelectDate;		
		private System.Windows.Forms.Button butPaste;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Button m_btn_update_providers;
		/// <summary>
		/// Required designer variable.
		/// </summary>		
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The form Back returns to; OnFormClosed closes it too.
		/// </summary>
		private System.Windows.Forms.Form m_prev_form;
		/// <summary>
		/// While false, OnSelectedIndexChanged neither saves nor rebinds, so setting the combo box
		/// in the constructor and in VisibleChanged has no side effects.
		/// </summary>
		private bool	started;
		private bool	ismodified;
		private bool	isYahooUpdating;
		private System.Data.DataTable	dt;
		/// <summary>
		/// Frequency passed to every DataAccess call, set only in Activated.
		/// </summary>
		private DataAccess.FreqType	index;
		/// <summary>
		/// Combo index restored each time the dialog becomes visible; stays 0 when the constructor
		/// string matches none of the three names.
		/// </summary>
		private int		start_index;
		/// <summary>
		/// Static, so all instances share it; SetFrequency changes it and Activated reads it.
		/// </summary>
		public static string m_frequency_str = null;
		/// <summary>
		/// Reset to 0 on each show and passed to DataAccess.Paste.
		/// </summary>
		private int	maxrows;
		private System.Collections.Hashtable m_yahoo_data;
		private bool		m_check_empty;
				

		public DlgEnterTimeData(System.Windows.Forms.Form prev_form, string frequency_str)
		{
			
			m_prev_form = prev_form;
			InitializeComponent();

			m_data_grid.ContextMenu = m_ctx_menu;
			this.ContextMenu		= m_ctx_menu;
			
			started = false;
			m_frequency_str = frequency_str;
			// CompareTo is called on the argument, so a null string throws here.
			if(frequency_str.CompareTo("Quarterly")==0)
			{
				m_cbx_frequency.SelectedIndex = 0;
				start_index = 0;
			}
			else if(m_frequency_str.CompareTo("Monthly")==0)
			{
				m_cbx_frequency.SelectedIndex = 1;
				start_index = 1;
			}
			else if(m_frequency_str.CompareTo("Daily")==0)
			{
				m_cbx_frequency.SelectedIndex = 2;
				start_index = 2;
			}			
		}
		public void DoOnClickUpdateProviders()
		{
			DoYahooPullThread(false);						
		}		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Only stores the string; the new frequency takes effect at the next Activated.
		/// </summary>
		public void SetFrequency(string freq_str)
		{
			m_frequency_str = freq_str;
		}
		
		private void OnClickCancel(object sender, System.EventArgs e)
		{			
			ismodified = false;
			this.Close();
		}

		void OnFormClosed(object sender, System.EventArgs e)
		{
			m_prev_form.Close();
		}

		/// <summary>
		/// started is reset so that the next VisibleChanged can set the combo box without a save
		/// and rebind; Show runs before Hide so that focus can go to the previous form.
		/// </summary>
		private void OnClickBack(object sender, System.EventArgs e)
		{			
			ismodified = DataAccess.IsModified();
			if(ismodified == true)
			{
				DataAccess.UpdateDataSet(dt, index);					
			}
			started = false;
			m_prev_form.Show();
			this.Hide();			
			m_prev_form.Activate();
		}
		private void OnClickFinish(object sender, System.EventArgs e)
		{			
			ismodified = DataAccess.IsModified();
			this.Close();
		}

		private void DlgEnterTimeData_Load(object sender, System.EventArgs e)
		{			
		}

		private void m_data_grid_CurrentCellChanged(object sender, System.EventArgs e)
		{
		}

		private void DlgEnterTimeData_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(DataAccess.IsModified() == true)
				Save();
		}		

		private void Save()
		{
			if(DataAccess.IsModified() == true)
				DataAccess.UpdateDataSet(dt, index);
		}

		private void m_data_grid_Leave(object sender, System.EventArgs e)
		{
			ismodified = DataAccess.IsModified();
		}

		/// <summary>
		/// DataAccess.UpdateDataTable returns the table and the row for the picked date; the grid
		/// is refetched before its row is moved there.
		/// </summary>
		private void butSelectDate_Click(object sender, System.EventArgs e)
		{						
			DateTime enter_date;										
			int	row_pos=0;

			enter_date = dateTimePicker1.Value;
			dt = DataAccess.UpdateDataTable(dt, this.index, enter_date, out row_pos);
			m_data_grid.Refetch();
			m_data_grid.Refresh();
			m_data_grid.Row = row_pos;
		}
		/// <summary>
		/// The steps must stay in this order: the combo box is set while started is still false,
		/// data is bound unless a pull is running, and only then is started set and Activated run,
		/// so its frequency change saves and rebinds.
		/// </summary>
		private void DlgEnterTimeData_VisibleChanged(object sender, System.EventArgs e)
		{
			if(this.Visible==true)
			{
				m_cbx_frequency.SelectedIndex = this.start_index;
				if(!isYahooUpdating)
					BindData();
				maxrows = 0;
				this.started = true;
				DlgEnterTimeData_Activated(null, null);
			}
		}		
		/// <summary>
		/// UpdateData commits any pending cell edit into dt before the paste reads the grid
		/// position.
		/// </summary>
		private void OnPasteClick(object sender, System.EventArgs e)
		{
			if(m_data_grid.RowCount > 0)
				m_data_grid.UpdateData();

			if(m_data_grid.RowCount > 0)
			{												
				int	col;
				int	row = m_data_grid.Row;
				col = m_data_grid.Col;
				// With no current row the paste goes after the last row; with 5 rows that gives
				// row 5, col 1. Column 0 holds the date, so col 1 is the first value column.
				if(row < 0)
				{
					col = 1;
					row	= dt.Rows.Count;
				}
				else if(col < 0)
				{
					col = 1;
				}
				DateTime enter_date = dateTimePicker1.Value;				
				
				dt = DataAccess.Paste(dt, index, enter_date, row, col, maxrows);
				
				ismodified = DataAccess.IsModified();
				m_data_grid.Row = row;
			}
		}

		private void DlgEnterTimeData_Activated(object sender, System.EventArgs e)
		{					

			// Any string other than Quarterly or Monthly falls to Daily here, unlike in the
			// constructor, which leaves such strings unset.
			if(m_frequency_str.CompareTo("Quarterly") == 0)
			{
				m_cbx_frequency.SelectedIndex = 0;
				this.index = DataAccess.FreqType.Quarterly;

			}
			else if(m_frequency_str.CompareTo("Monthly")==0)
			{
				m_cbx_frequency.SelectedIndex = 1;
				this.index = DataAccess.FreqType.Monthly;
			}
			else
			{
				m_cbx_frequency.SelectedIndex = 2;
				this.index = DataAccess.FreqType.Daily;
				this.index = DataAccess.FreqType.Daily;
			}
			// Called directly so the save and rebind for the new frequency run even when the event
			// handler is not raised.
			OnSelectedIndexChanged(null, null);
		}

		private void OnContextMenuPopup(object sender, System.EventArgs e)
		{	
			
			// The delete item is enabled only when the first or last grid row is selected; a
			// selection of middle rows alone leaves it disabled.
			m_mnu_delete_ros.Enabled = false;
			if(this.m_data_grid.RowCount > 0)
			{
				if(m_data_grid.GetRow(0).Selected == true || m_data_grid.GetRow(m_data_grid.RowCount -1).Selected == true)
				{
					m_mnu_delete_ros.Enabled = true;
				}
			}
		}

		private void OnDeleteRowsClick(object sender, System.EventArgs e)
		{
			int i=0;
			for(i=0; i < m_data_grid.RowCount; i++)
			{				
				if(m_data_grid.GetRow(i).Selected == true)
				{
					((DataRowView)m_data_grid.GetRow(i).DataRow).Delete();
					// Steps back so that the row now at this index is checked too, on the basis
					// that the deleted row leaves the grid.
					i--;
				}
			}
			this.ismodified = DataAccess.IsModified();
		}

		private void OnSelectionChanged(object sender, System.EventArgs e)
		{
			Janus.Windows.GridEX.GridEXRow grid_row = m_data_grid.GetRow();
			if(null != grid_row)
			{
				// Row > 0 is needed because the previous date is read from dt at grid position Row
				// - 1.
				if(m_data_grid.Row > 0 && grid_row.RowType == Janus.Windows.GridEX.RowType.NewRecord)
				{
					//Calculate the date for the new row, based on previous row's date, and compute the next date.
					String prev_date_str = dt.Rows[m_data_grid.Row - 1].ItemArray.GetValue(0).ToString();
					grid_row.Cells["Date"].Value = DataAccess.GetNextDate(prev_date_str, index);
				}
				else if(m_data_grid.Row == 0 && grid_row.RowType == Janus.Windows.GridEX.RowType.NewRecord)
				{
					//Compute new row's date based on "" for the next date.
					grid_row.Cells["Date"].Value = DataAccess.GetNextDate("", index);
				}
			}
			
		}

		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(started == true)
			{
				if(!isYahooUpdating)
				{
					Save();
					BindData();
				}
			}

		}

		private void OnCopyTableToExcelClick(object sender, System.EventArgs e)
		{
			JanusUtils.HandleCopyTableClick(m_data_grid);		
		}			

		private void m_btn_update_providers_Click(object sender, System.EventArgs e)
		{
			DoOnClickUpdateProviders();		
		}

		
		/// <summary>
		/// The grid is bound to an empty table while the pull runs, then rebound to dt after
		/// ShowStatusTimer returns.
		/// </summary>
		public void DoYahooPullThread(bool check)
		{
			
			isYahooUpdating = true;
			m_data_grid.DataSource = new DataTable();
			m_check_empty = check;
			System.Threading.Thread datathread = new System.Threading.Thread(new System.Threading.ThreadStart(DoYahooPull));
			datathread.Priority = System.Threading.ThreadPriority.Normal;
			VelroRia.FormStatus.Instance().ShowStatusTimer(datathread, "Retrieving Data...");
			isYahooUpdating = false;
			m_data_grid.DataSource = this.dt;
            m_data_grid.RetrieveStructure();
			// Must follow RetrieveStructure, which rebuilds the columns, to keep the date column
			// read-only.
			m_data_grid.Tables[0].Columns[0].EditType = Janus.Windows.GridEX.EditType.NoEdit;

		}

		private void OnFormActivated(object sender, System.EventArgs e)
		{
			
		}		
	}
}
