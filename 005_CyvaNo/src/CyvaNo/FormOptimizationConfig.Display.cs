/*
 * Moves the optimisation settings between the document, the mirror and the form's controls and
 * grids, in both directions. CustomInit builds the lookup tables between enum values and display
 * strings once. DoOnActivate then fills the controls and grids while m_ignore_change_event and
 * m_loading_from_document are set, so the change handlers triggered by those assignments return
 * without writing. Edits flow back through the handlers: optimisation parameters into the document
 * row, bounds and costs into the mirror, constraint rows through OnConstraintRecordUpdated into
 * PushConstraintsToBinDocFromDisplay, and group memberships into asset scalars. The utility chart
 * and the full-scale run both take the selected utility's parameters from
 * GetSelectedUtilityParameters, in one fixed seven-slot order.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using AlnoBex;

namespace CyvaNo
{
	/// <summary>
	/// The form's display logic. Conventions: weights, bounds and transaction costs are shown as
	/// fractions (0.25 is 25%); an instrument that is not enabled gets the maximum weight 0; the
	/// tracking aversion applies to both benchmarks under MTT, and the tracking ratio weighs the
	/// second benchmark's penalty (HelperOptimization); utility periodicities are periods per year.
	/// </summary>
	public partial class FormOptimizationConfig
	{
		/// <summary>
		/// Display name of the Weight portfolio constraint, the first name the constraints grid
		/// offers in its first column.
		/// </summary>
		private const string SUM_OF_WEIGHTS = "Sum Of Asset Weights";
		/// <summary>
		/// Placeholder heading both group drop-downs; a row with it as first column is treated as
		/// unfinished, and as second group it means no second group.
		/// </summary>
		private const string DEFINE = "Define";

		//-------------------------------------------------------------------------
		protected void CustomInit()
		{
			m_bm_form_optimization_config = new BaseModuleFormOptimizationConfig(this);

			m_hsh_increment_type_to_display = new Hashtable();
			m_hsh_display_to_increment_type = new Hashtable();
			// Indexed by (int)type, so the enum's values must run 0 to 4 in this order; a value of
			// 5 or more would throw IndexOutOfRangeException here.
			string[] increment_names = { "None", "Risk Aversion", "Tracking Error Aversion", "Tracking Ratio", "Tracking Error Aversion 2" };
			// Both directions are filled so the increment combo's text can be turned back into the
			// enum in DoOnOptimizationParametersChanged.
			foreach( OPTIMIZATION_INCREMENT_TYPES type in Enum.GetValues(typeof(OPTIMIZATION_INCREMENT_TYPES)) )
			{
				m_hsh_increment_type_to_display[type] = increment_names[(int)type];
				m_hsh_display_to_increment_type[increment_names[(int)type]] = type;
			}

			// Three tables: enum to display name, display name to enum, and enum to the
			// constraint-type string that the grid's TYPE column holds.
			m_hsh_portfolioconstraint_type_to_display = new Hashtable();
			m_hsh_display_to_portfolioconstraint_type = new Hashtable();
			m_hsh_constrainttype_to_dts_constrainttype = new Hashtable();
			AddPortfolioConstraintType(CONSTRAINT_TYPES.Weight, SUM_OF_WEIGHTS);
			AddPortfolioConstraintType(CONSTRAINT_TYPES.Return, "Portfolio Return");
			AddPortfolioConstraintType(CONSTRAINT_TYPES.Risk, "Portfolio Risk");
			AddPortfolioConstraintType(CONSTRAINT_TYPES.Beta, "Portfolio Beta");
			AddPortfolioConstraintType(CONSTRAINT_TYPES.Duration, "Portfolio Duration");
			AddPortfolioConstraintType(CONSTRAINT_TYPES.TrackingError, "Tracking Error");
			AddPortfolioConstraintType(CONSTRAINT_TYPES.TrackingError2, "Tracking Error 2");
			AddPortfolioConstraintType(CONSTRAINT_TYPES.Ratio, "Ratio");

			// Keyed by Int32, as DoOnOptimizeClick looks the codes up.
			m_hsh_optimization_error_to_feedback_str = new Hashtable();
			m_hsh_optimization_error_to_feedback_str[HelperOptimization.ERROR_MISSING_ESTIMATES] = "Expected returns and risks must be estimated before optimizing.";
			m_hsh_optimization_error_to_feedback_str[HelperOptimization.ERROR_MISSING_BENCHMARK] = "The objective needs benchmark weights; define the benchmark portfolios first.";
			m_hsh_optimization_error_to_feedback_str[HelperOptimization.ERROR_MISSING_PARAMETERS] = "Enter the aversion parameters of the objective.";
			m_hsh_optimization_error_to_feedback_str[HelperOptimization.ERROR_INFEASIBLE] = "No portfolio meets all the constraints. Check the constraints and weight bounds.";

			// Rebuilt by UpdateConstraintDropDownListsLive on each call; cleared before it is
			// filled.
			m_list_dropdown_items = new ArrayList();
			// Each item pairs a number of periods per year with its label, so DoOnActivate can
			// select by number through SelectedValue.
			m_cbx_util_periodicity.Items.Add(12, "Monthly");
			m_cbx_util_periodicity.Items.Add(4, "Quarterly");
			m_cbx_util_periodicity.Items.Add(1, "Annual");

			InitializeFormFSOParams();
			InitializeUtilityChart();
		}

		/// <summary>
		/// Registers one constraint type in all three tables; display names must be unique, as a
		/// repeated name would map back to the later type only.
		/// </summary>
		private void AddPortfolioConstraintType(CONSTRAINT_TYPES type, string display)
		{
			m_hsh_portfolioconstraint_type_to_display[type] = display;
			m_hsh_display_to_portfolioconstraint_type[display] = type;
			m_hsh_constrainttype_to_dts_constrainttype[type] = HelperConstraints.Instance().ConstraintTypeToString(type);
		}

		/// <summary>
		/// Turns a stored value into one the control accepts: NaN or infinity keeps the control's
		/// current value, any other value is clamped into Minimum..Maximum. Example: 1.5 on a
		/// control with Maximum 1 gives 1; NaN on a control showing 0.3 gives 0.3. A double outside
		/// decimal's range throws OverflowException in the cast, before clamping.
		/// </summary>
		private static decimal ToDecimal(double value, NumericUpDown control)
		{
			decimal d = (double.IsNaN(value) || double.IsInfinity(value)) ? control.Value : (decimal)value;
			return Math.Max(control.Minimum, Math.Min(control.Maximum, d));
		}

		/// <summary>
		/// Reads a numeric column and returns default_value when the table lacks the column or the
		/// cell is DBNull; with the NaN default used below, ToDecimal then keeps the control's
		/// current value.
		/// </summary>
		private static double Column(DataRow row, string column, double default_value)
		{
			return (row.Table.Columns.Contains(column) && !row.IsNull(column)) ? Convert.ToDouble(row[column]) : default_value;
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Fills the form from the mirror and the document's optimisation settings.
		/// </summary>
		protected unsafe void DoOnActivate()
		{
			// Both flags are raised before any control is assigned, so the change handlers fired
			// by these assignments do not write half-loaded values back; finally clears them even
			// if loading throws.
			m_ignore_change_event = true;
			m_loading_from_document = true;
			try
			{
				Document.OptimizationRow config = HelperOptimization.Instance().GetOptimizationConfig();
				if( config != null )
				{
					SelectOptimizeObjective(HelperOptimization.Instance().GetOptimizationType());
					m_nmr_risk_aversion.Value = ToDecimal(Column(config, "m_risk_aversion", double.NaN), m_nmr_risk_aversion);
					m_nmr_tracking_aversion.Value = ToDecimal(Column(config, "m_te_aversion", double.NaN), m_nmr_tracking_aversion);
					m_nmr_tracking_ratio.Value = ToDecimal(Column(config, "m_te_aversion_ratio", double.NaN), m_nmr_tracking_ratio);
					m_nmr_increments.Value = ToDecimal(Column(config, "m_increment", double.NaN), m_nmr_increments);
					// CustomInit added every enum value to this table, so a defined increment type
					// always finds its name.
					m_cbx_increment_type.Text = m_hsh_increment_type_to_display[HelperOptimization.Instance().GetOptimizationIncrementType()].ToString();

					// A document without a utility type is shown as POWER.
					UTILITY_TYPES utility = config.Ism_utility_typeNull() ? UTILITY_TYPES.POWER : HelperOptimization.Instance().ConvertToUtilityType(config.m_utility_type);
					// None also checks the log-wealth button, so the next parameter change writes
					// POWER back through GetSelectedUtilityType.
					m_rdb_logwealth.Checked = (utility == UTILITY_TYPES.POWER || utility == UTILITY_TYPES.None);
					m_rdb_bilinear.Checked = (utility == UTILITY_TYPES.BILINEAR);
					m_rdb_sshape.Checked = (utility == UTILITY_TYPES.S_SHAPE);
					m_rdb_custom_utility1.Checked = (utility == UTILITY_TYPES.CUSTOM_UTILITY1);
					m_rdb_custom_utility2.Checked = (utility == UTILITY_TYPES.CUSTOM_UTILITY2);
					// Paired by index with UtilityParameterControls: both hold 22 entries in the
					// same order, and DoOnOptimizationParametersChanged repeats this list, so the
					// three must change together.
					string[] columns = { "m_gamma1_power", "m_gamma1_bilinear", "m_gamma2_bilinear", "m_theta", "m_gamma1_s_shape", "m_gamma2_s_shape", "m_theta_s", "m_A",
						"m_gamma1_custom1", "m_gamma2_custom1", "m_lambda1_custom1", "m_lambda2_custom1", "m_theta_custom1", "m_A_custom1", "m_B_custom1",
						"m_gamma1_custom2", "m_gamma2_custom2", "m_lambda1_custom2", "m_lambda2_custom2", "m_theta_custom2", "m_A_custom2", "m_B_custom2" };
					NumericUpDown[] controls = UtilityParameterControls();
					for( int i = 0; i < columns.Length; i++ )
						controls[i].Value = ToDecimal(Column(config, columns[i], double.NaN), controls[i]);
					// Without a stored periodicity the periodicity of the data is selected.
					int periodicity = config.Ism_utility_periodicityNull() ? BinaryDocumentMirror.Instance().GetDataFrequency() : (int)config.m_utility_periodicity;
					m_cbx_util_periodicity.SelectedValue = periodicity;
				}

				// The grids and drop-downs are rebuilt even when the document has no optimisation
				// row.
				RefreshWeightsBoundsToDisplay();
				RefreshConstraintsToDisplay();
				InitializeSumOfAssetWeights();
				RefreshGroupDefinitionsNameListDisplay();
				UpdateConstraintDropDownListsLive(m_grd_constraints, null);
			}
			finally
			{
				m_loading_from_document = false;
				m_ignore_change_event = false;
			}
			// Runs after the flags are cleared; RefreshUtilityChart draws the parameters just
			// loaded.
			m_err_optimization.SetError(m_lbl_dummyError, "");
			RefreshUtilityChart();
		}

		// The utility parameter controls in the order DoOnActivate and
		// DoOnOptimizationParametersChanged pair them with the document's columns.
		private NumericUpDown[] UtilityParameterControls()
		{
			return new NumericUpDown[] { m_nmr_power_gamma1, m_nmr_kink_gamma1, m_nmr_kink_gamma2, m_nmr_kink_theta, m_nmr_s_gamma1, m_nmr_s_gamma2, m_nmr_s_theta, m_nmr_s_ab,
				m_nmr_gamma1_custom1, m_nmr_gamma2_custom1, m_nmr_lambda1_custom1, m_nmr_lambda2_custom1, m_nmr_theta_custom1, m_nmr_A_custom1, m_nmr_B_custom1,
				m_nmr_gamma1_custom2, m_nmr_gamma2_custom2, m_nmr_lambda1_custom2, m_nmr_lambda2_custom2, m_nmr_theta_custom2, m_nmr_A_custom2, m_nmr_B_custom2 };
		}

		// One row per instrument in display order: bounds and transaction costs from the mirror,
		// current and benchmark weights for reference.
		private unsafe void RefreshWeightsBoundsToDisplay()
		{
			// Each vector comes from the mirror; a failed read gives an empty array, and the rows
			// then fall back to minimum 0, maximum 1, cost 0 and DBNull for current and benchmark
			// weights. The same bound and m structures are reused for every read.
			int n = DocumentNavigation.GetNumInstruments();
			mwArray bound = new mwArray();
			bound.m_pr = Library.NativeMethods.mclGetEmptyArray();
			double[] min = HelperConstraints.Instance().GetMinWeightsAsMatrix(ref bound) ? HelperOptimization.ReadVector(&bound) : new double[0];
			double[] max = HelperConstraints.Instance().GetMaxWeightsAsMatrix(ref bound) ? HelperOptimization.ReadVector(&bound) : new double[0];
			mwArray* m = mwCommon.CreatePointer();
			double[] current = BinaryDocumentMirror.Instance().GetActiveCurrentWeightsMatrix(m) ? HelperOptimization.ReadVector(m) : new double[0];
			double[] b1 = BinaryDocumentMirror.Instance().GetActiveBenchmark1WeightsMatrix(m) ? HelperOptimization.ReadVector(m) : new double[0];
			double[] b2 = BinaryDocumentMirror.Instance().GetActiveBenchmark2WeightsMatrix(m) ? HelperOptimization.ReadVector(m) : new double[0];
			double[] tc = BinaryDocumentMirror.Instance().GetActiveTransactionCostsMatrix(m) ? HelperOptimization.ReadVector(m) : new double[0];

			m_tbl_weights_bounds.Clear();
			for( int i = 0; i < n; i++ )
			{
				DataRow row = m_tbl_weights_bounds.NewRow();
				// Display order is 1-based, hence i + 1.
				row[(int)COLUMNS.NAME] = HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1));
				double hi = (i < max.Length) ? max[i] : 1.0;
				// Enabled is derived from the maximum: a maximum of 0 shows the instrument
				// disabled, the reverse of DoOnMinMaxAndTransactionCostChanged writing 0 for a
				// disabled one.
				row[(int)COLUMNS.ENABLED] = hi > 0.0;
				row[(int)COLUMNS.MINIMUM] = (i < min.Length) ? min[i] : 0.0;
				row[(int)COLUMNS.MAXIMUM] = hi;
				row[(int)COLUMNS.CURRENT] = (i < current.Length) ? (object)current[i] : DBNull.Value;
				row[(int)COLUMNS.BENCHMARK1] = (i < b1.Length) ? (object)b1[i] : DBNull.Value;
				row[(int)COLUMNS.BENCHMARK2] = (i < b2.Length) ? (object)b2[i] : DBNull.Value;
				row[(int)COLUMNS.TRANSACTION_COST] = (i < tc.Length) ? tc[i] : 0.0;
				m_tbl_weights_bounds.Rows.Add(row);
			}
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Writes the objective's parameters, the increment ladder and the utility settings from
		/// the controls to the document.
		/// </summary>
		protected void DoOnOptimizationParametersChanged(object sender)
		{
			// Returns without writing while DoOnActivate is loading or when the document has no
			// optimisation row.
			Document.OptimizationRow config = HelperOptimization.Instance().GetOptimizationConfig();
			if( m_ignore_change_event || m_loading_from_document || config == null )
				return;

			config.m_risk_aversion = (double)m_nmr_risk_aversion.Value;
			config.m_te_aversion = (double)m_nmr_tracking_aversion.Value;
			// The one tracking aversion control feeds both benchmarks' aversions.
			config.m_te_aversion2 = (double)m_nmr_tracking_aversion.Value;
			config.m_te_aversion_ratio = (double)m_nmr_tracking_ratio.Value;
			config.m_increment = (double)m_nmr_increments.Value;
			object increment_type = m_hsh_display_to_increment_type[m_cbx_increment_type.Text];
			// Combo text that is not an increment name gives null from the table and is stored as
			// None.
			config.m_increment_type = (increment_type == null) ? OPTIMIZATION_INCREMENT_TYPES.None.ToString() : increment_type.ToString();

			config.m_utility_type = GetSelectedUtilityType().ToString();
			// With no periodicity selected the stored periodicity is left unchanged.
			if( m_cbx_util_periodicity.SelectedItem != null )
				config.m_utility_periodicity = Convert.ToInt64(m_cbx_util_periodicity.SelectedItem.Value);
			string[] columns = { "m_gamma1_power", "m_gamma1_bilinear", "m_gamma2_bilinear", "m_theta", "m_gamma1_s_shape", "m_gamma2_s_shape", "m_theta_s", "m_A",
				"m_gamma1_custom1", "m_gamma2_custom1", "m_lambda1_custom1", "m_lambda2_custom1", "m_theta_custom1", "m_A_custom1", "m_B_custom1",
				"m_gamma1_custom2", "m_gamma2_custom2", "m_lambda1_custom2", "m_lambda2_custom2", "m_theta_custom2", "m_A_custom2", "m_B_custom2" };
			NumericUpDown[] controls = UtilityParameterControls();
			// Written through the row's string indexer, so every one of the 22 columns must exist
			// in the table; reading in DoOnActivate tolerates missing ones.
			for( int i = 0; i < columns.Length; i++ )
				config[columns[i]] = (double)controls[i].Value;
			// Marks the document as changed.
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		private UTILITY_TYPES GetSelectedUtilityType()
		{
			// Checked in this order; when none of these four buttons is checked the result is
			// POWER.
			if( m_rdb_bilinear.Checked ) return UTILITY_TYPES.BILINEAR;
			if( m_rdb_sshape.Checked ) return UTILITY_TYPES.S_SHAPE;
			if( m_rdb_custom_utility1.Checked ) return UTILITY_TYPES.CUSTOM_UTILITY1;
			if( m_rdb_custom_utility2.Checked ) return UTILITY_TYPES.CUSTOM_UTILITY2;
			return UTILITY_TYPES.POWER;
		}

		// The parameters of the selected utility: gamma1, gamma2, theta, A, B, lambda1, lambda2.
		private double[] GetSelectedUtilityParameters()
		{
			// Unused slots are 0. S-shape has one A/B control, which fills both slots 3 and 4. The
			// custom utilities' controls are taken here in the slot order, not in the order of
			// UtilityParameterControls, where lambda comes before theta.
			switch( GetSelectedUtilityType() )
			{
				case UTILITY_TYPES.BILINEAR:
					return new double[] { (double)m_nmr_kink_gamma1.Value, (double)m_nmr_kink_gamma2.Value, (double)m_nmr_kink_theta.Value, 0, 0, 0, 0 };
				case UTILITY_TYPES.S_SHAPE:
					return new double[] { (double)m_nmr_s_gamma1.Value, (double)m_nmr_s_gamma2.Value, (double)m_nmr_s_theta.Value, (double)m_nmr_s_ab.Value, (double)m_nmr_s_ab.Value, 0, 0 };
				case UTILITY_TYPES.CUSTOM_UTILITY1:
					return new double[] { (double)m_nmr_gamma1_custom1.Value, (double)m_nmr_gamma2_custom1.Value, (double)m_nmr_theta_custom1.Value, (double)m_nmr_A_custom1.Value,
						(double)m_nmr_B_custom1.Value, (double)m_nmr_lambda1_custom1.Value, (double)m_nmr_lambda2_custom1.Value };
				case UTILITY_TYPES.CUSTOM_UTILITY2:
					return new double[] { (double)m_nmr_gamma1_custom2.Value, (double)m_nmr_gamma2_custom2.Value, (double)m_nmr_theta_custom2.Value, (double)m_nmr_A_custom2.Value,
						(double)m_nmr_B_custom2.Value, (double)m_nmr_lambda1_custom2.Value, (double)m_nmr_lambda2_custom2.Value };
				default:
					return new double[] { (double)m_nmr_power_gamma1.Value, 0, 0, 0, 0, 0, 0 };
			}
		}

		private int GetSelectedUtilityPeriodicity()
		{
			// With nothing selected the periodicity of the data is used.
			return (m_cbx_util_periodicity.SelectedItem == null) ? BinaryDocumentMirror.Instance().GetDataFrequency() : Convert.ToInt32(m_cbx_util_periodicity.SelectedItem.Value);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Draws the selected utility of a period return from -50% to +50%.
		/// </summary>
		protected void RefreshUtilityChart()
		{
			// Without a line series on the first chart nothing is drawn.
			Xceed.Chart.Core.LineSeries line = m_xcd_utility.Charts[0].Series.Count > 0 ? m_xcd_utility.Charts[0].Series[0] as Xceed.Chart.Core.LineSeries : null;
			if( line == null )
				return;
			double[] p = GetSelectedUtilityParameters();
			line.Values.Clear();
			line.XValues.Clear();
			// 101 points: k runs from -50 to 50, the utility is evaluated at the return k / 100
			// and plotted at x = k. Example: k = -20 evaluates a return of -0.2 and plots it at
			// -20. The derivative returned in dU is not used.
			for( int k = -50; k <= 50; k++ )
			{
				double dU;
				double u = HelperFullScaleOptimization.EvaluateUtility((int)GetSelectedUtilityType(), p[0], p[1], p[2], p[3], p[4], p[5], p[6], k / 100.0, out dU);
				line.AddXY(k, u);
			}
			m_xcd_utility.Refresh();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Writes the bounds and transaction costs of the grid to the mirror.
		/// </summary>
		protected unsafe void DoOnMinMaxAndTransactionCostChanged()
		{
			// Only the loading flag is checked; edits made while m_ignore_change_event alone is
			// set are still written.
			if( m_loading_from_document )
				return;
			// Commits a pending cell edit so the table holds what the grid shows.
			m_grd_weights_bounds.UpdateData();
			int n = m_tbl_weights_bounds.Rows.Count;
			double[] min = new double[n];
			double[] max = new double[n];
			double[] tc = new double[n];
			for( int i = 0; i < n; i++ )
			{
				DataRow row = m_tbl_weights_bounds.Rows[i];
				// An empty Enabled cell counts as enabled. A disabled instrument gets maximum 0
				// whatever maximum was entered; for example Enabled unchecked with maximum 0.4
				// writes 0. Empty cells give minimum 0, maximum 1 and cost 0.
				bool enabled = row.IsNull((int)COLUMNS.ENABLED) || Convert.ToBoolean(row[(int)COLUMNS.ENABLED]);
				min[i] = row.IsNull((int)COLUMNS.MINIMUM) ? 0.0 : Convert.ToDouble(row[(int)COLUMNS.MINIMUM]);
				max[i] = !enabled ? 0.0 : (row.IsNull((int)COLUMNS.MAXIMUM) ? 1.0 : Convert.ToDouble(row[(int)COLUMNS.MAXIMUM]));
				tc[i] = row.IsNull((int)COLUMNS.TRANSACTION_COST) ? 0.0 : Convert.ToDouble(row[(int)COLUMNS.TRANSACTION_COST]);
			}
			// Fresh empty arrays are filled by WriteVector and then replace the mirror's active
			// bound matrices.
			mwArray min_weights = new mwArray();
			min_weights.m_pr = Library.NativeMethods.mclGetEmptyArray();
			HelperOptimization.WriteVector(&min_weights, min);
			mwArray max_weights = new mwArray();
			max_weights.m_pr = Library.NativeMethods.mclGetEmptyArray();
			HelperOptimization.WriteVector(&max_weights, max);
			HelperConstraints.Instance().RefreshActiveMinWeightsMatrix(ref min_weights);
			HelperConstraints.Instance().RefreshActiveMaxWeightsMatrix(ref max_weights);
			mwArray* costs = mwCommon.CreatePointer();
			HelperOptimization.WriteVector(costs, tc);
			BinaryDocumentMirror.Instance().SetActiveTransactionCostsMatrix(costs);
			// Tells listeners that the transaction costs changed.
			DocumentObserver.FireOnTransactionCostsChange();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Replaces the mirror's enabled constraints with the rows of the constraints grid;
		/// disabled ones stay. A row names the sum of weights or a portfolio measure, a group, or
		/// an instrument in its first column; rows still being defined are skipped.
		/// </summary>
		protected void PushConstraintsToBinDocFromDisplay()
		{
			// Commits a pending edit before the rows are read.
			m_grd_constraints.UpdateData();
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			// Disabled constraints are saved, all three lists are cleared, and the saved ones are
			// added back with false as the last argument; only enabled constraints are rebuilt
			// from the grid, with true.
			ArrayList portfolio = KeepDisabled(mirror.GetPortfolioConstraintList());
			ArrayList asset = KeepDisabled(mirror.GetAssetConstraintList());
			ArrayList group = KeepDisabled(mirror.GetGroupConstraintList());
			mirror.ClearAllPortfolioConstraints();
			mirror.ClearAllAssetConstraints();
			mirror.ClearAllGroupConstraints();
			foreach( BinaryDocumentMirror.PortfolioConstraintRowStruct c in portfolio )
				mirror.AddPortfolioConstraint(c.GetOperator(), c.GetRHSValue(), c.GetType(), c.GetDisplayRow(), false);
			foreach( BinaryDocumentMirror.AssetConstraintRowStruct c in asset )
				mirror.AddAssetConstraint(c.GetInstrumentId(), c.GetType(), c.GetOperator(), c.GetRHSValue(), c.GetDisplayRow(), false);
			foreach( BinaryDocumentMirror.GroupConstraintRowStruct c in group )
				mirror.AddGroupConstraint(c.GetGroupName1(), c.GetGroupName2(), c.GetType(), c.GetOperator(), c.GetRHSValue(), c.GetDisplayRow(), false);

			for( int i = 0; i < m_tbl_constraints.Rows.Count; i++ )
			{
				DataRow row = m_tbl_constraints.Rows[i];
				if( row.RowState == DataRowState.Deleted )
					continue;
				string name = row[(int)CONSTRAINT_COLUMNS.GROUP1].ToString();
				string op_text = row[(int)CONSTRAINT_COLUMNS.OPERATOR].ToString();
				// A row is skipped when its first column is empty or Define, its value is empty,
				// or its operator text does not survive a round trip to an operator and back
				// unchanged.
				if( name.Length == 0 || name == DEFINE || row.IsNull((int)CONSTRAINT_COLUMNS.VALUE) || HelperConstraints.Instance().QPDllOperatorToString(HelperConstraints.Instance().StringToQPDllOperator(op_text)) != op_text )
					continue;
				QP_DLL_OPERATORS op = HelperConstraints.Instance().StringToQPDllOperator(op_text);
				double rhs = Convert.ToDouble(row[(int)CONSTRAINT_COLUMNS.VALUE]);
				CONSTRAINT_TYPES type = HelperConstraints.Instance().StringToConstraintType(row[(int)CONSTRAINT_COLUMNS.TYPE].ToString());
				string group2 = row[(int)CONSTRAINT_COLUMNS.GROUP2].ToString();
				group2 = (group2.Length == 0 || group2 == DEFINE) ? null : group2;

				// Names are tried as portfolio measures first, then as groups, then as
				// instruments, so a group or instrument carrying a portfolio measure's name is
				// taken as that portfolio constraint.
				if( m_hsh_display_to_portfolioconstraint_type.ContainsKey(name) )
				{
					// The display row is the 1-based table position; deleted rows still count, so
					// the numbers can have gaps.
					mirror.AddPortfolioConstraint(op, rhs, (CONSTRAINT_TYPES)m_hsh_display_to_portfolioconstraint_type[name], i + 1, true);
				}
				else if( HelperConstraints.Instance().GetGroupDefinition(name) != null )
				{
					// A row with no type becomes a Weight constraint.
					mirror.AddGroupConstraint(name, group2, (type == CONSTRAINT_TYPES.NONE) ? CONSTRAINT_TYPES.Weight : type, op, rhs, i + 1, true);
				}
				else
				{
					// The stored instrument id is used; without one the name is searched, and a
					// name that matches no instrument adds nothing.
					string id = row[(int)CONSTRAINT_COLUMNS.INSTRUMENT_ID].ToString();
					if( id.Length == 0 )
						id = FindAssetIdByName(name);
					if( id != null )
						mirror.AddAssetConstraint(id, (type == CONSTRAINT_TYPES.NONE) ? CONSTRAINT_TYPES.Weight : type, op, rhs, i + 1, true);
				}
			}
			// Set only after a full rebuild; OnConstraintRecordUpdated clears it first.
			m_constraints_saved = true;
		}

		/// <summary>
		/// Returns a new list with only the disabled constraints; the lists are read through the
		/// base row type here and cast to their own types by the caller.
		/// </summary>
		private static ArrayList KeepDisabled(ArrayList list)
		{
			ArrayList kept = new ArrayList();
			foreach( BinaryDocumentMirror.ConstraintRowStruct c in list )
				if( !c.GetIsEnabled() )
					kept.Add(c);
			return kept;
		}

		/// <summary>
		/// Linear scan in display order from 1; with repeated names the first match wins, and null
		/// means no instrument has that name.
		/// </summary>
		private static string FindAssetIdByName(string name)
		{
			for( int order = 1; order <= DocumentNavigation.GetNumInstruments(); order++ )
			{
				string id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(order);
				if( HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(id) == name )
					return id;
			}
			return null;
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// After an edit of the constraints grid: an instrument row gets its id and the type
		/// Weight, and the constraints go to the mirror.
		/// </summary>
		protected void OnConstraintRecordUpdated()
		{
			// False until PushConstraintsToBinDocFromDisplay finishes.
			m_constraints_saved = false;
			foreach( DataRow row in m_tbl_constraints.Rows )
			{
				if( row.RowState == DataRowState.Deleted )
					continue;
				string name = row[(int)CONSTRAINT_COLUMNS.GROUP1].ToString();
				string id = FindAssetIdByName(name);
				// An id is filled only into an empty cell; an id already present is left as it is.
				if( id != null && row.IsNull((int)CONSTRAINT_COLUMNS.INSTRUMENT_ID) )
					row[(int)CONSTRAINT_COLUMNS.INSTRUMENT_ID] = id;
				// A named row without a type gets its portfolio measure's type string, or Weight
				// for any other name, including groups and instruments.
				if( row.IsNull((int)CONSTRAINT_COLUMNS.TYPE) && name != DEFINE && name.Length > 0 )
				{
					object type = m_hsh_display_to_portfolioconstraint_type[name];
					row[(int)CONSTRAINT_COLUMNS.TYPE] = (type == null) ? "Weight" : m_hsh_constrainttype_to_dts_constrainttype[type];
				}
			}
			PushConstraintsToBinDocFromDisplay();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Fills the drop-down lists of the constraints grid: first column the sum of weights, the
		/// portfolio measures, the groups and the instruments; second group "Define" and the
		/// groups; type the constraint types.
		/// </summary>
		protected void UpdateConstraintDropDownListsLive(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			m_list_dropdown_items.Clear();
			// Ratio is left out of the first column; the names come in the hashtable's enumeration
			// order.
			foreach( DictionaryEntry entry in m_hsh_display_to_portfolioconstraint_type )
				if( (CONSTRAINT_TYPES)entry.Value != CONSTRAINT_TYPES.Ratio )
					m_list_dropdown_items.Add(new DropDownItem(entry.Key.ToString(), null, -1, "Portfolio"));
			ArrayList groups = new ArrayList();
			HelperConstraints.Instance().GetAllGroupDefinitionNames(groups);
			foreach( string name in groups )
				m_list_dropdown_items.Add(new DropDownItem(name, null, -1, "Group"));
			// Instruments carry their id and display order; portfolio measures and groups carry a
			// null id and -1.
			for( int order = 1; order <= DocumentNavigation.GetNumInstruments(); order++ )
			{
				string id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(order);
				m_list_dropdown_items.Add(new DropDownItem(HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(id), id, order, "Asset"));
			}

			Janus.Windows.GridEX.GridEXValueListItemCollection list = m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP1].ValueList;
			list.Clear();
			// Define is listed first in both group columns.
			list.Add(new Janus.Windows.GridEX.GridEXValueListItem(DEFINE, DEFINE));
			foreach( DropDownItem item in m_list_dropdown_items )
				list.Add(new Janus.Windows.GridEX.GridEXValueListItem(item.GetDisplayName(), item.GetDisplayName()));

			list = m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.GROUP2].ValueList;
			list.Clear();
			list.Add(new Janus.Windows.GridEX.GridEXValueListItem(DEFINE, DEFINE));
			foreach( string name in groups )
				list.Add(new Janus.Windows.GridEX.GridEXValueListItem(name, name));

			list = m_grd_constraints.RootTable.Columns[(int)CONSTRAINT_COLUMNS.TYPE].ValueList;
			list.Clear();
			// The type column offers only Weight, Return and Ratio.
			foreach( CONSTRAINT_TYPES type in new CONSTRAINT_TYPES[] { CONSTRAINT_TYPES.Weight, CONSTRAINT_TYPES.Return, CONSTRAINT_TYPES.Ratio } )
			{
				string text = HelperConstraints.Instance().ConstraintTypeToString(type);
				list.Add(new Janus.Windows.GridEX.GridEXValueListItem(text, text));
			}
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// The constraint bars: items tagged "add" and "delete" edit the grid, "basic" and
		/// "advanced" hide or show the second group.
		/// </summary>
		protected void EventConstraintsConfigPanel(object sender, Janus.Windows.ButtonBar.ItemEventArgs e)
		{
			// Any other tag is ignored.
			switch( e.Item.TagString )
			{
				case "add":
					AddNewConstraintToGrid();
					break;
				case "delete":
					DeleteConstraintFromGrid();
					break;
				case "basic":
					OnConstraintsBasicModeClick();
					break;
				case "advanced":
					OnConstraintsAdvanceModeClick();
					break;
			}
		}

		//-------------------------------------------------------------------------
		private string GetSelectedGroupName()
		{
			return (m_cbx_group_name.SelectedItem == null) ? null : m_cbx_group_name.SelectedItem.Value.ToString();
		}

		/// <summary>
		/// Lists every instrument with its membership and scalar in the selected group.
		/// </summary>
		protected void RefreshGroupDefinitionGrid()
		{
			// The flag makes RefreshGroupDefinitionStructFromGrid return while rows are added, so
			// the rebuild is not written back.
			m_group_definition_refreshing = true;
			m_tbl_group_definitions.Clear();
			string name = GetSelectedGroupName();
			// No selection or an unknown group leaves the grid empty.
			BinaryDocumentMirror.GroupDefinitionRowStruct group = (name == null) ? null : HelperConstraints.Instance().GetGroupDefinition(name);
			if( group != null )
			{
				m_selected_name = name;
				for( int order = 1; order <= DocumentNavigation.GetNumInstruments(); order++ )
				{
					string id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(order);
					double scalar = 0.0;
					// Every scalar of the group is scanned for each instrument; the last non-NaN
					// match wins, and none gives 0, shown as not a member.
					foreach( BinaryDocumentMirror.AssetScalarRowStruct s in group.GetAllAssetScalars() )
						if( s.GetInstrumentId() == id && !double.IsNaN(s.GetScalarValue()) )
							scalar = s.GetScalarValue();
					DataRow row = m_tbl_group_definitions.NewRow();
					row[(int)GROUP_DEFINITION_COLUMNS.MEMBER] = scalar != 0.0;
					row[(int)GROUP_DEFINITION_COLUMNS.INSTRUMENT_NAME] = HelperPortfolioConstruction.Instance().GetDisplayNameByAssetId(id);
					row[(int)GROUP_DEFINITION_COLUMNS.INSTRUMENT_ID] = id;
					// The fourth column holds the display order.
					row[3] = order;
					row[(int)GROUP_DEFINITION_COLUMNS.SCALAR] = scalar;
					m_tbl_group_definitions.Rows.Add(row);
				}
			}
			m_group_definition_refreshing = false;
		}

		/// <summary>
		/// Stores the grid's memberships as the group's scalars: a member with no scalar gets 1, a
		/// non-member 0.
		/// </summary>
		protected void RefreshGroupDefinitionStructFromGrid()
		{
			string name = GetSelectedGroupName();
			BinaryDocumentMirror.GroupDefinitionRowStruct group = (name == null) ? null : HelperConstraints.Instance().GetGroupDefinition(name);
			// Returns during RefreshGroupDefinitionGrid and when no existing group is selected.
			if( m_group_definition_refreshing || group == null )
				return;
			m_grd_group_definitions.UpdateData();
			// The group's scalars are cleared and one is re-added for every grid row, so each
			// listed instrument gets a scalar.
			BinaryDocumentMirror.Instance().ClearAssetScalars(name, group.GetGroupType());
			foreach( DataRow row in m_tbl_group_definitions.Rows )
			{
				bool member = !row.IsNull((int)GROUP_DEFINITION_COLUMNS.MEMBER) && Convert.ToBoolean(row[(int)GROUP_DEFINITION_COLUMNS.MEMBER]);
				double scalar = row.IsNull((int)GROUP_DEFINITION_COLUMNS.SCALAR) ? 0.0 : Convert.ToDouble(row[(int)GROUP_DEFINITION_COLUMNS.SCALAR]);
				// Membership decides: an unchecked row with 2.5 becomes 0, a checked row with 0
				// becomes 1, and a checked row with -0.5 stays -0.5.
				if( !member )
					scalar = 0.0;
				else if( scalar == 0.0 )
					scalar = 1.0;
				// Written back so the grid shows the stored value.
				row[(int)GROUP_DEFINITION_COLUMNS.SCALAR] = scalar;
				BinaryDocumentMirror.Instance().AddAssetScalar(name, group.GetGroupType(), row[(int)GROUP_DEFINITION_COLUMNS.INSTRUMENT_ID].ToString(), scalar);
			}
			BinaryDocumentMirror.Instance().SetChangesToDocFlag();
		}

		/// <summary>
		/// Asks for a name and adds an empty custom group of that name.
		/// </summary>
		protected void AddNewGroupDefinitionToGrid()
		{
			// The dialog is created once and reused; ResetString clears the previous entry.
			if( m_frm_get_new_group_definition_name == null )
				m_frm_get_new_group_definition_name = new FormGetNewGroupDefinitionName();
			m_frm_get_new_group_definition_name.ResetString();
			if( m_frm_get_new_group_definition_name.ShowDialog() != DialogResult.OK )
				return;
			string name = m_frm_get_new_group_definition_name.GetNewName();
			// Empty or whitespace names are rejected, as are names of existing groups; the
			// existing-name check uses the name as entered, untrimmed.
			if( name == null || name.Trim().Length == 0 || HelperConstraints.Instance().GetGroupDefinition(name) != null )
			{
				RENDALIN.MessageLogger.LogMessage("Please enter a new, unused group name", true);
				return;
			}
			// The order is one past the current count, placing the group last.
			BinaryDocumentMirror.Instance().AddGroupDefinition(name, "Custom", BinaryDocumentMirror.Instance().GetGroupDefinitionList().Count + 1);
			// Every instrument gets scalar 0, so the new group starts with no members.
			for( int order = 1; order <= DocumentNavigation.GetNumInstruments(); order++ )
				BinaryDocumentMirror.Instance().AddAssetScalar(name, "Custom", HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(order), 0.0);
			RefreshGroupDefinitionsNameListDisplay();
			// The new group is selected and its grid shown.
			m_cbx_group_name.SelectedValue = name;
			RefreshGroupDefinitionGrid();
		}

		protected void DeleteGroupDefinitionFromGrid()
		{
			string name = GetSelectedGroupName();
			if( name == null )
				return;
			// After deletion the selection is cleared, leaving the grid empty.
			HelperConstraints.Instance().DeleteGroupDefinition(name);
			m_selected_name = null;
			RefreshGroupDefinitionsNameListDisplay();
			m_cbx_group_name.SelectedItem = null;
			RefreshGroupDefinitionGrid();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Opens the feedback form and runs the full-scale optimisation with the selected utility.
		/// </summary>
		protected unsafe void DoOnFullScaleOptimizeClick(object sender)
		{
			// The grid's constraints and the controls' parameters are written first so the run
			// uses what the form shows; the parameter write is skipped while loading or when the
			// document has no optimisation row.
			PushConstraintsToBinDocFromDisplay();
			DoOnOptimizationParametersChanged(sender);
			double[] p = GetSelectedUtilityParameters();
			int periodicity = GetSelectedUtilityPeriodicity();
			// The number of historical returns: the longer side of the returns matrix.
			int rows, cols;
			mwArray* returns = mwCommon.CreatePointer();
			BinaryDocumentMirror.Instance().GetReturnsMatrix(returns);
			HelperOptimization.ReadValues(returns, out rows, out cols);
			// On false the message is logged and no run starts.
			if( !CheckSufficientDataPoints(Math.Max(rows, cols), periodicity, BinaryDocumentMirror.Instance().GetDataFrequency()) )
			{
				RENDALIN.MessageLogger.LogMessage("Too few returns for this utility periodicity (at least 5 periods are needed)", true);
				return;
			}
			// A new feedback form is made on each click, shown over the main form, and then
			// started.
			m_frm_fso_feedback = new FormFullScaleFeedback();
			m_frm_fso_feedback.SetParameters((int)GetSelectedUtilityType(), periodicity, p[0], p[1], p[2], p[3], p[4], p[5], p[6]);
			m_frm_fso_feedback.Show(FormMain.Instance());
			m_frm_fso_feedback.StartFSO();
		}

		//-------------------------------------------------------------------------
		protected void OnReportStartHandler(WPAReports.WPAReportsBaseClass rpt)
		{
			// The status form is optional, as in the other report start handlers.
			if( VelroRia.FormStatus.Instance() != null )
			{
				VelroRia.FormStatus.Instance().UpdateStatusMessage("Generating report (Optimization Parameters)...");
			}
		}
	}
}
