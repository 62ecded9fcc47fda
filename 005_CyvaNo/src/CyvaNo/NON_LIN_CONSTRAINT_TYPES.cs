/*
 * Nonlinear constraint kinds, with NONE as zero and the rest numbered upward.
 */
namespace CyvaNo
{
    public enum NON_LIN_CONSTRAINT_TYPES
    {
        NONE = 0,
        RISK,
        TRACKING_ERROR_1,
        TRACKING_ERROR_2
    }
}
