/*
 * Creates one shared performance-metrics observer at medium priority. Every document notification
 * it receives goes to an empty method, so opening, closing or changing a document leaves it
 * unchanged.
 */
using System.Xml.XPath;

namespace CyvaNo
{
    public partial class HelperInvestmentPerformanceMetrics : DocumentObserver
    {
        private static HelperInvestmentPerformanceMetrics m_instance = null;

        /// <summary>
        /// Private, so Instance is the only way to create the object; the base constructor receives
        /// OBSERVER_PRIORITY.MEDIUM.
        /// </summary>
        private HelperInvestmentPerformanceMetrics()
            : base(OBSERVER_PRIORITY.MEDIUM)
        {
        }

        /// <summary>
        /// Builds the instance on first use and returns the same one on every later call.
        /// </summary>
        public static HelperInvestmentPerformanceMetrics Instance()
        {
            if (m_instance == null)
            {
                m_instance = new HelperInvestmentPerformanceMetrics();
            }
            return m_instance;
        }

        #region DocumentObserver methods

        /// <summary>
        /// All notifications in this region are accepted and ignored.
        /// </summary>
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

        #endregion
    }
}
