/*
 * Reads and writes the asset-level risk settings of the open case. Portfolio selection and display
 * order are forwarded to HelperPortfolioAnalysis, and time horizon and portfolio value to
 * HelperPortfolioLevelRiskAnalysis. Threshold, delta and the analysis method are read from the row
 * returned by GetAssetLevelRiskAnalysisConfig, with fixed defaults when the row or the column is
 * missing. It derives from DocumentObserver, but every handler is empty, so broadcasts reach it
 * without effect.
 */
using System;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace CyvaNo
{
    public partial class HelperAssetLevelRiskAnalysis : DocumentObserver
    {
        private static HelperAssetLevelRiskAnalysis m_instance = null;
        /// <summary>
        /// The first call builds the single instance; later calls return that same object.
        /// </summary>
        public static HelperAssetLevelRiskAnalysis Instance()
        {
            if (m_instance == null)
                m_instance = new HelperAssetLevelRiskAnalysis();

            return m_instance;
        }

        static XPathExpression m_get_asset_level_risk_analysis_config = null;
        public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio()
        {
            return HelperPortfolioAnalysis.Instance().GetSelectedPortfolio();
        }
        public int GetOptimalPortfolioDisplayOrder()
        {
            return HelperPortfolioAnalysis.Instance().GetOptimalPortfolioDisplayOrder();
        }
        public bool SetOptimalPortfolioDisplayOrder(int display_order)
        {
            return HelperPortfolioAnalysis.Instance().SetOptimalPortfolioDisplayOrder(display_order);
        }
        public bool SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio)
        {
            return HelperPortfolioAnalysis.Instance().SetSelectedPortfolio(portfolio);
        }

        /// <summary>
        /// Yields None unless a row exists and its method column is set to exactly an enum member's
        /// name. The member is then taken by that name's position in Enum.GetNames, which lists
        /// names in order of their values. The result therefore equals the named member when the
        /// values run 0, 1, 2 in order.
        /// </summary>
        public ASSET_LEVEL_RISK_ANALYSIS_TYPE GetAssetLevelRiskAnalysisType()
        {
            Document.AssetLevelRiskAnalysisRow risk_row = GetAssetLevelRiskAnalysisConfig();

            ASSET_LEVEL_RISK_ANALYSIS_TYPE risk_analysis_type = ASSET_LEVEL_RISK_ANALYSIS_TYPE.None;

            if (risk_row != null)
            {
                if (!risk_row.Ism_analysis_methodNull())
                {
                    string stored_method = risk_row.m_analysis_method;

                    if (System.Enum.IsDefined(typeof(ASSET_LEVEL_RISK_ANALYSIS_TYPE), stored_method))
                    {
                        risk_analysis_type = (ASSET_LEVEL_RISK_ANALYSIS_TYPE)(System.Array.IndexOf(System.Enum.GetNames(typeof(ASSET_LEVEL_RISK_ANALYSIS_TYPE)), stored_method));
                    }
                }
            }

            return risk_analysis_type;
        }

        /// <summary>
        /// All four values go into the asset-level row when it exists, but the result comes only
        /// from the portfolio-level setters. With no row, two successful setters still give true,
        /// and if SetTimeHorizon returns false, SetPortfolioValue is never called because
        /// &amp;&amp; stops early.
        /// </summary>
        public bool SetRiskParameters(double horizon, double portfolio_value, double threshold, double delta)
        {
            Document.AssetLevelRiskAnalysisRow asset_level_risk_analysis = GetAssetLevelRiskAnalysisConfig();

            if (asset_level_risk_analysis != null)
            {
                asset_level_risk_analysis.m_time_horizon = horizon;
                asset_level_risk_analysis.m_porfolio_value = portfolio_value;
                asset_level_risk_analysis.m_threshold = threshold;
                asset_level_risk_analysis.m_delta = delta;
            }

            return HelperPortfolioLevelRiskAnalysis.Instance().SetTimeHorizon(horizon) && HelperPortfolioLevelRiskAnalysis.Instance().SetPortfolioValue(portfolio_value);
        }
        /// <summary>
        /// Horizon and portfolio value are read back from the portfolio-level helper, not from this
        /// row, even though SetRiskParameters writes both places.
        /// </summary>
        public double GetTimeHorizonFromDocument()
        {
            return HelperPortfolioLevelRiskAnalysis.Instance().GetTimeHorizonFromDocument();
        }
        public double GetPortfolioValueFromDocument()
        {
            return HelperPortfolioLevelRiskAnalysis.Instance().GetPortfolioValueFromDocument();
        }
        /// <summary>
        /// Falls back to 0.05 when there is no row or m_threshold is null, so a case that never
        /// stored a threshold still reports one.
        /// </summary>
        public double GetThresholdFromDocument()
        {
            Document.AssetLevelRiskAnalysisRow asset_level_risk_analysis = GetAssetLevelRiskAnalysisConfig();

            // Defaults
            double threshold = 0.05;

            if (asset_level_risk_analysis != null)
            {
                if (!asset_level_risk_analysis.Ism_thresholdNull())
                {
                    threshold = asset_level_risk_analysis.m_threshold;
                }
            }

            return threshold;
        }
        /// <summary>
        /// Follows the same pattern as the threshold, with a default of 0.01 for delta.
        /// </summary>
        public double GetDeltaFromDocument()
        {
            Document.AssetLevelRiskAnalysisRow asset_level_risk_analysis = GetAssetLevelRiskAnalysisConfig();

            // Defaults
            double delta = 0.01;

            if (asset_level_risk_analysis != null)
            {
                if (!asset_level_risk_analysis.Ism_deltaNull())
                {
                    delta = asset_level_risk_analysis.m_delta;
                }
            }

            return delta;
        }

        /// <summary>
        /// The caller must pass a valid mwArray pointer from an unsafe context. The current
        /// selection and display order are read at call time and handed with the pointer to
        /// HelperPortfolioAnalysis.
        /// </summary>
        public unsafe bool  GetSelectedPortfolioAsMatrix(mwArray* output)
        {
            return HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix(output, this.GetSelectedPortfolio(), this.GetOptimalPortfolioDisplayOrder());
        }

        #region DocumentObserver Handlers
        /// <summary>
        /// Empty bodies satisfy the abstract handlers. Nothing here reacts to a new case, and the
        /// getters above look up the config row on each call instead of caching it.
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
