/*
 * Builds the tax-definition form and moves per-instrument tax data between its grid and the
 * document. The grid is bound to a table with one column per INSTRUMENT_TAXES_COLUMNS value, and
 * GetTaxVectorName maps each column to a named vector in BinaryDocumentMirror. Repopulate reads
 * document to mirror to table, fills the rows and sets the spinners.
 * UpdateBinDocVectorFromGrdColumn and DoOnTaxParametersChanged go the other way: grid to mirror,
 * then saved to the document. Whether the effective tax rate column reads and writes the
 * calculated vector or the user vector depends on the mirror's effective tax method.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CyvaNo;

namespace AlnoBex
{
	public unsafe partial class FormDefineTaxes
	{
		/// <summary>
		/// Dock order follows the reverse of the add order: the Top panel added last (the mode
		/// strip) takes the top edge, then the parameters, then the note, and the Fill grid, added
		/// first, gets the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_pnl_manager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.m_pnl_parameters = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_parametersContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_top_user_params = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_top_user_paramsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_in_mode = new System.Windows.Forms.Panel();
			this.m_pnl_in_grid = new System.Windows.Forms.Panel();
			this.m_grd_instrument_taxes = new Janus.Windows.GridEX.GridEX();
			this.m_dts_data = new System.Data.DataSet();
			this.m_tbl_instrument_taxes = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataColumn7 = new System.Data.DataColumn();
			this.dataColumn8 = new System.Data.DataColumn();
			this.dataColumn9 = new System.Data.DataColumn();
			this.m_lbl_federal_tax_rate = new System.Windows.Forms.Label();
			this.m_nmr_federal_tax_rate = new System.Windows.Forms.NumericUpDown();
			this.m_lbl_state_tax_rate = new System.Windows.Forms.Label();
			this.m_nmr_state_tax_rate = new System.Windows.Forms.NumericUpDown();
			this.m_lbl_qualified_dividend_tax_rate = new System.Windows.Forms.Label();
			this.m_nmr_qualified_tax_rate = new System.Windows.Forms.NumericUpDown();
			this.m_capital_gains_tax_rate = new System.Windows.Forms.Label();
			this.m_nmr_capital_gains_tax_rate = new System.Windows.Forms.NumericUpDown();
			this.m_average_portfolio_turnover = new System.Windows.Forms.Label();
			this.m_nmr_average_portfolio_turnover = new System.Windows.Forms.NumericUpDown();
			this.m_grp_default_values = new Janus.Windows.EditControls.UIGroupBox();
			this.m_btn_initialize_defaults = new Janus.Windows.EditControls.UIButton();
			this.m_rdb_calculate_effective_tax_rates = new Janus.Windows.EditControls.UIRadioButton();
			this.m_rdb_user_effective_tax_rates = new Janus.Windows.EditControls.UIRadioButton();
			this.m_lbl_userdefined = new System.Windows.Forms.Label();
			this.m_ctx_gridEx_menu = new System.Windows.Forms.ContextMenu();
			this.m_mnu_copy_table_to_excel = new System.Windows.Forms.MenuItem();
			this.m_sep_components = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_federal = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_state = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_ordinary_income = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_qualified_dividends = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_capital_gains = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_unrealized = new System.Windows.Forms.MenuItem();
			this.m_sep_effective_tax = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_effective_tax = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			//
			// m_tbl_instrument_taxes: one column per INSTRUMENT_TAXES_COLUMNS value, named after it
			//
			System.Data.DataColumn[] columns = new System.Data.DataColumn[] {
				this.dataColumn1, this.dataColumn2, this.dataColumn3, this.dataColumn4, this.dataColumn5,
				this.dataColumn6, this.dataColumn7, this.dataColumn8, this.dataColumn9};
			for(int i = 0; i < columns.Length; i++)
			{
				columns[i].ColumnName = ((INSTRUMENT_TAXES_COLUMNS)i).ToString();
				if(i != (int)INSTRUMENT_TAXES_COLUMNS.InstrumentName)
				{
					columns[i].DataType = typeof(double);
				}
			}
			this.m_tbl_instrument_taxes.TableName = "tbl";
			this.m_tbl_instrument_taxes.Columns.AddRange(columns);
			this.m_dts_data.DataSetName = "Taxes";
			this.m_dts_data.Tables.Add(this.m_tbl_instrument_taxes);
			//
			// context menu of the grid
			//
			this.m_mnu_copy_table_to_excel.Text = "Copy Table";
			this.m_mnu_copy_table_to_excel.Click += new System.EventHandler(this.m_mnu_copy_table_to_excel_Click);
			this.m_sep_components.Text = "-";
			this.m_mnu_paste_federal.Text = "Paste Federal";
			this.m_mnu_paste_federal.Click += new System.EventHandler(this.m_mnu_paste_federal_Click);
			this.m_mnu_paste_state.Text = "Paste State";
			this.m_mnu_paste_state.Click += new System.EventHandler(this.m_mnu_paste_state_Click);
			this.m_mnu_paste_ordinary_income.Text = "Paste Ordinary Income";
			this.m_mnu_paste_ordinary_income.Click += new System.EventHandler(this.m_mnu_paste_ordinary_income_Click);
			this.m_mnu_paste_qualified_dividends.Text = "Paste Qualified Dividends";
			this.m_mnu_paste_qualified_dividends.Click += new System.EventHandler(this.m_mnu_paste_qualified_dividends_Click);
			this.m_mnu_paste_capital_gains.Text = "Paste Capital Gains";
			this.m_mnu_paste_capital_gains.Click += new System.EventHandler(this.m_mnu_paste_capital_gains_Click);
			this.m_mnu_paste_unrealized.Text = "Paste Unrealized";
			this.m_sep_effective_tax.Text = "-";
			this.m_mnu_paste_effective_tax.Text = "Paste Effective Tax Rate";
			this.m_mnu_paste_effective_tax.Click += new System.EventHandler(this.m_mnu_paste_effective_tax_Click);
			this.m_ctx_gridEx_menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.m_mnu_copy_table_to_excel, this.m_sep_components, this.m_mnu_paste_federal, this.m_mnu_paste_state,
				this.m_mnu_paste_ordinary_income, this.m_mnu_paste_qualified_dividends, this.m_mnu_paste_capital_gains,
				this.m_mnu_paste_unrealized, this.m_sep_effective_tax, this.m_mnu_paste_effective_tax});
			//
			// mode: the two radio buttons, their Tag the EFFECTIVE_TAX_RATE_INPUT_MODE value
			//
			this.m_pnl_in_mode.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnl_in_mode.Height = 30;
			this.m_rdb_calculate_effective_tax_rates.SetBounds(8, 4, 220, 22);
			this.m_rdb_calculate_effective_tax_rates.Tag = (int)EFFECTIVE_TAX_RATE_INPUT_MODE.Calculated;
			this.m_rdb_calculate_effective_tax_rates.CheckedChanged += new System.EventHandler(this.OnCalculateEffectiveTaxRatesCheckedChanged);
			this.m_rdb_user_effective_tax_rates.SetBounds(236, 4, 220, 22);
			this.m_rdb_user_effective_tax_rates.Tag = (int)EFFECTIVE_TAX_RATE_INPUT_MODE.UserDefined;
			this.m_rdb_user_effective_tax_rates.CheckedChanged += new System.EventHandler(this.OnUserDefinedEffectiveTaxRatesCheckedChanged);
			this.m_pnl_in_mode.Controls.Add(this.m_rdb_calculate_effective_tax_rates);
			this.m_pnl_in_mode.Controls.Add(this.m_rdb_user_effective_tax_rates);
			//
			// the parameters of the calculated mode
			//
			this.m_pnl_parameters.Text = "Tax Parameters";
			this.m_pnl_parameters.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnl_parameters.Height = 110;
			this.m_pnl_parameters.InnerContainer = this.m_pnl_parametersContainer;
			this.m_grp_default_values.Text = "Default values";
			this.m_grp_default_values.Dock = System.Windows.Forms.DockStyle.Fill;
			AddRateControl(this.m_lbl_federal_tax_rate, "Federal tax rate", this.m_nmr_federal_tax_rate, 8, 18, new System.EventHandler(this.OnFederalTaxRateValueChanged));
			AddRateControl(this.m_lbl_state_tax_rate, "State tax rate", this.m_nmr_state_tax_rate, 8, 44, new System.EventHandler(this.OnStateTaxRateValueChanged));
			AddRateControl(this.m_lbl_qualified_dividend_tax_rate, "Qualified dividend tax rate", this.m_nmr_qualified_tax_rate, 260, 18, new System.EventHandler(this.OnQualifiedDividendTaxRateValueChanged));
			AddRateControl(this.m_capital_gains_tax_rate, "Capital gains tax rate", this.m_nmr_capital_gains_tax_rate, 260, 44, new System.EventHandler(this.OnCapitalGainsTaxRateValueChanged));
			AddRateControl(this.m_average_portfolio_turnover, "Average portfolio turnover", this.m_nmr_average_portfolio_turnover, 260, 70, new System.EventHandler(this.OnAveragePortfolioTurnoverValueChanged));
			this.m_btn_initialize_defaults.Text = "Initialize Defaults";
			this.m_btn_initialize_defaults.SetBounds(8, 70, 160, 24);
			this.m_btn_initialize_defaults.Click += new System.EventHandler(this.OnInitializeDefaultValuesToGridButtonClick);
			this.m_grp_default_values.Controls.Add(this.m_btn_initialize_defaults);
			this.m_pnl_parametersContainer.Controls.Add(this.m_grp_default_values);
			//
			// the note of the user-defined mode
			//
			this.m_pnl_top_user_params.Text = "User-Defined Parameters";
			this.m_pnl_top_user_params.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnl_top_user_params.Height = 40;
			this.m_pnl_top_user_params.InnerContainer = this.m_pnl_top_user_paramsContainer;
			this.m_lbl_userdefined.Text = "Enter the effective tax rate of each instrument in the grid.";
			this.m_lbl_userdefined.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnl_top_user_paramsContainer.Controls.Add(this.m_lbl_userdefined);
			//
			// the grid
			//
			this.m_pnl_in_grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_grd_instrument_taxes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_grd_instrument_taxes.ContextMenu = this.m_ctx_gridEx_menu;
			this.m_grd_instrument_taxes.CellUpdated += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnGrdCellUpdated);
			this.m_grd_instrument_taxes.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnGrdCellEdited);
			this.m_grd_instrument_taxes.RecordUpdated += new System.EventHandler(this.OnGrdRecordUpdated);
			this.m_grd_instrument_taxes.UpdatingCell += new Janus.Windows.GridEX.UpdatingCellEventHandler(this.OnGrdUpdatingCell);
			this.m_grd_instrument_taxes.Leave += new System.EventHandler(this.OnGrdLeave);
			this.m_pnl_in_grid.Controls.Add(this.m_grd_instrument_taxes);
			//
			// FormDefineTaxes
			//
			this.ClientSize = new System.Drawing.Size(760, 480);
			this.Controls.Add(this.m_pnl_in_grid);
			this.Controls.Add(this.m_pnl_top_user_params);
			this.Controls.Add(this.m_pnl_parameters);
			this.Controls.Add(this.m_pnl_in_mode);
			this.Text = "Define Taxes";
			this.ResumeLayout(false);

			// Bound once the grid sits in the form, so the columns exist for the settings below.
			this.m_grd_instrument_taxes.DataSource = this.m_tbl_instrument_taxes;
			// The column sets in GRID_COLUMNSETS order: name, federal and state, the components of
			// total return, turnover, effective tax rate.
			int[] column_sets = { 0, 1, 1, 2, 2, 2, 2, 3, 4 };
			for(int i = 0; i < (int)INSTRUMENT_TAXES_COLUMNS.Total; i++)
			{
				this.m_grd_instrument_taxes.RootTable.Columns[i].Tag = i;
				this.m_grd_instrument_taxes.RootTable.ColumnSets[column_sets[i]].Add(this.m_grd_instrument_taxes.RootTable.Columns[i]);
			}
			this.m_grd_instrument_taxes.RootTable.Columns[(int)INSTRUMENT_TAXES_COLUMNS.InstrumentName].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			this.m_grd_instrument_taxes.RootTable.Columns[(int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate].Caption = "Effective Tax Rate";
		}

		/// <summary>
		/// Puts a label and spinner pair into the default-values group, with the spinner 154 px to
		/// the right of the label and the label 2 px lower.
		/// </summary>
		private void AddRateControl(Label label, string text, NumericUpDown rate, int x, int y, EventHandler handler)
		{
			label.Text = text;
			label.SetBounds(x, y + 2, 150, 20);
			rate.SetBounds(x + 154, y, 70, 20);
			rate.DecimalPlaces = 2;
			// Minimum keeps its default of 0, so a rate is a fraction from 0 to 1, such as 0.35,
			// shown to two places.
			rate.Maximum = new decimal(1);
			rate.ValueChanged += handler;
			m_grp_default_values.Controls.Add(label);
			m_grp_default_values.Controls.Add(rate);
		}

		/// <summary>
		/// The mirror's vector that a grid column is kept in, or null for a column with none
		/// (name, turnover). The effective tax rate column shows the calculated or the
		/// user-defined rates, as the mode is.
		/// </summary>
		private string GetTaxVectorName(int col)
		{
			switch((INSTRUMENT_TAXES_COLUMNS)col)
			{
				case INSTRUMENT_TAXES_COLUMNS.Federal: return HelperTaxes.FEDERAL_RATE;
				case INSTRUMENT_TAXES_COLUMNS.State: return HelperTaxes.STATE_RATE;
				case INSTRUMENT_TAXES_COLUMNS.OrdinaryIncome: return HelperTaxes.ORDINARY_INCOME;
				case INSTRUMENT_TAXES_COLUMNS.QualifiedDividends: return HelperTaxes.QUALIFIED_DIVIDENDS;
				case INSTRUMENT_TAXES_COLUMNS.CapitalGains: return HelperTaxes.CAPITAL_GAINS;
				case INSTRUMENT_TAXES_COLUMNS.Unrealized: return HelperTaxes.UNREALIZED_GAINS;
				// The mode is read at each call, so a mode change redirects this column's reads
				// and writes to the other vector.
				case INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate:
					return IsUserDefinedMode() ? HelperTaxes.USER_EFFECTIVE_TAX_RATE : HelperTaxes.CALCULATED_EFFECTIVE_TAX_RATE;
			}
			// Name, turnover and any other value have no vector, and callers skip them.
			return null;
		}

		private bool IsUserDefinedMode()
		{
			// A missing tax struct counts as the calculated mode.
			BinaryDocumentMirror.TaxAnalysisRowStruct* rates = BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct();
			return rates != null && rates->m_effective_tax_method == (int)EFFECTIVE_TAX_MODE.UserDefined;
		}

		/// <summary>
		/// Copies a grid column into its mirror vector and saves the vectors to the document.
		/// </summary>
		protected void UpdateBinDocVectorFromGrdColumn(int col)
		{
			string name = GetTaxVectorName(col);
			if(name != null)
			{
				ArrayList values = new ArrayList();
				// Bounded by both the row count and the instrument count: 12 rows and 10
				// instruments write 10 values.
				for(int r = 0; r < Math.Min(m_tbl_instrument_taxes.Rows.Count, DocumentNavigation.GetNumInstruments()); r++)
				{
					values.Add(m_tbl_instrument_taxes.Rows[r][col]);
				}
				BinaryDocumentMirror.Instance().SetTaxVector(name, values);
				HelperTaxes.Instance().SaveTaxVectorsToDocument();
			}
		}

		/// <summary>
		/// The grid's rates and shares go to the mirror, the effective tax rates are calculated
		/// again and, in the calculated mode, shown; all is saved to the document.
		/// </summary>
		protected void DoOnTaxParametersChanged()
		{
			// Copies only the input columns, Federal through Unrealized in enum order, and leaves
			// the effective tax rate column out.
			for(int col = (int)INSTRUMENT_TAXES_COLUMNS.Federal; col <= (int)INSTRUMENT_TAXES_COLUMNS.Unrealized; col++)
			{
				UpdateBinDocVectorFromGrdColumn(col);
			}
			// The rates are always recalculated but only shown in the calculated mode, so
			// user-entered rates in the grid stay put.
			HelperTaxes.Instance().RecalculateEffectiveTaxRates();
			if(!IsUserDefinedMode())
			{
				ArrayList effective = BinaryDocumentMirror.Instance().GetTaxVector(HelperTaxes.CALCULATED_EFFECTIVE_TAX_RATE);
				PopulateDataTableColumnFromList(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate, effective);
			}
			HelperTaxes.Instance().SaveTaxVectorsToDocument();
			HelperTaxes.Instance().SaveTaxAttributesToDocument();
			// Rates changed, so the return and risk estimates that depend on them are flagged for
			// recomputation.
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty(true);
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		/// <summary>
		/// Fills the spinners from the mirror's tax rates and the grid from the document's
		/// per-instrument vectors, one row per instrument in display order.
		/// </summary>
		protected void Repopulate()
		{
			// The previous flag is kept and restored at the end, so a nested call leaves the outer
			// value intact.
			bool was_loading = m_is_loading_from_document;
			m_is_loading_from_document = true;

			BinaryDocumentMirror.TaxAnalysisRowStruct* rates = BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct();
			if(rates != null)
			{
				SetSpinner(m_nmr_federal_tax_rate, rates->m_federal_tax_rate);
				SetSpinner(m_nmr_state_tax_rate, rates->m_state_tax_rate);
				SetSpinner(m_nmr_qualified_tax_rate, rates->m_qualified_dividend_federal_tax_rate);
				SetSpinner(m_nmr_capital_gains_tax_rate, rates->m_capital_gains_tax_rate);
			}

			HelperTaxes.Instance().LoadTaxVectorsFromDocument();
			// In the user-defined mode the stored user rates are not overwritten by a
			// recalculation.
			if(!IsUserDefinedMode())
			{
				HelperTaxes.Instance().RecalculateEffectiveTaxRates();
			}

			int num_instruments = DocumentNavigation.GetNumInstruments();
			// Rows are rebuilt from scratch; display order is 1-based, so row i gets position i +
			// 1.
			m_tbl_instrument_taxes.Rows.Clear();
			for(int i = 0; i < num_instruments; i++)
			{
				DataRow row = m_tbl_instrument_taxes.NewRow();
				row[(int)INSTRUMENT_TAXES_COLUMNS.InstrumentName] =
					HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1));
				m_tbl_instrument_taxes.Rows.Add(row);
			}
			// A column whose vector has no name or is missing keeps its cells empty.
			for(int col = (int)INSTRUMENT_TAXES_COLUMNS.Federal; col < (int)INSTRUMENT_TAXES_COLUMNS.Total; col++)
			{
				string name = GetTaxVectorName(col);
				ArrayList values = (name == null) ? null : BinaryDocumentMirror.Instance().GetTaxVector(name);
				if(values != null)
				{
					PopulateDataTableColumnFromList(m_tbl_instrument_taxes, col, values);
				}
			}
			m_grd_instrument_taxes.Refresh();

			m_is_loading_from_document = was_loading;
		}

		private static void SetSpinner(NumericUpDown spinner, double value)
		{
			// NaN leaves the spinner as it was; other values are clamped, so 1.4 becomes 1 and
			// -0.1 becomes 0.
			if(!double.IsNaN(value))
			{
				spinner.Value = Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, (decimal)value));
			}
		}

		/*
		 * rpt.SetOnDataInitializeHandler(...)...
		 */
		protected void OnEffectiveTaxRatesDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// The key "tbl" and the column names of the table are the names the report uses.
			rpt.AddDataTable("tbl", m_tbl_instrument_taxes);
			// These are the spinners' decimal values, not the mirror's doubles.
			rpt.SetFieldValue("FederalTaxRate", m_nmr_federal_tax_rate.Value);
			rpt.SetFieldValue("StateTaxRate", m_nmr_state_tax_rate.Value);
			rpt.SetFieldValue("QualifiedDividendTaxRate", m_nmr_qualified_tax_rate.Value);
			rpt.SetFieldValue("CapitalGainsTaxRate", m_nmr_capital_gains_tax_rate.Value);
			rpt.SetFieldValue("IsCalculated", m_rdb_calculate_effective_tax_rates.Checked);
		}
	}
}
