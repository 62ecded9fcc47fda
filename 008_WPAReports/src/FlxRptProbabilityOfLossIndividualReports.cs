/*
 * Sets up the individual probability-of-loss reports. It uses its own template but shares the
 * report type PROBABILITY_OF_LOSS with the summary version.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptProbabilityOfLossIndividualReports : WPAReportsBaseClass
	{
		public FlxRptProbabilityOfLossIndividualReports():
			base(WPAReportsBaseClass.WPATemplateReportType.PROBABILITY_OF_LOSS)
		{
			m_xls_template_name = "ProbabilityOfLossIndividualReportsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"ProbabilityOfLossIndividualReportsTemplateOutput.xls";
			// The page name matches the summary version's. The custom report then adds a numeric
			// suffix to whichever of the two it names second.
			m_xls_page_name = "Probability of Loss";			
		}
	}
}
