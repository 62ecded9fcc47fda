using System;
using System.Data;
using System.IO;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using WPAReports;
using Xunit;

namespace Tests
{
	// A report page copies its template from ReportTemplates to Working, fills it with the values and
	// tables its handlers hand over and writes Output; the composite report pulls each page's output
	// into a sheet of its own. Paths are built as the report classes build them, under a folder of
	// the test's instead of the exe's.
	public class ReportTests : IDisposable
	{
		static readonly string TemplateDir = Path.Combine(Path.GetDirectoryName(typeof(WPAReportsBaseClass).Assembly.Location), "ReportTemplates");
		readonly string m_dir = Path.Combine(Path.GetTempPath(), "ReportTests" + Guid.NewGuid().ToString("N"));

		public ReportTests()
		{
			Directory.CreateDirectory(Path.Combine(m_dir, "ReportTemplates", "Working"));
			Directory.CreateDirectory(Path.Combine(m_dir, "ReportTemplates", "Output"));
		}

		public void Dispose()
		{
			Directory.Delete(m_dir, true);
		}

		class DistributionMetricsReport : FlxRptDistributionMetrics
		{
			internal DistributionMetricsReport(string dir)
			{
				m_xls_template_path = Path.Combine(TemplateDir, m_xls_template_name);
				m_xls_working_template_path = dir + "\\ReportTemplates\\Working\\" + m_xls_template_name;
				m_xls_report_output_path = dir + "\\ReportTemplates\\Output\\DistributionMetricsTemplateOutput.xls";
			}
		}

		class CustomReport : FlxRptWFPCustomReport
		{
			internal CustomReport(string dir)
			{
				m_xls_template_path = Path.Combine(TemplateDir, m_xls_template_name);
				m_xls_working_template_path = dir + "\\ReportTemplates\\Working\\" + m_xls_template_name;
				m_xls_report_output_path = dir + "\\ReportTemplates\\Output\\WFPCustomReportTemplateOutput.xls";
			}
		}

		static DataTable Distributions()
		{
			DataTable tbl = new DataTable();
			tbl.Columns.Add("NAME");
			tbl.Columns.Add("RESULT", typeof(double));
			tbl.Columns.Add("RESULT_STRING");
			tbl.Rows.Add("Empirical", 0.0123, "1.23%");
			tbl.Rows.Add("Analytical", 0.0456, "4.56%");
			tbl.Rows.Add("Spread", 0.0333, "3.33%");
			return tbl;
		}

		static int FindRow(XlsFile xls, int col, object value)
		{
			for (int row = 1; row <= 100; row++)
				if (Equals(xls.GetCellValue(row, col), value)) return row;
			return -1;
		}

		static void FillDistributionMetrics(WPAReportsBaseClass rpt)
		{
			rpt.SetFieldValue("TableTitle", "Current Distribution Metrics");
			rpt.AddDataTable("tbl", Distributions());
		}

		[Fact]
		public void ReportFillsTheTemplateWithItsValuesAndOneRowPerTableRow()
		{
			DistributionMetricsReport rpt = new DistributionMetricsReport(m_dir);
			rpt.SetOnDataInitializeHandler(FillDistributionMetrics);
			rpt.OnDataInitialize();
			rpt.RunFlexCelReport();

			XlsFile xls = new XlsFile();
			xls.Open(rpt.GetReportOutputPath());
			int title = FindRow(xls, 2, "Current Distribution Metrics");
			Assert.True(title > 0);
			// TableSubTitle was never given: its tag's cell is left empty.
			Assert.Equal("TableSubTitle", xls.GetCellValue(title + 1, 1));
			Assert.Null(xls.GetCellValue(title + 1, 2));
			int first = FindRow(xls, 1, "Empirical");
			Assert.Equal(new object[] { "Analytical", 0.0456, "4.56%" }, new object[] { xls.GetCellValue(first + 1, 1), xls.GetCellValue(first + 1, 2), xls.GetCellValue(first + 1, 3) });
			Assert.Equal("Spread", xls.GetCellValue(first + 2, 1));
			Assert.Null(xls.GetCellValue(first + 3, 1));
			Assert.False(File.Exists(rpt.GetWorkingTemplatePath()));
		}

		// The report output opens in the viewer (006), which shows its pages.
		[Fact]
		public void ViewerOpensTheReportOutputWithItsPages()
		{
			DistributionMetricsReport rpt = new DistributionMetricsReport(m_dir);
			rpt.SetOnDataInitializeHandler(FillDistributionMetrics);
			rpt.OnDataInitialize();
			rpt.RunFlexCelReport();

			using (CynoVan.FormFlexCelReportViewer viewer = new CynoVan.FormFlexCelReportViewer(rpt.GetReportOutputPath()))
			{
				FlexCel.Winforms.FlexCelPreview preview = (FlexCel.Winforms.FlexCelPreview)typeof(CynoVan.FormFlexCelReportViewer)
					.GetField("m_flxcel_preview", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(viewer);
				Assert.True(preview.TotalPages > 0);

				// Open of another output, after paging on in a longer one, counts the new file's pages.
				CustomReport longer = new CustomReport(m_dir);
				for (int i = 0; i < 2; i++)
				{
					DistributionMetricsReport page = new DistributionMetricsReport(m_dir);
					page.SetOnDataInitializeHandler(FillDistributionMetrics);
					longer.AddSubReport(page);
				}
				longer.RunFlexCelReport();
				viewer.LoadFile(longer.GetReportOutputPath());
				preview.StartPage = preview.TotalPages;
				viewer.LoadFile(rpt.GetReportOutputPath());
				object box = typeof(CynoVan.FormFlexCelReportViewer).GetField("edPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(viewer);
				Assert.Equal("Page 1 of " + preview.TotalPages, ((System.Windows.Forms.Control)box).Text);
			}
		}

		[Fact]
		public void CustomReportGivesEachPageASheetNamedForItAndHoldingThePageOutput()
		{
			CustomReport root = new CustomReport(m_dir);
			for (int i = 0; i < 2; i++)
			{
				DistributionMetricsReport page = new DistributionMetricsReport(m_dir);
				page.SetOnDataInitializeHandler(FillDistributionMetrics);
				root.AddSubReport(page);
			}
			root.SetPrintingSize("A4");
			root.RunFlexCelReport();

			XlsFile xls = new XlsFile();
			xls.Open(root.GetReportOutputPath());
			// Pages keep the order they were added in; a page name that is taken gets " (1)".
			Assert.Equal("Distribution Metrics (1)", xls.GetSheetName(1));
			Assert.Equal("Distribution Metrics", xls.GetSheetName(2));
			xls.ActiveSheetByName = "Distribution Metrics";
			Assert.Equal(TXlsSheetVisible.Visible, xls.SheetVisible);
			Assert.Equal(TPaperSize.A4, xls.PrintPaperSize);
			// The whole "Main" range of the page output is there, table rows included.
			Assert.Equal("Distribution Metrics", xls.GetCellValue(1, 1));
			Assert.Equal("Spread", xls.GetCellValue(FindRow(xls, 1, "Empirical") + 2, 1));
			xls.ActiveSheetByName = "Report";
			Assert.Equal(TXlsSheetVisible.Hidden, xls.SheetVisible);
		}
	}
}
