/*
 * Sets up the wealth-potential page, including a chart-data sheet that the combined reports pick
 * up.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptWealthPotential : WPAReportsBaseClass
	{
		public FlxRptWealthPotential():
			base(WPAReportsBaseClass.WPATemplateReportType.WEALTH_POTENTIAL)
		{
			m_xls_template_name = "WealthPotentialTemplate.xls";
            // Literal file name, repeated from m_xls_template_name.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\WealthPotentialTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"WealthPotentialTemplateOutput.xls";
			
			// An index above zero tells the combined reports to copy sheet 2 of this report's
			// output and hide it.
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "WealthPotentialChartData";

			m_xls_page_name = "Wealth Potential";			
		}
	}
}
