/*
 * Holds series data in three typed tables chained parent to child: Series, then Observations, then
 * Observation. Each link pairs a hidden auto-numbered key in the parent with a hidden column of
 * the same name in the child, and each link is a nested relation, so ReadXml and WriteXml put
 * child elements inside their parent element. The typed row classes exist because each table
 * overrides NewRowFromBuilder and GetRowType. Callers walk the data through
 * SeriesRow.GetObservationsRows and then ObservationsRow.GetObservationRows.
 */
namespace AlnoBex {
    using System;
    
    
    /// <summary>
    /// The time-series source file that DataAccess edits (tsdocument-prop.xml, schema
    /// tsdocument.xsd): one Series element per series with its descriptive attributes, holding an
    /// Observations element with one Observation (Time, Value) per date. Data columns are XML
    /// attributes; the _Id keys are hidden.
    ///</summary>
    public partial class TSDocument : global::System.Data.DataSet {
        
        /// <summary>
        /// Each table is made once in the constructor and never replaced; the Series setter merges
        /// into it.
        /// </summary>
        private SeriesDataTable tableSeries;
        
        private ObservationsDataTable tableObservations;
        
        private ObservationDataTable tableObservation;
        
        /// <summary>
        /// The tables must be in base.Tables before the relations are added, because a relation can
        /// only join tables of its own DataSet. The Locale governs string comparison and sorting in
        /// these tables.
        /// </summary>
        public TSDocument() {
            this.DataSetName = "TSDocument";
            this.Namespace = "http://tempuri.org/TSDocument.xsd";
            this.Locale = new global::System.Globalization.CultureInfo("en-US");
            this.tableSeries = new SeriesDataTable();
            base.Tables.Add(this.tableSeries);
            this.tableObservations = new ObservationsDataTable();
            base.Tables.Add(this.tableObservations);
            this.tableObservation = new ObservationDataTable();
            base.Tables.Add(this.tableObservation);
            // Creating the constraints adds a foreign key on the child column, which cascades
            // deletes by default: deleting a Series row removes its Observations rows and, through
            // the second relation, their Observation rows.
            this.AddNestedRelation("Series_Observations", this.tableSeries, this.tableObservations, "Series_Id");
            this.AddNestedRelation("Observations_Observation", this.tableObservations, this.tableObservation, "Observations_Id");
        }
        
        /// <summary>
        /// Setting the table puts its rows back into the document; rows with a key already there
        /// are updated, the others added.
        /// </summary>
        public SeriesDataTable Series {
            get {
                return this.tableSeries;
            }
            // Skipping the merge when value is this same table avoids merging a table into itself.
            // A null value passes the test and makes Merge throw. Only this table is merged; the
            // child tables keep their rows.
            set {
                if (value != this.tableSeries) {
                    this.tableSeries.Merge(value);
                }
            }
        }
        
        public ObservationsDataTable Observations {
            get {
                return this.tableObservations;
            }
        }
        
        public ObservationDataTable Observation {
            get {
                return this.tableObservation;
            }
        }
        
        /// <summary>
        /// Columns are looked up by name in both tables, so the key column must already exist in
        /// the parent and in the child.
        /// </summary>
        private void AddNestedRelation(string name, global::System.Data.DataTable parent, global::System.Data.DataTable child, string key) {
            global::System.Data.DataRelation relation = new global::System.Data.DataRelation(name, parent.Columns[key], child.Columns[key], true);
            relation.Nested = true;
            this.Relations.Add(relation);
        }
        
        /// <summary>
        /// AutoIncrement starts at 0 with step 1, so the first three rows get keys 0, 1 and 2.
        /// Hidden mapping keeps the key out of the XML output.
        /// </summary>
        private static void AddKeyColumn(global::System.Data.DataTable table, string name) {
            global::System.Data.DataColumn column = new global::System.Data.DataColumn(name, typeof(int), null, global::System.Data.MappingType.Hidden);
            column.AutoIncrement = true;
            column.AllowDBNull = false;
            column.Unique = true;
            table.Columns.Add(column);
            table.PrimaryKey = new global::System.Data.DataColumn[] { column };
        }
        
        /// <summary>
        /// An empty namespace keeps the column's XML attribute unqualified, even though the DataSet
        /// has a namespace of its own.
        /// </summary>
        private static void AddColumn(global::System.Data.DataTable table, string name, global::System.Type type, global::System.Data.MappingType mapping) {
            global::System.Data.DataColumn column = new global::System.Data.DataColumn(name, type, null, mapping);
            column.Namespace = "";
            table.Columns.Add(column);
        }
        
        public partial class SeriesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            /// <summary>
            /// The ten data columns come first, so Series_Id is column 10.
            /// </summary>
            public SeriesDataTable() {
                this.TableName = "Series";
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
                AddKeyColumn(this, "Series_Id");
            }
            
            /// <summary>
            /// The cast holds because NewRowFromBuilder makes every row in this table a SeriesRow.
            /// </summary>
            public SeriesRow this[int index] {
                get {
                    return ((SeriesRow)(this.Rows[index]));
                }
            }
            
            /// <summary>
            /// Rows also holds rows marked Deleted until changes are accepted, and reading a field
            /// of such a row throws.
            /// </summary>
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            /// <summary>
            /// Clone and Copy use this to make a table of the same typed class.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new SeriesDataTable();
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SeriesRow(builder);
            }
            
            /// <summary>
            /// GetChildRows sizes its result array with this type, which is why the array casts to
            /// SeriesRow[] and the other typed row arrays succeed.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(SeriesRow);
            }
        }
        
        public partial class ObservationsDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// The table has only keys: Observations_Id is column 0 and Series_Id, the link to the
            /// parent, is column 1. Its rows give the Observations element between Series and
            /// Observation.
            /// </summary>
            public ObservationsDataTable() {
                this.TableName = "Observations";
                AddKeyColumn(this, "Observations_Id");
                AddColumn(this, "Series_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            /// <summary>
            /// The new row is detached and joins no table until AddObservationsRow.
            /// </summary>
            public ObservationsRow NewObservationsRow() {
                return ((ObservationsRow)(this.NewRow()));
            }
            
            /// <summary>
            /// When the row is added, the foreign key requires its Series_Id to match an existing
            /// Series row or to be null.
            /// </summary>
            public void AddObservationsRow(ObservationsRow row) {
                this.Rows.Add(row);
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
        /// Column 0 is Time (the date text in the series' frequency format), column 1 the Value.
        /// </summary>
        public partial class ObservationDataTable : global::System.Data.DataTable {
            
            /// <summary>
            /// Time is kept as text and is not parsed here. Observations_Id, column 2, links each
            /// row to its parent.
            /// </summary>
            public ObservationDataTable() {
                this.TableName = "Observation";
                AddColumn(this, "Time", typeof(string), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Value", typeof(decimal), global::System.Data.MappingType.Attribute);
                AddColumn(this, "Observations_Id", typeof(int), global::System.Data.MappingType.Hidden);
            }
            
            /// <summary>
            /// Setting ObservationsRow on the new row before adding it links it to its parent.
            /// </summary>
            public ObservationRow NewObservationRow() {
                return ((ObservationRow)(this.NewRow()));
            }
            
            public void AddObservationRow(ObservationRow row) {
                this.Rows.Add(row);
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
        
        public partial class SeriesRow : global::System.Data.DataRow {
            
            internal SeriesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            /// <summary>
            /// A null column value holds DBNull, and the string cast then throws.
            /// </summary>
            public string SeriesName {
                get {
                    return ((string)(this["SeriesName"]));
                }
            }
            
            /// <summary>
            /// Frequency throws in the same way as SeriesName when the column is null.
            /// </summary>
            public string Frequency {
                get {
                    return ((string)(this["Frequency"]));
                }
            }
            
            /// <summary>
            /// The array can be empty; it holds every Observations row whose Series_Id equals this
            /// row's key.
            /// </summary>
            public ObservationsRow[] GetObservationsRows() {
                return ((ObservationsRow[])(base.GetChildRows("Series_Observations")));
            }
        }
        
        public partial class ObservationsRow : global::System.Data.DataRow {
            
            internal ObservationsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
            }
            
            /// <summary>
            /// The array holds every Observation row whose Observations_Id matches this row's key.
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
                set {
                    this["Time"] = value;
                }
            }
            
            /// <summary>
            /// Reading Value when it is null throws, as with the string columns.
            /// </summary>
            public decimal Value {
                get {
                    return ((decimal)(this["Value"]));
                }
                set {
                    this["Value"] = value;
                }
            }
            
            /// <summary>
            /// The getter returns null when no parent row matches. The setter copies the parent's
            /// Observations_Id into this row through the named relation.
            /// </summary>
            public ObservationsRow ObservationsRow {
                get {
                    return ((ObservationsRow)(this.GetParentRow("Observations_Observation")));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Observations_Observation"]);
                }
            }
        }
    }
}
