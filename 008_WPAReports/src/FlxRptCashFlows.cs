/*
 * Configures the Cash Flows appendix report. The base class does the running, and this constructor
 * only supplies the template, working-copy and output paths under the startup folder, plus the
 * page name used as the sheet title.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptCashFlows : WPAReportsBaseClass
	{
		
		public FlxRptCashFlows() : base( WPATemplateReportType.CASH_FLOWS )
		{
			m_xls_template_name = "AppendixCashFlowsTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\AppendixCashFlowsTemplateOutput.xls";
			m_xls_page_name = "Cash Flows";
		}
	}
}
