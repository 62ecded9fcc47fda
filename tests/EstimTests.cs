using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyvaNo;
using Xunit;

namespace Tests
{
	// Return and risk estimation on three monthly dates of two instruments:
	// r1 = .01 .03 .02, r2 = .02 .00 .04; annual (x 12) means .24 .24, variances .0012 .0048,
	// covariance -.0012, so risks .0346 .0693 and correlation -.5.
	[Collection("Program")]
	public class EstimTests
	{
		private static readonly double[,] Returns = { { 0.01, 0.02 }, { 0.03, 0.00 }, { 0.02, 0.04 } };

		[Fact]
		public void ReturnEstimatesOfEachMethod()
		{
			double[] betas, premiums;
			double[][] estimates = HelperReturns.EstimateReturns(Returns, 12, new double[] { 0.5, 0.5 },
				0.08, 0.03, 0.05, 3, double.NaN, double.NaN, new double[] { 0.10, double.NaN }, new double[] { 0.5, double.NaN },
				new double[0][], new double[0], new double[0], false, out betas, out premiums);

			Assert.Equal(0.24, estimates[(int)RETURN_ESTIMATION_TYPES.Historical][0], 10);
			Assert.Equal(0.24, estimates[(int)RETURN_ESTIMATION_TYPES.Historical][1], 10);
			// The market portfolio's covariances are S w = (0, .0018), its variance .0009: betas 0 and 2.
			Assert.Equal(0.0, betas[0], 10);
			Assert.Equal(2.0, betas[1], 10);
			Assert.Equal(0.03, estimates[(int)RETURN_ESTIMATION_TYPES.Beta][0], 10);
			Assert.Equal(0.13, estimates[(int)RETURN_ESTIMATION_TYPES.Beta][1], 10);
			Assert.Equal(0.0054, estimates[(int)RETURN_ESTIMATION_TYPES.Implied][1], 10);
			// Half confidence: halfway between the view and the basis; no view keeps the basis.
			Assert.Equal(0.17, estimates[(int)RETURN_ESTIMATION_TYPES.HistViews][0], 10);
			Assert.Equal(0.24, estimates[(int)RETURN_ESTIMATION_TYPES.HistViews][1], 10);
			Assert.Equal(0.065, estimates[(int)RETURN_ESTIMATION_TYPES.BetaViews][0], 10);
			// Black-Litterman: at half confidence the view's variance equals the prior's (tau s^2),
			// so the first instrument's posterior lies halfway between its CAPM prior and its view.
			Assert.Equal(0.065, estimates[(int)RETURN_ESTIMATION_TYPES.BlackLitterman][0], 10);
		}

		[Fact]
		public void AnchoredImpliedReturnsAndMissingData()
		{
			double[] betas, premiums;
			// Anchoring instrument 2 at 9% scales the implied returns (0, .0054) to (0, .09).
			double[][] estimates = HelperReturns.EstimateReturns(Returns, 12, new double[] { 0.5, 0.5 },
				0.08, 0.03, 0.05, 3, 2, 0.09, null, null, null, null, null, false, out betas, out premiums);
			Assert.Equal(0.09, estimates[(int)RETURN_ESTIMATION_TYPES.Implied][1], 10);

			// With a date missing, the complete-data mean drops that date. The MLE keeps the full
			// series' plain mean and fills the gap from the regression on it (r1 = r2 / 2 on the
			// other dates, so 0 where r2 is 0): mean (.01 + 0 + .02) / 3.
			double[,] gap = { { 0.01, 0.02 }, { double.NaN, 0.00 }, { 0.02, 0.04 } };
			double[] mean;
			double[,] cov;
			HelperReturns.SampleMeanCovariance(HelperReturns.CompleteRows(gap), out mean, out cov);
			Assert.Equal(0.03, mean[1], 10);
			HelperReturns.MLEMeanCovariance(gap, out mean, out cov);
			Assert.Equal(0.02, mean[1], 8);
			Assert.Equal(0.01, mean[0], 8);
		}

		static T Field<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		// A Views risk typed into the risk step is stored for Views; the edit raises the step's
		// cell-updated handler once (it raised itself again without end).
		[Fact]
		public unsafe void ATypedViewsRiskIsStoredOnce()
		{
			ConstructTests.SelectTwoAssets();
			FormRiskEstimation form = new FormRiskEstimation();
			form.Show();
			try
			{
				typeof(FormRiskEstimation).GetMethod("DoOnActivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
				Field<ComboBox>(form, "m_cbx_risk_type").SelectedItem = RISK_ESTIMATION_TYPES.Views.ToString();
				Janus.Windows.GridEX.GridEX grid = Field<Janus.Windows.GridEX.GridEX>(form, "m_grd_risk");
				int updates = 0;
				grid.CellUpdated += delegate { updates++; };
				grid.CurrentCell = grid.Rows[1].Cells[(int)FormRiskEstimation.COLUMNS.RISK];
				grid.BeginEdit(true);
				grid.EditingControl.Text = "0.25";
				grid.EndEdit();
				Assert.Equal(1, updates);
				mwArray risk = new mwArray();
				risk.m_pr = Library.NativeMethods.mclGetEmptyArray();
				Assert.True(HelperRisk.Instance().GetRisk(RISK_ESTIMATION_TYPES.Views, &risk));
				Assert.Equal(0.25, HelperReturns.ReadValues(&risk)[1], 10);
			}
			finally
			{
				form.Close();
			}
		}

		// The return step's inputs are kept in a saved case and come back, in the step too, when
		// it is opened; a new case has the defaults.
		[Fact]
		public void ReturnInputsRoundTripThroughASavedCase()
		{
			ConstructTests.SelectTwoAssets();
			HelperReturns helper = HelperReturns.Instance();
			helper.m_tau = 0.1;
			helper.m_anchor_instrument = 2;
			helper.m_views = new[] { 0.1, double.NaN };
			helper.m_confidence = new[] { 0.8, double.NaN };
			helper.SetMarketWeights(new[] { 0.7, 0.3 });
			helper.SetBlackLittermanViews(new[] { new[] { 1.0, -1.0 } }, new[] { 0.02 }, new[] { 0.4 });
			string file = Path.Combine(Path.GetTempPath(), "EstimTestsCase.xml");
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			try
			{
				Assert.True(DocumentManager.DoOnFileSaveAsClick(file));
				DocumentManager.DoOnCreateNewClick();
				Assert.Equal(0.05, helper.m_tau);
				DocumentManager.DoOnFileOpenClick(file);
				Assert.Equal(0.1, helper.m_tau);
				Assert.Equal(2, helper.m_anchor_instrument);
				Assert.Equal(new[] { 0.1, double.NaN }, helper.m_views);
				Assert.Equal(new[] { 0.7, 0.3 }, helper.GetMarketWeights());
				double[][] pick;
				double[] views, confidence;
				helper.GetBlackLittermanViews(out pick, out views, out confidence);
				Assert.Equal(new[] { 1.0, -1.0 }, pick[0]);
				Assert.Equal(new[] { 0.4 }, confidence);

				fcm.SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
				FormReturnEstimation form = ((FormReturnEstimation.BaseModuleFormReturnEstimation)Field<Hashtable>(fcm, "m_hsh_form_id_to_form")[FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION]).m_form_return_estimation;
				Assert.Equal(0.1M, Field<NumericUpDown>(form, "m_nmr_tau").Value);
				Assert.Equal("0.8", form.m_tbl_views.Rows[0][(int)FormGetViewsConfidence.COLUMNS.CONFIDENCE]);
			}
			finally
			{
				DocumentManager.DoOnCreateNewClick();
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
				File.Delete(file);
			}
		}

		// Changed mark: showing the return step leaves the case unchanged, editing an input it keeps marks it.
		[Fact]
		public void EditingAReturnInputMarksTheCase()
		{
			ConstructTests.SelectTwoAssets();
			FormFlowControlManager fcm = FormFlowControlManager.Instance();
			BinaryDocumentMirror.Instance().ClearChangesToDocFlag();
			fcm.SetCurrentForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_RETURN_ESTIMATION);
			try
			{
				Assert.False(BinaryDocumentMirror.Instance().GetChangesToDocFlag());
				NumericUpDown tau = Field<NumericUpDown>(FormReturnEstimation.m_bm_form_return_estimation.m_form_return_estimation, "m_nmr_tau");
				tau.Value += tau.Increment;
				Assert.True(BinaryDocumentMirror.Instance().GetChangesToDocFlag());
			}
			finally
			{
				fcm.DoHotButtonForm(FormFlowControlManager.FLOW_CONTROL_MANAGER.FCM_WELCOME_SCREEN);
			}
		}

		[Fact]
		public void RiskEstimatesStoredForTheirType()
		{
			double[,] cov = HelperRisk.EstimateCovariance(Returns, 12, RISK_ESTIMATION_TYPES.Historical, 0.94, 0.75, 0.5, 1, "<", 0, false);
			double[] risk;
			double[,] correlation;
			HelperRisk.ToRiskAndCorrelation(cov, out risk, out correlation);
			Assert.Equal(System.Math.Sqrt(0.0012), risk[0], 10);
			Assert.Equal(System.Math.Sqrt(0.0048), risk[1], 10);
			Assert.Equal(-0.5, correlation[0, 1], 10);

			// Threshold: only the dates on which instrument 1 returns more than 1.5% (the last two).
			double[,] calm = HelperRisk.EstimateCovariance(Returns, 12, RISK_ESTIMATION_TYPES.Threshold, 0.94, 0.75, 0.5, 1, ">", 0.015, false);
			Assert.Equal(0.0006, calm[0, 0], 10);
			Assert.Equal(0.0096, calm[1, 1], 10);

			HelperRisk.Instance().StoreRiskAndCorrelation(RISK_ESTIMATION_TYPES.Historical, risk, correlation);
			unsafe
			{
				mwArray stored_risk = new mwArray(), stored_correlation = new mwArray();
				stored_risk.m_pr = Library.NativeMethods.mclGetEmptyArray();
				stored_correlation.m_pr = Library.NativeMethods.mclGetEmptyArray();
				Assert.True(HelperRisk.Instance().GetPreTaxRiskAndCorrelation(&stored_risk, &stored_correlation, RISK_ESTIMATION_TYPES.Historical));
				Assert.Equal(risk, HelperReturns.ReadValues(&stored_risk));
				Assert.Equal(-0.5, HelperReturns.ReadValues(&stored_correlation)[2], 10);
			}
		}
	}
}
