/*
 * Sections of a custom report, numbered in order from zero.
 */
namespace CyvaNo
{
    public enum CUSTOM_REPORT_SECTIONS
    {
        COVER_PAGE = 0,
        LEGAL_DISCLAIMER = 1,
        ASSET_ALLOCATION = 2,
        ASSET_ALLOCATION_DOLLAR = 3,
        EFFICIENT_FRONTIER = 4,
        PROBABILITY_OF_LOSS = 5,
        VALUE_AT_RISK = 6,
        CUMULATIVE_GROWTH = 7,
        MAXIMUM_DRAWDOWN = 8,
        TRAILING_RETURNS = 9,
        TURBULENT_RISK_ANALYSIS = 10,
        DISTRIBUTION_OF_WEALTH = 11,
        TARGET_WEALTH_PROBABILITY = 12,
        WEALTH_POTENTIAL = 13,
        DISTRIBUTION_OF_INCOME = 14,
        TARGET_INCOME_PROBABILITY = 15,
        INCOME_POTENTIAL = 16,
        APPENDIX_RETURN_ASSUMPTIONS = 17,
        APPENDIX_CORRELATION_MATRIX = 18,
        APPENDIX_EFFECTIVE_TAX_RATES = 19,
        APPENDIX_CASH_FLOWS = 20,
        APPENDIX_OPTIMIZATION_CONFIG = 21,
        APPENDIX_MVTE_INFORMATION = 22,
        APPENDIX_REFERENCES = 23,
        /// <summary>
        /// COUNT equals the number of sections listed before it (twenty-four), so it can bound
        /// loops or size per-section arrays; it must stay last and grow when a section is added.
        /// </summary>
        COUNT = 24
    }
}
