/*
 * Finds the active scenario's rows in the document and turns their values into per-instrument
 * vectors for the mirror. Every lookup walks down from the single scenario row through FirstChild,
 * which passes a null parent on as null, so any missing level ends in null. Rows keyed by display
 * order or instrument id are found by linear scans. Each Refresh method builds a vector in display
 * order, wraps it in a native array handle with ToMatrix, hands it to the matching overload and
 * then releases the handle.
 */
using System.Collections;
using System.Data;

namespace CyvaNo
{
	public partial class HelperPortfolioConstruction
	{
		protected HelperPortfolioConstruction()
		{
			// The three maps between asset id, display order and display name start empty here.
			m_hsh_asset_id_to_display_order = new Hashtable();
			m_hsh_display_order_to_asset_id = new Hashtable();
			m_hsh_asset_id_to_display_name = new Hashtable();

			// The report symbol of common base currencies; others show "$".
			m_hsh_fx2symbol = new Hashtable();
			m_hsh_fx2symbol["USD"] = "$";
			m_hsh_fx2symbol["EUR"] = "\u20AC";
			m_hsh_fx2symbol["GBP"] = "\u00A3";
			m_hsh_fx2symbol["JPY"] = "\u00A5";
		}

		#region Document rows

		// A case holds one scenario; it is the active one.
		public Document.ScenarioRow GetActiveScenarioRow()
		{
			Document doc = DocumentManager.Instance();
			// Select with no filter returns all rows; only the first is used, and with no document
			// the result is null.
			DataRow[] rows = (doc == null) ? new DataRow[0] : doc.Tables["Scenario"].Select();
			return (rows.Length > 0) ? (Document.ScenarioRow)rows[0] : null;
		}

		public Document.InstrumentsRow GetActiveInstrumentsRow()
		{
			// With no scenario row, FirstChild gets a null parent and returns null.
			return (Document.InstrumentsRow)FirstChild(GetActiveScenarioRow(), "Scenario_Instruments");
		}

		public Document.InstrumentRow GetInstrumentRowByDisplayOrder(int display_order)
		{
			Document.InstrumentRow[] rows = DocumentNavigation.GetInstrumentRows();
			// The row array may be null; the scan returns the first instrument with that display
			// order, or null when none has it.
			for(int i = 0; rows != null && i < rows.Length; i++)
			{
				if(rows[i].m_display_order == display_order)
					return rows[i];
			}
			return null;
		}

		public Document.CPortfolioInstrumentsRow GetCPortfolioInstrumentsRow()
		{
			// Two FirstChild steps: a scenario without a current portfolio, or a portfolio without
			// an instruments row, gives null.
			return (Document.CPortfolioInstrumentsRow)FirstChild(FirstChild(GetActiveScenarioRow(), "Scenario_CurrentPortfolio"), "CurrentPortfolio_CPortfolioInstruments");
		}

		// BENCHMARK1 is the scenario's first Benchmark row, BENCHMARK2 its second.
		public Document.BPortfolioInstrumentsRow GetBPortfolioInstrumentsRow(BENCHMARK_TYPES type)
		{
			DataRow benchmarks = FirstChild(GetActiveScenarioRow(), "Scenario_Benchmarks");
			DataRow[] rows = (benchmarks == null) ? new DataRow[0] : benchmarks.GetChildRows("Benchmarks_Benchmark");
			// Every type other than BENCHMARK1 takes index 1, so a scenario with a single
			// benchmark gives null for BENCHMARK2.
			int index = (type == BENCHMARK_TYPES.BENCHMARK1) ? 0 : 1;
			return (index < rows.Length) ? (Document.BPortfolioInstrumentsRow)FirstChild(rows[index], "Benchmark_BPortfolioInstruments") : null;
		}

		public Document.CPortfolioInstrumentRow GetCPortfolioInstrumentByID(string asset_id)
		{
			Document.CPortfolioInstrumentsRow parent = GetCPortfolioInstrumentsRow();
			Document.CPortfolioInstrumentRow[] rows = (parent == null) ? new Document.CPortfolioInstrumentRow[0] : parent.GetCPortfolioInstrumentRows();
			for(int i = 0; i < rows.Length; i++)
			{
				// String == compares ordinally and is case-sensitive; the first matching row wins.
				if(rows[i].m_instrument_id == asset_id)
					return rows[i];
			}
			return null;
		}

		public Document.BPortfolioInstrumentRow GetBPortfolioInstrumentByID(BENCHMARK_TYPES type, string asset_id)
		{
			Document.BPortfolioInstrumentsRow parent = GetBPortfolioInstrumentsRow(type);
			Document.BPortfolioInstrumentRow[] rows = (parent == null) ? new Document.BPortfolioInstrumentRow[0] : parent.GetBPortfolioInstrumentRows();
			for(int i = 0; i < rows.Length; i++)
			{
				if(rows[i].m_instrument_id == asset_id)
					return rows[i];
			}
			return null;
		}

		private static DataRow FirstChild(DataRow parent, string relation)
		{
			DataRow[] rows = (parent == null) ? new DataRow[0] : parent.GetChildRows(relation);
			return (rows.Length > 0) ? rows[0] : null;
		}

		#endregion Document rows

		#region Mirror matrices from the document

		// Each vector has one value per instrument, in display order (1 first); an instrument
		// without a value in the document counts 0.
		unsafe public bool RefreshCurrentWeightsMatrix()
		{
			// Slot i holds display order i + 1; with three instruments, slots 0, 1 and 2 hold
			// display orders 1, 2 and 3.
			double[] weights = new double[DocumentNavigation.GetNumInstruments()];
			for(int i = 0; i < weights.Length; i++)
			{
				Document.CPortfolioInstrumentRow row = GetCPortfolioInstrumentByID(GetAssetIdByDisplayOrder(i + 1));
				// A missing row or a DBNull weight becomes 0, so the vector keeps one entry per
				// instrument and stays aligned with display order.
				weights[i] = (row == null || row.IsNull("m_weight")) ? 0 : row.m_weight;
			}
			mwArray matrix = ToMatrix(weights);
			bool refreshed = RefreshCurrentWeightsMatrix(&matrix);
			// The handle is released whether or not the refresh succeeded, once the overload has
			// returned.
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return refreshed;
		}

		unsafe public bool RefreshBenchmark1WeightsMatrix()
		{
			mwArray matrix = ToMatrix(GetBenchmarkWeightsFromDocument(BENCHMARK_TYPES.BENCHMARK1));
			bool refreshed = RefreshBenchmark1WeightsMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return refreshed;
		}

		unsafe public bool RefreshBenchmark2WeightsMatrix()
		{
			mwArray matrix = ToMatrix(GetBenchmarkWeightsFromDocument(BENCHMARK_TYPES.BENCHMARK2));
			bool refreshed = RefreshBenchmark2WeightsMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return refreshed;
		}

		unsafe public bool RefreshTransactionCostsMatrix()
		{
			double[] costs = new double[DocumentNavigation.GetNumInstruments()];
			for(int i = 0; i < costs.Length; i++)
			{
				Document.InstrumentRow row = GetInstrumentRowByDisplayOrder(i + 1);
				// Same alignment rule as the weights: an instrument without a cost gets 0.
				costs[i] = (row == null || row.IsNull("m_transaction_cost")) ? 0 : row.m_transaction_cost;
			}
			mwArray matrix = ToMatrix(costs);
			bool refreshed = RefreshTransactionCostsMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return refreshed;
		}

		unsafe public bool RefreshAssetTypeIndicatorMatrix()
		{
			// The handle starts with no values, and GetAssetTypeIndicatorAsMatrixFromDocument
			// fills it before it goes to the overload.
			mwArray matrix = ToMatrix(new double[0]);
			GetAssetTypeIndicatorAsMatrixFromDocument(&matrix);
			bool refreshed = RefreshAssetTypeIndicatorMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return refreshed;
		}

		private double[] GetBenchmarkWeightsFromDocument(BENCHMARK_TYPES type)
		{
			double[] weights = new double[DocumentNavigation.GetNumInstruments()];
			for(int i = 0; i < weights.Length; i++)
			{
				Document.BPortfolioInstrumentRow row = GetBPortfolioInstrumentByID(type, GetAssetIdByDisplayOrder(i + 1));
				// The asset id for display order i + 1 is looked up in the chosen benchmark, so a
				// benchmark lacking an instrument gives 0 in its slot.
				weights[i] = (row == null || row.IsNull("m_weight")) ? 0 : row.m_weight;
			}
			return weights;
		}

		// A column vector holding the values; the caller releases it once the mirror has its copy.
		unsafe private static mwArray ToMatrix(double[] values)
		{
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetEmptyArray();
			fixed(double* p = values)
			{
				// A -1 status from the set call goes to NativeMethods.ben, and the handle is
				// returned in either case.
				if(Library.NativeMethods.array_ref_set_numeric_mxDouble(matrix.m_pr, p, values.Length) == -1)
				{
					Library.NativeMethods.ben();
				}
			}
			return matrix;
		}

		#endregion Mirror matrices from the document

		// The custom portfolio names the user typed live in the mirror; they go back into the
		// document before it is saved.
		public override void OnDocClose()
		{
			SaveCustomPortfolioNamesFromDocument();
		}
	}
}
