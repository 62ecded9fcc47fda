/*
 * Optimization increment kinds, with None as zero and the rest numbered upward.
 */
namespace CyvaNo
{
    public enum OPTIMIZATION_INCREMENT_TYPES
    {
        None = 0,
        AbsRiskAversion,
        TEAversion,
        TEAversionRatio,
        TEAversion2
    }
}
