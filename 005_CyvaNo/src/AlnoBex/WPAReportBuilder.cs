/*
 * Builds a composite report from section reports and runs it on a worker thread while a status
 * form is shown. Each public Gen method stores a build delegate in a field, and GenCombinedReport
 * also stores its inputs there. GenerateReport then wraps GenerateReportThread in a new Thread and
 * passes it to the status form. On that thread the delegate creates a root report, lets the
 * flow-control manager prepare each section, attaches each section with AddSubReport and stores
 * the root in m_generated_report. GenerateReportThread then runs OnReportStart, OnDataInitialize
 * and RunFlexCelReport on the root, and the public method returns whatever m_generated_report
 * holds.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using WPAReports;

namespace AlnoBex
{
	/// <summary>
	/// Holds per-build state in instance fields that the worker thread reads and writes, so one
	/// instance should run one build at a time; a second Gen call replaces the delegate and the
	/// inputs the first build may still be reading.
	/// </summary>
	public class WPAReportBuilder
	{
		/// <summary>
		/// Codes that GenCombinedReportThread looks for in m_list. Values with no constant here (6,
		/// 7 and 10) match no block, so a list holding them adds nothing for those entries.
		/// </summary>
		private const int RPTCOMB_PORTFOLIO_DEFINITION = 0;
		private const int RPTCOMB_EFFECTIVE_TAX_RATES = 1;
		private const int RPTCOMB_EXPECTED_RISK = 2;
		private const int RPTCOMB_EXPECTED_CORRELATIONS = 3;
		private const int RPTCOMB_EXPECTED_RETURNS = 4;
		private const int RPTCOMB_OPTIMIZATION_CONFIG = 5;
		private const int RPTCOMB_SUMMARY_OF_PORTFOLIOS = 8;
		private const int RPTCOMB_RELATIVE_ALLOCATIONS = 9;
		private const int RPTCOMB_PORTFOLIO_HIGHER_MOMENTS = 11;
		private const int RPTCOMB_DISTRIBUTION_METRICS = 12;
		private const int RPTCOMB_VALUE_AT_RISK = 13;
		private const int RPTCOMB_PROBABILITY_OF_LOSS = 14;
		private const int RPTCOMB_JOINT_PROBABILITY_OF_LOSS = 15;
		private const int RPTCOMB_RISK_BUDGETS = 16;
		private const int RPTCOMB_CONTINUOUS_RISK_BUDGETS = 17;
		private const int RPTCOMB_VAR_SENSITIVITIES = 18;
		private const int RPTCOMB_CASH_FLOWS = 19;
		private const int RPTCOMB_DISTR_WEALTH = 20;
		private const int RPTCOMB_PROB_WEALTH = 21;
		private const int RPTCOMB_POT_WEALTH = 22;
		private const int RPTCOMB_DISTR_INCOME = 23;
		private const int RPTCOMB_PROB_INCOME = 24;
		private const int RPTCOMB_POT_INCOME = 25;
		private const int RPTCOMB_EXPECTED_TURBULENT_RISK = 26;

		/// <summary>
		/// Build step chosen by the public Gen method and invoked by GenerateReportThread. While it
		/// is null, GenerateReport does nothing and leaves the previous m_generated_report in
		/// place.
		/// </summary>
		private ReportGenFunction m_report_gen_function;
		/// <summary>
		/// Section codes for the combined report. The codes are tested with ArrayList.Contains,
		/// which compares with Equals, so entries must be boxed int values: a boxed long 3L does
		/// not equal the int constant 3 and selects nothing.
		/// </summary>
		private System.Collections.ArrayList m_list;
        /// <summary>
        /// Version, case title and author name passed to GenCombinedReport and kept for the life of
        /// this instance.
        /// </summary>
        private string m_wpaversion;
        private string m_casetitle;
        private string m_authorname;

		/// <summary>
		/// Selects the status call: true uses ShowStatusTimer and false uses ShowStatus.
		/// GenPRAReport and GenWFPCustomReport force it to true, while GenCombinedReport keeps
		/// whatever the constructor set.
		/// </summary>
		private bool m_is_timer;
		/// <summary>
		/// Number of sections added by the combined build blocks that increment it. It is reset to
		/// zero at the start of each combined build, and the cash-flow, wealth and income blocks
		/// leave it unchanged.
		/// </summary>
		private int m_combined_total;
		/// <summary>
		/// Root report produced by the last build. It is cleared before each run and set only when
		/// a build delegate completes. A run that throws leaves it null.
		/// </summary>
		private WPAReportsBaseClass m_generated_report;
				
		/// <summary>
		/// The U1 marshalling makes interop callers pass the flag as a single byte. The flag only
		/// matters for GenCombinedReport, because the other two Gen methods overwrite it with true.
		/// </summary>
		public WPAReportBuilder([MarshalAs(UnmanagedType.U1)] bool is_timer)
		{
			this.m_is_timer = is_timer;
		}

		/// <summary>
		/// Defaults to the plain ShowStatus call.
		/// </summary>
		public WPAReportBuilder()
		{
			m_is_timer = false;
		}

		/// <summary>
		/// Builds the fixed-layout report whose sections are chosen in GenPRAReportThread, always
		/// behind the timer status. It returns null if the build threw.
		/// </summary>
		public WPAReportsBaseClass GenPRAReport()
		{
			// Forces the timer variant whatever the constructor chose, so this flag persists for
			// any later GenCombinedReport call on the same instance.
			m_is_timer = true;
			m_report_gen_function = new ReportGenFunction(this.GenPRAReportThread);
			GenerateReport();
			return m_generated_report;
		}

		/// <summary>
		/// Builds a report whose sections and their order come from the custom report
		/// configuration; see GenWFPCustomReportThread.
		/// </summary>
		public WPAReportsBaseClass GenWFPCustomReport()
		{
			m_is_timer = true;
			m_report_gen_function = new ReportGenFunction(this.GenWFPCustomReportThread);
			GenerateReport();
			return m_generated_report;
		}

        /// <summary>
        /// Builds a report from the section codes in list, which must be non-null. A null list
        /// raises inside the worker thread, where GenerateReportThread catches it and the method
        /// returns null. The other three arguments are stored on fields before the build starts.
        /// </summary>
        public WPAReportsBaseClass GenCombinedReport(System.Collections.ArrayList list, string authorname, string casetitle, string wpaversion)
		{
			m_list = list;
            m_authorname = authorname;
            m_casetitle = casetitle;
            m_wpaversion = wpaversion;

            // The fields above must be set before this point, because the build delegate reads
            // m_list on the worker thread.
            m_report_gen_function = new ReportGenFunction(this.GenCombinedReportThread);
			GenerateReport();
			return m_generated_report;
		}

		/////////////////////////
		///Private
		/////////////////////////
		private void GenerateReport()
		{
			// Without a delegate no thread is created and no status is shown. The caller then gets
			// the old m_generated_report back.
			if(m_report_gen_function != null)
			{
				// Cleared before the thread starts, so the caller sees null unless the delegate
				// reaches its final assignment.
				m_generated_report = null;
				CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER current_form = CyvaNo.FormFlowControlManager.Instance().GetCurrentForm();
				
				// The thread is created here but not started. It is handed to the status form, and
				// the Gen methods read m_generated_report as soon as this method returns. They
				// therefore get the built report only if the status call has run the thread to
				// completion before returning.
				Thread thr_generate = new Thread(new ThreadStart(GenerateReportThread));
				thr_generate.Priority = ThreadPriority.Normal;

				// Both branches pass the same thread and differ only in the status call and its
				// message.
				if(m_is_timer)
				{
					VelroRia.FormStatus.Instance().ShowStatusTimer(thr_generate, "Generating report... Please wait...");
				}
				else
				{
					VelroRia.FormStatus.Instance().ShowStatus(thr_generate, "Generating report...");
				}
			}
		}

		/// <summary>
		/// Thread body. It runs the chosen build delegate, then the three report stages in order,
		/// and closes the status form on both the success path and the exception path.
		/// </summary>
		private void GenerateReportThread()
		{
			// A single try covers the build and all three stages, so a failure in any section's
			// preparation aborts the whole report.
			try
			{
				// Ready the report first.
				m_report_gen_function();

				// Begin assembly of the report.
				if(m_generated_report != null)
				{
					// The stages run only on a root that the delegate assigned. Each is called
					// once on the root, after every section has been attached, so sections added
					// later would miss them.
					m_generated_report.OnReportStart();

					// Then call after all sub reports are completed
					m_generated_report.OnDataInitialize();

					// Then call all.
					m_generated_report.RunFlexCelReport();
				}
			}
			catch(Exception ex)
			{
				// The stack trace goes in as the message text and the exception message as the
				// caption. The report is then dropped so the caller receives null.
				MessageBox.Show(ex.StackTrace, ex.Message);
				m_generated_report = null;
				VelroRia.FormStatus.Instance().CloseStatus();
				return;
			}

			// Reached only when no exception occurred; the catch path closes the status itself
			// before returning.
			VelroRia.FormStatus.Instance().CloseStatus();
		}

		/// <summary>
		/// Builds the PRA assembled report.
		/// </summary>
		private void GenPRAReportThread()
		{
			// License checks read once per build. The first decides both the risk-budgets section
			// and, together with the second, whether the wealth and income sections can appear.
			bool wfp_has_specialized_license = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.ZENRIFEN_FINANCIAL_PLANNER);
			bool wgs_okay = WPALicenseManager.QueryFeatureOKToUse(WPALicenseManager.WPA_LICENSE_FEATURES_MAPPING.WEALTH_AND_INCOME_ANALYSIS);

			// Start
			FlxRptPRAReport root_report = new FlxRptPRAReport();
			// Every section follows the same pattern: create it, let the flow-control manager
			// prepare it under a form identifier, then attach it to the root. The attach order is
			// the order of the sections in the output.
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, root_report);

			// Cover Page
			FlxRptCoverPage cover_page = new FlxRptCoverPage();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, cover_page);
			// AddSubReport order is the page order, so the cover page and disclaimer stay first
			// only while these blocks stay at the top.
			root_report.AddSubReport(cover_page);

			// LEGAL_DISCLAIMER
			FlxRptLegalDisclaimer legal_disclaimer = new FlxRptLegalDisclaimer();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, legal_disclaimer);
			root_report.AddSubReport(legal_disclaimer);

			// PRA Introduction
			FlxRptPRAIntroduction pra_introduction = new FlxRptPRAIntroduction();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, pra_introduction);
			root_report.AddSubReport(pra_introduction);

			// Efficient Portfolios
			FlxRptPRAEfficientPortfoliosIntroduction efficient_portfolios_introduction = new FlxRptPRAEfficientPortfoliosIntroduction();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, efficient_portfolios_introduction);
			root_report.AddSubReport(efficient_portfolios_introduction);

			// Expected Returns
			FlxRptPRAExpectedReturns expected_returns = new FlxRptPRAExpectedReturns();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, expected_returns);
			root_report.AddSubReport(expected_returns);

			// Expected Risk
			FlxRptPRAExpectedRisk expected_risk = new FlxRptPRAExpectedRisk();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, expected_risk);
			root_report.AddSubReport(expected_risk);

			// Expected Correlations
			FlxRptPRACorrelations correlations = new FlxRptPRACorrelations();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, correlations);
			root_report.AddSubReport(correlations);

			// Efficient Portfolios
			FlxRptPRAEfficientPortfolios portfolios = new FlxRptPRAEfficientPortfolios();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, portfolios);
			root_report.AddSubReport(portfolios);

			// Exposure To Loss
			FlxRptPRAExposureToLoss exposure_to_loss = new FlxRptPRAExposureToLoss();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, exposure_to_loss);
			root_report.AddSubReport(exposure_to_loss);

			// Risk Budgets
			if(!wfp_has_specialized_license)
			{
				// Included only when the first license check is false; holders of that license
				// never get this section.
				FlxRptPRARiskBudgets risk_budgets = new FlxRptPRARiskBudgets();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RPT_PORTFOLIO_ANALYSIS, risk_budgets);
				root_report.AddSubReport(risk_budgets);				
			}

			// Wealth and income sections need either license and also the per-document flag below.
			// For example, if neither license is present, the flag is not consulted at all.
			if(wfp_has_specialized_license || wgs_okay)
			{
				// With the flag off, all seven sections in this block are skipped together,
				// including cash flows, which has no other path into this report.
				if(CyvaNo.BinaryDocumentMirror.Instance().GetIncludeWealthAndIncomeAnalysisInPRA())
				{
					// Wealth Distribution
					FlxRptWealthDistribution wealth_distribution = new FlxRptWealthDistribution();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_distribution);
					root_report.AddSubReport(wealth_distribution);

					// Wealth Probability
					FlxRptWealthProbability wealth_probability = new FlxRptWealthProbability();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_probability);
					root_report.AddSubReport(wealth_probability);

					// Wealth Potential
					FlxRptWealthPotential wealth_potential = new FlxRptWealthPotential();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_potential);
					root_report.AddSubReport(wealth_potential);

					// Income Distribution
					FlxRptIncomeDistribution income_distribution = new FlxRptIncomeDistribution();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_distribution);
					root_report.AddSubReport(income_distribution);

					// Income Probability
					FlxRptIncomeProbability income_probability = new FlxRptIncomeProbability();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_probability);
					root_report.AddSubReport(income_probability);

					// Income Potential
					FlxRptIncomePotential income_potential = new FlxRptIncomePotential();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_potential);
					root_report.AddSubReport(income_potential);

					// Cash Flows
					FlxRptCashFlows cash_flows = new FlxRptCashFlows();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, cash_flows);
					root_report.AddSubReport(cash_flows);
				}
			}

			// Effective Tax Rates
			FlxRptEffectiveTaxRates tax_rates = new FlxRptEffectiveTaxRates();
			// Tax rates and theoretical foundations are added after every conditional block, so
			// they always close the report.
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, tax_rates);
			root_report.AddSubReport(tax_rates);

			// Theoretical Foundations
			FlxRptTheoreticalFoundations theoretical_references = new FlxRptTheoreticalFoundations();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, theoretical_references);
			root_report.AddSubReport(theoretical_references);

			// Final assignment
			m_generated_report = root_report;
		}

		/// <summary>
		/// Builds the WFP assembled report.
		/// </summary>
		private void GenWFPCustomReportThread()
		{
			// Uses the custom-report root type and applies the configured page size before any
			// section is attached.
			FlxRptWFPCustomReport root_report = new FlxRptWFPCustomReport();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, root_report);
			// The page size is set on the root only; sections receive nothing here beyond their
			// own GenerateReport call.
			root_report.SetPrintingSize(CyvaNo.HelperCustomReportConfig.Instance().GetPageSize());

			// Walks the selected sections in configuration order, so the output order follows the
			// user's selection. A section selected twice is added twice. The count is re-read on
			// every iteration.
			for(int i = 0; i < CyvaNo.HelperCustomReportConfig.Instance().CountSelectedReportSections(); i++)
			{
				CyvaNo.CUSTOM_REPORT_SECTIONS type = CyvaNo.HelperCustomReportConfig.Instance().GetSelectedReportSection(i);

				// COUNT is skipped explicitly. Any other value that no branch below matches is
				// skipped as well, because the chain has no final else.
				if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.COUNT)
				{
					continue;
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.COVER_PAGE) 
				{
					FlxRptCoverPage cover_page = new FlxRptCoverPage();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, cover_page);
					root_report.AddSubReport(cover_page);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.LEGAL_DISCLAIMER) 
				{
					FlxRptLegalDisclaimer legal_disclaimer = new FlxRptLegalDisclaimer();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, legal_disclaimer);
					root_report.AddSubReport(legal_disclaimer);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.ASSET_ALLOCATION) 
				{
					// The percentage and dollar allocation summaries are separate sections with
					// separate selections; either, both or neither can appear.
					FlxRptSummaryOfPortfolios summary_portfolio = new FlxRptSummaryOfPortfolios();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, summary_portfolio);
					root_report.AddSubReport(summary_portfolio);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.ASSET_ALLOCATION_DOLLAR) 
				{
					FlxRptSummaryOfDollarPortfolios summary_dollar = new FlxRptSummaryOfDollarPortfolios();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, summary_dollar);
					root_report.AddSubReport(summary_dollar);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.EFFICIENT_FRONTIER) 
				{
					FlxRptEfficientFrontier efficient_frontier = new FlxRptEfficientFrontier();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, efficient_frontier);
					root_report.AddSubReport(efficient_frontier);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.VALUE_AT_RISK) 
				{
					FlxRptValueAtRisk value_at_risk = new FlxRptValueAtRisk();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, value_at_risk);
					root_report.AddSubReport(value_at_risk);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.PROBABILITY_OF_LOSS) 
				{
					FlxRptProbabilityOfLoss probability_of_loss = new FlxRptProbabilityOfLoss();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, probability_of_loss);
					root_report.AddSubReport(probability_of_loss);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.TURBULENT_RISK_ANALYSIS) 
				{
					FlxRptTurbulentRiskAnalysis turbulent_risk_analysis = new FlxRptTurbulentRiskAnalysis();
					// Unlike most sections in this loop, turbulent risk is prepared under the
					// risk-estimation form identifier, as are the correlation matrix, optimization
					// config and tax rates, which use their own form identifiers.
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, turbulent_risk_analysis);
					root_report.AddSubReport(turbulent_risk_analysis);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.CUMULATIVE_GROWTH) 
				{
					FlxRptHistoricalPerformance historical_performance = new FlxRptHistoricalPerformance();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, historical_performance);
					root_report.AddSubReport(historical_performance);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.MAXIMUM_DRAWDOWN) 
				{
					FlxRptMaximumDrawdown max_drawdown = new FlxRptMaximumDrawdown();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, max_drawdown);
					root_report.AddSubReport(max_drawdown);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.TRAILING_RETURNS) 
				{
					FlxRptTrailingReturns trailing_returns = new FlxRptTrailingReturns();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, trailing_returns);
					root_report.AddSubReport(trailing_returns);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CASH_FLOWS) 
				{
					// The appendix cash-flow section and the wealth and income sections below use
					// cash-flow form identifiers and carry no license or document-flag check here,
					// unlike in the PRA build.
					FlxRptCashFlows cash_flows = new FlxRptCashFlows();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, cash_flows);
					root_report.AddSubReport(cash_flows);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_WEALTH) 
				{
					FlxRptWealthDistribution wealth_dist = new FlxRptWealthDistribution();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_dist);
					root_report.AddSubReport(wealth_dist);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.DISTRIBUTION_OF_INCOME) 
				{
					FlxRptIncomeDistribution income_dist = new FlxRptIncomeDistribution();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_dist);
					root_report.AddSubReport(income_dist);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_WEALTH_PROBABILITY) 
				{
					FlxRptWealthProbability target_wealth = new FlxRptWealthProbability();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, target_wealth);
					root_report.AddSubReport(target_wealth);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.TARGET_INCOME_PROBABILITY) 
				{
					FlxRptIncomeProbability target_income = new FlxRptIncomeProbability();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, target_income);
					root_report.AddSubReport(target_income);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.WEALTH_POTENTIAL) 
				{
					FlxRptWealthPotential wealth_potential = new FlxRptWealthPotential();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_potential);
					root_report.AddSubReport(wealth_potential);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.INCOME_POTENTIAL) 
				{
					FlxRptIncomePotential income_potential = new FlxRptIncomePotential();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_potential);
					root_report.AddSubReport(income_potential);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_RETURN_ASSUMPTIONS) 
				{
					FlxRptExpectedReturnsAndRisk return_risk = new FlxRptExpectedReturnsAndRisk();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, return_risk);
					root_report.AddSubReport(return_risk);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_CORRELATION_MATRIX) 
				{
					FlxRptExpectedCorrelations correlation = new FlxRptExpectedCorrelations();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, correlation);
					root_report.AddSubReport(correlation);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_OPTIMIZATION_CONFIG) 
				{
					FlxRptOptimizationConfiguration optimization_cfg = new FlxRptOptimizationConfiguration();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, optimization_cfg);
					root_report.AddSubReport(optimization_cfg);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_EFFECTIVE_TAX_RATES) 
				{
					FlxRptEffectiveTaxRates tax_rate = new FlxRptEffectiveTaxRates();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, tax_rate);
					root_report.AddSubReport(tax_rate);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_MVTE_INFORMATION) 
				{
					FlxRptPortfolioTheory portfolio_theory = new FlxRptPortfolioTheory();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, portfolio_theory);
					root_report.AddSubReport(portfolio_theory);
				}
				else if(type == CyvaNo.CUSTOM_REPORT_SECTIONS.APPENDIX_REFERENCES) 
				{
					FlxRptTheoreticalFoundations theoretical_foundations = new FlxRptTheoreticalFoundations();
					CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, theoretical_foundations);
					root_report.AddSubReport(theoretical_foundations);
				}
			}

			// Assigned only after the loop completes, so an exception in any section leaves
			// m_generated_report null for GenerateReportThread to skip.
			m_generated_report = root_report;
		}

		/// <summary>
		/// Builds the COMBINED assembled report.
		/// </summary>
		private void GenCombinedReportThread()
		{
			// Reuses the custom-report root type but, unlike the custom build, sets no printing
			// size.
			FlxRptWFPCustomReport root_report = new FlxRptWFPCustomReport();
			CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CUSTOM_REPORT_CONFIG, root_report);
			// Reset per build so the count reflects only this run's sections.
			m_combined_total = 0;

			// Sections appear in the order of these blocks, not the order of the list. For
			// example, a list holding {4, 0} yields the portfolio definition first and expected
			// returns second. Repeating a code in the list does not repeat its section.
			if(m_list.Contains(RPTCOMB_PORTFOLIO_DEFINITION))
			{
				FlxRptDefinePortfolios define_ptf = new FlxRptDefinePortfolios();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_CONSTRUCTION, define_ptf);
				root_report.AddSubReport(define_ptf);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_EFFECTIVE_TAX_RATES))
			{
				FlxRptEffectiveTaxRates tax_rates = new FlxRptEffectiveTaxRates();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_DEFINE_TAXES, tax_rates);
				root_report.AddSubReport(tax_rates);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_EXPECTED_RISK))
			{
				FlxRptExpectedRisk expected_risk = new FlxRptExpectedRisk();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, expected_risk);
				root_report.AddSubReport(expected_risk);
				m_combined_total++;
			}

			// Turbulent risk (code 26) is placed between expected risk (2) and correlations (3),
			// so code value does not determine position.
			if(m_list.Contains(RPTCOMB_EXPECTED_TURBULENT_RISK))
			{
				FlxRptTurbulentRiskAnalysis turbulent_risk_analysis = new FlxRptTurbulentRiskAnalysis();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, turbulent_risk_analysis);
				root_report.AddSubReport(turbulent_risk_analysis);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_EXPECTED_CORRELATIONS))
			{
				FlxRptExpectedCorrelations correlations = new FlxRptExpectedCorrelations();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RISK_ESTIMATION, correlations);
				root_report.AddSubReport(correlations);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_EXPECTED_RETURNS))
			{
				FlxRptExpectedReturns expected_returns = new FlxRptExpectedReturns();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION, expected_returns);
				root_report.AddSubReport(expected_returns);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_OPTIMIZATION_CONFIG))
			{
				FlxRptOptimizationConfiguration optimization_cfg = new FlxRptOptimizationConfiguration();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION, optimization_cfg);
				root_report.AddSubReport(optimization_cfg);
				m_combined_total++;
			}

			// The two allocation sections are prepared under the portfolio-analysis form
			// identifier, not the report-analysis one the PRA build uses.
			if(m_list.Contains(RPTCOMB_SUMMARY_OF_PORTFOLIOS))
			{
				FlxRptPortfolioAllocations portfolio_allocations = new FlxRptPortfolioAllocations();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, portfolio_allocations);
				root_report.AddSubReport(portfolio_allocations);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_RELATIVE_ALLOCATIONS))
			{
				FlxRptRelativePortfolioAllocations relative_allocations = new FlxRptRelativePortfolioAllocations();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_ANALYSIS, relative_allocations);
				root_report.AddSubReport(relative_allocations);
				m_combined_total++;
			}

			// This block and the next both test the higher-moments code. A list containing 11
			// therefore adds two sections, portfolio higher moments and then general higher
			// moments, and raises the count by two.
			if(m_list.Contains(RPTCOMB_PORTFOLIO_HIGHER_MOMENTS))
			{
				FlxRptPortfolioHigherMoments portfolio_higher_moments = new FlxRptPortfolioHigherMoments();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, portfolio_higher_moments);
				root_report.AddSubReport(portfolio_higher_moments);
				m_combined_total++;
			}

			if (m_list.Contains(RPTCOMB_PORTFOLIO_HIGHER_MOMENTS))
			{
				FlxRptHigherMoments higher_moments = new FlxRptHigherMoments();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, higher_moments);
				root_report.AddSubReport(higher_moments);
				m_combined_total++;
			}

			// Distribution metrics shares the higher-moments form identifier with the two blocks
			// above.
			if(m_list.Contains(RPTCOMB_DISTRIBUTION_METRICS))
			{
				FlxRptDistributionMetrics distribution_metrics = new FlxRptDistributionMetrics();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_HIGHER_MOMENTS_ANALYSIS, distribution_metrics);
				root_report.AddSubReport(distribution_metrics);
				m_combined_total++;
			}

			// Probability of loss (code 14) is added before value at risk (code 13), again
			// following block order rather than code order.
			if(m_list.Contains(RPTCOMB_PROBABILITY_OF_LOSS))
			{
				FlxRptProbabilityOfLossIndividualReports probability_of_loss = new FlxRptProbabilityOfLossIndividualReports();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, probability_of_loss);
				root_report.AddSubReport(probability_of_loss);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_VALUE_AT_RISK))
			{
				FlxRptValueAtRiskIndividualReports value_at_risk = new FlxRptValueAtRiskIndividualReports();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, value_at_risk);
				root_report.AddSubReport(value_at_risk);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_JOINT_PROBABILITY_OF_LOSS))
			{
				FlxRptJointProbabilityOfLossIndividualReports probability_of_loss = new FlxRptJointProbabilityOfLossIndividualReports();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_PORTFOLIO_RISK_ANALYSIS, probability_of_loss);
				root_report.AddSubReport(probability_of_loss);
				m_combined_total++;
			}

			// The two risk-budget sections and the sensitivities below are prepared under the
			// asset-risk form identifier, whereas the loss and value-at-risk sections above use
			// the portfolio-risk one.
			if(m_list.Contains(RPTCOMB_RISK_BUDGETS))
			{
				FlxRptRiskBudgetsIndividualReports risk_budgets = new FlxRptRiskBudgetsIndividualReports();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, risk_budgets);
				root_report.AddSubReport(risk_budgets);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_CONTINUOUS_RISK_BUDGETS))
			{
				FlxRptContinuousRiskBudgetsIndividualReports risk_budgets = new FlxRptContinuousRiskBudgetsIndividualReports();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, risk_budgets);
				root_report.AddSubReport(risk_budgets);
				m_combined_total++;
			}

			if(m_list.Contains(RPTCOMB_VAR_SENSITIVITIES))
			{
				FlxRptVaRSensitivitiesIndividualReports var_sensitivities = new FlxRptVaRSensitivitiesIndividualReports();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS, var_sensitivities);
				root_report.AddSubReport(var_sensitivities);
				m_combined_total++;
			}

			// From here to the end, sections are added without changing m_combined_total. For
			// example, the codes {0, 19} give a report with two sections and a count of one.
			if(m_list.Contains(RPTCOMB_CASH_FLOWS))
			{
				FlxRptCashFlows cash_flows = new FlxRptCashFlows();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_SETUP, cash_flows);
				root_report.AddSubReport(cash_flows);
			}

			// Distributions come before probabilities and potentials, with wealth ahead of income
			// in each pair, whatever order the codes take in the list.
			if(m_list.Contains(RPTCOMB_DISTR_WEALTH))
			{
				FlxRptWealthDistribution wealth_dist = new FlxRptWealthDistribution();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_dist);
				root_report.AddSubReport(wealth_dist);
			}

			if(m_list.Contains(RPTCOMB_DISTR_INCOME))
			{
				FlxRptIncomeDistribution income_dist = new FlxRptIncomeDistribution();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_dist);
				root_report.AddSubReport(income_dist);
			}

			if(m_list.Contains(RPTCOMB_PROB_WEALTH))
			{
				FlxRptWealthProbability wealth_prob = new FlxRptWealthProbability();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_prob);
				root_report.AddSubReport(wealth_prob);
			}

			if(m_list.Contains(RPTCOMB_PROB_INCOME))
			{
				FlxRptIncomeProbability income_prob = new FlxRptIncomeProbability();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_prob);
				root_report.AddSubReport(income_prob);
			}

			if(m_list.Contains(RPTCOMB_POT_WEALTH))
			{
				FlxRptWealthPotential wealth_pot = new FlxRptWealthPotential();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, wealth_pot);
				root_report.AddSubReport(wealth_pot);
			}

			if(m_list.Contains(RPTCOMB_POT_INCOME))
			{
				FlxRptIncomePotential income_pot = new FlxRptIncomePotential();
				CyvaNo.FormFlowControlManager.Instance().GenerateReport(CyvaNo.FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CASHFLOW_ANALYSIS, income_pot);
				root_report.AddSubReport(income_pot);
			}

			// Final assignment
			m_generated_report = root_report;
		}

		/// <summary>
		/// Takes a report instance and has an empty body, so calling it has no effect on the
		/// builder's state.
		/// </summary>
		private void OnCombinedReportPageEndHandler(WPAReportsBaseClass rpt)
		{
		}

		// Data control
		private delegate void ReportGenFunction();
	}
}
