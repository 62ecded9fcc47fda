/*
 * Builds the custom report configuration form and supplies the data of each report section.
 * InitializeComponent creates the data tables, tab panels and grids through small factories and
 * wires the handlers. The three portfolio slots are filled with the portfolios the case can
 * produce, and a pick is stored in the custom report settings unless the form is loading. Each
 * DataInitialize handler reads weights, returns or estimates out of native matrices through
 * ReadMatrix, works out the section's figures into one of the form's tables and passes a copy to
 * the report. ReportStart handlers only post a status message.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Janus.Windows.EditControls;
using VelroRia;

namespace AlnoBex
{
	public partial class FormCustomReportConfig
	{
		#region InitializeComponent
		/// <summary>
		/// Top: the report settings tabs (portfolios, variables, cover logo, templates) beside the
		/// information panels; bottom: the available and selected sections and the section
		/// description; the Generate button under them. The tables are named after the column enums.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			// data
			this.m_dts_data = new DataSet("CustomReportData");
			this.m_tbl_templates = new DataTable("Templates");
			this.dataColumn1 = new DataColumn("TEMPLATE", typeof(string));
			this.m_tbl_templates.Columns.Add(this.dataColumn1);
			this.m_tbl_custom_variables = NewTable("CustomVariables", typeof(CUSTOM_VARIABLES_COLUMNS), 2, typeof(string), out this.dataColumn2, out this.dataColumn3);
			this.m_tbl_available_sections = NewTable("AvailableSections", typeof(REPORT_SECTION_TABLE_COLUMNS), 2, typeof(string), out this.dataColumn4, out this.dataColumn5);
			this.m_tbl_report_sections = NewTable("ReportSections", typeof(REPORT_SECTION_TABLE_COLUMNS), 2, typeof(string), out this.dataColumn6, out this.dataColumn7);
			this.dataTable1 = new DataTable("Information");
			this.m_dts_data.Tables.AddRange(new DataTable[] { this.m_tbl_templates, this.m_tbl_custom_variables, this.m_tbl_available_sections, this.m_tbl_report_sections, this.dataTable1 });

			// report tables: the first column holds names or dates, the others numbers
			this.m_dts_report_tables = new DataSet("ReportTables");
			this.m_tbl_var = NewTable("VaR", typeof(EXPOSURE_TO_LOSS_TBL_COLUMNS), 3, typeof(double), out this.dataColumn8, out this.dataColumn9);
			this.dataColumn10 = this.m_tbl_var.Columns[2];
			this.m_tbl_pol = NewTable("POL", typeof(EXPOSURE_TO_LOSS_TBL_COLUMNS), 3, typeof(double), out this.dataColumn11, out this.dataColumn12);
			this.dataColumn13 = this.m_tbl_pol.Columns[2];
			this.m_tbl_allocation = NewTable("Allocation", typeof(ALLOCATION_TABLE_COLUMNS), 4, typeof(double), out this.dataColumn14, out this.dataColumn15);
			this.dataColumn16 = this.m_tbl_allocation.Columns[2];
			this.dataColumn42 = this.m_tbl_allocation.Columns[3];
			this.m_tbl_returnrisk = NewTable("ReturnRisk", typeof(RETURNRISK_TABLE_COLUMNS), 3, typeof(double), out this.dataColumn25, out this.dataColumn26);
			this.dataColumn27 = this.m_tbl_returnrisk.Columns[2];
			this.m_tbl_frontier = NewTable("Frontier", typeof(FRONTIER_TABLE_COLUMNS), 2, typeof(double), out this.dataColumn28, out this.dataColumn29);
			this.m_tbl_frontier.Columns[0].DataType = typeof(double);
			this.m_tbl_cumulativereturns = NewTable("CumulativeReturns", typeof(CUMULGROWTH_TABLE_COLUMNS), 4, typeof(double), out this.dataColumn30, out this.dataColumn31);
			this.dataColumn32 = this.m_tbl_cumulativereturns.Columns[2];
			this.dataColumn33 = this.m_tbl_cumulativereturns.Columns[3];
			this.m_tbl_maxdrawdown = NewTable("MaxDrawdown", typeof(MAXDRAWDOWN_TABLE_COLUMNS), 4, typeof(double), out this.dataColumn34, out this.dataColumn35);
			this.dataColumn36 = this.m_tbl_maxdrawdown.Columns[2];
			this.dataColumn37 = this.m_tbl_maxdrawdown.Columns[3];
			this.dataColumn34.DataType = typeof(double);
			this.dataColumn37.DataType = typeof(string);
			this.m_tbl_trailingreturns = NewTable("TrailingReturns", typeof(TRAILINGRETURNS_TABLE_COLUMNS), 4, typeof(double), out this.dataColumn38, out this.dataColumn39);
			this.dataColumn40 = this.m_tbl_trailingreturns.Columns[2];
			this.dataColumn41 = this.m_tbl_trailingreturns.Columns[3];
			this.m_tbl_wealth_probability = NewTable("WealthProbability", typeof(ALLOCATION_TABLE_COLUMNS), 4, typeof(double), out this.dataColumn17, out this.dataColumn18);
			this.dataColumn19 = this.m_tbl_wealth_probability.Columns[2];
			this.dataColumn20 = this.m_tbl_wealth_probability.Columns[3];
			this.m_tbl_income_probability = NewTable("IncomeProbability", typeof(ALLOCATION_TABLE_COLUMNS), 4, typeof(double), out this.dataColumn21, out this.dataColumn22);
			this.dataColumn23 = this.m_tbl_income_probability.Columns[2];
			this.dataColumn24 = this.m_tbl_income_probability.Columns[3];
			this.m_dts_report_tables.Tables.AddRange(new DataTable[] { this.m_tbl_var, this.m_tbl_pol, this.m_tbl_allocation, this.m_tbl_returnrisk, this.m_tbl_frontier, this.m_tbl_cumulativereturns, this.m_tbl_maxdrawdown, this.m_tbl_trailingreturns, this.m_tbl_wealth_probability, this.m_tbl_income_probability });

			// panels
			this.m_pnl_manager = new UIPanelManager(this.components);
			this.m_pnl_layout = new UIPanelGroup();
			this.m_pnl_main_top = new UIPanelGroup();
			this.m_pnl_top_parameters = new UIPanelGroup();
			this.m_pnl_grp_top_parameters = new UIPanelGroup();
			this.m_pnl_grp_right_top_parameters = new UIPanelGroup();
			this.m_pnl_main_bottom = new UIPanelGroup();
			this.m_pnl_selected_portfolios = NewPanel("Portfolios", out this.m_pnl_selected_portfoliosContainer);
			this.m_pnl_report_variables = NewPanel("Client and Report Information", out this.m_pnl_report_variablesContainer);
			this.m_pnl_coverLogo = NewPanel("Cover Logo", out this.m_pnl_coverLogoContainer);
			this.m_pnl_template_settings = NewPanel("Templates", out this.m_pnl_template_settingsContainer);
			this.m_pnl_information = NewPanel("Information", out this.m_pnl_informationContainer);
			this.m_pnl_info2 = NewPanel("Notes", out this.m_pnl_info2Container);
			this.m_pnl_custominfo = NewPanel("Custom Reports", out this.m_pnl_custominfoContainer);
			this.m_pnl_masterlist = NewPanel("Available Sections", out this.m_pnl_masterlistContainer);
			this.m_pnl_customlist = NewPanel("Report Sections", out this.m_pnl_customlistContainer);
			this.m_pnl_section_parameters = NewPanel("Section", out this.m_pnl_section_parametersContainer);

			// portfolios
			this.m_grp_mandatory_portfolios = new UIGroupBox();
			this.m_grp_portfoliolabels = new UIGroupBox();
			this.m_lbl_portfolio1 = new Label();
			this.m_lbl_portfolio2 = new Label();
			this.m_lbl_portfolio3 = new Label();
			this.m_cbx_portfolio1 = new UIComboBox();
			this.m_cbx_portfolio2 = new UIComboBox();
			this.m_cbx_portfolio3 = new UIComboBox();
			this.m_edt_portfolio1_label = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_edt_portfolio2_label = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_edt_portfolio3_label = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_grp_mandatory_portfolios.Text = "Portfolios";
			this.m_grp_mandatory_portfolios.SetBounds(4, 4, 290, 110);
			this.m_grp_portfoliolabels.Text = "Names in the report";
			this.m_grp_portfoliolabels.SetBounds(300, 4, 220, 110);
			Label[] labels = { this.m_lbl_portfolio1, this.m_lbl_portfolio2, this.m_lbl_portfolio3 };
			UIComboBox[] combos = { this.m_cbx_portfolio1, this.m_cbx_portfolio2, this.m_cbx_portfolio3 };
			Control[] names = { this.m_edt_portfolio1_label, this.m_edt_portfolio2_label, this.m_edt_portfolio3_label };
			for (int i = 0; i < 3; ++i)
			{
				labels[i].Text = String.Format("Portfolio {0}:", i + 1);
				labels[i].SetBounds(8, 22 + 28 * i, 70, 20);
				combos[i].SetBounds(80, 20 + 28 * i, 200, 21);
				names[i].SetBounds(8, 20 + 28 * i, 200, 21);
				names[i].TextChanged += new EventHandler(this.OnPortfolioLabelTextChanged);
				this.m_grp_mandatory_portfolios.Controls.Add(labels[i]);
				this.m_grp_mandatory_portfolios.Controls.Add(combos[i]);
				this.m_grp_portfoliolabels.Controls.Add(names[i]);
			}
			this.m_cbx_portfolio1.SelectedIndexChanged += new EventHandler(this.OnSelectedPortfolio1IndexChanged);
			this.m_cbx_portfolio2.SelectedIndexChanged += new EventHandler(this.OnSelectedPortfolio2IndexChanged);
			this.m_cbx_portfolio3.SelectedIndexChanged += new EventHandler(this.OnSelectedPortfolio3IndexChanged);
			this.m_pnl_selected_portfoliosContainer.Controls.Add(this.m_grp_mandatory_portfolios);
			this.m_pnl_selected_portfoliosContainer.Controls.Add(this.m_grp_portfoliolabels);

			// report variables, page numbers and page size
			this.m_grd_custom_variables = NewGrid("m_grd_custom_variables", this.m_tbl_custom_variables);
			this.m_grd_custom_variables.AllowUserToAddRows = true;
			this.m_grd_custom_variables.AllowUserToDeleteRows = true;
			this.m_grd_custom_variables.RecordUpdated += new EventHandler(this.OnCustomVariableRecordUpdated);
			this.m_grd_custom_variables.UserDeletedRow += new DataGridViewRowEventHandler(this.OnCustomVariableRecordUpdated);
			this.m_chk_showPageNumbers = new UICheckBox();
			this.m_chk_showPageNumbers.Text = "Show page numbers";
			this.m_chk_showPageNumbers.Dock = DockStyle.Bottom;
			this.m_chk_showPageNumbers.CheckedChanged += new EventHandler(this.OnPrintPageNumbersCheckedChanged);
			this.m_cbx_pageSize = new UIComboBox();
			this.m_cbx_pageSize.Dock = DockStyle.Bottom;
			this.m_cbx_pageSize.Items.Add("Letter", "Letter");
			this.m_cbx_pageSize.Items.Add("A4", "A4");
			this.m_cbx_pageSize.SelectedIndexChanged += new EventHandler(this.OnPageSizeSelectedItemChanged);
			this.m_pnl_report_variablesContainer.Controls.Add(this.m_grd_custom_variables);
			this.m_pnl_report_variablesContainer.Controls.Add(this.m_chk_showPageNumbers);
			this.m_pnl_report_variablesContainer.Controls.Add(this.m_cbx_pageSize);

			// cover logo
			this.m_lbl_customLogo = new Label();
			this.m_lbl_customLogo.Text = "Logo file:";
			this.m_lbl_customLogo.SetBounds(8, 10, 70, 20);
			this.m_edt_logoPath = new Janus.Windows.GridEX.EditControls.EditBox();
			this.m_edt_logoPath.SetBounds(80, 8, 330, 21);
			this.m_edt_logoPath.Click += new EventHandler(this.OnLogoPathClick);
			this.m_edt_logoPath.TextChanged += new EventHandler(this.OnLogoPathTextChanged);
			this.m_btn_loadImage = new Button();
			this.m_btn_loadImage.Text = "...";
			this.m_btn_loadImage.SetBounds(414, 7, 30, 23);
			this.m_btn_loadImage.Click += new EventHandler(this.OnButtonLoadImageClick);
			this.m_dlg_openFile = new OpenFileDialog();
			this.m_pnl_coverLogoContainer.Controls.AddRange(new Control[] { this.m_lbl_customLogo, this.m_edt_logoPath, this.m_btn_loadImage });

			// templates and information
			this.m_grd_templates = NewGrid("m_grd_templates", this.m_tbl_templates);
			this.m_pnl_template_settingsContainer.Controls.Add(this.m_grd_templates);
			this.m_pnl_in_info = new Panel();
			this.m_pnl_in_info.Dock = DockStyle.Fill;
			this.m_pnl_informationContainer.Controls.Add(this.m_pnl_in_info);

			// sections
			this.m_grd_available_sections = NewGrid("m_grd_available_sections", this.m_tbl_available_sections);
			this.m_grd_report_sections = NewGrid("m_grd_report_sections", this.m_tbl_report_sections);
			Janus.Windows.GridEX.GridEX[] section_grids = { this.m_grd_available_sections, this.m_grd_report_sections };
			foreach (Janus.Windows.GridEX.GridEX grd in section_grids)
			{
				grd.ReadOnly = true;
				grd.AllowDrop = true;
				grd.Columns[(int)REPORT_SECTION_TABLE_COLUMNS.VALUES].Visible = false;
				grd.Columns[(int)REPORT_SECTION_TABLE_COLUMNS.SECTIONS].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			this.m_grd_available_sections.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.OnAvailableSectionsGrdRowDoubleClick);
			this.m_grd_available_sections.MouseDown += new MouseEventHandler(this.OnAvailableSectionsGridMouseDown);
			this.m_grd_available_sections.MouseMove += new MouseEventHandler(this.OnAvailableSectionsGridMouseMove);
			this.m_grd_available_sections.DragDrop += new DragEventHandler(this.OnAvailableSectionsGrdDragDrop);
			this.m_grd_available_sections.DragOver += new DragEventHandler(this.OnAvailableSectionsGrdDragOver);
			this.m_grd_available_sections.SelectionChanged += new EventHandler(this.OnAvailableSectionsGrdRowSelectionChanged);
			this.m_grd_report_sections.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.OnSelectedSectionsGrdRowDoubleClick);
			this.m_grd_report_sections.MouseDown += new MouseEventHandler(this.OnReportSectionsGrdMouseDown);
			this.m_grd_report_sections.MouseMove += new MouseEventHandler(this.OnReportSectionsGrdMouseMove);
			this.m_grd_report_sections.DragDrop += new DragEventHandler(this.OnSelectedReportSectionDragDrop);
			this.m_grd_report_sections.DragOver += new DragEventHandler(this.OnSelectedReportSectionDragOver);
			this.m_grd_report_sections.SelectionChanged += new EventHandler(this.OnReportSectionsGrdRowSelectionChanged);
			this.m_pnl_masterlistContainer.Controls.Add(this.m_grd_available_sections);
			this.m_pnl_customlistContainer.Controls.Add(this.m_grd_report_sections);

			// section description
			this.m_tab_section_parameters = new Janus.Windows.UI.Tab.UITab();
			this.m_tab_pg_introduction = new Janus.Windows.UI.Tab.UITabPage();
			this.m_lbl_title = new Label();
			this.m_lbl_text = new Label();
			this.m_pbx_customLogo = new PictureBox();
			this.m_tab_section_parameters.Dock = DockStyle.Fill;
			this.m_tab_pg_introduction.Text = "Description";
			this.m_lbl_title.Font = new Font(this.Font, FontStyle.Bold);
			this.m_lbl_title.Dock = DockStyle.Top;
			this.m_lbl_title.Height = 24;
			this.m_lbl_text.Dock = DockStyle.Fill;
			this.m_pbx_customLogo.Dock = DockStyle.Bottom;
			this.m_pbx_customLogo.SizeMode = PictureBoxSizeMode.Zoom;
			this.m_tab_pg_introduction.Controls.Add(this.m_lbl_text);
			this.m_tab_pg_introduction.Controls.Add(this.m_lbl_title);
			this.m_tab_pg_introduction.Controls.Add(this.m_pbx_customLogo);
			this.m_tab_section_parameters.TabPages.Add(this.m_tab_pg_introduction);
			this.m_pnl_section_parametersContainer.Controls.Add(this.m_tab_section_parameters);

			// buttons
			this.m_pnl_settings_buttons = new Panel();
			this.m_btn_generate = new UIButton();
			this.m_btn_new_settings = new UIButton();
			this.m_btn_remove_settings = new UIButton();
			this.m_btn_generate.Text = "Generate";
			this.m_btn_generate.SetBounds(8, 6, 90, 26);
			this.m_btn_generate.Click += new EventHandler(this.OnGenerateButtonClick);
			this.m_btn_new_settings.Visible = false;
			this.m_btn_remove_settings.Visible = false;
			this.m_pnl_settings_buttons.Dock = DockStyle.Bottom;
			this.m_pnl_settings_buttons.Height = 38;
			this.m_pnl_settings_buttons.Controls.AddRange(new Control[] { this.m_btn_generate, this.m_btn_new_settings, this.m_btn_remove_settings });

			// layout
			this.m_pnl_grp_top_parameters.GroupStyle = PanelGroupStyle.Tab;
			this.m_pnl_grp_top_parameters.Size = new Size(540, 200);
			this.m_pnl_grp_top_parameters.Panels.Add(this.m_pnl_selected_portfolios);
			this.m_pnl_grp_top_parameters.Panels.Add(this.m_pnl_report_variables);
			this.m_pnl_grp_top_parameters.Panels.Add(this.m_pnl_coverLogo);
			this.m_pnl_grp_top_parameters.Panels.Add(this.m_pnl_template_settings);
			this.m_pnl_template_settings.Closed = true;
			this.m_pnl_grp_right_top_parameters.GroupStyle = PanelGroupStyle.Tab;
			this.m_pnl_grp_right_top_parameters.Panels.Add(this.m_pnl_information);
			this.m_pnl_grp_right_top_parameters.Panels.Add(this.m_pnl_info2);
			this.m_pnl_grp_right_top_parameters.Panels.Add(this.m_pnl_custominfo);
			this.m_pnl_top_parameters.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_top_parameters.Panels.Add(this.m_pnl_grp_top_parameters);
			this.m_pnl_top_parameters.Panels.Add(this.m_pnl_grp_right_top_parameters);
			this.m_pnl_main_top.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_main_top.Size = new Size(800, 200);
			this.m_pnl_main_top.Panels.Add(this.m_pnl_top_parameters);
			this.m_pnl_masterlist.Size = new Size(260, 300);
			this.m_pnl_customlist.Size = new Size(260, 300);
			this.m_pnl_main_bottom.GroupStyle = PanelGroupStyle.VerticalTiles;
			this.m_pnl_main_bottom.Panels.Add(this.m_pnl_masterlist);
			this.m_pnl_main_bottom.Panels.Add(this.m_pnl_customlist);
			this.m_pnl_main_bottom.Panels.Add(this.m_pnl_section_parameters);
			this.m_pnl_layout.GroupStyle = PanelGroupStyle.HorizontalTiles;
			this.m_pnl_layout.Panels.Add(this.m_pnl_main_top);
			this.m_pnl_layout.Panels.Add(this.m_pnl_main_bottom);

			this.ClientSize = new Size(800, 560);
			this.Controls.Add(this.m_pnl_settings_buttons);
			this.m_pnl_manager.ContainerControl = this;
			this.m_pnl_manager.BeginPanelInfo();
			this.m_pnl_manager.Panels.Add(this.m_pnl_layout);
			this.m_pnl_manager.EndPanelInfo();
			this.m_pnl_layout.BringToFront();
			this.Text = "Custom Reports";
		}

		/// <summary>
		/// A table with one column per name of the column enum (the first count names); the first
		/// column holds text, the others values of the given type.
		/// </summary>
		private DataTable NewTable(string name, Type columns_enum, int count, Type value_type, out DataColumn first, out DataColumn second)
		{
			DataTable tbl = new DataTable(name);
			for (int i = 0; i < count; ++i)
			{
				// Column i is named after the enum member whose value is i, so a column's index
				// equals that member's value, which the (int)ENUM.X indexing elsewhere relies on.
				// For example count 4 with ALLOCATION_TABLE_COLUMNS makes columns for the values 0
				// to 3: the first is a string, the other three are value_type.
				tbl.Columns.Add(Enum.GetName(columns_enum, i), (i == 0) ? typeof(string) : value_type);
			}
			// Needs count of at least 2; every call here passes 2 or more.
			first = tbl.Columns[0];
			second = tbl.Columns[1];
			return tbl;
		}

		private static UIPanel NewPanel(string text, out UIPanelInnerContainer container)
		{
			// Callers add their controls to the returned container, not to the panel.
			UIPanel panel = new UIPanel();
			panel.Text = text;
			container = new UIPanelInnerContainer();
			panel.InnerContainer = container;
			return panel;
		}

		private static Janus.Windows.GridEX.GridEX NewGrid(string name, DataTable tbl)
		{
			Janus.Windows.GridEX.GridEX grd = new Janus.Windows.GridEX.GridEX();
			grd.Name = name;
			grd.Dock = DockStyle.Fill;
			// Turns off generated columns and adds one text column per table column, in table
			// order and bound by name. Grid column i then matches table column i, which the
			// section grids' (int)REPORT_SECTION_TABLE_COLUMNS indexing uses.
			grd.AutoGenerateColumns = false;
			foreach (DataColumn column in tbl.Columns)
			{
				DataGridViewTextBoxColumn grid_column = new DataGridViewTextBoxColumn();
				grid_column.DataPropertyName = column.ColumnName;
				grid_column.HeaderText = column.ColumnName;
				grd.Columns.Add(grid_column);
			}
			// Bound after the columns exist, so binding uses them.
			grd.DataSource = tbl;
			return grd;
		}
		#endregion

		#region Selected portfolios
		/// <summary>
		/// Fills the three portfolio combos with None and every portfolio the case holds: current,
		/// benchmarks, the optimal portfolio, the optimal portfolios of the increments (by display
		/// order) and the full-scale optimal. An item's value is "Type:display_order".
		/// </summary>
		protected unsafe void InitializeSelectedPortfoliosComboBoxes()
		{
			// The caller's flag is saved and restored rather than cleared. Clearing and refilling
			// the combos changes their selection, and DoOnSelectedPortfolioChanged ignores those
			// changes while the flag is set, so the stored settings stay as they were.
			bool was_loading = m_is_loading_from_document;
			m_is_loading_from_document = true;
			ArrayList values = new ArrayList();
			ArrayList texts = new ArrayList();
			// None is always item 0, the item SetSelectedPortfolioInComboBox falls back to.
			values.Add(PortfolioItemValue(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None, 0));
			texts.Add(CyvaNo.HelperCustomReportConfig.Instance().GetPortfolioNameFromEnumType(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None, 0));
			// One matrix receives the output of every probe and is released at the end.
			mwArray* weights = mwCommon.CreatePointer();
			CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] fixed_portfolios = {
				CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1,
				CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal, CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale };
			foreach (CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio in fixed_portfolios)
			{
				// A fixed portfolio is listed only when the helper can produce its weights.
				if (CyvaNo.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(weights, portfolio, 0))
				{
					values.Add(PortfolioItemValue(portfolio, 0));
					texts.Add(CyvaNo.HelperCustomReportConfig.Instance().GetPortfolioNameFromEnumType(portfolio, 0));
				}
			}
			// Increments are probed from display order 1 until the first order that fails, so a
			// gap in the orders ends the list.
			for (int order = 1; CyvaNo.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(weights, CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, order); ++order)
			{
				values.Add(PortfolioItemValue(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, order));
				texts.Add(CyvaNo.HelperCustomReportConfig.Instance().GetPortfolioNameFromEnumType(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, order));
			}
			// The native array's reference is released before the unmanaged block holding it is
			// freed.
			Library.NativeMethods.ref_count_obj_release(weights->m_pr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)weights);

			UIComboBox[] combos = { m_cbx_portfolio1, m_cbx_portfolio2, m_cbx_portfolio3 };
			foreach (UIComboBox combo in combos)
			{
				// All three combos get the same items in the same order.
				combo.Items.Clear();
				for (int i = 0; i < values.Count; ++i)
				{
					combo.Items.Add(values[i], (string)texts[i]);
				}
			}
			m_is_loading_from_document = was_loading;
		}

		private static string PortfolioItemValue(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_order)
		{
			// Gives, for example, "OptimalAlternative:2"; DoOnSelectedPortfolioChanged splits this
			// string back at ':'.
			return String.Format("{0}:{1}", portfolio, display_order);
		}

		private UIComboBox GetPortfolioComboBox(int portfolio_number)
		{
			// Any number other than 1 or 2 gives slot 3.
			return (portfolio_number == 1) ? m_cbx_portfolio1 : (portfolio_number == 2) ? m_cbx_portfolio2 : m_cbx_portfolio3;
		}

		/// <summary>
		/// Selects the portfolio in the combo of slot portfolio_number; a portfolio the case no
		/// longer holds selects None.
		/// </summary>
		protected void SetSelectedPortfolioInComboBox(int portfolio_number, CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_order)
		{
			UIComboBox combo = GetPortfolioComboBox(portfolio_number);
			combo.SelectedValue = PortfolioItemValue(portfolio, display_order);
			// If no item has that value, None (index 0) is selected; a combo with no items stays
			// empty.
			if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
			{
				combo.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Stores the portfolio picked in slot portfolio_number in the report settings and names
		/// it in the report after the portfolio.
		/// </summary>
		protected void DoOnSelectedPortfolioChanged(int portfolio_number)
		{
			UIComboBox combo = GetPortfolioComboBox(portfolio_number);
			// Skipped while loading, so filling the combos or restoring a selection does not
			// rewrite the settings or the name boxes.
			if (!m_is_loading_from_document && combo.SelectedItem != null)
			{
				// "OptimalAlternative:2" gives parts[0] = "OptimalAlternative" and display order
				// 2.
				string[] parts = combo.SelectedItem.Value.ToString().Split(':');
				int display_order = Convert.ToInt32(parts[1]);
				CyvaNo.BinaryDocumentMirror.CustomReportSettingsRowStruct settings = CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
				if (portfolio_number == 1)
				{
					settings.m_selected_portfolio1 = parts[0];
					settings.m_selected_portfolio1_display_order = display_order;
					// Sets the report name box to the combo text, which raises
					// OnPortfolioLabelTextChanged.
					m_edt_portfolio1_label.Text = combo.SelectedItem.Text;
				}
				else if (portfolio_number == 2)
				{
					settings.m_selected_portfolio2 = parts[0];
					settings.m_selected_portfolio2_display_order = display_order;
					m_edt_portfolio2_label.Text = combo.SelectedItem.Text;
				}
				else
				{
					settings.m_selected_portfolio3 = parts[0];
					settings.m_selected_portfolio3_display_order = display_order;
					m_edt_portfolio3_label.Text = combo.SelectedItem.Text;
				}
				CyvaNo.BinaryDocumentMirror.Instance().SetChangesToDocFlag();
			}
		}

		/// <summary>
		/// Writes the instrument names and the weights of the portfolio into the allocation table,
		/// in the column of slot portfolio_number; in_dollars turns the weights into amounts of the
		/// portfolio value of the risk analysis. None leaves the column empty.
		/// </summary>
		protected unsafe void PopulateWeightAllocationTable(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_oder, int portfolio_number, bool in_dollars)
		{
			string[] names = CyvaNo.DocumentNavigation.GetInstrumentNames();
			for (int i = 0; i < names.Length; ++i)
			{
				// Instrument i goes to row i + 1 in both the name column and the weight columns,
				// so names and weights line up. Names are written even when the slot is None.
				PopulateDataTableRow(m_tbl_allocation, i + 1, (int)ALLOCATION_TABLE_COLUMNS.NAME, names[i]);
			}
			double[] weights = GetPortfolioWeights(portfolio, display_oder);
			if (weights != null)
			{
				// For example, a weight of 0.25 with a portfolio value of 200000 becomes 50000.
				double scale = in_dollars ? CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioValueFromDocument() : 1.0;
				for (int i = 0; i < weights.Length; ++i)
				{
					// portfolio_number is also the column index, so slots 1 to 3 write columns 1
					// to 3, the columns NewTable typed as double.
					PopulateDataTableRow(m_tbl_allocation, i + 1, portfolio_number, weights[i] * scale);
				}
			}
		}
		#endregion

		#region Portfolio figures
		/// <summary>
		/// The values of a matrix, column by column, and its number of rows; null when it is empty.
		/// </summary>
		private static unsafe double[] ReadMatrix(mwArray* matrix, out int rows)
		{
			rows = 0;
			// An empty matrix gives null with rows left at 0.
			if (Library.NativeMethods.array_ref_is_empty(matrix->m_pr))
			{
				return null;
			}
			// Reads the first two entries of the dimension vector and then releases its handle.
			// For example, a 5 × 3 matrix gives rows = 5 and 15 values.
			int handle = Library.NativeMethods.array_ref_get_dimensions(matrix->m_pr);
			double* dims = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(handle, dims, 2);
			Library.NativeMethods.ref_count_obj_release(handle);
			rows = (int)dims[0];
			double[] values = new double[(int)(dims[0] * dims[1])];
			// Pins the array so the native call writes straight into it. The values are
			// column-major, so element (r, c) is at c * rows + r.
			fixed (double* p = values)
			{
				Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, values.Length);
			}
			return values;
		}

		private unsafe delegate bool MatrixGetter(mwArray* output);

		private static unsafe double[] ReadMatrix(MatrixGetter getter, out int rows)
		{
			// A new matrix is released and freed whether or not the getter succeeds; a getter
			// returning false gives null and 0 rows.
			mwArray* matrix = mwCommon.CreatePointer();
			double[] values = null;
			rows = 0;
			if (getter(matrix))
			{
				values = ReadMatrix(matrix, out rows);
			}
			Library.NativeMethods.ref_count_obj_release(matrix->m_pr);
			System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)matrix);
			return values;
		}

		private unsafe double[] GetPortfolioWeights(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio, int display_order)
		{
			int rows;
			// None has no weights, so no matrix is requested.
			if (portfolio == CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None)
			{
				return null;
			}
			// The anonymous method captures portfolio and display_order; the row count is not
			// used.
			return ReadMatrix(delegate(mwArray* output) { return CyvaNo.HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, portfolio, display_order); }, out rows);
		}

		/// <summary>
		/// The weights of report slot 1 to 3, null for None.
		/// </summary>
		private unsafe double[] GetSelectedPortfolioWeights(int portfolio_number)
		{
			int rows;
			// A None slot gives null, which the return-and-risk callers treat as no row.
			if (CyvaNo.HelperCustomReportConfig.Instance().IsSelectedPortfolioNone(portfolio_number))
			{
				return null;
			}
			return ReadMatrix(delegate(mwArray* output) { return CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioAsMatrix(output, portfolio_number); }, out rows);
		}

		/// <summary>
		/// Expected return and risk of a portfolio from the active estimates: the active return is
		/// the vector of yearly expected returns, the active risk the yearly standard deviations and
		/// the correlation matrix completes the covariance, so risk = sqrt(w' S C S w).
		/// Returns false when the estimates or the weights are missing.
		/// </summary>
		private static bool GetPortfolioReturnRisk(double[] weights, out double expected_return, out double risk)
		{
			return CyvaNo.HelperPortfolioLevelRiskAnalysis.PortfolioReturnAndRisk(weights, out expected_return, out risk);
		}

		/// <summary>
		/// The portfolio names and their presence as report fields: PortfolioName1-3, isP1Exist-isP3Exist.
		/// </summary>
		private void SetPortfolioFields(WPAReports.WPAReportsBaseClass rpt)
		{
			for (int n = 1; n <= 3; ++n)
			{
				// Fields are set for all three slots, even None, so a report can hide a slot whose
				// isPnExist is false.
				rpt.SetFieldValue("PortfolioName" + n, CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioDisplayName(n));
				rpt.SetFieldValue("isP" + n + "Exist", !CyvaNo.HelperCustomReportConfig.Instance().IsSelectedPortfolioNone(n));
			}
		}

		/// <summary>
		/// One row per selected portfolio: its name, expected return and risk.
		/// </summary>
		private void PopulateReturnRiskTable()
		{
			// Cleared first. Rows follow slot order, and a slot without figures is left out, so
			// there can be fewer than three rows.
			m_tbl_returnrisk.Rows.Clear();
			for (int n = 1; n <= 3; ++n)
			{
				double expected_return, risk;
				if (GetPortfolioReturnRisk(GetSelectedPortfolioWeights(n), out expected_return, out risk))
				{
					m_tbl_returnrisk.Rows.Add(new object[] { CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioDisplayName(n), expected_return, risk });
				}
			}
		}

		/// <summary>
		/// Fills an exposure-to-loss table with one row per selected portfolio; var_table chooses
		/// dollar value at risk (at the VaR threshold of the risk analysis settings) over the
		/// probability of the absolute loss. Horizon in years, thresholds as fractions.
		/// </summary>
		private void PopulateExposureToLossTable(DataTable tbl, bool var_table)
		{
			// The settings are read once and used for all three slots.
			double horizon = CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument();
			double value = CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioValueFromDocument();
			double confidence = CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetVaRThresholdFromDocument();
			double loss = CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetAbsLossThresholdFromDocument();
			tbl.Rows.Clear();
			for (int n = 1; n <= 3; ++n)
			{
				double mu, sigma, end, within;
				if (GetPortfolioReturnRisk(GetSelectedPortfolioWeights(n), out mu, out sigma))
				{
					// The measures of the portfolio risk screen (HelperPortfolioLevelRiskAnalysis),
					// at the end of and within the horizon.
					if (var_table)
					{
						// The VaR results are scaled by the portfolio value, while the
						// probabilities of loss below stay as they are.
						end = value * CyvaNo.HelperPortfolioLevelRiskAnalysis.NormalVaR(mu, sigma, horizon, confidence);
						within = value * CyvaNo.HelperPortfolioLevelRiskAnalysis.ContinuousVaR(mu, sigma, horizon, confidence);
					}
					else
					{
						end = CyvaNo.HelperPortfolioLevelRiskAnalysis.NormalPOL(mu, sigma, horizon, loss);
						within = CyvaNo.HelperPortfolioLevelRiskAnalysis.ContinuousPOL(mu, sigma, horizon, loss);
					}
					// Columns in order: name, end of horizon, within horizon.
					tbl.Rows.Add(new object[] { CyvaNo.HelperCustomReportConfig.Instance().GetSelectedPortfolioDisplayName(n), end, within });
				}
			}
		}

		/// <summary>
		/// The periodic returns of the selected portfolios over the selected dates (rows: dates),
		/// from the mirror's returns matrix (dates by instruments); a column is null for None.
		/// </summary>
		private unsafe double[][] GetPortfolioHistoricalReturns(out int periods)
		{
			// The returns are column-major, so instrument i's return in period t is returns[i *
			// periods + t].
			double[] returns = ReadMatrix(delegate(mwArray* output) { return CyvaNo.BinaryDocumentMirror.Instance().GetReturnsMatrix(output); }, out periods);
			double[][] portfolio_returns = new double[3][];
			// Without a returns matrix, all three columns stay null and periods is 0.
			for (int n = 1; n <= 3 && returns != null; ++n)
			{
				double[] weights = GetSelectedPortfolioWeights(n);
				if (weights != null)
				{
					portfolio_returns[n - 1] = new double[periods];
					for (int t = 0; t < periods; ++t)
					{
						for (int i = 0; i < weights.Length; ++i)
						{
							// A weighted sum over instruments: weights (0.6, 0.4) and returns
							// (0.02, -0.01) give 0.012 - 0.004 = 0.008.
							portfolio_returns[n - 1][t] += weights[i] * returns[i * periods + t];
						}
					}
				}
			}
			return portfolio_returns;
		}

		/// <summary>
		/// Return periods in a year of the case's data frequency.
		/// </summary>
		private static int PeriodsPerYear()
		{
			// Daily counts 252 periods a year, and any frequency other than the three listed
			// counts as yearly.
			switch (CyvaNo.BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency())
			{
				case CyvaNo.TIME_SERIES_DATA_FREQUENCY.Daily: return 252;
				case CyvaNo.TIME_SERIES_DATA_FREQUENCY.Monthly: return 12;
				case CyvaNo.TIME_SERIES_DATA_FREQUENCY.Quarterly: return 4;
				default: return 1;
			}
		}

		/// <summary>
		/// The last count returns.
		/// </summary>
		private static double[] Last(double[] returns, int count)
		{
			double[] last = new double[count];
			// Takes the newest count returns from the end; callers check that count does not
			// exceed the length.
			Array.Copy(returns, returns.Length - count, last, 0, count);
			return last;
		}
		#endregion

		#region DataInitialize handlers
		protected void OnInvestmentPolicyStatementDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// The policy statement section gets the cover page data, then the asset allocation
			// data.
			OnCoverPageDataInitializeHandler(rpt);
			OnAssetAllocationDataInitializeHandler(rpt);
		}

		/// <summary>
		/// The allocation of the three portfolios (weights, or dollars for the dollar section) as
		/// "tbl" and their expected return and risk as "tbl2".
		/// </summary>
		protected void OnAssetAllocationDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// Only the ASSET_ALLOCATION_DOLLAR template shows amounts instead of weights.
			bool in_dollars = rpt.GetWPATemplateReportType() == WPAReports.WPAReportsBaseClass.WPATemplateReportType.ASSET_ALLOCATION_DOLLAR;
			CyvaNo.BinaryDocumentMirror.CustomReportSettingsRowStruct settings = CyvaNo.BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			// Cleared once, so the three calls below fill columns 1 to 3 of the same rows.
			m_tbl_allocation.Rows.Clear();
			PopulateWeightAllocationTable(CyvaNo.HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(settings.m_selected_portfolio1), settings.m_selected_portfolio1_display_order, 1, in_dollars);
			PopulateWeightAllocationTable(CyvaNo.HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(settings.m_selected_portfolio2), settings.m_selected_portfolio2_display_order, 2, in_dollars);
			PopulateWeightAllocationTable(CyvaNo.HelperPortfolioAnalysis.Instance().GetPortfolioTypeFromString(settings.m_selected_portfolio3), settings.m_selected_portfolio3_display_order, 3, in_dollars);
			PopulateReturnRiskTable();
			SetPortfolioFields(rpt);
			// The report gets copies because other sections refill these same form tables,
			// m_tbl_returnrisk among them.
			rpt.AddDataTable("tbl", m_tbl_allocation.Copy());
			rpt.AddDataTable("tbl2", m_tbl_returnrisk.Copy());
		}

		protected void OnProbabilityOfLossDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			PopulateExposureToLossTable(m_tbl_pol, false);
			SetPortfolioFields(rpt);
			rpt.SetFieldValue("Horizon", CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument());
			rpt.SetFieldValue("LossThreshold", CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetAbsLossThresholdFromDocument());
			rpt.AddDataTable("tbl", m_tbl_pol.Copy());
		}

		protected void OnValueAtRiskDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			PopulateExposureToLossTable(m_tbl_var, true);
			SetPortfolioFields(rpt);
			rpt.SetFieldValue("Horizon", CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument());
			rpt.SetFieldValue("PortfolioValue", CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioValueFromDocument());
			rpt.SetFieldValue("Confidence", CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().GetVaRThresholdFromDocument());
			rpt.AddDataTable("tbl", m_tbl_var.Copy());
		}

		/// <summary>
		/// Expected return and risk of each instrument, as used throughout the report.
		/// </summary>
		protected unsafe void OnExpectedReturnAndRiskAssumptionsDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			int rows;
			string[] names = CyvaNo.DocumentNavigation.GetInstrumentNames();
			// Both are read as flat vectors indexed by instrument. If either is missing, no rows
			// are added.
			double[] mu = ReadMatrix(delegate(mwArray* output) { return CyvaNo.BinaryDocumentMirror.Instance().GetActiveReturnMatrix(output); }, out rows);
			double[] sigma = ReadMatrix(delegate(mwArray* output) { return CyvaNo.BinaryDocumentMirror.Instance().GetActiveRiskMatrix(output); }, out rows);
			m_tbl_returnrisk.Rows.Clear();
			for (int i = 0; mu != null && sigma != null && i < names.Length; ++i)
			{
				m_tbl_returnrisk.Rows.Add(new object[] { names[i], mu[i], sigma[i] });
			}
			rpt.AddDataTable("tbl", m_tbl_returnrisk.Copy());
		}

		/// <summary>
		/// The frontier as the risk and return of the increments' optimal portfolios ("tbl") and
		/// the selected portfolios on it ("tbl2").
		/// </summary>
		protected void OnEfficientFrontierDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			m_tbl_frontier.Rows.Clear();
			double[] weights;
			// Stops at the first increment order with no weights, the same rule used to fill the
			// combos.
			for (int order = 1; (weights = GetPortfolioWeights(CyvaNo.PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, order)) != null; ++order)
			{
				double expected_return, risk;
				if (GetPortfolioReturnRisk(weights, out expected_return, out risk))
				{
					DataRow row = m_tbl_frontier.NewRow();
					row[(int)FRONTIER_TABLE_COLUMNS.RISK] = risk;
					row[(int)FRONTIER_TABLE_COLUMNS.RETURN] = expected_return;
					m_tbl_frontier.Rows.Add(row);
				}
			}
			// tbl2 holds the selected portfolios' return and risk, so they can be shown against
			// the frontier.
			PopulateReturnRiskTable();
			SetPortfolioFields(rpt);
			rpt.AddDataTable("tbl", m_tbl_frontier.Copy());
			rpt.AddDataTable("tbl2", m_tbl_returnrisk.Copy());
		}

		/// <summary>
		/// The growth of 1 invested in each selected portfolio at every selected date.
		/// </summary>
		protected void OnHistoricalPerformanceDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			int periods;
			double[][] returns = GetPortfolioHistoricalReturns(out periods);
			ArrayList dates = null;
			// dates stays null if nothing is filled. Periods without a date are labelled by their
			// 1-based number.
			CyvaNo.BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref dates);
			m_tbl_cumulativereturns.Rows.Clear();
			double[][] growth = new double[3][];
			for (int n = 0; n < 3; ++n)
			{
				// A None slot keeps a null series, and its column is left empty in every row.
				growth[n] = (returns[n] == null) ? null : CyvaNo.HelperInvestmentPerformanceMetrics.CumulateReturns(returns[n]);
			}
			for (int t = 0; t < periods; ++t)
			{
				DataRow row = m_tbl_cumulativereturns.NewRow();
				row[(int)CUMULGROWTH_TABLE_COLUMNS.DATE] = (dates != null && t < dates.Count) ? ((CyvaNo.HelperTimeSeries.TimeSeriesDate)dates[t]).GetDateString() : (t + 1).ToString();
				for (int n = 0; n < 3; ++n)
				{
					if (growth[n] != null)
					{
						// The three portfolio columns follow PORTFOLIO1 one after another.
						row[(int)CUMULGROWTH_TABLE_COLUMNS.PORTFOLIO1 + n] = growth[n][t];
					}
				}
				m_tbl_cumulativereturns.Rows.Add(row);
			}
			SetPortfolioFields(rpt);
			rpt.AddDataTable("tbl", m_tbl_cumulativereturns.Copy());
		}

		/// <summary>
		/// The maximum drawdown of each selected portfolio over the last 1, 3 and 5 years and over
		/// all selected dates; a period longer than the data is left empty.
		/// </summary>
		protected void OnMaximumDrawdownDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			int periods;
			double[][] returns = GetPortfolioHistoricalReturns(out periods);
			int per_year = PeriodsPerYear();
			// Lengths are counted in return periods. For monthly data they are 12, 36, 60 and all
			// periods, so with 48 periods the 5-year row stays empty.
			int[] lengths = { per_year, 3 * per_year, 5 * per_year, periods };
			string[] labels = { "1 Year", "3 Years", "5 Years", "Full Period" };
			m_tbl_maxdrawdown.Rows.Clear();
			for (int k = 0; k < lengths.Length; ++k)
			{
				DataRow row = m_tbl_maxdrawdown.NewRow();
				row[(int)MAXDRAWDOWN_TABLE_COLUMNS.LABEL] = labels[k];
				for (int n = 0; n < 3; ++n)
				{
					// lengths[k] > 0 leaves Full Period empty when there are no returns.
					if (returns[n] != null && lengths[k] <= periods && lengths[k] > 0)
					{
						// Uses the most recent lengths[k] returns.
						row[(int)MAXDRAWDOWN_TABLE_COLUMNS.PORTFOLIO1 + n] = CyvaNo.HelperInvestmentPerformanceMetrics.MaximumDrawdown(Last(returns[n], lengths[k]));
					}
				}
				m_tbl_maxdrawdown.Rows.Add(row);
			}
			SetPortfolioFields(rpt);
			rpt.AddDataTable("tbl", m_tbl_maxdrawdown.Copy());
		}

		/// <summary>
		/// The compound yearly return of each selected portfolio over the past five, three and one
		/// year; a period longer than the data is left empty.
		/// </summary>
		protected void OnTrailingReturnsDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			int periods;
			double[][] returns = GetPortfolioHistoricalReturns(out periods);
			int per_year = PeriodsPerYear();
			int[] years = { 5, 3, 1 };
			m_tbl_trailingreturns.Rows.Clear();
			foreach (int year in years)
			{
				DataRow row = m_tbl_trailingreturns.NewRow();
				row[(int)TRAILINGRETURNS_TABLE_COLUMNS.LABEL] = String.Format("{0} Year", year);
				for (int n = 0; n < 3; ++n)
				{
					// With 40 monthly periods, the 5-year row (60) stays empty. The total return
					// is turned into a yearly rate, so a 3-year total of 0.331 gives 1.331^(1/3) -
					// 1 = 0.10.
					if (returns[n] != null && year * per_year <= periods)
					{
						// compounded over the years, then as a yearly rate
						row[(int)TRAILINGRETURNS_TABLE_COLUMNS.PORTFOLIO1 + n] = Math.Pow(1.0 + CyvaNo.HelperInvestmentPerformanceMetrics.TrailingReturn(returns[n], year * per_year), 1.0 / year) - 1.0;
					}
				}
				m_tbl_trailingreturns.Rows.Add(row);
			}
			SetPortfolioFields(rpt);
			rpt.AddDataTable("tbl", m_tbl_trailingreturns.Copy());
		}
		#endregion

		#region ReportStart handlers
		private static void UpdateReportStatus(string section)
		{
			// Nothing is posted without a status form.
			if (null != FormStatus.Instance())
			{
				FormStatus.Instance().UpdateStatusMessage(String.Format("Generating report ({0})...", section));
			}
		}

		/// <summary>
		/// Each handler only posts its section name, for example "Generating report (Value at
		/// Risk)...".
		/// </summary>
		protected void OnCoverPageReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Cover Page"); }
		protected void OnLegalDisclaimerReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Legal Disclaimer"); }
		protected void OnInvestmentPolicyStatementReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Investment Policy Statement"); }
		protected void OnAssetAllocationReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Asset Allocation"); }
		protected void OnProbabilityOfLossReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Probability of Loss"); }
		protected void OnValueAtRiskReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Value at Risk"); }
		protected void OnExpectedReturnAndRiskAssumptionsReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Return Assumptions"); }
		protected void OnWFPCustomReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Custom Report"); }
		protected void OnPRAReportStartHandler(WPAReports.WPAReportsBaseClass rpt) { UpdateReportStatus("Portfolio Review"); }
		#endregion
	}
}
