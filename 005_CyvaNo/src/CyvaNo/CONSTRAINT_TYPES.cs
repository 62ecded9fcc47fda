/*
 * Kinds of constraint numbered from one to nine, with NONE as the zero default.
 */
namespace CyvaNo
{
    public enum CONSTRAINT_TYPES
    {
        NONE = 0,
        Return = 1,
        Duration = 2,
        Weight = 3,
        Ratio = 4,
        Beta = 5,
        Risk = 6,
        TrackingError = 7,
        TrackingError2 = 8,
        SumOfAssetWeights = 9
    }
}
