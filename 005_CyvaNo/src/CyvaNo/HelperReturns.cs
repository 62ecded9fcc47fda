/*
 * Manages the return estimates for the active instruments: the active estimation type, the
 * estimate matrices and the after-tax flag. It moves these between the XML-backed document and
 * BinaryDocumentMirror. As a DocumentObserver singleton it loads from the document on OnNewDocOpen
 * and writes back on OnDocClose. Instrument or display-order changes clear every cached matrix and
 * the views. Changes to historical returns, the date list, risks, correlation or current weights
 * only mark the estimates dirty. The document stores the active type as the enum name, while the
 * mirror holds it as the enum value.
 */
using System;
using System.Data;
using System.Xml;
using RENDALIN;

namespace CyvaNo
{
	// singleton class
	public partial class HelperReturns : DocumentObserver
	{
		private static HelperReturns m_instance = null;
	
		// xml xPath cache string and expression
		private static System.Xml.XPath.XPathExpression m_get_return_estimate = null;
		private static System.Xml.XmlNamespaceManager m_namespace_mgr = null;

		// mirror binary doc cache - returns the matlab variable used to name these return estimates
		private static string m_get_return_estimate_node_str = null;
		/// <summary>
		/// Used as string.Format patterns with the display order as their only argument;
		/// GetReturnEstimationsRow evaluates the result with m_namespace_mgr.
		/// </summary>
		private static string m_get_return_estimations_node_str = null;	

		public static HelperReturns Instance()
		{
				// initialize singleton
			if(m_instance == null)
			{
				m_instance = new HelperReturns();
			}

			return m_instance;
		}

		public RETURN_ESTIMATION_TYPES GetActiveReturnEstimationTypeFromDocument()
		{
			Document.InstrumentsRow instruments_row = null;
			RETURN_ESTIMATION_TYPES typeRetVal = RETURN_ESTIMATION_TYPES.None;

			instruments_row = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			if (instruments_row != null) {
				string type = instruments_row.m_active_return_estimation;
				// Enum.IsDefined matches the exact name, so any other string leaves None. The cast
				// uses the name's position in Enum.GetNames, so the third name becomes value 2,
				// which holds while members run 0, 1, 2 in order.
				if (Enum.IsDefined(typeof(RETURN_ESTIMATION_TYPES), type))
					typeRetVal = (RETURN_ESTIMATION_TYPES)Array.IndexOf(Enum.GetNames(typeof(RETURN_ESTIMATION_TYPES)), type);
			}

			return typeRetVal;
		}

		public RETURN_ESTIMATION_TYPES GetActiveReturnEstimationType()
		{
			// Reads the type from the mirror; GetActiveReturnEstimationTypeFromDocument reads the
			// name stored in the document instead.
			return BinaryDocumentMirror.Instance().GetActiveReturnType();
		}

		public bool SetActiveReturnEstimationType(RETURN_ESTIMATION_TYPES one)
		{
			// The type is stored in the mirror before the active matrix is refreshed. Always
			// returns true.
			BinaryDocumentMirror.Instance().SetActiveReturnType(one);
			RefreshActiveReturnMatrix();
			return true;
		}

		public RETURN_ESTIMATION_TYPES GetReturnEstimationTypeFromString(string type)
		{
			int iRetVal = (int)RETURN_ESTIMATION_TYPES.None;

			// Uses the same name-to-position rule as GetActiveReturnEstimationTypeFromDocument;
			// unknown names give None.
			if (Enum.IsDefined(typeof(RETURN_ESTIMATION_TYPES), type))
				iRetVal = Array.IndexOf(Enum.GetNames(typeof(RETURN_ESTIMATION_TYPES)), type);

			return (RETURN_ESTIMATION_TYPES)iRetVal;
		}

		public unsafe bool RefreshActiveReturnMatrix(mwArray* active_return, RETURN_ESTIMATION_TYPES type)
		{
			// Matrix and type are both stored before observers are notified, so
			// OnExpectedReturnsChange handlers see the new pair.
			BinaryDocumentMirror.Instance().SetActiveReturnMatrix(active_return);
			BinaryDocumentMirror.Instance().SetActiveReturnType(type);
			DocumentObserver.FireOnExpectedReturnsChange();
			return true;
		}

		public bool SaveIsAfterTaxBoolean()
		{
			bool retVal = false;
			Document.InstrumentsRow active_instruments_row = null;
			active_instruments_row = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			if (active_instruments_row != null)
			{
				// Copies the mirror's flag into the active instruments row. False is returned only
				// when there is no active instruments row.
				active_instruments_row.m_is_aftertax = BinaryDocumentMirror.Instance().GetIsAfterTaxEstimates();
				retVal = true;
			}
			return retVal;
		}

		public bool LoadIsAfterTaxBoolean()
		{
			bool retVal = false;
			Document.InstrumentsRow active_instruments_row = null;
			active_instruments_row = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			if (active_instruments_row != null)
			{
				// A null column in the row is loaded as false.
				if (!active_instruments_row.Ism_is_aftertaxNull())
					BinaryDocumentMirror.Instance().SetIsAfterTaxEstimates(active_instruments_row.m_is_aftertax);
				else
					BinaryDocumentMirror.Instance().SetIsAfterTaxEstimates(false);
				retVal = true;
			}
			return retVal;
		}

		public bool DeleteReturnEstimateFromDocument(int display_order, RETURN_ESTIMATION_TYPES type)
		{
			bool retVal = false;
			Document.ReturnEstimationRow row;
			// Returns false when no row exists for that display order and type.
			if ((row = GetReturnEstimationRow(display_order, type)) != null) {
				DocumentManager.Instance().ReturnEstimation.RemoveReturnEstimationRow(row);
				retVal = true;
			}

			return retVal;
		}

		public Document.ReturnEstimationsRow GetReturnEstimationsRow(int display_order)
		{
			DataRow dataRow = null;
			XmlNodeList nodelist = DocumentManager.XmlInstance().SelectNodes(string.Format(m_get_return_estimations_node_str, display_order.ToString()), m_namespace_mgr);

			// Uses the first matching element and casts its data row to ReturnEstimationsRow.
			if (nodelist != null)
				dataRow = DocumentManager.XmlInstance().GetRowFromElement((XmlElement)nodelist.Item(0));	

			return (Document.ReturnEstimationsRow)dataRow;
		}


		/// <summary>
		/// The mirror is cleared first. Next the active type is taken from the document, then all
		/// matrices are reloaded and the active one refreshed, and finally the after-tax flag is
		/// loaded.
		/// </summary>
		public override void OnNewDocOpen()
		{
			ClearAllReturnMatriciesFromBinDocMirror(true);
			SetActiveReturnEstimationType(GetActiveReturnEstimationTypeFromDocument());
			RefreshAllReturnMatriciesFromDocument();
			RefreshActiveReturnMatrix();
			LoadIsAfterTaxBoolean();
		}
		public override void OnDocClose()
		{
			// Reverses OnNewDocOpen: the active type, the matrices and the after-tax flag are
			// written from the mirror back into the document.
			SetActiveReturnEstimationTypeToDocument(GetActiveReturnEstimationType());
			WriteAllReturnMatriciesToDocument();
			SaveIsAfterTaxBoolean();
		}
		public override void OnDisplayOrderChange()
		{
			// Matrices are indexed by instrument position, so reordering or changing instruments
			// invalidates them all and marks estimates dirty; so are the views.
			ClearAllReturnMatriciesFromBinDocMirror(true);
			ClearViews();
			RefreshActiveReturnMatrix();
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnInstrumentsChange()
		{
			// Same steps as OnDisplayOrderChange, because the matrices depend on which instruments
			// exist.
			ClearAllReturnMatriciesFromBinDocMirror(true);
			ClearViews();
			RefreshActiveReturnMatrix();
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnAssetTypeIndicatorChange()
		{
		}
		public override void OnSelectedHistoricalReturnsChange()
		{
			// Only marks the estimates dirty; nothing is recomputed here.
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnCompleteHistoricalReturnsChange()
		{
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnTimeSeriesDateListChange()
		{
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnExpectedReturnsChange()
		{
		}
		public override void OnExpectedRisksChange()
		{
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnCorrelationChange()
		{
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
		}
		public override void OnCurrentWeightsChange()
		{
			BinaryDocumentMirror.Instance().SetReturnEstimatesDirty(true);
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
	}
}
