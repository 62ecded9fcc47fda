using System;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace CyvaNo
{	
	public partial class HelperOptimization : DocumentObserver
	{
		#region Singleton Methods

		/// <summary>
		/// Created lazily on the first call to Instance; every caller shares this one object.
		/// </summary>
		static HelperOptimization m_instance;

		public static HelperOptimization Instance()
		{
			if( m_instance == null )
			{
				m_instance = new HelperOptimization();
			}
			return m_instance;
		}

		#endregion

		// XPath Queries
		#region XPath Queries

		static XPathExpression m_get_optimization_config;
		static XPathExpression m_get_optimal_portfolios_row;
		static XPathExpression m_get_all_optimal_portfolio_rows;
		static XPathExpression m_get_optimal_portfolio_by_keys;

		#endregion

		#region Class Member Variables and Properties

		/// <summary>
		/// Set by InitiateOptimization and kept after it returns.
		/// </summary>
		unsafe static sbyte* m_qp_infile_location = null;

		unsafe static sbyte* m_qp_outfile_location = null;

		int m_error_optimization_code = 0;
		IntPtr m_output_dir = IntPtr.Zero;

		#endregion
		
		#region User Accessible

		#region Display Creators and Converters

		/// <summary>
		/// Returns None when there is no optimization row or its stored type name is not an enum
		/// name.
		/// </summary>
		public OPTIMIZATION_OBJECTIVE_TYPES GetOptimizationType()
		{
			int int_type = (int)OPTIMIZATION_OBJECTIVE_TYPES.None;

			Document.OptimizationRow optimization_config = GetOptimizationConfig();
			if( optimization_config != null )
			{
				string optimization_type = optimization_config.m_optimization_type;
				// A stored type name that does not match an enum name exactly falls back to None.
				int_type = (int)ConvertToOptimizationObjectiveType( optimization_type );
			}

			return (OPTIMIZATION_OBJECTIVE_TYPES)int_type;
		}

		// Returns optimization type pretty name for display
		public String ConvertOptimizationTypeToDisplayString( OPTIMIZATION_OBJECTIVE_TYPES type )
		{
			String out_type;

			switch( type )
			{
				case OPTIMIZATION_OBJECTIVE_TYPES.MV:
					out_type = "Mean-Variance";
					break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MTE:
					out_type = "Mean-Tracking Error";
					break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MVTE:
					out_type = "Mean-Variance-Tracking Error";
					break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MTT:
					out_type = "Mean-Tracking Error (with Two Benchmarks)";
					break;
				// FSO has no display string of its own and shows as "None".
				case OPTIMIZATION_OBJECTIVE_TYPES.FSO:
					// This will need to be expanded if a new type is added.
				default:
					out_type = "None";
					break;
			}

			return out_type;
		}

		/// <summary>
		/// The value is not range-checked, so an integer with no matching member is passed through
		/// unchanged.
		/// </summary>
		public OPTIMIZATION_OBJECTIVE_TYPES ConvertToOptimizationObjectiveType( Int32 type )
		{
			return (OPTIMIZATION_OBJECTIVE_TYPES)type;
		}

		public OPTIMIZATION_OBJECTIVE_TYPES ConvertToOptimizationObjectiveType( System.String type )
		{
			// default to None
			int int_type = (int)OPTIMIZATION_OBJECTIVE_TYPES.None;

			// IsDefined is case-sensitive on names and throws on a null string.
			if( Enum.IsDefined( typeof( OPTIMIZATION_OBJECTIVE_TYPES ), type ) == true )
			{
				// The name's position in GetNames becomes the value. This is correct only while
				// the members run 0, 1, 2 in declaration order.
				int_type = Array.IndexOf(Enum.GetNames(typeof(OPTIMIZATION_OBJECTIVE_TYPES)), type);
			}

			return (OPTIMIZATION_OBJECTIVE_TYPES)int_type;
		}

		public UTILITY_TYPES ConvertToUtilityType( String type )
		{
			// An unknown name falls back to BSUT_FUNCTION rather than to a None value.
			int int_type = (int)UTILITY_TYPES.BSUT_FUNCTION;

			if( Enum.IsDefined( typeof( UTILITY_TYPES ), type ) == true )
			{
				int_type = Array.IndexOf(Enum.GetNames(typeof(UTILITY_TYPES)), type);
			}
			
			return (UTILITY_TYPES)int_type;
		}
		
		#endregion

		#region UI Actions

		// switches the selected portfolio to the optimal one
		public bool MoveToOptimal() 
		{
			HelperPortfolioAnalysis.Instance().SetSelectedPortfolio( PORTFOLIO_ANALYSIS_SELECTED_PORTFOLIO.Optimal );
			return true;
		}
		
		// Helpers required to properly update the multi-port optim
		public OPTIMIZATION_INCREMENT_TYPES GetOptimizationIncrementType()
		{
			// Stays None when the row is missing or the stored name is not an enum name. The
			// Initiate methods then solve no alternatives.
			OPTIMIZATION_INCREMENT_TYPES out_type = OPTIMIZATION_INCREMENT_TYPES.None;

			Document.OptimizationRow optimization_config = GetOptimizationConfig();
			if( optimization_config != null )
			{
				string optimization_incr_type = optimization_config.m_increment_type;
				if( Enum.IsDefined( typeof( OPTIMIZATION_INCREMENT_TYPES ), optimization_incr_type ) == true )
				{
					// Position-as-value mapping again, so it relies on sequential enum values
					// starting at 0.
					out_type = (OPTIMIZATION_INCREMENT_TYPES)Array.IndexOf(Enum.GetNames(typeof(OPTIMIZATION_INCREMENT_TYPES)), optimization_incr_type);
				}
			}

			return out_type;
		}

		/// <summary>
		/// Always returns 10. This is the count of Increment portfolios, display orders 1 to 10.
		/// </summary>
		public Int32 GetNumberOfAlternativePortfolios()
		{
			int n = 11;
			n = n - 1;
			return n;
		}
		
		// Removes optimal portfolios from the Document
		public bool ClearAllOptimalPortfoliosFromDocument()
		{
			Document.OptimalPortfolioRow[] out_rows;

			// Loop through saved out portfolios and delete them
			Document.OptimalPortfoliosRow parent_row = GetOptimalPortfoliosRow();
			if( parent_row != null )
			{
				out_rows = parent_row.GetOptimalPortfolioRows();
				
				// Rows are collected into an array before removal, so deleting does not disturb
				// the loop.
				for( int i = 0; i < out_rows.Length; i ++ )
				{
					DocumentManager.Instance().OptimalPortfolio.RemoveOptimalPortfolioRow( out_rows[i] );
				}
			}	

			return true;
		}

		// Stores the weights and sets the display order and type
		unsafe public BinaryDocumentMirror.OptimalPortfolioRowStruct* SetOptimalPortfolio( mwArray* weights, OPTIMIZATION_PARAM_SOURCE_TYPES param_source, Int32 display_order, OPTIMIZATION_OBJECTIVE_TYPES type)
		{
			BinaryDocumentMirror.OptimalPortfolioRowStruct* p_opt_port = null;
			// The weights are stored first; the row struct is then looked up and stamped with
			// order, source and type. It can be null if the lookup fails.
			BinaryDocumentMirror.Instance().SetOptimalWeights(weights, param_source, display_order);
			p_opt_port = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(param_source, display_order);
			if(p_opt_port != null)
			{
				p_opt_port->m_display_order = display_order;
				p_opt_port->m_param_source_type = (int)param_source;
				p_opt_port->m_optimization_type = (int)type;
			}
			return p_opt_port;
		}

		unsafe public bool GetOptimalPortfolio(mwArray* output, OPTIMIZATION_PARAM_SOURCE_TYPES param_source, Int32 display_order)
		{
			return BinaryDocumentMirror.Instance().GetOptimalWeights( output, param_source, display_order );
		}

		// Takes file locations for Matlab
		unsafe public bool InitiateOptimization( sbyte* infile, sbyte* outfile )
		{
			bool bool_status = false;

			// Kept in statics for the solver calls made by the Initiate methods below.
			m_qp_infile_location = infile;
			m_qp_outfile_location = outfile;

			// Prior to optimizing, make sure document mirror resets all optimal portfolios
			ClearAllOptimalPortfoliosFromBinDocMirror();

			// FSO and None match no case and leave the status false. No solve is attempted for
			// them.
			switch( GetOptimizationType() )
			{
				case OPTIMIZATION_OBJECTIVE_TYPES.MV:
					bool_status = InitiateMVOptimization();
					break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MTE:
					bool_status = InitiateMTEOptimization();
					break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MVTE:
					bool_status = InitiateMVTEOptimization();
					break;
				case OPTIMIZATION_OBJECTIVE_TYPES.MTT:
					bool_status = InitiateMTTOptimization();
					break;
			}

			// Optimization is now initiated.
			return bool_status;
		}

		public int GetOptimizationErrorCode()
		{
			return m_error_optimization_code;
		}
		
		unsafe public Int32 GetUtilityPeriodicity( [MarshalAs(UnmanagedType.I1)] Boolean is_histvariable )
		{
			Int32 data_freq;

			// Either take the periodicity for display or the histvariable data based on mode
			Document.OptimizationRow optimization_config = GetOptimizationConfig();
			data_freq = (BinaryDocumentMirror.Instance()).GetDataFrequency();

			// Attempt to pull from an optimal portfolio
			if( OptimalPortfolioExists( OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1 ) == true )
			{	
				if( is_histvariable == true )
				{
					// In histvariable mode the document value overrides only when present.
					// Otherwise the data frequency is kept.
					if( optimization_config != null && optimization_config.Ism_utility_periodicityNull() == false )
					{
						// If there is a value stored on the document, use it.
						data_freq = (Int32)optimization_config.m_utility_periodicity;
					}
				}
				else
				{
					data_freq = BinaryDocumentMirror.Instance().GetOptimalWeightsRowStruct(OPTIMIZATION_PARAM_SOURCE_TYPES.FullScale, 1)->m_utility_periodicity;
				}
			}

			return data_freq;
		}
		
		#endregion

		#endregion
		
		#region Callback Functions

		public override void OnNewDocOpen()
		{
			// A newly opened document gets its optimal portfolios reloaded.
			RefreshOptimalPortfolios();
		}
		
		public override void OnDocClose()
		{
			// Optimal portfolios held in the mirror are written back to the document on close.
			WriteAllOptimalPortfoliosToDocument();
		}

		public override void OnDisplayOrderChange()
		{
			RefreshOptimalPortfolios();
		}

		public override void OnInstrumentsChange()
		{
			// The mirror's portfolios are dropped so weights computed for the old instrument set
			// are not kept.
			ClearAllOptimalPortfoliosFromBinDocMirror();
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
		
		#region Optimization methods

		[return: MarshalAs(UnmanagedType.I1)]
		private bool InitiateMVOptimization()
		{
			Document.OptimizationRow optim_config = GetOptimizationConfig();
			Int32 number_of_alt;
			Int32 i, j;
			Double incr;
			Double start;
			Boolean ret = false;

			if( optim_config != null )
			{
				// Initiate the optimization inputs (clears fs opts, sets utility type, etc)
				if( ValidateOptimizationInputs( OPTIMIZATION_OBJECTIVE_TYPES.MV, optim_config ) == true )
				{
					// Solve for the optimal user-specified risk aversion (Set display order to 1)
					ret = FindAndStoreOptimalMVPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1, optim_config.m_risk_aversion );

					incr = optim_config.m_increment;
					number_of_alt = GetNumberOfAlternativePortfolios();
					
					// Determine the number of alternative portfolios to solve for
					if( GetOptimizationIncrementType() == OPTIMIZATION_INCREMENT_TYPES.AbsRiskAversion )
					{
						
						start = CalcAversionOfFirstAlternative(number_of_alt, optim_config.m_risk_aversion, incr);
						// j counts down 0 to -9, so aversion steps down from the highest. Display
						// order 1 gets the highest aversion.
						for(i=0, j=0; i < number_of_alt; j--, i++)
						{
							// Solve for each risk aversion beginning with the optimal
							FindAndStoreOptimalMVPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, i+1, j*incr+start );
						}
					}

				}
			}

			return ret;
		}

		[return: MarshalAs(UnmanagedType.I1)]
		private bool InitiateMTEOptimization()
		{
			Document.OptimizationRow optim_config = GetOptimizationConfig();
			Int32 number_of_alt;
			Int32 i, j;
			Double incr;
			Double start;
			Boolean ret = false;

			if( optim_config != null )
			{
				// Initiate the optimization inputs (clears fs opts, sets utility type, etc)
				if( ValidateOptimizationInputs( OPTIMIZATION_OBJECTIVE_TYPES.MTE, optim_config ) == true )
				{
					// Solve for the optimal user-specified tracking error aversion (Set display order to 1)
					ret = FindAndStoreOptimalMTEPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.User, 1, optim_config.m_te_aversion );

					incr = optim_config.m_increment;
					number_of_alt = GetNumberOfAlternativePortfolios();
					
					// Determine the number of alternative portfolios to solve for
					if( GetOptimizationIncrementType() == OPTIMIZATION_INCREMENT_TYPES.TEAversion )
					{
						// Solve each alternative portfolio using a TE aversion parameter incremented from
						// user specified TE aversion
						start = CalcAversionOfFirstAlternative(number_of_alt, optim_config.m_te_aversion, incr);
						// Same descending sweep as the MV case, over TE aversion.
						for(i=0, j=0; i < number_of_alt; j--, i++)
						{
							// Solve for each risk aversion beginning with the optimal
							FindAndStoreOptimalMTEPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, i+1, j*incr+start );
						}
					}

				}
			}

			return ret;
		}

		[return: MarshalAs(UnmanagedType.I1)]
		private bool InitiateMTTOptimization()
		{
			Document.OptimizationRow optim_config = GetOptimizationConfig();
			Int32 number_of_alt;
			Int32 i, j;
			Double incr;
			Double start;
			Boolean ret = false;

			if( optim_config != null )
			{
				// Initiate the optimization inputs (clears fs opts, sets utility type, etc)
				if( ValidateOptimizationInputs( OPTIMIZATION_OBJECTIVE_TYPES.MTT, optim_config ) == true )
				{
					// Solve for the optimal user-specified tracking error aversion (Set display order to 1)
					ret = FindAndStoreOptimalMTTPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.User, 
						                                   1, 
						                                   optim_config.m_te_aversion,
						                                   optim_config.m_te_aversion2,
						                                   optim_config.m_te_aversion_ratio );

					incr = optim_config.m_increment;
					number_of_alt = GetNumberOfAlternativePortfolios();
					
					// Determine the number of alternative portfolios to solve for
					switch( GetOptimizationIncrementType() )
					{
						case OPTIMIZATION_INCREMENT_TYPES.TEAversion:
							// Solve each alternative portfolio using a TE aversion parameter incremented from
							// user specified TE aversion
							start = CalcAversionOfFirstAlternative(number_of_alt, optim_config.m_te_aversion, incr);

							for(i=0, j=0; i < number_of_alt; j--, i++)
							{
								// Solve for each risk aversion beginning with the optimal
								FindAndStoreOptimalMTTPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, 
																 i+1,
																 j*incr+start,
																 optim_config.m_te_aversion2,
																 optim_config.m_te_aversion_ratio );
							}
							break;
						case OPTIMIZATION_INCREMENT_TYPES.TEAversion2:
							// Solve each alternative portfolio using a TE aversion parameter incremented from
							// user specified TE aversion
							start = CalcAversionOfFirstAlternative(number_of_alt, optim_config.m_te_aversion2, incr);

							for( i = 0, j = 0; i < number_of_alt; j--, i++)
							{
								// Solve for each risk aversion beginning with the optimal
								FindAndStoreOptimalMTTPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.Increment,
																 i+1,
																 optim_config.m_te_aversion,
																 j*incr+start,
																 optim_config.m_te_aversion_ratio );
							}
							break;
					}
				}
			}

			return ret;
		}
		
		[return: MarshalAs(UnmanagedType.I1)]
		private bool InitiateMVTEOptimization()
		{
			Document.OptimizationRow optim_config = GetOptimizationConfig();
			Int32 number_of_alt;
			Int32 i, j;
			Double incr;
			Double start;
			Boolean ret = false;

			if( optim_config != null )
			{
				// Initiate the optimization inputs (clears fs opts, sets utility type, etc)
				if( ValidateOptimizationInputs( OPTIMIZATION_OBJECTIVE_TYPES.MVTE, optim_config ) == true )
				{
					// Solve for the optimal user-specified risk and tracking error aversion (Set display order to 1)
					ret = FindAndStoreOptimalMVTEPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.User, 
						                  1, 
							              optim_config.m_risk_aversion, 
							              optim_config.m_te_aversion );

					// Determine the number of alternative portfolios to solve for
					incr = optim_config.m_increment;
					number_of_alt = GetNumberOfAlternativePortfolios();

					// Only the chosen aversion is stepped while the other stays fixed. Other
					// increment types produce no alternatives.
					switch( GetOptimizationIncrementType() )
					{
						// Solve each alternative portfolio using a risk aversion parameter incremented from
						// user specified risk aversion
						case OPTIMIZATION_INCREMENT_TYPES.AbsRiskAversion:

							start = CalcAversionOfFirstAlternative(number_of_alt, optim_config.m_risk_aversion, incr);

							for( i = 0, j = 0; i < number_of_alt; j--, i++)
							{
								// Solve for each risk aversion beginning with the optimal
								FindAndStoreOptimalMVTEPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, 
																 i+1,
																 j * incr + start,
																 optim_config.m_te_aversion );
							}
							break;

						// Solve each alternative portfolio using a TE aversion parameter incremented from
						// user specified TE aversion
						case OPTIMIZATION_INCREMENT_TYPES.TEAversion:

							start = CalcAversionOfFirstAlternative(number_of_alt, optim_config.m_te_aversion, incr);

							for(i = 0, j = 0; i < number_of_alt; j--, i++)
							{
								// Solve for each risk aversion beginning with the optimal
								FindAndStoreOptimalMVTEPortfolio( OPTIMIZATION_PARAM_SOURCE_TYPES.Increment, 
																 i+1,
																 optim_config.m_risk_aversion,
																 j * incr + start );
							}
							break;
					}
				}
			}

			return ret;
		}

		// Determines the aversion of the first alternative portfolio (the highest one)
		private double CalcAversionOfFirstAlternative(Int32 number_of_alternatives, Double aversion, Double step_size)
		{
			// number_of_alternatives / 2 is integer division, so 10 gives 5 and 11 also gives 5. A
			// negative result is clamped to zero, so the lowest alternative never goes below 0.
			double risk_adjusted = aversion - number_of_alternatives / 2 * step_size;
			if( risk_adjusted < 0.0 )
			{
				risk_adjusted = 0.0;
			}

			// Example with 10 alternatives, aversion 3 and step 0.5: the lowest is 3 - 2.5 = 0.5
			// and the first is 9 * 0.5 + 0.5 = 5.0. With aversion 1 the lowest clamps to 0 and the
			// first is 4.5.
			return (number_of_alternatives - 1) * step_size + risk_adjusted;
		}
		
		#endregion

	}
}
