/*
 * Configures the historical performance report, registered under the CUMULATIVE_GROWTH type, with
 * its chart data on sheet 2.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptHistoricalPerformance : WPAReportsBaseClass
	{
		public FlxRptHistoricalPerformance() : base( WPATemplateReportType.CUMULATIVE_GROWTH )
		{
			m_xls_template_name = "HistoricalPerformanceTemplate.xls";
			// The source path spells out its file name instead of using m_xls_template_name, so
			// renaming the template means editing both.
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\HistoricalPerformanceTemplate.xls";
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\HistoricalPerformanceTemplateOutput.xls";
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "GrowthChartData";
			m_xls_page_name = "Historical Performance";
		}
	}
}
