namespace CyvaNo {
	using CyvaNo;
	
	
	/// <summary>
    ///This enumerator is an emuldated of the RENDALIN CWCMBOptimizer class called OPTIMIZER_TABS. We created an analogus to the OPTIMIZER_TABS as the use of straight enumeration such as OPTIMIZER_TABS.CWCMBOptimizerConstants.CASH_FLOWS_SETUP_TAB will not exist from the RENDALIN CWCMBOptimizer class.  Rather, you would write OPTIMIZER_TABS.OPTIMIZER_REPORT_TAB.CASH_FLOWS_SETUP_TAB.  We define an enumerator class that simply mimicks the original OPTIMIZER_TABS in value and name.  We also split the items of OPTIMIZER_TABS into new "nested" enumerators EFFICIENT_SURFACE_ANALYSIS, RETURN_ANALYSIS, RISK_ANALYSIS, and CASH_FLOWS_SETUP, simply to keep the identifiers grouped nicely.
    ///</summary>
	public enum CASH_FLOW_ANALYSIS_TYPE {
		
		/// <summary>
		/// Values 1 to 3 are the wealth analyses and 4 to 6 the matching income ones, in the same
		/// order: distribution, probability, potential.
		/// </summary>
		IncomePotential = 6,
		
		TargetIncomeProbability = 5,
		
		IncomeDistribution = 4,
		
		WealthPotential = 3,
		
		TargetWealthProbability = 2,
		
		WealthDistribution = 1,
		
		/// <summary>
		/// 0 is the default value and selects no cash-flow analysis.
		/// </summary>
		None = 0,
	}
}
