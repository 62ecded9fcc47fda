/*
 * Gives strongly typed access to two parts of an in-memory DataSet. The first is a table whose
 * rows hold a portfolio analysis setup in nine columns, one of them tied to a parent scenario row.
 * The second is the row type of an optimization table that holds many numeric utility parameters.
 * The analysis table keeps one field per column and rebinds those fields by name when cloned, so
 * its accessors always point at its own columns. An optimization row reads and writes through its
 * owning table's column accessors and reaches its scenario parent and its constraint and
 * optimal-portfolio children through named relations.
 */
namespace CyvaNo {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Document : global::System.Data.DataSet {
        
        public partial class HigherMomentPortfolioAnalysisDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// Counts every entry in the Rows collection, so rows marked Deleted but not yet
            /// accepted are still included. The Browsable attribute hides it from property grids.
            /// </summary>
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Each column accessor below returns a field that InitClass creates and InitVars
            /// rebinds. They are internal so that code in the same assembly can index rows by
            /// column object instead of by name.
            /// </summary>
            internal global::System.Data.DataColumn m_selected_portfolioColumn {
                get {
                    return this.columnm_selected_portfolio;
                }
            }
            
            internal global::System.Data.DataColumn m_display_orderColumn {
                get {
                    return this.columnm_display_order;
                }
            }
            
            internal global::System.Data.DataColumn m_analysis_methodColumn {
                get {
                    return this.columnm_analysis_method;
                }
            }
            
            internal global::System.Data.DataColumn m_portfolio_valueColumn {
                get {
                    return this.columnm_portfolio_value;
                }
            }
            
            internal global::System.Data.DataColumn m_thresholdColumn {
                get {
                    return this.columnm_threshold;
                }
            }
            
            internal global::System.Data.DataColumn m_var_thresholdColumn {
                get {
                    return this.columnm_var_threshold;
                }
            }
            
            internal global::System.Data.DataColumn m_bin_countColumn {
                get {
                    return this.columnm_bin_count;
                }
            }
            
            internal global::System.Data.DataColumn m_utility_periodicityColumn {
                get {
                    return this.columnm_utility_periodicity;
                }
            }
            
            /// <summary>
            /// Returns the hidden Scenario_Id column. The overload of
            /// AddHigherMomentPortfolioAnalysisRow that takes a ScenarioRow fills it from the
            /// parent row's value at position 8.
            /// </summary>
            internal global::System.Data.DataColumn Scenario_IdColumn {
                get {
                    return this.columnScenario_Id;
                }
            }
            
            /// <summary>
            /// Casts the row at the given position to the typed row. NewRowFromBuilder makes this
            /// cast hold for every row. An index outside 0 to Count-1 makes the Rows collection
            /// throw IndexOutOfRangeException.
            /// </summary>
            public HigherMomentPortfolioAnalysisRow this[int index] {
                get {
                    return ((HigherMomentPortfolioAnalysisRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Handlers live in the field cui, which OnRowChanged invokes. The accessors are
            /// Synchronized, so concurrent subscribers lock on this table instance.
            /// Delegate.Combine and Delegate.Remove build a new invocation list each time, so
            /// removing a handler that was never added leaves the list as it was.
            /// </summary>
            public event HigherMomentPortfolioAnalysisRowChangeEventHandler HigherMomentPortfolioAnalysisRowChanged {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.cui = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.cui, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.cui = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.cui, value)));
                }
            }
            
            /// <summary>
            /// Follows the same pattern for the changing notification. Handlers are stored in cuj
            /// and raised from OnRowChanging, before the change takes effect.
            /// </summary>
            public event HigherMomentPortfolioAnalysisRowChangeEventHandler HigherMomentPortfolioAnalysisRowChanging {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.cuj = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.cuj, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.cuj = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.cuj, value)));
                }
            }
            
            /// <summary>
            /// Handlers are stored in cuk and raised from OnRowDeleted after a row has been
            /// deleted.
            /// </summary>
            public event HigherMomentPortfolioAnalysisRowChangeEventHandler HigherMomentPortfolioAnalysisRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.cuk = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.cuk, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.cuk = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.cuk, value)));
                }
            }
            
            /// <summary>
            /// Handlers are stored in cul and raised from OnRowDeleting before a deletion goes
            /// through.
            /// </summary>
            public event HigherMomentPortfolioAnalysisRowChangeEventHandler HigherMomentPortfolioAnalysisRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.cul = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Combine(this.cul, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.cul = ((HigherMomentPortfolioAnalysisRowChangeEventHandler)(global::System.Delegate.Remove(this.cul, value)));
                }
            }
            
            /// <summary>
            /// Builds a typed row, sets all nine values at once through ItemArray, then attaches
            /// the row, which raises the changing and changed events with action Add. Array
            /// positions must follow the order in which InitClass adds the columns:
            /// m_selected_portfolio at 0 through m_utility_periodicity at 7, then Scenario_Id at 8.
            /// If a value cannot be converted to its column's type, the ItemArray assignment throws
            /// and the table is left unchanged, because Rows.Add has not yet run.
            /// </summary>
            public HigherMomentPortfolioAnalysisRow AddHigherMomentPortfolioAnalysisRow(string m_selected_portfolio, long m_display_order, string m_analysis_method, double m_portfolio_value, double m_threshold, double m_var_threshold, long m_bin_count, long m_utility_periodicity, ScenarioRow parentScenarioRowByScenario_HigherMomentPortfolioAnalysis) {
                // NewRow goes through NewRowFromBuilder, so this cast succeeds. The row stays
                // detached until Rows.Add.
                HigherMomentPortfolioAnalysisRow rowHigherMomentPortfolioAnalysisRow = ((HigherMomentPortfolioAnalysisRow)(this.NewRow()));
                object[] columnValuesArray = new object[9];
                columnValuesArray[0] = m_selected_portfolio;
                columnValuesArray[1] = m_display_order;
                columnValuesArray[2] = m_analysis_method;
                columnValuesArray[3] = m_portfolio_value;
                columnValuesArray[4] = m_threshold;
                columnValuesArray[5] = m_var_threshold;
                columnValuesArray[6] = m_bin_count;
                columnValuesArray[7] = m_utility_periodicity;
                // Reads the parent's value by position, not by name, so it takes whatever column
                // sits at position 8 of the scenario table. A null parent throws
                // NullReferenceException here, before anything is added.
                columnValuesArray[8] = parentScenarioRowByScenario_HigherMomentPortfolioAnalysis[8];
                rowHigherMomentPortfolioAnalysisRow.ItemArray = columnValuesArray;
                // Attaches the row to this table. Passing a row that already belongs to a table
                // makes Add throw ArgumentException.
                this.Rows.Add(rowHigherMomentPortfolioAnalysisRow);
                return rowHigherMomentPortfolioAnalysisRow;
            }
            
            /// <summary>
            /// Adds a row that came from NewHigherMomentPortfolioAnalysisRow and that the caller
            /// filled in. Unlike the overload above, it does not touch Scenario_Id, which stays
            /// DBNull unless the caller assigned it.
            /// </summary>
            public void AddHigherMomentPortfolioAnalysisRow(HigherMomentPortfolioAnalysisRow row) {
                this.Rows.Add(row);
            }
            
            /// <summary>
            /// Hands out the Rows enumerator, so each item arrives as an object that must be cast
            /// to HigherMomentPortfolioAnalysisRow before its typed members can be used.
            /// </summary>
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            /// <summary>
            /// base.Clone creates the empty table through CreateInstance and copies the schema
            /// without rows. InitVars then looks the columns up by name, so the clone's column
            /// fields refer to the columns actually present in the clone.
            /// </summary>
            public override global::System.Data.DataTable Clone() {
                HigherMomentPortfolioAnalysisDataTable cln = ((HigherMomentPortfolioAnalysisDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            /// <summary>
            /// Lets base.Clone and other copying in DataTable produce this typed table rather than
            /// a plain DataTable, which the cast in Clone depends on.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new HigherMomentPortfolioAnalysisDataTable();
            }
            
            /// <summary>
            /// Rebinds every column field by name from the current Columns collection. If a name is
            /// not present, the field becomes null, and code that later indexes rows with that
            /// field fails. It must run whenever the column set is replaced, as Clone does.
            /// </summary>
            internal void InitVars() {
                this.columnm_selected_portfolio = base.Columns["m_selected_portfolio"];
                this.columnm_display_order = base.Columns["m_display_order"];
                this.columnm_analysis_method = base.Columns["m_analysis_method"];
                this.columnm_portfolio_value = base.Columns["m_portfolio_value"];
                this.columnm_threshold = base.Columns["m_threshold"];
                this.columnm_var_threshold = base.Columns["m_var_threshold"];
                this.columnm_bin_count = base.Columns["m_bin_count"];
                this.columnm_utility_periodicity = base.Columns["m_utility_periodicity"];
                this.columnScenario_Id = base.Columns["Scenario_Id"];
            }
            
            /// <summary>
            /// Creates the nine columns and adds them in the fixed order that the value array in
            /// AddHigherMomentPortfolioAnalysisRow relies on. The eight data columns use
            /// MappingType.Attribute, so DataSet XML writes them as attributes of the row element.
            /// Scenario_Id uses MappingType.Hidden, which marks it as an internal column.
            /// </summary>
            private void InitClass() {
                this.columnm_selected_portfolio = new global::System.Data.DataColumn("m_selected_portfolio", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_selected_portfolio);
                this.columnm_display_order = new global::System.Data.DataColumn("m_display_order", typeof(long), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_display_order);
                this.columnm_analysis_method = new global::System.Data.DataColumn("m_analysis_method", typeof(string), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_analysis_method);
                this.columnm_portfolio_value = new global::System.Data.DataColumn("m_portfolio_value", typeof(double), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_portfolio_value);
                this.columnm_threshold = new global::System.Data.DataColumn("m_threshold", typeof(double), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_threshold);
                this.columnm_var_threshold = new global::System.Data.DataColumn("m_var_threshold", typeof(double), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_var_threshold);
                this.columnm_bin_count = new global::System.Data.DataColumn("m_bin_count", typeof(long), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_bin_count);
                this.columnm_utility_periodicity = new global::System.Data.DataColumn("m_utility_periodicity", typeof(long), null, global::System.Data.MappingType.Attribute);
                base.Columns.Add(this.columnm_utility_periodicity);
                // Scenario_Id holds int values, so the value copied from the parent row must be
                // convertible to int, or the row will not be added.
                this.columnScenario_Id = new global::System.Data.DataColumn("Scenario_Id", typeof(int), null, global::System.Data.MappingType.Hidden);
                base.Columns.Add(this.columnScenario_Id);
                // An empty Namespace puts each data column in no XML namespace. Only the eight
                // data columns are set here; Scenario_Id is left with its default.
                this.columnm_selected_portfolio.Namespace = "";
                this.columnm_display_order.Namespace = "";
                this.columnm_analysis_method.Namespace = "";
                this.columnm_portfolio_value.Namespace = "";
                this.columnm_threshold.Namespace = "";
                this.columnm_var_threshold.Namespace = "";
                this.columnm_bin_count.Namespace = "";
                this.columnm_utility_periodicity.Namespace = "";
            }
            
            /// <summary>
            /// Returns a detached row with this table's schema and default values. It does not
            /// appear in Rows or Count until it is passed to AddHigherMomentPortfolioAnalysisRow.
            /// </summary>
            public HigherMomentPortfolioAnalysisRow NewHigherMomentPortfolioAnalysisRow() {
                return ((HigherMomentPortfolioAnalysisRow)(this.NewRow()));
            }
            
            /// <summary>
            /// DataTable calls this whenever it creates a row, so every row this table holds is a
            /// HigherMomentPortfolioAnalysisRow. That is what makes the casts in the indexer and in
            /// the event raisers below hold.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new HigherMomentPortfolioAnalysisRow(builder);
            }
            
            /// <summary>
            /// Reports the typed row class, so that arrays of rows DataTable creates for this table
            /// have the typed element type.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(HigherMomentPortfolioAnalysisRow);
            }
            
            /// <summary>
            /// Runs the base handler first, so ordinary RowChanged subscribers see the change
            /// before the typed subscribers in cui. The null check skips building the event object
            /// when no one has subscribed.
            /// </summary>
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.cui != null)) {
                    this.cui(this, new HigherMomentPortfolioAnalysisRowChangeEvent(((HigherMomentPortfolioAnalysisRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Keeps the same order for the changing notification: base RowChanging subscribers run
            /// first, then cuj. Each receives the row cast to the typed class along with the
            /// original DataRowAction.
            /// </summary>
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.cuj != null)) {
                    this.cuj(this, new HigherMomentPortfolioAnalysisRowChangeEvent(((HigherMomentPortfolioAnalysisRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards the deleted notification to cuk after the base RowDeleted event. The row
            /// passed along is already marked Deleted.
            /// </summary>
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.cuk != null)) {
                    this.cuk(this, new HigherMomentPortfolioAnalysisRowChangeEvent(((HigherMomentPortfolioAnalysisRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Forwards the deleting notification to cul after the base RowDeleting event, while
            /// the row still holds its current values.
            /// </summary>
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.cul != null)) {
                    this.cul(this, new HigherMomentPortfolioAnalysisRowChangeEvent(((HigherMomentPortfolioAnalysisRow)(e.Row)), e.Action));
                }
            }
            
            /// <summary>
            /// Rows.Remove takes the row out of the table at once. Unlike calling Delete on the
            /// row, it leaves no Deleted row behind for a later AcceptChanges or RejectChanges.
            /// </summary>
            public void RemoveHigherMomentPortfolioAnalysisRow(HigherMomentPortfolioAnalysisRow row) {
                this.Rows.Remove(row);
            }
        }
        
        /// <summary>
        /// Typed row of the optimization table. DebuggerStepThrough makes the debugger step over
        /// its many simple accessors.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThroughAttribute()]
        public class OptimizationRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Caches the owning table so that each property reaches its column object directly
            /// instead of looking columns up by name.
            /// </summary>
            private OptimizationDataTable tableOptimization;

            /// <summary>
            /// The cast requires that the builder's table is an OptimizationDataTable; any other
            /// table makes construction throw InvalidCastException.
            /// </summary>
            internal OptimizationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOptimization = ((OptimizationDataTable)(this.Table));
            }

            /// <summary>
            /// If the stored value is DBNull, the cast to string throws InvalidCastException. The
            /// getter rethrows it as StrongTypingException with the original as the inner
            /// exception, so callers should check Ism_optimization_typeNull first.
            /// </summary>
            public string m_optimization_type {
                get {
                    try {
                        return ((string)(this[this.tableOptimization.m_optimization_typeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                // Writes through the DataRow indexer, which raises the table's column change
                // events and, outside BeginEdit, its row change events.
                set {
                    this[this.tableOptimization.m_optimization_typeColumn] = value;
                }
            }

            /// <summary>
            /// Whether a value has been stored is read with Ism_risk_aversionNull, and
            /// Setm_risk_aversionNull clears it.
            /// </summary>
            public double m_risk_aversion {
                // The numeric getters have no try/catch, unlike the string ones. Unboxing DBNull
                // to double throws InvalidCastException itself rather than StrongTypingException.
                get {
                    return ((double)(this[this.tableOptimization.m_risk_aversionColumn]));
                }
                set {
                    this[this.tableOptimization.m_risk_aversionColumn] = value;
                }
            }

            /// <summary>
            /// Works the same way as m_risk_aversion. Ism_te_aversionNull guards the getter against
            /// the InvalidCastException that a DBNull value causes.
            /// </summary>
            public double m_te_aversion {
                get {
                    return ((double)(this[this.tableOptimization.m_te_aversionColumn]));
                }
                set {
                    this[this.tableOptimization.m_te_aversionColumn] = value;
                }
            }

            /// <summary>
            /// Stored in its own column. Nothing in this row keeps it consistent with m_te_aversion
            /// or m_te_aversion_ratio.
            /// </summary>
            public double m_te_aversion2 {
                get {
                    return ((double)(this[this.tableOptimization.m_te_aversion2Column]));
                }
                set {
                    this[this.tableOptimization.m_te_aversion2Column] = value;
                }
            }

            /// <summary>
            /// Stored as an independent double. The row does not recompute it when either aversion
            /// value changes.
            /// </summary>
            public double m_te_aversion_ratio {
                get {
                    return ((double)(this[this.tableOptimization.m_te_aversion_ratioColumn]));
                }
                set {
                    this[this.tableOptimization.m_te_aversion_ratioColumn] = value;
                }
            }

            /// <summary>
            /// Follows the same pattern as m_optimization_type: a DBNull value surfaces as
            /// StrongTypingException, so check Ism_increment_typeNull first.
            /// </summary>
            public string m_increment_type {
                get {
                    try {
                        return ((string)(this[this.tableOptimization.m_increment_typeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOptimization.m_increment_typeColumn] = value;
                }
            }

            /// <summary>
            /// Stored as a double with no range check in this setter, so zero or negative values
            /// are written as given.
            /// </summary>
            public double m_increment {
                get {
                    return ((double)(this[this.tableOptimization.m_incrementColumn]));
                }
                set {
                    this[this.tableOptimization.m_incrementColumn] = value;
                }
            }

            /// <summary>
            /// String getter. A missing value surfaces as StrongTypingException, so check
            /// Ism_utility_typeNull before reading.
            /// </summary>
            public string m_utility_type {
                get {
                    try {
                        return ((string)(this[this.tableOptimization.m_utility_typeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOptimization.m_utility_typeColumn] = value;
                }
            }

            /// <summary>
            /// The unboxing cast needs the stored value to be a boxed long. DBNull or any other
            /// boxed type throws InvalidCastException.
            /// </summary>
            public long m_utility_periodicity {
                get {
                    return ((long)(this[this.tableOptimization.m_utility_periodicityColumn]));
                }
                set {
                    this[this.tableOptimization.m_utility_periodicityColumn] = value;
                }
            }

            /// <summary>
            /// Like every other double parameter here, it reads an unset value as an
            /// InvalidCastException, so check Ism_gamma1Null first.
            /// </summary>
            public double m_gamma1 {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma1Column]));
                }
                set {
                    this[this.tableOptimization.m_gamma1Column] = value;
                }
            }

            /// <summary>
            /// Separate from m_gamma1. No ordering or relation between the two is enforced by this
            /// row.
            /// </summary>
            public double m_gamma2 {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma2Column]));
                }
                set {
                    this[this.tableOptimization.m_gamma2Column] = value;
                }
            }

            /// <summary>
            /// Nullable double, read and written without validation. Ism_thetaNull tells whether a
            /// value was stored.
            /// </summary>
            public double m_theta {
                get {
                    return ((double)(this[this.tableOptimization.m_thetaColumn]));
                }
                set {
                    this[this.tableOptimization.m_thetaColumn] = value;
                }
            }

            /// <summary>
            /// Has its own column, independent of m_theta.
            /// </summary>
            public double m_theta_s {
                get {
                    return ((double)(this[this.tableOptimization.m_theta_sColumn]));
                }
                set {
                    this[this.tableOptimization.m_theta_sColumn] = value;
                }
            }

            /// <summary>
            /// Like the other numeric utility parameters below, it has a matching Is...Null and
            /// Set...Null pair.
            /// </summary>
            public double m_A {
                get {
                    return ((double)(this[this.tableOptimization.m_AColumn]));
                }
                set {
                    this[this.tableOptimization.m_AColumn] = value;
                }
            }

            /// <summary>
            /// Partner of m_A. Reading it while it holds DBNull throws InvalidCastException.
            /// </summary>
            public double m_B {
                get {
                    return ((double)(this[this.tableOptimization.m_BColumn]));
                }
                set {
                    this[this.tableOptimization.m_BColumn] = value;
                }
            }

            /// <summary>
            /// Double read straight from its column. Ism_gamma1_powerNull guards the getter.
            /// </summary>
            public double m_gamma1_power {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma1_powerColumn]));
                }
                set {
                    this[this.tableOptimization.m_gamma1_powerColumn] = value;
                }
            }

            /// <summary>
            /// First of the two bilinear parameters. Each has its own column and null check.
            /// </summary>
            public double m_gamma1_bilinear {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma1_bilinearColumn]));
                }
                set {
                    this[this.tableOptimization.m_gamma1_bilinearColumn] = value;
                }
            }

            public double m_gamma2_bilinear {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma2_bilinearColumn]));
                }
                set {
                    this[this.tableOptimization.m_gamma2_bilinearColumn] = value;
                }
            }

            /// <summary>
            /// First of the two s_shape parameters. They are stored and cleared independently of
            /// the plain gamma values.
            /// </summary>
            public double m_gamma1_s_shape {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma1_s_shapeColumn]));
                }
                set {
                    this[this.tableOptimization.m_gamma1_s_shapeColumn] = value;
                }
            }

            public double m_gamma2_s_shape {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma2_s_shapeColumn]));
                }
                set {
                    this[this.tableOptimization.m_gamma2_s_shapeColumn] = value;
                }
            }

            /// <summary>
            /// First of seven custom1 parameters: gamma1, gamma2, lambda1, lambda2, theta, A and B.
            /// Each has its own nullable double column, and the custom2 group below repeats the
            /// same set.
            /// </summary>
            public double m_gamma1_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma1_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_gamma1_custom1Column] = value;
                }
            }

            public double m_gamma2_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma2_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_gamma2_custom1Column] = value;
                }
            }

            /// <summary>
            /// Nullable double of the custom1 group. Check Ism_lambda1_custom1Null before reading.
            /// </summary>
            public double m_lambda1_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_lambda1_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_lambda1_custom1Column] = value;
                }
            }

            public double m_lambda2_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_lambda2_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_lambda2_custom1Column] = value;
                }
            }

            public double m_theta_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_theta_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_theta_custom1Column] = value;
                }
            }

            /// <summary>
            /// Nullable double of the custom1 group. Reading it while unset throws
            /// InvalidCastException.
            /// </summary>
            public double m_A_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_A_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_A_custom1Column] = value;
                }
            }

            public double m_B_custom1 {
                get {
                    return ((double)(this[this.tableOptimization.m_B_custom1Column]));
                }
                set {
                    this[this.tableOptimization.m_B_custom1Column] = value;
                }
            }

            /// <summary>
            /// Starts the custom2 group. Its values live in separate columns, so changing a custom1
            /// value never changes these.
            /// </summary>
            public double m_gamma1_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma1_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_gamma1_custom2Column] = value;
                }
            }

            public double m_gamma2_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_gamma2_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_gamma2_custom2Column] = value;
                }
            }

            public double m_lambda1_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_lambda1_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_lambda1_custom2Column] = value;
                }
            }

            public double m_lambda2_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_lambda2_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_lambda2_custom2Column] = value;
                }
            }

            /// <summary>
            /// Nullable double of the custom2 group, guarded by Ism_theta_custom2Null.
            /// </summary>
            public double m_theta_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_theta_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_theta_custom2Column] = value;
                }
            }

            public double m_A_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_A_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_A_custom2Column] = value;
                }
            }

            public double m_B_custom2 {
                get {
                    return ((double)(this[this.tableOptimization.m_B_custom2Column]));
                }
                set {
                    this[this.tableOptimization.m_B_custom2Column] = value;
                }
            }

            /// <summary>
            /// Follows the Scenario_Optimization relation found among this table's parent
            /// relations. The getter returns null when no scenario row matches this row's key
            /// values. The setter writes the parent's key values into this row, which raises the
            /// usual column change events.
            /// </summary>
            public ScenarioRow ScenarioRow {
                get {
                    return ((ScenarioRow)(this.GetParentRow(this.Table.ParentRelations["Scenario_Optimization"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Scenario_Optimization"]);
                }
            }

            /// <summary>
            /// MarshalAs U1 makes the bool return marshal as a one-byte value to native callers.
            /// The check is true when the column holds DBNull.
            /// </summary>
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_optimization_typeNull() {
                return this.IsNull(this.tableOptimization.m_optimization_typeColumn);
            }

            /// <summary>
            /// Stores DBNull, after which the m_optimization_type getter throws
            /// StrongTypingException until a value is set again.
            /// </summary>
            public void Setm_optimization_typeNull() {
                this[this.tableOptimization.m_optimization_typeColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_risk_aversionNull() {
                return this.IsNull(this.tableOptimization.m_risk_aversionColumn);
            }

            /// <summary>
            /// After this call, the m_risk_aversion getter throws InvalidCastException until a new
            /// double is stored.
            /// </summary>
            public void Setm_risk_aversionNull() {
                this[this.tableOptimization.m_risk_aversionColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_te_aversionNull() {
                return this.IsNull(this.tableOptimization.m_te_aversionColumn);
            }

            /// <summary>
            /// Clears the column to DBNull; Ism_te_aversionNull then returns true.
            /// </summary>
            public void Setm_te_aversionNull() {
                this[this.tableOptimization.m_te_aversionColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_te_aversion2Null() {
                return this.IsNull(this.tableOptimization.m_te_aversion2Column);
            }

            public void Setm_te_aversion2Null() {
                this[this.tableOptimization.m_te_aversion2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_te_aversion_ratioNull() {
                return this.IsNull(this.tableOptimization.m_te_aversion_ratioColumn);
            }

            public void Setm_te_aversion_ratioNull() {
                this[this.tableOptimization.m_te_aversion_ratioColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_increment_typeNull() {
                return this.IsNull(this.tableOptimization.m_increment_typeColumn);
            }

            /// <summary>
            /// Clears the string column, after which m_increment_type throws StrongTypingException
            /// on read.
            /// </summary>
            public void Setm_increment_typeNull() {
                this[this.tableOptimization.m_increment_typeColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Returns true when m_increment holds DBNull, which is the only case in which its
            /// getter fails.
            /// </summary>
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_incrementNull() {
                return this.IsNull(this.tableOptimization.m_incrementColumn);
            }

            public void Setm_incrementNull() {
                this[this.tableOptimization.m_incrementColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_utility_typeNull() {
                return this.IsNull(this.tableOptimization.m_utility_typeColumn);
            }

            public void Setm_utility_typeNull() {
                this[this.tableOptimization.m_utility_typeColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Returns true when no periodicity is stored, so the long getter would throw.
            /// </summary>
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_utility_periodicityNull() {
                return this.IsNull(this.tableOptimization.m_utility_periodicityColumn);
            }

            /// <summary>
            /// Stores DBNull in the long column; the getter then throws InvalidCastException until
            /// the value is reassigned.
            /// </summary>
            public void Setm_utility_periodicityNull() {
                this[this.tableOptimization.m_utility_periodicityColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma1Null() {
                return this.IsNull(this.tableOptimization.m_gamma1Column);
            }

            public void Setm_gamma1Null() {
                this[this.tableOptimization.m_gamma1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma2Null() {
                return this.IsNull(this.tableOptimization.m_gamma2Column);
            }

            public void Setm_gamma2Null() {
                this[this.tableOptimization.m_gamma2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_thetaNull() {
                return this.IsNull(this.tableOptimization.m_thetaColumn);
            }

            public void Setm_thetaNull() {
                this[this.tableOptimization.m_thetaColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_theta_sNull() {
                return this.IsNull(this.tableOptimization.m_theta_sColumn);
            }

            public void Setm_theta_sNull() {
                this[this.tableOptimization.m_theta_sColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_ANull() {
                return this.IsNull(this.tableOptimization.m_AColumn);
            }

            /// <summary>
            /// Stores DBNull in the m_A column; the m_B column is not affected.
            /// </summary>
            public void Setm_ANull() {
                this[this.tableOptimization.m_AColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_BNull() {
                return this.IsNull(this.tableOptimization.m_BColumn);
            }

            public void Setm_BNull() {
                this[this.tableOptimization.m_BColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma1_powerNull() {
                return this.IsNull(this.tableOptimization.m_gamma1_powerColumn);
            }

            public void Setm_gamma1_powerNull() {
                this[this.tableOptimization.m_gamma1_powerColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma1_bilinearNull() {
                return this.IsNull(this.tableOptimization.m_gamma1_bilinearColumn);
            }

            public void Setm_gamma1_bilinearNull() {
                this[this.tableOptimization.m_gamma1_bilinearColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma2_bilinearNull() {
                return this.IsNull(this.tableOptimization.m_gamma2_bilinearColumn);
            }

            public void Setm_gamma2_bilinearNull() {
                this[this.tableOptimization.m_gamma2_bilinearColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma1_s_shapeNull() {
                return this.IsNull(this.tableOptimization.m_gamma1_s_shapeColumn);
            }

            public void Setm_gamma1_s_shapeNull() {
                this[this.tableOptimization.m_gamma1_s_shapeColumn] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma2_s_shapeNull() {
                return this.IsNull(this.tableOptimization.m_gamma2_s_shapeColumn);
            }

            public void Setm_gamma2_s_shapeNull() {
                this[this.tableOptimization.m_gamma2_s_shapeColumn] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// The custom1 and custom2 groups have one null check per parameter, so clearing one
            /// value never clears its neighbours.
            /// </summary>
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma1_custom1Null() {
                return this.IsNull(this.tableOptimization.m_gamma1_custom1Column);
            }

            public void Setm_gamma1_custom1Null() {
                this[this.tableOptimization.m_gamma1_custom1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma2_custom1Null() {
                return this.IsNull(this.tableOptimization.m_gamma2_custom1Column);
            }

            public void Setm_gamma2_custom1Null() {
                this[this.tableOptimization.m_gamma2_custom1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_lambda1_custom1Null() {
                return this.IsNull(this.tableOptimization.m_lambda1_custom1Column);
            }

            public void Setm_lambda1_custom1Null() {
                this[this.tableOptimization.m_lambda1_custom1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_lambda2_custom1Null() {
                return this.IsNull(this.tableOptimization.m_lambda2_custom1Column);
            }

            public void Setm_lambda2_custom1Null() {
                this[this.tableOptimization.m_lambda2_custom1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_theta_custom1Null() {
                return this.IsNull(this.tableOptimization.m_theta_custom1Column);
            }

            public void Setm_theta_custom1Null() {
                this[this.tableOptimization.m_theta_custom1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_A_custom1Null() {
                return this.IsNull(this.tableOptimization.m_A_custom1Column);
            }

            public void Setm_A_custom1Null() {
                this[this.tableOptimization.m_A_custom1Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_B_custom1Null() {
                return this.IsNull(this.tableOptimization.m_B_custom1Column);
            }

            public void Setm_B_custom1Null() {
                this[this.tableOptimization.m_B_custom1Column] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Checks the first custom2 parameter on its own, whatever the state of gamma1_custom1.
            /// </summary>
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma1_custom2Null() {
                return this.IsNull(this.tableOptimization.m_gamma1_custom2Column);
            }

            public void Setm_gamma1_custom2Null() {
                this[this.tableOptimization.m_gamma1_custom2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_gamma2_custom2Null() {
                return this.IsNull(this.tableOptimization.m_gamma2_custom2Column);
            }

            public void Setm_gamma2_custom2Null() {
                this[this.tableOptimization.m_gamma2_custom2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_lambda1_custom2Null() {
                return this.IsNull(this.tableOptimization.m_lambda1_custom2Column);
            }

            public void Setm_lambda1_custom2Null() {
                this[this.tableOptimization.m_lambda1_custom2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_lambda2_custom2Null() {
                return this.IsNull(this.tableOptimization.m_lambda2_custom2Column);
            }

            public void Setm_lambda2_custom2Null() {
                this[this.tableOptimization.m_lambda2_custom2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_theta_custom2Null() {
                return this.IsNull(this.tableOptimization.m_theta_custom2Column);
            }

            public void Setm_theta_custom2Null() {
                this[this.tableOptimization.m_theta_custom2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_A_custom2Null() {
                return this.IsNull(this.tableOptimization.m_A_custom2Column);
            }

            public void Setm_A_custom2Null() {
                this[this.tableOptimization.m_A_custom2Column] = global::System.Convert.DBNull;
            }

            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool Ism_B_custom2Null() {
                return this.IsNull(this.tableOptimization.m_B_custom2Column);
            }

            /// <summary>
            /// Clears only B_custom2; the other custom2 values keep what they hold.
            /// </summary>
            public void Setm_B_custom2Null() {
                this[this.tableOptimization.m_B_custom2Column] = global::System.Convert.DBNull;
            }

            /// <summary>
            /// Gets the child rows through the Optimization_Constraints relation. The result is an
            /// empty array when there are none. The cast to ConstraintsRow[] relies on the child
            /// table creating its row arrays with that element type.
            /// </summary>
            public ConstraintsRow[] GetConstraintsRows() {
                return ((ConstraintsRow[])(base.GetChildRows(this.Table.ChildRelations["Optimization_Constraints"])));
            }

            /// <summary>
            /// Works the same way through Optimization_OptimalPortfolios. The result is empty when
            /// no portfolio rows refer to this optimization.
            /// </summary>
            public OptimalPortfoliosRow[] GetOptimalPortfoliosRows() {
                return ((OptimalPortfoliosRow[])(base.GetChildRows(this.Table.ChildRelations["Optimization_OptimalPortfolios"])));
            }
        }
    }
}
