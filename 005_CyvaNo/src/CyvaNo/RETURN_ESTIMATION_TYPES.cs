/*
 * Return estimation methods; Historical is zero and so the default, while None comes last.
 */
namespace CyvaNo
{
    public enum RETURN_ESTIMATION_TYPES
    {
        Historical = 0,
        Beta,
        Implied,
        Views,
        HistViews,
        BetaViews,
        BlackLitterman,
        MLEHistorical,
        PreTaxViews,
        None
    }
}
