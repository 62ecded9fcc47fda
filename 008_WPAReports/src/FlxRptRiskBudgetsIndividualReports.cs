/*
 * Sets up the individual risk-budgets reports under report type RISK_BUDGETS. The PRA risk-budgets
 * report uses PRA_RISK_BUDGETS instead.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptRiskBudgetsIndividualReports : WPAReportsBaseClass
	{
		public FlxRptRiskBudgetsIndividualReports():
			base(WPAReportsBaseClass.WPATemplateReportType.RISK_BUDGETS)
		{
			m_xls_template_name = "RiskBudgetsIndividualReportTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            // The output name reads "Reports", while the template name reads "Report". The two are
            // independent literals.
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"RiskBudgetsIndividualReportsTemplateOutput.xls";
			m_xls_page_name = "Risk Budgets";			
		}
	}
}
