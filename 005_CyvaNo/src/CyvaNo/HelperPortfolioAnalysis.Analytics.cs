using System;
using System.Collections;
using System.Data;
using MathNet.Numerics.LinearAlgebra;

namespace CyvaNo
{
	public partial class HelperPortfolioAnalysis
	{
		// Analytics of every portfolio, keyed by MatrixKey(type, display order), filled by
		// RecalculateAllPortfolioAnalytics.
		private Hashtable m_hsh_portfolio_analytics = new Hashtable();

		protected HelperPortfolioAnalysis()
		{
			m_hsh_portfolio_selections_display_name = new Hashtable();
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None] = "";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current] = "Current";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1] = "Benchmark 1";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2] = "Benchmark 2";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal] = "Optimal";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative] = "Optimal Alternative";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale] = "Full-Scale Optimal";
			m_hsh_portfolio_selections_display_name[PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance] = "Mean-Variance Optimal";
		}

		// A case holds one portfolio analysis configuration.
		public Document.PortfolioAnalysisRow GetPortfolioAnalysisConfig()
		{
			Document doc = DocumentManager.Instance();
			DataRow[] rows = (doc == null || doc.Tables["PortfolioAnalysis"] == null) ? new DataRow[0] : doc.Tables["PortfolioAnalysis"].Select();
			return (rows.Length > 0) ? (Document.PortfolioAnalysisRow)rows[0] : null;
		}

		// Stores the selection by name, as GetSelectedPortfolio reads it.
		public Boolean SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type)
		{
			Document.PortfolioAnalysisRow portfolio_analysis_config = GetPortfolioAnalysisConfig();
			if( portfolio_analysis_config == null )
				return false;
			portfolio_analysis_config.m_selected_porfolio = type.ToString();
			return true;
		}

		/// <summary>
		/// Expected return w'mu and risk sqrt(w'Sigma w) of the weights, and the return and risk
		/// relative to benchmark 1 and 2 (w'mu - b'mu and the tracking error sqrt((w-b)'Sigma(w-b))).
		/// mu is the mirror's active expected return vector; Sigma = diag(s) C diag(s) from the
		/// standard deviations s and correlations C of the risk estimation type given. All in the
		/// units and periodicity of the estimates. A missing benchmark leaves its two values NaN.
		/// </summary>
		unsafe public Boolean CalculatePortfolioAnalytics(PortfolioAnalytics* output, mwArray* weights, RISK_ESTIMATION_TYPES risk_type)
		{
			output->m_calculated = 0;
			double[] w = ReadVector(weights);
			double[] mu = ReadMirrorVector(0, risk_type);
			double[] sigma = ReadMirrorVector(1, risk_type);
			BinaryDocumentMirror.RiskEstimationRowStruct* risk_row = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix(risk_type);
			double[] corr = (risk_row == null) ? null : ReadVector(&risk_row->m_corr);
			int n = (w == null) ? 0 : w.Length;
			if( n == 0 || mu == null || sigma == null || corr == null || mu.Length != n || sigma.Length != n || corr.Length != n * n )
				return false;

			Matrix<double> cov = Matrix<double>.Build.Dense(n, n, corr);
			for( int i = 0; i < n; i++ )
				for( int j = 0; j < n; j++ )
					cov[i, j] *= sigma[i] * sigma[j];
			Vector<double> vw = Vector<double>.Build.Dense(w);
			Vector<double> vmu = Vector<double>.Build.Dense(mu);

			output->m_return = vw * vmu;
			output->m_risk = Math.Sqrt(Math.Max(0.0, vw * (cov * vw)));
			output->m_relative_return = output->m_relative_risk = double.NaN;
			output->m_relative_return2 = output->m_relative_risk2 = double.NaN;

			mwArray bench = new mwArray();
			bench.m_pr = Library.NativeMethods.mclGetEmptyArray();
			for( int k = 1; k <= 2; k++ )
			{
				bool has = (k == 1) ? BinaryDocumentMirror.Instance().GetActiveBenchmark1WeightsMatrix(&bench) : BinaryDocumentMirror.Instance().GetActiveBenchmark2WeightsMatrix(&bench);
				double[] b = has ? ReadVector(&bench) : null;
				if( b == null || b.Length != n )
					continue;
				Vector<double> active = vw - Vector<double>.Build.Dense(b);
				double rel_return = active * vmu;
				double rel_risk = Math.Sqrt(Math.Max(0.0, active * (cov * active)));
				if( k == 1 ) { output->m_relative_return = rel_return; output->m_relative_risk = rel_risk; }
				else { output->m_relative_return2 = rel_return; output->m_relative_risk2 = rel_risk; }
			}
			Library.NativeMethods.ref_count_obj_release(bench.m_pr);
			output->m_calculated = 1;
			return true;
		}

		/// <summary>
		/// Analytics of the current and benchmark portfolios, the optimal one, its ten alternatives
		/// (display orders 1 to 10) and the two full-scale portfolios, for the forms to show.
		/// </summary>
		unsafe public void RecalculateAllPortfolioAnalytics()
		{
			m_hsh_portfolio_analytics.Clear();
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] types = new PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO[] {
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal,
				PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance };
			mwArray weights = new mwArray();
			weights.m_pr = Library.NativeMethods.mclGetEmptyArray();
			foreach( PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type in types )
				StoreAnalytics(&weights, type, 0);
			for( int order = 1; order <= 10; order++ )
				StoreAnalytics(&weights, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative, order);
			Library.NativeMethods.ref_count_obj_release(weights.m_pr);
		}

		// The analytics RecalculateAllPortfolioAnalytics found for a portfolio; false if none.
		unsafe public Boolean GetPortfolioAnalytics(PortfolioAnalytics* output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, Int32 display_order)
		{
			object found = m_hsh_portfolio_analytics[AnalyticsKey(type, display_order)];
			if( found == null )
				return false;
			*output = (PortfolioAnalytics)found;
			return true;
		}

		unsafe private void StoreAnalytics(mwArray* weights, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, Int32 display_order)
		{
			PortfolioAnalytics analytics = new PortfolioAnalytics();
			if( GetSelectedPortfolioAsMatrix(weights, type, display_order) && CalculatePortfolioAnalytics(&analytics, weights) )
				m_hsh_portfolio_analytics[AnalyticsKey(type, display_order)] = analytics;
		}

		private static long AnalyticsKey(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, Int32 display_order)
		{
			return ((long)type << 32) + (type == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative ? display_order : 0);
		}

		// which 0: the active expected returns; 1: the standard deviations of the risk type.
		unsafe private static double[] ReadMirrorVector(int which, RISK_ESTIMATION_TYPES risk_type)
		{
			mwArray m = new mwArray();
			m.m_pr = Library.NativeMethods.mclGetEmptyArray();
			bool ok = (which == 0) ? BinaryDocumentMirror.Instance().GetActiveReturnMatrix(&m) : BinaryDocumentMirror.Instance().GetRiskEstimationRowMatrix(&m, risk_type);
			double[] values = ok ? ReadVector(&m) : null;
			Library.NativeMethods.ref_count_obj_release(m.m_pr);
			return values;
		}

		/// <summary>
		/// The values of a matrix in column order, or null when it is empty.
		/// </summary>
		unsafe internal static double[] ReadVector(mwArray* matrix)
		{
			if( matrix == null || Library.NativeMethods.array_ref_is_empty(matrix->m_pr) )
				return null;
			int dims = Library.NativeMethods.array_ref_get_dimensions(matrix->m_pr);
			double* rc = stackalloc double[2];
			Library.NativeMethods.array_ref_get_numeric_mxDouble(dims, rc, 2);
			Library.NativeMethods.ref_count_obj_release(dims);
			double[] values = new double[(int)rc[0] * (int)rc[1]];
			fixed( double* p = values )
				Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, values.Length);
			return values;
		}
	}
}
