/*
 * Threshold operators where LGEQ is one, but it is two in QP_DLL_OPERATORS.
 */
namespace CyvaNo
{
    public enum THRESHOLD_OPERATOR
    {
        LEEQ = 0,
        LGEQ
    }
}
