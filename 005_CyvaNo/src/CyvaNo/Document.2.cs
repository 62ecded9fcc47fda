#pragma warning disable 1591

namespace CyvaNo {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Document : global::System.Data.DataSet {
        
        /// <summary>
        /// Fills in the schema in three passes: tables, then constraints, then relations. The order
        /// is needed because a constraint or relation can only join columns of tables that already
        /// belong to this set. The method runs once per instance. A second run would try to add
        /// relations whose names are already in Relations, and that collection rejects a duplicate
        /// name.
        /// </summary>
        private void InitClass() {
            // When the set is written as XML, this name is the root element, so XML read back is
            // matched against it.
            this.DataSetName = "Document";
            // An empty prefix writes the set's elements in the default namespace, with no prefix
            // before the element names.
            this.Prefix = "";
            // Every table added below inherits this namespace unless the table sets its own.
            // Elements of XML read back need the same namespace to be matched to these tables.
            this.Namespace = "http://tempuri.org/Document.xsd";
            // A fixed culture makes sorting, comparing and parsing strings in filter expressions
            // behave the same whatever culture the current thread uses. It is set before any table
            // is added, so tables that don't set their own locale take this one when they join the
            // set.
            this.Locale = new global::System.Globalization.CultureInfo("en-US");
            // With case-insensitive comparison, two string values that differ only in letter case,
            // such as "Abc" and "abc", count as equal in Select filters, sorting and unique
            // checks. Like Locale, tables that don't set their own value take this setting when
            // added.
            this.CaseSensitive = false;
            // Constraints are checked on each edit rather than deferred. Turning this on while
            // every table is still empty means nothing can fail here, and every constraint added
            // below is checked from the moment it exists.
            this.EnforceConstraints = true;
            // Each table is built and at once added to Tables, so the typed field and the
            // collection entry are the same object. Rows added through either one are the same
            // rows. Tables receive indexes in Add order, so Workspace is Tables[0] and
            // ReportSection, the fiftieth, is Tables[49].
            this.tableWorkspace = new WorkspaceDataTable();
            // Joining the set is what later lets constraints and relations span two tables.
            // Tables.Add throws if the table already belongs to another DataSet or its name is
            // already taken in this one.
            base.Tables.Add(this.tableWorkspace);
            // Scenario is the parent of thirteen constraints below, all keyed on Scenario_Id, more
            // than any other table.
            this.tableScenario = new ScenarioDataTable();
            base.Tables.Add(this.tableScenario);
            // Instruments and Instrument show a pattern that repeats through the schema. A plural
            // table sits between a parent and a singular table, and the singular table points back
            // to it through a column named after the plural, here Instruments_Id.
            this.tableInstruments = new InstrumentsDataTable();
            base.Tables.Add(this.tableInstruments);
            this.tableInstrument = new InstrumentDataTable();
            base.Tables.Add(this.tableInstrument);
            // The return and risk estimation pairs both hang from Instrument_Id, so each
            // Instrument row can own rows in both branches.
            this.tableReturnEstimations = new ReturnEstimationsDataTable();
            base.Tables.Add(this.tableReturnEstimations);
            this.tableReturnEstimation = new ReturnEstimationDataTable();
            base.Tables.Add(this.tableReturnEstimation);
            this.tableRiskEstimations = new RiskEstimationsDataTable();
            base.Tables.Add(this.tableRiskEstimations);
            this.tableRiskEstimation = new RiskEstimationDataTable();
            base.Tables.Add(this.tableRiskEstimation);
            // CorrelationEstimations hangs from Instruments, one level above Instrument, unlike
            // the return and risk pairs.
            this.tableCorrelationEstimations = new CorrelationEstimationsDataTable();
            base.Tables.Add(this.tableCorrelationEstimations);
            this.tableCorrelation = new CorrelationDataTable();
            base.Tables.Add(this.tableCorrelation);
            // Current portfolio holdings form a three-table chain below Scenario:
            // CurrentPortfolio, CPortfolioInstruments, CPortfolioInstrument.
            this.tableCurrentPortfolio = new CurrentPortfolioDataTable();
            base.Tables.Add(this.tableCurrentPortfolio);
            this.tableCPortfolioInstruments = new CPortfolioInstrumentsDataTable();
            base.Tables.Add(this.tableCPortfolioInstruments);
            this.tableCPortfolioInstrument = new CPortfolioInstrumentDataTable();
            base.Tables.Add(this.tableCPortfolioInstrument);
            // The benchmark branch is four tables deep below Scenario: Benchmarks, Benchmark,
            // BPortfolioInstruments, BPortfolioInstrument.
            this.tableBenchmarks = new BenchmarksDataTable();
            base.Tables.Add(this.tableBenchmarks);
            this.tableBenchmark = new BenchmarkDataTable();
            base.Tables.Add(this.tableBenchmark);
            this.tableBPortfolioInstruments = new BPortfolioInstrumentsDataTable();
            base.Tables.Add(this.tableBPortfolioInstruments);
            this.tableBPortfolioInstrument = new BPortfolioInstrumentDataTable();
            base.Tables.Add(this.tableBPortfolioInstrument);
            // Optimization has two child tables, Constraints and OptimalPortfolios, and between
            // them they hold the deepest chains in the schema.
            this.tableOptimization = new OptimizationDataTable();
            base.Tables.Add(this.tableOptimization);
            // Constraints is the parent of five plural tables: GroupDefinitions, WeightsBounds,
            // PortfolioConstraints, AssetConstraints and GroupConstraints.
            this.tableConstraints = new ConstraintsDataTable();
            base.Tables.Add(this.tableConstraints);
            this.tableGroupDefinitions = new GroupDefinitionsDataTable();
            base.Tables.Add(this.tableGroupDefinitions);
            this.tableGroupDefinition = new GroupDefinitionDataTable();
            base.Tables.Add(this.tableGroupDefinition);
            // AssetScalar is a leaf reached as Workspace, Scenario, Optimization, Constraints,
            // GroupDefinitions, GroupDefinition, AssetScalar, which is seven tables deep.
            this.tableAssetScalar = new AssetScalarDataTable();
            base.Tables.Add(this.tableAssetScalar);
            this.tableWeightsBounds = new WeightsBoundsDataTable();
            base.Tables.Add(this.tableWeightsBounds);
            this.tableWBConstraint = new WBConstraintDataTable();
            base.Tables.Add(this.tableWBConstraint);
            this.tablePortfolioConstraints = new PortfolioConstraintsDataTable();
            base.Tables.Add(this.tablePortfolioConstraints);
            this.tablePortfolioConstraint = new PortfolioConstraintDataTable();
            base.Tables.Add(this.tablePortfolioConstraint);
            this.tableAssetConstraints = new AssetConstraintsDataTable();
            base.Tables.Add(this.tableAssetConstraints);
            this.tableAssetConstraint = new AssetConstraintDataTable();
            base.Tables.Add(this.tableAssetConstraint);
            this.tableGroupConstraints = new GroupConstraintsDataTable();
            base.Tables.Add(this.tableGroupConstraints);
            this.tableGroupConstraint = new GroupConstraintDataTable();
            base.Tables.Add(this.tableGroupConstraint);
            // Group is the leaf of the GroupConstraints chain and, like AssetScalar, sits seven
            // tables below and including Workspace.
            this.tableGroup = new GroupDataTable();
            base.Tables.Add(this.tableGroup);
            // The optimal portfolio chain mirrors the current portfolio chain but hangs from
            // Optimization rather than from Scenario.
            this.tableOptimalPortfolios = new OptimalPortfoliosDataTable();
            base.Tables.Add(this.tableOptimalPortfolios);
            this.tableOptimalPortfolio = new OptimalPortfolioDataTable();
            base.Tables.Add(this.tableOptimalPortfolio);
            this.tableOPortfolioInstruments = new OPortfolioInstrumentsDataTable();
            base.Tables.Add(this.tableOPortfolioInstruments);
            this.tableOPortfolioInstrument = new OPortfolioInstrumentDataTable();
            base.Tables.Add(this.tableOPortfolioInstrument);
            // PortfolioAnalysis through ReportsAnalysis, six tables in all, are direct Scenario
            // children with no children of their own.
            this.tablePortfolioAnalysis = new PortfolioAnalysisDataTable();
            base.Tables.Add(this.tablePortfolioAnalysis);
            this.tableHigherMomentPortfolioAnalysis = new HigherMomentPortfolioAnalysisDataTable();
            base.Tables.Add(this.tableHigherMomentPortfolioAnalysis);
            this.tablePortfolioLevelRiskAnalysis = new PortfolioLevelRiskAnalysisDataTable();
            base.Tables.Add(this.tablePortfolioLevelRiskAnalysis);
            this.tableAssetLevelRiskAnalysis = new AssetLevelRiskAnalysisDataTable();
            base.Tables.Add(this.tableAssetLevelRiskAnalysis);
            this.tableSimulationAnalysis = new SimulationAnalysisDataTable();
            base.Tables.Add(this.tableSimulationAnalysis);
            this.tableReportsAnalysis = new ReportsAnalysisDataTable();
            base.Tables.Add(this.tableReportsAnalysis);
            // CashFlowAnalysis is a Scenario child with one child table, CashFlows.
            this.tableCashFlowAnalysis = new CashFlowAnalysisDataTable();
            base.Tables.Add(this.tableCashFlowAnalysis);
            this.tableCashFlows = new CashFlowsDataTable();
            base.Tables.Add(this.tableCashFlows);
            // Taxes and InstrumentTax form a two-table branch under Scenario.
            this.tableTaxes = new TaxesDataTable();
            base.Tables.Add(this.tableTaxes);
            this.tableInstrumentTax = new InstrumentTaxDataTable();
            base.Tables.Add(this.tableInstrumentTax);
            // CustomReportSettings has two child tables: CustomReportVariables, which has
            // CustomReportVariable below it, and ReportSections, which has ReportSection below it.
            this.tableCustomReportSettings = new CustomReportSettingsDataTable();
            base.Tables.Add(this.tableCustomReportSettings);
            this.tableCustomReportVariables = new CustomReportVariablesDataTable();
            base.Tables.Add(this.tableCustomReportVariables);
            this.tableCustomReportVariable = new CustomReportVariableDataTable();
            base.Tables.Add(this.tableCustomReportVariable);
            this.tableReportSections = new ReportSectionsDataTable();
            base.Tables.Add(this.tableReportSections);
            // ReportSection is the fiftieth and last table; after this point every table exists
            // and belongs to the set.
            this.tableReportSection = new ReportSectionDataTable();
            base.Tables.Add(this.tableReportSection);
            // These three locals are reassigned for each of the forty-nine constraints. Each block
            // follows the same steps: pick the parent key column, pick the child column, name the
            // constraint, attach it, then set its rules.
            System.Data.ForeignKeyConstraint fkc;
            global::System.Data.DataColumn[] parentColumns;
            global::System.Data.DataColumn[] childColumns;
            // Every block allocates new one-element arrays, so every constraint joins exactly one
            // parent column to one child column.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableWorkspace.Workspace_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableScenario.Workspace_IdColumn;
            // Each constraint name matches the name of the DataRelation created over the same two
            // columns further down.
            fkc = new System.Data.ForeignKeyConstraint("Workspace_Scenario", parentColumns, childColumns);
            // The constraint goes into the child table's collection, because the child's values
            // are the ones checked against the parent. A child row with a null Workspace_Id passes
            // the check. A non-null value with no matching Workspace row is rejected while
            // EnforceConstraints is true.
            this.tableScenario.Constraints.Add(fkc);
            // With no accept/reject rule, calling AcceptChanges or RejectChanges on a Workspace
            // row is not carried down to its Scenario rows, so each table's pending changes are
            // settled on their own. The rules are set after Add, which is enough because they are
            // read whenever a parent row later changes and no rows exist yet.
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            // Deleting a parent row deletes its matching child rows. Because every table descends
            // from Workspace, deleting one Workspace row removes that row's whole subtree, down to
            // the seventh level such as Group or AssetScalar.
            fkc.DeleteRule = System.Data.Rule.Cascade;
            // Changing a parent key rewrites the matching child keys. For example, if a Workspace
            // row's Workspace_Id goes from 3 to 7, every Scenario row holding 3 in Workspace_Id is
            // changed to 7, so the link survives the edit.
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // First of the thirteen constraints keyed on Scenario_Id. Each of them makes a
            // Scenario delete or key change reach one more branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableInstruments.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_Instruments", parentColumns, childColumns);
            this.tableInstruments.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links each Instrument row to its Instruments container row through Instruments_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableInstruments.Instruments_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableInstrument.Instruments_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Instruments_Instrument", parentColumns, childColumns);
            this.tableInstrument.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Instrument_Id is the parent key of two constraints, this one and
            // Instrument_RiskEstimations. Deleting an Instrument row therefore clears both
            // estimation branches.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableInstrument.Instrument_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableReturnEstimations.Instrument_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Instrument_ReturnEstimations", parentColumns, childColumns);
            this.tableReturnEstimations.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Completes a cascade path six tables long. Deleting a Scenario row removes its
            // Instruments rows, their Instrument rows, their ReturnEstimations rows and finally
            // their ReturnEstimation rows.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableReturnEstimations.ReturnEstimations_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableReturnEstimation.ReturnEstimations_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("ReturnEstimations_ReturnEstimation", parentColumns, childColumns);
            this.tableReturnEstimation.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Uses the same parent column as Instrument_ReturnEstimations, so one Instrument key
            // change updates both branches.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableInstrument.Instrument_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableRiskEstimations.Instrument_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Instrument_RiskEstimations", parentColumns, childColumns);
            this.tableRiskEstimations.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links RiskEstimation rows to their RiskEstimations container through
            // RiskEstimations_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableRiskEstimations.RiskEstimations_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableRiskEstimation.RiskEstimations_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("RiskEstimations_RiskEstimation", parentColumns, childColumns);
            this.tableRiskEstimation.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // The parent here is the Instruments container, not a single Instrument row. Deleting
            // one Instrument row leaves CorrelationEstimations and Correlation rows untouched;
            // only deleting the Instruments row removes them.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableInstruments.Instruments_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCorrelationEstimations.Instruments_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Instruments_CorrelationEstimations", parentColumns, childColumns);
            this.tableCorrelationEstimations.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links Correlation rows to their CorrelationEstimations container through
            // CorrelationEstimations_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCorrelationEstimations.CorrelationEstimations_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCorrelation.CorrelationEstimations_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CorrelationEstimations_Correlation", parentColumns, childColumns);
            this.tableCorrelation.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Second Scenario_Id constraint; it starts the three-table current portfolio chain.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCurrentPortfolio.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_CurrentPortfolio", parentColumns, childColumns);
            this.tableCurrentPortfolio.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links the current portfolio's container of instrument rows to CurrentPortfolio
            // through CurrentPortfolio_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCurrentPortfolio.CurrentPortfolio_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCPortfolioInstruments.CurrentPortfolio_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CurrentPortfolio_CPortfolioInstruments", parentColumns, childColumns);
            this.tableCPortfolioInstruments.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // End of the current portfolio chain; deleting a CurrentPortfolio row removes its
            // CPortfolioInstruments rows and then their CPortfolioInstrument rows.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCPortfolioInstruments.CPortfolioInstruments_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCPortfolioInstrument.CPortfolioInstruments_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CPortfolioInstruments_CPortfolioInstrument", parentColumns, childColumns);
            this.tableCPortfolioInstrument.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Third Scenario_Id constraint; it starts the benchmark branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableBenchmarks.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_Benchmarks", parentColumns, childColumns);
            this.tableBenchmarks.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links each Benchmark row to its Benchmarks container.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableBenchmarks.Benchmarks_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableBenchmark.Benchmarks_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Benchmarks_Benchmark", parentColumns, childColumns);
            this.tableBenchmark.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Here instrument rows hang from each single Benchmark row, not from the Benchmarks
            // container. Each benchmark therefore owns its own set, and deleting one Benchmark row
            // removes only that benchmark's instrument rows.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableBenchmark.Benchmark_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableBPortfolioInstruments.Benchmark_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Benchmark_BPortfolioInstruments", parentColumns, childColumns);
            this.tableBPortfolioInstruments.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // End of the benchmark chain; deleting a Benchmarks row cascades three levels down, to
            // BPortfolioInstrument.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableBPortfolioInstruments.BPortfolioInstruments_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableBPortfolioInstrument.BPortfolioInstruments_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("BPortfolioInstruments_BPortfolioInstrument", parentColumns, childColumns);
            this.tableBPortfolioInstrument.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Fourth Scenario_Id constraint; Optimization is the root of both the constraint
            // definitions and the optimal portfolio results.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableOptimization.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_Optimization", parentColumns, childColumns);
            this.tableOptimization.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Optimization_Id is the parent key of two constraints, this one and
            // Optimization_OptimalPortfolios. Deleting an Optimization row therefore clears
            // constraint settings and result portfolios together.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableOptimization.Optimization_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableConstraints.Optimization_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Optimization_Constraints", parentColumns, childColumns);
            this.tableConstraints.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // First of five constraints keyed on Constraints_Id. A Constraints delete or key
            // change reaches every one of those branches.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableConstraints.Constraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableGroupDefinitions.Constraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Constraints_GroupDefinitions", parentColumns, childColumns);
            this.tableGroupDefinitions.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links each GroupDefinition row to its GroupDefinitions container.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableGroupDefinitions.GroupDefinitions_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableGroupDefinition.GroupDefinitions_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("GroupDefinitions_GroupDefinition", parentColumns, childColumns);
            this.tableGroupDefinition.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Ends one of the deepest cascade paths. Deleting an Optimization row removes
            // Constraints, then GroupDefinitions, GroupDefinition and finally AssetScalar rows,
            // four levels below it.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableGroupDefinition.GroupDefinition_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableAssetScalar.GroupDefinition_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("GroupDefinition_AssetScalar", parentColumns, childColumns);
            this.tableAssetScalar.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Second Constraints_Id constraint, for the WeightsBounds branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableConstraints.Constraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableWeightsBounds.Constraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Constraints_WeightsBounds", parentColumns, childColumns);
            this.tableWeightsBounds.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links WBConstraint rows to their WeightsBounds container through WeightsBounds_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableWeightsBounds.WeightsBounds_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableWBConstraint.WeightsBounds_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("WeightsBounds_WBConstraint", parentColumns, childColumns);
            this.tableWBConstraint.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Third Constraints_Id constraint, for the PortfolioConstraints branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableConstraints.Constraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tablePortfolioConstraints.Constraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Constraints_PortfolioConstraints", parentColumns, childColumns);
            this.tablePortfolioConstraints.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links PortfolioConstraint rows to their PortfolioConstraints container.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tablePortfolioConstraints.PortfolioConstraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tablePortfolioConstraint.PortfolioConstraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("PortfolioConstraints_PortfolioConstraint", parentColumns, childColumns);
            this.tablePortfolioConstraint.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Fourth Constraints_Id constraint, for the AssetConstraints branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableConstraints.Constraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableAssetConstraints.Constraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Constraints_AssetConstraints", parentColumns, childColumns);
            this.tableAssetConstraints.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links AssetConstraint rows to their AssetConstraints container.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableAssetConstraints.AssetConstraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableAssetConstraint.AssetConstraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("AssetConstraints_AssetConstraint", parentColumns, childColumns);
            this.tableAssetConstraint.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Fifth and last Constraints_Id constraint, for the GroupConstraints branch, the only
            // branch under Constraints that goes two levels further.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableConstraints.Constraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableGroupConstraints.Constraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Constraints_GroupConstraints", parentColumns, childColumns);
            this.tableGroupConstraints.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableGroupConstraints.GroupConstraints_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableGroupConstraint.GroupConstraints_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("GroupConstraints_GroupConstraint", parentColumns, childColumns);
            this.tableGroupConstraint.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Group hangs from each single GroupConstraint row. A GroupConstraint_Id change is
            // copied to its Group rows, and the chain Workspace, Scenario, Optimization,
            // Constraints, GroupConstraints, GroupConstraint, Group spans seven tables.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableGroupConstraint.GroupConstraint_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableGroup.GroupConstraint_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("GroupConstraint_Group", parentColumns, childColumns);
            this.tableGroup.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Second child constraint of Optimization, sharing Optimization_Id with
            // Optimization_Constraints.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableOptimization.Optimization_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableOptimalPortfolios.Optimization_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Optimization_OptimalPortfolios", parentColumns, childColumns);
            this.tableOptimalPortfolios.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links each OptimalPortfolio row to its OptimalPortfolios container.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableOptimalPortfolios.OptimalPortfolios_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableOptimalPortfolio.OptimalPortfolios_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("OptimalPortfolios_OptimalPortfolio", parentColumns, childColumns);
            this.tableOptimalPortfolio.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Instrument rows hang from each single OptimalPortfolio row. Each result portfolio
            // therefore owns its own holdings, as each Benchmark does.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableOptimalPortfolio.OptimalPortfolio_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableOPortfolioInstruments.OptimalPortfolio_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("OptimalPortfolio_OPortfolioInstruments", parentColumns, childColumns);
            this.tableOPortfolioInstruments.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // End of the optimal portfolio chain, which is seven tables deep counting from
            // Workspace.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableOPortfolioInstruments.OPortfolioInstruments_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableOPortfolioInstrument.OPortfolioInstruments_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("OPortfolioInstruments_OPortfolioInstrument", parentColumns, childColumns);
            this.tableOPortfolioInstrument.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Fifth Scenario_Id constraint. PortfolioAnalysis and the next five analysis tables
            // are leaves, so deleting a Scenario row removes their rows with no further cascade.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tablePortfolioAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_PortfolioAnalysis", parentColumns, childColumns);
            this.tablePortfolioAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Sixth Scenario_Id constraint; HigherMomentPortfolioAnalysis is a leaf.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableHigherMomentPortfolioAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_HigherMomentPortfolioAnalysis", parentColumns, childColumns);
            this.tableHigherMomentPortfolioAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Seventh Scenario_Id constraint; PortfolioLevelRiskAnalysis is a leaf.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tablePortfolioLevelRiskAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_PortfolioLevelRiskAnalysis", parentColumns, childColumns);
            this.tablePortfolioLevelRiskAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Eighth Scenario_Id constraint; AssetLevelRiskAnalysis is a leaf.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableAssetLevelRiskAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_AssetLevelRiskAnalysis", parentColumns, childColumns);
            this.tableAssetLevelRiskAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Ninth Scenario_Id constraint; SimulationAnalysis is a leaf.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableSimulationAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_SimulationAnalysis", parentColumns, childColumns);
            this.tableSimulationAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Tenth Scenario_Id constraint; ReportsAnalysis is a leaf.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableReportsAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_ReportsAnalysis", parentColumns, childColumns);
            this.tableReportsAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Eleventh Scenario_Id constraint; unlike the six before it, CashFlowAnalysis has a
            // child table.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCashFlowAnalysis.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_CashFlowAnalysis", parentColumns, childColumns);
            this.tableCashFlowAnalysis.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links CashFlows rows to their CashFlowAnalysis row through CashFlowAnalysis_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCashFlowAnalysis.CashFlowAnalysis_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCashFlows.CashFlowAnalysis_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CashFlowAnalysis_CashFlows", parentColumns, childColumns);
            this.tableCashFlows.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Twelfth Scenario_Id constraint, for the tax branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableTaxes.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_Taxes", parentColumns, childColumns);
            this.tableTaxes.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links InstrumentTax rows to their Taxes row through Taxes_Id.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableTaxes.Taxes_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableInstrumentTax.Taxes_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Taxes_InstrumentTax", parentColumns, childColumns);
            this.tableInstrumentTax.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Thirteenth and last Scenario_Id constraint. CustomReportSettings is the parent of
            // two branches below.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableScenario.Scenario_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCustomReportSettings.Scenario_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("Scenario_CustomReportSettings", parentColumns, childColumns);
            this.tableCustomReportSettings.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // First of two constraints keyed on CustomReportSettings_Id; the other leads to
            // ReportSections.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCustomReportSettings.CustomReportSettings_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCustomReportVariables.CustomReportSettings_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CustomReportSettings_CustomReportVariables", parentColumns, childColumns);
            this.tableCustomReportVariables.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Links CustomReportVariable rows to their CustomReportVariables container.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCustomReportVariables.CustomReportVariables_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableCustomReportVariable.CustomReportVariables_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CustomReportVariables_CustomReportVariable", parentColumns, childColumns);
            this.tableCustomReportVariable.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Second CustomReportSettings_Id constraint; deleting a settings row clears both the
            // variables branch and the sections branch.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableCustomReportSettings.CustomReportSettings_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableReportSections.CustomReportSettings_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("CustomReportSettings_ReportSections", parentColumns, childColumns);
            this.tableReportSections.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // Forty-ninth and last constraint. Every table but Workspace now has exactly one
            // parent, so the constraints form one tree.
            parentColumns = new System.Data.DataColumn[1];
            parentColumns[0] = this.tableReportSections.ReportSections_IdColumn;
            childColumns = new System.Data.DataColumn[1];
            childColumns[0] = this.tableReportSection.ReportSections_IdColumn;
            fkc = new System.Data.ForeignKeyConstraint("ReportSections_ReportSection", parentColumns, childColumns);
            this.tableReportSection.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // The final false argument stops the relation from creating key constraints of its
            // own; the foreign keys above already join this same column pair with cascade rules.
            // Relations are added in a different order from the constraints, starting with leaf
            // pairs and ending with Workspace_Scenario.
            this.relationReturnEstimations_ReturnEstimation = new global::System.Data.DataRelation("ReturnEstimations_ReturnEstimation", new global::System.Data.DataColumn[] {
                        this.tableReturnEstimations.ReturnEstimations_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReturnEstimation.ReturnEstimations_IdColumn}, false);
            // A nested relation writes each child row's XML element inside its parent row's
            // element instead of as a sibling of it. A table may be the child of only one nested
            // relation, and the schema keeps this rule because each table is the child of exactly
            // one relation.
            this.relationReturnEstimations_ReturnEstimation.Nested = true;
            // Relations.Add accepts the relation only because both tables already belong to this
            // set. The field and the Relations entry refer to the same object.
            base.Relations.Add(this.relationReturnEstimations_ReturnEstimation);
            this.relationRiskEstimations_RiskEstimation = new global::System.Data.DataRelation("RiskEstimations_RiskEstimation", new global::System.Data.DataColumn[] {
                        this.tableRiskEstimations.RiskEstimations_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRiskEstimation.RiskEstimations_IdColumn}, false);
            this.relationRiskEstimations_RiskEstimation.Nested = true;
            base.Relations.Add(this.relationRiskEstimations_RiskEstimation);
            // With this relation a ReturnEstimations element is written inside its Instrument
            // element, which is in turn written inside its Instruments element by the
            // Instruments_Instrument relation below.
            this.relationInstrument_ReturnEstimations = new global::System.Data.DataRelation("Instrument_ReturnEstimations", new global::System.Data.DataColumn[] {
                        this.tableInstrument.Instrument_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReturnEstimations.Instrument_IdColumn}, false);
            this.relationInstrument_ReturnEstimations.Nested = true;
            base.Relations.Add(this.relationInstrument_ReturnEstimations);
            // Instrument is the parent of two nested relations, so an Instrument element can hold
            // both ReturnEstimations and RiskEstimations elements.
            this.relationInstrument_RiskEstimations = new global::System.Data.DataRelation("Instrument_RiskEstimations", new global::System.Data.DataColumn[] {
                        this.tableInstrument.Instrument_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRiskEstimations.Instrument_IdColumn}, false);
            this.relationInstrument_RiskEstimations.Nested = true;
            base.Relations.Add(this.relationInstrument_RiskEstimations);
            // Nests Correlation elements inside their CorrelationEstimations element, over the
            // column pair of the CorrelationEstimations_Correlation constraint.
            this.relationCorrelationEstimations_Correlation = new global::System.Data.DataRelation("CorrelationEstimations_Correlation", new global::System.Data.DataColumn[] {
                        this.tableCorrelationEstimations.CorrelationEstimations_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCorrelation.CorrelationEstimations_IdColumn}, false);
            this.relationCorrelationEstimations_Correlation.Nested = true;
            base.Relations.Add(this.relationCorrelationEstimations_Correlation);
            // An Instruments row's child Instrument rows through this relation are those whose
            // Instruments_Id equals the Instruments row's own value. For example, an Instruments
            // row with Instruments_Id 2 has as children every Instrument row holding 2.
            this.relationInstruments_Instrument = new global::System.Data.DataRelation("Instruments_Instrument", new global::System.Data.DataColumn[] {
                        this.tableInstruments.Instruments_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableInstrument.Instruments_IdColumn}, false);
            this.relationInstruments_Instrument.Nested = true;
            base.Relations.Add(this.relationInstruments_Instrument);
            // Nests CorrelationEstimations inside Instruments, next to the Instrument elements,
            // not inside any single Instrument.
            this.relationInstruments_CorrelationEstimations = new global::System.Data.DataRelation("Instruments_CorrelationEstimations", new global::System.Data.DataColumn[] {
                        this.tableInstruments.Instruments_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCorrelationEstimations.Instruments_IdColumn}, false);
            this.relationInstruments_CorrelationEstimations.Nested = true;
            base.Relations.Add(this.relationInstruments_CorrelationEstimations);
            // Nests CPortfolioInstrument elements inside their CPortfolioInstruments container.
            this.relationCPortfolioInstruments_CPortfolioInstrument = new global::System.Data.DataRelation("CPortfolioInstruments_CPortfolioInstrument", new global::System.Data.DataColumn[] {
                        this.tableCPortfolioInstruments.CPortfolioInstruments_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPortfolioInstrument.CPortfolioInstruments_IdColumn}, false);
            this.relationCPortfolioInstruments_CPortfolioInstrument.Nested = true;
            base.Relations.Add(this.relationCPortfolioInstruments_CPortfolioInstrument);
            // Nests the current portfolio's instrument container inside CurrentPortfolio;
            // Scenario_CurrentPortfolio below places CurrentPortfolio inside Scenario.
            this.relationCurrentPortfolio_CPortfolioInstruments = new global::System.Data.DataRelation("CurrentPortfolio_CPortfolioInstruments", new global::System.Data.DataColumn[] {
                        this.tableCurrentPortfolio.CurrentPortfolio_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCPortfolioInstruments.CurrentPortfolio_IdColumn}, false);
            this.relationCurrentPortfolio_CPortfolioInstruments.Nested = true;
            base.Relations.Add(this.relationCurrentPortfolio_CPortfolioInstruments);
            // Nests BPortfolioInstrument elements inside their BPortfolioInstruments container.
            this.relationBPortfolioInstruments_BPortfolioInstrument = new global::System.Data.DataRelation("BPortfolioInstruments_BPortfolioInstrument", new global::System.Data.DataColumn[] {
                        this.tableBPortfolioInstruments.BPortfolioInstruments_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableBPortfolioInstrument.BPortfolioInstruments_IdColumn}, false);
            this.relationBPortfolioInstruments_BPortfolioInstrument.Nested = true;
            base.Relations.Add(this.relationBPortfolioInstruments_BPortfolioInstrument);
            // Nests each benchmark's instrument container inside that Benchmark element, matching
            // the Benchmark_BPortfolioInstruments constraint.
            this.relationBenchmark_BPortfolioInstruments = new global::System.Data.DataRelation("Benchmark_BPortfolioInstruments", new global::System.Data.DataColumn[] {
                        this.tableBenchmark.Benchmark_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableBPortfolioInstruments.Benchmark_IdColumn}, false);
            this.relationBenchmark_BPortfolioInstruments.Nested = true;
            base.Relations.Add(this.relationBenchmark_BPortfolioInstruments);
            // Nests Benchmark elements inside Benchmarks, completing the benchmark branch apart
            // from its link to Scenario.
            this.relationBenchmarks_Benchmark = new global::System.Data.DataRelation("Benchmarks_Benchmark", new global::System.Data.DataColumn[] {
                        this.tableBenchmarks.Benchmarks_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableBenchmark.Benchmarks_IdColumn}, false);
            this.relationBenchmarks_Benchmark.Nested = true;
            base.Relations.Add(this.relationBenchmarks_Benchmark);
            // Nests AssetScalar, one of the deepest leaves, inside GroupDefinition.
            this.relationGroupDefinition_AssetScalar = new global::System.Data.DataRelation("GroupDefinition_AssetScalar", new global::System.Data.DataColumn[] {
                        this.tableGroupDefinition.GroupDefinition_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableAssetScalar.GroupDefinition_IdColumn}, false);
            this.relationGroupDefinition_AssetScalar.Nested = true;
            base.Relations.Add(this.relationGroupDefinition_AssetScalar);
            // Nests GroupDefinition elements inside their GroupDefinitions container.
            this.relationGroupDefinitions_GroupDefinition = new global::System.Data.DataRelation("GroupDefinitions_GroupDefinition", new global::System.Data.DataColumn[] {
                        this.tableGroupDefinitions.GroupDefinitions_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupDefinition.GroupDefinitions_IdColumn}, false);
            this.relationGroupDefinitions_GroupDefinition.Nested = true;
            base.Relations.Add(this.relationGroupDefinitions_GroupDefinition);
            // Nests WBConstraint elements inside their WeightsBounds container.
            this.relationWeightsBounds_WBConstraint = new global::System.Data.DataRelation("WeightsBounds_WBConstraint", new global::System.Data.DataColumn[] {
                        this.tableWeightsBounds.WeightsBounds_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableWBConstraint.WeightsBounds_IdColumn}, false);
            this.relationWeightsBounds_WBConstraint.Nested = true;
            base.Relations.Add(this.relationWeightsBounds_WBConstraint);
            // Nests PortfolioConstraint elements inside their PortfolioConstraints container.
            this.relationPortfolioConstraints_PortfolioConstraint = new global::System.Data.DataRelation("PortfolioConstraints_PortfolioConstraint", new global::System.Data.DataColumn[] {
                        this.tablePortfolioConstraints.PortfolioConstraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePortfolioConstraint.PortfolioConstraints_IdColumn}, false);
            this.relationPortfolioConstraints_PortfolioConstraint.Nested = true;
            base.Relations.Add(this.relationPortfolioConstraints_PortfolioConstraint);
            // Nests AssetConstraint elements inside their AssetConstraints container.
            this.relationAssetConstraints_AssetConstraint = new global::System.Data.DataRelation("AssetConstraints_AssetConstraint", new global::System.Data.DataColumn[] {
                        this.tableAssetConstraints.AssetConstraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableAssetConstraint.AssetConstraints_IdColumn}, false);
            this.relationAssetConstraints_AssetConstraint.Nested = true;
            base.Relations.Add(this.relationAssetConstraints_AssetConstraint);
            // Nests Group elements inside their GroupConstraint, the innermost level of the group
            // constraint branch.
            this.relationGroupConstraint_Group = new global::System.Data.DataRelation("GroupConstraint_Group", new global::System.Data.DataColumn[] {
                        this.tableGroupConstraint.GroupConstraint_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroup.GroupConstraint_IdColumn}, false);
            this.relationGroupConstraint_Group.Nested = true;
            base.Relations.Add(this.relationGroupConstraint_Group);
            // Nests GroupConstraint elements inside their GroupConstraints container.
            this.relationGroupConstraints_GroupConstraint = new global::System.Data.DataRelation("GroupConstraints_GroupConstraint", new global::System.Data.DataColumn[] {
                        this.tableGroupConstraints.GroupConstraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupConstraint.GroupConstraints_IdColumn}, false);
            this.relationGroupConstraints_GroupConstraint.Nested = true;
            base.Relations.Add(this.relationGroupConstraints_GroupConstraint);
            // First of five nested relations keyed on Constraints_Id. A Constraints element can
            // hold all five plural containers: GroupDefinitions, WeightsBounds,
            // PortfolioConstraints, AssetConstraints and GroupConstraints.
            this.relationConstraints_GroupDefinitions = new global::System.Data.DataRelation("Constraints_GroupDefinitions", new global::System.Data.DataColumn[] {
                        this.tableConstraints.Constraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupDefinitions.Constraints_IdColumn}, false);
            this.relationConstraints_GroupDefinitions.Nested = true;
            base.Relations.Add(this.relationConstraints_GroupDefinitions);
            // Second Constraints_Id relation, nesting WeightsBounds.
            this.relationConstraints_WeightsBounds = new global::System.Data.DataRelation("Constraints_WeightsBounds", new global::System.Data.DataColumn[] {
                        this.tableConstraints.Constraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableWeightsBounds.Constraints_IdColumn}, false);
            this.relationConstraints_WeightsBounds.Nested = true;
            base.Relations.Add(this.relationConstraints_WeightsBounds);
            // Third Constraints_Id relation, nesting PortfolioConstraints.
            this.relationConstraints_PortfolioConstraints = new global::System.Data.DataRelation("Constraints_PortfolioConstraints", new global::System.Data.DataColumn[] {
                        this.tableConstraints.Constraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePortfolioConstraints.Constraints_IdColumn}, false);
            this.relationConstraints_PortfolioConstraints.Nested = true;
            base.Relations.Add(this.relationConstraints_PortfolioConstraints);
            // Fourth Constraints_Id relation, nesting AssetConstraints.
            this.relationConstraints_AssetConstraints = new global::System.Data.DataRelation("Constraints_AssetConstraints", new global::System.Data.DataColumn[] {
                        this.tableConstraints.Constraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableAssetConstraints.Constraints_IdColumn}, false);
            this.relationConstraints_AssetConstraints.Nested = true;
            base.Relations.Add(this.relationConstraints_AssetConstraints);
            // Fifth Constraints_Id relation, nesting GroupConstraints; Constraints is the parent
            // of more nested relations than any table except Scenario.
            this.relationConstraints_GroupConstraints = new global::System.Data.DataRelation("Constraints_GroupConstraints", new global::System.Data.DataColumn[] {
                        this.tableConstraints.Constraints_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableGroupConstraints.Constraints_IdColumn}, false);
            this.relationConstraints_GroupConstraints.Nested = true;
            base.Relations.Add(this.relationConstraints_GroupConstraints);
            // Nests OPortfolioInstrument elements inside their OPortfolioInstruments container.
            this.relationOPortfolioInstruments_OPortfolioInstrument = new global::System.Data.DataRelation("OPortfolioInstruments_OPortfolioInstrument", new global::System.Data.DataColumn[] {
                        this.tableOPortfolioInstruments.OPortfolioInstruments_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableOPortfolioInstrument.OPortfolioInstruments_IdColumn}, false);
            this.relationOPortfolioInstruments_OPortfolioInstrument.Nested = true;
            base.Relations.Add(this.relationOPortfolioInstruments_OPortfolioInstrument);
            // Nests each result portfolio's instrument container inside its OptimalPortfolio
            // element.
            this.relationOptimalPortfolio_OPortfolioInstruments = new global::System.Data.DataRelation("OptimalPortfolio_OPortfolioInstruments", new global::System.Data.DataColumn[] {
                        this.tableOptimalPortfolio.OptimalPortfolio_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableOPortfolioInstruments.OptimalPortfolio_IdColumn}, false);
            this.relationOptimalPortfolio_OPortfolioInstruments.Nested = true;
            base.Relations.Add(this.relationOptimalPortfolio_OPortfolioInstruments);
            // Nests OptimalPortfolio elements inside OptimalPortfolios.
            this.relationOptimalPortfolios_OptimalPortfolio = new global::System.Data.DataRelation("OptimalPortfolios_OptimalPortfolio", new global::System.Data.DataColumn[] {
                        this.tableOptimalPortfolios.OptimalPortfolios_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableOptimalPortfolio.OptimalPortfolios_IdColumn}, false);
            this.relationOptimalPortfolios_OptimalPortfolio.Nested = true;
            base.Relations.Add(this.relationOptimalPortfolios_OptimalPortfolio);
            // Nests Constraints inside Optimization; together with the next relation, an
            // Optimization element holds both its constraint settings and its result portfolios.
            this.relationOptimization_Constraints = new global::System.Data.DataRelation("Optimization_Constraints", new global::System.Data.DataColumn[] {
                        this.tableOptimization.Optimization_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableConstraints.Optimization_IdColumn}, false);
            this.relationOptimization_Constraints.Nested = true;
            base.Relations.Add(this.relationOptimization_Constraints);
            // Second nested relation keyed on Optimization_Id, for OptimalPortfolios.
            this.relationOptimization_OptimalPortfolios = new global::System.Data.DataRelation("Optimization_OptimalPortfolios", new global::System.Data.DataColumn[] {
                        this.tableOptimization.Optimization_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableOptimalPortfolios.Optimization_IdColumn}, false);
            this.relationOptimization_OptimalPortfolios.Nested = true;
            base.Relations.Add(this.relationOptimization_OptimalPortfolios);
            // Nests CashFlows elements inside CashFlowAnalysis.
            this.relationCashFlowAnalysis_CashFlows = new global::System.Data.DataRelation("CashFlowAnalysis_CashFlows", new global::System.Data.DataColumn[] {
                        this.tableCashFlowAnalysis.CashFlowAnalysis_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCashFlows.CashFlowAnalysis_IdColumn}, false);
            this.relationCashFlowAnalysis_CashFlows.Nested = true;
            base.Relations.Add(this.relationCashFlowAnalysis_CashFlows);
            // Nests InstrumentTax elements inside Taxes.
            this.relationTaxes_InstrumentTax = new global::System.Data.DataRelation("Taxes_InstrumentTax", new global::System.Data.DataColumn[] {
                        this.tableTaxes.Taxes_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableInstrumentTax.Taxes_IdColumn}, false);
            this.relationTaxes_InstrumentTax.Nested = true;
            base.Relations.Add(this.relationTaxes_InstrumentTax);
            // Nests CustomReportVariable elements inside their CustomReportVariables container.
            this.relationCustomReportVariables_CustomReportVariable = new global::System.Data.DataRelation("CustomReportVariables_CustomReportVariable", new global::System.Data.DataColumn[] {
                        this.tableCustomReportVariables.CustomReportVariables_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCustomReportVariable.CustomReportVariables_IdColumn}, false);
            this.relationCustomReportVariables_CustomReportVariable.Nested = true;
            base.Relations.Add(this.relationCustomReportVariables_CustomReportVariable);
            // Nests ReportSection elements inside their ReportSections container.
            this.relationReportSections_ReportSection = new global::System.Data.DataRelation("ReportSections_ReportSection", new global::System.Data.DataColumn[] {
                        this.tableReportSections.ReportSections_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReportSection.ReportSections_IdColumn}, false);
            this.relationReportSections_ReportSection.Nested = true;
            base.Relations.Add(this.relationReportSections_ReportSection);
            // First of two nested relations keyed on CustomReportSettings_Id, for
            // CustomReportVariables.
            this.relationCustomReportSettings_CustomReportVariables = new global::System.Data.DataRelation("CustomReportSettings_CustomReportVariables", new global::System.Data.DataColumn[] {
                        this.tableCustomReportSettings.CustomReportSettings_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCustomReportVariables.CustomReportSettings_IdColumn}, false);
            this.relationCustomReportSettings_CustomReportVariables.Nested = true;
            base.Relations.Add(this.relationCustomReportSettings_CustomReportVariables);
            // Second CustomReportSettings_Id relation, for ReportSections; a settings element
            // holds both containers.
            this.relationCustomReportSettings_ReportSections = new global::System.Data.DataRelation("CustomReportSettings_ReportSections", new global::System.Data.DataColumn[] {
                        this.tableCustomReportSettings.CustomReportSettings_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReportSections.CustomReportSettings_IdColumn}, false);
            this.relationCustomReportSettings_ReportSections.Nested = true;
            base.Relations.Add(this.relationCustomReportSettings_ReportSections);
            // First of thirteen nested relations keyed on Scenario_Id, matching the thirteen
            // Scenario constraints one for one. A Scenario element holds every branch of the tree
            // below it.
            this.relationScenario_Instruments = new global::System.Data.DataRelation("Scenario_Instruments", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableInstruments.Scenario_IdColumn}, false);
            this.relationScenario_Instruments.Nested = true;
            base.Relations.Add(this.relationScenario_Instruments);
            // Scenario_Id relation nesting CurrentPortfolio.
            this.relationScenario_CurrentPortfolio = new global::System.Data.DataRelation("Scenario_CurrentPortfolio", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCurrentPortfolio.Scenario_IdColumn}, false);
            this.relationScenario_CurrentPortfolio.Nested = true;
            base.Relations.Add(this.relationScenario_CurrentPortfolio);
            // Scenario_Id relation nesting Benchmarks.
            this.relationScenario_Benchmarks = new global::System.Data.DataRelation("Scenario_Benchmarks", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableBenchmarks.Scenario_IdColumn}, false);
            this.relationScenario_Benchmarks.Nested = true;
            base.Relations.Add(this.relationScenario_Benchmarks);
            // Scenario_Id relation nesting Optimization, which carries the deepest sub-branches.
            this.relationScenario_Optimization = new global::System.Data.DataRelation("Scenario_Optimization", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableOptimization.Scenario_IdColumn}, false);
            this.relationScenario_Optimization.Nested = true;
            base.Relations.Add(this.relationScenario_Optimization);
            // Scenario_Id relation nesting PortfolioAnalysis, a leaf.
            this.relationScenario_PortfolioAnalysis = new global::System.Data.DataRelation("Scenario_PortfolioAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePortfolioAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_PortfolioAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_PortfolioAnalysis);
            // Scenario_Id relation nesting HigherMomentPortfolioAnalysis, a leaf.
            this.relationScenario_HigherMomentPortfolioAnalysis = new global::System.Data.DataRelation("Scenario_HigherMomentPortfolioAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableHigherMomentPortfolioAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_HigherMomentPortfolioAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_HigherMomentPortfolioAnalysis);
            // Scenario_Id relation nesting PortfolioLevelRiskAnalysis, a leaf.
            this.relationScenario_PortfolioLevelRiskAnalysis = new global::System.Data.DataRelation("Scenario_PortfolioLevelRiskAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tablePortfolioLevelRiskAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_PortfolioLevelRiskAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_PortfolioLevelRiskAnalysis);
            // Scenario_Id relation nesting AssetLevelRiskAnalysis, a leaf.
            this.relationScenario_AssetLevelRiskAnalysis = new global::System.Data.DataRelation("Scenario_AssetLevelRiskAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableAssetLevelRiskAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_AssetLevelRiskAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_AssetLevelRiskAnalysis);
            // Scenario_Id relation nesting SimulationAnalysis, a leaf.
            this.relationScenario_SimulationAnalysis = new global::System.Data.DataRelation("Scenario_SimulationAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableSimulationAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_SimulationAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_SimulationAnalysis);
            // Scenario_Id relation nesting ReportsAnalysis, a leaf.
            this.relationScenario_ReportsAnalysis = new global::System.Data.DataRelation("Scenario_ReportsAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReportsAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_ReportsAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_ReportsAnalysis);
            // Scenario_Id relation nesting CashFlowAnalysis.
            this.relationScenario_CashFlowAnalysis = new global::System.Data.DataRelation("Scenario_CashFlowAnalysis", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCashFlowAnalysis.Scenario_IdColumn}, false);
            this.relationScenario_CashFlowAnalysis.Nested = true;
            base.Relations.Add(this.relationScenario_CashFlowAnalysis);
            // Scenario_Id relation nesting Taxes.
            this.relationScenario_Taxes = new global::System.Data.DataRelation("Scenario_Taxes", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableTaxes.Scenario_IdColumn}, false);
            this.relationScenario_Taxes.Nested = true;
            base.Relations.Add(this.relationScenario_Taxes);
            // Thirteenth and last Scenario_Id relation, nesting CustomReportSettings.
            this.relationScenario_CustomReportSettings = new global::System.Data.DataRelation("Scenario_CustomReportSettings", new global::System.Data.DataColumn[] {
                        this.tableScenario.Scenario_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableCustomReportSettings.Scenario_IdColumn}, false);
            this.relationScenario_CustomReportSettings.Nested = true;
            base.Relations.Add(this.relationScenario_CustomReportSettings);
            // The root relation is added last. It places Scenario elements inside Workspace, so
            // Workspace is the only table whose elements are not nested inside another table's
            // element.
            this.relationWorkspace_Scenario = new global::System.Data.DataRelation("Workspace_Scenario", new global::System.Data.DataColumn[] {
                        this.tableWorkspace.Workspace_IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableScenario.Workspace_IdColumn}, false);
            this.relationWorkspace_Scenario.Nested = true;
            // After this Add there are forty-nine relations, one per constraint, and the schema is
            // complete. Rows can now be added from Workspace downward, each child pointing at an
            // existing parent key or left null.
            base.Relations.Add(this.relationWorkspace_Scenario);
        }
    }
}

#pragma warning restore 1591
