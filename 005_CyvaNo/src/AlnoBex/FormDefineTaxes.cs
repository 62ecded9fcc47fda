/*
 * Lets the user enter tax inputs for a portfolio document. Spinners hold portfolio-wide federal,
 * state, qualified-dividend and capital-gains rates, which are written straight into the
 * document's tax analysis record. A grid bound to a DataTable keeps one row per instrument, with
 * federal, state, income-component, unrealized and effective-rate columns. Two radio buttons
 * switch between a worksheet mode, where the component columns show and the effective rate is
 * read-only, and an estimated mode, where only the effective rate can be edited; the choice is
 * saved in the document. A nested module class forwards the host's activate, deactivate and report
 * calls into the form. The m_is_loading_from_document flag gates every write-back: DoOnActivate
 * clears it after restoring the mode, while DoOnDeActivate sets it and leaves it set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using RENDALIN;
using CyvaNo;
using VelroRia;

namespace AlnoBex
{
	public unsafe partial class FormDefineTaxes : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the module of the most recently built form; CustomInit overwrites it on every
		/// construction, so with several instances it refers only to the last one.
		/// </summary>
		public static FormDefineTaxes.BaseModuleFormDefineTaxes m_bm_form_define_taxes = null;
		/// <summary>
		/// Column set indexes in the grid's root table; the mode switch loops from
		/// FederalAndStateColumnSet up to, but not including, TurnoverColumnSet, so only sets 1 and
		/// 2 are ever shown or hidden.
		/// </summary>
		public enum GRID_COLUMNSETS 
		{
			NameColumnSet =0, 
			FederalAndStateColumnSet, 
			ComponentsOfTotalReturnColumnSet, 
			TurnoverColumnSet,
			EffectiveTaxColumnSet
		}

		/// <summary>
		/// Column positions in both the DataTable and the grid; DoOnGrdCellUpdated also expects
		/// them as each grid column's Tag. Total is not a column: its value, 9, is the column count
		/// used when blanking appended rows.
		/// </summary>
		public enum INSTRUMENT_TAXES_COLUMNS 
		{
			InstrumentName			=0,
			Federal					,
			State					,
			OrdinaryIncome			,
			QualifiedDividends		,
			CapitalGains			,
			Unrealized				,
			Turnover				,
			EffectiveTaxRate		,
			Total

		}

		/// <summary>
		/// Values compared against the radio buttons' Tag in DoOnEffectiveTaxRateInputModeChanged;
		/// the document field is written with EFFECTIVE_TAX_MODE values instead.
		/// </summary>
		public enum EFFECTIVE_TAX_RATE_INPUT_MODE
		{
			Calculated				=0,
			UserDefined				=1
		}

		/// <summary>
		/// Adapter handed to the host's form flow; each override only forwards to the matching
		/// public virtual method on the wrapped form.
		/// </summary>
		public class BaseModuleFormDefineTaxes : BaseModuleControl
		{
			public FormDefineTaxes m_form_define_taxes;

			public BaseModuleFormDefineTaxes(FormDefineTaxes form) : base(form)
			{
				m_form_define_taxes = form;
			}

			public override void OnFormActivate()
			{
				m_form_define_taxes.OnFormActivate();
			}

			public override void OnFormDeActivate()
			{
				m_form_define_taxes.OnFormDeActivate();
			}

			public override void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
			{
				m_form_define_taxes.OnGenerateReport(rpt);
			}
		}

		private Janus.Windows.UI.Dock.UIPanelManager m_pnl_manager;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_grid;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_gridContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_left_selection;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_left_selectionContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_parameters;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_parametersContainer;
		private System.Windows.Forms.Panel m_pnl_in_grid;
		private Janus.Windows.GridEX.GridEX m_grd_instrument_taxes;
		private System.Data.DataSet m_dts_data;
		private System.Data.DataTable m_tbl_instrument_taxes;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Windows.Forms.Panel m_pnl_in_parameters;
		private System.Windows.Forms.Label m_lbl_federal_tax_rate;
		private System.Windows.Forms.NumericUpDown m_nmr_federal_tax_rate;
		private System.Windows.Forms.NumericUpDown m_nmr_state_tax_rate;
		private System.Windows.Forms.Label m_lbl_state_tax_rate;
		private System.Windows.Forms.NumericUpDown m_nmr_qualified_tax_rate;
		private System.Windows.Forms.Label m_lbl_qualified_dividend_tax_rate;
		private System.Windows.Forms.NumericUpDown m_nmr_capital_gains_tax_rate;
		private System.Windows.Forms.Label m_capital_gains_tax_rate;
		private System.Windows.Forms.NumericUpDown m_nmr_average_portfolio_turnover;
		private System.Windows.Forms.Label m_average_portfolio_turnover;
		private Janus.Windows.EditControls.UIButton m_btn_initialize_defaults;
		private System.Windows.Forms.Panel m_pnl_in_mode;
		private Janus.Windows.EditControls.UIGroupBox m_grp_default_values;
		private System.Data.DataColumn dataColumn8;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_user_effective_tax_rates;
		private Janus.Windows.EditControls.UIRadioButton m_rdb_calculate_effective_tax_rates;
		private System.Windows.Forms.ContextMenu m_ctx_gridEx_menu;
		private System.Windows.Forms.MenuItem m_mnu_copy_table_to_excel;
		private System.Windows.Forms.MenuItem m_mnu_paste_federal;
		private System.Windows.Forms.MenuItem m_mnu_paste_state;
		private System.Windows.Forms.MenuItem m_mnu_paste_ordinary_income;
		private System.Windows.Forms.MenuItem m_mnu_paste_qualified_dividends;
		private System.Windows.Forms.MenuItem m_mnu_paste_capital_gains;
		private System.Windows.Forms.MenuItem m_mnu_paste_effective_tax;
		private System.Windows.Forms.MenuItem m_sep_components;
		private System.Windows.Forms.MenuItem m_sep_effective_tax;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_grp_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_user_params;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_user_paramsContainer;
		private System.Windows.Forms.Panel m_pnl_in_userparam;
		private System.Windows.Forms.Label m_lbl_userdefined;
		private DataColumn dataColumn9;
		private MenuItem m_mnu_paste_unrealized;
		private System.ComponentModel.IContainer components;
	
		/// <summary>
		/// True while the mode is being restored from the document, and from deactivation until the
		/// next activation; every handler that writes to the document checks it first and does
		/// nothing when it is set.
		/// </summary>
		private bool m_is_loading_from_document;
		/// <summary>
		/// Records whether the last grid edit or paste targeted the effective tax rate column;
		/// DoOnGrdRecordUpdated reads it to choose between rebalancing the components and copying
		/// that column back.
		/// </summary>
		private bool m_is_effective_tax_rate_column_edited;

		public FormDefineTaxes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// CustomInit touches designer-created controls and grid columns, so it must run after
			// InitializeComponent.
			CustomInit();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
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

		protected void CustomInit()
		{
			m_bm_form_define_taxes = new BaseModuleFormDefineTaxes(this);

			// Spinner arrows step in hundredths, for example 0.25 to 0.26.
			m_nmr_average_portfolio_turnover.Increment = new decimal(0.01);
			m_nmr_capital_gains_tax_rate.Increment = new decimal(0.01);
			m_nmr_federal_tax_rate.Increment = new decimal(0.01);
			m_nmr_qualified_tax_rate.Increment = new decimal(0.01);
			m_nmr_state_tax_rate.Increment = new decimal(0.01);

			m_is_loading_from_document				= false;
			m_is_effective_tax_rate_column_edited	= false;
			
			/*
			 * Grid Customization...
			 */

			/*
			 * Turn on "Ordinary Income" column menu entry
			 */
			m_mnu_paste_ordinary_income.Visible = true;
			
			/*
			 * Turn off the edit control for the "Unrealized" column...
			 */
			m_grd_instrument_taxes.RootTable.Columns[(int)INSTRUMENT_TAXES_COLUMNS.Unrealized].EditType = Janus.Windows.GridEX.EditType.NoEdit;
			
			/*
			 * Change the radio button text...
			 */
			m_rdb_calculate_effective_tax_rates.Text = "Effective Tax Rate Worksheet";
			m_rdb_user_effective_tax_rates.Text = "Estimated Effective Tax Rates";
		}

		/// <summary>
		/// Restores the mode radio from the document. The loading flag is set around the Checked
		/// assignments, so if the radio handler runs it updates the layout but does not call
		/// SetChangesToDocFlag; Repopulate then runs with the flag cleared.
		/// </summary>
		protected void DoOnActivate()
		{
			/*
			 * Check the way that we were handling tax: advanced vs basic...
			 */
			m_is_loading_from_document = true;
		    // The stored effective tax method is an EFFECTIVE_TAX_MODE. Any other value falls back
		    // to Calculated. This mapping must match
		    // DoOnEffectiveTaxRateInputModeChanged.
		    switch((EFFECTIVE_TAX_MODE)BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_effective_tax_method)
			{
				case EFFECTIVE_TAX_MODE.Calculated:
					m_rdb_calculate_effective_tax_rates.Checked = true;
					break;

				case EFFECTIVE_TAX_MODE.UserDefined:
					m_rdb_user_effective_tax_rates.Checked = true;
					break;

				default:
					m_rdb_calculate_effective_tax_rates.Checked = true;
					break;
			} // end switch( BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_effective_tax_method)...

			m_is_loading_from_document = false;
			Repopulate();
		}

		/// <summary>
		/// Sets the loading flag and leaves it set, so control changes after deactivation stop
		/// reaching the document until DoOnActivate clears it. It then notifies the flow control
		/// manager for the risk estimation form and then for the return estimation form.
		/// </summary>
		protected void DoOnDeActivate()
		{
			m_is_loading_from_document = true;
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);

		}

		/// <summary>
		/// Copies list items into column col, one per instrument row, stopping at the shorter of
		/// the list and the instrument count. Existing rows are updated in place; missing rows are
		/// appended with every column blanked to DBNull first. Example: a 3-item list, 5
		/// instruments and a 2-row table update rows 0 and 1, append row 2, and leave instruments 3
		/// and 4 without rows.
		/// </summary>
		protected void PopulateDataTableColumnFromList(System.Data.DataTable tbl, int col, ArrayList list)
		{
			int row;
			DataRow new_row;
			object new_obj;
			int list_count = list.Count;
			for(row = 0; row < Math.Min(list_count, DocumentNavigation.GetNumInstruments()); row++)
			{
				// If reading the list item throws, the cell gets DBNull and the loop goes on.
				new_obj = System.DBNull.Value;
				try
				{
					new_obj = list[row];
				}
				catch(Exception /*exception*/)
				{}
				if(row < tbl.Rows.Count)
				{
					tbl.Rows[row][col] = new_obj; // this is the most common path...
					continue;
				}
				// else... rarely executed...
				new_row = tbl.NewRow();
				// Blanks columns 0 through 8, so in the appended row only col carries a value.
				for(int i=0; i < (int)INSTRUMENT_TAXES_COLUMNS.Total; i++)
				{
					new_row[i] = System.DBNull.Value;
				}
				new_row[col] = new_obj;
				tbl.Rows.Add(new_row);
			}
		}

		/// <summary>
		/// Writes the same value into column col for every instrument, appending rows as needed;
		/// the loop bound works out to the instrument count. Appended rows get only this column
		/// set, with the rest left at the DataTable's defaults. Example: value 0.35 with 4
		/// instruments and a 4-row table sets all four cells to 0.35.
		/// </summary>
		protected void PopulateDataTableColumnDefaultValues(System.Data.DataTable tbl, int col, double value)
		{
			int row;
			DataRow new_row;
			object new_obj;
			int num_instruments = DocumentNavigation.GetNumInstruments();
			for(row = 0; row < Math.Min(num_instruments, DocumentNavigation.GetNumInstruments()); row++)
			{
				new_obj = value;
				if(row < tbl.Rows.Count)
				{
					tbl.Rows[row][col] = new_obj; // this is the most common path...
					continue;
				}
				// else... rarely executed...
				new_row = tbl.NewRow();
				new_row[col] = new_obj;
				tbl.Rows.Add(new_row);
			}
		}

		/// <summary>
		/// Writes the federal spinner value into the document's tax analysis record. When
		/// is_populate_default is true, it also overwrites the Federal column of every instrument
		/// row; the spinner handler passes false and the defaults button passes true. Nothing
		/// happens while the loading flag is set.
		/// </summary>
		protected void DoOnFederalTaxRateValueChanged(bool is_populate_default)
		{
			if(!m_is_loading_from_document)
			{
				// NaN is stored if the decimal-to-double conversion throws.
				double new_dbl = double.NaN;
				try
				{
					new_dbl = System.Convert.ToDouble(m_nmr_federal_tax_rate.Value);
				}
				catch(Exception /*exception*/)
				{}
				BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_federal_tax_rate			= new_dbl;
				if(is_populate_default)
				{
					PopulateDataTableColumnDefaultValues(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.Federal, new_dbl);
				}
				DoOnTaxParametersChanged();
			} // end if not loading from document...
		}

		/// <summary>
		/// Same flow as the federal handler, writing the state rate and, when asked, filling the
		/// State column.
		/// </summary>
		protected void DoOnStateTaxRateValueChanged(bool is_populate_default)
		{
			if(!m_is_loading_from_document)
			{
				double new_dbl = double.NaN;
				try
				{
					new_dbl = System.Convert.ToDouble(m_nmr_state_tax_rate.Value);
				}
				catch(Exception /*exception*/)
				{}
				BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_state_tax_rate			= new_dbl;
				if(is_populate_default)
				{
					PopulateDataTableColumnDefaultValues(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.State, new_dbl);
				}
				DoOnTaxParametersChanged();
			} // end if not loading from document...
		}

		/// <summary>
		/// Writes only the document's qualified dividend rate; unlike federal and state, no grid
		/// column is filled.
		/// </summary>
		protected void DoOnQualifiedDividendTaxRateValueChanged()
		{
			if(!m_is_loading_from_document)
			{
				double new_dbl = double.NaN;
				try
				{
					new_dbl = System.Convert.ToDouble(m_nmr_qualified_tax_rate.Value);
				}
				catch(Exception /*exception*/)
				{}
				BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_qualified_dividend_federal_tax_rate		= new_dbl;
				DoOnTaxParametersChanged();
			} // end if not loading from document...
		}

		/// <summary>
		/// Like the qualified dividend handler, updates only the document's capital gains rate
		/// before notifying.
		/// </summary>
		protected void DoOnCapitalGainsTaxRateValueChanged()
		{
			if(!m_is_loading_from_document)
			{
				double new_dbl = double.NaN;
				try
				{
					new_dbl = System.Convert.ToDouble(m_nmr_capital_gains_tax_rate.Value);
				}
				catch(Exception /*exception*/)
				{}
				BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_capital_gains_tax_rate	= new_dbl;
				DoOnTaxParametersChanged();
			} // end if not loading from document...
		}

		protected void DoOnAveragePortfolioTurnoverValueChanged(bool is_populate_default)
		{
			/*
			 * Not used at this time...
			 */
		}

		/// <summary>
		/// Sets each instrument's Unrealized share to 1 minus its realized shares. Example: capital
		/// gains 0.20, qualified dividends 0.10 and ordinary income 0.30 give realized 0.60 and
		/// unrealized 0.40; shares summing above 1 give a negative value. The table must hold at
		/// least one row per instrument, because rows are indexed up to the instrument count.
		/// </summary>
		protected void CheckUnrealizedBalance()
		{
			int r;
			for(r = 0; r < DocumentNavigation.GetNumInstruments(); r++)
			{
				decimal cap_gains	= ObjectConversionUtil.ConvertObjectToDecimal(m_tbl_instrument_taxes.Rows[r][(int)INSTRUMENT_TAXES_COLUMNS.CapitalGains]);
				decimal dividends	= ObjectConversionUtil.ConvertObjectToDecimal(m_tbl_instrument_taxes.Rows[r][(int)INSTRUMENT_TAXES_COLUMNS.QualifiedDividends]);
				decimal ordinary	= ObjectConversionUtil.ConvertObjectToDecimal(m_tbl_instrument_taxes.Rows[r][(int)INSTRUMENT_TAXES_COLUMNS.OrdinaryIncome]);
				decimal realized	= cap_gains + dividends + ordinary;
				decimal unrealized	= new decimal(1) - realized;
				m_tbl_instrument_taxes.Rows[r][(int)INSTRUMENT_TAXES_COLUMNS.Unrealized] = unrealized;
			}
		}

		/// <summary>
		/// Common end point for grid record edits and the paste menu items; with the loading flag
		/// set it does nothing. Otherwise a component edit recomputes Unrealized and notifies the
		/// tax parameters, while an effective tax rate edit is copied back through
		/// UpdateBinDocVectorFromGrdColumn. Either way, the return and risk estimates are then
		/// marked dirty.
		/// </summary>
		protected void DoOnGrdRecordUpdated(object sender, EventArgs e)
		{
			if(!m_is_loading_from_document)
			{
				if(!m_is_effective_tax_rate_column_edited)
				{
					// Unrealized cannot be edited in the grid, so it follows component edits only
					// through this recomputation.
					CheckUnrealizedBalance();
					DoOnTaxParametersChanged();
				}
				else
				{
					UpdateBinDocVectorFromGrdColumn((int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate);
				}
				BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
				BinaryDocumentMirror.Instance().SetRiskEstimatesDirty(true);
			} // end if not loading from document...
		}

		protected void DoOnGrdLeave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Sets the flag when the edited cell's column Tag equals the effective tax rate index, 8;
		/// any other column clears it. A null Tag converts to 0, and a non-numeric Tag makes
		/// Convert.ToInt32 throw.
		/// </summary>
		protected void DoOnGrdCellUpdated(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			m_is_effective_tax_rate_column_edited = Convert.ToInt32(e.Column.Tag) == (int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate;
		}

		/// <summary>
		/// Shared handler for both mode radios. Menus and panels are reset from both radios' states
		/// on every call. Only the call from the radio that is now checked applies the mode's
		/// column layout, editability, default-values group, saved document method and Repopulate.
		/// sender must be one of the two radios, with a Tag holding an
		/// EFFECTIVE_TAX_RATE_INPUT_MODE value; a Tag matching neither case skips the layout but
		/// still repopulates.
		/// </summary>
		protected void DoOnEffectiveTaxRateInputModeChanged(object sender, EventArgs e)
		{
			/*
			 * track visibility of separator under BASIC mode...
			 */
			m_sep_components.Visible			= m_rdb_calculate_effective_tax_rates.Checked;
			m_mnu_paste_federal.Visible			= m_rdb_calculate_effective_tax_rates.Checked;
			m_mnu_paste_state.Visible			= m_rdb_calculate_effective_tax_rates.Checked;
			m_mnu_paste_ordinary_income.Visible = m_rdb_calculate_effective_tax_rates.Checked;
			m_mnu_paste_qualified_dividends.Visible	= m_rdb_calculate_effective_tax_rates.Checked;
			m_mnu_paste_capital_gains.Visible	= m_rdb_calculate_effective_tax_rates.Checked;
			// The Unrealized paste item stays hidden in both modes, matching the column's NoEdit
			// setting.
			m_mnu_paste_unrealized.Visible		= false;

			/*
			 * ...track visibility of separator under ADVANCED mode...
			 */
			m_sep_effective_tax.Visible			= m_rdb_user_effective_tax_rates.Checked;
			m_mnu_paste_effective_tax.Visible	= m_rdb_user_effective_tax_rates.Checked;

			/*
			 * ...track visibility of Calculate Tax Parameters and User-Defined Parameters panels...
			 */
			m_pnl_parameters.Closed				= true;
			// Both panels are closed first; the checked mode's case then reopens one of them.
			m_pnl_top_user_params.Closed		= true;

			// A sender that is not a UIRadioButton leaves rdb null, and reading Checked then
			// throws.
			Janus.Windows.EditControls.UIRadioButton rdb = sender as Janus.Windows.EditControls.UIRadioButton;
			if(rdb.Checked)
			{
				switch(Convert.ToInt32(rdb.Tag))
				{
					case (int)EFFECTIVE_TAX_RATE_INPUT_MODE.Calculated:
						m_pnl_parameters.Closed = false;
						// Covers FederalAndStateColumnSet and ComponentsOfTotalReturnColumnSet
						// only; sets 0, 3 and 4 keep their visibility.
						for(int i = (int)GRID_COLUMNSETS.FederalAndStateColumnSet;i<(int)GRID_COLUMNSETS.TurnoverColumnSet;i++)
						{
							/*
							 * Show/Hide column sets...
							 */
							m_grd_instrument_taxes.RootTable.ColumnSets[i].Visible = true;
						}
						/*
						 * Turn on the column header / column set headers...
						 */
						m_grd_instrument_taxes.RootTable.ColumnSetHeaders = Janus.Windows.GridEX.InheritableBoolean.True;

						/*
						 * Turn off the edit control for the "Effective Tax Rate" column...
						 */
						m_grd_instrument_taxes.RootTable.Columns[(int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate].EditType = Janus.Windows.GridEX.EditType.NoEdit;

						/*
						 * Enable the "user-defined" selections...
						 */
						m_grp_default_values.Enabled = true;
						// Saved to the document so DoOnActivate can restore this mode on the next
						// activation.
						BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_effective_tax_method = (int)EFFECTIVE_TAX_MODE.Calculated;
						break;

					case (int)EFFECTIVE_TAX_RATE_INPUT_MODE.UserDefined:
						m_pnl_top_user_params.Closed	= false;
						for(int i = (int)GRID_COLUMNSETS.FederalAndStateColumnSet;i<(int)GRID_COLUMNSETS.TurnoverColumnSet;i++)
						{
							/*
							 * Show/Hide column sets...
							 */
							m_grd_instrument_taxes.RootTable.ColumnSets[i].Visible = false;
						}
						/*
						 * Turn off the column header / column set headers...
						 */
						m_grd_instrument_taxes.RootTable.ColumnSetHeaders = Janus.Windows.GridEX.InheritableBoolean.False;

						/*
						 * Turn on the edit control for the "Effective Tax Rate" column...
						 */
						m_grd_instrument_taxes.RootTable.Columns[(int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate].EditType = Janus.Windows.GridEX.EditType.TextBox;

						/*
						 * Disable the "user-defined" selections...
						 */
						m_grp_default_values.Enabled = false;

						BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_effective_tax_method = (int)EFFECTIVE_TAX_MODE.UserDefined;
						break;
				}
				// A switch by the user changes the case; the one DoOnActivate makes restores it.
				if(!m_is_loading_from_document)
				{
					BinaryDocumentMirror.Instance().SetChangesToDocFlag();
				}
				Repopulate();
			}
		}

		/// <summary>
		/// Copies the federal and state spinner values into the document and into every
		/// instrument's Federal and State cells, then redraws the grid. While the loading flag is
		/// set, both calls do nothing and only the refresh runs.
		/// </summary>
		protected void DoOnInitializeDefaultValuesToGridButtonClick()
		{
			DoOnFederalTaxRateValueChanged(true);
			DoOnStateTaxRateValueChanged(true);
			m_grd_instrument_taxes.Refresh();
		}

		public virtual void OnFormActivate() 
		{ 
			DoOnActivate();
		}
		
		public virtual void OnFormDeActivate() 
		{ 
			/*
			 * Pass on to all instantiations of the Base forms, which are under Flow Control...
			 * not specialized by Base modules at this time...
			 */
			DoOnDeActivate();
		}

		public virtual void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{ 
			/*
			 * Pass on to all instantiations of the Base forms, which are under Flow Control... 
			 * minimum work done by Base modules; specialization by WPA_Form... 
			 */
			DoOnGenerateReport(rpt); 
		}

		/// <summary>
		/// Generate report(s) for each form/module...
		/// </summary>
		/// <param name="rpt"></param>
		protected void DoOnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
		{
			// Only the effective tax rates template gets handlers; any other report type passes
			// through untouched.
			switch(rpt.GetWPATemplateReportType())
			{
				case WPAReports.WPAReportsBaseClass.WPATemplateReportType.EFFECTIVE_TAX_RATES:
				{
					rpt.SetOnDataInitializeHandler(new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(OnEffectiveTaxRatesDataInitializeHandler));
					rpt.SetOnReportStartHandler(new WPAReports.WPAReportsBaseClass.OnReportStartHandler(OnEffectiveTaxRatesReportStartHandler));
				}
				break;
			} // end switch(rpt.GetWPATemplateReportType())...
		}

		/*
		 * rpt.SetOnReportStartHandler(...)...
		 */
		protected void OnEffectiveTaxRatesReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// When no status form instance exists, the message is skipped.
			if(FormStatus.Instance() != null)
				FormStatus.Instance().UpdateStatusMessage("Generating report (Effective Tax Rates)...");
		}

		/// <summary>
		/// Spinner edits pass false: the document rate changes, but the existing per-instrument
		/// Federal cells are kept.
		/// </summary>
		private void OnFederalTaxRateValueChanged(object sender, System.EventArgs e)
		{
			DoOnFederalTaxRateValueChanged(false);
		}

		private void OnStateTaxRateValueChanged(object sender, System.EventArgs e)
		{
			DoOnStateTaxRateValueChanged(false);
		}

		private void OnQualifiedDividendTaxRateValueChanged(object sender, System.EventArgs e)
		{
			DoOnQualifiedDividendTaxRateValueChanged();
		}
		private void OnCapitalGainsTaxRateValueChanged(object sender, System.EventArgs e)
		{
			DoOnCapitalGainsTaxRateValueChanged();
		}

		private void OnAveragePortfolioTurnoverValueChanged(object sender, System.EventArgs e)
		{
		}

		private void OnGrdRecordUpdated(object sender, System.EventArgs e)
		{
			DoOnGrdRecordUpdated(sender, e);
		}

		private void OnGrdLeave(object sender, System.EventArgs e)
		{
		}

		private void OnGrdUpdatingCell(object sender, Janus.Windows.GridEX.UpdatingCellEventArgs e)
		{
		}

		private void OnGrdCellUpdated(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
		}

		/// <summary>
		/// The column tracking for DoOnGrdRecordUpdated is driven by the cell-edited event; the
		/// cell-updated handler above does nothing.
		/// </summary>
		private void OnGrdCellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			DoOnGrdCellUpdated(sender, e);
		}

		/// <summary>
		/// Both radios route here, so every checked-state change, on or off, runs the shared
		/// handler.
		/// </summary>
		private void OnUserDefinedEffectiveTaxRatesCheckedChanged(object sender, System.EventArgs e)
		{
			DoOnEffectiveTaxRateInputModeChanged(sender, e);
		}

		private void OnCalculateEffectiveTaxRatesCheckedChanged(object sender, System.EventArgs e)
		{
			DoOnEffectiveTaxRateInputModeChanged(sender, e);
		}

		private void OnInitializeDefaultValuesToGridButtonClick(object sender, System.EventArgs e)
		{
			DoOnInitializeDefaultValuesToGridButtonClick();
		}

		private void m_mnu_copy_table_to_excel_Click(object sender, System.EventArgs e)
		{
			RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_instrument_taxes, true);
		}

		/// <summary>
		/// Pastes into the Federal column, then clears the edit flag so DoOnGrdRecordUpdated treats
		/// it as a component change, rebalancing Unrealized and marking the estimates dirty.
		/// </summary>
		private void m_mnu_paste_federal_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.Federal);
			m_is_effective_tax_rate_column_edited = false;
			DoOnGrdRecordUpdated(sender, e);
		}

		private void m_mnu_paste_state_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.State);
			m_is_effective_tax_rate_column_edited = false;
			DoOnGrdRecordUpdated(sender, e);
		}

		private void m_mnu_paste_ordinary_income_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.OrdinaryIncome);
			m_is_effective_tax_rate_column_edited = false;
			DoOnGrdRecordUpdated(sender, e);
		}

		private void m_mnu_paste_qualified_dividends_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.QualifiedDividends);
			m_is_effective_tax_rate_column_edited = false;
			DoOnGrdRecordUpdated(sender, e);
		}

		private void m_mnu_paste_capital_gains_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.CapitalGains);
			m_is_effective_tax_rate_column_edited = false;
			DoOnGrdRecordUpdated(sender, e);
		}

		private void m_mnu_paste_effective_tax_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.EffectiveTaxRate);
			// Routes the pasted values through the same write-back and dirty marking as a grid
			// edit of the pasted column (as do the component pastes above).
			m_is_effective_tax_rate_column_edited = true;
			DoOnGrdRecordUpdated(sender, e);
		}

		/// <summary>
		/// Pastes into Turnover only; the table changes, but no record-updated processing, document
		/// update or dirty marking follows.
		/// </summary>
		private void m_mnu_paste_turnover_Click(object sender, EventArgs e)
		{
			RENDALIN.JanusUtils.HandlePasteClick(m_tbl_instrument_taxes, (int)INSTRUMENT_TAXES_COLUMNS.Turnover);
		}
	}
}
