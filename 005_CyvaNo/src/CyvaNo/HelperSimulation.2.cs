using System;
using System.Data;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Random;
using MathNet.Numerics.Statistics;

namespace CyvaNo
{
	public partial class HelperSimulation
	{
		// The fixed seed of the simulations, so a run can be repeated.
		public const int SIMULATION_SEED = 1;

		// A case holds one simulation configuration.
		public Document.SimulationAnalysisRow GetSimulationAnalysisConfig()
		{
			Document doc = DocumentManager.Instance();
			DataRow[] rows = (doc == null || doc.Tables["SimulationAnalysis"] == null) ? new DataRow[0] : doc.Tables["SimulationAnalysis"].Select();
			return (rows.Length > 0) ? (Document.SimulationAnalysisRow)rows[0] : null;
		}

		/// <summary>
		/// Simulates paths of the portfolio's compounded return over horizon_periods periods from the
		/// historical returns (periods by instruments) and the weights, and returns one total
		/// return per path. MONTE_CARLO draws each period's asset returns from the multivariate
		/// normal with the historical mean and covariance; BOOTSTRAP draws whole historical periods
		/// (rows) with replacement, keeping their cross-asset dependence. The RNG is seeded.
		/// </summary>
		public static double[] SimulatePortfolioReturns(double[,] returns, double[] weights, SIMULATION_METHOD method, int paths, int horizon_periods, int seed)
		{
			int periods = returns.GetLength(0);
			int n = returns.GetLength(1);
			if (weights == null || weights.Length != n || periods < 2 || paths <= 0 || horizon_periods <= 0)
				return null;

			Random rng = new SystemRandomSource(seed);
			Matrix<double> hist = Matrix<double>.Build.DenseOfArray(returns);
			Vector<double> w = Vector<double>.Build.Dense(weights);
			double[] result = new double[paths];

			if (method == SIMULATION_METHOD.BOOTSTRAP)
			{
				double[] historical = (hist * w).ToArray();
				for (int p = 0; p < paths; p++)
				{
					double growth = 1.0;
					for (int t = 0; t < horizon_periods; t++)
						growth *= 1.0 + historical[rng.Next(periods)];
					result[p] = growth - 1.0;
				}
				return result;
			}

			// Portfolio return w'r with r ~ N(mu, Sigma) is normal with mean w'mu and variance
			// w'Sigma w.
			Vector<double> mu = Vector<double>.Build.Dense(n, j => hist.Column(j).Mean());
			Matrix<double> cov = Matrix<double>.Build.Dense(n, n, (i, j) => hist.Column(i).Covariance(hist.Column(j)));
			Normal normal = new Normal(w * mu, Math.Sqrt(Math.Max(0.0, w * (cov * w))), rng);
			for (int p = 0; p < paths; p++)
			{
				double growth = 1.0;
				for (int t = 0; t < horizon_periods; t++)
					growth *= 1.0 + normal.Sample();
				result[p] = growth - 1.0;
			}
			return result;
		}

		public override void OnNewDocOpen()
		{
		}

		public override void OnDisplayOrderChange()
		{
		}

		public override void OnInstrumentsChange()
		{
		}

		public override void OnExpectedReturnsChange()
		{
		}
	}
}
