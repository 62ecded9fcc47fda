/*
 * Typed tables and rows for a current portfolio and its benchmarks, nested in two chains:
 * CurrentPortfolio, CPortfolioInstruments, CPortfolioInstrument on one side and Benchmarks,
 * Benchmark, BPortfolioInstruments, BPortfolioInstrument on the other. Each table declares its
 * columns in its parameterless constructor. A child table holds a hidden column named after its
 * parent's id column, which is how rows of adjacent levels are paired. Row classes read and write
 * cells through the DataRow indexer and move between levels through relations looked up by name,
 * so those names must match the relations registered on the data set. Instrument lines are created
 * with the typed NewRow, filled in and then attached with the matching Add method.
 */
#pragma warning disable 1591

namespace CyvaNo {
    using System.Data;
    
    
    /// <summary>
    /// Tables of the current portfolio and the two benchmarks.
    /// </summary>
    public partial class Document : global::System.Data.DataSet {

        /// <summary>
        /// Holds the current portfolio of a scenario: one visible name column, its own
        /// CurrentPortfolio_Id and the Scenario_Id of the scenario row it belongs to.
        /// </summary>
        public class CurrentPortfolioDataTable : DocumentDataTable {

            internal CurrentPortfolioDataTable() : 
                    base("CurrentPortfolio") {
                base.AddColumn("m_customName", typeof(string));
                // The boolean passed to AddHiddenColumn is true only for a table's own id column
                // and false for the column that holds its parent's id; every table in these files
                // follows that split.
                base.AddHiddenColumn("CurrentPortfolio_Id", true);
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// Builds the typed table from an existing DataTable; unlike the parameterless
            /// constructor, this body adds no columns of its own.
            /// </summary>
            internal CurrentPortfolioDataTable(DataTable table) : 
                    base(table) {
            }

            /// <summary>
            /// Looks the column up by name on every access; DataColumnCollection returns null
            /// rather than throwing when no column has that name, so a renamed column shows up here
            /// as null.
            /// </summary>
            internal DataColumn CurrentPortfolio_IdColumn {
                get { return base.Columns["CurrentPortfolio_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            /// <summary>
            /// The framework calls this for every row it creates for this table, including through
            /// NewRow and while loading data; returning the typed row is what lets callers cast
            /// rows of this table to CurrentPortfolioRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CurrentPortfolioRow(builder);
            }

            /// <summary>
            /// Reports the row class to the framework, which uses it when it allocates arrays of
            /// this table's rows.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(CurrentPortfolioRow);
            }
        }
        
        public class CurrentPortfolioRow : DataRow {

            internal CurrentPortfolioRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Casting a DBNull cell to string throws InvalidCastException, so on a row whose name
            /// was never set, test Ism_customNameNull before reading.
            /// </summary>
            public string m_customName {
                get { return ((string)(this["m_customName"])); }
                set { this["m_customName"] = value; }
            }

            public bool Ism_customNameNull() {
                return this.IsNull("m_customName");
            }
        }
        
        /// <summary>
        /// Middle level between a current portfolio and its instrument lines: it has no visible
        /// columns, only its own id and the CurrentPortfolio_Id of its parent.
        /// </summary>
        public class CPortfolioInstrumentsDataTable : DocumentDataTable {

            internal CPortfolioInstrumentsDataTable() : 
                    base("CPortfolioInstruments") {
                base.AddHiddenColumn("CPortfolioInstruments_Id", true);
                base.AddHiddenColumn("CurrentPortfolio_Id", false);
            }

            internal CPortfolioInstrumentsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CPortfolioInstruments_IdColumn {
                get { return base.Columns["CPortfolioInstruments_Id"]; }
            }

            internal DataColumn CurrentPortfolio_IdColumn {
                get { return base.Columns["CurrentPortfolio_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CPortfolioInstrumentsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CPortfolioInstrumentsRow);
            }
        }
        
        public class CPortfolioInstrumentsRow : DataRow {

            internal CPortfolioInstrumentsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Follows the relation named CurrentPortfolio_CPortfolioInstruments; the getter
            /// returns null when no parent row matches, and the setter rewrites this row's
            /// CurrentPortfolio_Id to the given parent's value.
            /// </summary>
            public CurrentPortfolioRow CurrentPortfolioRow {
                get {
                    return ((CurrentPortfolioRow)(this.GetParentRow(this.Table.ParentRelations["CurrentPortfolio_CPortfolioInstruments"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CurrentPortfolio_CPortfolioInstruments"]);
                }
            }

            /// <summary>
            /// Returns the instrument lines whose CPortfolioInstruments_Id equals this row's. The
            /// cast to the typed array succeeds because the child table's GetRowType returns
            /// CPortfolioInstrumentRow, which the framework uses to allocate the result; when there
            /// are no lines the array is empty.
            /// </summary>
            public CPortfolioInstrumentRow[] GetCPortfolioInstrumentRows() {
                return ((CPortfolioInstrumentRow[])(base.GetChildRows(this.Table.ChildRelations["CPortfolioInstruments_CPortfolioInstrument"])));
            }
        }
        
        /// <summary>
        /// Holds one instrument line per row, an instrument id and its weight. The line is tied to
        /// its group by CPortfolioInstruments_Id, and the constructor gives this table no id column
        /// of its own.
        /// </summary>
        public class CPortfolioInstrumentDataTable : DocumentDataTable {

            internal CPortfolioInstrumentDataTable() : 
                    base("CPortfolioInstrument") {
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_weight", typeof(double));
                base.AddHiddenColumn("CPortfolioInstruments_Id", false);
            }

            internal CPortfolioInstrumentDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CPortfolioInstruments_IdColumn {
                get { return base.Columns["CPortfolioInstruments_Id"]; }
            }

            /// <summary>
            /// Hides DataTable.NewRow so that the row comes back typed, as its callers assign it to
            /// a CPortfolioInstrumentRow.
            /// </summary>
            public new CPortfolioInstrumentRow NewRow() {
                // base.NewRow builds the row through NewRowFromBuilder below, so this cast
                // matches; the row stays detached until it is passed to
                // AddCPortfolioInstrumentRow.
                return ((CPortfolioInstrumentRow)(base.NewRow()));
            }

            /// <summary>
            /// Rows.Add throws ArgumentException when the row already belongs to this or another
            /// table, and the data set's constraints are checked at this point.
            /// </summary>
            public void AddCPortfolioInstrumentRow(CPortfolioInstrumentRow row) {
                this.Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CPortfolioInstrumentRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CPortfolioInstrumentRow);
            }
        }
        
        public class CPortfolioInstrumentRow : DataRow {

            internal CPortfolioInstrumentRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_instrument_id {
                get { return ((string)(this["m_instrument_id"])); }
                set { this["m_instrument_id"] = value; }
            }

            /// <summary>
            /// Unboxing a DBNull cell to double throws InvalidCastException, so a line whose weight
            /// was never set cannot be read through this property.
            /// </summary>
            public double m_weight {
                get { return ((double)(this["m_weight"])); }
                set { this["m_weight"] = value; }
            }

            /// <summary>
            /// Uses the relation CPortfolioInstruments_CPortfolioInstrument; setting a parent
            /// copies its CPortfolioInstruments_Id into this row.
            /// </summary>
            public CPortfolioInstrumentsRow CPortfolioInstrumentsRow {
                get {
                    return ((CPortfolioInstrumentsRow)(this.GetParentRow(this.Table.ParentRelations["CPortfolioInstruments_CPortfolioInstrument"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CPortfolioInstruments_CPortfolioInstrument"]);
                }
            }
        }
        
        /// <summary>
        /// Groups the benchmarks of one scenario, holding only its own Benchmarks_Id and the
        /// Scenario_Id it hangs from.
        /// </summary>
        public class BenchmarksDataTable : DocumentDataTable {

            internal BenchmarksDataTable() : 
                    base("Benchmarks") {
                base.AddHiddenColumn("Benchmarks_Id", true);
                base.AddHiddenColumn("Scenario_Id", false);
            }

            internal BenchmarksDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Benchmarks_IdColumn {
                get { return base.Columns["Benchmarks_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }
        }
        
        /// <summary>
        /// One benchmark with an optional display name, its own Benchmark_Id and the Benchmarks_Id
        /// of its group.
        /// </summary>
        public class BenchmarkDataTable : DocumentDataTable {

            internal BenchmarkDataTable() : 
                    base("Benchmark") {
                base.AddColumn("m_customName", typeof(string));
                base.AddHiddenColumn("Benchmark_Id", true);
                base.AddHiddenColumn("Benchmarks_Id", false);
            }

            internal BenchmarkDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Benchmark_IdColumn {
                get { return base.Columns["Benchmark_Id"]; }
            }

            internal DataColumn Benchmarks_IdColumn {
                get { return base.Columns["Benchmarks_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new BenchmarkRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(BenchmarkRow);
            }
        }
        
        public class BenchmarkRow : DataRow {

            internal BenchmarkRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// As with the current portfolio's name, a DBNull name throws on the cast, so check
            /// Ism_customNameNull first.
            /// </summary>
            public string m_customName {
                get { return ((string)(this["m_customName"])); }
                set { this["m_customName"] = value; }
            }

            public bool Ism_customNameNull() {
                return this.IsNull("m_customName");
            }
        }
        
        /// <summary>
        /// Mirrors CPortfolioInstruments for a benchmark: it joins one benchmark, through
        /// Benchmark_Id, to its instrument lines.
        /// </summary>
        public class BPortfolioInstrumentsDataTable : DocumentDataTable {

            internal BPortfolioInstrumentsDataTable() : 
                    base("BPortfolioInstruments") {
                base.AddHiddenColumn("BPortfolioInstruments_Id", true);
                base.AddHiddenColumn("Benchmark_Id", false);
            }

            internal BPortfolioInstrumentsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn BPortfolioInstruments_IdColumn {
                get { return base.Columns["BPortfolioInstruments_Id"]; }
            }

            internal DataColumn Benchmark_IdColumn {
                get { return base.Columns["Benchmark_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new BPortfolioInstrumentsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(BPortfolioInstrumentsRow);
            }
        }
        
        public class BPortfolioInstrumentsRow : DataRow {

            internal BPortfolioInstrumentsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Uses the relation Benchmark_BPortfolioInstruments; a null result means no benchmark
            /// row has a matching Benchmark_Id.
            /// </summary>
            public BenchmarkRow BenchmarkRow {
                get {
                    return ((BenchmarkRow)(this.GetParentRow(this.Table.ParentRelations["Benchmark_BPortfolioInstruments"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Benchmark_BPortfolioInstruments"]);
                }
            }

            /// <summary>
            /// Works like GetCPortfolioInstrumentRows but over
            /// BPortfolioInstruments_BPortfolioInstrument; the typed cast relies on
            /// BPortfolioInstrumentDataTable's GetRowType.
            /// </summary>
            public BPortfolioInstrumentRow[] GetBPortfolioInstrumentRows() {
                return ((BPortfolioInstrumentRow[])(base.GetChildRows(this.Table.ChildRelations["BPortfolioInstruments_BPortfolioInstrument"])));
            }
        }
        
        /// <summary>
        /// Benchmark instrument lines, laid out like CPortfolioInstrument: id, weight and the
        /// BPortfolioInstruments_Id of their group.
        /// </summary>
        public class BPortfolioInstrumentDataTable : DocumentDataTable {

            internal BPortfolioInstrumentDataTable() : 
                    base("BPortfolioInstrument") {
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_weight", typeof(double));
                base.AddHiddenColumn("BPortfolioInstruments_Id", false);
            }

            internal BPortfolioInstrumentDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn BPortfolioInstruments_IdColumn {
                get { return base.Columns["BPortfolioInstruments_Id"]; }
            }

            /// <summary>
            /// Hides DataTable.NewRow so that the row comes back typed, as its callers assign it to
            /// a BPortfolioInstrumentRow.
            /// </summary>
            public new BPortfolioInstrumentRow NewRow() {
                // The cast matches because NewRowFromBuilder below creates every row of this table
                // as a BPortfolioInstrumentRow.
                return ((BPortfolioInstrumentRow)(base.NewRow()));
            }

            /// <summary>
            /// The row must come from this table's NewRow and must not already be attached;
            /// otherwise Rows.Add throws ArgumentException.
            /// </summary>
            public void AddBPortfolioInstrumentRow(BPortfolioInstrumentRow row) {
                this.Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new BPortfolioInstrumentRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(BPortfolioInstrumentRow);
            }
        }
        
        public class BPortfolioInstrumentRow : DataRow {

            internal BPortfolioInstrumentRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_instrument_id {
                get { return ((string)(this["m_instrument_id"])); }
                set { this["m_instrument_id"] = value; }
            }

            /// <summary>
            /// Reading a weight that holds DBNull throws InvalidCastException on the unboxing cast.
            /// </summary>
            public double m_weight {
                get { return ((double)(this["m_weight"])); }
                set { this["m_weight"] = value; }
            }

            /// <summary>
            /// Setting the parent copies its BPortfolioInstruments_Id into this line; the getter
            /// gives null when no group matches.
            /// </summary>
            public BPortfolioInstrumentsRow BPortfolioInstrumentsRow {
                get {
                    return ((BPortfolioInstrumentsRow)(this.GetParentRow(this.Table.ParentRelations["BPortfolioInstruments_BPortfolioInstrument"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["BPortfolioInstruments_BPortfolioInstrument"]);
                }
            }
        }
    }
}

#pragma warning restore 1591
