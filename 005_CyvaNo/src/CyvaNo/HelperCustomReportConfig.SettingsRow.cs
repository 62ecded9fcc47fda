using System.Data;

namespace CyvaNo
{
	public partial class HelperCustomReportConfig
	{
		// The report settings of the active scenario; null when the case has none.
		public Document.CustomReportSettingsRow GetCustomReportSettingsRow()
		{
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_CustomReportSettings");
			return (rows.Length > 0) ? (Document.CustomReportSettingsRow)rows[0] : null;
		}
	}
}
