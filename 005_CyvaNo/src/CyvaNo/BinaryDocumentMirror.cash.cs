using System.Collections;

namespace CyvaNo
{
	/// <summary>
	/// What the cash-flow analyses read from the mirror: the active estimates, the selected
	/// historical returns and the customized cash-flow amounts of the setup grid.
	/// </summary>
	public unsafe partial class BinaryDocumentMirror
	{
		// Contributions (index 0) and disbursements (index 1) by period, as doubles.
		private ArrayList[] m_cashflow_amounts = { new ArrayList(), new ArrayList() };

		public bool GetActiveReturnMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveReturn, output); }
		public bool GetActiveRiskMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveRisk, output); }
		public bool GetActiveCorrelationMatrix(mwArray* output) { return GetMatrix(MATRIX.ActiveCorrelation, output); }
		public bool GetReturnsMatrix(mwArray* output) { return GetMatrix(MATRIX.Returns, output); }

		public int GetNumCashFlows(bool is_disbursement)
		{
			return m_cashflow_amounts[is_disbursement ? 1 : 0].Count;
		}

		/// <summary>
		/// The amount of a period; 0 for a period with none stored.
		/// </summary>
		public double GetCashFlow(int period, bool is_disbursement)
		{
			ArrayList list = m_cashflow_amounts[is_disbursement ? 1 : 0];
			return period >= 0 && period < list.Count ? (double)list[period] : 0.0;
		}

		public void SetCashFlow(int period, double value, bool is_disbursement)
		{
			ArrayList list = m_cashflow_amounts[is_disbursement ? 1 : 0];
			Changed(GetCashFlow(period, is_disbursement), value);
			while (list.Count <= period)
				list.Add(0.0);
			list[period] = value;
		}

		/// <summary>
		/// Keeps the first count periods and drops the rest; the notes go with the contributions.
		/// </summary>
		public void SetNumCashFlows(int count, bool is_disbursement)
		{
			ArrayList list = m_cashflow_amounts[is_disbursement ? 1 : 0];
			Changed(list.Count, System.Math.Min(list.Count, count));
			if (list.Count > count)
				list.RemoveRange(count, list.Count - count);
			if (!is_disbursement && m_cashflow_notes.Count > count)
				m_cashflow_notes.RemoveRange(count, m_cashflow_notes.Count - count);
		}
	}
}
