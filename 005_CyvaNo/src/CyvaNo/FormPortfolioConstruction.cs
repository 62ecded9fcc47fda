/*
 * Hosts a portfolio construction screen where a grid holds one row per instrument with columns for
 * asset-type indicator, three weight sets and transaction costs, beside start/end date combos, a
 * base currency list, a nominal/real toggle and three portfolio name boxes. Each handler passes
 * the new value to the HelperPortfolioConstruction singleton and then calls RepopulateForm;
 * accepted date edits also raise DocumentObserver.FireOnTimeSeriesDateListChange. The nested
 * BaseModuleFormPortfolioConstruction relays activate, deactivate and report calls into the form,
 * and activation checks the stored dates against BinaryDocumentMirror's reduced date list before
 * redrawing. Static flags on BaseModuleControl and the m_loading_form field stop handlers from
 * re-entering while the form writes to its own controls.
 */
namespace CyvaNo
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using WPAReports;
	using RENDALIN;

	public partial class FormPortfolioConstruction: System.Windows.Forms.Form
	{
		private Janus.Windows.GridEX.GridEX m_grd_portfolio_construction;
		private System.Data.DataSet m_dts_portfolio_construction;
		/// <summary>
		/// Table behind the grid: row i is instrument i, and each column position matches a COLUMNS
		/// value, which is how the handlers and FillCalculate index it.
		/// </summary>
		private System.Data.DataTable m_tbl_portfolio_construction;
		private System.Data.DataTable dataTable1;
		private System.Windows.Forms.Label m_lbl_end_date;
		private System.Windows.Forms.Label m_lbl_start_date;
		private System.Windows.Forms.ToolTip m_tip_portfolio_construction;
		private System.Windows.Forms.ComboBox m_cmb_start_date;
		private System.Windows.Forms.ComboBox m_cmb_end_date;
		private System.Windows.Forms.ContextMenu m_ctx_portfolio_construction;
		private System.Windows.Forms.MenuItem mnu_pastey_current;
		private System.Windows.Forms.MenuItem mnu_paste_bench1;
		private System.Windows.Forms.MenuItem mnu_paste_bench2;
		private System.Windows.Forms.MenuItem mnu_copy_table_excel;
		private System.Data.DataColumn m_col_name;
		private System.Data.DataColumn m_col_strategy;
		private System.Data.DataColumn m_col_current;
		private System.Data.DataColumn m_col_benchmark1;
		private System.Data.DataColumn m_col_benchmark2;
		private System.Data.DataColumn m_col_tc;
		private System.Windows.Forms.MenuItem menuItem2;		
		private System.Windows.Forms.ComboBox m_cbx_base_currency;
		private System.Windows.Forms.Label m_lbl_base_currency;
		private Janus.Windows.UI.Dock.UIPanelManager m_pnl_mgr_portfolio_construction;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom_result;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_weights;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_weightsContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_parameters_dates;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_parameters_datesContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_top_parameters_conditioning;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_top_parameters_conditioningContainer;
		private Panel panel1;
		private Panel panel2;
		/// <summary>
		/// Its Checked state is passed to SetRealReturns whenever it changes.
		/// </summary>
		private Janus.Windows.EditControls.UICheckBox m_ckb_nominal_real;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_top_right;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_info;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_infoContainer;
		private Label m_lbl_info;
		private Panel m_pnl_in_info;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_portfolio1Name;
		private Label m_lbl_portfolio1;
		private Label m_lbl_portfolio3;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_portfolio3Name;
		private Label m_lbl_portfolio2;
		private Janus.Windows.GridEX.EditControls.EditBox m_edt_portfolio2Name;
		private System.ComponentModel.IContainer components;

		public FormPortfolioConstruction()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// With KeyPreview set, the form sees key events before the focused control does.
			this.KeyPreview = true;

			CustomInit();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Grid column 4 is the column whose caption UpdateGUIPortfolioNames takes from portfolio
		/// name 3, so this shows the third portfolio's column.
		/// </summary>
		protected void UpdateLicenseInformation()
		{
			// Activate the new indicator column in the Zenrifen version of the code
			m_grd_portfolio_construction.RootTable.Columns[4].Visible = true;
		}

		protected void ClearForm()
		{
		}

		protected void DoOnActivate()
		{
			// The internal state of the date list can change at any
			// time so these dates may not be accurate when generated...
			// or so goes the theory...

			ValidateStartEndDates();
			// Runs after date validation, so the redraw uses the corrected dates instead of ones
			// that are no longer in the date list.
			RepopulateForm();
		}

		protected void DoOnDeActivate()
		{
		}

		/// <summary>
		/// Only registers two callbacks on the report, which calls them later; nothing is read from
		/// the form until then.
		/// </summary>
		protected void DoOnGenerateReport(WPAReportsBaseClass rpt)
		{
			WPAReportsBaseClass.OnReportStartHandler start_handler;

			WPAReportsBaseClass.OnDataInitializeHandler handler =
				new WPAReportsBaseClass.OnDataInitializeHandler(this.OnReportDataInitializeHandler);
			rpt.SetOnDataInitializeHandler(handler);

			start_handler =
				new WPAReportsBaseClass.OnReportStartHandler(this.OnReportStartHandler);
			rpt.SetOnReportStartHandler(start_handler);
		}

		protected void OnReportDataInitializeHandler(WPAReportsBaseClass rpt)
		{
			// The grid's table goes to the report under the name "tbl", and the dates and currency
			// go as the text shown in the combos.
			rpt.AddDataTable("tbl", m_tbl_portfolio_construction);
			
			rpt.SetFieldValue("StartDate", m_cmb_start_date.Text);
			rpt.SetFieldValue("EndDate", m_cmb_end_date.Text);
			rpt.SetFieldValue("BaseCurrency", m_cbx_base_currency.Text);

			//set custom instrument names
			if(BinaryDocumentMirror.Instance().IsCurrentWeightsValid())
			{
				// Name and flag fields are set only for portfolios whose weights are valid; for
				// any other portfolio both fields stay unset, and the flag is never set to false.
				rpt.SetFieldValue("PortfolioName1", HelperPortfolioConstruction.Instance().GetCustomPortfolioName(1));
				rpt.SetFieldValue("isP1Exist", BinaryDocumentMirror.Instance().IsCurrentWeightsValid());
			}
			
			if(BinaryDocumentMirror.Instance().IsBenchmark1Valid())
			{
				rpt.SetFieldValue("PortfolioName2", HelperPortfolioConstruction.Instance().GetCustomPortfolioName(2));
				rpt.SetFieldValue("isP2Exist", BinaryDocumentMirror.Instance().IsBenchmark1Valid());
			}
			if(BinaryDocumentMirror.Instance().IsBenchmark2Valid())
			{
				rpt.SetFieldValue("PortfolioName3", HelperPortfolioConstruction.Instance().GetCustomPortfolioName(3));
				rpt.SetFieldValue("isP3Exist", BinaryDocumentMirror.Instance().IsBenchmark2Valid());
			}
		}

		/// <summary>
		/// Resets any stored start or end date that is missing from the reduced date list, using
		/// the first entry of the list for the start and the last for the end. For example, if the
		/// list starts at its first period and the stored start no longer appears in it, the start
		/// becomes that first period while a valid end is left alone. Returns false and changes
		/// nothing when the list cannot be read.
		/// </summary>
		protected bool ValidateStartEndDates()
		{
			ArrayList date_array = null;
			bool retval = false;
			HelperTimeSeries.TimeSeriesDate date = null;

			if(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref date_array))
			{
				HelperTimeSeries.TimeSeriesDate start_date = date_array[0] as HelperTimeSeries.TimeSeriesDate;
				int size = date_array.Count - 1;
				HelperTimeSeries.TimeSeriesDate end_date = date_array[size] as HelperTimeSeries.TimeSeriesDate;

				// make sure the desired start and end dates are valid
				// if they are not, set the start/end dates to the first/last
				// date in the time series

				if(HelperPortfolioConstruction.Instance().GetStartDate(ref date))
				{
					if(!ValidateDate(date))
					{
						HelperPortfolioConstruction.Instance().SetStartDate(start_date);
					}
				}

				// The same local date is reused here; GetEndDate overwrites it by reference with
				// the stored end date.
				if(HelperPortfolioConstruction.Instance().GetEndDate(ref date))
				{
					if(!ValidateDate(date))
					{
						HelperPortfolioConstruction.Instance().SetEndDate(end_date);
					}
				}

				retval = true;
			}

			return retval;
		}

		/// <summary>
		/// Returns true only when the date is found in the reduced date list; false when it is
		/// absent or when the list cannot be read. The list is read again on each call.
		/// </summary>
		protected bool ValidateDate(HelperTimeSeries.TimeSeriesDate date)
		{
			bool retval = false;
			ArrayList date_array = null;

			if(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref date_array))
			{
				// BinarySearch gives a negative result when there is no match, and it needs the
				// list to be sorted in the order TimeSeriesDate comparisons use.
				retval = (date_array.BinarySearch(date) < 0) ? false : true;
			}

			return retval;
		}

		/// <summary>
		/// Reads the stored dates as strings, rebuilds each one at the document's data frequency
		/// and shows its date string in the combo. When the flag is set, that string is also added
		/// to the combo's items. Always returns true.
		/// </summary>
		protected bool UpdateGuiWithStartEndDates(bool enhance_combobox_flag)
		{
			string date_string = null;
			HelperTimeSeries.TimeSeriesDate date = null;
			if(HelperPortfolioConstruction.Instance().GetStartDate(ref date_string))
			{
				date =
					new HelperTimeSeries.TimeSeriesDate(
					BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency(), 
					date_string);
				if(enhance_combobox_flag)
				{
					m_cmb_start_date.Items.Add(date.GetDateString());
				}
				m_cmb_start_date.Text = date.GetDateString();
			}

			if(HelperPortfolioConstruction.Instance().GetEndDate(ref date_string))
			{
				date =
					new HelperTimeSeries.TimeSeriesDate(
					BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency(), 
					date_string);
				if(enhance_combobox_flag)
				{
					m_cmb_end_date.Items.Add(date.GetDateString());
				}
				m_cmb_end_date.Text = date.GetDateString();
			}

			return true;
		}

		/// <summary>
		/// The shared static flag makes the nested call return at once when this method sets
		/// SelectedIndex itself and the change event fires again.
		/// </summary>
		protected void DoOnBaseCurrencyChange()
		{
			if(!BaseModuleControl.m_currency_initializing)
			{
				// Disable the event handler while the callback is active, the callback can take
				// a while to finish execution depending on the size of the data set being generated
				BaseModuleControl.m_currency_initializing = true;

				// Indexes 0 and 1 both count as no currency chosen: the helper gets an empty base
				// currency and the combo falls back to its placeholder at index 0.
				if (m_cbx_base_currency.SelectedIndex > 1)
				{
					// Get selected currency.
					string sSelected = m_cbx_base_currency.SelectedItem.ToString();
					// Tell the helper class what the selection is.
					HelperPortfolioConstruction.Instance().SetBaseCurrency(sSelected);
				}
				else
				{
					// Force the combo box to have its "Please select a currency" text displayed.
					m_cbx_base_currency.SelectedIndex = 0;
					// Tell the helper class to reset the base currency to unselected.
					HelperPortfolioConstruction.Instance().SetBaseCurrency(string.Empty);
				}

				// Update the current module with the new content shown on the form.
				RepopulateForm();
				// Enable the event handler
				BaseModuleControl.m_currency_initializing = false;
			}
		}

		/// <summary>
		/// Commits both combo values. Because &amp;&amp; short-circuits, the end date is not set
		/// when setting the start fails, and the date-list event fires only when both setters
		/// succeed. RepopulateForm runs either way.
		/// </summary>
		protected void DoOnStartEndDateChange()
		{
			if(!this.m_loading_form)
			{
				if(HelperPortfolioConstruction.Instance().SetStartDate(m_cmb_start_date.Text) &&
					HelperPortfolioConstruction.Instance().SetEndDate(m_cmb_end_date.Text))
				{
					HelperPortfolioConstruction.Instance();
					DocumentObserver.FireOnTimeSeriesDateListChange();
				}
				// The info label is cleared only when neither the start nor the end date is
				// flagged as missing.
				if(!is_start_missing && !is_end_missing)
				{
					Color start_color, end_color;
					start_color = Color.Black;
					end_color = Color.Black;
					UpdateInfoLabel("", start_color);
				}
				RepopulateForm();
			}
		}

		/// <summary>
		/// Accepts typed text only if it exactly matches one of the combo's items; otherwise the
		/// text goes back to the stored value. Writing Text raises TextChanged again, and
		/// m_date_initializing makes that nested call do nothing. The observer event and the redraw
		/// run once, even when both dates changed.
		/// </summary>
		protected void DoOnStartEndDateTextChanged()
		{
			bool changed = false;
			string old_val = null;
			if(!BaseModuleControl.m_date_initializing 
				&& !this.m_loading_form)
			{
				BaseModuleControl.m_date_initializing = true;

				// old_val is reused for both dates; each Get call overwrites it by reference
				// before it is compared.
				if(HelperPortfolioConstruction.Instance().GetStartDate(ref old_val))
				{
					string new_val = m_cmb_start_date.Text;
					if(old_val.CompareTo(new_val) != 0)
					{
						if(m_cmb_start_date.Items.IndexOf(new_val) >= 0)
						{
							HelperPortfolioConstruction.Instance().SetStartDate(m_cmb_start_date.Text);
							changed = true;
						}
						else
						{
							m_cmb_start_date.Text = old_val;
						}
					}
				}
				if(HelperPortfolioConstruction.Instance().GetEndDate(ref old_val))
				{
					string new_val = m_cmb_end_date.Text;
					if(old_val.CompareTo(m_cmb_end_date.Text) != 0 &&
						old_val.CompareTo(new_val) != 0)
					{
						if(m_cmb_end_date.Items.IndexOf(new_val) >= 0)
						{
							HelperPortfolioConstruction.Instance().SetEndDate(m_cmb_end_date.Text);
							changed = true;
						}
						else
						{
							m_cmb_end_date.Text = old_val;
						}
					}
				}

				if(changed)
				{
					HelperPortfolioConstruction.Instance();
					DocumentObserver.FireOnTimeSeriesDateListChange();
					RepopulateForm();
				}

				BaseModuleControl.m_date_initializing = false;
			}
		}

		/// <summary>
		/// Static, so every instance of the form shares this one wrapper reference.
		/// </summary>
		public static FormPortfolioConstruction.BaseModuleFormPortfolioConstruction m_bm_form_portfolio_construction = null;

		public Hashtable m_column_hash_table;
		public unsafe mwArray* m_doc_output;

		public Janus.Windows.GridEX.GridEXValueListItemCollection m_name_values;

		/// <summary>
		/// While m_loading_form is true, the date and portfolio-name handlers skip their updates so
		/// that filling controls does not write back to the helper.
		/// </summary>
		public bool m_init_asset_type_indicator;
		public bool m_loading_form;
		public int m_report_counter;
		/// <summary>
		/// Read by DoOnStartEndDateChange to decide whether the info label may be cleared.
		/// </summary>
		public bool is_start_missing;
		public bool is_end_missing;
		/// <summary>
		/// Holds the info label text while a portfolio name box has focus, so
		/// DoOnPortfolioNameLeave can restore it.
		/// </summary>
		public String m_infoLabel;
	
		protected void UpdateInfoLabel(String txt, Color color) 
		{ 
			m_lbl_info.Text = txt; 
			m_lbl_info.ForeColor = color; 
		}

		protected void DoOnInstrumentTypeChange()
		{
		}

		/// <summary>
		/// Values are the positions of the data columns and are compared with each grid column's
		/// Tag in OnWeightsChanged; COUNT is the number of data columns, 6. CURRENT, BENCHMARK1 and
		/// BENCHMARK2 are 2, 3 and 4, the grid columns renamed in UpdateGUIPortfolioNames.
		/// </summary>
		public enum COLUMNS
		{
			NAME,
			STRATEGY,
			CURRENT,
			BENCHMARK1,
			BENCHMARK2,
			TRANSACTIONCOST,
			COUNT
		};
	
		/// <summary>
		/// Table rows start at 0 and helper instrument indexes start at 1, so row i gets the
		/// indicator for instrument i + 1. The table must have at least GetNumInstruments rows.
		/// </summary>
		protected void InitializeInstrumentTypeColumn()
		{
			int num_instruments = DocumentNavigation.GetNumInstruments();

			for(int i = 0; i < num_instruments; i ++)
			{
				int index = i + 1;
				m_tbl_portfolio_construction.Rows[i][(int) COLUMNS.STRATEGY] =
					HelperPortfolioConstruction.Instance().GetAssetTypeIndicator(index);
			}
		}

		/// <summary>
		/// Copies one grid column into the native array as doubles. The values go through an
		/// unmanaged buffer of num_instruments doubles (8 bytes each) before
		/// array_ref_set_numeric_mxDouble writes them into calc_weights. A return of -1 from that
		/// call raises ApplicationException("set").
		/// </summary>
		protected unsafe void FillCalculate(mwArray* calc_weights, COLUMNS type)
		{
			string tmp;
			int i;
			int num_instruments;
			double *data_ptr;

			num_instruments = DocumentNavigation.GetNumInstruments();
			data_ptr = (double*) System.Runtime.InteropServices.Marshal.AllocHGlobal(num_instruments * sizeof(double)).ToPointer();
			for(i = 0; i < num_instruments; i ++)
			{
				tmp = m_tbl_portfolio_construction.Rows[i][(int) type].ToString();
				tmp.Trim();
				if(tmp.Length > 0)
				{
					double val = 0.0;
					try
					{
						val = System.Convert.ToDouble(tmp);
					}
					catch(System.Exception)
					{
						val = 0.0;
					}
					data_ptr[i] = val;
				}
				else
				{
					data_ptr[i] = 0.0;
				}
			}
			if(Library.NativeMethods.array_ref_set_numeric_mxDouble(calc_weights->m_pr, data_ptr, num_instruments) == -1)
			{
				ApplicationException e = new ApplicationException("set");
				throw(e);
			}
			System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(data_ptr));
		}

		/// <summary>
		/// The checkbox state is stored before the redraw, so RepopulateForm uses the new
		/// nominal/real setting.
		/// </summary>
		protected void DoOnRealReturnsChanged()
		{
			HelperPortfolioConstruction.Instance().SetRealReturns(
				m_ckb_nominal_real.Checked);
			RepopulateForm();
		}

		protected void DoOnContextMenuPopup(object sender, System.EventArgs e)
		{
		}

		public virtual void OnFormActivate()
		{
			DoOnActivate();
		}

		public virtual void OnFormDeActivate()
		{
			DoOnDeActivate();
		}
		public virtual void OnGenerateReport(WPAReportsBaseClass rpt)
		{
			DoOnGenerateReport(rpt);
		}

		// this class is provided to scope the events
		public class BaseModuleFormPortfolioConstruction: BaseModuleControl
		{
			public FormPortfolioConstruction m_form_portfolio_construction;
			
			public BaseModuleFormPortfolioConstruction(FormPortfolioConstruction form)
				:base(form)
			{
				m_form_portfolio_construction = form;
			}
			
			public override void OnFormActivate()
			{
				m_form_portfolio_construction.OnFormActivate();
			}
			
			public override void OnFormDeActivate()
			{
				m_form_portfolio_construction.OnFormDeActivate();
			}
			
			public override void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
			{
				m_form_portfolio_construction.OnGenerateReport(rpt);
			}
		}

		/// <summary>
		/// Name 1 is stored only when it is non-empty. Names 2 and 3 are stored whenever Text is
		/// not null, and empty text counts. Grid captions are refreshed even while the form is
		/// loading.
		/// </summary>
		protected void DoOnPortfolioNameChanged()
		{
			if(!this.m_loading_form)
			{
				if(m_edt_portfolio1Name.Text.Length > 0)
				{
					HelperPortfolioConstruction.Instance().SetCustomPortfolioName(1, m_edt_portfolio1Name.Text);
				}
				if(m_edt_portfolio2Name.Text != null)
				{
					HelperPortfolioConstruction.Instance().SetCustomPortfolioName(2, m_edt_portfolio2Name.Text);
				}
				if(m_edt_portfolio3Name.Text != null)
				{
					HelperPortfolioConstruction.Instance().SetCustomPortfolioName(3, m_edt_portfolio3Name.Text);
				}
			}
			UpdateGUIPortfolioNames();
		}

		protected void DoOnPortfolioNameEnter(object sender)
		{
			Janus.Windows.GridEX.EditControls.EditBox edt = sender as Janus.Windows.GridEX.EditControls.EditBox;
			String toolTip = null;
			//this must be cached so it is restored on exit
			m_infoLabel = m_lbl_info.Text;

			// The edit box's Tag picks the hint: 1, 2 or 3. Any other tag leaves toolTip null,
			// which clears the label.
			int tag = System.Convert.ToInt32(edt.Tag);

			switch(tag)
			{
				case 1:					
					toolTip = "Transaction costs are relative to Portfolio 1";
				break;

				case 2:
					toolTip = "Tracking error and relative return statistics are based on Portfolio 2";
				break;

				case 3:
					toolTip = "Second tracking error and relative return statistics are based on Portfolio 3";
				break;
			}

			m_lbl_info.Text = toolTip;
		}

		/// <summary>
		/// Restores the saved info text. If a name box was left empty, it fills in a default name
		/// and stores it, so each column keeps a caption.
		/// </summary>
		protected void DoOnPortfolioNameLeave()
		{
			m_lbl_info.Text = m_infoLabel;

			if(!this.m_loading_form)
			{
				if(m_edt_portfolio1Name.Text.Length <= 0)
				{
					m_edt_portfolio1Name.Text = "Current";
					HelperPortfolioConstruction.Instance().SetCustomPortfolioName(1, m_edt_portfolio1Name.Text);
				}
				if(m_edt_portfolio2Name.Text.Length <= 0)
				{
					m_edt_portfolio2Name.Text = "Benchmark";
					HelperPortfolioConstruction.Instance().SetCustomPortfolioName(2, m_edt_portfolio2Name.Text);
				}
				if(m_edt_portfolio3Name.Text.Length <= 0)
				{
					m_edt_portfolio3Name.Text = "Benchmark 2";
					HelperPortfolioConstruction.Instance().SetCustomPortfolioName(3, m_edt_portfolio3Name.Text);
				}
			}
			UpdateGUIPortfolioNames();
		}

		/// <summary>
		/// Grid columns 2, 3 and 4 hold the CURRENT, BENCHMARK1 and BENCHMARK2 weights, in the same
		/// order as portfolio names 1 to 3.
		/// </summary>
		protected void UpdateGUIPortfolioNames()
		{
			m_grd_portfolio_construction.RootTable.Columns[2].Caption = HelperPortfolioConstruction.Instance().GetCustomPortfolioName(1);
			m_grd_portfolio_construction.RootTable.Columns[3].Caption = HelperPortfolioConstruction.Instance().GetCustomPortfolioName(2);
			m_grd_portfolio_construction.RootTable.Columns[4].Caption = HelperPortfolioConstruction.Instance().GetCustomPortfolioName(3);
		}

		/// <summary>
		/// Runs the same date validation and redraw that activating the form does.
		/// </summary>
		private void m_btn_test_Click(object sender, System.EventArgs e)
		{
			DoOnActivate();
		}

		/// <summary>
		/// Converts the Tag of the column being edited with Convert.ToInt16 and sends it to the
		/// handler for that COLUMNS value. NAME and any tag not listed do nothing.
		/// </summary>
		private void OnWeightsChanged(object sender, System.EventArgs e)
		{
			switch(System.Convert.ToInt16(m_grd_portfolio_construction.CurrentColumn.Tag.ToString()))
			{
				case (int) FormPortfolioConstruction.COLUMNS.STRATEGY:
				DoOnAssetTypeIndicatorChange();
				break;

				case (int) FormPortfolioConstruction.COLUMNS.CURRENT:
				DoOnCurrentWeightsChange();
				break;

				case (int) FormPortfolioConstruction.COLUMNS.BENCHMARK1:
				DoOnBenchmark1WeightsChange();
				break;

				case (int) FormPortfolioConstruction.COLUMNS.BENCHMARK2:
				DoOnBenchmark2WeightsChange();
				break;

				case (int) FormPortfolioConstruction.COLUMNS.TRANSACTIONCOST:
				DoOnTransactionCostChange();
				break;
			}
		}

		/// <summary>
		/// Commits the pending cell edit in the grid to its data before later handlers read the
		/// table.
		/// </summary>
		private void OnCellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			m_grd_portfolio_construction.UpdateData();
		}

		private void OnStartEndDateChange(object sender, System.EventArgs e)
		
		{
			DoOnStartEndDateChange();
		}

		private void OnEndDateTextChanged(object sender, System.EventArgs e)
		
		{
			DoOnStartEndDateTextChanged();
		}
		private void OnContextMenuPopup(object sender, System.EventArgs e)
		{
			DoOnContextMenuPopup(sender, e);
		}

		private void OnCopyTableToExcel(object sender, System.EventArgs e)
		{
			JanusUtils.HandleCopyTableClick(m_grd_portfolio_construction, true);
		}

		/// <summary>
		/// The weights handler runs only when HandlePasteClick returns true for the CURRENT column.
		/// </summary>
		private void OnPasteCurrent(object sender, System.EventArgs e)
		{
			if(JanusUtils.HandlePasteClick(
				m_tbl_portfolio_construction, 
				(int) FormPortfolioConstruction.COLUMNS.CURRENT))
				DoOnCurrentWeightsChange();
		}

		/// <summary>
		/// Same pattern as OnPasteCurrent, for the BENCHMARK1 column.
		/// </summary>
		private void OnPasteBenchmark1(object sender, System.EventArgs e)
		{
			if(JanusUtils.HandlePasteClick(
				m_tbl_portfolio_construction, 
				(int) FormPortfolioConstruction.COLUMNS.BENCHMARK1)) 
				DoOnBenchmark1WeightsChange();
		}

		private void OnPasteBenchmark2(object sender, System.EventArgs e)
		{
			if(JanusUtils.HandlePasteClick(
				m_tbl_portfolio_construction, 
				(int) FormPortfolioConstruction.COLUMNS.BENCHMARK2)) 
				DoOnBenchmark2WeightsChange();
		}

		/// <summary>
		/// Same pattern, for the TRANSACTIONCOST column and its handler.
		/// </summary>
		private void OnPasteTransactionCosts(object sender, System.EventArgs e)
		{
			if(JanusUtils.HandlePasteClick(
				m_tbl_portfolio_construction, 
				(int) FormPortfolioConstruction.COLUMNS.TRANSACTIONCOST)) 
				DoOnTransactionCostChange();
		}

		/// <summary>
		/// Every base currency change goes through DoOnBaseCurrencyChange, which checks the shared
		/// flag against re-entry.
		/// </summary>
		private void OnSelectedBaseCurrencyChange(object sender, System.EventArgs e)
		{
			DoOnBaseCurrencyChange();
		}

		private void OnRealReturnsChanged(object sender, System.EventArgs e)
		{
			DoOnRealReturnsChanged();
		}

		/// <summary>
		/// The sender is cast to ComboBox, so this handler only makes sense on a combo box's
		/// DrawItem event.
		/// </summary>
		private void OnDateComboDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			DoOnDateComboDrawItem(sender as ComboBox, e);
		}

		/// <summary>
		/// The three text-changed handlers share one method, which reads all three name boxes each
		/// time.
		/// </summary>
		private void OnPortfolio1NameTextChanged(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameChanged();
		}

		private void OnPortfolio2NameTextChanged(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameChanged();
		}

		private void OnPortfolio3NameTextChanged(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameChanged();
		}
	
		private void OnPortfolioNameLeave(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameLeave();
		}

		/// <summary>
		/// Each box passes itself as sender, and its Tag decides the hint that is shown.
		/// </summary>
		private void OnPortfolio1NameEnter(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameEnter(sender);
		}
		private void OnPortfolio2NameEnter(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameEnter(sender);
		}
		private void OnPortfolio3NameEnter(object sender, System.EventArgs e)
		{
			DoOnPortfolioNameEnter(sender);
		}
}
}
