/*
 * Display types for efficient portfolios, with None as the zero default.
 */
namespace CyvaNo
{
    public enum EFFICIENT_PORTFOLIO_DISPLAY_TYPE
    {
        None = 0,
        AbsReturnAndRisk,
        AbsReturnAndTE,
        RelReturnAndTE
    }
}
