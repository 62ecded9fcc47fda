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

		// Stores the method the next simulations use by its enum name, as
		// GetSimulationMethodFromDocument reads it; false when the case has no simulation row.
		public bool SetSimulationMethodToDocument(SIMULATION_METHOD method)
		{
			Document.SimulationAnalysisRow row = GetSimulationAnalysisConfig();
			if (row == null)
				return false;
			row.m_simulation_method = method.ToString();
			return true;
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
