/*
 * Configures the efficient frontier report, whose template carries chart data on a separate sheet.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptEfficientFrontier : WPAReportsBaseClass
	{
		public FlxRptEfficientFrontier() : base( WPATemplateReportType.EFFICIENT_FRONTIER )
		{
			m_xls_template_name = "EfficientFrontierTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\EfficientFrontierTemplateOutput.xls";
			// Sheet 2 holds the chart data. The base class leaves the index at 0 for reports
			// without chart data and exposes it through GetChartDataSheetIndex.
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "FrontierChartData";
			m_xls_page_name = "Efficient Frontier";
		}
	}
}
