/*
 * Sets up the expected-returns section of the PRA report. It sets the template workbook, the
 * Working folder copy and the output workbook, all under StartupPath\ReportTemplates.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRAExpectedReturns : WPAReportsBaseClass
	{
		public FlxRptPRAExpectedReturns():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_EXPECTED_RETURNS)
		{
			m_xls_template_name = "PRA_ExpectedReturnsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			// Output goes to the Output folder under a name fixed here.
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_ExpectedReturnsTemplateOutput.xls";
			m_xls_page_name = "Expected Returns";			
		}
	}
}
