/*
 * Declares a name-and-description update contract, and a partial class exposing a public DataTable
 * and an enum naming three columns.
 */
using System.Data;
using System.Windows.Forms;

internal interface IUpdateable
{
    void UpdateCompanyTicker(string companyName, string description);
}

namespace AlnoBex
{
    public partial class TickerNameResolver
    {

        public DataTable lookupTable;

        /// <summary>
        /// Members take the default values 0, 1 and 2 in declared order.
        /// </summary>
        public enum TICKER_TABLE_COLUMNS
        {
            TICKER_SYMBOL,
            DESCRIPTION,
            MARKET
        }
}
}
