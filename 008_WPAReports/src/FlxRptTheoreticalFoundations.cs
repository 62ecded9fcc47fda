/*
 * Sets up the theoretical-foundations appendix page. It gives the template, the Working copy path,
 * the output path and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptTheoreticalFoundations : WPAReportsBaseClass
	{
		public FlxRptTheoreticalFoundations():
			base(WPAReportsBaseClass.WPATemplateReportType.THEORETICAL_FOUNDATIONS)
		{
			m_xls_template_name = "AppendixTheoreticalFoundationsTemplate.xls";
            // The template file name is written out again in this path instead of reusing
            // m_xls_template_name, so both need updating together.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\AppendixTheoreticalFoundationsTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"AppendixTheoreticalFoundationsTemplateOutput.xls";
			m_xls_page_name = "Theoretical Foundations";			
		}
	}
}
