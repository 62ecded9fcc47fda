/*
 * Utility function kinds, with None as zero and so the default.
 */
namespace CyvaNo
{
    public enum UTILITY_TYPES
    {
        None = 0,
        POWER,
        BILINEAR,
        S_SHAPE,
        CUSTOM_UTILITY1,
        CUSTOM_UTILITY2,
        BSUT_FUNCTION
    }
}
