/*
 * Shows a two-column grid of names and weights, where the user can type values, paste clipboard
 * data into the weight column or copy the grid out. OK and Cancel only set the dialog result and
 * close. The caller reads the edited data through GetTblMarketWeights.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using RENDALIN;


namespace CyvaNo
{
	public partial class FormGetMarketWeights : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Indexes of the table's columns; COUNT is the number of columns.
	    /// </summary>
	    public enum COLUMNS
	    {
		NAME   = 0,
		WEIGHT = 1,
		COUNT  = 2
	    }

	private Janus.Windows.GridEX.GridEX m_grd_market_returns;
	private System.Windows.Forms.Panel panel1;
	private System.Data.DataSet m_dts_market_weights;
	private System.Data.DataColumn dataColumn1;
	private System.Data.DataColumn dataColumn2;
	private Janus.Windows.EditControls.UIButton m_btn_ok;
	private Janus.Windows.EditControls.UIButton m_btn_cancel;
	private System.Data.DataTable m_tbl_market_weights;
	private System.Windows.Forms.ContextMenu m_ctx_get_market_weights;
	private System.Windows.Forms.MenuItem mnu_paste_weights;
	private System.Windows.Forms.MenuItem mnu_copy_table_excel;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;



#region Constructor/Destructor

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
#endregion

#region External Interface
    /// <summary>
    /// Returns the form's own table object, so the caller sees the edits made in the grid; nothing
    /// here checks or totals the weights.
    /// </summary>
    public DataTable GetTblMarketWeights()
    {
	return m_tbl_market_weights;
    }

#endregion

#region Form Interactions
    private void OnOkClick(object sender, System.EventArgs e)
    {
	// No check runs before OK, so any values in the table are accepted as they stand.
	this.DialogResult = DialogResult.OK;

	    this.Close();
    }

    private void OnCancelClick(object sender, System.EventArgs e)
    {
	this.DialogResult = DialogResult.Cancel;
	this.Close();
    }

    private void panel1_Paint( object sender, System.Windows.Forms.PaintEventArgs e )
    {
  
    }
#endregion

#region Local Functions
    private void OnCopyTableToExcel(object sender, System.EventArgs e)
    {
        JanusUtils.HandleCopyTableClick(m_grd_market_returns);
    }

    private void OnPasteWeights(object sender, System.EventArgs e)
    {
        // The weight column, index 1, is the only paste target this form offers.
        JanusUtils.HandlePasteClick(m_tbl_market_weights, (int)COLUMNS.WEIGHT);
    }
#endregion

	}
}
