/*
 * Data frequencies whose values are the number of such periods in one year.
 */
namespace CyvaNo
{
    public enum DATA_FREQUENCY
    {
        Yearly = 1,
        Quarterly = 4,
        Monthly = 12,
        Daily = 252
    }
}
