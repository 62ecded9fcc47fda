/*
 * Moves correlation matrices between the document's Correlation rows and the mirror's per-type
 * risk estimation structures. RefreshAllCorrMatricies reads every type's matrix from the document
 * into the mirror. WriteAllCorrMatriciesToDocument goes the other way: it first creates any
 * missing CorrelationEstimations parent and per-type Correlation rows, so that GetCorrelationRow
 * can index rows by type. RefreshActiveCorrelationMatrix passes on only the active risk type's
 * matrix. The native arrays allocated here are released once they have been used.
 */
using System.Data;
using System.Globalization;
using System.Text;

namespace CyvaNo
{
	/// <summary>
	/// In the document the correlations of the types are the Correlation rows of the active
	/// instruments' CorrelationEstimations, the row of a type at its position in
	/// RISK_ESTIMATION_TYPES, each holding the n by n matrix column by column.
	/// </summary>
	public partial class HelperCorrelation
	{
		public Document.CorrelationRow GetCorrelationRow(RISK_ESTIMATION_TYPES type)
		{
			DataRow[] rows = GetCorrelationRows();
			// A type outside the rows present gives null instead of an index error, for example
			// None, or any type when fewer rows exist.
			return ((int)type >= 0 && (int)type < rows.Length) ? (Document.CorrelationRow)rows[(int)type] : null;
		}

		private DataRow[] GetCorrelationRows()
		{
			Document.InstrumentsRow instruments = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			DataRow[] parents = (instruments == null) ? new DataRow[0] : instruments.GetChildRows("Instruments_CorrelationEstimations");
			// Only the first CorrelationEstimations row is used, and its child rows are matched to
			// types by position.
			return (parents.Length == 0) ? new DataRow[0] : parents[0].GetChildRows("CorrelationEstimations_Correlation");
		}

		public unsafe bool RefreshActiveCorrelationMatrix()
		{
			mwArray active = new mwArray();
			active.m_pr = Library.NativeMethods.mclGetEmptyArray();
			// The matrix comes from the mirror's active risk type, not from the document.
			GetCorrelationMatrix(&active, BinaryDocumentMirror.Instance().GetActiveRiskType());
			bool refreshed = RefreshActiveCorrelationMatrix(&active);
			Library.NativeMethods.ref_count_obj_release(active.m_pr);
			return refreshed;
		}

		public unsafe void RefreshAllCorrMatricies()
		{
			int n = DocumentNavigation.GetNumInstruments();
			// Every type below None is visited, so None marks the end of the real types.
			for(int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				mwArray matrix = new mwArray();
				// An n by n array is allocated even when n is 0, and it is released at the end of
				// each pass whether or not the read succeeded.
				matrix.m_pr = Library.NativeMethods.mclGetMatrix(n, n);
				if(n > 0 && GetCorrelationMatrixFromDocument(&matrix, (RISK_ESTIMATION_TYPES)i))
				{
					BinaryDocumentMirror.RiskEstimationRowStruct* row = BinaryDocumentMirror.Instance().GetRiskEstimationRowStructMatrix((RISK_ESTIMATION_TYPES)i);
					if(Library.NativeMethods.array_ref_set(row->m_corr.m_pr, matrix.m_pr) == -1)
						Library.NativeMethods.ben();
				}
				Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
			}
		}

		public unsafe void WriteAllCorrMatriciesToDocument()
		{
			Document doc = DocumentManager.Instance();
			Document.InstrumentsRow instruments = HelperPortfolioConstruction.Instance().GetActiveInstrumentsRow();
			if(instruments == null)
				return;
			DataRow[] parents = instruments.GetChildRows("Instruments_CorrelationEstimations");
			DataRow parent = (parents.Length > 0) ? parents[0] : null;
			if(parent == null)
			{
				parent = doc.Tables["CorrelationEstimations"].NewRow();
				parent.SetParentRow(instruments, instruments.Table.ChildRelations["Instruments_CorrelationEstimations"]);
				doc.Tables["CorrelationEstimations"].Rows.Add(parent);
			}
			DataTable table = doc.Tables["Correlation"];
			// Starts at the number of rows already present, so only missing types get new rows.
			// For example, 2 existing rows and 4 types add rows for types 2 and 3.
			for(int i = GetCorrelationRows().Length; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				DataRow row = table.NewRow();
				row.SetParentRow(parent, parent.Table.ChildRelations["CorrelationEstimations_Correlation"]);
				row["m_coefficients"] = "";
				table.Rows.Add(row);
			}
			for(int i = 0; i < (int)RISK_ESTIMATION_TYPES.None; i++)
			{
				mwArray matrix = new mwArray();
				matrix.m_pr = Library.NativeMethods.mclGetEmptyArray();
				StringBuilder coefficients = new StringBuilder();
				// A type with no matrix leaves the row's coefficients as the empty string.
				if(GetCorrelationMatrix(&matrix, (RISK_ESTIMATION_TYPES)i))
				{
					foreach(double value in HelperReturns.ReadValues(&matrix))
						coefficients.Append(value.ToString("R", CultureInfo.CurrentCulture)).Append("|");
				}
				Library.NativeMethods.ref_count_obj_release(matrix.m_pr);
				GetCorrelationRow((RISK_ESTIMATION_TYPES)i).m_coefficients = coefficients.ToString();
			}
		}
	}
}
