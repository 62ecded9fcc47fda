/*
 * Lets the user set up and run a portfolio optimization. The user picks a parametric objective
 * with a radio button, or a full-scale variant with a chosen utility shape and its parameters, and
 * edits per-asset weight bounds, a constraints grid and named group definitions.
 * RefreshConstraintsToDisplay copies the enabled portfolio, asset and group constraints from the
 * BinaryDocumentMirror lists into m_tbl_constraints. PushConstraintsToBinDocFromDisplay writes the
 * grid back on every deactivation and before each run. An optimize click pushes constraints and
 * parameters, gives the two static unmanaged file paths to HelperOptimization, and then either
 * opens portfolio analysis on the optimal result or shows a mapped error message. ShowFSOTab and
 * FSODeActivate switch panels and buttons between the two modes, and the nested
 * BaseModuleFormOptimizationConfig forwards module activation, deactivation and report calls into
 * the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using AlnoBex;

namespace CyvaNo
{
	/// <summary>
	/// Summary description for FormOptimizationConfig.
	/// </summary>
	public partial class FormOptimizationConfig : System.Windows.Forms.Form
	{
		/// <summary>
		/// Increment-type drop-down. DoOnOptimizerObjectiveChange rebuilds its items from
		/// m_hsh_increment_type_to_display on every objective change, so it lists only the
		/// increment types that apply to the checked objective.
		/// </summary>
		private System.Windows.Forms.ComboBox m_cbx_increment_type;
		private System.Windows.Forms.NumericUpDown m_nmr_increments;
		/// <summary>
		/// Enabled, with its label, only while m_rdb_mtt is checked.
		/// </summary>
		private System.Windows.Forms.NumericUpDown m_nmr_tracking_ratio;
		private System.Windows.Forms.Label m_lbl_tracking_ratio;
		/// <summary>
		/// The risk-aversion label and input are enabled only for the m_rdb_mv and m_rdb_mvte
		/// objectives.
		/// </summary>
		private System.Windows.Forms.Label m_lbl_risk_aversion;
		/// <summary>
		/// The tracking-aversion label and input are enabled for the m_rdb_mt, m_rdb_mvte and
		/// m_rdb_mtt objectives.
		/// </summary>
		private System.Windows.Forms.Label m_lbl_tracking_aversion;
		private System.Windows.Forms.NumericUpDown m_nmr_tracking_aversion;
		private System.Windows.Forms.NumericUpDown m_nmr_risk_aversion;
		private System.Windows.Forms.Label m_lbl_increments;
		/// <summary>
		/// Per-asset weights-and-bounds grid. Its column positions follow the COLUMNS enum, and a
		/// cell edit only sets its DataChanged flag.
		/// </summary>
		private Janus.Windows.GridEX.GridEX m_grd_weights_bounds;
		private System.Data.DataSet m_dts_weights_bounds;
		/// <summary>
		/// Source table of the weights grid. Pasted values go into its MINIMUM and MAXIMUM columns,
		/// and reports read it under the name "tbl".
		/// </summary>
		private System.Data.DataTable m_tbl_weights_bounds;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private Janus.Windows.EditControls.UIProgressBar uiProgressBar1;
		private System.Windows.Forms.ToolTip m_tip_optimization_config;
		private System.Windows.Forms.ContextMenu m_ctx_opt_config;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Shows optimization failures. The message is attached to m_lbl_dummyError, not to any
		/// input control.
		/// </summary>
		private System.Windows.Forms.ErrorProvider m_err_optimization;
		private Janus.Windows.GridEX.GridEX m_grd_constraints;
		private System.Data.DataSet m_dts_constraints;
		/// <summary>
		/// Rows of the constraints grid, with column positions given by CONSTRAINT_COLUMNS.
		/// RefreshConstraintsToDisplay rebuilds it from the document, and reports read it under the
		/// name "tbl2".
		/// </summary>
		private System.Data.DataTable m_tbl_constraints;
		private System.Data.DataColumn dataColumn8;
		private System.Data.DataColumn dataColumn9;
		private System.Data.DataColumn dataColumn10;
		private System.Data.DataColumn dataColumn11;
		private System.Data.DataColumn dataColumn12;
		private Janus.Windows.ButtonBar.ButtonBar m_bbr_constraints;
		private Janus.Windows.ButtonBar.ButtonBarContainerControl buttonBarContainerControl1;
		/// <summary>
		/// Lists the members of the group definition picked in m_cbx_group_name. Its column 3 holds
		/// scalars and is shown only while m_chk_show_scalars is checked.
		/// </summary>
		private Janus.Windows.GridEX.GridEX m_grd_group_definitions;
		private System.Data.DataSet m_dts_group_definitions;
		private System.Data.DataTable m_tbl_group_definitions;
		private System.Data.DataColumn dataColumn13;
		private System.Data.DataColumn dataColumn14;
		private System.Data.DataColumn dataColumn15;
		private System.Data.DataColumn dataColumn16;
		private System.Data.DataColumn dataColumn17;
		private System.Windows.Forms.ContextMenu m_ctx_constraints;
		private System.Windows.Forms.MenuItem menuItem4;
		private Janus.Windows.ButtonBar.ButtonBar m_bbr_constraints_mode; 
		private Janus.Windows.ButtonBar.ButtonBarContainerControl buttonBarContainerControl2;
		private System.Windows.Forms.Label m_lbl_edit_groupdefinitions;
		private Janus.Windows.UI.Dock.UIPanelManager m_pnl_mgr_optimization;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_ui_top;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_ui_parametric_optimization;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_ui_parametric_optimizationContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_ui_fso;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_ui_fsoContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_ui_parameters_power;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_ui_parameters_powerContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_ui_parameters;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_ui_optimization_type;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parametric_optimization;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parametric_optimizationContainer;
		/// <summary>
		/// Its Closed state selects the mode. While it is open, DoOnUtilityCheckChanged opens a
		/// single utility parameter panel; while it is closed, only the parametric parameter panel
		/// is open.
		/// </summary>
		private Janus.Windows.UI.Dock.UIPanel m_pnl_fullscale_optimization;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_fullscale_optimizationContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters_power;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parameters_powerContainer;
		private System.Windows.Forms.Panel m_pnl_inside_parametric_optimization;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_ui_utility;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_utility_plot;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_utility_plotContainer;
		private System.Windows.Forms.Panel m_pnl_inside_utility;
		private System.Windows.Forms.Panel m_pnl_inside_parameters;
		private System.Windows.Forms.Panel m_pnl_inside_fso;
		private System.Windows.Forms.NumericUpDown m_nmr_kink_gamma2;
		private System.Windows.Forms.Label m_lbl_kink_gamma2;
		private System.Windows.Forms.NumericUpDown m_nmr_kink_theta;
		private System.Windows.Forms.Label m_lbl_kink_theta;
		private System.Windows.Forms.Label m_lbl_power_gamma1;
		private System.Windows.Forms.Label m_lbl_kink_gamma1;
		private System.Windows.Forms.NumericUpDown m_nmr_kink_gamma1;
		private System.Windows.Forms.Panel m_pnl_inside_parameter_power;
		private System.Windows.Forms.Panel m_pnl_inside_parameter_bilinear;
		private System.Windows.Forms.Panel m_pnl_inside_sshape;
		private System.Windows.Forms.Label m_lbl_s_theta;
		private System.Windows.Forms.NumericUpDown m_nmr_s_theta;
		private System.Windows.Forms.Label m_lbl_s_gamma1;
		private System.Windows.Forms.NumericUpDown m_nmr_s_gamma1;
		private System.Windows.Forms.Label m_lbl_s_ab;
		private System.Windows.Forms.NumericUpDown m_nmr_s_ab;
		private System.Windows.Forms.Label m_lbl_s_gamma2;
		private System.Windows.Forms.NumericUpDown m_nmr_s_gamma2;
		private System.Windows.Forms.NumericUpDown m_nmr_power_gamma1;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters_parametric;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parameters_parametricContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters_bilinear;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parameters_bilinearContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters_sshape;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parameters_sshapeContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_result;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_optimize;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_optimizeContainer;
		/// <summary>
		/// Tab group whose SelectedPanel decides which of the three grids OnCopyTableToExcel
		/// copies.
		/// </summary>
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_tabs;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_weights_and_bounds;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_weights_and_boundsContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_constraints;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_constraintsContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_group_definitions;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_group_definitionsContainer;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel m_pnl_constraints_menu;
		private Janus.Windows.EditControls.UIButton m_btn_del_group_name;
		private Janus.Windows.EditControls.UIButton m_btn_new_group_name;
		/// <summary>
		/// Parametric run button. ShowFSOTab hides it and shows m_btn_fso_optimize, and
		/// FSODeActivate swaps them back.
		/// </summary>
		private Janus.Windows.EditControls.UIButton m_btn_optimize;
		private Janus.Windows.EditControls.UIButton m_btn_fso_optimize;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Data.DataColumn dataColumn18;
		/// <summary>
		/// Controls the visibility of column 3 of the group definitions grid.
		/// </summary>
		private Janus.Windows.EditControls.UICheckBox m_chk_show_scalars;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Utility periodicity choice. Its change handler passes the new value on only through
		/// DoOnOptimizationParametersChanged.
		/// </summary>
		private Janus.Windows.EditControls.UIComboBox m_cbx_util_periodicity;
		private System.Windows.Forms.Label label4;
		private Janus.Windows.UI.Dock.UIPanelGroup uiPanelGroup1;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_utility_horizon;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_utility_horizonContainer;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.ContextMenu m_ctx_utility_chart;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Data.DataColumn dataColumn19;
		/// <summary>
		/// Utility curve chart. HelperXceedCharts sets it up, and RefreshUtilityChart redraws it
		/// whenever the utility type or a utility parameter changes.
		/// </summary>
		private Xceed.Chart.ChartControl m_xcd_utility;
		private System.Windows.Forms.RadioButton m_rdb_mt2;
		private System.Windows.Forms.RadioButton m_rdb_mtt2;
		private System.Windows.Forms.RadioButton m_rdb_mvte2;
		private System.Windows.Forms.RadioButton m_rdb_mv2;
		/// <summary>
		/// In full-scale mode, checking this opens m_pnl_parameters_power, not a panel with a
		/// matching name.
		/// </summary>
		private Janus.Windows.EditControls.UIRadioButton m_rdb_logwealth;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_bilinear;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_sshape;
		/// <summary>
		/// m_rdb_mv, m_rdb_mt, m_rdb_mvte and m_rdb_mtt are the objective buttons that
		/// SelectOptimizeObjective sets. DoOnOptimizerObjectiveChange parses the sender's Tag as an
		/// Int16 objective value, so each Tag must hold such a number.
		/// </summary>
		private Janus.Windows.EditControls.UIRadioButton m_rdb_mt;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_mvte;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_mtt;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_mv;
		private System.Windows.Forms.ComboBox m_cbx_group_name3;
		/// <summary>
		/// Group definition name picker. Each item uses the name as both its text and its value,
		/// which is what lets OnTabGroupDefinitionsEnter reselect a name through SelectedValue.
		/// </summary>
		private Janus.Windows.EditControls.UIComboBox m_cbx_group_name;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_custom_utility1;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_custom_utility2;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters_custom_utility1;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parameters_custom_utility1Container;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters_custom_utility2;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parameters_custom_utility2Container;
		private System.Windows.Forms.Label m_lbl_gamma2_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_gamma2_custom1;
		private System.Windows.Forms.Label m_lbl_B_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_B_custom1;
		private System.Windows.Forms.Label m_lbl_gamma1_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_gamma1_custom1;
		private System.Windows.Forms.Label m_lbl_theta_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_theta_custom1;
		private System.Windows.Forms.Label m_lbl_A_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_A_custom1;
		private System.Windows.Forms.Label m_lbl_lambda1_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_lambda1_custom1;
		private System.Windows.Forms.Label m_lbl_lambda2_custom1;
		private System.Windows.Forms.NumericUpDown m_nmr_lambda2_custom1;
		private System.Windows.Forms.Label m_lbl_lambda1_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_lambda1_custom2;
		private System.Windows.Forms.Label m_lbl_lambda2_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_lambda2_custom2;
		private System.Windows.Forms.Label m_lbl_A_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_A_custom2;
		private System.Windows.Forms.Label m_lbl_gamma2_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_gamma2_custom2;
		private System.Windows.Forms.Label m_lbl_B_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_B_custom2;
		private System.Windows.Forms.Label m_lbl_gamma1_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_gamma1_custom2;
		private System.Windows.Forms.Label m_lbl_theta_custom2;
		private System.Windows.Forms.NumericUpDown m_nmr_theta_custom2;
		private System.Data.DataColumn dataColumn20;
		private System.Windows.Forms.Panel m_pnl_line;
		/// <summary>
		/// Anchor for m_err_optimization. The error icon and its message appear next to this label.
		/// </summary>
		private System.Windows.Forms.Label m_lbl_dummyError;
		/// <summary>
		/// Designer container. Dispose releases it together with the components it holds.
		/// </summary>
		private System.ComponentModel.IContainer components;

		//-----------------------------------------------------------------------------
#region BaseModuleFormOptimizationConfig
		//-----------------------------------------------------------------------------

		public class BaseModuleFormOptimizationConfig : BaseModuleControl
		{
			/// <summary>
			/// The form this module wraps. Every override below forwards to it, and the constructor
			/// sets it before any of them can run.
			/// </summary>
			public FormOptimizationConfig m_form_optimization_config;
			
			//-------------------------------------------------------------------------

			public BaseModuleFormOptimizationConfig(FormOptimizationConfig form) : base(form)
			{
				m_form_optimization_config = form;
			}
			//---------------------------------------------------------------------
			public override void OnFormActivate()
			{
				// Activation reaches the form through its virtual OnFormActivate, which a subclass
				// of the form may override.
				m_form_optimization_config.OnFormActivate();
			}

			//---------------------------------------------------------------------
			public override void OnFormDeActivate()
			{
				// Deactivation leads through DoOnDeActivate to the grid constraints being written
				// into the document.
				m_form_optimization_config.OnFormDeActivate();
			}

			//---------------------------------------------------------------------
			public override void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
			{
				// Lets the form register its report data and start handlers on rpt.
				m_form_optimization_config.OnGenerateReport(rpt);
			}
		};
#endregion BaseModuleFormOptimizationConfig

		//-----------------------------------------------------------------------------
#region Class DropDownItem
		//-----------------------------------------------------------------------------

		public class DropDownItem
		{
			/// <summary>
			/// Position of the item in a drop-down list. The parameterless constructor sets it to
			/// -1 and leaves all three strings null.
			/// </summary>
			public int       m_display_order;
			public string    m_display_name;
			public string    m_asset_id;
			public string	 m_type;

			//---------------------------------------------------------------------
			//The class constructor
			public DropDownItem(string display_name,string asset_id,int display_order, string type)
			{
				m_display_order		= display_order;
				m_display_name		= display_name;
				m_asset_id			= asset_id;
				m_type				= type;
			}

			public DropDownItem()
			{
				m_display_order		= -1;
				m_display_name		= null;
				m_asset_id			= null;
				m_type				= null;
			}

			//--------------------------------------------------------------------------------
			public void SetDisplayName(string display_name)
			{
				m_display_name=display_name;
			}

			//--------------------------------------------------------------------------------
			public void SetAssetId(string asset_id)
			{
				m_asset_id=asset_id;
			}

			//--------------------------------------------------------------------------------
			public void SetType(string type)
			{
				m_type=type;
			}

			//--------------------------------------------------------------------------------
			public void SetDisplayOrder(int display_order)
			{
				m_display_order=display_order;
			}

			//--------------------------------------------------------------------------------
			public string GetDisplayName()
			{	
				return m_display_name;
			}
						
			//--------------------------------------------------------------------------------
			public string GetAssetId()
			{	
				return m_asset_id;
			}

			//--------------------------------------------------------------------------------
			public string GetType()
			{	
				// Has the same name as Object.GetType but returns the m_type string. A call
				// through a DropDownItem reference reaches this method; a call through an object
				// reference still returns the runtime Type.
				return m_type;
			}

			//--------------------------------------------------------------------------------
			public int GetDisplayOrder()
			{	
				return m_display_order;
			}

		};
#endregion DropDownItem

		//---------------------------------------------------------------------
#region Members

		public static BaseModuleFormOptimizationConfig m_bm_form_optimization_config=null;
		
		/// <summary>
		/// Static, so every instance of the form shares it. AddNewConstraintToGrid clears it when
		/// it adds a placeholder row.
		/// </summary>
		protected static bool m_constraints_saved=false;

protected static bool                          m_group_definition_refreshing=false;

		protected bool m_ignore_change_event = false;

		protected static string m_base_dir = null;
		/// <summary>
		/// Unmanaged paths of the solver's input and output files. Both are static, start as null,
		/// and are passed unchanged to InitiateOptimization on every parametric run.
		/// </summary>
		protected static unsafe sbyte*    m_qp_input_file = null;
		protected static unsafe sbyte*    m_qp_output_file = null;

		/// <summary>
		/// Maps OPTIMIZATION_INCREMENT_TYPES to the text shown in m_cbx_increment_type. The
		/// drop-down holds these exact values, so IndexOf on the previous text finds a surviving
		/// entry.
		/// </summary>
		protected System.Collections.Hashtable m_hsh_increment_type_to_display;
		protected System.Collections.Hashtable m_hsh_display_to_increment_type;
		/// <summary>
		/// Maps CONSTRAINT_TYPES to the name shown in the GROUP1 column of portfolio constraint
		/// rows.
		/// </summary>
		protected System.Collections.Hashtable m_hsh_portfolioconstraint_type_to_display;
		protected System.Collections.Hashtable m_hsh_display_to_portfolioconstraint_type;
		/// <summary>
		/// Maps CONSTRAINT_TYPES to the value stored in the TYPE column of portfolio constraint
		/// rows. Asset and group rows use ConstraintTypeToString instead.
		/// </summary>
		protected System.Collections.Hashtable m_hsh_constrainttype_to_dts_constrainttype;
		/// <summary>
		/// Keyed by the int error code from GetOptimizationErrorCode. Any code with no entry here
		/// is reported as "Unknown error".
		/// </summary>
		protected System.Collections.Hashtable m_hsh_optimization_error_to_feedback_str;
		/// <summary>
		/// The control whose click started the most recent parametric optimization.
		/// </summary>
		protected System.Windows.Forms.Control m_ctr_control;
		protected bool m_loading_from_document = false;
		protected static bool                          m_set_sum_weights = false;

		protected static int m_index_constraint=0;
		protected System.Collections.ArrayList m_list_dropdown_items = null;
		protected static string m_constraint_value_type_str=String.Empty;
		protected static string m_constraint_list_str=String.Empty;
		protected static string m_qp_inout_location_str=String.Empty;

		public FormGetNewGroupDefinitionName m_frm_get_new_group_definition_name = null;
		protected FormFullScaleFeedback              m_frm_fso_feedback = null;

		/// <summary>
		/// Group definition name to reselect when the group definitions tab is entered, as long as
		/// the document still holds a definition with that name.
		/// </summary>
		protected static string m_selected_name = null;


		/// <summary>
		/// When true, InitializeFormFSOParams widens several gamma and shape ranges from ±10 to ±50
		/// and gives the S-shape inputs explicit ranges.
		/// </summary>
		protected static bool m_is_regents = false;

		//-------------------------------------------------------------------------
#endregion
		//-------------------------------------------------------------------------
		// Constants
		//
		//-------------------------------------------------------------------------
#region enums
		public enum COLUMNS 
		{
			/// <summary>
			/// Column positions in m_tbl_weights_bounds. COUNT is the number of columns, one past
			/// TRANSACTION_COST.
			/// </summary>
			COUNT					=8,
			BENCHMARK2				=6,
			BENCHMARK1				=5,
			CURRENT					=4,
			NAME					=0,
			TRANSACTION_COST		=7,
			MAXIMUM					=3,
			MINIMUM					=2,
			ENABLED					=1

		};
		//-------------------------------------------------------------------------
		public enum CONSTRAINT_COLUMNS 
		{
			/// <summary>
			/// Column positions in m_tbl_constraints. RefreshConstraintsToDisplay and
			/// AddNewConstraintToGrid write several of these positions as literal indexes, so the
			/// enum and those literals must change together.
			/// </summary>
			DISPLAY_ROW				=6,
			INSTRUMENT_ID			=5,
			TYPE					=4,
			VALUE					=3,
			GROUP2					=2,
			OPERATOR				=1,
			GROUP1					=0
		};

		//-------------------------------------------------------------------------
		public enum CONSTRAINT_TYPE_COLUMN 
		{
			NONE					=9,
			RISK					=4,
			RETURN					=2,
			RATIO					=8,
			DURATION				=7,
			TRACKING_ERROR2			=6,
			TRACKING_ERROR			=5,
			BETA					=3,
			WEIGHT					=1,
			SUMOFWEIGHTS			=0
		};
		//-------------------------------------------------------------------------
		public enum GROUP_DEFINITION_COLUMNS 
		{
			/// <summary>
			/// Column positions in the group definitions grid. Position 3 has no name here, and
			/// DoOnShowScalarsCheckedChanged addresses it directly.
			/// </summary>
			SCALAR					=4,
			INSTRUMENT_ID			=2,
			INSTRUMENT_NAME			=1,
			MEMBER					=0
		};

		//-------------------------------------------------------------------------
#endregion
		//-------------------------------------------------------------------------
#region Construction
				
		public FormOptimizationConfig ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// CustomInit runs after InitializeComponent, so the designer controls it uses already
			// exist.
			CustomInit();
		}
		//-------------------------------------------------------------------------
#endregion
		//-------------------------------------------------------------------------
#region Clean up
		//-------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, never from the
			// finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		//-------------------------------------------------------------------------
#region Virtual methods

		//-----------------------------------------------------------------------------
		public virtual void OnFormActivate()
		{
			// Each public virtual entry point called by the module wrapper delegates to a
			// protected DoOn method.
			DoOnActivate();
		}

		//-----------------------------------------------------------------------------
		public virtual void OnFormDeActivate()
		{
			DoOnDeActivate();
		}

		//-----------------------------------------------------------------------------
		public virtual void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{
			DoOnGenerateReport(rpt);
		}

		//-------------------------------------------------------------------------
#endregion
		//-------------------------------------------------------------------------
#region Virtual implementations
		
		//-----------------------------------------------------------------------------
		protected void DoOnDeActivate()
		{
			// Every deactivation, including the one in FSODeActivate, writes the grid's
			// constraints into the document, so grid edits are kept when the user leaves the form.
			PushConstraintsToBinDocFromDisplay();
		}

		//-----------------------------------------------------------------------------
		protected void SelectOptimizeObjective(OPTIMIZATION_OBJECTIVE_TYPES type)
		{
			// Only the four parametric objectives have buttons to check. FSO and FSO_MV leave the
			// buttons as they are, and None unchecks all four.
			switch(type)
			{
				case OPTIMIZATION_OBJECTIVE_TYPES.MV:
				m_rdb_mv.Checked=true;
				break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MTE:
				m_rdb_mt.Checked=true;
				break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MVTE:
				m_rdb_mvte.Checked=true;
				break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MTT:
				m_rdb_mtt.Checked=true;
				break;
				case OPTIMIZATION_OBJECTIVE_TYPES.FSO:
				break;
				case OPTIMIZATION_OBJECTIVE_TYPES.FSO_MV:
				break;
				case OPTIMIZATION_OBJECTIVE_TYPES.None:
				m_rdb_mv.Checked=false;
				m_rdb_mt.Checked=false;
				m_rdb_mvte.Checked=false;
				m_rdb_mtt.Checked=false;
				break;
				default:
					break;
			}

		}

		//-----------------------------------------------------------------------------
		protected void DoOnOptimizerObjectiveChange(object sender)
		{
			object  obj;
			obj = (sender as Janus.Windows.EditControls.UIRadioButton).Tag;
			int item_index;

			string item_text;

			// The Tag text must parse as Int16 and equal an OPTIMIZATION_OBJECTIVE_TYPES value.
			// The type is stored in the helper before any control on the form changes; a button
			// being unchecked (another chosen, or none for a new case) stores nothing.
			if((sender as Janus.Windows.EditControls.UIRadioButton).Checked)
				HelperOptimization.Instance().SetOptimizationType((OPTIMIZATION_OBJECTIVE_TYPES)(Convert.ToInt16(obj.ToString())));

			//As a default, disable risk_aversion,tracking_risk and tracking_ratio controls.			
			m_lbl_risk_aversion.Enabled = false;
			m_nmr_risk_aversion.Enabled = false;
			m_lbl_tracking_aversion.Enabled = false;
			m_nmr_tracking_aversion.Enabled = false;
			m_lbl_tracking_ratio.Enabled = false;
			m_nmr_tracking_ratio.Enabled = false;

			//store the selected item text in the temporary variable so that after reassembling the drop down list, 
			//we can set the increment type drop down list to the originally selected item text if the item exists.
			//If not, select default (None) item
			item_text = m_cbx_increment_type.Text;

			//Clear up all elements in the incremental type drop down list
			m_cbx_increment_type.Items.Clear();
			//Rebuild the increment type drop down list with all increment types,
			//then remove the ones that do not apply to the selected objective.
			m_cbx_increment_type.Items.Add(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.None]);
			// The four entries are added in a fixed order with None first. None is never removed,
			// so it always stays at index 0.
			m_cbx_increment_type.Items.Add(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.AbsRiskAversion]);
			m_cbx_increment_type.Items.Add(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.TEAversion]);
			m_cbx_increment_type.Items.Add(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.TEAversion2]);
			
			//Target return maximization description
			if(m_rdb_mv.Checked)
			{
				// With m_rdb_mv checked the list ends up as None and AbsRiskAversion. Removing an
				// entry that is not in the list changes nothing.
				m_lbl_risk_aversion.Enabled = true;
				m_nmr_risk_aversion.Enabled = true;
				m_cbx_increment_type.Items.Remove(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.TEAversion]);
				m_cbx_increment_type.Items.Remove(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.TEAversion2]);
			}

			//Tracking Risk minimization description
			if(m_rdb_mt.Checked)
			{
				// With m_rdb_mt checked the list ends up as None and TEAversion, and only the
				// tracking-aversion input is enabled.
				m_lbl_tracking_aversion.Enabled = true;
				m_nmr_tracking_aversion.Enabled = true;
				m_cbx_increment_type.Items.Remove(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.AbsRiskAversion]);
				m_cbx_increment_type.Items.Remove(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.TEAversion2]);
			}

			//Signal-to-Noise Ratio maximization discription
			if(m_rdb_mvte.Checked)
			{
				// With m_rdb_mvte checked the list keeps None, AbsRiskAversion and TEAversion, and
				// both aversion inputs are enabled.
				m_lbl_risk_aversion.Enabled = true;
				m_nmr_risk_aversion.Enabled = true;
				m_lbl_tracking_aversion.Enabled = true;
				m_nmr_tracking_aversion.Enabled = true;
				m_cbx_increment_type.Items.Remove(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.TEAversion2]);
			}

			//Ratio of Target Return to Tracking Risk maximization discription
			if(m_rdb_mtt.Checked)
			{
				// With m_rdb_mtt checked the list keeps None, TEAversion and TEAversion2. If no
				// objective button is checked, all four types stay and all three inputs remain
				// disabled.
				m_lbl_tracking_aversion.Enabled = true;
				m_nmr_tracking_aversion.Enabled = true;
				m_lbl_tracking_ratio.Enabled = true;
				m_nmr_tracking_ratio.Enabled = true;
				m_cbx_increment_type.Items.Remove(m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.AbsRiskAversion]);
			}

			// Example: TEAversion2 was selected and m_rdb_mv is now checked. That text is gone
			// from the list, so IndexOf returns -1 and the text of the None entry is shown
			// instead.
			item_index = m_cbx_increment_type.Items.IndexOf(item_text);
			//if stored selection exists,return back to that incremental selection.			
			if(item_index != (-1))
			{
				m_cbx_increment_type.SelectedIndex = item_index;
			}
			//if not, select default - None
			else
			{
				// Sets the text of the None entry, which is always in the list after the rebuild.
				m_cbx_increment_type.Text = m_hsh_increment_type_to_display[OPTIMIZATION_INCREMENT_TYPES.None].ToString();
			}
		}

		//-------------------------------------------------------------------------
		protected unsafe void DoOnOptimizeClick(object sender)
		{
			int result;

			// Stores the clicked control in m_ctr_control.
			m_ctr_control=(Control)sender;
			// The wait cursor is set on the main form, not on this one, and is set back to the
			// default at the end of this method.
			FormMain.Instance().Cursor=Cursors.WaitCursor;

			//Save all changes to the constraints before optimizing.
			PushConstraintsToBinDocFromDisplay();
			// The parameters shown are those optimised, as for the full-scale optimisation.
			DoOnOptimizationParametersChanged(sender);

			// Constraints and parameters are pushed before this call. A false result means the
			// failure is described by GetOptimizationErrorCode.
			if(HelperOptimization.Instance().InitiateOptimization(m_qp_input_file, m_qp_output_file))
			{
				// On success the helper moves to the optimal result before the flow manager
				// switches to the portfolio analysis form.
				HelperOptimization.Instance().MoveToOptimal();
				FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS);
			}
			else
			{
				//Paste the optimization error message into the error provider so that users will be informed.
				string error_str;
				// The code is read first to check whether m_hsh_optimization_error_to_feedback_str
				// has a message for it.
				int optimization_error = HelperOptimization.Instance().GetOptimizationErrorCode();
				if(m_hsh_optimization_error_to_feedback_str.ContainsKey(optimization_error))
				{
					
					result = HelperOptimization.Instance().GetOptimizationErrorCode();
					error_str=m_hsh_optimization_error_to_feedback_str[result].ToString();
					// The mapped message is attached to the anchor label and also logged with the
					// same text.
					m_err_optimization.SetError(m_lbl_dummyError,error_str);
					RENDALIN.MessageLogger.LogMessage(error_str, true);
					
				}
				else
				{
					// A code with no mapped message still puts an error on the label, with fixed
					// text.
					m_err_optimization.SetError(m_lbl_dummyError,"Unknown error");
					RENDALIN.MessageLogger.LogMessage("Unknown error", true);
				}
			}
			FormMain.Instance().Cursor=Cursors.Default;
		}

		//-----------------------------------------------------------------------------
		protected void RefreshConstraintsToDisplay()
		{
			// Rebuilds m_tbl_constraints from the document in three passes: portfolio, then asset,
			// then group constraints. Disabled constraints are skipped, rows keep that order, and
			// each row stores its document display row in column 6.
			int asset_constraint_count;
			int asset_id_index;
			int portfolio_constraint_count;
			int portfolio_constraint_index;
			int group_constraint_count;
			int group_constraint_index;
			int display_row;
			DataRow aRow;

			//Clear the contents of the grid.
			m_tbl_constraints.Clear();

			//First, loop through the PORTFOLIO CONSTRAINT LIST and add the enabled constraints.
			portfolio_constraint_count=BinaryDocumentMirror.Instance().GetPortfolioConstraintList().Count;
			// For portfolio rows, GROUP2 is always "Define", TYPE is mapped through
			// m_hsh_constrainttype_to_dts_constrainttype, and column 5 (instrument id) is left
			// unset as DBNull.
			for(portfolio_constraint_index=0;portfolio_constraint_index<portfolio_constraint_count;portfolio_constraint_index++)
			{
				BinaryDocumentMirror.PortfolioConstraintRowStruct portfolio_row = BinaryDocumentMirror.Instance().GetPortfolioConstraintList()[portfolio_constraint_index] as BinaryDocumentMirror.PortfolioConstraintRowStruct;

				if(portfolio_row.GetIsEnabled())
				{
					aRow=m_tbl_constraints.NewRow();

					//The constraint name, such as Return, Risk, Tracking Error etc..
					if(portfolio_row.GetType() != CONSTRAINT_TYPES.Ratio && portfolio_row.GetType() != CONSTRAINT_TYPES.SumOfAssetWeights)
					{
						// Ratio and SumOfAssetWeights constraints get the placeholder "Define" in
						// the name column instead of a mapped name.
						aRow[0]=m_hsh_portfolioconstraint_type_to_display[portfolio_row.GetType()];
					}
					else
					{
						aRow[0]="Define";
					}

					aRow[2]="Define";

					//Convert ConstraintOperator to the constraint operator symbol  {<=, ==, >=}
					aRow[1]=HelperConstraints.Instance().QPDllOperatorToString(portfolio_row.GetOperator());

					//The RHS value of the constraint
					double portfolio_rhs_value=portfolio_row.GetRHSValue();
					aRow[3]=portfolio_rhs_value;

					//Convert the Constraint Type to the data set constraint type.
					CONSTRAINT_TYPES constraint_type=portfolio_row.GetType();
					aRow[4]=m_hsh_constrainttype_to_dts_constrainttype[constraint_type];

					display_row=portfolio_row.GetDisplayRow();
					aRow[6]=display_row;
					m_tbl_constraints.Rows.Add(aRow);
				}
			}

			//Loop through the ASSET CONSTRAINT LIST that is loaded from a database file and set up
			//the Asset Constraint Grid
			asset_constraint_count=BinaryDocumentMirror.Instance().GetAssetConstraintList().Count;
			// For asset rows, the name is the instrument's display name from
			// HelperPortfolioConstruction and TYPE comes from ConstraintTypeToString.
			for(asset_id_index=0;asset_id_index<asset_constraint_count;asset_id_index++)
			{
				BinaryDocumentMirror.AssetConstraintRowStruct assetconstrow = BinaryDocumentMirror.Instance().GetAssetConstraintList()[asset_id_index] as BinaryDocumentMirror.AssetConstraintRowStruct;
	
				if(assetconstrow.GetIsEnabled())
				{//If the constraint a show (Enabled) type, add it to the display data set.
					aRow=m_tbl_constraints.NewRow();

					//Initially, Set the constraint name to the display name of the instrument
					aRow[0]=HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(assetconstrow.GetInstrumentId());

					// Like portfolio rows, asset rows always show "Define" in GROUP2.
					aRow[2]="Define";

					//Convert ConstraintOperator to the constraint operator symbol  {<=, ==, >=}
					aRow[1]=HelperConstraints.Instance().QPDllOperatorToString(assetconstrow.GetOperator());

					//The RHS value of the constraint
					double rhs_value=assetconstrow.GetRHSValue();
					aRow[3]=rhs_value;

					//Convert the Constraint Type in Numeric format to the String format.
					aRow[4]=HelperConstraints.Instance().ConstraintTypeToString(assetconstrow.GetType());
						
					//Keep track of InstrumentID (Will update the instrument ID in the weights-and-bounds grid when the user clicks on the accept button)                
					aRow[5] = assetconstrow.GetInstrumentId();

					//Indicated the constraint location in the weight vector 
					display_row=assetconstrow.GetDisplayRow();
					aRow[6]=display_row;

					m_tbl_constraints.Rows.Add(aRow);
				}
			}

			BinaryDocumentMirror.GroupConstraintRowStruct constraint_row;
			// load all of the group constraints that you want to display
			group_constraint_count=BinaryDocumentMirror.Instance().GetGroupConstraintList().Count;
			// For group rows, the name column holds the first group, column 5 stays DBNull, and
			// TYPE comes from ConstraintTypeToString.
			for(group_constraint_index=0;group_constraint_index<group_constraint_count;group_constraint_index++)
			{
				constraint_row = BinaryDocumentMirror.Instance().GetGroupConstraintList()[group_constraint_index] as BinaryDocumentMirror.GroupConstraintRowStruct;

				if(constraint_row.GetIsEnabled())
				{//If the constraint a show (Enabled) type, add it to the display data set.
					aRow=m_tbl_constraints.NewRow();						   

					//The first column contains the name of the first group.
					aRow[0]=constraint_row.GetGroupName1();

					// A null second group leaves GROUP2 as DBNull. An empty second group shows
					// "Define", and any other value is shown as it is.
					if(constraint_row.GetGroupName2()!= null)
					{
						if(constraint_row.GetGroupName2()!= null && constraint_row.GetGroupName2().CompareTo("")!=0)
						{
							aRow[2]=constraint_row.GetGroupName2();
						}
						else
						{
							aRow[2]="Define";
						}
					}


					//Convert ConstraintOperator to the constraint operator symbol  {<=, ==, >=}
					aRow[1]=HelperConstraints.Instance().QPDllOperatorToString(constraint_row.GetOperator());

					//The RHS value of the constraint
					double rhs_value=constraint_row.GetRHSValue();
					aRow[3]=rhs_value;

					//Convert the Constraint Type in Numeric format to the String format.							
					aRow[4]=HelperConstraints.Instance().ConstraintTypeToString(constraint_row.GetType());
						
					display_row=constraint_row.GetDisplayRow();

					aRow[6]=display_row;
					m_tbl_constraints.Rows.Add(aRow);
				}
			}
			// The grid is refreshed once, after all three passes have filled the table.
			m_grd_constraints.Refresh();
			m_grd_constraints.Update();
		}

		//-----------------------------------------------------------------------------
		protected void DeleteConstraintsByDisplay()
		{
		}

		//-----------------------------------------------------------------------------
		protected void InitializeSumOfAssetWeights()
		{
			// Appends a "Sum Of Asset Weights" row with "==" and 1.0 of type Weight, unless the
			// table already has a Weight row with that name.
			int index;
			DataRow aRow;

			int row_count = m_tbl_constraints.Rows.Count;
			bool found= false;
			string instrument_name;
			for (index=0; index<row_count; index++)
			{
				//Rows without a numeric value are skipped.
				try
				{
					string row_type;

					row_type = m_tbl_constraints.Rows[index][(int)CONSTRAINT_COLUMNS.TYPE].ToString();
					instrument_name = m_tbl_constraints.Rows[index][(int)CONSTRAINT_COLUMNS.GROUP1].ToString();
					double rhs_value = Convert.ToDouble(m_tbl_constraints.Rows[index][(int)CONSTRAINT_COLUMNS.VALUE]);

					if(row_type.CompareTo("Weight")==0 && instrument_name.CompareTo("Sum Of Asset Weights")==0)
					{
						found=true;
					}
				}
				catch(Exception)
				{
				}
			}

			// The appended row goes after every row loaded from the document and gets no
			// instrument id or display row.
			if(found==false)
			{
				aRow=m_tbl_constraints.NewRow();
				//Initially, Set the constraint name
				aRow[(int)CONSTRAINT_COLUMNS.GROUP1]="Sum Of Asset Weights";
			
				aRow[(int)CONSTRAINT_COLUMNS.GROUP2]="Define";

				//Initially, Set the constraint operator.						   
				aRow[(int)CONSTRAINT_COLUMNS.OPERATOR]="==";

				//Initially, Set the constraint value.						   
				aRow[(int)CONSTRAINT_COLUMNS.VALUE]=1.0;

				//Initially, Set the Constraint Category.
				aRow[(int)CONSTRAINT_COLUMNS.TYPE]="Weight";

				m_tbl_constraints.Rows.Add(aRow);

				m_grd_constraints.Refresh();
				m_grd_constraints.Update();
			}
		}

		//---------------------------------------------------------------------
		protected void OnConstraintsBasicModeClick()
		{
			// Basic mode only hides the GROUP2 column. Its values stay in the table and are still
			// pushed to the document.
			m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP2].Visible=false;
		}
		
		//---------------------------------------------------------------------
		protected void OnConstraintsAdvanceModeClick()
		{
			m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP2].Visible=true;
		}

		//---------------------------------------------------------------------
		protected void UpdateOperatorDropDownListsLive(object sender,Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			Janus.Windows.GridEX.GridEXValueListItemCollection operator_column_value_list;
			Janus.Windows.GridEX.GridEXValueListItem item_ge;
			Janus.Windows.GridEX.GridEXValueListItem item_eq;
			Janus.Windows.GridEX.GridEXValueListItem item_le;
			string	group_name;
			
			Janus.Windows.GridEX.GridEX gridView=sender as Janus.Windows.GridEX.GridEX;

			//Locate current column index, if(OPERATOR), retrieve GROUP2 column value (if any)
			int row_index = gridView.Row;
			int current_column_index = gridView.CurrentColumn.Index;

			// group_name stays null unless the current column is position 1 (OPERATOR). A failure
			// while reading the GROUP2 cell at position 2, such as no current row, also leaves it
			// null, and the full operator list is then offered.
			group_name = null;
			try
			{
				if(current_column_index == 1)
				{
					group_name= (((Janus.Windows.GridEX.GridEXRow)(gridView.GetRows()[row_index])).Cells[2].Text);
				}
			}
			catch(Exception)
			{
			}

			// Every row of the OPERATOR column shares this value list, so it is cleared and
			// rebuilt for the row being edited each time a drop-down opens.
			operator_column_value_list=m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.OPERATOR].ValueList;

			//If operator_column_value_list is not Null, the set of value lists can be managed.
			if(operator_column_value_list != null)
			{operator_column_value_list.Clear();}


			//If GROUP2 is a group definition, constraint operator is limited to ==
			if((group_name!=null) && BinaryDocumentMirror.Instance().GetGroupDefinition(group_name))
			{
				// Example: when GROUP2 names a group definition that GetGroupDefinition accepts,
				// only "==" is offered. When GROUP2 is "Define", or any name it rejects, "<=",
				// "==" and ">=" are offered.
				if(operator_column_value_list != null)
				{
					item_eq = new Janus.Windows.GridEX.GridEXValueListItem();
					item_eq.Text="==";
					item_eq.Value="==";
					operator_column_value_list.Add(item_eq);
				}
			}
			else
			{
				//If GROUP2 is not specified, full list is required.
				if(operator_column_value_list != null)
				{
					item_le = new Janus.Windows.GridEX.GridEXValueListItem();
					item_eq = new Janus.Windows.GridEX.GridEXValueListItem();
					item_ge = new Janus.Windows.GridEX.GridEXValueListItem();
					item_le.Text="<=";
					item_le.Value="<=";
					operator_column_value_list.Add(item_le);
					item_eq.Text="==";
					item_eq.Value="==";
					operator_column_value_list.Add(item_eq);
					item_ge.Text=">=";
					item_ge.Value=">=";
					operator_column_value_list.Add(item_ge);
				}
			}
		}

		//-----------------------------------------------------------------------------
		protected void RefreshGroupDefinitionsNameListDisplay()
		{
			int index;
			string group_name;
			
			//Clear contents from Group Definition Name drop down list.
			((System.Collections.CollectionBase)m_cbx_group_name.Items).Clear();
			// GetAllGroupDefinitionNames fills this list. If it returns false, the drop-down stays
			// empty after the clear above.
			ArrayList group_name_list =new System.Collections.ArrayList();
			if(HelperConstraints.Instance().GetAllGroupDefinitionNames(group_name_list))
			{
				int len = group_name_list.Count;
				for(index=0;index<len;index++)
				{
					group_name = (group_name_list[index]).ToString();
					// A repeated name is added only once.
					if(!m_cbx_group_name.Items.Contains(group_name))
					{
						m_cbx_group_name.Items.Add(group_name, group_name);
					}
				}
			}
		}

		//-----------------------------------------------------------------------------
		protected void RefreshGroupDefinitionsToDocument()
		{
		}

		//-------------------------------------------------------------------------
		protected void AddNewConstraintToGrid()
		{
			//First, validate the entire row to check if the new row data is not Null or
			//an empty string
			if(ValidateNewRow())
			{
				// ValidateNewRow checks the grid's current row. A new row is refused while that
				// row's GROUP1 is still "Define" or starts with a space or with "--".
				DataRow aRow;
			
				//Initially, Set the constraint name
				aRow=m_tbl_constraints.NewRow();
				aRow[0]="Define";
						
				//Second, set the second group to be defined
				aRow[2]="Define";

				//To-be-selected in the ValueList.
				aRow[(int)CONSTRAINT_COLUMNS.OPERATOR]="Select";
							
				//Initially,Leave the Value field blank					   
				aRow[3]=System.DBNull.Value;
	
				// The placeholder row has "Define" in both group columns, "Select" as its
				// operator, a null value, and no type, instrument id or display row.
				m_tbl_constraints.Rows.Add(aRow);

				// Marks the constraints as unsaved, then lets OnConstraintRecordUpdated react to
				// the new row.
				m_constraints_saved=false;
				m_grd_constraints.Refresh();
				OnConstraintRecordUpdated();
			}
			else
			{
				// The table is left unchanged when the current row is incomplete.
				RENDALIN.MessageLogger.LogMessage("Warning: You have not defined your constraint entirely", true);
			}
		}

		//-----------------------------------------------------------------------------
		protected void DeleteConstraintFromGrid()
		{
			int index;
			bool found=false;

			//Make use of an array of Grid Rows to locate selected cells
			Janus.Windows.GridEX.GridEXRow[] g_row = m_grd_constraints.GetRows();

			// The loop stops at the first selected grid row, so only one row is deleted even when
			// several are selected.
			int row_count=g_row.Length;
			int selected_row_index=0;

			for (index=0; ((!found)&&(index<row_count)); index++)
			{
				if(g_row[index].Selected)
				{
					selected_row_index=index;
					found=true;
				}
			}

			// The grid row leads back to its table row through its DataRowView, so the removal
			// does not depend on the grid and the table having the same order.
			if(found)
			{
				//Delete the whole row if any cell in a row is selected
				m_tbl_constraints.Rows.Remove(((DataRowView)g_row[selected_row_index].DataRow).Row);

				m_grd_constraints.Update();
				m_grd_constraints.Refresh();
			}
			else
			{
				RENDALIN.MessageLogger.LogMessage("Please select a constraint row to delete", true);
			}

			// Runs whether or not a row was deleted, so OnConstraintRecordUpdated is called after
			// every delete attempt.
			OnConstraintGridCellEdited(null,null);
		}

		//-----------------------------------------------------------------------------
		protected void DoOnShowScalarsCheckedChanged()
		{
			// Column visibility follows the checkbox each time the checkbox changes.
			if(m_chk_show_scalars.Checked)
			{
				m_grd_group_definitions.RootTable.Columns[3].Visible=true;
			}
			else
			{
				m_grd_group_definitions.RootTable.Columns[3].Visible=false;
			}
		}

		//-----------------------------------------------------------------------------
		protected bool ValidateNewRow()
		{
			// Only the current row's GROUP1 text decides the result. "Define", text starting with
			// a space, or text starting with "--" returns false; any other name, such as
			// "Equities", returns true.
			bool row_is_valid;

			// With no current row (an empty grid) there is nothing to reject.
			if(m_grd_constraints.GetRow()==null)
			{
				return true;
			}

			//First, check the Constraint Name Field
			if((m_grd_constraints.GetRow().Cells[(int)CONSTRAINT_COLUMNS.GROUP1].Text.CompareTo("Define")==0) ||
					m_grd_constraints.GetRow().Cells[(int)CONSTRAINT_COLUMNS.GROUP1].Text.StartsWith(" ") ||
					m_grd_constraints.GetRow().Cells[(int)CONSTRAINT_COLUMNS.GROUP1].Text.StartsWith("--"))
			{
				row_is_valid = false;
			}
			else
			{
				row_is_valid = true;
			}

			return row_is_valid;
		}

		//-----------------------------------------------------------------------------
		protected void InitializeUtilityChart()
		{
			HelperXceedCharts.Instance().InitializeUtilityLineChart(m_xcd_utility);
		}

		//-----------------------------------------------------------------------------
		protected void DoOnUtilityCheckChanged()
		{
			//enable shape and kink labels/nmrs
			m_lbl_s_theta.Enabled = true;
			// Every shape, kink and power label and input is enabled on each call, whatever
			// utility is chosen. Which of them the user can reach depends only on which panel is
			// open.
			m_lbl_s_gamma2.Enabled = true;
			m_lbl_s_gamma1.Enabled = true;
			m_lbl_s_ab.Enabled = true;
			m_lbl_kink_theta.Enabled = true;
			m_lbl_kink_gamma2.Enabled = true;
			m_lbl_kink_gamma1.Enabled = true;
			m_lbl_power_gamma1.Enabled = true;
			m_nmr_s_theta.Enabled = true;
			m_nmr_s_gamma2.Enabled = true;
			m_nmr_s_gamma1.Enabled = true;
			m_nmr_s_ab.Enabled = true;
			m_nmr_kink_theta.Enabled = true;
			m_nmr_kink_gamma1.Enabled = true;
			m_nmr_kink_gamma2.Enabled = true;
			m_nmr_power_gamma1.Enabled = true;

			// In full-scale mode all six parameter panels are closed first. Then the panel of the
			// first checked button in the order logwealth, bilinear, sshape, custom 1, custom 2 is
			// reopened. If none is checked, all six stay closed.
			if(!m_pnl_fullscale_optimization.Closed)
			{
				// if FSO is open, close all parameter psubs first

				m_pnl_parameters_parametric.Closed = true;
				m_pnl_parameters_power.Closed = true;
				m_pnl_parameters_bilinear.Closed = true;
				m_pnl_parameters_sshape.Closed = true;
				
				m_pnl_parameters_custom_utility1.Closed = true;
				m_pnl_parameters_custom_utility2.Closed = true;

				// then open the psub of the selected utility type

				if(m_rdb_logwealth.Checked)
				{
					// The logwealth button opens the power parameter panel.
					m_pnl_parameters_power.Closed = false;
				}
				else if(m_rdb_bilinear.Checked)
				{
					m_pnl_parameters_bilinear.Closed = false;
				}
				else if(m_rdb_sshape.Checked)
				{
					m_pnl_parameters_sshape.Closed = false;
				}
				else if(m_rdb_custom_utility1.Checked)
				{
					// The two custom utilities each have their own parameter panel.
					m_pnl_parameters_custom_utility1.Closed=false;
				}
				else if(m_rdb_custom_utility2.Checked)
				{
					m_pnl_parameters_custom_utility2.Closed=false;
				}

			}
			else
			{
				//If FSO tab is not opened, open the parameters_parametric psub only

				m_pnl_parameters_parametric.Closed = false;
				// Outside full-scale mode only the parametric panel is open, whichever utility
				// button is checked.
				m_pnl_parameters_power.Closed = true;
				m_pnl_parameters_bilinear.Closed = true;
				m_pnl_parameters_sshape.Closed = true;

				m_pnl_parameters_custom_utility1.Closed = true;
				m_pnl_parameters_custom_utility2.Closed = true;

			}
			// The chart is redrawn after the panels change, in both modes.
			RefreshUtilityChart();
		}

		//-----------------------------------------------------------------------------
		protected void DoOnUtilityPeriodicityChanged()
		{
			//the check on monthly observations is only applied to the fit
		}

		//-----------------------------------------------------------------------------
		protected bool CheckSufficientDataPoints(double num_returns, int util_periodicity, int frequency)
		{
			bool minimum_datapts = false;
			// frequency / util_periodicity is integer division, and num_returns is then divided by
			// that result as a double and truncated. Example: 60 returns, frequency 12,
			// util_periodicity 3 gives 12/3 = 4 and 60/4 = 15, so the result is true. 18 returns
			// with util_periodicity 1 gives 18/12 = 1.5, truncated to 1, so the result is false. A
			// util_periodicity of 0 throws DivideByZeroException.
			if( (int)(num_returns / (frequency / util_periodicity)) < 5)
				minimum_datapts = false;
			else
				minimum_datapts = true;

			return minimum_datapts;
		}

		//-----------------------------------------------------------------------------
		public void ShowFSOTab()
		{
			// DoOnActivate runs before the panels are switched. DoOnUtilityCheckChanged must run
			// after m_pnl_fullscale_optimization is opened so that it takes the full-scale branch
			// and opens the chosen utility's panel.
			DoOnActivate();
			m_btn_optimize.Visible=false;
			m_btn_fso_optimize.Visible=true;
			m_pnl_parametric_optimization.Closed = true;
			m_pnl_fullscale_optimization.Closed = false;
			m_pnl_utility_plot.Closed = false;
			m_pnl_ui_utility.Closed = false;
			m_pnl_utility_horizon.Closed = false;
			//make the utility horizon panel bigger
			m_pnl_utility_horizon.Height = 30;
			//enable or disable labels and nmrs for shape and kink
			DoOnUtilityCheckChanged();
		}

		//-----------------------------------------------------------------------------
		public void FSODeActivate()
		{
			// DoOnDeActivate writes the grid constraints into the document before the view is
			// switched back.
			DoOnDeActivate();
			// The parametric view comes back as ShowFSOTab took it away; the full-scale panel is
			// closed before DoOnUtilityCheckChanged reopens the parametric parameters.
			m_btn_optimize.Visible=true;
			m_btn_fso_optimize.Visible=false;
			m_pnl_parametric_optimization.Closed = false;
			m_pnl_fullscale_optimization.Closed = true;
			m_pnl_utility_plot.Closed = true;
			m_pnl_ui_utility.Closed = true;
			m_pnl_utility_horizon.Closed = true;
			DoOnUtilityCheckChanged();
		}

		//-----------------------------------------------------------------------------
		protected void InitializeFormFSOParams()
		{
			// Every utility input steps by 0.05. Power gamma1 and the kink gammas use ±10 unless
			// m_is_regents widens them to ±50. The S-shape inputs get ±50 only under m_is_regents;
			// otherwise they keep their designer ranges.
			decimal def_inc = 0.05M;			// regular increment: 0.05
			decimal kinkgamma_upbnd= 10;			// any kink gamma upper bound: 10
			decimal kinkgamma_lowerbnd= -10;		// any kink gamma lower bound: -10
			decimal sgamma_upbnd = 50;			// wide bound: -50 to 50
			//initialize gamma1 increment to 0.05
			m_nmr_power_gamma1.Increment = def_inc;

			if(m_is_regents)
			{
				// When Minimum or Maximum of a NumericUpDown changes, its Value is clamped into
				// the new range, so a current value outside it is changed here.
				m_nmr_power_gamma1.Minimum = -sgamma_upbnd;
				m_nmr_power_gamma1.Maximum = sgamma_upbnd;
			}
			else
			{
				m_nmr_power_gamma1.Minimum = kinkgamma_lowerbnd;
				m_nmr_power_gamma1.Maximum = kinkgamma_upbnd;
			}

			//set gamma2 bounds
			m_nmr_kink_gamma2.Minimum = kinkgamma_lowerbnd;
			// Set to ±10 here and set again to ±50 below when m_is_regents is true, so in that
			// case the later assignment decides the range.
			m_nmr_kink_gamma2.Maximum = kinkgamma_upbnd;

			m_nmr_kink_gamma1.Increment = def_inc;
			m_nmr_kink_gamma2.Increment = def_inc;

			if(m_is_regents)
			{
				// Outside m_is_regents, kink gamma1 gets only its increment here and keeps its
				// designer range.
				m_nmr_kink_gamma1.Minimum = -sgamma_upbnd;
				m_nmr_kink_gamma1.Maximum = sgamma_upbnd;
				m_nmr_kink_gamma2.Minimum = -sgamma_upbnd;
				m_nmr_kink_gamma2.Maximum = sgamma_upbnd;
			}

			m_nmr_kink_theta.Increment = def_inc;
			m_nmr_s_gamma1.Increment = def_inc;
			m_nmr_s_gamma2.Increment = def_inc;
			m_nmr_s_theta.Increment = def_inc;
			m_nmr_s_ab.Increment = def_inc;

			if(m_is_regents)
			{
				// Only these S-shape bounds depend on the flag. Under it, s_ab, s_gamma1 and
				// s_gamma2 all span -50 to 50.
				m_nmr_s_ab.Maximum = sgamma_upbnd;
				m_nmr_s_ab.Minimum = -sgamma_upbnd;
				m_nmr_s_gamma1.Minimum = -sgamma_upbnd;
				m_nmr_s_gamma1.Maximum = sgamma_upbnd;
				m_nmr_s_gamma2.Minimum = -sgamma_upbnd;
				m_nmr_s_gamma2.Maximum = sgamma_upbnd;
			}

			// Both custom utilities get the same ranges whatever m_is_regents is: theta ±10 and
			// the other six inputs ±50.
			m_nmr_theta_custom1.Maximum = kinkgamma_upbnd;
			m_nmr_theta_custom1.Minimum = kinkgamma_lowerbnd;
			m_nmr_theta_custom1.Increment = def_inc;

			m_nmr_gamma1_custom1.Maximum = sgamma_upbnd;
			m_nmr_gamma1_custom1.Minimum = -sgamma_upbnd;
			m_nmr_gamma1_custom1.Increment = def_inc;

			m_nmr_gamma2_custom1.Maximum = sgamma_upbnd;
			m_nmr_gamma2_custom1.Minimum = -sgamma_upbnd;
			m_nmr_gamma2_custom1.Increment = def_inc;

			m_nmr_A_custom1.Maximum = sgamma_upbnd;
			m_nmr_A_custom1.Minimum = -sgamma_upbnd;
			m_nmr_A_custom1.Increment = def_inc;

			m_nmr_B_custom1.Maximum = sgamma_upbnd;
			m_nmr_B_custom1.Minimum = -sgamma_upbnd;
			m_nmr_B_custom1.Increment = def_inc;

			m_nmr_lambda1_custom1.Maximum = sgamma_upbnd;
			m_nmr_lambda1_custom1.Minimum = -sgamma_upbnd;
			m_nmr_lambda1_custom1.Increment = def_inc;

			m_nmr_lambda2_custom1.Maximum = sgamma_upbnd;
			m_nmr_lambda2_custom1.Minimum = -sgamma_upbnd;
			m_nmr_lambda2_custom1.Increment = def_inc;

			//----------------------------------------------------
			m_nmr_theta_custom2.Maximum = kinkgamma_upbnd;
			m_nmr_theta_custom2.Minimum = kinkgamma_lowerbnd;
			m_nmr_theta_custom2.Increment = def_inc;

			m_nmr_gamma1_custom2.Maximum = sgamma_upbnd;
			m_nmr_gamma1_custom2.Minimum = -sgamma_upbnd;
			m_nmr_gamma1_custom2.Increment = def_inc;

			m_nmr_gamma2_custom2.Maximum = sgamma_upbnd;
			m_nmr_gamma2_custom2.Minimum = -sgamma_upbnd;
			m_nmr_gamma2_custom2.Increment = def_inc;

			m_nmr_A_custom2.Maximum = sgamma_upbnd;
			m_nmr_A_custom2.Minimum = -sgamma_upbnd;
			m_nmr_A_custom2.Increment = def_inc;

			m_nmr_B_custom2.Maximum = sgamma_upbnd;
			m_nmr_B_custom2.Minimum = -sgamma_upbnd;
			m_nmr_B_custom2.Increment = def_inc;

			m_nmr_lambda1_custom2.Maximum = sgamma_upbnd;
			m_nmr_lambda1_custom2.Minimum = -sgamma_upbnd;
			m_nmr_lambda1_custom2.Increment = def_inc;

			m_nmr_lambda2_custom2.Maximum = sgamma_upbnd;
			m_nmr_lambda2_custom2.Minimum = -sgamma_upbnd;
			m_nmr_lambda2_custom2.Increment = def_inc;
		}

		//-------------------------------------------------------------------------
		protected void DoOnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{
			// Registers both callbacks on the report. The data handler below supplies the tables
			// and the objective name.
			rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler));
			rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(OnReportStartHandler));
		}

		//-------------------------------------------------------------------------
		protected void OnReportDataInitializeHandler( WPAReports.WPAReportsBaseClass rpt)
		{
			// The report reads the weights table as "tbl" and the constraints table as "tbl2".
			// Field "ObjectiveFunction" gets the display text of the current optimization type.
			rpt.AddDataTable("tbl",m_tbl_weights_bounds);
			rpt.AddDataTable("tbl2",m_tbl_constraints);
			HelperOptimization.Instance().GetOptimizationType();
			rpt.SetFieldValue("ObjectiveFunction",HelperOptimization.Instance().ConvertOptimizationTypeToDisplayString(HelperOptimization.Instance().GetOptimizationType()));
		}

		#endregion
		//-------------------------------------------------------------------------
		#region Events
		//-------------------------------------------------------------------------

		//---------------------------------------------------------------------
		private void OnCellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// An edit to the weights grid only marks the grid as changed; nothing is recalculated
			// here.
			m_grd_weights_bounds.DataChanged=true;		
		}

		//---------------------------------------------------------------------
		private void OnOptimizationObjectiveChange(object sender, System.EventArgs e)
		{
			DoOnOptimizerObjectiveChange(sender);
		}

		//---------------------------------------------------------------------
		private void OnOptimizationParametersChanged(object sender,System.EventArgs e)
		{
			DoOnOptimizationParametersChanged(sender);
		}

		//---------------------------------------------------------------------
		private void OnOptimizeClick(object sender, System.EventArgs e)
		{
			DoOnOptimizeClick(sender);
		}

		//---------------------------------------------------------------------
		private void OnPasteMinimumWeights(object sender, System.EventArgs e)
		{
			// A paste into the MINIMUM column (position 2) starts the min/max recalculation only
			// when HandlePasteClick reports success.
			if(RENDALIN.JanusUtils.HandlePasteClick(m_tbl_weights_bounds,(int)COLUMNS.MINIMUM))
			{
				DoOnMinMaxAndTransactionCostChanged();
			}
		}

		//---------------------------------------------------------------------
		private void OnPasteMaximumWeights(object sender, System.EventArgs e)
		{
			// Same as the minimum paste, but for the MAXIMUM column at position 3.
			if(RENDALIN.JanusUtils.HandlePasteClick(m_tbl_weights_bounds,(int)COLUMNS.MAXIMUM))
			{
				DoOnMinMaxAndTransactionCostChanged();
			}
		}

		//---------------------------------------------------------------------
		private void OnCopyTableToExcel(object sender, System.EventArgs e)
		{
			// Copies the grid of whichever bottom tab is selected. If the selected tab is none of
			// the three, nothing is copied.
			if(m_pnl_bottom_tabs.SelectedPanel == m_pnl_bottom_weights_and_bounds)
			{
				RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_weights_bounds,true);
			}
			else if(m_pnl_bottom_tabs.SelectedPanel == m_pnl_bottom_constraints)
			{
				RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_constraints,true);
			}
			else if(m_pnl_bottom_tabs.SelectedPanel == m_pnl_bottom_group_definitions)
			{
				RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_group_definitions,true);
			}
		}

		//---------------------------------------------------------------------
		private void OnGroupDefinitionSelectionChange(object sender, System.EventArgs e)
		{
			RefreshGroupDefinitionGrid();
		}

		//---------------------------------------------------------------------
		private void OnGroupDefinitionGridChange(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// Every column action on the group definitions grid writes the grid back into the
			// group definition structure.
			RefreshGroupDefinitionStructFromGrid();
		}

		//---------------------------------------------------------------------
		private void OnAddNewGroupDefinition(object sender, System.EventArgs e)
		{
			AddNewGroupDefinitionToGrid();
		}

		//---------------------------------------------------------------------
		private void m_bbr_constraints_ItemClick(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
		{
			// Both button bars send their item clicks to EventConstraintsConfigPanel and pass
			// their own sender through.
			EventConstraintsConfigPanel(sender, e);
		}

		//---------------------------------------------------------------------
		private void m_btn_add_Click(object sender, System.EventArgs e)
		{
			AddNewGroupDefinitionToGrid();
		}

		//---------------------------------------------------------------------
		private void OnDeleteGroupDefinition(object sender, System.EventArgs e)
		{
			DeleteGroupDefinitionFromGrid();
		}

		//---------------------------------------------------------------------
		private void m_bbr_constraints_mode_ItemClick(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
		{
			EventConstraintsConfigPanel(sender, e);
		}

		//-------------------------------------------------------------------------
		private void OnConstraintsGridValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the grid from accepting validation while its current row is
			// incomplete. Clearing DataChanged discards the pending-change flag.
			if(!ValidateNewRow())
			{
				//Cancel the validating event
				e.Cancel=true;
			
				m_grd_constraints.DataChanged=false;
			}
		}

		//-------------------------------------------------------------------------
		private void OnMinMaxChanged(object sender, System.EventArgs e)
		{
			DoOnMinMaxAndTransactionCostChanged();
		}

		//-------------------------------------------------------------------------
		private void OnConstraintsGridDropDown(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// Constraint drop-down lists are updated before the operator list. The operator list
			// reads the GROUP2 cell to choose between "==" alone and all three operators.
			UpdateConstraintDropDownListsLive(sender, e);
			UpdateOperatorDropDownListsLive(sender, e);
		}

		//-------------------------------------------------------------------------
		private void OnConstraintGridCellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			OnConstraintRecordUpdated();
		}

		//-------------------------------------------------------------------------
		private void OnTabGroupDefinitionsEnter(object sender, System.EventArgs e)
		{
			// The names are reloaded first so that the reselection below sees the current
			// definitions. The previous m_selected_name is kept only while the document still
			// holds it.
			RefreshGroupDefinitionsNameListDisplay();
			
			// if moveon to group definition tab with selection,
			// keep it, else move to its 1st selection.
			if(BinaryDocumentMirror.Instance().GetGroupDefinitionRowStruct(m_selected_name) != null &&
				m_selected_name != null)
				m_cbx_group_name.SelectedValue = m_selected_name;
			else
			{
				// try to set the SelectedIndex of cbx, if none found then
				// the intialized state should be None.
				try { 
					// On an empty drop-down, setting index 0 throws, and the catch then leaves
					// nothing selected.
					m_cbx_group_name.SelectedIndex = 0; 
				} 
				catch (Exception) {
					m_cbx_group_name.SelectedItem = null;
				}
			}

			RefreshGroupDefinitionGrid();
		}

		//---------------------------------------------------------------------
		private void OnTabControlConstraintsSelectedIndexChange(object sender, System.EventArgs e)
		{
			// A Tag of 2 marks the group definitions panel, and only that panel triggers a
			// refresh.
			if(Convert.ToInt16(m_pnl_bottom_result.SelectedPanel.Tag) == 2)
			{
				OnTabGroupDefinitionsEnter(sender, e);
			}
			else
			{
				Convert.ToInt16(m_pnl_bottom_result.SelectedPanel.Tag);
			}
		}
		//-------------------------------------------------------------------------
		private void OnConstraintsTabEnter(object sender, System.EventArgs e)
		{
		}

		//---------------------------------------------------------------------
		private void OnOptimizationConfigTabControlEnter(object sender, System.EventArgs e)
		{			
			try
			{
				// Any exception from the group definitions refresh is caught and ignored, so
				// entering this tab control raises nothing.
				OnTabGroupDefinitionsEnter(sender, e);
			}
			catch(Exception)
			{
			}
		}
	
		//-----------------------------------------------------------------------------
		private void OnUtilityTypeCheckChanged(object sender, System.EventArgs e)
		{
			// For a utility type change, panels and the chart are updated before
			// DoOnOptimizationParametersChanged runs.
			DoOnUtilityCheckChanged();
			DoOnOptimizationParametersChanged(sender);
		}

		//---------------------------------------------------------------------
		private void OnUtilityParametersChanged(object sender,System.EventArgs e)
		{
			// A parameter change redraws the chart first and then runs
			// DoOnOptimizationParametersChanged.
			RefreshUtilityChart();
			DoOnOptimizationParametersChanged(sender);
		}

		//---------------------------------------------------------------------
		private void OnFullScaleOptimizeClick(object sender, System.EventArgs e)
		{
			DoOnFullScaleOptimizeClick(sender);
		}

		//---------------------------------------------------------------------
		private void OnShowScalarsCheckedChanged(object sender, System.EventArgs e)
		{
			DoOnShowScalarsCheckedChanged();
		}

		//---------------------------------------------------------------------
		private void OnGroupDefinitionGridClick(object sender, System.EventArgs e)
		{
			// A click is handled as a grid change, with null arguments, which
			// OnGroupDefinitionGridChange does not read.
			OnGroupDefinitionGridChange(null,null);
		}

		//-----------------------------------------------------------------------------
		private void OnUtilityPeriodicityChanged(object sender, System.EventArgs e)
		{
			// A periodicity change takes effect only through DoOnOptimizationParametersChanged.
			DoOnUtilityPeriodicityChanged();
			DoOnOptimizationParametersChanged(sender);

		}

		//-----------------------------------------------------------------------------
		private void OnCopyUtilityChartClick(object sender, System.EventArgs e)
		{
			// SourceControl is the control the context menu was opened on. The as cast yields null
			// when that control is not a chart.
			Xceed.Chart.ChartControl chart=m_ctx_utility_chart.SourceControl as Xceed.Chart.ChartControl;

			HelperXceedCharts.Instance().CopyChartToClipboardThreadSafe(chart);
		}
		//-------------------------------------------------------------------------
#endregion
	}
}
