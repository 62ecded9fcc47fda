using System;
using System.Collections;
using System.Data;

namespace CyvaNo
{
	/// <summary>
	/// The parametric optimisations. Conventions:
	/// - Weights are fractions of the portfolio; the expected returns and the risks are taken as
	///   the mirror holds them (both at the same periodicity), so the aversions work on that scale.
	/// - MV maximises w'mu - lambda/2 w'Sw; MTE maximises w'mu - tau/2 TE1^2 with
	///   TE1^2 = (w-b1)'S(w-b1) against benchmark 1; MVTE maximises w'mu - lambda/2 w'Sw - tau/2 TE1^2;
	///   MTT maximises w'mu - tau1/2 TE1^2 - ratio * tau2/2 TE2^2 against both benchmarks (the tracking
	///   ratio weighs the second benchmark's penalty; an unset ratio counts as 1).
	/// - Transaction costs c (fractions of the amount traded) are charged on |w - w0| against the
	///   current weights w0 (none held: w0 = 0) and come off the objective.
	/// - Without an enabled portfolio weight constraint the budget sum(w) = 1 applies; without min and
	///   max weights each weight lies in [0, 1].
	/// - Risk, tracking error, beta and duration constraints are not linear in the weights (or have no
	///   data in the case) and are left to the report; return, weight and ratio constraints bind.
	/// </summary>
	public partial class HelperOptimization
	{
		// Error codes for FormOptimizationConfig's feedback table.
		public const int ERROR_MISSING_ESTIMATES = 1;
		public const int ERROR_MISSING_BENCHMARK = 2;
		public const int ERROR_MISSING_PARAMETERS = 3;
		public const int ERROR_INFEASIBLE = 4;

		// The inputs ValidateOptimizationInputs gathered for the FindAndStore methods.
		double[] m_mu;
		double[,] m_cov;
		double[] m_benchmark1;
		double[] m_benchmark2;

		#region Document rows

		public Document.OptimizationRow GetOptimizationConfig()
		{
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_Optimization");
			return (rows.Length > 0) ? (Document.OptimizationRow)rows[0] : null;
		}

		public Document.OptimalPortfoliosRow GetOptimalPortfoliosRow()
		{
			Document.OptimizationRow config = GetOptimizationConfig();
			DataRow[] rows = (config == null) ? new DataRow[0] : config.GetChildRows("Optimization_OptimalPortfolios");
			return (rows.Length > 0) ? (Document.OptimalPortfoliosRow)rows[0] : null;
		}

		public void SetOptimizationType(OPTIMIZATION_OBJECTIVE_TYPES type)
		{
			Document.OptimizationRow config = GetOptimizationConfig();
			if( config != null )
			{
				if( config["m_optimization_type"].ToString() != type.ToString() )
					BinaryDocumentMirror.Instance().SetChangesToDocFlag();
				config.m_optimization_type = type.ToString();
			}
		}

		#endregion

		#region Optimal portfolios in the mirror and the document

		public unsafe bool OptimalPortfolioExists(OPTIMIZATION_PARAM_SOURCE_TYPES source, Int32 display_order)
		{
			BinaryDocumentMirror.OptimalPortfolioRowStruct* row = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(source, display_order);
			return row != null && !Library.NativeMethods.array_ref_is_empty(row->m_weights.m_pr);
		}

		/// <summary>
		/// The caller passes true where the display order 1 is meant (true converts to 1).
		/// </summary>
		public bool OptimalPortfolioExists(OPTIMIZATION_PARAM_SOURCE_TYPES source, bool first)
		{
			return OptimalPortfolioExists(source, first ? 1 : 0);
		}

		public bool ClearAllOptimalPortfoliosFromBinDocMirror()
		{
			BinaryDocumentMirror.Instance().ClearAllOptimalWeights();
			return true;
		}

		// Portfolio slots: User 1, Increment 1 to 10, FullScale 1 and 2.
		private static int SlotCount(OPTIMIZATION_PARAM_SOURCE_TYPES source)
		{
			return source == OPTIMIZATION_PARAM_SOURCE_TYPES.User ? 1 : (source == OPTIMIZATION_PARAM_SOURCE_TYPES.Increment ? 10 : 2);
		}

		/// <summary>
		/// Loads the optimal portfolios stored in the document into the mirror; weights are matched
		/// to the instruments by id and placed in display order.
		/// </summary>
		public unsafe bool RefreshOptimalPortfolios()
		{
			ClearAllOptimalPortfoliosFromBinDocMirror();
			Document.OptimalPortfoliosRow parent = GetOptimalPortfoliosRow();
			if( parent == null )
				return false;
			int n = DocumentNavigation.GetNumInstruments();
			Document.OptimalPortfolioRow[] rows = parent.GetOptimalPortfolioRows();
			mwArray* weights = mwCommon.CreatePointer();
			for( int r = 0; r < rows.Length; r++ )
			{
				if( rows[r].IsNull("m_display_order") )
					continue;
				double[] w = new double[n];
				DataRow[] holders = rows[r].GetChildRows("OptimalPortfolio_OPortfolioInstruments");
				DataRow[] items = (holders.Length > 0) ? holders[0].GetChildRows("OPortfolioInstruments_OPortfolioInstrument") : new DataRow[0];
				for( int i = 0; i < items.Length; i++ )
				{
					int order = HelperPortfolioConstruction.Instance().GetDisplayOrderByAssetId(items[i]["m_instrument_id"].ToString());
					if( order >= 1 && order <= n )
						w[order - 1] = Convert.ToDouble(items[i]["m_weight"]);
				}
				OPTIMIZATION_PARAM_SOURCE_TYPES source = (OPTIMIZATION_PARAM_SOURCE_TYPES)Convert.ToInt32(rows[r]["m_param_source_type"]);
				int display_order = Convert.ToInt32(rows[r]["m_display_order"]);
				WriteVector(weights, w);
				BinaryDocumentMirror.Instance().SetOptimalWeights(weights, source, display_order);
				BinaryDocumentMirror.OptimalPortfolioRowStruct* target = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(source, display_order);
				target->m_display_order = display_order;
				target->m_param_source_type = (int)source;
				target->m_optimization_type = Convert.ToInt32(rows[r]["m_optimization_type"]);
				target->m_utility_type = Convert.ToInt32(rows[r]["m_utility_type"]);
				target->m_utility_periodicity = Convert.ToInt32(rows[r]["m_utility_periodicity"]);
				target->m_utility = Convert.ToDouble(rows[r]["m_utility"]);
				target->m_gamma1 = Convert.ToDouble(rows[r]["m_gamma1"]);
				target->m_gamma2 = Convert.ToDouble(rows[r]["m_gamma2"]);
				target->m_theta = Convert.ToDouble(rows[r]["m_theta"]);
				target->m_A = Convert.ToDouble(rows[r]["m_A"]);
				target->m_B = Convert.ToDouble(rows[r]["m_B"]);
				target->m_lambda1 = Convert.ToDouble(rows[r]["m_lambda1"]);
				target->m_lambda2 = Convert.ToDouble(rows[r]["m_lambda2"]);
				target->m_risk_aversion_coefficient = Convert.ToDouble(rows[r]["m_risk_aversion_coefficient"]);
			}
			return true;
		}

		/// <summary>
		/// Replaces the document's optimal portfolios with those in the mirror.
		/// </summary>
		public unsafe bool WriteAllOptimalPortfoliosToDocument()
		{
			Document doc = DocumentManager.Instance();
			Document.OptimalPortfoliosRow parent = GetOptimalPortfoliosRow();
			if( doc == null || parent == null )
				return false;
			ClearAllOptimalPortfoliosFromDocument();

			DataTable table = doc.Tables["OptimalPortfolio"];
			DataTable holders = doc.Tables["OPortfolioInstruments"];
			DataTable items = doc.Tables["OPortfolioInstrument"];
			mwArray* weights = mwCommon.CreatePointer();
			foreach( OPTIMIZATION_PARAM_SOURCE_TYPES source in Enum.GetValues(typeof(OPTIMIZATION_PARAM_SOURCE_TYPES)) )
			{
				for( int order = 1; order <= SlotCount(source); order++ )
				{
					BinaryDocumentMirror.OptimalPortfolioRowStruct* p = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(source, order);
					if( p == null || !GetOptimalPortfolio(weights, source, order) )
						continue;
					DataRow row = table.NewRow();
					row["m_display_order"] = order;
					row["m_param_source_type"] = (int)source;
					row["m_optimization_type"] = p->m_optimization_type;
					row["m_utility_type"] = p->m_utility_type;
					row["m_utility_periodicity"] = p->m_utility_periodicity;
					row["m_utility"] = p->m_utility;
					row["m_gamma1"] = p->m_gamma1;
					row["m_gamma2"] = p->m_gamma2;
					row["m_theta"] = p->m_theta;
					row["m_A"] = p->m_A;
					row["m_B"] = p->m_B;
					row["m_lambda1"] = p->m_lambda1;
					row["m_lambda2"] = p->m_lambda2;
					row["m_risk_aversion_coefficient"] = p->m_risk_aversion_coefficient;
					row.SetParentRow(parent, doc.Relations["OptimalPortfolios_OptimalPortfolio"]);
					table.Rows.Add(row);

					DataRow holder = holders.NewRow();
					holder.SetParentRow(row, doc.Relations["OptimalPortfolio_OPortfolioInstruments"]);
					holders.Rows.Add(holder);
					double[] w = ReadVector(weights);
					for( int i = 0; i < w.Length; i++ )
					{
						DataRow item = items.NewRow();
						item["m_instrument_id"] = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(i + 1);
						item["m_weight"] = w[i];
						item.SetParentRow(holder, doc.Relations["OPortfolioInstruments_OPortfolioInstrument"]);
						items.Rows.Add(item);
					}
				}
			}
			return true;
		}

		#endregion

		#region Inputs

		// The column-major values of a matrix, with its dimensions.
		internal static unsafe double[] ReadValues(mwArray* matrix, out int rows, out int cols)
		{
			rows = 0;
			cols = 0;
			if( matrix == null || Library.NativeMethods.array_ref_is_empty(matrix->m_pr) )
				return new double[0];
			int dims = Library.NativeMethods.array_ref_get_dimensions(matrix->m_pr);
			double* rc = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(dims, rc, 2);
			Library.NativeMethods.ref_count_obj_release(dims);
			rows = (int)rc[0];
			cols = (int)rc[1];
			double[] values = new double[rows * cols];
			fixed( double* p = values )
				Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, values.Length);
			return values;
		}

		internal static unsafe double[] ReadVector(mwArray* matrix)
		{
			int rows, cols;
			return ReadValues(matrix, out rows, out cols);
		}

		/// <summary>
		/// A rows by cols matrix; one with cols rows and rows columns is turned round.
		/// </summary>
		internal static unsafe double[,] ReadMatrix(mwArray* matrix, int rows_wanted, int cols_wanted)
		{
			int rows, cols;
			double[] values = ReadValues(matrix, out rows, out cols);
			if( rows == rows_wanted && cols == cols_wanted )
			{
				double[,] m = new double[rows, cols];
				for( int j = 0; j < cols; j++ )
					for( int i = 0; i < rows; i++ )
						m[i, j] = values[j * rows + i];
				return m;
			}
			if( rows == cols_wanted && cols == rows_wanted )
			{
				double[,] m = new double[cols, rows];
				for( int j = 0; j < cols; j++ )
					for( int i = 0; i < rows; i++ )
						m[j, i] = values[j * rows + i];
				return m;
			}
			return null;
		}

		// A column vector; the target needs a handle (mwCommon.CreatePointer gives one).
		internal static unsafe void WriteVector(mwArray* target, double[] values)
		{
			fixed( double* p = values )
				Library.NativeMethods.array_ref_set_numeric_mxDouble(target->m_pr, p, values.Length);
		}

		// A vector of n values from the mirror matrix, or null.
		private static unsafe double[] ReadVector(mwArray* matrix, int n, bool ok)
		{
			double[] v = ok ? ReadVector(matrix) : new double[0];
			return (v.Length == n) ? v : null;
		}

		/// <summary>
		/// Expected returns and their covariance (risks times correlations; a risk matrix that is
		/// already n by n is the covariance) from the active estimates in the mirror.
		/// </summary>
		internal static unsafe bool GetExpectedReturnsAndCovariance(out double[] mu, out double[,] cov)
		{
			int n = BinaryDocumentMirror.Instance().GetNumInstruments();
			mwArray* m = mwCommon.CreatePointer();
			mu = ReadVector(m, n, BinaryDocumentMirror.Instance().GetActiveReturnMatrix(m));
			cov = null;
			if( !BinaryDocumentMirror.Instance().GetActiveRiskMatrix(m) )
				return false;
			cov = ReadMatrix(m, n, n);
			if( cov == null || n == 1 )
			{
				double[] risk = ReadVector(m, n, true);
				double[,] corr = BinaryDocumentMirror.Instance().GetActiveCorrelationMatrix(m) ? ReadMatrix(m, n, n) : null;
				if( risk == null || (corr == null && n > 1) )
					return false;
				cov = new double[n, n];
				for( int i = 0; i < n; i++ )
					for( int j = 0; j < n; j++ )
						cov[i, j] = risk[i] * risk[j] * (i == j ? 1.0 : corr[i, j]);
			}
			return mu != null && n > 0;
		}

		// One linear constraint c'w op rhs.
		private class LinearRow
		{
			public double[] c;
			public double rhs;
			public QP_DLL_OPERATORS op;
			public LinearRow(double[] coefficients, QP_DLL_OPERATORS oper, double value)
			{
				c = coefficients;
				op = oper;
				rhs = value;
			}
		}

		// The scalars of a group definition in display order; scalars not entered count as 0.
		private static double[] GroupScalars(string group_name, int n)
		{
			double[] s = new double[n];
			BinaryDocumentMirror.GroupDefinitionRowStruct group = (group_name == null) ? null : HelperConstraints.Instance().GetGroupDefinition(group_name);
			if( group == null )
				return null;
			foreach( BinaryDocumentMirror.AssetScalarRowStruct scalar in group.GetAllAssetScalars() )
			{
				int order = HelperPortfolioConstruction.Instance().GetDisplayOrderByAssetId(scalar.GetInstrumentId());
				if( order >= 1 && order <= n && !double.IsNaN(scalar.GetScalarValue()) )
					s[order - 1] = scalar.GetScalarValue();
			}
			return s;
		}

		/// <summary>
		/// The constraints of the case as rows C w (=, >=) b for QPSolver, equalities first: the
		/// budget or the portfolio weight constraints, the min and max weights, and the enabled
		/// linear portfolio, asset and group constraints.
		/// </summary>
		internal static unsafe void BuildConstraints(int n, double[] mu, out double[,] C, out double[] b, out int num_eq)
		{
			ArrayList rows = new ArrayList();
			bool has_budget = false;
			foreach( BinaryDocumentMirror.PortfolioConstraintRowStruct pc in BinaryDocumentMirror.Instance().GetPortfolioConstraintList() )
			{
				if( !pc.GetIsEnabled() || double.IsNaN(pc.GetRHSValue()) )
					continue;
				double[] c = new double[n];
				if( pc.GetType() == CONSTRAINT_TYPES.Weight )
				{
					for( int i = 0; i < n; i++ )
						c[i] = 1.0;
					has_budget = true;
				}
				else if( pc.GetType() == CONSTRAINT_TYPES.Return )
					c = (double[])mu.Clone();
				else
					continue;
				rows.Add(new LinearRow(c, pc.GetOperator(), pc.GetRHSValue()));
			}
			if( !has_budget )
			{
				double[] c = new double[n];
				for( int i = 0; i < n; i++ )
					c[i] = 1.0;
				rows.Add(new LinearRow(c, QP_DLL_OPERATORS.EQ, 1.0));
			}

			foreach( BinaryDocumentMirror.AssetConstraintRowStruct ac in BinaryDocumentMirror.Instance().GetAssetConstraintList() )
			{
				int order = HelperPortfolioConstruction.Instance().GetDisplayOrderByAssetId(ac.GetInstrumentId());
				if( !ac.GetIsEnabled() || order < 1 || order > n || double.IsNaN(ac.GetRHSValue()) )
					continue;
				double[] c = new double[n];
				if( ac.GetType() == CONSTRAINT_TYPES.Weight )
					c[order - 1] = 1.0;
				else if( ac.GetType() == CONSTRAINT_TYPES.Return )
					c[order - 1] = mu[order - 1];
				else
					continue;
				rows.Add(new LinearRow(c, ac.GetOperator(), ac.GetRHSValue()));
			}

			foreach( BinaryDocumentMirror.GroupConstraintRowStruct gc in BinaryDocumentMirror.Instance().GetGroupConstraintList() )
			{
				double[] s1 = GroupScalars(gc.GetGroupName1(), n);
				if( !gc.GetIsEnabled() || s1 == null || double.IsNaN(gc.GetRHSValue()) )
					continue;
				double[] s2 = GroupScalars(gc.GetGroupName2(), n);
				double[] c = new double[n];
				double rhs = gc.GetRHSValue();
				for( int i = 0; i < n; i++ )
				{
					if( gc.GetType() == CONSTRAINT_TYPES.Return )
						c[i] = s1[i] * mu[i];
					else
						c[i] = s1[i];
				}
				if( s2 != null )
				{
					// Relative to a second group: group1 op rhs * group2.
					for( int i = 0; i < n; i++ )
						c[i] -= rhs * s2[i];
					rhs = 0.0;
				}
				rows.Add(new LinearRow(c, gc.GetOperator(), rhs));
			}

			mwArray bound = new mwArray();
			bound.m_pr = Library.NativeMethods.mclGetEmptyArray();
			double[] lower = HelperConstraints.Instance().GetMinWeightsAsMatrix(ref bound) ? ReadVector(&bound) : null;
			double[] upper = HelperConstraints.Instance().GetMaxWeightsAsMatrix(ref bound) ? ReadVector(&bound) : null;
			for( int i = 0; i < n; i++ )
			{
				double[] c = new double[n];
				c[i] = 1.0;
				double lo = (lower != null && lower.Length == n && !double.IsNaN(lower[i])) ? lower[i] : 0.0;
				double hi = (upper != null && upper.Length == n && !double.IsNaN(upper[i])) ? upper[i] : 1.0;
				rows.Add(new LinearRow(c, QP_DLL_OPERATORS.LGEQ, lo));
				rows.Add(new LinearRow((double[])c.Clone(), QP_DLL_OPERATORS.LEEQ, hi));
			}

			// Equalities first, then c'w >= rhs (a <= row is negated).
			ArrayList ordered = new ArrayList();
			foreach( LinearRow row in rows )
				if( row.op == QP_DLL_OPERATORS.EQ )
					ordered.Add(row);
			num_eq = ordered.Count;
			foreach( LinearRow row in rows )
				if( row.op != QP_DLL_OPERATORS.EQ )
					ordered.Add(row);
			C = new double[ordered.Count, n];
			b = new double[ordered.Count];
			for( int k = 0; k < ordered.Count; k++ )
			{
				LinearRow row = (LinearRow)ordered[k];
				double sign = (row.op == QP_DLL_OPERATORS.LEEQ) ? -1.0 : 1.0;
				for( int i = 0; i < n; i++ )
					C[k, i] = sign * row.c[i];
				b[k] = sign * row.rhs;
			}
		}

		/// <summary>
		/// Maximises w'q - 1/2 w'Hw - c'|w - w0| under the case's constraints; null when they can't
		/// all be met. Transaction costs split the trade into buys u and sells v (w = w0 + u - v,
		/// u, v >= 0). A ridge of 1e-9 (relative to H's mean diagonal) keeps the problem strictly
		/// convex where H is only semi-definite (a zero aversion).
		/// </summary>
		internal static unsafe double[] SolveMeanVariance(double[] q, double[,] H, double[] mu)
		{
			int n = q.Length;
			double[,] C;
			double[] b;
			int num_eq;
			BuildConstraints(n, mu, out C, out b, out num_eq);

			mwArray* m = mwCommon.CreatePointer();
			double[] tc = ReadVector(m, n, BinaryDocumentMirror.Instance().GetActiveTransactionCostsMatrix(m));
			double[] w0 = ReadVector(m, n, BinaryDocumentMirror.Instance().GetActiveCurrentWeightsMatrix(m));
			bool costs = false;
			for( int i = 0; tc != null && i < n; i++ )
				costs |= (tc[i] > 0.0);
			int nv = costs ? 3 * n : n;

			double trace = 0.0;
			for( int i = 0; i < n; i++ )
				trace += H[i, i];
			double ridge = 1e-9 * (1.0 + trace / n);
			double[,] G = new double[nv, nv];
			double[] a = new double[nv];
			for( int i = 0; i < n; i++ )
			{
				a[i] = -q[i];
				for( int j = 0; j < n; j++ )
					G[i, j] = H[i, j];
			}
			for( int i = 0; i < nv; i++ )
				G[i, i] += ridge;

			int rows = b.Length + (costs ? 3 * n : 0);
			double[,] CC = new double[rows, nv];
			double[] bb = new double[rows];
			int k = 0;
			for( int r = 0; r < num_eq; r++, k++ )
			{
				for( int i = 0; i < n; i++ )
					CC[k, i] = C[r, i];
				bb[k] = b[r];
			}
			if( costs )
			{
				for( int i = 0; i < n; i++, k++ )
				{
					a[n + i] = tc[i];
					a[2 * n + i] = tc[i];
					CC[k, i] = 1.0;
					CC[k, n + i] = -1.0;
					CC[k, 2 * n + i] = 1.0;
					bb[k] = (w0 == null || double.IsNaN(w0[i])) ? 0.0 : w0[i];
				}
			}
			int eq_total = k;
			for( int r = num_eq; r < b.Length; r++, k++ )
			{
				for( int i = 0; i < n; i++ )
					CC[k, i] = C[r, i];
				bb[k] = b[r];
			}
			if( costs )
			{
				for( int i = 0; i < 2 * n; i++, k++ )
					CC[k, n + i] = 1.0;
			}

			bool feasible;
			double[] x = QPSolver.Solve(G, a, CC, bb, eq_total, out feasible);
			if( !feasible || x == null )
				return null;
			double[] w = new double[n];
			Array.Copy(x, w, n);
			return w;
		}

		/// <summary>
		/// Gathers the estimates and benchmarks the objective needs; false (with the error code
		/// set) when one is missing.
		/// </summary>
		public unsafe bool ValidateOptimizationInputs(OPTIMIZATION_OBJECTIVE_TYPES type, Document.OptimizationRow config)
		{
			m_error_optimization_code = 0;
			if( !GetExpectedReturnsAndCovariance(out m_mu, out m_cov) )
			{
				m_error_optimization_code = ERROR_MISSING_ESTIMATES;
				return false;
			}
			int n = m_mu.Length;
			mwArray* m = mwCommon.CreatePointer();
			m_benchmark1 = ReadVector(m, n, BinaryDocumentMirror.Instance().GetActiveBenchmark1WeightsMatrix(m));
			m_benchmark2 = ReadVector(m, n, BinaryDocumentMirror.Instance().GetActiveBenchmark2WeightsMatrix(m));
			bool needs_b1 = (type == OPTIMIZATION_OBJECTIVE_TYPES.MTE || type == OPTIMIZATION_OBJECTIVE_TYPES.MVTE || type == OPTIMIZATION_OBJECTIVE_TYPES.MTT);
			if( (needs_b1 && m_benchmark1 == null) || (type == OPTIMIZATION_OBJECTIVE_TYPES.MTT && m_benchmark2 == null) )
			{
				m_error_optimization_code = ERROR_MISSING_BENCHMARK;
				return false;
			}
			bool needs_lambda = (type == OPTIMIZATION_OBJECTIVE_TYPES.MV || type == OPTIMIZATION_OBJECTIVE_TYPES.MVTE);
			if( (needs_lambda && config.Ism_risk_aversionNull()) || (needs_b1 && config.Ism_te_aversionNull()) ||
				(type == OPTIMIZATION_OBJECTIVE_TYPES.MTT && config.Ism_te_aversion2Null()) )
			{
				m_error_optimization_code = ERROR_MISSING_PARAMETERS;
				return false;
			}
			// The Initiate methods read the increment and the tracking ratio unchecked.
			if( config.Ism_incrementNull() )
				config.m_increment = 0.0;
			if( type == OPTIMIZATION_OBJECTIVE_TYPES.MTT && config.Ism_te_aversion_ratioNull() )
				config.m_te_aversion_ratio = 1.0;
			return true;
		}

		// Solves for lambda (on S), tau1 (on b1) and tau2 (on b2) and stores the portfolio.
		private unsafe bool FindAndStore(OPTIMIZATION_PARAM_SOURCE_TYPES source, Int32 display_order, OPTIMIZATION_OBJECTIVE_TYPES type, double lambda, double tau1, double tau2)
		{
			int n = m_mu.Length;
			double[,] H = new double[n, n];
			double[] q = (double[])m_mu.Clone();
			double aversion = lambda + tau1 + tau2;
			for( int i = 0; i < n; i++ )
			{
				for( int j = 0; j < n; j++ )
				{
					H[i, j] = aversion * m_cov[i, j];
					if( tau1 != 0.0 )
						q[i] += tau1 * m_cov[i, j] * m_benchmark1[j];
					if( tau2 != 0.0 )
						q[i] += tau2 * m_cov[i, j] * m_benchmark2[j];
				}
			}
			double[] w = SolveMeanVariance(q, H, m_mu);
			if( w == null )
			{
				m_error_optimization_code = ERROR_INFEASIBLE;
				return false;
			}
			mwArray* weights = mwCommon.CreatePointer();
			WriteVector(weights, w);
			BinaryDocumentMirror.OptimalPortfolioRowStruct* row = SetOptimalPortfolio(weights, source, display_order, type);
			if( row != null )
				row->m_risk_aversion_coefficient = lambda;
			return true;
		}

		public bool FindAndStoreOptimalMVPortfolio(OPTIMIZATION_PARAM_SOURCE_TYPES source, Int32 display_order, double risk_aversion)
		{
			return FindAndStore(source, display_order, OPTIMIZATION_OBJECTIVE_TYPES.MV, risk_aversion, 0.0, 0.0);
		}

		public bool FindAndStoreOptimalMTEPortfolio(OPTIMIZATION_PARAM_SOURCE_TYPES source, Int32 display_order, double te_aversion)
		{
			return FindAndStore(source, display_order, OPTIMIZATION_OBJECTIVE_TYPES.MTE, 0.0, te_aversion, 0.0);
		}

		public bool FindAndStoreOptimalMVTEPortfolio(OPTIMIZATION_PARAM_SOURCE_TYPES source, Int32 display_order, double risk_aversion, double te_aversion)
		{
			return FindAndStore(source, display_order, OPTIMIZATION_OBJECTIVE_TYPES.MVTE, risk_aversion, te_aversion, 0.0);
		}

		public bool FindAndStoreOptimalMTTPortfolio(OPTIMIZATION_PARAM_SOURCE_TYPES source, Int32 display_order, double te_aversion, double te_aversion2, double te_aversion_ratio)
		{
			double ratio = double.IsNaN(te_aversion_ratio) ? 1.0 : te_aversion_ratio;
			return FindAndStore(source, display_order, OPTIMIZATION_OBJECTIVE_TYPES.MTT, 0.0, te_aversion, ratio * te_aversion2);
		}

		#endregion
	}
}
