/*
 * Builds the asset selection form in code and keeps its table of chosen assets in step with the
 * active case and the series documents. InitializeComponent lays out the filter lists and a
 * keyword box, one tabbed source grid per data source, and the chosen grid bound to m_tbl_selected
 * sorted by display order. RepopulateForm detaches the filter handlers while it rebuilds the
 * search lists. It then adds a row per instrument of the case in display order, flagging each
 * found series as selected, or adds a dummy row when the series cannot be added.
 * BuildSearchFilterString turns the lists and the keyword into a DataView row filter that leaves
 * out series already selected.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyvaNo
{
	public partial class FormAssetSelection
	{
		/// <summary>
		/// The search box starts with this text. BuildSearchFilterString skips a keyword equal to
		/// it, and DoOnEdtClick clears it.
		/// </summary>
		private const string SEARCH_PLACEHOLDER = "Keyword search...";

		/// <summary>
		/// Column i of m_tbl_selected is named after SELECTED_ASSETS_COLUMNS value i, so rows can
		/// be indexed by the enum's number. The frequency list gets Monthly before its handler is
		/// attached, so building the form fires no filter change. The filter lists sit 124 pixels
		/// apart in one row.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dtv_zenrifen = new System.Data.DataView();
			this.m_dtv_prop = new System.Data.DataView();
			this.m_dts_selected = new System.Data.DataSet();
			this.m_tbl_selected = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataColumn6 = new System.Data.DataColumn();
			this.dataColumn7 = new System.Data.DataColumn();
			this.dataColumn8 = new System.Data.DataColumn();
			this.dataColumn9 = new System.Data.DataColumn();
			this.dataColumn10 = new System.Data.DataColumn();
			this.m_grd_selected_no_dv = new Janus.Windows.GridEX.GridEX();
			this.m_grd_zenrifen = new Janus.Windows.GridEX.GridEX();
			this.m_grd_prop = new Janus.Windows.GridEX.GridEX();
			this.m_btn_move_up = new System.Windows.Forms.Button();
			this.m_btn_move_down = new System.Windows.Forms.Button();
			this.m_cmb_asset_class = new System.Windows.Forms.ComboBox();
			this.m_cmb_country = new System.Windows.Forms.ComboBox();
			this.m_cmb_data_frequency = new System.Windows.Forms.ComboBox();
			this.m_cmb_currency = new System.Windows.Forms.ComboBox();
			this.m_cmb_country_block = new System.Windows.Forms.ComboBox();
			this.m_cmb_currency_block = new System.Windows.Forms.ComboBox();
			this.m_edt_searchBox = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_tip_asset_selection = new System.Windows.Forms.ToolTip(this.components);
			this.m_ctx_asset_selection = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.m_mnu_paste_display_names = new System.Windows.Forms.MenuItem();
			this.m_pnl__top_tab_database = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_top_tab_zenrifen = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_top_tab_zenrifenContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_top_tab_custom = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_top_tab_customContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_top_filter = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_top_filterContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_pnl_bottom_current_portfolio = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_bottom_current_portfolioContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_spl_horizontal = new System.Windows.Forms.Splitter();
			this.SuspendLayout();
			//
			// m_tbl_selected: one column per SELECTED_ASSETS_COLUMNS value, named after it
			//
			System.Data.DataColumn[] columns = new System.Data.DataColumn[] {
				this.dataColumn1, this.dataColumn2, this.dataColumn3, this.dataColumn4, this.dataColumn5,
				this.dataColumn6, this.dataColumn7, this.dataColumn8, this.dataColumn9, this.dataColumn10};
			for(int i = 0; i < columns.Length; i++)
			{
				columns[i].ColumnName = ((HelperAssetSelection.SELECTED_ASSETS_COLUMNS)i).ToString();
			}
			this.dataColumn8.DataType = typeof(int);
			this.dataColumn9.DataType = typeof(bool);
			this.dataColumn10.DataType = typeof(int);
			this.m_tbl_selected.TableName = "tbl";
			this.m_tbl_selected.Columns.AddRange(columns);
			this.m_dts_selected.DataSetName = "AssetSelection";
			this.m_dts_selected.Tables.Add(this.m_tbl_selected);
			//
			// filters
			//
			this.m_pnl_top_filter.Text = "Search";
			this.m_pnl_top_filter.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnl_top_filter.Height = 64;
			this.m_pnl_top_filter.InnerContainer = this.m_pnl_top_filterContainer;
			this.m_cmb_data_frequency.Items.AddRange(Enum.GetNames(typeof(TIME_SERIES_DATA_FREQUENCY)));
			this.m_cmb_data_frequency.SelectedIndex = (int)TIME_SERIES_DATA_FREQUENCY.Monthly;
			System.Windows.Forms.ComboBox[] filters = new System.Windows.Forms.ComboBox[] {
				this.m_cmb_data_frequency, this.m_cmb_asset_class, this.m_cmb_country, this.m_cmb_currency,
				this.m_cmb_country_block, this.m_cmb_currency_block};
			for(int i = 0; i < filters.Length; i++)
			{
				filters[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				filters[i].SetBounds(4 + i * 124, 4, 120, 21);
				filters[i].SelectedIndexChanged += new System.EventHandler(this.OnRowFilterChanged);
				this.m_pnl_top_filterContainer.Controls.Add(filters[i]);
			}
			this.m_edt_searchBox.SetBounds(4, 32, 364, 20);
			this.m_edt_searchBox.Text = SEARCH_PLACEHOLDER;
			this.m_edt_searchBox.ForeColor = System.Drawing.Color.DarkGray;
			this.m_edt_searchBox.Click += new System.EventHandler(this.OnEdtClick);
			this.m_edt_searchBox.Enter += new System.EventHandler(this.OnEdtClick);
			this.m_edt_searchBox.Leave += new System.EventHandler(this.OnEdtLeave);
			this.m_edt_searchBox.TextChanged += new System.EventHandler(this.OnEdtTextChanged);
			this.m_pnl_top_filterContainer.Controls.Add(this.m_edt_searchBox);
			//
			// the two source grids, one tab each
			//
			this.m_pnl__top_tab_database.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
			this.m_pnl__top_tab_database.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnl__top_tab_database.Height = 220;
			this.m_pnl_top_tab_zenrifen.Text = "Zenrifen Series";
			this.m_pnl_top_tab_zenrifen.InnerContainer = this.m_pnl_top_tab_zenrifenContainer;
			this.m_pnl_top_tab_custom.Text = "Custom Series";
			this.m_pnl_top_tab_custom.InnerContainer = this.m_pnl_top_tab_customContainer;
			InitializeSourceGrid(this.m_grd_zenrifen, this.m_pnl_top_tab_zenrifenContainer, new Janus.Windows.GridEX.RowActionEventHandler(this.OnZenrifenRowDoubleClicked));
			InitializeSourceGrid(this.m_grd_prop, this.m_pnl_top_tab_customContainer, new Janus.Windows.GridEX.RowActionEventHandler(this.OnCustomRowDoubleClicked));
			this.m_pnl__top_tab_database.Panels.Add(this.m_pnl_top_tab_zenrifen);
			this.m_pnl__top_tab_database.Panels.Add(this.m_pnl_top_tab_custom);
			this.m_pnl__top_tab_database.SelectedPanel = this.m_pnl_top_tab_zenrifen;
			this.m_spl_horizontal.Dock = System.Windows.Forms.DockStyle.Top;
			//
			// the chosen assets
			//
			this.menuItem1.Text = "Copy Table";
			this.menuItem1.Click += new System.EventHandler(this.OnCopyTableToExcel);
			this.m_mnu_paste_display_names.Text = "Paste Display Names";
			this.m_mnu_paste_display_names.Click += new System.EventHandler(this.OnPasteDisplayNames);
			this.m_ctx_asset_selection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItem1, this.m_mnu_paste_display_names });
			this.m_pnl_bottom_current_portfolio.Text = "Selected Assets";
			this.m_pnl_bottom_current_portfolio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnl_bottom_current_portfolio.InnerContainer = this.m_pnl_bottom_current_portfolioContainer;
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Width = 90;
			this.m_btn_move_up.Text = "Move Up";
			this.m_btn_move_up.SetBounds(4, 4, 80, 24);
			this.m_btn_move_up.Click += new System.EventHandler(this.OnBtnMoveUp);
			this.m_btn_move_down.Text = "Move Down";
			this.m_btn_move_down.SetBounds(4, 32, 80, 24);
			this.m_btn_move_down.Click += new System.EventHandler(this.OnBtnMoveDown);
			this.panel2.Controls.Add(this.m_btn_move_up);
			this.panel2.Controls.Add(this.m_btn_move_down);
			this.m_grd_selected_no_dv.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_grd_selected_no_dv.AllowDrop = true;
			this.m_grd_selected_no_dv.ContextMenu = this.m_ctx_asset_selection;
			this.m_grd_selected_no_dv.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.OnSelectedRowDoubleClicked);
			this.m_grd_selected_no_dv.UpdatingCell += new Janus.Windows.GridEX.UpdatingCellEventHandler(this.OnUpdatingCell);
			this.m_grd_selected_no_dv.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridMouseDown);
			this.m_grd_selected_no_dv.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridMouseMove);
			this.m_grd_selected_no_dv.DragOver += new System.Windows.Forms.DragEventHandler(this.GridDragOver);
			this.m_grd_selected_no_dv.DragDrop += new System.Windows.Forms.DragEventHandler(this.SelectedDragDrop);
			this.m_pnl_bottom_current_portfolioContainer.Controls.Add(this.m_grd_selected_no_dv);
			this.m_pnl_bottom_current_portfolioContainer.Controls.Add(this.panel2);
			//
			// FormAssetSelection
			//
			this.ClientSize = new System.Drawing.Size(760, 520);
			this.Controls.Add(this.m_pnl_bottom_current_portfolio);
			this.Controls.Add(this.m_spl_horizontal);
			this.Controls.Add(this.m_pnl__top_tab_database);
			this.Controls.Add(this.m_pnl_top_filter);
			this.Text = "Asset Selection";
			this.ResumeLayout(false);

			// Bound once the grid sits in the form, so the columns exist for the settings below;
			// the chosen series show in their display order.
			this.m_tbl_selected.DefaultView.Sort = HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER.ToString();
			this.m_grd_selected_no_dv.DataSource = this.m_tbl_selected.DefaultView;
			for(int i = 0; i < (int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.COUNT; i++)
			{
				Janus.Windows.GridEX.GridEXColumn column = this.m_grd_selected_no_dv.RootTable.Columns[i];
				column.Tag = i;
				// Only the display name is typed in; the other columns come from the series.
				if(i != (int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_NAME)
				{
					column.EditType = Janus.Windows.GridEX.EditType.NoEdit;
				}
			}
			this.m_grd_selected_no_dv.RootTable.Columns[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUMMY].Visible = false;
			this.m_grd_selected_no_dv.RootTable.Columns[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID].Visible = false;
		}

		/// <summary>
		/// The source grids share the drag handlers of the chosen grid, but their drops go to
		/// AvailableDragDrop instead of SelectedDragDrop.
		/// </summary>
		private void InitializeSourceGrid(Janus.Windows.GridEX.GridEX grid, Control container, Janus.Windows.GridEX.RowActionEventHandler double_click)
		{
			grid.Dock = System.Windows.Forms.DockStyle.Fill;
			grid.AllowDrop = true;
			grid.EditMode = Janus.Windows.GridEX.EditMode.EditOn;
			grid.ReadOnly = true;
			grid.RowDoubleClick += double_click;
			grid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GridMouseDown);
			grid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GridMouseMove);
			grid.DragOver += new System.Windows.Forms.DragEventHandler(this.GridDragOver);
			grid.DragDrop += new System.Windows.Forms.DragEventHandler(this.AvailableDragDrop);
			container.Controls.Add(grid);
		}

		private void CustomInit()
		{
			m_bm_form_asset_selection = new BaseModuleFormAssetSelection(this);
			UpdateLicenseInformation();
		}

		/// <summary>
		/// Rebuilds the chosen table from the case's instruments in display order, the search
		/// lists from the series documents, and the source grids.
		/// </summary>
		private void RepopulateForm()
		{
			// Runs first so that the views point at the current series documents before the lists
			// and rows are rebuilt.
			UpdateDataTables();

			ComboBox[] filters = { m_cmb_asset_class, m_cmb_country, m_cmb_currency, m_cmb_country_block, m_cmb_currency_block };
			foreach(ComboBox filter in filters)
			{
				// Handlers are detached while the lists are cleared and refilled, so no filter
				// rebuild runs on each change. A new delegate equal in target and method removes
				// the attached one. The blank first item means no restriction on that field.
				filter.SelectedIndexChanged -= new System.EventHandler(this.OnRowFilterChanged);
				filter.Items.Clear();
				filter.Items.Add("");
			}
			HelperAssetSelection.Instance().PopulateSearchFilterComboBoxes();
			PopulateSearchFilterComboBoxes();
			foreach(ComboBox filter in filters)
			{
				// Index 0 is chosen before the handler comes back, so resetting the lists fires no
				// event.
				filter.SelectedIndex = 0;
				filter.SelectedIndexChanged += new System.EventHandler(this.OnRowFilterChanged);
			}

			m_tbl_selected.Rows.Clear();
			Document.InstrumentsRow instruments = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			// A case without instruments gives an empty array, so nothing is added.
			Document.InstrumentRow[] rows = (instruments == null) ? new Document.InstrumentRow[0] : instruments.GetInstrumentRows();
			Array.Sort(rows, delegate(Document.InstrumentRow a, Document.InstrumentRow b) { return a.m_display_order.CompareTo(b.m_display_order); });
			// The frequency list follows the case's periodicity only when that periodicity is one
			// of its items.
			if(instruments != null && !instruments.IsNull("m_periodicity") && m_cmb_data_frequency.Items.IndexOf(instruments.m_periodicity) >= 0)
			{
				m_cmb_data_frequency.SelectedIndexChanged -= new System.EventHandler(this.OnRowFilterChanged);
				m_cmb_data_frequency.SelectedItem = instruments.m_periodicity;
				m_cmb_data_frequency.SelectedIndexChanged += new System.EventHandler(this.OnRowFilterChanged);
			}
			for(int i = 0; i < rows.Length; i++)
			{
				// A null flag counts as a custom series.
				TIME_SERIES_DATA_SOURCE which = (!rows[i].IsNull("m_zenrifen_supplied") && rows[i].m_zenrifen_supplied) ? TIME_SERIES_DATA_SOURCE.Zenrifen : TIME_SERIES_DATA_SOURCE.Custom;
				int duplicate = HelperAssetSelection.Instance().ExtractDuplicateAssetId(rows[i].m_instrument_id);
				// Orders are renumbered 1..n from the sorted position, not copied. For example,
				// document orders 3, 7 and 9 become 1, 2 and 3.
				if(AddRowToSelection(which, rows[i].m_time_series_name, rows[i].m_name, m_cmb_data_frequency.Text, i + 1, duplicate))
				{
					// The chosen row keeps the instrument's type, as the dummy row does.
					m_tbl_selected.Rows[m_tbl_selected.Rows.Count - 1][(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.ASSET_CLASS] = rows[i].m_type;
					// Unless m_is_wfp_or_admin_mode is set, the source series is flagged selected,
					// which takes it out of the source views through the Selected term of the
					// filter.
					if(!m_is_wfp_or_admin_mode)
					{
						HelperAssetSelection.Instance().SetSelectedAttributeByAssetIdAndFrequency(true, which, rows[i].m_time_series_name, m_cmb_data_frequency.Text);
					}
				}
				else
				{
					// Covers a series that is not found or whose frequency differs, so the
					// instrument still keeps its place in the order.
					AddDummyRowToSelection(rows[i], i + 1);
				}
			}
			UpdateSearchFilters();
		}

		/// <summary>
		/// Points the two views at the summaries of the series documents and the source grids at
		/// the views.
		/// </summary>
		private void UpdateDataTables()
		{
			Matricies zenrifen = TSDocumentManager.Instance().GetTimeSeriesDocument();
			Matricies prop = TSDocumentManager.Instance().GetTimeSeriesPropDocument();
			// A missing document leaves its view without a table. Setting DataSource to null first
			// makes the grid rebind even when the view object is unchanged.
			m_dtv_zenrifen.Table = (zenrifen == null) ? null : zenrifen.Summary;
			m_dtv_prop.Table = (prop == null) ? null : prop.Summary;
			m_grd_zenrifen.DataSource = null;
			m_grd_zenrifen.DataSource = m_dtv_zenrifen;
			m_grd_prop.DataSource = null;
			m_grd_prop.DataSource = m_dtv_prop;
		}

		/// <summary>
		/// The row filter of the source views: the chosen frequency, each search list with a
		/// value, and the keyword in the series name or short name. Series already chosen are
		/// left out.
		/// </summary>
		private string BuildSearchFilterString()
		{
			ArrayList terms = new ArrayList();
			// Every filter starts with this term, so the joined string is never empty. A null
			// Selected counts as not chosen.
			terms.Add("(Selected IS NULL OR Selected = false)");
			AddFilterTerm(terms, "Frequency", m_cmb_data_frequency.Text);
			AddFilterTerm(terms, "AssetClass", m_cmb_asset_class.Text);
			AddFilterTerm(terms, "Country", m_cmb_country.Text);
			AddFilterTerm(terms, "Currency", m_cmb_currency.Text);
			AddFilterTerm(terms, "CountryBlock", m_cmb_country_block.Text);
			AddFilterTerm(terms, "CurrencyBlock", m_cmb_currency_block.Text);
			string keyword = m_edt_searchBox.Text.Trim();
			if(keyword.Length > 0 && keyword != SEARCH_PLACEHOLDER)
			{
				// Quotes are doubled, and * and % are bracketed so they match literally inside the
				// LIKE pattern, whose own * wildcards wrap the keyword. For example, 50%' becomes
				// 50[%]''.
				keyword = EscapeFilterValue(keyword).Replace("*", "[*]").Replace("%", "[%]");
				terms.Add("(SeriesName LIKE '*" + keyword + "*' OR SeriesShortName LIKE '*" + keyword + "*')");
			}
			return String.Join(" AND ", (string[])terms.ToArray(typeof(string)));
		}

		private static void AddFilterTerm(ArrayList terms, string column, string value)
		{
			// A null or empty value adds no term, which is how the blank item means no
			// restriction.
			if(value != null && value.Length > 0)
			{
				terms.Add(column + " = '" + EscapeFilterValue(value) + "'");
			}
		}

		private static string EscapeFilterValue(string value)
		{
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Adds a series to the chosen table. A display order of 0 puts it last; a duplicate id of
		/// 0 numbers a second choice of the same series from the same source after the ones there.
		/// A series of another frequency than the chosen ones is refused.
		/// </summary>
		private bool AddRowToSelection(TIME_SERIES_DATA_SOURCE which, string asset_name, string display_name, string frequency, int display_order, int duplicate)
		{
			// The series is looked up by frequency, source and name. A miss returns false, and the
			// caller then adds a dummy row.
			Matricies.SummaryRow sr = HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey(new HelperTimeSeries.TimeSeriesKey(frequency, which, asset_name));
			if(sr == null)
			{
				return false;
			}
			if(!CheckIfSourceRowMatchesFrequency(sr))
			{
				RENDALIN.MessageLogger.LogMessage("Info: All selected assets must have the same data frequency", true);
				return false;
			}
			// With 0, the id is one past the highest id among rows of the same name and source.
			// For example, existing ids 0 and 2 give 3, and with no such rows it stays 0.
			if(duplicate == 0)
			{
				int count = 0;
				foreach(DataRow chosen in m_tbl_selected.Rows)
				{
					if(chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString() == asset_name &&
						chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.SOURCE].ToString() == which.ToString())
					{
						count = Math.Max(count, Convert.ToInt32(chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID]) + 1);
					}
				}
				duplicate = count;
			}

			DataRow new_row = m_tbl_selected.NewRow();
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.SERIES_NAME] = asset_name;
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_NAME] = display_name;
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.COUNTRY] = sr["Country"];
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.ASSET_CLASS] = sr["AssetClass"];
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.SOURCE] = which.ToString();
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.VALID_DATES] = sr["FirstTime"] + " - " + sr["LastTime"];
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.FREQUENCY] = sr.Frequency;
			// An order of 0 or less appends the row. For example, with three rows present the new
			// row gets 4.
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER] = (display_order > 0) ? display_order : m_tbl_selected.Rows.Count + 1;
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUMMY] = false;
			new_row[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID] = duplicate;
			m_tbl_selected.Rows.Add(new_row);
			return true;
		}

		/// <summary>
		/// Takes a chosen row out of the selection; the rows after it move up one place.
		/// </summary>
		private void DoOnSelectedRowDoubleClicked(Janus.Windows.GridEX.GridEXRow row)
		{
			// In read-only mode nothing is removed or unflagged.
			if(BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
			{
				RENDALIN.MessageLogger.LogMessage("Info: In read-only mode you cannot add or remove assets", true);
				return;
			}
			DataRowView view = (row == null) ? null : row.DataRow as DataRowView;
			if(view == null)
			{
				return;
			}
			DataRow chosen = view.Row;
			string source_name = chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.SOURCE].ToString();
			// The source series is unflagged only when the Source text parses as a
			// TIME_SERIES_DATA_SOURCE value.
			if(Enum.IsDefined(typeof(TIME_SERIES_DATA_SOURCE), source_name))
			{
				HelperAssetSelection.Instance().SetSelectedAttributeByAssetIdAndFrequency(false,
					(TIME_SERIES_DATA_SOURCE)Enum.Parse(typeof(TIME_SERIES_DATA_SOURCE), source_name),
					chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString(),
					chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.FREQUENCY].ToString());
			}
			// Closes the gap left by the removed row. For example, removing order 2 from 1, 2, 3,
			// 4 leaves 1, 2, 3.
			int removed_order = Convert.ToInt32(chosen[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER]);
			m_tbl_selected.Rows.Remove(chosen);
			foreach(DataRow other in m_tbl_selected.Rows)
			{
				int order = Convert.ToInt32(other[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER]);
				if(order > removed_order)
				{
					other[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER] = order - 1;
				}
			}
			// Marks the document as changed so the removal is not lost.
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		/// <summary>
		/// The placeholder goes when the search box is entered; TextChanged is detached meanwhile,
		/// as DoOnEdtLeave does.
		/// </summary>
		private void DoOnEdtClick(object sender, EventArgs e)
		{
			if(m_edt_searchBox.Text == SEARCH_PLACEHOLDER)
			{
				// Detached so that clearing the placeholder does not rebuild the filter while the
				// box is being emptied.
				m_edt_searchBox.TextChanged -= new System.EventHandler(OnEdtTextChanged);
				m_edt_searchBox.Text = "";
				m_edt_searchBox.ForeColor = SystemColors.WindowText;
				m_edt_searchBox.TextChanged += new System.EventHandler(OnEdtTextChanged);
			}
		}

		private void DoOnEdtTextChanged()
		{
			// Every keyword edit reapplies the full row filter.
			DoOnRowFilterChanged();
		}
	}
}
