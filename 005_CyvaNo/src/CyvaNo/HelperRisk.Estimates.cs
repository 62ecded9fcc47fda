using System;
using System.Data;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;

namespace CyvaNo
{
	/// <summary>
	/// The risk estimates: annual standard deviations (periodic ones times the square root of the
	/// data frequency) and the correlation matrix, one pair per RISK_ESTIMATION_TYPES, kept in the
	/// mirror's risk rows. In the document each instrument has one RiskEstimation row per type
	/// (m_estimate_basis the type's name) holding its risk and the estimation's parameters.
	/// </summary>
	public partial class HelperRisk
	{
		// The parameters of the estimations, read and set by the risk estimation step.
		public double m_decay_factor = 0.94;
		public double m_outlier_threshold = 0.75;
		public double m_outlier_forecast = 0.5;
		public int m_threshold_index = 1;
		public string m_threshold_operator = "<";
		public double m_threshold_value = 0;
		public bool m_is_risk_mle_checked = false;

		#region Document and mirror

		public Document.InstrumentsRow GetActiveInstrumentsRow()
		{
			return HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
		}

		public Document.RiskEstimationRow GetRiskEstimationRow(int display_order, RISK_ESTIMATION_TYPES type)
		{
			Document.InstrumentRow instrument = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(display_order);
			DataRow[] parents = (instrument == null) ? new DataRow[0] : instrument.GetChildRows("Instrument_RiskEstimations");
			DataRow[] rows = (parents.Length == 0) ? new DataRow[0] : parents[0].GetChildRows("RiskEstimations_RiskEstimation");
			foreach(Document.RiskEstimationRow row in rows)
			{
				if(!row.IsNull("m_estimate_basis") && row.m_estimate_basis == type.ToString())
					return row;
			}
			return null;
		}

		public unsafe bool GetPreTaxRiskAndCorrelation(mwArray* risk_output, mwArray* correlation_output, RISK_ESTIMATION_TYPES type)
		{
			bool has_risk = GetRisk(type, risk_output);
			bool has_correlation = HelperCorrelation.Instance().GetCorrelationMatrix(correlation_output, type);
			return has_risk && has_correlation;
		}

		public unsafe void ClearAllRiskMatriciesFromBinDocMirror()
		{
			mwArray empty = new mwArray();
			empty.m_pr = Library.NativeMethods.mclGetEmptyArray();
			for(int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				BinaryDocumentMirror.RiskEstimationRowStruct* row = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix((RISK_ESTIMATION_TYPES)i);
				Library.NativeMethods.array_ref_set(row->m_risk.m_pr, empty.m_pr);
				Library.NativeMethods.array_ref_set(row->m_corr.m_pr, empty.m_pr);
			}
			Library.NativeMethods.ref_count_obj_release(empty.m_pr);
		}

		/// <summary>
		/// Loads each type's risks (complete for every instrument) and the parameters, taken from
		/// the first instrument's rows.
		/// </summary>
		public unsafe void RefreshAllRiskMatriciesFromDocument()
		{
			int n = DocumentNavigation.GetNumInstruments();
			for(int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				RISK_ESTIMATION_TYPES type = (RISK_ESTIMATION_TYPES)i;
				double[] risk = new double[n];
				bool complete = n > 0;
				for(int j = 0; complete && j < n; j++)
				{
					Document.RiskEstimationRow row = GetRiskEstimationRow(j + 1, type);
					complete = (row != null && !row.Ism_risk_estimateNull());
					if(complete)
						risk[j] = row.m_risk_estimate;
					if(complete && j == 0)
						ReadParameters(row);
				}
				if(complete)
				{
					mwArray matrix = HelperReturns.ToMatrix(risk, n, 1);
					SetRiskEstimatesSilently(type, &matrix);
					Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
				}
			}
		}

		private unsafe void SetRiskEstimatesSilently(RISK_ESTIMATION_TYPES type, mwArray* matrix)
		{
			BinaryDocumentMirror.RiskEstimationRowStruct* row = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix(type);
			if(Library.NativeMethods.array_ref_set(row->m_risk.m_pr, matrix->m_pr) == -1)
				Library.NativeMethods.ben();
		}

		private void ReadParameters(Document.RiskEstimationRow row)
		{
			if(!row.IsNull("m_decay_factor")) m_decay_factor = row.m_decay_factor;
			if(!row.IsNull("m_outlier_threshold")) m_outlier_threshold = row.m_outlier_threshold;
			if(!row.IsNull("m_outlier_forecast")) m_outlier_forecast = row.m_outlier_forecast;
			if(!row.IsNull("m_threshold_index")) m_threshold_index = (int)row.m_threshold_index;
			if(!row.IsNull("m_threshold_operator")) m_threshold_operator = row.m_threshold_operator;
			if(!row.IsNull("m_threshold_value")) m_threshold_value = row.m_threshold_value;
			if(!row.IsNull("m_is_risk_mle_checked")) m_is_risk_mle_checked = row.m_is_risk_mle_checked;
		}

		public unsafe void WriteAllRiskMatriciesToDocument()
		{
			Document doc = DocumentManager.Instance();
			int n = DocumentNavigation.GetNumInstruments();
			for(int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				RISK_ESTIMATION_TYPES type = (RISK_ESTIMATION_TYPES)i;
				mwArray matrix = new mwArray();
				matrix.m_pr = Library.NativeMethods.mclGetEmptyArray();
				double[] risk = GetRisk(type, &matrix) ? HelperReturns.ReadValues(&matrix) : new double[0];
				Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
				for(int j = 0; j < n; j++)
				{
					Document.RiskEstimationRow row = GetRiskEstimationRow(j + 1, type);
					if(row == null)
					{
						Document.InstrumentRow instrument = HelperPortfolioConstruction.Instance().GetInstrumentRowByDisplayOrder(j + 1);
						if(instrument == null)
							continue;
						DataRow[] parents = instrument.GetChildRows("Instrument_RiskEstimations");
						DataRow parent = (parents.Length > 0) ? parents[0] : null;
						if(parent == null)
						{
							parent = doc.Tables["RiskEstimations"].NewRow();
							parent.SetParentRow(instrument, instrument.Table.ChildRelations["Instrument_RiskEstimations"]);
							doc.Tables["RiskEstimations"].Rows.Add(parent);
						}
						row = (Document.RiskEstimationRow)doc.RiskEstimation.NewRow();
						row.SetParentRow(parent, parent.Table.ChildRelations["RiskEstimations_RiskEstimation"]);
						row.m_estimate_basis = type.ToString();
						doc.RiskEstimation.Rows.Add(row);
					}
					if(j < risk.Length)
						row.m_risk_estimate = risk[j];
					else
						row.Setm_risk_estimateNull();
					row.m_dirty = BinaryDocumentMirror.Instance().GetRiskEstimatesDirty();
					row.m_decay_factor = m_decay_factor;
					row.m_outlier_threshold = m_outlier_threshold;
					row.m_outlier_forecast = m_outlier_forecast;
					row.m_threshold_index = m_threshold_index;
					row.m_threshold_operator = m_threshold_operator;
					row.m_threshold_value = m_threshold_value;
					row.m_threshold_type = type.ToString();
					row.m_is_risk_mle_checked = m_is_risk_mle_checked;
				}
			}
		}

		public bool SetActiveRiskEstimationTypeToDocument(RISK_ESTIMATION_TYPES type)
		{
			Document.InstrumentsRow instruments = GetActiveInstrumentsRow();
			if(instruments == null)
				return false;
			instruments.m_active_risk_estimation = type.ToString();
			return true;
		}

		/// <summary>
		/// The active risks are those of the active type, after tax when the estimates are.
		/// </summary>
		public unsafe bool RefreshActiveRiskMatrix()
		{
			RISK_ESTIMATION_TYPES type = GetActiveRiskEstimationType();
			mwArray active = new mwArray();
			active.m_pr = Library.NativeMethods.mclGetEmptyArray();
			if(GetRisk(type, &active) && BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates())
				HelperReturns.SetValues(&active, HelperReturns.AfterTax(HelperReturns.ReadValues(&active), GetIncomeTaxRate()));
			bool refreshed = RefreshActiveRiskMatrix(&active, type);
			Library.NativeMethods.ref_count_obj_release(active.m_pr);
			return refreshed;
		}

		/// <summary>
		/// The rate that turns pre-tax into after-tax returns and risks, r (1 - t): federal and
		/// state income tax together, f + s (1 - f), from the case's tax settings.
		/// </summary>
		public static unsafe double GetIncomeTaxRate()
		{
			BinaryDocumentMirror.TaxAnalysisRowStruct* tax = BinaryDocumentMirror.Instance().GetTaxAnalysisRowStruct();
			BinaryDocumentMirror.TaxAnalysisRowStruct rates = (tax == null) ? new BinaryDocumentMirror.TaxAnalysisRowStruct() : *tax;
			return rates.m_federal_tax_rate + rates.m_state_tax_rate * (1 - rates.m_federal_tax_rate);
		}

		#endregion Document and mirror

		#region Estimation

		/// <summary>
		/// Estimates the risks and correlations of a type from the case's selected returns and
		/// stores them; Views and PreTaxViews are entered by the user and not estimated.
		/// </summary>
		public unsafe bool CalculateRiskEstimates(RISK_ESTIMATION_TYPES type)
		{
			double[,] cov = EstimateCovariance(HelperReturnConditioning.Instance().GetSelectedReturns(), BinaryDocumentMirror.Instance().GetDataFrequency(), type,
				m_decay_factor, m_outlier_threshold, m_outlier_forecast, m_threshold_index, m_threshold_operator, m_threshold_value, m_is_risk_mle_checked);
			if(cov == null)
				return false;
			double[] risk;
			double[,] correlation;
			ToRiskAndCorrelation(cov, out risk, out correlation);
			StoreRiskAndCorrelation(type, risk, correlation);
			return true;
		}

		public unsafe void StoreRiskAndCorrelation(RISK_ESTIMATION_TYPES type, double[] risk, double[,] correlation)
		{
			int n = risk.Length;
			double[] values = new double[n * n];
			for(int i = 0; i < n; i++)
				for(int j = 0; j < n; j++)
					values[j * n + i] = correlation[i, j];
			mwArray risk_matrix = HelperReturns.ToMatrix(risk, n, 1);
			mwArray correlation_matrix = HelperReturns.ToMatrix(values, n, n);
			SetRiskEstimates(type, &risk_matrix);
			HelperCorrelation.Instance().SetCorrMatrix(type, &correlation_matrix);
			Library.NativeMethods.ref_count_obj_release(risk_matrix.m_pr);
			Library.NativeMethods.ref_count_obj_release(correlation_matrix.m_pr);
		}

		/// <summary>
		/// The annual covariance (periodic covariance times frequency) of a type, null without
		/// enough dates:
		/// Historical the sample covariance of the complete dates (MLEHistorical, or Historical with
		/// mle, the EM estimate with missing data); Exponential weights date t of T by decay^(T-1-t);
		/// Outlier and Inlier the covariance of the dates whose Mahalanobis distance from the
		/// historical mean is above (below) the chi-square quantile of probability
		/// outlier_threshold; Blend p Outlier + (1 - p) Inlier with p the outlier_forecast;
		/// Threshold the covariance of the dates on which instrument threshold_index (1-based)
		/// compares with threshold_value by the operator (&lt;, &lt;=, &gt;, &gt;=).
		/// </summary>
		public static double[,] EstimateCovariance(double[,] returns, int frequency, RISK_ESTIMATION_TYPES type,
			double decay, double outlier_threshold, double outlier_forecast, int threshold_index, string threshold_operator,
			double threshold_value, bool mle)
		{
			double[] mean;
			double[,] cov;
			if(type == RISK_ESTIMATION_TYPES.MLEHistorical || (type == RISK_ESTIMATION_TYPES.Historical && mle))
			{
				HelperReturns.MLEMeanCovariance(returns, out mean, out cov);
				return Scale(cov, frequency);
			}
			double[,] complete = HelperReturns.CompleteRows(returns);
			int t_count = complete.GetLength(0), n = complete.GetLength(1);
			double[] weights = new double[t_count];
			switch(type)
			{
				case RISK_ESTIMATION_TYPES.Historical:
					HelperReturns.SampleMeanCovariance(complete, out mean, out cov);
					return Scale(cov, frequency);
				case RISK_ESTIMATION_TYPES.Exponential:
					for(int t = 0; t < t_count; t++)
						weights[t] = Math.Pow(decay, t_count - 1 - t);
					HelperReturns.WeightedMeanCovariance(complete, weights, out mean, out cov);
					return Scale(cov, frequency);
				case RISK_ESTIMATION_TYPES.Outlier:
				case RISK_ESTIMATION_TYPES.Inlier:
				case RISK_ESTIMATION_TYPES.Blend:
					double[,] outlier = Subset(complete, Turbulent(complete, outlier_threshold, true));
					double[,] inlier = Subset(complete, Turbulent(complete, outlier_threshold, false));
					if(type == RISK_ESTIMATION_TYPES.Outlier)
						return Scale(outlier, frequency);
					if(type == RISK_ESTIMATION_TYPES.Inlier)
						return Scale(inlier, frequency);
					if(outlier == null || inlier == null)
						return null;
					return Scale(Matrix<double>.Build.DenseOfArray(outlier).Multiply(outlier_forecast).Add(Matrix<double>.Build.DenseOfArray(inlier).Multiply(1 - outlier_forecast)).ToArray(), frequency);
				case RISK_ESTIMATION_TYPES.Threshold:
					int k = threshold_index - 1;
					for(int t = 0; t < t_count && k >= 0 && k < n; t++)
					{
						double r = complete[t, k];
						bool hit = (threshold_operator == "<") ? r < threshold_value : (threshold_operator == "<=") ? r <= threshold_value :
							(threshold_operator == ">") ? r > threshold_value : r >= threshold_value;
						weights[t] = hit ? 1 : 0;
					}
					return Scale(Subset(complete, weights), frequency);
			}
			return null;
		}

		// 1 for the dates whose Mahalanobis distance is above (turbulent) or not above the quantile.
		private static double[] Turbulent(double[,] returns, double probability, bool turbulent)
		{
			int t_count = returns.GetLength(0), n = returns.GetLength(1);
			double[] flags = new double[t_count];
			double[] mean;
			double[,] cov;
			HelperReturns.SampleMeanCovariance(returns, out mean, out cov);
			if(mean == null)
				return flags;
			Matrix<double> inverse = Matrix<double>.Build.DenseOfArray(cov).PseudoInverse();
			double limit = ChiSquared.InvCDF(n, probability);
			for(int t = 0; t < t_count; t++)
			{
				Vector<double> d = Vector<double>.Build.Dense(n);
				for(int j = 0; j < n; j++)
					d[j] = returns[t, j] - mean[j];
				flags[t] = ((d * inverse * d > limit) == turbulent) ? 1 : 0;
			}
			return flags;
		}

		// The sample covariance of the dates flagged 1.
		private static double[,] Subset(double[,] returns, double[] flags)
		{
			int count = 0;
			for(int t = 0; t < flags.Length; t++)
				count += (flags[t] > 0) ? 1 : 0;
			double[,] rows = new double[count, returns.GetLength(1)];
			for(int t = 0, k = 0; t < flags.Length; t++)
			{
				if(flags[t] > 0)
				{
					for(int j = 0; j < returns.GetLength(1); j++)
						rows[k, j] = returns[t, j];
					k++;
				}
			}
			double[] mean;
			double[,] cov;
			HelperReturns.SampleMeanCovariance(rows, out mean, out cov);
			return cov;
		}

		private static double[,] Scale(double[,] cov, int frequency)
		{
			return (cov == null) ? null : Matrix<double>.Build.DenseOfArray(cov).Multiply(frequency).ToArray();
		}

		/// <summary>
		/// Standard deviations sqrt(S_ii) and correlations S_ij / (s_i s_j) of a covariance.
		/// </summary>
		public static void ToRiskAndCorrelation(double[,] cov, out double[] risk, out double[,] correlation)
		{
			int n = cov.GetLength(0);
			risk = new double[n];
			correlation = new double[n, n];
			for(int i = 0; i < n; i++)
				risk[i] = Math.Sqrt(Math.Max(cov[i, i], 0));
			for(int i = 0; i < n; i++)
				for(int j = 0; j < n; j++)
					correlation[i, j] = (i == j) ? 1 : (risk[i] > 0 && risk[j] > 0) ? cov[i, j] / (risk[i] * risk[j]) : 0;
		}

		#endregion Estimation
	}
}
