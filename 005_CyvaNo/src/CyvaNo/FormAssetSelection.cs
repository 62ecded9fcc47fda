/*
 * Lets the user build a list of selected time series from two source grids, one for Zenrifen
 * series and one for custom series, into the selected-assets table m_tbl_selected. Both source
 * views share one row-filter string built from the search controls. Double-clicking a source row,
 * or dragging it onto the selected grid, runs DoOnRowDoubleClicked, which adds the row and marks
 * the document as changed. Column 7 of the selected table holds display order, and the move
 * buttons swap it between neighbours. Activation refreshes the licence mode and repopulates the
 * form, and deactivation hands the table to HelperAssetSelection and notifies three downstream
 * forms.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;

namespace CyvaNo
{
	public partial class FormAssetSelection : System.Windows.Forms.Form
	{
		/// <summary>
		/// Must be assigned before Instance() is called, because Instance() reads the form through
		/// this field without a null check.
		/// </summary>
		public static BaseModuleFormAssetSelection m_bm_form_asset_selection = null;
		/// <summary>
		/// Filtered view behind the Zenrifen grid. It receives the same RowFilter string as
		/// m_dtv_prop, so both source grids show the same filter criteria.
		/// </summary>
		private System.Data.DataView m_dtv_zenrifen;
		private System.Data.DataView m_dtv_prop;
		private System.Data.DataSet m_dts_selected;
		/// <summary>
		/// Selected assets, addressed by column index: 0 series name, 1 display name, 3 type, 4
		/// series type, 5 status text, 6 is compared as frequency, 7 display order, 8 flag, 9
		/// duplicate id.
		/// </summary>
		private System.Data.DataTable m_tbl_selected;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Data.DataColumn dataColumn7;
		private System.Data.DataColumn dataColumn8;
		private Janus.Windows.GridEX.GridEX m_grd_selected_no_dv;
		private System.Windows.Forms.Button m_btn_move_down;
		private System.Windows.Forms.Button m_btn_move_up;
		private System.Windows.Forms.ComboBox m_cmb_asset_class;
		private System.Windows.Forms.ComboBox m_cmb_country;
		private System.Windows.Forms.ComboBox m_cmb_data_frequency;
		private System.Windows.Forms.ComboBox m_cmb_currency;
		private System.Windows.Forms.ComboBox m_cmb_country_block;
		private System.Windows.Forms.ComboBox m_cmb_currency_block;
		private Janus.Windows.GridEX.GridEX m_grd_zenrifen;
		private Janus.Windows.GridEX.GridEX m_grd_prop;
		private System.Windows.Forms.Splitter m_spl_horizontal;
		private System.Windows.Forms.ToolTip m_tip_asset_selection;
        private System.Windows.Forms.ContextMenu m_ctx_asset_selection;
        private MenuItem menuItem1;
        private System.Data.DataColumn dataColumn9;
        private MenuItem m_mnu_paste_display_names;
        private Janus.Windows.UI.Dock.UIPanelManager m_pnl_mgr_asset_selection;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_result;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl__top_tab_database;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_tab_zenrifen;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_tab_zenrifenContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_tab_custom;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_tab_customContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_current_portfolio;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_current_portfolioContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_top_filter;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_filterContainer;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private System.Data.DataColumn dataColumn10;
        private Panel m_pnl_line;
        private Janus.Windows.GridEX.EditControls.EditBox m_edt_searchBox;
        private System.ComponentModel.IContainer components;
        private Matricies m_dts_ts_temp;
        private System.Xml.XmlDataDocument m_xml_data_doc_ts_temp;
        /// <summary>
        /// Set on each activation from two licence features. When true, adding a row skips setting
        /// the selected attribute in HelperAssetSelection.
        /// </summary>
        private bool m_is_wfp_or_admin_mode;
        /// <summary>
        /// Drag state recorded on mouse down: the grid position under the cursor, which is also the
        /// drag payload.
        /// </summary>
        private int m_source_index;
        /// <summary>
        /// The grid where the drag started. Drop handlers compare against it to ignore drops back
        /// onto the same grid.
        /// </summary>
        private object m_source;
        /// <summary>
        /// Static, so all instances of the form share it. It holds the rows that were selected when
        /// the mouse went down, and each drop handler replays them.
        /// </summary>
        private static ArrayList m_source_objects = new ArrayList();

        public FormAssetSelection()
		{
			InitializeComponent();
			// Runs after InitializeComponent, so every designer-created control already exists
			// when it is called.
			CustomInit();
		}

        #region DISPOSE
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// Components are disposed only on an explicit Dispose, not during finalisation.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion Dispose

        #region License management
        /// <summary>
        /// Only sets the captions of the two source tabs.
        /// </summary>
        private void UpdateLicenseInformation()
		{
            m_pnl_top_tab_zenrifen.Text = "Zenrifen Series";
			m_pnl_top_tab_custom.Text = "Custom Series";
		}

        #endregion License management

        /// <summary>
        /// AddRange appends to the existing items, so calling this twice would duplicate every
        /// entry in the five combo boxes.
        /// </summary>
        private void PopulateSearchFilterComboBoxes()
		{
            m_cmb_asset_class.Items.AddRange(HelperAssetSelection.Instance().GetAssetClassesList().ToArray());
            m_cmb_country.Items.AddRange(HelperAssetSelection.Instance().GetCountriesList().ToArray());
            m_cmb_currency.Items.AddRange(HelperAssetSelection.Instance().GetCurrencyList().ToArray());
            m_cmb_country_block.Items.AddRange(HelperAssetSelection.Instance().GetCountryBlockList().ToArray());
            m_cmb_currency_block.Items.AddRange(HelperAssetSelection.Instance().GetCurrencyBlockList().ToArray());
		}

		private void UpdateSearchFilters()
		{
			// The same filter is applied to both views, so switching tabs keeps the search
			// criteria.
			string filter_string = BuildSearchFilterString();
			m_dtv_zenrifen.RowFilter = filter_string;
			m_dtv_prop.RowFilter = filter_string;
		}

		private void DoOnRowFilterChanged()
		{
			UpdateSearchFilters();
			// Scrolls both grids back to the top, because a shorter filtered result may no longer
			// reach the old first visible row.
			m_grd_prop.FirstRow = 0;
			m_grd_zenrifen.FirstRow = 0;
			return;
		}

		private void DoOnRowDoubleClicked(TIME_SERIES_DATA_SOURCE which, Janus.Windows.GridEX.GridEXRow row)
		{
            // In read-only mode nothing is added, and only an info message is logged.
            if (!BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
			{
				string asset_name = row.Cells["SeriesName"].Text;
				string frequency = m_cmb_data_frequency.Text;
				HelperTimeSeries.TimeSeriesKey key = new HelperTimeSeries.TimeSeriesKey(frequency, which, asset_name);

				if(key != null)
				{
					Matricies.SummaryRow sr = HelperTimeSeries.Instance().GetSummaryRowByTimeSeriesKey(key);
					
					if(sr != null)
					{
						string display_name = asset_name;

						// The display name falls back to the series name. For example, an empty
						// SeriesShortName keeps asset_name, while "ABC" replaces it.
						if(sr.SeriesShortName.Length > 0)
						{
							display_name = sr.SeriesShortName;
						}

						// The selected attribute and the document-changed flag are updated only
						// when AddRowToSelection reports that a row was added.
						if(AddRowToSelection(which, asset_name, display_name, frequency, 0, 0))
						{
                            if (!m_is_wfp_or_admin_mode)
							{
								HelperAssetSelection.Instance().SetSelectedAttributeByAssetIdAndFrequency(true,
								                                                                          which,
								                                                                          asset_name,
								                                                                          frequency);
							}

                            BinaryDocumentMirror.Instance().SetChangesToDocFlag();
							
						}
					}
				}
			}
			else
			{
                RENDALIN.MessageLogger.LogMessage("Info: In read-only mode you cannot add or remove assets", true);
			}
			return;
		}

        /// <summary>
        /// Builds a placeholder row for an instrument whose series was not found. Columns 2 and 6
        /// are not assigned here, and the method always returns true.
        /// </summary>
        private bool AddDummyRowToSelection(Document.InstrumentRow row, int display_order)
		{
            System.Data.DataRow new_row = m_tbl_selected.NewRow();
			new_row[0] = row.m_time_series_name;
			new_row[1] = row.m_name;
			new_row[3] = row.m_type;
			string series_type;
            
			// The series type text records which source the instrument was expected from.
			if(row.m_zenrifen_supplied)
			{
				series_type = "Not found - Zenrifen";
			}
			else
			{
				series_type = "Not found - Custom";
			}

			new_row[4] = series_type;
			new_row[5] = "Not found";
			new_row[7] = display_order;
			new_row[8] = true;
            // Column 9 stores whatever duplicate id the helper extracts from the instrument id.
            int duplicate = HelperAssetSelection.Instance().ExtractDuplicateAssetId(row.m_instrument_id);
            new_row[9] = duplicate;
		
			m_tbl_selected.Rows.Add(new_row);

			return true;
		}

		private void DoOnBtnMoveUp()
		{
			m_grd_selected_no_dv.Focus();

			// Works only when exactly one row is selected. With zero or several rows, nothing
			// happens.
			int number_of_selected_rows = m_grd_selected_no_dv.SelectedItems.Count;

			if(number_of_selected_rows == 1)
			{
				int selected_pos = m_grd_selected_no_dv.SelectedItems[0].Position;

				// The top row cannot move up.
				if(selected_pos != 0)
				{
					// Grid positions can differ from DataTable indices, so each grid row is mapped
					// to its table row through RowIndex.
					int datatable_index_of_selected_row = m_grd_selected_no_dv.GetRow(selected_pos).RowIndex;
					int datatable_index_of_selected_row_minus_one = m_grd_selected_no_dv.GetRow(selected_pos - 1).RowIndex;
				
					System.Data.DataRow row_selected = m_tbl_selected.Rows[datatable_index_of_selected_row];
					System.Data.DataRow row_selected_minus_one = m_tbl_selected.Rows[datatable_index_of_selected_row_minus_one];

					// The order values assume order equals position plus one. For example, with
					// the selection at position 2, it gets 2 and the row above gets 3, and the
					// cursor then moves to position 1.
					row_selected[7] = selected_pos;
					int one_int = selected_pos + 1;
					
					row_selected_minus_one[7] = one_int;
					
					m_grd_selected_no_dv.Refresh();
					m_grd_selected_no_dv.Row = selected_pos - 1;
				}
			}

			return;
		}

		private void DoOnBtnMoveDown()
		{
			m_grd_selected_no_dv.Focus();

			int number_of_selected_rows = m_grd_selected_no_dv.SelectedItems.Count;
					
			if(number_of_selected_rows == 1)
			{
				int selected_pos = m_grd_selected_no_dv.SelectedItems[0].Position;

				// The last row cannot move down.
				if(selected_pos != m_grd_selected_no_dv.GetRows().Length - 1)
				{
					int datatable_index_of_selected_row = m_grd_selected_no_dv.GetRow(selected_pos).RowIndex;
					int datatable_index_of_selected_row_plus_one = m_grd_selected_no_dv.GetRow(selected_pos + 1).RowIndex;
				
					System.Data.DataRow row_selected = m_tbl_selected.Rows[datatable_index_of_selected_row];
					System.Data.DataRow row_selected_plus_one = m_tbl_selected.Rows[datatable_index_of_selected_row_plus_one];

					// For example, with the selection at position 2, it gets order 4, the row
					// below gets 3, and the cursor moves to position 3.
					int two_int = selected_pos + 2;
					row_selected[7] = two_int;
					int one_int = selected_pos + 1;
					row_selected_plus_one[7] = one_int;
					
					m_grd_selected_no_dv.Refresh();
					m_grd_selected_no_dv.Row = selected_pos + 1;
				}
			}

			return;
		}

		private bool CheckIfSourceRowMatchesFrequency(Matricies.SummaryRow row)
		{
			bool match = true;
            
			// An empty selection accepts any frequency. Otherwise the first selected row's column
			// 6 is compared with the candidate's Frequency using a case-sensitive String.Compare,
			// so "Monthly" and "monthly" do not match.
			if(m_tbl_selected.Rows.Count > 0)
			{
				string frequency = m_tbl_selected.Rows[0][6].ToString();
				string frequency_new = row.Frequency;

                if (String.Compare(frequency, frequency_new) != 0)
                    match = false;
            }

			return match;
		}

		private void DoOnFormActivate()
		{
            // The mode is computed before RepopulateForm, so later adds use the current licence
            // state.
            m_is_wfp_or_admin_mode = AlnoBex.WPALicenseManager.QueryFeatureOKToUse(AlnoBex.WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER) || AlnoBex.WPALicenseManager.QueryFeatureOKToUse(AlnoBex.WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ADMINISTRATOR);
			RepopulateForm();
		}

        private void OnEdtClick(object sender, EventArgs e)
        {
            DoOnEdtClick(sender, e);
        }

        private void OnEdtTextChanged(object sender, System.EventArgs e)
        {
            DoOnEdtTextChanged();
        }

        private void OnEdtLeave(object sender, System.EventArgs e)
        {
            DoOnEdtLeave();
        }

        private void DoOnEdtLeave()
        {
            if (m_edt_searchBox.Text.Trim().Length == 0)
            {
                // The handler is detached while the placeholder text is written, so setting
                // "Keyword search..." does not run the text-changed logic. It is then reattached.
                m_edt_searchBox.TextChanged -= new System.EventHandler(OnEdtTextChanged);
                m_edt_searchBox.Text = "Keyword search...";
                m_edt_searchBox.ForeColor = Color.DarkGray;
                m_edt_searchBox.TextChanged += new System.EventHandler(OnEdtTextChanged);
            }
        }

		/// <summary>
		/// Reaches the form through the base module instead of holding a static reference to the
		/// form itself.
		/// </summary>
		public static FormAssetSelection Instance()
		{
			 return m_bm_form_asset_selection.m_form_asset_selection;
		}

		public void DoOnTimeSeriesChange()
		{
			// The data tables are refreshed first, and then the current filter is reapplied to the
			// views.
			UpdateDataTables();
			UpdateSearchFilters();
		}

		public virtual void OnFormActivate()
		{
			DoOnFormActivate();
		}

		public virtual void OnFormDeactivate()
		{
			DoOnFormDeactivate();
		}

		public void DoOnFormDeactivate()
		{
			// The helper receives the table before DeSelectAllRows runs on it. After that, three
			// downstream forms are notified in a fixed order.
			HelperAssetSelection.Instance().OnAssetSelectionFormDeactivate(m_tbl_selected);
			HelperAssetSelection.Instance().DeSelectAllRows(m_tbl_selected);
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES);
			FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
            FormFlowControlManager.Instance().NotifyActivateForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
		}

        #region "EVENT HANDLERS"

        private void OnRowFilterChanged(object sender, EventArgs e)
        {
            DoOnRowFilterChanged();
        }

        /// <summary>
        /// Both source grids share DoOnRowDoubleClicked and differ only in the data source value
        /// they pass.
        /// </summary>
        private void OnZenrifenRowDoubleClicked(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
        {
            DoOnRowDoubleClicked(TIME_SERIES_DATA_SOURCE.Zenrifen, e.Row);
        }

        private void OnCustomRowDoubleClicked(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
        {
            DoOnRowDoubleClicked(TIME_SERIES_DATA_SOURCE.Custom, e.Row);
        }

        private void OnSelectedRowDoubleClicked(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
        {
            DoOnSelectedRowDoubleClicked(e.Row);
        }

        private void OnBtnMoveUp(object sender, EventArgs e)
        {
            DoOnBtnMoveUp();
        }

        private void OnBtnMoveDown(object sender, EventArgs e)
        {
            DoOnBtnMoveDown();
        }

        private void OnCopyTableToExcel(object sender, EventArgs e)
        {
            RENDALIN.JanusUtils.HandleCopyTableClick(m_grd_selected_no_dv);
        }

        /// <summary>
        /// Any cell update in the grid wired to this handler marks the document as changed, even
        /// before the edit is committed.
        /// </summary>
        private void OnUpdatingCell(object sender, Janus.Windows.GridEX.UpdatingCellEventArgs e)
        {
            BinaryDocumentMirror.Instance().SetChangesToDocFlag();
        }

        private void OnPasteDisplayNames(object sender, EventArgs e)
        {
            // Passes the selected table and column indices 1 and 7 to the shared paste helper.
            RENDALIN.JanusUtils.HandlePasteTextClick(m_tbl_selected, 1, 7);
        }

        #endregion "EVENT HANDLERS"

        #region "Drag and Drop"
        private void GridMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The row position and the current selection are captured here, before any drag
            // starts, so the drop handlers can use them later.
            Janus.Windows.GridEX.GridEX grid_row = sender as Janus.Windows.GridEX.GridEX;

            m_source = sender;
            m_source_index = grid_row.RowPositionFromPoint(e.X, e.Y);

            m_source_objects.Clear();

            for (int i = 0; i < grid_row.SelectedItems.Count; i++)
            {
                m_source_objects.Add(grid_row.SelectedItems[i].GetRow());
            }
        }

        private void GridMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Janus.Windows.GridEX.GridEX grid_row = sender as Janus.Windows.GridEX.GridEX;

            if (e.Button == MouseButtons.Left)
            {
                // A drag starts only with the left button held and the grid's EditMode set to
                // EditOn. The payload is the int row position.
                if (grid_row.EditMode == Janus.Windows.GridEX.EditMode.EditOn)
                {
                    grid_row.DoDragDrop(m_source_index, DragDropEffects.Move);
                }
            }
        }

        private void GridDragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only int payloads, as produced by GridMouseMove, are accepted as a move.
            if (e.Data.GetDataPresent(typeof(int)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void SelectedDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!sender.Equals(m_source))
            {
                // If the source is neither source grid, which keeps the enum's default value.
                TIME_SERIES_DATA_SOURCE which = default(TIME_SERIES_DATA_SOURCE);

                if (m_source.Equals(m_grd_zenrifen))
                {
                    which = TIME_SERIES_DATA_SOURCE.Zenrifen;
                }
                else if (m_source.Equals(m_grd_prop))
                {
                    which = TIME_SERIES_DATA_SOURCE.Custom;
                }
                                
                IEnumerator grids_enum = m_source_objects.GetEnumerator();
                while (grids_enum.MoveNext())
                {
                    Janus.Windows.GridEX.GridEXRow row = grids_enum.Current as Janus.Windows.GridEX.GridEXRow;
                    
                    // Each recorded row goes through the double-click path, so the read-only
                    // check, summary lookup and change flag apply to every row.
                    DoOnRowDoubleClicked(which, row);
                }
            }
        }

        private void AvailableDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // disallow dropping on the same table
            if (!sender.Equals(m_source))
            {
                // Each recorded row is passed to the same routine as a double-click on the
                // selected grid.
                IEnumerator grids_enum = m_source_objects.GetEnumerator();
                while (grids_enum.MoveNext())
                {
                    Janus.Windows.GridEX.GridEXRow row = grids_enum.Current as Janus.Windows.GridEX.GridEXRow;
                    
                    DoOnSelectedRowDoubleClicked(row);
                }
            }
        }


        #endregion "Drag and Drop"

        /// <summary>
        /// Adapter that lets the module framework drive the form. It forwards the framework's
        /// OnFormDeActivate to the form's OnFormDeactivate.
        /// </summary>
        public class BaseModuleFormAssetSelection : BaseModuleControl
        {
            public FormAssetSelection m_form_asset_selection;

            public BaseModuleFormAssetSelection(FormAssetSelection form) : base(form)
            {
                m_form_asset_selection = form;
            }

            public override void OnFormActivate()
            {
                m_form_asset_selection.OnFormActivate();
            }

            public override void OnFormDeActivate()
            {
                m_form_asset_selection.OnFormDeactivate();
            }
        }

    }
}
