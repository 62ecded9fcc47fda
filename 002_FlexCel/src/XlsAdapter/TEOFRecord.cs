/*
 * Represents the end-of-file record: loading keeps it as the worksheet's EOF record and clears the
 * loader's NotEof flag; PXL output adds a tag byte.
 */
namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// End Of file Record
	/// </summary>
	internal class TEOFRecord : TxBaseRecord
	{
		internal TEOFRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}
		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			ws.sEOF = this;
			Loader.NotEof = false; 
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			base.SaveToPxl(PxlStream, Row, SaveData);
			PxlStream.WriteByte(10);
		}
	}
}
