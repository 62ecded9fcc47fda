/*
 * Dialog that shows the state string of the BinaryDocumentMirror singleton in a rich text box
 * while its update check box is ticked. The constructor builds the designer controls and then
 * starts the refresh timer. OnTimerTick first clears the check box when the form flow is at the
 * FSO optimization step, then copies the state text only if the box is still checked. Unchecking
 * the box leaves the last text shown unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyvaNo
{
    public partial class ShowBinDoc : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Timer m_tmr_refresh;
        /// <summary>
        /// While checked, each tick replaces the output text; the tick handler also clears it
        /// during FSO optimization.
        /// </summary>
        private System.Windows.Forms.CheckBox m_chk_update;
        private Janus.Windows.UI.Dock.UIPanelManager m_pnl_manager;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_topContainer;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_tab_parameters;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_tab_parametersContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_tab_system;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_tab_systemContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_old;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_oldContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_tab_risk;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_tab_riskContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_tab_returns;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_tab_returnsContainer;
        private Janus.Windows.GridEX.GridEX m_grd_system_info;
        private System.Data.DataSet m_dts_data;
        private System.Data.DataTable m_tbl_systeminfo;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Windows.Forms.RichTextBox m_output;
        private System.ComponentModel.IContainer components;

        public ShowBinDoc()
        {
            InitializeComponent();
            
            // Started after InitializeComponent so the timer and the controls the tick handler
            // reads are set up first.
            m_tmr_refresh.Enabled = true;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components can be null when the designer added nothing that needs disposal.
                if (components != null) 
                {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void UpdateSystemInformation()
        {
       
        }


        /// <summary>
        /// During the SA/FSO flow the refresh is switched off. This insures that the system information dialog does not
        /// update from other sources.
        /// </summary>
        private void OnTimerTick(object sender, System.EventArgs e)
        {
            // Unchecking happens before the test below, so this same tick already skips the
            // refresh. The user cannot turn updates back on while the flow stays at this step,
            // because every tick clears the box again.
            if (FormFlowControlManager.Instance().GetCurrentForm() == FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_FSO_OPTIMIZATION)
            {
                m_chk_update.Checked = false;
            }    // Force refresh to be OFF During SA/FSO

            if (m_chk_update.Checked)
            {
                // The whole text is replaced on each refresh, so any selection or edit in the box
                // is lost.
                m_output.Text =  BinaryDocumentMirror.Instance().GetStateString();
                UpdateSystemInformation();
            }

        }

        private void m_pnl_main_SelectedPanelChanged(object sender, Janus.Windows.UI.Dock.PanelActionEventArgs e)
        {
        }

        private void m_pnl_bottom_SelectedPanelChanged(object sender, Janus.Windows.UI.Dock.PanelActionEventArgs e)
        {
        }
    }
}
