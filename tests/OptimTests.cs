/*
 * Runs the optimisations on a two-asset case and checks their weights against numbers worked out
 * by hand, and drives the optimisation step's form. SetUpTwoAssets writes estimates, bounds and
 * settings into the shared mirror and helpers; each test then optimises and Weights reads back the
 * first two weights of the stored result. Form tests show the step through the flow-control
 * manager and return to the welcome screen in finally, so the next test starts from the same
 * screen.
 */
using System;
using System.Threading;
using CyvaNo;
using Xunit;
using static Tests.Matrices;

namespace Tests
{
	// The optimisations as the configuration form starts them: the parametric ones through
	// HelperOptimization.InitiateOptimization on the case's settings and the mirror's estimates,
	// the full-scale one through HelperFullScaleOptimization.Optimize on the historical returns.
	[Collection("Program")]
	public unsafe class OptimTests
	{
		static BinaryDocumentMirror Mirror { get { return BinaryDocumentMirror.Instance(); } }

		const double Mu1 = 0.08, Mu2 = 0.12, Sigma1 = 0.15, Sigma2 = 0.25, Rho = 0.2, Lambda = 3.0;

		/// <summary>
		/// Reads the first two weights of the stored optimal portfolio for a source and display
		/// order, asserting that the row exists and that the native read returns 0.
		/// </summary>
		static double[] Weights(OPTIMIZATION_PARAM_SOURCE_TYPES source, int display_order)
		{
			mwArray* output = mwCommon.CreatePointer();
			Assert.True(HelperOptimization.Instance().GetOptimalPortfolio(output, source, display_order));
			double[] w = new double[2];
			fixed (double* p = w)
				Assert.Equal(0, Library.NativeMethods.array_ref_get_numeric_mxDouble(output->m_pr, p, 2));
			return w;
		}

		// Two assets, long-only bounds, no constraints but the budget.
		static void SetUpTwoAssets()
		{
			Mirror.SetNumInstruments(2);
			// Returns and volatilities go in as 2x1 columns; the correlation matrix is symmetric,
			// so its column order does not matter.
			Mirror.SetActiveReturnMatrix(Matrix(2, 1, Mu1, Mu2));
			Mirror.SetActiveRiskMatrix(Matrix(2, 1, Sigma1, Sigma2));
			Mirror.SetActiveCorrelationMatrix(Matrix(2, 2, 1.0, Rho, Rho, 1.0));
			Mirror.SetActiveTransactionCostsMatrix(Matrix(2, 1, 0.0, 0.0));
			Mirror.ClearAllPortfolioConstraints();
			Mirror.ClearAllAssetConstraints();
			Mirror.ClearAllGroupConstraints();
			// Bounds are copied out of the new matrices and passed by ref, so each weight lies in
			// [0, 1].
			mwArray min = *Matrix(2, 1, 0.0, 0.0);
			mwArray max = *Matrix(2, 1, 1.0, 1.0);
			HelperConstraints.Instance().RefreshActiveMinWeightsMatrix(ref min);
			HelperConstraints.Instance().RefreshActiveMaxWeightsMatrix(ref max);

			// The returned config row is changed in place, with no increment type and
			// mean-variance as the objective.
			Document.OptimizationRow config = HelperOptimization.Instance().GetOptimizationConfig();
			config.m_risk_aversion = Lambda;
			config.m_increment = 0.5;
			config.m_increment_type = OPTIMIZATION_INCREMENT_TYPES.None.ToString();
			HelperOptimization.Instance().SetOptimizationType(OPTIMIZATION_OBJECTIVE_TYPES.MV);
		}

		[Fact]
		public void MeanVarianceOptimumOfTwoAssetsIsTheClosedForm()
		{
			SetUpTwoAssets();

			Assert.True(HelperOptimization.Instance().InitiateOptimization(null, null));

			// Maximising w'mu - lambda/2 w'Sw with w1 + w2 = 1 gives
			// w1 = (mu1 - mu2 + lambda (s2^2 - s12)) / (lambda (s1^2 + s2^2 - 2 s12)).
			double s12 = Rho * Sigma1 * Sigma2;
			// With these numbers s12 = 0.0075, so w1 = (-0.04 + 3 * 0.055) / (3 * 0.07) = 0.125 /
			// 0.21, about 0.595, inside the long-only bounds.
			double w1 = (Mu1 - Mu2 + Lambda * (Sigma2 * Sigma2 - s12)) / (Lambda * (Sigma1 * Sigma1 + Sigma2 * Sigma2 - 2 * s12));
			double[] w = Weights(OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
			Assert.Equal(w1, w[0], 6);
			Assert.Equal(1.0 - w1, w[1], 6);
		}

		[Fact]
		public void AMinimumPortfolioReturnBindsAndAnUnmeetableOneFails()
		{
			SetUpTwoAssets();
			// The unconstrained optimum returns about 9.6%; at least 11% needs w2 = 0.75.
			Mirror.AddPortfolioConstraint(QP_DLL_OPERATORS.LGEQ, 0.11, CONSTRAINT_TYPES.Return, 2, true);

			Assert.True(HelperOptimization.Instance().InitiateOptimization(null, null));
			double[] w = Weights(OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
			// A return of 0.08 w1 + 0.12 (1 - w1) = 0.11 gives w1 = 0.25; 13% lies above the 12%
			// of holding asset 2 alone.
			Assert.Equal(0.25, w[0], 6);
			Assert.Equal(0.75, w[1], 6);

			// No long-only portfolio returns 13%.
			Mirror.ClearAllPortfolioConstraints();
			Mirror.AddPortfolioConstraint(QP_DLL_OPERATORS.LGEQ, 0.13, CONSTRAINT_TYPES.Return, 2, true);
			Assert.False(HelperOptimization.Instance().InitiateOptimization(null, null));
			Assert.Equal(HelperOptimization.ERROR_INFEASIBLE, HelperOptimization.Instance().GetOptimizationErrorCode());
			Mirror.ClearAllPortfolioConstraints();
		}

		// Optimize takes the risk aversion the step shows, though the case holds none yet (a new case).
		[Fact]
		public void OptimizeTakesTheRiskAversionTheStepShows()
		{
			ConstructTests.SelectTwoAssets();
			SetUpTwoAssets();
			// Blanks the case's risk aversion, as in a new case, while the step's form still shows
			// one.
			HelperOptimization.Instance().GetOptimizationConfig()["m_risk_aversion"] = DBNull.Value;
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			fcm.SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
			try
			{
				FormOptimizationConfig form = FormOptimizationConfig.m_bm_form_optimization_config.m_form_optimization_config;
				// Calls the form's private Optimize handler by reflection, with the form as its
				// argument.
				typeof(FormOptimizationConfig).GetMethod("DoOnOptimizeClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { form });
				Assert.Equal(0, HelperOptimization.Instance().GetOptimizationErrorCode());
				double[] w = Weights(OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1);
				// Only the budget is checked, since the risk aversion used is whatever the form
				// held.
				Assert.Equal(1.0, w[0] + w[1], 6);
			}
			finally
			{
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
			}
		}

		// Changed mark: the step of a new case, shown after that of a mean-variance case, leaves it unchanged.
		[Fact]
		public void TheOptimisationStepOfANewCaseLeavesItUnchanged()
		{
			ConstructTests.SelectTwoAssets();
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			HelperOptimization.Instance().SetOptimizationType(OPTIMIZATION_OBJECTIVE_TYPES.MV);
			fcm.SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
			try
			{
				// Creating a new case while the step of a mean-variance case is current, then
				// showing the step again, must not mark the new case changed.
				DocumentManager.DoOnCreateNewClick();
				fcm.SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
				Assert.False(Mirror.GetChangesToDocFlag());
			}
			finally
			{
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				// Selects the two assets again after the new case, for the tests that follow.
				ConstructTests.SelectTwoAssets();
			}
		}

		/// <summary>
		/// Fetches a private dock panel of the form by its field name.
		/// </summary>
		static Janus.Windows.UI.Dock.UIPanel Panel(FormOptimizationConfig form, string name)
		{
			return (Janus.Windows.UI.Dock.UIPanel)typeof(FormOptimizationConfig).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
		}

		[Fact]
		public void LeavingTheFullScaleStepBringsTheParametricViewBack()
		{
			SetUpTwoAssets();
			using (FormOptimizationConfig form = new FormOptimizationConfig())
			{
				form.ShowFSOTab();
				Assert.True(Panel(form, "m_pnl_parametric_optimization").Closed);
				// Leaving the full-scale tab must reopen both parametric panels and close the
				// full-scale and utility-plot ones.
				form.FSODeActivate();
				Assert.False(Panel(form, "m_pnl_parametric_optimization").Closed);
				Assert.False(Panel(form, "m_pnl_parameters_parametric").Closed);
				Assert.True(Panel(form, "m_pnl_fullscale_optimization").Closed);
				Assert.True(Panel(form, "m_pnl_utility_plot").Closed);
			}
		}

		// Constraints grid: the Type drop-down of an added constraint opens with the constraint types.
		[Fact]
		public void TheTypeDropDownOfAnAddedConstraintOffersTheTypes()
		{
			ConstructTests.SelectTwoAssets();
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			fcm.SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION);
			try
			{
				System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				// The step's own form (a test that makes another one takes over the static).
				System.Collections.Hashtable forms = (System.Collections.Hashtable)typeof(FormFlowControlManager).GetField("m_hsh_form_id_to_form", any).GetValue(fcm);
				FormOptimizationConfig form = (FormOptimizationConfig)((BaseModuleControl)forms[FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_CONFIGURE_OPTIMIZATION]).GetFormPointer();
				((Janus.Windows.UI.Dock.UIPanelGroup)typeof(FormOptimizationConfig).GetField("m_pnl_bottom_tabs", any).GetValue(form)).SelectedPanel = Panel(form, "m_pnl_bottom_constraints");
				typeof(FormOptimizationConfig).GetMethod("AddNewConstraintToGrid", any).Invoke(form, null);
				Janus.Windows.GridEX.GridEX grid = (Janus.Windows.GridEX.GridEX)typeof(FormOptimizationConfig).GetField("m_grd_constraints", any).GetValue(form);
				grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[(int)FormOptimizationConfig.CONSTRAINT_COLUMNS.TYPE];
				Assert.True(grid.BeginEdit(false));
				System.Windows.Forms.ComboBox editor = (System.Windows.Forms.ComboBox)grid.EditingControl;
				// Invoking OnDropDown raises the combo box's DropDown event as opening it would,
				// which is when the items are expected to be filled.
				typeof(System.Windows.Forms.ComboBox).GetMethod("OnDropDown", any).Invoke(editor, new object[] { EventArgs.Empty });
				Assert.Equal(new object[] { "Weight", "Return", "Ratio" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>(editor.Items)));
				grid.CancelEdit();
			}
			finally
			{
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
			}
		}

		[Fact]
		public void FullScaleOptimisationImprovesTheUtilityOfEqualWeights()
		{
			SetUpTwoAssets();
			// 24 monthly returns: asset 1 earns more for about the same swings.
			int T = 24;
			// Column-major T x 2: entries 0 to 23 are asset 1, 24 to 47 asset 2. Asset 1 averages
			// 1.5% a month, as its swings cancel; asset 2 averages 0.2%, as its eight +1% months
			// (t divisible by 3) cancel its sixteen -0.5% ones, and it moves against asset 1.
			double[] returns = new double[2 * T];
			for (int t = 0; t < T; t++)
			{
				double swing = (t % 2 == 0) ? 0.04 : -0.04;
				returns[t] = 0.015 + swing;
				returns[T + t] = 0.002 - 0.8 * swing + ((t % 3 == 0) ? 0.01 : -0.005);
			}
			Mirror.SetDataFrequency(DATA_FREQUENCY.Monthly);
			Mirror.SetReturnsMatrix(Matrix(T, 2, returns));
			// Clears stored portfolios so an old full-scale row cannot satisfy the wait below.
			HelperOptimization.Instance().ClearAllOptimalPortfoliosFromBinDocMirror();

			int power = (int)UTILITY_TYPES.POWER;
			// Power utility, periodicity 12, risk aversion 3 and zeros for the other parameters,
			// matched by EvaluateUtility below.
			HelperFullScaleOptimization.Instance().Optimize(power, 12, 3.0, 0, 0, 0, 0, 0, 0);
			BinaryDocumentMirror.OptimalPortfolioRowStruct* row = null;
			// Polls up to 1200 times at 50 ms, about a minute, for a full-scale row carrying the
			// power utility and periodicity 12.
			for (int wait = 0; wait < 1200; wait++)
			{
				row = Mirror.GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
				if (row != null && row->m_utility_type == power && row->m_utility_periodicity == 12)
					break;
				Thread.Sleep(50);
			}
			Assert.True(row != null && row->m_utility_periodicity == 12, "the optimisation did not finish");

			// Mean utility of holding half of each asset in every month, with the same parameters;
			// the marginal utility dU is not used.
			double equal = 0.0;
			for (int t = 0; t < T; t++)
			{
				double dU;
				equal += HelperFullScaleOptimization.EvaluateUtility(power, 3.0, 0, 0, 0, 0, 0, 0, 0.5 * returns[t] + 0.5 * returns[T + t], out dU) / T;
			}
			Assert.True(row->m_utility > equal + 1e-6);
			double[] w = Weights(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1);
			Assert.Equal(1.0, w[0] + w[1], 6);
			// Asset 1's higher mean return should draw the optimum above half.
			Assert.True(w[0] > 0.5);
		}
	}
}
