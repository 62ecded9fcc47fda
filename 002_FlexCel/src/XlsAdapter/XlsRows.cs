using System;
using System.Collections;

using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// An easy way to store and edit excel files.
	/// </summary>
#if (MONOTOUCH || MONODROID || COCOA)
	public 
#else
	internal 
#endif
		class TCells
	{
		private TRowRecordList FRowList;
		private TCellList FCellList;

		internal TCells(TWorkbookGlobals aGlobals, TColInfoList aColInfoList)
		{
			FRowList = new TRowRecordList();
			FCellList = new TCellList(aGlobals, FRowList, aColInfoList);
		}


		private static void WriteDimensions(TOle2File DataStream, TXlsCellRange CellRange)
		{
			DataStream.WriteHeader((int)TBiffRecordId.DIMENSION, 14);
			DataStream.Write32((uint)CellRange.Top);
			DataStream.Write32((uint)(CellRange.Bottom + 1));
			DataStream.Write16((UInt16)CellRange.Left);
			DataStream.Write16((UInt16)(CellRange.Right+ 1));
			DataStream.Write16((UInt16)0);
		}

		private static int DimensionsSize
		{
			get
			{
				return 4 + 14;
			}
		}

		private void CalcUsedRange(TXlsCellRange CellRange)
		{
			CellRange.Top = 0; //Starts from the first visible row
			while (CellRange.Top < FRowList.Count && !FRowList.HasRow(CellRange.Top)) CellRange.Top++;

			CellRange.Bottom = FRowList.Count - 1; //The last rowrecord found. Not necessarily the last visible but we cannot tell the last visible or it would kill performance in Excel.

			CellRange.Left = -1;
			CellRange.Right = 0;

			for (int i = CellRange.Top; i < FRowList.Count; i++)
			{
				if (FRowList.HasRow(i))
				{
					TCellRecordList RowList = null;
					if (i < FCellList.Count) RowList = FCellList[i];
					if (RowList != null && RowList.Count > 0)
					{
						if (CellRange.Left == -1 || RowList[0].Col < CellRange.Left) CellRange.Left = RowList[0].Col;
						if ((RowList[RowList.Count - 1].Col) + 1 > CellRange.Right) CellRange.Right = (RowList[RowList.Count - 1].Col) + 1;
					}
				}
			}

			if (CellRange.Left == -1) CellRange.Left = 0;
			if (CellRange.Right > 0) CellRange.Right--;
		}

		internal void Clear()
		{
			if (FRowList != null) FRowList.Clear();
			if (FCellList != null) FCellList.Clear();
		}

		internal void CopyFrom(TCells aList, TSheetInfo SheetInfo)
		{
			FRowList.CopyFrom(aList.FRowList, SheetInfo);
			FCellList.CopyFrom(aList.FCellList, SheetInfo);
		}

		internal void DeleteEmptyRowRecords(int DefaultRowHeight, int DefaultFlags, TNoteList Notes)
		{
			FCellList.DeleteEmptyRowRecords(DefaultRowHeight, DefaultFlags, Notes);
		}

		internal void FixRows()
		{
			for (int i = FCellList.Count, j = 0; j < i; j++)
			{
				if (!FRowList.HasRow(j) && FCellList[j].Count > 0)
				{
					FRowList.AddRow(j); //this is not for empty Cells, but for cells that have something, so we always store the row.
				}
			}

			if (FCellList.Count > 0)
			{
				FRowList.AddRow(FCellList.Count - 1); //Excel always add the last row of the sheet to the rows list.
			}
		}

		internal void SaveToStream(TOle2File DataStream)
		{
			TXlsCellRange CellRange = new TXlsCellRange();
			CalcUsedRange(CellRange);
			SaveRangeToStream(DataStream, CellRange);
		}
		
		internal void SaveRangeToStream(TOle2File DataStream, TXlsCellRange CellRange)
		{
			if (FRowList.Count < FCellList.Count) XlsMessages.ThrowException(XlsErr.ErrBadRowCount); //CloneRow depends in this

			WriteDimensions(DataStream, CellRange);
			int i = CellRange.Top;

			while (i <= CellRange.Bottom)
			{
				//Row records come in groups of 32.
				int ReleasedRows = 0;
				for (int j = 0; j < 32 && ReleasedRows + i <= CellRange.Bottom; j++, ReleasedRows++)
				{
					if (FRowList.HasRow(ReleasedRows + i))
					{
						TRowRecord Entry = FRowList[ReleasedRows + i];
						TCellRecordList RowList = null;
						if (FCellList.Count > (ReleasedRows + i))
							RowList = FCellList[ReleasedRows + i];
							
						if (RowList != null && RowList.Count > 0)
						{
							//need to do this before getting the size of the record.
							Entry.rMinCol = (UInt16)RowList[0].Col;
							Entry.rMaxCol = (UInt16)((RowList[RowList.Count - 1].Col) + 1); //see row record definition.
						}
						else
						{
							Entry.rMinCol = (UInt16)CellRange.Left;
							Entry.rMaxCol = (UInt16)CellRange.Left;
						}
			
						Entry.SaveRangeToStream(DataStream, CellRange.Left, CellRange.Right, ReleasedRows + i);
					}
				}

				for (int j = i; j < ReleasedRows + i; j++)
				{
					if (j <= CellRange.Bottom && j < FCellList.Count)
					{
						FCellList[j].SaveRangeToStream(DataStream, j, CellRange);
					}
				}

				i += ReleasedRows;
			}
		}

		internal void SaveToPxl(TPxlStream PxlStream, TPxlSaveData SaveData)
		{
			if (FRowList.Count < FCellList.Count) XlsMessages.ThrowException(XlsErr.ErrBadRowCount); //CloneRow depends in this
	
			int i = 0;

			int LastRow = FRowList.Count;

			while (i <= LastRow)
			{
				//Row records come in groups of 32.
				int ReleasedRows = 0;
				for (int j = 0; j < 32 && ReleasedRows + i <= LastRow; j++, ReleasedRows++)
				{
					if (FRowList.HasRow(ReleasedRows + i))
					{
						TRowRecord Entry = FRowList[ReleasedRows + i];
						Entry.SaveToPxl(PxlStream, ReleasedRows + i, SaveData);
					}
				}

				for (int j = i; j < ReleasedRows + i; j++)
				{
					if (j <= LastRow  && j < FCellList.Count)
					{
						FCellList[j].SaveToPxl(PxlStream, j, SaveData);
					}
				}

				i += ReleasedRows;
			}
		}


		internal long TotalSize()
		{
			return DimensionsSize + FRowList.TotalSize + FCellList.TotalSize();
		}

		internal long TotalRangeSize(TXlsCellRange CellRange)
		{
			return DimensionsSize + FRowList.TotalRangeSize(CellRange) + FCellList.TotalRangeSize(CellRange);
		}

		internal void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, 
			int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo)
		{
			if (aRowCount > 0 && SourceRange.Left <= 0 && SourceRange.Right >= FlxConsts.Max_Columns)
				FRowList.InsertAndCopyRows(SourceRange.Top, SourceRange.Bottom, DestRow, aRowCount, CopyMode, SheetInfo);
			
			FCellList.InsertAndCopyRange(SourceRange, DestRow, DestCol, aRowCount, aColCount, CopyMode, SheetInfo);

			FixRows();
		}

		internal void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
			if (aRowCount > 0 && CellRange.Left <= 0 && CellRange.Right >= FlxConsts.Max_Columns)
				FRowList.DeleteRows(CellRange.Top, CellRange.Bottom - CellRange.Top + 1, SheetInfo);
			
			FCellList.DeleteRange(CellRange, aRowCount, aColCount, SheetInfo);

			if (aRowCount > 0) FixRows();
		}

		internal void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
			if (CellRange.Left <= 0 && CellRange.Right >= FlxConsts.Max_Columns)
				FRowList.MoveRows(CellRange, NewRow, SheetInfo);
			
			FCellList.MoveRange(CellRange, NewRow, NewCol, SheetInfo);

			FixRows();

		}

		internal void ClearRange(TXlsCellRange CellRange)
		{
			FCellList.ClearRange(CellRange);
		}

		internal void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
			FCellList.ArrangeInsertRange(CellRange, aRowCount, aColCount, SheetInfo);
		}

		internal void ArrangeMoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
			FCellList.ArrangeMoveRange(CellRange, NewRow, NewCol, SheetInfo);
		}

		internal void ArrangeInsertSheet(TSheetInfo SheetInfo)
		{
			FCellList.ArrangeInsertSheet(SheetInfo);
		}

		internal void AddRow(int Row, TRowRecord aRecord)
		{
			FRowList.AddRecord(Row, aRecord);
		}

		internal void MarkRowForAutofit(int Row, bool Autofit, float Adjustment, int AdjustmentFixed, int minHeight, int maxHeight)
		{
			if (FRowList.HasRow(Row))
			{
				FRowList[Row].MarkForAutofit = Autofit;
				FRowList[Row].AutofitAdjustment = Adjustment;
				FRowList[Row].AutofitAdjustmentFixed = AdjustmentFixed;
				FRowList[Row].MinHeight = minHeight;
				FRowList[Row].MaxHeight = maxHeight;
			}
		}

		internal void KeepRowsTogeher(int Row1, int Row2, int Level, bool ReplaceLowerLevels)
		{
			if (Level == 0)
			{
				if (Row2 > FRowList.Count) Row2 = FRowList.Count;
			}
			for (int i = Row1; i < Row2; i++)
			{
				if (!FRowList.HasRow(i) && Level == 0) continue;
				if (!FRowList.HasRow(i)) FRowList.AddRow(i);
				if (ReplaceLowerLevels || FRowList[i].KeepTogether < Level) FRowList[i].KeepTogether = Level;
			}
		}

		internal int GetKeepRowsTogeher(int Row)
		{
			if (FRowList.HasRow(Row)) return FRowList[Row].KeepTogether;
			return 0;
		}

		internal bool HasKeepRowsTogether()
		{
			for (int i = 0; i < FRowList.Count; i++)
			{
				if (FRowList.HasRow(i) && FRowList[i].KeepTogether != 0) return true;
			}
			return false;
		}
		
		internal void AddCell(TCellRecord aRecord, int aRow)
		{
			FCellList.AddRecord(aRecord, aRow);
		}

		internal void AddMultipleCells(TMultipleValueRecord aRecord, int Row)
		{
			while (!aRecord.Eof())
			{
				TCellRecord cr = aRecord.ExtractOneRecord();
				FCellList.AddRecord(cr, Row);
			}
		}

		internal TCellList CellList
		{
			get
			{
				return FCellList;
			}
		}

		internal TRowRecordList RowList
		{
			get
			{
				return FRowList;
			}
		}

		internal int ColCount
		{
			get
			{
				int ret = 0;

				for (int i = FCellList.Count, j = 0; j < i; j ++)
				{
					TCellRecordList r2 = FCellList[j]; 
					if (r2 != null && r2.Count > 0 && r2[r2.Count -1].Col + 1 > ret) ret = r2[r2.Count -1].Col + 1;
				}

				return ret;
			}
		}

		internal void MergeFromCells(TCells Source, int BaseXF)
		{
			FRowList.CopyFrom(Source.FRowList, TSheetInfo.EmptyInstance);
			for (int i = 0; i < Source.FCellList.Count; i++)
			{
				TCellRecordList l = Source.FCellList[i];
				FCellList.Add(l);
				for (int j = 0; j < l.Count; j++)
				{
					l[j].XF += BaseXF;
				}
			}
		}	
	}

	internal class TRangeList
	{
		protected System.Collections.ArrayList FList;
		protected System.Type ItemType;
		internal TRangeList() : base()
		{
			FList = new System.Collections.ArrayList();

			ItemType = typeof(TRangeEntry);

		}
		internal int Add(TRangeEntry a)
		{

			if (!ItemType.IsInstanceOfType(a))
			{
				XlsErr setResourceName_temp = XlsErr.ErrInvalidType;
				object[] setArguments_temp = new object[] {ItemType.Name};
				throw new System.ArgumentException(XlsMessages.GetString(setResourceName_temp, setArguments_temp));
			}
			return FList.Add(a);

		}

		internal void Insert(int index, TRangeEntry a)
		{

			if (!ItemType.IsInstanceOfType(a))
			{
				XlsErr setResourceName_temp = XlsErr.ErrInvalidType;
				object[] setArguments_temp = new object[] {ItemType.Name};
				throw new System.ArgumentException(XlsMessages.GetString(setResourceName_temp, setArguments_temp));
			}
			FList.Insert(index, a);

		}

		protected void SetThis(TRangeEntry value, int index)
		{
			FList[index] = value;
		}

		internal TRangeEntry this[int index]
		{
			get
			{
				return (TRangeEntry) this.FList[index];
			}
			set
			{
				this.SetThis(value, index);
			}
		}

		internal int Count
		{
			get
			{
				return this.FList.Count;
			}
		}

		internal void Clear()
		{
			FList.Clear();
		}

		internal void CopyFrom(TRangeList aRangeList, TSheetInfo SheetInfo)
		{
			if (aRangeList.FList == this.FList) XlsMessages.ThrowException(XlsErr.ErrInternal);
			for (int i = 0; i < aRangeList.Count; i++)
			{
				this.Add(TRangeEntry.Clone(aRangeList[i], SheetInfo));
			}
		}


		internal void SaveToStream(TOle2File DataStream)
		{
			int i = this.Count;
			for (int j = 0; j < i; j++)
			{
				this[j].SaveToStream(DataStream);
			}
		}

		internal void SaveRangeToStream(TOle2File DataStream, TXlsCellRange CellRange)
		{
			int i = this.Count;
			for (int j = 0; j < i; j++)
			{
				this[j].SaveRangeToStream(DataStream, CellRange);
			}
		}

		internal long TotalSize()
		{
			long ret = 0;
			int i = this.Count;
			for (int j = 0; j < i; j++)
			{
				ret += this[j].TotalSize();
			}
			return ret;
		}

		internal long TotalRangeSize(TXlsCellRange CellRange)
		{
			long ret = 0;
			int i = this.Count;
			for (int j = 0; j < i; j++)
			{
				ret += this[j].TotalRangeSize(CellRange);
			}
			return ret;
		}

		internal void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo)
		{
			int i = this.Count;

			for (int j = 0; j < i; j++)
			{
				this[j].InsertAndCopyRange(SourceRange, DestRow, DestCol, aRowCount, aColCount, CopyMode, SheetInfo);
			}
		}

		internal void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
			int i = this.Count;

			for (int j = 0; j < i; j++)
			{
				this[j].DeleteRange(CellRange, aRowCount, aColCount, SheetInfo);
			}
		}

		internal void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
			int i = this.Count;

			for (int j = 0; j < i; j++)
			{
				this[j].MoveRange(CellRange, NewRow, NewCol, SheetInfo);
			}
		}
	}
}
