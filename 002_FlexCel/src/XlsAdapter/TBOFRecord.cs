using System;
using System.IO;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Beginning Of File Record.
	/// </summary>
	/// <remarks>This is teh first record of every excel file.
	/// The first 2 bytes of data must be 1536. (Version = biff8)
	/// The second two bytes tell what kind of stream it is.
	/// </remarks>
	internal class TBOFRecord : TxBaseRecord
	{
		internal TBOFRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
			// Any other value in the first word makes the constructor throw, so a record of
			// another version never gets past loading.
			if (GetWord(0) != 1536) 
                XlsMessages.ThrowException(XlsErr.ErrInvalidVersion);
		}
		

		internal int BOFType
		{
			get
			{
				return GetWord(2);
			}
		}

		internal override void SaveToStream(TOle2File Workbook, int Row)
		{	
			// Row is ignored; the record is written back byte for byte as it was read.
			Workbook.WriteHeader((ushort)Id, (ushort)Data.Length);
			Workbook.WriteRaw(Data, Data.Length); 
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			base.SaveToPxl(PxlStream, Row, SaveData);

			// Only the stream type word at offset 2 is exported; the version word is not written.
			int BofCode = BOFType;
 			
			PxlStream.WriteByte(9);
			PxlStream.Write16(271);
			PxlStream.Write16((ushort)BofCode);
		}

        internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			XlsMessages.ThrowException(XlsErr.ErrExcelInvalid); //Workbook has Bof and Eof, the code should never get here.
		}
		
	}
}
