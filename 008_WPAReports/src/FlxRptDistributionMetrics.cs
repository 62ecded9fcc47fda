/*
 * Configures the distribution metrics report: template, Working-folder copy and output file under
 * the startup folder, plus the page name the base class gives this report's sheet when merging.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptDistributionMetrics : WPAReportsBaseClass
	{
		public FlxRptDistributionMetrics() : base( WPATemplateReportType.DISTRIBUTION_METRICS )
		{
			m_xls_template_name = "DistributionMetricsTemplate.xls";
            m_xls_template_path = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\" + m_xls_template_name;
			m_xls_report_output_path = Application.StartupPath + "\\ReportTemplates\\Output\\DistributionMetricsTemplateOutput.xls";
			m_xls_page_name = "Distribution Metrics";
		}
	}
}
