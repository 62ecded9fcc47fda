using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace CyvaNo
{
	/// <summary>
	/// The in-memory mirror of the open case. The helpers copy the document into it when a case
	/// opens (DocumentObserver.OnNewDocOpen) and back when it closes (OnDocClose); forms and the
	/// analyses read and write the mirror. Its matrices are mwArrays and its native rows live in
	/// unmanaged memory it owns, so the helpers' pointers into them stay valid for the process.
	/// Each change to the case's content marks the document as changed, a value set again as it was
	/// does not, nor does what the helpers compute from the case (the series' returns, dates and
	/// conversions, the estimates and active matrices, the market weights, the calculated
	/// effective tax rates); loading and saving clear the mark afterwards (ClearChangesToDocFlag).
	/// </summary>
	public unsafe partial class BinaryDocumentMirror
	{
		/// <summary>
		/// The matrices the mirror holds, one mwArray each.
		/// </summary>
		private enum MATRIX
		{
			ActiveReturn = 0,
			ActiveRisk,
			ActiveCorrelation,
			ActiveCurrentWeights,
			ActiveBenchmark1Weights,
			ActiveBenchmark2Weights,
			ActiveTransactionCosts,
			ActiveMinWeights,
			ActiveMaxWeights,
			AssetTypeIndicator,
			CompleteHistoricalReturns,
			Returns,
			MLEReturns,
			CompleteConvertToUSD,
			SelectedConvertToUSD,
			CompleteConvertUSDToBase,
			SelectedConvertUSDToBase,
			CompleteInflation,
			SelectedInflation,
			COUNT
		}

		private static BinaryDocumentMirror m_instance = null;

		private bool m_changes_to_doc = false;
		// The constraints and group definitions as they were when the mark was last cleared.
		private string m_constraints_state = "";
		private bool m_estimations_read_only = false;
		private bool m_return_estimates_dirty = false;
		private bool m_risk_estimates_dirty = false;
		private bool m_is_after_tax_estimates = false;

		private int m_num_instruments = 0;
		private DATA_FREQUENCY m_data_frequency = DATA_FREQUENCY.Monthly;
		private ArrayList m_complete_date_list = null;
		private ArrayList m_reduced_date_list = null;
		private int m_common_begin_date_index = -1;
		private int m_common_end_date_index = -1;

		private RETURN_ESTIMATION_TYPES m_active_return_type = RETURN_ESTIMATION_TYPES.None;
		private RISK_ESTIMATION_TYPES m_active_risk_type = RISK_ESTIMATION_TYPES.None;

		private mwArray* m_matrices;
		// One risk row per estimation type, None excluded.
		private RiskEstimationRowStruct* m_risk_rows;
		// Optimal portfolios by source and display order (see OptimalKey).
		private SortedDictionary<long, IntPtr> m_optimal_rows = new SortedDictionary<long, IntPtr>();
		// The cash-flow and tax rows exist once a helper has set them; the higher-moments row always.
		private CashFlowAnalysisRowStruct* m_cashflow_row = null;
		private TaxAnalysisRowStruct* m_tax_row = null;
		private HigherMomentsAnalysisRowStruct* m_higher_moments_row;
		private CustomReportSettingsRowStruct m_custom_report_settings = new CustomReportSettingsRowStruct();
		private ArrayList m_cashflow_notes = new ArrayList();

		private ArrayList m_portfolio_constraints = new ArrayList();
		private ArrayList m_asset_constraints = new ArrayList();
		private ArrayList m_group_constraints = new ArrayList();
		private ArrayList m_group_definitions = new ArrayList();

		// Names of the current portfolio (1) and the two benchmarks (2, 3).
		private string[] m_portfolio_names = { null, "Current", "Benchmark 1", "Benchmark 2" };

		public static BinaryDocumentMirror Instance()
		{
			if (m_instance == null)
			{
				m_instance = new BinaryDocumentMirror();
			}
			return m_instance;
		}

		private BinaryDocumentMirror()
		{
			m_matrices = (mwArray*)Alloc(sizeof(mwArray) * (int)MATRIX.COUNT);
			for (int i = 0; i < (int)MATRIX.COUNT; i++)
			{
				m_matrices[i].m_pr = Library.NativeMethods.mclGetEmptyArray();
			}
			m_risk_rows = (RiskEstimationRowStruct*)Alloc(sizeof(RiskEstimationRowStruct) * (int)RISK_ESTIMATION_TYPES.None);
			for (int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				m_risk_rows[i].m_risk.m_pr = Library.NativeMethods.mclGetEmptyArray();
				m_risk_rows[i].m_corr.m_pr = Library.NativeMethods.mclGetEmptyArray();
			}
			m_higher_moments_row = (HigherMomentsAnalysisRowStruct*)Alloc(sizeof(HigherMomentsAnalysisRowStruct));
		}

		/// <summary>
		/// Zeroed unmanaged memory, kept for the life of the process.
		/// </summary>
		private static void* Alloc(int size)
		{
			byte* memory = (byte*)Marshal.AllocHGlobal(size);
			for (int i = 0; i < size; i++)
			{
				memory[i] = 0;
			}
			return memory;
		}

		private void Changed()
		{
			m_changes_to_doc = true;
		}

		/// <summary>
		/// Marks the case changed when a value is set to other than it held; lists (ArrayList, and
		/// the values of a matrix) are compared item by item, no list counting as an empty one.
		/// </summary>
		private void Changed(object old_value, object new_value)
		{
			IList old_list = (old_value ?? new ArrayList()) as IList;
			IList new_list = (new_value ?? new ArrayList()) as IList;
			if (old_list != null && new_list != null && old_list.Count == new_list.Count)
			{
				for (int i = 0; i < old_list.Count; i++)
				{
					if (!object.Equals(old_list[i], new_list[i]))
					{
						Changed();
						return;
					}
				}
			}
			else if (!object.Equals(old_value, new_value))
			{
				Changed();
			}
		}

		/// <summary>
		/// The dimensions of a matrix followed by its values; none for an empty matrix, whatever
		/// its dimensions.
		/// </summary>
		private static ArrayList Values(mwArray* matrix)
		{
			ArrayList values = new ArrayList(HelperReturns.ReadValues(matrix));
			if (values.Count > 0)
				values.Insert(0, Dimensions(matrix));
			return values;
		}

		/// <summary>
		/// Copies source into target; a self-copy is skipped.
		/// </summary>
		private static void Assign(mwArray* target, mwArray* source)
		{
			if (target != source && Library.NativeMethods.array_ref_set(target->m_pr, source->m_pr) == -1)
			{
				Library.NativeMethods.ben();
			}
		}

		/// <summary>
		/// Copies a mirror matrix into output; true when it holds data.
		/// </summary>
		private bool GetMatrix(MATRIX which, mwArray* output)
		{
			Assign(output, m_matrices + (int)which);
			return !Library.NativeMethods.array_ref_is_empty(output->m_pr);
		}

		private void SetMatrix(MATRIX which, mwArray* input)
		{
			// Only the portfolios' weights, costs and bounds are the user's; the other matrices
			// are computed.
			if (which >= MATRIX.ActiveCurrentWeights && which <= MATRIX.ActiveMaxWeights)
				Changed(Values(m_matrices + (int)which), Values(input));
			Assign(m_matrices + (int)which, input);
		}

		private bool IsValid(MATRIX which)
		{
			return !Library.NativeMethods.array_ref_is_empty(m_matrices[(int)which].m_pr);
		}

		#region Document state
		public void SetChangesToDocFlag() { m_changes_to_doc = true; }
		// The steps clear the constraints and group definitions and add them back; they changed
		// only when they differ from what they were when the mark was cleared.
		public bool GetChangesToDocFlag() { return m_changes_to_doc || ConstraintsState() != m_constraints_state; }
		public void ClearChangesToDocFlag() { m_changes_to_doc = false; m_constraints_state = ConstraintsState(); }

		public bool IsEstimationsReadOnly() { return m_estimations_read_only; }
		public void SetEstimationsReadOnly(bool read_only) { m_estimations_read_only = read_only; }

		/// <summary>
		/// Estimates go stale when an input of them changes; the change of that input marks the
		/// case, so marking them stale (or fresh) does not.
		/// </summary>
		public void SetReturnEstimatesDirty(bool dirty)
		{
			m_return_estimates_dirty = dirty;
		}
		public bool GetReturnEstimatesDirty() { return m_return_estimates_dirty; }

		public void SetRiskEstimatesDirty(bool dirty)
		{
			m_risk_estimates_dirty = dirty;
		}
		public bool GetRiskEstimatesDirty() { return m_risk_estimates_dirty; }

		public bool GetIsAfterTaxEstimates() { return m_is_after_tax_estimates; }
		public void SetIsAfterTaxEstimates(bool is_after_tax)
		{
			Changed(m_is_after_tax_estimates, is_after_tax);
			m_is_after_tax_estimates = is_after_tax;
		}
		#endregion

		#region Dimensions and time axis
		public int GetNumInstruments() { return m_num_instruments; }
		public void SetNumInstruments(int num_instruments)
		{
			Changed(m_num_instruments, num_instruments);
			m_num_instruments = num_instruments;
		}

		/// <summary>
		/// Periods per year: 1, 4, 12 or 252.
		/// </summary>
		public int GetDataFrequency() { return (int)m_data_frequency; }
		public void SetDataFrequency(DATA_FREQUENCY frequency)
		{
			Changed(m_data_frequency, frequency);
			m_data_frequency = frequency;
		}

		public TIME_SERIES_DATA_FREQUENCY GetDataFrequencyAsTimeSeriesFrequency()
		{
			switch (m_data_frequency)
			{
				case DATA_FREQUENCY.Daily: return TIME_SERIES_DATA_FREQUENCY.Daily;
				case DATA_FREQUENCY.Quarterly: return TIME_SERIES_DATA_FREQUENCY.Quarterly;
				case DATA_FREQUENCY.Yearly: return TIME_SERIES_DATA_FREQUENCY.Yearly;
			}
			return TIME_SERIES_DATA_FREQUENCY.Monthly;
		}

		public void SetCompleteTimeSeriesDateList(ArrayList dates)
		{
			m_complete_date_list = dates;
		}

		public ArrayList GetCompleteTimeSeriesDateList() { return m_complete_date_list; }

		public void SetReducedTimeSeriesDateList(ArrayList dates)
		{
			m_reduced_date_list = dates;
		}

		/// <summary>
		/// Hands out the reduced date list; false when there is none or it is empty.
		/// </summary>
		public bool GetReducedTimeSeriesDateList(ref ArrayList dates)
		{
			dates = m_reduced_date_list;
			return dates != null && dates.Count > 0;
		}

		public int GetCommonBeginDateIndex() { return m_common_begin_date_index; }
		public int GetCommonEndDateIndex() { return m_common_end_date_index; }

		public void SetCommonBeginDateIndex(int index)
		{
			m_common_begin_date_index = index;
		}

		public void SetCommonEndDateIndex(int index)
		{
			m_common_end_date_index = index;
		}
		#endregion

		#region Matrices
		public RETURN_ESTIMATION_TYPES GetActiveReturnType() { return m_active_return_type; }
		public void SetActiveReturnType(RETURN_ESTIMATION_TYPES type)
		{
			Changed(m_active_return_type, type);
			m_active_return_type = type;
		}

		public RISK_ESTIMATION_TYPES GetActiveRiskType() { return m_active_risk_type; }
		public void SetActiveRiskType(RISK_ESTIMATION_TYPES type)
		{
			Changed(m_active_risk_type, type);
			m_active_risk_type = type;
		}

		public void SetActiveReturnMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveReturn, matrix); }
		public void SetActiveRiskMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveRisk, matrix); }
		public void SetActiveCorrelationMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveCorrelation, matrix); }

		public bool GetActiveCurrentWeightsMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveCurrentWeights, output); }
		public void SetActiveCurrentWeightsMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveCurrentWeights, matrix); }
		public bool GetActiveBenchmark1WeightsMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveBenchmark1Weights, output); }
		public void SetActiveBenchmark1WeightsMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveBenchmark1Weights, matrix); }
		public bool GetActiveBenchmark2WeightsMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveBenchmark2Weights, output); }
		public void SetActiveBenchmark2WeightsMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveBenchmark2Weights, matrix); }
		public bool GetActiveTransactionCostsMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveTransactionCosts, output); }
		public void SetActiveTransactionCostsMatrix(mwArray* matrix) { SetMatrix(MATRIX.ActiveTransactionCosts, matrix); }
		public bool GetAssetTypeIndicatorMatrix(mwArray* output) { return GetMatrix(MATRIX.AssetTypeIndicator, output); }
		public void SetAssetTypeIndicatorMatrix(mwArray* matrix) { SetMatrix(MATRIX.AssetTypeIndicator, matrix); }

		public bool GetActiveMinWeightsMatrix(ref mwArray output)
		{
			fixed (mwArray* p = &output)
				return GetMatrix(MATRIX.ActiveMinWeights, p);
		}
		public void SetActiveMinWeightsMatrix(ref mwArray matrix)
		{
			fixed (mwArray* p = &matrix)
				SetMatrix(MATRIX.ActiveMinWeights, p);
		}
		public bool GetActiveMaxWeightsMatrix(ref mwArray output)
		{
			fixed (mwArray* p = &output)
				return GetMatrix(MATRIX.ActiveMaxWeights, p);
		}
		public void SetActiveMaxWeightsMatrix(ref mwArray matrix)
		{
			fixed (mwArray* p = &matrix)
				SetMatrix(MATRIX.ActiveMaxWeights, p);
		}

		public bool IsCurrentWeightsValid() { return IsValid(MATRIX.ActiveCurrentWeights); }
		public bool IsBenchmark1Valid() { return IsValid(MATRIX.ActiveBenchmark1Weights); }
		public bool IsBenchmark2Valid() { return IsValid(MATRIX.ActiveBenchmark2Weights); }

		public void SetCompleteHistoricalReturnsMatrix(mwArray* matrix) { SetMatrix(MATRIX.CompleteHistoricalReturns, matrix); }
		public void SetReturnsMatrix(mwArray* matrix) { SetMatrix(MATRIX.Returns, matrix); }
		public void SetMLEReturnsMatrix(mwArray* matrix) { SetMatrix(MATRIX.MLEReturns, matrix); }
		public void SetCompleteConvertToUSDMatrix(mwArray* matrix) { SetMatrix(MATRIX.CompleteConvertToUSD, matrix); }
		public void SetSelectedConvertToUSDMatrix(mwArray* matrix) { SetMatrix(MATRIX.SelectedConvertToUSD, matrix); }
		public void SetCompleteConvertUSDToBaseMatrix(mwArray* matrix) { SetMatrix(MATRIX.CompleteConvertUSDToBase, matrix); }
		public void SetSelectedConvertUSDToBaseMatrix(mwArray* matrix) { SetMatrix(MATRIX.SelectedConvertUSDToBase, matrix); }
		public void SetCompleteInflationMatrix(mwArray* matrix) { SetMatrix(MATRIX.CompleteInflation, matrix); }
		public void SetSelectedInflationMatrix(mwArray* matrix) { SetMatrix(MATRIX.SelectedInflation, matrix); }

		/// <summary>
		/// The risk row of an estimation type, null for None.
		/// </summary>
		public RiskEstimationRowStruct* GetRiskEstimationRowStructMatrix(RISK_ESTIMATION_TYPES type)
		{
			if (type < 0 || type >= RISK_ESTIMATION_TYPES.None)
				return null;
			return m_risk_rows + (int)type;
		}

		/// <summary>
		/// Copies the risk estimates of a type into output; true when there are any.
		/// </summary>
		public bool GetRiskEstimationRowMatrix(mwArray* output, RISK_ESTIMATION_TYPES type)
		{
			RiskEstimationRowStruct* row = GetRiskEstimationRowStructMatrix(type);
			if (row == null)
				return false;
			Assign(output, &row->m_risk);
			return !Library.NativeMethods.array_ref_is_empty(output->m_pr);
		}
		#endregion

		#region Optimal portfolios
		private static long OptimalKey(OPTIMIZATION_PARAM_SOURCE_TYPES source, int display_order)
		{
			return ((long)source << 32) + (uint)display_order;
		}

		/// <summary>
		/// Stores the weights of the optimal portfolio of a source and display order, creating its
		/// row (with unset parameters) on first use.
		/// </summary>
		public void SetOptimalWeights(mwArray* weights, OPTIMIZATION_PARAM_SOURCE_TYPES source, int display_order)
		{
			OptimalPortfolioRowStruct* row = GetOptimalWeightsRowStruct(source, display_order);
			if (row == null)
			{
				row = (OptimalPortfolioRowStruct*)Alloc(sizeof(OptimalPortfolioRowStruct));
				*row = new OptimalPortfolioRowStruct();
				row->m_weights.m_pr = Library.NativeMethods.mclGetEmptyArray();
				m_optimal_rows[OptimalKey(source, display_order)] = (IntPtr)row;
			}
			Changed(Values(&row->m_weights), Values(weights));
			Assign(&row->m_weights, weights);
		}

		/// <summary>
		/// Copies the stored weights into output; false when there is no such portfolio or it is
		/// empty.
		/// </summary>
		public bool GetOptimalWeights(mwArray* output, OPTIMIZATION_PARAM_SOURCE_TYPES source, int display_order)
		{
			OptimalPortfolioRowStruct* row = GetOptimalWeightsRowStruct(source, display_order);
			if (row == null)
				return false;
			Assign(output, &row->m_weights);
			return !Library.NativeMethods.array_ref_is_empty(output->m_pr);
		}

		public OptimalPortfolioRowStruct* GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES source, int display_order)
		{
			IntPtr row;
			if (m_optimal_rows.TryGetValue(OptimalKey(source, display_order), out row))
				return (OptimalPortfolioRowStruct*)row;
			return null;
		}
		#endregion

		#region Analysis rows
		public CashFlowAnalysisRowStruct* GetCashFlowAnalysisRowStruct() { return m_cashflow_row; }

		/// <summary>
		/// Copies the row into the mirror's own, which is created on first use.
		/// </summary>
		public void SetCashFlowAnalysisRowStruct(CashFlowAnalysisRowStruct row)
		{
			if (m_cashflow_row == null)
			{
				m_cashflow_row = (CashFlowAnalysisRowStruct*)Alloc(sizeof(CashFlowAnalysisRowStruct));
				Changed();
			}
			Changed(*m_cashflow_row, row);
			*m_cashflow_row = row;
		}

		/// <summary>
		/// The note of a cash-flow period, null when none is stored.
		/// </summary>
		public object GetCashFlowNote(int period)
		{
			return period >= 0 && period < m_cashflow_notes.Count ? m_cashflow_notes[period] : null;
		}

		public void SetCashFlowNote(int period, object note)
		{
			Changed(GetCashFlowNote(period), note);
			while (m_cashflow_notes.Count <= period)
				m_cashflow_notes.Add(null);
			m_cashflow_notes[period] = note;
		}

		public TaxAnalysisRowStruct* GetTaxAnalysisRowStruct() { return m_tax_row; }

		public void SetTaxAnalysisRowStruct(TaxAnalysisRowStruct row)
		{
			if (m_tax_row == null)
			{
				m_tax_row = (TaxAnalysisRowStruct*)Alloc(sizeof(TaxAnalysisRowStruct));
				Changed();
			}
			Changed(*m_tax_row, row);
			*m_tax_row = row;
		}

		public HigherMomentsAnalysisRowStruct* GetHigherMomentsAnalysisRowStruct() { return m_higher_moments_row; }

		public CustomReportSettingsRowStruct GetCustomReportSettingsRowStruct() { return m_custom_report_settings; }
		#endregion

		#region Portfolio names
		/// <summary>
		/// 1 is the current portfolio, 2 and 3 the benchmarks; other numbers have no name.
		/// </summary>
		public string GetPortfolioName(int portfolio)
		{
			return portfolio >= 1 && portfolio <= 3 ? m_portfolio_names[portfolio] : null;
		}

		public void SetPortfolioName(int portfolio, string name)
		{
			if (portfolio >= 1 && portfolio <= 3)
			{
				Changed(m_portfolio_names[portfolio], name);
				m_portfolio_names[portfolio] = name;
			}
		}
		#endregion

		#region Constraints and group definitions
		public void AddPortfolioConstraint(QP_DLL_OPERATORS op, double rhs, CONSTRAINT_TYPES type, int display_row, bool is_enabled)
		{
			m_portfolio_constraints.Add(new PortfolioConstraintRowStruct(type, op, rhs, display_row, is_enabled));
		}

		public void AddAssetConstraint(string instrument_id, CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
		{
			m_asset_constraints.Add(new AssetConstraintRowStruct(instrument_id, type, op, rhs, display_row, is_enabled));
		}

		public void AddGroupConstraint(string group_name1, string group_name2, CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
		{
			m_group_constraints.Add(new GroupConstraintRowStruct(group_name1, group_name2, type, op, rhs, display_row, is_enabled));
		}

		public ArrayList GetPortfolioConstraintList() { return m_portfolio_constraints; }
		public ArrayList GetAssetConstraintList() { return m_asset_constraints; }
		public ArrayList GetGroupConstraintList() { return m_group_constraints; }

		public void ClearAllPortfolioConstraints()
		{
			m_portfolio_constraints.Clear();
		}

		public void ClearAllAssetConstraints()
		{
			m_asset_constraints.Clear();
		}

		public void ClearAllGroupConstraints()
		{
			m_group_constraints.Clear();
		}

		public void AddGroupDefinition(string group_name, string group_type, int display_row)
		{
			m_group_definitions.Add(new GroupDefinitionRowStruct(group_name, group_type, display_row));
		}

		public ArrayList GetGroupDefinitionList() { return m_group_definitions; }

		/// <summary>
		/// The group definition of that name, null when there is none.
		/// </summary>
		public GroupDefinitionRowStruct GetGroupDefinitionRowStruct(string group_name)
		{
			foreach (GroupDefinitionRowStruct definition in m_group_definitions)
			{
				if (definition.GetGroupName() == group_name)
					return definition;
			}
			return null;
		}

		public bool GetGroupDefinition(string group_name)
		{
			return GetGroupDefinitionRowStruct(group_name) != null;
		}

		/// <summary>
		/// Removes the group definition of that name; false when there is none.
		/// </summary>
		public bool DeleteGroupDefinition(string group_name)
		{
			GroupDefinitionRowStruct definition = GetGroupDefinitionRowStruct(group_name);
			if (definition == null)
				return false;
			m_group_definitions.Remove(definition);
			return true;
		}

		public void ClearAllGroupDefinitions()
		{
			m_group_definitions.Clear();
		}

		private GroupDefinitionRowStruct FindGroupDefinition(string group_name, string group_type)
		{
			foreach (GroupDefinitionRowStruct definition in m_group_definitions)
			{
				if (definition.GetGroupName() == group_name && definition.GetGroupType() == group_type)
					return definition;
			}
			return null;
		}

		/// <summary>
		/// Clears the asset scalars of the group definition of that name and type, if there is one.
		/// </summary>
		public void ClearAssetScalars(string group_name, string group_type)
		{
			GroupDefinitionRowStruct definition = FindGroupDefinition(group_name, group_type);
			if (definition != null)
			{
				definition.GetAllAssetScalars().Clear();
			}
		}

		/// <summary>
		/// Adds an asset scalar to the group definition of that name and type, if there is one.
		/// </summary>
		public void AddAssetScalar(string group_name, string group_type, string instrument_id, double scalar)
		{
			GroupDefinitionRowStruct definition = FindGroupDefinition(group_name, group_type);
			if (definition != null)
			{
				definition.GetAllAssetScalars().Add(new AssetScalarRowStruct(instrument_id, scalar));
			}
		}
		#endregion

		/// <summary>
		/// The constraints and group definitions as text, one line each, in no particular order.
		/// </summary>
		private string ConstraintsState()
		{
			ArrayList lines = new ArrayList();
			foreach (ArrayList list in new ArrayList[] { m_portfolio_constraints, m_asset_constraints, m_group_constraints })
			{
				foreach (ConstraintRowStruct c in list)
				{
					AssetConstraintRowStruct asset = c as AssetConstraintRowStruct;
					GroupConstraintRowStruct group = c as GroupConstraintRowStruct;
					lines.Add(((object)c).GetType().Name + "|" + c.GetType() + "|" + c.GetOperator() + "|" + c.GetRHSValue().ToString("R") + "|" + c.GetDisplayRow() + "|" + c.GetIsEnabled()
						+ "|" + (asset == null ? "" : asset.GetInstrumentId()) + "|" + (group == null ? "" : group.GetGroupName1() + "|" + group.GetGroupName2()));
				}
			}
			foreach (GroupDefinitionRowStruct definition in m_group_definitions)
			{
				string line = definition.GetGroupName() + "|" + definition.GetGroupType() + "|" + definition.GetDisplayRow();
				foreach (AssetScalarRowStruct scalar in definition.GetAllAssetScalars())
					line += "|" + scalar.GetInstrumentId() + "=" + scalar.GetScalarValue().ToString("R");
				lines.Add(line);
			}
			lines.Sort(StringComparer.Ordinal);
			return string.Join("\n", (string[])lines.ToArray(typeof(string)));
		}

		/// <summary>
		/// The state for the debug window: flags, dimensions, matrix sizes, rows and lists.
		/// </summary>
		public string GetStateString()
		{
			StringBuilder s = new StringBuilder();
			s.AppendLine("Changes to document: " + GetChangesToDocFlag());
			s.AppendLine("Estimations read-only: " + m_estimations_read_only);
			s.AppendLine("Return estimates dirty: " + m_return_estimates_dirty + ", risk estimates dirty: " + m_risk_estimates_dirty);
			s.AppendLine("After-tax estimates: " + m_is_after_tax_estimates);
			s.AppendLine("Instruments: " + m_num_instruments + ", data frequency: " + m_data_frequency);
			s.AppendLine("Dates: complete " + (m_complete_date_list == null ? 0 : m_complete_date_list.Count)
				+ ", reduced " + (m_reduced_date_list == null ? 0 : m_reduced_date_list.Count)
				+ ", common begin index " + m_common_begin_date_index + ", common end index " + m_common_end_date_index);
			s.AppendLine("Active return type: " + m_active_return_type + ", active risk type: " + m_active_risk_type);
			s.AppendLine("Portfolios: " + m_portfolio_names[1] + ", " + m_portfolio_names[2] + ", " + m_portfolio_names[3]);
			s.AppendLine("Matrices:");
			for (int i = 0; i < (int)MATRIX.COUNT; i++)
			{
				s.AppendLine("  " + (MATRIX)i + ": " + Dimensions(m_matrices + i));
			}
			s.AppendLine("Risk estimation rows:");
			for (int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				s.AppendLine("  " + (RISK_ESTIMATION_TYPES)i + ": risk " + Dimensions(&m_risk_rows[i].m_risk) + ", correlation " + Dimensions(&m_risk_rows[i].m_corr));
			}
			s.AppendLine("Optimal portfolios: " + m_optimal_rows.Count);
			foreach (KeyValuePair<long, IntPtr> entry in m_optimal_rows)
			{
				OptimalPortfolioRowStruct* row = (OptimalPortfolioRowStruct*)entry.Value;
				s.AppendLine("  " + (OPTIMIZATION_PARAM_SOURCE_TYPES)(entry.Key >> 32) + " " + (int)entry.Key
					+ ": weights " + Dimensions(&row->m_weights) + ", type " + row->m_optimization_type + ", utility " + row->m_utility);
			}
			s.AppendLine("Constraints: portfolio " + m_portfolio_constraints.Count + ", asset " + m_asset_constraints.Count
				+ ", group " + m_group_constraints.Count + "; group definitions " + m_group_definitions.Count);
			if (m_cashflow_row != null)
			{
				s.AppendLine("Cash flows: initial wealth " + m_cashflow_row->initial_wealth + ", horizon " + m_cashflow_row->investment_horizon
					+ ", frequency " + m_cashflow_row->cashflow_frequency);
			}
			if (m_tax_row != null)
			{
				s.AppendLine("Taxes: federal " + m_tax_row->m_federal_tax_rate + ", state " + m_tax_row->m_state_tax_rate
					+ ", qualified dividend " + m_tax_row->m_qualified_dividend_federal_tax_rate + ", capital gains " + m_tax_row->m_capital_gains_tax_rate);
			}
			s.AppendLine("Custom report: template " + m_custom_report_settings.m_template_name + ", sections " + m_custom_report_settings.m_list_sections.Count
				+ ", variables " + m_custom_report_settings.m_list_report_variables.Count);
			return s.ToString();
		}

		private static string Dimensions(mwArray* matrix)
		{
			int handle = Library.NativeMethods.array_ref_get_dimensions(matrix->m_pr);
			if (handle == -1)
				return "none";
			double* dims = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(handle, dims, 2);
			Library.NativeMethods.ref_count_obj_release(handle);
			return dims[0] + "x" + dims[1];
		}

		/// <summary>
		/// The settings of a cash-flow analysis, at the byte offsets Module.InitializeRow and
		/// FormCashFlowSetup use; the constructor gives InitializeRow's defaults (a ten-year horizon
		/// from today, yearly cash flows).
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 0xB8)]
		public struct CashFlowAnalysisRowStruct
		{
			[FieldOffset(0x00)] public double annual_contribution;
			[FieldOffset(0x08)] public double annual_spending_rate;
			[FieldOffset(0x10)] public double growth_rate;
			[FieldOffset(0x18)] public double disperse_rate;
			[FieldOffset(0x20)] public double the_inflation_rate;
			[FieldOffset(0x28)] public double transition_tax_rate;
			[FieldOffset(0x30)] public double target_annuity_tax_rate;
			[FieldOffset(0x38)] public double effective_total_tax_rate;
			[FieldOffset(0x40)] public int cashflow_frequency;
			[FieldOffset(0x48)] public double investment_horizon;
			[FieldOffset(0x50)] public double annuity_horizon;
			[FieldOffset(0x58)] public double start_date;
			[FieldOffset(0x60)] public double end_date;
			[FieldOffset(0x68)] public bool is_cashflow_beginmonth;
			[FieldOffset(0x69)] public bool is_cashflow_real;
			[FieldOffset(0x6A)] public bool is_cashflow_constantgrowth;
			[FieldOffset(0x6B)] public bool show_wealth_indexes;
			[FieldOffset(0x70)] public double target_annuity_wealth;
			[FieldOffset(0x78)] public double target_date_wealth;
			[FieldOffset(0x80)] public double target_date_confidence;
			[FieldOffset(0x88)] public double target_date_interest_rate;
			[FieldOffset(0x90)] public double target_date_wealth_remainder;
			[FieldOffset(0x98)] public double initial_wealth;
			[FieldOffset(0xA0)] public int selected_portfolio1_index;
			[FieldOffset(0xA4)] public int selected_portfolio1_display_order;
			[FieldOffset(0xA8)] public int selected_portfolio2_index;
			[FieldOffset(0xAC)] public int selected_portfolio2_display_order;
			[FieldOffset(0xB0)] public int selected_portfolio3_index;
			[FieldOffset(0xB4)] public int selected_portfolio3_display_order;

			public CashFlowAnalysisRowStruct()
			{
				this = default(CashFlowAnalysisRowStruct);
				annual_contribution = 10000.0;
				growth_rate = double.NaN;
				disperse_rate = double.NaN;
				the_inflation_rate = 0.03;
				cashflow_frequency = 1;
				investment_horizon = 10.0;
				annuity_horizon = 20.0;
				start_date = DateTime.Today.ToOADate();
				end_date = DateTime.Today.AddMonths(120).ToOADate();
				is_cashflow_beginmonth = true;
				is_cashflow_constantgrowth = true;
				target_annuity_wealth = 10000.0;
				target_date_wealth = 200000.0;
				target_date_confidence = 0.5;
				target_date_interest_rate = 0.035;
				initial_wealth = 100000.0;
			}
		}

		/// <summary>
		/// An optimal portfolio: its weights, the optimisation that produced it and the utility
		/// parameters, at the offsets of Module.InitializeRow and Module.AssignRow. The constructor
		/// gives InitializeRow's unset values (NaN, -1); the mirror gives the weights their matrix.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 0x88)]
		public struct OptimalPortfolioRowStruct
		{
			[FieldOffset(0)] public mwArray m_weights;
			[FieldOffset(0x08)] public double m_utility;
			[FieldOffset(0x28)] public int m_display_order;
			[FieldOffset(0x2C)] public int m_param_source_type;
			[FieldOffset(0x30)] public int m_optimization_type;
			[FieldOffset(0x34)] public int m_utility_type;
			[FieldOffset(0x38)] public int m_utility_periodicity;
			[FieldOffset(0x40)] public double m_gamma1;
			[FieldOffset(0x48)] public double m_gamma2;
			[FieldOffset(0x50)] public double m_theta;
			[FieldOffset(0x58)] public double m_A;
			[FieldOffset(0x60)] public double m_B;
			[FieldOffset(0x68)] public double m_lambda1;
			[FieldOffset(0x70)] public double m_lambda2;
			[FieldOffset(0x78)] public double m_risk_aversion_coefficient;

			public OptimalPortfolioRowStruct()
			{
				this = default(OptimalPortfolioRowStruct);
				fixed (OptimalPortfolioRowStruct* row = &this)
				{
					for (int offset = 0x08; offset <= 0x78; offset += 8)
					{
						if (offset < 0x28 || offset >= 0x40)
							*(double*)((byte*)row + offset) = double.NaN;
					}
				}
				m_display_order = -1;
				m_param_source_type = -1;
				m_optimization_type = -1;
				m_utility_periodicity = 1;
			}
		}

		/// <summary>
		/// Matrices at 0, 8, 0x38, 0x40 and 0x48, doubles 0x10-0x30 and 0x50, a flag byte at 0x58
		/// (Module.AssignRow).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 0x60)]
		public struct ReturnEstimationRowStruct { }

		/// <summary>
		/// The risk matrix at 0 and the correlation matrix at 8, then a flag byte at 0x10, doubles
		/// 0x18-0x28 and 0x38, ints 0x30, 0x34 and 0x40 and a flag byte at 0x44 (Module.AssignRow).
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 0x48)]
		public struct RiskEstimationRowStruct
		{
			[FieldOffset(0)] public mwArray m_risk;
			[FieldOffset(8)] public mwArray m_corr;
		}

		/// <summary>
		/// Four tax rates and the effective tax method (EFFECTIVE_TAX_MODE); the constructor gives
		/// Module.InitializeRow's 0.35, 0.05, 0.15, 0.2 and 0.
		/// </summary>
		public struct TaxAnalysisRowStruct
		{
			public double m_federal_tax_rate;
			public double m_state_tax_rate;
			public double m_qualified_dividend_federal_tax_rate;
			public double m_capital_gains_tax_rate;
			public int m_effective_tax_method;

			public TaxAnalysisRowStruct()
			{
				m_federal_tax_rate = 0.35;
				m_state_tax_rate = 0.05;
				m_qualified_dividend_federal_tax_rate = 0.15;
				m_capital_gains_tax_rate = 0.2;
				m_effective_tax_method = 0;
			}
		}

		/// <summary>
		/// The settings of the higher-moments analysis (HelperHigherMoments).
		/// </summary>
		public struct HigherMomentsAnalysisRowStruct
		{
			public double m_portfolio_value;
			public double m_var_threshold;
			public double m_threshold;
			public int m_utility_periodicity;
			public int m_bin_count;
		}

		/// <summary>
		/// A named value for the custom report.
		/// </summary>
		public class CustomReportVariableStruct
		{
			public string m_field_name;
			public object m_value;

			public CustomReportVariableStruct(string field_name, object value)
			{
				m_field_name = field_name;
				m_value = value;
			}
		}

		/// <summary>
		/// The custom report's settings: template, logo, page options, three selected portfolios,
		/// the chosen sections (type names, in order) and the custom variables.
		/// </summary>
		public class CustomReportSettingsRowStruct
		{
			public string m_template_name;
			public string m_customLogoPath;
			public bool m_showPageNumbers;
			public string m_pageSize;
			public string m_selected_portfolio1;
			public int m_selected_portfolio1_display_order;
			public string m_selected_portfolio1_display_name;
			public string m_selected_portfolio2;
			public int m_selected_portfolio2_display_order;
			public string m_selected_portfolio2_display_name;
			public string m_selected_portfolio3;
			public int m_selected_portfolio3_display_order;
			public string m_selected_portfolio3_display_name;
			public ArrayList m_list_sections = new ArrayList();
			public ArrayList m_list_report_variables = new ArrayList();

			public void Clear()
			{
				m_template_name = null;
				m_customLogoPath = null;
				m_showPageNumbers = false;
				m_pageSize = null;
				m_selected_portfolio1 = m_selected_portfolio2 = m_selected_portfolio3 = null;
				m_selected_portfolio1_display_order = m_selected_portfolio2_display_order = m_selected_portfolio3_display_order = 0;
				m_selected_portfolio1_display_name = m_selected_portfolio2_display_name = m_selected_portfolio3_display_name = null;
				m_list_sections.Clear();
				m_list_report_variables.Clear();
			}

			public void AddCustomVariable(string field_name, object value)
			{
				m_list_report_variables.Add(new CustomReportVariableStruct(field_name, value));
			}
		}

		/// <summary>
		/// What every constraint has: its type, operator, right-hand side, grid row and whether it
		/// is enabled.
		/// </summary>
		public abstract class ConstraintRowStruct
		{
			private CONSTRAINT_TYPES m_type;
			private QP_DLL_OPERATORS m_operator;
			private double m_rhs;
			private int m_display_row;
			private bool m_is_enabled;

			protected ConstraintRowStruct(CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
			{
				m_type = type;
				m_operator = op;
				m_rhs = rhs;
				m_display_row = display_row;
				m_is_enabled = is_enabled;
			}

			public new CONSTRAINT_TYPES GetType() { return m_type; }
			public QP_DLL_OPERATORS GetOperator() { return m_operator; }
			public double GetRHSValue() { return m_rhs; }
			public int GetDisplayRow() { return m_display_row; }
			public bool GetIsEnabled() { return m_is_enabled; }
		}

		public class PortfolioConstraintRowStruct : ConstraintRowStruct
		{
			public PortfolioConstraintRowStruct(CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
				: base(type, op, rhs, display_row, is_enabled) { }
		}

		public class AssetConstraintRowStruct : ConstraintRowStruct
		{
			private string m_instrument_id;

			public AssetConstraintRowStruct(string instrument_id, CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
				: base(type, op, rhs, display_row, is_enabled)
			{
				m_instrument_id = instrument_id;
			}

			public string GetInstrumentId() { return m_instrument_id; }
		}

		/// <summary>
		/// A constraint on a group (name 1) relative to a second group (name 2, null for none).
		/// </summary>
		public class GroupConstraintRowStruct : ConstraintRowStruct
		{
			private string m_group_name1;
			private string m_group_name2;

			public GroupConstraintRowStruct(string group_name1, string group_name2, CONSTRAINT_TYPES type, QP_DLL_OPERATORS op, double rhs, int display_row, bool is_enabled)
				: base(type, op, rhs, display_row, is_enabled)
			{
				m_group_name1 = group_name1;
				m_group_name2 = group_name2;
			}

			public string GetGroupName1() { return m_group_name1; }
			public string GetGroupName2() { return m_group_name2; }
		}

		/// <summary>
		/// A named group of assets with a scalar per asset (AssetScalarRowStruct).
		/// </summary>
		public class GroupDefinitionRowStruct
		{
			private string m_group_name;
			private string m_group_type;
			private int m_display_row;
			private ArrayList m_asset_scalars = new ArrayList();

			public GroupDefinitionRowStruct(string group_name, string group_type, int display_row)
			{
				m_group_name = group_name;
				m_group_type = group_type;
				m_display_row = display_row;
			}

			public string GetGroupName() { return m_group_name; }
			public string GetGroupType() { return m_group_type; }
			public int GetDisplayRow() { return m_display_row; }
			public ArrayList GetAllAssetScalars() { return m_asset_scalars; }
		}

		public class AssetScalarRowStruct
		{
			private string m_instrument_id;
			private double m_scalar;

			public AssetScalarRowStruct(string instrument_id, double scalar)
			{
				m_instrument_id = instrument_id;
				m_scalar = scalar;
			}

			public string GetInstrumentId() { return m_instrument_id; }
			public double GetScalarValue() { return m_scalar; }
		}
	}
}
