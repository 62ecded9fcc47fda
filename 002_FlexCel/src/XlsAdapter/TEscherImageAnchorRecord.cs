/*
 * Keeps a drawing object's cell anchor as an 18-byte record and moves it when rows or columns
 * change. The anchor is a flag plus two corners, each a column or row index with a fractional
 * offset. Column offsets are in 1/1024 of a column width and row offsets in 1/255 of a row height.
 * CalcAbsCol/CalcAbsRow turn a cell and offset into a linear distance. CalcColAndDx/CalcRowAndDy
 * turn a distance back into a cell and offset. SaveObjectCoords records a rectangle for anchors
 * that must keep their size or place, and RestoreObjectCoords rebuilds the cells from it after a
 * copy or an insert.
 */
using System;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{

	internal class TEscherImageAnchorRecord: TEscherBaseClientAnchorRecord
    {
        /// <summary>
        /// Rectangle captured by SaveObjectCoords. MoveAndDontResize measures it from the start of
        /// Col1/Row1; DontMoveAndDontResize measures it from column 0 and row 0. While it is null,
        /// RestoreObjectCoords does nothing.
        /// </summary>
        private TAbsoluteAnchorRect SaveRect;

        internal TEscherImageAnchorRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent):base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent)
		{
		}
		/// <summary>
		/// Builds the record from the anchor's bytes and records the loaded size as the full data
		/// size. It then captures SaveRect against the sheet, so later inserts can restore the
		/// object's size.
		/// </summary>
		internal static TEscherImageAnchorRecord CreateFromData(TClientAnchor aAnchor, TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent, TWorkSheet sSheet)
		{
			TEscherImageAnchorRecord result = new TEscherImageAnchorRecord(aEscherHeader, aDwgGroupCache, aDwgCache, aParent);
            result.Data = aAnchor.GetData();
			result.LoadedDataSize = result.TotalDataSize;
            result.SaveObjectCoords(sSheet);

			return result;
		}

        /// <summary>
        /// Besides the base cleanup, unlinks this anchor from the drawing cache's anchor list and
        /// from its parent shape container. The parent is cast to TEscherSpContainerRecord.
        /// </summary>
        internal override void Destroy()
        {
            base.Destroy();
            if (DwgCache.AnchorList != null) DwgCache.AnchorList.Remove(this);
            if (FParent != null) ((TEscherSpContainerRecord)FParent).ClientAnchor = null;
        }

        /// <summary>
        /// The base copy comes back unlinked, so it is initialised and set as its new parent's
        /// client anchor. Then both corners are shifted by the copy offsets. The copy gets its own
        /// clone of SaveRect before RestoreObjectCoords runs, because that method returns early
        /// while SaveRect is null. Restoring against the destination sheet keeps fixed-size objects
        /// at their recorded size even where row heights or column widths differ.
        /// </summary>
        protected override TEscherRecord DoCopyTo(int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache, TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
        {
            TEscherImageAnchorRecord result = (TEscherImageAnchorRecord)base.DoCopyTo(RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache,  SheetInfo);
            result.Init();
            ((TEscherSpContainerRecord)result.FParent).ClientAnchor = result;
            result.Row1 += RowOfs;
            result.Col1 += ColOfs;
            result.Row2 += RowOfs;
            result.Col2 += ColOfs;
            if (SaveRect != null) result.SaveRect = (TAbsoluteAnchorRect)SaveRect.Clone();
            result.RestoreObjectCoords(SheetInfo.DestSheet);

            return result;
        }

        /// <summary>
        /// Reads the two bytes as little-endian, low byte first, and caps the value at Max. This
        /// keeps offsets stored above their unit limit from reaching the geometry code.
        /// </summary>
        private static int GetUInt16(byte[] Data, int Pos, int Max)
        {
            int result = Data[Pos] + (Data[Pos + 1] << 8);
            if (result > Max) return Max;
            return result;
        }

        /// <summary>
        /// Raw anchor flag in the first two bytes. Only its low two bits are read as the anchor
        /// type.
        /// </summary>
        internal int Flag
        {
            get { return BitConverter.ToUInt16(Data, 0); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data,0); }
        }


        internal override int Col1
        {
            get { return BitConverter.ToUInt16(Data, 2); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 2); }
        }

        /// <summary>
        /// The getter caps at 1024, one full column width. The setter stores the value unclamped.
        /// </summary>
        internal int Dx1
        {
            get { return GetUInt16(Data, 4, 1024); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 4); }
        }

        internal override int Row1
        {
            get { return BitConverter.ToUInt16(Data, 6); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 6); }
        }

        /// <summary>
        /// The getter caps at 255, one full row height. The setter stores the value unclamped.
        /// </summary>
        internal int Dy1
        {
            get { return GetUInt16(Data, 8, 255); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 8); }
        }

        internal int Col2
        {
            get { return BitConverter.ToUInt16(Data, 10); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 10); }
        }

        internal int Dx2
        {
            get { return GetUInt16(Data, 12, 1024); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 12); }
        }

        internal int Row2
        {
            get { return BitConverter.ToUInt16(Data, 14); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 14); }
        }

        internal int Dy2
        {
            get { return GetUInt16(Data, 16, 255); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 16); }
        }

        internal TClientAnchor GetAnchor(bool ChartCoords)
        {
            // Passes the raw flag cast to TFlxAnchorType, not the normalised AnchorType.
            return new TClientAnchor(ChartCoords, (TFlxAnchorType)Flag, Row1, Dy1, Col1, Dx1, Row2, Dy2, Col2, Dx2);
        }

        /// <summary>
        /// Distance in width×1024 units from the start of StartCol to Col plus Deltax. When Col is
        /// left of StartCol, the columns in between are subtracted and the result is negative.
        /// Example: widths all 100, StartCol 2, Col 0, Deltax 512 gives −204800 + 51200 = −153600.
        /// </summary>
        internal static void CalcAbsCol(TSheet Workbook, int StartCol, int Col, int Deltax, out long x)
        {
            x = 0;
            for (int i = StartCol; i < Col; i++)
            {
                x += Workbook.GetColWidth(i, true) * 1024;
            }

            for (int i = StartCol; i > Col; i--)
            {
                x -= Workbook.GetColWidth(i - 1, true) * 1024;
            }

            x += Workbook.GetColWidth(Col, true) * Deltax;
        }

        /// <summary>
        /// Row counterpart of CalcAbsCol, using height×255 units. When Row is above StartRow, the
        /// result is negative.
        /// </summary>
        internal static void CalcAbsRow(TSheet Workbook, int StartRow, int Row, int Deltay, out long y)
        {
            y = 0;
            for (int i = StartRow; i < Row; i++)
            {
                y += Workbook.GetRowHeight(i, true) * 255;
            }

            for (int i = StartRow; i > Row; i--)
            {
                y -= Workbook.GetRowHeight(i - 1, true) * 255;
            }

            y += Workbook.GetRowHeight(Row, true) * Deltay;
        }

        /// <summary>
        /// Inverse of CalcAbsCol. It finds the column containing RectX, measured from StartCol, and
        /// the offset inside it, clamped to 0..1024. Acumx returns where that column starts,
        /// relative to StartCol. With FixedCol, the column stays StartCol and only the offset is
        /// computed. Example: widths all 100 (102400 units each), StartCol 0, RectX 150000. The
        /// walk stops in column 1 with Acumx 102400, so Deltax = round(47600/100) = 476.
        /// </summary>
        internal static void CalcColAndDx(TSheet Workbook, int StartCol, bool FixedCol, long RectX, out int Column, out int Deltax, out long Acumx)
        {

            int Col = StartCol;
            long AcumCol = 0;
            long TmpAcumCol = 0;
            if (!FixedCol)
            {
                if (RectX < 0)
                {
                    // Walks left, subtracting each previous column, until the start of the current
                    // column is at or before RectX or column 0 is reached.
                    while (Col > 0 && AcumCol > RectX)
                    {
                        AcumCol -= Workbook.GetColWidth(Col - 1, true) * 1024;
                        TmpAcumCol = AcumCol;
                        Col--;
                    }
                    Column = Col;
                }
                else
                {
                    // Walks right. TmpAcumCol keeps the start of the column being passed, and the
                    // loop stops once the running end is beyond RectX, so the last column visited
                    // holds RectX.
                    while (Col <= FlxConsts.Max_Columns && AcumCol <= RectX)
                    {
                        TmpAcumCol = AcumCol;
                        AcumCol += Workbook.GetColWidth(Col, true) * 1024;
                        Col++;
                    }
                    Column = Col - 1;
                }
            }
            else Column = StartCol;
            Acumx = TmpAcumCol;

            // A negative start column, which neither walk corrects, is returned as column 0 with
            // zero offset.
            if (Column < 0)
            {
                Column = 0;
                Deltax = 0;
                return;
            }
            
            float width = Workbook.GetColWidth(Column, true);
            // A zero-width (hidden) column gets offset 0, which avoids dividing by zero.
            if (Workbook.GetColWidth(Column, true) > 0) Deltax = (int)Math.Round((RectX - TmpAcumCol) / width);
            else Deltax = 0;
            if (Deltax > 1024) Deltax = 1024;
            if (Deltax < 0) Deltax = 0;
        }

        /// <summary>
        /// Row counterpart of CalcColAndDx, with offsets clamped to 0..255 and Max_Rows as the walk
        /// limit.
        /// </summary>
        internal static void CalcRowAndDy(TSheet Workbook, int StartRow, bool FixedRow, long RectY, out int RowFinal, out int Deltay, out long Acumy)
        {
            int Row = StartRow;
            long AcumRow = 0;
            long TmpAcumRow = 0;

            if (!FixedRow)
            {
                if (RectY < 0)
                {
                    while (Row > 0 && AcumRow > RectY)
                    {
                        AcumRow -= Workbook.GetRowHeight(Row - 1, true) * 255;
                        TmpAcumRow = AcumRow;
                        Row--;
                    }
                    RowFinal = Row;
                }
                else
                {
                    while (Row <= FlxConsts.Max_Rows && AcumRow <= RectY)
                    {
                        TmpAcumRow = AcumRow;
                        AcumRow += Workbook.GetRowHeight(Row, true) * 255;
                        Row++;
                    }
                    RowFinal = Row - 1;
                }
            }
            else RowFinal = StartRow;
            Acumy = TmpAcumRow;

            if (RowFinal < 0)
            {
                RowFinal = 0;
                Deltay = 0;
                return;
            }
            
            float height = Workbook.GetRowHeight(RowFinal, true);
            if (Workbook.GetRowHeight(RowFinal, true) > 0) Deltay = (int)Math.Round((RectY - TmpAcumRow) / height);
            else Deltay = 0;
            if (Deltay > 255) Deltay = 255;
            if (Deltay < 0) Deltay = 0;
        }

        /// <summary>
        /// MoveAndResize stores nothing, since such objects simply follow their cells. The other
        /// two types record a rectangle that RestoreObjectCoords can later convert back into cells.
        /// </summary>
        internal override void SaveObjectCoords(TSheet sSheet)
        {
            if (sSheet == null) return;

			base.SaveObjectCoords(sSheet);


            switch (AnchorType)
            {
                case TFlxAnchorType.MoveAndResize:
                    break;

                case TFlxAnchorType.MoveAndDontResize:
                    {
                        long x1;
                        long x2;
                        long y1;
                        long y2;

                        // Both corners are measured from the start of Col1/Row1. x1 and y1 are
                        // just the offsets inside the first cell, and x2/y2 give the size plus
                        // that offset.
                        CalcAbsCol(sSheet, Col1, Col1, Dx1, out x1);
                        CalcAbsRow(sSheet, Row1, Row1, Dy1, out y1);
                        CalcAbsCol(sSheet, Col1, Col2, Dx2, out x2);
                        CalcAbsRow(sSheet, Row1, Row2, Dy2, out y2);

                        SaveRect = new TAbsoluteAnchorRect(AnchorType, x1, y1, x2, y2);
                    }
                    break;

                case TFlxAnchorType.DontMoveAndDontResize:
                    {
                        long x1;
                        long x2;
                        long y1;
                        long y2;

                        // Top-left is absolute, measured from column 0 and row 0.
                        CalcAbsCol(sSheet, 0, Col1, Dx1, out x1);
                        CalcAbsRow(sSheet, 0, Row1, Dy1, out y1);

                        long origX1;
                        long origY1;
                        CalcAbsCol(sSheet, Col1, Col1, Dx1, out origX1);
                        CalcAbsRow(sSheet, Row1, Row1, Dy1, out origY1);

                        // The far corner is first measured from Col1/Row1. It is then moved by the
                        // absolute start of that cell, which is x1 minus the in-cell offset, so x2
                        // and y2 are absolute too.
                        CalcAbsCol(sSheet, Col1, Col2, Dx2, out x2); 
                        x2 += x1 - origX1;
                        CalcAbsRow(sSheet, Row1, Row2, Dy2, out y2);
                        y2 += y1 - origY1;

                        SaveRect = new TAbsoluteAnchorRect(AnchorType, x1, y1, x2, y2);
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the cell anchor from SaveRect. MoveAndDontResize keeps Col1/Row1 and restores
        /// size. DontMoveAndDontResize restores absolute position and size.
        /// </summary>
        internal override void RestoreObjectCoords(TSheet dSheet)
        {
            if (dSheet == null || SaveRect == null) return;

            switch (AnchorType)
            {
                case TFlxAnchorType.MoveAndResize:
                    break;

                case TFlxAnchorType.MoveAndDontResize:
                    {
                        int x1;
                        int dx1;

                        int y1;
                        int dy1;

                        long acumx;
                        long acumy;

                        long width = SaveRect.x2 - SaveRect.x1;
                        long height = SaveRect.y2 - SaveRect.y1;

                        // For a hidden start column the old Dx1 is kept. Otherwise Dx1 is
                        // recomputed so the absolute offset inside Col1 stays the same: a saved
                        // 51200 in a column now 200 wide becomes Dx1 256.
                        if (dSheet.GetColWidth(Col1, true) != 0) 
                        {
                            CalcColAndDx(dSheet, Col1, true, SaveRect.x1, out x1, out dx1, out acumx);
                            Col1 = x1;
                            Dx1 = dx1;
                        }

                        if (dSheet.GetRowHeight(Row1, true) != 0) 
                        {
                            CalcRowAndDy(dSheet, Row1, true, SaveRect.y1, out y1, out dy1, out acumy);
                            Row1 = y1;
                            Dy1 = dy1;
                        }

                        long colwidth;
                        long rowheight;

                        // Measures the offset of the left and top edge inside the first cell. The
                        // far corner is then searched from Col1/Row1 at size plus that offset.
                        CalcAbsCol(dSheet, Col1, Col1, Dx1, out colwidth);
                        CalcAbsRow(dSheet, Row1, Row1, Dy1, out rowheight);

                        CalcColAndDx(dSheet, Col1, false, width + colwidth, out x1, out dx1, out acumx);
                        Col2 = x1;
                        Dx2 = dx1;

                        CalcRowAndDy(dSheet, Row1, false, height + rowheight, out y1, out dy1, out acumy);
                        Row2 = y1;
                        Dy2 = dy1;

                        // Re-captures SaveRect against this sheet, so the next restore starts from
                        // the current layout.
                        SaveObjectCoords(dSheet);
                    }
                    break;

                case TFlxAnchorType.DontMoveAndDontResize:
                    {
                        int x1;
                        int y1;
                        int dx1;
                        int dy1;

                        long acumx;
                        long acumy;

                        // Column 0 is the start, so x1 is found absolutely. Acumx is the absolute
                        // start of the new Col1.
                        CalcColAndDx(dSheet, 0, false, SaveRect.x1, out x1, out dx1, out acumx);
                        Col1 = x1;
                        Dx1 = dx1;

                        long savex;
                        // The search for the far corner starts at the new Col1, so its target is
                        // made relative to that column's start by subtracting acumx.
                        CalcColAndDx(dSheet, x1, false, SaveRect.x2 - acumx, out x1, out dx1, out savex);
                        Col2 = x1;
                        Dx2 = dx1;

                        CalcRowAndDy(dSheet, 0, false, SaveRect.y1, out y1, out dy1, out acumy);
                        Row1 = y1;
                        Dy1 = dy1;

                        long savey;
                        CalcRowAndDy(dSheet, y1, false, SaveRect.y2 - acumy, out y1, out dy1, out savey);
                        Row2 = y1;
                        Dy2 = dy1;
                    }
                    break;

            }
        }

        /// <summary>
        /// Measures a comment box relative to the start of column aCol+1 and row aRow, a point tied
        /// to the commented cell. The result is returned and not stored, so the caller passes it to
        /// RestoreCommentCoords. Corners left of or above that point give negative values.
        /// </summary>
        internal TAbsoluteAnchorRect SaveCommentCoords(TWorkSheet sSheet, int aRow, int aCol)
        {
            long x1;
            long x2;
            long y1;
            long y2;

            CalcAbsCol(sSheet, aCol + 1, Col1, Dx1, out x1);
            CalcAbsRow(sSheet, aRow, Row1, Dy1, out y1);
            CalcAbsCol(sSheet, aCol + 1, Col2, Dx2, out x2);
            CalcAbsRow(sSheet, aRow, Row2, Dy2, out y2);

            return new TAbsoluteAnchorRect(AnchorType, x1, y1, x2, y2);
        }


        /// <summary>
        /// Inverse of SaveCommentCoords. Every corner is searched from column aCol+1 and row aRow
        /// of the destination sheet, so the box keeps its position and size relative to the cell.
        /// </summary>
        internal void RestoreCommentCoords(TAbsoluteAnchorRect aSaveRect, TWorkSheet dSheet, int aRow, int aCol)
        {
            int x1, y1, dx1, dy1;

            long acumx, acumy;

            CalcColAndDx(dSheet, aCol + 1, false, aSaveRect.x1, out x1, out dx1, out acumx);
            Col1 = x1;
            Dx1 = dx1;

            CalcRowAndDy(dSheet, aRow, false, aSaveRect.y1, out y1, out dy1, out acumy);
            Row1 = y1;
            Dy1 = dy1;


            CalcColAndDx(dSheet, aCol + 1, false, aSaveRect.x2, out x1, out dx1, out acumx);
            Col2 = x1;
            Dx2 = dx1;

            CalcRowAndDy(dSheet, aRow, false, aSaveRect.y2, out y1, out dy1, out acumy);
            Row2 = y1;
            Dy2 = dy1;

        }

        /// <summary>
        /// After the fields are overwritten, SaveRect is re-captured so a later restore uses the
        /// new geometry.
        /// </summary>
        internal void SetAnchor(TClientAnchor aAnchor, TWorkSheet sSheet)
        {
            Flag = (int)aAnchor.AnchorType;
            Row1 = aAnchor.Row1;
            Dy1 = aAnchor.Dy1;
            Row2 = aAnchor.Row2;
            Dy2 = aAnchor.Dy2;
            Col1 = aAnchor.Col1;
            Dx1 = aAnchor.Dx1;
            Col2 = aAnchor.Col2;
            Dx2 = aAnchor.Dx2;

            SaveObjectCoords(sSheet);
        }

        /// <summary>
        /// Acts only when the insert happens on this object's own sheet. Forced handles the anchor
        /// as move-without-resize whatever its flag says.
        /// </summary>
        internal override void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo, bool Forced)
        {
            base.ArrangeInsertRange(CellRange, aRowCount, aColCount, SheetInfo, Forced);
            if (SheetInfo.SourceFormulaSheet != SheetInfo.InsSheet) return;

            int flag = Flag;
            if (Forced) flag = (int) TFlxAnchorType.MoveAndDontResize;
            switch (flag & 3)
            {
            case (int)(TFlxAnchorType.MoveAndResize):
                {
                    //All move.

                    if (Row1 >= CellRange.Top && Col1 >= CellRange.Left && Col1 <= CellRange.Right)
                    {
                        // The rows-and-columns scaling of aRowCount gives the new row. A result
                        // above CellRange.Top is only possible when aRowCount is negative, and
                        // then the corner's offset is reset to 0.
                        int ofs = Row1 + aRowCount * CellRange.RowCount;
                        Row1 = BitOps.GetIncMaxMin(Row1, ofs - Row1, FlxConsts.Max_Rows, CellRange.Top);
                        if (ofs < CellRange.Top) Dy1 = 0;
                    }

                    if (Row2 >= CellRange.Top && Col1 >= CellRange.Left && Col1 <= CellRange.Right)
                    {
                        int ofs = Row2 + aRowCount * CellRange.RowCount;
                        Row2 = BitOps.GetIncMaxMin(Row2, ofs - Row2, FlxConsts.Max_Rows, CellRange.Top);
                        if (ofs < CellRange.Top) Dy2 = 0;
                    }

                    // Column corners move only when Row1 lies inside the range's rows. Row corners
                    // move only when Col1 lies inside its columns.
                    if (Col1 >= CellRange.Left && Row1 >= CellRange.Top && Row1 <= CellRange.Bottom)
                    {
                        int ofs = Col1 + aColCount * CellRange.ColCount;
                        Col1 = BitOps.GetIncMaxMin(Col1, ofs - Col1, FlxConsts.Max_Columns, CellRange.Left);
                        if (ofs < CellRange.Left) Dx1 = 0;
                    }

                    if (Col2 >= CellRange.Left && Row1 >= CellRange.Top && Row1 <= CellRange.Bottom)
                    {
                        int ofs = Col2 + aColCount * CellRange.ColCount;
                        Col2 = BitOps.GetIncMaxMin(Col2, ofs - Col2, FlxConsts.Max_Columns, CellRange.Left);
                        if (ofs < CellRange.Left) Dx2 = 0;
                    }
                    break;
                }
            // Low-bit value 1 takes this branch here.
            case 1:
            case (int)(TFlxAnchorType.MoveAndDontResize):
                {
                    if (Row1 >= CellRange.Top && Col1 >= CellRange.Left && Col1 <= CellRange.Right || Forced)
                    {
                        // Row2 is shifted by the change Row1 actually received after bounding,
                        // with the new Row1 as its lower limit. This keeps the row span unchanged.
                        int Row1preIns = Row1;
                        Row1 = BitOps.GetIncMaxMin(Row1, aRowCount * CellRange.RowCount, FlxConsts.Max_Rows, CellRange.Top);
                        Row2 = BitOps.GetIncMaxMin(Row2, Row1 - Row1preIns, FlxConsts.Max_Rows, Row1);
                    }

                    if (Col1 >= CellRange.Left && Row1 >= CellRange.Top && Row1 <= CellRange.Bottom || Forced)
                    {
                        int Col1preIns = Col1;
                        Col1 = BitOps.GetIncMaxMin(Col1, aColCount * CellRange.ColCount, FlxConsts.Max_Columns, CellRange.Left);
                        Col2 = BitOps.GetIncMaxMin(Col2, Col1 - Col1preIns, FlxConsts.Max_Columns, Col1);
                    }

                    // Rebuilds offsets and the far corner from SaveRect, so the object keeps its
                    // recorded size in the changed sheet.
                    RestoreObjectCoords(SheetInfo.DestSheet);
                }
                break;

                case (int)(TFlxAnchorType.DontMoveAndDontResize):
                // The cell indexes are left untouched. Only RestoreObjectCoords runs, moving the
                // anchor back to the recorded absolute position.
                RestoreObjectCoords(SheetInfo.DestSheet);
                break;
            }
        }

        /// <summary>
        /// Only the two moving types follow a moved range. All four indexes shift by the offsets,
        /// with 0 and the sheet maximums passed as bounds. DontMoveAndDontResize anchors keep their
        /// cells.
        /// </summary>
        internal void ArrangeMoveRange(int RowOfs, int ColOfs, TSheetInfo SheetInfo)
        {
            if (SheetInfo.SourceFormulaSheet != SheetInfo.InsSheet) return;

            switch (AnchorType)
            {
                case TFlxAnchorType.MoveAndResize:
                case TFlxAnchorType.MoveAndDontResize:
                Row1 = BitOps.GetIncMaxMin(Row1, RowOfs, FlxConsts.Max_Rows, 0);
                Row2 = BitOps.GetIncMaxMin(Row2, RowOfs, FlxConsts.Max_Rows, 0);
                Col1 = BitOps.GetIncMaxMin(Col1, ColOfs, FlxConsts.Max_Columns, 0);
                Col2 = BitOps.GetIncMaxMin(Col2, ColOfs, FlxConsts.Max_Columns, 0);
                break;
            }
        }

        /// <summary>
        /// Reads the low two bits of Flag. Value 1 counts as MoveAndResize, and a value matching no
        /// case falls back to MoveAndDontResize.
        /// </summary>
        TFlxAnchorType AnchorType
        {
            get
            {
                switch(Flag & 3)
                {
                    case (int) TFlxAnchorType.MoveAndResize:
                    case 1:
                        return TFlxAnchorType.MoveAndResize;
                    case ((int) TFlxAnchorType.MoveAndDontResize):
                        return TFlxAnchorType.MoveAndDontResize;
                    case ((int) TFlxAnchorType.DontMoveAndDontResize):
                        return TFlxAnchorType.DontMoveAndDontResize;
                }
                return TFlxAnchorType.MoveAndDontResize;
            }
        }

        internal override bool AllowCopy(int FirstRow, int LastRow, int FirstCol, int LastCol)
        {
            // Tests the raw low bits rather than AnchorType, so only the two exact type values
            // qualify. The whole anchor must also lie inside the copied range.
            if (((Flag & 3) == (int)TFlxAnchorType.MoveAndResize || (Flag & 3) == (int)TFlxAnchorType.MoveAndDontResize))
            {
                return Row1 >= FirstRow &&
                    Row2 <= LastRow &&
                    Col1 >= FirstCol &&
                    Col2 <= LastCol;
            }
            return false;
        }

        internal override bool AllowDelete(int FirstRow, int LastRow, int FirstCol, int LastCol)
        {
            // Fixed-position anchors are never deleted with a range. Others are deleted only when
            // both corners lie inside it.
            if (AnchorType == TFlxAnchorType.DontMoveAndDontResize) return false;
            
            return Row1 >= FirstRow &&
                Row2 <= LastRow &&
                Col1 >= FirstCol &&
                Col2 <= LastCol;
        }


    }
}
