/*
 * Defines typed row and table classes for a DataSet-based document, so that callers read and write
 * columns through typed properties instead of raw column lookups and casts. Each row type caches
 * its owning typed table in its constructor and reaches every column through that table's internal
 * column accessors. Parent rows are found by looking up a named relation in the table's
 * ParentRelations. Each table overrides the four DataTable row-event hooks: it lets the base class
 * raise its untyped event first, then raises its own typed event with the row cast to the row
 * class. SimulationAnalysisDataTable builds its columns in InitClass, and its InitVars rebinds the
 * column fields by name after a clone.
 */
#pragma warning disable 1591

namespace CyvaNo {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Document : global::System.Data.DataSet {
[global::System.Diagnostics.DebuggerStepThroughAttribute()]
public partial class RiskEstimationDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

        /// <summary>
        /// DataTable uses this type when it creates row storage, so it has to stay in step with the
        /// row class built for this table; if they disagree, the casts to RiskEstimationRow in the
        /// event hooks below fail.
        /// </summary>
        protected override global::System.Type GetRowType() {
            return typeof(RiskEstimationRow);
        }

        /// <summary>
        /// The base call runs first, so untyped RowChanged handlers see the change before typed
        /// handlers do. The typed event is raised only when at least one handler is attached, and
        /// it carries the same row and DataRowAction as the base arguments.
        /// </summary>
        protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowChanged(e);
            if ((this.cwq != null)) {
                this.cwq(this, new RiskEstimationRowChangeEvent(((RiskEstimationRow)(e.Row)), e.Action));
            }
        }

        /// <summary>
        /// Runs before the change is committed. An exception thrown by a typed handler here
        /// propagates out of the edit, the same as one thrown by an untyped RowChanging handler.
        /// </summary>
        protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowChanging(e);
            if ((this.cwr != null)) {
                this.cwr(this, new RiskEstimationRowChangeEvent(((RiskEstimationRow)(e.Row)), e.Action));
            }
        }

        /// <summary>
        /// Raised after a row has been deleted. The row passed to handlers is the deleted row
        /// itself, so handlers that read its current column values can fail because that version no
        /// longer exists.
        /// </summary>
        protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowDeleted(e);
            if ((this.cws != null)) {
                this.cws(this, new RiskEstimationRowChangeEvent(((RiskEstimationRow)(e.Row)), e.Action));
            }
        }

        /// <summary>
        /// Raised while the row is still intact, so this is the last point at which handlers can
        /// read its current values before the delete takes effect.
        /// </summary>
        protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowDeleting(e);
            if ((this.cwt != null)) {
                this.cwt(this, new RiskEstimationRowChangeEvent(((RiskEstimationRow)(e.Row)), e.Action));
            }
        }

        /// <summary>
        /// Calls Rows.Remove, which takes the row out of the collection instead of only marking it
        /// Deleted. Passing a row that belongs to another table throws from the collection.
        /// </summary>
        public void RemoveRiskEstimationRow(RiskEstimationRow row) {
            this.Rows.Remove(row);
        }

        /// <summary>
        /// Backs the event with the field cwq. Adding a handler combines it into the delegate chain
        /// and removing one takes out its last matching entry. OnRowChanged and
        /// raise_RiskEstimationRowChanged both invoke this same field.
        /// </summary>
        public event RiskEstimationRowChangeEventHandler RiskEstimationRowChanged {
            add {
                this.cwq = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Combine(this.cwq, value)));
            }
            remove {
                this.cwq = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Remove(this.cwq, value)));
            }
        }
        /// <summary>
        /// Lets derived code raise the typed Changed event with a sender it picks. Nothing happens
        /// when no handler is attached.
        /// </summary>
        protected void raise_RiskEstimationRowChanged(object sender, RiskEstimationRowChangeEvent e) { if (cwq != null) cwq(sender, e);}

        /// <summary>
        /// Uses the field cwr, which OnRowChanging and raise_RiskEstimationRowChanging invoke.
        /// </summary>
        public event RiskEstimationRowChangeEventHandler RiskEstimationRowChanging {
            add {
                this.cwr = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Combine(this.cwr, value)));
            }
            remove {
                this.cwr = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Remove(this.cwr, value)));
            }
        }
        protected void raise_RiskEstimationRowChanging(object sender, RiskEstimationRowChangeEvent e) { if (cwr != null) cwr(sender, e);}

        /// <summary>
        /// Uses the field cws, which OnRowDeleted and raise_RiskEstimationRowDeleted invoke.
        /// </summary>
        public event RiskEstimationRowChangeEventHandler RiskEstimationRowDeleted {
            add {
                this.cws = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Combine(this.cws, value)));
            }
            remove {
                this.cws = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Remove(this.cws, value)));
            }
        }
        protected void raise_RiskEstimationRowDeleted(object sender, RiskEstimationRowChangeEvent e) { if (cws != null) cws(sender, e);}

        /// <summary>
        /// Uses the field cwt, which OnRowDeleting and raise_RiskEstimationRowDeleting invoke.
        /// </summary>
        public event RiskEstimationRowChangeEventHandler RiskEstimationRowDeleting {
            add {
                this.cwt = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Combine(this.cwt, value)));
            }
            remove {
                this.cwt = ((RiskEstimationRowChangeEventHandler)(global::System.Delegate.Remove(this.cwt, value)));
            }
        }
        protected void raise_RiskEstimationRowDeleting(object sender, RiskEstimationRowChangeEvent e) { if (cwt != null) cwt(sender, e);}
}
/// <summary>
/// Typed row over the RiskEstimation table. Each value property reads and writes one column through
/// the cached table, and the Is/Set pairs test a column for DBNull or store DBNull in it.
/// </summary>
[global::System.Diagnostics.DebuggerStepThroughAttribute()]
public class RiskEstimationRow : global::System.Data.DataRow {

        /// <summary>
        /// Caching the typed table spares each accessor a cast of Table. All column properties
        /// depend on this field.
        /// </summary>
        private global::CyvaNo.Document.RiskEstimationDataTable tableRiskEstimation;

        /// <summary>
        /// Rows are built only through a DataRowBuilder from the owning table. The cast of Table to
        /// RiskEstimationDataTable throws InvalidCastException if the row is built for any other
        /// table type.
        /// </summary>
        internal RiskEstimationRow(global::System.Data.DataRowBuilder rb) : 
                base(rb) {
            this.tableRiskEstimation = ((global::CyvaNo.Document.RiskEstimationDataTable)(this.Table));
        }

        /// <summary>
        /// Unboxes straight to double. When the cell holds DBNull this throws InvalidCastException
        /// without the StrongTypingException wrapper that the string properties add, so call
        /// Ism_risk_estimateNull first.
        /// </summary>
        public double m_risk_estimate {
            get {
                return ((double)(this[this.tableRiskEstimation.m_risk_estimateColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_risk_estimateColumn] = value;
            }
        }

        /// <summary>
        /// String columns catch the failed cast from DBNull and rethrow it as
        /// StrongTypingException, keeping the cast error as the inner exception. A caller that
        /// catches StrongTypingException therefore only sees it from the string properties.
        /// </summary>
        public string m_estimate_basis {
            get {
                try {
                    return ((string)(this[this.tableRiskEstimation.m_estimate_basisColumn]));
                }
                catch (global::System.InvalidCastException e) {
                    throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                }
            }
            set {
                this[this.tableRiskEstimation.m_estimate_basisColumn] = value;
            }
        }

        /// <summary>
        /// Reading a DBNull cell throws InvalidCastException, not false. Setting the property boxes
        /// the bool into the column.
        /// </summary>
        public bool m_dirty {
            get {
                return ((bool)(this[this.tableRiskEstimation.m_dirtyColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_dirtyColumn] = value;
            }
        }

        public double m_decay_factor {
            get {
                return ((double)(this[this.tableRiskEstimation.m_decay_factorColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_decay_factorColumn] = value;
            }
        }

        public double m_outlier_threshold {
            get {
                return ((double)(this[this.tableRiskEstimation.m_outlier_thresholdColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_outlier_thresholdColumn] = value;
            }
        }

        public double m_outlier_forecast {
            get {
                return ((double)(this[this.tableRiskEstimation.m_outlier_forecastColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_outlier_forecastColumn] = value;
            }
        }

        /// <summary>
        /// The cell is unboxed to long exactly, so a value of any other boxed type, such as an int,
        /// throws InvalidCastException.
        /// </summary>
        public long m_threshold_index {
            get {
                return ((long)(this[this.tableRiskEstimation.m_threshold_indexColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_threshold_indexColumn] = value;
            }
        }

        /// <summary>
        /// Like the other string properties, a DBNull cell surfaces here as StrongTypingException.
        /// </summary>
        public string m_threshold_operator {
            get {
                try {
                    return ((string)(this[this.tableRiskEstimation.m_threshold_operatorColumn]));
                }
                catch (global::System.InvalidCastException e) {
                    throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                }
            }
            set {
                this[this.tableRiskEstimation.m_threshold_operatorColumn] = value;
            }
        }

        public double m_threshold_value {
            get {
                return ((double)(this[this.tableRiskEstimation.m_threshold_valueColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_threshold_valueColumn] = value;
            }
        }

        public string m_threshold_type {
            get {
                try {
                    return ((string)(this[this.tableRiskEstimation.m_threshold_typeColumn]));
                }
                catch (global::System.InvalidCastException e) {
                    throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                }
            }
            set {
                this[this.tableRiskEstimation.m_threshold_typeColumn] = value;
            }
        }

        /// <summary>
        /// Same unguarded unboxing as m_dirty. Ism_is_risk_mle_checkedNull tells a missing value
        /// apart from false.
        /// </summary>
        public bool m_is_risk_mle_checked {
            get {
                return ((bool)(this[this.tableRiskEstimation.m_is_risk_mle_checkedColumn]));
            }
            set {
                this[this.tableRiskEstimation.m_is_risk_mle_checkedColumn] = value;
            }
        }

        /// <summary>
        /// Finds the parent by the relation name "RiskEstimations_RiskEstimation" in this table's
        /// ParentRelations. The getter returns null when no parent row matches. The setter rewrites
        /// this row's foreign-key columns to point at the row passed in.
        /// </summary>
        public RiskEstimationsRow RiskEstimationsRow {
            get {
                return ((RiskEstimationsRow)(this.GetParentRow(this.Table.ParentRelations["RiskEstimations_RiskEstimation"])));
            }
            set {
                this.SetParentRow(value, this.Table.ParentRelations["RiskEstimations_RiskEstimation"]);
            }
        }

        /// <summary>
        /// IsNull reports whether the current value is DBNull. Use it as the guard before reading
        /// the unguarded numeric getter.
        /// </summary>
        public bool Ism_risk_estimateNull() {
            return this.IsNull(this.tableRiskEstimation.m_risk_estimateColumn);
        }

        /// <summary>
        /// Stores Convert.DBNull and does not remove the row. The column has to allow nulls or the
        /// assignment throws; later reads of m_risk_estimate then throw until a real value is set
        /// again.
        /// </summary>
        public void Setm_risk_estimateNull() {
            this[this.tableRiskEstimation.m_risk_estimateColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_estimate_basisNull() {
            return this.IsNull(this.tableRiskEstimation.m_estimate_basisColumn);
        }

        /// <summary>
        /// After this call, reading m_estimate_basis throws StrongTypingException instead of
        /// returning null or an empty string.
        /// </summary>
        public void Setm_estimate_basisNull() {
            this[this.tableRiskEstimation.m_estimate_basisColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_decay_factorNull() {
            return this.IsNull(this.tableRiskEstimation.m_decay_factorColumn);
        }

        public void Setm_decay_factorNull() {
            this[this.tableRiskEstimation.m_decay_factorColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_outlier_thresholdNull() {
            return this.IsNull(this.tableRiskEstimation.m_outlier_thresholdColumn);
        }

        public void Setm_outlier_thresholdNull() {
            this[this.tableRiskEstimation.m_outlier_thresholdColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_outlier_forecastNull() {
            return this.IsNull(this.tableRiskEstimation.m_outlier_forecastColumn);
        }

        public void Setm_outlier_forecastNull() {
            this[this.tableRiskEstimation.m_outlier_forecastColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_threshold_indexNull() {
            return this.IsNull(this.tableRiskEstimation.m_threshold_indexColumn);
        }

        public void Setm_threshold_indexNull() {
            this[this.tableRiskEstimation.m_threshold_indexColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_threshold_operatorNull() {
            return this.IsNull(this.tableRiskEstimation.m_threshold_operatorColumn);
        }

        public void Setm_threshold_operatorNull() {
            this[this.tableRiskEstimation.m_threshold_operatorColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_threshold_valueNull() {
            return this.IsNull(this.tableRiskEstimation.m_threshold_valueColumn);
        }

        public void Setm_threshold_valueNull() {
            this[this.tableRiskEstimation.m_threshold_valueColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_threshold_typeNull() {
            return this.IsNull(this.tableRiskEstimation.m_threshold_typeColumn);
        }

        public void Setm_threshold_typeNull() {
            this[this.tableRiskEstimation.m_threshold_typeColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_is_risk_mle_checkedNull() {
            return this.IsNull(this.tableRiskEstimation.m_is_risk_mle_checkedColumn);
        }

        /// <summary>
        /// Afterwards m_is_risk_mle_checked throws on read. Ism_is_risk_mle_checkedNull returns
        /// true until a bool is stored again.
        /// </summary>
        public void Setm_is_risk_mle_checkedNull() {
            this[this.tableRiskEstimation.m_is_risk_mle_checkedColumn] = global::System.Convert.DBNull;
        }
    }
    /// <summary>
    /// Typed row over SimulationAnalysisDataTable. It exposes three value columns and the parent
    /// ScenarioRow; the Scenario_Id key column is reached only through that relation.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SimulationAnalysisRow : global::System.Data.DataRow {

        private global::CyvaNo.Document.SimulationAnalysisDataTable tableSimulationAnalysis;

        internal SimulationAnalysisRow(global::System.Data.DataRowBuilder rb) : 
                base(rb) {
            // Throws InvalidCastException if the builder belongs to a table that is not a
            // SimulationAnalysisDataTable. NewRowFromBuilder below is the path that normally
            // creates these rows.
            this.tableSimulationAnalysis = ((global::CyvaNo.Document.SimulationAnalysisDataTable)(this.Table));
        }

        /// <summary>
        /// A DBNull cell is reported as StrongTypingException, with the cast failure kept as the
        /// inner exception.
        /// </summary>
        public string m_simulation_method {
            get {
                try {
                    return ((string)(this[this.tableSimulationAnalysis.m_simulation_methodColumn]));
                }
                catch (global::System.InvalidCastException e) {
                    throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                }
            }
            set {
                this[this.tableSimulationAnalysis.m_simulation_methodColumn] = value;
            }
        }

        /// <summary>
        /// Stored as long to match the column type set in InitClass. Reading a DBNull cell throws
        /// InvalidCastException.
        /// </summary>
        public long m_simulation_paths {
            get {
                return ((long)(this[this.tableSimulationAnalysis.m_simulation_pathsColumn]));
            }
            set {
                this[this.tableSimulationAnalysis.m_simulation_pathsColumn] = value;
            }
        }

        /// <summary>
        /// Unboxes to double. Call Ism_time_horizonNull first when the value may be missing.
        /// </summary>
        public double m_time_horizon {
            get {
                return ((double)(this[this.tableSimulationAnalysis.m_time_horizonColumn]));
            }
            set {
                this[this.tableSimulationAnalysis.m_time_horizonColumn] = value;
            }
        }

        /// <summary>
        /// Resolves the parent through the relation named "Scenario_SimulationAnalysis". The setter
        /// updates Scenario_Id on this row to the key of the ScenarioRow passed in.
        /// </summary>
        public ScenarioRow ScenarioRow {
            get {
                return ((ScenarioRow)(this.GetParentRow(this.Table.ParentRelations["Scenario_SimulationAnalysis"])));
            }
            set {
                this.SetParentRow(value, this.Table.ParentRelations["Scenario_SimulationAnalysis"]);
            }
        }

        public bool Ism_simulation_methodNull() {
            return this.IsNull(this.tableSimulationAnalysis.m_simulation_methodColumn);
        }

        /// <summary>
        /// The columns made in InitClass keep DataColumn's default of allowing DBNull, so this
        /// assignment is accepted for tables built through that path.
        /// </summary>
        public void Setm_simulation_methodNull() {
            this[this.tableSimulationAnalysis.m_simulation_methodColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_simulation_pathsNull() {
            return this.IsNull(this.tableSimulationAnalysis.m_simulation_pathsColumn);
        }

        public void Setm_simulation_pathsNull() {
            this[this.tableSimulationAnalysis.m_simulation_pathsColumn] = global::System.Convert.DBNull;
        }

        public bool Ism_time_horizonNull() {
            return this.IsNull(this.tableSimulationAnalysis.m_time_horizonColumn);
        }

        public void Setm_time_horizonNull() {
            this[this.tableSimulationAnalysis.m_time_horizonColumn] = global::System.Convert.DBNull;
        }
    }
    /// <summary>
    /// Typed table holding the SimulationAnalysis rows. It creates its four columns, builds
    /// SimulationAnalysisRow instances, and turns the base row events into typed events. Rows can
    /// be walked by index through the typed indexer or untyped through GetEnumerator.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SimulationAnalysisDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

        /// <summary>
        /// Column fields are filled either by InitClass when the table is built, or by InitVars
        /// from columns that already exist. The typed row accessors read them through the internal
        /// properties below.
        /// </summary>
        private global::System.Data.DataColumn columnm_simulation_method;

        private global::System.Data.DataColumn columnm_simulation_paths;

        private global::System.Data.DataColumn columnm_time_horizon;

        private global::System.Data.DataColumn columnScenario_Id;

        /// <summary>
        /// Each of the four delegate fields backs one public event and starts as null. Invocation
        /// checks for null, so a table with no subscribers raises nothing typed.
        /// </summary>
        private SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowChangedEvent;

        private SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowChangingEvent;

        private SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowDeletedEvent;

        private SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowDeletingEvent;

        /// <summary>
        /// Copies settings from an existing table but does not call InitClass, so no columns are
        /// added here and the four column fields stay null until InitVars binds them. table.DataSet
        /// must be non-null, or the comparisons below throw NullReferenceException.
        /// </summary>
        internal SimulationAnalysisDataTable(global::System.Data.DataTable table) : 
                base(table.TableName) {
            this.SimulationAnalysisRowChangedEvent = null;
            this.SimulationAnalysisRowChangingEvent = null;
            this.SimulationAnalysisRowDeletedEvent = null;
            this.SimulationAnalysisRowDeletingEvent = null;
            // CaseSensitive, Locale and Namespace are copied only when the source table differs
            // from its DataSet. Values that match the DataSet stay unset on this table, so it
            // keeps inheriting them from whichever DataSet it is added to.
            if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                this.CaseSensitive = table.CaseSensitive;
            }
            // Compares cultures by their string names; for example en-US against en-US is treated
            // as equal and the locale is left inherited.
            if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                this.Locale = table.Locale;
            }
            if ((table.Namespace != table.DataSet.Namespace)) {
                this.Namespace = table.Namespace;
            }
            // Prefix, MinimumCapacity and DisplayExpression are copied unconditionally, because
            // the DataSet has no value for the table to inherit for them.
            this.Prefix = table.Prefix;
            this.MinimumCapacity = table.MinimumCapacity;
            this.DisplayExpression = table.DisplayExpression;
        }

        /// <summary>
        /// Names the table "SimulationAnalysis" and builds its columns through InitClass, so a
        /// table made this way is usable straight away. CreateInstance relies on this constructor.
        /// </summary>
        internal SimulationAnalysisDataTable() : 
                base("SimulationAnalysis") {
            this.SimulationAnalysisRowChangedEvent = null;
            this.SimulationAnalysisRowChangingEvent = null;
            this.SimulationAnalysisRowDeletedEvent = null;
            this.SimulationAnalysisRowDeletingEvent = null;
            this.InitClass();
        }

        /// <summary>
        /// Hidden from designers by Browsable(false). It reads Rows.Count on each call, so it
        /// includes rows marked Deleted that are still in the collection.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public int Count {
            get {
                return this.Rows.Count;
            }
        }

        /// <summary>
        /// Internal so that only the row class and the surrounding document reach the raw
        /// DataColumn objects. Public callers use the typed row properties.
        /// </summary>
        internal global::System.Data.DataColumn m_simulation_methodColumn {
            get {
                return this.columnm_simulation_method;
            }
        }

        internal global::System.Data.DataColumn m_simulation_pathsColumn {
            get {
                return this.columnm_simulation_paths;
            }
        }

        internal global::System.Data.DataColumn m_time_horizonColumn {
            get {
                return this.columnm_time_horizon;
            }
        }

        internal global::System.Data.DataColumn Scenario_IdColumn {
            get {
                return this.columnScenario_Id;
            }
        }

        /// <summary>
        /// Casts the row at the given position. An index outside 0 to Count - 1 throws from the row
        /// collection, and the value is never null.
        /// </summary>
        public SimulationAnalysisRow this[int index] {
            get {
                return ((SimulationAnalysisRow)(this.Rows[index]));
            }
        }

        /// <summary>
        /// Builds a row with NewRow, fills it in column order and adds it. Each call appends a new
        /// row. A null parent throws NullReferenceException when its indexer is read.
        /// </summary>
        public SimulationAnalysisRow AddSimulationAnalysisRow(string m_simulation_method, long m_simulation_paths, double m_time_horizon, ScenarioRow parentScenarioRowByScenario_SimulationAnalysis) {
            SimulationAnalysisRow rowSimulationAnalysisRow = ((SimulationAnalysisRow)(this.NewRow()));
            // The order must match the column order set in InitClass: method, paths, horizon,
            // Scenario_Id. The fourth value is the parent row's cell at column index 8. For
            // example, ("MC", 1000, 2.5, p) stores "MC", 1000L, 2.5 and p[8] into those four
            // columns.
            object[] columnValuesArray = new object[] {
                    m_simulation_method,
                    m_simulation_paths,
                    m_time_horizon,
                    parentScenarioRowByScenario_SimulationAnalysis[8]};
            // ItemArray assigns all four cells in one step. A value that cannot be converted to
            // its column type throws before the row is added.
            rowSimulationAnalysisRow.ItemArray = columnValuesArray;
            // Adding the row fires the row-change events, so typed SimulationAnalysisRowChanged
            // handlers run before this method returns.
            this.Rows.Add(rowSimulationAnalysisRow);
            return rowSimulationAnalysisRow;
        }

        /// <summary>
        /// Adds a row the caller already built, normally one from NewSimulationAnalysisRow. A row
        /// that already belongs to a table throws from the collection.
        /// </summary>
        public void AddSimulationAnalysisRow(SimulationAnalysisRow row) {
            this.Rows.Add(row);
        }
        
        /// <summary>
        /// Enumerates Rows and yields untyped objects, so callers cast each item to
        /// SimulationAnalysisRow.
        /// </summary>
        public global::System.Collections.IEnumerator GetEnumerator() {
            return this.Rows.GetEnumerator();
        }
        
        /// <summary>
        /// base.Clone builds the new table through CreateInstance and copies the schema into it.
        /// InitVars then rebinds the column fields by name, so the clone's accessors refer to its
        /// own columns.
        /// </summary>
        public override global::System.Data.DataTable Clone() {
            SimulationAnalysisDataTable cln = ((SimulationAnalysisDataTable)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        /// <summary>
        /// DataTable calls this when it needs a new empty instance, for example during Clone. It
        /// returns a fully initialized typed table rather than a plain DataTable.
        /// </summary>
        protected override global::System.Data.DataTable CreateInstance() {
            return new SimulationAnalysisDataTable();
        }
        
        /// <summary>
        /// Looks up each column by its exact name. A name missing from Columns leaves that field
        /// null, and any accessor that reads it later fails.
        /// </summary>
        internal void InitVars() {
            this.columnm_simulation_method = base.Columns["m_simulation_method"];
            this.columnm_simulation_paths = base.Columns["m_simulation_paths"];
            this.columnm_time_horizon = base.Columns["m_time_horizon"];
            this.columnScenario_Id = base.Columns["Scenario_Id"];
        }
        
        /// <summary>
        /// Must run only once per instance, since adding a second column with the same name throws.
        /// The order of the Add calls fixes the ItemArray order used by AddSimulationAnalysisRow.
        /// </summary>
        private void InitClass() {
            // MappingType.Attribute makes the value an attribute of the row element when the
            // DataSet is written as XML.
            this.columnm_simulation_method = new global::System.Data.DataColumn("m_simulation_method", typeof(string), null, global::System.Data.MappingType.Attribute);
            base.Columns.Add(this.columnm_simulation_method);
            this.columnm_simulation_paths = new global::System.Data.DataColumn("m_simulation_paths", typeof(long), null, global::System.Data.MappingType.Attribute);
            base.Columns.Add(this.columnm_simulation_paths);
            this.columnm_time_horizon = new global::System.Data.DataColumn("m_time_horizon", typeof(double), null, global::System.Data.MappingType.Attribute);
            base.Columns.Add(this.columnm_time_horizon);
            // Scenario_Id is an int mapped as Hidden, so XML output leaves it out; it exists to
            // join this table to its parent Scenario row.
            this.columnScenario_Id = new global::System.Data.DataColumn("Scenario_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
            base.Columns.Add(this.columnScenario_Id);
            // An empty namespace keeps the three attributes unqualified in XML instead of taking
            // the table's namespace.
            this.columnm_simulation_method.Namespace = "";
            this.columnm_simulation_paths.Namespace = "";
            this.columnm_time_horizon.Namespace = "";
        }
        
        /// <summary>
        /// Returns a detached row that carries this table's schema. It is not in Rows until it is
        /// passed to AddSimulationAnalysisRow.
        /// </summary>
        public SimulationAnalysisRow NewSimulationAnalysisRow() {
            return ((SimulationAnalysisRow)(this.NewRow()));
        }
        
        /// <summary>
        /// NewRow calls this hook, which is why every row in this table is a SimulationAnalysisRow
        /// and the casts in the indexer and event hooks succeed.
        /// </summary>
        protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
            return new SimulationAnalysisRow(builder);
        }
        
        protected override global::System.Type GetRowType() {
            return typeof(SimulationAnalysisRow);
        }
        
        /// <summary>
        /// Calls the base first so untyped RowChanged handlers run before the typed event. The
        /// typed event wraps the same row and action.
        /// </summary>
        protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowChanged(e);
            if ((this.SimulationAnalysisRowChangedEvent != null)) {
                this.SimulationAnalysisRowChangedEvent(this, new SimulationAnalysisRowChangeEvent(((SimulationAnalysisRow)(e.Row)), e.Action));
            }
        }
        
        /// <summary>
        /// Typed handlers run after untyped RowChanging handlers and before the change is
        /// committed.
        /// </summary>
        protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowChanging(e);
            if ((this.SimulationAnalysisRowChangingEvent != null)) {
                this.SimulationAnalysisRowChangingEvent(this, new SimulationAnalysisRowChangeEvent(((SimulationAnalysisRow)(e.Row)), e.Action));
            }
        }
        
        /// <summary>
        /// Raised after deletion. The row's current values may no longer be readable inside
        /// handlers.
        /// </summary>
        protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowDeleted(e);
            if ((this.SimulationAnalysisRowDeletedEvent != null)) {
                this.SimulationAnalysisRowDeletedEvent(this, new SimulationAnalysisRowChangeEvent(((SimulationAnalysisRow)(e.Row)), e.Action));
            }
        }
        
        /// <summary>
        /// Raised before deletion while the row's values are still readable.
        /// </summary>
        protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
            base.OnRowDeleting(e);
            if ((this.SimulationAnalysisRowDeletingEvent != null)) {
                this.SimulationAnalysisRowDeletingEvent(this, new SimulationAnalysisRowChangeEvent(((SimulationAnalysisRow)(e.Row)), e.Action));
            }
        }
        
        /// <summary>
        /// Takes the row out of Rows instead of marking it Deleted, so Count drops at once.
        /// </summary>
        public void RemoveSimulationAnalysisRow(SimulationAnalysisRow row) {
            this.Rows.Remove(row);
        }
        
        /// <summary>
        /// The add and remove accessors combine or remove the handler on
        /// SimulationAnalysisRowChangedEvent, the field that OnRowChanged invokes.
        /// </summary>
        public event SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowChanged {
            add {
                this.SimulationAnalysisRowChangedEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.SimulationAnalysisRowChangedEvent, value)));
            }
            remove {
                this.SimulationAnalysisRowChangedEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.SimulationAnalysisRowChangedEvent, value)));
            }
        }
        /// <summary>
        /// Lets derived tables raise the Changed event with their own sender. Nothing happens when
        /// the delegate field is null.
        /// </summary>
        protected void raise_SimulationAnalysisRowChanged(object sender, SimulationAnalysisRowChangeEvent e) { if (SimulationAnalysisRowChangedEvent != null) SimulationAnalysisRowChangedEvent(sender, e);}
        
        public event SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowChanging {
            add {
                this.SimulationAnalysisRowChangingEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.SimulationAnalysisRowChangingEvent, value)));
            }
            remove {
                this.SimulationAnalysisRowChangingEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.SimulationAnalysisRowChangingEvent, value)));
            }
        }
        protected void raise_SimulationAnalysisRowChanging(object sender, SimulationAnalysisRowChangeEvent e) { if (SimulationAnalysisRowChangingEvent != null) SimulationAnalysisRowChangingEvent(sender, e);}
        
        public event SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowDeleted {
            add {
                this.SimulationAnalysisRowDeletedEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.SimulationAnalysisRowDeletedEvent, value)));
            }
            remove {
                this.SimulationAnalysisRowDeletedEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.SimulationAnalysisRowDeletedEvent, value)));
            }
        }
        protected void raise_SimulationAnalysisRowDeleted(object sender, SimulationAnalysisRowChangeEvent e) { if (SimulationAnalysisRowDeletedEvent != null) SimulationAnalysisRowDeletedEvent(sender, e);}
        
        public event SimulationAnalysisRowChangeEventHandler SimulationAnalysisRowDeleting {
            add {
                this.SimulationAnalysisRowDeletingEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.SimulationAnalysisRowDeletingEvent, value)));
            }
            remove {
                this.SimulationAnalysisRowDeletingEvent = ((SimulationAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.SimulationAnalysisRowDeletingEvent, value)));
            }
        }
        protected void raise_SimulationAnalysisRowDeleting(object sender, SimulationAnalysisRowChangeEvent e) { if (SimulationAnalysisRowDeletingEvent != null) SimulationAnalysisRowDeletingEvent(sender, e);}
    }

    /// <summary>
    /// Typed row over the InstrumentTax table. Each value property reads or writes one column, and
    /// each nullable column has an Is/Set pair for DBNull. The parent TaxesRow is found through a
    /// named relation.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class InstrumentTaxRow : global::System.Data.DataRow {
        
        private global::CyvaNo.Document.InstrumentTaxDataTable tableInstrumentTax;
        
        internal InstrumentTaxRow(global::System.Data.DataRowBuilder rb) : 
                base(rb) {
            this.tableInstrumentTax = ((global::CyvaNo.Document.InstrumentTaxDataTable)(this.Table));
        }
        
        /// <summary>
        /// Unlike the other string properties in this file, this getter has no try block, so a
        /// DBNull cell throws InvalidCastException directly. No Is/Set null pair exists for this
        /// column.
        /// </summary>
        public string m_instrument_id {
            get {
                return ((string)(this[this.tableInstrumentTax.m_instrument_idColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_instrument_idColumn] = value;
            }
        }
        
        /// <summary>
        /// Unboxes to double. Ism_federal_rateNull is the guard for a missing value.
        /// </summary>
        public double m_federal_rate {
            get {
                return ((double)(this[this.tableInstrumentTax.m_federal_rateColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_federal_rateColumn] = value;
            }
        }
        
        public double m_state_rate {
            get {
                return ((double)(this[this.tableInstrumentTax.m_state_rateColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_state_rateColumn] = value;
            }
        }
        
        public double m_ordinary_income {
            get {
                return ((double)(this[this.tableInstrumentTax.m_ordinary_incomeColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_ordinary_incomeColumn] = value;
            }
        }
        
        public double m_qualified_dividends {
            get {
                return ((double)(this[this.tableInstrumentTax.m_qualified_dividendsColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_qualified_dividendsColumn] = value;
            }
        }
        
        public double m_capital_gains {
            get {
                return ((double)(this[this.tableInstrumentTax.m_capital_gainsColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_capital_gainsColumn] = value;
            }
        }
        
        public double m_unrealized_gains {
            get {
                return ((double)(this[this.tableInstrumentTax.m_unrealized_gainsColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_unrealized_gainsColumn] = value;
            }
        }
        
        /// <summary>
        /// Computed and user-entered effective rates live in separate columns, so writing one
        /// leaves the other unchanged.
        /// </summary>
        public double m_calculated_effective_tax_rate {
            get {
                return ((double)(this[this.tableInstrumentTax.m_calculated_effective_tax_rateColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_calculated_effective_tax_rateColumn] = value;
            }
        }
        
        public double m_user_effective_tax_rate {
            get {
                return ((double)(this[this.tableInstrumentTax.m_user_effective_tax_rateColumn]));
            }
            set {
                this[this.tableInstrumentTax.m_user_effective_tax_rateColumn] = value;
            }
        }
        
        /// <summary>
        /// Looks up the parent through the relation named "Taxes_InstrumentTax". The getter returns
        /// null when this row has no matching parent.
        /// </summary>
        public TaxesRow TaxesRow {
            get {
                return ((TaxesRow)(this.GetParentRow(this.Table.ParentRelations["Taxes_InstrumentTax"])));
            }
            set {
                this.SetParentRow(value, this.Table.ParentRelations["Taxes_InstrumentTax"]);
            }
        }
        
        /// <summary>
        /// Returns true only when the cell holds DBNull. A stored 0.0 counts as a real value.
        /// </summary>
        public bool Ism_federal_rateNull() {
            return this.IsNull(this.tableInstrumentTax.m_federal_rateColumn);
        }
        
        public void Setm_federal_rateNull() {
            this[this.tableInstrumentTax.m_federal_rateColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_state_rateNull() {
            return this.IsNull(this.tableInstrumentTax.m_state_rateColumn);
        }
        
        public void Setm_state_rateNull() {
            this[this.tableInstrumentTax.m_state_rateColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_ordinary_incomeNull() {
            return this.IsNull(this.tableInstrumentTax.m_ordinary_incomeColumn);
        }
        
        public void Setm_ordinary_incomeNull() {
            this[this.tableInstrumentTax.m_ordinary_incomeColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_qualified_dividendsNull() {
            return this.IsNull(this.tableInstrumentTax.m_qualified_dividendsColumn);
        }
        
        public void Setm_qualified_dividendsNull() {
            this[this.tableInstrumentTax.m_qualified_dividendsColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_capital_gainsNull() {
            return this.IsNull(this.tableInstrumentTax.m_capital_gainsColumn);
        }
        
        public void Setm_capital_gainsNull() {
            this[this.tableInstrumentTax.m_capital_gainsColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_unrealized_gainsNull() {
            return this.IsNull(this.tableInstrumentTax.m_unrealized_gainsColumn);
        }
        
        public void Setm_unrealized_gainsNull() {
            this[this.tableInstrumentTax.m_unrealized_gainsColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_calculated_effective_tax_rateNull() {
            return this.IsNull(this.tableInstrumentTax.m_calculated_effective_tax_rateColumn);
        }
        
        public void Setm_calculated_effective_tax_rateNull() {
            this[this.tableInstrumentTax.m_calculated_effective_tax_rateColumn] = global::System.Convert.DBNull;
        }
        
        public bool Ism_user_effective_tax_rateNull() {
            return this.IsNull(this.tableInstrumentTax.m_user_effective_tax_rateColumn);
        }
        
        /// <summary>
        /// After this call m_user_effective_tax_rate throws on read, while
        /// m_calculated_effective_tax_rate keeps its own value.
        /// </summary>
        public void Setm_user_effective_tax_rateNull() {
            this[this.tableInstrumentTax.m_user_effective_tax_rateColumn] = global::System.Convert.DBNull;
        }
    }
}
}

#pragma warning restore 1591
