/*
 * Assembles a custom report from sub-reports queued with AddSubReport. Each sub-report is run to
 * its own output file, and any chart-data sheet it has is copied in hidden. A visible page is then
 * cloned from a template sheet, and its first cell gets an include tag that points at that output
 * file. The working template is saved after each page, and the base run follows once all pages are
 * added.
 */
using System.Collections;
using FlexCel.XlsAdapter;
using FlexCel.Core;

namespace WPAReports
{
	public class FlxRptWFPCustomReport : WPAReportsBaseClass
	{
		/// <summary>
		/// Sub-reports in the order they were added. Each entry is cast back to WPAReportsBaseClass
		/// on every use.
		/// </summary>
		private System.Collections.ArrayList m_list_sub_reports = null;

		public FlxRptWFPCustomReport(): 
			base(WPAReportsBaseClass.WPATemplateReportType.WFP_CUSTOM_REPORT)
		{
			m_list_sub_reports = new ArrayList();
			m_xls_template_name = "WFPCustomReportTemplate.xls";
            m_xls_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\" + @"WFPCustomReportTemplate.xls";
            m_xls_working_template_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Working\" + m_xls_template_name;
            m_xls_report_output_path = System.Windows.Forms.Application.StartupPath + @"\ReportTemplates\Output\" + @"WFPCustomReportTemplateOutput.xls";
		}

		public void AddSubReport(WPAReportsBaseClass rpt)
		{
			m_list_sub_reports.Add(rpt);
		}

		public override void RunFlexCelReport()
		{
			ClearWorkingTemplateFolder();

			// A missing template means no sub-report runs and no base run happens.
			if (System.IO.File.Exists(m_xls_template_path))
			{
				XlsFile xls_master_report = new XlsFile(true);
				xls_master_report.Open(m_xls_template_path);
				xls_master_report.Save(m_xls_working_template_path);

				// Iterates from last to first. Each page copy is inserted at sheet position 1, so
				// the sub-report added first ends up frontmost.
				for (int i=m_list_sub_reports.Count-1; i >= 0; i--)
				{
					WPATemplateReportType report_type = ((WPAReportsBaseClass) m_list_sub_reports[i]).GetWPATemplateReportType();
		            ((WPAReportsBaseClass) m_list_sub_reports[i]).OnReportStart();
		            ((WPAReportsBaseClass) m_list_sub_reports[i]).OnDataInitialize();
		            ((WPAReportsBaseClass) m_list_sub_reports[i]).RunFlexCelReport();

					// A sub-report with a chart-data index above zero contributes that sheet from
					// its output. The copy is renamed after the source sheet and hidden.
					if (((WPAReportsBaseClass) m_list_sub_reports[i]).GetChartDataSheetIndex() > 0)
					{
						XlsFile xls_sub_report = new XlsFile(true);
						xls_sub_report.Open(((WPAReportsBaseClass) m_list_sub_reports[i]).GetReportOutputPath());
						xls_master_report.InsertAndCopySheets(((WPAReportsBaseClass) m_list_sub_reports[i]).GetChartDataSheetIndex(), 1, 1, xls_sub_report);
						string sub_container_page_name = xls_sub_report.GetSheetName(((WPAReportsBaseClass) m_list_sub_reports[i]).GetChartDataSheetIndex());
						// Relies on the copy taking the default name "Sheet" plus the new sheet
						// count, for example "Sheet9" with nine sheets.
						xls_master_report.ActiveSheetByName = "Sheet" + xls_master_report.SheetCount;
						xls_master_report.SheetName = sub_container_page_name;						
						xls_master_report.SheetVisible = TXlsSheetVisible.Hidden;

					}



					// Set visible to false on all templates
					xls_master_report.ActiveSheetByName = "Report";
					xls_master_report.SheetVisible = TXlsSheetVisible.Hidden;

					// The report type decides which hidden template sheet stays active to be
					// cloned. A cover page uses ReportCover, the correlation and asset-allocation
					// types use their own Tmp sheets, and anything else uses Report.
					if (report_type == WPATemplateReportType.COVER_PAGE)
					{
						xls_master_report.ActiveSheetByName = "ReportCover";
						xls_master_report.SheetVisible = TXlsSheetVisible.Hidden;
					}
					else if (report_type == WPATemplateReportType.CORRELATION)
					{
						xls_master_report.ActiveSheetByName = "CorrelationTmp";
						xls_master_report.SheetVisible = TXlsSheetVisible.Hidden;
					}
					else if (report_type == WPATemplateReportType.ASSET_ALLOCATION)
					{
						xls_master_report.ActiveSheetByName = "AssetAllocationTmp";
						xls_master_report.SheetVisible = TXlsSheetVisible.Hidden;
					}


					// Clones the active template sheet within the master. The template stays
					// hidden and only the clone is shown.
					xls_master_report.InsertAndCopySheets(xls_master_report.ActiveSheet, 1, 1);
					xls_master_report.ActiveSheetByName = "Sheet" + xls_master_report.SheetCount;

					string excel_page_name = ((WPAReportsBaseClass) m_list_sub_reports[i]).GetPageName();
					// When the plain name is rejected with an exception, the fallback tries "Name
					// (1)" through "Name (9)". For example, two sub-reports both named "Value at
					// Risk" can give the second one "Value at Risk (1)". If all nine attempts
					// fail, the sheet keeps its default name.
					try
					{
						xls_master_report.SheetName = excel_page_name;
					}
					catch
					{
						bool inserted = false;
						int k=1;
						while (!inserted && k < 10)
						{
							try
							{
								xls_master_report.SheetName = string.Format("{0} ({1})", excel_page_name, k);
								inserted = true;
							}
							catch
							{
								k++;
							}
						}
					}
					xls_master_report.SheetVisible = TXlsSheetVisible.Visible;
					// Cell A1 gets a FlexCel include tag for the Main range of this sub-report's
					// output file. The path reaches the Output folder from the Working folder
					// through ..\Output.
					string conctenate_report = "<#include(..\\Output\\" + ((WPAReportsBaseClass) m_list_sub_reports[i]).GetReportOutputFileName() + ";Main;__;static)>";
					xls_master_report.SetCellValue(1, 1, conctenate_report);

					// Cell A2 gets a delete-range tag spanning A11 down to row 65536, the last row
					// of an .xls sheet.
					xls_master_report.SetCellValue(2, 1, @"<#delete range(a11:a65536;__)>");

					// Each new page takes the paper size from GetPrintingSize.
					xls_master_report.PrintPaperSize = GetPrintingSize();

					// Saved on every pass, so the working file on disk holds all pages built so
					// far.
					xls_master_report.Save(m_xls_working_template_path);
				}
				base.RunFlexCelReport();
			}
		}

	}
}
