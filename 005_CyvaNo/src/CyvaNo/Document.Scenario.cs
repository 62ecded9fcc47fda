/*
 * Typed tables and rows for a workspace's scenario settings and the instruments it covers, with
 * return and risk estimates per instrument and a correlation block. The chain runs Workspace,
 * Scenario, Instruments, Instrument, then ReturnEstimations and RiskEstimations under each
 * instrument, and CorrelationEstimations under the instrument set. A child table holds a hidden
 * column named after its parent's id column. Most tables build their columns through the
 * DocumentDataTable helpers, while RiskEstimation adds its columns directly with an explicit XML
 * mapping. Row properties cast indexer values, so reading a cell that holds DBNull throws unless a
 * null test comes first.
 */
#pragma warning disable 1591

namespace CyvaNo {
    using System.Data;
    
    
    /// <summary>
    /// Tables of the workspace, the scenario and its instruments with their estimates.
    /// </summary>
    public partial class Document : global::System.Data.DataSet {

        /// <summary>
        /// Top of this hierarchy: its only column is the hidden Workspace_Id, which Scenario rows
        /// carry to name their workspace.
        /// </summary>
        public class WorkspaceDataTable : DocumentDataTable {

            internal WorkspaceDataTable() : 
                    base("Workspace") {
                // True marks this as the table's own id column; child tables add the same name
                // with false.
                base.AddHiddenColumn("Workspace_Id", true);
            }

            internal WorkspaceDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Workspace_IdColumn {
                get { return base.Columns["Workspace_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new WorkspaceRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(WorkspaceRow);
            }
        }
        
        public class WorkspaceRow : DataRow {

            internal WorkspaceRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Scenario settings (start and end dates, a base currency and a real-returns flag) tied to
        /// their workspace by Workspace_Id.
        /// </summary>
        public class ScenarioDataTable : DocumentDataTable {

            internal ScenarioDataTable() : 
                    base("Scenario") {
                // The dates are plain string columns, so the table enforces neither a date format
                // nor an order between start and end.
                base.AddColumn("m_start_date", typeof(string));
                base.AddColumn("m_end_date", typeof(string));
                base.AddColumn("m_base_currency", typeof(string));
                base.AddColumn("m_real_returns", typeof(bool));
                base.AddHiddenColumn("Scenario_Id", true);
                base.AddHiddenColumn("Workspace_Id", false);
            }

            internal ScenarioDataTable(DataTable table) : 
                    base(table) {
            }

            /// <summary>
            /// Both column properties resolve by name on every call and return null when the name
            /// is absent.
            /// </summary>
            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            internal DataColumn Workspace_IdColumn {
                get { return base.Columns["Workspace_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ScenarioRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ScenarioRow);
            }
        }
        
        public class ScenarioRow : DataRow {

            internal ScenarioRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// The string properties of this row have no null tests; reading one while its cell is
            /// DBNull throws InvalidCastException.
            /// </summary>
            public string m_start_date {
                get { return ((string)(this["m_start_date"])); }
                set { this["m_start_date"] = value; }
            }

            public string m_end_date {
                get { return ((string)(this["m_end_date"])); }
                set { this["m_end_date"] = value; }
            }

            public string m_base_currency {
                get { return ((string)(this["m_base_currency"])); }
                set { this["m_base_currency"] = value; }
            }

            /// <summary>
            /// Unboxing DBNull to bool throws as well, so a scenario row whose flag was never set
            /// cannot be read here.
            /// </summary>
            public bool m_real_returns {
                get { return ((bool)(this["m_real_returns"])); }
                set { this["m_real_returns"] = value; }
            }
        }
        
        /// <summary>
        /// Instrument-set level under a scenario, holding settings for the whole set: an after-tax
        /// flag and, as strings, the active return estimation, active risk estimation and
        /// periodicity.
        /// </summary>
        public class InstrumentsDataTable : DocumentDataTable {

            internal InstrumentsDataTable() : 
                    base("Instruments") {
                base.AddColumn("m_is_aftertax", typeof(bool));
                base.AddColumn("m_active_return_estimation", typeof(string));
                base.AddColumn("m_active_risk_estimation", typeof(string));
                base.AddColumn("m_periodicity", typeof(string));
                // Instruments_Id is what both Instrument and CorrelationEstimations rows carry to
                // point at this set.
                base.AddHiddenColumn("Instruments_Id", true);
                base.AddHiddenColumn("Scenario_Id", false);
            }

            internal InstrumentsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Instruments_IdColumn {
                get { return base.Columns["Instruments_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new InstrumentsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(InstrumentsRow);
            }
        }
        
        public class InstrumentsRow : DataRow {

            internal InstrumentsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public bool m_is_aftertax {
                get { return ((bool)(this["m_is_aftertax"])); }
                set { this["m_is_aftertax"] = value; }
            }

            public string m_active_return_estimation {
                get { return ((string)(this["m_active_return_estimation"])); }
                set { this["m_active_return_estimation"] = value; }
            }

            public string m_active_risk_estimation {
                get { return ((string)(this["m_active_risk_estimation"])); }
                set { this["m_active_risk_estimation"] = value; }
            }

            public string m_periodicity {
                get { return ((string)(this["m_periodicity"])); }
                set { this["m_periodicity"] = value; }
            }

            /// <summary>
            /// The flag is a bool, so when this returns true, reading m_is_aftertax would throw
            /// InvalidCastException on the unboxing cast.
            /// </summary>
            public bool Ism_is_aftertaxNull() {
                return this.IsNull("m_is_aftertax");
            }

            /// <summary>
            /// Returns the Instrument rows under this set through the relation
            /// Instruments_Instrument; the typed array cast relies on InstrumentDataTable's
            /// GetRowType returning InstrumentRow.
            /// </summary>
            public InstrumentRow[] GetInstrumentRows() {
                return ((InstrumentRow[])(base.GetChildRows(this.Table.ChildRelations["Instruments_Instrument"])));
            }
        }
        
        /// <summary>
        /// One instrument per row, covering display order, identifiers, names, transaction cost,
        /// type and a flag. Its Instrument_Id is the key that both ReturnEstimations and
        /// RiskEstimations rows carry.
        /// </summary>
        public class InstrumentDataTable : DocumentDataTable {

            internal InstrumentDataTable() : 
                    base("Instrument") {
                // Display order is stored as a value; rows stay in insertion order in Rows, so any
                // ordered view has to sort on this column.
                base.AddColumn("m_display_order", typeof(long));
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_name", typeof(string));
                base.AddColumn("m_time_series_name", typeof(string));
                base.AddColumn("m_transaction_cost", typeof(double));
                base.AddColumn("m_type", typeof(string));
                base.AddColumn("m_zenrifen_supplied", typeof(bool));
                base.AddHiddenColumn("Instrument_Id", true);
                base.AddHiddenColumn("Instruments_Id", false);
            }

            internal InstrumentDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Instrument_IdColumn {
                get { return base.Columns["Instrument_Id"]; }
            }

            internal DataColumn Instruments_IdColumn {
                get { return base.Columns["Instruments_Id"]; }
            }

            /// <summary>
            /// Every row created for this table is an InstrumentRow, which is what lets
            /// GetInstrumentRows cast its array.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new InstrumentRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(InstrumentRow);
            }
        }
        
        public class InstrumentRow : DataRow {

            internal InstrumentRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Unboxes to long; a DBNull display order throws InvalidCastException here.
            /// </summary>
            public long m_display_order {
                get { return ((long)(this["m_display_order"])); }
                set { this["m_display_order"] = value; }
            }

            public string m_instrument_id {
                get { return ((string)(this["m_instrument_id"])); }
                set { this["m_instrument_id"] = value; }
            }

            public string m_name {
                get { return ((string)(this["m_name"])); }
                set { this["m_name"] = value; }
            }

            public string m_time_series_name {
                get { return ((string)(this["m_time_series_name"])); }
                set { this["m_time_series_name"] = value; }
            }

            /// <summary>
            /// Reading a transaction cost that was never set throws on the unboxing cast to double.
            /// </summary>
            public double m_transaction_cost {
                get { return ((double)(this["m_transaction_cost"])); }
                set { this["m_transaction_cost"] = value; }
            }

            public string m_type {
                get { return ((string)(this["m_type"])); }
                set { this["m_type"] = value; }
            }

            public bool m_zenrifen_supplied {
                get { return ((bool)(this["m_zenrifen_supplied"])); }
                set { this["m_zenrifen_supplied"] = value; }
            }
        }
        
        /// <summary>
        /// Return-estimation parameters for one instrument, linked by Instrument_Id. Most are
        /// doubles, with the anchor instrument as a long and the pick as a string; the table's own
        /// ReturnEstimations_Id is what ReturnEstimation rows point back to.
        /// </summary>
        public class ReturnEstimationsDataTable : DocumentDataTable {

            internal ReturnEstimationsDataTable() : 
                    base("ReturnEstimations") {
                base.AddColumn("m_market_return", typeof(double));
                base.AddColumn("m_risk_free_rate", typeof(double));
                base.AddColumn("m_tau", typeof(double));
                base.AddColumn("m_risk_aversion", typeof(double));
                // The anchor instrument is typed long, like Instrument.m_display_order, rather
                // than string like m_instrument_id, and no relation in these tables ties it to a
                // particular instrument row.
                base.AddColumn("m_anchor_instrument", typeof(long));
                base.AddColumn("m_anchor_return", typeof(double));
                base.AddColumn("m_view", typeof(double));
                base.AddColumn("m_confidence", typeof(double));
                base.AddColumn("m_market_weight", typeof(double));
                base.AddColumn("m_bl_view", typeof(double));
                base.AddColumn("m_bl_confidence", typeof(double));
                base.AddColumn("m_bl_pick", typeof(string));
                base.AddHiddenColumn("ReturnEstimations_Id", true);
                base.AddHiddenColumn("Instrument_Id", false);
            }

            internal ReturnEstimationsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn ReturnEstimations_IdColumn {
                get { return base.Columns["ReturnEstimations_Id"]; }
            }

            internal DataColumn Instrument_IdColumn {
                get { return base.Columns["Instrument_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ReturnEstimationsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ReturnEstimationsRow);
            }
        }
        
        /// <summary>
        /// This row has no typed accessors, so its cells are reached through the DataRow indexer by
        /// column name, with the caller doing the casts.
        /// </summary>
        public class ReturnEstimationsRow : DataRow {

            internal ReturnEstimationsRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Child of ReturnEstimations holding only the hidden parent id; with no id column of its
        /// own, no other table can point at its rows.
        /// </summary>
        public class ReturnEstimationDataTable : DocumentDataTable {

            internal ReturnEstimationDataTable() : 
                    base("ReturnEstimation") {
                base.AddHiddenColumn("ReturnEstimations_Id", false);
            }

            internal ReturnEstimationDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn ReturnEstimations_IdColumn {
                get { return base.Columns["ReturnEstimations_Id"]; }
            }

            /// <summary>
            /// Rows.Remove drops the row at once instead of marking it Deleted as DataRow.Delete
            /// would, so RejectChanges cannot bring it back; a row that is not in this table causes
            /// an exception.
            /// </summary>
            public void RemoveReturnEstimationRow(ReturnEstimationRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ReturnEstimationRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ReturnEstimationRow);
            }
        }
        
        public class ReturnEstimationRow : DataRow {

            internal ReturnEstimationRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Groups the risk estimates of one instrument, holding its own RiskEstimations_Id and the
        /// Instrument_Id of that instrument.
        /// </summary>
        public class RiskEstimationsDataTable : DocumentDataTable {

            internal RiskEstimationsDataTable() : 
                    base("RiskEstimations") {
                base.AddHiddenColumn("RiskEstimations_Id", true);
                base.AddHiddenColumn("Instrument_Id", false);
            }

            internal RiskEstimationsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn RiskEstimations_IdColumn {
                get { return base.Columns["RiskEstimations_Id"]; }
            }

            internal DataColumn Instrument_IdColumn {
                get { return base.Columns["Instrument_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RiskEstimationsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(RiskEstimationsRow);
            }
        }
        
        public class RiskEstimationsRow : DataRow {

            internal RiskEstimationsRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        public partial class RiskEstimationDataTable {

            private RiskEstimationRowChangeEventHandler cwq;
            private RiskEstimationRowChangeEventHandler cwr;
            private RiskEstimationRowChangeEventHandler cws;
            private RiskEstimationRowChangeEventHandler cwt;

            /// <summary>
            /// Adds its columns directly rather than through the helpers. Every data column maps to
            /// an XML attribute, so WriteXml writes them as attributes of the RiskEstimation
            /// element, while RiskEstimations_Id is Hidden and is left out of the XML.
            /// </summary>
            internal RiskEstimationDataTable() : 
                    base("RiskEstimation") {
                base.Columns.Add("m_risk_estimate", typeof(double)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_estimate_basis", typeof(string)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_dirty", typeof(bool)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_decay_factor", typeof(double)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_outlier_threshold", typeof(double)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_outlier_forecast", typeof(double)).ColumnMapping = MappingType.Attribute;
                // The threshold index is a long, while the threshold value is a double and the
                // operator and type are strings; nothing here checks that they fit together.
                base.Columns.Add("m_threshold_index", typeof(long)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_threshold_operator", typeof(string)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_threshold_value", typeof(double)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_threshold_type", typeof(string)).ColumnMapping = MappingType.Attribute;
                base.Columns.Add("m_is_risk_mle_checked", typeof(bool)).ColumnMapping = MappingType.Attribute;
                // The parent id is an int column, and the table declares no id of its own, so
                // RiskEstimation is a leaf with no child table.
                base.Columns.Add("RiskEstimations_Id", typeof(int)).ColumnMapping = MappingType.Hidden;
            }

            /// <summary>
            /// Only the source table's name reaches the base constructor, and the parameterless
            /// constructor's column list does not run; columns and settings come through
            /// CopySettings.
            /// </summary>
            internal RiskEstimationDataTable(DataTable table) : 
                    base(table.TableName) {
                DocumentDataTable.CopySettings(this, table);
            }

            /// <summary>
            /// Each column property resolves by name on every call; when a column of that name is
            /// missing, the lookup returns null rather than throwing.
            /// </summary>
            internal DataColumn m_risk_estimateColumn {
                get { return base.Columns["m_risk_estimate"]; }
            }

            internal DataColumn m_estimate_basisColumn {
                get { return base.Columns["m_estimate_basis"]; }
            }

            internal DataColumn m_dirtyColumn {
                get { return base.Columns["m_dirty"]; }
            }

            internal DataColumn m_decay_factorColumn {
                get { return base.Columns["m_decay_factor"]; }
            }

            internal DataColumn m_outlier_thresholdColumn {
                get { return base.Columns["m_outlier_threshold"]; }
            }

            internal DataColumn m_outlier_forecastColumn {
                get { return base.Columns["m_outlier_forecast"]; }
            }

            internal DataColumn m_threshold_indexColumn {
                get { return base.Columns["m_threshold_index"]; }
            }

            internal DataColumn m_threshold_operatorColumn {
                get { return base.Columns["m_threshold_operator"]; }
            }

            internal DataColumn m_threshold_valueColumn {
                get { return base.Columns["m_threshold_value"]; }
            }

            internal DataColumn m_threshold_typeColumn {
                get { return base.Columns["m_threshold_type"]; }
            }

            internal DataColumn m_is_risk_mle_checkedColumn {
                get { return base.Columns["m_is_risk_mle_checked"]; }
            }

            internal DataColumn RiskEstimations_IdColumn {
                get { return base.Columns["RiskEstimations_Id"]; }
            }

            /// <summary>
            /// foreach over the table visits Rows in collection order, including rows marked
            /// Deleted before AcceptChanges; reading fields of those rows throws
            /// DeletedRowInaccessibleException.
            /// </summary>
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            /// <summary>
            /// The column properties look their columns up by name, so there is nothing to rebind.
            /// </summary>
            internal void InitVars() {
            }

            /// <summary>
            /// Makes every row of this table, from NewRow or from loading, a RiskEstimationRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new RiskEstimationRow(builder);
            }
        }
        
        /// <summary>
        /// Hangs off the whole instrument set through Instruments_Id, not off a single Instrument
        /// as the return and risk tables do.
        /// </summary>
        public class CorrelationEstimationsDataTable : DocumentDataTable {

            internal CorrelationEstimationsDataTable() : 
                    base("CorrelationEstimations") {
                // CorrelationEstimations_Id is the key that Correlation rows carry back to this
                // group.
                base.AddHiddenColumn("CorrelationEstimations_Id", true);
                base.AddHiddenColumn("Instruments_Id", false);
            }

            internal CorrelationEstimationsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CorrelationEstimations_IdColumn {
                get { return base.Columns["CorrelationEstimations_Id"]; }
            }

            internal DataColumn Instruments_IdColumn {
                get { return base.Columns["Instruments_Id"]; }
            }
        }
        
        /// <summary>
        /// Holds the correlation coefficients as a single string per row, linked to its group by
        /// CorrelationEstimations_Id. The table does not parse the string, so its layout rests
        /// entirely on the code that writes and reads it.
        /// </summary>
        public class CorrelationDataTable : DocumentDataTable {

            internal CorrelationDataTable() : 
                    base("Correlation") {
                base.AddColumn("m_coefficients", typeof(string));
                base.AddHiddenColumn("CorrelationEstimations_Id", false);
            }

            internal CorrelationDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CorrelationEstimations_IdColumn {
                get { return base.Columns["CorrelationEstimations_Id"]; }
            }

            /// <summary>
            /// Every row created for this table is a CorrelationRow, so casts from this table's
            /// rows to CorrelationRow succeed.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CorrelationRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CorrelationRow);
            }
        }
        
        public class CorrelationRow : DataRow {

            internal CorrelationRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// A DBNull cell throws InvalidCastException on this cast, and the row offers no null
            /// test for it, so set coefficients before reading them.
            /// </summary>
            public string m_coefficients {
                get { return ((string)(this["m_coefficients"])); }
                set { this["m_coefficients"] = value; }
            }
        }
    }
}

#pragma warning restore 1591
