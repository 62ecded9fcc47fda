/*
 * Sets up the portfolio-theory appendix page. It gives the template, the Working copy path, the
 * output path and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPortfolioTheory : WPAReportsBaseClass
	{
		public FlxRptPortfolioTheory():	base(WPAReportsBaseClass.WPATemplateReportType.PORTFOLIO_THEORY)
		{
			m_xls_template_name = "AppendixPortfolioTheoryTemplate.xls";
            // The template file name is spelled out here a second time, so renaming the template
            // means changing both this literal and m_xls_template_name.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + @"AppendixPortfolioTheoryTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"AppendixPortfolioTheoryTemplateOutput.xls";
			m_xls_page_name = "Portfolio Theory";			
		}

	}
}
