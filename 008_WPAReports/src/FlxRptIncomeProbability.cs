/*
 * Configures the target income probability report, with its chart data on sheet 2 of the template.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptIncomeProbability : WPAReportsBaseClass
	{
		public FlxRptIncomeProbability() : base( WPATemplateReportType.INCOME_PROBABILITY )
		{
			m_xls_template_name = "TargetIncomeProbabilityTemplate.xls";
			// The source path names its file directly rather than through m_xls_template_name, so
			// a rename must touch both.
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\TargetIncomeProbabilityTemplate.xls";
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\TargetIncomeProbabilityTemplateOutput.xls";
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "IncomeProbabilityChartData";
			m_xls_page_name = "Target Income Probability";
		}
	}
}
