/*
 * Specialized return attribute kinds numbered from zero, with RiskFreeRate first and default.
 */
namespace CyvaNo
{
    public enum SPECIALIZED_RETURN_ATTRIBUTE_TYPES
    {
        RiskFreeRate = 0,
        MarketReturn,
        MarketPortfolioWeight,
        ViewConfidence
    }
}
