/*
 * Configures the joint probability of loss report, registered under the JPOL type. The constructor
 * only supplies the base class's template, working-copy and output paths and the page name for
 * this report's sheet.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptJointProbabilityOfLossIndividualReports : WPAReportsBaseClass
	{
		public FlxRptJointProbabilityOfLossIndividualReports() : base( WPATemplateReportType.JPOL )
		{
			m_xls_template_name = "JointProbabilityOfLossIndividualReportsTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\JointProbabilityOfLossIndividualReportsTemplateOutput.xls";
			m_xls_page_name = "Joint Probability of Loss";
		}
	}
}
