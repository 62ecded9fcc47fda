using System;
using System.Data;

namespace CyvaNo
{
	public partial class HelperSimulation
	{
		// A case holds one simulation configuration.
		public Document.SimulationAnalysisRow GetSimulationAnalysisConfig()
		{
			Document doc = DocumentManager.Instance();
			DataRow[] rows = (doc == null || doc.Tables["SimulationAnalysis"] == null) ? new DataRow[0] : doc.Tables["SimulationAnalysis"].Select();
			return (rows.Length > 0) ? (Document.SimulationAnalysisRow)rows[0] : null;
		}

		public override void OnNewDocOpen()
		{
		}

		public override void OnDisplayOrderChange()
		{
		}

		public override void OnInstrumentsChange()
		{
		}

		public override void OnExpectedReturnsChange()
		{
		}
	}
}
