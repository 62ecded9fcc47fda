/*
 * Time-series frequencies numbered zero to three, unlike the per-year counts in DATA_FREQUENCY.
 */
namespace CyvaNo
{
    public enum TIME_SERIES_DATA_FREQUENCY
    {
        Daily = 0,
        Monthly,
        Quarterly,
        Yearly
    }
}
