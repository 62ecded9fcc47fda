/*
 * Sets up the relative-portfolio-allocations page. It sets the template, the Working copy path,
 * the output path and the page name, all under the startup folder.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptRelativePortfolioAllocations : WPAReportsBaseClass
	{
		public FlxRptRelativePortfolioAllocations():
			base(WPAReportsBaseClass.WPATemplateReportType.RELATIVE_PORTFOLIO_ALLOCATIONS)
		{
			m_xls_template_name = "RelativePortfolioAllocationsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			// The output file name is fixed here and does not follow m_xls_template_name.
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"RelativePortfolioAllocationsTemplateOutput.xls";
			m_xls_page_name = "Relative Allocations";			
		}
	}
}
