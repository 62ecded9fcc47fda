using System;

namespace CyvaNo
{
	public partial class HelperOptimization
	{
		/// <summary>
		/// The dual active-set method of Goldfarb and Idnani for a strictly convex quadratic
		/// programme: minimise 1/2 x'Gx + a'x subject to C[i]x = b[i] for the first num_eq rows of C
		/// and C[i]x >= b[i] for the rest. It starts from the unconstrained minimum and adds the most
		/// violated constraint until none is violated, so it needs no feasible starting point and
		/// ends at the exact optimum (up to rounding). G must be positive definite; the callers add a
		/// small ridge to its diagonal where it may be only semi-definite.
		/// </summary>
		internal static class QPSolver
		{
			public static double[] Solve(double[,] G, double[] a, double[,] C, double[] b, int num_eq, out bool feasible)
			{
				int n = a.Length;
				int m = b.Length;
				feasible = false;

				// J = inverse(L)', with G = LL', so that JJ' = inverse(G).
				double[,] L = Cholesky(G);
				if( L == null )
					return null;
				double[,] J = new double[n, n];
				for( int col = 0; col < n; col++ )
				{
					// Solve L y = e_col; y is column col of inverse(L), row col of J.
					double[] y = new double[n];
					for( int i = 0; i < n; i++ )
					{
						double sum = (i == col) ? 1.0 : 0.0;
						for( int k = 0; k < i; k++ )
							sum -= L[i, k] * y[k];
						y[i] = sum / L[i, i];
					}
					for( int i = 0; i < n; i++ )
						J[col, i] = y[i];
				}

				// Unconstrained minimum x = -inverse(G) a.
				double[] x = new double[n];
				double[] Ja = new double[n];
				for( int i = 0; i < n; i++ )
					for( int k = 0; k < n; k++ )
						Ja[i] += J[k, i] * a[k];
				for( int i = 0; i < n; i++ )
				{
					double sum = 0.0;
					for( int k = 0; k < n; k++ )
						sum += J[i, k] * Ja[k];
					x[i] = -sum;
				}

				double[,] R = new double[n + 1, n + 1];
				int[] active = new int[n + 1];
				double[] u = new double[n + 1];
				bool[] excluded = new bool[m];
				bool[] is_active = new bool[m];
				double[] d = new double[n];
				double[] z = new double[n];
				double[] r = new double[n + 1];
				int iq = 0;
				double r_norm = 1.0;
				const double eps = 1e-12;

				// The equality constraints are added first, each with a full step.
				for( int i = 0; i < num_eq; i++ )
				{
					double[] np = Row(C, i, n);
					ComputeD(J, np, d, n);
					UpdateZ(J, d, z, n, iq);
					UpdateR(R, d, r, iq);
					double t2 = 0.0;
					double znp = Dot(z, np);
					if( Math.Abs(Dot(z, z)) > eps )
						t2 = (b[i] - Dot(np, x)) / znp;
					for( int k = 0; k < n; k++ )
						x[k] += t2 * z[k];
					u[iq] = t2;
					for( int k = 0; k < iq; k++ )
						u[k] -= t2 * r[k];
					active[iq] = i;
					if( !AddConstraint(R, J, d, n, ref iq, ref r_norm) )
					{
						// Linearly dependent equalities: the step above has already met this one
						// when it is consistent with the others.
						if( Math.Abs(Dot(np, x) - b[i]) > 1e-8 * (1.0 + Math.Abs(b[i])) )
							return x;
					}
					else
					{
						is_active[i] = true;
					}
				}

				int max_iterations = 50 * (n + m) + 100;
				for( int iteration = 0; iteration < max_iterations; iteration++ )
				{
					// Step 1: the most violated inequality.
					int p = -1;
					double s_min = 0.0;
					for( int i = num_eq; i < m; i++ )
					{
						if( is_active[i] || excluded[i] )
							continue;
						double s = Dot(Row(C, i, n), x) - b[i];
						double tol = 1e-9 * (1.0 + Math.Abs(b[i]));
						if( s < -tol && s < s_min )
						{
							s_min = s;
							p = i;
						}
					}
					if( p < 0 )
					{
						feasible = true;
						return x;
					}

					double[] np = Row(C, p, n);
					u[iq] = 0.0;
					active[iq] = p;
					double sp = Dot(np, x) - b[p];

					// Step 2: move until p is met or an active inequality has to go.
					for( int inner = 0; inner < max_iterations; inner++ )
					{
						ComputeD(J, np, d, n);
						UpdateZ(J, d, z, n, iq);
						UpdateR(R, d, r, iq);

						double t1 = double.PositiveInfinity;
						int l = -1;
						for( int k = num_eq; k < iq; k++ )
						{
							if( r[k] > eps && u[k] / r[k] < t1 )
							{
								t1 = u[k] / r[k];
								l = k;
							}
						}
						double t2 = double.PositiveInfinity;
						if( Math.Abs(Dot(z, z)) > eps )
							t2 = -sp / Dot(z, np);
						double t = Math.Min(t1, t2);
						if( double.IsPositiveInfinity(t) )
							return x;	// the constraints can't all be met

						if( double.IsPositiveInfinity(t2) )
						{
							// A step in the dual only.
							for( int k = 0; k < iq; k++ )
								u[k] -= t * r[k];
							u[iq] += t;
							is_active[active[l]] = false;
							DeleteConstraint(R, J, active, u, n, ref iq, l);
							continue;
						}

						for( int k = 0; k < n; k++ )
							x[k] += t * z[k];
						for( int k = 0; k < iq; k++ )
							u[k] -= t * r[k];
						u[iq] += t;

						if( t == t2 )
						{
							// Full step: p joins the active set.
							if( AddConstraint(R, J, d, n, ref iq, ref r_norm) )
								is_active[p] = true;
							else
								excluded[p] = true;
							break;
						}

						// Partial step: the blocking constraint leaves, and p is tried again.
						is_active[active[l]] = false;
						DeleteConstraint(R, J, active, u, n, ref iq, l);
						sp = Dot(np, x) - b[p];
					}
				}
				return x;
			}

			private static double[,] Cholesky(double[,] G)
			{
				int n = G.GetLength(0);
				double[,] L = new double[n, n];
				for( int i = 0; i < n; i++ )
				{
					for( int j = 0; j <= i; j++ )
					{
						double sum = G[i, j];
						for( int k = 0; k < j; k++ )
							sum -= L[i, k] * L[j, k];
						if( i == j )
						{
							if( sum <= 0.0 )
								return null;
							L[i, i] = Math.Sqrt(sum);
						}
						else
						{
							L[i, j] = sum / L[j, j];
						}
					}
				}
				return L;
			}

			private static double[] Row(double[,] C, int i, int n)
			{
				double[] row = new double[n];
				for( int k = 0; k < n; k++ )
					row[k] = C[i, k];
				return row;
			}

			private static double Dot(double[] x, double[] y)
			{
				double sum = 0.0;
				for( int i = 0; i < x.Length; i++ )
					sum += x[i] * y[i];
				return sum;
			}

			private static void ComputeD(double[,] J, double[] np, double[] d, int n)
			{
				for( int i = 0; i < n; i++ )
				{
					double sum = 0.0;
					for( int k = 0; k < n; k++ )
						sum += J[k, i] * np[k];
					d[i] = sum;
				}
			}

			private static void UpdateZ(double[,] J, double[] d, double[] z, int n, int iq)
			{
				for( int i = 0; i < n; i++ )
				{
					double sum = 0.0;
					for( int k = iq; k < n; k++ )
						sum += J[i, k] * d[k];
					z[i] = sum;
				}
			}

			private static void UpdateR(double[,] R, double[] d, double[] r, int iq)
			{
				for( int i = iq - 1; i >= 0; i-- )
				{
					double sum = d[i];
					for( int k = i + 1; k < iq; k++ )
						sum -= R[i, k] * r[k];
					r[i] = sum / R[i, i];
				}
			}

			private static bool AddConstraint(double[,] R, double[,] J, double[] d, int n, ref int iq, ref double r_norm)
			{
				// Givens rotations zero d below position iq; J's columns turn with them.
				for( int j = n - 1; j >= iq + 1; j-- )
				{
					double cc = d[j - 1];
					double ss = d[j];
					double h = Hypot(cc, ss);
					if( h == 0.0 )
						continue;
					d[j] = 0.0;
					ss = ss / h;
					cc = cc / h;
					if( cc < 0.0 )
					{
						cc = -cc;
						ss = -ss;
						d[j - 1] = -h;
					}
					else
					{
						d[j - 1] = h;
					}
					double xny = ss / (1.0 + cc);
					for( int k = 0; k < n; k++ )
					{
						double t1 = J[k, j - 1];
						double t2 = J[k, j];
						J[k, j - 1] = t1 * cc + t2 * ss;
						J[k, j] = xny * (t1 + J[k, j - 1]) - t2;
					}
				}
				iq++;
				for( int i = 0; i < iq; i++ )
					R[i, iq - 1] = d[i];
				if( Math.Abs(d[iq - 1]) <= 1e-12 * r_norm )
				{
					iq--;
					return false;
				}
				r_norm = Math.Max(r_norm, Math.Abs(d[iq - 1]));
				return true;
			}

			private static void DeleteConstraint(double[,] R, double[,] J, int[] active, double[] u, int n, ref int iq, int qq)
			{
				for( int j = qq; j < iq - 1; j++ )
				{
					active[j] = active[j + 1];
					u[j] = u[j + 1];
					for( int i = 0; i < n; i++ )
						R[i, j] = R[i, j + 1];
				}
				active[iq - 1] = active[iq];
				u[iq - 1] = u[iq];
				active[iq] = 0;
				u[iq] = 0.0;
				for( int j = 0; j < iq; j++ )
					R[j, iq - 1] = 0.0;
				iq--;
				if( iq == 0 )
					return;
				for( int j = qq; j < iq; j++ )
				{
					double cc = R[j, j];
					double ss = R[j + 1, j];
					double h = Hypot(cc, ss);
					if( h == 0.0 )
						continue;
					cc = cc / h;
					ss = ss / h;
					R[j + 1, j] = 0.0;
					if( cc < 0.0 )
					{
						R[j, j] = -h;
						cc = -cc;
						ss = -ss;
					}
					else
					{
						R[j, j] = h;
					}
					double xny = ss / (1.0 + cc);
					for( int k = j + 1; k < iq; k++ )
					{
						double t1 = R[j, k];
						double t2 = R[j + 1, k];
						R[j, k] = t1 * cc + t2 * ss;
						R[j + 1, k] = xny * (t1 + R[j, k]) - t2;
					}
					for( int k = 0; k < n; k++ )
					{
						double t1 = J[k, j];
						double t2 = J[k, j + 1];
						J[k, j] = t1 * cc + t2 * ss;
						J[k, j + 1] = xny * (J[k, j] + t1) - t2;
					}
				}
			}

			private static double Hypot(double a, double b)
			{
				return Math.Sqrt(a * a + b * b);
			}
		}
	}
}
