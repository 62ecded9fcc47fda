using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;

namespace CyvaNo
{
	public partial class FormOptimizationConfig
	{
		// A label and a numeric box on one line of a parameter panel.
		private NumericUpDown AddNumeric(Control parent, Label label, NumericUpDown box, string text, int y, decimal min, decimal max, decimal value, int decimals, EventHandler changed)
		{
			label.Text = text;
			label.Location = new Point(8, y + 2);
			label.Size = new Size(150, 18);
			box.Location = new Point(160, y);
			box.Size = new Size(80, 20);
			box.DecimalPlaces = decimals;
			box.Minimum = min;
			box.Maximum = max;
			box.Value = value;
			box.Increment = (decimals > 0) ? 0.05M : 1M;
			box.ValueChanged += changed;
			parent.Controls.Add(label);
			parent.Controls.Add(box);
			return box;
		}

		// The radio is checked (or not) before its handler is attached.
		private Janus.Windows.EditControls.UIRadioButton AddRadio(Control parent, Janus.Windows.EditControls.UIRadioButton radio, string text, int y, object tag, EventHandler changed, bool is_checked)
		{
			radio.Checked = is_checked;
			radio.Text = text;
			radio.Tag = tag;
			radio.Location = new Point(8, y);
			radio.Size = new Size(240, 20);
			radio.CheckedChanged += changed;
			parent.Controls.Add(radio);
			return radio;
		}

		// A dock panel whose inner container holds the content panel.
		private void SetUpPanel(UIPanel panel, UIPanelInnerContainer container, Control content, string text, int height)
		{
			content.Dock = DockStyle.Fill;
			container.Controls.Add(content);
			panel.InnerContainer = container;
			panel.Text = text;
			panel.Size = new Size(300, height);
		}

		private void AddGridColumn(Janus.Windows.GridEX.GridEX grid, System.Data.DataColumn column, string caption, bool check)
		{
			DataGridViewColumn grid_column = check ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
			grid_column.Name = column.ColumnName;
			grid_column.DataPropertyName = column.ColumnName;
			grid_column.HeaderText = caption;
			grid.Columns.Add(grid_column);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			EventHandler parameters_changed = new EventHandler(this.OnOptimizationParametersChanged);
			EventHandler utility_changed = new EventHandler(this.OnUtilityParametersChanged);

			// Tables: column names follow the COLUMNS, CONSTRAINT_COLUMNS and
			// GROUP_DEFINITION_COLUMNS positions (the report templates read them by name).
			this.m_dts_weights_bounds = new System.Data.DataSet("WeightsBounds");
			this.m_tbl_weights_bounds = new System.Data.DataTable("WeightsBounds");
			this.dataColumn1 = new System.Data.DataColumn("NAME", typeof(string));
			this.dataColumn2 = new System.Data.DataColumn("ENABLED", typeof(bool));
			this.dataColumn3 = new System.Data.DataColumn("MINIMUM", typeof(double));
			this.dataColumn4 = new System.Data.DataColumn("MAXIMUM", typeof(double));
			this.dataColumn5 = new System.Data.DataColumn("CURRENT", typeof(double));
			this.dataColumn6 = new System.Data.DataColumn("BENCHMARK1", typeof(double));
			this.dataColumn7 = new System.Data.DataColumn("BENCHMARK2", typeof(double));
			this.dataColumn18 = new System.Data.DataColumn("TRANSACTION_COST", typeof(double));
			this.m_tbl_weights_bounds.Columns.AddRange(new System.Data.DataColumn[] { this.dataColumn1, this.dataColumn2, this.dataColumn3, this.dataColumn4, this.dataColumn5, this.dataColumn6, this.dataColumn7, this.dataColumn18 });
			this.m_dts_weights_bounds.Tables.Add(this.m_tbl_weights_bounds);

			this.m_dts_constraints = new System.Data.DataSet("Constraints");
			this.m_tbl_constraints = new System.Data.DataTable("Constraints");
			this.dataColumn8 = new System.Data.DataColumn("GROUP1", typeof(string));
			this.dataColumn9 = new System.Data.DataColumn("OPERATOR", typeof(string));
			this.dataColumn10 = new System.Data.DataColumn("GROUP2", typeof(string));
			this.dataColumn11 = new System.Data.DataColumn("VALUE", typeof(double));
			this.dataColumn12 = new System.Data.DataColumn("TYPE", typeof(string));
			this.dataColumn19 = new System.Data.DataColumn("INSTRUMENT_ID", typeof(string));
			this.dataColumn20 = new System.Data.DataColumn("DISPLAY_ROW", typeof(int));
			this.m_tbl_constraints.Columns.AddRange(new System.Data.DataColumn[] { this.dataColumn8, this.dataColumn9, this.dataColumn10, this.dataColumn11, this.dataColumn12, this.dataColumn19, this.dataColumn20 });
			this.m_dts_constraints.Tables.Add(this.m_tbl_constraints);

			this.m_dts_group_definitions = new System.Data.DataSet("GroupDefinitions");
			this.m_tbl_group_definitions = new System.Data.DataTable("GroupDefinitions");
			this.dataColumn13 = new System.Data.DataColumn("MEMBER", typeof(bool));
			this.dataColumn14 = new System.Data.DataColumn("INSTRUMENT_NAME", typeof(string));
			this.dataColumn15 = new System.Data.DataColumn("INSTRUMENT_ID", typeof(string));
			this.dataColumn16 = new System.Data.DataColumn("DISPLAY_ORDER", typeof(int));
			this.dataColumn17 = new System.Data.DataColumn("SCALAR", typeof(double));
			this.m_tbl_group_definitions.Columns.AddRange(new System.Data.DataColumn[] { this.dataColumn13, this.dataColumn14, this.dataColumn15, this.dataColumn16, this.dataColumn17 });
			this.m_dts_group_definitions.Tables.Add(this.m_tbl_group_definitions);

			this.m_tip_optimization_config = new ToolTip(this.components);
			this.m_err_optimization = new ErrorProvider(this.components);
			this.m_err_optimization.ContainerControl = this;
			this.m_lbl_dummyError = new Label();
			this.m_lbl_dummyError.Size = new Size(16, 16);
			this.m_lbl_dummyError.Location = new Point(200, 8);

			// Objective and parameters
			this.m_pnl_inside_parametric_optimization = new Panel();
			this.m_rdb_mv = AddRadio(this.m_pnl_inside_parametric_optimization, new Janus.Windows.EditControls.UIRadioButton(), "Mean-Variance", 8, (int)OPTIMIZATION_OBJECTIVE_TYPES.MV, new EventHandler(this.OnOptimizationObjectiveChange), false);
			this.m_rdb_mt = AddRadio(this.m_pnl_inside_parametric_optimization, new Janus.Windows.EditControls.UIRadioButton(), "Mean-Tracking Error", 30, (int)OPTIMIZATION_OBJECTIVE_TYPES.MTE, new EventHandler(this.OnOptimizationObjectiveChange), false);
			this.m_rdb_mvte = AddRadio(this.m_pnl_inside_parametric_optimization, new Janus.Windows.EditControls.UIRadioButton(), "Mean-Variance-Tracking Error", 52, (int)OPTIMIZATION_OBJECTIVE_TYPES.MVTE, new EventHandler(this.OnOptimizationObjectiveChange), false);
			this.m_rdb_mtt = AddRadio(this.m_pnl_inside_parametric_optimization, new Janus.Windows.EditControls.UIRadioButton(), "Mean-Tracking Error (Two Benchmarks)", 74, (int)OPTIMIZATION_OBJECTIVE_TYPES.MTT, new EventHandler(this.OnOptimizationObjectiveChange), false);
			this.m_pnl_parametric_optimization = new UIPanel();
			this.m_pnl_parametric_optimizationContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parametric_optimization, this.m_pnl_parametric_optimizationContainer, this.m_pnl_inside_parametric_optimization, "Objective", 110);

			this.m_pnl_inside_fso = new Panel();
			this.m_rdb_logwealth = AddRadio(this.m_pnl_inside_fso, new Janus.Windows.EditControls.UIRadioButton(), "Power (Log Wealth)", 8, (int)UTILITY_TYPES.POWER, new EventHandler(this.OnUtilityTypeCheckChanged), true);
			this.m_rdb_bilinear = AddRadio(this.m_pnl_inside_fso, new Janus.Windows.EditControls.UIRadioButton(), "Bilinear (Kink)", 30, (int)UTILITY_TYPES.BILINEAR, new EventHandler(this.OnUtilityTypeCheckChanged), false);
			this.m_rdb_sshape = AddRadio(this.m_pnl_inside_fso, new Janus.Windows.EditControls.UIRadioButton(), "S-Shape", 52, (int)UTILITY_TYPES.S_SHAPE, new EventHandler(this.OnUtilityTypeCheckChanged), false);
			this.m_rdb_custom_utility1 = AddRadio(this.m_pnl_inside_fso, new Janus.Windows.EditControls.UIRadioButton(), "Custom Utility 1", 74, (int)UTILITY_TYPES.CUSTOM_UTILITY1, new EventHandler(this.OnUtilityTypeCheckChanged), false);
			this.m_rdb_custom_utility2 = AddRadio(this.m_pnl_inside_fso, new Janus.Windows.EditControls.UIRadioButton(), "Custom Utility 2", 96, (int)UTILITY_TYPES.CUSTOM_UTILITY2, new EventHandler(this.OnUtilityTypeCheckChanged), false);
			this.m_pnl_fullscale_optimization = new UIPanel();
			this.m_pnl_fullscale_optimizationContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_fullscale_optimization, this.m_pnl_fullscale_optimizationContainer, this.m_pnl_inside_fso, "Utility", 125);
			this.m_pnl_fullscale_optimization.Closed = true;

			this.m_pnl_inside_parameters = new Panel();
			this.m_lbl_risk_aversion = new Label();
			this.m_nmr_risk_aversion = AddNumeric(this.m_pnl_inside_parameters, this.m_lbl_risk_aversion, new NumericUpDown(), "Risk Aversion", 8, 0M, 1000M, 3M, 2, parameters_changed);
			this.m_lbl_tracking_aversion = new Label();
			this.m_nmr_tracking_aversion = AddNumeric(this.m_pnl_inside_parameters, this.m_lbl_tracking_aversion, new NumericUpDown(), "Tracking Error Aversion", 32, 0M, 1000M, 3M, 2, parameters_changed);
			this.m_lbl_tracking_ratio = new Label();
			this.m_nmr_tracking_ratio = AddNumeric(this.m_pnl_inside_parameters, this.m_lbl_tracking_ratio, new NumericUpDown(), "Tracking Ratio", 56, 0M, 1000M, 1M, 2, parameters_changed);
			this.m_lbl_increments = new Label();
			this.m_nmr_increments = AddNumeric(this.m_pnl_inside_parameters, this.m_lbl_increments, new NumericUpDown(), "Increment", 80, 0M, 100M, 0.5M, 2, parameters_changed);
			this.m_cbx_increment_type = new ComboBox();
			this.m_cbx_increment_type.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cbx_increment_type.Location = new Point(8, 104);
			this.m_cbx_increment_type.Size = new Size(232, 21);
			this.m_cbx_increment_type.SelectedIndexChanged += parameters_changed;
			this.m_pnl_inside_parameters.Controls.Add(this.m_cbx_increment_type);
			this.m_pnl_parameters_parametric = new UIPanel();
			this.m_pnl_parameters_parametricContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parameters_parametric, this.m_pnl_parameters_parametricContainer, this.m_pnl_inside_parameters, "Parameters", 135);

			this.m_pnl_inside_parameter_power = new Panel();
			this.m_lbl_power_gamma1 = new Label();
			this.m_nmr_power_gamma1 = AddNumeric(this.m_pnl_inside_parameter_power, this.m_lbl_power_gamma1, new NumericUpDown(), "Gamma", 8, -10M, 10M, 1M, 2, utility_changed);
			this.m_pnl_parameters_power = new UIPanel();
			this.m_pnl_parameters_powerContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parameters_power, this.m_pnl_parameters_powerContainer, this.m_pnl_inside_parameter_power, "Power Parameters", 135);

			this.m_pnl_inside_parameter_bilinear = new Panel();
			this.m_lbl_kink_gamma1 = new Label();
			this.m_nmr_kink_gamma1 = AddNumeric(this.m_pnl_inside_parameter_bilinear, this.m_lbl_kink_gamma1, new NumericUpDown(), "Gamma 1 (gains)", 8, -10M, 10M, 1M, 2, utility_changed);
			this.m_lbl_kink_gamma2 = new Label();
			this.m_nmr_kink_gamma2 = AddNumeric(this.m_pnl_inside_parameter_bilinear, this.m_lbl_kink_gamma2, new NumericUpDown(), "Gamma 2 (losses)", 32, -10M, 10M, 2M, 2, utility_changed);
			this.m_lbl_kink_theta = new Label();
			this.m_nmr_kink_theta = AddNumeric(this.m_pnl_inside_parameter_bilinear, this.m_lbl_kink_theta, new NumericUpDown(), "Theta (kink)", 56, -10M, 10M, 0M, 2, utility_changed);
			this.m_pnl_parameters_bilinear = new UIPanel();
			this.m_pnl_parameters_bilinearContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parameters_bilinear, this.m_pnl_parameters_bilinearContainer, this.m_pnl_inside_parameter_bilinear, "Bilinear Parameters", 135);

			this.m_pnl_inside_sshape = new Panel();
			this.m_lbl_s_gamma1 = new Label();
			this.m_nmr_s_gamma1 = AddNumeric(this.m_pnl_inside_sshape, this.m_lbl_s_gamma1, new NumericUpDown(), "Gamma 1 (gains)", 8, 0M, 10M, 0.5M, 2, utility_changed);
			this.m_lbl_s_gamma2 = new Label();
			this.m_nmr_s_gamma2 = AddNumeric(this.m_pnl_inside_sshape, this.m_lbl_s_gamma2, new NumericUpDown(), "Gamma 2 (losses)", 32, 0M, 10M, 0.5M, 2, utility_changed);
			this.m_lbl_s_theta = new Label();
			this.m_nmr_s_theta = AddNumeric(this.m_pnl_inside_sshape, this.m_lbl_s_theta, new NumericUpDown(), "Theta", 56, -10M, 10M, 0M, 2, utility_changed);
			this.m_lbl_s_ab = new Label();
			this.m_nmr_s_ab = AddNumeric(this.m_pnl_inside_sshape, this.m_lbl_s_ab, new NumericUpDown(), "A = B", 80, -10M, 10M, 1M, 2, utility_changed);
			this.m_pnl_parameters_sshape = new UIPanel();
			this.m_pnl_parameters_sshapeContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parameters_sshape, this.m_pnl_parameters_sshapeContainer, this.m_pnl_inside_sshape, "S-Shape Parameters", 135);

			this.panel1 = new Panel();
			this.m_lbl_gamma1_custom1 = new Label();
			this.m_nmr_gamma1_custom1 = AddNumeric(this.panel1, this.m_lbl_gamma1_custom1, new NumericUpDown(), "Gamma 1", 4, -50M, 50M, 0.5M, 2, utility_changed);
			this.m_lbl_gamma2_custom1 = new Label();
			this.m_nmr_gamma2_custom1 = AddNumeric(this.panel1, this.m_lbl_gamma2_custom1, new NumericUpDown(), "Gamma 2", 26, -50M, 50M, 0.5M, 2, utility_changed);
			this.m_lbl_theta_custom1 = new Label();
			this.m_nmr_theta_custom1 = AddNumeric(this.panel1, this.m_lbl_theta_custom1, new NumericUpDown(), "Theta", 48, -10M, 10M, 0M, 2, utility_changed);
			this.m_lbl_A_custom1 = new Label();
			this.m_nmr_A_custom1 = AddNumeric(this.panel1, this.m_lbl_A_custom1, new NumericUpDown(), "A", 70, -50M, 50M, 1M, 2, utility_changed);
			this.m_lbl_B_custom1 = new Label();
			this.m_nmr_B_custom1 = AddNumeric(this.panel1, this.m_lbl_B_custom1, new NumericUpDown(), "B", 92, -50M, 50M, 1M, 2, utility_changed);
			this.m_lbl_lambda1_custom1 = new Label();
			this.m_nmr_lambda1_custom1 = AddNumeric(this.panel1, this.m_lbl_lambda1_custom1, new NumericUpDown(), "Lambda 1", 114, -50M, 50M, 0M, 2, utility_changed);
			this.m_lbl_lambda2_custom1 = new Label();
			this.m_nmr_lambda2_custom1 = AddNumeric(this.panel1, this.m_lbl_lambda2_custom1, new NumericUpDown(), "Lambda 2", 136, -50M, 50M, 0M, 2, utility_changed);
			this.m_pnl_parameters_custom_utility1 = new UIPanel();
			this.m_pnl_parameters_custom_utility1Container = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parameters_custom_utility1, this.m_pnl_parameters_custom_utility1Container, this.panel1, "Custom Utility 1 Parameters", 165);

			this.panel2 = new Panel();
			this.m_lbl_gamma1_custom2 = new Label();
			this.m_nmr_gamma1_custom2 = AddNumeric(this.panel2, this.m_lbl_gamma1_custom2, new NumericUpDown(), "Gamma 1", 4, -50M, 50M, 0.5M, 2, utility_changed);
			this.m_lbl_gamma2_custom2 = new Label();
			this.m_nmr_gamma2_custom2 = AddNumeric(this.panel2, this.m_lbl_gamma2_custom2, new NumericUpDown(), "Gamma 2", 26, -50M, 50M, 0.5M, 2, utility_changed);
			this.m_lbl_theta_custom2 = new Label();
			this.m_nmr_theta_custom2 = AddNumeric(this.panel2, this.m_lbl_theta_custom2, new NumericUpDown(), "Theta", 48, -10M, 10M, 0M, 2, utility_changed);
			this.m_lbl_A_custom2 = new Label();
			this.m_nmr_A_custom2 = AddNumeric(this.panel2, this.m_lbl_A_custom2, new NumericUpDown(), "A", 70, -50M, 50M, 1M, 2, utility_changed);
			this.m_lbl_B_custom2 = new Label();
			this.m_nmr_B_custom2 = AddNumeric(this.panel2, this.m_lbl_B_custom2, new NumericUpDown(), "B", 92, -50M, 50M, 1M, 2, utility_changed);
			this.m_lbl_lambda1_custom2 = new Label();
			this.m_nmr_lambda1_custom2 = AddNumeric(this.panel2, this.m_lbl_lambda1_custom2, new NumericUpDown(), "Lambda 1", 114, -50M, 50M, 0M, 2, utility_changed);
			this.m_lbl_lambda2_custom2 = new Label();
			this.m_nmr_lambda2_custom2 = AddNumeric(this.panel2, this.m_lbl_lambda2_custom2, new NumericUpDown(), "Lambda 2", 136, -50M, 50M, 0M, 2, utility_changed);
			this.m_pnl_parameters_custom_utility2 = new UIPanel();
			this.m_pnl_parameters_custom_utility2Container = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_parameters_custom_utility2, this.m_pnl_parameters_custom_utility2Container, this.panel2, "Custom Utility 2 Parameters", 165);

			// Utility horizon and chart
			this.panel6 = new Panel();
			this.label3 = new Label();
			this.label3.Text = "Utility Periodicity";
			this.label3.Location = new Point(8, 6);
			this.label3.Size = new Size(110, 18);
			this.m_cbx_util_periodicity = new Janus.Windows.EditControls.UIComboBox();
			this.m_cbx_util_periodicity.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.m_cbx_util_periodicity.Location = new Point(120, 4);
			this.m_cbx_util_periodicity.Size = new Size(120, 21);
			this.m_cbx_util_periodicity.SelectedIndexChanged += new EventHandler(this.OnUtilityPeriodicityChanged);
			this.panel6.Controls.Add(this.label3);
			this.panel6.Controls.Add(this.m_cbx_util_periodicity);
			this.m_pnl_utility_horizon = new UIPanel();
			this.m_pnl_utility_horizonContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_utility_horizon, this.m_pnl_utility_horizonContainer, this.panel6, "Utility Horizon", 30);
			this.m_pnl_utility_horizon.Closed = true;

			this.m_xcd_utility = new Xceed.Chart.ChartControl();
			this.m_xcd_utility.Charts[0].Series.Add(new Xceed.Chart.Core.LineSeries());
			this.m_ctx_utility_chart = new ContextMenu();
			this.menuItem5 = new MenuItem("Copy Chart", new EventHandler(this.OnCopyUtilityChartClick));
			this.m_ctx_utility_chart.MenuItems.Add(this.menuItem5);
			this.m_xcd_utility.ContextMenu = this.m_ctx_utility_chart;
			this.m_pnl_inside_utility = new Panel();
			this.m_pnl_inside_utility.Controls.Add(this.m_xcd_utility);
			this.m_pnl_utility_plot = new UIPanel();
			this.m_pnl_utility_plotContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_utility_plot, this.m_pnl_utility_plotContainer, this.m_pnl_inside_utility, "Utility Function", 200);
			this.m_pnl_utility_plot.Closed = true;

			this.m_pnl_ui_utility = new UIPanelGroup();
			this.m_pnl_ui_utility.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_ui_utility.Panels.Add(this.m_pnl_utility_horizon);
			this.m_pnl_ui_utility.Panels.Add(this.m_pnl_utility_plot);
			this.m_pnl_ui_utility.Closed = true;

			this.m_pnl_ui_optimization_type = new UIPanelGroup();
			this.m_pnl_ui_optimization_type.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_ui_optimization_type.Size = new Size(260, 240);
			this.m_pnl_ui_optimization_type.Panels.Add(this.m_pnl_parametric_optimization);
			this.m_pnl_ui_optimization_type.Panels.Add(this.m_pnl_fullscale_optimization);

			this.m_pnl_ui_parameters = new UIPanelGroup();
			this.m_pnl_ui_parameters.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_ui_parameters.Size = new Size(260, 240);
			this.m_pnl_ui_parameters.Panels.Add(this.m_pnl_parameters_parametric);
			this.m_pnl_ui_parameters.Panels.Add(this.m_pnl_parameters_power);
			this.m_pnl_ui_parameters.Panels.Add(this.m_pnl_parameters_bilinear);
			this.m_pnl_ui_parameters.Panels.Add(this.m_pnl_parameters_sshape);
			this.m_pnl_ui_parameters.Panels.Add(this.m_pnl_parameters_custom_utility1);
			this.m_pnl_ui_parameters.Panels.Add(this.m_pnl_parameters_custom_utility2);
			this.m_pnl_parameters_power.Closed = true;
			this.m_pnl_parameters_bilinear.Closed = true;
			this.m_pnl_parameters_sshape.Closed = true;
			this.m_pnl_parameters_custom_utility1.Closed = true;
			this.m_pnl_parameters_custom_utility2.Closed = true;

			this.m_pnl_ui_top = new UIPanelGroup();
			this.m_pnl_ui_top.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_ui_top.Size = new Size(800, 240);
			this.m_pnl_ui_top.Panels.Add(this.m_pnl_ui_optimization_type);
			this.m_pnl_ui_top.Panels.Add(this.m_pnl_ui_parameters);
			this.m_pnl_ui_top.Panels.Add(this.m_pnl_ui_utility);

			// Optimize buttons
			this.panel3 = new Panel();
			this.m_btn_optimize = new Janus.Windows.EditControls.UIButton();
			this.m_btn_optimize.Text = "Optimize";
			this.m_btn_optimize.Location = new Point(8, 6);
			this.m_btn_optimize.Size = new Size(110, 24);
			this.m_btn_optimize.Click += new EventHandler(this.OnOptimizeClick);
			this.m_btn_fso_optimize = new Janus.Windows.EditControls.UIButton();
			this.m_btn_fso_optimize.Text = "Full-Scale Optimize";
			this.m_btn_fso_optimize.Location = new Point(8, 6);
			this.m_btn_fso_optimize.Size = new Size(130, 24);
			this.m_btn_fso_optimize.Visible = false;
			this.m_btn_fso_optimize.Click += new EventHandler(this.OnFullScaleOptimizeClick);
			this.panel3.Controls.Add(this.m_btn_optimize);
			this.panel3.Controls.Add(this.m_btn_fso_optimize);
			this.panel3.Controls.Add(this.m_lbl_dummyError);
			this.m_pnl_optimize = new UIPanel();
			this.m_pnl_optimizeContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_optimize, this.m_pnl_optimizeContainer, this.panel3, "Optimize", 40);

			// Weights and bounds
			this.m_grd_weights_bounds = new Janus.Windows.GridEX.GridEX();
			this.m_grd_weights_bounds.AutoGenerateColumns = false;
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn1, "Asset", false);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn2, "Enabled", true);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn3, "Minimum", false);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn4, "Maximum", false);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn5, "Current", false);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn6, "Benchmark 1", false);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn7, "Benchmark 2", false);
			AddGridColumn(this.m_grd_weights_bounds, this.dataColumn18, "Transaction Cost", false);
			this.m_grd_weights_bounds.DataSource = this.m_tbl_weights_bounds;
			this.m_grd_weights_bounds.RootTable.Columns[(int)COLUMNS.NAME].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			this.m_grd_weights_bounds.RootTable.Columns[(int)COLUMNS.CURRENT].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			this.m_grd_weights_bounds.RootTable.Columns[(int)COLUMNS.BENCHMARK1].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			this.m_grd_weights_bounds.RootTable.Columns[(int)COLUMNS.BENCHMARK2].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			this.m_grd_weights_bounds.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnCellEdited);
			this.m_grd_weights_bounds.CellUpdated += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnMinMaxChanged);
			this.m_ctx_opt_config = new ContextMenu();
			this.menuItem1 = new MenuItem("Paste Minimum Weights", new EventHandler(this.OnPasteMinimumWeights));
			this.menuItem2 = new MenuItem("Paste Maximum Weights", new EventHandler(this.OnPasteMaximumWeights));
			this.menuItem3 = new MenuItem("Copy Table", new EventHandler(this.OnCopyTableToExcel));
			this.m_ctx_opt_config.MenuItems.AddRange(new MenuItem[] { this.menuItem1, this.menuItem2, this.menuItem3 });
			this.m_grd_weights_bounds.ContextMenu = this.m_ctx_opt_config;
			this.panel4 = new Panel();
			this.m_grd_weights_bounds.Dock = DockStyle.Fill;
			this.panel4.Controls.Add(this.m_grd_weights_bounds);
			this.m_pnl_bottom_weights_and_bounds = new UIPanel();
			this.m_pnl_bottom_weights_and_boundsContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_bottom_weights_and_bounds, this.m_pnl_bottom_weights_and_boundsContainer, this.panel4, "Weights and Bounds", 200);
			this.m_pnl_bottom_weights_and_bounds.Tag = 0;

			// Constraints
			this.m_grd_constraints = new Janus.Windows.GridEX.GridEX();
			this.m_grd_constraints.AutoGenerateColumns = false;
			AddGridColumn(this.m_grd_constraints, this.dataColumn8, "Constraint", false);
			AddGridColumn(this.m_grd_constraints, this.dataColumn9, "Operator", false);
			AddGridColumn(this.m_grd_constraints, this.dataColumn10, "Relative To", false);
			AddGridColumn(this.m_grd_constraints, this.dataColumn11, "Value", false);
			AddGridColumn(this.m_grd_constraints, this.dataColumn12, "Type", false);
			AddGridColumn(this.m_grd_constraints, this.dataColumn19, "Instrument", false);
			AddGridColumn(this.m_grd_constraints, this.dataColumn20, "Row", false);
			this.m_grd_constraints.DataSource = this.m_tbl_constraints;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP1].EditType = Janus.Windows.GridEX.EditType.DropDownList;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.OPERATOR].EditType = Janus.Windows.GridEX.EditType.DropDownList;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP2].EditType = Janus.Windows.GridEX.EditType.DropDownList;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.TYPE].EditType = Janus.Windows.GridEX.EditType.DropDownList;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP2].Visible = false;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.INSTRUMENT_ID].Visible = false;
			this.m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.DISPLAY_ROW].Visible = false;
			this.m_grd_constraints.DropDown += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnConstraintsGridDropDown);
			this.m_grd_constraints.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnConstraintGridCellEdited);
			this.m_grd_constraints.Validating += new System.ComponentModel.CancelEventHandler(this.OnConstraintsGridValidating);
			this.m_grd_constraints.Enter += new EventHandler(this.OnConstraintsTabEnter);
			this.m_grd_constraints.Dock = DockStyle.Fill;
			this.m_bbr_constraints = new Janus.Windows.ButtonBar.ButtonBar();
			Janus.Windows.ButtonBar.ButtonBarGroup edit_group = new Janus.Windows.ButtonBar.ButtonBarGroup("Constraints");
			edit_group.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Add", "add"));
			edit_group.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Delete", "delete"));
			this.m_bbr_constraints.Groups.Add(edit_group);
			this.m_bbr_constraints.ItemClick += new Janus.Windows.ButtonBar.ItemEventHandler(this.m_bbr_constraints_ItemClick);
			this.m_bbr_constraints.Dock = DockStyle.Fill;
			this.m_bbr_constraints_mode = new Janus.Windows.ButtonBar.ButtonBar();
			Janus.Windows.ButtonBar.ButtonBarGroup mode_group = new Janus.Windows.ButtonBar.ButtonBarGroup("Mode");
			mode_group.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Basic", "basic"));
			mode_group.Items.Add(new Janus.Windows.ButtonBar.ButtonBarItem("Advanced", "advanced"));
			this.m_bbr_constraints_mode.Groups.Add(mode_group);
			this.m_bbr_constraints_mode.ItemClick += new Janus.Windows.ButtonBar.ItemEventHandler(this.m_bbr_constraints_mode_ItemClick);
			this.m_bbr_constraints_mode.Dock = DockStyle.Fill;
			this.buttonBarContainerControl1 = new Janus.Windows.ButtonBar.ButtonBarContainerControl();
			this.buttonBarContainerControl1.Controls.Add(this.m_bbr_constraints);
			this.buttonBarContainerControl1.Dock = DockStyle.Top;
			this.buttonBarContainerControl1.Height = 80;
			this.buttonBarContainerControl2 = new Janus.Windows.ButtonBar.ButtonBarContainerControl();
			this.buttonBarContainerControl2.Controls.Add(this.m_bbr_constraints_mode);
			this.buttonBarContainerControl2.Dock = DockStyle.Fill;
			this.m_pnl_constraints_menu = new Panel();
			this.m_pnl_constraints_menu.Dock = DockStyle.Left;
			this.m_pnl_constraints_menu.Width = 110;
			this.m_pnl_constraints_menu.Controls.Add(this.buttonBarContainerControl2);
			this.m_pnl_constraints_menu.Controls.Add(this.buttonBarContainerControl1);
			this.panel5 = new Panel();
			this.panel5.Controls.Add(this.m_grd_constraints);
			this.panel5.Controls.Add(this.m_pnl_constraints_menu);
			this.m_pnl_bottom_constraints = new UIPanel();
			this.m_pnl_bottom_constraintsContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_bottom_constraints, this.m_pnl_bottom_constraintsContainer, this.panel5, "Constraints", 200);
			this.m_pnl_bottom_constraints.Tag = 1;

			// Group definitions
			this.m_grd_group_definitions = new Janus.Windows.GridEX.GridEX();
			this.m_grd_group_definitions.AutoGenerateColumns = false;
			AddGridColumn(this.m_grd_group_definitions, this.dataColumn13, "Member", true);
			AddGridColumn(this.m_grd_group_definitions, this.dataColumn14, "Asset", false);
			AddGridColumn(this.m_grd_group_definitions, this.dataColumn15, "Asset Id", false);
			AddGridColumn(this.m_grd_group_definitions, this.dataColumn17, "Scalar", false);
			this.m_grd_group_definitions.DataSource = this.m_tbl_group_definitions;
			this.m_grd_group_definitions.RootTable.Columns[1].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			this.m_grd_group_definitions.RootTable.Columns[2].Visible = false;
			this.m_grd_group_definitions.RootTable.Columns[3].Visible = false;
			this.m_grd_group_definitions.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnGroupDefinitionGridChange);
			this.m_grd_group_definitions.CellContentClick += new DataGridViewCellEventHandler(this.OnGroupDefinitionGridClick);
			this.m_grd_group_definitions.Dock = DockStyle.Fill;
			this.m_lbl_edit_groupdefinitions = new Label();
			this.m_lbl_edit_groupdefinitions.Text = "Group";
			this.m_lbl_edit_groupdefinitions.Location = new Point(8, 8);
			this.m_lbl_edit_groupdefinitions.Size = new Size(45, 18);
			this.m_cbx_group_name = new Janus.Windows.EditControls.UIComboBox();
			this.m_cbx_group_name.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.m_cbx_group_name.Location = new Point(55, 5);
			this.m_cbx_group_name.Size = new Size(160, 21);
			this.m_cbx_group_name.SelectedIndexChanged += new EventHandler(this.OnGroupDefinitionSelectionChange);
			this.m_btn_new_group_name = new Janus.Windows.EditControls.UIButton();
			this.m_btn_new_group_name.Text = "New";
			this.m_btn_new_group_name.Location = new Point(225, 4);
			this.m_btn_new_group_name.Size = new Size(60, 23);
			this.m_btn_new_group_name.Click += new EventHandler(this.OnAddNewGroupDefinition);
			this.m_btn_del_group_name = new Janus.Windows.EditControls.UIButton();
			this.m_btn_del_group_name.Text = "Delete";
			this.m_btn_del_group_name.Location = new Point(290, 4);
			this.m_btn_del_group_name.Size = new Size(60, 23);
			this.m_btn_del_group_name.Click += new EventHandler(this.OnDeleteGroupDefinition);
			this.m_chk_show_scalars = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_show_scalars.Text = "Show Scalars";
			this.m_chk_show_scalars.Location = new Point(360, 6);
			this.m_chk_show_scalars.Size = new Size(110, 20);
			this.m_chk_show_scalars.CheckedChanged += new EventHandler(this.OnShowScalarsCheckedChanged);
			this.m_pnl_line = new Panel();
			this.m_pnl_line.Dock = DockStyle.Top;
			this.m_pnl_line.Height = 32;
			this.m_pnl_line.Controls.AddRange(new Control[] { this.m_lbl_edit_groupdefinitions, this.m_cbx_group_name, this.m_btn_new_group_name, this.m_btn_del_group_name, this.m_chk_show_scalars });
			Panel group_panel = new Panel();
			group_panel.Controls.Add(this.m_grd_group_definitions);
			group_panel.Controls.Add(this.m_pnl_line);
			this.m_pnl_bottom_group_definitions = new UIPanel();
			this.m_pnl_bottom_group_definitionsContainer = new UIPanelInnerContainer();
			SetUpPanel(this.m_pnl_bottom_group_definitions, this.m_pnl_bottom_group_definitionsContainer, group_panel, "Group Definitions", 200);
			this.m_pnl_bottom_group_definitions.Tag = 2;

			this.m_pnl_bottom_tabs = new UIPanelGroup();
			this.m_pnl_bottom_tabs.GroupStyle = PanelGroupStyle.Tab;
			this.m_pnl_bottom_tabs.Panels.Add(this.m_pnl_bottom_weights_and_bounds);
			this.m_pnl_bottom_tabs.Panels.Add(this.m_pnl_bottom_constraints);
			this.m_pnl_bottom_tabs.Panels.Add(this.m_pnl_bottom_group_definitions);
			this.m_pnl_bottom_tabs.SelectedPanel = this.m_pnl_bottom_weights_and_bounds;
			this.m_pnl_bottom_tabs.SelectedPanelChanged += new PanelActionEventHandler(this.OnOptimizationConfigTabControlEnter);

			this.m_pnl_bottom_result = new UIPanelGroup();
			this.m_pnl_bottom_result.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_bottom_result.Panels.Add(this.m_pnl_optimize);
			this.m_pnl_bottom_result.Panels.Add(this.m_pnl_bottom_tabs);

			this.m_pnl_mgr_optimization = new UIPanelManager(this.components);
			this.m_pnl_mgr_optimization.ContainerControl = this;
			this.uiPanelGroup1 = new UIPanelGroup();
			this.uiPanelGroup1.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.uiPanelGroup1.Panels.Add(this.m_pnl_ui_top);
			this.uiPanelGroup1.Panels.Add(this.m_pnl_bottom_result);
			this.m_pnl_mgr_optimization.Panels.Add(this.uiPanelGroup1);
			this.m_pnl_mgr_optimization.EndPanelInfo();

			this.ClientSize = new Size(820, 560);
			this.Text = "Optimization";
		}
	}
}
