/*
 * Lets the user define a schedule of periodic contributions and disbursements. The schedule is
 * either grown at constant annual rates from initial amounts, or entered by hand as customized
 * values in the grid. Control values are written as raw numbers into a native cash flow analysis
 * row from CyvaNo.BinaryDocumentMirror at fixed byte offsets. The same values fill
 * m_tbl_cashflows, one row per period, shown in m_grd_cashflows. Control events funnel into the
 * DoOn methods, most of which do nothing while m_loading_from_document is set. The nested
 * BaseModuleFormCashFlowSetup forwards module activation, deactivation and report requests into
 * the form.
 */
namespace AlnoBex
{
    public partial class FormCashFlowSetup : System.Windows.Forms.Form
    {
        private Janus.Windows.UI.Dock.UIPanelManager m_pnl_manager;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_bottom;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_bottom_cf;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_bottom_cfContainer;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_top_parameters;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_inputtype;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_inputtypeContainer;
        private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_parameters;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_constantgrowth;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_constantgrowthContainer;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_customized;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_customizedContainer;
        private System.Windows.Forms.Panel m_pnl_in_selection;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_constant_cf;
        private Janus.Windows.EditControls.UIRadioButton m_rdb_customized_cf;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private Janus.Windows.GridEX.GridEX m_grd_cashflows;
        private Janus.Windows.CalendarCombo.CalendarCombo m_ccc_start;
        private Janus.Windows.CalendarCombo.CalendarCombo m_ccc_end;
        private System.Windows.Forms.Label m_lbl_start;
        private System.Windows.Forms.Label m_lbl_end;
        private System.Windows.Forms.NumericUpDown m_nmr_growthrate;
        private System.Windows.Forms.Label m_lbl_cf_frequency;
        private Janus.Windows.EditControls.UIComboBox m_cbx_cf_frequency;
        private System.Windows.Forms.Label m_lbl_growthrate;
        private System.Windows.Forms.Label m_lbl_dispersement;
        private System.Windows.Forms.NumericUpDown m_nmr_disperserate;
        private Janus.Windows.CalendarCombo.CalendarCombo calendarCombo1;
        private Janus.Windows.CalendarCombo.CalendarCombo calendarCombo2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel4;
        private System.Data.DataSet m_dts_cashflows;
        private System.Data.DataTable m_tbl_cashflows;
        private System.Data.DataColumn tblDateColumn;
        private System.Data.DataColumn tblCashflowColumn;
        private System.Data.DataColumn tblDispersementColumn;
        private System.Windows.Forms.Label m_lbl_horizon;
        private System.Windows.Forms.NumericUpDown m_nmr_horizon;
        private Janus.Windows.EditControls.UIGroupBox m_grp_investment_horizon;
        private System.Windows.Forms.NumericUpDown m_nmr_initial_disbursement;
        private System.Windows.Forms.NumericUpDown m_nmr_initial_contribution;
        private System.Windows.Forms.Label m_lbl_initial_disbursement;
        private System.Windows.Forms.Label m_lbl_initial_contribution;
        private System.Windows.Forms.NumericUpDown m_nmr_portfolio_value;
        private System.Windows.Forms.Label m_lbl_portfolio_value;
        private System.Windows.Forms.ContextMenu m_ctx_gridex;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private Janus.Windows.UI.Dock.UIPanel m_pnl_info;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_infoContainer;
        private System.Windows.Forms.Panel m_pnl_in_info;
        private System.Windows.Forms.Label m_lbl_info;
        private System.Windows.Forms.Label m_lbl_effective_tax_rate;
        private System.Windows.Forms.NumericUpDown m_nmr_effective_tax_rate;
        private System.Data.DataColumn dataColumn1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Static slot for the module adapter of this form; it starts as null and nothing here
        /// assigns it.
        /// </summary>
        public static BaseModuleFormCashFlowSetup m_bm_form_cashflow_setup = null;
        /// <summary>
        /// While true, the DoOn methods that check it skip writing to the native row and rebuilding
        /// the table, so populating the controls from the document does not echo back into it.
        /// </summary>
        private bool m_loading_from_document;

        // Byte offsets of the fields inside the native cash flow analysis row.
        private const int CF_ANNUAL_CONTRIBUTION_OFFSET = 0;
        /// <summary>
        /// Each field below is reached by adding its offset to the row pointer as a byte pointer;
        /// the fields read or written as doubles are 8 bytes wide, which is why the first four
        /// offsets step by 8.
        /// </summary>
        private const int CF_ANNUAL_SPENDING_RATE_OFFSET = 8;
        private const int CF_RETENTION_GROWTH_RATE_OFFSET = 16;
        private const int CF_DISPERSE_GROWTH_RATE_OFFSET = 24;
        /// <summary>
        /// Frequency is read and written as a 4-byte int, unlike the neighbouring double fields.
        /// </summary>
        private const int CF_CASH_FLOW_FREQUENCY_OFFSET = 64;
        private const int CF_INVESTMENT_HORIZON_IN_YEARS_OFFSET = 72;
        private const int CF_YEARS_N_HORIZON_OFFSET = 80;
        private const int CF_START_DATE_OFFSET = 88;
        private const int CF_END_DATE_OFFSET = 96;
        /// <summary>
        /// The type field is a single signed byte: the selection methods below store 0 for
        /// customized and 1 for constant growth.
        /// </summary>
        private const int CF_TYPE_OFFSET = 106;
        private const int CF_INITIAL_PORTFOLIO_OFFSET = 152;

        public FormCashFlowSetup()
        {
            InitializeComponent();
            CustomInit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adapter that registers the form as a CyvaNo.BaseModuleControl. Its three overrides
        /// forward straight into the form. OnGenerateReport calls DoOnGenerateReport directly, so
        /// it does not pass through the form's virtual OnGenerateReport.
        /// </summary>
        public class BaseModuleFormCashFlowSetup : CyvaNo.BaseModuleControl
        {
            public FormCashFlowSetup m_form_cashflow_setup;

            public BaseModuleFormCashFlowSetup(FormCashFlowSetup form)
                : base(form)
            {
                m_form_cashflow_setup = form;
            }

            public override void OnFormActivate()
            {
                m_form_cashflow_setup.OnFormActivate();
            }

            public override void OnFormDeActivate()
            {
                m_form_cashflow_setup.OnFormDeActivate();
            }

            public override void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
            {
                m_form_cashflow_setup.DoOnGenerateReport(rpt);
            }
        }

        /// <summary>
        /// Column positions in m_tbl_cashflows and the grid, matching the indexes 0 to 3 used when
        /// rows are filled; TOTAL equals the column count, 4.
        /// </summary>
        public enum TBL_CASHFLOWS_COLUMN
        {
            DATE = 0,
            CASHFLOW,
            DISPERSEMENT,
            NOTES,
            TOTAL
        }

        /// <summary>
        /// Refreshes the form each time it becomes active. In constant growth mode it then resizes
        /// and recomputes the rows from the current controls. The month/year format on both
        /// calendars is applied after repopulating.
        /// </summary>
        protected void DoOnActivate()
        {
            m_lbl_info.Text = "Please note that contributions and disbursements occur at the beginning of period in nominal terms.";

            this.RepopulateForm();

            if (m_rdb_constant_cf.Checked)
            {
                DoOnUpdateCashFlowNumberOfRows();
                DoOnInitialCashChanged();
            }
            m_ccc_start.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;
            m_ccc_end.DateFormat = Janus.Windows.CalendarCombo.DateFormat.Custom;

            m_ccc_start.CustomFormat = "MM/yyyy";
            m_ccc_end.CustomFormat = "MM/yyyy";
        }

        /// <summary>
        /// Leaving the form commits pending grid values through DoOnGrdCellUpdated.
        /// </summary>
        protected void DoOnDeActivate()
        {
            DoOnGrdCellUpdated();
        }

        /// <summary>
        /// Rebuilds the period table from scratch instead of resizing it. The loading flag is
        /// raised while rows are added and then restored to its earlier value, not to false. A call
        /// made during document loading therefore stays in loading mode, and the closing
        /// DoOnInitialCashChanged then does nothing.
        /// </summary>
        protected void InitializeCashFlowGrid()
        {
            System.Data.DataRow addedRow;

            bool wasLoading = m_loading_from_document;
            m_loading_from_document = true;
            m_tbl_cashflows.BeginLoadData();
            m_tbl_cashflows.Clear();
            decimal tmpDecimal = m_nmr_horizon.Value;
            // The helper turns the horizon in years and the frequency into a period count; the
            // frequency acts as periods per year in the growth exponent below.
            int cashflowPeriods = (int)CyvaNo.HelperCashFlows.Instance().CalculateNumberOfPeriods(System.Convert.ToDouble(tmpDecimal), CashFlowFrequencyComboBoxItemToFrequencyUnit());
            double contribution = 0.0;
            double disbursement = 0.0;
            for (int i = 0; i < cashflowPeriods; i++)
            {
                addedRow = m_tbl_cashflows.NewRow();
                addedRow[0] = string.Format("Period {0}", i);
                contribution = 0.0;
                disbursement = 0.0;
                // Only constant growth mode computes amounts; in customized mode new rows start at
                // 0.0 for both columns.
                if (m_rdb_constant_cf.Checked)
                {
                    decimal tmpContribution = m_nmr_initial_contribution.Value;
                    decimal tmpGrowthRate = m_nmr_growthrate.Value;
                    // Each amount is the initial value grown by (1 + rate) raised to i /
                    // frequency, so the rate is an annual fraction. Example: contribution 1000,
                    // rate 0.05, frequency 4, period 2 gives 1000 × 1.05^0.5 ≈ 1024.695, rounded
                    // to 1024.70.
                    contribution =
                        System.Math.Pow(System.Convert.ToDouble(tmpGrowthRate) + 1.0,
                            System.Convert.ToDouble(i) / System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit()))
                            * System.Convert.ToDouble(tmpContribution);
                    decimal tmpDisbursement = m_nmr_initial_disbursement.Value;
                    decimal tmpDisperseRate = m_nmr_disperserate.Value;
                    disbursement =
                        System.Math.Pow(System.Convert.ToDouble(tmpDisperseRate) + 1.0, System.Convert.ToDouble(i) / System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit())) * System.Convert.ToDouble(tmpDisbursement);

                    contribution = System.Math.Round(contribution, 2);
                    disbursement = System.Math.Round(disbursement, 2);
                }

                addedRow[1] = contribution;
                addedRow[2] = disbursement;
                // Notes are fetched from the document mirror by period index, so a rebuild keeps
                // the note stored for each position.
                addedRow[3] = CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowNote(i);

                m_tbl_cashflows.Rows.Add(addedRow);
            }
            m_tbl_cashflows.EndLoadData();
            m_loading_from_document = wasLoading;
            this.DoOnInitialCashChanged();
        }

        /// <summary>
        /// Resizes the table to floor(frequency × horizon) rows while keeping existing rows. It
        /// appends computed rows at the end or trims from the end. Example: horizon 2.5 at
        /// frequency 4 targets 10 rows; with 12 present, the last two are removed. A target of zero
        /// leaves the current rows in place. The work is skipped entirely while loading from the
        /// document.
        /// </summary>
        protected void DoOnUpdateCashFlowNumberOfRows()
        {
            if (!m_loading_from_document)
            {
                m_tbl_cashflows.BeginLoadData();
                double disbursement;
                int rowi, toAdd;
                decimal tmpHorizon = m_nmr_horizon.Value;
                toAdd = System.Convert.ToInt32(System.Math.Floor(System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit()) * System.Convert.ToDouble(tmpHorizon)));
                int t = m_tbl_cashflows.Rows.Count;
                if (toAdd > t)
                {
                    System.Data.DataRow addedRow;
                    // New rows continue from the current count, so earlier rows, including
                    // hand-entered customized values, are not touched.
                    rowi = t;

                    if (t < toAdd)
                    {
                        double low;
                        do
                        {
                            addedRow = m_tbl_cashflows.NewRow();
                            // Labels here are one-based, unlike the zero-based ones in
                            // InitializeCashFlowGrid. Both are replaced by date strings when
                            // DoOnInitialCashChanged runs at the end.
                            addedRow[0] = string.Format("Period {0}", rowi + 1);
                            low = 0.0;
                            disbursement = 0.0;
                            if (m_rdb_constant_cf.Checked)
                            {
                                decimal tmp_nmr_initialcontr_value =
                                    m_nmr_initial_contribution.Value;
                                decimal tmp_nmr_growthrate_value =
                                    m_nmr_growthrate.Value;
                                // The exponent 12 / frequency × rowi / 12 reduces to rowi /
                                // frequency, the same growth law used in InitializeCashFlowGrid.
                                low = System.Math.Pow(System.Convert.ToDouble(tmp_nmr_growthrate_value) + 1.0,
                                    12.0 / System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit()) * System.Convert.ToDouble(rowi) / 12.0)
                                    * System.Convert.ToDouble(tmp_nmr_initialcontr_value);
                                decimal tmp_nmr_initialdisb_value =
                                    m_nmr_initial_disbursement.Value;
                                decimal tmp_nmr_disperserate_value =
                                    m_nmr_disperserate.Value;
                                disbursement =
                                    System.Math.Pow(System.Convert.ToDouble(tmp_nmr_disperserate_value) + 1.0, 12.0 / System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit()) *
                                        System.Convert.ToDouble(rowi) / 12.0) * System.Convert.ToDouble(tmp_nmr_initialdisb_value);

                                low = System.Math.Round(low, 2);
                                disbursement = System.Math.Round(disbursement, 2);
                            }
                            addedRow[1] = low;
                            addedRow[2] = disbursement;
                            addedRow[3] = CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowNote(rowi);
                            m_tbl_cashflows.Rows.Add(addedRow);
                            rowi = rowi + 1;
                        } while (rowi < toAdd);
                    }
                }
                else if (toAdd < t && toAdd != 0 && t > toAdd)
                {
                    // The count of rows to drop is at least one here, because toAdd < t is checked
                    // first, so the do-while never starts from zero.
                    uint rowsToRemove = (uint)(t - toAdd);

                    do
                    {
                        m_tbl_cashflows.Rows.
                            RemoveAt(m_tbl_cashflows.Rows.Count - 1);
                        rowsToRemove = rowsToRemove - 1;
                    } while (rowsToRemove > 0);
                }
                m_tbl_cashflows.EndLoadData();
                // Rewrites dates, computed amounts and notes for every row after the count
                // changed.
                DoOnInitialCashChanged();
            }
        }

        /// <summary>
        /// Stores the new horizon in the native row before resizing the table. It then moves the
        /// end date to the start date plus floor(horizon × 12) months. Example: a horizon of 2.5
        /// years puts the end 30 months after the start.
        /// </summary>
        protected unsafe void DoOnHorizonChanged()
        {
            if (!m_loading_from_document)
            {
                CyvaNo.BinaryDocumentMirror.CashFlowAnalysisRowStruct* folowRow =
                    CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
                double horizon;
                System.DateTime cashEndDate;
                decimal tmpDecimal = m_nmr_horizon.Value;
                horizon = System.Convert.ToDouble(tmpDecimal);
                *(double*)((byte*)folowRow + CF_INVESTMENT_HORIZON_IN_YEARS_OFFSET) = horizon;
                DoOnUpdateCashFlowNumberOfRows();

                System.DateTime tmpDateTime = m_ccc_start.Value;
                cashEndDate = tmpDateTime.AddMonths(System.Convert.ToInt32(System.Math.Floor(horizon * 12)));
                m_ccc_end.Value = cashEndDate;
            }
        }

        /// <summary>
        /// Writes the frequency into the native row, resizes the table for it, and refreshes the
        /// grid.
        /// </summary>
        protected unsafe void DoOnCashFlowFrequencyChanged()
        {
            if (!m_loading_from_document)
            {
                *(int*)((byte*)CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct() + CF_CASH_FLOW_FREQUENCY_OFFSET) = CashFlowFrequencyComboBoxItemToFrequencyUnit();
                DoOnUpdateCashFlowNumberOfRows();

                m_grd_cashflows.Refresh();
            }
        }

        /// <summary>
        /// Starts by hiding every rate and initial-amount control, then shows the set that belongs
        /// to the selected mode. The initial contribution and disbursement inputs stay enabled but
        /// are visible only in constant growth mode. If neither radio button is checked, everything
        /// stays hidden and no mode method runs.
        /// </summary>
        protected void DoOnCashFlowDefinitionTypeChanged()
        {
            m_lbl_growthrate.Enabled = false;
            m_lbl_growthrate.Visible = false;
            m_lbl_dispersement.Enabled = false;
            m_lbl_dispersement.Visible = false;

            m_nmr_growthrate.Enabled = false;
            m_nmr_growthrate.Visible = false;
            m_nmr_disperserate.Enabled = false;
            m_nmr_disperserate.Visible = false;

            m_lbl_initial_contribution.Enabled = true;
            m_lbl_initial_disbursement.Enabled = true;

            m_nmr_initial_contribution.Enabled = true;
            m_nmr_initial_disbursement.Enabled = true;

            m_lbl_initial_contribution.Visible = false;
            m_lbl_initial_disbursement.Visible = false;

            m_nmr_initial_contribution.Visible = false;
            m_nmr_initial_disbursement.Visible = false;

            if (m_rdb_constant_cf.Checked)
            {
                // Inside this branch Checked is true, so each of these assignments shows and
                // enables the control.
                m_lbl_growthrate.Enabled = m_rdb_constant_cf.Checked;
                m_lbl_growthrate.Visible = m_rdb_constant_cf.Checked;
                m_lbl_dispersement.Enabled = m_rdb_constant_cf.Checked;
                m_lbl_dispersement.Visible = m_rdb_constant_cf.Checked;

                m_nmr_growthrate.Enabled = m_rdb_constant_cf.Checked;
                m_nmr_growthrate.Visible = m_rdb_constant_cf.Checked;
                m_nmr_disperserate.Enabled = m_rdb_constant_cf.Checked;
                m_nmr_disperserate.Visible = m_rdb_constant_cf.Checked;

                m_lbl_initial_contribution.Visible = true;
                m_lbl_initial_disbursement.Visible = true;

                m_nmr_initial_contribution.Visible = true;
                m_nmr_initial_disbursement.Visible = true;

                this.DoOnConstantGrowthCashFlowSelected();
            }
            else if (m_rdb_customized_cf.Checked)
            {
                this.DoOnCustomizedCashFlowSelected();

                m_lbl_initial_contribution.Visible = false;
                m_lbl_initial_disbursement.Visible = false;
            }
        }

        /// <summary>
        /// Marks the document as customized and resizes the table. It makes the contribution and
        /// disbursement columns editable so values can be typed in. The type byte is written even
        /// while loading, since this method does not check the flag.
        /// </summary>
        protected unsafe void DoOnCustomizedCashFlowSelected()
        {
            *(sbyte*)((byte*)CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct() + CF_TYPE_OFFSET) = 0;
            this.DoOnUpdateCashFlowNumberOfRows();

            m_grd_cashflows.RootTable.Columns[1].EditType = Janus.Windows.GridEX.EditType.TextBox;
            m_grd_cashflows.RootTable.Columns[2].EditType = Janus.Windows.GridEX.EditType.TextBox;
        }

        /// <summary>
        /// Stores both growth rates and type 1 in the native row, then resizes and recomputes the
        /// rows. Those writes are skipped while loading. The two amount columns are made read-only
        /// in either case, because their values are derived from the rates.
        /// </summary>
        protected unsafe void DoOnConstantGrowthCashFlowSelected()
        {
            if (!m_loading_from_document)
            {
                CyvaNo.BinaryDocumentMirror.CashFlowAnalysisRowStruct* folowRow =
                    CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
                decimal tmpGrowthRate = m_nmr_growthrate.Value;
                *(double*)((byte*)folowRow + CF_RETENTION_GROWTH_RATE_OFFSET) =
                    System.Convert.ToDouble(tmpGrowthRate);
                decimal tmpDisperseRate = m_nmr_disperserate.Value;
                *(double*)((byte*)folowRow + CF_DISPERSE_GROWTH_RATE_OFFSET) =
                    System.Convert.ToDouble(tmpDisperseRate);

                *(sbyte*)((byte*)folowRow + CF_TYPE_OFFSET) = 1;

                this.DoOnUpdateCashFlowNumberOfRows();

                this.DoOnInitialCashChanged();
            }

            m_grd_cashflows.RootTable.Columns[1].EditType = Janus.Windows.GridEX.EditType.NoEdit;
            m_grd_cashflows.RootTable.Columns[2].EditType = Janus.Windows.GridEX.EditType.NoEdit;
        }

        /// <summary>
        /// Copies every parameter control into the native row. In customized mode both growth rates
        /// are stored as NaN rather than the control values. The portfolio value also goes to the
        /// portfolio risk helper. Dates are stored as OLE Automation doubles via ToOADate. The
        /// horizon control feeds both the years-in-horizon and investment-horizon fields. It
        /// finishes by recomputing the rows.
        /// </summary>
        protected unsafe void DoOnParametersChanged()
        {
            if (!m_loading_from_document)
            {
                CyvaNo.BinaryDocumentMirror.CashFlowAnalysisRowStruct* folowRow =
                    CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();
                if (m_rdb_constant_cf.Checked)
                {
                    decimal tmpGrowthRate = m_nmr_growthrate.Value;
                    *(double*)((byte*)folowRow + CF_RETENTION_GROWTH_RATE_OFFSET) =
                        System.Convert.ToDouble(tmpGrowthRate);
                    decimal tmpDisperseRate = m_nmr_disperserate.Value;
                    *(double*)((byte*)folowRow + CF_DISPERSE_GROWTH_RATE_OFFSET) =
                        System.Convert.ToDouble(tmpDisperseRate);
                }
                else
                {
                    *(double*)((byte*)folowRow + CF_RETENTION_GROWTH_RATE_OFFSET) = double.NaN;
                    *(double*)((byte*)folowRow + CF_DISPERSE_GROWTH_RATE_OFFSET) = double.NaN;
                }

                decimal tmpPortfolio = m_nmr_portfolio_value.Value;
                *(double*)((byte*)folowRow + CF_INITIAL_PORTFOLIO_OFFSET) =
                    System.Convert.ToDouble(tmpPortfolio);

                decimal tmpPortfolioValue = m_nmr_portfolio_value.Value;
                CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().SetPortfolioValue(System.Convert.ToDouble(tmpPortfolioValue));

                System.DateTime tmpStartDate = m_ccc_start.Value;
                *(double*)((byte*)folowRow + CF_START_DATE_OFFSET) =
                    tmpStartDate.ToOADate();
                System.DateTime tmpEndDate = m_ccc_end.Value;
                *(double*)((byte*)folowRow + CF_END_DATE_OFFSET) =
                    tmpEndDate.ToOADate();

                decimal tmpYears = m_nmr_horizon.Value;
                *(double*)((byte*)folowRow + CF_YEARS_N_HORIZON_OFFSET) =
                    System.Convert.ToDouble(tmpYears);
                decimal tmpHorizon = m_nmr_horizon.Value;
                *(double*)((byte*)folowRow + CF_INVESTMENT_HORIZON_IN_YEARS_OFFSET) =
                    System.Convert.ToDouble(tmpHorizon);
                *(int*)((byte*)folowRow + CF_CASH_FLOW_FREQUENCY_OFFSET) = CashFlowFrequencyComboBoxItemToFrequencyUnit();

                this.DoOnInitialCashChanged();
            }
        }

        /// <summary>
        /// Writes portfolio value, initial contribution and initial disbursement into the native
        /// row, but only when the row pointer is non-null. It then walks every table row: each gets
        /// a date string derived from the start date and its index, and its note from the document.
        /// In constant growth mode both amounts are also recomputed. In customized mode the typed
        /// amounts are left as they are.
        /// </summary>
        protected unsafe void DoOnInitialCashChanged()
        {
            if (!m_loading_from_document)
            {
                int ii;

                CyvaNo.BinaryDocumentMirror.CashFlowAnalysisRowStruct* myFollowRow =
                    CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowAnalysisRowStruct();

                if (myFollowRow != null)
                {
                    decimal tmpPortfolio = m_nmr_portfolio_value.Value;
                    *(double*)((byte*)myFollowRow + CF_INITIAL_PORTFOLIO_OFFSET) =
                        System.Convert.ToDouble(tmpPortfolio);

                    decimal tmpPortfolioValue = m_nmr_portfolio_value.Value;
                    CyvaNo.HelperPortfolioLevelRiskAnalysis.Instance().SetPortfolioValue(System.Convert.ToDouble(tmpPortfolioValue));

                    decimal tmpContribution = m_nmr_initial_contribution.Value;
                    *(double*)((byte*)myFollowRow + CF_ANNUAL_CONTRIBUTION_OFFSET) =
                        System.Convert.ToDouble(tmpContribution);

                    decimal tmpDisbursement = m_nmr_initial_disbursement.Value;
                    *(double*)((byte*)myFollowRow + CF_ANNUAL_SPENDING_RATE_OFFSET) =
                        System.Convert.ToDouble(tmpDisbursement);
                }

                // The row loop runs even when the native row pointer was null.
                for (ii = 0; ii < m_tbl_cashflows.Rows.Count; ++ii)
                {
                    System.DateTime tmpDateTime = m_ccc_start.Value;
                    m_tbl_cashflows.Rows[ii][0] = CyvaNo.HelperCashFlows.Instance().GetDateStringFromStartDate(ref tmpDateTime, ii, CashFlowFrequencyComboBoxItemToFrequencyUnit(), CashFlowFrequencyComboBoxItemToFrequencyUnit());
                    if (m_rdb_constant_cf.Checked)
                    {
                        decimal tmpContribution = m_nmr_initial_contribution.Value;
                        decimal tmpGrowthRate = m_nmr_growthrate.Value;
                        double low =
                            System.Math.Pow(System.Convert.ToDouble(tmpGrowthRate) + 1.0,
                                12.0 / System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit()) *
                                System.Convert.ToDouble(ii) / 12.0)
                                * System.Convert.ToDouble(tmpContribution);

                        low = System.Math.Round(low, 2);

                        m_tbl_cashflows.Rows[ii][1] = low;

                        decimal tmpDisbursement = m_nmr_initial_disbursement.Value;
                        decimal tmpDisperseRate = m_nmr_disperserate.Value;
                        double dispsment =
                            System.Math.Pow(System.Convert.ToDouble(tmpDisperseRate) + 1.0,
                                              12.0 / System.Convert.ToDouble(CashFlowFrequencyComboBoxItemToFrequencyUnit()) *
                                                  System.Convert.ToDouble(ii) / 12.0) *
                            System.Convert.ToDouble(tmpDisbursement);

                        dispsment = System.Math.Round(dispsment, 2);

                        m_tbl_cashflows.Rows[ii][2] = dispsment;
                    }
                    // At index 0 the growth factor is 1, so this replaces the rounded double in
                    // row 0 with the control's decimal value. The disbursement in row 0 keeps its
                    // computed double.
                    if (ii == 0 && m_rdb_constant_cf.Checked)
                    {
                        decimal tmpDecimal = m_nmr_initial_contribution.Value;
                        m_tbl_cashflows.Rows[0][1] = tmpDecimal;
                    }
                    m_tbl_cashflows.Rows[ii][3] = CyvaNo.BinaryDocumentMirror.Instance().GetCashFlowNote(ii);
                }
            }
        }

        /// <summary>
        /// Scans the grid rows for a note containing '|'. At the first one found it cancels the
        /// current edit, logs a message naming that row's date text, and stops, so only one
        /// offending row is reported per call.
        /// </summary>
        protected void CheckNotesInput()
        {
            int ii;
            bool valueNotChanged = false;
            for (ii = 0; ii < m_grd_cashflows.GetRows().Length; ++ii)
            {
                string note = m_grd_cashflows.GetRow(ii).Cells[(int)TBL_CASHFLOWS_COLUMN.NOTES].Text;
                string date = m_grd_cashflows.GetRow(ii).Cells[(int)TBL_CASHFLOWS_COLUMN.DATE].Text;
                if (note.IndexOfAny("|".ToCharArray()) != -1)
                {
                    valueNotChanged = true;
                    m_grd_cashflows.CancelCurrentEdit();
                    RENDALIN.MessageLogger.LogMessage(string.Format("Invalid note for {0}, must not contain character '|'", date), true);
                }
                if (valueNotChanged == true)
                    break;
            }
        }

        public virtual void OnFormActivate()
        {
            DoOnActivate();
        }

        public virtual void OnFormDeActivate()
        {
            DoOnDeActivate();
        }

        public virtual void OnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
        {
            DoOnGenerateReport(rpt);
        }

        /// <summary>
        /// Attaches this form's OnReportDataInitializeHandler and OnReportStartHandler to the
        /// report, so the report calls back into the form when it initializes data and starts.
        /// </summary>
        protected void DoOnGenerateReport(WPAReports.WPAReportsBaseClass rpt)
        {
            WPAReports.WPAReportsBaseClass.OnDataInitializeHandler di_handler =
                new WPAReports.WPAReportsBaseClass.OnDataInitializeHandler(OnReportDataInitializeHandler);

            WPAReports.WPAReportsBaseClass.OnReportStartHandler rs_handler =
                new WPAReports.WPAReportsBaseClass.OnReportStartHandler(OnReportStartHandler);

            rpt.SetOnDataInitializeHandler(di_handler);
            rpt.SetOnReportStartHandler(rs_handler);
        }

        /// <summary>
        /// Order matters: DoOnHorizonChanged moves the end date first, so DoOnParametersChanged
        /// then reads and stores the updated end date.
        /// </summary>
        private void OnHorizonChange(object sender, System.EventArgs e)
        {
            DoOnHorizonChanged();
            DoOnParametersChanged();
        }

        /// <summary>
        /// Parameters, including the new frequency, are written and the rows recomputed first. The
        /// resize for the new frequency follows, and it recomputes the rows again at the new count.
        /// </summary>
        private void OnCashFlowFrequencyChanged(object sender, System.EventArgs e)
        {
            DoOnParametersChanged();
            DoOnCashFlowFrequencyChanged();
        }

        private void OnAnnualGrowthRateChanged(object sender, System.EventArgs e)
        {
            DoOnParametersChanged();
        }

        private void OnAnnualDispersementChanged(object sender, System.EventArgs e)
        {
            DoOnParametersChanged();
        }

        /// <summary>
        /// Pending grid values are committed before the parameters are written, which stores NaN
        /// rates if customized is now selected. The mode switch then updates the visible controls
        /// and the type byte.
        /// </summary>
        private void OnCashFlowDefinitionTypeChanged(object sender, System.EventArgs e)
        {
            DoOnGrdCellUpdated();
            DoOnParametersChanged();
            DoOnCashFlowDefinitionTypeChanged();
        }

        private void OnGrdCellUpdated(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
        }

        /// <summary>
        /// Each finished cell edit is checked for notes containing '|'.
        /// </summary>
        private void OnGrdCellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            CheckNotesInput();
        }

        /// <summary>
        /// Every cell value change is committed at once through DoOnGrdCellUpdated.
        /// </summary>
        private void OnGrdCellValueChanged(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            DoOnGrdCellUpdated();
        }

        private void OnGrdUpdatingCell(object sender, Janus.Windows.GridEX.UpdatingCellEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the grid commits its values, as deactivating the form does.
        /// </summary>
        private void OnGrdLeave(object sender, System.EventArgs e)
        {
            DoOnGrdCellUpdated();
        }

        private void OnInitialCashChanged(object sender, System.EventArgs e)
        {
            DoOnInitialCashChanged();
        }

        private void OnPasteCashFlowsClick(object sender, System.EventArgs e)
        {
            // Column indexes 1 and 2 are the contribution and disbursement columns of
            // m_tbl_cashflows, per TBL_CASHFLOWS_COLUMN.
            RENDALIN.JanusUtils.HandlePasteClick(m_tbl_cashflows, 1, 2);
        }

        private void OnPasteContributionsClick(object sender, System.EventArgs e)
        {
            // Passes only column 1, the contribution column.
            RENDALIN.JanusUtils.HandlePasteClick(m_tbl_cashflows, 1);
        }

        private void OnPasteDisbursementsClick(object sender, System.EventArgs e)
        {
            // Passes only column 2, the disbursement column.
            RENDALIN.JanusUtils.HandlePasteClick(m_tbl_cashflows, 2);
        }
    }
}
