/*
 * Keeps the risk estimates held in the binary document mirror in step with the document and its
 * observers. Getters copy a mirror row's risk array into a caller's array, setters copy the other
 * way, and a change to the active type's data is pushed to the active matrix and followed by an
 * expected-risks change event. Document events drive the sync: opening clears the mirror and
 * reloads it from the document, closing writes it back, and data changes clear the mirror or mark
 * the risk estimates dirty. It also loads and saves the after-tax flag and the active estimation
 * type.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Runtime.InteropServices;

using CyvaNo;

namespace CyvaNo
{
	/// <summary>
	/// Helper class to check, format, retrieve, and manipulate slices of the Risk Estimations Data.
	/// </summary>
	public partial class HelperRisk : DocumentObserver
	{
		// ---

		private static HelperRisk m_instance;

		// XPath Expressions for xml traversal
		private System.Xml.XPath.XPathExpression m_get_risk_estimate;
		private System.Xml.XPath.XPathExpression m_get_instruments_node;
		private System.Xml.XPath.XPathExpression m_get_risk_estimations;

		// XPathNavigator data structure objects.
		private XmlNamespaceManager m_namespace_mgr;

		// ---

		public static HelperRisk Instance()
		{
			// The instance is created on the first call and reused by every later call.
			if( m_instance == null )
			{
				m_instance = new HelperRisk();
			}
			return m_instance;
		}


		// ---
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetRisk( RISK_ESTIMATION_TYPES type, mwArray* output )
		{
			BinaryDocumentMirror.RiskEstimationRowStruct* row_struct;
			bool found = false;
			row_struct = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix( type );
			if( row_struct != null )
			{
				// When the caller passes the mirror's own storage, the copy is skipped.
				if( output != row_struct )
				{
					if( Library.NativeMethods.array_ref_set( (output)->m_pr, (row_struct)->m_risk.m_pr ) == -1 )
					{
						Library.NativeMethods.ben();
					}
				}
				// The result is true only when a mirror row exists for the type and the output
				// array is non-empty after the copy.
				found = !Library.NativeMethods.array_ref_is_empty( (output)->m_pr );
			}
			return found;
		}


		// ---

		/// <summary>
		/// Gets the active RISK_ESTIMATION_TYPE from the document. 
		/// </summary>
		/// <returns></returns>
		public RISK_ESTIMATION_TYPES GetActiveRiskEstimationTypeFromDocument()
		{
			string risk_estimation;
			Document.InstrumentsRow instruments = GetActiveInstrumentsRow();

			RISK_ESTIMATION_TYPES active_risk = RISK_ESTIMATION_TYPES.None;
			if( instruments != null )
			{
				risk_estimation = instruments.m_active_risk_estimation;
			
				// Only a string that matches a member name of the enum is accepted; anything else
				// leaves the result as None.
				if( Enum.IsDefined( typeof (RISK_ESTIMATION_TYPES), risk_estimation ) )
				{
					// The enum value is obtained by casting the name's position in Enum.GetNames.
					active_risk = (RISK_ESTIMATION_TYPES)Array.IndexOf( Enum.GetNames(typeof (RISK_ESTIMATION_TYPES)), risk_estimation );
				}
			}
			return active_risk;
		}


		// ---

		public RISK_ESTIMATION_TYPES GetActiveRiskEstimationType()
		{
			return BinaryDocumentMirror.Instance().GetActiveRiskType();
		}


		// ---

		[return: MarshalAs( UnmanagedType.U1 )]
		public bool SetActiveRiskEstimationType( RISK_ESTIMATION_TYPES type )
		{
			// The new type is stored in the mirror before both active matrices are refreshed.
			BinaryDocumentMirror.Instance().SetActiveRiskType( type );
			RefreshActiveRiskMatrix();
			HelperCorrelation.Instance().RefreshActiveCorrelationMatrix();
			return true;
		}


		// ---

		/// <summary>
		/// Returns the Risk Estimation Type from a string.
		/// </summary>
		/// <param name="type">The string of the type.</param>
		/// <returns></returns>
		public RISK_ESTIMATION_TYPES GetRiskEstimationTypeFromString( string type )
		{
			// A name that is not defined in the enum keeps the fallback 9, which is cast and
			// returned unchanged.
			int retval = 9;

			if( Enum.IsDefined( typeof (RISK_ESTIMATION_TYPES), type ) )
			{
				retval = Array.IndexOf( Enum.GetNames(typeof (RISK_ESTIMATION_TYPES)), type );
			}
			
			return( (RISK_ESTIMATION_TYPES)retval );
		}


		// ---
		
		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool RefreshActiveRiskMatrix( mwArray* active_risk, RISK_ESTIMATION_TYPES type )
		{
			// The mirror is updated before the event fires, so observers handling it read the new
			// matrix and type.
			BinaryDocumentMirror.Instance().SetActiveRiskMatrix( active_risk );
			BinaryDocumentMirror.Instance().SetActiveRiskType( type );
			FireOnExpectedRisksChange();
			return true;
		} 

		[return: MarshalAs( UnmanagedType.U1 )]
		public bool SaveIsAfterTaxBoolean()
		{
			// Copies the mirror's after-tax flag into the active instruments row; returns false
			// and writes nothing when there is no such row.
			Document.InstrumentsRow instruments;
			bool save = false;

			instruments = GetActiveInstrumentsRow();
			if( instruments != null )
			{
				instruments.m_is_aftertax = BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates();
				save = true;
			}
			return save;
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public bool LoadIsAfterTaxBoolean()
		{
			Document.InstrumentsRow instruments;
			bool load = false;

			instruments = GetActiveInstrumentsRow();
			if( instruments != null )
			{
				// A null column in the document is loaded as false.
				if( instruments.Ism_is_aftertaxNull() != true )
				{
					BinaryDocumentMirror.Instance().SetIsAfterTaxEstimates( instruments.m_is_aftertax );
				}
				else
				{
					BinaryDocumentMirror.Instance().SetIsAfterTaxEstimates( false );
				}
				load = true;
			}
			return load;
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetPreTaxViewsRisk( mwArray* output )
		{
			return BinaryDocumentMirror.Instance().GetRiskEstimationRowMatrix( output, RISK_ESTIMATION_TYPES.PreTaxViews );
		}

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool GetActivePreTaxRiskAndCorrelation( mwArray* risk_output, mwArray* correlation_output )
		{
			// Uses the type currently held in the mirror, not the one stored in the document.
			return GetPreTaxRiskAndCorrelation( risk_output, correlation_output, GetActiveRiskEstimationType() );
		}



		// ---

		[return: MarshalAs( UnmanagedType.U1 )]
		public bool DeleteRiskEstimateFromDocument( int display_order, RISK_ESTIMATION_TYPES type )
		{
			Document.RiskEstimationRow re_row;
			bool success;

			success = false;
			// The row is found by display order and type; when none matches, nothing is removed
			// and false is returned.
			re_row = GetRiskEstimationRow( display_order, type );
			if( re_row != null )
			{
				DocumentManager.Instance().RiskEstimation.RemoveRiskEstimationRow( re_row );
				success = true;
			}
			return( success );
		}


		// ---

		[return: MarshalAs( UnmanagedType.U1 )]
		public unsafe bool SetRiskEstimates( RISK_ESTIMATION_TYPES type, mwArray* output ) 
		{
			
			BinaryDocumentMirror.RiskEstimationRowStruct* mirror = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix( type );
			if( mirror != null )
			{
				if( output != mirror )
				{
					// Copies in the direction opposite to GetRisk: from the caller's array into
					// the mirror row.
					if( Library.NativeMethods.array_ref_set( (mirror)->m_risk.m_pr, (output)->m_pr ) == -1 )
					{
						Library.NativeMethods.ben();
					}
				}
			}
			// Only the active type's data is pushed to the active matrix and announced; other
			// types are stored silently.
			if( GetActiveRiskEstimationType() == type )
			{
				RefreshActiveRiskMatrix( output, type );
			}
			// Returns true even when no mirror row exists for the type.
			return true;
		}


		#region DocumentObserver

		// ---

		public override void OnNewDocOpen()
		{
			// Clearing first leaves no rows from a previously open document in the mirror before
			// it is reloaded.
			ClearAllRiskMatriciesFromBinDocMirror();

			// The active type is read from the document and set before the matrices are reloaded
			// and the active ones refreshed.
			SetActiveRiskEstimationType( GetActiveRiskEstimationTypeFromDocument() );
			RefreshAllRiskMatriciesFromDocument();
			HelperCorrelation.Instance().RefreshAllCorrMatricies();
			RefreshActiveRiskMatrix();
			HelperCorrelation.Instance().RefreshActiveCorrelationMatrix();

			LoadIsAfterTaxBoolean();
		}


		// ---

		public override void OnDocClose()
		{
			// Writes the mirror's risk and correlation data back to the document, then the active
			// type and the after-tax flag, reversing what OnNewDocOpen loads.
			WriteAllRiskMatriciesToDocument();
			HelperCorrelation.Instance().WriteAllCorrMatriciesToDocument();
			SetActiveRiskEstimationTypeToDocument( GetActiveRiskEstimationType() );
			SaveIsAfterTaxBoolean();
		}


		// ---

		public override void OnDisplayOrderChange()
		{
			// A change in display order clears the mirror, refreshes the active matrices and marks
			// the risk estimates dirty.
			ClearAllRiskMatriciesFromBinDocMirror();
			RefreshActiveRiskMatrix();
			HelperCorrelation.Instance().RefreshActiveCorrelationMatrix();
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty( true );
		}


		// ---

		public override void OnInstrumentsChange()
		{
			// Handled the same way as a display order change.
			ClearAllRiskMatriciesFromBinDocMirror();
			RefreshActiveRiskMatrix();
			HelperCorrelation.Instance().RefreshActiveCorrelationMatrix();
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty( true );
		}


		// ---

		public override void OnAssetTypeIndicatorChange()
		{
			// Only marks the risk estimates dirty; the mirror's matrices are left as they are.
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty( true );
		}


		// ---

		public override void OnSelectedHistoricalReturnsChange()
		{
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty( true );
		}


		// ---

		public override void OnCompleteHistoricalReturnsChange()
		{
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty( true );
		}


		// ---

		public override void OnTimeSeriesDateListChange()
		{
			BinaryDocumentMirror.Instance().SetRiskEstimatesDirty( true );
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
