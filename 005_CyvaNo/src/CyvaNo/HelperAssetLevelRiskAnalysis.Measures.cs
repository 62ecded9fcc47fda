using System;
using System.Data;
using System.Runtime.InteropServices;
using MathNet.Numerics.LinearAlgebra;

namespace CyvaNo
{
	// The asset-level risk measures. The portfolio measures are those of HelperPortfolioLevelRiskAnalysis
	// (annual estimates, horizon in years, threshold = VaR tail probability alpha, VaR in money):
	// * Risk budget: the VaR split over the assets (Euler), component_i =
	//   V * (z(1-alpha) sqrt(h) w_i (S w)_i / sigma_p - w_i mu_i h); the components sum to the VaR.
	// * Continuous risk budget: the same split of the continuous (within the horizon) VaR, w_i times
	//   its central difference in w_i; it is homogeneous of degree one in w, so the parts sum to it.
	// * Attribution: each component over their sum (the share of the portfolio figure).
	// * VaR sensitivity: (VaR(w + delta e_i) - VaR(w)) / delta, the change of VaR per unit of weight
	//   for an increment delta of asset i (approaching dVaR/dw_i).
	// * The Sample versions take the same definitions over the simulated paths
	//   (HelperPortfolioLevelRiskAnalysis.SimulatePaths): an asset's component is -V w_i times its mean
	//   return over the paths whose portfolio figure lies next to the alpha quantile (for the
	//   continuous budget, its return up to the path's lowest point).
	public partial class HelperAssetLevelRiskAnalysis
	{
		/// <summary>
		/// The inputs of an asset-level analysis, with the scalars at the offsets of the VaR tools
		/// input (value 0x8, horizon 0x10, threshold 0x18, delta 0x20, frequency 0x28) and the
		/// column vectors of returns, risks and weights, the correlation and the historical
		/// returns (rows dates, columns assets) after them.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 0x58)]
		public struct CommonAssetLevelRiskInputs
		{
			[FieldOffset(0x00)] public int num_instruments;
			[FieldOffset(0x08)] public double portfolio_value;
			[FieldOffset(0x10)] public double yearly_operational_time_horizon;
			[FieldOffset(0x18)] public double threshold;
			[FieldOffset(0x20)] public double delta;
			[FieldOffset(0x28)] public double frequency;
			[FieldOffset(0x30)] public mwArray expected_returns;
			[FieldOffset(0x38)] public mwArray risks;
			[FieldOffset(0x40)] public mwArray weights;
			[FieldOffset(0x48)] public mwArray correlation;
			[FieldOffset(0x50)] public mwArray series;
		}

		// The asset-level risk settings of the active scenario; null when the case has none.
		public Document.AssetLevelRiskAnalysisRow GetAssetLevelRiskAnalysisConfig()
		{
			Document.ScenarioRow scenario = HelperPortfolioConstruction.Instance().GetActiveScenarioRow();
			DataRow[] rows = (scenario == null) ? new DataRow[0] : scenario.GetChildRows("Scenario_AssetLevelRiskAnalysis");
			return (rows.Length > 0) ? (Document.AssetLevelRiskAnalysisRow)rows[0] : null;
		}

		// Stores the measure by its enum name, as GetAssetLevelRiskAnalysisType reads it.
		public bool SetAssetLevelRiskAnalysisType(ASSET_LEVEL_RISK_ANALYSIS_TYPE type)
		{
			Document.AssetLevelRiskAnalysisRow asset_level_risk_analysis = GetAssetLevelRiskAnalysisConfig();
			if (asset_level_risk_analysis == null)
				return false;
			asset_level_risk_analysis.m_analysis_method = type.ToString();
			return true;
		}

		/// <summary>
		/// Fills the inputs of the weights: the scalars given, the mirror's active returns, risks
		/// and correlation and its historical returns. The mwArrays get handles here.
		/// </summary>
		internal unsafe void SetCommonInputs(CommonAssetLevelRiskInputs* inputs, mwArray* weights, double portfolio_value, double horizon, double threshold, double delta)
		{
			BinaryDocumentMirror mirror = BinaryDocumentMirror.Instance();
			inputs->num_instruments = mirror.GetNumInstruments();
			inputs->portfolio_value = portfolio_value;
			inputs->yearly_operational_time_horizon = horizon;
			inputs->threshold = threshold;
			inputs->delta = delta;
			inputs->frequency = mirror.GetDataFrequency();
			mwArray* arrays = &inputs->expected_returns;
			for (int i = 0; i < 5; i++)
			{
				if (arrays[i].m_pr == 0)
					arrays[i].m_pr = Library.NativeMethods.mclGetEmptyArray();
			}
			mirror.GetActiveReturnMatrix(&inputs->expected_returns);
			mirror.GetActiveRiskMatrix(&inputs->risks);
			mirror.GetActiveCorrelationMatrix(&inputs->correlation);
			mirror.GetReturnsMatrix(&inputs->series);
			if (Library.NativeMethods.array_ref_set(inputs->weights.m_pr, weights->m_pr) == -1)
				Library.NativeMethods.ben();
		}

		#region Analytic

		public unsafe bool CalculateVarSensitivity(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			Model m = new Model(inputs);
			if (!m.Valid())
				return false;
			double base_var = m.VaR(m.w);
			double[] s = new double[m.n];
			for (int i = 0; i < m.n; i++)
				s[i] = (m.VaR(m.Bumped(i, inputs->delta)) - base_var) / inputs->delta;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, s);
			return true;
		}

		public unsafe bool CalculateRiskBudget(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			double[] c = RiskBudget(inputs);
			if (c == null)
				return false;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, c);
			return true;
		}

		public unsafe bool CalculateRiskBudgetAttribution(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			return WriteAttribution(output, RiskBudget(inputs));
		}

		public unsafe bool CalculateContinuousRiskBudget(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			double[] c = ContinuousRiskBudget(inputs);
			if (c == null)
				return false;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, c);
			return true;
		}

		public unsafe bool CalculateContinuousRiskBudgetAttribution(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			return WriteAttribution(output, ContinuousRiskBudget(inputs));
		}

		unsafe double[] RiskBudget(CommonAssetLevelRiskInputs* inputs)
		{
			Model m = new Model(inputs);
			if (!m.Valid())
				return null;
			Vector<double> sw = m.cov * m.w;
			double sigma = Math.Sqrt(m.w * sw);
			double z = MathNet.Numerics.Distributions.Normal.InvCDF(0.0, 1.0, 1.0 - inputs->threshold);
			double h = inputs->yearly_operational_time_horizon;
			double[] c = new double[m.n];
			for (int i = 0; i < m.n; i++)
				c[i] = inputs->portfolio_value * (z * Math.Sqrt(h) * m.w[i] * sw[i] / sigma - m.w[i] * m.mu[i] * h);
			return c;
		}

		unsafe double[] ContinuousRiskBudget(CommonAssetLevelRiskInputs* inputs)
		{
			Model m = new Model(inputs);
			if (!m.Valid())
				return null;
			const double eps = 1e-5;
			double[] c = new double[m.n];
			for (int i = 0; i < m.n; i++)
				c[i] = m.w[i] * (m.CVaR(m.Bumped(i, eps)) - m.CVaR(m.Bumped(i, -eps))) / (2.0 * eps);
			return c;
		}

		#endregion

		#region Sample

		public unsafe bool CalculateSampleVaRSensitivity(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			Model m = new Model(inputs);
			double[][] end = SampleEnds(m, inputs);
			if (end == null)
				return false;
			double base_var = SampleVaR(end, m.w, inputs);
			double[] s = new double[m.n];
			for (int i = 0; i < m.n; i++)
				s[i] = (SampleVaR(end, m.Bumped(i, inputs->delta), inputs) - base_var) / inputs->delta;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, s);
			return true;
		}

		public unsafe bool CalculateSampleRiskBudget(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			double[] c = SampleRiskBudget(inputs, false);
			if (c == null)
				return false;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, c);
			return true;
		}

		public unsafe bool CalculateSampleRiskBudgetAttribution(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			return WriteAttribution(output, SampleRiskBudget(inputs, false));
		}

		public unsafe bool CalculateSampleContinuousRiskBudget(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			double[] c = SampleRiskBudget(inputs, true);
			if (c == null)
				return false;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, c);
			return true;
		}

		public unsafe bool CalculateSampleContinuousRiskBudgetAttribution(mwArray* output, CommonAssetLevelRiskInputs* inputs)
		{
			return WriteAttribution(output, SampleRiskBudget(inputs, true));
		}

		// Per path: the assets' returns at the path's end, or (continuous) up to the lowest point
		// of the portfolio's path; then the mean over the paths next to the alpha quantile.
		unsafe double[] SampleRiskBudget(CommonAssetLevelRiskInputs* inputs, bool continuous)
		{
			Model m = new Model(inputs);
			int n = m.n;
			if (m.w == null)
				return null;
			System.Collections.Generic.List<double[]> assets = new System.Collections.Generic.List<double[]>();
			System.Collections.Generic.List<double> figure = new System.Collections.Generic.List<double>();
			bool ok = HelperPortfolioLevelRiskAnalysis.SimulatePaths(m.mu_array, m.cov, m.series, inputs->yearly_operational_time_horizon, inputs->frequency, n,
				delegate(int k, double[,] steps, int n_steps)
				{
					double[] cum = new double[n];
					double[] at_low = new double[n];
					double port = 0.0, low = 0.0;
					for (int t = 0; t < n_steps; t++)
					{
						for (int i = 0; i < n; i++)
						{
							cum[i] += steps[t, i];
							port += m.w[i] * steps[t, i];
						}
						if (port < low)
						{
							low = port;
							Array.Copy(cum, at_low, n);
						}
					}
					assets.Add(continuous ? at_low : cum);
					figure.Add(continuous ? low : port);
				});
			if (!ok || figure.Count == 0)
				return null;
			int[] order = new int[figure.Count];
			for (int k = 0; k < order.Length; k++)
				order[k] = k;
			double[] keys = figure.ToArray();
			Array.Sort(keys, order);
			int from, to;
			TailWindow(order.Length, inputs->threshold, out from, out to);
			double[] c = new double[n];
			for (int r = from; r <= to; r++)
			{
				for (int i = 0; i < n; i++)
					c[i] += assets[order[r]][i];
			}
			for (int i = 0; i < n; i++)
				c[i] = -inputs->portfolio_value * m.w[i] * c[i] / (to - from + 1);
			return c;
		}

		// The assets' returns at the end of each path.
		unsafe double[][] SampleEnds(Model m, CommonAssetLevelRiskInputs* inputs)
		{
			if (m.w == null)
				return null;
			int n = m.n;
			System.Collections.Generic.List<double[]> ends = new System.Collections.Generic.List<double[]>();
			bool ok = HelperPortfolioLevelRiskAnalysis.SimulatePaths(m.mu_array, m.cov, m.series, inputs->yearly_operational_time_horizon, inputs->frequency, n,
				delegate(int k, double[,] steps, int n_steps)
				{
					double[] cum = new double[n];
					for (int t = 0; t < n_steps; t++)
						for (int i = 0; i < n; i++)
							cum[i] += steps[t, i];
					ends.Add(cum);
				});
			return (ok && ends.Count > 0) ? ends.ToArray() : null;
		}

		// The sample VaR as the mean of the portfolio returns next to the alpha quantile (the same
		// paths' window as the sample budgets), which keeps the difference quotient steady.
		unsafe static double SampleVaR(double[][] ends, Vector<double> w, CommonAssetLevelRiskInputs* inputs)
		{
			double[] port = new double[ends.Length];
			for (int k = 0; k < ends.Length; k++)
				for (int i = 0; i < w.Count; i++)
					port[k] += w[i] * ends[k][i];
			Array.Sort(port);
			int from, to;
			TailWindow(port.Length, inputs->threshold, out from, out to);
			double sum = 0.0;
			for (int r = from; r <= to; r++)
				sum += port[r];
			return -inputs->portfolio_value * sum / (to - from + 1);
		}

		// The ranks next to the alpha quantile of n sorted paths: half a percent of the paths on
		// each side, at least one.
		static void TailWindow(int n, double alpha, out int from, out int to)
		{
			int centre = (int)Math.Round(alpha * (n - 1));
			int half = Math.Max(1, n / 200);
			from = Math.Max(0, centre - half);
			to = Math.Min(n - 1, centre + half);
		}

		#endregion

		unsafe static bool WriteAttribution(mwArray* output, double[] c)
		{
			if (c == null)
				return false;
			double total = 0.0;
			foreach (double x in c)
				total += x;
			double[] a = new double[c.Length];
			for (int i = 0; i < c.Length; i++)
				a[i] = c[i] / total;
			HelperPortfolioLevelRiskAnalysis.WriteVector(output, a);
			return true;
		}

		// The inputs as vectors and the annual covariance.
		unsafe class Model
		{
			public int n;
			public Vector<double> w, mu;
			public double[] mu_array;
			public Matrix<double> cov, series;
			double m_value, m_horizon, m_threshold;

			public Model(CommonAssetLevelRiskInputs* inputs)
			{
				double[] weights = HelperPortfolioLevelRiskAnalysis.ReadVector(&inputs->weights);
				mu_array = HelperPortfolioLevelRiskAnalysis.ReadVector(&inputs->expected_returns);
				cov = HelperPortfolioLevelRiskAnalysis.Covariance(HelperPortfolioLevelRiskAnalysis.ReadMatrix(&inputs->risks), HelperPortfolioLevelRiskAnalysis.ReadMatrix(&inputs->correlation));
				series = HelperPortfolioLevelRiskAnalysis.ReadMatrix(&inputs->series);
				n = (weights == null) ? 0 : weights.Length;
				w = (weights == null) ? null : Vector<double>.Build.DenseOfArray(weights);
				mu = (mu_array == null) ? null : Vector<double>.Build.DenseOfArray(mu_array);
				m_value = inputs->portfolio_value;
				m_horizon = inputs->yearly_operational_time_horizon;
				m_threshold = inputs->threshold;
			}

			public bool Valid()
			{
				return w != null && mu != null && cov != null && mu.Count == n && cov.RowCount == n;
			}

			public Vector<double> Bumped(int i, double by)
			{
				Vector<double> b = w.Clone();
				b[i] += by;
				return b;
			}

			public double VaR(Vector<double> x)
			{
				return m_value * HelperPortfolioLevelRiskAnalysis.NormalVaR(x * mu, Math.Sqrt(x * cov * x), m_horizon, m_threshold);
			}

			public double CVaR(Vector<double> x)
			{
				return m_value * HelperPortfolioLevelRiskAnalysis.ContinuousVaR(x * mu, Math.Sqrt(x * cov * x), m_horizon, m_threshold);
			}
		}
	}
}
