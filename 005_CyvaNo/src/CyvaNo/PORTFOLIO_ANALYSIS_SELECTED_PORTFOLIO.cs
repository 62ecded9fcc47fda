/*
 * Portfolios that can be picked for analysis, with None as the zero default.
 */
namespace CyvaNo
{
    public enum PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO
    {
        None = 0,
        Current,
        Benchmark1,
        Benchmark2,
        Optimal,
        OptimalAlternative,
        FullScale,
        FullScaleMeanVariance
    }
}
