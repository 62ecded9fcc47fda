using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AlnoBex;
using CyvaNo;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using WPAReports;
using Xunit;

namespace Tests
{
	// The report step: the print dialog lists the sections the licence's features allow, and the
	// custom report is built from the sections the user chose, in the order chosen. No unlock code
	// is given, so no feature is licensed.
	[Collection("Program")]
	public unsafe class ReportConfigTests
	{
		static DataTable GridTable(Control form, string grid_name)
		{
			return (DataTable)((Janus.Windows.GridEX.GridEX)form.Controls.Find(grid_name, true)[0]).DataSource;
		}

		static List<string> Column(DataTable tbl, int column)
		{
			List<string> values = new List<string>();
			foreach (DataRow row in tbl.Rows)
				values.Add(row[column].ToString());
			return values;
		}

		// Without the planner or wealth-and-income features the cash-flow, wealth and income rows
		// are left out; higher moments and risk budgets stay; each row carries its combined type.
		[Fact]
		public void PrintListFollowsTheLicencesFeatures()
		{
			WPALicenseManager.InitFromString(null, null, null);
			using (FormPrintReports form = new FormPrintReports())
			{
				DataTable list = GridTable(form, "m_grd_reportlist");
				List<string> names = Column(list, (int)FormPrintReports.FORMLIST_COLUMN.NAME);
				Assert.Equal(17, names.Count);
				Assert.Contains("Higher Moments", names);
				Assert.Contains("Risk Budgets", names);
				Assert.DoesNotContain("Cash Flows Setup", names);
				Assert.DoesNotContain("Wealth Distribution", names);
				Assert.Equal((int)COMBINED_REPORT_TYPE.RISK, (int)list.Rows[names.IndexOf("Expected Risk")][(int)FormPrintReports.FORMLIST_COLUMN.FCM_TYPE]);
			}
		}

		// The chosen sections show in the report list and leave the available list, which also
		// lacks the unlicensed wealth sections; the report has one page per chosen section, in order.
		[Fact]
		public void CustomReportIsBuiltFromTheChosenSections()
		{
			WPALicenseManager.InitFromString(null, null, null);
			BinaryDocumentMirror.CustomReportSettingsRowStruct settings = BinaryDocumentMirror.Instance().GetCustomReportSettingsRowStruct();
			settings.Clear();
			settings.m_list_sections.Add(CUSTOM_REPORT_SECTIONS.LEGAL_DISCLAIMER.ToString());
			settings.m_list_sections.Add(CUSTOM_REPORT_SECTIONS.COVER_PAGE.ToString());
			using (FormCustomReportConfig form = new FormCustomReportConfig())
			{
				form.OnFormActivate();
				List<string> chosen = Column(GridTable(form, "m_grd_report_sections"), (int)FormCustomReportConfig.REPORT_SECTION_TABLE_COLUMNS.VALUES);
				Assert.Equal(new[] { "LEGAL_DISCLAIMER", "COVER_PAGE" }, chosen);
				List<string> available = Column(GridTable(form, "m_grd_available_sections"), (int)FormCustomReportConfig.REPORT_SECTION_TABLE_COLUMNS.VALUES);
				Assert.Equal((int)CUSTOM_REPORT_SECTIONS.COUNT - 2 - 7 - 1, available.Count);
				Assert.DoesNotContain("COVER_PAGE", available);
				Assert.DoesNotContain("DISTRIBUTION_OF_WEALTH", available);
			}

			WPAReportsBaseClass rpt = new WPAReportBuilder().GenWFPCustomReport();
			Assert.NotNull(rpt);
			XlsFile xls = new XlsFile();
			xls.Open(rpt.GetReportOutputPath());
			Assert.Equal("Legal Disclaimer", xls.GetSheetName(1));
			Assert.Equal("Cover Page", xls.GetSheetName(2));
		}

		static int FindRow(XlsFile xls, object label)
		{
			for (int row = 1; row <= 100; row++)
				if (Equals(xls.GetCellValue(row, 1), label)) return row;
			return -1;
		}

		// The individual reports, built from the print dialog: the chosen step's page is visible and
		// carries the figures the step shows (the taxes step's federal rate) and the case and author.
		[Fact]
		public void CombinedReportPageCarriesTheStepsFigures()
		{
			WPALicenseManager.InitFromString(null, null, null);
			BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_federal_tax_rate = 0.31;
			using (FormPrintReports form = new FormPrintReports())
			{
				foreach (DataRow row in GridTable(form, "m_grd_reportlist").Rows)
					row[(int)FormPrintReports.FORMLIST_COLUMN.FLAG] = row[(int)FormPrintReports.FORMLIST_COLUMN.NAME].ToString() == "Effective Tax Rates";
				System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
				((Control)typeof(FormPrintReports).GetField("m_txt_casetitle", own).GetValue(form)).Text = "Test Case";
				((Control)typeof(FormPrintReports).GetField("m_txt_authorname", own).GetValue(form)).Text = "Test Author";
				typeof(FormPrintReports).GetMethod("DoOnGenerateClick", own).Invoke(form, null);
			}
			foreach (Form viewer in new List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
				if (viewer is CynoVan.FormFlexCelReportViewer) viewer.Close();

			XlsFile xls = new XlsFile();
			xls.Open(new FlxRptWFPCustomReport().GetReportOutputPath());
			xls.ActiveSheetByName = "Effective Tax Rates";
			Assert.Equal(TXlsSheetVisible.Visible, xls.SheetVisible);
			Assert.Equal(0.31, (double)xls.GetCellValue(FindRow(xls, "FederalTaxRate"), 2), 6);
			Assert.Equal("Test Case", xls.GetCellValue(FindRow(xls, "Case Title"), 2));
			Assert.Equal("Test Author", xls.GetCellValue(FindRow(xls, "Author Name"), 2));
		}

		// The asset-level risk pages each carry the step's figures for their own measure, whatever
		// measure the step showed.
		[Fact]
		public void AssetRiskReportPagesCarryTheirOwnMeasure()
		{
			WPALicenseManager.InitFromString(null, null, null);
			ConstructTests.SelectTwoAssets();
			RiskTests.SetTwoAssetEstimates();
			BinaryDocumentMirror.Instance().SetActiveCurrentWeightsMatrix(Matrices.Matrix(2, 1, 0.6, 0.4));
			HelperAssetLevelRiskAnalysis.Instance().SetSelectedPortfolio(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current);
			HelperAssetLevelRiskAnalysis.Instance().SetAssetLevelRiskAnalysisType(ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget);
			using (FormPrintReports form = new FormPrintReports())
			{
				foreach (DataRow row in GridTable(form, "m_grd_reportlist").Rows)
					row[(int)FormPrintReports.FORMLIST_COLUMN.FLAG] = row[(int)FormPrintReports.FORMLIST_COLUMN.NAME].ToString().Contains("Risk Budgets") || row[(int)FormPrintReports.FORMLIST_COLUMN.NAME].ToString().Contains("Sensitivities");
				typeof(FormPrintReports).GetMethod("DoOnGenerateClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, null);
			}
			foreach (Form viewer in new List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
				if (viewer is CynoVan.FormFlexCelReportViewer) viewer.Close();

			System.Collections.Hashtable forms = (System.Collections.Hashtable)typeof(FormFlowControlManager).GetField("m_hsh_form_id_to_form", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(FormFlowControlManager.Instance());
			FormAssetLevelRiskAnalysis step = (FormAssetLevelRiskAnalysis)((BaseModuleControl)forms[FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_ASSET_RISK_ANALYSIS]).GetFormPointer();
			DataTable results = (DataTable)typeof(FormAssetLevelRiskAnalysis).GetField("m_tbl_results", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(step);
			XlsFile xls = new XlsFile();
			xls.Open(new FlxRptWFPCustomReport().GetReportOutputPath());
			string[] pages = { "Risk Budgets", "Continuous Risk Budgets", "VaR Sensitivities" };
			ASSET_LEVEL_RISK_ANALYSIS_TYPE[] measures = { ASSET_LEVEL_RISK_ANALYSIS_TYPE.RiskBudget, ASSET_LEVEL_RISK_ANALYSIS_TYPE.CRiskBudget, ASSET_LEVEL_RISK_ANALYSIS_TYPE.VARSensitivty };
			for (int i = 0; i < 3; i++)
			{
				step.RepopulateForm(measures[i]);
				xls.ActiveSheetByName = pages[i];
				Assert.Equal((double)results.Rows[0][1], (double)xls.GetCellValue(FindRow(xls, results.Rows[0][0]), 2), 10);
			}
		}

		// The Portfolio Analysis report: its pages are visible, the template sheets hidden, and the
		// sections of the report step carry the case, client and author given.
		[Fact]
		public void PortfolioAnalysisReportPagesAreVisibleAndNameTheCase()
		{
			WPALicenseManager.InitFromString(null, null, null);
			HelperPRA.Instance().SetReportsParameters("PRA Case", "PRA Client", "PRA Author", false);
			WPAReportsBaseClass rpt = new WPAReportBuilder().GenPRAReport();
			XlsFile xls = new XlsFile();
			xls.Open(rpt.GetReportOutputPath());
			xls.ActiveSheetByName = "Report";
			Assert.NotEqual(TXlsSheetVisible.Visible, xls.SheetVisible);
			xls.ActiveSheetByName = "Introduction";
			Assert.Equal(TXlsSheetVisible.Visible, xls.SheetVisible);
			Assert.Equal("PRA Case", xls.GetCellValue(FindRow(xls, "Case Title"), 2));
			Assert.Equal("PRA Client", xls.GetCellValue(FindRow(xls, "Client Name"), 2));
			Assert.Equal("PRA Author", xls.GetCellValue(FindRow(xls, "Author Name"), 2));
		}
	}
}
