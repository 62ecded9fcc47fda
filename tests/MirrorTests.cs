/*
 * Drives the case mirror returned by BinaryDocumentMirror.Instance() through its setters and
 * getters and checks what it reads back: the changed-document flag, optimal-weight rows keyed by
 * source and display order, active benchmark weights, the three kinds of constraint list, and
 * group definitions with their asset scalars. Tests first clear the parts they read, so entries
 * other tests left in the shared mirror do not change the asserts. Matrix and Values build the
 * input columns and read the numbers back.
 */
using System.Collections;
using CyvaNo;
using Xunit;
using static Tests.Matrices;

namespace Tests
{
	// The in-memory mirror of the case (BinaryDocumentMirror) that the helpers and forms share.
	public unsafe class MirrorTests
	{
		/// <summary>
		/// Looks the mirror up again on each use instead of holding it in a field.
		/// </summary>
		static BinaryDocumentMirror Mirror { get { return BinaryDocumentMirror.Instance(); } }

		[Fact]
		public void AnEditMarksTheDocumentChangedUntilSaveOrLoadClearsIt()
		{
			Mirror.ClearChangesToDocFlag();
			// Plain reads after the clear, to show that getters leave the flag down.
			Mirror.GetPortfolioConstraintList();
			Mirror.GetPortfolioName(1);
			Assert.False(Mirror.GetChangesToDocFlag());

			Mirror.SetPortfolioName(2, "Index");
			Assert.True(Mirror.GetChangesToDocFlag());
			Mirror.ClearChangesToDocFlag();
			Assert.False(Mirror.GetChangesToDocFlag());

			// A value set again as it was is not an edit, nor are estimates going stale or fresh
			// (the input that makes them stale marks the case).
			Mirror.SetPortfolioName(2, "Index");
			Mirror.SetReturnEstimatesDirty(false);
			Mirror.SetRiskEstimatesDirty(true);
			Assert.False(Mirror.GetChangesToDocFlag());
		}

		[Fact]
		public void OptimalWeightsAreFoundAgainBySourceAndDisplayOrder()
		{
			// Starts with no rows, so only the three stored below can answer the lookups.
			Mirror.ClearAllOptimalWeights();
			Mirror.SetOptimalWeights(Matrix(0.6, 0.4), OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			Mirror.SetOptimalWeights(Matrix(0.3, 0.7), OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2);
			// Rows are told apart by source and display order: FullScale 1, FullScale 2 and
			// Increment 1 are three separate rows.
			Mirror.SetOptimalWeights(Matrix(1.0, 0.0), OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, 1);

			mwArray* output = mwCommon.CreatePointer();
			Assert.True(Mirror.GetOptimalWeights(output, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2));
			Assert.Equal(new[] { 0.3, 0.7 }, Values(output, 2));
			Assert.True(Mirror.GetOptimalWeights(output, OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, 1));
			Assert.Equal(new[] { 1.0, 0.0 }, Values(output, 2));
			// User with order 1 was never stored, so the get reports false and there is no row
			// struct for it.
			Assert.False(Mirror.GetOptimalWeights(output, OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1));
			Assert.True(Mirror.GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1) == null);

			// A new row's parameters read as unset; storing new weights keeps the row a helper
			// already holds, with what it wrote there.
			BinaryDocumentMirror.OptimalPortfolioRowStruct* row = Mirror.GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			Assert.Equal(-1, row->m_display_order);
			Assert.True(double.IsNaN(row->m_utility));
			row->m_utility = 0.05;
			Mirror.SetOptimalWeights(Matrix(0.5, 0.5), OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			// Pointer equality: the same row memory, not a copy, is returned after the new weights
			// are stored.
			Assert.True(row == Mirror.GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1));
			Assert.Equal(0.05, row->m_utility);
			// The stored weights are read straight from the row's own matrix.
			Assert.Equal(new[] { 0.5, 0.5 }, Values(&row->m_weights, 2));
		}

		[Fact]
		public void ActiveWeightsAreValidUntilSetToTheObserversEmptyMatrix()
		{
			Mirror.SetActiveBenchmark1WeightsMatrix(Matrix(0.2, 0.8));
			Assert.True(Mirror.IsBenchmark1Valid());
			mwArray* output = mwCommon.CreatePointer();
			Assert.True(Mirror.GetActiveBenchmark1WeightsMatrix(output));
			Assert.Equal(new[] { 0.2, 0.8 }, Values(output, 2));

			// Setting the observer's empty matrix is what makes the benchmark invalid and the get
			// fail.
			Mirror.SetActiveBenchmark1WeightsMatrix(new DocumentObserver.DocObserverEmptyMatrix());
			Assert.False(Mirror.IsBenchmark1Valid());
			Assert.False(Mirror.GetActiveBenchmark1WeightsMatrix(output));
		}

		[Fact]
		public void ConstraintsAreAddedListedAndClearedByKind()
		{
			Mirror.ClearAllPortfolioConstraints();
			Mirror.ClearAllAssetConstraints();
			Mirror.ClearAllGroupConstraints();

			// Argument orders differ by kind: portfolio takes operator, value, type, display row,
			// enabled; asset takes instrument, type, operator, value, display row, enabled; group
			// adds a second group name, here null, after the first.
			Mirror.AddPortfolioConstraint(QP_DLL_OPERATORS.EQ, 1.0, CONSTRAINT_TYPES.Weight, 1, true);
			Mirror.AddAssetConstraint("US Equity", CONSTRAINT_TYPES.Weight, QP_DLL_OPERATORS.LEEQ, 0.4, 2, false);
			Mirror.AddGroupConstraint("Equity", null, CONSTRAINT_TYPES.Weight, QP_DLL_OPERATORS.LGEQ, 0.2, 3, true);

			BinaryDocumentMirror.PortfolioConstraintRowStruct portfolio = Mirror.GetPortfolioConstraintList()[0] as BinaryDocumentMirror.PortfolioConstraintRowStruct;
			// GetType here is the row's own method returning its CONSTRAINT_TYPES, not the
			// object's runtime type.
			Assert.Equal(CONSTRAINT_TYPES.Weight, portfolio.GetType());
			Assert.Equal(QP_DLL_OPERATORS.EQ, portfolio.GetOperator());
			Assert.Equal(1.0, portfolio.GetRHSValue());
			BinaryDocumentMirror.AssetConstraintRowStruct asset = Mirror.GetAssetConstraintList()[0] as BinaryDocumentMirror.AssetConstraintRowStruct;
			Assert.Equal("US Equity", asset.GetInstrumentId());
			Assert.False(asset.GetIsEnabled());
			Assert.Equal(2, asset.GetDisplayRow());
			BinaryDocumentMirror.GroupConstraintRowStruct group = Mirror.GetGroupConstraintList()[0] as BinaryDocumentMirror.GroupConstraintRowStruct;
			Assert.Equal("Equity", group.GetGroupName1());
			Assert.Null(group.GetGroupName2());

			// Clearing one kind leaves the other two lists untouched.
			Mirror.ClearAllAssetConstraints();
			Assert.Empty(Mirror.GetAssetConstraintList());
			Assert.Single(Mirror.GetPortfolioConstraintList());
			Assert.Single(Mirror.GetGroupConstraintList());
			Mirror.ClearAllPortfolioConstraints();
			Mirror.ClearAllGroupConstraints();
			Assert.Empty(Mirror.GetPortfolioConstraintList());
			Assert.Empty(Mirror.GetGroupConstraintList());
		}

		[Fact]
		public void AssetScalarsGoToTheGroupDefinitionOfTheirNameAndType()
		{
			Mirror.ClearAllGroupDefinitions();
			Mirror.AddGroupDefinition("Equity", "Custom", 1);
			Mirror.AddGroupDefinition("Bonds", "Custom", 2);
			Mirror.AddAssetScalar("Equity", "Custom", "US Equity", 1.0);
			// No group definition has the name Equity with type AssetClass, so this scalar does
			// not show in the Custom definition's list.
			Mirror.AddAssetScalar("Equity", "AssetClass", "Europe Equity", 1.0);

			ArrayList scalars = Mirror.GetGroupDefinitionRowStruct("Equity").GetAllAssetScalars();
			Assert.Single(scalars);
			Assert.Equal("US Equity", (scalars[0] as BinaryDocumentMirror.AssetScalarRowStruct).GetInstrumentId());
			Mirror.ClearAssetScalars("Equity", "Custom");
			Assert.Empty(Mirror.GetGroupDefinitionRowStruct("Equity").GetAllAssetScalars());

			// Deleting reports whether a definition was there: true the first time, false once it
			// is gone.
			Assert.True(Mirror.DeleteGroupDefinition("Bonds"));
			Assert.False(Mirror.DeleteGroupDefinition("Bonds"));
			Assert.False(Mirror.GetGroupDefinition("Bonds"));
			Assert.True(Mirror.GetGroupDefinition("Equity"));
			Assert.Null(Mirror.GetGroupDefinitionRowStruct(null));
		}
	}
}
