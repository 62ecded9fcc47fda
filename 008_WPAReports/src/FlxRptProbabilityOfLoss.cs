/*
 * Sets up the probability-of-loss report. It sets the template, the working-copy path, the output
 * path and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptProbabilityOfLoss : WPAReportsBaseClass
	{
		public FlxRptProbabilityOfLoss():
			base(WPAReportsBaseClass.WPATemplateReportType.PROBABILITY_OF_LOSS)
		{
			m_xls_template_name = "ProbabilityOfLossTemplate.xls";
            // The file name is repeated here rather than taken from m_xls_template_name, so the
            // two must stay equal.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + @"ProbabilityOfLossTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"ProbabilityOfLossTemplateOutput.xls";
			m_xls_page_name = "Probability of Loss";			
		}
	}
}
