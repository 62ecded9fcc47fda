/*
 * Sets up the correlations section of the PRA report. The constructor fixes the template workbook
 * it loads, the Working folder copy, the fixed-name output file under Output, and the page name it
 * carries.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRACorrelations : WPAReportsBaseClass
	{
		public FlxRptPRACorrelations():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_CORRELATIONS)
		{
			m_xls_template_name = "PRA_CorrelationsTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			// The output name is its own literal, not built from m_xls_template_name.
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_CorrelationsTemplateOutput.xls";
			m_xls_page_name = "Correlations";			
		}
	}
}
