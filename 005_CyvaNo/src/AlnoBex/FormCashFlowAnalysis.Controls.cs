/*
 * Builds the cash flow analysis form and moves data between the document, the controls and the
 * results holder's matrices. RepopulateForm copies the document's settings into the controls while
 * m_loading_from_document is set, then runs the Populate method of the checked measure and draws
 * the display matrices. PopulateResults packs each chosen portfolio's results, attributes and
 * weights column by column into those matrices. PopulateWealthDistributionChartData unpacks them
 * by the attribute triplets, draws the lines and fills the data grid through FormatDataGrid. The
 * report handlers switch the form to a measure for one computation, with m_is_report_start keeping
 * the status window open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CyvaNo;
using VelroRia;

namespace AlnoBex
{
	public partial class FormCashFlowAnalysis
	{
		// The thread that built the form; the Populate*Results overloads close the status window
		// when they run on another one, but for a report's start.
		private Thread m_ui_thread;
		/// <summary>
		/// Set by OnMeasureReportStart only while a report's results are computed; PopulateResults
		/// then leaves the status window open.
		/// </summary>
		private bool m_is_report_start;
		// Labels of the portfolios of the shown results, by column.
		private string[] m_result_names = new string[0];

		/// <summary>
		/// Creates and lays out every control, then builds both data tables with the same four
		/// columns (Labels, then Portfolio1 to Portfolio3), which FormatDataGrid indexes by
		/// DATA_DISTRIBUTION_COLUMN. The change handlers are attached last, so the defaults set
		/// above (checked radios, the combo's index, editor values) raise none of them.
		/// m_loading_from_document is still set when this method returns. Paths gets a range of 50
		/// to 1,000,000 with a start of 1000.
		/// </summary>
		private void InitializeComponent()
		{
			m_ui_thread = Thread.CurrentThread;
			// The change handlers write nothing while the controls are filled.
			m_loading_from_document = true;
			this.components = new System.ComponentModel.Container();
			this.panel1 = new Panel();
			this.panel2 = new Panel();
			this.panel3 = new Panel();
			this.panel4 = new Panel();
			this.panel5 = new Panel();
			this.m_pnl_in_param_wealthdistribution = new Panel();
			this.m_chk_current = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_benchmark1 = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_benchmark2 = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_optimal = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_alternatives = new Janus.Windows.EditControls.UICheckBox();
			this.m_trb_alternative = new TrackBar();
			this.m_lbl_alternative_minus = new Label();
			this.m_lbl_alternative_plus = new Label();
			this.m_lbl_risk_aversion = new Label();
			this.m_pnl_analysismethod = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_analysismethodContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_incomeanalysismethod = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_incomeanalysismethodContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_rdb_wealthdistribution = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_targetwealthpol = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_wealthpotential = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_incomedistribution = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_targetincomepol = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_incomepotential = new Janus.Windows.EditControls.UIRadioButton();
			this.m_lbl_targetdate = new Label();
			this.m_nmr_targethorizon = new NumericUpDown();
			this.m_lbl_annuity_horizon = new Label();
			this.m_nmr_annuity_horizon = new NumericUpDown();
			this.m_lbl_inflation_rate = new Label();
			this.m_nmr_inflation_rate = new NumericUpDown();
			this.m_lbl_interestrate = new Label();
			this.m_nmr_interestrate = new NumericUpDown();
			this.m_lbl_transition_tax = new Label();
			this.m_nmr_transition_tax = new NumericUpDown();
			this.m_lbl_annuity_tax_rate = new Label();
			this.m_nmr_annuity_tax_rate = new NumericUpDown();
			this.m_lbl_remainder = new Label();
			this.m_nmr_remainder = new NumericUpDown();
			this.m_lbl_confidence = new Label();
			this.m_nmr_confidence = new NumericUpDown();
			this.m_lbl_targetwealth = new Label();
			this.m_nmr_targetwealth = new NumericUpDown();
			this.m_lbl_target_income = new Label();
			this.m_nmr_target_income = new NumericUpDown();
			this.m_chk_real_results = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_effective_tax = new Janus.Windows.EditControls.UICheckBox();
			this.m_grp_effective_tax_rate = new Janus.Windows.EditControls.UIGroupBox();
			this.m_nmr_effective_tax_rate = new NumericUpDown();
			this.m_cbx_simulation = new Janus.Windows.EditControls.UIComboBox();
			this.m_lbl_paths = new Label();
			this.m_nmr_paths = new NumericUpDown();
			this.m_btn_simulate = new Janus.Windows.EditControls.UIButton();
			this.m_pnl_bottom = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_wealthdistribution = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_wealthdistributionContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_targetwealthpol = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_targetwealthpolContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_data = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_dataContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_xcd_distribution = new Xceed.Chart.ChartControl();
			this.m_xcd_prtarget = new Xceed.Chart.ChartControl();
			this.m_ctx_xceed = new ContextMenu();
			this.menuItem1 = new MenuItem();
			this.m_grd_data = new Janus.Windows.GridEX.GridEX();
			this.m_grd_attributes = new Janus.Windows.GridEX.GridEX();
			this.m_dts_data = new DataSet();
			this.m_tbl_data_distribution = new DataTable();
			this.m_tbl_data_potential = new DataTable();

			// The data tables' columns follow DATA_DISTRIBUTION_COLUMN and DATA_POTENTIAL_COLUMN.
			this.m_tbl_data_distribution.TableName = "DataDistribution";
			this.m_tbl_data_potential.TableName = "DataPotential";
			foreach (DataTable table in new DataTable[] { this.m_tbl_data_distribution, this.m_tbl_data_potential })
			{
				table.Columns.Add(DATA_DISTRIBUTION_COLUMN.Labels.ToString(), typeof(string));
				table.Columns.Add(DATA_DISTRIBUTION_COLUMN.Portfolio1.ToString(), typeof(double));
				table.Columns.Add(DATA_DISTRIBUTION_COLUMN.Portfolio2.ToString(), typeof(double));
				table.Columns.Add(DATA_DISTRIBUTION_COLUMN.Portfolio3.ToString(), typeof(double));
				this.m_dts_data.Tables.Add(table);
			}
			this.m_dts_data.DataSetName = "CashFlowAnalysis";

			// Portfolios
			this.panel2.Location = new Point(4, 4);
			this.panel2.Size = new Size(200, 200);
			int y = 4;
			foreach (CheckBox box in new CheckBox[] { this.m_chk_current, this.m_chk_benchmark1, this.m_chk_benchmark2, this.m_chk_optimal, this.m_chk_alternatives })
			{
				box.Location = new Point(8, y);
				box.Size = new Size(180, 20);
				this.panel2.Controls.Add(box);
				y += 24;
			}
			this.m_chk_optimal.Text = "Optimal";
			this.m_chk_alternatives.Text = "Optimal Alternative";
			this.m_trb_alternative.Location = new Point(24, y);
			this.m_trb_alternative.Size = new Size(140, 30);
			this.m_trb_alternative.Minimum = 1;
			this.m_trb_alternative.Maximum = 10;
			this.m_trb_alternative.Value = 1;
			this.m_lbl_alternative_minus.Text = "-";
			this.m_lbl_alternative_minus.Location = new Point(8, y);
			this.m_lbl_alternative_minus.Size = new Size(14, 18);
			this.m_lbl_alternative_plus.Text = "+";
			this.m_lbl_alternative_plus.Location = new Point(168, y);
			this.m_lbl_alternative_plus.Size = new Size(14, 18);
			this.m_lbl_risk_aversion.Text = "Risk Aversion";
			this.m_lbl_risk_aversion.Location = new Point(50, y + 32);
			this.m_lbl_risk_aversion.Size = new Size(100, 18);
			this.panel2.Controls.AddRange(new Control[] { this.m_trb_alternative, this.m_lbl_alternative_minus, this.m_lbl_alternative_plus, this.m_lbl_risk_aversion });

			// Analysis measures; the tags are the CASH_FLOW_ANALYSIS_TYPE values.
			this.panel4.Location = new Point(208, 4);
			this.panel4.Size = new Size(190, 90);
			AddMeasure(this.m_pnl_analysismethod, this.m_pnl_analysismethodContainer, "Wealth Analysis", new Janus.Windows.EditControls.UIRadioButton[] { this.m_rdb_wealthdistribution, this.m_rdb_targetwealthpol, this.m_rdb_wealthpotential },
				new string[] { "Wealth Distribution", "Target Wealth Probability", "Wealth Potential" }, new CASH_FLOW_ANALYSIS_TYPE[] { CASH_FLOW_ANALYSIS_TYPE.WealthDistribution, CASH_FLOW_ANALYSIS_TYPE.TargetWealthProbability, CASH_FLOW_ANALYSIS_TYPE.WealthPotential });
			AddMeasure(this.m_pnl_incomeanalysismethod, this.m_pnl_incomeanalysismethodContainer, "Income Analysis", new Janus.Windows.EditControls.UIRadioButton[] { this.m_rdb_incomedistribution, this.m_rdb_targetincomepol, this.m_rdb_incomepotential },
				new string[] { "Income Distribution", "Target Income Probability", "Income Potential" }, new CASH_FLOW_ANALYSIS_TYPE[] { CASH_FLOW_ANALYSIS_TYPE.IncomeDistribution, CASH_FLOW_ANALYSIS_TYPE.TargetIncomeProbability, CASH_FLOW_ANALYSIS_TYPE.IncomePotential });
			this.m_rdb_wealthdistribution.Checked = true;
			this.m_rdb_incomedistribution.Checked = true;

			// Simulation
			this.panel5.Location = new Point(208, 100);
			this.panel5.Size = new Size(190, 104);
			this.m_cbx_simulation.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.m_cbx_simulation.Items.Add(SIMULATION_METHOD.MONTE_CARLO, "Monte Carlo");
			this.m_cbx_simulation.Items.Add(SIMULATION_METHOD.BOOTSTRAP, "Bootstrap");
			this.m_cbx_simulation.SelectedIndex = 0;
			this.m_cbx_simulation.Location = new Point(8, 4);
			this.m_cbx_simulation.Size = new Size(170, 20);
			this.m_lbl_paths.Text = "Paths";
			this.m_lbl_paths.Location = new Point(8, 34);
			this.m_lbl_paths.Size = new Size(60, 18);
			SetRange(this.m_nmr_paths, 50m, 1000000m, 1000m, 0);
			this.m_nmr_paths.Value = 1000m;
			this.m_nmr_paths.Location = new Point(72, 30);
			this.m_nmr_paths.Size = new Size(106, 20);
			this.m_btn_simulate.Text = "Run";
			this.m_btn_simulate.Location = new Point(8, 60);
			this.m_btn_simulate.Size = new Size(170, 24);
			this.panel5.Controls.AddRange(new Control[] { this.m_cbx_simulation, this.m_lbl_paths, this.m_nmr_paths, this.m_btn_simulate });

			// Parameters: DoOnAnalysisMeasureChange places them in this panel.
			this.m_pnl_in_param_wealthdistribution.Location = new Point(402, 4);
			this.m_pnl_in_param_wealthdistribution.Size = new Size(420, 230);
			AddParameter(this.m_lbl_targetdate, "Investment Horizon", this.m_nmr_targethorizon, 1m, 100m, 1m, 1);
			AddParameter(this.m_lbl_annuity_horizon, "Annuity Horizon", this.m_nmr_annuity_horizon, 1m, 100m, 1m, 1);
			AddParameter(this.m_lbl_inflation_rate, "Inflation Rate", this.m_nmr_inflation_rate, -1m, 1m, 0.005m, 3);
			AddParameter(this.m_lbl_interestrate, "Interest Rate", this.m_nmr_interestrate, -1m, 1m, 0.005m, 3);
			AddParameter(this.m_lbl_transition_tax, "Transition Tax Rate", this.m_nmr_transition_tax, 0m, 1m, 0.01m, 3);
			AddParameter(this.m_lbl_annuity_tax_rate, "Annuity Tax Rate", this.m_nmr_annuity_tax_rate, 0m, 1m, 0.01m, 3);
			AddParameter(this.m_lbl_remainder, "Remainder", this.m_nmr_remainder, 0m, 10000000000m, 1000m, 0);
			AddParameter(this.m_lbl_confidence, "Confidence", this.m_nmr_confidence, 0m, 1m, 0.05m, 2);
			AddParameter(this.m_lbl_targetwealth, "Target Wealth", this.m_nmr_targetwealth, 0m, 10000000000m, 10000m, 0);
			AddParameter(this.m_lbl_target_income, "Target Income", this.m_nmr_target_income, 0m, 10000000000m, 1000m, 0);
			this.m_chk_real_results.Text = "Real Results";
			this.m_chk_real_results.Location = new Point(26, 190);
			this.m_chk_real_results.Size = new Size(110, 20);
			this.m_chk_effective_tax.Text = "Effective Tax Rate";
			this.m_chk_effective_tax.Location = new Point(226, 190);
			this.m_chk_effective_tax.Size = new Size(130, 20);
			this.m_nmr_effective_tax_rate.Location = new Point(134, 188);
			this.m_nmr_effective_tax_rate.Size = new Size(80, 20);
			SetRange(this.m_nmr_effective_tax_rate, 0m, 1m, 0.01m, 3);
			this.m_grp_effective_tax_rate.Text = "Effective Tax Rate";
			this.m_grp_effective_tax_rate.Location = new Point(226, 210);
			this.m_grp_effective_tax_rate.Size = new Size(150, 20);
			this.m_pnl_in_param_wealthdistribution.Controls.AddRange(new Control[] { this.m_chk_real_results, this.m_chk_effective_tax, this.m_nmr_effective_tax_rate, this.m_grp_effective_tax_rate });

			this.panel1.Dock = DockStyle.Top;
			this.panel1.Height = 240;
			this.panel1.Controls.AddRange(new Control[] { this.panel2, this.panel4, this.panel5, this.m_pnl_in_param_wealthdistribution });

			// Results: the charts and the data grid as tabs.
			this.menuItem1.Text = "Copy Chart";
			this.m_ctx_xceed.MenuItems.Add(this.menuItem1);
			this.m_xcd_distribution.Dock = DockStyle.Fill;
			this.m_xcd_distribution.ContextMenu = this.m_ctx_xceed;
			this.m_xcd_prtarget.Dock = DockStyle.Fill;
			this.m_xcd_prtarget.ContextMenu = this.m_ctx_xceed;
			this.m_grd_data.Dock = DockStyle.Fill;
			this.m_grd_data.ColumnAutoResize = true;
			this.m_grd_data.EditMode = Janus.Windows.GridEX.EditMode.EditOff;
			this.m_pnl_wealthdistribution.Text = "Wealth Distribution";
			this.m_pnl_wealthdistribution.InnerContainer = this.m_pnl_wealthdistributionContainer;
			this.m_pnl_wealthdistributionContainer.Controls.Add(this.m_xcd_distribution);
			this.m_pnl_targetwealthpol.Text = "Target Wealth Probability";
			this.m_pnl_targetwealthpol.InnerContainer = this.m_pnl_targetwealthpolContainer;
			this.m_pnl_targetwealthpolContainer.Controls.Add(this.m_xcd_prtarget);
			this.m_pnl_data.Text = "Data";
			this.m_pnl_data.InnerContainer = this.m_pnl_dataContainer;
			this.m_pnl_dataContainer.Controls.Add(this.m_grd_data);
			this.m_pnl_bottom.Dock = DockStyle.Fill;
			this.m_pnl_bottom.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.m_pnl_bottom.Panels.Add(this.m_pnl_wealthdistribution);
			this.m_pnl_bottom.Panels.Add(this.m_pnl_targetwealthpol);
			this.m_pnl_bottom.Panels.Add(this.m_pnl_data);
			this.m_pnl_bottom.SelectedPanel = this.m_pnl_wealthdistribution;
			this.m_grd_attributes.Visible = false;

			this.Controls.Add(this.m_pnl_bottom);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_grd_attributes);
			this.m_grd_data.DataSource = this.m_tbl_data_distribution;
			this.ClientSize = new Size(840, 600);
			this.Text = "Cash Flow Analysis";

			foreach (CheckBox box in new CheckBox[] { this.m_chk_current, this.m_chk_benchmark1, this.m_chk_benchmark2, this.m_chk_optimal, this.m_chk_alternatives })
				box.CheckedChanged += new EventHandler(this.OnSelectedPortfolioChanged);
			this.m_trb_alternative.ValueChanged += new EventHandler(this.OnOptimalDisplayOrderValueChanged);
			this.m_trb_alternative.MouseUp += new MouseEventHandler(this.OnOptimalDisplayOrderMouseUp);
			foreach (RadioButton radio in new RadioButton[] { this.m_rdb_wealthdistribution, this.m_rdb_targetwealthpol, this.m_rdb_wealthpotential, this.m_rdb_incomedistribution, this.m_rdb_targetincomepol, this.m_rdb_incomepotential })
				radio.CheckedChanged += new EventHandler(this.OnAnalysisMeasureChanged);
			foreach (NumericUpDown editor in new NumericUpDown[] { this.m_nmr_targethorizon, this.m_nmr_annuity_horizon, this.m_nmr_inflation_rate, this.m_nmr_interestrate, this.m_nmr_transition_tax, this.m_nmr_annuity_tax_rate, this.m_nmr_remainder, this.m_nmr_confidence, this.m_nmr_targetwealth, this.m_nmr_target_income, this.m_nmr_effective_tax_rate })
				editor.ValueChanged += new EventHandler(this.OnAnalysisParamChanged);
			this.m_cbx_simulation.SelectedIndexChanged += new EventHandler(this.OnSimulationParamsChanged);
			this.m_nmr_paths.ValueChanged += new EventHandler(this.OnSimulationParamsChanged);
			this.m_btn_simulate.Click += new EventHandler(this.OnSimulateRunClick);
			this.m_chk_real_results.CheckedChanged += new EventHandler(this.OnRealResultsCheckedChanged);
			this.m_chk_effective_tax.CheckedChanged += new EventHandler(this.OnEffectiveTaxRateCheckedChanged);
			this.menuItem1.Click += new EventHandler(this.OnCopyChartClick);
		}

		/// <summary>
		/// Fills one measure panel from parallel arrays: names[i] and types[i] must have at least
		/// as many items as radios. Radios stack 26 pixels apart, so the third one sits at y = 4 +
		/// 52 = 56. Both measure panels dock to fill panel4, and OnMeasureReportStart shows or
		/// hides the income one through its Closed flag.
		/// </summary>
		private void AddMeasure(Janus.Windows.UI.Dock.UIPanel panel, Janus.Windows.UI.Dock.UIPanelInnerContainer container, string text,
			Janus.Windows.EditControls.UIRadioButton[] radios, string[] names, CASH_FLOW_ANALYSIS_TYPE[] types)
		{
			panel.Text = text;
			panel.Dock = DockStyle.Fill;
			panel.InnerContainer = container;
			for (int i = 0; i < radios.Length; i++)
			{
				radios[i].Text = names[i];
				// The tag holds the measure's enum value as its decimal integer text, not the enum
				// name.
				radios[i].Tag = ((int)types[i]).ToString();
				radios[i].Location = new Point(8, 4 + 26 * i);
				radios[i].Size = new Size(175, 20);
				container.Controls.Add(radios[i]);
			}
			this.panel4.Controls.Add(panel);
		}

		/// <summary>
		/// Sets only the label's text and both sizes, applies the editor's range, and adds both
		/// controls to the parameter panel without a location.
		/// </summary>
		private void AddParameter(Label label, string text, NumericUpDown editor, decimal minimum, decimal maximum, decimal increment, int decimals)
		{
			label.Text = text;
			label.Size = new Size(106, 18);
			editor.Size = new Size(80, 20);
			SetRange(editor, minimum, maximum, increment, decimals);
			this.m_pnl_in_param_wealthdistribution.Controls.Add(label);
			this.m_pnl_in_param_wealthdistribution.Controls.Add(editor);
		}

		/// <summary>
		/// Minimum is set before Maximum. For Paths, the minimum of 50 lifts the editor's starting
		/// value to 50 before it is set to 1000.
		/// </summary>
		private static void SetRange(NumericUpDown editor, decimal minimum, decimal maximum, decimal increment, int decimals)
		{
			editor.Minimum = minimum;
			editor.Maximum = maximum;
			editor.Increment = increment;
			editor.DecimalPlaces = decimals;
			// Only whole-number editors show group separators, so Paths shows 10000 as 10,000
			// while the rates do not.
			editor.ThousandsSeparator = decimals == 0;
		}

		/// <summary>
		/// Brings a document value into an editor's range, because assigning a Value outside
		/// Minimum to Maximum throws. NaN and infinity become 0 first, since Convert.ToDecimal
		/// cannot take them. For example, a stored horizon of NaN becomes 0 and is then raised to
		/// the editor's minimum of 1, and a confidence of 1.7 is cut to 1.
		/// </summary>
		private static decimal Clamp(double value, NumericUpDown editor)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				value = 0.0;
			decimal result = Convert.ToDecimal(value);
			return Math.Min(editor.Maximum, Math.Max(editor.Minimum, result));
		}

		/// <summary>
		/// The current portfolio and the benchmarks can be chosen once they have weights; the
		/// optimal ones follow the licence.
		/// </summary>
		protected void EnableDisableControls()
		{
			UpdateLicenseInformation();
			m_chk_current.Enabled = BinaryDocumentMirror.Instance().IsCurrentWeightsValid();
			m_chk_benchmark1.Enabled = BinaryDocumentMirror.Instance().IsBenchmark1Valid();
			m_chk_benchmark2.Enabled = BinaryDocumentMirror.Instance().IsBenchmark2Valid();
		}

		protected void InitializeWealthDistributionChart()
		{
			InitializeChart(m_xcd_distribution, "Wealth");
		}

		protected void InitializeWealthPotentialChart()
		{
			InitializeChart(m_xcd_prtarget, "Wealth");
		}

		/// <summary>
		/// Works on the control's first chart: clears its series and titles the Y axis with the
		/// given text and the X axis with Year. Both callers pass Wealth.
		/// </summary>
		private static void InitializeChart(Xceed.Chart.ChartControl chart, string title)
		{
			Xceed.Chart.Core.Chart area = chart.Charts.GetAt(0);
			area.Series.Clear();
			area.Axes.GetAxis(Xceed.Chart.Core.StandardAxis.PrimaryY).Title = title;
			area.Axes.GetAxis(Xceed.Chart.Core.StandardAxis.PrimaryX).Title = "Year";
		}

		/// <summary>
		/// Shows the stored effective tax rate; the check box turns it on when it is above 0.
		/// </summary>
		protected unsafe void InitializeEffectiveTaxRate()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
			// With no analysis row in the document, the editor and check box keep their values.
			if (cf == null)
				return;
			// The previous flag is saved and restored rather than cleared, so a call made during
			// InitializeComponent or RepopulateForm does not end their loading phase early. While
			// it is set, the value and check changes below write nothing back.
			bool loading = m_loading_from_document;
			m_loading_from_document = true;
			m_nmr_effective_tax_rate.Value = Clamp(cf->effective_total_tax_rate, m_nmr_effective_tax_rate);
			m_chk_effective_tax.Checked = cf->effective_total_tax_rate > 0.0;
			// A stored rate of 0 leaves the box unchecked and the editor disabled; 0.25 checks the
			// box and enables the editor.
			m_nmr_effective_tax_rate.Enabled = m_chk_effective_tax.Checked;
			m_loading_from_document = loading;
		}

		/// <summary>
		/// Moves the document's settings to the controls, then computes and shows the chosen
		/// analysis for the chosen portfolios.
		/// </summary>
		protected unsafe void RepopulateForm()
		{
			BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
			// The settings are copied only when the document has an analysis row; the results are
			// drawn in either case.
			if (cf != null)
			{
				bool loading = m_loading_from_document;
				m_loading_from_document = true;
				m_nmr_targethorizon.Value = Clamp(cf->investment_horizon, m_nmr_targethorizon);
				m_nmr_annuity_horizon.Value = Clamp(cf->annuity_horizon, m_nmr_annuity_horizon);
				m_nmr_inflation_rate.Value = Clamp(cf->the_inflation_rate, m_nmr_inflation_rate);
				m_nmr_interestrate.Value = Clamp(cf->target_date_interest_rate, m_nmr_interestrate);
				m_nmr_transition_tax.Value = Clamp(cf->transition_tax_rate, m_nmr_transition_tax);
				m_nmr_annuity_tax_rate.Value = Clamp(cf->target_annuity_tax_rate, m_nmr_annuity_tax_rate);
				m_nmr_remainder.Value = Clamp(cf->target_date_wealth_remainder, m_nmr_remainder);
				m_nmr_confidence.Value = Clamp(cf->target_date_confidence, m_nmr_confidence);
				m_nmr_targetwealth.Value = Clamp(cf->target_date_wealth, m_nmr_targetwealth);
				m_nmr_target_income.Value = Clamp(cf->target_annuity_wealth, m_nmr_target_income);
				// The field mirrors the check box because PopulateResults reads
				// m_is_show_real_results, not the control.
				m_chk_real_results.Checked = cf->show_wealth_indexes;
				m_is_show_real_results = cf->show_wealth_indexes;

				// All five boxes are cleared first, so only the portfolios of the three stored
				// slots end up checked.
				foreach (CheckBox box in new CheckBox[] { m_chk_current, m_chk_benchmark1, m_chk_benchmark2, m_chk_optimal, m_chk_alternatives })
					box.Checked = false;
				// Slots are numbered 1 to 3, as HelperCashFlows stores them.
				for (int i = 1; i <= 3; i++)
				{
					SelectPortfolioUnderAnalysis(HelperCashFlows.Instance().GetSelectedPortfolio(i));
					// A display order is applied only for an OptimalAlternative slot, where it
					// picks the position on the risk aversion track bar.
					if (HelperCashFlows.Instance().GetSelectedPortfolio(i) == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative)
						SelectOptimalPortfolioDisplayOrder(HelperCashFlows.Instance().GetSelectedPortfolioDisplayOrder(i));
				}
				// The stored measure is read for the form's mode, income or wealth.
				SelectAnalysisMethodType(HelperCashFlows.Instance().GetCashFlowAnalysisType(m_is_income_form));
				m_loading_from_document = loading;
			}

			// Without a results holder there are no matrices to fill or draw, so only the settings
			// are moved.
			if (m_results_holder == null)
				return;
			// The checked radio picks the computation. A distribution is the fallback when neither
			// the probability nor the potential radio is checked.
			if (m_is_income_form)
			{
				if (m_rdb_targetincomepol.Checked)
					PopulateTargetIncomeProbabilityResults();
				else if (m_rdb_incomepotential.Checked)
					PopulateIncomePotentialResults();
				else
					PopulateIncomeDistributionResults();
			}
			else
			{
				if (m_rdb_targetwealthpol.Checked)
					PopulateTargetWealthProbabilityResults();
				else if (m_rdb_wealthpotential.Checked)
					PopulateWealthPotentialResults();
				else
					PopulateWealthDistributionResults();
			}
			// The display matrices are drawn whatever the computation left in them.
			PopulateWealthDistributionChartData(m_results_holder.display_results, m_results_holder.display_attributes, m_results_holder.display_allocations);
		}

		#region Results
		/// <summary>
		/// The six Populate overloads differ only in the measure they pass. Distributions and
		/// probabilities always compute every year; the potentials pass is_tulip through.
		/// </summary>
		protected void PopulateWealthDistributionResults(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			PopulateResults(CASH_FLOW_ANALYSIS_TYPE.WealthDistribution, true, portfolio1, display_order1, portfolio2, display_order2, portfolio3, display_order3, is_display);
		}

		protected void PopulateTargetWealthProbabilityResults(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			PopulateResults(CASH_FLOW_ANALYSIS_TYPE.TargetWealthProbability, true, portfolio1, display_order1, portfolio2, display_order2, portfolio3, display_order3, is_display);
		}

		/// <summary>
		/// is_tulip gives the potential for every year; otherwise only at the horizon.
		/// </summary>
		protected void PopulateWealthPotentialResults(bool is_tulip, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			PopulateResults(CASH_FLOW_ANALYSIS_TYPE.WealthPotential, is_tulip, portfolio1, display_order1, portfolio2, display_order2, portfolio3, display_order3, is_display);
		}

		protected void PopulateIncomeDistributionResults(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			PopulateResults(CASH_FLOW_ANALYSIS_TYPE.IncomeDistribution, true, portfolio1, display_order1, portfolio2, display_order2, portfolio3, display_order3, is_display);
		}

		protected void PopulateTargetIncomeProbabilityResults(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			PopulateResults(CASH_FLOW_ANALYSIS_TYPE.TargetIncomeProbability, true, portfolio1, display_order1, portfolio2, display_order2, portfolio3, display_order3, is_display);
		}

		protected void PopulateIncomePotentialResults(bool is_tulip, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			PopulateResults(CASH_FLOW_ANALYSIS_TYPE.IncomePotential, is_tulip, portfolio1, display_order1, portfolio2, display_order2, portfolio3, display_order3, is_display);
		}

		/// <summary>
		/// Computes the analysis for each chosen portfolio with weights and stores it in the
		/// results holder, in the display slots (is_display) or the last-result slot. Results: one
		/// row per year, the portfolios' columns side by side (five percentiles each for the
		/// distributions, one value else). Attributes: per portfolio its type, display order and
		/// column count. Allocations: per portfolio its weights.
		/// </summary>
		private unsafe void PopulateResults(CASH_FLOW_ANALYSIS_TYPE type, bool all_years,
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio1, int display_order1, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio2, int display_order2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio3, int display_order3, bool is_display)
		{
			// The finally block runs on every exit, including the early return and exceptions.
			try
			{
				// The holder is read into a local once and used for all of the writes.
				ResultsHolder holder = m_results_holder;
				if (holder == null)
					return;
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] portfolios = { portfolio1, portfolio2, portfolio3 };
				int[] orders = { display_order1, display_order2, display_order3 };
				System.Collections.ArrayList results = new System.Collections.ArrayList();
				System.Collections.ArrayList attributes = new System.Collections.ArrayList();
				System.Collections.ArrayList weights = new System.Collections.ArrayList();
				for (int i = 0; i < 3; i++)
				{
					// Unused slots are skipped, so Current, None and Optimal give two portfolios,
					// stored one after the other.
					if (portfolios[i] == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None)
						continue;
					// The native weight matrix is read into a managed vector before its reference
					// is released and its memory freed. The order matters: the vector must be read
					// while the matrix is still alive.
					mwArray* w = mwCommon.CreatePointer();
					HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(w, portfolios[i], orders[i]);
					double[] vector = HelperCashFlows.ReadVector(w);
					Library.NativeMethods.ref_count_obj_release(w->m_pr);
					System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)w);
					// A portfolio whose weights or result cannot be read is left out of all three
					// lists alike, so they stay aligned.
					if (vector == null)
						continue;
					double[,] result = HelperCashFlows.Instance().CalculateAnalysis(type, vector, m_is_show_real_results, all_years);
					if (result == null)
						continue;
					results.Add(result);
					// Each attribute triplet holds the portfolio type as an integer, its display
					// order and its column count. PopulateWealthDistributionChartData decodes them
					// at offsets 3p, 3p + 1 and 3p + 2.
					attributes.Add(new double[] { (int)portfolios[i], orders[i], result.GetLength(1) });
					weights.Add(vector);
				}
				// rows is taken from the last result, and every result is packed using that row
				// count.
				int rows = 0, cols = 0, assets = 0;
				foreach (double[,] result in results)
				{
					rows = result.GetLength(0);
					cols += result.GetLength(1);
				}
				foreach (double[] vector in weights)
					assets = Math.Max(assets, vector.Length);
				// Values are column-major: cell (r, col) sits at r + col * rows. With 31 years and
				// two distributions of five columns each, the array holds 310 values, and the
				// second portfolio's first column starts at 5 * 31 = 155.
				double[] values = new double[rows * cols];
				int col = 0;
				foreach (double[,] result in results)
				{
					for (int j = 0; j < result.GetLength(1); j++, col++)
						for (int r = 0; r < rows; r++)
							values[r + col * rows] = result[r, j];
				}
				double[] attribute_values = new double[3 * attributes.Count];
				// Each weight vector is padded with zeros to the longest one. For vectors of
				// length 4 and 6, assets is 6 and the second portfolio starts at index 6.
				double[] allocation_values = new double[assets * weights.Count];
				for (int p = 0; p < attributes.Count; p++)
				{
					Array.Copy((double[])attributes[p], 0, attribute_values, 3 * p, 3);
					Array.Copy((double[])weights[p], 0, allocation_values, assets * p, ((double[])weights[p]).Length);
				}
				// A display run replaces all three display matrices; otherwise only the results go
				// to the last-result slot.
				if (is_display)
				{
					HelperCashFlows.WriteMatrix(holder.display_results, values, rows, cols);
					HelperCashFlows.WriteMatrix(holder.display_attributes, attribute_values, 3, attributes.Count);
					HelperCashFlows.WriteMatrix(holder.display_allocations, allocation_values, assets, weights.Count);
				}
				else
				{
					HelperCashFlows.WriteMatrix(holder.last_results, values, rows, cols);
				}
			}
			finally
			{
				// The status window is closed only when the work ran off the UI thread and outside
				// a report's start.
				if (Thread.CurrentThread != m_ui_thread && !m_is_report_start && FormStatus.Instance() != null)
					FormStatus.Instance().CloseStatus();
			}
		}

		/// <summary>
		/// Draws the results held in the matrices (see PopulateResults) and lists them in the data
		/// grid: the distributions as the 5th, 50th and 95th percentile lines of each portfolio,
		/// the probabilities and potentials as one line each.
		/// </summary>
		protected unsafe void PopulateWealthDistributionChartData(mwArray* results, mwArray* attributes, mwArray* allocations)
		{
			// Reads the packed matrices as flat vectors; the allocations are not read here.
			double[] values = HelperCashFlows.ReadVector(results);
			double[] attribute_values = HelperCashFlows.ReadVector(attributes);
			bool is_distribution = IsDistributionShown();
			// The distribution chart shows the distribution measures, and the second chart shows
			// the probabilities and potentials.
			Xceed.Chart.ChartControl chart = is_distribution ? m_xcd_distribution : m_xcd_prtarget;
			Xceed.Chart.Core.Chart area = chart.Charts.GetAt(0);
			area.Series.Clear();
			area.Axes.GetAxis(Xceed.Chart.Core.StandardAxis.PrimaryY).Title = m_is_income_form ? "Income" : (IsProbabilityShown() ? "Probability" : "Wealth");
			// When either matrix is missing, the names are cleared and FormatDataGrid gets an
			// empty array, which empties the grid's rows. The chart is redrawn with no series.
			if (values == null || attribute_values == null)
			{
				m_result_names = new string[0];
				FormatDataGrid(m_is_income_form, m_is_income_form ? m_rdb_incomepotential.Checked : m_rdb_wealthpotential.Checked, IsProbabilityShown(), new double[0][,]);
				chart.Invalidate();
				return;
			}
			// The portfolio count is the triplet count, and the column count is the sum of the
			// triplets' third values. Max(1, cols) keeps the row division from dividing by zero.
			int portfolios = attribute_values.Length / 3;
			int cols = 0;
			for (int p = 0; p < portfolios; p++)
				cols += (int)attribute_values[3 * p + 2];
			int rows = values.Length / Math.Max(1, cols);
			double[][,] per_portfolio = new double[portfolios][,];
			m_result_names = new string[portfolios];
			int col = 0;
			for (int p = 0; p < portfolios; p++)
			{
				int k = (int)attribute_values[3 * p + 2];
				per_portfolio[p] = new double[rows, k];
				for (int j = 0; j < k; j++, col++)
					for (int r = 0; r < rows; r++)
						per_portfolio[p][r, j] = values[r + col * rows];
				m_result_names[p] = GetPortfolioName((PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)(int)attribute_values[3 * p], (int)attribute_values[3 * p + 1]);
				// A portfolio with as many columns as there are percentiles is a distribution and
				// gets three lines, for the 5th, 50th and 95th percentiles; any other draws only
				// column 0.
				int[] lines = (k == HelperCashFlows.DISTRIBUTION_PERCENTILES.Length) ? new int[] { (int)CONFIDENCE_DISTRIBUTION.FIVE, (int)CONFIDENCE_DISTRIBUTION.FIFTY, (int)CONFIDENCE_DISTRIBUTION.NINETY_FIVE } : new int[] { 0 };
				foreach (int j in lines)
				{
					Xceed.Chart.Core.LineSeries line = new Xceed.Chart.Core.LineSeries();
					// A single horizon value is drawn at the horizon year.
					int first_year = (rows == 1) ? (int)Math.Ceiling(Convert.ToDouble(m_nmr_targethorizon.Value)) : 0;
					for (int r = 0; r < rows; r++)
						line.AddXY(first_year + r, per_portfolio[p][r, j]);
					line.UseXValues = true;
					area.Series.Add(line);
				}
			}
			chart.Invalidate();
			// The grid is formatted after the chart, from the same per-portfolio split.
			FormatDataGrid(m_is_income_form, m_is_income_form ? m_rdb_incomepotential.Checked : m_rdb_wealthpotential.Checked, IsProbabilityShown(), per_portfolio);
		}

		private bool IsDistributionShown()
		{
			return m_is_income_form ? m_rdb_incomedistribution.Checked : m_rdb_wealthdistribution.Checked;
		}

		private bool IsProbabilityShown()
		{
			return m_is_income_form ? m_rdb_targetincomepol.Checked : m_rdb_targetwealthpol.Checked;
		}

		/// <summary>
		/// Current and the two benchmarks map to the document's portfolios 1, 2 and 3. An optimal
		/// alternative is named by its order, so order 3 gives "Optimal Alternative 3", and any
		/// other type gets its enum name.
		/// </summary>
		protected string GetPortfolioName(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_order)
		{
			switch (portfolio)
			{
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
					return BinaryDocumentMirror.Instance().GetPortfolioName(1);
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
					return BinaryDocumentMirror.Instance().GetPortfolioName(2);
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
					return BinaryDocumentMirror.Instance().GetPortfolioName(3);
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
					return string.Format("Optimal Alternative {0}", display_order);
				default:
					return portfolio.ToString();
			}
		}

		/// <summary>
		/// Binds the data grid to the table of the measure and lists the results: for the
		/// distributions the percentiles at the horizon, else one row per year. No results clear
		/// it; null results keep the rows listed and only bind and format the grid.
		/// </summary>
		protected void FormatDataGrid(bool is_income, bool is_potential, bool is_target, double[][,] results)
		{
			// A measure counts as a distribution when it is neither a potential nor a target
			// probability; the potentials and probabilities share the second table.
			bool is_distribution = !is_potential && !is_target;
			DataTable table = is_distribution ? m_tbl_data_distribution : m_tbl_data_potential;
			if (results != null)
				table.Rows.Clear();
			if (results != null && results.Length > 0)
			{
				// The row count is read from the first portfolio, and every portfolio is read with
				// it.
				int rows = results[0].GetLength(0);
				// A distribution lists one row per percentile, read from the last year's row (rows
				// - 1). The other measures list one row per year.
				int count = is_distribution ? HelperCashFlows.DISTRIBUTION_PERCENTILES.Length : rows;
				int first_year = (rows == 1) ? (int)Math.Ceiling(Convert.ToDouble(m_nmr_targethorizon.Value)) : 0;
				for (int i = 0; i < count; i++)
				{
					DataRow row = table.NewRow();
					row[(int)DATA_DISTRIBUTION_COLUMN.Labels] = is_distribution
						? string.Format("{0:0}th percentile", 100 * HelperCashFlows.DISTRIBUTION_PERCENTILES[i])
						: string.Format("Year {0}", first_year + i);
					// At most three portfolios fit, one per value column after Labels.
					for (int p = 0; p < results.Length && p < 3; p++)
						row[(int)DATA_DISTRIBUTION_COLUMN.Portfolio1 + p] = is_distribution ? results[p][rows - 1, i] : results[p][i, 0];
					table.Rows.Add(row);
				}
			}
			m_grd_data.DataSource = table;
			// Column 0 holds the labels, so the captions go to columns 1 to 3. Names beyond the
			// results get an empty caption. Target probabilities show 0.873 as 87.3%; other values
			// show 1234567.8 as 1,234,568.
			for (int p = 0; p < 3 && p + 1 < m_grd_data.RootTable.Columns.Count; p++)
			{
				m_grd_data.RootTable.Columns[p + 1].Caption = p < m_result_names.Length ? m_result_names[p] : "";
				m_grd_data.RootTable.Columns[p + 1].FormatString = is_target ? "0.0%" : "#,##0";
			}
		}
		#endregion

		#region Simulation
		/// <summary>
		/// The Monte Carlo and bootstrap run entry points differ only in the method they store.
		/// </summary>
		protected void DoOnSimulationRunClickThread()
		{
			RunSimulation(SIMULATION_METHOD.MONTE_CARLO);
		}

		protected void DoOnBootstrapRunClickThread()
		{
			RunSimulation(SIMULATION_METHOD.BOOTSTRAP);
		}

		// Stores the method and path count the next results use; the thread then closes the
		// status window and the caller repopulates the form.
		private void RunSimulation(SIMULATION_METHOD method)
		{
			// The method is stored before the path count and horizon. The finally block closes the
			// status window even when a write throws.
			try
			{
				int paths = Convert.ToInt32(m_nmr_paths.Value);
				HelperSimulation.Instance().SetSimulationMethodToDocument(method);
				HelperSimulation.Instance().SetParametersToDocument(paths, Convert.ToDouble(m_nmr_targethorizon.Value));
			}
			finally
			{
				if (FormStatus.Instance() != null)
					FormStatus.Instance().CloseStatus();
			}
		}

		/// <summary>
		/// The Run button is enabled while the chosen method or path count differs from those of
		/// the shown results.
		/// </summary>
		protected bool CheckSimulationSavedMatchCurrent()
		{
			// Compares the combo's position with the stored method's integer value, so the items'
			// order must follow the SIMULATION_METHOD values.
			bool match = m_cbx_simulation.SelectedIndex == (int)HelperCashFlows.Instance().GetSimulationMethod()
				&& Convert.ToInt32(m_nmr_paths.Value) == HelperCashFlows.Instance().GetSimulationPaths();
			m_btn_simulate.Enabled = !match;
			return match;
		}
		#endregion

		#region Reports
		/// <summary>
		/// The report gets the table the grid is bound to, and a name field for each shown
		/// portfolio only.
		/// </summary>
		protected void OnReportDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			rpt.AddDataTable("tbl", (DataTable)m_grd_data.DataSource);
			for (int p = 0; p < m_result_names.Length; p++)
				rpt.SetFieldValue(string.Format("PortfolioName{0}", p + 1), m_result_names[p]);
			rpt.SetFieldValue("InvestmentHorizon", m_nmr_targethorizon.Value);
			rpt.SetFieldValue("AnnuityHorizon", m_nmr_annuity_horizon.Value);
			rpt.SetFieldValue("InflationRate", m_nmr_inflation_rate.Value);
			rpt.SetFieldValue("InterestRate", m_nmr_interestrate.Value);
			rpt.SetFieldValue("TransitionTaxRate", m_nmr_transition_tax.Value);
			rpt.SetFieldValue("AnnuityTaxRate", m_nmr_annuity_tax_rate.Value);
			rpt.SetFieldValue("Remainder", m_nmr_remainder.Value);
			rpt.SetFieldValue("Confidence", m_nmr_confidence.Value);
			rpt.SetFieldValue("TargetWealth", m_nmr_targetwealth.Value);
			rpt.SetFieldValue("TargetIncome", m_nmr_target_income.Value);
			rpt.SetFieldValue("IsRealResults", m_chk_real_results.Checked);
		}

		// Each report shows its measure: the radio is chosen, then the results are computed and
		// handed over by OnReportDataInitializeHandler. An income measure is computed with the
		// form in its income mode, as the income step shows it. The status window stays the report
		// builder's to close.
		private void OnMeasureReportStart(WPAReports.WPAReportsBaseClass rpt, RadioButton measure, string name)
		{
			// Only the message is updated; the status window stays open.
			if (FormStatus.Instance() != null)
				FormStatus.Instance().UpdateStatusMessage(string.Format("Generating report ({0}) ...", name));
			bool was_income = m_is_income_form;
			// The income mode is set from the chosen radio and restored afterwards, so a wealth
			// report can run from the income step and the reverse.
			m_is_income_form = measure == m_rdb_incomedistribution || measure == m_rdb_targetincomepol || measure == m_rdb_incomepotential;
			m_pnl_incomeanalysismethod.Closed = !m_is_income_form;
			m_is_report_start = true;
			try
			{
				// Checking an unchecked radio raises its CheckedChanged handler. An already
				// checked radio raises nothing, so the form is repopulated directly.
				if (!measure.Checked)
					measure.Checked = true;
				else
					RepopulateForm();
			}
			finally
			{
				// The report flag, the form's mode and the income panel's state are restored even
				// when the computation throws.
				m_is_report_start = false;
				m_is_income_form = was_income;
				m_pnl_incomeanalysismethod.Closed = !was_income;
			}
		}

		protected void OnWealthDistributionReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnMeasureReportStart(rpt, m_rdb_wealthdistribution, "Wealth Distribution");
		}

		protected void OnWealthProbabilityReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnMeasureReportStart(rpt, m_rdb_targetwealthpol, "Target Wealth Probability");
		}

		protected void OnWealthPotentialReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnMeasureReportStart(rpt, m_rdb_wealthpotential, "Wealth Potential");
		}

		protected void OnIncomeDistributionReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnMeasureReportStart(rpt, m_rdb_incomedistribution, "Income Distribution");
		}

		protected void OnIncomeProbabilityReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnMeasureReportStart(rpt, m_rdb_targetincomepol, "Target Income Probability");
		}

		protected void OnIncomePotentialReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			OnMeasureReportStart(rpt, m_rdb_incomepotential, "Income Potential");
		}
		#endregion
	}
}
