/*
 * Declares typed DataSet tables and rows for five analyses: portfolio, higher-moment portfolio,
 * portfolio-level risk, asset-level risk and reports. Four of the tables add their columns in the
 * parameterless constructor, ending with a Scenario_Id column added through AddHiddenColumn, and
 * override NewRowFromBuilder and GetRowType so the table hands out its own typed row class. Row
 * properties read and write cells by column name and cast the boxed value, so each getter needs
 * its column present and non-null, which the Is...Null methods let callers test first. Compiler
 * warning 1591, for public members lacking XML comments, is off until the restore at the end.
 */
#pragma warning disable 1591

namespace CyvaNo {
    using System.Data;
    
    
    /// <summary>
    /// Tables of the portfolio, higher-moment, risk, simulation and report analyses.
    /// </summary>
    public partial class Document : global::System.Data.DataSet {

        public class PortfolioAnalysisDataTable : DocumentDataTable {

            internal PortfolioAnalysisDataTable() : 
                    base("PortfolioAnalysis") {
                // The CLR type given to each column fixes the cast in PortfolioAnalysisRow:
                // m_display_order holds long, so its getter unboxes with (long), and the other two
                // hold strings.
                base.AddColumn("m_display_order", typeof(long));
                base.AddColumn("m_efficient_portfolio_display_type", typeof(string));
                base.AddColumn("m_selected_porfolio", typeof(string));
                // Scenario_Id goes last, through AddHiddenColumn with false as its second
                // argument, unlike the three data columns added through AddColumn.
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// Adds no columns itself and leaves the schema to the DocumentDataTable(DataTable)
            /// constructor; the row properties still look cells up by the names the other
            /// constructor uses.
            /// </summary>
            internal PortfolioAnalysisDataTable(DataTable table) : 
                    base(table) {
            }

            /// <summary>
            /// Looked up by name on every call; the DataColumnCollection indexer returns null
            /// rather than throwing when no Scenario_Id column exists.
            /// </summary>
            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            /// <summary>
            /// DataTable calls this whenever it creates a row, as from NewRow, so every row of this
            /// table is a PortfolioAnalysisRow and can be cast to it.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new PortfolioAnalysisRow(builder);
            }

            /// <summary>
            /// Tells DataTable to build its typed row arrays as PortfolioAnalysisRow.
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(PortfolioAnalysisRow);
            }
        }
        
        /// <summary>
        /// Typed view of one PortfolioAnalysis row; the internal constructor takes the
        /// DataRowBuilder the table passes from NewRowFromBuilder.
        /// </summary>
        public class PortfolioAnalysisRow : DataRow {

            internal PortfolioAnalysisRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public long m_display_order {
                // A DBNull cell cannot be unboxed to long, so this throws InvalidCastException;
                // call Ism_display_orderNull first when the value may be missing.
                get { return ((long)(this["m_display_order"])); }
                set { this["m_display_order"] = value; }
            }

            public string m_efficient_portfolio_display_type {
                // A DBNull cell also fails the (string) cast, so string getters need their
                // Is...Null check as well.
                get { return ((string)(this["m_efficient_portfolio_display_type"])); }
                set { this["m_efficient_portfolio_display_type"] = value; }
            }

            public string m_selected_porfolio {
                get { return ((string)(this["m_selected_porfolio"])); }
                set { this["m_selected_porfolio"] = value; }
            }

            public bool Ism_display_orderNull() {
                return this.IsNull("m_display_order");
            }

            public bool Ism_efficient_portfolio_display_typeNull() {
                return this.IsNull("m_efficient_portfolio_display_type");
            }

            public bool Ism_selected_porfolioNull() {
                return this.IsNull("m_selected_porfolio");
            }
        }
        
        public partial class HigherMomentPortfolioAnalysisDataTable {

            /// <summary>
            /// One field per column read by HigherMomentPortfolioAnalysisRow, plus Scenario_Id.
            /// </summary>
            private DataColumn columnm_selected_portfolio;
            private DataColumn columnm_display_order;
            private DataColumn columnm_analysis_method;
            private DataColumn columnm_portfolio_value;
            private DataColumn columnm_threshold;
            private DataColumn columnm_var_threshold;
            private DataColumn columnm_bin_count;
            private DataColumn columnm_utility_periodicity;
            private DataColumn columnScenario_Id;

            private HigherMomentPortfolioAnalysisRowChangeEventHandler cui;
            private HigherMomentPortfolioAnalysisRowChangeEventHandler cuj;
            private HigherMomentPortfolioAnalysisRowChangeEventHandler cuk;
            private HigherMomentPortfolioAnalysisRowChangeEventHandler cul;

            internal HigherMomentPortfolioAnalysisDataTable() : 
                    base("HigherMomentPortfolioAnalysis") {
                // Column setup is left to InitClass rather than made inline as in the other tables
                // of this file.
                this.InitClass();
            }

            internal HigherMomentPortfolioAnalysisDataTable(DataTable table) : 
                    base(table.TableName) {
                // The base gets only the source table's name, and CopySettings then copies its
                // settings across; table must not be null, since TableName is read first.
                DocumentDataTable.CopySettings(this, table);
            }
        }
        
        /// <summary>
        /// Typed view of one higher-moment row; all eight properties have a matching Is...Null
        /// check below.
        /// </summary>
        public class HigherMomentPortfolioAnalysisRow : DataRow {

            internal HigherMomentPortfolioAnalysisRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_selected_portfolio {
                get { return ((string)(this["m_selected_portfolio"])); }
                set { this["m_selected_portfolio"] = value; }
            }

            public long m_display_order {
                // Unboxed with (long); throws InvalidCastException on DBNull, so test
                // Ism_display_orderNull first.
                get { return ((long)(this["m_display_order"])); }
                set { this["m_display_order"] = value; }
            }

            public string m_analysis_method {
                get { return ((string)(this["m_analysis_method"])); }
                set { this["m_analysis_method"] = value; }
            }

            public double m_portfolio_value {
                // m_portfolio_value, m_threshold and m_var_threshold are read with (double); any
                // of them left null throws on read, so guard with its Is...Null method.
                get { return ((double)(this["m_portfolio_value"])); }
                set { this["m_portfolio_value"] = value; }
            }

            public double m_threshold {
                get { return ((double)(this["m_threshold"])); }
                set { this["m_threshold"] = value; }
            }

            public double m_var_threshold {
                get { return ((double)(this["m_var_threshold"])); }
                set { this["m_var_threshold"] = value; }
            }

            public long m_bin_count {
                // m_bin_count and m_utility_periodicity are read with (long), so the column must
                // hold Int64 values for the unbox to succeed.
                get { return ((long)(this["m_bin_count"])); }
                set { this["m_bin_count"] = value; }
            }

            public long m_utility_periodicity {
                get { return ((long)(this["m_utility_periodicity"])); }
                set { this["m_utility_periodicity"] = value; }
            }

            public bool Ism_selected_portfolioNull() {
                return this.IsNull("m_selected_portfolio");
            }

            public bool Ism_display_orderNull() {
                return this.IsNull("m_display_order");
            }

            public bool Ism_analysis_methodNull() {
                return this.IsNull("m_analysis_method");
            }

            public bool Ism_portfolio_valueNull() {
                return this.IsNull("m_portfolio_value");
            }

            public bool Ism_thresholdNull() {
                return this.IsNull("m_threshold");
            }

            public bool Ism_var_thresholdNull() {
                return this.IsNull("m_var_threshold");
            }

            public bool Ism_bin_countNull() {
                return this.IsNull("m_bin_count");
            }

            public bool Ism_utility_periodicityNull() {
                return this.IsNull("m_utility_periodicity");
            }
        }
        
        /// <summary>
        /// The column is spelled m_porfolio_value here, not m_portfolio_value as in the
        /// higher-moment table, so code moving values between the two must use each table's own
        /// name.
        /// </summary>
        public class PortfolioLevelRiskAnalysisDataTable : DocumentDataTable {

            internal PortfolioLevelRiskAnalysisDataTable() : 
                    base("PortfolioLevelRiskAnalysis") {
                base.AddColumn("m_absolute_loss", typeof(double));
                base.AddColumn("m_analysis_method", typeof(string));
                base.AddColumn("m_porfolio_value", typeof(double));
                base.AddColumn("m_relative_loss", typeof(double));
                base.AddColumn("m_time_horizon", typeof(double));
                base.AddColumn("m_var_threshold", typeof(double));
                // Scenario_Id again comes last, after the six data columns.
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// Same wrapping constructor as PortfolioAnalysisDataTable: no columns are added here.
            /// </summary>
            internal PortfolioLevelRiskAnalysisDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Scenario_IdColumn {
                // Returns null when the wrapped table has no Scenario_Id column.
                get { return base.Columns["Scenario_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                // Makes NewRow and other row creation produce PortfolioLevelRiskAnalysisRow
                // instances.
                return new PortfolioLevelRiskAnalysisRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(PortfolioLevelRiskAnalysisRow);
            }
        }
        
        /// <summary>
        /// Typed view of one portfolio-level risk row; each of its six columns has an Is...Null
        /// check below.
        /// </summary>
        public class PortfolioLevelRiskAnalysisRow : DataRow {

            internal PortfolioLevelRiskAnalysisRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public double m_absolute_loss {
                // Five of the six properties are doubles unboxed with (double); each throws
                // InvalidCastException on a DBNull cell.
                get { return ((double)(this["m_absolute_loss"])); }
                set { this["m_absolute_loss"] = value; }
            }

            public string m_analysis_method {
                // The only string column of this row; a DBNull cell fails its cast too.
                get { return ((string)(this["m_analysis_method"])); }
                set { this["m_analysis_method"] = value; }
            }

            public double m_porfolio_value {
                get { return ((double)(this["m_porfolio_value"])); }
                set { this["m_porfolio_value"] = value; }
            }

            public double m_relative_loss {
                get { return ((double)(this["m_relative_loss"])); }
                set { this["m_relative_loss"] = value; }
            }

            public double m_time_horizon {
                get { return ((double)(this["m_time_horizon"])); }
                set { this["m_time_horizon"] = value; }
            }

            public double m_var_threshold {
                get { return ((double)(this["m_var_threshold"])); }
                set { this["m_var_threshold"] = value; }
            }

            public bool Ism_absolute_lossNull() {
                return this.IsNull("m_absolute_loss");
            }

            public bool Ism_analysis_methodNull() {
                return this.IsNull("m_analysis_method");
            }

            public bool Ism_porfolio_valueNull() {
                return this.IsNull("m_porfolio_value");
            }

            public bool Ism_relative_lossNull() {
                return this.IsNull("m_relative_loss");
            }

            public bool Ism_time_horizonNull() {
                return this.IsNull("m_time_horizon");
            }

            public bool Ism_var_thresholdNull() {
                return this.IsNull("m_var_threshold");
            }
        }
        
        /// <summary>
        /// Columns are the method, m_delta and m_threshold, plus m_porfolio_value and
        /// m_time_horizon spelled the same as in PortfolioLevelRiskAnalysis.
        /// </summary>
        public class AssetLevelRiskAnalysisDataTable : DocumentDataTable {

            internal AssetLevelRiskAnalysisDataTable() : 
                    base("AssetLevelRiskAnalysis") {
                base.AddColumn("m_analysis_method", typeof(string));
                base.AddColumn("m_delta", typeof(double));
                base.AddColumn("m_threshold", typeof(double));
                base.AddColumn("m_porfolio_value", typeof(double));
                base.AddColumn("m_time_horizon", typeof(double));
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// No columns are added; the schema comes from the DocumentDataTable(DataTable)
            /// constructor.
            /// </summary>
            internal AssetLevelRiskAnalysisDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Scenario_IdColumn {
                // Null when the table has no Scenario_Id column.
                get { return base.Columns["Scenario_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                // Every row this table creates is an AssetLevelRiskAnalysisRow.
                return new AssetLevelRiskAnalysisRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(AssetLevelRiskAnalysisRow);
            }
        }
        
        /// <summary>
        /// Typed view of one asset-level risk row.
        /// </summary>
        public class AssetLevelRiskAnalysisRow : DataRow {

            internal AssetLevelRiskAnalysisRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_analysis_method {
                get { return ((string)(this["m_analysis_method"])); }
                set { this["m_analysis_method"] = value; }
            }

            public double m_delta {
                // Unboxed with (double); guard with Ism_deltaNull, since DBNull throws
                // InvalidCastException.
                get { return ((double)(this["m_delta"])); }
                set { this["m_delta"] = value; }
            }

            public double m_threshold {
                get { return ((double)(this["m_threshold"])); }
                set { this["m_threshold"] = value; }
            }

            public double m_porfolio_value {
                // No Is...Null method is declared for this column or m_time_horizon; use IsNull
                // with the column name before reading either when it may be null.
                get { return ((double)(this["m_porfolio_value"])); }
                set { this["m_porfolio_value"] = value; }
            }

            public double m_time_horizon {
                get { return ((double)(this["m_time_horizon"])); }
                set { this["m_time_horizon"] = value; }
            }

            public bool Ism_analysis_methodNull() {
                return this.IsNull("m_analysis_method");
            }

            public bool Ism_deltaNull() {
                return this.IsNull("m_delta");
            }

            public bool Ism_thresholdNull() {
                return this.IsNull("m_threshold");
            }
        }
        
        /// <summary>
        /// Report settings: author, case title, client name and whether the wealth and income
        /// analysis is included.
        /// </summary>
        public class ReportsAnalysisDataTable : DocumentDataTable {

            internal ReportsAnalysisDataTable() : 
                    base("ReportsAnalysis") {
                base.AddColumn("m_author_name", typeof(string));
                base.AddColumn("m_case_title", typeof(string));
                base.AddColumn("m_client_name", typeof(string));
                // Declared bool, so the row getter unboxes with (bool).
                base.AddColumn("m_include_wealth_and_income_analysis", typeof(bool));
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// Wraps an existing table without adding columns.
            /// </summary>
            internal ReportsAnalysisDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                // Rows created by this table are ReportsAnalysisRow.
                return new ReportsAnalysisRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ReportsAnalysisRow);
            }
        }
        
        /// <summary>
        /// Typed view of one report settings row; each of its four columns has an Is...Null check
        /// below.
        /// </summary>
        public class ReportsAnalysisRow : DataRow {

            internal ReportsAnalysisRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_author_name {
                // The three string getters throw InvalidCastException on a DBNull cell;
                // Ism_author_nameNull, Ism_case_titleNull and Ism_client_nameNull test for it.
                get { return ((string)(this["m_author_name"])); }
                set { this["m_author_name"] = value; }
            }

            public string m_case_title {
                get { return ((string)(this["m_case_title"])); }
                set { this["m_case_title"] = value; }
            }

            public string m_client_name {
                get { return ((string)(this["m_client_name"])); }
                set { this["m_client_name"] = value; }
            }

            public bool m_include_wealth_and_income_analysis {
                // A DBNull cell throws InvalidCastException here rather than reading as false, so
                // test Ism_include_wealth_and_income_analysisNull first.
                get { return ((bool)(this["m_include_wealth_and_income_analysis"])); }
                set { this["m_include_wealth_and_income_analysis"] = value; }
            }

            public bool Ism_author_nameNull() {
                return this.IsNull("m_author_name");
            }

            public bool Ism_case_titleNull() {
                return this.IsNull("m_case_title");
            }

            public bool Ism_client_nameNull() {
                return this.IsNull("m_client_name");
            }

            public bool Ism_include_wealth_and_income_analysisNull() {
                // A row added without setting the flag holds DBNull here unless the column was
                // given a DefaultValue.
                return this.IsNull("m_include_wealth_and_income_analysis");
            }
        }
    }
}

#pragma warning restore 1591
