using System;
using System.Threading;
using AlnoBex;

namespace CyvaNo
{
	/// <summary>
	/// Full-scale optimisation: the weights that maximise the mean utility of the portfolio over
	/// the historical return scenarios. Conventions:
	/// - The scenarios are the selected historical returns (the mirror's Returns matrix, one row
	///   per period at the data frequency). The utility periodicity is a number of periods per year
	///   (12 monthly, 4 quarterly, 1 yearly); consecutive, non-overlapping blocks of
	///   frequency / periodicity returns compound into one scenario return R.
	/// - Utilities of R (theta the reference return):
	///   POWER     ((1+R)^(1-g1) - 1) / (1-g1), log(1+R) for g1 = 1;
	///   BILINEAR  g1 (R-theta) above theta, g2 (R-theta) below it;
	///   S_SHAPE   A (R-theta)^g1 above theta, -B (theta-R)^g2 below it;
	///   CUSTOM    l1 (R-theta) + A (R-theta)^g1 above theta, l2 (R-theta) - B (theta-R)^g2 below it.
	/// - The search is projected gradient ascent from the equal-weight portfolio (projected onto
	///   the constraints by the QP solver), with a step that grows while the utility improves and
	///   halves when it doesn't (phases 1 and 2). Phase 3 finds the mean-variance portfolio (sample
	///   mean and covariance) whose mean utility is highest over a grid of risk aversions.
	/// - Progress goes to FormFullScaleFeedback through its in-process DDE server as commands
	///   "progress n", "phase n", "weights w1\tw2...", "utility u" and "final".
	/// </summary>
	public partial class HelperFullScaleOptimization
	{
		private const int MAX_ITERATIONS = 200;

		// The scenario returns (blocks by instruments) of the run.
		private double[,] m_scenarios;
		private NDde.DdeServer m_channel_server;
		private NDde.DdeConversation m_channel;

		/// <summary>
		/// Starts the optimisation on a worker thread with these utility parameters.
		/// </summary>
		public void Optimize(int utility_type, int utility_periodicity, double gamma1, double gamma2, double theta, double A, double B, double lambda1, double lambda2)
		{
			m_utility_type = utility_type;
			m_utility_periodicity = utility_periodicity;
			m_gamma1 = gamma1;
			m_gamma2 = gamma2;
			m_theta = theta;
			m_A = A;
			m_B = B;
			m_lambda1 = lambda1;
			m_lambda2 = lambda2;

			FormFullScaleFeedback feedback = FormFullScaleFeedback.Instance();
			m_channel_server = (feedback == null) ? null : feedback.GetFSOChannel();
			m_channel = (m_channel_server == null) ? null : m_channel_server.Connect("FSO");

			oThread = new Thread(new ThreadStart(ThreadProc));
			oThread.IsBackground = true;
			oThread.Start();
		}

		private void Report(string command)
		{
			if( m_channel != null )
				m_channel_server.Execute(m_channel, command);
		}

		public unsafe void ExecuteFSO()
		{
			Report("phase -1");
			Report("progress 0");
			m_scenarios = GetScenarios();
			if( m_scenarios == null )
			{
				Report("phase -2");
				return;
			}
			int n = m_scenarios.GetLength(1);
			double[] mean = new double[n];
			double[,] cov = SampleMoments(mean);

			double[,] C;
			double[] b;
			int num_eq;
			HelperOptimization.BuildConstraints(n, mean, out C, out b, out num_eq);
			double[] start = new double[n];
			for( int i = 0; i < n; i++ )
				start[i] = 1.0 / n;
			double[] w = Project(start, C, b, num_eq);
			if( w == null )
			{
				Report("phase -2");
				return;
			}

			// Phases 1 and 2: projected gradient ascent.
			Report("phase 0");
			double[] gradient = new double[n];
			double utility = MeanUtility(w, gradient);
			double step = 1.0;
			bool refining = false;
			for( int iteration = 0; iteration < MAX_ITERATIONS && step > 1e-10; iteration++ )
			{
				if( FormFullScaleFeedback.IsAbortRequested() )
					return;
				double[] trial = new double[n];
				for( int i = 0; i < n; i++ )
					trial[i] = w[i] + step * gradient[i];
				trial = Project(trial, C, b, num_eq);
				double[] trial_gradient = new double[n];
				double trial_utility = (trial == null) ? double.NegativeInfinity : MeanUtility(trial, trial_gradient);
				if( trial_utility > utility + 1e-14 )
				{
					w = trial;
					gradient = trial_gradient;
					utility = trial_utility;
					step *= 1.5;
				}
				else
				{
					step *= 0.5;
					if( !refining )
					{
						refining = true;
						Report("phase 1");
					}
				}
				Report("progress " + (80 * (iteration + 1) / MAX_ITERATIONS));
				Report("weights " + string.Join("\t", Array.ConvertAll(w, x => x.ToString())));
				Report("utility " + utility.ToString());
			}

			// Phase 3: the equivalent mean-variance portfolio.
			Report("phase 2");
			double[] mv_best = null;
			double mv_utility = double.NegativeInfinity;
			double mv_lambda = double.NaN;
			for( int k = 0; k <= 40; k++ )
			{
				if( FormFullScaleFeedback.IsAbortRequested() )
					return;
				double lambda = Math.Pow(10.0, -1.0 + k * 0.1);
				double[,] H = new double[n, n];
				for( int i = 0; i < n; i++ )
					for( int j = 0; j < n; j++ )
						H[i, j] = lambda * cov[i, j];
				double[] mv = HelperOptimization.SolveMeanVariance(mean, H, mean);
				double u = (mv == null) ? double.NegativeInfinity : MeanUtility(mv, new double[n]);
				if( u > mv_utility )
				{
					mv_utility = u;
					mv_best = mv;
					mv_lambda = lambda;
				}
				Report("progress " + (80 + k / 2));
			}

			mwArray* weights = mwCommon.CreatePointer();
			HelperOptimization.WriteVector(weights, w);
			HelperOptimization.Instance().SetOptimalPortfolio(weights, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1, OPTIMIZATION_OBJECTIVE_TYPES.FSO);
			WriteFSOUtilityToBinDoc(utility);
			if( mv_best != null )
			{
				HelperOptimization.WriteVector(weights, mv_best);
				HelperOptimization.Instance().SetOptimalPortfolio(weights, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2, OPTIMIZATION_OBJECTIVE_TYPES.FSO_MV);
				WriteFSOMVUtilityToBinDoc(mv_utility);
				WriteMVORiskAversionToBinDoc(mv_lambda);
			}
			WriteFSOParamsToBinDoc(m_utility_type, m_utility_periodicity, m_gamma1, m_gamma2, m_theta, m_A, m_B, m_lambda1, m_lambda2);
			Report("progress 100");
			Report("final 1");
		}

		/// <summary>
		/// The scenario returns, compounded to the utility periodicity; null without data.
		/// </summary>
		private unsafe double[,] GetScenarios()
		{
			int n = BinaryDocumentMirror.Instance().GetNumInstruments();
			mwArray* m = mwCommon.CreatePointer();
			if( n == 0 || !BinaryDocumentMirror.Instance().GetReturnsMatrix(m) )
				return null;
			int rows, cols;
			HelperOptimization.ReadValues(m, out rows, out cols);
			int periods = (cols == n) ? rows : cols;
			double[,] returns = HelperOptimization.ReadMatrix(m, periods, n);
			if( returns == null )
				return null;
			int frequency = BinaryDocumentMirror.Instance().GetDataFrequency();
			int block = (m_utility_periodicity > 0) ? Math.Max(1, frequency / m_utility_periodicity) : 1;
			int blocks = periods / block;
			if( blocks == 0 )
				return null;
			// Each block keeps its per-period returns; MeanUtility compounds the portfolio return.
			m_block = block;
			double[,] scenarios = new double[blocks * block, n];
			for( int t = 0; t < blocks * block; t++ )
				for( int i = 0; i < n; i++ )
					scenarios[t, i] = double.IsNaN(returns[t, i]) ? 0.0 : returns[t, i];
			return scenarios;
		}

		private int m_block = 1;

		// The mean and covariance of the compounded scenario returns of the single assets.
		private double[,] SampleMoments(double[] mean)
		{
			int n = mean.Length;
			int blocks = m_scenarios.GetLength(0) / m_block;
			double[,] R = new double[blocks, n];
			for( int s = 0; s < blocks; s++ )
			{
				for( int i = 0; i < n; i++ )
				{
					double wealth = 1.0;
					for( int t = 0; t < m_block; t++ )
						wealth *= 1.0 + m_scenarios[s * m_block + t, i];
					R[s, i] = wealth - 1.0;
					mean[i] += R[s, i] / blocks;
				}
			}
			double[,] cov = new double[n, n];
			for( int i = 0; i < n; i++ )
				for( int j = 0; j < n; j++ )
				{
					for( int s = 0; s < blocks; s++ )
						cov[i, j] += (R[s, i] - mean[i]) * (R[s, j] - mean[j]);
					cov[i, j] /= Math.Max(1, blocks - 1);
				}
			return cov;
		}

		/// <summary>
		/// The mean utility of the portfolio over the scenarios, and its gradient in the weights.
		/// </summary>
		private double MeanUtility(double[] w, double[] gradient)
		{
			int n = w.Length;
			int blocks = m_scenarios.GetLength(0) / m_block;
			double total = 0.0;
			Array.Clear(gradient, 0, n);
			double[] growth = new double[m_block];
			for( int s = 0; s < blocks; s++ )
			{
				double wealth = 1.0;
				for( int t = 0; t < m_block; t++ )
				{
					double r = 0.0;
					for( int i = 0; i < n; i++ )
						r += w[i] * m_scenarios[s * m_block + t, i];
					growth[t] = 1.0 + r;
					wealth *= growth[t];
				}
				double dU;
				total += Utility(wealth - 1.0, out dU);
				for( int t = 0; t < m_block; t++ )
				{
					double others = (growth[t] != 0.0) ? wealth / growth[t] : 0.0;
					for( int i = 0; i < n; i++ )
						gradient[i] += dU * others * m_scenarios[s * m_block + t, i] / blocks;
				}
			}
			return total / blocks;
		}

		private double Utility(double R, out double dU)
		{
			return EvaluateUtility(m_utility_type, m_gamma1, m_gamma2, m_theta, m_A, m_B, m_lambda1, m_lambda2, R, out dU);
		}

		/// <summary>
		/// The utility of a scenario return and its derivative (see the class comment).
		/// </summary>
		internal static double EvaluateUtility(int utility_type, double gamma1, double gamma2, double theta, double A, double B, double lambda1, double lambda2, double R, out double dU)
		{
			double x = R - theta;
			switch( (UTILITY_TYPES)utility_type )
			{
				case UTILITY_TYPES.BILINEAR:
					dU = (x >= 0.0) ? gamma1 : gamma2;
					return dU * x;
				case UTILITY_TYPES.S_SHAPE:
					lambda1 = 0.0;
					lambda2 = 0.0;
					break;
				case UTILITY_TYPES.CUSTOM_UTILITY1:
				case UTILITY_TYPES.CUSTOM_UTILITY2:
					break;
				default:
				{
					double wealth = Math.Max(1.0 + R, 1e-6);
					if( Math.Abs(gamma1 - 1.0) < 1e-12 )
					{
						dU = 1.0 / wealth;
						return Math.Log(wealth);
					}
					dU = Math.Pow(wealth, -gamma1);
					return (Math.Pow(wealth, 1.0 - gamma1) - 1.0) / (1.0 - gamma1);
				}
			}
			// S-shape and custom: a floor of 1e-9 on |x| keeps the power's derivative finite at
			// the reference return.
			double ax = Math.Max(Math.Abs(x), 1e-9);
			if( x >= 0.0 )
			{
				dU = lambda1 + A * gamma1 * Math.Pow(ax, gamma1 - 1.0);
				return lambda1 * x + A * Math.Pow(ax, gamma1);
			}
			dU = lambda2 + B * gamma2 * Math.Pow(ax, gamma2 - 1.0);
			return lambda2 * x - B * Math.Pow(ax, gamma2);
		}

		// The feasible portfolio nearest to y (least squares), or null when there is none.
		private static double[] Project(double[] y, double[,] C, double[] b, int num_eq)
		{
			int n = y.Length;
			double[,] G = new double[n, n];
			double[] a = new double[n];
			for( int i = 0; i < n; i++ )
			{
				G[i, i] = 1.0;
				a[i] = -y[i];
			}
			bool feasible;
			double[] x = HelperOptimization.QPSolver.Solve(G, a, C, b, num_eq, out feasible);
			return feasible ? x : null;
		}
	}
}
