/*
 * Report kinds numbered from zero, with SUMMARY_OF_PORTFOLIOS first and default, and the three
 * PORTFOLIO_ kinds last.
 */
namespace CyvaNo
{
    public enum REPORT_TYPE
    {
        SUMMARY_OF_PORTFOLIOS = 0,
        HIGHER_MOMENTS,
        DISTRIBUTION_METRICS,
        RISK_BUDGETS,
        CONTINUOUS_RISK_BUDGETS,
        VAR_SENSITIVITIES,
        PORTFOLIO_VAR,
        PORTFOLIO_POL,
        PORTFOLIO_JPOL
    }
}
