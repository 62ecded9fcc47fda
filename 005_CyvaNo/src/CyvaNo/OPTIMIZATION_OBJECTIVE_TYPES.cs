/*
 * Optimization objectives; MV is zero and so the default, while None comes last.
 */
namespace CyvaNo
{
    public enum OPTIMIZATION_OBJECTIVE_TYPES
    {
        MV = 0,
        MTE,
        MVTE,
        MTT,
        FSO,
        FSO_MV,
        None
    }
}
