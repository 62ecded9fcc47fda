/*
 * Builds the return-estimation window in code and binds its grid to a DataTable with one row per
 * instrument. It keeps the controls and the case's return inputs in step. Edits flow through the
 * DoOn* handlers into RecalculateReturns. That method gathers the control values into the m_in_*
 * fields and HelperReturns, then computes every estimate, through CalculateMLEThread when MLE is
 * on. It marks the case changed when the inputs text differs, and ends with RepopulateForm
 * refilling the table and controls from HelperReturns and BinaryDocumentMirror. Programmatic
 * updates set m_loading_from_document and restore its old value afterwards, so the change events
 * they fire do not start another recalculation.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using RENDALIN;
using VelroRia;
using WPAReports;

namespace CyvaNo
{
	public partial class FormReturnEstimation
	{
		public partial class BaseModuleFormReturnEstimation
		{
			/// <summary>
			/// Keeps the owning form and wraps its activate and deactivate handlers in delegates
			/// held by the module.
			/// </summary>
			public BaseModuleFormReturnEstimation(FormReturnEstimation form) : base(form)
			{
				m_form_return_estimation = form;
				m_on_activate_delegate = new VoidDelegate(OnFormActivateUI);
				m_on_deactivate_delegate = new VoidDelegate(OnFormDeActivateUI);
			}
		}

		// The betas and equilibrium premiums of the last estimation, shown in the hidden columns.
		private double[] m_betas = new double[0];
		/// <summary>
		/// Both start empty, so Value yields DBNull for the beta and premium columns until
		/// CalculateMLE fills them.
		/// </summary>
		private double[] m_premiums = new double[0];
		// The inputs of an estimation, gathered on the UI thread for CalculateMLE.
		private double m_in_market_return, m_in_risk_free, m_in_tau, m_in_risk_aversion, m_in_anchor_index, m_in_anchor_value;
		/// <summary>
		/// One entry per instrument, NaN where no view or confidence is set; they stay all NaN when
		/// the views table is not ready.
		/// </summary>
		private double[] m_in_views, m_in_confidence;
		/// <summary>
		/// Also tells CalculateMLE whether it has a status window to close.
		/// </summary>
		private bool m_in_use_mle;
		// The inputs the case keeps (InputsState) as the step last held them.
		private string m_inputs_state;

		#region Initialization
		/// <summary>
		/// Creates every control in code. Table columns are added in DATA_COLUMNS order, and rows
		/// are indexed by (int)DATA_COLUMNS, so the enum must follow this order: NAME at 0,
		/// HISTORICAL at 1, on to MARKET_WEIGHTS at 12. Both Views buttons share
		/// OnViewsConfidenceClick, and market return and risk-free share one ValueChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_tip_return_estimation = new ToolTip(this.components);
			this.m_pnl_mgr_return_estimation = new UIPanelManager(this.components);
			this.m_dts_returns = new DataSet("ReturnEstimation");
			this.m_tbl_returns = new DataTable("Returns");
			this.m_col_name = new DataColumn(DATA_COLUMNS.NAME.ToString(), typeof(string));
			this.m_col_historical = new DataColumn(DATA_COLUMNS.HISTORICAL.ToString(), typeof(double));
			this.m_col_equilibrium = new DataColumn(DATA_COLUMNS.EQUILIBRIUM.ToString(), typeof(double));
			this.dataColumn1 = new DataColumn(DATA_COLUMNS.BETA.ToString(), typeof(double));
			this.dataColumn2 = new DataColumn(DATA_COLUMNS.EQUILIBRIUM_AND_BETA.ToString(), typeof(double));
			this.dataColumn3 = new DataColumn(DATA_COLUMNS.IMPLIED.ToString(), typeof(double));
			this.dataColumn4 = new DataColumn(DATA_COLUMNS.VIEWS.ToString(), typeof(double));
			this.dataColumn5 = new DataColumn(DATA_COLUMNS.HISTORICAL_VIEWS.ToString(), typeof(double));
			this.dataColumn6 = new DataColumn(DATA_COLUMNS.EQUILIBRIUM_VIEWS.ToString(), typeof(double));
			this.dataColumn7 = new DataColumn(DATA_COLUMNS.BLACK_LITTERMAN.ToString(), typeof(double));
			this.dataColumn8 = new DataColumn(DATA_COLUMNS.AFTER_TAX.ToString(), typeof(double));
			this.dataColumn9 = new DataColumn(DATA_COLUMNS.CONFIDENCE.ToString(), typeof(double));
			this.dataColumn10 = new DataColumn(DATA_COLUMNS.MARKET_WEIGHTS.ToString(), typeof(double));
			this.m_tbl_returns.Columns.AddRange(new DataColumn[] { m_col_name, m_col_historical, m_col_equilibrium, dataColumn1, dataColumn2,
				dataColumn3, dataColumn4, dataColumn5, dataColumn6, dataColumn7, dataColumn8, dataColumn9, dataColumn10 });
			this.m_dts_returns.Tables.Add(this.m_tbl_returns);

			// Panels: the method choice and its description on top, the parameters beside them,
			// the estimates below.
			this.m_pnl_main = new UIPanelGroup();
			this.m_pnl_top_parameters = new UIPanelGroup();
			this.m_pnl_grp_top_top = new UIPanelGroup();
			this.m_pnl_grp_parameters = new UIPanelGroup();
			this.m_pnl_grp_globalParameters = new UIPanelGroup();
			this.m_pnl_top_tab_parameters = new UIPanelGroup();
			this.m_pnl_bottom_result = new UIPanelGroup();
			this.m_pnl_top_return_expectation = NewPanel("Return Expectation", out this.m_pnl_top_return_expectationContainer, 190, 190);
			this.m_pnl_info = NewPanel("Information", out this.m_pnl_infoContainer, 130, 190);
			this.m_pnl_top_historical = NewPanel("Parameters", out this.m_pnl_top_historicalContainer, 300, 120);
			this.m_pnl_top_implied = NewPanel("Parameters", out this.m_pnl_top_impliedContainer, 300, 120);
			this.m_pnl_top_equilibrium = NewPanel("Parameters", out this.m_pnl_top_equilibriumContainer, 300, 120);
			this.m_pnl_top_views = NewPanel("Parameters", out this.m_pnl_top_viewsContainer, 300, 120);
			this.m_pnl_aftertax = NewPanel("Taxes", out this.m_pnl_aftertaxContainer, 300, 70);
			this.m_pnl_timeSeriesRange = NewPanel("Time Series Range", out this.m_pnl_timeSeriesRangeContainer, 300, 90);
			this.m_pnl_bottom_returns = NewPanel("Expected Returns", out this.m_pnl_bottom_returnsContainer, 800, 300);

			this.m_rdb_historical = NewRadio("Historical", COLUMNS.HISTORICAL, 8);
			this.m_rdb_beta = NewRadio("Equilibrium (CAPM beta)", COLUMNS.EQUILIBRIUM_AND_BETA, 30);
			this.m_rdb_implied = NewRadio("Implied", COLUMNS.IMPLIED, 52);
			this.m_rdb_views = NewRadio("Views", COLUMNS.VIEWS, 74);
			this.m_rdb_historical_views = NewRadio("Historical and views", COLUMNS.HISTORICAL_VIEWS, 96);
			this.m_rdb_beta_views = NewRadio("Equilibrium and views", COLUMNS.EQUILIBRIUM_VIEWS, 118);
			this.m_rdb_blacklitterman = NewRadio("Black-Litterman", COLUMNS.BLACK_LITTERMAN, 140);
			this.m_pnl_top_return_expectationContainer.Controls.AddRange(new Control[] { m_rdb_historical, m_rdb_beta, m_rdb_implied, m_rdb_views, m_rdb_historical_views, m_rdb_beta_views, m_rdb_blacklitterman });

			this.m_lbl_return_info = new Label();
			this.m_lbl_return_info.Dock = DockStyle.Fill;
			this.m_pnl_infoContainer.Controls.Add(this.m_lbl_return_info);

			this.m_rdb_nomle = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_nomle.Text = "Use complete data only";
			this.m_rdb_nomle.Bounds = new Rectangle(8, 8, 280, 20);
			this.m_rdb_nomle.Checked = true;
			this.m_rdb_use_mle = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_use_mle.Bounds = new Rectangle(8, 32, 280, 20);
			this.m_rdb_use_mle.CheckedChanged += new EventHandler(this.OnMLECheckedChanged);
			this.m_pnl_top_historicalContainer.Controls.AddRange(new Control[] { m_rdb_nomle, m_rdb_use_mle });

			this.m_lbl_market_return = NewLabel("Market return", 8, 8);
			this.m_nmr_market_return = NewNumeric(150, 6, -1, 1, 0.08M);
			this.m_lbl_risk_free = NewLabel("Risk-free rate", 8, 32);
			this.m_nmr_risk_free = NewNumeric(150, 30, -1, 1, 0.03M);
			this.m_nmr_market_return.ValueChanged += new EventHandler(this.OnMarketPortfolioWeightsChanged);
			this.m_nmr_risk_free.ValueChanged += new EventHandler(this.OnMarketPortfolioWeightsChanged);
			this.m_btn_market_weights = NewButton("Market weights...", 8, 58);
			this.m_btn_market_weights.Click += new EventHandler(this.OnMarketPortfolioWeightsClick);
			this.m_btn_views_confidence = NewButton("Views...", 150, 58);
			this.m_btn_views_confidence.Click += new EventHandler(this.OnViewsConfidenceClick);
			this.m_lbl_tau = NewLabel("Uncertainty of the prior", 8, 88);
			this.m_lbl_tau_symbol = NewLabel("tau", 130, 88);
			this.m_lbl_tau_symbol.Width = 20;
			this.m_nmr_tau = NewNumeric(150, 86, 0, 1, 0.05M);
			this.m_nmr_tau.ValueChanged += new EventHandler(this.m_nmr_tau_ValueChanged);
			this.m_pnl_top_equilibriumContainer.Controls.AddRange(new Control[] { m_lbl_market_return, m_nmr_market_return, m_lbl_risk_free, m_nmr_risk_free, m_btn_market_weights, m_btn_views_confidence, m_lbl_tau, m_lbl_tau_symbol, m_nmr_tau });

			this.label2 = NewLabel("Risk aversion", 8, 8);
			this.m_nmr_risk_aversion = NewNumeric(150, 6, 0, 100, 3M);
			this.m_nmr_risk_aversion.ValueChanged += new EventHandler(this.OnRiskAversionChanged);
			this.m_lbl_min_return = NewLabel("Anchor return", 8, 32);
			this.m_nmr_min_return = NewNumeric(150, 30, -1, 1, 0.05M);
			this.m_nmr_min_return.ValueChanged += new EventHandler(this.DoOnMinReturnValueChanged);
			this.m_cbx_min_instrument = new Janus.Windows.EditControls.UIComboBox();
			this.m_cbx_min_instrument.Bounds = new Rectangle(8, 56, 200, 21);
			this.m_cbx_min_instrument.Text = "Select Instrument";
			this.m_cbx_min_instrument.SelectedIndexChanged += new EventHandler(this.DoOnMinInstrumentSelectedIndexChanged);
			this.m_lbl_min_return_description = NewLabel("The implied returns are scaled so that this instrument returns the anchor return.", 8, 80);
			this.m_lbl_min_return_description.Size = new Size(290, 32);
			this.m_pnl_top_impliedContainer.Controls.AddRange(new Control[] { label2, m_nmr_risk_aversion, m_lbl_min_return, m_nmr_min_return, m_cbx_min_instrument, m_lbl_min_return_description });

			this.m_btn_views_confidence2 = NewButton("Views...", 8, 8);
			this.m_btn_views_confidence2.Click += new EventHandler(this.OnViewsConfidenceClick);
			this.m_pnl_top_viewsContainer.Controls.Add(this.m_btn_views_confidence2);

			this.m_chk_is_aftertax = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_is_aftertax.Text = "After-tax estimates";
			this.m_chk_is_aftertax.Bounds = new Rectangle(8, 8, 200, 20);
			this.m_chk_is_aftertax.CheckedChanged += new EventHandler(this.OnAfterTaxCheckedChanged);
			this.m_lbl_aftertax_warning = NewLabel("Views are entered pre-tax.", 8, 32);
			this.m_lbl_aftertax_warning.Width = 200;
			this.m_pnl_aftertaxContainer.Controls.AddRange(new Control[] { m_chk_is_aftertax, m_lbl_aftertax_warning });

			this.m_lbl_start_date = NewLabel("Start", 8, 8);
			this.m_cmb_start_date = NewDateCombo(60, 6);
			this.m_lbl_end_date = NewLabel("End", 8, 34);
			this.m_lbl_start_date.Width = this.m_lbl_end_date.Width = 50;
			this.m_cmb_end_date = NewDateCombo(60, 32);
			this.m_chk_showValidDates = new Janus.Windows.EditControls.UICheckBox();
			this.m_chk_showValidDates.Text = "Show valid dates only";
			this.m_chk_showValidDates.Bounds = new Rectangle(8, 60, 200, 20);
			this.m_chk_showValidDates.Checked = true;
			this.m_chk_showValidDates.CheckedChanged += new EventHandler(this.m_chk_showValidDates_CheckedChanged);
			this.m_pnl_timeSeriesRangeContainer.Controls.AddRange(new Control[] { m_lbl_start_date, m_cmb_start_date, m_lbl_end_date, m_cmb_end_date, m_chk_showValidDates });

			this.menuItem1 = new MenuItem("Copy table", new EventHandler(this.OnCopyTableToExcel));
			this.menuItem3 = new MenuItem("Paste views", new EventHandler(this.OnPasteViews));
			this.m_ctx_returns = new ContextMenu(new MenuItem[] { menuItem1, menuItem3 });

			this.m_grd_returns = new Janus.Windows.GridEX.GridEX();
			this.m_grd_returns.Dock = DockStyle.Fill;
			this.m_grd_returns.ContextMenu = this.m_ctx_returns;
			this.m_grd_returns.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnCellEdited);
			this.m_grd_returns.CellUpdated += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnViewsChanged);
			this.m_grd_returns.ColumnHeaderClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnColumnHeaderClick);
			this.m_pnl_bottom_returnsContainer.Controls.Add(this.m_grd_returns);

			this.m_pnl_grp_top_top.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_grp_top_top.Panels.Add(this.m_pnl_top_return_expectation);
			this.m_pnl_grp_top_top.Panels.Add(this.m_pnl_info);
			this.m_pnl_top_tab_parameters.Panels.Add(this.m_pnl_top_historical);
			this.m_pnl_top_tab_parameters.Panels.Add(this.m_pnl_top_implied);
			this.m_pnl_top_tab_parameters.Panels.Add(this.m_pnl_top_equilibrium);
			this.m_pnl_top_tab_parameters.Panels.Add(this.m_pnl_top_views);
			this.m_pnl_grp_globalParameters.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_grp_globalParameters.Panels.Add(this.m_pnl_aftertax);
			this.m_pnl_grp_globalParameters.Panels.Add(this.m_pnl_timeSeriesRange);
			this.m_pnl_grp_parameters.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_grp_parameters.Panels.Add(this.m_pnl_top_tab_parameters);
			this.m_pnl_grp_parameters.Panels.Add(this.m_pnl_grp_globalParameters);
			this.m_pnl_top_parameters.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_top_parameters.Size = new Size(800, 200);
			this.m_pnl_top_parameters.Panels.Add(this.m_pnl_grp_top_top);
			this.m_pnl_top_parameters.Panels.Add(this.m_pnl_grp_parameters);
			this.m_pnl_bottom_result.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_bottom_result.Panels.Add(this.m_pnl_bottom_returns);
			this.m_pnl_main.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_main.Dock = DockStyle.Fill;
			this.m_pnl_main.Panels.Add(this.m_pnl_top_parameters);
			this.m_pnl_main.Panels.Add(this.m_pnl_bottom_result);
			this.m_pnl_mgr_return_estimation.ContainerControl = this;
			this.m_pnl_mgr_return_estimation.Panels.Add(this.m_pnl_main);

			this.ClientSize = new Size(800, 520);
			this.Text = "Return Estimation";
		}

		/// <summary>
		/// The caller adds its controls to the inner container handed back through out, which the
		/// returned panel owns.
		/// </summary>
		private static UIPanel NewPanel(string text, out UIPanelInnerContainer container, int width, int height)
		{
			UIPanel panel = new UIPanel();
			panel.Text = text;
			panel.Size = new Size(width, height);
			container = new UIPanelInnerContainer();
			panel.InnerContainer = container;
			return panel;
		}

		private Janus.Windows.EditControls.UIRadioButton NewRadio(string text, COLUMNS column, int top)
		{
			Janus.Windows.EditControls.UIRadioButton radio = new Janus.Windows.EditControls.UIRadioButton();
			radio.Text = text;
			// Every radio shares one CheckedChanged handler, so the text and this tag, the COLUMNS
			// value as text, are all that differ between them.
			radio.Tag = ((int)column).ToString();
			radio.Bounds = new Rectangle(8, top, 240, 20);
			radio.CheckedChanged += new EventHandler(this.OnReturnSelectionChange);
			return radio;
		}

		private static Label NewLabel(string text, int left, int top)
		{
			Label label = new Label();
			label.Text = text;
			label.Bounds = new Rectangle(left, top, 140, 20);
			return label;
		}

		private static NumericUpDown NewNumeric(int left, int top, decimal minimum, decimal maximum, decimal value)
		{
			NumericUpDown numeric = new NumericUpDown();
			numeric.Bounds = new Rectangle(left, top, 80, 20);
			numeric.DecimalPlaces = 4;
			numeric.Increment = 0.005M;
			numeric.Minimum = minimum;
			numeric.Maximum = maximum;
			// Value is set last, after Minimum and Maximum, because NumericUpDown rejects a value
			// outside its current range; every box steps by 0.005 and shows four decimals.
			numeric.Value = value;
			return numeric;
		}

		private static Janus.Windows.EditControls.UIButton NewButton(string text, int left, int top)
		{
			Janus.Windows.EditControls.UIButton button = new Janus.Windows.EditControls.UIButton();
			button.Text = text;
			button.Bounds = new Rectangle(left, top, 130, 24);
			return button;
		}

		private ComboBox NewDateCombo(int left, int top)
		{
			ComboBox combo = new ComboBox();
			combo.Bounds = new Rectangle(left, top, 120, 21);
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			// Owner drawing hands each item to the DrawItem handler; DropDownList keeps the user
			// to the listed dates.
			combo.DrawMode = DrawMode.OwnerDrawFixed;
			combo.DrawItem += new DrawItemEventHandler(this.OnDateComboDrawItem);
			combo.SelectedIndexChanged += new EventHandler(this.DoOnStartEndDateChange);
			return combo;
		}

		/// <summary>
		/// Binds the grid: table column c is grid column c + 1 after NAME (an empty grid column
		/// stands at 1), each estimate column's Tag its RETURN_ESTIMATION_TYPES value.
		/// </summary>
		protected void CustomInit()
		{
			m_bm_form_return_estimation = new BaseModuleFormReturnEstimation(this);
			m_grd_returns.DataSource = m_tbl_returns;
			DataGridViewTextBoxColumn spacer = new DataGridViewTextBoxColumn();
			spacer.Name = "SPACER";
			// The spacer goes in at index 1 before RetrieveStructure, so each table column after
			// NAME sits one grid column to the right; captions[1] is the empty caption for it.
			m_grd_returns.Columns.Insert(1, spacer);
			m_grd_returns.RetrieveStructure();
			m_column_hash_table = new Hashtable();
			string[] captions = { "Instrument", "", "Historical", "Equilibrium premium", "Beta", "Equilibrium", "Implied", "Views",
				"Historical and views", "Equilibrium and views", "Black-Litterman", "After tax", "Confidence", "Market weight" };
			// Stops at the shorter of the grid's columns and the 14 captions; each column gets the
			// percent format, and only COLUMNS.VIEWS can be edited.
			for (int i = 0; i < m_grd_returns.RootTable.Columns.Count && i < captions.Length; i++)
			{
				Janus.Windows.GridEX.GridEXColumn column = m_grd_returns.RootTable.Columns[i];
				column.Caption = captions[i];
				column.AllowSort = false;
				column.FormatString = "0.00%";
				column.EditType = (i == (int)COLUMNS.VIEWS) ? Janus.Windows.GridEX.EditType.TextBox : Janus.Windows.GridEX.EditType.NoEdit;
				// Maps each grid index to its caption.
				m_column_hash_table[i] = captions[i];
			}
			m_grd_returns.RootTable.Columns[1].Visible = false;
			m_grd_returns.RootTable.Columns[(int)COLUMNS.EQUILIBRIUM].Visible = false;
			m_grd_returns.RootTable.Columns[(int)COLUMNS.BETA].Visible = false;
			// Beta is a plain ratio, so it drops the percent format the loop gave it.
			m_grd_returns.RootTable.Columns[(int)COLUMNS.BETA].FormatString = "0.00";
			for (int i = (int)COLUMNS.COUNT; i < m_grd_returns.RootTable.Columns.Count; i++)
				m_grd_returns.RootTable.Columns[i].Visible = false;
			// Only the seven estimate columns get a tag; the name, spacer and helper columns keep
			// none.
			SetTag(COLUMNS.HISTORICAL, RETURN_ESTIMATION_TYPES.Historical);
			SetTag(COLUMNS.EQUILIBRIUM_AND_BETA, RETURN_ESTIMATION_TYPES.Beta);
			SetTag(COLUMNS.IMPLIED, RETURN_ESTIMATION_TYPES.Implied);
			SetTag(COLUMNS.VIEWS, RETURN_ESTIMATION_TYPES.Views);
			SetTag(COLUMNS.HISTORICAL_VIEWS, RETURN_ESTIMATION_TYPES.HistViews);
			SetTag(COLUMNS.EQUILIBRIUM_VIEWS, RETURN_ESTIMATION_TYPES.BetaViews);
			SetTag(COLUMNS.BLACK_LITTERMAN, RETURN_ESTIMATION_TYPES.BlackLitterman);
			m_tip_return_estimation.SetToolTip(m_btn_market_weights, "Weights of the market portfolio the betas are taken against");
			m_tip_return_estimation.SetToolTip(m_chk_is_aftertax, "Returns after federal and state income tax");
		}

		private void SetTag(COLUMNS column, RETURN_ESTIMATION_TYPES type)
		{
			m_grd_returns.RootTable.Columns[(int)column].Tag = ((int)type).ToString();
		}
		#endregion Initialization

		#region Repopulate
		/// <summary>
		/// Fills the table from the mirror's estimates, one row per instrument in display order,
		/// and sets the controls to the active type, the after-tax flag and the dates.
		/// </summary>
		protected void RepopulateForm()
		{
			// The old flag is restored at the end, so a call nested in another load leaves the
			// outer guard in place.
			bool loading = m_loading_from_document;
			m_loading_from_document = true;
			int n = DocumentNavigation.GetNumInstruments();
			// One slot per type below None, so None must be the last value; types 0 to None - 1
			// are each fetched.
			double[][] estimates = new double[(int)RETURN_ESTIMATION_TYPES.None][];
			for (int i = 0; i < estimates.Length; i++)
				estimates[i] = HelperReturns.Instance().GetReturnEstimates((RETURN_ESTIMATION_TYPES)i);
			double[] weights = HelperReturns.Instance().GetMarketWeights();
			RETURN_ESTIMATION_TYPES active = HelperReturns.Instance().GetActiveReturnEstimationType();
			// After-tax values exist only for the active method; with None the empty array makes
			// every AFTER_TAX cell DBNull.
			double[] after_tax = (active == RETURN_ESTIMATION_TYPES.None) ? new double[0] : HelperReturns.AfterTax(estimates[(int)active], HelperRisk.GetIncomeTaxRate());

			m_tbl_returns.BeginLoadData();
			// Rows are trimmed from the end or appended to reach n without rebuilding the table;
			// e.g. 5 rows and n = 3 removes the last two.
			while (m_tbl_returns.Rows.Count > n)
				m_tbl_returns.Rows.RemoveAt(m_tbl_returns.Rows.Count - 1);
			while (m_tbl_returns.Rows.Count < n)
				m_tbl_returns.Rows.Add(m_tbl_returns.NewRow());
			m_cbx_min_instrument.Items.Clear();
			string anchor = "Select Instrument";
			for (int i = 0; i < n; i++)
			{
				DataRow row = m_tbl_returns.Rows[i];
				string name = HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1));
				row[(int)DATA_COLUMNS.NAME] = name;
				// Items are keyed by 1-based display order, the same number held in
				// m_anchor_instrument; with no match the combo shows "Select Instrument".
				m_cbx_min_instrument.Items.Add(i + 1, name);
				if (i + 1 == HelperReturns.Instance().m_anchor_instrument)
					anchor = name;
				row[(int)DATA_COLUMNS.HISTORICAL] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.Historical], i);
				row[(int)DATA_COLUMNS.EQUILIBRIUM] = Value(m_premiums, i);
				row[(int)DATA_COLUMNS.BETA] = Value(m_betas, i);
				row[(int)DATA_COLUMNS.EQUILIBRIUM_AND_BETA] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.Beta], i);
				row[(int)DATA_COLUMNS.IMPLIED] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.Implied], i);
				row[(int)DATA_COLUMNS.VIEWS] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.Views], i);
				row[(int)DATA_COLUMNS.HISTORICAL_VIEWS] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.HistViews], i);
				row[(int)DATA_COLUMNS.EQUILIBRIUM_VIEWS] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.BetaViews], i);
				row[(int)DATA_COLUMNS.BLACK_LITTERMAN] = Value(estimates[(int)RETURN_ESTIMATION_TYPES.BlackLitterman], i);
				row[(int)DATA_COLUMNS.AFTER_TAX] = Value(after_tax, i);
				// Confidence comes from the views table when it has a row for this instrument,
				// else DBNull.
				row[(int)DATA_COLUMNS.CONFIDENCE] = (m_tbl_views != null && i < m_tbl_views.Rows.Count) ? Value(m_tbl_views.Rows[i][(int)FormGetViewsConfidence.COLUMNS.CONFIDENCE]) : DBNull.Value;
				row[(int)DATA_COLUMNS.MARKET_WEIGHTS] = Value(weights, i);
			}
			m_tbl_returns.EndLoadData();
			m_grd_returns.Refetch();
			m_cbx_min_instrument.Text = anchor;

			m_chk_is_aftertax.Checked = BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates();
			// Once checked, the MLE radio stays checked through repopulation; it is also checked
			// whenever the active type is MLEHistorical.
			m_rdb_use_mle.Checked = (active == RETURN_ESTIMATION_TYPES.MLEHistorical) || m_rdb_use_mle.Checked;
			m_rdb_nomle.Checked = !m_rdb_use_mle.Checked;
			SelectActiveReturn(active);
			HighlightActiveReturn(active);
			// Cleared first because FillDateCombos only adds items.
			m_cmb_start_date.Items.Clear();
			m_cmb_end_date.Items.Clear();
			FillDateCombos();
			m_loading_from_document = loading;
		}

		// The return inputs the case keeps, as text: the parameters, each instrument's view,
		// confidence and market weight, and the Black-Litterman views.
		private static string InputsState()
		{
			HelperReturns helper = HelperReturns.Instance();
			double[][] pick;
			double[] views, confidence;
			helper.GetBlackLittermanViews(out pick, out views, out confidence);
			// The six parameters joined by "|". Per instrument a "view confidence weight" segment
			// follows, a missing value printing as empty text since DBNull's text is empty.
			// RecalculateReturns only tests the whole string for equality.
			string state = string.Join("|", new object[] { helper.m_market_return, helper.m_risk_free, helper.m_tau, helper.m_risk_aversion, helper.m_anchor_instrument, helper.m_anchor_return });
			double[] weights = helper.GetMarketWeights();
			for (int i = 0; i < DocumentNavigation.GetNumInstruments(); i++)
				state += "|" + Value(helper.m_views, i) + " " + Value(helper.m_confidence, i) + " " + Value(weights, i);
			// Each pick row adds one "|" segment; the views and confidence lists close the string.
			foreach (double[] row in pick)
				state += "|" + string.Join(" ", row);
			return state + "|" + string.Join(" ", views) + "|" + string.Join(" ", confidence);
		}

		private static object Value(double[] values, int i)
		{
			// Out of range or NaN reads as DBNull, e.g. 3 values with i = 4; an empty array
			// therefore blanks the whole column.
			return (i < values.Length && !double.IsNaN(values[i])) ? (object)values[i] : DBNull.Value;
		}

		private static object Value(object cell)
		{
			double value;
			// Parses the cell's text: "0.07" gives 0.07, while DBNull or empty text gives DBNull.
			return double.TryParse(cell.ToString(), out value) ? (object)value : DBNull.Value;
		}

		// The combos list the valid (reduced) dates, or all dates when the check box is off.
		private void FillDateCombos()
		{
			ArrayList dates = null;
			// The reduced list is used only when the box is checked and the mirror supplies one;
			// otherwise the complete list. Both combos get the same dates.
			if (!m_chk_showValidDates.Checked || !BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref dates))
				dates = BinaryDocumentMirror.Instance().GetCompleteTimeSeriesDateList();
			if (dates != null && dates.Count > 0)
			{
				foreach (HelperTimeSeries.TimeSeriesDate date in dates)
				{
					m_cmb_start_date.Items.Add(date.GetDateString());
					m_cmb_end_date.Items.Add(date.GetDateString());
				}
				// False when dates were listed, true when there were none.
				UpdateGuiWithStartEndDates(false);
			}
			else
			{
				UpdateGuiWithStartEndDates(true);
			}
		}

		private void m_chk_showValidDates_CheckedChanged(object sender, EventArgs e)
		{
			// The selection events raised while the lists are rebuilt run with the loading guard
			// set.
			bool loading = m_loading_from_document;
			m_loading_from_document = true;
			m_cmb_start_date.Items.Clear();
			m_cmb_end_date.Items.Clear();
			FillDateCombos();
			m_loading_from_document = loading;
		}

		// Dates outside the reduced list (some series or conversion lacks a value) are gray.
		protected void DoOnDateComboDrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox combo = (ComboBox)sender;
			e.DrawBackground();
			if (e.Index >= 0)
			{
				string text = combo.Items[e.Index].ToString();
				bool valid = true;
				ArrayList reduced = null;
				// Without a reduced list from the mirror every date draws in the normal color;
				// with one, a date is gray unless its text matches an entry. The list is fetched
				// and scanned for each item drawn.
				if (BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref reduced))
				{
					valid = false;
					foreach (HelperTimeSeries.TimeSeriesDate date in reduced)
						valid = valid || date.GetDateString() == text;
				}
				using (Brush brush = new SolidBrush(valid ? e.ForeColor : SystemColors.GrayText))
					e.Graphics.DrawString(text, e.Font, brush, e.Bounds);
			}
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Columns with no case here, such as the name or after-tax column, leave the label empty.
		/// </summary>
		protected void UpdateInformationPanel(COLUMNS column)
		{
			string info = "";
			switch (column)
			{
				case COLUMNS.HISTORICAL: info = "Annualised mean of the historical returns of the selected period."; break;
				case COLUMNS.EQUILIBRIUM_AND_BETA: info = "CAPM returns: risk-free rate plus beta times the market's excess return; beta against the market portfolio."; break;
				case COLUMNS.IMPLIED: info = "Returns implied by the market weights: risk aversion times covariance times weights."; break;
				case COLUMNS.VIEWS: info = "Your own return views."; break;
				case COLUMNS.HISTORICAL_VIEWS: info = "Views blended with the historical returns by their confidence."; break;
				case COLUMNS.EQUILIBRIUM_VIEWS: info = "Views blended with the equilibrium returns by their confidence."; break;
				case COLUMNS.BLACK_LITTERMAN: info = "Black-Litterman: the equilibrium returns updated by the views and their confidence."; break;
			}
			m_lbl_return_info.Text = info;
		}
		#endregion Repopulate

		#region Calculations
		/// <summary>
		/// Recomputes every estimate from the form's inputs; a type other than None becomes the
		/// active one. With repopulate the table is refilled.
		/// </summary>
		protected unsafe void RecalculatePreTaxReturns(RETURN_ESTIMATION_TYPES type, bool repopulate)
		{
			// Inputs are read from the controls first, on the UI thread, so the computation needs
			// only the m_in_* snapshot.
			GatherInputs();
			if (m_rdb_use_mle.Checked)
				CalculateMLEThread();
			else
				CalculateMLE();
			// The active type is stored after computing; None leaves it unchanged.
			if (type != RETURN_ESTIMATION_TYPES.None)
				SetActiveReturnInDocument(type);
			if (repopulate)
				RepopulateForm();
		}

		protected void RecalculateReturns(RETURN_ESTIMATION_TYPES type)
		{
			// No recalculation while loading or when the case's estimations are read-only.
			if (m_loading_from_document || BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
				return;
			bool after_tax = m_chk_is_aftertax.Checked;
			// A changed after-tax choice is written to the mirror, and the risk estimates are
			// flagged dirty, before the returns are recomputed.
			if (after_tax != BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates())
			{
				BinaryDocumentMirror.Instance().SetIsAfterTaxEstimates(after_tax);
				m_is_aftertax_changed = true;
				BinaryDocumentMirror.Instance().SetRiskEstimatesDirty(true);
			}
			// No repopulation here, so the table is refilled once at the end, after the active
			// return matrix is refreshed.
			RecalculatePreTaxReturns(type, false);
			// Inputs other than those the step last held are an edit of the case.
			if (InputsState() != m_inputs_state)
				BinaryDocumentMirror.Instance().SetChangesToDocFlag();
			// The new state is kept whatever the comparison gave; while m_inputs_state is still
			// null any state counts as a change.
			m_inputs_state = InputsState();
			HelperReturns.Instance().RefreshActiveReturnMatrix();
			RepopulateForm();
		}

		// With select the method of the inputs becomes the active one.
		protected void DoOnBetaInputsChange(bool select)
		{
			// With select false, None is passed and the active method stays as it is.
			if (!m_loading_from_document)
				RecalculateReturns(select ? RETURN_ESTIMATION_TYPES.Beta : RETURN_ESTIMATION_TYPES.None);
		}

		protected void DoOnBlackLittermanInputsChange(bool select)
		{
			if (!m_loading_from_document)
				RecalculateReturns(select ? RETURN_ESTIMATION_TYPES.BlackLitterman : RETURN_ESTIMATION_TYPES.None);
		}

		protected void DoOnImpliedInputsChange(bool select)
		{
			if (!m_loading_from_document)
				RecalculateReturns(select ? RETURN_ESTIMATION_TYPES.Implied : RETURN_ESTIMATION_TYPES.None);
		}

		protected void DoOnMLECheckChange()
		{
			if (m_loading_from_document)
				return;
			// Re-stores the current active type, then recalculates under the new MLE choice.
			SetActiveReturnInDocument(HelperReturns.Instance().GetActiveReturnEstimationType());
			RecalculateReturns();
		}

		/// <summary>
		/// from_dialog: the views and confidence come from the views dialog; otherwise the views
		/// column of the grid was edited and is copied into the dialog's table.
		/// </summary>
		protected void DoOnViewsChange(bool from_dialog)
		{
			if (m_loading_from_document)
				return;
			// The views table is grown to the returns table's row count; rows are walked up to the
			// shorter table.
			FillViewsTable();
			for (int i = 0; i < m_tbl_returns.Rows.Count && i < m_tbl_views.Rows.Count; i++)
			{
				// From the dialog the parsed view goes into the grid; from the grid the cell's
				// text goes into the views table, DBNull becoming empty text.
				if (from_dialog)
					m_tbl_returns.Rows[i][(int)DATA_COLUMNS.VIEWS] = Value(m_tbl_views.Rows[i][(int)FormGetViewsConfidence.COLUMNS.VIEWS]);
				else
					m_tbl_views.Rows[i][(int)FormGetViewsConfidence.COLUMNS.VIEWS] = m_tbl_returns.Rows[i][(int)DATA_COLUMNS.VIEWS].ToString();
			}
			RecalculateReturns();
		}

		/// <summary>
		/// The boxes and the views take the case's inputs (a new case's are the defaults), since
		/// the views dialogs are made anew on each activation.
		/// </summary>
		private unsafe void LoadInputsFromCase()
		{
			HelperReturns helper = HelperReturns.Instance();
			bool loading = m_loading_from_document;
			// Guard set so the ValueChanged handlers fired by the boxes below do not recalculate.
			m_loading_from_document = true;
			m_nmr_market_return.Value = Clamp(m_nmr_market_return, helper.m_market_return);
			m_nmr_risk_free.Value = Clamp(m_nmr_risk_free, helper.m_risk_free);
			m_nmr_tau.Value = Clamp(m_nmr_tau, helper.m_tau);
			m_nmr_risk_aversion.Value = Clamp(m_nmr_risk_aversion, helper.m_risk_aversion);
			m_nmr_min_return.Value = Clamp(m_nmr_min_return, helper.m_anchor_return);
			FillViewsTable();
			for (int i = 0; i < m_tbl_views.Rows.Count && i < DocumentNavigation.GetNumInstruments(); i++)
			{
				m_tbl_views.Rows[i][(int)FormGetViewsConfidence.COLUMNS.VIEWS] = Value(helper.m_views, i);
				m_tbl_views.Rows[i][(int)FormGetViewsConfidence.COLUMNS.CONFIDENCE] = Value(helper.m_confidence, i);
				// m_views_is_empty and m_confidence_is_defined are indexed per instrument, so they
				// must hold at least as many entries as the loop runs.
				m_views_is_empty[i] = Value(helper.m_views, i) == DBNull.Value;
				m_confidence_is_defined[i] = Value(helper.m_confidence, i) != DBNull.Value;
				m_tbl_returns.Rows[i][(int)DATA_COLUMNS.CONFIDENCE] = Value(helper.m_confidence, i);
			}
			m_loading_from_document = loading;
		}

		/// <summary>
		/// NaN gives the box's Minimum; other values are held in range, e.g. market return 1.5
		/// (range -1 to 1) gives 1, and tau -0.2 (range 0 to 1) gives 0.
		/// </summary>
		private static decimal Clamp(NumericUpDown numeric, double value)
		{
			return double.IsNaN(value) ? numeric.Minimum : Math.Max(numeric.Minimum, Math.Min(numeric.Maximum, (decimal)value));
		}

		// One views row per instrument, named as in the returns table.
		private void FillViewsTable()
		{
			// Only grows; surplus views rows are kept, and names are copied for the returns rows.
			while (m_tbl_views.Rows.Count < m_tbl_returns.Rows.Count)
				m_tbl_views.Rows.Add(m_tbl_views.NewRow());
			for (int i = 0; i < m_tbl_returns.Rows.Count; i++)
				m_tbl_views.Rows[i][(int)FormGetViewsConfidence.COLUMNS.NAME] = m_tbl_returns.Rows[i][(int)DATA_COLUMNS.NAME];
		}

		protected void DoMarketPortfolioWeightsClick()
		{
			double[] weights = HelperReturns.Instance().GetMarketWeights();
			// The dialog is seeded with each row's name and current weight, blank where none.
			m_tbl_market_weights.Rows.Clear();
			for (int i = 0; i < m_tbl_returns.Rows.Count; i++)
				m_tbl_market_weights.Rows.Add(new object[] { m_tbl_returns.Rows[i][(int)DATA_COLUMNS.NAME], Value(weights, i) });
			if (m_frm_get_market_weights.ShowDialog(this) == DialogResult.OK)
			{
				double[] entered = new double[m_tbl_market_weights.Rows.Count];
				for (int i = 0; i < entered.Length; i++)
				{
					// Text that does not parse becomes a weight of 0.
					if (!double.TryParse(m_tbl_market_weights.Rows[i][(int)FormGetMarketWeights.COLUMNS.WEIGHT].ToString(), out entered[i]))
						entered[i] = 0;
				}
				HelperReturns.Instance().SetMarketWeights(entered);
				// The weights feed both the beta and the Black-Litterman estimates, so each
				// recalculates in turn.
				DoOnBetaInputsChange();
				DoOnBlackLittermanInputsChange();
			}
		}

		/// <summary>
		/// With Black-Litterman chosen the relative views are asked for, otherwise the views and
		/// confidence; Cancel leaves them as they were.
		/// </summary>
		protected void DoViewsConfidenceClick()
		{
			if (m_rdb_blacklitterman.Checked)
			{
				// Reset to the current instrument count before every showing.
				m_frm_get_blacklitterman_views.CustomInit(DocumentNavigation.GetNumInstruments());
				if (m_frm_get_blacklitterman_views.ShowDialog(this) == DialogResult.OK)
					DoOnBlackLittermanInputsChange();
				return;
			}
			FillViewsTable();
			// Marks the current rows as original, so RejectChanges on Cancel restores them as they
			// were when the dialog opened.
			m_tbl_views.AcceptChanges();
			if (m_frm_get_views_confidence.ShowDialog(this) == DialogResult.OK)
				DoOnViewsChange(true);
			else
				m_tbl_views.RejectChanges();
		}

		/// <summary>
		/// Reads each parameter through the Fill* methods into locals. It copies them into the
		/// m_in_* snapshot and into HelperReturns, then reads views and confidence.
		/// </summary>
		private unsafe void GatherInputs()
		{
			// Only anchor_value starts as NaN, so it stays NaN if FillCalcImpliedReturnVars leaves
			// it unset.
			double market_return, risk_free, tau, risk_aversion, anchor_index, anchor_value = double.NaN;
			FillCalcBetaReturnVars(&market_return, &risk_free);
			FillCalcBlackLittermanReturnVars(&tau);
			FillCalcImpliedReturnVars(&risk_aversion, &anchor_index, &anchor_value);
			m_in_market_return = market_return;
			m_in_risk_free = risk_free;
			m_in_tau = tau;
			m_in_risk_aversion = risk_aversion;
			m_in_anchor_index = anchor_index;
			m_in_anchor_value = anchor_value;
			m_in_use_mle = m_rdb_use_mle.Checked;
			HelperReturns helper = HelperReturns.Instance();
			helper.m_market_return = market_return;
			helper.m_risk_free = risk_free;
			helper.m_tau = tau;
			helper.m_risk_aversion = risk_aversion;
			// A NaN anchor index is stored as 0, which matches no combo key, since keys start at
			// 1.
			helper.m_anchor_instrument = double.IsNaN(anchor_index) ? 0 : (int)anchor_index;
			helper.m_anchor_return = anchor_value;
			int n = DocumentNavigation.GetNumInstruments();
			m_in_views = new double[n];
			m_in_confidence = new double[n];
			// Every view and confidence defaults to NaN, and that stays when the views arrays or
			// table are not ready.
			for (int i = 0; i < n; i++)
				m_in_views[i] = m_in_confidence[i] = double.NaN;
			if (m_views_is_empty != null && m_tbl_views != null && m_tbl_views.Rows.Count >= n)
			{
				mwArray views = new mwArray(), confidence = new mwArray();
				// Empty native arrays receive the values; ReadValues has to run before the two
				// releases below.
				views.m_pr = Library.NativeMethods.mclGetEmptyArray();
				confidence.m_pr = Library.NativeMethods.mclGetEmptyArray();
				FillCalcViewsConfidenceVarsToCalculate(&views, &confidence);
				m_in_views = helper.m_views = HelperReturns.ReadValues(&views);
				m_in_confidence = helper.m_confidence = HelperReturns.ReadValues(&confidence);
				Library.NativeMethods.ref_count_obj_release(views.m_pr);
				Library.NativeMethods.ref_count_obj_release(confidence.m_pr);
			}
		}

		/// <summary>
		/// Computes the estimates from the gathered inputs; it runs on the status thread when MLE
		/// is on, so it touches no control, and then closes the status window, as the risk steps'
		/// threads do.
		/// </summary>
		public void CalculateMLE()
		{
			try
			{
				// Betas and premiums come back through out parameters into the fields
				// RepopulateForm reads.
				m_mle_success = HelperReturns.Instance().CalculateReturnEstimates(m_in_market_return, m_in_risk_free, m_in_tau, m_in_risk_aversion,
					m_in_anchor_index, m_in_anchor_value, m_in_views, m_in_confidence, m_in_use_mle, out m_betas, out m_premiums);
			}
			catch (Exception e)
			{
				// A thrown error is logged and reported as failure instead of leaving the thread.
				m_mle_success = false;
				MessageLogger.LogMessage("Return estimation failed: " + e.Message, true);
			}
			finally
			{
				// Closed only for MLE runs, whether the calculation succeeded or threw.
				if (m_in_use_mle && FormStatus.Instance() != null)
					FormStatus.Instance().CloseStatus();
			}
		}
		#endregion Calculations

		#region Reports
		protected void OnPRAExpectedReturnsDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			// The report gets the active method's name, the after-tax flag and the whole returns
			// table, hidden columns included.
			rpt.SetFieldValue("EstimationMethod", HelperReturns.Instance().GetActiveReturnEstimationType().ToString());
			rpt.SetFieldValue("IsAfterTax", BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates());
			rpt.AddDataTable("ExpectedReturns", m_tbl_returns);
		}

		protected void OnPRAExpectedReturnsReportStartHandler(WPAReportsBaseClass rpt)
		{
			// The message is shown only when a status window exists.
			if (FormStatus.Instance() != null)
				FormStatus.Instance().UpdateStatusMessage("Generating report (Expected Returns)...");
		}
		#endregion Reports
	}
}
