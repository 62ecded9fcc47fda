using FlexCel.Core;
#if (WPF)
using System.Windows;
#elif (COMPACTFRAMEWORK)
using FlexCel.CFDrawing;
#else
#endif

#if (LIGHTPXL)
using FlexCel.LightPixel;
  #endif

namespace FlexCel.XlsAdapter
{
    /// <summary>
    /// Base class for Cell records. Has the basic row and column info, but no value.
    /// </summary>
    internal class TBaseRowColRecord: TBaseRecord
	{
		internal ushort Id;

        //The row is not stored here.
		internal int Col;		//0..IV (max 255)
        
		internal TBaseRowColRecord(int aId, int aCol)
		{
			Id = (ushort)aId;
			Col = aCol;
		}

		internal virtual void Destroy()
		{

		}

		internal static void IncRef(ref int v, int Offset, int Max)
		{
			v += Offset;
			if (v < 0 || v > Max)XlsMessages.ThrowException(XlsErr.ErrPxlRefOutOfRange, v, Max);
		}

		internal virtual bool AllowCopyOnOnlyFormula
		{
			get
			{
				return false;
			}
		}
		internal virtual void ArrangeInsertRange(int Row, TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
			if (SheetInfo.InsSheet < 0 || SheetInfo.SourceFormulaSheet != SheetInfo.InsSheet) return;

			//No row here, only column.
			if (aColCount != 0 && Col >= CellRange.Left && Row >= CellRange.Top && Row <= CellRange.Bottom)
					IncRef(ref Col, aColCount * CellRange.ColCount, FlxConsts.Max_Columns);
		}

		internal virtual void ArrangeCopyRange(int Row, int RowOffset, int ColOffset, TSheetInfo SheetInfo)
		{
			//There are no rows here.
			Col = Col + ColOffset;
		}


		protected override TBaseRecord DoCopyTo(TSheetInfo SheetInfo)
		{
			TBaseRowColRecord o = (TBaseRowColRecord)MemberwiseClone();
			return o;
		}

		internal override int TotalSize()
		{
			return TotalSizeNoHeaders() + 4;
		}

		internal override int TotalSizeNoHeaders()
		{
			return 4;
		}

        internal override void SaveToStream(TOle2File Workbook, int Row)
        {
            if (Row > 65535) XlsMessages.ThrowException(XlsErr.ErrTooManyRowsOrColumns, 65535);
            if (Col > 255) XlsMessages.ThrowException(XlsErr.ErrTooManyRowsOrColumns, 255);

            Workbook.WriteHeader(Id, (ushort)TotalSizeNoHeaders());
            Workbook.Write32((ushort)Row | ((uint)((ushort)Col)<<16));
        }


        internal override bool PxlRecordIsValid(int Row)
        {
            return Row <= 16383 && Col <= 255;
        }
	}
}
