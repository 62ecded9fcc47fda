using System;
using System.Collections;
using System.Data;

namespace CyvaNo
{
	public unsafe partial class HelperTaxes
	{
		/// <summary>
		/// The InstrumentTax columns kept as per-instrument vectors in the mirror, one value per
		/// instrument in display order.
		/// </summary>
		public const string FEDERAL_RATE = "m_federal_rate";
		public const string STATE_RATE = "m_state_rate";
		public const string ORDINARY_INCOME = "m_ordinary_income";
		public const string QUALIFIED_DIVIDENDS = "m_qualified_dividends";
		public const string CAPITAL_GAINS = "m_capital_gains";
		public const string UNREALIZED_GAINS = "m_unrealized_gains";
		public const string CALCULATED_EFFECTIVE_TAX_RATE = "m_calculated_effective_tax_rate";
		public const string USER_EFFECTIVE_TAX_RATE = "m_user_effective_tax_rate";

		// The ids of the instruments the vectors were loaded for, in the same order.
		public const string INSTRUMENT_ID = "m_instrument_id";

		private static readonly string[] m_tax_vector_columns = {
			FEDERAL_RATE, STATE_RATE, ORDINARY_INCOME, QUALIFIED_DIVIDENDS, CAPITAL_GAINS,
			UNREALIZED_GAINS, CALCULATED_EFFECTIVE_TAX_RATE, USER_EFFECTIVE_TAX_RATE };

		/// <summary>
		/// The active scenario's Taxes row, or null.
		/// </summary>
		public Document.TaxesRow GetTaxesRow()
		{
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_Taxes");
			return (rows.Length > 0) ? (Document.TaxesRow)rows[0] : null;
		}

		/// <summary>
		/// Reads the InstrumentTax rows into the mirror's vectors, in display order. An instrument
		/// without a row, or a column without a value, gives DBNull.
		/// </summary>
		public bool LoadTaxVectorsFromDocument()
		{
			Document.TaxesRow taxes = GetTaxesRow();
			if(taxes == null)
			{
				return false;
			}
			ArrayList ids = GetCurrentInstrumentIds();
			foreach(string column in m_tax_vector_columns)
			{
				ArrayList values = new ArrayList();
				foreach(string asset_id in ids)
				{
					DataRow row = GetInstrumentTaxRow(taxes, asset_id);
					values.Add((row == null) ? DBNull.Value : row[column]);
				}
				BinaryDocumentMirror.Instance().SetTaxVector(column, values);
			}
			BinaryDocumentMirror.Instance().SetTaxVector(INSTRUMENT_ID, ids);
			return true;
		}

		/// <summary>
		/// Writes the mirror's vectors to one InstrumentTax row per instrument they were loaded
		/// for (without such a list, the instruments in display order), adding the rows that are
		/// missing. A vector shorter than the list leaves the rest alone.
		/// </summary>
		public bool SaveTaxVectorsToDocument()
		{
			Document.TaxesRow taxes = GetTaxesRow();
			if(taxes == null)
			{
				return false;
			}
			ArrayList ids = BinaryDocumentMirror.Instance().GetTaxVector(INSTRUMENT_ID);
			if(ids == null)
			{
				ids = GetCurrentInstrumentIds();
			}
			for(int i = 0; i < ids.Count; i++)
			{
				string asset_id = ids[i] as string;
				if(asset_id == null)
				{
					continue;
				}
				DataRow row = GetInstrumentTaxRow(taxes, asset_id);
				if(row == null)
				{
					DataTable table = taxes.Table.DataSet.Tables["InstrumentTax"];
					row = table.NewRow();
					row["m_instrument_id"] = asset_id;
					row.SetParentRow(taxes, taxes.Table.DataSet.Relations["Taxes_InstrumentTax"]);
					table.Rows.Add(row);
				}
				foreach(string column in m_tax_vector_columns)
				{
					ArrayList values = BinaryDocumentMirror.Instance().GetTaxVector(column);
					if(values != null && i < values.Count)
					{
						row[column] = (values[i] == null) ? DBNull.Value : values[i];
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the four tax rates and the effective tax mode (by name) to the Taxes row.
		/// </summary>
		public bool SaveTaxAttributesToDocument()
		{
			Document.TaxesRow row = GetTaxesRow();
			BinaryDocumentMirror.TaxAnalysisRowStruct* tax_analysis_row_struct = BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct();
			if(row == null || tax_analysis_row_struct == null)
			{
				return false;
			}
			row.m_federal_tax_rate = tax_analysis_row_struct->m_federal_tax_rate;
			row.m_state_tax_rate = tax_analysis_row_struct->m_state_tax_rate;
			row.m_qualified_dividend_federal_tax_rate = tax_analysis_row_struct->m_qualified_dividend_federal_tax_rate;
			row.m_capital_gains_tax_rate = tax_analysis_row_struct->m_capital_gains_tax_rate;
			row.m_effective_tax_mode = ((EFFECTIVE_TAX_MODE)tax_analysis_row_struct->m_effective_tax_method).ToString();
			return true;
		}

		/// <summary>
		/// Computes each instrument's effective tax rate from its vectors into the calculated
		/// vector. The shares of total return are taxed as realized: ordinary income at the
		/// instrument's federal plus state rate, qualified dividends at the qualified dividend
		/// federal rate plus state, realized capital gains at the capital gains rate plus state;
		/// the unrealized share is not taxed. A missing value counts 0.
		/// </summary>
		public bool RecalculateEffectiveTaxRates()
		{
			BinaryDocumentMirror.TaxAnalysisRowStruct* rates = BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct();
			if(rates == null)
			{
				return false;
			}
			int num_instruments = DocumentNavigation.GetNumInstruments();
			ArrayList effective = new ArrayList();
			for(int i = 0; i < num_instruments; i++)
			{
				double federal = GetTaxVectorValue(FEDERAL_RATE, i);
				double state = GetTaxVectorValue(STATE_RATE, i);
				double ordinary = GetTaxVectorValue(ORDINARY_INCOME, i);
				double qualified = GetTaxVectorValue(QUALIFIED_DIVIDENDS, i);
				double capital_gains = GetTaxVectorValue(CAPITAL_GAINS, i);
				effective.Add(ordinary * (federal + state)
					+ qualified * (rates->m_qualified_dividend_federal_tax_rate + state)
					+ capital_gains * (rates->m_capital_gains_tax_rate + state));
			}
			BinaryDocumentMirror.Instance().SetTaxVector(CALCULATED_EFFECTIVE_TAX_RATE, effective);
			return true;
		}

		private static ArrayList GetCurrentInstrumentIds()
		{
			ArrayList ids = new ArrayList();
			int num_instruments = DocumentNavigation.GetNumInstruments();
			for(int i = 0; i < num_instruments; i++)
			{
				ids.Add(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1));
			}
			return ids;
		}

		private static double GetTaxVectorValue(string column, int index)
		{
			ArrayList values = BinaryDocumentMirror.Instance().GetTaxVector(column);
			if(values == null || index >= values.Count || values[index] == null || values[index] == DBNull.Value)
			{
				return 0.0;
			}
			return Convert.ToDouble(values[index]);
		}

		private static DataRow GetInstrumentTaxRow(Document.TaxesRow taxes, string asset_id)
		{
			foreach(DataRow row in taxes.GetChildRows("Taxes_InstrumentTax"))
			{
				if(!row.IsNull("m_instrument_id") && (string)row["m_instrument_id"] == asset_id)
				{
					return row;
				}
			}
			return null;
		}
	}
}
