using System.Data;

namespace AlnoBex
{
    public partial class TickerNameResolver
    {
        /// <summary>
        /// The rows of lookupTable whose ticker symbol starts with the text, ignoring case, by
        /// symbol. lookupTable is filled by whoever creates the resolver; without it no row
        /// matches.
        /// </summary>
        public DataView SearchTicker(string search)
        {
            return Search(TICKER_TABLE_COLUMNS.TICKER_SYMBOL, EscapeLike(search) + "*");
        }

        /// <summary>
        /// The rows of lookupTable whose description contains the text, ignoring case, by
        /// symbol.
        /// </summary>
        public DataView SearchDescription(string search)
        {
            return Search(TICKER_TABLE_COLUMNS.DESCRIPTION, "*" + EscapeLike(search) + "*");
        }

        private DataView Search(TICKER_TABLE_COLUMNS column, string pattern)
        {
            if (lookupTable == null)
            {
                lookupTable = new DataTable("Tickers");
                foreach (string name in System.Enum.GetNames(typeof(TICKER_TABLE_COLUMNS)))
                {
                    lookupTable.Columns.Add(name, typeof(string));
                }
            }
            lookupTable.CaseSensitive = false;
            string column_name = lookupTable.Columns[(int)column].ColumnName;
            string sort = lookupTable.Columns[(int)TICKER_TABLE_COLUMNS.TICKER_SYMBOL].ColumnName;
            return new DataView(lookupTable, "[" + column_name + "] LIKE '" + pattern + "'", sort, DataViewRowState.CurrentRows);
        }

        // Quotes doubled; the LIKE wildcards * and % taken literally.
        private static string EscapeLike(string text)
        {
            string escaped = (text == null) ? "" : text.Replace("'", "''");
            return escaped.Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
        }
    }
}
