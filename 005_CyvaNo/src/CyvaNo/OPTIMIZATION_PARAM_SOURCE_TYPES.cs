/*
 * Parameter sources for optimization, where User is zero and so the default.
 */
namespace CyvaNo
{
    public enum OPTIMIZATION_PARAM_SOURCE_TYPES
    {
        User,
        Increment,
        FullScale
    }
}
