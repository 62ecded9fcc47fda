/*
 * Edits Black-Litterman views in a grid whose table holds a views column, a confidence column and
 * one drop-down column per instrument, each set to none, long or short. CustomInit builds the
 * instrument columns through ResizeDatatable, then calls RefreshDatatable and sizes the dialog
 * from a row count. The button bar adds a row, capped at the instrument count, or removes the
 * first selected row. The context menu copies the grid or pastes into the views or confidence
 * column. OK calls FlushDataToBinDocMirror and closes only when it returns true; Cancel closes at
 * once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using RENDALIN;

namespace CyvaNo
{
	public partial class FormGetBlackLittermanViews : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Column indexes in the table: the two fixed columns come first, and COUNT is both their
	    /// number and the index of the first instrument column.
	    /// </summary>
	    public enum COLUMNS
	    {
		VIEWS      = 0,
		CONFIDENCE = 1,
		COUNT      = 2
	    }

	private Janus.Windows.GridEX.GridEX m_grd_bl_views;
	private Janus.Windows.EditControls.UIButton m_btn_ok;
	private Janus.Windows.EditControls.UIButton m_btn_cancel;
	private System.Data.DataSet m_dts_bl_views;
	private System.Data.DataTable m_tbl_bl_views;
	private Janus.Windows.ButtonBar.ButtonBar m_bbr_bl_menu;
        private System.Windows.Forms.Panel m_pnl_bl_top;
        private System.Data.DataColumn m_views;
        private System.Data.DataColumn m_confidence;
        private System.Windows.Forms.Panel m_pnl_bl_bottom;
        private System.Windows.Forms.ContextMenu m_ctx_gridex;
        private System.Windows.Forms.MenuItem m_mnu_copy_table;
        private System.Windows.Forms.MenuItem m_mnu_paste_views;
        private System.Windows.Forms.MenuItem m_mnu_paste_confidence;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;

	public FormGetBlackLittermanViews()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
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

	/// <summary>
	/// height is scaled by 21 pixels plus a fixed margin; for example, 10 gives 10*21 + 66 = 276.
	/// It is held between 150 and 600; the user can enlarge the dialog up to 600.
	/// </summary>
	public void CustomInit(int height)
	{
	    ResizeDatatable();
	    RefreshDatatable();



	    int width = 700;
	    int newHeight = height * 21 + 0x42;

	    // Clamping comes after the scaling; for example, 30 gives 696, cut to 600, and 2 gives
	    // 108, raised to 150.
	    if(newHeight >= 600 )
		newHeight = 600;
	    else if(newHeight <= 150 )
		newHeight = 150;

	    // Minimum and maximum widths are both 700, so the user can change only the height, between
	    // 150 and 600.
	    Size = new Size(width, newHeight);
	    MaximumSize = new Size(width, 600);
	    MinimumSize = new Size(700, 150);
	}


	// repopulate views for new investments
	protected void RepopulateForm()
	{
	    ResizeDatatable();
	}
	// adjust gridex based on number of instruments....
	protected void ResizeDatatable()
	{
	    int count;
	    int numInstruments = DocumentNavigation.GetNumInstruments();
	    
	    // The table is rebuilt only when its column count differs from two fixed columns plus one
	    // per instrument; with 5 instruments it must have 7 columns. A change of instruments that
	    // keeps the same count keeps the old columns.
	    if(m_tbl_bl_views.Columns.Count != numInstruments + (int)COLUMNS.COUNT)
	    {
		    
		int i;
		// Removing from the last column down keeps the indexes still to be removed valid. Stopping
		// at COUNT keeps the views and confidence columns and their data.
		for(i = m_tbl_bl_views.Columns.Count - 1; i >= (int)COLUMNS.COUNT; --i)
		    m_tbl_bl_views.Columns.RemoveAt(i);
		
		DataColumn [] tmp = new DataColumn [numInstruments];

		m_tbl_bl_views.Columns.AddRange(tmp);

		for(i = 0; i < numInstruments; ++i)
		{
		    // Display order is 1-based, so table column i+2 holds the instrument shown at position
		    // i+1. Columns are named by display name, so two instruments with the same name would
		    // make the column add throw.
		    string assetId = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i+1);
		    string displayName =
		           HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(assetId);
		    tmp[i] = new DataColumn(displayName);
		}

		m_tbl_bl_views.Columns.AddRange(tmp);

		// Rebinding and RetrieveStructure make the grid regenerate its columns from the new table,
		// which is why the column settings below are reapplied on every rebuild.
		m_grd_bl_views.DataSource = m_tbl_bl_views;
		m_grd_bl_views.RetrieveStructure();

		// The two numeric columns are typed in as text and shown with four decimals.
		for(count = 0; count < (int)COLUMNS.COUNT; ++count)
		{
		    m_grd_bl_views.RootTable.Columns[count].AllowDrag = false;
		    m_grd_bl_views.RootTable.Columns[count].AllowGroup = false;
		    m_grd_bl_views.RootTable.Columns[count].AllowSort = false;
		    m_grd_bl_views.RootTable.Columns[count].EditType = Janus.Windows.GridEX.EditType.TextBox;
		    m_grd_bl_views.RootTable.Columns[count].HeaderAlignment = Janus.Windows.GridEX.TextAlignment.Center;		    m_grd_bl_views.RootTable.Columns[count].TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;		    m_grd_bl_views.RootTable.Columns[count].FormatString = "0.0000";
		}

		// Each instrument column gets a drop-down limited to the values none, long and short.
		for(count = (int)COLUMNS.COUNT; count < numInstruments + (int)COLUMNS.COUNT; ++count)
		{
		    m_grd_bl_views.RootTable.Columns[count].AllowDrag = false;
		    m_grd_bl_views.RootTable.Columns[count].AllowGroup = false;
		    m_grd_bl_views.RootTable.Columns[count].AllowSort = false;
		    m_grd_bl_views.RootTable.Columns[count].EditType = Janus.Windows.GridEX.EditType.DropDownList;
		    m_grd_bl_views.RootTable.Columns[count].HasValueList = true;

		    Janus.Windows.GridEX.GridEXValueListItemCollection coll = 
			m_grd_bl_views.RootTable.Columns[count].ValueList;

		    Janus.Windows.GridEX.GridEXValueListItem loItem =
			 new Janus.Windows.GridEX.GridEXValueListItem("none", "none");

		    Janus.Windows.GridEX.GridEXValueListItem liLong =
			 new Janus.Windows.GridEX.GridEXValueListItem("long", "long");

		    Janus.Windows.GridEX.GridEXValueListItem shortItem =
			 new Janus.Windows.GridEX.GridEXValueListItem("short", "short");

		    coll.Add(loItem);
		    coll.Add(liLong);
		    coll.Add(shortItem);


		    m_grd_bl_views.RootTable.Columns[count].HeaderAlignment =Janus.Windows.GridEX.TextAlignment.Near; 		    m_grd_bl_views.RootTable.Columns[count].TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;		
		}

		
		// Freezing the first two columns keeps views and confidence in sight while scrolling
		// across many instrument columns.
		m_grd_bl_views.FrozenColumns = 2;
		m_grd_bl_views.ColumnAutoResize = false; // gridex 2004 only
		
	    }
	}

#region Form Interactions
	protected void FormActivate()
	{

	}
	
	protected bool FormDeActivate()
	{
	    // OnOkClick depends on this result: false keeps the dialog open.
	    return FlushDataToBinDocMirror();
	}


	protected void OnAddViewClick()
	{
	    int numInstruments = DocumentNavigation.GetNumInstruments();
	    

	    // The model allows at most one view per instrument; for example, with 4 instruments and 4
	    // rows the next add is refused with a warning, and no row is added.
	    if(m_tbl_bl_views.Rows.Count < numInstruments)
	    {
		DataRow tmp = m_tbl_bl_views.NewRow();

		// fill instrument columns
		numInstruments = DocumentNavigation.GetNumInstruments();

		// Every instrument column starts as none, so the drop-down shows a valid choice; views and
		// confidence are left empty for the user.
		for(int count = (int)COLUMNS.COUNT; count < numInstruments + (int)COLUMNS.COUNT; ++count)
		     tmp[count] = "none";
			

		m_tbl_bl_views.Rows.Add(tmp);
	    }
	    else
	    {
		MessageLogger.LogMessage("Warning: The model limits the number of views <= number of instruments", true);
	    }
	}
		

	protected void OnDeleteViewClick(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
	{
	    int rowIndex;
	    bool hasDeletion = false;
	    int deletionCandidate = 0;

	    // Only the first selected row is taken; the loop exits on the pass after it is found.
	    Janus.Windows.GridEX.GridEXRow [] rows = m_grd_bl_views.GetRows();
	    for(rowIndex = 0; rowIndex < rows.Length; ++rowIndex)
	    {
		if(hasDeletion)
		    break;

		if(rows[rowIndex].Selected == true)
		{
		    deletionCandidate = rowIndex;
		    hasDeletion = true;
		}
	    }
	    
	    if(hasDeletion)
	    {
		// The grid row index is used directly as the table row index, which matches while the grid
		// shows the table's rows in the same order; sorting is turned off on every column.
		m_tbl_bl_views.Rows.RemoveAt(deletionCandidate);
		m_grd_bl_views.Update();
		m_grd_bl_views.Refresh();
	    }
	    else
	    {
		MessageLogger.LogMessage("Please select a view row to delete", true);
	    }

	}

	private void m_grd_bl_views_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
	{

	}

#endregion
	
#region Local Functions

	private void OnOkClick(object sender, System.EventArgs e)
	{
	    if(FormDeActivate())
	    {
		this.DialogResult = DialogResult.OK;
		Close();
	    }
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
	    this.DialogResult = DialogResult.Cancel;
	    Close();
	}

	private void FormGetBlackLittermanViews_Activated(object sender, System.EventArgs e)
	{
	    FormActivate();
	}

	private void FormGetBlackLittermanViews_Closed(object sender, System.EventArgs e)
	{
	}
	
	private void m_bbr_bl_menu_ItemClick(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
	{
	    // Buttons are told apart by their TagString; any other tag does nothing.
	    if(e.Item.TagString.CompareTo("addview") == 0)
		OnAddViewClick();
	    else if(e.Item.TagString.CompareTo("deleteview") == 0)
		OnDeleteViewClick(sender, e);
	}

    private void OnCopyTableClick(object sender, System.EventArgs e)
    {
        JanusUtils.HandleCopyTableClick(m_grd_bl_views);
    }

    private void OnPasteConfidence(object sender, System.EventArgs e)
    {
        // The column index tells the shared paste helper which column of the table receives the
        // clipboard data.
        JanusUtils.HandlePasteClick(m_tbl_bl_views, (int)COLUMNS.CONFIDENCE);
    }

    private void OnPasteViews(object sender, System.EventArgs e)
    {
        JanusUtils.HandlePasteClick(m_tbl_bl_views, (int)COLUMNS.VIEWS);
    }

#endregion
	}
}
