/*
 * Rewrites the references inside one parsed formula when a block of cells is moved within a sheet.
 * A reference into the source range is shifted by the distance from the source's top-left corner
 * to NewRow/NewCol. A reference into the destination range, which the moved cells cover, is turned
 * into an invalid reference. Shifting happens only when the formula, or its single 3D target
 * sheet, is the sheet being changed. An optional TFormulaBounds collects the rows, columns and
 * sheets the formula touches. ArrangeMoveRange builds an instance and runs the inherited
 * ArrangeTokenArray over the token bytes.
 */
using FlexCel.Core;
namespace FlexCel.XlsAdapter

{
	/// <summary>
	/// Adjusts the references in a formula when a range of cells is moved.
	/// </summary>
	internal class TXlsMoveTokenArray: TXlsTokenArray
	{
		
		/// <summary>
		/// CellRange is the source block, and NewRow/NewCol are the destination's top-left, so the
		/// deltas are NewRow - CellRange.Top and NewCol - CellRange.Left. FmlaRow/FmlaCol locate
		/// the formula itself and are needed to resolve relative tokens.
		/// </summary>
		private TXlsCellRange CellRange;
		private int FmlaRow;
		private int FmlaCol;
		private int NewRow;
		private int NewCol;
		private TSheetInfo SheetInfo;
		private TFormulaBounds Bounds;

		private TXlsMoveTokenArray(byte[] aData, int aatPos, int aafPos, TXlsCellRange aCellRange, int aFmlaRow, int aFmlaCol, int aNewRow, int aNewCol,
			TSheetInfo aSheetInfo, TFormulaBounds aBounds):
			
			base(aData, aatPos, aafPos)
		{
			CellRange = aCellRange;
			FmlaRow = aFmlaRow;
			FmlaCol = aFmlaCol;
			NewRow = aNewRow;
			NewCol = aNewCol;
			SheetInfo = aSheetInfo;
			Bounds = aBounds;
		}

		public static void ArrangeMoveRange(byte[] aData, int aatPos, int aafPos, TXlsCellRange aCellRange, int aFmlaRow, int aFmlaCol, int aNewRow, int aNewCol,
			TSheetInfo aSheetInfo, TFormulaBounds aBounds)
		{
			new TXlsMoveTokenArray(aData, aatPos, aafPos, aCellRange, aFmlaRow, aFmlaCol, aNewRow, aNewCol,
				aSheetInfo, aBounds).ArrangeTokenArray();
		}

		protected override bool FormulaIsInInsertingSheet()
		{
			return SheetInfo.SourceFormulaSheet == SheetInfo.InsSheet;
		}

		protected override void Do3D(int tkPos, int tPos, out bool FormulaRefersOnlyToInsertingSheet)
		{
			FormulaRefersOnlyToInsertingSheet = false;
	
			if (SheetInfo.SourceReferences != null)
			{
				// A 3D reference counts as pointing at the moved sheet only when its extern-sheet
				// index resolves to exactly one sheet, and that sheet is InsSheet.
				FormulaRefersOnlyToInsertingSheet = SheetInfo.SourceReferences.GetJustOneSheet(GetWord(Data, tPos)) == SheetInfo.InsSheet;
				if (Bounds != null)
				{
					Bounds.AddSheets(SheetInfo.SourceReferences.GetAllSheets(GetWord(Data, tPos)));
				}
			}
		}

		protected override void DoName(int tPos)
		{
			if (SheetInfo.SourceReferences != null && SheetInfo.SourceNames != null)
			{
				int NameIndex = GetWord(Data, tPos);
				TNameRecord nr = SheetInfo.SourceNames[NameIndex - 1]; 
			}

		}

		protected override void DoNameX(int tPos)
		{
			if (SheetInfo.SourceReferences == null) return;
			int xIndex = GetWord(Data, tPos); // The index of ExternSheet
			// Names belonging to a non-local extern sheet are left alone. Local ones are handled
			// as ordinary name tokens, whose index follows the 2-byte extern-sheet index.
			if (!SheetInfo.SourceReferences.IsLocalSheet(xIndex)) return;
			DoName(tPos + 2);
		}

        protected override void DoRef(int tPos, int tkPos, bool FormulaRefersOnlyToInsertingSheet)
        {
            if (FormulaRefersOnlyToInsertingSheet)
            {
                TXlsCellRange NewRange = CellRange.Offset(NewRow, NewCol);

                int rw = GetWord(Data, tPos);
                int cl = GetByte(Data, tPos + 2);

                // Example: source rows 2-5 moved with NewRow 10 give a delta of 8, so a reference
                // to row 3 inside the source becomes row 11.
                if (CellRange.HasRow(rw) && CellRange.HasCol(cl))
                {
                    IncWordRef(Data, tPos, 0, NewRow - CellRange.Top, FlxConsts.Max_Rows, tkPos, false);
                    IncByteRef(Data, tPos + 2, 0, NewCol - CellRange.Left, FlxConsts.Max_Columns, tkPos, false);
                }
                else if (NewRange.HasRow(rw) && NewRange.HasCol(cl))
                {
                    // A target inside the destination but not inside the source is covered by the
                    // moved cells, so the token is marked invalid instead of shifted.
                    CreateInvalidRef(ref Data[tkPos]);
                }
            }
			if (Bounds != null)
			{
				// Bounds are read back after any shift, so they record the reference's final
				// position. They are collected whether or not the sheet matched.
				Bounds.AddRow(GetWord(Data, tPos));
				Bounds.AddCol(Data[tPos + 2]);
			}
		}

		protected override void DoRefN(int tPos, int tkPos, bool FormulaRefersOnlyToInsertingSheet)
		{
			if (FormulaRefersOnlyToInsertingSheet)
			{
                TXlsCellRange NewRange = CellRange.Offset(NewRow, NewCol);

                int rw = GetWord(Data, tPos);
                int cl = GetByte(Data, tPos + 2);
				int row = rw;
				int col = cl;

				int flags = GetByte(Data, tPos + 3);
				bool relRow = (flags & 0x80) != 0;
				bool relCol = (flags & 0x40) != 0;

                if (relRow)
                {
                    // Relative parts are stored as offsets from the formula cell and wrap modulo
                    // the sheet size. With FmlaRow 5, a stored row of Max_Rows gives 5 + Max_Rows,
                    // which wraps to row 4.
                    row = (FmlaRow + row) % (FlxConsts.Max_Rows + 1);
                }
                if (relCol)
                {
                    col = (FmlaCol + col) % (FlxConsts.Max_Columns + 1);
                }

				bool tokenCellIsInLeftRange = CellRange.HasRow(row) && CellRange.HasCol(col);
				bool fmlaCellIsInLeftRange = CellRange.HasRow(FmlaRow) && CellRange.HasCol(FmlaCol);

				//Token is not in left range, but is inside the new range => it became a normal ref.
                if (!tokenCellIsInLeftRange && NewRange.HasRow(row) && NewRange.HasCol(col))
                {
                    CreateInvalidRef(ref Data[tkPos]);
                }
                else
                {
                    
                    if (relRow)
                    {
                        //if tokenCellIsInLeftRange == fmlaCellIsInLeftRange (XOR) => we don't need to adjust the token
                        if (tokenCellIsInLeftRange ^ fmlaCellIsInLeftRange)
                        {
                            int tr = fmlaCellIsInLeftRange ? CellRange.Top - NewRow : NewRow - CellRange.Top;
                            // Adding Max_Rows + 1 before the modulo keeps the result non-negative
                            // when the offset drops below zero.
                            int newrw = (rw + tr + FlxConsts.Max_Rows + 1) % (FlxConsts.Max_Rows + 1);
                            SetWord(Data, tPos, newrw);
                            row = (FmlaRow + newrw) % (FlxConsts.Max_Rows + 1);
                        }
                    }
                    else if (tokenCellIsInLeftRange)
                    {
                        IncWordRef(Data, tPos, 0, NewRow - CellRange.Top, FlxConsts.Max_Rows, tkPos, false);
                    }

                    if (relCol)
                    {
                        if (tokenCellIsInLeftRange ^ fmlaCellIsInLeftRange)
                        {
                            int tr = fmlaCellIsInLeftRange ? CellRange.Left - NewCol : NewCol - CellRange.Left;
                            int newcl = (cl + tr + FlxConsts.Max_Columns + 1) % (FlxConsts.Max_Columns + 1);
                            Data[tPos + 2] = (byte)newcl;
                            col = (FmlaCol + newcl) % (FlxConsts.Max_Columns + 1);
                        }
                    }
                    else if (tokenCellIsInLeftRange)
                    {
                        IncByteRef(Data, tPos + 2, 0, NewCol - CellRange.Left, FlxConsts.Max_Columns, tkPos, false);
                    }
                }
				if (Bounds != null)
				{
					Bounds.AddRow(row);
					Bounds.AddCol(col);
				}
			}
		}

		protected override void DoArea(int tPos, int tkPos, bool FormulaRefersOnlyToInsertingSheet)
		{
			if (FormulaRefersOnlyToInsertingSheet)
			{
                TXlsCellRange NewRange = CellRange.Offset(NewRow, NewCol);

				int rw  = GetWord(Data, tPos); int rw2 = GetWord(Data, tPos + 2); 
				int cl = GetByte(Data, tPos + 4); int cl2 = GetByte(Data, tPos + 6);

				// An area is shifted only when both corners lie in the source, and invalidated
				// only when both lie in the destination. An area straddling either edge is left
				// unchanged.
				if (CellRange.HasRow(rw) && CellRange.HasCol(cl) && CellRange.HasRow(rw2) && CellRange.HasCol(cl2))
				{
					IncWordRef(Data, tPos, 0, NewRow - CellRange.Top, FlxConsts.Max_Rows, tkPos, false);
					IncWordRef(Data, tPos + 2, 0, NewRow - CellRange.Top, FlxConsts.Max_Rows, tkPos, false);

					IncByteRef(Data, tPos + 4, 0, NewCol - CellRange.Left, FlxConsts.Max_Columns, tkPos, false);
					IncByteRef(Data, tPos + 6, 0, NewCol - CellRange.Left, FlxConsts.Max_Columns, tkPos, false);
				}
                else if (NewRange.HasRow(rw) && NewRange.HasCol(cl) && NewRange.HasRow(rw2) && NewRange.HasCol(cl2))
				{
						CreateInvalidRef(ref Data[tkPos]);
				}
			}
			if (Bounds != null)
			{
				Bounds.AddRow(GetWord(Data, tPos));
				Bounds.AddRow(GetWord(Data, tPos + 2));

				Bounds.AddCol(GetByte(Data, tPos + 4));
				Bounds.AddCol(GetByte(Data, tPos + 6));

			}
		}



		protected override void ArrangeTokenArrayFmla(ref int tPos)
		{
			if (Bounds != null)
			{
				Bounds.Sheet1 = -2; //we will never move cf to another sheet in the move range command. So we don't care about absolute refs.
			}
			ArrangeTokenTableAndArray(ref tPos);
		}

		protected override void ArrangeTokenTable(ref int tPos)
		{
			ArrangeTokenTableAndArray(ref tPos);
		}

		protected void ArrangeTokenTableAndArray(ref int tPos)
		{
			//read header.
			tPos = tPos + 5;

			// tPos has already been advanced past the 5-byte header, so returning here still
			// leaves the caller positioned after it.
			if (SheetInfo.SourceFormulaSheet != SheetInfo.InsSheet) return;
			
			//read header.
			int rw = GetWord(Data, tPos - 4); int cl = Data[tPos - 2];
			
			TXlsCellRange NewRange = CellRange.Offset(NewRow, NewCol);

			// The header has the token byte at the original position, a row word 4 bytes back and
			// a column byte 2 bytes back from the advanced position. These are shifted or
			// invalidated by the same rules as a single cell reference.
			if (CellRange.HasRow(rw) && CellRange.HasCol(cl))
			{
				IncWordRef(Data, tPos - 4, 0, NewRow - CellRange.Top, FlxConsts.Max_Rows, tPos - 5, false);
				IncByteRef(Data, tPos - 2, -1, NewCol - CellRange.Left, FlxConsts.Max_Columns, tPos - 5, false);
			}
			else if (NewRange.HasRow(rw) && NewRange.HasCol(cl))
			{
				CreateInvalidRef(ref Data[tPos -  5]);
			}
		}

	}
}
