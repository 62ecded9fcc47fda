/*
 * Builds and runs the portfolio construction form. A grid is bound to a DataTable with one row per
 * instrument, holding its name, its type, three weight columns and a transaction cost, alongside
 * date, currency, real-returns and portfolio-name controls. RepopulateForm loads all of these from
 * the helper singleton and the document mirror while m_loading_form keeps the grid's update
 * handler quiet. When a weight or cost column changes, its values go through a native matrix back
 * to the document by display order, and the helper recalculates. CustomInit must follow
 * InitializeComponent, because it fills m_name_values, which InitializeComponent takes from the
 * type column.
 */
namespace CyvaNo
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using WPAReports;

	public partial class FormPortfolioConstruction
	{
		/// <summary>
		/// The grid columns are looked up by (int) COLUMNS values, so the order of the DataColumns
		/// in AddRange must match that enum's order. Each grid column's Tag is set to its index as
		/// a string.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dts_portfolio_construction = new System.Data.DataSet();
			this.m_tbl_portfolio_construction = new System.Data.DataTable();
			this.dataTable1 = new System.Data.DataTable();
			this.m_col_name = new System.Data.DataColumn();
			this.m_col_strategy = new System.Data.DataColumn();
			this.m_col_current = new System.Data.DataColumn();
			this.m_col_benchmark1 = new System.Data.DataColumn();
			this.m_col_benchmark2 = new System.Data.DataColumn();
			this.m_col_tc = new System.Data.DataColumn();
			this.m_grd_portfolio_construction = new Janus.Windows.GridEX.GridEX();
			this.m_lbl_start_date = new System.Windows.Forms.Label();
			this.m_lbl_end_date = new System.Windows.Forms.Label();
			this.m_cmb_start_date = new System.Windows.Forms.ComboBox();
			this.m_cmb_end_date = new System.Windows.Forms.ComboBox();
			this.m_lbl_base_currency = new System.Windows.Forms.Label();
			this.m_cbx_base_currency = new System.Windows.Forms.ComboBox();
			this.m_ckb_nominal_real = new Janus.Windows.EditControls.UICheckBox();
			this.m_tip_portfolio_construction = new System.Windows.Forms.ToolTip(this.components);
			this.m_ctx_portfolio_construction = new System.Windows.Forms.ContextMenu();
			this.mnu_pastey_current = new System.Windows.Forms.MenuItem();
			this.mnu_paste_bench1 = new System.Windows.Forms.MenuItem();
			this.mnu_paste_bench2 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnu_copy_table_excel = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_pnl_in_info = new System.Windows.Forms.Panel();
			this.m_lbl_info = new System.Windows.Forms.Label();
			this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			this.m_lbl_portfolio1 = new System.Windows.Forms.Label();
			this.m_lbl_portfolio2 = new System.Windows.Forms.Label();
			this.m_lbl_portfolio3 = new System.Windows.Forms.Label();
			this.m_edt_portfolio1Name = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_edt_portfolio2Name = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_edt_portfolio3Name = new Janus.Windows.GridEX.EditControls.EditBox();
			this.SuspendLayout();
			//
			// m_tbl_portfolio_construction: one column per COLUMNS value, named after it
			//
			this.m_col_name.ColumnName = "NAME";
			this.m_col_strategy.ColumnName = "STRATEGY";
			this.m_col_current.ColumnName = "CURRENT";
			this.m_col_current.DataType = typeof(double);
			this.m_col_benchmark1.ColumnName = "BENCHMARK1";
			this.m_col_benchmark1.DataType = typeof(double);
			this.m_col_benchmark2.ColumnName = "BENCHMARK2";
			this.m_col_benchmark2.DataType = typeof(double);
			this.m_col_tc.ColumnName = "TRANSACTIONCOST";
			this.m_col_tc.DataType = typeof(double);
			this.m_tbl_portfolio_construction.TableName = "tbl";
			this.m_tbl_portfolio_construction.Columns.AddRange(new System.Data.DataColumn[] {
				this.m_col_name, this.m_col_strategy, this.m_col_current, this.m_col_benchmark1, this.m_col_benchmark2, this.m_col_tc});
			this.m_dts_portfolio_construction.DataSetName = "PortfolioConstruction";
			this.m_dts_portfolio_construction.Tables.Add(this.m_tbl_portfolio_construction);
			//
			// context menu
			//
			this.mnu_pastey_current.Text = "Paste Portfolio 1";
			this.mnu_pastey_current.Click += new System.EventHandler(this.OnPasteCurrent);
			this.mnu_paste_bench1.Text = "Paste Portfolio 2";
			this.mnu_paste_bench1.Click += new System.EventHandler(this.OnPasteBenchmark1);
			this.mnu_paste_bench2.Text = "Paste Portfolio 3";
			this.mnu_paste_bench2.Click += new System.EventHandler(this.OnPasteBenchmark2);
			this.menuItem2.Text = "Paste Transaction Costs";
			this.menuItem2.Click += new System.EventHandler(this.OnPasteTransactionCosts);
			this.mnu_copy_table_excel.Text = "Copy Table";
			this.mnu_copy_table_excel.Click += new System.EventHandler(this.OnCopyTableToExcel);
			this.m_ctx_portfolio_construction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnu_pastey_current, this.mnu_paste_bench1, this.mnu_paste_bench2, this.menuItem2, this.mnu_copy_table_excel});
			this.m_ctx_portfolio_construction.Popup += new System.EventHandler(this.OnContextMenuPopup);
			//
			// top: dates, currency, real returns, portfolio names, info
			//
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Height = 120;
			this.m_lbl_start_date.Text = "Start date";
			this.m_lbl_start_date.SetBounds(8, 8, 80, 20);
			this.m_cmb_start_date.SetBounds(92, 6, 110, 21);
			this.m_cmb_start_date.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cmb_start_date.SelectedIndexChanged += new System.EventHandler(this.OnStartEndDateChange);
			this.m_cmb_start_date.TextChanged += new System.EventHandler(this.OnEndDateTextChanged);
			this.m_cmb_start_date.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDateComboDrawItem);
			this.m_lbl_end_date.Text = "End date";
			this.m_lbl_end_date.SetBounds(8, 34, 80, 20);
			this.m_cmb_end_date.SetBounds(92, 32, 110, 21);
			this.m_cmb_end_date.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cmb_end_date.SelectedIndexChanged += new System.EventHandler(this.OnStartEndDateChange);
			this.m_cmb_end_date.TextChanged += new System.EventHandler(this.OnEndDateTextChanged);
			this.m_cmb_end_date.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDateComboDrawItem);
			this.m_lbl_base_currency.Text = "Base currency";
			this.m_lbl_base_currency.SetBounds(8, 60, 80, 20);
			this.m_cbx_base_currency.SetBounds(92, 58, 110, 21);
			this.m_cbx_base_currency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbx_base_currency.SelectedIndexChanged += new System.EventHandler(this.OnSelectedBaseCurrencyChange);
			this.m_ckb_nominal_real.Text = "Real returns";
			this.m_ckb_nominal_real.SetBounds(92, 86, 110, 20);
			this.m_ckb_nominal_real.CheckedChanged += new System.EventHandler(this.OnRealReturnsChanged);
			this.uiGroupBox1.Text = "Portfolio names";
			this.uiGroupBox1.SetBounds(216, 4, 250, 104);
			this.m_lbl_portfolio1.Text = "Portfolio 1";
			this.m_lbl_portfolio1.SetBounds(8, 20, 70, 20);
			this.m_edt_portfolio1Name.SetBounds(80, 18, 160, 20);
			this.m_edt_portfolio1Name.Tag = "1";
			this.m_edt_portfolio1Name.TextChanged += new System.EventHandler(this.OnPortfolio1NameTextChanged);
			this.m_edt_portfolio1Name.Enter += new System.EventHandler(this.OnPortfolio1NameEnter);
			this.m_edt_portfolio1Name.Leave += new System.EventHandler(this.OnPortfolioNameLeave);
			this.m_lbl_portfolio2.Text = "Portfolio 2";
			this.m_lbl_portfolio2.SetBounds(8, 46, 70, 20);
			this.m_edt_portfolio2Name.SetBounds(80, 44, 160, 20);
			this.m_edt_portfolio2Name.Tag = "2";
			this.m_edt_portfolio2Name.TextChanged += new System.EventHandler(this.OnPortfolio2NameTextChanged);
			this.m_edt_portfolio2Name.Enter += new System.EventHandler(this.OnPortfolio2NameEnter);
			this.m_edt_portfolio2Name.Leave += new System.EventHandler(this.OnPortfolioNameLeave);
			this.m_lbl_portfolio3.Text = "Portfolio 3";
			this.m_lbl_portfolio3.SetBounds(8, 72, 70, 20);
			this.m_edt_portfolio3Name.SetBounds(80, 70, 160, 20);
			this.m_edt_portfolio3Name.Tag = "3";
			this.m_edt_portfolio3Name.TextChanged += new System.EventHandler(this.OnPortfolio3NameTextChanged);
			this.m_edt_portfolio3Name.Enter += new System.EventHandler(this.OnPortfolio3NameEnter);
			this.m_edt_portfolio3Name.Leave += new System.EventHandler(this.OnPortfolioNameLeave);
			this.uiGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.m_lbl_portfolio1, this.m_edt_portfolio1Name, this.m_lbl_portfolio2, this.m_edt_portfolio2Name,
				this.m_lbl_portfolio3, this.m_edt_portfolio3Name});
			this.m_pnl_in_info.SetBounds(476, 4, 260, 104);
			this.m_lbl_info.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnl_in_info.Controls.Add(this.m_lbl_info);
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.m_lbl_start_date, this.m_cmb_start_date, this.m_lbl_end_date, this.m_cmb_end_date,
				this.m_lbl_base_currency, this.m_cbx_base_currency, this.m_ckb_nominal_real, this.uiGroupBox1, this.m_pnl_in_info});
			//
			// bottom: the weights grid
			//
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_grd_portfolio_construction.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_grd_portfolio_construction.ContextMenu = this.m_ctx_portfolio_construction;
			this.m_grd_portfolio_construction.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnCellEdited);
			this.m_grd_portfolio_construction.CellUpdated += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnCellUpdated);
			this.panel2.Controls.Add(this.m_grd_portfolio_construction);
			//
			// FormPortfolioConstruction
			//
			this.ClientSize = new System.Drawing.Size(760, 480);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Text = "Portfolio Construction";
			this.ResumeLayout(false);

			// Bound once the grid sits in the form, so the columns exist for the settings below.
			this.m_grd_portfolio_construction.DataSource = this.m_tbl_portfolio_construction;
			for(int i = 0; i < (int) COLUMNS.COUNT; i++)
			{
				this.m_grd_portfolio_construction.RootTable.Columns[i].Tag = i.ToString();
			}
			Janus.Windows.GridEX.GridEXColumn name_column = this.m_grd_portfolio_construction.RootTable.Columns[(int) COLUMNS.NAME];
			name_column.Caption = "Asset";
			name_column.EditType = Janus.Windows.GridEX.EditType.NoEdit;
			Janus.Windows.GridEX.GridEXColumn strategy_column = this.m_grd_portfolio_construction.RootTable.Columns[(int) COLUMNS.STRATEGY];
			strategy_column.Caption = "Type";
			strategy_column.HasValueList = true;
			strategy_column.EditType = Janus.Windows.GridEX.EditType.DropDownList;
			this.m_name_values = strategy_column.ValueList;
			this.m_grd_portfolio_construction.RootTable.Columns[(int) COLUMNS.TRANSACTIONCOST].Caption = "Transaction Cost";
		}

		/// <summary>
		/// CellEdited commits the edit to the table; the change handlers then read the table.
		/// </summary>
		private void OnCellUpdated(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// Edits are ignored while RepopulateForm is filling the table, so a load never writes
			// back to the document.
			if(!m_loading_form)
			{
				OnWeightsChanged(sender, e);
			}
		}

		protected void CustomInit()
		{
			// m_loading_form starts false here, so grid edits made after this call are handled.
			m_bm_form_portfolio_construction = new BaseModuleFormPortfolioConstruction(this);
			m_column_hash_table = new Hashtable();
			m_loading_form = false;
			m_init_asset_type_indicator = false;

			// The type column offers the asset types by name, the text the document stores.
			foreach(ASSET_TYPE type in new ASSET_TYPE[] { ASSET_TYPE.Asset, ASSET_TYPE.Overlay, ASSET_TYPE.Reference })
			{
				// The display text and the stored value are both the enum name, so a second call
				// would add the same three entries again.
				m_name_values.Add(new Janus.Windows.GridEX.GridEXValueListItem(type.ToString(), type.ToString()));
			}
			UpdateLicenseInformation();
		}

		/// <summary>
		/// Fills the grid, the date and currency combos, the real-returns box and the portfolio
		/// names from the helper and the mirror. Change handlers are quiet while it runs.
		/// </summary>
		protected unsafe void RepopulateForm()
		{
			m_loading_form = true;
			// The currency and real-returns handlers do not look at m_loading_form, so they are
			// detached meanwhile.
			m_cbx_base_currency.SelectedIndexChanged -= new System.EventHandler(this.OnSelectedBaseCurrencyChange);
			// Detached with the same handlers that are reattached at the end, in reverse order, so
			// setting SelectedIndex and Checked below fires neither handler.
			m_ckb_nominal_real.CheckedChanged -= new System.EventHandler(this.OnRealReturnsChanged);

			int num_instruments = DocumentNavigation.GetNumInstruments();
			// Each vector has exactly num_instruments entries. A missing or unreadable matrix
			// gives zeros, so the indexing below never runs past its end.
			double[] current = GetMirrorVector(COLUMNS.CURRENT, num_instruments);
			double[] benchmark1 = GetMirrorVector(COLUMNS.BENCHMARK1, num_instruments);
			double[] benchmark2 = GetMirrorVector(COLUMNS.BENCHMARK2, num_instruments);
			double[] costs = GetMirrorVector(COLUMNS.TRANSACTIONCOST, num_instruments);

			m_tbl_portfolio_construction.Rows.Clear();
			for(int i = 0; i < num_instruments; i++)
			{
				// Display order is 1-based, so row i of the table is display position i + 1.
				string asset_id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1);
				System.Data.DataRow row = m_tbl_portfolio_construction.NewRow();
				row[(int) COLUMNS.NAME] = HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(asset_id);
				row[(int) COLUMNS.CURRENT] = current[i];
				row[(int) COLUMNS.BENCHMARK1] = benchmark1[i];
				row[(int) COLUMNS.BENCHMARK2] = benchmark2[i];
				row[(int) COLUMNS.TRANSACTIONCOST] = costs[i];
				m_tbl_portfolio_construction.Rows.Add(row);
			}
			InitializeInstrumentTypeColumn();

			ArrayList date_array = null;
			m_cmb_start_date.Items.Clear();
			m_cmb_end_date.Items.Clear();
			// If the mirror reports failure or gives no list, both date combos stay empty.
			// Otherwise they hold the same dates.
			if(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref date_array) && date_array != null)
			{
				foreach(HelperTimeSeries.TimeSeriesDate date in date_array)
				{
					m_cmb_start_date.Items.Add(date.GetDateString());
					m_cmb_end_date.Items.Add(date.GetDateString());
				}
			}
			UpdateGuiWithStartEndDates(false);

			ArrayList currencies = HelperAssetSelection.Instance().GetDenominatedCurrencyList();
			m_cbx_base_currency.Items.Clear();
			// The prompt and the separator take indices 0 and 1, which is why a real currency
			// needs an index above 1.
			m_cbx_base_currency.Items.Add("Please select a currency");
			m_cbx_base_currency.Items.Add("----------");
			m_cbx_base_currency.Items.AddRange(currencies.ToArray());
			string base_currency = null;
			HelperPortfolioConstruction.Instance().GetBaseCurrency(ref base_currency);
			int currency_index = (base_currency == null || base_currency.Length == 0) ? -1 : m_cbx_base_currency.Items.IndexOf(base_currency);
			// For example, an empty base currency gives -1 and so selects the prompt, and a
			// currency found at index 2 is selected. A name equal to the prompt or the separator
			// also falls back to 0.
			m_cbx_base_currency.SelectedIndex = (currency_index > 1) ? currency_index : 0;

			bool real_returns = false;
			HelperPortfolioConstruction.Instance().GetRealReturns(&real_returns);
			m_ckb_nominal_real.Checked = real_returns;

			m_edt_portfolio1Name.Text = HelperPortfolioConstruction.Instance().GetCustomPortfolioName(1);
			m_edt_portfolio2Name.Text = HelperPortfolioConstruction.Instance().GetCustomPortfolioName(2);
			m_edt_portfolio3Name.Text = HelperPortfolioConstruction.Instance().GetCustomPortfolioName(3);
			UpdateGUIPortfolioNames();

			// Reattached only after every value is in place, so later user changes are handled
			// again.
			m_ckb_nominal_real.CheckedChanged += new System.EventHandler(this.OnRealReturnsChanged);
			m_cbx_base_currency.SelectedIndexChanged += new System.EventHandler(this.OnSelectedBaseCurrencyChange);
			m_loading_form = false;
		}

		/// <summary>
		/// One value per instrument from the mirror's matrix for a weights column; 0 where the
		/// mirror holds fewer values.
		/// </summary>
		private unsafe double[] GetMirrorVector(COLUMNS type, int num_instruments)
		{
			// The entries start at 0.0, so zero instruments or an invalid matrix returns all
			// zeros.
			double[] values = new double[num_instruments];
			mwArray* matrix = mwCommon.CreatePointer();
			bool valid = false;
			switch(type)
			{
				case COLUMNS.CURRENT:
					valid = BinaryDocumentMirror.Instance().GetActiveCurrentWeightsMatrix(matrix);
					break;
				case COLUMNS.BENCHMARK1:
					valid = BinaryDocumentMirror.Instance().GetActiveBenchmark1WeightsMatrix(matrix);
					break;
				case COLUMNS.BENCHMARK2:
					valid = BinaryDocumentMirror.Instance().GetActiveBenchmark2WeightsMatrix(matrix);
					break;
				case COLUMNS.TRANSACTIONCOST:
					valid = BinaryDocumentMirror.Instance().GetActiveTransactionCostsMatrix(matrix);
					break;
			}
			if(valid && num_instruments > 0)
			{
				fixed(double* p = values)
				{
					// A -1 result from the copy resets every entry to 0.
					if(Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, num_instruments) == -1)
					{
						for(int i = 0; i < num_instruments; i++)
							p[i] = 0.0;
					}
				}
			}
			// The matrix is released on every path, valid or not, in the same steps as
			// ReleaseMatrix.
			Library.NativeMethods.ref_count_obj_release(matrix->m_pr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(matrix));
			return values;
		}

		/// <summary>
		/// The column's values as the mirror matrix FillCalculate builds, and the document rows
		/// updated from them. Returns the values in display order.
		/// </summary>
		private unsafe double[] ReadColumn(COLUMNS type, mwArray* weights)
		{
			int num_instruments = DocumentNavigation.GetNumInstruments();
			double[] values = new double[num_instruments];
			// FillCalculate must run before the copy, because it is what puts the column's values
			// into the matrix.
			FillCalculate(weights, type);
			if(num_instruments > 0)
			{
				fixed(double* p = values)
				{
					Library.NativeMethods.array_ref_get_numeric_mxDouble(weights->m_pr, p, num_instruments);
				}
			}
			return values;
		}

		protected unsafe void DoOnCurrentWeightsChange()
		{
			mwArray* weights = mwCommon.CreatePointer();
			double[] values = ReadColumn(COLUMNS.CURRENT, weights);
			for(int i = 0; i < values.Length; i++)
			{
				// Each value is stored under the asset id at its display position, so values[0]
				// goes to display order 1.
				HelperPortfolioConstruction.Instance().SetCurrentWeightToDocument(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1), values[i]);
			}
			// The same matrix is passed as both arguments, and it is released only after the
			// recalculation has used it.
			HelperPortfolioConstruction.Instance().CalculateCurrentWeights(weights, weights);
			ReleaseMatrix(weights);
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		protected unsafe void DoOnBenchmark1WeightsChange()
		{
			DoOnBenchmarkWeightsChange(BENCHMARK_TYPES.BENCHMARK1, COLUMNS.BENCHMARK1);
		}

		protected unsafe void DoOnBenchmark2WeightsChange()
		{
			DoOnBenchmarkWeightsChange(BENCHMARK_TYPES.BENCHMARK2, COLUMNS.BENCHMARK2);
		}

		/// <summary>
		/// Shared by both benchmarks. type picks the document's benchmark slot and column picks the
		/// grid column, so the two must refer to the same benchmark.
		/// </summary>
		private unsafe void DoOnBenchmarkWeightsChange(BENCHMARK_TYPES type, COLUMNS column)
		{
			mwArray* weights = mwCommon.CreatePointer();
			double[] values = ReadColumn(column, weights);
			for(int i = 0; i < values.Length; i++)
			{
				HelperPortfolioConstruction.Instance().SetBenchmarkWeightToDocument(type, HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1), values[i]);
			}
			HelperPortfolioConstruction.Instance().CalculateBenchmarkWeights(type, weights, weights);
			ReleaseMatrix(weights);
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		protected unsafe void DoOnTransactionCostChange()
		{
			mwArray* costs = mwCommon.CreatePointer();
			double[] values = ReadColumn(COLUMNS.TRANSACTIONCOST, costs);
			for(int i = 0; i < values.Length; i++)
			{
				HelperPortfolioConstruction.Instance().SetTransactionCostToDocument(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1), values[i]);
			}
			HelperPortfolioConstruction.Instance().CalculateTransactionCosts(costs, costs);
			ReleaseMatrix(costs);
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		/// <summary>
		/// The type column is stored on the instrument rows by name; the indicator matrix is then
		/// rebuilt from the document.
		/// </summary>
		protected void DoOnAssetTypeIndicatorChange()
		{
			int num_instruments = DocumentNavigation.GetNumInstruments();
			// Bounded by both counts, so a table with fewer rows than the document has instruments
			// is not overrun.
			for(int i = 0; i < num_instruments && i < m_tbl_portfolio_construction.Rows.Count; i++)
			{
				Document.InstrumentRow row = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(i + 1);
				object type = m_tbl_portfolio_construction.Rows[i][(int) COLUMNS.STRATEGY];
				// A missing instrument row or an empty type cell leaves that instrument's stored
				// type as it was.
				if(row != null && type != DBNull.Value)
				{
					row.m_type = type.ToString();
				}
			}
			// The indicator matrix is rebuilt once, after every row has been written.
			HelperPortfolioConstruction.Instance().RefreshAssetTypeIndicatorMatrix();
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		/// <summary>
		/// Releases the native array's reference and then frees the pointer block. It must run
		/// exactly once for each CreatePointer, and the pointer is invalid afterwards.
		/// </summary>
		private static unsafe void ReleaseMatrix(mwArray* matrix)
		{
			Library.NativeMethods.ref_count_obj_release(matrix->m_pr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(matrix));
		}

		/// <summary>
		/// Draws a date entry; the combo's own text is drawn when no entry is being drawn.
		/// </summary>
		protected void DoOnDateComboDrawItem(ComboBox combo, DrawItemEventArgs e)
		{
			e.DrawBackground();
			string text = (e.Index >= 0) ? combo.Items[e.Index].ToString() : combo.Text;
			using(Brush brush = new SolidBrush(e.ForeColor))
			{
				// The brush uses e.ForeColor, so the text contrasts with whichever background
				// DrawBackground painted, selected or not.
				e.Graphics.DrawString(text, e.Font, brush, e.Bounds);
			}
			e.DrawFocusRectangle();
		}

		protected void OnReportStartHandler(WPAReportsBaseClass rpt)
		{
			// The status message is shown only when the status form instance exists.
			if(VelroRia.FormStatus.Instance() != null)
				VelroRia.FormStatus.Instance().UpdateStatusMessage("Generating report (Portfolio Construction)...");
		}
	}
}
