/*
 * Reads and writes the portfolio-analysis settings on the document's portfolio analysis row, and
 * turns them into enum values and weight matrices. One lazily created instance is shared by all
 * callers. Each getter fetches the config row afresh and falls back to a default such as None or
 * -1 when the row or column is absent. GetSelectedPortfolioAsMatrix combines the stored selection
 * with the stored display order. It sends current and benchmark requests to the binary document
 * mirror, and optimal requests to HelperOptimization, which keys its stored weights by parameter
 * source and display order.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace CyvaNo
{
	public partial class HelperPortfolioAnalysis : DocumentObserver
	{
		// Singleton
		#region Singleton Methods

		static HelperPortfolioAnalysis m_instance;

		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call,
		/// so state such as the display-name table is shared by everyone using the class.
		/// </summary>
		public static HelperPortfolioAnalysis Instance()
		{
			if( m_instance == null )
			{
				m_instance = new HelperPortfolioAnalysis();
			}
			return m_instance;
		}

		#endregion
		// XPath Queries
		#region XPath Queries

		static XPathExpression	m_get_portfolio_analysis_config; 

		#endregion

		#region User Accessible

		#region Display Creators and Converters

		/// <summary>
		/// Maps each selection enum value to a display name; GetHashPortfolioSelectionsDisplayName
		/// reads it for every type before the three custom-named types override the result.
		/// </summary>
		private	System.Collections.Hashtable m_hsh_portfolio_selections_display_name;
		
		public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetPortfolioTypeFromString(String type)
		{
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO int_type = PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;

			// The null test has to come first because Enum.IsDefined throws on a null value; the
			// name match is case-sensitive, so any other spelling falls back to None.
			if( type != null && Enum.IsDefined( typeof( PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO ), type ) == true )
			{
				// The result is the name's position within Enum.GetNames, cast back to the enum
				// type, rather than a parse of the string.
				int_type =(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)Array.IndexOf(Enum.GetNames(typeof(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)), type);
			}

			return int_type;
		}
		
		// Pulls from the document
		public PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO GetSelectedPortfolio()
		{
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO out_type = PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.None;
			Document.PortfolioAnalysisRow portfolio_analysis_config = GetPortfolioAnalysisConfig();

			// The column's null flag is tested before the value is read, so an unset selection
			// gives None rather than reading an empty field.
			if( portfolio_analysis_config != null && portfolio_analysis_config.Ism_selected_porfolioNull() == false )
			{
				String selected_portfolio = portfolio_analysis_config.m_selected_porfolio;

				if( Enum.IsDefined( typeof( PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO ), selected_portfolio ) == true )
				{
					out_type = (PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)Array.IndexOf(Enum.GetNames(typeof(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO)), selected_portfolio);
				}

			} 

			return out_type;
		}

		public Int32 GetOptimalPortfolioDisplayOrder()
		{
			Document.PortfolioAnalysisRow portfolio_analysis_config = GetPortfolioAnalysisConfig();
			// -1 marks a missing order; GetSelectedPortfolioAsMatrix treats any order below 1 as
			// naming no alternative portfolio.
			Int32 out_display_order = -1;

			if( portfolio_analysis_config != null && portfolio_analysis_config.Ism_display_orderNull() == false )
			{
				out_display_order = (Int32)portfolio_analysis_config.m_display_order;
			}
			
			return out_display_order;
		}

		// Sets the display order
		[return: MarshalAs(UnmanagedType.I1)]
		public Boolean SetOptimalPortfolioDisplayOrder( Int32 display_order )
		{
			Boolean set = false;
			Document.PortfolioAnalysisRow portfolio_analysis_config = GetPortfolioAnalysisConfig();

			// Without a config row nothing is stored and false is returned; otherwise the order is
			// written exactly as given, with no range check.
			if( portfolio_analysis_config != null )
			{
				portfolio_analysis_config.m_display_order = display_order;
				set = true;
			}

			return set;
		}
		
		// Pulls from the document
		public EFFICIENT_PORTFOLIO_DISPLAY_TYPE GetEfficentPortfolioDisplayType()
		{
			EFFICIENT_PORTFOLIO_DISPLAY_TYPE out_type = EFFICIENT_PORTFOLIO_DISPLAY_TYPE.None;
			Document.PortfolioAnalysisRow portfolio_analysis_config = GetPortfolioAnalysisConfig();
			
			if( portfolio_analysis_config != null && portfolio_analysis_config.Ism_efficient_portfolio_display_typeNull() == false )
			{
				String efficient_portfolio_display = portfolio_analysis_config.m_efficient_portfolio_display_type;
				
				if( Enum.IsDefined( typeof( EFFICIENT_PORTFOLIO_DISPLAY_TYPE ), efficient_portfolio_display ) == true )
				{
					out_type = (EFFICIENT_PORTFOLIO_DISPLAY_TYPE)Array.IndexOf(Enum.GetNames(typeof(EFFICIENT_PORTFOLIO_DISPLAY_TYPE)), efficient_portfolio_display);
				}
			} 
			
			return out_type;
		}

		[return: MarshalAs(UnmanagedType.I1)]
		unsafe public Boolean GetSelectedPortfolioAsMatrix( mwArray* output, PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type, Int32 display_order )
		{
			Boolean ret = false;

			// A type with no case here, such as None, calls nothing and leaves ret false.
			switch( type )
			{
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current:
					ret = (BinaryDocumentMirror.Instance()).GetActiveCurrentWeightsMatrix( output );
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1:
					ret = (BinaryDocumentMirror.Instance()).GetActiveBenchmark1WeightsMatrix( output );
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2:
					ret = (BinaryDocumentMirror.Instance()).GetActiveBenchmark2WeightsMatrix( output );
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal:
					// The main optimal portfolio is the one stored under the User source at
					// display order 1, where the optimization runs put the result for the user's
					// own aversion settings.
					ret = HelperOptimization.Instance().GetOptimalPortfolio( output, OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1 );
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.OptimalAlternative:
					// Alternatives are numbered from 1, so the -1 returned when no order is stored
					// makes this case return false without any lookup.
					if( display_order >= 1 )
					{
						ret = HelperOptimization.Instance().GetOptimalPortfolio( output, OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, display_order );
					}
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScale:
					// FullScale is read at display order 1 and FullScaleMeanVariance at order 2 of the same
					// source.
					ret = HelperOptimization.Instance().GetOptimalPortfolio( output, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1 );
					break;
				case PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.FullScaleMeanVariance:
					ret = HelperOptimization.Instance().GetOptimalPortfolio( output, OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 2 );
					break;
			} 

			return ret;
		}

		[return: MarshalAs(UnmanagedType.I1)]
		unsafe public Boolean GetSelectedPortfolioAsMatrix( mwArray* output )
		{
			// Uses whatever selection and display order are currently on the document; if no order
			// is stored, -1 is passed on.
			PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO type = GetSelectedPortfolio();
			Int32 display_order = GetOptimalPortfolioDisplayOrder();
			return GetSelectedPortfolioAsMatrix( output, type, display_order );
		}

		[return: MarshalAs(UnmanagedType.I1)]
		unsafe public Boolean CalculatePortfolioAnalytics(PortfolioAnalytics* output, mwArray* weights)
		{
			// Supplies the mirror's active risk type and defers to the overload that takes the
			// risk type explicitly.
			return CalculatePortfolioAnalytics(output, weights, (BinaryDocumentMirror.Instance()).GetActiveRiskType());
		}

		public String GetHashPortfolioSelectionsDisplayName(PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO hash, [MarshalAs(UnmanagedType.I1)] Boolean is_form_fso_related)
		{
			String out_display;

			// The table lookup runs for every type. For Current, Benchmark1 and Benchmark2, its
			// result is then replaced by the custom portfolio names numbered 1, 2 and 3.
			out_display = m_hsh_portfolio_selections_display_name[hash].ToString();				

			if(hash == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Current)
			{
				out_display = HelperPortfolioConstruction.Instance().GetCustomPortfolioName( 1 );
			}
			else if( hash == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark1 )
			{
				out_display = HelperPortfolioConstruction.Instance().GetCustomPortfolioName( 2 );
			}
			else if( hash == PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Benchmark2 )
			{
				out_display = HelperPortfolioConstruction.Instance().GetCustomPortfolioName( 3 );
			}
			
			return out_display;
		}
		
		#endregion
		#endregion

		#region Callback Functions

		/// <summary>
		/// None of the observer callbacks does any work here; document changes reach this class
		/// only when its getters next read the document.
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
