/*
 * Sets up the PRA risk-budgets section under report type PRA_RISK_BUDGETS. It sets the template,
 * the working-copy path, the output path and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRARiskBudgets : WPAReportsBaseClass
	{
		public FlxRptPRARiskBudgets():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_RISK_BUDGETS)
		{
			m_xls_template_name = "PRA_RiskBudgetsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_RiskBudgetsTemplateOutput.xls";
			// The same page name is used by the individual risk-budgets report.
			m_xls_page_name = "Risk Budgets";			
		}
	}
}
