/*
 * Categories of constraint, with NONE as the zero default value.
 */
namespace CyvaNo
{
    public enum CONSTRAINT_CATEGORIES
    {
        NONE = 0,
        PORTFOLIO_CONSTRAINT = 1,
        ASSET_CONSTRAINT = 2,
        GROUP_CONSTRAINT = 3,
        RATIO_CONSTRAINT = 4
    }
}
