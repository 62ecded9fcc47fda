/*
 * Sets up the individual VaR sensitivity reports. It sets the template, the working-copy path, the
 * output path and the page name.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptVaRSensitivitiesIndividualReports : WPAReportsBaseClass
	{
		public FlxRptVaRSensitivitiesIndividualReports():
			base(WPAReportsBaseClass.WPATemplateReportType.VAR_SENSITIVITIES)
		{
			m_xls_template_name = "VARSensitivityIndividualReportTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            // The output file name spells "Reports", while the template name says "Report". Each
            // is set on its own.
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"VARSensitivityIndividualReportsTemplateOutput.xls";
			m_xls_page_name = "VaR Sensitivities";	
		}
	}
}
