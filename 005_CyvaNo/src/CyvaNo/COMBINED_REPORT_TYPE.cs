namespace CyvaNo {
	using CyvaNo;
	
	
	/// <summary>
	/// This enumerator is an simplication of the RENDALIN Excel EnumReportTabType enum type and is defined in order for the URL format of the reports portal to be more sensible in the WPA VB6 code.  We also eliminate redundant values in the enumerator here as this enumeration is strictly for the report viewing system in WPA and is distinct from the actual RENDALIN EnumReportTabType.
    /// </summary>
	public enum COMBINED_REPORT_TYPE {
		
		/// <summary>
		/// COUNT is not a report. It equals the number of reports, 0 to 26, so a new report takes
		/// 27 and COUNT moves up.
		/// </summary>
		COUNT = 27,
		
		TURBULENT_RISK_REGIME = 26,
		
		INCOME_POTENTIAL = 25,
		
		INCOME_PROBABILITY = 24,
		
		INCOME_DISTRIBTION = 23,
		
		WEALTH_POTENTIAL = 22,
		
		WEALTH_PROBABILITY = 21,
		
		WEALTH_DISTRIBUTION = 20,
		
		CASH_FLOWS_SETUP = 19,
		
		VAR_SENSITIVITIES = 18,
		
		CONTINUOUS_RISK_BUDGETS = 17,
		
		RISK_BUDGETS = 16,
		
		JPOL = 15,
		
		PROBABILITY_OF_LOSS = 14,
		
		VALUE_AT_RISK = 13,
		
		DISTRIBUTION_METRICS = 12,
		
		HIGHER_MOMENTS = 11,
		
		EFFICIENT_SURFACE_CHART = 10,
		
		RELATIVE_ALLOCATIONS = 9,
		
		ABSOLUTE_ALLOCATIONS = 8,
		
		CONSTRAINTS = 7,
		
		FSO_CONFIG = 6,
		
		PARAMETRIC_OPTIMIZATION_CONFIG = 5,
		
		RETURN = 4,
		
		CORRELATION = 3,
		
		RISK = 2,
		
		EFFECTIVE_TAX_RATES = 1,
		
		/// <summary>
		/// These numbers form the report portal's URLs, so renumbering a report changes which
		/// report an existing URL opens.
		/// </summary>
		CURRENT_BENCHMARK = 0,
	}
}
