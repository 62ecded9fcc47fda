/*
 * Sets up the target-wealth-probability page. Its output carries a chart-data sheet that the
 * combined reports pick up.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptWealthProbability : WPAReportsBaseClass
	{
		public FlxRptWealthProbability():
			base(WPAReportsBaseClass.WPATemplateReportType.WEALTH_PROBABILITY)
		{
			m_xls_template_name = "TargetWealthProbabilityTemplate.xls";
            // The template file name is repeated as a literal and must match m_xls_template_name.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\TargetWealthProbabilityTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"TargetWealthProbabilityTemplateOutput.xls";
			
			// Sheet 2 of the output holds chart data. The combined reports copy it into their
			// master workbook, rename it after the source sheet and hide it.
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "WealthProbabilityChartData";

			m_xls_page_name = "Target Wealth Probability";
		}
	}
}
