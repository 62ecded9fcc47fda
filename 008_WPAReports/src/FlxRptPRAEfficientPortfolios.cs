/*
 * Sets up the efficient-portfolios section. The combined PRA report treats this report type
 * specially, passing it to ProcessSubReportToMaster with "Main2" as well as "Main".
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRAEfficientPortfolios : WPAReportsBaseClass
	{
		public FlxRptPRAEfficientPortfolios():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_EFFICIENT_PORTFOLIOS)
		{
			m_xls_template_name = "PRA_EfficientPortfoliosTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_EfficientPortfoliosTemplateOutput.xls";
			// Page name for this section.
			m_xls_page_name = "Efficient Portfolios";			
		}
	}
}
