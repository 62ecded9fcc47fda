namespace CyvaNo {
	using CyvaNo;
	
	
	/// <summary>
	/// This enumerator is an emuldated of the RENDALIN OptimizerSessionWrapper enum called BENCHMARK_TYPES. Users of the RENDALIN OptimizerSessionWrapper needed to write CyvaNo.BENCHMARK_TYPE.CyvaNo.BENCHMARK_TYPES.BENCHMARK2, whereas we simplify the expression here by creating a full blown enumerator class BENCHMARK_TYPES that only needs to be accessed by the name BENCHMARK_TYPES instead of CyvaNo.BENCHMARK_TYPES.
    /// </summary>
	public enum BENCHMARK_TYPES {
		
		BENCHMARK2 = 2,
		
		/// <summary>
		/// There is no zero member, so a default BENCHMARK_TYPES value is 0 and names neither
		/// benchmark.
		/// </summary>
		BENCHMARK1 = 1,
	}
}
