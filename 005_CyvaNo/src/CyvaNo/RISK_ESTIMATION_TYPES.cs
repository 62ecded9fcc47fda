/*
 * Risk estimation methods; Historical is zero and so the default, while None comes last.
 */
namespace CyvaNo
{
    public enum RISK_ESTIMATION_TYPES
    {
        Historical = 0,
        Exponential,
        Outlier,
        Blend,
        Inlier,
        Threshold,
        Views,
        MLEHistorical,
        PreTaxViews,
        None
    }
}
