/*
 * Sets up the summary of portfolios under report type ASSET_ALLOCATION. In the custom report, this
 * type's page is cloned from the AssetAllocationTmp sheet rather than Report.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptSummaryOfPortfolios : WPAReportsBaseClass
	{
		public FlxRptSummaryOfPortfolios():
			base(WPAReportsBaseClass.WPATemplateReportType.ASSET_ALLOCATION)
		{
			m_xls_template_name = "SummaryOfPortfoliosTemplate.xls";
            // The full path is a literal and must match m_xls_template_name if either changes.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\SummaryOfPortfoliosTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"SummaryOfPortfoliosTemplateOutput.xls";
			m_xls_page_name = "Summary of Portfolios";			
		}
	}
}
