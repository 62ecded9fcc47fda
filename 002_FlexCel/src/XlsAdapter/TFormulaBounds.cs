/*
 * Accumulates the smallest sheet, row and column spans seen in a formula's references, with -1
 * meaning nothing has been added to that pair yet. The Add methods widen each pair on its own, and
 * OutBounds then tests whether an insertion can touch the recorded span.
 */
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	#region TFormulaBounds
	/// <summary>
	/// The smallest rectangle of cells that contains all cells that have a particular reference in a Formula
	/// </summary>
    internal class TFormulaBounds
	{
		internal int Sheet1;
		internal int Sheet2;

		internal int Row1;
		internal int Row2;
		internal int Col1;
		internal int Col2;

		internal TFormulaBounds()
		{
			Clear();
		}

		internal void Clear()
		{
			Sheet1 = -1;
			Sheet2 = -1;
			Row1 = -1;
			Row2 = -1;
			Col1 = -1;
			Col2 = -1;
		}

		/// <summary>
		/// The first sheet sets both ends and later ones only widen, so AddSheet(3) then
		/// AddSheet(1) leaves 1..3. AddRow and AddCol follow the same rule.
		/// </summary>
		internal void AddSheet(int Sheet)
		{
			if (Sheet1 == -1)
			{
				Sheet1 = Sheet;
				Sheet2 = Sheet;
			}
			else
			{
				if (Sheet < Sheet1) Sheet1 = Sheet;
				if (Sheet > Sheet2) Sheet2 = Sheet;
			}
		}

        internal void AddSheets(TSheetRange Sheets)
        {
            // The loop is inclusive, and a range with FirstSheet above LastSheet adds nothing.
            for (int i = Sheets.FirstSheet; i <= Sheets.LastSheet; i++)
            {
                AddSheet(i);
            }
        }

		internal void AddRow(int Row)
		{
			if (Row1 == -1)
			{
				Row1 = Row;
				Row2 = Row;
			}
			else
			{
				if (Row < Row1) Row1 = Row;
				if (Row > Row2) Row2 = Row;
			}
		}

		internal void AddCol(int Col)
		{
			if (Col1 == -1)
			{
				Col1 = Col;
				Col2 = Col;
			}
			else
			{
				if (Col < Col1) Col1 = Col;
				if (Col > Col2) Col2 = Col;
			}
		}

		/// <summary>
		/// Returns true when the inserted cells cannot affect any recorded reference; a Sheet1 of
		/// -2 makes it return false. An aColCount of 0 is a row insertion, which is out when it
		/// starts below Row2 or misses Col1..Col2. An aRowCount of 0 is a column insertion, tested
		/// the other way round.
		/// </summary>
		internal bool OutBounds(FlexCel.Core.TXlsCellRange CellRange, TSheetInfo SheetInfo, int aRowCount, int aColCount)
		{
			if (Sheet1 == -2) return false;
			if (SheetInfo.InsSheet != SheetInfo.SourceFormulaSheet)
			{
				if (Sheet1 == -1) return true; //Formula might refer to a Ref3D with a sheet we are inserting.
				if (Sheet1 > SheetInfo.InsSheet || Sheet2 < SheetInfo.InsSheet)
					return true;
			}

            if (aColCount == 0)
            {
                if (CellRange.Top > Row2) return true;
                if (CellRange.Left > Col2) return true;
                if (CellRange.Right < Col1) return true;
            }

            if (aRowCount == 0)
            {
                if (CellRange.Left > Col2) return true;
                if (CellRange.Top > Row2) return true;
                if (CellRange.Bottom < Row1) return true;
            }
			
			return false;
		}
    }
    #endregion
}
