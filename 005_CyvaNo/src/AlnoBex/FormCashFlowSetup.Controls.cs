/*
 * Builds the cash-flow setup form and moves its values to and from the BinaryDocumentMirror.
 * InitializeComponent lays labelled editors out in two columns on a top panel, binds a grid to a
 * four-column table and wires the change handlers. m_loading_from_document is set there and by
 * RepopulateForm, so handlers raised while controls are filled write nothing back to the mirror.
 * DoOnGrdCellUpdated copies the grid rows to the mirror, and the report handler calls it before
 * handing the table and settings to the report. CustomInit clears the flag, so it has to run after
 * InitializeComponent before edits reach the mirror.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyvaNo;
using VelroRia;

namespace AlnoBex
{
    public partial class FormCashFlowSetup
    {
        /// <summary>
        /// Editors in the left column sit at x = 0 and those in the right column at x = 300. Both
        /// columns start at y = 8, and the radio buttons use the first right-hand row, so the
        /// right-hand editors start at y = 34. Handlers are attached last, after the grid has been
        /// bound.
        /// </summary>
        private void InitializeComponent()
        {
            // Filling the controls below raises their change handlers; they write nothing while
            // this is set (CustomInit clears it).
            m_loading_from_document = true;
            this.components = new System.ComponentModel.Container();
            this.panel1 = new Panel();
            this.m_lbl_portfolio_value = new Label();
            this.m_nmr_portfolio_value = new NumericUpDown();
            this.m_lbl_start = new Label();
            this.m_ccc_start = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.m_lbl_end = new Label();
            this.m_ccc_end = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.m_lbl_horizon = new Label();
            this.m_nmr_horizon = new NumericUpDown();
            this.m_lbl_cf_frequency = new Label();
            this.m_cbx_cf_frequency = new Janus.Windows.EditControls.UIComboBox();
            this.m_rdb_constant_cf = new Janus.Windows.EditControls.UIRadioButton();
            this.m_rdb_customized_cf = new Janus.Windows.EditControls.UIRadioButton();
            this.m_lbl_initial_contribution = new Label();
            this.m_nmr_initial_contribution = new NumericUpDown();
            this.m_lbl_initial_disbursement = new Label();
            this.m_nmr_initial_disbursement = new NumericUpDown();
            this.m_lbl_growthrate = new Label();
            this.m_nmr_growthrate = new NumericUpDown();
            this.m_lbl_dispersement = new Label();
            this.m_nmr_disperserate = new NumericUpDown();
            this.m_lbl_info = new Label();
            this.m_grd_cashflows = new Janus.Windows.GridEX.GridEX();
            this.m_ctx_gridex = new ContextMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem3 = new MenuItem();
            this.menuItem4 = new MenuItem();
            this.m_dts_cashflows = new System.Data.DataSet();
            this.m_tbl_cashflows = new System.Data.DataTable();
            this.tblDateColumn = new System.Data.DataColumn();
            this.tblCashflowColumn = new System.Data.DataColumn();
            this.tblDispersementColumn = new System.Data.DataColumn();
            this.dataColumn1 = new System.Data.DataColumn();

            // The table's columns follow TBL_CASHFLOWS_COLUMN.
            this.tblDateColumn.ColumnName = "DATE";
            this.tblCashflowColumn.ColumnName = "CASHFLOW";
            this.tblCashflowColumn.DataType = typeof(double);
            this.tblDispersementColumn.ColumnName = "DISPERSEMENT";
            this.tblDispersementColumn.DataType = typeof(double);
            this.dataColumn1.ColumnName = "NOTES";
            this.m_tbl_cashflows.TableName = "CashFlows";
            this.m_tbl_cashflows.Columns.AddRange(new System.Data.DataColumn[] { this.tblDateColumn, this.tblCashflowColumn, this.tblDispersementColumn, this.dataColumn1 });
            this.m_dts_cashflows.DataSetName = "CashFlowSetup";
            this.m_dts_cashflows.Tables.Add(this.m_tbl_cashflows);

            int row = 8;
            AddField(this.m_lbl_portfolio_value, "Portfolio Value", this.m_nmr_portfolio_value, 0, ref row);
            SetRange(this.m_nmr_portfolio_value, 0m, 10000000000m, 1000m, 0);
            AddField(this.m_lbl_start, "Start Date", this.m_ccc_start, 0, ref row);
            AddField(this.m_lbl_end, "End Date", this.m_ccc_end, 0, ref row);
            this.m_ccc_end.Enabled = false;
            AddField(this.m_lbl_horizon, "Horizon (years)", this.m_nmr_horizon, 0, ref row);
            SetRange(this.m_nmr_horizon, 1m, 100m, 1m, 1);
            AddField(this.m_lbl_cf_frequency, "Cash Flow Frequency", this.m_cbx_cf_frequency, 0, ref row);
            this.m_cbx_cf_frequency.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.m_cbx_cf_frequency.Items.Add(1, "Annual");
            this.m_cbx_cf_frequency.Items.Add(2, "Semi-Annual");
            this.m_cbx_cf_frequency.Items.Add(4, "Quarterly");
            this.m_cbx_cf_frequency.Items.Add(12, "Monthly");

            row = 8;
            this.m_rdb_constant_cf.Text = "Constant Growth";
            this.m_rdb_constant_cf.Location = new Point(300, row);
            this.m_rdb_constant_cf.Size = new Size(130, 20);
            this.m_rdb_constant_cf.Checked = true;
            this.m_rdb_customized_cf.Text = "Customized";
            this.m_rdb_customized_cf.Location = new Point(440, row);
            this.m_rdb_customized_cf.Size = new Size(110, 20);
            this.panel1.Controls.Add(this.m_rdb_constant_cf);
            this.panel1.Controls.Add(this.m_rdb_customized_cf);
            row += 26;
            AddField(this.m_lbl_initial_contribution, "Initial Contribution", this.m_nmr_initial_contribution, 300, ref row);
            SetRange(this.m_nmr_initial_contribution, 0m, 1000000000m, 1000m, 2);
            AddField(this.m_lbl_initial_disbursement, "Initial Disbursement", this.m_nmr_initial_disbursement, 300, ref row);
            SetRange(this.m_nmr_initial_disbursement, 0m, 1000000000m, 1000m, 2);
            AddField(this.m_lbl_growthrate, "Annual Growth Rate", this.m_nmr_growthrate, 300, ref row);
            SetRange(this.m_nmr_growthrate, -1m, 1m, 0.005m, 3);
            AddField(this.m_lbl_dispersement, "Disbursement Growth Rate", this.m_nmr_disperserate, 300, ref row);
            SetRange(this.m_nmr_disperserate, -1m, 1m, 0.005m, 3);

            this.m_lbl_info.Dock = DockStyle.Bottom;
            this.m_lbl_info.Height = 20;

            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 150;

            this.menuItem1.Text = "Paste Cash Flows";
            this.menuItem3.Text = "Paste Contributions";
            this.menuItem4.Text = "Paste Disbursements";
            this.m_ctx_gridex.MenuItems.AddRange(new MenuItem[] { this.menuItem1, this.menuItem3, this.menuItem4 });

            this.m_grd_cashflows.Dock = DockStyle.Fill;
            this.m_grd_cashflows.ContextMenu = this.m_ctx_gridex;
            this.m_grd_cashflows.ColumnAutoResize = true;

            this.Controls.Add(this.m_grd_cashflows);
            this.Controls.Add(this.m_lbl_info);
            this.Controls.Add(this.panel1);
            // Bound once the grid sits on the form, so its columns are made at once.
            this.m_grd_cashflows.DataSource = this.m_tbl_cashflows;
            this.ClientSize = new Size(720, 480);
            this.Text = "Cash Flow Setup";

            this.m_nmr_horizon.ValueChanged += new EventHandler(this.OnHorizonChange);
            this.m_ccc_start.ValueChanged += new EventHandler(this.OnHorizonChange);
            this.m_cbx_cf_frequency.SelectedIndexChanged += new EventHandler(this.OnCashFlowFrequencyChanged);
            this.m_nmr_growthrate.ValueChanged += new EventHandler(this.OnAnnualGrowthRateChanged);
            this.m_nmr_disperserate.ValueChanged += new EventHandler(this.OnAnnualDispersementChanged);
            this.m_rdb_constant_cf.CheckedChanged += new EventHandler(this.OnCashFlowDefinitionTypeChanged);
            this.m_rdb_customized_cf.CheckedChanged += new EventHandler(this.OnCashFlowDefinitionTypeChanged);
            this.m_nmr_portfolio_value.ValueChanged += new EventHandler(this.OnInitialCashChanged);
            this.m_nmr_initial_contribution.ValueChanged += new EventHandler(this.OnInitialCashChanged);
            this.m_nmr_initial_disbursement.ValueChanged += new EventHandler(this.OnInitialCashChanged);
            this.m_grd_cashflows.CellUpdated += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnGrdCellUpdated);
            this.m_grd_cashflows.CellEdited += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnGrdCellEdited);
            this.m_grd_cashflows.CellValueChanged += new Janus.Windows.GridEX.ColumnActionEventHandler(this.OnGrdCellValueChanged);
            this.m_grd_cashflows.UpdatingCell += new Janus.Windows.GridEX.UpdatingCellEventHandler(this.OnGrdUpdatingCell);
            this.m_grd_cashflows.Leave += new EventHandler(this.OnGrdLeave);
            this.menuItem1.Click += new EventHandler(this.OnPasteCashFlowsClick);
            this.menuItem3.Click += new EventHandler(this.OnPasteContributionsClick);
            this.menuItem4.Click += new EventHandler(this.OnPasteDisbursementsClick);
        }

        /// <summary>
        /// Places the label at x + 8, 3 pixels lower so it lines up with the editor's text, and the
        /// editor at x + 160, both on panel1, then moves y down one 26-pixel row. For example x =
        /// 300, y = 34 puts the label at (308, 37) and the editor at (460, 34) and leaves y = 60.
        /// </summary>
        private void AddField(Label label, string text, Control editor, int x, ref int y)
        {
            label.Text = text;
            label.Location = new Point(x + 8, y + 3);
            label.Size = new Size(150, 18);
            editor.Location = new Point(x + 160, y);
            editor.Size = new Size(120, 20);
            this.panel1.Controls.Add(label);
            this.panel1.Controls.Add(editor);
            y += 26;
        }

        /// <summary>
        /// Thousands separators are on except for three-decimal editors, which here are the two
        /// growth-rate editors bounded to -1..1.
        /// </summary>
        private static void SetRange(NumericUpDown editor, decimal minimum, decimal maximum, decimal increment, int decimals)
        {
            editor.Minimum = minimum;
            editor.Maximum = maximum;
            editor.Increment = increment;
            editor.DecimalPlaces = decimals;
            editor.ThousandsSeparator = decimals != 3;
        }

        /// <summary>
        /// The first item (Annual) is selected while the loading flag is still set, and the flag is
        /// cleared only afterwards.
        /// </summary>
        protected void CustomInit()
        {
            m_bm_form_cashflow_setup = new BaseModuleFormCashFlowSetup(this);
            m_cbx_cf_frequency.SelectedIndex = 0;
            m_loading_from_document = false;
        }

        /// <summary>
        /// The periods per year of the selected frequency item; 1 when none is selected.
        /// </summary>
        protected int CashFlowFrequencyComboBoxItemToFrequencyUnit()
        {
            // SelectedValue is the value given in Items.Add, so Quarterly gives 4.
            object value = m_cbx_cf_frequency.SelectedValue;
            return (value == null) ? 1 : Convert.ToInt32(value);
        }

        /// <summary>
        /// Writes the grid's amounts and notes to the mirror, one period a row.
        /// </summary>
        protected void DoOnGrdCellUpdated()
        {
            if (m_loading_from_document)
                return;
            // Commits a cell that is still being edited to the table before the rows are read.
            m_grd_cashflows.UpdateData();
            BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
            int count = m_tbl_cashflows.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                System.Data.DataRow row = m_tbl_cashflows.Rows[i];
                // Row i becomes period i of both series: the CASHFLOW column is written with false
                // and the DISPERSEMENT column with true.
                mirror.SetCashFlow(i, ToDouble(row[(int)TBL_CASHFLOWS_COLUMN.CASHFLOW]), false);
                mirror.SetCashFlow(i, ToDouble(row[(int)TBL_CASHFLOWS_COLUMN.DISPERSEMENT]), true);
                object note = row[(int)TBL_CASHFLOWS_COLUMN.NOTES];
                // Empty note cells reach the mirror as null rather than DBNull.
                mirror.SetCashFlowNote(i, (note == DBNull.Value) ? null : note);
            }
            // Both series get the table's row count.
            mirror.SetNumCashFlows(count, false);
            mirror.SetNumCashFlows(count, true);
        }

        private static double ToDouble(object value)
        {
            // Empty cells count as 0.
            return (value == null || value == DBNull.Value) ? 0.0 : Convert.ToDouble(value);
        }

        private static decimal Clamp(double value, NumericUpDown editor)
        {
            // Convert.ToDecimal throws on NaN, so NaN is read as 0 first. The result is clamped so
            // that setting Value stays inside the editor's range; for example a stored horizon of
            // 0 shows as 1.
            if (double.IsNaN(value))
                value = 0.0;
            decimal result = Convert.ToDecimal(value);
            return Math.Min(editor.Maximum, Math.Max(editor.Minimum, result));
        }

        /// <summary>
        /// Moves the settings of the mirror's cash-flow row to the controls and rebuilds the grid;
        /// customized amounts come from the mirror.
        /// </summary>
        protected unsafe void RepopulateForm()
        {
            BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
            // A missing row is replaced by a default struct, so the pointer taken next is not
            // null.
            if (mirror.GetCashFlowAnalysisRowStruct() == null)
                mirror.SetCashFlowAnalysisRowStruct(new BinaryDocumentMirror.CashFlowAnalysisRowStruct());
            BinaryDocumentMirror.CashFlowAnalysisRowStruct* cf = mirror.GetCashFlowAnalysisRowStruct();

            // Keeps the handlers raised by the assignments below from writing half-loaded values
            // back.
            m_loading_from_document = true;
            m_nmr_portfolio_value.Value = Clamp(cf->initial_wealth, m_nmr_portfolio_value);
            m_nmr_initial_contribution.Value = Clamp(cf->annual_contribution, m_nmr_initial_contribution);
            m_nmr_initial_disbursement.Value = Clamp(cf->annual_spending_rate, m_nmr_initial_disbursement);
            m_nmr_growthrate.Value = Clamp(cf->growth_rate, m_nmr_growthrate);
            m_nmr_disperserate.Value = Clamp(cf->disperse_rate, m_nmr_disperserate);
            m_nmr_horizon.Value = Clamp(cf->investment_horizon, m_nmr_horizon);
            // A frequency that matches none of the four items leaves no selection, so Annual is
            // chosen instead.
            m_cbx_cf_frequency.SelectedValue = cf->cashflow_frequency;
            if (m_cbx_cf_frequency.SelectedIndex < 0)
                m_cbx_cf_frequency.SelectedIndex = 0;
            // Dates are stored as OLE Automation doubles.
            m_ccc_start.Value = DateTime.FromOADate(cf->start_date);
            m_ccc_end.Value = DateTime.FromOADate(cf->end_date);
            m_rdb_constant_cf.Checked = cf->is_cashflow_constantgrowth;
            m_rdb_customized_cf.Checked = !cf->is_cashflow_constantgrowth;

            // The grid is rebuilt first, so row i can then take period i of the mirror's
            // customized amounts.
            InitializeCashFlowGrid();
            if (m_rdb_customized_cf.Checked)
            {
                for (int i = 0; i < m_tbl_cashflows.Rows.Count; i++)
                {
                    m_tbl_cashflows.Rows[i][(int)TBL_CASHFLOWS_COLUMN.CASHFLOW] = mirror.GetCashFlow(i, false);
                    m_tbl_cashflows.Rows[i][(int)TBL_CASHFLOWS_COLUMN.DISPERSEMENT] = mirror.GetCashFlow(i, true);
                }
            }
            // Runs while the flag is still set.
            DoOnCashFlowDefinitionTypeChanged();
            m_loading_from_document = false;

            // Dates and the constant-growth amounts of the rows.
            DoOnInitialCashChanged();
        }

        protected unsafe void OnReportDataInitializeHandler(WPAReports.WPAReportsBaseClass rpt)
        {
            // Writes the grid to the mirror first. The report then gets the form's own table as
            // "tbl" and the dates as month/year.
            DoOnGrdCellUpdated();
            rpt.AddDataTable("tbl", m_tbl_cashflows);
            rpt.SetFieldValue("PortfolioValue", m_nmr_portfolio_value.Value);
            rpt.SetFieldValue("StartDate", m_ccc_start.Value.ToString("MM/yyyy"));
            rpt.SetFieldValue("EndDate", m_ccc_end.Value.ToString("MM/yyyy"));
            rpt.SetFieldValue("Horizon", m_nmr_horizon.Value);
            rpt.SetFieldValue("Frequency", m_cbx_cf_frequency.Text);
            rpt.SetFieldValue("CashFlowType", m_rdb_constant_cf.Checked ? m_rdb_constant_cf.Text : m_rdb_customized_cf.Text);
            rpt.SetFieldValue("InitialContribution", m_nmr_initial_contribution.Value);
            rpt.SetFieldValue("InitialDisbursement", m_nmr_initial_disbursement.Value);
            rpt.SetFieldValue("GrowthRate", m_nmr_growthrate.Value);
            rpt.SetFieldValue("DisbursementGrowthRate", m_nmr_disperserate.Value);
        }

        protected void OnReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
        {
            // No status message is posted when there is no status form.
            if (FormStatus.Instance() != null)
                FormStatus.Instance().UpdateStatusMessage("Generating report (Cash Flows) ...");
        }
    }
}
