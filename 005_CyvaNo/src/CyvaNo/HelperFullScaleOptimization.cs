/*
 * Singleton observer that stores full-scale optimization results in BinaryDocumentMirror. Under
 * FullScale, optimal-portfolio slot 1 takes the all-weights optimum and slot 2 the mean-variance
 * optimum. Each slot gets its weights, utility and utility parameters, written through pointers to
 * the mirror's row structs. ThreadProc gives a worker thread an entry point that runs ExecuteFSO
 * on the shared instance. The parameter getters return the protected fields as they stand, and the
 * document notifications are left empty.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace CyvaNo
{
	public partial class HelperFullScaleOptimization : DocumentObserver
	{
		protected int m_utility_type;
		protected int m_utility_periodicity;
		protected double m_gamma1;
		protected double m_gamma2;
		protected double m_theta;
		protected double m_A;
		protected double m_B;
		protected double m_lambda1;
		protected double m_lambda2;
		private static HelperFullScaleOptimization m_instance;
		private static Thread oThread = null;

		/// <summary>
		/// Private, so Instance is the only way to get the object; it passes LOW priority to the
		/// DocumentObserver base.
		/// </summary>
		private HelperFullScaleOptimization() : base(DocumentObserver.OBSERVER_PRIORITY.LOW)
		{
		}
		public static HelperFullScaleOptimization Instance()
		{
			if (m_instance == null)
			{
				m_instance = new HelperFullScaleOptimization();
			}
			return m_instance;
		}
		public bool CancelOptimize()
		{
			return true;
		}
		/// <summary>
		/// Static and without arguments, so it fits a ThreadStart delegate; it always works on the
		/// singleton.
		/// </summary>
		public static void ThreadProc()
		{
			Instance().ExecuteFSO();
		}
		public unsafe bool WriteFSOWeightsToBinDoc(mwArray* fso_optimal)
		{
			// Slot 1 of the FullScale optimal weights holds the full-scale optimum; the
			// mean-variance weights go to slot 2.
			BinaryDocumentMirror.Instance().SetOptimalWeights(fso_optimal, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			return true;
		}
		public unsafe bool WriteFSOUtilityToBinDoc(double fso_utility)
		{

			// The returned pointer is cast to the row struct, and the utility is written straight
			// into the mirror's storage for slot 1.
			BinaryDocumentMirror.OptimalPortfolioRowStruct* ops_target = (BinaryDocumentMirror.OptimalPortfolioRowStruct*)
				BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			ops_target->m_utility = fso_utility;

			return true;
		}
		public unsafe bool WriteFSOMVWeightsToBinDoc(mwArray* mv_optimal)
		{
			BinaryDocumentMirror.Instance().SetOptimalWeights(mv_optimal, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			return true;
		}
		public unsafe bool WriteFSOMVUtilityToBinDoc(double mv_utility)
		{
			
			// Same direct write as above, for the mean-variance row in slot 2.
			BinaryDocumentMirror.OptimalPortfolioRowStruct* ops_target = (BinaryDocumentMirror.OptimalPortfolioRowStruct*)
				BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			ops_target->m_utility = mv_utility;
			
			return true;
		}
		public unsafe bool WriteMVORiskAversionToBinDoc(double risk_aversion)
		{
			// Risk aversion is stored only on the mean-variance row, slot 2.
			BinaryDocumentMirror.OptimalPortfolioRowStruct* ops_target = (BinaryDocumentMirror.OptimalPortfolioRowStruct*)
				BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			ops_target->m_risk_aversion_coefficient = risk_aversion;

			return true;
		}
		public unsafe bool WriteFSOParamsToBinDoc(int utility_type, int utility_periodicity, double gamma1, double gamma2, double theta, double A, double B, double lambda1, double lambda2)
		{
			bool return_value = false;
			BinaryDocumentMirror.OptimalPortfolioRowStruct* ops_target_allweights = 
				(BinaryDocumentMirror.OptimalPortfolioRowStruct*)BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			BinaryDocumentMirror.OptimalPortfolioRowStruct* ops_target_mvweights = 
				(BinaryDocumentMirror.OptimalPortfolioRowStruct*)BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			// Nothing is written unless slot 1 exists. The mean-variance row then gets the same
			// utility type, periodicity, gammas, theta, A and B, but lambda1 and lambda2 go to
			// slot 1 only. The result reflects slot 1 alone.
			if (ops_target_allweights != null)
			{
				ops_target_allweights->m_utility_type = utility_type;
				ops_target_allweights->m_utility_periodicity = utility_periodicity;
				ops_target_allweights->m_gamma1 = gamma1;
				ops_target_allweights->m_gamma2 = gamma2;
				ops_target_allweights->m_theta = theta;
				ops_target_allweights->m_A = A;
				ops_target_allweights->m_B = B;
				ops_target_allweights->m_lambda1 = lambda1;
				ops_target_allweights->m_lambda2 = lambda2;
				return_value = true;

				// Mean-Variance variables as well
				if (ops_target_mvweights != null)
				{
					ops_target_mvweights->m_utility_type = utility_type;
					ops_target_mvweights->m_utility_periodicity = utility_periodicity;
					ops_target_mvweights->m_gamma1 = gamma1;
					ops_target_mvweights->m_gamma2 = gamma2;
					ops_target_mvweights->m_theta = theta;
					ops_target_mvweights->m_A = A;
					ops_target_mvweights->m_B = B;
					return_value = true;
				}
			}
			return return_value;
		}
		public bool WriteOptimalPortfolioToDocument()
		{
			return true;
		}
		public double CalculateRelativeUtility(double current_util, double benchmark_util)
		{
			double geomean = double.NaN;
			try
			{
				// Relative utility is the plain difference; for example, 0.08 against 0.05 gives
				// 0.03.
				geomean = current_util - benchmark_util;
			}
			catch (System.Exception)
			{
			}
			return geomean;
		}
		public int GetUtilityType()
		{
			return m_utility_type;
		}
		public int GetUtilityPeriodicity()
		{
			return m_utility_periodicity;
		}
		public double GetGamma1()
		{
			return m_gamma1;
		}
		public double GetGamma2()
		{
			return m_gamma2;
		}
		public double GetTheta()
		{
			return m_theta;
		}
		public double Get_A()
		{
			return m_A;
		}
		public double Get_B()
		{
			return m_B;
		}
		public double Get_lambda1()
		{
			return m_lambda1;
		}
		public double Get_lambda2()
		{
			return m_lambda2;
		}


		// observer overrides
		public override void OnNewDocOpen()
		{
		}
		public override void OnDocClose()
		{
		}
		public override void OnDisplayOrderChange()
		{
		}
		public override void OnInstrumentsChange()
		{
		}
		public override void OnAssetTypeIndicatorChange()
		{
		}
		public override void OnSelectedHistoricalReturnsChange()
		{
		}
		public override void OnCompleteHistoricalReturnsChange()
		{
		}
		public override void OnTimeSeriesDateListChange()
		{
		}
		public override void OnExpectedReturnsChange()
		{
		}
		public override void OnExpectedRisksChange()
		{
		}
		public override void OnCorrelationChange()
		{
		}
		public override void OnCurrentWeightsChange()
		{
		}
		public override void OnBenchmark1WeightsChange()
		{
		}
		public override void OnBenchmark2WeightsChange()
		{
		}
		public override void OnTransactionCostsChange()
		{
		}
		public override void OnMaxWeightsChange()
		{
		}
		public override void OnMinWeightsChange()
		{
		}
	} // end of HelperFullScaleOptimization
} // end of namespace CyvaNo
