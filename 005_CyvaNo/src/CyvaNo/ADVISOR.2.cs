using System;
using System.Collections;
using System.Data;

namespace CyvaNo
{
	// The other part of HelperAssetSelection is in ADVISOR.cs.
	public partial class HelperAssetSelection
	{
		protected HelperAssetSelection()
		{
			m_asset_classes = new ArrayList();
			m_countries = new ArrayList();
			m_currencies = new ArrayList();
			m_country_block = new ArrayList();
			m_currency_block = new ArrayList();
			m_denominated_currency = new ArrayList();
		}

		/// <summary>
		/// An instrument's id is its series name; the second and later selections of one series
		/// carry their number after the duplicate delimiter ("name*_*_*2"), as
		/// ExtractDuplicateAssetId reads it.
		/// </summary>
		protected string GenerateAssetId(DataRow row)
		{
			string asset_id = row[(int)SELECTED_ASSETS_COLUMNS.SERIES_NAME].ToString();
			object duplicate = row[(int)SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID];
			if(duplicate != DBNull.Value && Convert.ToInt32(duplicate) > 0)
			{
				asset_id += m_dup_asset_id_delim + Convert.ToInt32(duplicate);
			}
			return asset_id;
		}

		// Adds each value of the series' attributes not listed yet to the search filter lists,
		// kept sorted.
		protected void PopulateSearchFilterComboBoxesProcessTable(Matricies.SummaryDataTable table)
		{
			string[] columns = { "AssetClass", "Country", "Currency", "CountryBlock", "CurrencyBlock", "DenominatedCurrency" };
			ArrayList[] lists = { m_asset_classes, m_countries, m_currencies, m_country_block, m_currency_block, m_denominated_currency };
			foreach(DataRow row in table.Rows)
			{
				for(int i = 0; i < columns.Length; i++)
				{
					string value = row[columns[i]].ToString();
					if(value.Length > 0 && !lists[i].Contains(value))
					{
						lists[i].Add(value);
						lists[i].Sort();
					}
				}
			}
		}
	}
}
