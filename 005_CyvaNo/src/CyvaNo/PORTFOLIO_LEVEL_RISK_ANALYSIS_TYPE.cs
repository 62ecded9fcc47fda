/*
 * Portfolio-level risk analysis kinds, with None as the zero default.
 */
namespace CyvaNo
{
    public enum PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE
    {
        None = 0,
        VAR,
        POL,
        JPOL
    }
}
