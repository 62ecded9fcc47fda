/*
 * Configures the income distribution report, which is built from the IncomeAnalysis template and
 * keeps its chart data on sheet 2.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptIncomeDistribution : WPAReportsBaseClass
	{
		public FlxRptIncomeDistribution() : base( WPATemplateReportType.INCOME_DISTRIBUTION )
		{
			m_xls_template_name = "IncomeAnalysisTemplate.xls";
			// The source path writes its file name out rather than reusing m_xls_template_name, so
			// the two are kept in step by hand.
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\IncomeAnalysisTemplate.xls";
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\IncomeAnalysisTemplateOutput.xls";
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "IncomeDistributionChartData";
			m_xls_page_name = "Income Distribution";
		}
	}
}
