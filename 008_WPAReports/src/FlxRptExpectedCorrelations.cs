/*
 * Configures the correlation matrix appendix. Its CORRELATION type makes the base class build this
 * report's sheet in a combined workbook from the hidden CorrelationTmp sheet.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptExpectedCorrelations : WPAReportsBaseClass
	{
		public FlxRptExpectedCorrelations() : base( WPATemplateReportType.CORRELATION )
		{
			m_xls_template_name = "AppendixExpectedCorrelationsTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\AppendixExpectedCorrelationsTemplateOutput.xls";
			m_xls_page_name = "Correlation Matrix";
		}
	}
}
