/*
 * PRA portfolio kinds numbered zero to six; COUNT, seven, must stay last so it matches the number
 * of kinds.
 */
namespace CyvaNo
{
    public enum PRA_PORTFOLIOS_TYPE
    {
        MV_SAME_RETURN = 0,
        MV_SAME_RISK = 1,
        MT_SAME_RETURN = 2,
        MT_SAME_TRACKING_ERROR = 3,
        MVT_SAME_RETURN = 4,
        MVT_SAME_RISK = 5,
        MVT_SAME_TRACKING_ERROR = 6,
        COUNT = 7
    }
}
