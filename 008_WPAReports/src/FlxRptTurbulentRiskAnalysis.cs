/*
 * Sets up the turbulent-risk analysis page. This report also supplies a chart-data sheet for the
 * combined reports.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptTurbulentRiskAnalysis : WPAReportsBaseClass
	{
		public FlxRptTurbulentRiskAnalysis():
			base(WPAReportsBaseClass.WPATemplateReportType.TURBULENT_RISK_ANALYSIS)
		{
			m_xls_template_name = "TurbulentRiskAnalysisTemplate.xls";
            // The template name is repeated as a literal in this path.
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\TurbulentRiskAnalysisTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"TurbulentRiskAnalysisTemplateOutput.xls";
			
			// Sheet 2 of this report's output is the chart data that the combined reports copy in
			// hidden, under the source sheet's name.
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "TurbulentRiskChartData";

			m_xls_page_name = "Turbulent Risk Analysis";			
		}
	}
}
