/*
 * Configures the expected return and risk appendix. The base class does the running, and this
 * constructor only supplies its three file locations under the startup folder and its sheet's page
 * name.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptExpectedReturnsAndRisk : WPAReportsBaseClass
	{
		public FlxRptExpectedReturnsAndRisk() : base( WPATemplateReportType.EXPECTED_RETURNS_AND_RISK )
		{
			m_xls_template_name = "AppendixExpectedReturnsAndRiskTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\AppendixExpectedReturnsAndRiskTemplateOutput.xls";
			m_xls_page_name = "Expected Return and Risk";
		}
	}
}
