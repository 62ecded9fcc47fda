/*
 * Effective tax mode, where Calculated is zero and so the default.
 */
namespace CyvaNo
{
    public enum EFFECTIVE_TAX_MODE
    {
        Calculated = 0,
        UserDefined
    }
}
