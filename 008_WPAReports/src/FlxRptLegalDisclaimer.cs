/*
 * Configures the legal disclaimer report. The constructor only fills in the base class's template,
 * working-copy and output paths and the page name used for this report's sheet.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptLegalDisclaimer : WPAReportsBaseClass
	{
		public FlxRptLegalDisclaimer() : base( WPATemplateReportType.LEGAL_DISCLAIMER )
		{
			m_xls_template_name = "LegalDisclaimerTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\LegalDisclaimerTemplate.xls";
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\LegalDisclaimerTemplateOutput.xls";
			m_xls_page_name = "Legal Disclaimer";
		}
	}
}
