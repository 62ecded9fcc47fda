/*
 * Stores the report's case title, client name, author name and wealth-and-income flag in the
 * reports row of the document. It also mirrors the three names into HelperCustomReportConfig as
 * custom report variables. The name getters prefer those variables and fall back to the row only
 * when a variable is null, so a variable set elsewhere overrides the document. Opening a new
 * document, or changing the display order, instruments, historical returns or time series date
 * list, clears the stored PRA portfolios through ClearAllPRAPortfolios; the other notifications do
 * nothing.
 */
using System.Xml.XPath;

namespace CyvaNo
{
    public partial class HelperPRA : DocumentObserver
    {
        // instances
        private static HelperPRA m_instance = null;

        private int m_optimization_error_code = 0;

        private static XPathExpression m_get_reports_analysis_config;


        #region MartingaleWealthIncomeAnalysis
        // MartingaleWealthIncomeAnalysis

        public unsafe bool CalculateWealthAndIncomeAnalysis(mwArray* weights, string portfolio_name)
        {
            return false;
        }
        #endregion

        #region "SETTERS AND GETTERS"
        // this method stores the report info in the document
        public bool SetReportsParameters(string case_title, string client_name, string author_name)
        {
            bool ret_value = false;

            Document.ReportsAnalysisRow row = GetReportsAnalysisConfig();
            if (row != null)
            {
                // A null argument leaves its column unchanged, so callers can update one name at a
                // time.
                if (author_name != null)
                {
                    row.m_author_name = author_name;
                }
                if (case_title != null)
                {
                    row.m_case_title = case_title;
                }
                if (client_name != null)
                {
                    row.m_client_name = client_name;
                }

                // After the row is updated the method reports success. The custom report variables
                // that follow are written whether or not a row was found, and they receive null
                // names as given instead of skipping them as the row does.
                ret_value = true;
            }

            // set custom report variables
            HelperCustomReportConfig.Instance().SetCustomReportVariable("Case Title", case_title);
            HelperCustomReportConfig.Instance().SetCustomReportVariable("Client Name", client_name);
            HelperCustomReportConfig.Instance().SetCustomReportVariable("Author Name", author_name);

            return ret_value;
        }

        /// <summary>
        /// Sets the wealth-and-income flag and then the three names. When the row is missing,
        /// neither the row nor the custom report variables are touched, whereas the three-argument
        /// overload still sets the variables.
        /// </summary>
        public bool SetReportsParameters(string case_title, string client_name, string author_name, bool include_wealthincome)
        {
            bool ret_value = false;

            Document.ReportsAnalysisRow row = GetReportsAnalysisConfig();
            if (row != null)
            {
                row.m_include_wealth_and_income_analysis = include_wealthincome;
                ret_value = SetReportsParameters(case_title, client_name, author_name);
            }

            return ret_value;
        }

        /// <summary>
        /// Returns the Case Title custom variable, converted with ToString, when it is not null.
        /// Only when it is null does the row's case title count, and the result is null if neither
        /// has a value. For example, a variable holding one title hides a different title stored in
        /// the row.
        /// </summary>
        public string GetCaseTitle()
        {
            string ret_value = null;

            // first try to find from the overridden variables
            if (HelperCustomReportConfig.Instance().GetCustomReportVariable("Case Title") != null)
            {
                ret_value = HelperCustomReportConfig.Instance().GetCustomReportVariable("Case Title").ToString();
            }

            // if not found, read from the doc
            Document.ReportsAnalysisRow row = GetReportsAnalysisConfig();
            if (row != null && ret_value == null)
            {
                if (!row.Ism_case_titleNull())
                {
                    ret_value = row.m_case_title;
                }
            }

            return ret_value;
        }

        /// <summary>
        /// Same lookup order as GetCaseTitle, using the Author Name variable and the author column.
        /// </summary>
        public string GetAuthorName()
        {
            string ret_value = null;

            // first try to find from the overridden variables
            if (HelperCustomReportConfig.Instance().GetCustomReportVariable("Author Name") != null)
            {
                ret_value = HelperCustomReportConfig.Instance().GetCustomReportVariable("Author Name").ToString();
            }

            // if not found, read from the doc
            Document.ReportsAnalysisRow row = GetReportsAnalysisConfig();
            if (row != null && ret_value == null)
            {
                if (!row.Ism_author_nameNull())
                {
                    ret_value = row.m_author_name;
                }
            }

            return ret_value;
        }

        /// <summary>
        /// Same lookup order as GetCaseTitle, using the Client Name variable and the client column.
        /// </summary>
        public string GetClientName()
        {
            string ret_value = null;

            // first try to find from the overridden variables
            if (HelperCustomReportConfig.Instance().GetCustomReportVariable("Client Name") != null)
            {
                ret_value = HelperCustomReportConfig.Instance().GetCustomReportVariable("Client Name").ToString();
            }

            // if not found, read from the doc
            Document.ReportsAnalysisRow row = GetReportsAnalysisConfig();
            if (row != null && ret_value == null)
            {
                if (!row.Ism_client_nameNull())
                {
                    ret_value = row.m_client_name;
                }
            }

            return ret_value;
        }

        /// <summary>
        /// False when the row is missing or the flag column is null, so the analysis is left out of
        /// reports unless the flag was stored as true.
        /// </summary>
        public bool GetIncludeWealthAndIncomeAnalysisInReport()
        {
            bool ret_value = false;
            Document.ReportsAnalysisRow row = GetReportsAnalysisConfig();
            if (row != null && (!row.Ism_include_wealth_and_income_analysisNull()))
            {
                ret_value = (bool)row.m_include_wealth_and_income_analysis;
            }
            return ret_value;
        }

        #endregion

        /// <summary>
        /// Returns the single shared instance of this helper
        /// </summary>
        public static HelperPRA Instance()
        {
            // Created on the first call; later calls return the same object.
            if (m_instance == null)
            {
                m_instance = new HelperPRA();
            }
            return m_instance;
        }

        // document observer methods
        public override void OnNewDocOpen()
        {
            // A new document drops any PRA portfolios held from the previous one.
            ClearAllPRAPortfolios();
        }

        public override void OnDocClose()
        {
        }

        public override void OnDisplayOrderChange()
        {
            // Display order, instrument, historical return and date list changes clear the
            // portfolios. The expected return, risk, correlation, weight, cost and bound
            // notifications further down leave them in place.
            ClearAllPRAPortfolios();
        }

        public override void OnInstrumentsChange()
        {
            ClearAllPRAPortfolios();
        }

        public override void OnAssetTypeIndicatorChange()
        {
        }

        public override void OnSelectedHistoricalReturnsChange()
        {
            ClearAllPRAPortfolios();
        }

        public override void OnCompleteHistoricalReturnsChange()
        {
            ClearAllPRAPortfolios();
        }

        public override void OnTimeSeriesDateListChange()
        {
            ClearAllPRAPortfolios();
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
