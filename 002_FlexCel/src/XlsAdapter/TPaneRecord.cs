/*
 * Reads and writes the window split held in a pane record's data as 16-bit words: column split at
 * offset 0, row split at 2, first visible row at 4, first visible column at 6 and active pane at
 * 8. EnsureSelectedVisible moves the active pane off a quadrant that has no split to back it.
 * ArrangeInsertRange shifts frozen splits when whole rows or columns are inserted or deleted
 * before them.
 */
using System;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal class TPaneRecord : TxBaseRecord
	{
		internal TPaneRecord(int aId, byte[] aData) :
			base(aId, aData)
		{
		}

		internal int RowSplit
		{
			get 
			{
				return GetWord(2);
			}
			set
			{
				SetWord(2, value);				
			}
		}

		internal int ColSplit
		{
			get
			{
				return GetWord(0);
			}
			set
			{
				SetWord(0, value);				
			}
		}

		internal int FirstVisibleRow
		{
			get 
			{
				return GetWord(4);
			}
			set
			{
				SetWord(4, value);				
			}
		}

		internal int FirstVisibleCol
		{
			get
			{
				return GetWord(6);
			}
			set
			{
				SetWord(6, value);				
			}
		}


		internal int ActivePane
		{
			get
			{
				return GetWord(8);
			}
			set
			{
				SetWord(8, value);				
			}
		}

		internal void EnsureSelectedVisible()
		{
		   // Example: pane 0 with ColSplit 0 and RowSplit 5 becomes 2; with both splits 0 it
		   // becomes 3. Pane 3 is never changed.
		   switch (ActivePane)
		   {
			   case 0:
				   if (ColSplit <= 0)
				   {
					   if (RowSplit <= 0)
					   {
						   ActivePane = 3;
					   }
					   else
					   {
						   ActivePane = 2;
					   }
				   }
				   else if (RowSplit <= 0)
				   {
					   ActivePane = 1;
				   }
				   break;					
				
			   case 2:
				   if (RowSplit <= 0)
				   {
					   ActivePane = 3;
				   }
				   break;
			   case 1:
				   if (ColSplit <= 0)
				   {
					   ActivePane = 3;
				   }
				   break;
		   }
		}


		internal void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, bool frozen)
		{
			if (!frozen) return;

			int OldRowSplit = RowSplit;
			if (aRowCount != 0 && CellRange.Left <= 0 && CellRange.Right >= FlxConsts.Max_Columns && CellRange.Top < OldRowSplit) //this is a whole row
			{
				// Example: split at 5, inserting two copies of a 3-row range at row 2 gives
				// max(5+6, 2) = 11; deleting rows 2 to 4 once gives max(5-3, 2) = 2, never above
				// the range top.
				RowSplit = Math.Max(OldRowSplit + CellRange.RowCount * aRowCount, CellRange.Top);
				FirstVisibleRow = RowSplit;
			}

			int OldColSplit = ColSplit;
			if (aColCount != 0 && CellRange.Top <= 0 && CellRange.Bottom >= FlxConsts.Max_Rows && CellRange.Left < OldColSplit) 
			{
				ColSplit = Math.Max(OldColSplit + CellRange.ColCount * aColCount, CellRange.Left);				
				FirstVisibleCol = ColSplit;
			}
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			base.SaveToPxl(PxlStream, Row, SaveData);

			PxlStream.WriteByte(65);
			PxlStream.Write(Data, 0, 9);
		}
	}
}
