/*
 * Holds part of a typed DataSet, Document, whose members hand out typed table objects kept in
 * private fields and rebuild the set from XML. InitVars is the hub: it looks up each table and
 * relation by name in the base collections and stores the result in the matching field. For that
 * reason Clone and ReadXmlSerializable both call it last, after the collections have changed.
 * ReadXmlSerializable parses XML into a plain DataSet, wraps each recognised table in its typed
 * class, copies the set-level settings and merges the rows in. GetSchemaSerializable and the two
 * ShouldSerialize overrides take part in the base DataSet's XML and designer serialization.
 */
namespace CyvaNo {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Document : global::System.Data.DataSet {
        /// <summary>
        /// Browsable(false) keeps this property out of property grids.
        /// DesignerSerializationVisibility.Content makes designer serialization write the table's
        /// contents instead of assigning a new table object. The same pair of attributes sits on
        /// every table property here.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CashFlowAnalysisDataTable CashFlowAnalysis {
            // The getter does no lookup and returns the field InitVars last set. It gives null
            // when no table named "CashFlowAnalysis" was in Tables at that moment. It keeps
            // returning the old object if that table is removed later and InitVars is not called
            // again.
            get {
                return this.tableCashFlowAnalysis;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CashFlowsDataTable CashFlows {
            // Returns the field filled from Tables["CashFlows"]. After reading XML that has no
            // "CashFlows" table, ReadXmlSerializable adds no such table and this property returns
            // null, so callers must check before using it.
            get {
                return this.tableCashFlows;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public TaxesDataTable Taxes {
            // Reads the cached field, not Tables["Taxes"]. On a copy made by Clone it refers to
            // the copy's own table, because Clone runs InitVars on the copy before returning it.
            get {
                return this.tableTaxes;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public InstrumentTaxDataTable InstrumentTax {
            // The value is a typed InstrumentTaxDataTable only when the entry stored under that
            // name is of that class. InitVars casts the entry, and the cast throws
            // InvalidCastException if a plain DataTable holds the same name.
            get {
                return this.tableInstrumentTax;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CustomReportSettingsDataTable CustomReportSettings {
            // Reading XML replaces this table. ReadXmlSerializable calls Reset and then adds a new
            // CustomReportSettingsDataTable, so a reference a caller took before the read still
            // points at the old, detached table.
            get {
                return this.tableCustomReportSettings;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CustomReportVariablesDataTable CustomReportVariables {
            // Exposed as the concrete typed class so callers reach its typed members directly. The
            // same object also stays reachable as an untyped DataTable through base.Tables under
            // the name "CustomReportVariables".
            get {
                return this.tableCustomReportVariables;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CustomReportVariableDataTable CustomReportVariable {
            // This table is looked up under "CustomReportVariable", which differs from
            // "CustomReportVariables" above only by the trailing s. A lookup with the wrong
            // spelling yields the other table, or null.
            get {
                return this.tableCustomReportVariable;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ReportSectionsDataTable ReportSections {
            // Returns the table InitVars found under "ReportSections". InitVars also resolves the
            // relation named "CustomReportSettings_ReportSections", and each of these fields is
            // null when the loaded content lacks it.
            get {
                return this.tableReportSections;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ReportSectionDataTable ReportSection {
            // Reading this property costs only a field read. Callers can use it in loops instead
            // of looking the table up by name each time.
            get {
                return this.tableReportSection;
            }
        }

        /// <summary>
        /// base.Clone copies the set's structure (tables, relations and constraints) but no rows.
        /// It builds the copy with the runtime type, which is why the cast to Document succeeds.
        /// </summary>
        public override global::System.Data.DataSet Clone() {
            Document cln = ((Document)(base.Clone()));
            // Sets the copy's cached table and relation fields from the copy's own collections.
            // Without this call, the copy's typed properties would not be set from the tables it
            // now holds.
            cln.InitVars();
            return cln;
        }
        
        /// <summary>
        /// Returning false stops designer serialization from writing the Tables collection itself.
        /// Each table is already reached through its typed property, which is marked with Content
        /// visibility.
        /// </summary>
        protected override bool ShouldSerializeTables() {
            return false;
        }

        /// <summary>
        /// Relations are likewise left out of designer serialization. InitVars later finds them by
        /// name in this.Relations.
        /// </summary>
        protected override bool ShouldSerializeRelations() {
            return false;
        }

        /// <summary>
        /// Rebuilds the set from XML when it is read through the base DataSet's IXmlSerializable
        /// support. Order matters: typed tables are added first so the later Merge fills them by
        /// matching names instead of creating plain DataTables. InitVars runs last so the fields
        /// point at the new tables.
        /// </summary>
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            // Reset drops every table and relation in this set. Nothing from earlier content
            // survives, and table references that callers hold become detached from this set.
            this.Reset();
            global::System.Data.DataSet ds = new global::System.Data.DataSet();
            // The untyped set reads the schema and rows from the reader. If this throws, this set
            // has already been cleared by Reset above and stays empty.
            ds.ReadXml(reader);
            // Each known name is checked on its own. For example, input containing only
            // "Workspace" and "Scenario" adds just those two typed tables, and InitVars later
            // leaves every other table field null.
            if ((ds.Tables["Workspace"] != null)) {
                // Adds straight to base.Tables. A second table with the same name would raise a
                // duplicate-name error, which cannot happen here because Reset emptied the
                // collection.
                base.Tables.Add(new WorkspaceDataTable(ds.Tables["Workspace"]));
            }
            if ((ds.Tables["Scenario"] != null)) {
                base.Tables.Add(new ScenarioDataTable(ds.Tables["Scenario"]));
            }
            if ((ds.Tables["Instruments"] != null)) {
                base.Tables.Add(new InstrumentsDataTable(ds.Tables["Instruments"]));
            }
            if ((ds.Tables["Instrument"] != null)) {
                base.Tables.Add(new InstrumentDataTable(ds.Tables["Instrument"]));
            }
            if ((ds.Tables["ReturnEstimations"] != null)) {
                base.Tables.Add(new ReturnEstimationsDataTable(ds.Tables["ReturnEstimations"]));
            }
            if ((ds.Tables["ReturnEstimation"] != null)) {
                base.Tables.Add(new ReturnEstimationDataTable(ds.Tables["ReturnEstimation"]));
            }
            if ((ds.Tables["RiskEstimations"] != null)) {
                base.Tables.Add(new RiskEstimationsDataTable(ds.Tables["RiskEstimations"]));
            }
            if ((ds.Tables["RiskEstimation"] != null)) {
                base.Tables.Add(new RiskEstimationDataTable(ds.Tables["RiskEstimation"]));
            }
            if ((ds.Tables["CorrelationEstimations"] != null)) {
                base.Tables.Add(new CorrelationEstimationsDataTable(ds.Tables["CorrelationEstimations"]));
            }
            // Names are matched as strings. An input table with a name not listed in these checks
            // is not wrapped here, but the Merge below still adds it as a plain DataTable under
            // its own name.
            if ((ds.Tables["Correlation"] != null)) {
                base.Tables.Add(new CorrelationDataTable(ds.Tables["Correlation"]));
            }
            if ((ds.Tables["CurrentPortfolio"] != null)) {
                base.Tables.Add(new CurrentPortfolioDataTable(ds.Tables["CurrentPortfolio"]));
            }
            if ((ds.Tables["CPortfolioInstruments"] != null)) {
                base.Tables.Add(new CPortfolioInstrumentsDataTable(ds.Tables["CPortfolioInstruments"]));
            }
            if ((ds.Tables["CPortfolioInstrument"] != null)) {
                base.Tables.Add(new CPortfolioInstrumentDataTable(ds.Tables["CPortfolioInstrument"]));
            }
            if ((ds.Tables["Benchmarks"] != null)) {
                base.Tables.Add(new BenchmarksDataTable(ds.Tables["Benchmarks"]));
            }
            if ((ds.Tables["Benchmark"] != null)) {
                base.Tables.Add(new BenchmarkDataTable(ds.Tables["Benchmark"]));
            }
            if ((ds.Tables["BPortfolioInstruments"] != null)) {
                base.Tables.Add(new BPortfolioInstrumentsDataTable(ds.Tables["BPortfolioInstruments"]));
            }
            if ((ds.Tables["BPortfolioInstrument"] != null)) {
                base.Tables.Add(new BPortfolioInstrumentDataTable(ds.Tables["BPortfolioInstrument"]));
            }
            // Each block only adds an empty-or-initial typed table built from the parsed one. The
            // rows that end up in this set arrive later through the Merge call.
            if ((ds.Tables["Optimization"] != null)) {
                base.Tables.Add(new OptimizationDataTable(ds.Tables["Optimization"]));
            }
            if ((ds.Tables["Constraints"] != null)) {
                base.Tables.Add(new ConstraintsDataTable(ds.Tables["Constraints"]));
            }
            if ((ds.Tables["GroupDefinitions"] != null)) {
                base.Tables.Add(new GroupDefinitionsDataTable(ds.Tables["GroupDefinitions"]));
            }
            if ((ds.Tables["GroupDefinition"] != null)) {
                base.Tables.Add(new GroupDefinitionDataTable(ds.Tables["GroupDefinition"]));
            }
            if ((ds.Tables["AssetScalar"] != null)) {
                base.Tables.Add(new AssetScalarDataTable(ds.Tables["AssetScalar"]));
            }
            if ((ds.Tables["WeightsBounds"] != null)) {
                base.Tables.Add(new WeightsBoundsDataTable(ds.Tables["WeightsBounds"]));
            }
            if ((ds.Tables["WBConstraint"] != null)) {
                base.Tables.Add(new WBConstraintDataTable(ds.Tables["WBConstraint"]));
            }
            if ((ds.Tables["PortfolioConstraints"] != null)) {
                base.Tables.Add(new PortfolioConstraintsDataTable(ds.Tables["PortfolioConstraints"]));
            }
            if ((ds.Tables["PortfolioConstraint"] != null)) {
                base.Tables.Add(new PortfolioConstraintDataTable(ds.Tables["PortfolioConstraint"]));
            }
            if ((ds.Tables["AssetConstraints"] != null)) {
                base.Tables.Add(new AssetConstraintsDataTable(ds.Tables["AssetConstraints"]));
            }
            if ((ds.Tables["AssetConstraint"] != null)) {
                base.Tables.Add(new AssetConstraintDataTable(ds.Tables["AssetConstraint"]));
            }
            if ((ds.Tables["GroupConstraints"] != null)) {
                base.Tables.Add(new GroupConstraintsDataTable(ds.Tables["GroupConstraints"]));
            }
            if ((ds.Tables["GroupConstraint"] != null)) {
                base.Tables.Add(new GroupConstraintDataTable(ds.Tables["GroupConstraint"]));
            }
            if ((ds.Tables["Group"] != null)) {
                base.Tables.Add(new GroupDataTable(ds.Tables["Group"]));
            }
            if ((ds.Tables["OptimalPortfolios"] != null)) {
                base.Tables.Add(new OptimalPortfoliosDataTable(ds.Tables["OptimalPortfolios"]));
            }
            if ((ds.Tables["OptimalPortfolio"] != null)) {
                base.Tables.Add(new OptimalPortfolioDataTable(ds.Tables["OptimalPortfolio"]));
            }
            if ((ds.Tables["OPortfolioInstruments"] != null)) {
                base.Tables.Add(new OPortfolioInstrumentsDataTable(ds.Tables["OPortfolioInstruments"]));
            }
            if ((ds.Tables["OPortfolioInstrument"] != null)) {
                base.Tables.Add(new OPortfolioInstrumentDataTable(ds.Tables["OPortfolioInstrument"]));
            }
            if ((ds.Tables["PortfolioAnalysis"] != null)) {
                base.Tables.Add(new PortfolioAnalysisDataTable(ds.Tables["PortfolioAnalysis"]));
            }
            if ((ds.Tables["HigherMomentPortfolioAnalysis"] != null)) {
                base.Tables.Add(new HigherMomentPortfolioAnalysisDataTable(ds.Tables["HigherMomentPortfolioAnalysis"]));
            }
            if ((ds.Tables["PortfolioLevelRiskAnalysis"] != null)) {
                base.Tables.Add(new PortfolioLevelRiskAnalysisDataTable(ds.Tables["PortfolioLevelRiskAnalysis"]));
            }
            if ((ds.Tables["AssetLevelRiskAnalysis"] != null)) {
                base.Tables.Add(new AssetLevelRiskAnalysisDataTable(ds.Tables["AssetLevelRiskAnalysis"]));
            }
            if ((ds.Tables["SimulationAnalysis"] != null)) {
                base.Tables.Add(new SimulationAnalysisDataTable(ds.Tables["SimulationAnalysis"]));
            }
            if ((ds.Tables["ReportsAnalysis"] != null)) {
                base.Tables.Add(new ReportsAnalysisDataTable(ds.Tables["ReportsAnalysis"]));
            }
            // The order of these Add calls fixes the order of tables in base.Tables, which is the
            // order any code sees when it enumerates Tables. The typed properties are unaffected,
            // because each reads its own field.
            if ((ds.Tables["CashFlowAnalysis"] != null)) {
                base.Tables.Add(new CashFlowAnalysisDataTable(ds.Tables["CashFlowAnalysis"]));
            }
            if ((ds.Tables["CashFlows"] != null)) {
                base.Tables.Add(new CashFlowsDataTable(ds.Tables["CashFlows"]));
            }
            if ((ds.Tables["Taxes"] != null)) {
                base.Tables.Add(new TaxesDataTable(ds.Tables["Taxes"]));
            }
            if ((ds.Tables["InstrumentTax"] != null)) {
                base.Tables.Add(new InstrumentTaxDataTable(ds.Tables["InstrumentTax"]));
            }
            if ((ds.Tables["CustomReportSettings"] != null)) {
                base.Tables.Add(new CustomReportSettingsDataTable(ds.Tables["CustomReportSettings"]));
            }
            if ((ds.Tables["CustomReportVariables"] != null)) {
                base.Tables.Add(new CustomReportVariablesDataTable(ds.Tables["CustomReportVariables"]));
            }
            if ((ds.Tables["CustomReportVariable"] != null)) {
                base.Tables.Add(new CustomReportVariableDataTable(ds.Tables["CustomReportVariable"]));
            }
            if ((ds.Tables["ReportSections"] != null)) {
                base.Tables.Add(new ReportSectionsDataTable(ds.Tables["ReportSections"]));
            }
            if ((ds.Tables["ReportSection"] != null)) {
                base.Tables.Add(new ReportSectionDataTable(ds.Tables["ReportSection"]));
            }
            // Copies the set-level name, XML prefix, namespace, locale, case rule and constraint
            // switch from the parsed input. Writing this set back to XML then keeps the name and
            // namespace that were read.
            this.DataSetName = ds.DataSetName;
            this.Prefix = ds.Prefix;
            this.Namespace = ds.Namespace;
            this.Locale = ds.Locale;
            this.CaseSensitive = ds.CaseSensitive;
            // EnforceConstraints is taken from the input before any rows arrive, so Merge runs
            // under the input's setting. With false, rows that break keys or relations are merged
            // without an error.
            this.EnforceConstraints = ds.EnforceConstraints;
            // With preserveChanges false, incoming values replace existing ones.
            // MissingSchemaAction.Add adds any table, column or relation that this set lacks, so
            // unknown parts of the input are kept instead of being dropped or raising an error.
            this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
            // Must run after Merge, because Merge can add tables and relations. Each relation
            // field ends up holding whatever relation of that name the merge produced, or null if
            // there is none.
            this.InitVars();
        }

        /// <summary>
        /// Supplies the schema for XML serialization. It writes this set's current schema into
        /// memory and parses it back into an XmlSchema object.
        /// </summary>
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            // With a null encoding, XmlTextWriter writes UTF-8 and omits the encoding attribute
            // from the declaration.
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            // Writing leaves the stream positioned at its end. Without rewinding to 0, the reader
            // would see no data and reading the schema would fail.
            stream.Position = 0;
            // The schema reflects only the tables present at call time. After a read of partial
            // XML, the result describes only the tables that read produced.
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }

        /// <summary>
        /// Resolves every typed table field and relation field from the base collections by name.
        /// The indexers return null for a missing name, so absent parts leave null fields instead
        /// of throwing. A present table of the wrong class makes its cast throw.
        /// </summary>
        internal void InitVars() {
            // The cast runs before the null test, and casting a null entry simply gives null. Only
            // a table that was found has its own InitVars called.
            this.tableWorkspace = ((WorkspaceDataTable)(base.Tables["Workspace"]));
            if ((this.tableWorkspace != null)) {
                this.tableWorkspace.InitVars();
            }
            // Tables are resolved independently. A missing Scenario table does not stop Workspace
            // or any later table from being bound.
            this.tableScenario = ((ScenarioDataTable)(base.Tables["Scenario"]));
            if ((this.tableScenario != null)) {
                this.tableScenario.InitVars();
            }
            this.tableInstruments = ((InstrumentsDataTable)(base.Tables["Instruments"]));
            if ((this.tableInstruments != null)) {
                this.tableInstruments.InitVars();
            }
            this.tableInstrument = ((InstrumentDataTable)(base.Tables["Instrument"]));
            if ((this.tableInstrument != null)) {
                this.tableInstrument.InitVars();
            }
            this.tableReturnEstimations = ((ReturnEstimationsDataTable)(base.Tables["ReturnEstimations"]));
            if ((this.tableReturnEstimations != null)) {
                this.tableReturnEstimations.InitVars();
            }
            this.tableReturnEstimation = ((ReturnEstimationDataTable)(base.Tables["ReturnEstimation"]));
            if ((this.tableReturnEstimation != null)) {
                this.tableReturnEstimation.InitVars();
            }
            this.tableRiskEstimations = ((RiskEstimationsDataTable)(base.Tables["RiskEstimations"]));
            if ((this.tableRiskEstimations != null)) {
                this.tableRiskEstimations.InitVars();
            }
            this.tableRiskEstimation = ((RiskEstimationDataTable)(base.Tables["RiskEstimation"]));
            if ((this.tableRiskEstimation != null)) {
                this.tableRiskEstimation.InitVars();
            }
            this.tableCorrelationEstimations = ((CorrelationEstimationsDataTable)(base.Tables["CorrelationEstimations"]));
            if ((this.tableCorrelationEstimations != null)) {
                this.tableCorrelationEstimations.InitVars();
            }
            this.tableCorrelation = ((CorrelationDataTable)(base.Tables["Correlation"]));
            if ((this.tableCorrelation != null)) {
                this.tableCorrelation.InitVars();
            }
            this.tableCurrentPortfolio = ((CurrentPortfolioDataTable)(base.Tables["CurrentPortfolio"]));
            if ((this.tableCurrentPortfolio != null)) {
                this.tableCurrentPortfolio.InitVars();
            }
            this.tableCPortfolioInstruments = ((CPortfolioInstrumentsDataTable)(base.Tables["CPortfolioInstruments"]));
            if ((this.tableCPortfolioInstruments != null)) {
                this.tableCPortfolioInstruments.InitVars();
            }
            this.tableCPortfolioInstrument = ((CPortfolioInstrumentDataTable)(base.Tables["CPortfolioInstrument"]));
            if ((this.tableCPortfolioInstrument != null)) {
                this.tableCPortfolioInstrument.InitVars();
            }
            this.tableBenchmarks = ((BenchmarksDataTable)(base.Tables["Benchmarks"]));
            if ((this.tableBenchmarks != null)) {
                this.tableBenchmarks.InitVars();
            }
            this.tableBenchmark = ((BenchmarkDataTable)(base.Tables["Benchmark"]));
            if ((this.tableBenchmark != null)) {
                this.tableBenchmark.InitVars();
            }
            this.tableBPortfolioInstruments = ((BPortfolioInstrumentsDataTable)(base.Tables["BPortfolioInstruments"]));
            if ((this.tableBPortfolioInstruments != null)) {
                this.tableBPortfolioInstruments.InitVars();
            }
            this.tableBPortfolioInstrument = ((BPortfolioInstrumentDataTable)(base.Tables["BPortfolioInstrument"]));
            if ((this.tableBPortfolioInstrument != null)) {
                this.tableBPortfolioInstrument.InitVars();
            }
            // Tables are bound in a fixed order, but no lookup depends on an earlier one. Moving a
            // block therefore changes nothing except the order of the calls to each table's own
            // InitVars.
            this.tableOptimization = ((OptimizationDataTable)(base.Tables["Optimization"]));
            if ((this.tableOptimization != null)) {
                this.tableOptimization.InitVars();
            }
            this.tableConstraints = ((ConstraintsDataTable)(base.Tables["Constraints"]));
            if ((this.tableConstraints != null)) {
                this.tableConstraints.InitVars();
            }
            this.tableGroupDefinitions = ((GroupDefinitionsDataTable)(base.Tables["GroupDefinitions"]));
            if ((this.tableGroupDefinitions != null)) {
                this.tableGroupDefinitions.InitVars();
            }
            this.tableGroupDefinition = ((GroupDefinitionDataTable)(base.Tables["GroupDefinition"]));
            if ((this.tableGroupDefinition != null)) {
                this.tableGroupDefinition.InitVars();
            }
            this.tableAssetScalar = ((AssetScalarDataTable)(base.Tables["AssetScalar"]));
            if ((this.tableAssetScalar != null)) {
                this.tableAssetScalar.InitVars();
            }
            this.tableWeightsBounds = ((WeightsBoundsDataTable)(base.Tables["WeightsBounds"]));
            if ((this.tableWeightsBounds != null)) {
                this.tableWeightsBounds.InitVars();
            }
            this.tableWBConstraint = ((WBConstraintDataTable)(base.Tables["WBConstraint"]));
            if ((this.tableWBConstraint != null)) {
                this.tableWBConstraint.InitVars();
            }
            this.tablePortfolioConstraints = ((PortfolioConstraintsDataTable)(base.Tables["PortfolioConstraints"]));
            if ((this.tablePortfolioConstraints != null)) {
                this.tablePortfolioConstraints.InitVars();
            }
            this.tablePortfolioConstraint = ((PortfolioConstraintDataTable)(base.Tables["PortfolioConstraint"]));
            if ((this.tablePortfolioConstraint != null)) {
                this.tablePortfolioConstraint.InitVars();
            }
            this.tableAssetConstraints = ((AssetConstraintsDataTable)(base.Tables["AssetConstraints"]));
            if ((this.tableAssetConstraints != null)) {
                this.tableAssetConstraints.InitVars();
            }
            this.tableAssetConstraint = ((AssetConstraintDataTable)(base.Tables["AssetConstraint"]));
            if ((this.tableAssetConstraint != null)) {
                this.tableAssetConstraint.InitVars();
            }
            this.tableGroupConstraints = ((GroupConstraintsDataTable)(base.Tables["GroupConstraints"]));
            if ((this.tableGroupConstraints != null)) {
                this.tableGroupConstraints.InitVars();
            }
            this.tableGroupConstraint = ((GroupConstraintDataTable)(base.Tables["GroupConstraint"]));
            if ((this.tableGroupConstraint != null)) {
                this.tableGroupConstraint.InitVars();
            }
            this.tableGroup = ((GroupDataTable)(base.Tables["Group"]));
            if ((this.tableGroup != null)) {
                this.tableGroup.InitVars();
            }
            this.tableOptimalPortfolios = ((OptimalPortfoliosDataTable)(base.Tables["OptimalPortfolios"]));
            if ((this.tableOptimalPortfolios != null)) {
                this.tableOptimalPortfolios.InitVars();
            }
            this.tableOptimalPortfolio = ((OptimalPortfolioDataTable)(base.Tables["OptimalPortfolio"]));
            if ((this.tableOptimalPortfolio != null)) {
                this.tableOptimalPortfolio.InitVars();
            }
            this.tableOPortfolioInstruments = ((OPortfolioInstrumentsDataTable)(base.Tables["OPortfolioInstruments"]));
            if ((this.tableOPortfolioInstruments != null)) {
                this.tableOPortfolioInstruments.InitVars();
            }
            this.tableOPortfolioInstrument = ((OPortfolioInstrumentDataTable)(base.Tables["OPortfolioInstrument"]));
            if ((this.tableOPortfolioInstrument != null)) {
                this.tableOPortfolioInstrument.InitVars();
            }
            this.tablePortfolioAnalysis = ((PortfolioAnalysisDataTable)(base.Tables["PortfolioAnalysis"]));
            if ((this.tablePortfolioAnalysis != null)) {
                this.tablePortfolioAnalysis.InitVars();
            }
            this.tableHigherMomentPortfolioAnalysis = ((HigherMomentPortfolioAnalysisDataTable)(base.Tables["HigherMomentPortfolioAnalysis"]));
            if ((this.tableHigherMomentPortfolioAnalysis != null)) {
                this.tableHigherMomentPortfolioAnalysis.InitVars();
            }
            this.tablePortfolioLevelRiskAnalysis = ((PortfolioLevelRiskAnalysisDataTable)(base.Tables["PortfolioLevelRiskAnalysis"]));
            if ((this.tablePortfolioLevelRiskAnalysis != null)) {
                this.tablePortfolioLevelRiskAnalysis.InitVars();
            }
            this.tableAssetLevelRiskAnalysis = ((AssetLevelRiskAnalysisDataTable)(base.Tables["AssetLevelRiskAnalysis"]));
            if ((this.tableAssetLevelRiskAnalysis != null)) {
                this.tableAssetLevelRiskAnalysis.InitVars();
            }
            this.tableSimulationAnalysis = ((SimulationAnalysisDataTable)(base.Tables["SimulationAnalysis"]));
            if ((this.tableSimulationAnalysis != null)) {
                this.tableSimulationAnalysis.InitVars();
            }
            this.tableReportsAnalysis = ((ReportsAnalysisDataTable)(base.Tables["ReportsAnalysis"]));
            if ((this.tableReportsAnalysis != null)) {
                this.tableReportsAnalysis.InitVars();
            }
            // The fields behind this file's typed properties are set from here down. Those
            // properties are current only if InitVars has run since the last change to
            // base.Tables.
            this.tableCashFlowAnalysis = ((CashFlowAnalysisDataTable)(base.Tables["CashFlowAnalysis"]));
            if ((this.tableCashFlowAnalysis != null)) {
                this.tableCashFlowAnalysis.InitVars();
            }
            this.tableCashFlows = ((CashFlowsDataTable)(base.Tables["CashFlows"]));
            if ((this.tableCashFlows != null)) {
                this.tableCashFlows.InitVars();
            }
            this.tableTaxes = ((TaxesDataTable)(base.Tables["Taxes"]));
            if ((this.tableTaxes != null)) {
                this.tableTaxes.InitVars();
            }
            this.tableInstrumentTax = ((InstrumentTaxDataTable)(base.Tables["InstrumentTax"]));
            if ((this.tableInstrumentTax != null)) {
                this.tableInstrumentTax.InitVars();
            }
            this.tableCustomReportSettings = ((CustomReportSettingsDataTable)(base.Tables["CustomReportSettings"]));
            if ((this.tableCustomReportSettings != null)) {
                this.tableCustomReportSettings.InitVars();
            }
            this.tableCustomReportVariables = ((CustomReportVariablesDataTable)(base.Tables["CustomReportVariables"]));
            if ((this.tableCustomReportVariables != null)) {
                this.tableCustomReportVariables.InitVars();
            }
            this.tableCustomReportVariable = ((CustomReportVariableDataTable)(base.Tables["CustomReportVariable"]));
            if ((this.tableCustomReportVariable != null)) {
                this.tableCustomReportVariable.InitVars();
            }
            this.tableReportSections = ((ReportSectionsDataTable)(base.Tables["ReportSections"]));
            if ((this.tableReportSections != null)) {
                this.tableReportSections.InitVars();
            }
            this.tableReportSection = ((ReportSectionDataTable)(base.Tables["ReportSection"]));
            if ((this.tableReportSection != null)) {
                this.tableReportSection.InitVars();
            }
            // Relation lookups come after all tables are bound. DataRelationCollection returns
            // null for an unknown name, so each relation field is null when the loaded content
            // holds no relation with exactly that name.
            this.relationReturnEstimations_ReturnEstimation = this.Relations["ReturnEstimations_ReturnEstimation"];
            this.relationRiskEstimations_RiskEstimation = this.Relations["RiskEstimations_RiskEstimation"];
            this.relationInstrument_ReturnEstimations = this.Relations["Instrument_ReturnEstimations"];
            this.relationInstrument_RiskEstimations = this.Relations["Instrument_RiskEstimations"];
            this.relationCorrelationEstimations_Correlation = this.Relations["CorrelationEstimations_Correlation"];
            this.relationInstruments_Instrument = this.Relations["Instruments_Instrument"];
            this.relationInstruments_CorrelationEstimations = this.Relations["Instruments_CorrelationEstimations"];
            this.relationCPortfolioInstruments_CPortfolioInstrument = this.Relations["CPortfolioInstruments_CPortfolioInstrument"];
            this.relationCurrentPortfolio_CPortfolioInstruments = this.Relations["CurrentPortfolio_CPortfolioInstruments"];
            this.relationBPortfolioInstruments_BPortfolioInstrument = this.Relations["BPortfolioInstruments_BPortfolioInstrument"];
            this.relationBenchmark_BPortfolioInstruments = this.Relations["Benchmark_BPortfolioInstruments"];
            this.relationBenchmarks_Benchmark = this.Relations["Benchmarks_Benchmark"];
            this.relationGroupDefinition_AssetScalar = this.Relations["GroupDefinition_AssetScalar"];
            this.relationGroupDefinitions_GroupDefinition = this.Relations["GroupDefinitions_GroupDefinition"];
            this.relationWeightsBounds_WBConstraint = this.Relations["WeightsBounds_WBConstraint"];
            this.relationPortfolioConstraints_PortfolioConstraint = this.Relations["PortfolioConstraints_PortfolioConstraint"];
            this.relationAssetConstraints_AssetConstraint = this.Relations["AssetConstraints_AssetConstraint"];
            this.relationGroupConstraint_Group = this.Relations["GroupConstraint_Group"];
            this.relationGroupConstraints_GroupConstraint = this.Relations["GroupConstraints_GroupConstraint"];
            this.relationConstraints_GroupDefinitions = this.Relations["Constraints_GroupDefinitions"];
            this.relationConstraints_WeightsBounds = this.Relations["Constraints_WeightsBounds"];
            this.relationConstraints_PortfolioConstraints = this.Relations["Constraints_PortfolioConstraints"];
            this.relationConstraints_AssetConstraints = this.Relations["Constraints_AssetConstraints"];
            this.relationConstraints_GroupConstraints = this.Relations["Constraints_GroupConstraints"];
            this.relationOPortfolioInstruments_OPortfolioInstrument = this.Relations["OPortfolioInstruments_OPortfolioInstrument"];
            this.relationOptimalPortfolio_OPortfolioInstruments = this.Relations["OptimalPortfolio_OPortfolioInstruments"];
            this.relationOptimalPortfolios_OptimalPortfolio = this.Relations["OptimalPortfolios_OptimalPortfolio"];
            this.relationOptimization_Constraints = this.Relations["Optimization_Constraints"];
            this.relationOptimization_OptimalPortfolios = this.Relations["Optimization_OptimalPortfolios"];
            // Each relation name joins two table names with an underscore. Renaming a relation in
            // the content without changing the string here leaves this field null.
            this.relationCashFlowAnalysis_CashFlows = this.Relations["CashFlowAnalysis_CashFlows"];
            this.relationTaxes_InstrumentTax = this.Relations["Taxes_InstrumentTax"];
            this.relationCustomReportVariables_CustomReportVariable = this.Relations["CustomReportVariables_CustomReportVariable"];
            this.relationReportSections_ReportSection = this.Relations["ReportSections_ReportSection"];
            this.relationCustomReportSettings_CustomReportVariables = this.Relations["CustomReportSettings_CustomReportVariables"];
            this.relationCustomReportSettings_ReportSections = this.Relations["CustomReportSettings_ReportSections"];
            // Each of these lines only reads Relations by name, so their order among themselves
            // does not change the result.
            this.relationScenario_Instruments = this.Relations["Scenario_Instruments"];
            this.relationScenario_CurrentPortfolio = this.Relations["Scenario_CurrentPortfolio"];
            this.relationScenario_Benchmarks = this.Relations["Scenario_Benchmarks"];
            this.relationScenario_Optimization = this.Relations["Scenario_Optimization"];
            this.relationScenario_PortfolioAnalysis = this.Relations["Scenario_PortfolioAnalysis"];
            this.relationScenario_HigherMomentPortfolioAnalysis = this.Relations["Scenario_HigherMomentPortfolioAnalysis"];
            this.relationScenario_PortfolioLevelRiskAnalysis = this.Relations["Scenario_PortfolioLevelRiskAnalysis"];
            this.relationScenario_AssetLevelRiskAnalysis = this.Relations["Scenario_AssetLevelRiskAnalysis"];
            this.relationScenario_SimulationAnalysis = this.Relations["Scenario_SimulationAnalysis"];
            this.relationScenario_ReportsAnalysis = this.Relations["Scenario_ReportsAnalysis"];
            this.relationScenario_CashFlowAnalysis = this.Relations["Scenario_CashFlowAnalysis"];
            this.relationScenario_Taxes = this.Relations["Scenario_Taxes"];
            this.relationScenario_CustomReportSettings = this.Relations["Scenario_CustomReportSettings"];
            // After this line every relation field reflects this.Relations as it stands now.
            // Relations added later are seen through the fields only after another InitVars call.
            this.relationWorkspace_Scenario = this.Relations["Workspace_Scenario"];
        }
    }
}
