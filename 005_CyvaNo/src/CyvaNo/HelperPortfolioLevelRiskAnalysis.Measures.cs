using System;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.Integration;
using MathNet.Numerics.LinearAlgebra;

namespace CyvaNo
{
	// The portfolio-level risk measures, in managed code. Conventions:
	// * Expected returns and risks are annual, the horizon h is in years. The portfolio return over h
	//   is normal with mean mu*h and standard deviation sigma*sqrt(h) (returns add over time).
	// * threshold is the VaR tail probability alpha (0.05 gives the 95% VaR). VaR is the loss in money,
	//   V * (z(1-alpha) * sigma * sqrt(h) - mu * h), that the return falls below with probability alpha;
	//   a likely gain gives a negative VaR.
	// * POL is the probability that the return at the end of the horizon is below -L (L a fraction of
	//   the value, e.g. 0.05 for a 5% loss).
	// * The C (continuous) measures watch the portfolio all through the horizon, the summary's "within
	//   horizon" row: the return, a Brownian motion with drift, touches -L before h with probability
	//   Phi((-L - mu h)/(sigma sqrt h)) + exp(-2 mu L / sigma^2) Phi((-L + mu h)/(sigma sqrt h)).
	//   CPOL is that probability for the loss threshold; CVaR is the loss level touched with
	//   probability alpha, times V.
	// * Relative measures are those of the return over benchmark 1 (weights w - b).
	// * JPOL is the probability of both losses at the end of the horizon: the bivariate normal CDF of
	//   the absolute and the relative return.
	// * The MC measures take the same definitions over simulated paths (see SimulatePaths).
	public partial class HelperPortfolioLevelRiskAnalysis
	{
		/// <summary>
		/// The scalars of a portfolio-level analysis. The form reads the value at 0 and the VaR
		/// threshold at 8 (FormPortfolioLevelRiskAnalysis.CalculateEmpiricalValueAtRiskResults).
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 0x40)]
		public struct CommonPortfolioLevelRiskInputs
		{
			[FieldOffset(0x00)] public double portfolio_value;
			[FieldOffset(0x08)] public double threshold;
			[FieldOffset(0x10)] public double horizon;
			[FieldOffset(0x18)] public double frequency;
			[FieldOffset(0x20)] public double portfolio_return;
			[FieldOffset(0x28)] public double portfolio_risk;
			[FieldOffset(0x30)] public double relative_return;
			[FieldOffset(0x38)] public double relative_risk;
		}

		// Every simulation starts from this seed, so a run is repeatable and the measures of one
		// screen come from the same paths.
		public const int SIMULATION_SEED = 20070216;
		// Monte Carlo paths are watched at most this many times within the horizon.
		const int MAX_MC_STEPS = 52;

		#region Document

		// The portfolio-level risk settings of the active scenario; null when the case has none.
		public Document.PortfolioLevelRiskAnalysisRow GetPortfolioLevelRiskAnalysisConfig()
		{
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_PortfolioLevelRiskAnalysis");
			return (rows.Length > 0) ? (Document.PortfolioLevelRiskAnalysisRow)rows[0] : null;
		}

		// Stores the measure by its enum name, as GetPortfolioLevelRiskAnalysisType reads it.
		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetPortfolioLevelRiskAnalysisType(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			if (portfolio_level_risk_config == null)
				return false;
			portfolio_level_risk_config.m_analysis_method = type.ToString();
			return true;
		}

		#endregion

		/// <summary>
		/// Fills the inputs of the weights from the mirror's active estimates: return w'mu and risk
		/// sqrt(w'Sw), and those of w - b for benchmark 1 (NaN without a benchmark). False when
		/// the weights or the estimates are missing or do not match.
		/// </summary>
		unsafe internal bool SetCommonInputs(CommonPortfolioLevelRiskInputs* inputs, mwArray* weights, double portfolio_value, double threshold, double horizon)
		{
			double[] w = ReadVector(weights);
			double[] mu = ReadMirrorVector(0);
			double[] b = ReadMirrorVector(4);
			Matrix<double> cov = GetCovariance(RISK_ESTIMATION_TYPES.None);
			inputs->portfolio_value = portfolio_value;
			inputs->threshold = threshold;
			inputs->horizon = horizon;
			inputs->frequency = BinaryDocumentMirror.Instance().GetDataFrequency();
			inputs->portfolio_return = inputs->portfolio_risk = Double.NaN;
			inputs->relative_return = inputs->relative_risk = Double.NaN;
			if (w == null || mu == null || cov == null || mu.Length != w.Length || cov.RowCount != w.Length)
				return false;
			Vector<double> wv = Vector<double>.Build.DenseOfArray(w);
			Vector<double> muv = Vector<double>.Build.DenseOfArray(mu);
			inputs->portfolio_return = wv * muv;
			inputs->portfolio_risk = Math.Sqrt(wv * cov * wv);
			if (b != null && b.Length == w.Length)
			{
				Vector<double> av = wv - Vector<double>.Build.DenseOfArray(b);
				inputs->relative_return = av * muv;
				inputs->relative_risk = Math.Sqrt(av * cov * av);
			}
			return true;
		}

		// Return w'mu and risk sqrt(w'Sw) of the weights from the active estimates; false when the
		// weights or the estimates are missing or do not match.
		internal static bool PortfolioReturnAndRisk(double[] w, out double portfolio_return, out double risk)
		{
			portfolio_return = risk = Double.NaN;
			double[] mu = ReadMirrorVector(0);
			Matrix<double> cov = GetCovariance(RISK_ESTIMATION_TYPES.None);
			if (w == null || mu == null || cov == null || mu.Length != w.Length || cov.RowCount != w.Length)
				return false;
			Vector<double> wv = Vector<double>.Build.DenseOfArray(w);
			portfolio_return = wv * Vector<double>.Build.DenseOfArray(mu);
			risk = Math.Sqrt(Math.Max(0.0, wv * cov * wv));
			return true;
		}

		// Return and risk of w - b for benchmark 1 or 2 from the active estimates; null when
		// something is missing.
		unsafe internal static double[] RelativeReturnAndRisk(mwArray* weights, int benchmark)
		{
			double[] w = ReadVector(weights);
			double[] b = ReadMirrorVector(benchmark == 1 ? 4 : 5);
			double[] mu = ReadMirrorVector(0);
			Matrix<double> cov = GetCovariance(RISK_ESTIMATION_TYPES.None);
			if (w == null || b == null || mu == null || cov == null || b.Length != w.Length || mu.Length != w.Length || cov.RowCount != w.Length)
				return null;
			Vector<double> av = Vector<double>.Build.DenseOfArray(w) - Vector<double>.Build.DenseOfArray(b);
			return new double[] { av * Vector<double>.Build.DenseOfArray(mu), Math.Sqrt(av * cov * av) };
		}

		#region Analytic measures

		unsafe public Boolean CalculateAbsVAR(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double horizon)
		{
			*output = inputs->portfolio_value * NormalVaR(inputs->portfolio_return, inputs->portfolio_risk, horizon, inputs->threshold);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateRelVAR(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double horizon)
		{
			*output = inputs->portfolio_value * NormalVaR(inputs->relative_return, inputs->relative_risk, horizon, inputs->threshold);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateAbsCVAR(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double horizon)
		{
			*output = inputs->portfolio_value * ContinuousVaR(inputs->portfolio_return, inputs->portfolio_risk, horizon, inputs->threshold);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateRelCVAR(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double horizon)
		{
			*output = inputs->portfolio_value * ContinuousVaR(inputs->relative_return, inputs->relative_risk, horizon, inputs->threshold);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateAbsPOL(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			*output = NormalPOL(inputs->portfolio_return, inputs->portfolio_risk, inputs->horizon, loss);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateRelPOL(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			*output = NormalPOL(inputs->relative_return, inputs->relative_risk, inputs->horizon, loss);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateAbsCPOL(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			*output = ContinuousPOL(inputs->portfolio_return, inputs->portfolio_risk, inputs->horizon, loss);
			return !Double.IsNaN(*output);
		}

		unsafe public Boolean CalculateRelCPOL(Double* output, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			*output = ContinuousPOL(inputs->relative_return, inputs->relative_risk, inputs->horizon, loss);
			return !Double.IsNaN(*output);
		}

		/// <summary>
		/// The correlation of the absolute and the relative return is w'S(w - b) over both risks,
		/// with S the covariance of the given risk estimation (the active one when it has none).
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		unsafe public Boolean CalculateJPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double abs_threshold, Double rel_threshold, RISK_ESTIMATION_TYPES type)
		{
			*output = Double.NaN;
			double[] w = ReadVector(weights);
			double[] b = ReadMirrorVector(4);
			Matrix<double> cov = GetCovariance(type);
			if (w == null || b == null || cov == null || w.Length != b.Length || w.Length != cov.RowCount)
				return false;
			Vector<double> wv = Vector<double>.Build.DenseOfArray(w);
			Vector<double> av = wv - Vector<double>.Build.DenseOfArray(b);
			double sa = Math.Sqrt(wv * cov * wv);
			double sr = Math.Sqrt(av * cov * av);
			double rho = (sa > 0 && sr > 0) ? (wv * cov * av) / (sa * sr) : 0.0;
			double h = inputs->horizon;
			double za = (-abs_threshold - inputs->portfolio_return * h) / (inputs->portfolio_risk * Math.Sqrt(h));
			double zr = (-rel_threshold - inputs->relative_return * h) / (inputs->relative_risk * Math.Sqrt(h));
			*output = BivariateNormalCDF(za, zr, rho);
			return !Double.IsNaN(*output);
		}

		#endregion

		#region Simulated measures

		// The value form: value and VaR threshold as the portfolio form passes them.
		unsafe public Boolean CalculateAbsMCVaR(Double* output, mwArray* weights, Double portfolio_value, Double horizon, Double threshold)
		{
			return SimulatedVaR(output, weights, portfolio_value, horizon, threshold, false, false);
		}

		unsafe public Boolean CalculateAbsMCVaR(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs inputs, Double horizon, Double threshold)
		{
			return CalculateAbsMCVaR(output, weights, inputs.portfolio_value, horizon, threshold);
		}

		unsafe public Boolean CalculateRelMCVaR(Double* output, mwArray* weights, Double portfolio_value, Double horizon, Double threshold)
		{
			return SimulatedVaR(output, weights, portfolio_value, horizon, threshold, true, false);
		}

		unsafe public Boolean CalculateAbsMCCVaR(Double* output, mwArray* weights, Double portfolio_value, Double horizon, Double threshold)
		{
			return SimulatedVaR(output, weights, portfolio_value, horizon, threshold, false, true);
		}

		unsafe public Boolean CalculateAbsMCCVaR(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs inputs, Double horizon, Double threshold)
		{
			return CalculateAbsMCCVaR(output, weights, inputs.portfolio_value, horizon, threshold);
		}

		unsafe public Boolean CalculateRelMCCVaR(Double* output, mwArray* weights, Double portfolio_value, Double horizon, Double threshold)
		{
			return SimulatedVaR(output, weights, portfolio_value, horizon, threshold, true, true);
		}

		unsafe public Boolean CalculateAbsMCPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			return SimulatedPOL(output, weights, inputs->horizon, loss, false, false);
		}

		unsafe public Boolean CalculateRelMCPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			return SimulatedPOL(output, weights, inputs->horizon, loss, true, false);
		}

		unsafe public Boolean CalculateAbsMCCPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			return SimulatedPOL(output, weights, inputs->horizon, loss, false, true);
		}

		unsafe public Boolean CalculateRelMCCPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double loss)
		{
			return SimulatedPOL(output, weights, inputs->horizon, loss, true, true);
		}

		// The share of paths that end below both thresholds.
		unsafe public Boolean CalculateMCJPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double abs_threshold, Double rel_threshold)
		{
			double[] a_end, a_min, r_end, r_min;
			*output = Double.NaN;
			if (!SimulatePortfolio(weights, inputs->horizon, false, out a_end, out a_min) || !SimulatePortfolio(weights, inputs->horizon, true, out r_end, out r_min))
				return false;
			int hits = 0;
			for (int k = 0; k < a_end.Length; k++)
			{
				if (a_end[k] < -abs_threshold && r_end[k] < -rel_threshold)
					hits++;
			}
			*output = (double)hits / a_end.Length;
			return true;
		}

		unsafe Boolean SimulatedVaR(Double* output, mwArray* weights, double portfolio_value, double horizon, double threshold, bool relative, bool continuous)
		{
			double[] end, min;
			*output = Double.NaN;
			if (!SimulatePortfolio(weights, horizon, relative, out end, out min))
				return false;
			*output = -portfolio_value * Quantile(continuous ? min : end, threshold);
			return true;
		}

		unsafe Boolean SimulatedPOL(Double* output, mwArray* weights, double horizon, double loss, bool relative, bool continuous)
		{
			double[] end, min;
			*output = Double.NaN;
			if (!SimulatePortfolio(weights, horizon, relative, out end, out min))
				return false;
			double[] r = continuous ? min : end;
			int hits = 0;
			for (int k = 0; k < r.Length; k++)
			{
				if (r[k] < -loss)
					hits++;
			}
			*output = (double)hits / r.Length;
			return true;
		}

		// The end and the lowest point of each simulated path of the portfolio return (or of the
		// return over benchmark 1), from the mirror's active estimates and historical returns.
		unsafe bool SimulatePortfolio(mwArray* weights, double horizon, bool relative, out double[] end, out double[] min)
		{
			double[] w = ReadVector(weights);
			end = null;
			min = null;
			if (w == null)
				return false;
			if (relative)
			{
				double[] b = ReadMirrorVector(4);
				if (b == null || b.Length != w.Length)
					return false;
				for (int i = 0; i < w.Length; i++)
					w[i] -= b[i];
			}
			double[] mu = ReadMirrorVector(0);
			Matrix<double> cov = GetCovariance(RISK_ESTIMATION_TYPES.None);
			Matrix<double> series = ReadMirrorMatrix(3);
			double[] e = null, m = null;
			bool ok = SimulatePaths(mu, cov, series, horizon, BinaryDocumentMirror.Instance().GetDataFrequency(), w.Length, delegate(int k, double[,] steps, int n_steps)
			{
				if (e == null)
				{
					e = new double[HelperSimulation.Instance().GetNumberOfSimulationPathsFromDocument()];
					m = new double[e.Length];
				}
				double cum = 0.0, low = 0.0;
				for (int t = 0; t < n_steps; t++)
				{
					for (int i = 0; i < w.Length; i++)
						cum += w[i] * steps[t, i];
					low = Math.Min(low, cum);
				}
				e[k] = cum;
				m[k] = low;
			});
			end = e;
			min = m;
			return ok && e != null;
		}

		public delegate void PathHandler(int path, double[,] steps, int n_steps);

		/// <summary>
		/// Draws the paths of the simulation method in the document, the number of paths in the
		/// document, from SIMULATION_SEED. Monte Carlo: steps of h/n years (n the data periods in
		/// the horizon, at most MAX_MC_STEPS) with normal asset returns of mean mu*dt and
		/// covariance S*dt; the within-horizon figures watch the path at the step ends. Bootstrap:
		/// one historical period per step (rows of series, drawn with replacement). Returns false
		/// when the inputs for the method are missing.
		/// </summary>
		internal static bool SimulatePaths(double[] mu, Matrix<double> cov, Matrix<double> series, double horizon, double frequency, int n, PathHandler handler)
		{
			int paths = HelperSimulation.Instance().GetNumberOfSimulationPathsFromDocument();
			bool bootstrap = HelperSimulation.Instance().GetSimulationMethodFromDocument() == SIMULATION_METHOD.BOOTSTRAP;
			int periods = Math.Max(1, (int)Math.Round(horizon * frequency));
			Random rng = new Random(SIMULATION_SEED);
			if (paths <= 0 || horizon <= 0 || n <= 0)
				return false;
			if (bootstrap)
			{
				if (series == null || series.RowCount == 0 || series.ColumnCount != n)
					return false;
				double[,] steps = new double[periods, n];
				for (int k = 0; k < paths; k++)
				{
					for (int t = 0; t < periods; t++)
					{
						int row = rng.Next(series.RowCount);
						for (int i = 0; i < n; i++)
							steps[t, i] = series[row, i];
					}
					handler(k, steps, periods);
				}
			}
			else
			{
				if (mu == null || cov == null || mu.Length != n || cov.RowCount != n)
					return false;
				int n_steps = Math.Min(periods, MAX_MC_STEPS);
				double dt = horizon / n_steps;
				// A square root of the covariance from its eigenvalues, so that a riskless asset or
				// perfectly correlated ones (a singular covariance) can be drawn too.
				MathNet.Numerics.LinearAlgebra.Factorization.Evd<double> evd = (cov * dt).Evd(Symmetricity.Symmetric);
				double[] roots = evd.EigenValues.Select(v => Math.Sqrt(Math.Max(v.Real, 0.0))).ToArray();
				Matrix<double> root = evd.EigenVectors * Matrix<double>.Build.DenseOfDiagonalArray(roots);
				Normal normal = new Normal(0.0, 1.0, rng);
				double[,] steps = new double[n_steps, n];
				double[] z = new double[n];
				for (int k = 0; k < paths; k++)
				{
					for (int t = 0; t < n_steps; t++)
					{
						for (int i = 0; i < n; i++)
							z[i] = normal.Sample();
						for (int i = 0; i < n; i++)
						{
							double s = mu[i] * dt;
							for (int j = 0; j < n; j++)
								s += root[i, j] * z[j];
							steps[t, i] = s;
						}
					}
					handler(k, steps, n_steps);
				}
			}
			return true;
		}

		// The alpha quantile of a sample (linear between order statistics).
		internal static double Quantile(double[] sample, double alpha)
		{
			double[] s = (double[])sample.Clone();
			Array.Sort(s);
			double pos = alpha * (s.Length - 1);
			int lo = Math.Max(0, Math.Min(s.Length - 1, (int)Math.Floor(pos)));
			int hi = Math.Min(s.Length - 1, lo + 1);
			return s[lo] + (pos - lo) * (s[hi] - s[lo]);
		}

		#endregion

		#region Normal model

		// VaR as a fraction of the value: z(1-alpha) sigma sqrt(h) - mu h.
		internal static double NormalVaR(double mu, double sigma, double horizon, double alpha)
		{
			return Normal.InvCDF(0.0, 1.0, 1.0 - alpha) * sigma * Math.Sqrt(horizon) - mu * horizon;
		}

		internal static double NormalPOL(double mu, double sigma, double horizon, double loss)
		{
			return Normal.CDF(0.0, 1.0, (-loss - mu * horizon) / (sigma * Math.Sqrt(horizon)));
		}

		// The probability that the return touches -loss within the horizon (first passage of a
		// Brownian motion with drift); 1 for a loss of 0 or less, since the path starts at 0.
		internal static double ContinuousPOL(double mu, double sigma, double horizon, double loss)
		{
			if (loss <= 0.0)
				return 1.0;
			double s = sigma * Math.Sqrt(horizon);
			double p = Normal.CDF(0.0, 1.0, (-loss - mu * horizon) / s);
			if (sigma > 0.0)
				p += Math.Exp(-2.0 * mu * loss / (sigma * sigma)) * Normal.CDF(0.0, 1.0, (-loss + mu * horizon) / s);
			return Math.Min(1.0, p);
		}

		// The loss level touched within the horizon with probability alpha, by bisection on the
		// falling ContinuousPOL.
		internal static double ContinuousVaR(double mu, double sigma, double horizon, double alpha)
		{
			if (Double.IsNaN(mu) || Double.IsNaN(sigma) || sigma <= 0.0 || horizon <= 0.0)
				return Double.NaN;
			double lo = 0.0, hi = Math.Abs(mu) * horizon + 10.0 * sigma * Math.Sqrt(horizon);
			for (int it = 0; it < 200; it++)
			{
				double mid = 0.5 * (lo + hi);
				if (ContinuousPOL(mu, sigma, horizon, mid) > alpha)
					lo = mid;
				else
					hi = mid;
			}
			return 0.5 * (lo + hi);
		}

		// P(X <= a, Y <= b) for standard normals of correlation rho:
		// the integral of phi(x) Phi((b - rho x)/sqrt(1 - rho^2)) over x up to a.
		internal static double BivariateNormalCDF(double a, double b, double rho)
		{
			if (Double.IsNaN(a) || Double.IsNaN(b) || Double.IsNaN(rho))
				return Double.NaN;
			if (rho >= 1.0 - 1e-12)
				return Normal.CDF(0.0, 1.0, Math.Min(a, b));
			if (rho <= -1.0 + 1e-12)
				return Math.Max(0.0, Normal.CDF(0.0, 1.0, a) + Normal.CDF(0.0, 1.0, b) - 1.0);
			double upper = Math.Min(a, 10.0);
			if (upper <= -10.0)
				return 0.0;
			double r = Math.Sqrt(1.0 - rho * rho);
			return GaussLegendreRule.Integrate(x => Normal.PDF(0.0, 1.0, x) * Normal.CDF(0.0, 1.0, (b - rho * x) / r), -10.0, upper, 256);
		}

		#endregion

		#region Matrices

		// A matrix of the mirror: 0 active returns, 1 active risks, 2 active correlation,
		// 3 historical returns, 4 and 5 benchmark 1 and 2 weights; null when it is empty.
		unsafe internal static Matrix<double> ReadMirrorMatrix(int which)
		{
			mwArray* m = mwCommon.CreatePointer();
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			switch (which)
			{
				case 0: mirror.GetActiveReturnMatrix(m); break;
				case 1: mirror.GetActiveRiskMatrix(m); break;
				case 2: mirror.GetActiveCorrelationMatrix(m); break;
				case 3: mirror.GetReturnsMatrix(m); break;
				case 4: mirror.GetActiveBenchmark1WeightsMatrix(m); break;
				default: mirror.GetActiveBenchmark2WeightsMatrix(m); break;
			}
			Matrix<double> x = ReadMatrix(m);
			Library.NativeMethods.ref_count_obj_release(m->m_pr);
			Marshal.FreeHGlobal((IntPtr)m);
			return x;
		}

		internal static double[] ReadMirrorVector(int which)
		{
			Matrix<double> x = ReadMirrorMatrix(which);
			return (x == null) ? null : x.Enumerate().ToArray();
		}

		/// <summary>
		/// The annual covariance diag(s) R diag(s) of a risk estimation's risks s and correlation R
		/// (the active estimation for None or a type without data). A square risk matrix is taken
		/// as the covariance itself; no correlation means none between the assets.
		/// </summary>
		unsafe internal static Matrix<double> GetCovariance(RISK_ESTIMATION_TYPES type)
		{
			Matrix<double> risk = null, corr = null;
			if (type != RISK_ESTIMATION_TYPES.None)
			{
				BinaryDocumentMirror.RiskEstimationRowStruct* row = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix(type);
				if (row != null)
				{
					risk = ReadMatrix(&row->m_risk);
					corr = ReadMatrix(&row->m_corr);
				}
			}
			if (risk == null)
			{
				risk = ReadMirrorMatrix(1);
				corr = ReadMirrorMatrix(2);
			}
			return Covariance(risk, corr);
		}

		internal static Matrix<double> Covariance(Matrix<double> risk, Matrix<double> corr)
		{
			if (risk == null)
				return null;
			if (risk.RowCount == risk.ColumnCount && risk.RowCount > 1)
				return risk;
			double[] s = risk.Enumerate().ToArray();
			Matrix<double> r = (corr != null && corr.RowCount == s.Length && corr.ColumnCount == s.Length) ? corr : Matrix<double>.Build.DenseIdentity(s.Length);
			Matrix<double> d = Matrix<double>.Build.DenseOfDiagonalArray(s);
			return d * r * d;
		}

		// A matrix's values, column by column; null for an empty or missing matrix.
		unsafe internal static double[] ReadVector(mwArray* m)
		{
			Matrix<double> x = ReadMatrix(m);
			return (x == null) ? null : x.Enumerate().ToArray();
		}

		unsafe internal static Matrix<double> ReadMatrix(mwArray* m)
		{
			if (m == null || m->m_pr == 0 || Library.NativeMethods.array_ref_is_empty(m->m_pr))
				return null;
			int dims_handle = Library.NativeMethods.array_ref_get_dimensions(m->m_pr);
			if (dims_handle == -1)
				return null;
			double* dims = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(dims_handle, dims, 2);
			Library.NativeMethods.ref_count_obj_release(dims_handle);
			int rows = (int)dims[0], cols = (int)dims[1];
			double[] data = new double[rows * cols];
			fixed (double* p = data)
			{
				if (Library.NativeMethods.array_ref_get_numeric_mxDouble(m->m_pr, p, data.Length) == -1)
					return null;
			}
			return Matrix<double>.Build.Dense(rows, cols, data);
		}

		// Writes values as a column (handle created when the mwArray has none).
		unsafe internal static void WriteVector(mwArray* m, double[] values)
		{
			if (m->m_pr == 0)
				m->m_pr = Library.NativeMethods.mclGetEmptyArray();
			fixed (double* p = values)
			{
				if (Library.NativeMethods.array_ref_set_numeric_mxDouble(m->m_pr, p, values.Length) == -1)
					Library.NativeMethods.ben();
			}
		}

		#endregion
	}
}
