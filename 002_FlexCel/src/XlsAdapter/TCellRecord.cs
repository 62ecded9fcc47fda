/*
 * Adds an XF index to a cell record positioned by column, and writes it after the row and column,
 * so the record body grows from 4 to 6 bytes. By default a record never joins the next one. In
 * that case the first-part save writes the whole record, and the middle and last parts write
 * nothing.
 */
using System;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
    /// <summary>
    /// Base class for Cell records. Has also a value.
    /// </summary>
    internal class TCellRecord : TBaseRowColRecord
	{
		internal int XF;		//0-4095 XF

		/// <summary>
		/// The column is read from bytes 2–3 of the record data and the XF from bytes 4–5.
		/// </summary>
		internal TCellRecord(int aId, byte[] aData): base(aId, BitOps.GetWord(aData,2))
		{
			XF = BitOps.GetWord(aData,4);
		}

		internal TCellRecord(int aId, int aCol, int aXF): base(aId, aCol)
		{
			XF = aXF;
		}

		internal virtual Object GetValue(TCellList Cells)
		{
			return null;
		}

		internal virtual void SetValue(Object Value, bool Dates1904)
		{}

		protected override TBaseRecord DoCopyTo(TSheetInfo SheetInfo)
		{
			TCellRecord o = (TCellRecord)base.DoCopyTo (SheetInfo);
			o.XF = XF;
			return o;
		}

		internal override void SaveToStream(TOle2File Workbook, int Row)
		{
			base.SaveToStream(Workbook, Row);
			// This write matches the 2 extra bytes that TotalSizeNoHeaders adds.
			Workbook.Write16((ushort)XF);
		}

		internal override int TotalSizeNoHeaders()
		{
			return base.TotalSizeNoHeaders() + 2;
		}
		
		internal virtual bool CanJoinNext(TCellRecord NextRecord, int MaxCol)
		{
			return false;
		}

		internal virtual void SaveFirstMul(TOle2File Workbook, int Row, int JoinedRecordSize)
		{
            SaveToStream(Workbook, Row);
		}

		internal virtual void SaveMidMul(TOle2File Workbook)
		{
			//some records have no more info.
		}

		internal virtual void SaveLastMul(TOle2File Workbook)
		{
		}

		internal virtual int TotalSizeFirst()
		{
			return TotalSize();
		}

		internal virtual int TotalSizeMid()
		{
			return TotalSize();
		}

		internal virtual int TotalSizeLast()
		{
			return TotalSize();
		}

		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			ws.Cells.AddCell(this, rRow);
		}
	}
}
