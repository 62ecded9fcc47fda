/*
 * Configures the portfolio allocations report. When merged into a combined workbook, its sheet is
 * titled "Absolute Allocations". The constructor otherwise only sets the base class's template,
 * working-copy and output paths.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptPortfolioAllocations : WPAReportsBaseClass
	{
		public FlxRptPortfolioAllocations() : base( WPATemplateReportType.PORTFOLIO_ALLOCATIONS )
		{
			m_xls_template_name = "PortfolioAllocationsTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\PortfolioAllocationsTemplateOutput.xls";
			m_xls_page_name = "Absolute Allocations";
		}
	}
}
