/*
 * Builds the time-series entry dialog: a top bar picks the frequency and date, a bottom bar holds
 * Back, Finish and Cancel, and the grid fills the rest. BindData loads the table of the chosen
 * frequency into the grid.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace AlnoBex
{
	public partial class DlgEnterTimeData
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_data_grid = new Janus.Windows.GridEX.GridEX();
			this.label1 = new System.Windows.Forms.Label();
			this.m_cbx_frequency = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.butSelectDate = new System.Windows.Forms.Button();
			this.butPaste = new System.Windows.Forms.Button();
			this.m_btn_update_providers = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.m_btn_cancel = new System.Windows.Forms.Button();
			this.m_ctx_menu = new System.Windows.Forms.ContextMenu();
			this.m_mnu_paste = new System.Windows.Forms.MenuItem();
			this.m_mnu_delete_ros = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			//
			// top: frequency, date and the grid tools
			//
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Height = 64;
			this.label1.Text = "Frequency";
			this.label1.SetBounds(8, 10, 70, 20);
			this.m_cbx_frequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// The item positions are the DataAccess.FreqType values.
			this.m_cbx_frequency.Items.AddRange(new object[] { "Quarterly", "Monthly", "Daily" });
			this.m_cbx_frequency.SetBounds(80, 8, 110, 21);
			this.m_cbx_frequency.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.label2.Text = "Date";
			this.label2.SetBounds(200, 10, 40, 20);
			this.dateTimePicker1.SetBounds(240, 8, 130, 21);
			this.butSelectDate.Text = "Go to Date";
			this.butSelectDate.SetBounds(376, 6, 90, 24);
			this.butSelectDate.Click += new System.EventHandler(this.butSelectDate_Click);
			this.butPaste.Text = "Paste";
			this.butPaste.SetBounds(472, 6, 70, 24);
			this.butPaste.Click += new System.EventHandler(this.OnPasteClick);
			this.m_btn_update_providers.Text = "Update from Providers";
			this.m_btn_update_providers.SetBounds(8, 34, 180, 24);
			this.m_btn_update_providers.Click += new System.EventHandler(this.m_btn_update_providers_Click);
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.m_cbx_frequency, this.label2, this.dateTimePicker1, this.butSelectDate, this.butPaste, this.m_btn_update_providers});
			//
			// bottom: Back, Finish, Cancel
			//
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Height = 36;
			this.button1.Text = "< Back";
			this.button1.SetBounds(8, 6, 80, 24);
			this.button1.Click += new System.EventHandler(this.OnClickBack);
			this.button2.Text = "Finish";
			this.button2.SetBounds(94, 6, 80, 24);
			this.button2.Click += new System.EventHandler(this.OnClickFinish);
			this.m_btn_cancel.Text = "Cancel";
			this.m_btn_cancel.SetBounds(180, 6, 80, 24);
			this.m_btn_cancel.Click += new System.EventHandler(this.OnClickCancel);
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] { this.button1, this.button2, this.m_btn_cancel });
			//
			// the grid and its menu
			//
			this.m_mnu_paste.Text = "Paste";
			this.m_mnu_paste.Click += new System.EventHandler(this.OnPasteClick);
			this.m_mnu_delete_ros.Text = "Delete Rows";
			this.m_mnu_delete_ros.Click += new System.EventHandler(this.OnDeleteRowsClick);
			this.menuItem1.Text = "Copy Table";
			this.menuItem1.Click += new System.EventHandler(this.OnCopyTableToExcelClick);
			this.m_ctx_menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.m_mnu_paste, this.m_mnu_delete_ros, this.menuItem1 });
			this.m_ctx_menu.Popup += new System.EventHandler(this.OnContextMenuPopup);
			this.m_data_grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_data_grid.AllowUserToAddRows = true;
			this.m_data_grid.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
			this.m_data_grid.CurrentCellChanged += new System.EventHandler(this.m_data_grid_CurrentCellChanged);
			this.m_data_grid.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
			this.m_data_grid.Leave += new System.EventHandler(this.m_data_grid_Leave);
			//
			// DlgEnterTimeData
			//
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.m_data_grid);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Text = "Enter Time Series Data";
			this.Load += new System.EventHandler(this.DlgEnterTimeData_Load);
			this.Activated += new System.EventHandler(this.OnFormActivated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DlgEnterTimeData_Closing);
			this.Closed += new System.EventHandler(this.OnFormClosed);
			this.VisibleChanged += new System.EventHandler(this.DlgEnterTimeData_VisibleChanged);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the series table of the frequency picked in the combo box; the Date column is
		/// read-only.
		/// </summary>
		private void BindData()
		{
			// With no selection, index keeps its earlier frequency, so the grid reloads the table
			// shown before.
			if(m_cbx_frequency.SelectedIndex >= 0)
			{
				index = (DataAccess.FreqType)m_cbx_frequency.SelectedIndex;
			}
			dt = DataAccess.GetData(index);
			m_data_grid.DataSource = dt;
			m_data_grid.RetrieveStructure();
			if(dt != null && m_data_grid.Tables[0].Columns.Count > 0)
			{
				m_data_grid.Tables[0].Columns[0].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			}
		}

		/// <summary>
		/// Stands in for the download of prices from the internet data providers, which cannot be
		/// reached here: it reaches no network and reports that no data came, leaving the table
		/// as it is.
		/// </summary>
		private void DoYahooPull()
		{
			m_yahoo_data = new Hashtable();
			VelroRia.FormStatus.Instance().UpdateStatus("No data retrieved: the data providers cannot be reached.", 100);
			VelroRia.FormStatus.Instance().CloseStatus();
		}
	}
}
