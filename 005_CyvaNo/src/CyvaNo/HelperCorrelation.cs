using System;
using System.Xml;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using CyvaNo;


/// <summary>
/// Class to help interface with the underlying Document for a mirror of the Correlation.
/// </summary>
	
namespace CyvaNo
{
	/// <summary>
	/// Summary description for HelperCorrelation.
	/// </summary>
	public partial class HelperCorrelation : DocumentObserver
	{
		/// <summary>
		/// Lazily created by Instance(); not thread-safe, so Instance() is expected to be called
		/// from a single thread.
		/// </summary>
		private static HelperCorrelation m_instance;

		private bool m_psd_flag;
		private RISK_ESTIMATION_TYPES m_type_cache;

		private System.Xml.XPath.XPathExpression m_get_correlation_node;
		private System.Xml.XPath.XPathExpression m_get_correlation_estimations_node ;

		public static HelperCorrelation Instance()
		{
			if( m_instance == null )
			{
				m_instance = new HelperCorrelation();
			}
			return m_instance;
		}


		// ---

		/// <summary>
		/// instantiates a correlation coefficients array for the given type.
		/// </summary>
		/// <param name="output"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetCorrelationCoefficients( mwArray* output, RISK_ESTIMATION_TYPES type )
		{
			// Stays true only if the row exists, the token count matches and every token parses;
			// any failure skips the copy into output.
			bool is_success = true;

			//-------------------------------
			// Allocate Locals
		
			double* correlation_estimates;
			unsafe
			{
				int indx;

				// The stored coefficients form a square num_instr by num_instr matrix, flattened
				// into one pipe-delimited string.
				int num_instr = DocumentNavigation.GetNumInstruments();
     
				//-------------------------------
				// Get the correlation coefficients

				string[] correlation_coefficients;
				// No row for this type means there is nothing to copy, so the method reports
				// failure and leaves output untouched.
				Document.CorrelationRow corr_row = GetCorrelationRow( type );
				if( corr_row != null )
				{
					// The stored string ends with a trailing '|', so Split yields one extra empty
					// token; 3 instruments give 9 values plus one empty entry, 10 tokens in all.
					correlation_coefficients = corr_row.m_coefficients.Split( "|".ToCharArray() );

					// Allocate room for the store
					correlation_estimates = (double*)Library.NativeMethods.cpt( (uint)( num_instr * num_instr ) * sizeof(double));

					// The count check allows for that trailing empty token; any other length means
					// the string does not match the current instrument count.
					if( correlation_coefficients.Length - 1 == (num_instr * num_instr) )
					{
						for( indx = 0;
							(indx < (num_instr * num_instr)) && (is_success == true);
							++indx )
						{ 
							// Each slot is set to NaN before parsing so a failed conversion leaves
							// a defined value, and the loop condition stops at the first failure.
							correlation_estimates[indx] = Double.NaN;
							try
							{
								correlation_estimates[indx] = Convert.ToDouble( correlation_coefficients[indx] );
							}
							catch( System.Exception e )
							{
								is_success = false;
							}
						}
					}
					else
					{
						is_success = false;
					}

					//-------------------------------
					// Copy into the result
		     
					if( is_success == true )
					{
						// The native copy reports -1 on failure; ben() is the handler for that
						// case, and is_success is still returned as true.
						if( Library.NativeMethods.array_ref_set_numeric_mxDouble( (output)->m_pr, correlation_estimates, (num_instr * num_instr) ) == -1 )
						{
							Library.NativeMethods.ben();
						}
					}

					// The native buffer is released on every path that allocated it, whether
					// parsing succeeded or not.
					Library.NativeMethods.cpr( correlation_estimates );
				}
				else
				{
					is_success = false;
				}					
			}

			return is_success;
		}
		

		// ---

		/// <summary>
		/// Builds the correlation matrix for the type specified given the Document is already
		/// initialized at <see cref="GetCorrelationCoefficients"/>.
		/// </summary>
		/// <param name="output">Passed in correlation matrix</param>
		/// <param name="type">Specified type</param>
		/// <returns>Success or failure</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool ConstructCorrelationMatrix( mwArray* output, RISK_ESTIMATION_TYPES type )
		{
			return GetCorrelationCoefficients( output, type );
		}


		// ---

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetCorrMatrix( RISK_ESTIMATION_TYPES type, mwArray* output )
		{
			BinaryDocumentMirror.RiskEstimationRowStruct* mirror = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix( type );
			if( mirror != null )
			{
				// The mirror's correlation matrix for this type is the destination; when output
				// already points at it, the copy would be a self-copy and is skipped.
				mwArray* corr = &mirror->m_corr;
				if( output != corr )
				{
					if( Library.NativeMethods.array_ref_set( (corr)->m_pr, (output)->m_pr ) == -1 )
					{
						Library.NativeMethods.ben();
					}
				}
			}
			// The active correlation view is refreshed, and listeners notified, only when the
			// changed type is the active one; other types update the mirror silently.
			if( BinaryDocumentMirror.Instance().GetActiveRiskType() == type )
			{
				RefreshActiveCorrelationMatrix( output );
			}
			// Always true, even when the mirror holds no entry for this type.
			return true;
		}

	
		// ---

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetCorrelationMatrix( mwArray* output, RISK_ESTIMATION_TYPES type )
		{
			bool found = false;

			BinaryDocumentMirror.RiskEstimationRowStruct* mirror = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix( type );
			if( mirror != null )
			{
				// Copies from the mirror into output, the reverse direction of SetCorrMatrix.
				mwArray* corr = &mirror->m_corr;
				if( corr != output )
				{
					if( Library.NativeMethods.array_ref_set( (output)->m_pr, (corr)->m_pr ) == -1 )
					{
						Library.NativeMethods.ben();
					}
				}

				// Found means output holds data after the copy; a mirror entry that was never
				// filled gives false.
				found = !Library.NativeMethods.array_ref_is_empty( (output)->m_pr );
			}

			return found;

		}


		// ---

		/// <summary>
		/// Gets the correlation matrix for a specified RISK_ESTIMATION_TYPE.
		/// </summary>
		/// <param name="output">Passed in correlation matrix</param>
		/// <param name="type">Specified type</param>
		/// <returns>Success or failure</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetCorrelationMatrixFromDocument( mwArray* output, RISK_ESTIMATION_TYPES type )
		{
			return ConstructCorrelationMatrix( output, type );
		}

		
		// ---

		/// <summary>
		/// Refreshes the Active Risk Estimates Correlation Matrix.
		/// </summary>
		/// <param name="active_correlation">Reference to the correlation matrix.</param>
		/// <returns>Success or failure</returns>
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool RefreshActiveCorrelationMatrix( mwArray* active_correlation )
		{
			// The mirror is updated before listeners fire, so handlers of the change event read
			// the new matrix.
			BinaryDocumentMirror.Instance().SetActiveCorrelationMatrix( active_correlation );
			FireOnCorrelationChange();
			return true;
		} 



		// ---

		/// <summary>
		/// Converts an instrument's name to a correlation legend "A: Instrument 1".
		/// </summary>
		/// <param name="instrument_name">Instrument name.</param>
		/// <param name="count">Passed in index of instrument, (1-based)</param>
		/// <returns></returns>
		public string ConvertInstrumentNameToAlphaLegend( string instrument_name, int count )
		{
			string alpha_xlate = ConvertInstrumentIndexToAlpha( count );
			return (alpha_xlate + ": " + instrument_name);
		}

		// ---

		/// <summary>
		/// Converts an instrument's index to A = 1, B = 2, ... Z, AA, AB, .. etc .. so that 
		/// it could be displayed in the Correlation View Excel Page.
		/// </summary>
		/// <param name="count_index">1-based index</param>
		/// <returns>The alphabet of the index</returns>
		public string ConvertInstrumentIndexToAlpha( int count_index )
		{
			int remainder;
			uint numerator, precision;
			int div;
			string alpha_instrument;

			string converted_result = null;

			// Works with a 1-based index: 1 gives "A", 26 gives "Z", 27 gives "AA", 28 gives "AB".
			int upper_div = (count_index / 26);

			remainder = (count_index % 26);
			// A remainder of 0 means the last letter is "Z"; for 52, 52 % 26 is 0, so the last
			// letter becomes Z and the prefix letter is stepped back by one below.
			if( remainder == 0 )
			{
				remainder = 26;
			}
			div = 0;
			if( count_index > 1 )
			{
				// div is the number of prefix letters; Log(count_index - 1) / Log(26) is 0 for
				// 2..26 and 1 for 27..677, so 26 maps to "Z" with no prefix.
				div = (int)(System.Math.Log( count_index - 1 ) / System.Math.Log( 26 ));
			}
			if( 0 < div )
			{
				// upper_div + 64 turns the quotient into an uppercase letter, 1 giving "A"; for
				// 28, 28 / 26 = 1, giving "A" and then "B", so "AB".
				numerator = (uint)( upper_div + 64 ); // 2 + 64 = 66 = "B"
				precision = (uint)div;
				do
				{
					if( remainder == 26 )
					{
						// When the last letter is Z the quotient is one too high; for 52 the
						// quotient 2 becomes 1, giving "AZ" instead of "BZ".
						--numerator;
					}
					converted_result += new String( (char)(numerator), 1 );
					--precision;
				} 
				while( precision > 0 );
			}
			alpha_instrument = new String( (char)(remainder + 64), 1 );
			converted_result += alpha_instrument;
			
			return converted_result;
		}


		#region DocumentObserver

		// ---

		public override void OnNewDocOpen()
		{
			// Do nothing
		}


		// ---


		public override void OnDocClose()
		{
			// Do Nothing
		}



		// ---

		public override void OnDisplayOrderChange()
		{
			// Do nothing
		}


		// ---

		public override void OnInstrumentsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnAssetTypeIndicatorChange()
		{
			// Do nothing
		}

	
		// ---

		public override void OnSelectedHistoricalReturnsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnCompleteHistoricalReturnsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnTimeSeriesDateListChange()
		{
			// Do nothing
		}


		// ---

		public override void OnExpectedReturnsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnExpectedRisksChange()
		{
			// Do nothing
		}


		// ---

		public override void OnCorrelationChange()
		{
			// Do nothing
		}


		// ---

		public override void OnCurrentWeightsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnBenchmark1WeightsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnBenchmark2WeightsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnTransactionCostsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnMaxWeightsChange()
		{
			// Do nothing
		}


		// ---

		public override void OnMinWeightsChange()
		{
			// Do nothing
		}

		#endregion
   
	}
}
