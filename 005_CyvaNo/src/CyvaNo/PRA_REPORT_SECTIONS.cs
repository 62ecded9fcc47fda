/*
 * PRA report sections numbered in order from zero; unlike the custom report sections, this enum
 * has no COUNT member.
 */
namespace CyvaNo
{
    public enum PRA_REPORT_SECTIONS
    {
        PRA_INTRDOCUTION = 0,
        PRA_CORRELATIONS = 1,
        PRA_EFFICIENT_PORTFOLIOS_INTRODUCTION = 2,
        PRA_EFFICIENT_PORTFOLIOS = 3,
        PRA_EXPECTED_RETURNS = 4,
        PRA_EXPECTED_RISK = 5,
        PRA_EXPOSURE_TO_LOSS = 6,
        PRA_RISK_BUDGETS = 7
    }
}
