#pragma warning disable 1591

namespace CyvaNo {
    using System.Data;
    
    
    /// <summary>
    /// Tables of the cash flows, the taxes and the custom report settings.
    /// </summary>
    public partial class Document : global::System.Data.DataSet {

        /// <summary>
        /// Table of analysis parameters keyed by its own hidden CashFlowAnalysis_Id and tied to a
        /// scenario through Scenario_Id; CashFlows rows carry a column with the same
        /// CashFlowAnalysis_Id name that points back here.
        /// </summary>
        public class CashFlowAnalysisDataTable : DocumentDataTable {

            /// <summary>
            /// Column order here sets the column ordinals, with the data columns first and the two
            /// hidden key columns last. Each name must match the string key used by the
            /// CashFlowAnalysisRow accessors, because they look cells up by name and an unknown
            /// name throws ArgumentException at access time.
            /// </summary>
            internal CashFlowAnalysisDataTable() : 
                    base("CashFlowAnalysis") {
                base.AddColumn("m_analysis_method", typeof(string));
                base.AddColumn("m_annuity_tax_rate", typeof(double));
                // Frequency and the three display orders are declared long, and the row getters
                // unbox them with a long cast, so changing any of these column types to int would
                // make the matching getter throw InvalidCastException.
                base.AddColumn("m_cashflow_frequency", typeof(long));
                base.AddColumn("m_confidence", typeof(double));
                base.AddColumn("m_disperse_rate", typeof(double));
                base.AddColumn("m_display_order", typeof(long));
                base.AddColumn("m_display_order2", typeof(long));
                base.AddColumn("m_display_order3", typeof(long));
                base.AddColumn("m_effective_tax_rate", typeof(double));
                // Start and end dates are stored as double rather than DateTime, and the row
                // exposes them as double with no conversion.
                base.AddColumn("m_end_date", typeof(double));
                base.AddColumn("m_growth_rate", typeof(double));
                base.AddColumn("m_horizon", typeof(double));
                base.AddColumn("m_income_analysis_method", typeof(string));
                base.AddColumn("m_inflation_rate", typeof(double));
                base.AddColumn("m_interest_rate", typeof(double));
                base.AddColumn("m_is_cashflow_beginmonth", typeof(bool));
                base.AddColumn("m_is_cashflow_constantgrowth", typeof(bool));
                base.AddColumn("m_is_cashflow_real", typeof(bool));
                base.AddColumn("m_remainder", typeof(double));
                base.AddColumn("m_selected_portfolio", typeof(string));
                // The first slot of this portfolio trio has no numeral, as m_selected_portfolio
                // and m_display_order sit beside the 2 and 3 variants, whereas
                // CustomReportSettings numbers its first slot 1, so code that builds these names
                // in a loop must treat the first slot separately.
                base.AddColumn("m_selected_portfolio2", typeof(string));
                base.AddColumn("m_selected_portfolio3", typeof(string));
                base.AddColumn("m_start_date", typeof(double));
                base.AddColumn("m_target_horizon", typeof(double));
                base.AddColumn("m_target_income", typeof(double));
                base.AddColumn("m_target_wealth", typeof(double));
                base.AddColumn("m_transition_tax_rate", typeof(double));
                // True is passed only for a table's own identifier column, and false for a column
                // that references another table's identifier, here Scenario_Id. Every table in
                // this file follows that pattern.
                base.AddHiddenColumn("CashFlowAnalysis_Id", true);
                base.AddHiddenColumn("Scenario_Id", false);
            }

            /// <summary>
            /// Wrapping constructor that hands an existing DataTable to the DocumentDataTable base
            /// and adds no columns itself.
            /// </summary>
            internal CashFlowAnalysisDataTable(DataTable table) : 
                    base(table) {
            }

            /// <summary>
            /// Finds the hidden key column by name on each call, and the DataColumnCollection
            /// indexer returns null when no column has that name.
            /// </summary>
            internal DataColumn CashFlowAnalysis_IdColumn {
                get { return base.Columns["CashFlowAnalysis_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            /// <summary>
            /// DataTable.NewRow calls this factory, so every row the table creates is a
            /// CashFlowAnalysisRow and the result of NewRow can be cast to it.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CashFlowAnalysisRow(builder);
            }

            /// <summary>
            /// DataTable uses this type when it allocates arrays of its rows, which is what lets
            /// arrays from GetChildRows be cast to CashFlowAnalysisRow[].
            /// </summary>
            protected override global::System.Type GetRowType() {
                return typeof(CashFlowAnalysisRow);
            }
        }
        
        /// <summary>
        /// Typed view over one CashFlowAnalysis row that holds no state of its own, since every
        /// property goes straight through the DataRow string indexer.
        /// </summary>
        public class CashFlowAnalysisRow : DataRow {

            /// <summary>
            /// Only DataTable supplies a DataRowBuilder, so instances are created through the
            /// table's NewRowFromBuilder and never directly.
            /// </summary>
            internal CashFlowAnalysisRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Getters cast the raw cell value directly, so a cell holding DBNull makes the cast
            /// throw InvalidCastException. Check Ism_analysis_methodNull first when the value may
            /// be unset.
            /// </summary>
            public string m_analysis_method {
                get { return ((string)(this["m_analysis_method"])); }
                set { this["m_analysis_method"] = value; }
            }

            /// <summary>
            /// The column is declared double and converts assigned values to that type, so the
            /// unboxing cast succeeds for any stored number, and only a DBNull cell makes it throw.
            /// </summary>
            public double m_annuity_tax_rate {
                get { return ((double)(this["m_annuity_tax_rate"])); }
                set { this["m_annuity_tax_rate"] = value; }
            }

            /// <summary>
            /// Assigning through the indexer raises the table's ColumnChanging and ColumnChanged
            /// events and marks the row as modified, just as a direct indexer write would.
            /// </summary>
            public long m_cashflow_frequency {
                get { return ((long)(this["m_cashflow_frequency"])); }
                set { this["m_cashflow_frequency"] = value; }
            }

            public double m_confidence {
                get { return ((double)(this["m_confidence"])); }
                set { this["m_confidence"] = value; }
            }

            public double m_disperse_rate {
                get { return ((double)(this["m_disperse_rate"])); }
                set { this["m_disperse_rate"] = value; }
            }

            public long m_display_order {
                get { return ((long)(this["m_display_order"])); }
                set { this["m_display_order"] = value; }
            }

            public long m_display_order2 {
                get { return ((long)(this["m_display_order2"])); }
                set { this["m_display_order2"] = value; }
            }

            public long m_display_order3 {
                get { return ((long)(this["m_display_order3"])); }
                set { this["m_display_order3"] = value; }
            }

            public double m_effective_tax_rate {
                get { return ((double)(this["m_effective_tax_rate"])); }
                set { this["m_effective_tax_rate"] = value; }
            }

            public double m_end_date {
                get { return ((double)(this["m_end_date"])); }
                set { this["m_end_date"] = value; }
            }

            public double m_growth_rate {
                get { return ((double)(this["m_growth_rate"])); }
                set { this["m_growth_rate"] = value; }
            }

            public double m_horizon {
                get { return ((double)(this["m_horizon"])); }
                set { this["m_horizon"] = value; }
            }

            public string m_income_analysis_method {
                get { return ((string)(this["m_income_analysis_method"])); }
                set { this["m_income_analysis_method"] = value; }
            }

            public double m_inflation_rate {
                get { return ((double)(this["m_inflation_rate"])); }
                set { this["m_inflation_rate"] = value; }
            }

            public double m_interest_rate {
                get { return ((double)(this["m_interest_rate"])); }
                set { this["m_interest_rate"] = value; }
            }

            /// <summary>
            /// Boolean getters do not read an unset cell as false: a DBNull cell throws, so use
            /// Ism_is_cashflow_beginmonthNull to tell "unset" apart from false.
            /// </summary>
            public bool m_is_cashflow_beginmonth {
                get { return ((bool)(this["m_is_cashflow_beginmonth"])); }
                set { this["m_is_cashflow_beginmonth"] = value; }
            }

            public bool m_is_cashflow_constantgrowth {
                get { return ((bool)(this["m_is_cashflow_constantgrowth"])); }
                set { this["m_is_cashflow_constantgrowth"] = value; }
            }

            public bool m_is_cashflow_real {
                get { return ((bool)(this["m_is_cashflow_real"])); }
                set { this["m_is_cashflow_real"] = value; }
            }

            public double m_remainder {
                get { return ((double)(this["m_remainder"])); }
                set { this["m_remainder"] = value; }
            }

            public string m_selected_portfolio {
                get { return ((string)(this["m_selected_portfolio"])); }
                set { this["m_selected_portfolio"] = value; }
            }

            public string m_selected_portfolio2 {
                get { return ((string)(this["m_selected_portfolio2"])); }
                set { this["m_selected_portfolio2"] = value; }
            }

            public string m_selected_portfolio3 {
                get { return ((string)(this["m_selected_portfolio3"])); }
                set { this["m_selected_portfolio3"] = value; }
            }

            public double m_start_date {
                get { return ((double)(this["m_start_date"])); }
                set { this["m_start_date"] = value; }
            }

            public double m_target_horizon {
                get { return ((double)(this["m_target_horizon"])); }
                set { this["m_target_horizon"] = value; }
            }

            public double m_target_income {
                get { return ((double)(this["m_target_income"])); }
                set { this["m_target_income"] = value; }
            }

            public double m_target_wealth {
                get { return ((double)(this["m_target_wealth"])); }
                set { this["m_target_wealth"] = value; }
            }

            public double m_transition_tax_rate {
                get { return ((double)(this["m_transition_tax_rate"])); }
                set { this["m_transition_tax_rate"] = value; }
            }

            /// <summary>
            /// Each Is...Null method reports whether the named cell holds DBNull, and it is the
            /// check to make before calling the matching getter.
            /// </summary>
            public bool Ism_analysis_methodNull() {
                return this.IsNull("m_analysis_method");
            }

            public bool Ism_annuity_tax_rateNull() {
                return this.IsNull("m_annuity_tax_rate");
            }

            public bool Ism_cashflow_frequencyNull() {
                return this.IsNull("m_cashflow_frequency");
            }

            public bool Ism_confidenceNull() {
                return this.IsNull("m_confidence");
            }

            public bool Ism_disperse_rateNull() {
                return this.IsNull("m_disperse_rate");
            }

            public bool Ism_display_orderNull() {
                return this.IsNull("m_display_order");
            }

            public bool Ism_display_order2Null() {
                return this.IsNull("m_display_order2");
            }

            public bool Ism_display_order3Null() {
                return this.IsNull("m_display_order3");
            }

            public bool Ism_effective_tax_rateNull() {
                return this.IsNull("m_effective_tax_rate");
            }

            public bool Ism_end_dateNull() {
                return this.IsNull("m_end_date");
            }

            public bool Ism_growth_rateNull() {
                return this.IsNull("m_growth_rate");
            }

            public bool Ism_horizonNull() {
                return this.IsNull("m_horizon");
            }

            public bool Ism_income_analysis_methodNull() {
                return this.IsNull("m_income_analysis_method");
            }

            public bool Ism_inflation_rateNull() {
                return this.IsNull("m_inflation_rate");
            }

            public bool Ism_interest_rateNull() {
                return this.IsNull("m_interest_rate");
            }

            public bool Ism_is_cashflow_beginmonthNull() {
                return this.IsNull("m_is_cashflow_beginmonth");
            }

            public bool Ism_is_cashflow_constantgrowthNull() {
                return this.IsNull("m_is_cashflow_constantgrowth");
            }

            public bool Ism_is_cashflow_realNull() {
                return this.IsNull("m_is_cashflow_real");
            }

            public bool Ism_remainderNull() {
                return this.IsNull("m_remainder");
            }

            public bool Ism_selected_portfolioNull() {
                return this.IsNull("m_selected_portfolio");
            }

            public bool Ism_selected_portfolio2Null() {
                return this.IsNull("m_selected_portfolio2");
            }

            public bool Ism_selected_portfolio3Null() {
                return this.IsNull("m_selected_portfolio3");
            }

            public bool Ism_start_dateNull() {
                return this.IsNull("m_start_date");
            }

            public bool Ism_target_horizonNull() {
                return this.IsNull("m_target_horizon");
            }

            public bool Ism_target_incomeNull() {
                return this.IsNull("m_target_income");
            }

            public bool Ism_target_wealthNull() {
                return this.IsNull("m_target_wealth");
            }

            public bool Ism_transition_tax_rateNull() {
                return this.IsNull("m_transition_tax_rate");
            }
        }
        
        /// <summary>
        /// Stores individual cash-flow entries, each with a period, a disbursement flag, an amount
        /// and a note, tied to a CashFlowAnalysis row by the hidden CashFlowAnalysis_Id column. It
        /// is the only table in this file that overrides neither row factory, so its rows come from
        /// whatever DocumentDataTable provides and are read through the untyped indexer with the
        /// names below.
        /// </summary>
        public class CashFlowsDataTable : DocumentDataTable {

            internal CashFlowsDataTable() : 
                    base("CashFlows") {
                // m_period is the only int column in this file, while the other counts and orders
                // are long, so code reading it must unbox it as int.
                base.AddColumn("m_period", typeof(int));
                base.AddColumn("m_is_disbursement", typeof(bool));
                base.AddColumn("m_value", typeof(double));
                base.AddColumn("m_note", typeof(string));
                // No CashFlows_Id column is added, so this table has no key column of its own,
                // only the reference to its analysis row.
                base.AddHiddenColumn("CashFlowAnalysis_Id", false);
            }

            internal CashFlowsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CashFlowAnalysis_IdColumn {
                get { return base.Columns["CashFlowAnalysis_Id"]; }
            }
        }
        
        /// <summary>
        /// Tax settings made of several rate columns plus a mode string, keyed by the hidden
        /// Taxes_Id and linked to a scenario through Scenario_Id. InstrumentTax rows carry a column
        /// with the same Taxes_Id name.
        /// </summary>
        public class TaxesDataTable : DocumentDataTable {

            internal TaxesDataTable() : 
                    base("Taxes") {
                base.AddColumn("m_capital_gains_tax_rate", typeof(double));
                base.AddColumn("m_effective_tax_mode", typeof(string));
                base.AddColumn("m_federal_tax_rate", typeof(double));
                base.AddColumn("m_qualified_dividend_federal_tax_rate", typeof(double));
                base.AddColumn("m_state_tax_rate", typeof(double));
                base.AddHiddenColumn("Taxes_Id", true);
                base.AddHiddenColumn("Scenario_Id", false);
            }

            internal TaxesDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn Taxes_IdColumn {
                get { return base.Columns["Taxes_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            /// <summary>
            /// Same factory pattern as in CashFlowAnalysisDataTable: NewRow on this table returns a
            /// TaxesRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new TaxesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(TaxesRow);
            }
        }
        
        /// <summary>
        /// Typed accessors for one Taxes row, and as in the other row classes, reading a cell that
        /// holds DBNull throws, so pair each getter with its Is...Null check.
        /// </summary>
        public class TaxesRow : DataRow {

            internal TaxesRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public double m_capital_gains_tax_rate {
                get { return ((double)(this["m_capital_gains_tax_rate"])); }
                set { this["m_capital_gains_tax_rate"] = value; }
            }

            public string m_effective_tax_mode {
                get { return ((string)(this["m_effective_tax_mode"])); }
                set { this["m_effective_tax_mode"] = value; }
            }

            public double m_federal_tax_rate {
                get { return ((double)(this["m_federal_tax_rate"])); }
                set { this["m_federal_tax_rate"] = value; }
            }

            public double m_qualified_dividend_federal_tax_rate {
                get { return ((double)(this["m_qualified_dividend_federal_tax_rate"])); }
                set { this["m_qualified_dividend_federal_tax_rate"] = value; }
            }

            public double m_state_tax_rate {
                get { return ((double)(this["m_state_tax_rate"])); }
                set { this["m_state_tax_rate"] = value; }
            }

            /// <summary>
            /// Returns true for an unset rate, and a rate stored as 0.0 returns false here because
            /// zero is a value, not DBNull.
            /// </summary>
            public bool Ism_capital_gains_tax_rateNull() {
                return this.IsNull("m_capital_gains_tax_rate");
            }

            public bool Ism_effective_tax_modeNull() {
                return this.IsNull("m_effective_tax_mode");
            }

            public bool Ism_federal_tax_rateNull() {
                return this.IsNull("m_federal_tax_rate");
            }

            public bool Ism_qualified_dividend_federal_tax_rateNull() {
                return this.IsNull("m_qualified_dividend_federal_tax_rate");
            }

            public bool Ism_state_tax_rateNull() {
                return this.IsNull("m_state_tax_rate");
            }
        }
        
        /// <summary>
        /// Per-instrument tax figures that carry an instrument id string and attach to a Taxes row
        /// through the hidden Taxes_Id. It is the only table here that exposes each of its data
        /// columns as a DataColumn property, so code can index rows by column object instead of by
        /// name.
        /// </summary>
        public class InstrumentTaxDataTable : DocumentDataTable {

            internal InstrumentTaxDataTable() : 
                    base("InstrumentTax") {
                base.AddColumn("m_instrument_id", typeof(string));
                base.AddColumn("m_federal_rate", typeof(double));
                base.AddColumn("m_state_rate", typeof(double));
                base.AddColumn("m_ordinary_income", typeof(double));
                base.AddColumn("m_qualified_dividends", typeof(double));
                base.AddColumn("m_capital_gains", typeof(double));
                base.AddColumn("m_unrealized_gains", typeof(double));
                // A calculated and a user effective tax rate are stored side by side, and nothing
                // in this table decides which one applies.
                base.AddColumn("m_calculated_effective_tax_rate", typeof(double));
                base.AddColumn("m_user_effective_tax_rate", typeof(double));
                base.AddHiddenColumn("Taxes_Id", false);
            }

            internal InstrumentTaxDataTable(DataTable table) : 
                    base(table) {
            }

            /// <summary>
            /// Each column property looks its column up by name on every call and returns null if
            /// no column has that name, so code that indexes many rows can fetch the column once
            /// and reuse it.
            /// </summary>
            internal DataColumn m_instrument_idColumn {
                get { return base.Columns["m_instrument_id"]; }
            }

            internal DataColumn m_federal_rateColumn {
                get { return base.Columns["m_federal_rate"]; }
            }

            internal DataColumn m_state_rateColumn {
                get { return base.Columns["m_state_rate"]; }
            }

            internal DataColumn m_ordinary_incomeColumn {
                get { return base.Columns["m_ordinary_income"]; }
            }

            internal DataColumn m_qualified_dividendsColumn {
                get { return base.Columns["m_qualified_dividends"]; }
            }

            internal DataColumn m_capital_gainsColumn {
                get { return base.Columns["m_capital_gains"]; }
            }

            internal DataColumn m_unrealized_gainsColumn {
                get { return base.Columns["m_unrealized_gains"]; }
            }

            internal DataColumn m_calculated_effective_tax_rateColumn {
                get { return base.Columns["m_calculated_effective_tax_rate"]; }
            }

            internal DataColumn m_user_effective_tax_rateColumn {
                get { return base.Columns["m_user_effective_tax_rate"]; }
            }

            internal DataColumn Taxes_IdColumn {
                get { return base.Columns["Taxes_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new InstrumentTaxRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(InstrumentTaxRow);
            }
        }
        
        /// <summary>
        /// Report layout settings linked to a scenario through Scenario_Id. Its hidden
        /// CustomReportSettings_Id is the parent key for both the CustomReportVariables and the
        /// ReportSections tables, which each carry a column with that name.
        /// </summary>
        public class CustomReportSettingsDataTable : DocumentDataTable {

            internal CustomReportSettingsDataTable() : 
                    base("CustomReportSettings") {
                base.AddColumn("m_template_name", typeof(string));
                base.AddColumn("m_customLogoPath", typeof(string));
                base.AddColumn("m_showPageNumbers", typeof(bool));
                base.AddColumn("m_pageSize", typeof(string));
                // Each of the three portfolio slots has an id string, a long display order and a
                // display name, numbered 1 to 3 in every column name.
                base.AddColumn("m_selected_portfolio1", typeof(string));
                base.AddColumn("m_selected_portfolio1_display_order", typeof(long));
                base.AddColumn("m_selected_portfolio1_display_name", typeof(string));
                base.AddColumn("m_selected_portfolio2", typeof(string));
                base.AddColumn("m_selected_portfolio2_display_order", typeof(long));
                base.AddColumn("m_selected_portfolio2_display_name", typeof(string));
                base.AddColumn("m_selected_portfolio3", typeof(string));
                base.AddColumn("m_selected_portfolio3_display_order", typeof(long));
                base.AddColumn("m_selected_portfolio3_display_name", typeof(string));
                // The own-identifier column gets true and the Scenario_Id reference gets false, as
                // in the other tables.
                base.AddHiddenColumn("CustomReportSettings_Id", true);
                base.AddHiddenColumn("Scenario_Id", false);
            }

            internal CustomReportSettingsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CustomReportSettings_IdColumn {
                get { return base.Columns["CustomReportSettings_Id"]; }
            }

            internal DataColumn Scenario_IdColumn {
                get { return base.Columns["Scenario_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CustomReportSettingsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CustomReportSettingsRow);
            }
        }
        
        /// <summary>
        /// Typed row for report settings that also gives navigation down to the variable and
        /// section containers through named relations.
        /// </summary>
        public class CustomReportSettingsRow : DataRow {

            internal CustomReportSettingsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_template_name {
                get { return ((string)(this["m_template_name"])); }
                set { this["m_template_name"] = value; }
            }

            public string m_customLogoPath {
                get { return ((string)(this["m_customLogoPath"])); }
                set { this["m_customLogoPath"] = value; }
            }

            /// <summary>
            /// A page-numbers flag that has never been set holds DBNull, and reading it then throws
            /// rather than returning false, so check Ism_showPageNumbersNull first.
            /// </summary>
            public bool m_showPageNumbers {
                get { return ((bool)(this["m_showPageNumbers"])); }
                set { this["m_showPageNumbers"] = value; }
            }

            public string m_pageSize {
                get { return ((string)(this["m_pageSize"])); }
                set { this["m_pageSize"] = value; }
            }

            public string m_selected_portfolio1 {
                get { return ((string)(this["m_selected_portfolio1"])); }
                set { this["m_selected_portfolio1"] = value; }
            }

            /// <summary>
            /// Unboxes as long to match the column type declared in the table constructor, so
            /// changing that column to int would break this getter.
            /// </summary>
            public long m_selected_portfolio1_display_order {
                get { return ((long)(this["m_selected_portfolio1_display_order"])); }
                set { this["m_selected_portfolio1_display_order"] = value; }
            }

            public string m_selected_portfolio1_display_name {
                get { return ((string)(this["m_selected_portfolio1_display_name"])); }
                set { this["m_selected_portfolio1_display_name"] = value; }
            }

            public string m_selected_portfolio2 {
                get { return ((string)(this["m_selected_portfolio2"])); }
                set { this["m_selected_portfolio2"] = value; }
            }

            public long m_selected_portfolio2_display_order {
                get { return ((long)(this["m_selected_portfolio2_display_order"])); }
                set { this["m_selected_portfolio2_display_order"] = value; }
            }

            public string m_selected_portfolio2_display_name {
                get { return ((string)(this["m_selected_portfolio2_display_name"])); }
                set { this["m_selected_portfolio2_display_name"] = value; }
            }

            public string m_selected_portfolio3 {
                get { return ((string)(this["m_selected_portfolio3"])); }
                set { this["m_selected_portfolio3"] = value; }
            }

            public long m_selected_portfolio3_display_order {
                get { return ((long)(this["m_selected_portfolio3_display_order"])); }
                set { this["m_selected_portfolio3_display_order"] = value; }
            }

            public string m_selected_portfolio3_display_name {
                get { return ((string)(this["m_selected_portfolio3_display_name"])); }
                set { this["m_selected_portfolio3_display_name"] = value; }
            }

            public bool Ism_template_nameNull() {
                return this.IsNull("m_template_name");
            }

            public bool Ism_customLogoPathNull() {
                return this.IsNull("m_customLogoPath");
            }

            public bool Ism_showPageNumbersNull() {
                return this.IsNull("m_showPageNumbers");
            }

            public bool Ism_pageSizeNull() {
                return this.IsNull("m_pageSize");
            }

            public bool Ism_selected_portfolio1Null() {
                return this.IsNull("m_selected_portfolio1");
            }

            public bool Ism_selected_portfolio1_display_orderNull() {
                return this.IsNull("m_selected_portfolio1_display_order");
            }

            public bool Ism_selected_portfolio1_display_nameNull() {
                return this.IsNull("m_selected_portfolio1_display_name");
            }

            public bool Ism_selected_portfolio2Null() {
                return this.IsNull("m_selected_portfolio2");
            }

            public bool Ism_selected_portfolio2_display_orderNull() {
                return this.IsNull("m_selected_portfolio2_display_order");
            }

            public bool Ism_selected_portfolio2_display_nameNull() {
                return this.IsNull("m_selected_portfolio2_display_name");
            }

            public bool Ism_selected_portfolio3Null() {
                return this.IsNull("m_selected_portfolio3");
            }

            public bool Ism_selected_portfolio3_display_orderNull() {
                return this.IsNull("m_selected_portfolio3_display_order");
            }

            public bool Ism_selected_portfolio3_display_nameNull() {
                return this.IsNull("m_selected_portfolio3_display_name");
            }

            /// <summary>
            /// Returns the CustomReportVariables containers under this settings row. The relation
            /// is fetched by name on each call, so it must exist on the dataset as
            /// CustomReportSettings_CustomReportVariables. The array cast works because the child
            /// table's GetRowType makes DataTable allocate a CustomReportVariablesRow array, and
            /// the result is an empty array when no child rows match.
            /// </summary>
            public CustomReportVariablesRow[] GetCustomReportVariablesRows() {
                return ((CustomReportVariablesRow[])(base.GetChildRows(this.Table.ChildRelations["CustomReportSettings_CustomReportVariables"])));
            }

            /// <summary>
            /// Same lookup for the section containers through the
            /// CustomReportSettings_ReportSections relation, and each returned container leads to
            /// its ReportSection rows through GetReportSectionRows.
            /// </summary>
            public ReportSectionsRow[] GetReportSectionsRows() {
                return ((ReportSectionsRow[])(base.GetChildRows(this.Table.ChildRelations["CustomReportSettings_ReportSections"])));
            }
        }
        
        /// <summary>
        /// Has no data columns, only its own identifier and the parent settings identifier, so each
        /// row acts as a grouping node between a settings row and its CustomReportVariable rows.
        /// </summary>
        public class CustomReportVariablesDataTable : DocumentDataTable {

            internal CustomReportVariablesDataTable() : 
                    base("CustomReportVariables") {
                base.AddHiddenColumn("CustomReportVariables_Id", true);
                base.AddHiddenColumn("CustomReportSettings_Id", false);
            }

            internal CustomReportVariablesDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CustomReportVariables_IdColumn {
                get { return base.Columns["CustomReportVariables_Id"]; }
            }

            internal DataColumn CustomReportSettings_IdColumn {
                get { return base.Columns["CustomReportSettings_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CustomReportVariablesRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CustomReportVariablesRow);
            }
        }
        
        /// <summary>
        /// Exposes navigation down to its variable rows only, and this class has no typed property
        /// that leads back up to the settings row.
        /// </summary>
        public class CustomReportVariablesRow : DataRow {

            internal CustomReportVariablesRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Child lookup through the CustomReportVariables_CustomReportVariable relation, which
            /// returns rows in table order and applies no sorting.
            /// </summary>
            public CustomReportVariableRow[] GetCustomReportVariableRows() {
                return ((CustomReportVariableRow[])(base.GetChildRows(this.Table.ChildRelations["CustomReportVariables_CustomReportVariable"])));
            }
        }
        
        /// <summary>
        /// Holds field/value pairs, and because both columns are strings, numeric or boolean report
        /// variables come back as text that the reader has to convert.
        /// </summary>
        public class CustomReportVariableDataTable : DocumentDataTable {

            internal CustomReportVariableDataTable() : 
                    base("CustomReportVariable") {
                base.AddColumn("m_field", typeof(string));
                base.AddColumn("m_value", typeof(string));
                // Reference to the container's identifier, and this table has no identifier of its
                // own.
                base.AddHiddenColumn("CustomReportVariables_Id", false);
            }

            internal CustomReportVariableDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn CustomReportVariables_IdColumn {
                get { return base.Columns["CustomReportVariables_Id"]; }
            }

            /// <summary>
            /// Creates a detached row through NewRow, typed as CustomReportVariableRow by
            /// NewRowFromBuilder. The row is not in the table until AddCustomReportVariableRow is
            /// called, and its container can be set through the CustomReportVariablesRow property.
            /// </summary>
            public CustomReportVariableRow NewCustomReportVariableRow() {
                return ((CustomReportVariableRow)(this.NewRow()));
            }

            /// <summary>
            /// Adds a row made by NewCustomReportVariableRow. DataRowCollection.Add throws
            /// ArgumentException if the row already belongs to this or another table, and it can
            /// also throw if enforced constraints reject the row.
            /// </summary>
            public void AddCustomReportVariableRow(CustomReportVariableRow row) {
                this.Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new CustomReportVariableRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(CustomReportVariableRow);
            }
        }
        
        public class CustomReportVariableRow : DataRow {

            internal CustomReportVariableRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_field {
                get { return ((string)(this["m_field"])); }
                set { this["m_field"] = value; }
            }

            public string m_value {
                get { return ((string)(this["m_value"])); }
                set { this["m_value"] = value; }
            }

            /// <summary>
            /// Parent navigation through the CustomReportVariables_CustomReportVariable relation.
            /// The getter returns null when no container matches this row's
            /// CustomReportVariables_Id, and the setter copies the parent's key into that column.
            /// </summary>
            public CustomReportVariablesRow CustomReportVariablesRow {
                get {
                    return ((CustomReportVariablesRow)(this.GetParentRow(this.Table.ParentRelations["CustomReportVariables_CustomReportVariable"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CustomReportVariables_CustomReportVariable"]);
                }
            }

            /// <summary>
            /// A field name that has never been set holds DBNull, so check here before reading
            /// m_field.
            /// </summary>
            public bool Ism_fieldNull() {
                return this.IsNull("m_field");
            }

            public bool Ism_valueNull() {
                return this.IsNull("m_value");
            }
        }
        
        /// <summary>
        /// Section container with only its own identifier and the parent settings identifier,
        /// mirroring CustomReportVariablesDataTable.
        /// </summary>
        public class ReportSectionsDataTable : DocumentDataTable {

            internal ReportSectionsDataTable() : 
                    base("ReportSections") {
                base.AddHiddenColumn("ReportSections_Id", true);
                base.AddHiddenColumn("CustomReportSettings_Id", false);
            }

            internal ReportSectionsDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn ReportSections_IdColumn {
                get { return base.Columns["ReportSections_Id"]; }
            }

            internal DataColumn CustomReportSettings_IdColumn {
                get { return base.Columns["CustomReportSettings_Id"]; }
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ReportSectionsRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ReportSectionsRow);
            }
        }
        
        public class ReportSectionsRow : DataRow {

            internal ReportSectionsRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            /// <summary>
            /// Returns sections in the child table's row order, not sorted by m_order_index. For
            /// example, a section added with index 2 and then one with index 1 come back as 2 then
            /// 1, so sort on m_order_index when the order matters.
            /// </summary>
            public ReportSectionRow[] GetReportSectionRows() {
                return ((ReportSectionRow[])(base.GetChildRows(this.Table.ChildRelations["ReportSections_ReportSection"])));
            }
        }
        
        public class ReportSectionDataTable : DocumentDataTable {

            internal ReportSectionDataTable() : 
                    base("ReportSection") {
                base.AddColumn("m_name", typeof(string));
                // The order index is a long column, and nothing here keeps the indexes unique or
                // contiguous within a container.
                base.AddColumn("m_order_index", typeof(long));
                base.AddHiddenColumn("ReportSections_Id", false);
            }

            internal ReportSectionDataTable(DataTable table) : 
                    base(table) {
            }

            internal DataColumn ReportSections_IdColumn {
                get { return base.Columns["ReportSections_Id"]; }
            }

            /// <summary>
            /// Creates a detached ReportSectionRow that stays outside the table until
            /// AddReportSectionRow adds it.
            /// </summary>
            public ReportSectionRow NewReportSectionRow() {
                return ((ReportSectionRow)(this.NewRow()));
            }

            /// <summary>
            /// Same Add rules as for variables: a row that already belongs to a table makes Add
            /// throw ArgumentException.
            /// </summary>
            public void AddReportSectionRow(ReportSectionRow row) {
                this.Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ReportSectionRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(ReportSectionRow);
            }
        }
        
        public class ReportSectionRow : DataRow {

            internal ReportSectionRow(DataRowBuilder rb) : 
                    base(rb) {
            }

            public string m_name {
                get { return ((string)(this["m_name"])); }
                set { this["m_name"] = value; }
            }

            public long m_order_index {
                get { return ((long)(this["m_order_index"])); }
                set { this["m_order_index"] = value; }
            }

            /// <summary>
            /// Parent navigation through the ReportSections_ReportSection relation, which returns
            /// null when no container matches this row's ReportSections_Id, while the setter writes
            /// the parent's key into that column.
            /// </summary>
            public ReportSectionsRow ReportSectionsRow {
                get {
                    return ((ReportSectionsRow)(this.GetParentRow(this.Table.ParentRelations["ReportSections_ReportSection"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["ReportSections_ReportSection"]);
                }
            }

            public bool Ism_nameNull() {
                return this.IsNull("m_name");
            }

            /// <summary>
            /// Checks for an unset order index before m_order_index is read, because its long
            /// unboxing throws on DBNull.
            /// </summary>
            public bool Ism_order_indexNull() {
                return this.IsNull("m_order_index");
            }
        }
    }
}

#pragma warning restore 1591
