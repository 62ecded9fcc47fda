#pragma warning disable 1591

#region Using directives

using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Windows.UI.Dock;

#endregion Using directives

namespace CyvaNo
{
    partial class FormReturnEstimation
	{
        public System.Windows.Forms.NumericUpDown m_nmr_market_return;
    	private System.Windows.Forms.Label m_lbl_market_return;
    	private System.Windows.Forms.Label m_lbl_risk_free;
    	public System.Windows.Forms.NumericUpDown m_nmr_risk_free;
    	private Janus.Windows.GridEX.GridEX m_grd_returns;
    	private System.Data.DataSet m_dts_returns;
    	private System.Data.DataTable m_tbl_returns;
    	private System.Data.DataColumn m_col_name;
    	private System.Data.DataColumn m_col_historical;
    	private System.Windows.Forms.ToolTip m_tip_return_estimation;
        private System.Windows.Forms.ContextMenu m_ctx_returns;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem3;
        public System.Windows.Forms.NumericUpDown m_nmr_tau;
        private System.Windows.Forms.Label m_lbl_tau;
        private System.Windows.Forms.Label m_lbl_tau_symbol;
        private System.Windows.Forms.NumericUpDown m_nmr_risk_aversion;
        private System.Data.DataColumn m_col_equilibrium;
        
        private Janus.Windows.UI.Dock.UIPanelManager m_pnl_mgr_return_estimation;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_result;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_returns;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_returnsContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_return_expectation;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_return_expectationContainer;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_tab_parameters;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_historical;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_historicalContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_implied;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_impliedContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_equilibrium;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_equilibriumContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_views;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_viewsContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label1;
        private Janus.Windows.EditControls.UIButton m_btn_market_weights;
        private Janus.Windows.EditControls.UIButton m_btn_views_confidence;
        private Janus.Windows.EditControls.UIButton m_btn_views_confidence2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown m_nmr_min_return;
        private Janus.Windows.EditControls.UIComboBox m_cbx_min_instrument;
        private System.Windows.Forms.Label m_lbl_min_return_description;
        private System.Windows.Forms.Label m_lbl_min_return;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_top_top;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_info;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_infoContainer;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label m_lbl_return_info;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Data.DataColumn dataColumn5;
        private System.Data.DataColumn dataColumn6;
        private System.Data.DataColumn dataColumn7;
        private System.Data.DataColumn dataColumn8;
        private System.ComponentModel.IContainer components;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_historical;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_beta;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_implied;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_views;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_historical_views;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_blacklitterman;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_beta_views;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_aftertaxContainer;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_parameters;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_aftertax;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_aftertaxContainer;
        private Janus.Windows.EditControls.UICheckBox m_chk_is_aftertax;
        private System.Windows.Forms.Label m_lbl_aftertax_warning;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_nomle;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_use_mle;
        private DataColumn dataColumn9;
        private DataColumn dataColumn10;
        private Janus.Windows.EditControls.UICheckBox m_chk_showValidDates;
        private ComboBox m_cmb_end_date;
        private ComboBox m_cmb_start_date;
        private Label m_lbl_end_date;
        private Label m_lbl_start_date;
        private UIPanel m_pnl_timeSeriesRange;
        private UIPanelInnerContainer m_pnl_timeSeriesRangeContainer;
        private UIPanelGroup m_pnl_grp_globalParameters;
        #region Windows Form Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
#pragma warning restore 1591
