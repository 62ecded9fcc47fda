using System;
using System.Xml.XPath;
using System.Reflection;

namespace CyvaNo
{
    public partial class HelperHigherMoments : DocumentObserver
    {
        /// <summary>
        /// Values exposed read-only through GetUtilityType, GetGamma1, GetGamma2, GetTheta, Get_A
        /// and Get_B; each starts at zero and is protected, so derived classes can reach it.
        /// </summary>
        protected int m_utility_type = 0;
        protected double m_gamma1 = 0;
        protected double m_gamma2 = 0;
        protected double m_theta = 0;
        protected double m_A = 0;
        protected double m_B = 0;

        private static HelperHigherMoments m_instance = null;

        private static XPathExpression m_get_higher_moment_portfolio_analysis_config;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call,
        /// so all callers share one set of fields.
        /// </summary>
        public static HelperHigherMoments Instance()
        {
            if (m_instance == null)
            {
                m_instance = new HelperHigherMoments();
            }
            return m_instance;
        }

        /// <summary>
        /// Reads the portfolio choice stored as text and maps it to the enum member whose name sits
        /// at the same position in Enum.GetNames. The name must match a member exactly, since
        /// Enum.IsDefined compares strings case-sensitively. A missing row, a null column or an
        /// unknown name all give None.
        /// </summary>
        public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio()
        {
            PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO ret_value = PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null && (!row.Ism_selected_portfolioNull()))
            {
                string str = (string)row.m_selected_portfolio;
                if (System.Enum.IsDefined(typeof(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO), str))
                {
                    ret_value = (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)Array.IndexOf(System.Enum.GetNames(typeof(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)), str);
                }
            }
            return ret_value;
        }

        /// <summary>
        /// Returns the stored display order, or 0 when the row is missing or the column is null.
        /// Because 0 is below the 1 that the OptimalAlternative case needs, that case then fetches
        /// nothing.
        /// </summary>
        public int GetOptimalPortfolioDisplayOrder()
        {
            int ret_value = 0;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null && (!row.Ism_display_orderNull()))
            {
                ret_value = (int)row.m_display_order;
            }
            return ret_value;
        }

        /// <summary>
        /// Writes the display order into the row without any range check; the result is false only
        /// when there is no row.
        /// </summary>
        public bool SetOptimalPortfolioDisplayOrder(int display_order)
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null)
            {
                row.m_display_order = display_order;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Fills output with the weights of the chosen portfolio. Current and benchmark weights
        /// come from BinaryDocumentMirror; the optimization results come from
        /// HelperOptimization.GetOptimalPortfolio with a source type and an index. Optimal and
        /// FullScale pass index 1, FullScaleMeanVariance passes FullScale with index 2, and only
        /// OptimalAlternative passes display_order through. None, or any value without a case,
        /// returns false without a fetch.
        /// </summary>
        public unsafe bool GetSelectedPortfolioAsMatrix(mwArray* output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, int display_order)
        {
            bool ret_value = false;
            switch (type)
            {
                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
                    ret_value = BinaryDocumentMirror.Instance().GetActiveCurrentWeightsMatrix(output);
                    break;

                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
                    ret_value = BinaryDocumentMirror.Instance().GetActiveBenchmark1WeightsMatrix(output);
                    break;

                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
                    ret_value = BinaryDocumentMirror.Instance().GetActiveBenchmark2WeightsMatrix(output);
                    break;

                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:
                    ret_value = HelperOptimization.Instance().GetOptimalPortfolio(output, OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
                    break;

                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
                    // Increment results are looked up by display order; for example, display_order
                    // 3 asks for the Increment result at index 3. A value of 0, which
                    // GetOptimalPortfolioDisplayOrder returns for a null column, skips the call,
                    // and the method returns false.
                    if (display_order >= 1)
                    {
                        ret_value = HelperOptimization.Instance().GetOptimalPortfolio(output, OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, display_order);
                    }
                    else
                    {
                        // this should never happen
                    }
                    break;

                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale:
                    ret_value = HelperOptimization.Instance().GetOptimalPortfolio(output, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
                    break;

                case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance:
                    ret_value = HelperOptimization.Instance().GetOptimalPortfolio(output, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
                    break;
            }

            return ret_value;
        }

        /// <summary>
        /// Uses the portfolio type and display order currently stored in the document; each getter
        /// fetches the row separately.
        /// </summary>
        public unsafe bool GetSelectedPortfolioAsMatrix(mwArray *output)
        {
            return GetSelectedPortfolioAsMatrix( output, GetSelectedPortfolio(), GetOptimalPortfolioDisplayOrder() );
        }

        /// <summary>
        /// Maps the stored analysis method name to PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE the same way
        /// GetSelectedPortfolio does, by position in the enum's name list, and falls back to None.
        /// </summary>
        public PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE GetHigherMomentPortfolioRiskAnalysisType()
        {
            PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE ret_value = PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.None;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null && (!row.Ism_analysis_methodNull()))
            {
                string str = (string)row.m_analysis_method;
                if (System.Enum.IsDefined(typeof(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE), str))
                {
                    ret_value = (PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE)Array.IndexOf(System.Enum.GetNames(typeof(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE)), str);
                }
            }
            return ret_value;
        }

        /// <summary>
        /// Overwrites all five analysis parameters in the row at once. The mirror struct is not
        /// touched, so the two copies differ until LoadParametersFromDocument runs.
        /// </summary>
        public bool SetParametersToDocument(double portfolio_value, double var_threshold, double threshold, int utility_periodicity, int bin_count)
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null)
            {
                row.m_portfolio_value = portfolio_value;
                row.m_var_threshold = var_threshold;
                row.m_threshold = threshold;
                row.m_utility_periodicity = utility_periodicity;
                row.m_bin_count = bin_count;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Writes the same five values into the mirror struct through its pointer. The document row
        /// keeps its old values until SaveParametersToDocument copies them across, as OnDocClose
        /// does.
        /// </summary>
        public unsafe bool SetParametersToBinDoc(double portfolio_value, double var_threshold, double threshold, int utility_periodicity, int bin_count)
        {
            bool ret_value = false;
            BinaryDocumentMirror.HigherMomentsAnalysisRowStruct* ptr = BinaryDocumentMirror.Instance().GetHigherMomentsAnalysisRowStruct();
            if (ptr != null)
            {
                ptr->m_portfolio_value = portfolio_value;
                ptr->m_var_threshold = var_threshold;
                ptr->m_threshold = threshold;
                ptr->m_utility_periodicity = utility_periodicity;
                ptr->m_bin_count = bin_count;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Copies the row into the struct field by field. A null column is skipped, so the struct
        /// keeps what it already held for that field instead of being reset. The result is true
        /// whenever both the row and the struct exist, even if every column was null; if either is
        /// missing, nothing is copied and the result is false.
        /// </summary>
        public unsafe bool LoadParametersFromDocument()
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            BinaryDocumentMirror.HigherMomentsAnalysisRowStruct* ptr = BinaryDocumentMirror.Instance().GetHigherMomentsAnalysisRowStruct();
            if (row != null && ptr != null)
            {
                if (!row.Ism_bin_countNull())
                {
                    ptr->m_bin_count = (int)row.m_bin_count;
                }
                if (!row.Ism_portfolio_valueNull())
                {
                    ptr->m_portfolio_value = (double)row.m_portfolio_value;
                }
                if (!row.Ism_thresholdNull())
                {
                    ptr->m_threshold = (double)row.m_threshold;
                }
                if (!row.Ism_utility_periodicityNull())
                {
                    ptr->m_utility_periodicity = (int)row.m_utility_periodicity;
                }
                if (!row.Ism_var_thresholdNull())
                {
                    ptr->m_var_threshold = (double)row.m_var_threshold;
                }
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Pushes all five struct values back into the row through SetParametersToDocument, so the
        /// result is false when either the struct or the row is missing.
        /// </summary>
        public unsafe bool SaveParametersToDocument()
        {
            bool ret_value = false;
            BinaryDocumentMirror.HigherMomentsAnalysisRowStruct* ptr = BinaryDocumentMirror.Instance().GetHigherMomentsAnalysisRowStruct();
            if (ptr != null)
            {
                ret_value = this.SetParametersToDocument((double)ptr->m_portfolio_value, (double)ptr->m_var_threshold, (double)ptr->m_threshold, (int)ptr->m_utility_periodicity, (int)ptr->m_bin_count);
            }
            return ret_value;
        }

        /// <summary>
        /// Sets bin count and utility periodicity in data document
        /// </summary>
        /// <param name="bin_count">Bin count</param>
        /// <param name="utility_periodicity">Utility periodicity</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool SetHistogramParametersToDocument(int bin_count, int utility_periodicity)
        {
            // The && stops at the first failure: when the bin count cannot be written, the
            // periodicity write is not attempted. Each call fetches the row on its own, so true
            // means both writes landed.
            return (this.SetHistogramBinCountToDocument(bin_count) && this.SetHistogramUtilityPeriodicityToDocument(utility_periodicity));
        }

        /// <summary>
        /// Sets bin count in data document
        /// </summary>
        /// <param name="bin_count">Bin count</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool SetHistogramBinCountToDocument(int bin_count)
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null)
            {
                row.m_bin_count = bin_count;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Sets utility periodicity in data document
        /// </summary>
        /// <param name="utility_periodicity">Utility periodicity</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool SetHistogramUtilityPeriodicityToDocument(int utility_periodicity)
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            if (row != null)
            {
                row.m_utility_periodicity = utility_periodicity;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Gets bin count from data document
        /// </summary>
        /// <param name="bin_count">Bin count</param>
        /// <returns>true if successful, false otherwise</returns>
        public unsafe bool GetHistogramBinCountFromDocument(int* bin_count)
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            // The caller must pass a valid pointer. It is written only when the row has a non-null
            // bin count, so on a false result the caller's variable keeps its previous value.
            if (row != null && (!row.Ism_bin_countNull()))
            {
                *bin_count = (int)row.m_bin_count;
                ret_value = true;
            }
            return ret_value;
        }

        /// <summary>
        /// Gets utility periodicity from data document
        /// </summary>
        /// <param name="utility_periodicity">Utility periodicity</param>
        /// <returns>true if successful, false otherwise</returns>
        public unsafe bool GetHistogramUtilityPeriodicityFromDocument(int* utility_periodicity)
        {
            bool ret_value = false;
            Document.HigherMomentPortfolioAnalysisRow row = GetHigherMomentPortfolioAnalysisConfig();
            // Same contract as the bin count getter: the target is written only on success and
            // otherwise left untouched.
            if (row != null && (!row.Ism_utility_periodicityNull()))
            {
                *utility_periodicity = (int)row.m_utility_periodicity;
                ret_value = true;
            }
            return ret_value;
        }

        public int GetUtilityType()
        {
            return this.m_utility_type;
        }

        public double GetGamma1()
        {
            return this.m_gamma1;
        }

        public double GetGamma2()
        {
            return this.m_gamma2;
        }

        public double GetTheta()
        {
            return this.m_theta;
        }

        public double Get_A()
        {
            return this.m_A;
        }

        public double Get_B()
        {
            return this.m_B;
        }

        /// <summary>
        /// Loads the stored parameters into the mirror struct as soon as a document opens, so code
        /// reading the struct sees that document's values.
        /// </summary>
        public override void OnNewDocOpen()
        {
            LoadParametersFromDocument();
        }

        /// <summary>
        /// Writes the struct's working values back into the row before the document goes away.
        /// </summary>
        public override void OnDocClose()
        {
            SaveParametersToDocument();
        }

        /// <summary>
        /// Only opening and closing a document affect this helper; this notification and all the
        /// ones after it are ignored.
        /// </summary>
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

    }
}
