/*
 * Document is a typed DataSet whose constructor builds its schema into the table and relation
 * fields. The read-only properties hand those tables to the rest of the program. DocumentDataTable
 * gives the tables built on it three helpers. AddColumn adds a column that is written as an XML
 * attribute, AddHiddenColumn adds an int link column that is kept out of the XML, and CopySettings
 * carries table settings across when data is read. The generic DocumentRowChangeEvent holds a
 * typed row and its action, and each small subclass fixes that row type for one table. Warning
 * 1591, about public members without XML comments, is off for this file and is restored at its
 * end.
 */
#pragma warning disable 1591

namespace CyvaNo {
    using System.Data;
    
    
    /// <summary>
    /// The constructor, the table and relation fields, the table accessors the program uses, the
    /// base class of the tables added with them, and the typed row-change events.
    /// </summary>
    public partial class Document : global::System.Data.DataSet {

        /// <summary>
        /// One field per table. The accessors below return these fields directly, without a null
        /// check or a lookup in the Tables collection, so a property and the Tables collection give
        /// the same table only if both were set from the same object.
        /// </summary>
        private WorkspaceDataTable tableWorkspace;
        private ScenarioDataTable tableScenario;
        private InstrumentsDataTable tableInstruments;
        private InstrumentDataTable tableInstrument;
        private ReturnEstimationsDataTable tableReturnEstimations;
        private ReturnEstimationDataTable tableReturnEstimation;
        private RiskEstimationsDataTable tableRiskEstimations;
        private RiskEstimationDataTable tableRiskEstimation;
        private CorrelationEstimationsDataTable tableCorrelationEstimations;
        private CorrelationDataTable tableCorrelation;
        private CurrentPortfolioDataTable tableCurrentPortfolio;
        private CPortfolioInstrumentsDataTable tableCPortfolioInstruments;
        private CPortfolioInstrumentDataTable tableCPortfolioInstrument;
        private BenchmarksDataTable tableBenchmarks;
        private BenchmarkDataTable tableBenchmark;
        private BPortfolioInstrumentsDataTable tableBPortfolioInstruments;
        private BPortfolioInstrumentDataTable tableBPortfolioInstrument;
        private OptimizationDataTable tableOptimization;
        private ConstraintsDataTable tableConstraints;
        private GroupDefinitionsDataTable tableGroupDefinitions;
        private GroupDefinitionDataTable tableGroupDefinition;
        private AssetScalarDataTable tableAssetScalar;
        private WeightsBoundsDataTable tableWeightsBounds;
        private WBConstraintDataTable tableWBConstraint;
        private PortfolioConstraintsDataTable tablePortfolioConstraints;
        private PortfolioConstraintDataTable tablePortfolioConstraint;
        private AssetConstraintsDataTable tableAssetConstraints;
        private AssetConstraintDataTable tableAssetConstraint;
        private GroupConstraintsDataTable tableGroupConstraints;
        private GroupConstraintDataTable tableGroupConstraint;
        private GroupDataTable tableGroup;
        private OptimalPortfoliosDataTable tableOptimalPortfolios;
        private OptimalPortfolioDataTable tableOptimalPortfolio;
        private OPortfolioInstrumentsDataTable tableOPortfolioInstruments;
        private OPortfolioInstrumentDataTable tableOPortfolioInstrument;
        private PortfolioAnalysisDataTable tablePortfolioAnalysis;
        private HigherMomentPortfolioAnalysisDataTable tableHigherMomentPortfolioAnalysis;
        private PortfolioLevelRiskAnalysisDataTable tablePortfolioLevelRiskAnalysis;
        private AssetLevelRiskAnalysisDataTable tableAssetLevelRiskAnalysis;
        private SimulationAnalysisDataTable tableSimulationAnalysis;
        private ReportsAnalysisDataTable tableReportsAnalysis;
        private CashFlowAnalysisDataTable tableCashFlowAnalysis;
        private CashFlowsDataTable tableCashFlows;
        private TaxesDataTable tableTaxes;
        private InstrumentTaxDataTable tableInstrumentTax;
        private CustomReportSettingsDataTable tableCustomReportSettings;
        private CustomReportVariablesDataTable tableCustomReportVariables;
        private CustomReportVariableDataTable tableCustomReportVariable;
        private ReportSectionsDataTable tableReportSections;
        private ReportSectionDataTable tableReportSection;

        /// <summary>
        /// One field per relation. This part declares no accessor for them, so code here reaches a
        /// relation only through these fields or through the DataSet's Relations collection.
        /// </summary>
        private global::System.Data.DataRelation relationReturnEstimations_ReturnEstimation;
        private global::System.Data.DataRelation relationRiskEstimations_RiskEstimation;
        private global::System.Data.DataRelation relationInstrument_ReturnEstimations;
        private global::System.Data.DataRelation relationInstrument_RiskEstimations;
        private global::System.Data.DataRelation relationCorrelationEstimations_Correlation;
        private global::System.Data.DataRelation relationInstruments_Instrument;
        private global::System.Data.DataRelation relationInstruments_CorrelationEstimations;
        private global::System.Data.DataRelation relationCPortfolioInstruments_CPortfolioInstrument;
        private global::System.Data.DataRelation relationCurrentPortfolio_CPortfolioInstruments;
        private global::System.Data.DataRelation relationBPortfolioInstruments_BPortfolioInstrument;
        private global::System.Data.DataRelation relationBenchmark_BPortfolioInstruments;
        private global::System.Data.DataRelation relationBenchmarks_Benchmark;
        private global::System.Data.DataRelation relationGroupDefinition_AssetScalar;
        private global::System.Data.DataRelation relationGroupDefinitions_GroupDefinition;
        private global::System.Data.DataRelation relationWeightsBounds_WBConstraint;
        private global::System.Data.DataRelation relationPortfolioConstraints_PortfolioConstraint;
        private global::System.Data.DataRelation relationAssetConstraints_AssetConstraint;
        private global::System.Data.DataRelation relationGroupConstraint_Group;
        private global::System.Data.DataRelation relationGroupConstraints_GroupConstraint;
        private global::System.Data.DataRelation relationConstraints_GroupDefinitions;
        private global::System.Data.DataRelation relationConstraints_WeightsBounds;
        private global::System.Data.DataRelation relationConstraints_PortfolioConstraints;
        private global::System.Data.DataRelation relationConstraints_AssetConstraints;
        private global::System.Data.DataRelation relationConstraints_GroupConstraints;
        private global::System.Data.DataRelation relationOPortfolioInstruments_OPortfolioInstrument;
        private global::System.Data.DataRelation relationOptimalPortfolio_OPortfolioInstruments;
        private global::System.Data.DataRelation relationOptimalPortfolios_OptimalPortfolio;
        private global::System.Data.DataRelation relationOptimization_Constraints;
        private global::System.Data.DataRelation relationOptimization_OptimalPortfolios;
        private global::System.Data.DataRelation relationCashFlowAnalysis_CashFlows;
        private global::System.Data.DataRelation relationTaxes_InstrumentTax;
        private global::System.Data.DataRelation relationCustomReportVariables_CustomReportVariable;
        private global::System.Data.DataRelation relationReportSections_ReportSection;
        private global::System.Data.DataRelation relationCustomReportSettings_CustomReportVariables;
        private global::System.Data.DataRelation relationCustomReportSettings_ReportSections;
        private global::System.Data.DataRelation relationScenario_Instruments;
        private global::System.Data.DataRelation relationScenario_CurrentPortfolio;
        private global::System.Data.DataRelation relationScenario_Benchmarks;
        private global::System.Data.DataRelation relationScenario_Optimization;
        private global::System.Data.DataRelation relationScenario_PortfolioAnalysis;
        private global::System.Data.DataRelation relationScenario_HigherMomentPortfolioAnalysis;
        private global::System.Data.DataRelation relationScenario_PortfolioLevelRiskAnalysis;
        private global::System.Data.DataRelation relationScenario_AssetLevelRiskAnalysis;
        private global::System.Data.DataRelation relationScenario_SimulationAnalysis;
        private global::System.Data.DataRelation relationScenario_ReportsAnalysis;
        private global::System.Data.DataRelation relationScenario_CashFlowAnalysis;
        private global::System.Data.DataRelation relationScenario_Taxes;
        private global::System.Data.DataRelation relationScenario_CustomReportSettings;
        private global::System.Data.DataRelation relationWorkspace_Scenario;

        /// <summary>
        /// Builds the whole schema through InitClass, so that a new Document already holds the 50
        /// tables and 49 nested relations that a case file is read into.
        /// </summary>
        public Document() {
            // BeginInit puts the DataSet into its initializing state while InitClass builds the
            // schema, and EndInit ends that state. Calling InitClass outside this pair, or moving
            // EndInit before it, changes when the schema work is applied.
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        /// <summary>
        /// Browsable(false) keeps the property out of the property grid.
        /// DesignerSerializationVisibility.Content makes a designer serialize the table's contents
        /// instead of assigning the property, which it couldn't do anyway, since the property has
        /// no setter.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ReturnEstimationDataTable ReturnEstimation {
            // Getter only: callers can change the rows and columns of the table but can't swap in
            // another table object.
            get {
                return this.tableReturnEstimation;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RiskEstimationDataTable RiskEstimation {
            // Returns the field as is, like every accessor in this part.
            get {
                return this.tableRiskEstimation;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CPortfolioInstrumentDataTable CPortfolioInstrument {
            get {
                return this.tableCPortfolioInstrument;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public BPortfolioInstrumentDataTable BPortfolioInstrument {
            get {
                return this.tableBPortfolioInstrument;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public GroupDefinitionsDataTable GroupDefinitions {
            get {
                return this.tableGroupDefinitions;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public GroupDefinitionDataTable GroupDefinition {
            get {
                return this.tableGroupDefinition;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public AssetScalarDataTable AssetScalar {
            get {
                return this.tableAssetScalar;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public OptimalPortfolioDataTable OptimalPortfolio {
            get {
                return this.tableOptimalPortfolio;
            }
        }

        /// <summary>
        /// Shared part of the tables that have no generated fragment of their own. Data columns map
        /// to XML attributes without a namespace, and the _Id columns that link a row to its
        /// nested parent are hidden, so a case file holds only the data columns.
        /// </summary>
        public abstract class DocumentDataTable : global::System.Data.DataTable {

            /// <summary>
            /// Only sets the table name. The table starts with no columns, and derived tables add
            /// theirs with AddColumn and AddHiddenColumn.
            /// </summary>
            protected DocumentDataTable(string name) : 
                    base(name) {
            }

            /// <summary>
            /// Used by ReadXmlSerializable: takes the name and settings of a table read into an
            /// untyped DataSet. The columns arrive with the merge that follows.
            /// </summary>
            protected DocumentDataTable(DataTable table) : 
                    base(table.TableName) {
                // The source table must belong to a DataSet, because CopySettings reads
                // table.DataSet on each of its first three checks and would throw a
                // NullReferenceException if it were null.
                CopySettings(this, table);
            }

            /// <summary>
            /// CaseSensitive, Locale and Namespace are copied only where the source table differs
            /// from its DataSet, so that the copy otherwise follows the settings of its own DataSet.
            /// </summary>
            internal static void CopySettings(DataTable target, DataTable table) {
                // For example, if the source DataSet is case-insensitive but the source table was
                // made case-sensitive, the target becomes case-sensitive. If the two agree, the
                // target keeps whatever it has.
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    target.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their culture names, so a table culture of en-US under a
                // DataSet culture of de-DE differ and the table's locale is copied. Two equal
                // CultureInfo objects count as the same.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    target.Locale = table.Locale;
                }
                // A table namespace that differs from its DataSet's namespace is copied, so the
                // element keeps the namespace it was read with.
                if ((table.Namespace != table.DataSet.Namespace)) {
                    target.Namespace = table.Namespace;
                }
                // Prefix, MinimumCapacity and DisplayExpression are copied unconditionally, since
                // the DataSet has no matching value to fall back to.
                target.Prefix = table.Prefix;
                target.MinimumCapacity = table.MinimumCapacity;
                target.DisplayExpression = table.DisplayExpression;
            }

            /// <summary>
            /// The columns are looked up by name where they are used, so Document.InitVars has
            /// nothing to rebind in these tables.
            /// </summary>
            internal void InitVars() {
            }

            /// <summary>
            /// DataColumnCollection.Add throws a DuplicateNameException if the table already has a
            /// column with this name. The attribute mapping makes WriteXml put the value on the
            /// row's element, for example &lt;Row Name="x"/&gt;, not in a child element.
            /// </summary>
            protected DataColumn AddColumn(string name, global::System.Type type) {
                DataColumn column = base.Columns.Add(name, type);
                column.ColumnMapping = MappingType.Attribute;
                return column;
            }

            /// <summary>
            /// A key column numbers its rows itself, so a row read from a case file or added by the
            /// program gets a key its nested child rows can refer to.
            /// </summary>
            protected DataColumn AddHiddenColumn(string name, bool key) {
                // Hidden mapping keeps the column out of the XML that WriteXml produces, so these
                // ints exist only in memory and are rebuilt on each read.
                DataColumn column = base.Columns.Add(name, typeof(int));
                column.ColumnMapping = MappingType.Hidden;
                // With key false the column is a plain nullable int, as used for a link to a
                // parent row, and gets no constraints.
                if (key) {
                    // AutoIncrement starts at seed 0 with step 1, so three rows added in turn get
                    // 0, 1 and 2. Unique means a row that brings a value already in use throws a
                    // ConstraintException, and AllowDBNull false rejects a row whose key is
                    // DBNull.
                    column.AutoIncrement = true;
                    column.AllowDBNull = false;
                    column.Unique = true;
                }
                return column;
            }
        }

        /// <summary>
        /// The row and the action of a typed row-change event. The event classes below, one per
        /// table whose events have a handler type, name it for their rows.
        /// </summary>
        public class DocumentRowChangeEvent<TRow> : global::System.EventArgs where TRow : DataRow {

            /// <summary>
            /// Set once by the constructor and never changed, so a handler sees the row and action
            /// as they were when the event was created.
            /// </summary>
            private TRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores both arguments without checks, so a null row is kept and returned by Row.
            /// </summary>
            public DocumentRowChangeEvent(TRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            /// <summary>
            /// Returns the row already typed as TRow, so handlers need no cast from DataRow.
            /// </summary>
            public TRow Row {
                get {
                    return this.eventRow;
                }
            }

            /// <summary>
            /// The DataRowAction that caused the event, such as Add, Change or Delete, lets one
            /// handler tell these cases apart.
            /// </summary>
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        /// The handler signature for HigherMomentPortfolioAnalysis row events. The event argument
        /// is the class below, so a handler gets that table's row type.
        /// </summary>
        public delegate void HigherMomentPortfolioAnalysisRowChangeEventHandler(object sender, HigherMomentPortfolioAnalysisRowChangeEvent e);

        /// <summary>
        /// Each subclass adds no state or behaviour. It only fixes TRow and passes row and action
        /// to the base constructor, so the type names the table whose rows it carries.
        /// </summary>
        public class HigherMomentPortfolioAnalysisRowChangeEvent : DocumentRowChangeEvent<HigherMomentPortfolioAnalysisRow> {
            public HigherMomentPortfolioAnalysisRowChangeEvent(HigherMomentPortfolioAnalysisRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        /// <summary>
        /// The same pattern follows for each table listed, each passing both arguments to
        /// DocumentRowChangeEvent unchanged.
        /// </summary>
        public class PortfolioConstraintRowChangeEvent : DocumentRowChangeEvent<PortfolioConstraintRow> {
            public PortfolioConstraintRowChangeEvent(PortfolioConstraintRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class PortfolioConstraintsRowChangeEvent : DocumentRowChangeEvent<PortfolioConstraintsRow> {
            public PortfolioConstraintsRowChangeEvent(PortfolioConstraintsRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class PortfolioLevelRiskAnalysisRowChangeEvent : DocumentRowChangeEvent<PortfolioLevelRiskAnalysisRow> {
            public PortfolioLevelRiskAnalysisRowChangeEvent(PortfolioLevelRiskAnalysisRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class ReportSectionRowChangeEvent : DocumentRowChangeEvent<ReportSectionRow> {
            public ReportSectionRowChangeEvent(ReportSectionRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class ReportSectionsRowChangeEvent : DocumentRowChangeEvent<ReportSectionsRow> {
            public ReportSectionsRowChangeEvent(ReportSectionsRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class ReportsAnalysisRowChangeEvent : DocumentRowChangeEvent<ReportsAnalysisRow> {
            public ReportsAnalysisRowChangeEvent(ReportsAnalysisRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        /// <summary>
        /// Row returns a ReturnEstimationRow here, typed through the generic base.
        /// </summary>
        public class ReturnEstimationRowChangeEvent : DocumentRowChangeEvent<ReturnEstimationRow> {
            public ReturnEstimationRowChangeEvent(ReturnEstimationRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class ReturnEstimationsRowChangeEvent : DocumentRowChangeEvent<ReturnEstimationsRow> {
            public ReturnEstimationsRowChangeEvent(ReturnEstimationsRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class RiskEstimationRowChangeEvent : DocumentRowChangeEvent<RiskEstimationRow> {
            public RiskEstimationRowChangeEvent(RiskEstimationRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class RiskEstimationsRowChangeEvent : DocumentRowChangeEvent<RiskEstimationsRow> {
            public RiskEstimationsRowChangeEvent(RiskEstimationsRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        /// <summary>
        /// Row returns a ScenarioRow, typed through the generic base.
        /// </summary>
        public class ScenarioRowChangeEvent : DocumentRowChangeEvent<ScenarioRow> {
            public ScenarioRowChangeEvent(ScenarioRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class SimulationAnalysisRowChangeEvent : DocumentRowChangeEvent<SimulationAnalysisRow> {
            public SimulationAnalysisRowChangeEvent(SimulationAnalysisRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class TaxesRowChangeEvent : DocumentRowChangeEvent<TaxesRow> {
            public TaxesRowChangeEvent(TaxesRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        /// <summary>
        /// Row returns a WBConstraintRow. This class is separate from the WeightsBounds event class
        /// below, which carries WeightsBoundsRow.
        /// </summary>
        public class WBConstraintRowChangeEvent : DocumentRowChangeEvent<WBConstraintRow> {
            public WBConstraintRowChangeEvent(WBConstraintRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        public class WeightsBoundsRowChangeEvent : DocumentRowChangeEvent<WeightsBoundsRow> {
            public WeightsBoundsRowChangeEvent(WeightsBoundsRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

        /// <summary>
        /// The last of these classes. Row returns a WorkspaceRow, and Action is passed through as
        /// given.
        /// </summary>
        public class WorkspaceRowChangeEvent : DocumentRowChangeEvent<WorkspaceRow> {
            public WorkspaceRowChangeEvent(WorkspaceRow row, DataRowAction action) : 
                    base(row, action) {
            }
        }

    }
}

#pragma warning restore 1591
