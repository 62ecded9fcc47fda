/*
 * Operator codes numbered zero to two: LEEQ, then EQ, then LGEQ.
 */
namespace CyvaNo
{
    public enum QP_DLL_OPERATORS
    {
        LEEQ = 0,
        EQ,
        LGEQ
    }
}
