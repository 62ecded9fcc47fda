/*
 * Sets up the value-based summary of portfolios under report type ASSET_ALLOCATION_DOLLAR. It sets
 * the template, the working copy, the output file and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptSummaryOfDollarPortfolios : WPAReportsBaseClass
	{
		public FlxRptSummaryOfDollarPortfolios():
			base(WPAReportsBaseClass.WPATemplateReportType.ASSET_ALLOCATION_DOLLAR)
		{
			m_xls_template_name = "SummaryOfDollarPortfoliosTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"SummaryOfDollarPortfoliosTemplateOutput.xls";
			// Differs from the plain summary's page name only by the "(Value)" suffix.
			m_xls_page_name = "Summary of Portfolios (Value)";			
		}
	}
}
