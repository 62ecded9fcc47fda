/*
 * Sets up the expected-risk section of the PRA report. It sets the template, the working-copy
 * path, the output path and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRAExpectedRisk : WPAReportsBaseClass
	{
		public FlxRptPRAExpectedRisk():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_EXPECTED_RISK)
		{
			m_xls_template_name = "PRA_ExpectedRiskTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			// The output file name is a separate literal, so renaming the template does not rename
			// the output.
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_ExpectedRiskTemplateOutput.xls";
			m_xls_page_name = "Expected Risk";			
		}
	}
}
