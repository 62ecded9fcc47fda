/*
 * Sets up the introduction to the efficient-portfolios section with its own template, working
 * copy, output file and page name. All paths are built under the application's startup folder.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRAEfficientPortfoliosIntroduction : WPAReportsBaseClass
	{
		public FlxRptPRAEfficientPortfoliosIntroduction():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_EFFICIENT_PORTFOLIOS_INTRODUCTION)
		{
			m_xls_template_name = "PRA_EfficientPortfoliosIntroductionTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_EfficientPortfoliosIntroductionTemplateOutput.xls";
			// The page name differs from the template name, so search for it by this text.
			m_xls_page_name = "Intro to Multiple Objectives";			
		}
	}
}
