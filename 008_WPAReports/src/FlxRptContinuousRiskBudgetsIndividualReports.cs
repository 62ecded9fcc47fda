/*
 * Configures the continuous risk budgets report for the base class. The base class copies the
 * template into the Working folder, runs it to the output path set here, and uses the page name as
 * this report's sheet name in a combined workbook.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptContinuousRiskBudgetsIndividualReports : WPAReportsBaseClass
	{
		public FlxRptContinuousRiskBudgetsIndividualReports() : base( WPATemplateReportType.CONTINUOUS_RISK_BUDGETS )
		{
			m_xls_template_name = "ContinuousRiskBudgetsIndividualReportTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\ContinuousRiskBudgetsIndividualReportsTemplateOutput.xls";
			m_xls_page_name = "Continuous Risk Budgets";
		}
	}
}
