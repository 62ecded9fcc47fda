/*
 * Configures the investment policy statement report for the base class: three file locations under
 * the startup folder and a page name.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptInvestmentPolicyStatement : WPAReportsBaseClass
	{
		public FlxRptInvestmentPolicyStatement() : base( WPATemplateReportType.INVESTMENT_POLICY )
		{
			m_xls_template_name = "InvesmentPolicyStatementTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\InvestmentPolicyStatementTemplate.xls";
			// The working copy's file name comes from m_xls_template_name, not from the source
			// path, so the two names are set separately.
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\InvestmentPolicyStatementTemplateOutput.xls";
			m_xls_page_name = "Investment Policy Statement";
		}
	}
}
