using FlexCel.XlsAdapter;

namespace WPAReports
{
	/// <summary>
	/// Sets up the individual value-at-risk reports. They share report type VALUE_AT_RISK with the
	/// summary value-at-risk report.
	/// </summary>
	public class FlxRptValueAtRiskIndividualReports : WPAReportsBaseClass
	{
		public FlxRptValueAtRiskIndividualReports():
			base(WPAReportsBaseClass.WPATemplateReportType.VALUE_AT_RISK)
		{
			m_xls_template_name = "ValueAtRiskIndividualReportsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"ValueAtRiskIndividualReportsTemplateOutput.xls";
			// The same page name as the summary report. If both are added to the custom report,
			// the second one processed gets a numeric suffix.
			m_xls_page_name = "Value at Risk";			
		}
	}
}
