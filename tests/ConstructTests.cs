/*
 * Drives asset selection, portfolio construction and the tax step against the shipped series and
 * the case DocumentManager provides, often through form members reached by reflection.
 * LoadSeriesAndCase sets that up, and SelectTwoAssets builds on it to hand two monthly series to
 * the selection helper the way the form would. The tests then check what arrives in the case, the
 * binary mirror and the forms. The save test writes and reopens a temp case file, then starts a
 * new case and returns to the welcome screen.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using AlnoBex;
using CyvaNo;
using Xunit;

namespace Tests
{
	// Building the case: asset selection, portfolio construction and taxes.
	[Collection("Program")]
	public class ConstructTests
	{
		/// <summary>
		/// The shipped files are looked up beside the test assembly, and the same directory becomes
		/// DocumentManager's base.
		/// </summary>
		static readonly string s_base_dir = Path.GetDirectoryName(typeof(Matricies).Assembly.Location);

		/// <summary>
		/// Every test in this class starts here, directly or through SelectTwoAssets. The base
		/// directory is set before DocumentManager.Instance() is called.
		/// </summary>
		static void LoadSeriesAndCase()
		{
			TimeSeriesTests.LoadShippedSeries();
			DocumentManager.SetBaseDirectory(s_base_dir);
			DocumentManager.Instance();
		}

		// The two monthly series the selection form would hand over, in the display orders given.
		internal static void SelectTwoAssets(int first = 1, int second = 2)
		{
			LoadSeriesAndCase();
			DataTable selected = new DataTable();
			// There is one untitled column per SELECTED_ASSETS_COLUMNS value below COUNT. The rows
			// below fill them by position, so their value order must follow the enum's column
			// order.
			for (int i = 0; i < (int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.COUNT; i++)
				selected.Columns.Add();
			// The first and second arguments become the two rows' display orders, so
			// SelectTwoAssets(2, 1) swaps the instruments.
			selected.Rows.Add("US Large Cap Equity", "US", "", "Asset", "Zenrifen", "", "Monthly", first, false, 0);
			selected.Rows.Add("Europe Equity", "Europe", "", "Asset", "Zenrifen", "", "Monthly", second, false, 0);
			// The helper must report success; a selection it rejects fails the calling test right
			// here.
			Assert.True(HelperAssetSelection.Instance().OnAssetSelectionFormDeactivate(selected));
		}

		static object Call(object target, string method, params object[] args)
		{
			// GetMethod returns null for an unknown name, and Invoke then throws
			// NullReferenceException. An exception raised inside the invoked method arrives
			// wrapped in TargetInvocationException.
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		static T Field<T>(object target, string field)
		{
			// Only non-public instance fields are searched, so a public field of that name is not
			// found.
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		static Janus.Windows.GridEX.GridEXRow FindRow(Janus.Windows.GridEX.GridEX grid, string series_name)
		{
			// This is a linear scan of the SeriesName cell text. Returning null for no match lets
			// a test show that a series has left the list.
			foreach (Janus.Windows.GridEX.GridEXRow row in grid.GetRows())
				if (row.Cells["SeriesName"].Text == series_name)
					return row;
			return null;
		}

		[Fact]
		public void ChosenSeriesBecomeTheInstrumentsInOrderWithTheirCommonReturnWindow()
		{
			LoadSeriesAndCase();
			FormAssetSelection form = new FormAssetSelection();
			// The form gets its handle without being shown before RepopulateForm fills its grids.
			form.CreateControl();
			Call(form, "RepopulateForm");
			Janus.Windows.GridEX.GridEX zenrifen = Field<Janus.Windows.GridEX.GridEX>(form, "m_grd_zenrifen");
			// Instruments of the case come in chosen; a double click takes each out again.
			Janus.Windows.GridEX.GridEX chosen = Field<Janus.Windows.GridEX.GridEX>(form, "m_grd_selected_no_dv");
			// Row 0 is read again on each pass, and the loop ends only when the grid is empty, so
			// the picks below start from no instruments.
			while (chosen.GetRows().Length > 0)
				Call(form, "DoOnSelectedRowDoubleClicked", chosen.GetRow(0));
			// The order of this array gives the picks display orders 1 and 2.
			foreach (string name in new[] { "US Large Cap Equity", "Europe Equity" })
				Call(form, "DoOnRowDoubleClicked", TIME_SERIES_DATA_SOURCE.Zenrifen, FindRow(zenrifen, name));

			DataTable selected = Field<DataTable>(form, "m_tbl_selected");
			Assert.Equal(2, selected.Rows.Count);
			// The short name is the display name; the order follows the choosing.
			Assert.Equal("US Large Cap", selected.Rows[0][(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_NAME]);
			Assert.Equal(2, selected.Rows[1][(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER]);
			// A chosen series leaves the list it was chosen from.
			Assert.Null(FindRow(zenrifen, "Europe Equity"));

			Assert.True(HelperAssetSelection.Instance().OnAssetSelectionFormDeactivate(selected));
			Assert.Equal(2, DocumentNavigation.GetNumInstruments());
			Assert.Equal("Europe Equity", HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(2).m_time_series_name);
			// The returns run 01/2000-12/2009; both series have values from 01/2002 (row 24).
			Assert.Equal(24, BinaryDocumentMirror.Instance().GetCommonBeginDateIndex());
			// Index 119 is the 120th month, 12/2009, so the common window from row 24 spans 96
			// months.
			Assert.Equal(119, BinaryDocumentMirror.Instance().GetCommonEndDateIndex());

			// A series chosen a second time carries its number, and the step shows it with it again.
			DataRow again = selected.NewRow();
			// ItemArray copies every column value of row 0, so the new row names the same series.
			// Only its display order and duplicate id are changed after that.
			again.ItemArray = selected.Rows[0].ItemArray;
			again[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DISPLAY_ORDER] = 3;
			again[(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID] = 1;
			selected.Rows.Add(again);
			Assert.True(HelperAssetSelection.Instance().OnAssetSelectionFormDeactivate(selected));
			Call(form, "RepopulateForm");
			// Convert.ToInt32 accepts the cell whether the column holds a number or a string.
			Assert.Equal(1, System.Convert.ToInt32(selected.Rows[2][(int)HelperAssetSelection.SELECTED_ASSETS_COLUMNS.DUPLICATE_ASSET_ID]));
		}

		// Moving an instrument up keeps the current weights of the instruments, in their new order.
		[Fact]
		public unsafe void AMovedInstrumentKeepsItsCurrentWeight()
		{
			SelectTwoAssets();
			HelperPortfolioConstruction construction = HelperPortfolioConstruction.Instance();
			// Weights are set by instrument id. Reselecting with the orders swapped must keep each
			// weight with its instrument, so reading them in display order gives 0.3, then 0.7.
			construction.SetCurrentWeightToDocument(construction.GetInstrumentRowByDisplayOrder(1).m_instrument_id, 0.7);
			construction.SetCurrentWeightToDocument(construction.GetInstrumentRowByDisplayOrder(2).m_instrument_id, 0.3);
			SelectTwoAssets(2, 1);
			mwArray* weights = mwCommon.CreatePointer();
			Assert.True(construction.GetCurrentWeights(weights));
			Assert.Equal(new[] { 0.3, 0.7 }, HelperReturns.ReadValues(weights));
		}

		// A row moved up twice shows and is saved in its new order; Save As with the step still
		// open writes the series chosen there.
		[Fact]
		public void MovedAndChosenSeriesOfTheOpenStepAreSaved()
		{
			LoadSeriesAndCase();
			string file = Path.Combine(Path.GetTempPath(), "ConstructTestsCase.xml");
			// Making selection the current step means the step is still open when Save As runs.
			FormFlowControlManager.Instance().SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS);
			try
			{
				// The step's own form (a test's new form takes the name Instance() gives).
				FormAssetSelection form = ((FormAssetSelection.BaseModuleFormAssetSelection)Field<Hashtable>(FormFlowControlManager.Instance(), "m_hsh_form_id_to_form")[FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_SELECT_ASSETS]).m_form_asset_selection;
				form.CreateControl();
				Janus.Windows.GridEX.GridEX zenrifen = Field<Janus.Windows.GridEX.GridEX>(form, "m_grd_zenrifen");
				Janus.Windows.GridEX.GridEX chosen = Field<Janus.Windows.GridEX.GridEX>(form, "m_grd_selected_no_dv");
				while (chosen.GetRows().Length > 0)
					Call(form, "DoOnSelectedRowDoubleClicked", chosen.GetRow(0));
				foreach (string name in new[] { "US Large Cap Equity", "Europe Equity", "US Real Estate" })
					Call(form, "DoOnRowDoubleClicked", TIME_SERIES_DATA_SOURCE.Zenrifen, FindRow(zenrifen, name));
				// Row 2 is the third pick. Two moves up take it from index 2 to index 1 and then
				// 0: Real Estate, US Large Cap, Europe.
				chosen.Row = 2;
				Call(form, "DoOnBtnMoveUp");
				Call(form, "DoOnBtnMoveUp");
				// The chosen grid keys its series column SERIES_NAME, unlike the SeriesName key
				// FindRow reads on the source grid.
				Assert.Equal("US Real Estate", chosen.GetRow(0).Cells["SERIES_NAME"].Text);

				Assert.True(DocumentManager.DoOnFileSaveAsClick(file));
				DocumentManager.DoOnFileOpenClick(file);
				Assert.Equal(3, DocumentNavigation.GetNumInstruments());
				Assert.Equal("US Real Estate", HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(1).m_time_series_name);
			}
			finally
			{
				// Even when an assert fails, this resets to a new case and the welcome screen, so
				// the current step and the saved instruments do not carry into the next test run.
				DocumentManager.DoOnCreateNewClick();
				FormFlowControlManager.Instance().DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				File.Delete(file);
			}
		}

		[Fact]
		public unsafe void EditedWeightsGoToTheMirrorAndTheCaseAndComeBackOnRepopulate()
		{
			SelectTwoAssets();
			FormPortfolioConstruction form = new FormPortfolioConstruction();
			Call(form, "RepopulateForm");
			// One row per instrument; the weights are edited in the table, and
			// DoOnCurrentWeightsChange pushes them to the mirror and to the case.
			DataTable table = Field<DataTable>(form, "m_tbl_portfolio_construction");
			Assert.Equal(2, table.Rows.Count);
			table.Rows[0][(int)FormPortfolioConstruction.COLUMNS.CURRENT] = 0.6;
			table.Rows[1][(int)FormPortfolioConstruction.COLUMNS.CURRENT] = 0.4;
			Call(form, "DoOnCurrentWeightsChange");

			double[] weights = new double[2];
			mwArray* matrix = mwCommon.CreatePointer();
			Assert.True(HelperPortfolioConstruction.Instance().GetCurrentWeights(matrix));
			fixed (double* p = weights)
				Library.NativeMethods.array_ref_get_numeric_mxDouble(matrix->m_pr, p, 2);
			Assert.Equal(new[] { 0.6, 0.4 }, weights);
			// Display order 2 is the second table row, so its case weight must be 0.4.
			string asset_id = HelperPortfolioConstruction.Instance().GetAssetIdByDisplayOrder(2);
			Assert.Equal(0.4, HelperPortfolioConstruction.Instance().GetCPortfolioInstrumentByID(asset_id).m_weight);

			// The 0.0 is never sent through the change handler, so the stored weight stays 0.4.
			// Repopulating rebuilds the row from the stored weight and overwrites the edit.
			table.Rows[1][(int)FormPortfolioConstruction.COLUMNS.CURRENT] = 0.0;
			Call(form, "RepopulateForm");
			Assert.Equal(0.4, table.Rows[1][(int)FormPortfolioConstruction.COLUMNS.CURRENT]);
		}

		static void SetTaxVector(string column, params double[] values)
		{
			// The values are stored in instrument order. With no values, as for capital gains
			// further down, an empty vector is stored.
			BinaryDocumentMirror.Instance().SetTaxVector(column, new ArrayList(values));
		}

		[Fact]
		public unsafe void EffectiveTaxRateTaxesEachRealizedShareAtItsRatePlusStateAndSurvivesTheCase()
		{
			SelectTwoAssets();
			BinaryDocumentMirror.Instance().SetTaxAnalysisRowStruct(new BinaryDocumentMirror.TaxAnalysisRowStruct());
			Assert.True(HelperTaxes.Instance().LoadTaxVectorsFromDocument());
			// Qualified dividends 15%, capital gains 20% (the defaults); state 5%.
			SetTaxVector(HelperTaxes.FEDERAL_RATE, 0.35, 0.30);
			SetTaxVector(HelperTaxes.STATE_RATE, 0.05, 0.05);
			SetTaxVector(HelperTaxes.ORDINARY_INCOME, 0.5, 0.0);
			SetTaxVector(HelperTaxes.QUALIFIED_DIVIDENDS, 0.2, 0.1);
			SetTaxVector(HelperTaxes.CAPITAL_GAINS, 0.1, 0.3);
			SetTaxVector(HelperTaxes.UNREALIZED_GAINS, 0.2, 0.6);

			// Instrument 1: ordinary income 0.5 at 0.35 + 0.05, dividends 0.2 at 0.15 + 0.05, and
			// gains 0.1 at 0.20 + 0.05 give 0.20 + 0.04 + 0.025 = 0.265. Instrument 2: 0.02 +
			// 0.075 = 0.095.
			Assert.True(HelperTaxes.Instance().RecalculateEffectiveTaxRates());
			ArrayList effective = BinaryDocumentMirror.Instance().GetTaxVector(HelperTaxes.CALCULATED_EFFECTIVE_TAX_RATE);
			Assert.Equal(0.5 * 0.40 + 0.2 * 0.20 + 0.1 * 0.25, (double)effective[0], 12);
			// The unrealized share and the instrument's federal rate on dividends and gains are not taxed.
			Assert.Equal(0.1 * 0.20 + 0.3 * 0.25, (double)effective[1], 12);

			// The mode is written into the mirror's struct through the pointer.
			// SaveTaxAttributesToDocument then stores it under the enum's name.
			BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct()->m_effective_tax_method = (int)EFFECTIVE_TAX_MODE.UserDefined;
			Assert.True(HelperTaxes.Instance().SaveTaxAttributesToDocument());
			Assert.True(HelperTaxes.Instance().SaveTaxVectorsToDocument());
			Assert.Equal("UserDefined", HelperTaxes.Instance().GetTaxesRow().m_effective_tax_mode);
			// Emptying capital gains in the mirror and then reloading shows that the vector came
			// back from the case, not from the mirror.
			SetTaxVector(HelperTaxes.CAPITAL_GAINS);
			Assert.True(HelperTaxes.Instance().LoadTaxVectorsFromDocument());
			Assert.Equal(new ArrayList { 0.1, 0.3 }, BinaryDocumentMirror.Instance().GetTaxVector(HelperTaxes.CAPITAL_GAINS));
		}
	}
}
