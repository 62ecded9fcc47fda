/*
 * Configures the Define Portfolios report by pointing the base class at its template, working copy
 * and output file under the startup folder, and by naming the page it adds to a combined workbook.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptDefinePortfolios : WPAReportsBaseClass
	{
		public FlxRptDefinePortfolios() : base( WPATemplateReportType.DEFINE_PORTFOLIOS )
		{
			m_xls_template_name = "DefinePortfoliosTemplate.xls";
            m_xls_template_path = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+	m_xls_template_name;
			m_xls_report_output_path = Application.StartupPath + "\\ReportTemplates\\Output\\DefinePortfoliosTemplateOutput.xls";
			m_xls_page_name = "Define Portfolios";
		}
	}
}
