/*
 * Keeps one native matrix slot per return estimation type, plus one for market weights; ReturnRow
 * allocates all of them together on first use and sets each to an empty array. Getters assign a
 * slot into the caller's output and return whether it is non-empty, and setters assign the
 * caller's matrix into the slot.
 */
namespace CyvaNo
{
	/// <summary>
	/// The return estimates of each estimation type and the market weights the equilibrium
	/// estimates use; the active return, risk and correlation matrices read back.
	/// </summary>
	public unsafe partial class BinaryDocumentMirror
	{
		private mwArray* m_return_rows;
		private mwArray* m_market_weights;

		private mwArray* ReturnRow(RETURN_ESTIMATION_TYPES type)
		{
			if (m_return_rows == null)
			{
				// Sized None + 1 so each enum value from zero through None indexes its own slot.
				m_return_rows = (mwArray*)Alloc(sizeof(mwArray) * ((int)RETURN_ESTIMATION_TYPES.None + 1));
				for (int i = 0; i <= (int)RETURN_ESTIMATION_TYPES.None; i++)
					m_return_rows[i].m_pr = Library.NativeMethods.mclGetEmptyArray();
				m_market_weights = (mwArray*)Alloc(sizeof(mwArray));
				m_market_weights->m_pr = Library.NativeMethods.mclGetEmptyArray();
			}
			return m_return_rows + (int)type;
		}

		public bool GetReturnEstimationMatrix(mwArray* output, RETURN_ESTIMATION_TYPES type)
		{
			Assign(output, ReturnRow(type));
			return !Library.NativeMethods.array_ref_is_empty(output->m_pr);
		}

		public void SetReturnEstimationMatrix(mwArray* matrix, RETURN_ESTIMATION_TYPES type)
		{
			Assign(ReturnRow(type), matrix);
		}

		public bool GetMarketWeightsMatrix(mwArray* output)
		{
			// Called only so the slots, m_market_weights included, exist before being read.
			ReturnRow(RETURN_ESTIMATION_TYPES.None);
			Assign(output, m_market_weights);
			return !Library.NativeMethods.array_ref_is_empty(output->m_pr);
		}

		public void SetMarketWeightsMatrix(mwArray* matrix)
		{
			ReturnRow(RETURN_ESTIMATION_TYPES.None);
			Assign(m_market_weights, matrix);
		}

	}
}
