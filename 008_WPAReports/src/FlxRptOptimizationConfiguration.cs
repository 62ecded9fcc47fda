/*
 * Configures the optimization settings appendix under the OPTIMIZATION_CONFIG type. Its sheet is
 * titled "Optimization Parameters" when merged, and its file locations sit under the startup
 * folder.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptOptimizationConfiguration : WPAReportsBaseClass
	{
		public FlxRptOptimizationConfiguration() : base( WPATemplateReportType.OPTIMIZATION_CONFIG )
		{
			m_xls_template_name = "AppendixOptimizationConfigTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\AppendixOptimizationConfigTemplate.xls";
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\AppendixOptimizationConfigTemplateOutput.xls";
			m_xls_page_name = "Optimization Parameters";
		}
	}
}
