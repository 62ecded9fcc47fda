/*
 * Configures the income potential report, with its chart data on sheet 2 of the template.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;


namespace WPAReports
{
	public class FlxRptIncomePotential : WPAReportsBaseClass
	{
		public FlxRptIncomePotential() : base( WPATemplateReportType.INCOME_POTENTIAL )
		{
			m_xls_template_name = "IncomePotentialTemplate.xls";
			// The source path repeats the file name literally instead of using
			// m_xls_template_name, so both need changing together.
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\IncomePotentialTemplate.xls";
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\IncomePotentialTemplateOutput.xls";
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "IncomePotentialChartData";
			m_xls_page_name = "Income Potential";
		}
	}
}
