using System.Data;

namespace CyvaNo
{
    public partial class HelperPRA
    {
        /// <summary>
        /// The scenario's report settings row, null when the case has none.
        /// </summary>
        public Document.ReportsAnalysisRow GetReportsAnalysisConfig()
        {
            DataRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
            DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_ReportsAnalysis");
            return (rows.Length > 0) ? (Document.ReportsAnalysisRow)rows[0] : null;
        }

        /// <summary>
        /// The PRA report's portfolios are computed when the report runs; what the helper keeps of
        /// them between runs is the error code of the last PRA optimisation, dropped here.
        /// </summary>
        public void ClearAllPRAPortfolios()
        {
            m_optimization_error_code = 0;
        }
    }
}
