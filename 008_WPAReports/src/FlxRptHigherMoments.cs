/*
 * Configures the higher moments report. The constructor only fills in the base class's template,
 * working-copy and output paths and the page name used for this report's sheet.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptHigherMoments : WPAReportsBaseClass
	{
		public FlxRptHigherMoments() : base( WPATemplateReportType.HIGHER_MOMENTS )
		{
			m_xls_template_name = "HigherMomentsTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\" + m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\HigherMomentsTemplateOutput.xls";
			m_xls_page_name = "Higher Moments";
		}
	}
}
