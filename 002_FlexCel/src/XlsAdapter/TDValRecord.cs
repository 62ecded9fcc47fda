namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// DVal Record. Contains global information for data validation.
	/// </summary>
	internal class TDValRecord:TxBaseRecord
	{
		internal TDValRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}

		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			// The sheet's data validation keeps this record for the global validation settings.
			ws.DataValidation.LoadDVal(this);
		}
	}
}
