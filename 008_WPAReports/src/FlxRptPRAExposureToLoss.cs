/*
 * Sets up the exposure-to-loss section. It is one of the reports whose output carries a chart-data
 * sheet for the combined reports to copy.
 */
using FlexCel.XlsAdapter;

namespace WPAReports
{
	public class FlxRptPRAExposureToLoss : WPAReportsBaseClass
	{
		public FlxRptPRAExposureToLoss():
			base(WPAReportsBaseClass.WPATemplateReportType.PRA_EXPOSURE_TO_LOSS)
		{
			m_xls_template_name = "PRA_ExposureToLossTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + m_xls_template_name;
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
			m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"PRA_ExposureToLossTemplateOutput.xls";
			
			// An index above zero makes the combined reports copy sheet 2 of this report's output
			// into the master workbook as a hidden sheet.
			m_xls_chartdata_sheet_index = 2;
			m_xls_chartdata_sheet_name = "ExposureToLossChartData";

			m_xls_page_name = "Exposure to Loss";			
		}
	}
}
