/*
 * Configures the cover page report. Its COVER_PAGE type makes the base class build this report's
 * sheet in a combined workbook from the hidden ReportCover sheet instead of the Report sheet.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptCoverPage : WPAReportsBaseClass
	{
		public FlxRptCoverPage() : base( WPATemplateReportType.COVER_PAGE )
		{
			m_xls_template_name = "CoverPageTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\CoverPageTemplateOutput.xls";
			m_xls_page_name = "Cover Page";
		}
	}
}
