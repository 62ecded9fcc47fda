/*
 * Builds the combined PRA workbook from sub-reports queued with AddSubReport. RunFlexCelReport
 * copies the master template into the Working folder and runs each sub-report to produce its own
 * output file. It copies in any chart-data sheet that sub-report produced and hands each
 * sub-report to ProcessSubReportToMaster. The base run follows once every sub-report is done.
 */
using System.Collections;
using FlexCel.XlsAdapter;
using FlexCel.Core;

namespace WPAReports
{
	public class FlxRptPRAReport : WPAReportsBaseClass
	{
		/// <summary>
		/// Sub-reports in the order AddSubReport received them. Every read casts the entries back
		/// to WPAReportsBaseClass.
		/// </summary>
		private System.Collections.ArrayList m_list_sub_reports = null;


		public FlxRptPRAReport(): 
			base(WPAReportsBaseClass.WPATemplateReportType.PORTFOLIO_ANALYSIS)
		{
			m_list_sub_reports = new ArrayList();
			m_xls_template_name = "WPAPRAReportTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + @"WPAPRAReportTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"WPAPRAReportTemplateOutput.xls";
		}

		public void AddSubReport(WPAReportsBaseClass rpt)
		{
			m_list_sub_reports.Add(rpt);
		}

		public override void RunFlexCelReport()
		{
			// Cleared before anything is written there.
			ClearWorkingTemplateFolder();

			// If the master template is missing, the method returns without running any sub-report
			// or the base report.
			if (System.IO.File.Exists(m_xls_template_path))
			{
				XlsFile xls_master_report = new XlsFile(true);
				xls_master_report.Open(m_xls_template_path);
				// The master starts as a plain copy of the template in the Working folder.
				xls_master_report.Save(m_xls_working_template_path);

				// Walks the list from the last added sub-report to the first.
				for (int i=m_list_sub_reports.Count-1; i >= 0; i--)
				{
					WPATemplateReportType report_type = ((WPAReportsBaseClass) m_list_sub_reports[i]).GetWPATemplateReportType();

					// Run each sub report and copy their chart data sheet properly
		            ((WPAReportsBaseClass) m_list_sub_reports[i]).OnReportStart();
		            ((WPAReportsBaseClass) m_list_sub_reports[i]).OnDataInitialize();
		            ((WPAReportsBaseClass) m_list_sub_reports[i]).RunFlexCelReport();

					// Only a sub-report whose chart-data index is above zero, such as the reports
					// that set it to 2, gets that sheet copied from its output file, renamed after
					// the source sheet and hidden.
					if (((WPAReportsBaseClass) m_list_sub_reports[i]).GetChartDataSheetIndex() > 0)
					{	
						XlsFile xls_sub_report = new XlsFile(true);
						xls_sub_report.Open(((WPAReportsBaseClass) m_list_sub_reports[i]).GetReportOutputPath());
						xls_master_report.InsertAndCopySheets(((WPAReportsBaseClass) m_list_sub_reports[i]).GetChartDataSheetIndex(), 1, 1, xls_sub_report);
						string sub_container_page_name = xls_sub_report.GetSheetName(((WPAReportsBaseClass) m_list_sub_reports[i]).GetChartDataSheetIndex());
						// Relies on the copied sheet carrying the default name "Sheet" plus the
						// new sheet count, for example "Sheet7" when the master now holds seven
						// sheets.
						xls_master_report.ActiveSheetByName = "Sheet" + xls_master_report.SheetCount;
						xls_master_report.SheetName = sub_container_page_name;						
						xls_master_report.SheetVisible = TXlsSheetVisible.Hidden;

					}

					// An efficient-portfolios sub-report is passed over twice, with "Main2" first
					// and then "Main". Every other type is passed only with "Main".
					if (report_type == WPATemplateReportType.PRA_EFFICIENT_PORTFOLIOS)
					{
						ProcessSubReportToMaster(xls_master_report, report_type, m_list_sub_reports, i, "Main2");
					}

					ProcessSubReportToMaster(xls_master_report, report_type, m_list_sub_reports, i, "Main");


				} // Loop subreports

				base.RunFlexCelReport();

			}
		}
	}
}
