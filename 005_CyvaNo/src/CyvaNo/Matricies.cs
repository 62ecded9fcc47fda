/*
 * Defines the typed DataSet the time-series cache is loaded into. It has six tables, chained by
 * five nested relations over hidden integer keys, so the element nesting of the XML becomes parent
 * and child rows. Each table class declares its columns in its constructor through the shared
 * static helpers. Each table also overrides the row-factory methods so that its rows are the typed
 * row classes. Those row classes read column values by casting, and reach their children by
 * relation name. All tables must be added to the set before the relations, because a relation can
 * only join tables that already belong to the set.
 */
namespace CyvaNo {
    using System;
    
    
    /// <summary>
    /// The time-series database as the program loads it: the "-cache.xml" file that
    /// DataAccess.CreateTimeSeriesXml writes (root out:Matricies, one Matrix per frequency, each
    /// with its SummaryStats/Summary rows and its Observations/Observation/Series values). Data
    /// columns are XML attributes; the _Id keys are hidden.
    ///</summary>
    public partial class Matricies : global::System.Data.DataSet {
        
        /// <summary>
        /// Only the Matrix and Summary tables have public properties; the other four are reached by
        /// walking child rows from a MatrixRow or through Tables by name.
        /// </summary>
        private MatrixDataTable tableMatrix;
        
        private SummaryStatsDataTable tableSummaryStats;
        
        private SummaryDataTable tableSummary;
        
        private ObservationsDataTable tableObservations;
        
        private ObservationDataTable tableObservation;
        
        private SeriesDataTable tableSeries;
        
        /// <summary>
        /// A new instance holds the full schema and no rows, ready to be filled by ReadXml or by
        /// adding rows.
        /// </summary>
        public Matricies() {
            this.InitClass();
        }
        
        public MatrixDataTable Matrix {
            get {
                return this.tableMatrix;
            }
        }
        
        public SummaryDataTable Summary {
            get {
                return this.tableSummary;
            }
        }
        
        /// <summary>
        /// Prefix and Namespace give the qualified name of the root element. Locale fixes the
        /// culture the tables use when comparing strings in Select, sorting and filters, whatever
        /// culture the machine runs in.
        /// </summary>
        private void InitClass() {
            this.DataSetName = "Matricies";
            this.Prefix = "out";
            this.Namespace = "http://tempuri.org/TSDocument-transformed.xsd";
            this.Locale = new global::System.Globalization.CultureInfo("en-US");
            // The table order here only decides their order in Tables; the relations below need
            // every table already added, since both sides of a relation must belong to this
            // DataSet.
            this.tableMatrix = new MatrixDataTable();
            base.Tables.Add(this.tableMatrix);
            this.tableSummaryStats = new SummaryStatsDataTable();
            base.Tables.Add(this.tableSummaryStats);
            this.tableSummary = new SummaryDataTable();
            base.Tables.Add(this.tableSummary);
            this.tableObservations = new ObservationsDataTable();
            base.Tables.Add(this.tableObservations);
            this.tableObservation = new ObservationDataTable();
            base.Tables.Add(this.tableObservation);
            this.tableSeries = new SeriesDataTable();
            base.Tables.Add(this.tableSeries);
            // Each child element nests in its parent element, as the cache file is written.
            this.AddNestedRelation("Matrix_SummaryStats", this.tableMatrix, this.tableSummaryStats, "Matrix_Id");
            this.AddNestedRelation("SummaryStats_Summary", this.tableSummaryStats, this.tableSummary, "SummaryStats_Id");
            this.AddNestedRelation("Matrix_Observations", this.tableMatrix, this.tableObservations, "Matrix_Id");
            this.AddNestedRelation("Observations_Observation", this.tableObservations, this.tableObservation, "Observations_Id");
            this.AddNestedRelation("Observation_Series", this.tableObservation, this.tableSeries, "Observation_Id");
        }
        
        /// <summary>
        /// Passing true creates constraints: a unique constraint on the parent key and a foreign
        /// key on the child column, so a child key with no matching parent row is rejected. Nested
        /// makes ReadXml fill each child's hidden key from the enclosing parent element, and makes
        /// WriteXml write children inside their parent. The key column must exist under the same
        /// name in both tables.
        /// </summary>
        private void AddNestedRelation(string name, global::System.Data.DataTable parent, global::System.Data.DataTable child, string key) {
            global::System.Data.DataRelation relation = new global::System.Data.DataRelation(name, parent.Columns[key], child.Columns[key], true);
            relation.Nested = true;
            this.Relations.Add(relation);
        }
        
        /// <summary>
        /// Adds the hidden auto-increment key a parent table gives its nested children.
        /// </summary>
        private static void AddKeyColumn(global::System.Data.DataTable table, string name) {
            // Hidden keeps the key out of the XML, so it is rebuilt on every load. With the
            // default seed of 0 and step of 1, three Matrix rows read in order get Matrix_Id 0, 1
            // and 2, and each child takes its parent's value.
            global::System.Data.DataColumn column = new global::System.Data.DataColumn(name, typeof(int), null, global::System.Data.MappingType.Hidden);
            column.AutoIncrement = true;
            column.AllowDBNull = false;
            column.Unique = true;
            table.Columns.Add(column);
        }
        
        /// <summary>
        /// Clearing the namespace leaves the column's attribute unqualified, so it is read without
        /// the out prefix that the DataSet's namespace would otherwise give it.
        /// </summary>
        private static void AddColumn(global::System.Data.DataTable table, string name, global::System.Type type, global::System.Data.MappingType mapping) {
            global::System.Data.DataColumn column = new global::System.Data.DataColumn(name, type, null, mapping);
            column.Namespace = "";
            table.Columns.Add(column);
        }
        
        public partial class MatrixDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Matrix_Id is the parent key of both the SummaryStats and the Observations relations,
            /// so every Matrix row owns one summary block and one observation block per frequency.
            /// </summary>
            public MatrixDataTable() {
                this.TableName = "Matrix";
                AddColumn(this, "Frequency", typeof(string), global::System.Data.MappingType.Attribute);
                AddKeyColumn(this, "Matrix_Id");
            }
            
            /// <summary>
            /// Counts all rows, including ones deleted but not yet accepted.
            /// </summary>
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            /// <summary>
            /// Casts without checking; an index at or past Count throws, as the underlying Rows
            /// collection does.
            /// </summary>
            public MatrixRow this[int index] {
                get {
                    return ((MatrixRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Clone and Copy call this, so a copied table is again a MatrixDataTable.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new MatrixDataTable();
            }
            
            /// <summary>
            /// NewRow goes through here, so every row of this table is a MatrixRow; the casts in
            /// the typed accessors rely on it.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MatrixRow(builder);
            }
            
            /// <summary>
            /// The table uses this type to build the arrays it returns, which is why GetChildRows
            /// results can be cast to typed row arrays.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(MatrixRow);
            }
        }
        
        public partial class SummaryStatsDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// A SummaryStats row has no data columns of its own; it only groups the Summary rows
            /// of one Matrix through SummaryStats_Id.
            /// </summary>
            public SummaryStatsDataTable() {
                this.TableName = "SummaryStats";
                AddKeyColumn(this, "SummaryStats_Id");
                AddColumn(this, "Matrix_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SummaryStatsDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SummaryStatsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SummaryStatsRow);
            }
        }
        
        /// <summary>
        /// One row per series: its descriptive attributes, its observation count and first and
        /// last dates, and the Selected flag the asset selection sets in memory.
        /// </summary>
        public partial class SummaryDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Text attributes read as strings; ZenrifenSupplied and Selected read as bool, and
            /// NumObservations as int. An attribute that is absent for a series leaves DBNull in
            /// its column. SummaryStats_Id ties the row to its group and is never written out.
            /// </summary>
            public SummaryDataTable() {
                this.TableName = "Summary";
                AddColumn(this, "SeriesName", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "AssetClass", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Country", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Currency", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "DenominatedCurrency", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "CountryBlock", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "CurrencyBlock", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Frequency", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "SeriesShortName", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "ZenrifenSupplied", typeof(bool), global::System.Data.MappingType.Attribute);
                AddColumn(this, "NumObservations", typeof(int), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Selected", typeof(bool), global::System.Data.MappingType.Attribute);
                AddColumn(this, "FirstTime", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "LastTime", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "SummaryStats_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SummaryDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SummaryRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SummaryRow);
            }
        }
        
        public partial class ObservationsDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Like SummaryStats, a pure grouping row: one per Matrix, holding that frequency's
            /// Observation rows.
            /// </summary>
            public ObservationsDataTable() {
                this.TableName = "Observations";
                AddKeyColumn(this, "Observations_Id");
                AddColumn(this, "Matrix_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ObservationsDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ObservationsRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ObservationsRow);
            }
        }
        
        /// <summary>
        /// One row per date of a frequency, holding the values of every series on that date.
        /// </summary>
        public partial class ObservationDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Time holds the date text in the format of the matrix's frequency; HelperTimeSeries
            /// keys its look-ups by this exact string, so "01/2020" and "1/2020" are different
            /// dates there.
            /// </summary>
            public ObservationDataTable() {
                this.TableName = "Observation";
                AddColumn(this, "Time", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "SeriesCount", typeof(int), global::System.Data.MappingType.Attribute);
                AddKeyColumn(this, "Observation_Id");
                AddColumn(this, "Observations_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new ObservationDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ObservationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ObservationRow);
            }
        }
        
        public partial class SeriesDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Value is parsed as a double when read. Name is the series name that HelperTimeSeries
            /// matches against when it looks up one series on a date.
            /// </summary>
            public SeriesDataTable() {
                this.TableName = "Series";
                AddColumn(this, "Value", typeof(double), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Name", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Observation_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new SeriesDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SeriesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SeriesRow);
            }
        }
        
        public partial class MatrixRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Row constructors are internal; rows come only from the table's NewRowFromBuilder.
            /// </summary>
            internal MatrixRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            /// <summary>
            /// Reading a Frequency that holds DBNull throws InvalidCastException, since the cast to
            /// string does not accept it.
            /// </summary>
            public string Frequency {
                get {
                    return ((string)(this["Frequency"]));
                }
            }
            
            /// <summary>
            /// Returns the rows joined through Matrix_Id; a Matrix read from the cache normally has
            /// one.
            /// </summary>
            public SummaryStatsRow[] GetSummaryStatsRows() {
                return ((SummaryStatsRow[])(base.GetChildRows("Matrix_SummaryStats")));
            }
            
            public ObservationsRow[] GetObservationsRows() {
                return ((ObservationsRow[])(base.GetChildRows("Matrix_Observations")));
            }
        }
        
        public partial class SummaryStatsRow : global::System.Data.DataRow {
            
            internal SummaryStatsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            /// <summary>
            /// Returns the Summary rows whose SummaryStats_Id equals this row's key, in the order
            /// they were added.
            /// </summary>
            public SummaryRow[] GetSummaryRows() {
                return ((SummaryRow[])(base.GetChildRows("SummaryStats_Summary")));
            }
        }
        
        public partial class SummaryRow : global::System.Data.DataRow {
            
            internal SummaryRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            public string SeriesName {
                get {
                    return ((string)(this["SeriesName"]));
                }
            }
            
            public string Frequency {
                get {
                    return ((string)(this["Frequency"]));
                }
            }
            
            /// <summary>
            /// A series written without a short name reads as "".
            /// </summary>
            public string SeriesShortName {
                get {
                    return this.IsNull("SeriesShortName") ? "" : ((string)(this["SeriesShortName"]));
                }
            }
            
            /// <summary>
            /// A row whose Selected column holds DBNull throws on get until a value has been set.
            /// </summary>
            public bool Selected {
                get {
                    return ((bool)(this["Selected"]));
                }
                set {
                    this["Selected"] = value;
                }
            }
            
            /// <summary>
            /// The first and last dates are absent for a series with no observations.
            /// </summary>
            public string FirstTime {
                get {
                    return ((string)(this["FirstTime"]));
                }
            }
            
            /// <summary>
            /// Like FirstTime, this getter throws when the column is DBNull, so callers test
            /// IsLastTimeNull first, as HelperTimeSeries.GetLastTimeSeriesDate does.
            /// </summary>
            public string LastTime {
                get {
                    return ((string)(this["LastTime"]));
                }
            }
            
            /// <summary>
            /// FirstTime's getter throws on DBNull, so this test must come before reading it.
            /// </summary>
            public bool IsFirstTimeNull() {
                return this.IsNull("FirstTime");
            }
            
            public bool IsLastTimeNull() {
                return this.IsNull("LastTime");
            }
        }
        
        public partial class ObservationsRow : global::System.Data.DataRow {
            
            internal ObservationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            /// <summary>
            /// Returns every date of this frequency in the order the cache lists them; nothing here
            /// sorts them by time.
            /// </summary>
            public ObservationRow[] GetObservationRows() {
                return ((ObservationRow[])(base.GetChildRows("Observations_Observation")));
            }
        }
        
        public partial class ObservationRow : global::System.Data.DataRow {
            
            internal ObservationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            public string Time {
                get {
                    return ((string)(this["Time"]));
                }
            }
            
            /// <summary>
            /// The values present on this date. A series with no value on the date has no Series
            /// row here, rather than a row with an empty value.
            /// </summary>
            public SeriesRow[] GetSeriesRows() {
                return ((SeriesRow[])(base.GetChildRows("Observation_Series")));
            }
        }
        
        public partial class SeriesRow : global::System.Data.DataRow {
            
            internal SeriesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            public string Name {
                get {
                    return ((string)(this["Name"]));
                }
            }
            
            /// <summary>
            /// A Series row without a Value attribute makes this getter throw InvalidCastException,
            /// because DBNull does not cast to double.
            /// </summary>
            public double Value {
                get {
                    return ((double)(this["Value"]));
                }
            }
        }
    }
}
