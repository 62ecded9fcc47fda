/*
 * Lets the user pick a return-estimation method, shows each method's per-instrument results in a
 * grid, and passes the parameter controls' values to the calculation through native pointers. The
 * nested module class forwards module activation, deactivation and report requests to the form
 * instance it holds. Activation allocates two native bool arrays with one slot per instrument,
 * creates the market-weights and views dialogs, loads inputs, and recalculates only when estimates
 * are dirty. Deactivation frees those arrays, so the views and confidence code may only run
 * between the two. Radio buttons, column headers and document state are kept in step by parsing
 * control tags into estimation types or grid column indices.
 */
#pragma warning disable 1591

#region Using directives

using System;
using System.Data;
using System.Windows.Forms;

using CyvaNo;
using RENDALIN;

using VelroRia;
using AlnoBex;
using System.Reflection;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Dock;
using System.Collections;
using WPAReports;

#endregion Using directives

namespace CyvaNo 
{
    public partial class FormReturnEstimation : Form
	{
        #region Classes
        public partial class BaseModuleFormReturnEstimation : BaseModuleControl
        {
            /// <summary>
            /// The form this module forwards to; it must be set before any forwarding method runs,
            /// or the call throws a NullReferenceException.
            /// </summary>
            public FormReturnEstimation    m_form_return_estimation;

            /// <summary>
            /// Activation and deactivation go through the inherited delegates, while the ...UI
            /// variants are the ones that reach the form itself.
            /// </summary>
            public override void OnFormActivate() { m_on_activate_delegate(); }
            public virtual void OnFormActivateUI(){ m_form_return_estimation.OnFormActivate(); }           
            public override void OnFormDeActivate() { m_on_deactivate_delegate(); }
            public virtual void OnFormDeActivateUI(){ m_form_return_estimation.OnFormDeActivate(); }
            /// <summary>
            /// Report generation is passed straight to the form, which only attaches handlers for
            /// the expected-returns templates.
            /// </summary>
            public override void OnGenerateReport(WPAReportsBaseClass rpt)
            {
                m_form_return_estimation.OnGenerateReport(rpt);
            }
        }
        #endregion Classes

        #region Disable
        #endregion Disable

        #region Enums
        /// <summary>
        /// Column positions in the returns data table, for example where OnPasteViews writes into
        /// column 6 (VIEWS); COUNT is the number of real columns, 13.
        /// </summary>
        public enum DATA_COLUMNS
        {
            NAME=0,
            HISTORICAL=1,
            EQUILIBRIUM=2,
            BETA=3,
            EQUILIBRIUM_AND_BETA=4,
            IMPLIED=5,
            VIEWS=6,
            HISTORICAL_VIEWS=7,
            EQUILIBRIUM_VIEWS=8,
            BLACK_LITTERMAN=9,
            AFTER_TAX=10,
            CONFIDENCE = 11,
            MARKET_WEIGHTS = 12,
            COUNT=13
        }
        /// <summary>
        /// Grid column positions, which differ from DATA_COLUMNS: 1 is skipped, so HISTORICAL is
        /// grid column 2 but data column 1. COUNT (12) bounds the bold-reset loop in
        /// HighlightActiveReturn, and radio-button tags are parsed as these values.
        /// </summary>
        public enum COLUMNS 
        {
            NAME=0,
            HISTORICAL=2,
            EQUILIBRIUM=3,
            BETA=4,
            EQUILIBRIUM_AND_BETA=5,
            IMPLIED=6,
            VIEWS=7,
            HISTORICAL_VIEWS=8,
            EQUILIBRIUM_VIEWS=9,
            BLACK_LITTERMAN=10,
            AFTER_TAX=11,
            COUNT=12
        }
        #endregion

        #region Constants
        #endregion Constants

        #region Parallel Instance Management Code
        /// <summary>
        /// A single static module instance shared by every form of this type.
        /// </summary>
        static public BaseModuleFormReturnEstimation    m_bm_form_return_estimation = null;
        #endregion Parallel Instance Management Code

        #region Members
        /// <summary>
        /// Native bool arrays holding one entry per instrument; they exist only between
        /// DoOnActivate and DoOnDeActivate and are null otherwise.
        /// </summary>
        public unsafe bool*         m_views_is_empty;
        public unsafe bool*         m_confidence_is_defined;
        /// <summary>
        /// When set, deactivation notifies the risk-estimation form, provided risk estimates are
        /// also dirty.
        /// </summary>
        public bool                 m_is_aftertax_changed = false;
        /// <summary>
        /// While true, DoOnStartEndDateChange ignores combo changes, so filling the combos does not
        /// set dates or start a recalculation.
        /// </summary>
        public bool                 m_loading_from_document = false;
        public bool                 is_start_missing = false;
        public bool                 is_end_missing = false;
        public Hashtable            m_column_hash_table;
        public unsafe mwArray*      m_doc_output;
        public DataTable            m_tbl_market_weights;
        public DataTable            m_tbl_views;
        public GridEXValueListItemCollection m_name_values;
        public GridEXValueListItemCollection m_historical_values;
        public FormGetMarketWeights m_frm_get_market_weights;
        public FormGetViewsConfidence m_frm_get_views_confidence;
        public FormGetBlackLittermanViews   m_frm_get_blacklitterman_views;
        /// <summary>
        /// Footnote numbers for each estimation method; DecrementFootnotes renumbers them when an
        /// earlier footnote is removed.
        /// </summary>
        public int                  m_equilibrium_footnote_number;
        public int                  m_implied_footnote_number;
        public int                  m_views_footnote_number;
        public int                  m_blend_footnote_number;
        public int                  m_hist_blend_footnote_number;
        public int                  m_equil_blend_footnote_number;
        public int                  m_bl_footnote_number;
        /// <summary>
        /// Read by CalculateMLEThread as its return value once the status timer call returns.
        /// </summary>
        private bool                m_mle_success;
        #endregion Members

        #region Initialization

        /// <summary>
        /// InitializeComponent must run first, because CustomInit works on the controls it creates.
        /// </summary>
        public FormReturnEstimation()
        {
            InitializeComponent();
            CustomInit();
        }
        #endregion Initialization

        #region Module Interface
        public virtual void OnFormActivate() { DoOnActivate(); }
        public virtual void OnFormDeActivate() { DoOnDeActivate(); }
        public virtual void OnGenerateReport(WPAReportsBaseClass rpt) { DoOnGenerateReport(rpt); }
        #endregion Module Interface

        #region Accessors
        /// <summary>
        /// Shifts down every footnote number strictly greater than index and leaves equal or
        /// smaller ones unchanged. Example: with index 2, the numbers 1, 3 and 5 become 1, 2 and 4.
        /// </summary>
        public void DecrementFootnotes(int index)
        {
            if (m_equilibrium_footnote_number > index)
                m_equilibrium_footnote_number -= 1;
            if (m_implied_footnote_number > index)
                m_implied_footnote_number -= 1;
            if (m_views_footnote_number > index)
                m_views_footnote_number -= 1;
            if (m_blend_footnote_number > index)
                m_blend_footnote_number -= 1;
            if (m_hist_blend_footnote_number > index)
                m_hist_blend_footnote_number -= 1;
            if (m_equil_blend_footnote_number > index)
                m_equil_blend_footnote_number -= 1;
            if (m_bl_footnote_number > index)
                m_bl_footnote_number -= 1;
        }
        #endregion Accessors

        #region Update Mirror
        #endregion Update Mirror

        #region Updates
        protected void ClearForm()
        {
        }

        protected unsafe void DoOnActivate()
        {
            // The dialogs are created anew on each activation, so their tables are fetched again
            // right after and never reused from an earlier activation.
            this.m_frm_get_market_weights = new FormGetMarketWeights();
            this.m_frm_get_views_confidence = new FormGetViewsConfidence();
            this.m_frm_get_blacklitterman_views = new FormGetBlackLittermanViews();
            m_tbl_market_weights = m_frm_get_market_weights.GetTblMarketWeights();
            m_tbl_views = m_frm_get_views_confidence.GetTblViews();
            this.m_frm_get_market_weights.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.m_frm_get_views_confidence.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // Both native arrays are sized from the current instrument count, and
            // FillCalcViewsConfidenceVarsToCalculate indexes them with that same count.
            int num_instruments = DocumentNavigation.GetNumInstruments();
            m_views_is_empty = (bool*)Library.NativeMethods.cpt((uint)(sizeof(bool) * num_instruments));
            // Every instrument starts with an empty view, which makes its first confidence NaN
            // unless a confidence value is given.
            for( int i_return = 0; i_return < num_instruments; ++i_return )
                m_views_is_empty[i_return] = true;
            m_confidence_is_defined = (bool*)Library.NativeMethods.cpt((uint)(sizeof(bool) * num_instruments));
            for (int i_return = 0; i_return < num_instruments; ++i_return)
                m_confidence_is_defined[i_return] = false;
            //** Pull in the current return estimates
            RepopulateForm();
            LoadInputsFromCase();

            HelperReturns.Instance().SetDefaultMarketWeights();
            // Snapshots the input state after the case inputs are loaded.
            m_inputs_state = InputsState();
            // Recalculates only when the stored estimates are dirty and editing is allowed, then
            // clears the dirty flag so the next activation skips the work.
            if (BinaryDocumentMirror.Instance().GetReturnEstimatesDirty() && !BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
            {
                RecalculateReturns();
                BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(false);
            }
            InitializeTopPanels();
            EnableDisableParameterControls();            
            // Calls the checkbox handler with null arguments to bring the date display in line
            // with the checkbox's current state.
            m_chk_showValidDates_CheckedChanged(null, null);
            // The MLE radio button's caption depends on whether the licence enables that feature.
            if (!WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER))
            { m_rdb_use_mle.Text = "Use Maximum Likelihood Estimators (MLE)"; }
            else
            { m_rdb_use_mle.Text = "Fill in missing data"; }
        }

        /// <summary>
        /// Frees both native arrays and nulls the pointers; any views or confidence code run after
        /// this would dereference null.
        /// </summary>
        protected unsafe void DoOnDeActivate()
        {
            Library.NativeMethods.cpr((void *)m_views_is_empty);
            m_views_is_empty = null;
            Library.NativeMethods.cpr((void *)m_confidence_is_defined);
            m_confidence_is_defined = null;
            // A change to the after-tax setting only triggers the risk-estimation form when risk
            // estimates are also dirty.
            if (m_is_aftertax_changed && BinaryDocumentMirror.Instance().GetRiskEstimatesDirty())
                FormFlowControlManager.Instance().NotifyActivateForm(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION);
        }
        /// <summary>
        /// Because of the short-circuit &amp;&amp;, the end date is only set if setting the start
        /// date succeeded. The date-list event fires only when both succeed, but the recalculation
        /// and repopulation run either way.
        /// </summary>
        protected void DoOnStartEndDateChange(object sender, EventArgs e)
        {
            if (!this.m_loading_from_document)
            {
                if (HelperPortfolioConstruction.Instance().SetStartDate(m_cmb_start_date.Text) &&
                    HelperPortfolioConstruction.Instance().SetEndDate(m_cmb_end_date.Text))
                {
                    DocumentObserver.FireOnTimeSeriesDateListChange();
                }
                RecalculateReturns();
                RepopulateForm();
            }
        }
        /// <summary>
        /// The same time string is reused for both dates through the ref argument. create only
        /// controls whether each date is also added to its combo's item list, and the method always
        /// returns true.
        /// </summary>
        protected bool UpdateGuiWithStartEndDates(bool create)
        {
            HelperTimeSeries.TimeSeriesDate start_date;
            HelperTimeSeries.TimeSeriesDate end_date;
            string time = null;
            if (HelperPortfolioConstruction.Instance().GetStartDate(ref time))
            {
                start_date = new HelperTimeSeries.TimeSeriesDate(BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency(), time);
                if (create) { m_cmb_start_date.Items.Add(start_date.GetDateString()); }
                m_cmb_start_date.Text = start_date.GetDateString();
            }
            if (HelperPortfolioConstruction.Instance().GetEndDate(ref time))
            {
                end_date = new HelperTimeSeries.TimeSeriesDate(BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency(), time);
                if (create) { m_cmb_end_date.Items.Add(end_date.GetDateString()); }
                m_cmb_end_date.Text = end_date.GetDateString();
            }
            return true;
        }

        /// <summary>
        /// Handlers are attached only for the two expected-returns template types; other reports
        /// are left untouched.
        /// </summary>
        protected void DoOnGenerateReport(WPAReportsBaseClass rpt)
        {
            if (rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.PRA_EXPECTED_RETURNS
            || rpt.GetWPATemplateReportType() == WPAReportsBaseClass.WPATemplateReportType.EXPECTED_RETURNS)
            {
                WPAReportsBaseClass.OnDataInitializeHandler data_init_callback = new WPAReportsBaseClass.OnDataInitializeHandler(OnPRAExpectedReturnsDataInitializeHandler);
                rpt.SetOnDataInitializeHandler(data_init_callback);
                WPAReportsBaseClass.OnReportStartHandler report_start_callback = new WPAReportsBaseClass.OnReportStartHandler(OnPRAExpectedReturnsReportStartHandler);
                rpt.SetOnReportStartHandler(report_start_callback);
            }
        }
        #endregion Updates

        #region Event Handling
        private void OnViewsChanged(object sender, System.EventArgs e) { DoOnViewsChange(false); }
        private void OnMarketPortfolioWeightsClick(object sender, System.EventArgs e) { DoMarketPortfolioWeightsClick();}
        /// <summary>
        /// Market weights feed both the beta-based and the Black-Litterman estimates, so both are
        /// recomputed.
        /// </summary>
        private void OnMarketPortfolioWeightsChanged(object sender, System.EventArgs e) {DoOnBetaInputsChange(); DoOnBlackLittermanInputsChange();}
        private void OnViewsConfidenceClick(object sender, System.EventArgs e) { DoViewsConfidenceClick(); }       
        /// <summary>
        /// Commits the edited cell to the bound data.
        /// </summary>
        private void OnCellEdited(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e) { this.m_grd_returns.UpdateData(); }
        private void OnReturnSelectionChange(object sender, EventArgs e) {  DoOnReturnSelectionChange(sender); }
        /// <summary>
        /// Grid columns 3 and 4 are made visible only for the copy, so the copied table includes
        /// them, and are hidden again afterwards.
        /// </summary>
        private void OnCopyTableToExcel(object sender, System.EventArgs e) { this.m_grd_returns.RootTable.Columns[3].Visible = true; this.m_grd_returns.RootTable.Columns[4].Visible = true; JanusUtils.HandleCopyTableClick(m_grd_returns, true); this.m_grd_returns.RootTable.Columns[3].Visible = false; this.m_grd_returns.RootTable.Columns[4].Visible = false; }
        /// <summary>
        /// Pasting views is refused while estimates are after-tax; otherwise the clipboard goes
        /// into the VIEWS data column and views are recomputed only if the paste succeeded.
        /// </summary>
        private void OnPasteViews(object sender, System.EventArgs e)
        { 
            if (!BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates())
            {
                if (JanusUtils.HandlePasteClick(this.m_tbl_returns, (int)DATA_COLUMNS.VIEWS))
                {
                    DoOnViewsChange(false);           
                }
            }
            else
            {
                MessageLogger.LogMessage("Views must be entered pre-tax", true);
            }
        }
        /// <summary>
        /// Tau only affects the Black-Litterman estimate.
        /// </summary>
        private void m_nmr_tau_ValueChanged(object sender, EventArgs e)
        {
            DoOnBlackLittermanInputsChange();
        }
        /// <summary>
        /// Risk aversion, the anchor instrument and the anchor return all feed only the
        /// implied-returns recomputation.
        /// </summary>
        private void OnRiskAversionChanged(object sender, EventArgs e) 
        { 
            DoOnImpliedInputsChange();    
        }
    
        private void DoOnMinInstrumentSelectedIndexChanged(object sender, EventArgs e) 
        {
            DoOnImpliedInputsChange();
        }
        private void DoOnMinReturnValueChanged(object sender, EventArgs e) 
        { 
            DoOnImpliedInputsChange();
        }
    
        private void OnColumnHeaderClick(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e) {DoOnColumnHeaderClick(e.Column);}        
        private void OnMLECheckedChanged(object sender, EventArgs e) { DoOnMLECheckChange(); }
        /// <summary>
        /// Switching between after-tax and pre-tax recalculates every estimate.
        /// </summary>
        private void OnAfterTaxCheckedChanged(object sender, EventArgs e) { RecalculateReturns(); }
        private void OnDateComboDrawItem(object sender, DrawItemEventArgs e) { DoOnDateComboDrawItem(sender, e); }
        #endregion

        #region Update graphs
        #endregion Update

        #region Calculations
        /// <summary>
        /// These parameterless overloads call the full versions with their defaults: None as the
        /// estimation type and false as the flag.
        /// </summary>
        protected void RecalculatePreTaxReturns() { RecalculatePreTaxReturns(RETURN_ESTIMATION_TYPES.None, false); }
        protected void DoOnBetaInputsChange() { DoOnBetaInputsChange(false); }
        protected void DoOnBlackLittermanInputsChange() { DoOnBlackLittermanInputsChange(false); }
        protected void DoOnImpliedInputsChange() { DoOnImpliedInputsChange(false); }
        protected void RecalculateReturns() { RecalculateReturns(RETURN_ESTIMATION_TYPES.None); }
        
        /// <summary>
        /// Reads the risk-free rate and market return from their controls into the caller's
        /// pointers; if a value cannot be converted, 0 is written instead.
        /// </summary>
        protected unsafe void FillCalcBetaReturnVars(double* market_return, double* risk_free)
        {
            int num_instruments = DocumentNavigation.GetNumInstruments();
            double risk_free_local;
            double market_return_local = 0;
            try { risk_free_local = Convert.ToDouble(m_nmr_risk_free.Value); }
            catch (Exception) { risk_free_local = 0; }
            *risk_free = risk_free_local;
            try { market_return_local = Convert.ToDouble(m_nmr_market_return.Value); }
            catch (Exception) { market_return_local = 0; }
            *market_return = market_return_local;
        }
        /// <summary>
        /// Writes tau to the caller's pointer, or 0 if the control value cannot be converted.
        /// </summary>
        protected unsafe void FillCalcBlackLittermanReturnVars(double* tau)
        {
            int num_instruments = DocumentNavigation.GetNumInstruments();
            double tau_local = 0;
            try { tau_local = Convert.ToDouble(m_nmr_tau.Value); }
            catch (Exception) { tau_local = 0; }
            *tau = tau_local;
        }
        /// <summary>
        /// Writes the risk aversion (0 if it cannot be converted), the anchor return, and the
        /// anchor instrument's display-order index. If converting the anchor return throws,
        /// *anchor_value is left as the caller had it.
        /// </summary>
        protected unsafe void FillCalcImpliedReturnVars(double* risk_aversion, double* anchor_index, double* anchor_value)
        {
            int num_instruments = DocumentNavigation.GetNumInstruments();
            double risk_aversion_local = 0;
            try { risk_aversion_local = Convert.ToDouble(m_nmr_risk_aversion.Value); }
            catch (Exception) {risk_aversion_local = 0;}
            *risk_aversion = risk_aversion_local;
            try
            {
                decimal min_val = this.m_nmr_min_return.Value;
                double local_min = Convert.ToDouble(min_val);
                *anchor_value = local_min;
            }
            catch (Exception) { }
            // NaN stays as the anchor index when no combo item matches the typed name.
            double anchor_index_local = double.NaN;
			try
			{
                string name = m_cbx_min_instrument.Text;
                bool instrument_found = false;
                // Each item's Value is a display order; it is turned into an asset id and then a
                // display name, which is compared with the combo text. There is no break, so the
                // last matching item wins.
                for (int i = 0; i < this.m_cbx_min_instrument.Items.Count; ++i)
                {
                    string asset_id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(Convert.ToInt32(m_cbx_min_instrument.Items[i].Value));
                    if (name.CompareTo(HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(asset_id)) == 0)
                    {
                        anchor_index_local = Convert.ToDouble(m_cbx_min_instrument.Items[i].Value);
                        instrument_found = true;
                    }
                }
                // With no match, the combo text is reset to a prompt, and the NaN index is still
                // written below.
                if (!instrument_found)
                    m_cbx_min_instrument.Text = "Select Instrument";
            }
            catch (Exception) { }
            *anchor_index = (double)anchor_index_local;
        }
        
        protected unsafe void FillCalcViewsConfidenceVars(mwArray* views, mwArray* confidence)
        {
        }
        
        /// <summary>
        /// Column 1 of each views-table row is copied into the views array and column 2 into the
        /// confidence array; the local names are the other way round. The loop assumes the table
        /// has at least num_instruments rows. Example: a row with "0.08" in column 1 and an empty
        /// column 2, on a first call, gives confidence NaN (its view was still flagged empty) and
        /// view 0.08. A second identical call gives confidence 0.5, because the view is now
        /// non-empty and no confidence was defined.
        /// </summary>
        protected unsafe void FillCalcViewsConfidenceVarsToCalculate(mwArray* views, mwArray* confidence)
        {
            int num_instruments = DocumentNavigation.GetNumInstruments();

            double* out_data;
            double* out_confidence2;
            out_data = (double*)Library.NativeMethods.cpt((uint)(sizeof(double) * num_instruments));
            out_confidence2 = (double*)Library.NativeMethods.cpt((uint)(sizeof(double) * num_instruments));
            
            for (int u = 0; u < num_instruments; u++)
            {
                string view_string;
                string confidence_string;

                // Values are trimmed, so a cell holding only spaces counts as empty.
                confidence_string = this.m_tbl_views.Rows[u][1].ToString();
                view_string       = this.m_tbl_views.Rows[u][2].ToString();
                confidence_string = confidence_string.Trim();
                view_string = view_string.Trim();
                
                // A confidence that parses marks the instrument as having a defined confidence;
                // one that does not parse becomes NaN, and the flag is left as it was.
                if ((view_string.Length != 0) && view_string.CompareTo("") != 0)
                {
                    double tempConf;
                    try
                    {
                        tempConf = Convert.ToDouble(view_string);
                        m_confidence_is_defined[u] = true;
                    }
                    catch (Exception) { tempConf=double.NaN; }
                    out_confidence2[u] = tempConf;    
                }
                else
                {
                    // This check reads m_views_is_empty as left by the previous call, or as set on
                    // activation, because this row's view flag is only updated further down.
                    if (m_views_is_empty[u])
                        out_confidence2[u] = double.NaN;
                    else if (!m_views_is_empty[u] && !m_confidence_is_defined[u])
                        out_confidence2[u] = (double)0.5;
                }
                
                // A non-empty view that fails to parse becomes 0 but still counts as a non-empty
                // view; an empty one becomes NaN and is flagged empty.
                if ((confidence_string.Length != 0) && confidence_string.CompareTo("") != 0)
                {
                    double tempViews;
                    try
                    {
                        tempViews = Convert.ToDouble(confidence_string);
                    }
                    catch (Exception) { tempViews=0; }
                    out_data[u] = tempViews;   
                    m_views_is_empty[u] = false;
                }
                else
                {
                    m_views_is_empty[u] = true;
                    out_data[u] = double.NaN;
                }
               }

            // A return of -1 from the copy raises the runtime's error.
            if (Library.NativeMethods.array_ref_set_numeric_mxDouble(views->m_pr, out_data, num_instruments) == -1)
            {
                // Called when copying views fails; the same is done for a failed confidence copy.
                Library.NativeMethods.ben();
            }
            if (Library.NativeMethods.array_ref_set_numeric_mxDouble(confidence->m_pr, out_confidence2, num_instruments) == -1)
            {
                Library.NativeMethods.ben();
            }

            // Both temporary buffers are freed after their contents have been copied into the
            // native arrays' data.
            Library.NativeMethods.cpr(out_data);
            Library.NativeMethods.cpr(out_confidence2);
                
        }
        #endregion Calculations

        #region Helpers
        /// <summary>
        /// Maps an estimation type to its grid column. Historical and MLEHistorical share one
        /// column; any type not listed stays NAME, which removes all bolding without bolding
        /// anything.
        /// </summary>
        protected void HighlightActiveReturn(RETURN_ESTIMATION_TYPES type)
        {
            COLUMNS visible_column = COLUMNS.NAME;
            switch (type)
            {
                case RETURN_ESTIMATION_TYPES.Historical:
                case RETURN_ESTIMATION_TYPES.MLEHistorical:
                    visible_column = COLUMNS.HISTORICAL;
                    break;
                case RETURN_ESTIMATION_TYPES.Beta:
                    visible_column = COLUMNS.EQUILIBRIUM_AND_BETA;
                    break;
                case RETURN_ESTIMATION_TYPES.Implied:
                    visible_column = COLUMNS.IMPLIED;
                    break;
                case RETURN_ESTIMATION_TYPES.Views:
                    visible_column = COLUMNS.VIEWS;
                    break;
                case RETURN_ESTIMATION_TYPES.HistViews:
                    visible_column = COLUMNS.HISTORICAL_VIEWS;
                    break;
                case RETURN_ESTIMATION_TYPES.BetaViews:
                    visible_column = COLUMNS.EQUILIBRIUM_VIEWS;
                    break;
                case RETURN_ESTIMATION_TYPES.BlackLitterman:
                    visible_column = COLUMNS.BLACK_LITTERMAN;
                    break;
            }
            HighlightActiveReturn(visible_column);
        }
        /// <summary>
        /// Every column up to COUNT is un-bolded first, so at most one column is bold afterwards.
        /// </summary>
        protected void HighlightActiveReturn(COLUMNS type)
        {
            for (int i = 0; i < (int)COLUMNS.COUNT; ++i)
            {
                this.m_grd_returns.RootTable.Columns[i].CellStyle.FontBold = Janus.Windows.GridEX.TriState.False;
                this.m_grd_returns.RootTable.Columns[i].HeaderStyle.FontBold = Janus.Windows.GridEX.TriState.False;
            }
            if (type != COLUMNS.NAME)
            {
                this.m_grd_returns.RootTable.Columns[(int)type].CellStyle.FontBold = Janus.Windows.GridEX.TriState.True;
                this.m_grd_returns.RootTable.Columns[(int)type].HeaderStyle.FontBold = Janus.Windows.GridEX.TriState.True;
            }
        }
        /// <summary>
        /// Checks the radio button for the given type. PreTaxViews changes nothing, and None
        /// unchecks the six buttons listed in its case.
        /// </summary>
        protected void SelectActiveReturn(RETURN_ESTIMATION_TYPES type)
        {
            switch (type)
            {
                case RETURN_ESTIMATION_TYPES.Historical:
                case RETURN_ESTIMATION_TYPES.MLEHistorical:
                    m_rdb_historical.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.Beta:
                    m_rdb_beta.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.Implied:
                    m_rdb_implied.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.Views:
                    m_rdb_views.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.HistViews:
                    m_rdb_historical_views.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.BetaViews:
                    m_rdb_beta_views.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.BlackLitterman:
                    m_rdb_blacklitterman.Checked = true;
                    break;
                case RETURN_ESTIMATION_TYPES.PreTaxViews:
                    break;
                case RETURN_ESTIMATION_TYPES.None:
                    m_rdb_beta.Checked = false;
                    m_rdb_beta_views.Checked = false;
                    m_rdb_historical_views.Checked = false;
                    m_rdb_historical.Checked = false;
                    m_rdb_implied.Checked = false;
                    m_rdb_views.Checked = false;
                    break;

            }
        }
        /// <summary>
        /// The column's Tag holds an estimation-type number, parsed here and stored through the
        /// type overload.
        /// </summary>
        protected void SetActiveReturnInDocument(COLUMNS type)
        { 
            RETURN_ESTIMATION_TYPES retType = (RETURN_ESTIMATION_TYPES)Convert.ToInt16(this.m_grd_returns.RootTable.Columns[(int)type].Tag.ToString());
            SetActiveReturnInDocument(retType);
        }
        /// <summary>
        /// Reconciles Historical and MLEHistorical with the MLE radio button, so the type stored is
        /// the variant that button currently selects.
        /// </summary>
        protected void SetActiveReturnInDocument(RETURN_ESTIMATION_TYPES type)
        {
            if (type == RETURN_ESTIMATION_TYPES.Historical)
            { 
                if (m_rdb_use_mle.Checked)
                    { type = RETURN_ESTIMATION_TYPES.MLEHistorical; }
            }
            else if (type == RETURN_ESTIMATION_TYPES.MLEHistorical)
            {
                if (!this.m_rdb_use_mle.Checked)
                    { type = RETURN_ESTIMATION_TYPES.Historical; }
            }
            HelperReturns.Instance().SetActiveReturnEstimationType(type);
        }
        /// <summary>
        /// Acts only on the button that became checked, so the unchecked button's event does
        /// nothing. The tag is parsed as a grid column. Any exception is swallowed, including the
        /// one raised when sender is not a UIRadioButton and radioButton is null.
        /// </summary>
        protected void DoOnReturnSelectionChange(object sender)
        {
            object tag;
            Janus.Windows.EditControls.UIRadioButton radioButton = sender as Janus.Windows.EditControls.UIRadioButton;
            try
            {
                if (radioButton.Checked)
                {
                    tag = radioButton.Tag;
                    HighlightActiveReturn((COLUMNS)Convert.ToInt16(tag.ToString()));
                    SetActiveReturnInDocument((COLUMNS)Convert.ToInt16(tag.ToString()));
                    EnableDisableParameterControls();
                    UpdateInformationPanel((COLUMNS)(Convert.ToInt16(tag.ToString())));
                }
            }
            catch (Exception ){}
        }

        /// <summary>
        /// Disables and hides everything, then opens exactly one parameter panel: historical,
        /// implied, views for the views and historical-views buttons, and equilibrium for all other
        /// cases. Controls are re-enabled only per the selected method. In read-only mode only the
        /// views buttons and the tau controls are enabled, and tau is not made visible.
        /// </summary>
        protected void EnableDisableParameterControls()
        {
            // first disable everything
            m_lbl_market_return.Enabled = false;
            m_lbl_risk_free.Enabled = false;
            m_nmr_market_return.Enabled = false;
            m_nmr_risk_free.Enabled = false;
            m_btn_market_weights.Enabled = false;
            m_btn_views_confidence.Enabled = false;
            m_btn_views_confidence2.Enabled = true;
            m_lbl_tau.Enabled = false;
            m_lbl_tau_symbol.Enabled = false;
            m_nmr_tau.Enabled = false;
            m_lbl_tau.Visible = false;
            m_lbl_tau_symbol.Visible = false;
            m_nmr_tau.Visible = false;
            m_nmr_risk_aversion.Enabled = false;
            m_lbl_min_return.Enabled = false;
            m_nmr_min_return.Enabled = false;
            m_lbl_min_return_description.Enabled = false;
            m_cbx_min_instrument.Enabled = false;
            // then enable the controls that are applicable
            m_pnl_top_historical.Closed = true;
            m_pnl_top_equilibrium.Closed = true;
            m_pnl_top_implied.Closed = true;
            m_pnl_top_views.Closed = true;
            if (this.m_rdb_historical.Checked)
            {  
                ((UIPanelBase)m_pnl_top_historical).Closed = false;
            }
            else if (this.m_rdb_implied.Checked)
            {
                ((UIPanelBase)m_pnl_top_implied).Closed = false;
            }
            else if (!this.m_rdb_views.Checked && !this.m_rdb_historical_views.Checked)
            {
                ((UIPanelBase)m_pnl_top_equilibrium).Closed = false;
            }
            else
            {
                ((UIPanelBase)m_pnl_top_views).Closed = false;
            }

            m_pnl_top_historicalContainer.Enabled = false;
            m_pnl_aftertaxContainer.Enabled = false;
            if (!BinaryDocumentMirror.Instance().IsEstimationsReadOnly())
            {
                m_pnl_top_historicalContainer.Enabled = true;            
                m_pnl_aftertaxContainer.Enabled = true;                
                if (m_rdb_beta.Checked || m_rdb_beta_views.Checked || this.m_rdb_blacklitterman.Checked)
                {
                    m_lbl_risk_free.Enabled = true;
                    m_nmr_market_return.Enabled = true;
                    m_lbl_market_return.Enabled = true;
                    m_nmr_risk_free.Enabled = true;
                    m_btn_market_weights.Enabled = true;                
                }
                if (m_rdb_views.Checked || m_rdb_beta_views.Checked || this.m_rdb_historical_views.Checked || m_rdb_blacklitterman.Checked)
                { 
                    m_btn_views_confidence.Enabled = true;
                    m_btn_views_confidence2.Enabled = true;
                }
                if (m_rdb_blacklitterman.Checked)
                {
                    m_lbl_tau.Enabled = true;
                    m_lbl_tau_symbol.Enabled = true;
                    m_nmr_tau.Enabled = true;
                    m_lbl_tau.Visible = true;
                    m_lbl_tau_symbol.Visible = true;
                    m_nmr_tau.Visible = true;
                }
                if (m_rdb_implied.Checked)
                {
                    m_nmr_risk_aversion.Enabled = true;                
                    // The anchor controls are enabled only when the combo has instruments to
                    // choose from.
                    if (this.m_cbx_min_instrument.Items.Count > 0)
                    {
                        m_cbx_min_instrument.Enabled = true;
                        m_nmr_min_return.Enabled = true;
                        m_lbl_min_return.Enabled = true;
                        m_lbl_min_return_description.Enabled = true;
                    }
                }
            }
            else
            {
                if (m_rdb_views.Checked || m_rdb_beta_views.Checked || this.m_rdb_historical_views.Checked || m_rdb_blacklitterman.Checked)
                { 
                    m_btn_views_confidence.Enabled = true;
                    m_btn_views_confidence2.Enabled = true;
                }
                if (m_rdb_blacklitterman.Checked)
                {
                    m_lbl_tau.Enabled = true;
                    m_lbl_tau_symbol.Enabled = true;
                    m_nmr_tau.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Shows the parameter panels as tabs without a caption, opens the historical one, and
        /// gives all four the same "Parameters" text.
        /// </summary>
        protected void InitializeTopPanels()
        {
            m_pnl_top_tab_parameters.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.Tab;
            m_pnl_top_tab_parameters.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
            ((UIPanelBase)m_pnl_top_historical).Closed = false;
            ((UIPanelBase)m_pnl_top_implied).Closed = true;
            ((UIPanelBase)m_pnl_top_equilibrium).Closed = true;
            ((UIPanelBase)m_pnl_top_views).Closed = true;

            string tab_parameters = "Parameters";
            m_pnl_top_historical.Text = tab_parameters;
            m_pnl_top_implied.Text = tab_parameters;
            m_pnl_top_equilibrium.Text = tab_parameters;
            m_pnl_top_views.Text = tab_parameters;
        }
        /// <summary>
        /// Runs CalculateMLE on a new thread handed to the status timer, then returns m_mle_success
        /// as it stands once ShowStatusTimer returns.
        /// </summary>
        protected bool CalculateMLEThread()
        {
            System.Threading.Thread msg_thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.CalculateMLE));
            msg_thread.Priority = System.Threading.ThreadPriority.Normal;
            FormStatus.Instance().ShowStatusTimer(msg_thread, "Updating return estimates...");
            return m_mle_success;
        }
        /// <summary>
        /// Headers without a Tag, or with an empty one, are ignored. Otherwise the header's
        /// estimation type drives the radio button, the bolding and the stored type, in that order.
        /// </summary>
        protected void DoOnColumnHeaderClick(Janus.Windows.GridEX.GridEXColumn col)
        {
            if (col.Tag != null && col.Tag.ToString().Length > 0)
            {
                RETURN_ESTIMATION_TYPES estimation_type = (RETURN_ESTIMATION_TYPES)Convert.ToInt16(col.Tag.ToString());
                SelectActiveReturn(estimation_type);
                HighlightActiveReturn(estimation_type);
                SetActiveReturnInDocument(estimation_type);
            }
        }
        #endregion Helpers
        #region Janus Custom Binding
        
        #endregion Janus Custom Binding
	}
}
#pragma warning restore 1591
