using System;
using System.Collections;
using System.Xml.XPath;

namespace CyvaNo
{
	public partial class HelperPortfolioConstruction : DocumentObserver
	{
		/// <summary>
		/// Shared instance, created on the first Instance() call and returned by every later call.
		/// </summary>
		private static HelperPortfolioConstruction m_instance = null;
	
		/// <summary>
		/// Filled only by RefreshHashtable from the instrument rows. The id-keyed tables use the
		/// instrument id as key, while this reverse table is keyed by the boxed int display order.
		/// </summary>
		private System.Collections.Hashtable m_hsh_asset_id_to_display_order;
		private System.Collections.Hashtable m_hsh_display_order_to_asset_id;
		private System.Collections.Hashtable m_hsh_asset_id_to_display_name;
        /// <summary>
        /// Maps a currency code to its display symbol, read by SetBaseCurrency; codes not present
        /// fall back to "$".
        /// </summary>
        private System.Collections.Hashtable m_hsh_fx2symbol;


		private static XPathExpression m_get_active_scenario = null;
		private static XPathExpression m_get_instruments_node = null;
		private static XPathExpression m_get_instrument_row_by_display_order = null;
		private static XPathExpression m_get_cportfolio_instruments_row = null;
		private static XPathExpression m_get_cportfolio_instrument_row_by_id = null;
		private static XPathExpression m_get_bportfolio_instruments_row = null;
		private static XPathExpression m_get_bportfolio_instrument_row_by_id = null;
		private static XPathExpression m_get_portfolio_instrument_row_by_asset_id = null;
		private static string m_daily_date_str;
		private static string m_monthly_date_str;

		#region Public Functions

		/// <summary>
		/// Creates the instance on first use; after that the same object is returned, so all
		/// callers share its hashtables.
		/// </summary>
		public static HelperPortfolioConstruction Instance()
		{
			if(null == m_instance)
			{
				m_instance = new HelperPortfolioConstruction();
			}

			return m_instance;
		}

		/// <summary>
		/// Returns -1 when the tables are absent or the id is not a key. DeleteCurrentInfo and
		/// DeleteBenchmark treat that -1 as "instrument no longer in the document".
		/// </summary>
		public int GetDisplayOrderByAssetId(string asset_id)
		{
			int display_order = -1;
			if(null != m_hsh_asset_id_to_display_order && m_hsh_asset_id_to_display_order.ContainsKey(asset_id.ToString()))
			{
				display_order = Convert.ToInt32(m_hsh_asset_id_to_display_order[asset_id.ToString()]);
			}
			return display_order;
		}

		/// <summary>
		/// Returns null when the display order is not a key, for example before RefreshHashtable
		/// has run.
		/// </summary>
		public string GetAssetIdByDisplayOrder(int display_order)
		{
			string asset_id = null;
			if(null != m_hsh_display_order_to_asset_id && m_hsh_display_order_to_asset_id.ContainsKey(display_order))
			{				
				asset_id = m_hsh_display_order_to_asset_id[display_order].ToString();
			}
			return asset_id;

		}

		/// <summary>
		/// Returns null for ids that are not in the table.
		/// </summary>
		public string GetDisplayNameByAssetId(string asset_id)
		{
			string display_name = null;
			if(null != m_hsh_asset_id_to_display_name && m_hsh_asset_id_to_display_name.ContainsKey(asset_id.ToString()))
			{
				display_name = m_hsh_asset_id_to_display_name[asset_id.ToString()].ToString();
			}
			return display_name;
		}


		#endregion Public Functions

		#region Text Box Binding

		//Store portfolio text until doc is loaded.
		protected void LoadCustomPortfolioNamesFromDocument()
		{
			//Load text from document into binarydocmir.
			if(!GetCPortfolioInstrumentsRow().CurrentPortfolioRow.Ism_customNameNull())
				BinaryDocumentMirror.Instance().SetPortfolioName(1,this.GetCPortfolioInstrumentsRow().CurrentPortfolioRow.m_customName);
			// Mirror slot 1 holds the current portfolio name, 2 benchmark 1 and 3 benchmark 2. A
			// slot is written only when the row's custom name is not null, so null names leave the
			// mirror's value unchanged.
			if(!GetBPortfolioInstrumentsRow(BENCHMARK_TYPES.BENCHMARK1).BenchmarkRow.Ism_customNameNull())
				BinaryDocumentMirror.Instance().SetPortfolioName(2,this.GetBPortfolioInstrumentsRow(BENCHMARK_TYPES.BENCHMARK1).BenchmarkRow.m_customName);
			if(!GetBPortfolioInstrumentsRow(BENCHMARK_TYPES.BENCHMARK2).BenchmarkRow.Ism_customNameNull())
				BinaryDocumentMirror.Instance().SetPortfolioName(3,GetBPortfolioInstrumentsRow(BENCHMARK_TYPES.BENCHMARK2).BenchmarkRow.m_customName);			
		}

		//Store col based text when doc is saved
		protected void SaveCustomPortfolioNamesFromDocument()
		{
			// Unlike loading, this copies all three mirror names back unconditionally, so whatever
			// the mirror holds, including values set through SetCustomPortfolioName, reaches the
			// rows.
			this.GetCPortfolioInstrumentsRow().CurrentPortfolioRow.m_customName =															BinaryDocumentMirror.Instance().GetPortfolioName(1);
			this.GetBPortfolioInstrumentsRow(BENCHMARK_TYPES.BENCHMARK1).BenchmarkRow.m_customName =		BinaryDocumentMirror.Instance().GetPortfolioName(2);
			this.GetBPortfolioInstrumentsRow(BENCHMARK_TYPES.BENCHMARK2).BenchmarkRow.m_customName =		BinaryDocumentMirror.Instance().GetPortfolioName(3);
		}

		//Set portfolio custom name as changed by user.
		public void SetCustomPortfolioName(int portfolioNum, string name)
		{
			// Only the mirror changes here; the document row receives the name when
			// SaveCustomPortfolioNamesFromDocument runs.
			BinaryDocumentMirror.Instance().SetPortfolioName(portfolioNum,name);
		}

		public string GetCustomPortfolioName(int portfolioNum)
		{
			return BinaryDocumentMirror.Instance().GetPortfolioName(portfolioNum);
		}

		#endregion Text Box Binding

		#region Prepare Matrix to send to Matlab

		/// <summary>
		/// Fills output from the mirror's cached current weights, not from the document rows.
		/// </summary>
		unsafe public bool GetCurrentWeights(mwArray* output)
		{
			return BinaryDocumentMirror.Instance().GetActiveCurrentWeightsMatrix(output);
		}

		/// <summary>
		/// Updates the weight of an existing current-portfolio row for this id. Otherwise it
		/// creates a new child row under the current portfolio's parent row. It returns false only
		/// when there is neither a matching row nor a parent row.
		/// </summary>
		public bool SetCurrentWeightToDocument(string asset_id, double weight)
		{
			bool bRet = false;
			Document.CPortfolioInstrumentRow oRow = GetCPortfolioInstrumentByID(asset_id);
			if(oRow != null)
			{
				oRow.m_weight = weight;
				bRet = true;
			}
			else
			{
				Document.CPortfolioInstrumentsRow oParentRow = GetCPortfolioInstrumentsRow();
				if(oParentRow != null)
				{
					Document.CPortfolioInstrumentRow oNewRow = DocumentManager.Instance().CPortfolioInstrument.NewRow();
					oNewRow.m_instrument_id = asset_id;
					oNewRow.m_weight = weight;
					oNewRow.CPortfolioInstrumentsRow = oParentRow;
					DocumentManager.Instance().CPortfolioInstrument.AddCPortfolioInstrumentRow(oNewRow);
					bRet = true;
				}

			}

			return bRet;
		}

		/// <summary>
		/// Any type other than BENCHMARK1 reads the benchmark 2 matrix.
		/// </summary>
		unsafe public bool GetBenchmarkWeights(mwArray* output, BENCHMARK_TYPES type)
		{
			bool bRet = false;

			if(BENCHMARK_TYPES.BENCHMARK1 == type)
			{
				bRet = BinaryDocumentMirror.Instance().GetActiveBenchmark1WeightsMatrix(output);
			}
			else
			{
				bRet = BinaryDocumentMirror.Instance().GetActiveBenchmark2WeightsMatrix(output);
			}
			
			return bRet;
		
		}

		/// <summary>
		/// Same update-or-insert rule as SetCurrentWeightToDocument, applied to the benchmark
		/// portfolio selected by type.
		/// </summary>
		public bool SetBenchmarkWeightToDocument(BENCHMARK_TYPES type, string asset_id, double weight)
		{
			bool bRet = false;
			Document.BPortfolioInstrumentRow oRow = GetBPortfolioInstrumentByID(type, asset_id);
			if(oRow != null)
			{
				oRow.m_weight = weight;
				bRet = true;
			}
			else
			{
				Document.BPortfolioInstrumentsRow oParentRow = GetBPortfolioInstrumentsRow(type);
				if(oParentRow != null)
				{
					Document.BPortfolioInstrumentRow oNewRow = DocumentManager.Instance().BPortfolioInstrument.NewRow();
					oNewRow.m_instrument_id = asset_id;
					oNewRow.m_weight = weight;
					oNewRow.BPortfolioInstrumentsRow = oParentRow;
					DocumentManager.Instance().BPortfolioInstrument.AddBPortfolioInstrumentRow(oNewRow);
					bRet = true;
				}

			}

			return bRet;
		}

		unsafe public bool GetTransactionCosts(mwArray* output)
		{
			return BinaryDocumentMirror.Instance().GetActiveTransactionCostsMatrix(output);
		}

		/// <summary>
		/// The cost is stored on the instrument row, found by mapping id to display order first. An
		/// id missing from the hashtable yields -1, and false is returned whenever no row comes
		/// back for that order.
		/// </summary>
		public bool SetTransactionCostToDocument(string asset_id, double cost)
		{
			bool bRet = false;
			int display_order = Instance().GetDisplayOrderByAssetId(asset_id);
			Document.InstrumentRow oRow = GetInstrumentRowByDisplayOrder(display_order);
			if(oRow != null)
			{
				oRow.m_transaction_cost = cost;
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Reads the cached matrix; GetAssetTypeIndicatorAsMatrixFromDocument rebuilds the values
		/// from the instrument rows instead.
		/// </summary>
		unsafe public bool GetAssetTypeIndicatorAsMatrix(mwArray* @out)
		{
			return BinaryDocumentMirror.Instance().GetAssetTypeIndicatorMatrix(@out);
		}

		/// <summary>
		/// Builds one value per instrument in a native double buffer. Position i takes the row with
		/// display order i+1, so display orders are assumed to run from 1 to the instrument count.
		/// </summary>
		unsafe public bool GetAssetTypeIndicatorAsMatrixFromDocument(mwArray* @out)
		{
			int num_of_assets = DocumentNavigation.GetNumInstruments();
			double* Temp = (double*)Library.NativeMethods.cpt((uint)(num_of_assets * sizeof(Double)));
			int i = 0;
			// The stored value is the index of the row's type string among the ASSET_TYPE enum
			// names. For example, a type equal to the third name gives 2.
			Array AssetTypes = Enum.GetNames(typeof(ASSET_TYPE));
			int tmpElementFound;
			// With zero instruments the do-while is skipped, since it would otherwise write one
			// element before testing the bound.
			if(num_of_assets > 0)
			{
				do
				{
					// A null type or a type that matches no enum name gives IndexOf -1, and the
					// element then gets 1.
					tmpElementFound = Array.IndexOf(AssetTypes, GetAssetTypeIndicator(i+1));
					if(tmpElementFound >= 0)
					{
						*(Temp + i) = tmpElementFound;
					}
					else
					{
						*(Temp + i) = 1;
					}
					i++;
				} while(i < num_of_assets);
			}

			// Copies num_of_assets doubles into out's array; a -1 result triggers ben.
			if(Library.NativeMethods.array_ref_set_numeric_mxDouble(@out->m_pr, Temp, num_of_assets) == -1)
			{
				Library.NativeMethods.ben();
			}

			// The buffer comes from cpt and is released with cpr after the copy, on every path.
			// The method returns true regardless of the copy result.
			Library.NativeMethods.cpr((void*)Temp);

			return true;
		}

		/// <summary>
		/// Returns null when no instrument row has this display order.
		/// </summary>
		public string GetAssetTypeIndicator(int display_order)
		{
			Document.InstrumentRow oInstrumentRow = GetInstrumentRowByDisplayOrder(display_order);
			string assetType = null;
			if(null != oInstrumentRow)
			{
				assetType = oInstrumentRow.m_type;
			}
			return assetType;
		}

		/// <summary>
		/// An unknown id maps to display order -1, and the result is whatever the display-order
		/// overload returns for -1.
		/// </summary>
		public string GetAssetTypeIndicator(string asset_id)
		{
			return GetAssetTypeIndicator(GetDisplayOrderByAssetId(asset_id));
		}

		#endregion Prepare Matrix to send to Matlab
		#region Parse Matlab output to Document		

		/// <summary>
		/// When output and weights point to different arrays, weights' data is first copied into
		/// output. In both cases output is then stored in the mirror and the change event fires.
		/// </summary>
		unsafe public bool CalculateCurrentWeights(mwArray* output, mwArray* weights)
		{
			if(output != weights)
			{
				if(Library.NativeMethods.array_ref_set(output->m_pr, weights->m_pr) == -1)
				{
					Library.NativeMethods.ben();
				}
			}
			return RefreshCurrentWeightsMatrix(output);
		}

		/// <summary>
		/// Same copy-then-refresh sequence as CalculateCurrentWeights, with type choosing which
		/// benchmark slot receives output.
		/// </summary>
		unsafe public bool CalculateBenchmarkWeights(BENCHMARK_TYPES type, mwArray* output, mwArray* weights)
		{
			if(output != weights)
			{
				if(Library.NativeMethods.array_ref_set(output->m_pr, weights->m_pr) == -1)
				{
					Library.NativeMethods.ben();
				}
			}
			return RefreshBenchmarkWeightsMatrix(type, output);
		}

		/// <summary>
		/// Same copy-then-refresh sequence, storing the transaction costs matrix.
		/// </summary>
		unsafe public bool CalculateTransactionCosts(mwArray* output, mwArray* costs)
		{
			if(output != costs)
			{
				if(Library.NativeMethods.array_ref_set(output->m_pr, costs->m_pr) == -1)
				{
					Library.NativeMethods.ben();
				}
			}
			return RefreshTransactionCostsMatrix(output);
		}

		/// <summary>
		/// Each Refresh method stores its matrix in the mirror before firing the event, so handlers
		/// reading the mirror see the new values.
		/// </summary>
		unsafe public bool RefreshAssetTypeIndicatorMatrix(mwArray* indicator)
		{
			BinaryDocumentMirror.Instance().SetAssetTypeIndicatorMatrix(indicator);
			DocumentObserver.FireOnAssetTypeIndicatorChange();
			return true;
		}

		unsafe public bool RefreshCurrentWeightsMatrix(mwArray* current_weights)
		{
			BinaryDocumentMirror.Instance().SetActiveCurrentWeightsMatrix(current_weights);
			DocumentObserver.FireOnCurrentWeightsChange();
			return true;
		}

		/// <summary>
		/// A type other than the two benchmarks stores nothing and fires no event, yet still
		/// returns true.
		/// </summary>
		unsafe public bool RefreshBenchmarkWeightsMatrix(BENCHMARK_TYPES type, mwArray* benchmark_weights)
		{
			switch(type)
			{
				case BENCHMARK_TYPES.BENCHMARK1:
					return RefreshBenchmark1WeightsMatrix(benchmark_weights);
				case BENCHMARK_TYPES.BENCHMARK2:
					return RefreshBenchmark2WeightsMatrix(benchmark_weights);
			}
			return true;
		}
		unsafe public bool RefreshBenchmark1WeightsMatrix(mwArray* benchmark1_weights)
		{
			BinaryDocumentMirror.Instance().SetActiveBenchmark1WeightsMatrix(benchmark1_weights);
			DocumentObserver.FireOnBenchmark1WeightsChange();
			return true;
		}

		unsafe public bool RefreshBenchmark2WeightsMatrix(mwArray* benchmark2_weights)
		{
			BinaryDocumentMirror.Instance().SetActiveBenchmark2WeightsMatrix(benchmark2_weights);
			DocumentObserver.FireOnBenchmark2WeightsChange();
			return true;
		}

		unsafe public bool RefreshTransactionCostsMatrix(mwArray* transaction_costs)
		{
			BinaryDocumentMirror.Instance().SetActiveTransactionCostsMatrix(transaction_costs);
			DocumentObserver.FireOnTransactionCostsChange();
			return true;
		}
		/// <summary>
		/// The passed matrix becomes the mirror's MLE returns matrix, and the selected historical
		/// returns event fires.
		/// </summary>
		unsafe public bool RefreshSelectedHistoricalReturnsMatrix(mwArray* transaction_costs)
		{
			BinaryDocumentMirror.Instance().SetMLEReturnsMatrix(transaction_costs);
			DocumentObserver.FireOnSelectedHistoricalReturnsChange();
			return true;
		}
		#endregion Parse Matlab output to Document

		/// <summary>
		/// The tables are cleared, then refilled from every instrument row. Hashtable.Add throws on
		/// a duplicate key, so each instrument id and each display order must be unique across the
		/// rows. With rows (id A, order 1) and (id B, order 2), the tables become A→1, B→2 and 1→A,
		/// 2→B.
		/// </summary>
		public bool RefreshHashtable()
		{
			m_hsh_asset_id_to_display_order.Clear();
			m_hsh_display_order_to_asset_id.Clear();
			m_hsh_asset_id_to_display_name.Clear();
			
			Document.InstrumentRow [] oRows = DocumentNavigation.GetInstrumentRows();
			int num_of_rows = oRows.Length;
			for(int i=0;i<num_of_rows;i++)
			{
				int display_order = (int)oRows[i].m_display_order;
				m_hsh_asset_id_to_display_order.Add(oRows[i].m_instrument_id, display_order);
				int display_order1 = (int)oRows[i].m_display_order;
				m_hsh_display_order_to_asset_id.Add(display_order1, oRows[i].m_instrument_id);
				m_hsh_asset_id_to_display_name.Add(oRows[i].m_instrument_id, oRows[i].m_name);
			}
			return true;
		}


		#region Misc. Public Functions
		/// <summary>
		/// Wraps the scenario's start date string in a TimeSeriesDate using the mirror's current
		/// data frequency. It returns false and leaves start_date_out unchanged when no string date
		/// is available.
		/// </summary>
		public bool GetStartDate(ref HelperTimeSeries.TimeSeriesDate start_date_out)
		{
			bool bRet = false;
			string start_date = null;
			TIME_SERIES_DATA_FREQUENCY freq = BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency();
			if(GetStartDate(ref start_date))
			{
				start_date_out = new HelperTimeSeries.TimeSeriesDate(freq, start_date);
				bRet = true;
			}


			return bRet;
		}

		/// <summary>
		/// Fails when there is no active scenario or its start date string is empty.
		/// </summary>
		public bool GetStartDate(ref string start_date_out)
		{
			bool bRet = false;
			Document.ScenarioRow oRow = GetActiveScenarioRow();
			if(null != oRow && oRow.m_start_date.Length > 0)
			{
				bRet = true;
				start_date_out = oRow.m_start_date;
			}
			return bRet;
		}

		public bool GetEndDate(ref HelperTimeSeries.TimeSeriesDate end_date_out)
		{
			bool bRet = false;
			string end_date = null;
			TIME_SERIES_DATA_FREQUENCY freq = BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency();
			if(GetEndDate(ref end_date))
			{
				end_date_out = new HelperTimeSeries.TimeSeriesDate(freq, end_date);
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Fails when there is no active scenario or its end date string is empty.
		/// </summary>
		public bool GetEndDate(ref string end_date_out)
		{
			bool bRet = false;
			Document.ScenarioRow oRow = GetActiveScenarioRow();
			if(null != oRow && oRow.m_end_date.Length > 0)
			{
				bRet = true;
				end_date_out = oRow.m_end_date;
			}
			return bRet;
		}

		public bool SetStartDate(HelperTimeSeries.TimeSeriesDate start_date_in)
		{
			if(null != start_date_in)
			{
				SetStartDate(start_date_in.GetDateString());
			}
			return false;
		}

		/// <summary>
		/// The string is written only if it converts to a positive integer under the current data
		/// frequency and an active scenario row exists.
		/// </summary>
		public bool SetStartDate(string start_date_in)
		{
			bool bRet = false;
			TIME_SERIES_DATA_FREQUENCY freq = BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency();
			if(HelperTimeSeries.TimeSeriesDate.ToInteger(new HelperTimeSeries.TimeSeriesDate(freq, start_date_in)) > 0)
			{
				Document.ScenarioRow oRow = GetActiveScenarioRow();
				if(null != oRow)
				{
					oRow.m_start_date = start_date_in;
					bRet = true;
				}
			}
			return bRet;
		}

		public bool SetEndDate(HelperTimeSeries.TimeSeriesDate end_date_in)
		{
			if(null != end_date_in)
			{
				SetEndDate(end_date_in.GetDateString());
			}
			return false;
		}

		/// <summary>
		/// Same validation and write rule as the string SetStartDate overload, applied to the end
		/// date.
		/// </summary>
		public bool SetEndDate(string end_date_in)
		{
			bool bRet = false;
			TIME_SERIES_DATA_FREQUENCY freq = BinaryDocumentMirror.Instance().GetDataFrequencyAsTimeSeriesFrequency();
			if(HelperTimeSeries.TimeSeriesDate.ToInteger(new HelperTimeSeries.TimeSeriesDate(freq, end_date_in)) > 0)
			{
				Document.ScenarioRow oRow = GetActiveScenarioRow();
				if(null != oRow)
				{
					oRow.m_end_date = end_date_in;
					bRet = true;
				}
			}
			return bRet;
		}

		/// <summary>
		/// Uses the first and last entries of the mirror's reduced date list as bounds, lo and hi.
		/// A start date is kept only if lo &lt;= start &lt; hi, and an end date only if lo &lt; end
		/// &lt;= hi. Missing or out-of-range values are replaced by the bound. For a list d1..d12,
		/// a start before d1 becomes d1 and an end equal to d1 becomes d12. It returns false,
		/// changing nothing, when the mirror has no list.
		/// </summary>
		public bool ValidateStartEndDates()
		{
			bool bRet = false;

			ArrayList dates_list_selected = null;

			if(BinaryDocumentMirror.Instance().GetReducedTimeSeriesDateList(ref dates_list_selected))
			{
				bRet = true;				

				HelperTimeSeries.TimeSeriesDate start_date_ms = dates_list_selected[0] as HelperTimeSeries.TimeSeriesDate;
				HelperTimeSeries.TimeSeriesDate end_date_ms = dates_list_selected[dates_list_selected.Count - 1] as HelperTimeSeries.TimeSeriesDate;

				HelperTimeSeries.TimeSeriesDate end_date;
				HelperTimeSeries.TimeSeriesDate start_date = null;
				end_date = null;
				if(GetStartDate(ref start_date))
				{
					if(start_date < start_date_ms || start_date >= end_date_ms)
					{
						SetStartDate(start_date_ms as HelperTimeSeries.TimeSeriesDate);
					}
				}
				else
				{
					SetStartDate(start_date_ms as HelperTimeSeries.TimeSeriesDate);
				}

				if(GetEndDate(ref end_date))
				{
					if(end_date <= start_date_ms || end_date > end_date_ms)
					{
						SetEndDate(end_date_ms as HelperTimeSeries.TimeSeriesDate);
					}
				}
				else
				{
					SetEndDate(end_date_ms as HelperTimeSeries.TimeSeriesDate);
				}
			}
			return bRet;

		}

		/// <summary>
		/// Returns false and leaves base_currency_out unchanged when there is no active scenario.
		/// </summary>
		public bool GetBaseCurrency(ref string base_currency_out)
		{
			bool bRet = false;
			Document.ScenarioRow oRow = GetActiveScenarioRow();
			if(null != oRow)
			{
				base_currency_out = oRow.m_base_currency;
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Publishes the currency symbol as the "Currency Symbol" report variable before handing
		/// the code to HelperReturnConditioning, whose result is returned.
		/// </summary>
		public bool SetBaseCurrency(string base_currrency)
		{
            string symbol = "$";
            if (m_hsh_fx2symbol.ContainsKey(base_currrency)) symbol = m_hsh_fx2symbol[base_currrency].ToString();
            HelperCustomReportConfig.Instance().SetCustomReportVariable("Currency Symbol", symbol);
            return HelperReturnConditioning.Instance().SetBaseCurrency(base_currrency);
		}

		public bool SetRealReturns(bool real_returns)
		{
			return HelperReturnConditioning.Instance().SetRealReturns(real_returns);
		}

		/// <summary>
		/// Writes through the pointer only when an active scenario exists; otherwise the target is
		/// left unchanged and false is returned.
		/// </summary>
		unsafe public bool GetRealReturns(bool* real_returns)
		{
			bool bRet = false;
			Document.ScenarioRow oRow = GetActiveScenarioRow();
			if(null != oRow)
			{
				*real_returns = oRow.m_real_returns;
				bRet = true;
			}
			return bRet;
		}

		#endregion Misc. Public Functions


		/// <summary>
		/// Deletes current-portfolio rows whose instrument id is no longer in the id-to-order
		/// table. The result depends on RefreshHashtable having run after the instrument list
		/// changed.
		/// </summary>
		public void DeleteCurrentInfo()
		{
			Document.CPortfolioInstrumentRow [] oRows = GetCPortfolioInstrumentsRow().GetCPortfolioInstrumentRows();
			for(int i=0;i<oRows.Length;i++)
			{
				if(-1 == GetDisplayOrderByAssetId(oRows[i].m_instrument_id))
				{
					oRows[i].Delete();
				}
			}
		}

		/// <summary>
		/// Same pruning rule as DeleteCurrentInfo, applied to the benchmark selected by type.
		/// </summary>
		public void DeleteBenchmark(BENCHMARK_TYPES type)
		{
			Document.BPortfolioInstrumentRow [] oRows = GetBPortfolioInstrumentsRow(type).GetBPortfolioInstrumentRows();
			for(int i=0;i<oRows.Length;i++)
			{
				if(-1 == GetDisplayOrderByAssetId(oRows[i].m_instrument_id))
				{
					oRows[i].Delete();
				}
			}
		}

		/// <summary>
		/// Returns the live table rather than a copy, so callers see each later Clear and refill by
		/// RefreshHashtable.
		/// </summary>
		public Hashtable GetAssetIdToDisplayOrderHashTable()
		{
			return m_hsh_asset_id_to_display_order;
		}

		public Hashtable GetDisplayOrderToAssetIdHashTable()
		{
			return m_hsh_display_order_to_asset_id;
		}

		/// <summary>
		/// The lookups are rebuilt before the weights, costs and asset type matrices are refreshed.
		/// </summary>
		public override unsafe void OnNewDocOpen()
		{
			RefreshHashtable();

			this.RefreshCurrentWeightsMatrix();

			this.RefreshBenchmark1WeightsMatrix();

			this.RefreshBenchmark2WeightsMatrix();

			this.RefreshTransactionCostsMatrix();

			this.RefreshAssetTypeIndicatorMatrix();

			// Cached date lists are cleared, and the currency conversion and inflation matrices
			// are reset to the shared empty matrix.
			BinaryDocumentMirror.Instance().SetReducedTimeSeriesDateList(null);
			BinaryDocumentMirror.Instance().SetCompleteTimeSeriesDateList(null);
			
			BinaryDocumentMirror.Instance().SetCompleteConvertToUSDMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetSelectedConvertToUSDMatrix(DocumentObserver.m_empty);
			
			BinaryDocumentMirror.Instance().SetCompleteConvertUSDToBaseMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetSelectedConvertUSDToBaseMatrix(DocumentObserver.m_empty);

			BinaryDocumentMirror.Instance().SetCompleteInflationMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetSelectedInflationMatrix(DocumentObserver.m_empty);

			// Names are loaded from the newly opened rows into the mirror.
			this.LoadCustomPortfolioNamesFromDocument();

			// If there is no active scenario, this initial value passes unchanged to
			// SetBaseCurrency, and its symbol falls back to "$". In either case the report
			// variable "Currency Symbol" is updated for the opened document.
			string currentBaseCurrency = "HAHAHHAA";
			this.GetBaseCurrency(ref currentBaseCurrency);
			SetBaseCurrency(currentBaseCurrency);
		}

		/// <summary>
		/// The weights and costs caches are emptied rather than recomputed. The asset type matrix
		/// is emptied and then refreshed against the rebuilt lookups.
		/// </summary>
		public override unsafe void OnDisplayOrderChange()
		{			
			RefreshHashtable();
			
			BinaryDocumentMirror.Instance().SetActiveCurrentWeightsMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetActiveBenchmark1WeightsMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetActiveBenchmark2WeightsMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetActiveTransactionCostsMatrix(DocumentObserver.m_empty);
			
			BinaryDocumentMirror.Instance().SetAssetTypeIndicatorMatrix(DocumentObserver.m_empty);
			RefreshAssetTypeIndicatorMatrix();
		}

		/// <summary>
		/// The caches are emptied first, then the lookups are rebuilt before the asset type and
		/// transaction costs matrices are refreshed.
		/// </summary>
		public override unsafe void OnInstrumentsChange()
		{			
			BinaryDocumentMirror.Instance().SetActiveCurrentWeightsMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetActiveBenchmark1WeightsMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetActiveBenchmark2WeightsMatrix(DocumentObserver.m_empty);
			BinaryDocumentMirror.Instance().SetActiveTransactionCostsMatrix(DocumentObserver.m_empty);

			RefreshHashtable();
			RefreshAssetTypeIndicatorMatrix();
			RefreshTransactionCostsMatrix();
		}

		/// <summary>
		/// This and the following handlers take no action for their events.
		/// </summary>
		public override void OnAssetTypeIndicatorChange()
		{
			//No implementation
		}

		public override void OnSelectedHistoricalReturnsChange()
		{
			//No implementation
		}

		public override void OnCompleteHistoricalReturnsChange()
		{
			//No implementation
		}

		public override void OnTimeSeriesDateListChange()
		{
			//No implementation
		}

		public override void OnExpectedReturnsChange()
		{
			//No implementation
		}

		public override void OnExpectedRisksChange()
		{
			//No implementation
		}

		public override void OnCorrelationChange()
		{
			//No implementation
		}

		public override void OnCurrentWeightsChange()
		{
			//No implementation
		}

		public override void OnBenchmark1WeightsChange()
		{
			//No implementation
		}

		public override void OnBenchmark2WeightsChange()
		{
			//No implementation
		}

		public override void OnTransactionCostsChange()
		{
			//No implementation
		}

		public override void OnMaxWeightsChange()
		{
			//No implementation
		}

		public override void OnMinWeightsChange()
		{
			//No implementation
		}

	}
}
