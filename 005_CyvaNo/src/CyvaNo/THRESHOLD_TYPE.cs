/*
 * Threshold kinds: EXPECTED_RETURN is zero and default, STANDARD_DEVIATION is one.
 */
namespace CyvaNo
{
    public enum THRESHOLD_TYPE
    {
        EXPECTED_RETURN = 0,
        STANDARD_DEVIATION
    }
}
