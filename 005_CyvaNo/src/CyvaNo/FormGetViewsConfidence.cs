/*
 * Collects a forecast view and a confidence for each named row in a three-column grid. On each
 * activation the views column is locked when BinaryDocumentMirror reports after-tax estimates,
 * because views must be entered pre-tax. Once any cell has been edited, every row change fills a
 * 0.5 confidence into rows that have a view but no confidence. The context menu pastes into the
 * views or confidence column or copies the grid, and the caller reads the table through
 * GetTblViews after OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using RENDALIN;


namespace CyvaNo
{
    public partial class FormGetViewsConfidence : System.Windows.Forms.Form
    {
	/// <summary>
	/// Column indexes; COUNT is the column total.
	/// </summary>
	public enum COLUMNS
	{
	    NAME       = 0,
	    VIEWS      = 1,
	    CONFIDENCE = 2,
	    COUNT      = 3
	}

	private System.Windows.Forms.Panel panel1;
	private System.Data.DataColumn dataColumn1;
	private System.Data.DataColumn dataColumn2;
	private Janus.Windows.EditControls.UIButton m_btn_ok;
	private System.Data.DataSet m_dts_views;
	private System.Data.DataTable m_tbl_views;
	private System.Data.DataColumn dataColumn3;
	private Janus.Windows.GridEX.GridEX m_grd_views;
	private Janus.Windows.EditControls.UIButton m_btn_cancel;
	private System.Windows.Forms.ContextMenu m_ctx_get_views_confidence;
	private System.Windows.Forms.MenuItem mnu_copy_table_excel;
	private System.Windows.Forms.MenuItem mnu_paste_views;
	private System.Windows.Forms.MenuItem mnu_paste_confidence;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;

	public FormGetViewsConfidence()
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
	/// Returns the form's own table object, so the caller sees the grid edits directly.
	/// </summary>
	public DataTable GetTblViews()
	{
		return m_tbl_views;
	}

	/// <summary>
	/// Redraws the grid from the bound table, for use after the table has been changed in code.
	/// </summary>
	public void RefreshViewsGrid()
	{
	    m_grd_views.Update();
	    m_grd_views.Refresh();
	}

	protected void DoOnFormActivate()
	{
		// Checked on each activation, so the lock follows the current setting; column 1 is VIEWS.
		if(BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates())
		{
			m_grd_views.RootTable.Columns[1].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			MessageLogger.LogMessage("Views must be entered pre-tax", true);
		}
		else
		{
			m_grd_views.RootTable.Columns[1].EditType = Janus.Windows.GridEX.EditType.TextBox;
		}
	}

	protected void DoOnFormDeactivate()
	{
	}
	
#region Form Interactions
	/// <summary>
	/// Static, so one edit in any instance turns on the default filling for all instances, and
	/// nothing here clears it again.
	/// </summary>
	public static bool m_user_input = false;
	private void OnOkClick(object sender, System.EventArgs e)
	{
	    this.DialogResult = DialogResult.OK;
	
	    Close();
	}

	private void OnCancelClick(object sender, System.EventArgs e)
	{
	    this.DialogResult = DialogResult.Cancel;
	    Close();
	}
#endregion

#region Local Functions
    private void m_grd_views_CellValueChanged(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
    {
        m_user_input = true;
    }

    private void m_tbl_views_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
    {
	// Until a cell has been edited, row changes leave confidence empty.
	if(m_user_input)
	{
	    int rowIndex;
	    // Every row is scanned, not only the changed one. An empty cell, including a DBNull one
	    // whose ToString is empty, counts as missing, so a row with view 0.08 and blank confidence
	    // gets 0.5.
	    int numInstruments = m_tbl_views.Rows.Count;

	    // go thru all instruments 
	    for(rowIndex = 0; rowIndex < numInstruments; ++rowIndex)
		// if has forecast, but no prior confidence, fill the confidence with a default 0.5
		if(m_tbl_views.Rows[rowIndex][(int)COLUMNS.VIEWS].ToString().CompareTo("") != 0 &&
		   m_tbl_views.Rows[rowIndex][(int)COLUMNS.CONFIDENCE].ToString().CompareTo("") == 0)
			m_tbl_views.Rows[rowIndex][(int)COLUMNS.CONFIDENCE] = 0.5;
	}
    }

    private void OnPasteViews(object sender, System.EventArgs e)
    {
        JanusUtils.HandlePasteClick(m_tbl_views, (int)COLUMNS.VIEWS);
    }

    private void OnPasteConfidence(object sender, System.EventArgs e)
    {
        JanusUtils.HandlePasteClick(m_tbl_views, (int)COLUMNS.CONFIDENCE);
    }

    private void OnCopyTableToExcel(object sender, System.EventArgs e)
    {
        JanusUtils.HandleCopyTableClick(m_grd_views, true);
    }

    private void OnFormDeactivate(object sender, System.EventArgs e)
    {
        DoOnFormDeactivate();
    }

    private void OnFormActivate(object sender, System.EventArgs e)
    {
        DoOnFormActivate();
    }
#endregion

    }
}
