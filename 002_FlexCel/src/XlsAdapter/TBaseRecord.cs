/*
 * Defines the base record type for an XLS sheet stream: each record can deep-copy itself for a
 * sheet, write itself to an OLE2 workbook stream, and report its size with or without headers.
 * TxBaseRecord holds a raw id, a byte payload and an optional continue record chained after it.
 * Saving and sizing visit the payload first and then the continue. When loaded, a record goes by
 * default into the loader's misc list, while header image records are parsed into the worksheet's
 * header images instead.
 */
using System;

namespace FlexCel.XlsAdapter
{
	internal abstract class TBaseRecord
	{
		protected abstract TBaseRecord DoCopyTo(TSheetInfo SheetInfo);
		/// <summary>
		/// Returns null for a null record, so optional records can be copied without a check;
		/// otherwise the subclass's DoCopyTo makes the copy.
		/// </summary>
		internal static TBaseRecord Clone(TBaseRecord Self, TSheetInfo SheetInfo)
		{
			if (Self == null) return null;
			return Self.DoCopyTo(SheetInfo);
		}

		internal abstract void SaveToStream(TOle2File Workbook, int Row);



		internal abstract int TotalSize();
		internal abstract int TotalSizeNoHeaders();


		internal virtual void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{

		}

		internal virtual bool PxlRecordIsValid(int Row)
		{
			return true;
		}

		internal virtual void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader) 
		{
            // Default load path: the record is kept unparsed in the loader's miscellaneous
            // records.
            Loader.MiscRecords.Add(this);
		}
    }

	internal class TxBaseRecord : TBaseRecord
	{
		internal int Id;
		internal byte[] Data;
        internal TContinueRecord Continue;

		internal TxBaseRecord(int aId, byte[] aData)
		{
			Id = aId;
			Data = aData;
		}

		#region Protected Methods

		protected byte GetByte(int tPos) {return Data[tPos];}
		protected void IncByte(int tPos, int Offset, int Max)
		{
			BitOps.IncByte(Data, tPos, Offset, Max);
		}

		/// <summary>
		/// Little-endian 16-bit read, e.g. bytes 0x34,0x12 give 0x1234; GetInt16 casts to short, so
		/// 0xFF,0xFF gives -1 instead of 65535.
		/// </summary>
		protected int GetWord(int tPos) {return (ushort)(Data[tPos] + (Data[tPos+1] << 8));}
		protected int GetInt16(int tPos) {return (short)(Data[tPos] + (Data[tPos+1] << 8));}
		protected void SetWord(int tPos, int number)
		{
			BitOps.SetWord(Data, tPos, number);
		}

		protected void IncWord(int tPos, int Offset, int Max)
		{
			BitOps.IncWord(Data, tPos, Offset, Max);
		}

		protected long GetCardinal(int tPos)
		{
			return BitOps.GetCardinal(Data, tPos);
		}

		protected void SetCardinal(int tPos, long Value)
		{
			BitOps.SetCardinal(Data, tPos, Value);
		}

		protected byte[] GetArray(int StartPos, int Length)
		{
			byte[] b = new byte[Length];
			Array.Copy(Data, StartPos, b, 0, Length);
			return b;
		}

		internal int DataSize {get {return Data.Length;}}

		internal void SaveDataToStream(TOle2File Workbook, byte[] aData)
		{
			// The header length comes from this record's Data while the body written is aData, so
			// callers pass a buffer of the same length.
			Workbook.WriteHeader((ushort)Id, (ushort)Data.Length);
			Workbook.Write(aData, aData.Length);

		}

		#endregion

		#region Copy, clone

		protected override TBaseRecord DoCopyTo(TSheetInfo SheetInfo)
		{
			// MemberwiseClone shares the byte array and continue record, so both are replaced with
			// copies to keep the clone independent.
			TxBaseRecord rec = (TxBaseRecord)MemberwiseClone();
			if (Data != null)
				rec.Data = (byte[])Data.Clone();

			rec.Id = Id;
            if (Continue != null)
				rec.Continue = (TContinueRecord)TBaseRecord.Clone(Continue, SheetInfo);

			return rec;
		}
		#endregion

		internal void AddContinue(TContinueRecord aContinue)
		{
			// Only one continue record can be attached this way; a second call throws
			// ErrInvalidContinue.
			if (Continue != null) XlsMessages.ThrowException(XlsErr.ErrInvalidContinue);
			Continue = aContinue;
		}

		#region Virtual Methods

		internal override void SaveToStream(TOle2File Workbook, int Row)
		{
			SaveDataToStream(Workbook, Data);
            if (Continue != null)
				Continue.SaveToStream(Workbook, Row);
		}

		internal override int TotalSize()
		{
			// Adds 4 bytes for the id and length header that WriteHeader writes, e.g. 10 data
			// bytes give 14, plus the continue's own total.
			int result = Data.Length + 4;
            if (Continue != null)
				result += Continue.TotalSize();

			return result;
		}

		internal override int TotalSizeNoHeaders()
		{
			int result = Data.Length;
            if (Continue != null)
				result += Continue.TotalSizeNoHeaders();

			return result;
		}

		#endregion
	}

    internal class TXlsEscherRecord: TxBaseRecord
    {
        internal TXlsEscherRecord(int aId, byte[] aData): base(aId, aData)
        { 
        }
    }

	internal class TBaseDrawingGroupRecord: TXlsEscherRecord
	{
		internal TBaseDrawingGroupRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
	}

	internal class THeaderImageGroupRecord: TBaseDrawingGroupRecord
	{
		internal THeaderImageGroupRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
	}

	internal class TBaseDrawingRecord: TXlsEscherRecord
	{		
		internal TBaseDrawingRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
	}

	internal class THeaderImageRecord: TBaseDrawingRecord
	{
		internal THeaderImageRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader) 
		{
			// Overrides the default, so header image records skip the misc list and are parsed
			// with the workbook globals.
			ws.HeaderImages.LoadFromStream(RecordLoader, ws.FWorkbookGlobals, this);
		}
    }
}
