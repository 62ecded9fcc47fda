/*
 * Defines the ADO.NET tables and typed rows that hold optimisation settings, a tree of constraints
 * and the resulting optimal portfolios, nested inside the partial Document DataSet. Each table
 * class builds its columns by name in its constructor through the DocumentDataTable base. Hidden
 * columns named after the table itself and after the table above it follow the same parent-child
 * chain as the relation names used for navigation. Row classes read and write cells through typed
 * properties that look up the column by name and cast the boxed value. Child and parent navigation
 * fetches DataRelations by name, and the NewRowFromBuilder and GetRowType overrides make NewRow
 * and those relation queries produce the typed row classes. Warning 1591 about missing XML
 * comments on public members is switched off for the whole file and restored after it.
 */
#pragma warning disable 1591

namespace CyvaNo {
    using System.Data;
    
    
    /// <summary>
    /// Tables of the optimisation settings, its constraints and the optimal portfolios.
    /// </summary>
    public partial class Document : global::System.Data.DataSet {

        /// <summary>
        /// Top table of this file. Its Optimization_Id is the id that Constraints and
        /// OptimalPortfolios rows carry, so one Optimization row heads both the constraint tree and
        /// the result tree.
        /// </summary>
        public class OptimizationDataTable : DocumentDataTable {

            /// <summary>
            /// Columns are registered here by exact string name, and each Column accessor and typed
            /// property fetches them again by that same string, so a name changed in only one place
            /// stops matching. Columns are added in this order, which fixes their position in the
            /// Columns collection.
            /// </summary>
            internal OptimizationDataTable() : 
                    base("Optimization") {
                // The three type columns here are strings and m_utility_periodicity is a long.
                // OptimalPortfolio declares columns with the same names as int, so a boxed value
                // from one table cannot be unboxed with the other table's cast.
                base.AddColumn("m_optimization_type", typeof(string));
                base.AddColumn("m_risk_aversion", typeof(double));
                base.AddColumn("m_te_aversion", typeof(double));
                base.AddColumn("m_te_aversion2", typeof(double));
                base.AddColumn("m_te_aversion_ratio", typeof(double));
                base.AddColumn("m_increment_type", typeof(string));
                base.AddColumn("m_increment", typeof(double));
                base.AddColumn("m_utility_type", typeof(string));
                base.AddColumn("m_utility_periodicity", typeof(long));
                base.AddColumn("m_gamma1", typeof(double));
                base.AddColumn("m_gamma2", typeof(double));
                base.AddColumn("m_theta", typeof(double));
                base.AddColumn("m_theta_s", typeof(double));
                base.AddColumn("m_A", typeof(double));
                base.AddColumn("m_B", typeof(double));
                base.AddColumn("m_gamma1_power", typeof(double));
                base.AddColumn("m_gamma1_bilinear", typeof(double));
                base.AddColumn("m_gamma2_bilinear", typeof(double));
                base.AddColumn("m_gamma1_s_shape", typeof(double));
                base.AddColumn("m_gamma2_s_shape", typeof(double));
                base.AddColumn("m_gamma1_custom1", typeof(double));
                base.AddColumn("m_gamma2_custom1", typeof(double));
                base.AddColumn("m_lambda1_custom1", typeof(double));
                base.AddColumn("m_lambda2_custom1", typeof(double));
                base.AddColumn("m_theta_custom1", typeof(double));
                base.AddColumn("m_A_custom1", typeof(double));
                base.AddColumn("m_B_custom1", typeof(double));
                base.AddColumn("m_gamma1_custom2", typeof(double));
                base.AddColumn("m_gamma2_custom2", typeof(double));
                base.AddColumn("m_lambda1_custom2", typeof(double));
                base.AddColumn("m_lambda2_custom2", typeof(double));
                base.AddColumn("m_theta_custom2", typeof(double));
                base.AddColumn("m_A_custom2", typeof(double));
                base.AddColumn("m_B_custom2", typeof(double));
                // The true flag goes to the column named after this table. The false flag goes to
                // the column named after another table, and this pairing repeats in every table
                // below. Every column given true in this file is named by a false column in some
                // other table here.
                base.AddHiddenColumn("Optimization_Id", true);
                // Scenario_Id takes the false slot that other tables use for the table above them;
                // nothing in this file navigates to that table.
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// Every table class here has this second constructor. It hands an existing DataTable
            /// to DocumentDataTable and adds no columns itself.
            /// </summary>
            internal OptimizationDataTable(DataTable table) : 
                    base(table) {
            }

            /// <summary>
            /// Each accessor looks the column up by name on every call. DataColumnCollection's
            /// string indexer returns null rather than throwing when no column has that name.
            /// </summary>
            internal DataColumn m_optimization_typeColumn {
                get { return base.Columns["m_optimization_type"]; }
            }

            internal DataColumn m_risk_aversionColumn {
                get { return base.Columns["m_risk_aversion"]; }
            }

            internal DataColumn m_te_aversionColumn {
                get { return base.Columns["m_te_aversion"]; }
            }

            internal DataColumn m_te_aversion2Column {
                get { return base.Columns["m_te_aversion2"]; }
            }

            internal DataColumn m_te_aversion_ratioColumn {
                get { return base.Columns["m_te_aversion_ratio"]; }
            }

            internal DataColumn m_increment_typeColumn {
                get { return base.Columns["m_increment_type"]; }
            }

            internal DataColumn m_incrementColumn {
                get { return base.Columns["m_increment"]; }
            }

            internal DataColumn m_utility_typeColumn {
                get { return base.Columns["m_utility_type"]; }
            }

            /// <summary>
            /// Returns the long-typed periodicity column; the OptimalPortfolio table stores the
            /// same name as int.
            /// </summary>
            internal DataColumn m_utility_periodicityColumn {
                get { return base.Columns["m_utility_periodicity"]; }
            }

            internal DataColumn m_gamma1Column {
                get { return base.Columns["m_gamma1"]; }
            }

            internal DataColumn m_gamma2Column {
                get { return base.Columns["m_gamma2"]; }
            }

            internal DataColumn m_thetaColumn {
                get { return base.Columns["m_theta"]; }
            }

            internal DataColumn m_theta_sColumn {
                get { return base.Columns["m_theta_s"]; }
            }

            internal DataColumn m_AColumn {
                get { return base.Columns["m_A"]; }
            }

            internal DataColumn m_BColumn {
                get { return base.Columns["m_B"]; }
            }

            internal DataColumn m_gamma1_powerColumn {
                get { return base.Columns["m_gamma1_power"]; }
            }

            internal DataColumn m_gamma1_bilinearColumn {
                get { return base.Columns["m_gamma1_bilinear"]; }
            }

            internal DataColumn m_gamma2_bilinearColumn {
                get { return base.Columns["m_gamma2_bilinear"]; }
            }

            internal DataColumn m_gamma1_s_shapeColumn {
                get { return base.Columns["m_gamma1_s_shape"]; }
            }

            internal DataColumn m_gamma2_s_shapeColumn {
                get { return base.Columns["m_gamma2_s_shape"]; }
            }

            internal DataColumn m_gamma1_custom1Column {
                get { return base.Columns["m_gamma1_custom1"]; }
            }

            internal DataColumn m_gamma2_custom1Column {
                get { return base.Columns["m_gamma2_custom1"]; }
            }

            internal DataColumn m_lambda1_custom1Column {
                get { return base.Columns["m_lambda1_custom1"]; }
            }

            internal DataColumn m_lambda2_custom1Column {
                get { return base.Columns["m_lambda2_custom1"]; }
            }

            internal DataColumn m_theta_custom1Column {
                get { return base.Columns["m_theta_custom1"]; }
            }

            internal DataColumn m_A_custom1Column {
                get { return base.Columns["m_A_custom1"]; }
            }

            internal DataColumn m_B_custom1Column {
                get { return base.Columns["m_B_custom1"]; }
            }

            internal DataColumn m_gamma1_custom2Column {
                get { return base.Columns["m_gamma1_custom2"]; }
            }

            internal DataColumn m_gamma2_custom2Column {
                get { return base.Columns["m_gamma2_custom2"]; }
            }

            internal DataColumn m_lambda1_custom2Column {
                get { return base.Columns["m_lambda1_custom2"]; }
            }

            internal DataColumn m_lambda2_custom2Column {
                get { return base.Columns["m_lambda2_custom2"]; }
            }

            internal DataColumn m_theta_custom2Column {
                get { return base.Columns["m_theta_custom2"]; }
            }

            internal DataColumn m_A_custom2Column {
                get { return base.Columns["m_A_custom2"]; }
            }

            internal DataColumn m_B_custom2Column {
                get { return base.Columns["m_B_custom2"]; }
            }

            /// <summary>
            /// No typed row property wraps the hidden id columns, so code reaches them only through
            /// these accessors or the string indexer.
            /// </summary>
            internal DataColumn Optimization_IdColumn {
                get { return base.Columns["Optimization_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            /// <summary>
            /// DataTable.NewRow calls this override, so every row the table creates, including rows
            /// filled during loading, is an OptimizationRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new OptimizationRow(builder);
            }

            /// <summary>
            /// Must name the same class that NewRowFromBuilder constructs. The framework uses this
            /// type when it creates arrays of this table's rows, such as the arrays returned by
            /// GetChildRows.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(OptimizationRow);
            }
        }
        
        /// <summary>
        /// Has no visible columns: a Constraints row is only a node under one Optimization row. The
        /// GroupDefinitions, WeightsBounds, PortfolioConstraints, AssetConstraints and
        /// GroupConstraints tables each point to it through their own Constraints_Id column.
        /// </summary>
        public class ConstraintsDataTable : DocumentDataTable {

            internal ConstraintsDataTable() : 
                    base("Constraints") {
                base.AddHiddenColumn("Constraints_Id", true);
                base.AddHiddenColumn("Optimization_Id", false);
            }

            internal ConstraintsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Constraints_IdColumn {
                get { return base.Columns["Constraints_Id"]; }
            }

            internal DataColumn Optimization_IdColumn {
                get { return base.Columns["Optimization_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ConstraintsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ConstraintsRow);
            }
        }
        
        /// <summary>
        /// Row used for navigation only. Each method fetches a DataRelation by name from the
        /// table's ChildRelations, so the DataSet must hold relations with exactly these names.
        /// </summary>
        public class ConstraintsRow : DataRow {

            internal ConstraintsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// GetChildRows returns a DataRow[] typed by the child table's GetRowType, which lets
            /// the cast to GroupDefinitionsRow[] succeed. The result is a new array on each call:
            /// it is empty when there are no children, and rows added later do not appear in it.
            /// </summary>
            public GroupDefinitionsRow[] GetGroupDefinitionsRows() {
                return ((GroupDefinitionsRow[])(base.GetChildRows(this.Table.ChildRelations["Constraints_GroupDefinitions"])));
            }

            /// <summary>
            /// Same pattern through the Constraints_PortfolioConstraints relation. Each call builds
            /// a fresh snapshot, so call again after adding or removing children.
            /// </summary>
            public PortfolioConstraintsRow[] GetPortfolioConstraintsRows() {
                return ((PortfolioConstraintsRow[])(base.GetChildRows(this.Table.ChildRelations["Constraints_PortfolioConstraints"])));
            }

            /// <summary>
            /// Returns the AssetConstraints containers under this Constraints row, not the
            /// individual AssetConstraint rows, which sit one level lower.
            /// </summary>
            public AssetConstraintsRow[] GetAssetConstraintsRows() {
                return ((AssetConstraintsRow[])(base.GetChildRows(this.Table.ChildRelations["Constraints_AssetConstraints"])));
            }

            /// <summary>
            /// Returns GroupConstraints containers; their GetGroupConstraintRows method reaches the
            /// constraints themselves.
            /// </summary>
            public GroupConstraintsRow[] GetGroupConstraintsRows() {
                return ((GroupConstraintsRow[])(base.GetChildRows(this.Table.ChildRelations["Constraints_GroupConstraints"])));
            }
        }
        
        /// <summary>
        /// Container between one Constraints row and its GroupDefinition rows. It is the only
        /// container table here with New and Add methods for its own rows.
        /// </summary>
        public class GroupDefinitionsDataTable : DocumentDataTable {

            internal GroupDefinitionsDataTable() : 
                    base("GroupDefinitions") {
                base.AddHiddenColumn("GroupDefinitions_Id", true);
                base.AddHiddenColumn("Constraints_Id", false);
            }

            internal GroupDefinitionsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn GroupDefinitions_IdColumn {
                get { return base.Columns["GroupDefinitions_Id"]; }
            }

            internal DataColumn Constraints_IdColumn {
                get { return base.Columns["Constraints_Id"]; }
            }

            /// <summary>
            /// NewRow builds a detached row with this table's schema; the row is not in Rows until
            /// AddGroupDefinitionsRow is called. The cast holds because NewRowFromBuilder returns a
            /// GroupDefinitionsRow.
            /// </summary>
            public GroupDefinitionsRow NewGroupDefinitionsRow() {
                return ((GroupDefinitionsRow)(this.NewRow()));
            }

            /// <summary>
            /// DataRowCollection.Add throws ArgumentException if the row was created by a different
            /// table or is already in a table. Any constraints defined on the DataSet are checked
            /// when the row is added.
            /// </summary>
            public void AddGroupDefinitionsRow(GroupDefinitionsRow row) {
                this.Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new GroupDefinitionsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupDefinitionsRow);
            }
        }
        
        /// <summary>
        /// Middle link of the group chain: ConstraintsRow reaches the parent Constraints row, and
        /// GetGroupDefinitionRows reaches the children.
        /// </summary>
        public class GroupDefinitionsRow : DataRow {

            internal GroupDefinitionsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// The getter returns null when no parent row matches through the named relation. The
            /// setter writes the parent's key into this row's linking column, and passing null
            /// clears that link.
            /// </summary>
            public ConstraintsRow ConstraintsRow {
                get {
                    return ((ConstraintsRow)(this.GetParentRow(this.Table.ParentRelations["Constraints_GroupDefinitions"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Constraints_GroupDefinitions"]);
                }
            }

            public GroupDefinitionRow[] GetGroupDefinitionRows() {
                return ((GroupDefinitionRow[])(base.GetChildRows(this.Table.ChildRelations["GroupDefinitions_GroupDefinition"])));
            }
        }
        
        /// <summary>
        /// One row per group definition. Its hidden GroupDefinition_Id is the id that AssetScalar
        /// rows carry, so the scalars below belong to exactly one definition.
        /// </summary>
        public class GroupDefinitionDataTable : DocumentDataTable {

            internal GroupDefinitionDataTable() : 
                    base("GroupDefinition") {
                // m_display_row is a long here and in the three constraint tables, so the typed
                // getters all unbox to long.
                base.AddColumn("m_display_row", typeof(long));
                base.AddColumn("m_group_name", typeof(string));
                base.AddColumn("m_group_type", typeof(string));
                base.AddHiddenColumn("GroupDefinition_Id", true);
                base.AddHiddenColumn("GroupDefinitions_Id", false);
            }

            internal GroupDefinitionDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn GroupDefinition_IdColumn {
                get { return base.Columns["GroupDefinition_Id"]; }
            }

            internal DataColumn GroupDefinitions_IdColumn {
                get { return base.Columns["GroupDefinitions_Id"]; }
            }

            /// <summary>
            /// The cast is valid because NewRowFromBuilder returns GroupDefinitionRow. The new row
            /// stays detached until it is passed to AddGroupDefinitionRow.
            /// </summary>
            public GroupDefinitionRow NewGroupDefinitionRow() {
                return ((GroupDefinitionRow)(this.NewRow()));
            }

            public void AddGroupDefinitionRow(GroupDefinitionRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// DataRowCollection.Remove takes the row out of the collection at once instead of
            /// marking it Deleted, so the removal is not kept as a pending change for AcceptChanges
            /// or RejectChanges. Passing a row that is not in the table does not add or change
            /// anything.
            /// </summary>
            public void RemoveGroupDefinitionRow(GroupDefinitionRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new GroupDefinitionRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupDefinitionRow);
            }
        }
        
        /// <summary>
        /// Typed row for GroupDefinition. Its getters cast straight from the boxed cell value, and
        /// the only null check offered is for m_display_row.
        /// </summary>
        public class GroupDefinitionRow : DataRow {

            internal GroupDefinitionRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// A direct cast from object throws InvalidCastException when the cell holds DBNull, so
            /// call Ism_display_rowNull first if the value may not be set yet.
            /// </summary>
            public long m_display_row {
                get { return ((long)(this["m_display_row"])); }
                set { this["m_display_row"] = value; }
            }

            /// <summary>
            /// Casting DBNull.Value to string also throws InvalidCastException. There is no null
            /// check method for m_group_name or m_group_type, so read them only after they have
            /// been assigned.
            /// </summary>
            public string m_group_name {
                get { return ((string)(this["m_group_name"])); }
                set { this["m_group_name"] = value; }
            }

            public string m_group_type {
                get { return ((string)(this["m_group_type"])); }
                set { this["m_group_type"] = value; }
            }

            public GroupDefinitionsRow GroupDefinitionsRow {
                get {
                    return ((GroupDefinitionsRow)(this.GetParentRow(this.Table.ParentRelations["GroupDefinitions_GroupDefinition"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["GroupDefinitions_GroupDefinition"]);
                }
            }

            /// <summary>
            /// True only when the cell holds DBNull, which is the case in which the m_display_row
            /// getter would throw instead of returning a number.
            /// </summary>
            public bool Ism_display_rowNull() {
                return this.IsNull("m_display_row");
            }

            /// <summary>
            /// Returns the AssetScalar rows that carry this definition's GroupDefinition_Id through
            /// the named relation; the array is empty for a group with no scalars.
            /// </summary>
            public AssetScalarRow[] GetAssetScalarRows() {
                return ((AssetScalarRow[])(base.GetChildRows(this.Table.ChildRelations["GroupDefinition_AssetScalar"])));
            }
        }
        
        /// <summary>
        /// Leaf table: it has no id column of its own, only GroupDefinition_Id, so no other table
        /// in this file can point at an AssetScalar row. Each row pairs an instrument id string
        /// with a double scalar.
        /// </summary>
        public class AssetScalarDataTable : DocumentDataTable {

            internal AssetScalarDataTable() : 
                    base("AssetScalar") {
                base.AddColumn("m_scalar", typeof(double));
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddHiddenColumn("GroupDefinition_Id", false);
            }

            internal AssetScalarDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn GroupDefinition_IdColumn {
                get { return base.Columns["GroupDefinition_Id"]; }
            }

            /// <summary>
            /// Returns a detached AssetScalarRow; set GroupDefinitionRow and the values, then pass
            /// it to AddAssetScalarRow.
            /// </summary>
            public AssetScalarRow NewAssetScalarRow() {
                return ((AssetScalarRow)(this.NewRow()));
            }

            public void AddAssetScalarRow(AssetScalarRow row) {
                this.Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AssetScalarRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AssetScalarRow);
            }
        }
        
        /// <summary>
        /// Typed row for AssetScalar. m_scalar has an Ism_scalarNull check, and m_instrument_id has
        /// none.
        /// </summary>
        public class AssetScalarRow : DataRow {

            internal AssetScalarRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Unboxes to double. A DBNull cell throws InvalidCastException, which Ism_scalarNull
            /// lets callers avoid.
            /// </summary>
            public double m_scalar {
                get { return ((double)(this["m_scalar"])); }
                set { this["m_scalar"] = value; }
            }

            public string m_instrument_id {
                get { return ((string)(this["m_instrument_id"])); }
                set { this["m_instrument_id"] = value; }
            }

            /// <summary>
            /// Uses the GroupDefinition_AssetScalar relation by name. Setting it to a row of
            /// another GroupDefinition moves this scalar under that definition.
            /// </summary>
            public GroupDefinitionRow GroupDefinitionRow {
                get {
                    return ((GroupDefinitionRow)(this.GetParentRow(this.Table.ParentRelations["GroupDefinition_AssetScalar"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["GroupDefinition_AssetScalar"]);
                }
            }

            public bool Ism_scalarNull() {
                return this.IsNull("m_scalar");
            }
        }
        
        /// <summary>
        /// Container under Constraints whose children are WBConstraint rows. ConstraintsRow has no
        /// GetWeightsBoundsRows method, so reaching these rows from a Constraints row needs the
        /// Constraints_Id column or a relation lookup by name.
        /// </summary>
        public class WeightsBoundsDataTable : DocumentDataTable {

            internal WeightsBoundsDataTable() : 
                    base("WeightsBounds") {
                base.AddHiddenColumn("WeightsBounds_Id", true);
                base.AddHiddenColumn("Constraints_Id", false);
            }

            internal WeightsBoundsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn WeightsBounds_IdColumn {
                get { return base.Columns["WeightsBounds_Id"]; }
            }

            internal DataColumn Constraints_IdColumn {
                get { return base.Columns["Constraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new WeightsBoundsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(WeightsBoundsRow);
            }
        }
        
        /// <summary>
        /// Adds nothing to DataRow. It gives GetRowType and NewRowFromBuilder a distinct class to
        /// name.
        /// </summary>
        public class WeightsBoundsRow : DataRow {

            internal WeightsBoundsRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Each row holds an instrument id with a minimum and a maximum weight as doubles. This is
        /// a leaf table with only WeightsBounds_Id, so nothing below it is linked by id.
        /// </summary>
        public class WBConstraintDataTable : DocumentDataTable {

            internal WBConstraintDataTable() : 
                    base("WBConstraint") {
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_min_weight", typeof(double));
                base.AddColumn("m_max_weight", typeof(double));
                base.AddHiddenColumn("WeightsBounds_Id", false);
            }

            internal WBConstraintDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn WeightsBounds_IdColumn {
                get { return base.Columns["WeightsBounds_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new WBConstraintRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(WBConstraintRow);
            }
        }
        
        /// <summary>
        /// Has no typed members, so its three columns are read through the string indexer, and each
        /// read needs its own DBNull check before casting.
        /// </summary>
        public class WBConstraintRow : DataRow {

            internal WBConstraintRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Container under Constraints for PortfolioConstraint rows. Like the other containers, it
        /// has only its two hidden id columns.
        /// </summary>
        public class PortfolioConstraintsDataTable : DocumentDataTable {

            internal PortfolioConstraintsDataTable() : 
                    base("PortfolioConstraints") {
                base.AddHiddenColumn("PortfolioConstraints_Id", true);
                base.AddHiddenColumn("Constraints_Id", false);
            }

            internal PortfolioConstraintsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn PortfolioConstraints_IdColumn {
                get { return base.Columns["PortfolioConstraints_Id"]; }
            }

            internal DataColumn Constraints_IdColumn {
                get { return base.Columns["Constraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new PortfolioConstraintsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PortfolioConstraintsRow);
            }
        }
        
        public class PortfolioConstraintsRow : DataRow {

            internal PortfolioConstraintsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Fetches the PortfolioConstraints_PortfolioConstraint relation by name and returns
            /// the leaf constraint rows under this container.
            /// </summary>
            public PortfolioConstraintRow[] GetPortfolioConstraintRows() {
                return ((PortfolioConstraintRow[])(base.GetChildRows(this.Table.ChildRelations["PortfolioConstraints_PortfolioConstraint"])));
            }
        }
        
        /// <summary>
        /// Each row is one portfolio-level constraint: an enabled flag, an operator string, a type
        /// string and a double right-hand side, plus m_display_row. This is a leaf table with no id
        /// column of its own.
        /// </summary>
        public class PortfolioConstraintDataTable : DocumentDataTable {

            internal PortfolioConstraintDataTable() : 
                    base("PortfolioConstraint") {
                base.AddColumn("m_display_row", typeof(long));
                base.AddColumn("m_enabled", typeof(bool));
                base.AddColumn("m_operator", typeof(string));
                base.AddColumn("m_portfolio_constraint_type", typeof(string));
                base.AddColumn("m_rhs", typeof(double));
                base.AddHiddenColumn("PortfolioConstraints_Id", false);
            }

            internal PortfolioConstraintDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn PortfolioConstraints_IdColumn {
                get { return base.Columns["PortfolioConstraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new PortfolioConstraintRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PortfolioConstraintRow);
            }
        }
        
        /// <summary>
        /// Typed row for PortfolioConstraint. Only m_display_row has a null check; every other
        /// getter throws on DBNull.
        /// </summary>
        public class PortfolioConstraintRow : DataRow {

            internal PortfolioConstraintRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public long m_display_row {
                get { return ((long)(this["m_display_row"])); }
                set { this["m_display_row"] = value; }
            }

            /// <summary>
            /// Unboxes to bool, so a DBNull cell throws InvalidCastException; the column must hold
            /// true or false before it is read.
            /// </summary>
            public bool m_enabled {
                get { return ((bool)(this["m_enabled"])); }
                set { this["m_enabled"] = value; }
            }

            public string m_operator {
                get { return ((string)(this["m_operator"])); }
                set { this["m_operator"] = value; }
            }

            public string m_portfolio_constraint_type {
                get { return ((string)(this["m_portfolio_constraint_type"])); }
                set { this["m_portfolio_constraint_type"] = value; }
            }

            /// <summary>
            /// Unlike GroupConstraintRow, this row has no Ism_rhsNull, so an unset right-hand side
            /// throws InvalidCastException when read.
            /// </summary>
            public double m_rhs {
                get { return ((double)(this["m_rhs"])); }
                set { this["m_rhs"] = value; }
            }

            public bool Ism_display_rowNull() {
                return this.IsNull("m_display_row");
            }
        }
        
        /// <summary>
        /// Container under Constraints for AssetConstraint rows, linked upward by Constraints_Id.
        /// </summary>
        public class AssetConstraintsDataTable : DocumentDataTable {

            internal AssetConstraintsDataTable() : 
                    base("AssetConstraints") {
                base.AddHiddenColumn("AssetConstraints_Id", true);
                base.AddHiddenColumn("Constraints_Id", false);
            }

            internal AssetConstraintsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn AssetConstraints_IdColumn {
                get { return base.Columns["AssetConstraints_Id"]; }
            }

            internal DataColumn Constraints_IdColumn {
                get { return base.Columns["Constraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AssetConstraintsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AssetConstraintsRow);
            }
        }
        
        public class AssetConstraintsRow : DataRow {

            internal AssetConstraintsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Returns the AssetConstraint rows under this container through the relation named
            /// AssetConstraints_AssetConstraint.
            /// </summary>
            public AssetConstraintRow[] GetAssetConstraintRows() {
                return ((AssetConstraintRow[])(base.GetChildRows(this.Table.ChildRelations["AssetConstraints_AssetConstraint"])));
            }
        }
        
        /// <summary>
        /// Each row applies one constraint to a single instrument, named by m_instrument_id. This
        /// is a leaf table like PortfolioConstraint and has no id column of its own.
        /// </summary>
        public class AssetConstraintDataTable : DocumentDataTable {

            internal AssetConstraintDataTable() : 
                    base("AssetConstraint") {
                base.AddColumn("m_display_row", typeof(long));
                base.AddColumn("m_asset_constraint_type", typeof(string));
                base.AddColumn("m_enabled", typeof(bool));
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_operator", typeof(string));
                base.AddColumn("m_rhs", typeof(double));
                base.AddHiddenColumn("AssetConstraints_Id", false);
            }

            internal AssetConstraintDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn AssetConstraints_IdColumn {
                get { return base.Columns["AssetConstraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new AssetConstraintRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AssetConstraintRow);
            }
        }
        
        /// <summary>
        /// Typed row for AssetConstraint. It has the same getter rules as PortfolioConstraintRow,
        /// plus an instrument id string that also throws when the cell holds DBNull.
        /// </summary>
        public class AssetConstraintRow : DataRow {

            internal AssetConstraintRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public long m_display_row {
                get { return ((long)(this["m_display_row"])); }
                set { this["m_display_row"] = value; }
            }

            public string m_asset_constraint_type {
                get { return ((string)(this["m_asset_constraint_type"])); }
                set { this["m_asset_constraint_type"] = value; }
            }

            public bool m_enabled {
                get { return ((bool)(this["m_enabled"])); }
                set { this["m_enabled"] = value; }
            }

            public string m_instrument_id {
                get { return ((string)(this["m_instrument_id"])); }
                set { this["m_instrument_id"] = value; }
            }

            public string m_operator {
                get { return ((string)(this["m_operator"])); }
                set { this["m_operator"] = value; }
            }

            public double m_rhs {
                get { return ((double)(this["m_rhs"])); }
                set { this["m_rhs"] = value; }
            }

            public bool Ism_display_rowNull() {
                return this.IsNull("m_display_row");
            }
        }
        
        /// <summary>
        /// Container under Constraints for GroupConstraint rows.
        /// </summary>
        public class GroupConstraintsDataTable : DocumentDataTable {

            internal GroupConstraintsDataTable() : 
                    base("GroupConstraints") {
                base.AddHiddenColumn("GroupConstraints_Id", true);
                base.AddHiddenColumn("Constraints_Id", false);
            }

            internal GroupConstraintsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn GroupConstraints_IdColumn {
                get { return base.Columns["GroupConstraints_Id"]; }
            }

            internal DataColumn Constraints_IdColumn {
                get { return base.Columns["Constraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new GroupConstraintsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupConstraintsRow);
            }
        }
        
        public class GroupConstraintsRow : DataRow {

            internal GroupConstraintsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Returns the GroupConstraint rows under this container through the relation named
            /// GroupConstraints_GroupConstraint.
            /// </summary>
            public GroupConstraintRow[] GetGroupConstraintRows() {
                return ((GroupConstraintRow[])(base.GetChildRows(this.Table.ChildRelations["GroupConstraints_GroupConstraint"])));
            }
        }
        
        /// <summary>
        /// Unlike the portfolio and asset constraint tables, this one carries its own
        /// GroupConstraint_Id, because Group rows hang beneath each group constraint.
        /// </summary>
        public class GroupConstraintDataTable : DocumentDataTable {

            internal GroupConstraintDataTable() : 
                    base("GroupConstraint") {
                base.AddColumn("m_display_row", typeof(long));
                base.AddColumn("m_rhs", typeof(double));
                base.AddColumn("m_enabled", typeof(bool));
                base.AddColumn("m_group_constraint_type", typeof(string));
                base.AddColumn("m_operator", typeof(string));
                base.AddHiddenColumn("GroupConstraint_Id", true);
                base.AddHiddenColumn("GroupConstraints_Id", false);
            }

            internal GroupConstraintDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn GroupConstraint_IdColumn {
                get { return base.Columns["GroupConstraint_Id"]; }
            }

            internal DataColumn GroupConstraints_IdColumn {
                get { return base.Columns["GroupConstraints_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new GroupConstraintRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupConstraintRow);
            }
        }
        
        /// <summary>
        /// Typed row for GroupConstraint. It is the only constraint row with a null check for m_rhs
        /// as well as m_display_row.
        /// </summary>
        public class GroupConstraintRow : DataRow {

            internal GroupConstraintRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public long m_display_row {
                get { return ((long)(this["m_display_row"])); }
                set { this["m_display_row"] = value; }
            }

            public double m_rhs {
                get { return ((double)(this["m_rhs"])); }
                set { this["m_rhs"] = value; }
            }

            public bool m_enabled {
                get { return ((bool)(this["m_enabled"])); }
                set { this["m_enabled"] = value; }
            }

            public string m_group_constraint_type {
                get { return ((string)(this["m_group_constraint_type"])); }
                set { this["m_group_constraint_type"] = value; }
            }

            public string m_operator {
                get { return ((string)(this["m_operator"])); }
                set { this["m_operator"] = value; }
            }

            public bool Ism_display_rowNull() {
                return this.IsNull("m_display_row");
            }

            /// <summary>
            /// Lets callers detect an unset right-hand side before the m_rhs getter would throw on
            /// DBNull.
            /// </summary>
            public bool Ism_rhsNull() {
                return this.IsNull("m_rhs");
            }

            /// <summary>
            /// Returns the Group rows that carry this constraint's GroupConstraint_Id; the array is
            /// empty for a constraint without groups.
            /// </summary>
            public GroupRow[] GetGroupRows() {
                return ((GroupRow[])(base.GetChildRows(this.Table.ChildRelations["GroupConstraint_Group"])));
            }
        }
        
        /// <summary>
        /// Leaf table under GroupConstraint. Each row holds a group definition name as a string and
        /// a group id as a long.
        /// </summary>
        public class GroupDataTable : DocumentDataTable {

            internal GroupDataTable() : 
                    base("Group") {
                base.AddColumn("m_group_definition_name", typeof(string));
                base.AddColumn("m_group_id", typeof(long));
                base.AddHiddenColumn("GroupConstraint_Id", false);
            }

            internal GroupDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn GroupConstraint_IdColumn {
                get { return base.Columns["GroupConstraint_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new GroupRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(GroupRow);
            }
        }
        
        public class GroupRow : DataRow {

            internal GroupRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// The string cast throws on DBNull; Ism_group_definition_nameNull is the guard for
            /// this column.
            /// </summary>
            public string m_group_definition_name {
                get { return ((string)(this["m_group_definition_name"])); }
                set { this["m_group_definition_name"] = value; }
            }

            /// <summary>
            /// Unboxes to long, and no null check exists for it, so the cell must be set before it
            /// is read.
            /// </summary>
            public long m_group_id {
                get { return ((long)(this["m_group_id"])); }
                set { this["m_group_id"] = value; }
            }

            public bool Ism_group_definition_nameNull() {
                return this.IsNull("m_group_definition_name");
            }
        }
        
        /// <summary>
        /// Container under one Optimization row for the OptimalPortfolio rows, linked upward by
        /// Optimization_Id.
        /// </summary>
        public class OptimalPortfoliosDataTable : DocumentDataTable {

            internal OptimalPortfoliosDataTable() : 
                    base("OptimalPortfolios") {
                base.AddHiddenColumn("OptimalPortfolios_Id", true);
                base.AddHiddenColumn("Optimization_Id", false);
            }

            internal OptimalPortfoliosDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn OptimalPortfolios_IdColumn {
                get { return base.Columns["OptimalPortfolios_Id"]; }
            }

            internal DataColumn Optimization_IdColumn {
                get { return base.Columns["Optimization_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new OptimalPortfoliosRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(OptimalPortfoliosRow);
            }
        }
        
        public class OptimalPortfoliosRow : DataRow {

            internal OptimalPortfoliosRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Returns the OptimalPortfolio rows under this container through the relation named
            /// OptimalPortfolios_OptimalPortfolio.
            /// </summary>
            public OptimalPortfolioRow[] GetOptimalPortfolioRows() {
                return ((OptimalPortfolioRow[])(base.GetChildRows(this.Table.ChildRelations["OptimalPortfolios_OptimalPortfolio"])));
            }
        }
        
        /// <summary>
        /// One row per computed portfolio. Its own OptimalPortfolio_Id is the id that
        /// OPortfolioInstruments rows carry, which links each portfolio to its instrument weights.
        /// </summary>
        public class OptimalPortfolioDataTable : DocumentDataTable {

            internal OptimalPortfolioDataTable() : 
                    base("OptimalPortfolio") {
                // Order, source, type, utility type and periodicity are stored as int here, not as
                // the string and long used by the Optimization table. Code moving values between
                // the two tables has to convert them rather than copy the boxed object.
                base.AddColumn("m_display_order", typeof(int));
                base.AddColumn("m_param_source_type", typeof(int));
                base.AddColumn("m_optimization_type", typeof(int));
                base.AddColumn("m_utility_type", typeof(int));
                base.AddColumn("m_utility_periodicity", typeof(int));
                base.AddColumn("m_utility", typeof(double));
                base.AddColumn("m_gamma1", typeof(double));
                base.AddColumn("m_gamma2", typeof(double));
                base.AddColumn("m_theta", typeof(double));
                base.AddColumn("m_A", typeof(double));
                base.AddColumn("m_B", typeof(double));
                base.AddColumn("m_lambda1", typeof(double));
                base.AddColumn("m_lambda2", typeof(double));
                base.AddColumn("m_risk_aversion_coefficient", typeof(double));
                base.AddHiddenColumn("OptimalPortfolio_Id", true);
                base.AddHiddenColumn("OptimalPortfolios_Id", false);
            }

            internal OptimalPortfolioDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn OptimalPortfolio_IdColumn {
                get { return base.Columns["OptimalPortfolio_Id"]; }
            }

            internal DataColumn OptimalPortfolios_IdColumn {
                get { return base.Columns["OptimalPortfolios_Id"]; }
            }

            /// <summary>
            /// Rows.Remove drops the row from the collection at once rather than marking it
            /// Deleted, so the removal is not tracked as a pending change.
            /// </summary>
            public void RemoveOptimalPortfolioRow(OptimalPortfolioRow row) {
                this.Rows.Remove(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new OptimalPortfolioRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(OptimalPortfolioRow);
            }
        }
        
        /// <summary>
        /// Adds no typed members, so its columns are read through the string indexer. It exists so
        /// GetRowType and NewRowFromBuilder have a class to name.
        /// </summary>
        public class OptimalPortfolioRow : DataRow {

            internal OptimalPortfolioRow(DataRowBuilder rb) : 
                    base(rb) {
            }
        }
        
        /// <summary>
        /// Container under OptimalPortfolio for a portfolio's instrument weights. It does not
        /// override NewRowFromBuilder or GetRowType, so it keeps the row creation inherited from
        /// DocumentDataTable.
        /// </summary>
        public class OPortfolioInstrumentsDataTable : DocumentDataTable {

            internal OPortfolioInstrumentsDataTable() : 
                    base("OPortfolioInstruments") {
                base.AddHiddenColumn("OPortfolioInstruments_Id", true);
                base.AddHiddenColumn("OptimalPortfolio_Id", false);
            }

            internal OPortfolioInstrumentsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn OPortfolioInstruments_IdColumn {
                get { return base.Columns["OPortfolioInstruments_Id"]; }
            }

            internal DataColumn OptimalPortfolio_IdColumn {
                get { return base.Columns["OptimalPortfolio_Id"]; }
            }
        }
        
        /// <summary>
        /// Each row pairs an instrument id string with a double weight. This is a leaf with only
        /// OPortfolioInstruments_Id and, like its container, no typed row class or row creation
        /// override in this file.
        /// </summary>
        public class OPortfolioInstrumentDataTable : DocumentDataTable {

            internal OPortfolioInstrumentDataTable() : 
                    base("OPortfolioInstrument") {
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_weight", typeof(double));
                base.AddHiddenColumn("OPortfolioInstruments_Id", false);
            }

            internal OPortfolioInstrumentDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn OPortfolioInstruments_IdColumn {
                get { return base.Columns["OPortfolioInstruments_Id"]; }
            }
        }
    }
}

#pragma warning restore 1591
