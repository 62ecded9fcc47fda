/*
 * Sets up the wealth-distribution page. Its output carries a chart-data sheet for the combined
 * reports.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptWealthDistribution : WPAReportsBaseClass
	{
		public FlxRptWealthDistribution():
			base(WPAReportsBaseClass.WPATemplateReportType.WEALTH_DISTRIBUTION)
		{
			m_xls_template_name = "WealthAnalysisTemplate.xls";
            // The template file name is written out here again, separate from m_xls_template_name.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\WealthAnalysisTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"WealthAnalysisTemplateOutput.xls";
			
			// With index 2, the combined reports copy sheet 2 of this output into their master
			// workbook as a hidden sheet.
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "WealthDistributionChartData";

			m_xls_page_name = "Wealth Distribution";			
		}
	}
}
