/*
 * Supplies the portfolio-level risk analysis settings. The selected portfolio and its display
 * order are forwarded to HelperPortfolioAnalysis, so both classes share one stored selection. The
 * risk parameters are kept on the document's portfolio level risk analysis row. Each getter
 * fetches that row afresh and returns a fixed default when the row is missing or its column is
 * null. Each setter writes only when the row exists and reports whether it did. The matrix and
 * JPOL methods fill in the shared selection or the mirror's active risk type before calling the
 * fuller overloads.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace CyvaNo
{
	public partial class HelperPortfolioLevelRiskAnalysis : DocumentObserver
	{
		#region Singleton Methods

		static HelperPortfolioLevelRiskAnalysis m_instance;

		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call.
		/// </summary>
		public static HelperPortfolioLevelRiskAnalysis Instance()
		{
			if( m_instance == null )
			{
				m_instance = new HelperPortfolioLevelRiskAnalysis();
			}
			return m_instance;
		}

		#endregion
		// XPath Queries
		#region XPath Queries

		static XPathExpression m_get_portfolio_level_risk_analysis_config; 

		#endregion

		#region User Accessible

		#region Display Creators and Converters
		
		public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio()
		{
			// Reads through HelperPortfolioAnalysis, so a selection made from either class is seen
			// by both.
			return HelperPortfolioAnalysis.Instance().GetSelectedPortfolio();
		}

		public Int32 GetOptimalPortfolioDisplayOrder()
		{
			return HelperPortfolioAnalysis.Instance().GetOptimalPortfolioDisplayOrder();
		}

		// Sets the display order
		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetOptimalPortfolioDisplayOrder( Int32 display_order )
		{
			return HelperPortfolioAnalysis.Instance().SetOptimalPortfolioDisplayOrder( display_order );
		}


		
		// Sets the selected portfolio
		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetSelectedPortfolio( PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO portfolio )
		{
			// Forwards to the same HelperPortfolioAnalysis setter that
			// HelperOptimization.MoveToOptimal uses, so the selection lives in one place on the
			// document.
			return HelperPortfolioAnalysis.Instance().SetSelectedPortfolio( portfolio );
		}

		
		public PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE GetPortfolioLevelRiskAnalysisType()
		{
			PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE out_type = PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE.None;
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();

			// Both the row and its analysis-method column must be present; an unknown or
			// differently cased name also yields None.
			if( portfolio_level_risk_config != null && portfolio_level_risk_config.Ism_analysis_methodNull() == false )
			{
				String plr_analysis_type = portfolio_level_risk_config.m_analysis_method;
				if( Enum.IsDefined( typeof( PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE ), plr_analysis_type ) == true )
				{
					// The value is the name's position within Enum.GetNames, cast to the enum
					// type.
					out_type = (PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE)Array.IndexOf(Enum.GetNames(typeof(PORTFOLIO_LEVEL_RISK_ANALYSIS_TYPE)), plr_analysis_type);
				}
			} 

			return out_type;
		}


		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetRiskParameters(Double horizon, Double portfolio_value, Double var_threshold, Double abs_loss, Double rel_loss)
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			Boolean ret = false;

			// All five parameters are written together, and only when the config row exists; with
			// no row the document is left as it was and false is returned. Values are stored as
			// given, with no range checks.
			if( portfolio_level_risk_config != null)
			{
				portfolio_level_risk_config.m_time_horizon = horizon;
				portfolio_level_risk_config.m_porfolio_value = portfolio_value;
				portfolio_level_risk_config.m_var_threshold = var_threshold;
				portfolio_level_risk_config.m_absolute_loss = abs_loss ;
				portfolio_level_risk_config.m_relative_loss = rel_loss;
				ret = true;
			}

			return ret;
		}


		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetTimeHorizon(Double horizon)
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			Boolean ret = false;
			// Writes only the horizon and leaves the other risk parameters unchanged;
			// SetPortfolioValue below follows the same pattern for the portfolio value.
			if( portfolio_level_risk_config != null)
			{
				portfolio_level_risk_config.m_time_horizon = horizon;
				ret = true;
			}

			return ret;
		}


		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetPortfolioValue(Double portfolio_value)
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			Boolean ret = false;
			if( portfolio_level_risk_config != null)
			{
				portfolio_level_risk_config.m_porfolio_value = portfolio_value;
				ret = true;
			}

			return ret;
		}

		public Double GetTimeHorizonFromDocument()
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			// Defaults to 1.0 when the row is missing or the horizon column is null; each getter
			// below follows the same pattern with its own default.
			Double out_horizon = 1.0;
			if( portfolio_level_risk_config != null && portfolio_level_risk_config.Ism_time_horizonNull() == false )
			{
				out_horizon = portfolio_level_risk_config.m_time_horizon;
			}
			
			return out_horizon;
		}

		public Double GetPortfolioValueFromDocument()
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			// A missing portfolio value reads as 100.0.
			Double out_port_val = 100.0;
			if( portfolio_level_risk_config != null && portfolio_level_risk_config.Ism_porfolio_valueNull() == false )
			{
				out_port_val = portfolio_level_risk_config.m_porfolio_value;
			}

			return out_port_val;
		}

		public Double GetVaRThresholdFromDocument()
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			// A missing VaR threshold reads as 0.05, the same default the absolute loss threshold
			// uses below.
			Double out_var = 0.05;
			if( portfolio_level_risk_config != null && portfolio_level_risk_config.Ism_var_thresholdNull() == false )
			{
				out_var = portfolio_level_risk_config.m_var_threshold;
			}
			
			return out_var;
		}
		public Double GetAbsLossThresholdFromDocument()
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			Double out_abs_loss = 0.05;
			if( portfolio_level_risk_config != null && portfolio_level_risk_config.Ism_absolute_lossNull() == false )
			{
				out_abs_loss = portfolio_level_risk_config.m_absolute_loss;
			} 
			
			return out_abs_loss;
		}

		public Double GetRelLossThresholdFromDocument()
		{
			Document.PortfolioLevelRiskAnalysisRow portfolio_level_risk_config = GetPortfolioLevelRiskAnalysisConfig();
			// A missing relative loss threshold reads as 0.02.
			Double out_rel_loss = 0.02;
			if( portfolio_level_risk_config != null && portfolio_level_risk_config.Ism_relative_lossNull() == false )
			{
				out_rel_loss = portfolio_level_risk_config.m_relative_loss;
			}
			
			return out_rel_loss;
		}

		[return: MarshalAs(UnmanagedType.I1)]
		unsafe public Boolean GetSelectedPortfolioAsMatrix( mwArray* output )
		{
			// Reads the selection and display order through this class's forwarding getters, then
			// calls the three-argument HelperPortfolioAnalysis overload, so the result matches
			// what the analysis class would pick for the same document.
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type = GetSelectedPortfolio();
			Int32 display_order = GetOptimalPortfolioDisplayOrder();
			return HelperPortfolioAnalysis.Instance().GetSelectedPortfolioAsMatrix( output, type, display_order );
		}

		[return: MarshalAs(UnmanagedType.I1)]
		unsafe public Boolean CalculateJPOL(Double* output, mwArray* weights, CommonPortfolioLevelRiskInputs* inputs, Double abs_threshold, Double rel_threshold)
		{
			// Takes the risk type from the mirror's active setting and passes every other argument
			// through unchanged.
			return CalculateJPOL(output, weights, inputs, abs_threshold, rel_threshold, (BinaryDocumentMirror.Instance()).GetActiveRiskType());
		}

		#endregion

		#endregion

		#region Callback Functions

		/// <summary>
		/// Every observer callback here is empty; the settings above are read from the document on
		/// each call, so nothing needs refreshing when the document changes.
		/// </summary>
		public override void OnNewDocOpen()
		{
		}
		
		public override void OnDocClose()
		{
		}

		public override void OnDisplayOrderChange()
		{
		}

		public override void OnInstrumentsChange()
		{
		}

		public override void OnAssetTypeIndicatorChange()
		{
		}

		public override void OnSelectedHistoricalReturnsChange()
		{
		}
		
		public override void OnCompleteHistoricalReturnsChange()
		{
		}

		public override void OnTimeSeriesDateListChange()
		{
		}
		
		public override void OnExpectedReturnsChange()
		{
		}
		
		public override void OnExpectedRisksChange()
		{
		}

		public override void OnCorrelationChange()
		{
		}

		public override void OnCurrentWeightsChange()
		{
		}

		public override void OnBenchmark1WeightsChange()
		{
		}

		public override void OnBenchmark2WeightsChange()
		{
		}

		public override void OnTransactionCostsChange()
		{
		}
		
		public override void OnMaxWeightsChange()
		{
		}

		public override void OnMinWeightsChange()
		{
		}
		
		#endregion
	}
}
