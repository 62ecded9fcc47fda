/*
 * Sets up the PRA introduction page. It sets the template, the Working copy path, the output path
 * and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRAIntroduction : WPAReportsBaseClass
	{
		public FlxRptPRAIntroduction():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_INTRODUCTION)
		{
			m_xls_template_name = "PRA_IntroductionTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			// Output lands beside every other sub-report's output in the Output folder.
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_IntroductionTemplateOutput.xls";
			m_xls_page_name = "Introduction";			
		}
	}
}
