/*
 * Sets up the trailing-returns page. It sets the template, the working-copy path, the output path
 * and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptTrailingReturns : WPAReportsBaseClass
	{
		public FlxRptTrailingReturns():
			base(WPAReportsBaseClass.WPATemplateReportType.TRAILING_RETURNS)
		{
			m_xls_template_name = "TrailingReturnsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			// The output is written to the Output folder under this fixed name.
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"TrailingReturnsTemplateOutput.xls";
			m_xls_page_name = "Trailing Returns";			
		}
	}
}
