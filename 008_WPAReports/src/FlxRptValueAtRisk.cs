using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptValueAtRisk : WPAReportsBaseClass
	{
		/// <summary>
		/// Sets the value-at-risk report's template, working copy, output file and page name.
		/// </summary>
		public FlxRptValueAtRisk():
			base(WPAReportsBaseClass.WPATemplateReportType.VALUE_AT_RISK)
		{
			m_xls_template_name = "ValueAtRiskTemplate.xls";
            // Full path with the file name written out, kept in step with m_xls_template_name by
            // hand.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\ValueAtRiskTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"ValueAtRiskTemplateOutput.xls";
			m_xls_page_name = "Value at Risk";			
		}
	}
}
