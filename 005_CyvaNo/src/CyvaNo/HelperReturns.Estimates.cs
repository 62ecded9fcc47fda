using System;
using System.Collections;
using System.Data;
using System.Globalization;
using MathNet.Numerics.LinearAlgebra;

namespace CyvaNo
{
	/// <summary>
	/// The return estimates. Conventions: the case's returns are periodic decimal fractions at the
	/// data frequency (BinaryDocumentMirror.GetDataFrequency, periods per year); every estimate is
	/// annual, the periodic mean times the frequency and the periodic covariance times the
	/// frequency. Market return, risk-free rate, views and anchor return are annual decimal
	/// fractions. Historical estimates use the dates on which every instrument has a value; the MLE
	/// estimates use all dates, the missing values filled in by the EM algorithm of the
	/// multivariate normal.
	/// </summary>
	public partial class HelperReturns
	{
		// Relative views of the Black-Litterman dialog: one pick row per view (+1 long, -1 short),
		// the view's return and its confidence.
		private double[][] m_bl_pick = new double[0][];
		private double[] m_bl_views = new double[0];
		private double[] m_bl_confidence = new double[0];
		// The inputs of the estimations, kept in the case and set by the return estimation step:
		// the anchor instrument's display order (0 for none), and a view and its confidence per
		// instrument (NaN for none).
		public double m_market_return, m_risk_free, m_tau, m_risk_aversion, m_anchor_return;
		public int m_anchor_instrument;
		public double[] m_views = new double[0], m_confidence = new double[0];

		#region Document and mirror

		// The ReturnEstimation rows of an instrument are found by display order; the table has no
		// value columns, so the row of a type is the type-th row.
		public Document.ReturnEstimationRow GetReturnEstimationRow(int display_order, RETURN_ESTIMATION_TYPES type)
		{
			Document.InstrumentRow instrument = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(display_order);
			DataRow[] parents = (instrument == null) ? new DataRow[0] : instrument.GetChildRows("Instrument_ReturnEstimations");
			DataRow[] rows = (parents.Length == 0) ? new DataRow[0] : parents[0].GetChildRows("ReturnEstimations_ReturnEstimation");
			return ((int)type < rows.Length) ? (Document.ReturnEstimationRow)rows[(int)type] : null;
		}

		public unsafe void ClearAllReturnMatriciesFromBinDocMirror(bool clear_active)
		{
			mwArray empty = new mwArray();
			empty.m_pr = Library.NativeMethods.mclGetEmptyArray();
			for(int i = 0; i <= (int)RETURN_ESTIMATION_TYPES.None; i++)
				BinaryDocumentMirror.Instance().SetReturnEstimationMatrix(&empty, (RETURN_ESTIMATION_TYPES)i);
			if(clear_active)
				BinaryDocumentMirror.Instance().SetActiveReturnMatrix(&empty);
			Library.NativeMethods.ref_count_obj_release(empty.m_pr);
		}

		/// <summary>
		/// The document keeps the active type and the estimations' inputs, not the estimates (its
		/// ReturnEstimation rows carry no values): they are recomputed from the case's returns when
		/// the step is next shown. Each instrument's ReturnEstimations row holds its view,
		/// confidence, market weight and Black-Litterman view weights, and the parameters, read
		/// from the first instrument's row as the risk helper reads its own; a case without them
		/// has the defaults.
		/// </summary>
		public void RefreshAllReturnMatriciesFromDocument()
		{
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
			int n = DocumentNavigation.GetNumInstruments();
			DataRow first = GetInputsRow(1);
			m_market_return = Read(first, "m_market_return", 0.08);
			m_risk_free = Read(first, "m_risk_free_rate", 0.03);
			m_tau = Read(first, "m_tau", 0.05);
			m_risk_aversion = Read(first, "m_risk_aversion", 3);
			m_anchor_instrument = (int)Read(first, "m_anchor_instrument", 0);
			m_anchor_return = Read(first, "m_anchor_return", 0.05);
			m_views = new double[n];
			m_confidence = new double[n];
			double[] weights = new double[n];
			bool weighted = n > 0;
			// Black-Litterman view k (there are at most as many as instruments) is on instrument
			// k's row, and each instrument's row holds its weights in the views.
			int k_views = 0;
			while(k_views < n && !double.IsNaN(Read(GetInputsRow(k_views + 1), "m_bl_view", double.NaN)))
				k_views++;
			m_bl_pick = new double[k_views][];
			m_bl_views = new double[k_views];
			m_bl_confidence = new double[k_views];
			for(int k = 0; k < k_views; k++)
				m_bl_pick[k] = new double[n];
			for(int i = 0; i < n; i++)
			{
				DataRow row = GetInputsRow(i + 1);
				m_views[i] = Read(row, "m_view", double.NaN);
				m_confidence[i] = Read(row, "m_confidence", double.NaN);
				weights[i] = Read(row, "m_market_weight", double.NaN);
				weighted = weighted && !double.IsNaN(weights[i]);
				string[] pick = (row == null || row.IsNull("m_bl_pick")) ? new string[0] : row["m_bl_pick"].ToString().Split(' ');
				for(int k = 0; k < k_views; k++)
					m_bl_pick[k][i] = (k < pick.Length) ? double.Parse(pick[k], CultureInfo.InvariantCulture) : 0;
				if(i < k_views)
				{
					m_bl_views[i] = Read(row, "m_bl_view", 0);
					m_bl_confidence[i] = Read(row, "m_bl_confidence", 0.5);
				}
			}
			SetMarketWeights(weighted ? weights : new double[0]);
		}

		// Views are kept by instrument position, so they go when the instruments change.
		public void ClearViews()
		{
			m_views = m_confidence = m_bl_views = m_bl_confidence = new double[0];
			m_bl_pick = new double[0][];
		}

		public void WriteAllReturnMatriciesToDocument()
		{
			Document.InstrumentRow[] instruments = DocumentNavigation.GetInstrumentRows();
			for(int i = 0; instruments != null && i < instruments.Length; i++)
			{
				if(instruments[i].GetChildRows("Instrument_ReturnEstimations").Length == 0)
				{
					DataRow row = DocumentManager.Instance().Tables["ReturnEstimations"].NewRow();
					row.SetParentRow(instruments[i], instruments[i].Table.ChildRelations["Instrument_ReturnEstimations"]);
					DocumentManager.Instance().Tables["ReturnEstimations"].Rows.Add(row);
				}
			}
			double[] weights = GetMarketWeights();
			for(int i = 0; instruments != null && i < instruments.Length; i++)
			{
				DataRow row = GetInputsRow(i + 1);
				if(row == null)
					continue;
				row["m_market_return"] = m_market_return;
				row["m_risk_free_rate"] = m_risk_free;
				row["m_tau"] = m_tau;
				row["m_risk_aversion"] = m_risk_aversion;
				row["m_anchor_instrument"] = m_anchor_instrument;
				row["m_anchor_return"] = m_anchor_return;
				row["m_view"] = Cell(m_views, i);
				row["m_confidence"] = Cell(m_confidence, i);
				row["m_market_weight"] = Cell(weights, i);
				row["m_bl_view"] = Cell(m_bl_views, i);
				row["m_bl_confidence"] = Cell(m_bl_confidence, i);
				string[] pick = new string[m_bl_pick.Length];
				for(int k = 0; k < pick.Length; k++)
					pick[k] = ((i < m_bl_pick[k].Length) ? m_bl_pick[k][i] : 0).ToString("R", CultureInfo.InvariantCulture);
				row["m_bl_pick"] = string.Join(" ", pick);
			}
		}

		private DataRow GetInputsRow(int display_order)
		{
			Document.InstrumentRow instrument = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(display_order);
			DataRow[] rows = (instrument == null) ? new DataRow[0] : instrument.GetChildRows("Instrument_ReturnEstimations");
			return (rows.Length > 0) ? rows[0] : null;
		}

		private static double Read(DataRow row, string column, double missing)
		{
			return (row == null || row.IsNull(column)) ? missing : Convert.ToDouble(row[column]);
		}

		private static object Cell(double[] values, int i)
		{
			return (i < values.Length && !double.IsNaN(values[i])) ? (object)values[i] : DBNull.Value;
		}

		public bool SetActiveReturnEstimationTypeToDocument(RETURN_ESTIMATION_TYPES type)
		{
			Document.InstrumentsRow instruments_row = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			if(instruments_row == null)
				return false;
			instruments_row.m_active_return_estimation = type.ToString();
			return true;
		}

		public unsafe bool RefreshActiveReturnMatrix()
		{
			RETURN_ESTIMATION_TYPES type = GetActiveReturnEstimationType();
			mwArray active = new mwArray();
			active.m_pr = Library.NativeMethods.mclGetEmptyArray();
			if(type != RETURN_ESTIMATION_TYPES.None)
			{
				// After-tax estimates replace the pre-tax ones of the active type.
				BinaryDocumentMirror.Instance().GetReturnEstimationMatrix(&active, type);
				double[] values = ReadValues(&active);
				if(values.Length > 0 && BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates())
					SetValues(&active, AfterTax(values, HelperRisk.GetIncomeTaxRate()));
			}
			bool refreshed = RefreshActiveReturnMatrix(&active, type);
			Library.NativeMethods.ref_count_obj_release(active.m_pr);
			return refreshed;
		}

		/// <summary>
		/// Market weights are equal weights until the user gives others, and are reset to them when
		/// their count no longer matches the instruments.
		/// </summary>
		public unsafe void SetDefaultMarketWeights()
		{
			int n = DocumentNavigation.GetNumInstruments();
			if(GetMarketWeights().Length == n)
				return;
			double[] weights = new double[n];
			for(int i = 0; i < n; i++)
				weights[i] = 1.0 / n;
			SetMarketWeights(weights);
		}

		public unsafe double[] GetMarketWeights()
		{
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetEmptyArray();
			BinaryDocumentMirror.Instance().GetMarketWeightsMatrix(&matrix);
			double[] values = ReadValues(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return values;
		}

		public unsafe void SetMarketWeights(double[] weights)
		{
			mwArray matrix = ToMatrix(weights, weights.Length, 1);
			BinaryDocumentMirror.Instance().SetMarketWeightsMatrix(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
		}

		public unsafe double[] GetReturnEstimates(RETURN_ESTIMATION_TYPES type)
		{
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetEmptyArray();
			BinaryDocumentMirror.Instance().GetReturnEstimationMatrix(&matrix, type);
			double[] values = ReadValues(&matrix);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			return values;
		}

		public unsafe void SetReturnEstimates(RETURN_ESTIMATION_TYPES type, double[] values)
		{
			mwArray matrix = ToMatrix(values, values.Length, 1);
			BinaryDocumentMirror.Instance().SetReturnEstimationMatrix(&matrix, type);
			Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
		}

		public void SetBlackLittermanViews(double[][] pick, double[] views, double[] confidence)
		{
			m_bl_pick = pick;
			m_bl_views = views;
			m_bl_confidence = confidence;
		}

		public void GetBlackLittermanViews(out double[][] pick, out double[] views, out double[] confidence)
		{
			pick = m_bl_pick;
			views = m_bl_views;
			confidence = m_bl_confidence;
		}

		#endregion Document and mirror

		#region Estimation

		/// <summary>
		/// All return estimates from the selected returns of the case, stored in the mirror by type;
		/// views and confidence have one entry per instrument, NaN where there is no view. betas
		/// and premiums (beta times the market's excess return) are handed back for display.
		/// </summary>
		public bool CalculateReturnEstimates(double market_return, double risk_free, double tau, double risk_aversion,
			double anchor_index, double anchor_value, double[] views, double[] confidence, bool use_mle,
			out double[] betas, out double[] premiums)
		{
			double[,] returns = HelperReturnConditioning.Instance().GetSelectedReturns();
			int n = returns.GetLength(1);
			double[][] estimates = EstimateReturns(returns, BinaryDocumentMirror.Instance().GetDataFrequency(), GetMarketWeights(),
				market_return, risk_free, tau, risk_aversion, anchor_index, anchor_value, views, confidence,
				m_bl_pick, m_bl_views, m_bl_confidence, use_mle, out betas, out premiums);
			if(estimates == null)
				return false;
			for(int i = 0; i < (int)RETURN_ESTIMATION_TYPES.None; i++)
				SetReturnEstimates((RETURN_ESTIMATION_TYPES)i, estimates[i]);
			RefreshActiveReturnMatrix();
			return n > 0;
		}

		/// <summary>
		/// The estimates of every type (indexed by RETURN_ESTIMATION_TYPES, None excluded), or null
		/// without usable returns:
		/// Historical the annual mean; MLEHistorical the EM mean with missing data; Beta the CAPM
		/// return rf + beta (Rm - rf), beta against the market-weighted portfolio; Implied the
		/// reverse-optimised delta Sigma w, scaled so that the anchor instrument (1-based display
		/// order, NaN for none) returns anchor_value; Views the views; HistViews and BetaViews the
		/// confidence-weighted blend c view + (1 - c) basis; BlackLitterman the posterior with the
		/// CAPM returns as prior. PreTaxViews keeps the views as given.
		/// </summary>
		public static double[][] EstimateReturns(double[,] returns, int frequency, double[] market_weights,
			double market_return, double risk_free, double tau, double risk_aversion, double anchor_index, double anchor_value,
			double[] views, double[] confidence, double[][] bl_pick, double[] bl_views, double[] bl_confidence,
			bool use_mle, out double[] betas, out double[] premiums)
		{
			int n = returns.GetLength(1);
			betas = new double[n];
			premiums = new double[n];
			double[] mean;
			double[,] cov;
			if(use_mle)
				MLEMeanCovariance(returns, out mean, out cov);
			else
				SampleMeanCovariance(CompleteRows(returns), out mean, out cov);
			if(mean == null)
				return null;
			Matrix<double> sigma = Matrix<double>.Build.DenseOfArray(cov) * frequency;
			Vector<double> mu = Vector<double>.Build.DenseOfArray(mean) * frequency;
			Vector<double> w = Vector<double>.Build.DenseOfArray(market_weights.Length == n ? market_weights : Equal(n));

			double[][] estimates = new double[(int)RETURN_ESTIMATION_TYPES.None][];
			estimates[(int)RETURN_ESTIMATION_TYPES.Historical] = mu.ToArray();
			estimates[(int)RETURN_ESTIMATION_TYPES.MLEHistorical] = mu.ToArray();

			// CAPM: beta_i = cov(r_i, r_m) / var(r_m) for the market portfolio r_m = w'r.
			Vector<double> cov_market = sigma * w;
			double var_market = w * cov_market;
			double[] capm = new double[n];
			for(int i = 0; i < n; i++)
			{
				betas[i] = (var_market > 0) ? cov_market[i] / var_market : 0;
				premiums[i] = betas[i] * (market_return - risk_free);
				capm[i] = risk_free + premiums[i];
			}
			estimates[(int)RETURN_ESTIMATION_TYPES.Beta] = capm;

			double[] implied = (sigma * w * risk_aversion).ToArray();
			int anchor = double.IsNaN(anchor_index) ? -1 : (int)anchor_index - 1;
			if(anchor >= 0 && anchor < n && implied[anchor] != 0 && !double.IsNaN(anchor_value))
			{
				double scale = anchor_value / implied[anchor];
				for(int i = 0; i < n; i++)
					implied[i] *= scale;
			}
			estimates[(int)RETURN_ESTIMATION_TYPES.Implied] = implied;

			double[] view_values = new double[n];
			for(int i = 0; i < n; i++)
				view_values[i] = (views != null && i < views.Length) ? views[i] : double.NaN;
			estimates[(int)RETURN_ESTIMATION_TYPES.Views] = view_values;
			estimates[(int)RETURN_ESTIMATION_TYPES.PreTaxViews] = (double[])view_values.Clone();
			estimates[(int)RETURN_ESTIMATION_TYPES.HistViews] = BlendViews(mu.ToArray(), view_values, confidence);
			estimates[(int)RETURN_ESTIMATION_TYPES.BetaViews] = BlendViews(capm, view_values, confidence);

			// Absolute views (one per instrument with a view) and the dialog's relative views.
			ArrayList pick = new ArrayList();
			ArrayList q = new ArrayList();
			ArrayList c = new ArrayList();
			for(int i = 0; i < n; i++)
			{
				if(!double.IsNaN(view_values[i]))
				{
					double[] row = new double[n];
					row[i] = 1;
					pick.Add(row);
					q.Add(view_values[i]);
					c.Add(Confidence(confidence, i));
				}
			}
			for(int k = 0; bl_pick != null && k < bl_pick.Length; k++)
			{
				if(bl_pick[k].Length == n)
				{
					pick.Add(bl_pick[k]);
					q.Add(bl_views[k]);
					c.Add(bl_confidence[k]);
				}
			}
			estimates[(int)RETURN_ESTIMATION_TYPES.BlackLitterman] = BlackLitterman(capm, sigma.ToArray(), tau,
				(double[][])pick.ToArray(typeof(double[])), (double[])q.ToArray(typeof(double)), (double[])c.ToArray(typeof(double)));
			return estimates;
		}

		/// <summary>
		/// Posterior mean [(tau S)^-1 + P' O^-1 P]^-1 [(tau S)^-1 prior + P' O^-1 q], the view
		/// variance O_kk = (1 - c_k) / c_k p_k' tau S p_k, so that full confidence pins the view
		/// and none leaves the prior.
		/// </summary>
		public static double[] BlackLitterman(double[] prior, double[,] sigma, double tau, double[][] pick, double[] views, double[] confidence)
		{
			int n = prior.Length;
			if(pick.Length == 0 || tau <= 0)
				return (double[])prior.Clone();
			Matrix<double> ts = Matrix<double>.Build.DenseOfArray(sigma) * tau;
			Matrix<double> p = Matrix<double>.Build.DenseOfRowArrays(pick);
			Matrix<double> omega_inv = Matrix<double>.Build.Dense(views.Length, views.Length);
			for(int k = 0; k < views.Length; k++)
			{
				double c = Math.Min(Math.Max(confidence[k], 1e-6), 1 - 1e-9);
				double variance = (1 - c) / c * (p.Row(k) * ts * p.Row(k));
				omega_inv[k, k] = 1.0 / Math.Max(variance, 1e-12);
			}
			Matrix<double> ts_inv = ts.PseudoInverse();
			Matrix<double> a = ts_inv + p.Transpose() * omega_inv * p;
			Vector<double> b = ts_inv * Vector<double>.Build.DenseOfArray(prior) + p.Transpose() * omega_inv * Vector<double>.Build.DenseOfArray(views);
			return a.Solve(b).ToArray();
		}

		public static double[] BlendViews(double[] basis, double[] views, double[] confidence)
		{
			double[] blend = new double[basis.Length];
			for(int i = 0; i < basis.Length; i++)
			{
				double c = Confidence(confidence, i);
				blend[i] = double.IsNaN(views[i]) ? basis[i] : c * views[i] + (1 - c) * basis[i];
			}
			return blend;
		}

		// A view without a confidence counts 0.5, as the views dialog fills in.
		private static double Confidence(double[] confidence, int i)
		{
			return (confidence == null || i >= confidence.Length || double.IsNaN(confidence[i])) ? 0.5 : confidence[i];
		}

		public static double[] AfterTax(double[] values, double tax_rate)
		{
			double[] after = new double[values.Length];
			for(int i = 0; i < values.Length; i++)
				after[i] = values[i] * (1 - tax_rate);
			return after;
		}

		private static double[] Equal(int n)
		{
			double[] w = new double[n];
			for(int i = 0; i < n; i++)
				w[i] = 1.0 / n;
			return w;
		}

		/// <summary>
		/// The rows on which every column has a value.
		/// </summary>
		public static double[,] CompleteRows(double[,] returns)
		{
			int t_count = returns.GetLength(0), n = returns.GetLength(1);
			ArrayList rows = new ArrayList();
			for(int t = 0; t < t_count; t++)
			{
				bool complete = true;
				for(int j = 0; complete && j < n; j++)
					complete = !double.IsNaN(returns[t, j]);
				if(complete)
					rows.Add(t);
			}
			double[,] result = new double[rows.Count, n];
			for(int k = 0; k < rows.Count; k++)
				for(int j = 0; j < n; j++)
					result[k, j] = returns[(int)rows[k], j];
			return result;
		}

		/// <summary>
		/// Periodic sample mean and covariance (divisor T - 1); null without two rows.
		/// </summary>
		public static void SampleMeanCovariance(double[,] returns, out double[] mean, out double[,] cov)
		{
			double[] weights = new double[returns.GetLength(0)];
			for(int t = 0; t < weights.Length; t++)
				weights[t] = 1;
			WeightedMeanCovariance(returns, weights, out mean, out cov);
		}

		/// <summary>
		/// Weighted mean and covariance; with weights w the covariance is sum w (r - m)(r - m)' /
		/// (sum w - sum w^2 / sum w), the unbiased form that equal weights turn into T - 1.
		/// </summary>
		public static void WeightedMeanCovariance(double[,] returns, double[] weights, out double[] mean, out double[,] cov)
		{
			int t_count = returns.GetLength(0), n = returns.GetLength(1);
			mean = null;
			cov = null;
			if(t_count < 2 || n == 0)
				return;
			double sum = 0, sum2 = 0;
			for(int t = 0; t < t_count; t++)
			{
				sum += weights[t];
				sum2 += weights[t] * weights[t];
			}
			mean = new double[n];
			for(int t = 0; t < t_count; t++)
				for(int j = 0; j < n; j++)
					mean[j] += weights[t] * returns[t, j] / sum;
			cov = new double[n, n];
			double divisor = sum - sum2 / sum;
			for(int t = 0; t < t_count; t++)
				for(int i = 0; i < n; i++)
					for(int j = 0; j < n; j++)
						cov[i, j] += weights[t] * (returns[t, i] - mean[i]) * (returns[t, j] - mean[j]) / divisor;
		}

		/// <summary>
		/// Maximum-likelihood mean and covariance of the multivariate normal with missing values
		/// (NaN), by expectation-maximisation from the available-case means and variances.
		/// </summary>
		public static void MLEMeanCovariance(double[,] returns, out double[] mean, out double[,] cov)
		{
			int t_count = returns.GetLength(0), n = returns.GetLength(1);
			mean = null;
			cov = null;
			if(t_count < 2 || n == 0)
				return;
			Vector<double> mu = Vector<double>.Build.Dense(n);
			Matrix<double> s = Matrix<double>.Build.Dense(n, n);
			for(int j = 0; j < n; j++)
			{
				double total = 0, total2 = 0;
				int count = 0;
				for(int t = 0; t < t_count; t++)
				{
					if(!double.IsNaN(returns[t, j]))
					{
						total += returns[t, j];
						total2 += returns[t, j] * returns[t, j];
						count++;
					}
				}
				if(count < 2)
					return;
				mu[j] = total / count;
				s[j, j] = Math.Max(total2 / count - mu[j] * mu[j], 1e-12);
			}
			for(int iteration = 0; iteration < 500; iteration++)
			{
				Vector<double> sum_x = Vector<double>.Build.Dense(n);
				Matrix<double> sum_xx = Matrix<double>.Build.Dense(n, n);
				for(int t = 0; t < t_count; t++)
				{
					ArrayList seen = new ArrayList(), missing = new ArrayList();
					for(int j = 0; j < n; j++)
						(double.IsNaN(returns[t, j]) ? missing : seen).Add(j);
					Vector<double> x = Vector<double>.Build.Dense(n);
					Matrix<double> c = Matrix<double>.Build.Dense(n, n);
					foreach(int j in seen)
						x[j] = returns[t, j];
					if(missing.Count > 0)
					{
						int[] o = (int[])seen.ToArray(typeof(int)), m = (int[])missing.ToArray(typeof(int));
						Matrix<double> s_mo = Sub(s, m, o), s_mm = Sub(s, m, m);
						Vector<double> x_m = Vector<double>.Build.Dense(m.Length);
						for(int k = 0; k < m.Length; k++)
							x_m[k] = mu[m[k]];
						Matrix<double> c_mm = s_mm;
						if(o.Length > 0)
						{
							Matrix<double> s_oo_inv = Sub(s, o, o).Inverse();
							Vector<double> d = Vector<double>.Build.Dense(o.Length);
							for(int k = 0; k < o.Length; k++)
								d[k] = returns[t, o[k]] - mu[o[k]];
							x_m += s_mo * s_oo_inv * d;
							c_mm = s_mm - s_mo * s_oo_inv * s_mo.Transpose();
						}
						for(int a = 0; a < m.Length; a++)
						{
							x[m[a]] = x_m[a];
							for(int b = 0; b < m.Length; b++)
								c[m[a], m[b]] = c_mm[a, b];
						}
					}
					sum_x += x;
					sum_xx += x.OuterProduct(x) + c;
				}
				Vector<double> new_mu = sum_x / t_count;
				Matrix<double> new_s = sum_xx / t_count - new_mu.OuterProduct(new_mu);
				double change = (new_mu - mu).AbsoluteMaximum() + (new_s - s).FrobeniusNorm();
				mu = new_mu;
				s = new_s;
				if(change < 1e-12)
					break;
			}
			mean = mu.ToArray();
			// The ML covariance divides by T; scaled to T - 1 to agree with the sample covariance.
			cov = (s * t_count / (t_count - 1.0)).ToArray();
		}

		private static Matrix<double> Sub(Matrix<double> s, int[] rows, int[] cols)
		{
			Matrix<double> sub = Matrix<double>.Build.Dense(rows.Length, cols.Length);
			for(int i = 0; i < rows.Length; i++)
				for(int j = 0; j < cols.Length; j++)
					sub[i, j] = s[rows[i], cols[j]];
			return sub;
		}

		#endregion Estimation

		#region Matrices

		internal static unsafe double[] ReadValues(mwArray* matrix)
		{
			if(Library.NativeMethods.array_ref_is_empty(matrix->m_pr))
				return new double[0];
			int dims = Library.NativeMethods.array_ref_get_dimensions(matrix->m_pr);
			double* size = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(dims, size, 2);
			Library.NativeMethods.ref_count_obj_release(dims);
			double[] values = new double[(int)(size[0] * size[1])];
			fixed(double* p = values)
			{
				if(Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, values.Length) == -1)
					Library.NativeMethods.ben();
			}
			return values;
		}

		internal static unsafe void SetValues(mwArray* matrix, double[] values)
		{
			fixed(double* p = values)
			{
				if(Library.NativeMethods.array_ref_set_numeric_mxDouble(matrix->m_pr, p, values.Length) == -1)
					Library.NativeMethods.ben();
			}
		}

		// A rows by cols matrix from values stored column by column.
		internal static unsafe mwArray ToMatrix(double[] values, int rows, int cols)
		{
			mwArray matrix = new mwArray();
			matrix.m_pr = Library.NativeMethods.mclGetMatrix(rows, cols);
			SetValues(&matrix, values);
			return matrix;
		}

		#endregion Matrices
	}
}
