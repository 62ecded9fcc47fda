/*
 * Configures the effective tax rates appendix. The constructor only fills in the base class's file
 * locations under the startup folder and the page name used as this report's sheet title.
 */
using System.Windows.Forms;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Report;

namespace WPAReports
{
	public class FlxRptEffectiveTaxRates : WPAReportsBaseClass
	{
		public FlxRptEffectiveTaxRates() : base( WPATemplateReportType.EFFECTIVE_TAX_RATES )
		{
			m_xls_template_name = "AppendixEffectiveTaxRatesTemplate.xls";
			m_xls_template_path		    = Application.StartupPath + "\\ReportTemplates\\" + m_xls_template_name;
			m_xls_working_template_path = Application.StartupPath + "\\ReportTemplates\\Working\\"+m_xls_template_name;
			m_xls_report_output_path	= Application.StartupPath + "\\ReportTemplates\\Output\\AppendixEffectiveTaxRatesTemplateOutput.xls";
			m_xls_page_name = "Effective Tax Rates";
		}
	}
}
