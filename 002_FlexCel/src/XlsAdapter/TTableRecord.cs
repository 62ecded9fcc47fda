/*
 * Keeps the coordinates inside a TABLE record in step when cells are copied, inserted or moved.
 * The words at 0 and 2 and the bytes at 4 and 5 hold the table's first and last row and column.
 * Each input cell is a row word plus a column byte, one at offsets 8 and 10 and the other at 12
 * and 14. A row of 0xFFFF or a column of 0xFF marks an unused value, which is left alone. An input
 * cell shifted outside 0..Max is marked unused in both parts.
 */
namespace FlexCel.XlsAdapter
{
    internal class TTableRecord: TxBaseRecord
    {
        internal TTableRecord(int aId, byte[] aData) : base(aId, aData)
        {
            SetWord(6, GetWord(6) | 0x3);  //recalculate on load.
        }


        /// <summary>
        /// Copying shifts every used coordinate by the same delta, with no test against any range.
        /// </summary>
        internal void ArrangeCopyRange(int DeltaRow, int DeltaCol)
        {
            if (GetWord(0) != 0xFFFF) IncWord(0, DeltaRow, FlexCel.Core.FlxConsts.Max_Rows);
            if (GetWord(2) != 0xFFFF) IncWord(2, DeltaRow, FlexCel.Core.FlxConsts.Max_Rows); 

            if (Data[4] != 0xff) IncByte(4, DeltaCol, FlexCel.Core.FlxConsts.Max_Columns); 
            if (Data[5] != 0xff) IncByte(5, DeltaCol, FlexCel.Core.FlxConsts.Max_Columns);

            if (GetWord(8) != 0xFFFF) IncRowToMax(8, 10, DeltaRow, FlexCel.Core.FlxConsts.Max_Rows);
            if (GetWord(12) != 0xFFFF) IncRowToMax(12, 14, DeltaRow, FlexCel.Core.FlxConsts.Max_Rows);

            if (Data[10] != 0xff) IncColToMax(8, 10, DeltaCol, FlexCel.Core.FlxConsts.Max_Columns);
            if (Data[14] != 0xff) IncColToMax(12, 14, DeltaCol, FlexCel.Core.FlxConsts.Max_Columns);
        }

        /// <summary>
        /// Table rows shift only when both table columns lie within the inserted range's columns
        /// and the row is at or below CellRange.Top. Table columns likewise need both table rows
        /// inside the range and a column at or after Left. The input cells follow the same rule,
        /// using their two column bytes and their two row words as the span.
        /// </summary>
        internal void ArrangeInsertRange(FlexCel.Core.TXlsCellRange CellRange, int aRowCount, int aColCount)
        {
            if (CellRange.HasCol(Data[4]) && CellRange.HasCol(Data[5]))
            {
                if (GetWord(0) >= CellRange.Top && GetWord(0) != 0xFFFF) IncWord(0, aRowCount, FlexCel.Core.FlxConsts.Max_Rows);
                if (GetWord(2) >= CellRange.Top && GetWord(2) != 0xFFFF) IncWord(2, aRowCount, FlexCel.Core.FlxConsts.Max_Rows);
            }

            if (CellRange.HasRow(GetWord(0)) && CellRange.HasRow(GetWord(2)))
            {
                if (Data[4] >= CellRange.Left && Data[4] != 0xff) IncByte(4, aColCount, FlexCel.Core.FlxConsts.Max_Columns);
                if (Data[5] >= CellRange.Left && Data[5] != 0xff) IncByte(5, aColCount, FlexCel.Core.FlxConsts.Max_Columns);
            }

            if (CellRange.HasCol(Data[10]) && CellRange.HasCol(Data[14]))
            {
                if (GetWord(8) >= CellRange.Top && GetWord(8) != 0xFFFF) IncRowToMax(8, 10, aRowCount, FlexCel.Core.FlxConsts.Max_Rows);
                if (GetWord(12) >= CellRange.Top && GetWord(12) != 0xFFFF) IncRowToMax(12, 14, aRowCount, FlexCel.Core.FlxConsts.Max_Rows);
            }

            if (CellRange.HasRow(GetWord(8)) && CellRange.HasRow(GetWord(12)))
            {
                if (Data[10] >= CellRange.Left && Data[10] != 0xff) IncColToMax(8, 10, aColCount, FlexCel.Core.FlxConsts.Max_Columns);
                if (Data[14] >= CellRange.Left && Data[14] != 0xff) IncColToMax(12, 14, aColCount, FlexCel.Core.FlxConsts.Max_Columns);
            }
        }



        /// <summary>
        /// A table lying wholly inside the moved range shifts by NewRow - Top and NewCol - Left, so
        /// rows 10..12 moved with Top 8 and NewRow 20 become 22..24. A table only partly inside
        /// throws ErrCantMovePartOfTable. Each input cell moves on its own when both its row and
        /// its column lie in the range.
        /// </summary>
        internal void ArrangeMoveRange(FlexCel.Core.TXlsCellRange CellRange, int NewRow, int NewCol)
        {
            if (
                CellRange.HasCol(Data[4]) && CellRange.HasCol(Data[5]) &&
                CellRange.HasRow(GetWord(2)) && CellRange.HasRow(GetWord(0)))
            {
                IncWord(0, NewRow - CellRange.Top, FlexCel.Core.FlxConsts.Max_Rows);
                IncWord(2, NewRow - CellRange.Top, FlexCel.Core.FlxConsts.Max_Rows);
                IncByte(4, NewCol - CellRange.Left, FlexCel.Core.FlxConsts.Max_Columns);
                IncByte(5, NewCol - CellRange.Left, FlexCel.Core.FlxConsts.Max_Columns);
            }
            else if (
                CellRange.HasCol(Data[4]) || CellRange.HasCol(Data[5]) ||
                CellRange.HasRow(GetWord(2)) || CellRange.HasRow(GetWord(0)))
            {
                XlsMessages.ThrowException(XlsErr.ErrCantMovePartOfTable);
            }

            if (CellRange.HasRow(GetWord(8)) && CellRange.HasCol(Data[10]))
            {
                if (GetWord(8) != 0xFFFF) IncRowToMax(8, 10, NewRow - CellRange.Top, FlexCel.Core.FlxConsts.Max_Rows);
                if (Data[10] != 0xff) IncColToMax(8, 10, NewCol - CellRange.Left, FlexCel.Core.FlxConsts.Max_Columns);
            }

            if (CellRange.HasRow(GetWord(12)) && CellRange.HasCol(Data[14]))
            {
                if (GetWord(12) != 0xFFFF) IncRowToMax(12, 14, NewRow - CellRange.Top, FlexCel.Core.FlxConsts.Max_Rows);
                if (Data[14] != 0xff) IncColToMax(12, 14, NewCol - CellRange.Left, FlexCel.Core.FlxConsts.Max_Columns);
            }
        }

        /// <summary>
        /// A result above Max or below 0 cannot be stored, so the whole input cell is marked unused
        /// by writing 0xFFFF at both the row and the column offsets. Otherwise only the column byte
        /// changes.
        /// </summary>
        private void IncColToMax(int rowPos, int colPos, int Offset, int Max)
        {
            long v = Data[colPos];
            v += Offset;

            if (v > Max || v < 0)
            {
                SetWord(rowPos, 0xffff);
                SetWord(colPos, 0xffff);
            }
            else
                Data[colPos] = (byte)v;
        }

        /// <summary>
        /// Same as IncColToMax but for the row word, again marking both parts unused on overflow.
        /// </summary>
        private void IncRowToMax(int rowPos, int colPos, int Offset, int Max)
        {
            long v = GetWord(rowPos);
            v += Offset;

            if (v > Max || v < 0)
            {
                SetWord(rowPos, 0xffff);
                SetWord(colPos, 0xffff);
            }
            else
                SetWord(rowPos, (int)v);
        }
    }
}
