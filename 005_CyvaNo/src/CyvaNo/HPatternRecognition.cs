namespace CyvaNo
{
	/// <summary>
	/// The simulation methods in the order of the simulation method list, whose index the
	/// portfolio-level risk form compares with them (SIMULATION_METHOD's order).
	/// </summary>
	public static class HPatternRecognition
	{
		public enum DataSimulationMethod
		{
			HISTORICAL = 0,
			BOOTSTRAP = 1
		}
	}
}
