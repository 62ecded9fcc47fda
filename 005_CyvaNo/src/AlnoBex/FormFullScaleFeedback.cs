/*
 * Runs a full-scale optimization and shows its live feedback: SetParameters stores nine
 * parameters, and RunOptimization resets the progress, abort and handshake state before passing
 * them to HelperFullScaleOptimization.Optimize. The Update methods take ASCII byte payloads, parse
 * them as numbers, and write the results to the expected-utility label, the weight bar chart, the
 * progress bar and the phase label. A payload that fails to parse is ignored. OnFinalResultFound
 * re-enables the buttons that RunOptimization disabled. A static field holds the most recently
 * constructed form, and several handlers reach it through Instance(). The nested DDE server
 * accepts every topic and leaves executes unprocessed.
 */
namespace AlnoBex 
{
	using System;
	using System.ComponentModel;
    using System.Threading;  
    using System.Text;
    using System.Windows.Forms;
	using System.Data;
    using System.Runtime.InteropServices;
    using System.IO;

	using Xceed.Chart;
	using Xceed.Chart.Core;
	using System.Collections.Generic;
    using NDde;
    using RENDALIN;
    using CyvaNo;
    
	public partial class FormFullScaleFeedback : System.Windows.Forms.Form
	{
        //Custom interface
        private  Janus.Windows.EditControls.UIProgressBar m_pbr_fso_progress;
		private  System.Timers.Timer m_tmr_realtime;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label m_lbl_exp_util;
		private Janus.Windows.UI.Dock.UIPanelManager m_pmg_fso_feedback;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_data;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_util;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_utilContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_chart;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_chartContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_progress;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_progressContainer;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private Janus.Windows.EditControls.UIButton m_btn_reoptimize;
		private Janus.Windows.EditControls.UIButton m_btn_ok;
		private Janus.Windows.EditControls.UIButton m_btn_cancel;
		private System.Windows.Forms.Label m_lbl_search_phase;
		private Xceed.Chart.ChartControl m_xcd_realtime_weights;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_status;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_statusContainer;
		private System.Windows.Forms.Panel panel4;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grpBottom;
		private System.Windows.Forms.Panel panel5;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each constructor overwrites this, so Instance() returns the last form built, or null if
        /// none has been built yet.
        /// </summary>
        private static FormFullScaleFeedback m_instance = null;
        private WPADdeServer m_WPADdeServer;
        /// <summary>
        /// Static, so it is shared by all instances: CancelOptimization sets it, and every
        /// RunOptimization clears it.
        /// </summary>
        private static bool m_is_abort_fso = false;
        
        //Formal Parameter List
        protected int m_utility_type = 0;
        /// <summary>
        /// These parameters and m_utility_type are filled only by SetParameters, and they are
        /// passed in the same order to Optimize and WriteFSOParamsToBinDoc.
        /// </summary>
        protected int m_utility_periodicity = 0;
        protected double m_gamma1 = 0.0;
        protected double m_gamma2 = 0.0;
        protected double m_theta = 0.0;
        protected double m_A = 0.0;
        protected double m_B = 0.0;
        protected double m_lambda1 = 0.0;
        protected double m_lambda2 = 0.0;

        //Handshake Indicator
        protected bool m_weights_out = false;
        /// <summary>
        /// With m_weights_out, these flags are set by the Update*PokeStatus methods, cleared at the
        /// start of each run, and combined by GetAllPokeStatus.
        /// </summary>
        protected bool m_util_out = false;
        protected bool m_progress_out = false;
        
        /// <summary>
		/// Constructor
		/// </summary>
		public FormFullScaleFeedback()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();	

            //Link the instance pointer
            m_instance = this;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
        
        // Bring up the cosmetics
        protected void InitializeWeightChart()
        {
            // Reinitializing the chart and then clearing the values and labels leaves one empty
            // bar series ready for the per-instrument loop below.
            HelperXceedCharts.Instance().InitializeBasicBarChart(m_xcd_realtime_weights);
            Xceed.Chart.Core.Chart _chart = m_xcd_realtime_weights.Charts[0];
            Xceed.Chart.Core.BarSeries _series = _chart.Series[0] as Xceed.Chart.Core.BarSeries;
            _series.Values.Clear();
           	_chart.Axes.GetAxis(StandardAxis.PrimaryX).Labels.Clear();
        	m_xcd_realtime_weights.Labels.Clear();
      	    _chart.Axes.GetAxis(StandardAxis.PrimaryY).Title = "Weight (%)";
        	// One bar is added per instrument, starting at 0, and labelled by display order, which
        	// is 1-based, so bar index 0 is display order 1.
        	int _num_instruments = DocumentNavigation.GetNumInstruments();	
            int _i;
			for(_i=0; _i<_num_instruments; ++_i){
				_series.Values.Add(0.0);
				int _display_order = _i+1;
				string _asset_id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(_display_order);
				string _asset_display_name = HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(_asset_id);
                // Names are shown only for 20 or fewer instruments; with 21, all 21 labels are a
                // single space, which keeps bars and labels aligned without crowding the axis.
                if (_num_instruments <= 20){
  				    _chart.Axes.GetAxis(StandardAxis.PrimaryX).Labels.Add(_asset_display_name);
				} else {
				    _chart.Axes.GetAxis(StandardAxis.PrimaryX).Labels.Add(" ");
				}
			}	
        }//end InitializeWeightChart 

        /// <summary>
        /// Disables OK and re-optimize until OnFinalResultFound re-enables them. Clearing the
        /// handshake flags before Optimize keeps flags from a previous run from satisfying
        /// GetAllPokeStatus.
        /// </summary>
        protected void RunOptimization()
		{
			this.m_btn_ok.Enabled = false;
			this.m_btn_reoptimize.Enabled = false;		
			this.m_pbr_fso_progress.Value = 0;
            m_is_abort_fso = false;
            m_weights_out = false;
            m_util_out = false;
            m_progress_out = false;
			HelperFullScaleOptimization.Instance().Optimize(m_utility_type, m_utility_periodicity, m_gamma1, m_gamma2, m_theta, m_A, m_B, m_lambda1, m_lambda2);
		}

		/// <summary>
		/// The payload is decimal text shown with six places, so "0.0123" displays as "0.012300".
		/// The label is reached through Instance(), and a payload that fails to parse leaves it
		/// unchanged.
		/// </summary>
		protected void UpdateExpectedUtility(byte[] data)
		{
            try{
			    String _str = Encoding.ASCII.GetString(data);
			    double _util_to_print = Convert.ToDouble(_str);
			    FormFullScaleFeedback.Instance().m_lbl_exp_util.Text = _util_to_print.ToString("F6");
            }catch(Exception){

            }
        }//end UpdateExpectedUtility

		/// <summary>
		/// Expects one tab-separated weight per instrument, as a fraction that is scaled to a
		/// percentage, so "0.25\t0.75" with two instruments gives bars of 25 and 75. If the count
		/// differs, no bar changes, but the chart still refreshes.
		/// </summary>
		protected void UpdateWeights(byte[] data)
		{
        	int _num_instruments = DocumentNavigation.GetNumInstruments();			    
            Xceed.Chart.Core.Chart _chart = m_xcd_realtime_weights.Charts[0];
			Xceed.Chart.Core.BarSeries _series = _chart.Series[0] as Xceed.Chart.Core.BarSeries; 
            string buffer = Encoding.ASCII.GetString(data);
            string[] result = buffer.Split("\t".ToCharArray());
          	double[] _weights = new double[_num_instruments];
		   	if(result.Length==_num_instruments){
		       int _i;
            for(_i=0;_i<_num_instruments;++_i){
				_weights[_i] = double.NaN;
		       	try{
				    double _wbuf = Convert.ToDouble(result[_i]);
				    _weights[_i] = _wbuf;
				    if(!double.IsNaN(_wbuf))
				    {
					    double _val_to_print = _weights[_i]*100.0;
					    _series.Values[_i] = _val_to_print;
				    }else{
					    // A NaN weight becomes DBNull, so the bar is drawn empty rather than at
					    // zero.
					    _series.Values[_i] = DBNull.Value;
				    }
				}catch(Exception){
				    //Do nothing
				}
            }
          }//end if
		// Stores the series back and redraws, so the new values appear now rather than on the next
		// paint.
		_chart.Series[0] = _series;
        m_xcd_realtime_weights.Refresh();
        }//end UpdateWeights

		/// <summary>
		/// Expects integer text. A payload that fails to parse leaves the bar at its last value.
		/// </summary>
		protected void UpdateProgressBar(byte[] data)
		{
            string buffer = Encoding.ASCII.GetString(data);
            try
            {
                int _progress = Convert.ToInt32(buffer);
                m_pbr_fso_progress.Value = _progress;
            }
            catch (Exception)
            {
                //Do nothing
            }	
        }//endUpdateProgressBar

		/// <summary>
		/// Phase codes: 0, 1 and 2 are search phases, -1 is initialization and -2 is infeasibility,
		/// which is also logged. Any other integer shows the label with its previous text, while a
		/// non-integer payload hides the label.
		/// </summary>
		protected void UpdateSearchPhaseStatus(byte[] data)
		{
            string buffer = Encoding.ASCII.GetString(data);
            try
            {
                int _search_phase = Convert.ToInt32(buffer);
                m_lbl_search_phase.Visible = true;
                if (_search_phase == 0)
                {
                    m_lbl_search_phase.Text = "Phase 1: Full-Scale Search";
                }
                else if (_search_phase == 1)
                {
                    m_lbl_search_phase.Text = "Phase 2: Refining Solution";
                }
                else if (_search_phase == 2)
                {
                    m_lbl_search_phase.Text = "Phase 3: Equivalent Mean-Variance Optimal Search";
                }
                else if (_search_phase == -1)
                {
                    m_lbl_search_phase.Text = "Initializing...";
                }
                else if (_search_phase == -2)
                {
                    m_lbl_search_phase.Text = "Error: Infeasible solution. Check constraints.";
                    MessageLogger.LogMessage("Error: Infeasible solution. Check constraints.", true);
                }
                
            }
            catch (Exception)
            {
                m_lbl_search_phase.Visible = false;
            }	
        }//end UpdateSearchPhaseStatus
		
		/// <summary>
		/// The payload is not read; only the button state and the completion text change.
		/// </summary>
		protected void OnFinalResultFound(byte[] data)
		{
        	this.m_btn_ok.Enabled = true;
        	this.m_btn_reoptimize.Enabled = true;
        	this.m_lbl_search_phase.Text = "Completed: Full-Scale Optimal";
        }//end OnFinalResultFound
        
        /// <summary>
        /// Only raises the static flag; nothing here stops Optimize directly.
        /// </summary>
        protected void CancelOptimization()
        {
            m_is_abort_fso = true;
        }//end CancelOptimization
        
        /// <summary>
        /// Must be called before StartFSO; otherwise Optimize receives the zero defaults from the
        /// field initializers.
        /// </summary>
        public void SetParameters(int utility_type, int utility_periodicity, double gamma1, double gamma2, double
                theta, double A, double B, double lambda1, double lambda2)
        {
        	m_utility_type = utility_type;
        	m_utility_periodicity = utility_periodicity;
        	m_gamma1 = gamma1;
        	m_gamma2 = gamma2;
        	m_theta = theta;
        	m_A = A;
        	m_B = B;
        	m_lambda1 = lambda1;
	        m_lambda2 = lambda2;
	    }//end SetParameters
        
		/// <summary>
		/// Returns NaN when parsing fails, so callers must test the result with double.IsNaN,
		/// because NaN never compares equal to itself.
		/// </summary>
		protected double FormatDataToDouble(byte[] data)
	    {
			double _value = double.NaN;
            string buffer = Encoding.ASCII.GetString(data);
            try{
        	    _value = Convert.ToDouble(buffer);
            }catch(Exception){
                //Do nothing
            }
            
            return _value;
	    }//end FormatDataToDouble

        /// <summary>
        /// The pointer is passed through unchanged. Type FSO selects the FSO writer, and any other
        /// type selects the MV writer.
        /// </summary>
        protected unsafe void WriteFSOWeightsToBinDoc(mwArray* @in, OPTIMIZATION_OBJECTIVE_TYPES type)
        {
            if(type == OPTIMIZATION_OBJECTIVE_TYPES.FSO){
    		    HelperFullScaleOptimization.Instance().WriteFSOWeightsToBinDoc(@in);
 	        }else{
    		    HelperFullScaleOptimization.Instance().WriteFSOMVWeightsToBinDoc(@in);
 	        }       
 	    }//end WriteFSOWeightsToBinDoc

        /// <summary>
        /// Chooses the writer the same way as the weights method: FSO, or the MV variant for any
        /// other type.
        /// </summary>
        protected void WriteFSOUtilityToBinDoc(double @in, OPTIMIZATION_OBJECTIVE_TYPES type)
        {
            if(type == OPTIMIZATION_OBJECTIVE_TYPES.FSO){
    		    HelperFullScaleOptimization.Instance().WriteFSOUtilityToBinDoc(@in);
 	        }else{
    		    HelperFullScaleOptimization.Instance().WriteFSOMVUtilityToBinDoc(@in);
 	        }
	    }//end WriteFSOUtilityToBinDoc
	
	    protected void WriteMVORiskAversionToBinDoc(double risk_aversion)
	    {
	    	HelperFullScaleOptimization.Instance().WriteMVORiskAversionToBinDoc(risk_aversion);
	    }//end WriteMVORiskAversionToBinDoc

	    /// <summary>
	    /// Writes whatever SetParameters last stored, in the same order used by Optimize.
	    /// </summary>
	    protected void WriteParamsToBinDoc()
	    {
	    	HelperFullScaleOptimization.Instance().WriteFSOParamsToBinDoc(m_utility_type, m_utility_periodicity, m_gamma1, m_gamma2, m_theta, m_A, m_B, m_lambda1, m_lambda2);
	    }//end WriteParamsToBinDoc

        protected void UpdateWeightsPokeStatus([MarshalAs(UnmanagedType.U1)] bool flag)
        {
            this.m_weights_out = flag;
        }//end UpdateWeightsPokeStatus
        
        protected void UpdateUtilityPokeStatus([MarshalAs(UnmanagedType.U1)] bool flag)
        {
            this.m_util_out = flag;
        }//end UpdateUtilityPokeStatus
        
        protected void UpdateProgressPokeStatus([MarshalAs(UnmanagedType.U1)] bool flag)
        {
        	this.m_progress_out = flag;
        }//end ProgressPokeStatus
        
        /// <summary>
        /// The non-short-circuit &amp; on bools is true only when all three flags are set, and U1
        /// marshals the result as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool GetAllPokeStatus()
        {
            return ((this.m_weights_out) & (this.m_util_out) & (this.m_progress_out));
        }//end GetAllPokeStatus

		/// <summary>
		/// Selects the full-scale portfolio only if one exists, closes with OK either way, and then
		/// moves the flow on to higher-moments analysis.
		/// </summary>
		protected void DoOnOKClick(){
            if(HelperOptimization.Instance().OptimalPortfolioExists(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, true))
            {
        	    HelperHigherMoments.Instance().SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale);
            }

        	this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
			//Go the the next step
            FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS);

		}//end DoOnOKClick
        
		/// <summary>
		/// Uses the same path as the run button, with null sender and arguments, which OnRunFSO
		/// does not read.
		/// </summary>
		public void StartFSO()
		{
			OnRunFSO(null, null);
		}

		/// <summary>
		/// Disconnects the DDE server held in m_WPADdeServer.
		/// </summary>
		public void TerminateMatlabChannels()
		{
			m_WPADdeServer.Disconnect();
        }//end TerminateMatlabChannels

        public static FormFullScaleFeedback Instance()
        {
        	return m_instance;
        }//end Instance
        
        /// <summary>
        /// Runs on every activation, so reactivating the form resets all bars to zero until the
        /// next UpdateWeights call.
        /// </summary>
        private void OnFormActivated(object sender, System.EventArgs e)
        {
        	InitializeWeightChart();
        }//end OnFormActivated
        
        private void OnDummyRunClick(object sender, System.EventArgs e)
        {
        }//end OnDummyRun
        
        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
        }//end TimerElapsed
        
        /// <summary>
        /// Calls through the static instance rather than this; the two are the same when only one
        /// form has been built.
        /// </summary>
        private void OnRunFSO(object sender, System.EventArgs e)
        {
        	this.m_btn_ok.Enabled = false;
			Instance().RunOptimization();
        }//end OnRunFSO

        private void OnOKClick(object sender, System.EventArgs e)
		{
			DoOnOKClick();
		}//end OnOKClick

		/// <summary>
		/// Raises the abort flag and then disconnects the DDE channel; the form stays open.
		/// </summary>
		private void OnCancelClick(object sender, System.EventArgs e)
		{
			Instance().CancelOptimization();
			TerminateMatlabChannels();
		}//end OnCancelClick

		private void OnFormDeActivate(object sender, System.EventArgs e)
        {
        }//end OnFormDeActivate

		/// <summary>
		/// DDE server: OnBeforeConnect accepts every topic, the connect and disconnect hooks do
		/// nothing, and OnExecute reports each command as not processed.
		/// </summary>
		protected class WPADdeServer : DdeServer
		{
            // I/O interface
            private StreamWriter m_stream_writer;

            public WPADdeServer(string service, DdeContext context)
                : base(service, context)
            {
            }

            [return: MarshalAs(UnmanagedType.U1)]
            protected override bool OnBeforeConnect(string topic)
            {
                return true;
            }

			protected override void OnAfterConnect(DdeConversation conv)
            {
            }

            protected override void OnDisconnect(DdeConversation conv)
            {
             }

            protected virtual sbyte OnAdvise(DdeConversation conv, string item, int[] format)
            {
                return 0;
            }

            protected override ExecuteResult OnExecute(DdeConversation conv, string command)
            {
                ExecuteResult result = ExecuteResult.NotProcessed;
                return result;
            }
        }//end WPADdeServer

	}//end class FormFullScaleFeedback
}//end namespace AlnoBex
