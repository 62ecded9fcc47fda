namespace CyvaNo {
	using CyvaNo;
	
	
	/// <summary>
    ///This enumerator is an emuldated of the RENDALIN CWCMBOptimizer class called ANALYSIS_TYPE. We created an analogus to the ANALYSIS_TYPE as the use of straight enumeration such as ANALYSIS_TYPE.CWCMBOptimizerConstants.VAR_SENSITIVITIES will not exist from the RENDALIN CWCMBOptimizer class.  Rather, you would write ANALYSIS_TYPE.ASSET_LEVEL_ANALYSIS.VAR_SENSITIVITIES.  We define an enumerator class that simply mimicks the original ANALYSIS_TYPE in value and name.  We also split the items of ANALYSIS_TYPE into new "nested" enumerators EFFICIENT_SURFACE_ANALYSIS, RETURN_ANALYSIS, RISK_ANALYSIS, and ASSET_LEVEL_RISK_ANALYSIS, simply to keep it from being a really long list.
    ///</summary>
	public enum ASSET_LEVEL_RISK_ANALYSIS_TYPE {
		
		/// <summary>
		/// Value 3 must match the optimizer's constant. None is 0, so a default
		/// ASSET_LEVEL_RISK_ANALYSIS_TYPE value means ANALYSIS_NONE rather than any risk analysis.
		/// </summary>
		CRiskBudget = 3,
		
		/// <summary>
        ///CWCMBOptimizerConstants.RISK_BUDGET
        ///</summary>
		RiskBudget = 2,
		
		/// <summary>
        ///CWCMBOptimizerConstants.VAR_SENSITIVTIY
        ///</summary>
		VARSensitivty = 1,
		
		/// <summary>
        ///CWCMBOptimizerConstants.ANALYSIS_NONE
        ///</summary>
		None = 0,
	}
}
