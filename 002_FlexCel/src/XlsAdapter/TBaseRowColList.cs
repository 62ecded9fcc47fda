using System;
using System.Collections;
using FlexCel.Core;
#if (WPF)
using Brush = System.Windows.Media.Brush;
#else
using Brush = System.Drawing.Brush;
#endif

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Every row (from 0) will have a list of <see cref="TBaseRowColRecord"/>.
	/// </summary>
	/// <remarks>
	/// For columns, we also use rows but we transpose the column, as, for example,
	/// to get all the records of column 23 we would loop through all the existing
	/// rows and find all the records containing col =23. Although we could start at the
	/// end to improve performance, we wouldn't be able to use a binary tree.
	/// On the other side, with a by row table, we only need to access only one row (with another
	/// table to store rows.
	/// </remarks>
    abstract internal class TBaseRowColList 
	{
		protected ArrayList FList;
		protected Type ItemType;


		abstract protected TBaseRowColRecordList CreateRecord();

		internal TBaseRowColList()
		{
			FList = new ArrayList();
			ItemType = typeof(TBaseRowColRecordList);
		}


		internal int Add(TBaseRowColRecordList a)
		{
			int Result = FList.Add(a);
			return Result;
		}

		internal void Insert(int index, TBaseRowColRecordList a)
		{
			FList.Insert(index, a);
			if (Count > FlxConsts.Max_Rows + 1)
                XlsMessages.ThrowException(XlsErr.ErrBadRow, FlxConsts.Max_Rows + 1);
		}

		internal TBaseRowColRecordList this[int index]
		{
			get
			{
				return (TBaseRowColRecordList)(FList[index]);
			}
		}

		internal void RemoveAt(int index)
		{
			TBaseRowColRecordList r = this[index];
			for (int i = r.Count - 1; i >= 0; i--)
			{
				r.OnDelete(r[i], i);
			}
			FList.RemoveAt(index);
		}
		
		internal int Count
		{
			get
			{
				return FList.Count;
			}
		}

		public virtual void Clear()
		{
			int Count = this.Count;
			for (int i = 0; i < Count; i++)
			{
				this[i].Destroy();
			}

			FList.Clear();
		}

		internal void AddRecord(TBaseRowColRecord aRecord, int aRow)
		{
			for (int i = Count; i <= aRow; i++)
				FList.Add(CreateRecord()); 
			this[aRow].Add(aRecord);
		}

		internal void AddRow(TBaseRowColRecordList aRecordList, int aRow)
		{
			for (int i = Count; i < aRow; i++) 
				FList.Add(CreateRecord());
			FList.Add(aRecordList);
		}

		internal void CopyFrom(TBaseRowColList aList, TSheetInfo SheetInfo)
		{
			if (aList.FList == FList)
                XlsMessages.ThrowException(XlsErr.ErrInternal);

            int Count = aList.Count;
			for (int i = 0; i < Count; i++)
			{
				TBaseRowColRecordList rl = CreateRecord();
				rl.CopyFrom(aList[i], SheetInfo);
				FList.Add(rl);
			}			
		}

		internal void SaveToStream(TOle2File DataStream)
		{
			int Count = this.Count;
			for (int i = 0; i < Count; i++)
			{
				this[i].SaveToStream(DataStream, i);
			}
		}

		internal void SaveRangeToStream(TOle2File DataStream, TXlsCellRange CellRange)
		{
			int Count = this.Count;
			for (int i = 0; i < Count; i++)
			{
				this[i].SaveRangeToStream(DataStream, i, CellRange);
			}
		}

		internal long TotalSize()
		{
			long Result = 0;
			int Count = this.Count;
			for (int i = 0; i < Count; i++)
			{
				Result += this[i].TotalSize;
			}
			return Result;
		}

		internal long TotalRangeSize(TXlsCellRange CellRange)
		{
			long Result = 0;
			for (int i = CellRange.Top; i <= CellRange.Bottom && i < Count; i++)
			{
				Result += this[i].TotalRangeSize(CellRange);
			}
			return Result;
		}

		void FixDeletedRowOffsets(int DestRow, int Left, int Right, int RowCount)
		{
			int Count = this.Count;
			//Fix rows that will overlap. 
			for (int i = DestRow + RowCount; i < Count; i++)
			{
				TBaseRowColRecordList list = this[i];
				for (int j = list.Count - 1; j >= 0; j--)
				{
					TBaseRowColRecord r = list[j];
					if (r.Col >= Left && r.Col <= Right)
					{
						//we are messing with real sorted data, so the
						//quick way (just using index) won't work.
						int index = 0;
						if (this[i - RowCount].Find(r.Col, ref index))
						{
							//two cells seem to overlap. Since we have not deleted cursor rows yet, we can safely ignore 
							//this one, as it will be destroyed with the other list.
							list.Delete(j);
						} 
						else
						{
							list.DeleteAndNotDestroy(j);
							this[i - RowCount].Insert(index, r);
						}	
					}
				}
			}
		}

		void FixInsertedRowOffsets(int DestRow, int Left, int Right, int RowCount)
		{
			int Count = this.Count;
			//Fix rows that will overlap. 
			for (int i = DestRow + RowCount; i < Count; i++)
			{
				TBaseRowColRecordList list = this[i];
				for (int j = list.Count - 1; j >= 0; j--)
				{
					TBaseRowColRecord r = list[j];
					if (r.Col < Left || r.Col > Right)
					{
						int index = 0;
						if (this[i - RowCount].Find(r.Col, ref index))
						{
							list.Delete(j);
						} 
						else
						{
							list.DeleteAndNotDestroy(j);
							this[i - RowCount].Insert(index, r);
						}	
					}
				}
			}
		}
		
		internal virtual void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo)
		{
            TXlsCellRange DestRange = SourceRange.Offset(DestRow, DestCol);
			ArrangeInsertRange(DestRange, aRowCount, aColCount, SheetInfo); //This must go first or we can not copy formulas fine.

			if (aRowCount > 0) 
			{
				int CurRow = DestRow;
				int AddRow = 0;
				for (int k = 1; k <= aRowCount; k++)
				{
					for (int j = SourceRange.Top; j <= SourceRange.Bottom; j++)
					{
						TBaseRowColRecordList NewList = CreateRecord();
						if (j + AddRow < Count && CopyMode != TRangeCopyMode.None) 
						{
							TBaseRowColRecordList CurList = this[j + AddRow];
							int Count = CurList.Count;
							for (int i = 0; i < Count; i++)
							{
								if (!(CopyMode == TRangeCopyMode.OnlyFormulas || CopyMode == TRangeCopyMode.OnlyFormulasAndNoObjects) || CurList[i].AllowCopyOnOnlyFormula)
								{
									if (CurList[i].Col >= SourceRange.Left	&& CurList[i].Col <= SourceRange.Right)
									{
										TBaseRowColRecord r = (TBaseRowColRecord)TBaseRecord.Clone((TBaseRecord)CurList[i], SheetInfo);
										int AddCol = 0;
										if (SourceRange.Top >= DestRow && DestRange.HasCol(r.Col)) 
											AddCol = aRowCount * SourceRange.RowCount;

										r.ArrangeCopyRange(j + AddRow, CurRow - (j + AddCol), DestCol - SourceRange.Left, SheetInfo);
										NewList.Add(r);
									}
								}
							}
						}
					
						if (NewList.Count > 0 || CurRow < Count)
						{
							for (int i = Count; i < CurRow; i++)
								Add(CreateRecord());			
							Insert(CurRow, NewList);
						}
						NewList = null;
						CurRow ++;
						
						if (SourceRange.Top >= DestRow)
							AddRow ++;
					}
				}
				
				if (aRowCount != 0)
					FixInsertedRowOffsets(DestRow, DestCol, DestCol + SourceRange.ColCount - 1, aRowCount * SourceRange.RowCount);

			}

			if (aColCount > 0) 
			{
				int AddCol = 0;
				int CurCol = DestCol;
				if (SourceRange.Left >= DestCol)
					AddCol = aColCount * SourceRange.ColCount;

				int Count = this.Count;
				int MaxRow = Math.Min(Count, SourceRange.Bottom + 1);
				for (int k = 1; k <= aColCount; k++)
				{
					for (int j = SourceRange.Left; j <= SourceRange.Right; j++)
					{
						for (int i = SourceRange.Top; i < MaxRow; i++)
						{
							int index = 0;
							if (CopyMode != TRangeCopyMode.None && this[i].Find(j + AddCol, ref index)) //If AddCol is bigger than zero, above code will take care.
							{
								if (!(CopyMode == TRangeCopyMode.OnlyFormulas || CopyMode == TRangeCopyMode.OnlyFormulasAndNoObjects) || this[i][index].AllowCopyOnOnlyFormula)
								{
									TBaseRowColRecord r = (TBaseRowColRecord)TBaseRecord.Clone((TBaseRecord)(this[i][index]), SheetInfo);
									r.ArrangeCopyRange(i, DestRow - SourceRange.Top, CurCol - (j + AddCol), SheetInfo);
									int Place = 0;
									if (i + (DestRow - SourceRange.Top) >= this.Count) 
									{
										for (int counter = this.Count; counter <= i + DestRow - SourceRange.Top; counter++) 
											FList.Add(CreateRecord());
									} 
									this[i + DestRow - SourceRange.Top].Find(r.Col, ref Place);
									this[i + DestRow - SourceRange.Top].Insert(Place, r);
								}
							}
						}
						CurCol ++;
					}
				}
			}
		}

		internal void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
			if (aRowCount > 0) 
			{
				int Max = CellRange.Top + aRowCount * CellRange.RowCount;
				if (Max > Count) Max = Count;

				if (CellRange.Left <= 0 && CellRange.Right >= FlxConsts.Max_Columns)
				{
					for (int i = Max - 1; i >= CellRange.Top; i--)
					{
						this[i].Destroy();
						RemoveAt(i);
					}
				} 
				else
				{
					for (int Row = Max - 1; Row >= CellRange.Top; Row--)
					{
						for (int i = this[Row].Count - 1; i >=0; i--)
						{
							if (CellRange.HasCol(this[Row][i].Col))
							{
								this[Row].Delete(i);
							}
						}
					}
				}
			}

			if (aColCount > 0) 
			{
				int index = 0;
				for (int i = CellRange.Top; i <= CellRange.Bottom; i++)
				{
					if (i >= Count) break;

					this[i].Find(CellRange.Left, ref index);
					int j = index;
					while (j < this[i].Count) 
					{
						if (CellRange.HasCol(this[i][j].Col))
						{
							this[i].Delete(j);
						} 
						else 
						{
							if (j > index) break;
							j ++;
						}
					}
				}
			}

			ArrangeInsertRange(CellRange, -aRowCount, -aColCount, SheetInfo);
			if (aRowCount > 0 &&  (CellRange.Left > 0 || CellRange.Right < FlxConsts.Max_Columns))
				FixDeletedRowOffsets(CellRange.Top, CellRange.Left, CellRange.Right, aRowCount * CellRange.RowCount);
		}

		internal void ClearRange(TXlsCellRange CellRange)
		{
			int Max = CellRange.Bottom + 1;
			if (Max > Count) Max = Count;

			for (int Row = Max - 1; Row >= CellRange.Top; Row--)
			{
				for (int i = this[Row].Count - 1; i >=0; i--)
				{
					if (CellRange.HasCol(this[Row][i].Col))
					{
						this[Row].Delete(i);
					}
				}
			}
		}

		internal void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
			//If NewRow > CellRange.Top, we have to copy starting at Bottom.
			bool MoveDown = NewRow > CellRange.Top;
			int CurRow = MoveDown? CellRange.Bottom: CellRange.Top;
			int Add = MoveDown? - 1: 1;
			int RowCount = NewRow - CellRange.Top;
			TXlsCellRange DestRange = CellRange.Offset(NewRow, NewCol);


			if (CellRange.Left <= 0 && CellRange.Right >= FlxConsts.Max_Columns && NewCol == 0)
			{
				//This is very simple as we just have to exchage the pointers around.
				for (int i = CellRange.Bottom; i >= CellRange.Top; i--)
				{
					TBaseRowColRecordList CurRow2 = null;
					if (CurRow < Count && CurRow >= 0)
						CurRow2 = this[CurRow];

					if (CurRow + RowCount < Count && CurRow + RowCount >= 0)
					{
						this[CurRow + RowCount].Clear();

						if (CurRow2 == null)
							FList[CurRow + RowCount] = CreateRecord();
						else
							FList[CurRow + RowCount] = CurRow2;
					} 
					else 
					{
						if (CurRow2 != null) AddRow(CurRow2, CurRow + RowCount );
					}

					if (CurRow2 != null)
					{
						FList[CurRow] = CreateRecord();
					}
					CurRow += Add;
				}				
			} 
			else
			{
				for (int i = CellRange.Bottom; i >= CellRange.Top; i--)
				{
					TBaseRowColRecordList DestRow = null;
					if (CurRow < Count && CurRow >= 0)
					{
						DestRow = this[CurRow];
					}

					TBaseRowColRecordList SourceRow = null;
					if (CurRow + RowCount < Count && CurRow + RowCount >= 0)
					{
						SourceRow = this[CurRow + RowCount];
					} 
					else 
					{
						if (DestRow != null) //make sure we have a place to copy to.
						{
							SourceRow = CreateRecord();
							AddRow(SourceRow, CurRow + RowCount );
						}
					}

					//Clear the entire range, in case the new dest region does not overlap the old one.
					if (SourceRow != null)
					{
						for (int j = SourceRow.Count - 1; j >= 0; j--)
						{
							if (DestRange.HasCol(SourceRow[j].Col))
							{
								bool Remove = true;
								if (CellRange.HasCol(SourceRow[j].Col) && CellRange.HasRow(CurRow + RowCount))
									Remove = false;

								if (Remove)
									SourceRow.Delete(j);
							}
						}
						if (DestRow != null)
						{
							TBaseRowColRecord[] rs = new TBaseRowColRecord[DestRow.Count];
							int SavedCount = 0;
							for (int j = DestRow.Count - 1; j >= 0; j--)
							{
								if (CellRange.HasCol(DestRow[j].Col))
								{
									rs[SavedCount] = (TBaseRowColRecord)DestRow[j];
									rs[SavedCount].Col = rs[SavedCount].Col + NewCol - CellRange.Left;
									SavedCount++;
									DestRow.DeleteAndNotDestroy(j);
								}
							}
							for (int i2 = 0; i2 < SavedCount; i2++)
							{
								int SourcePlace = -1;
								if (SourceRow.Find(rs[i2].Col, ref SourcePlace))
								{
									SourceRow[SourcePlace].Destroy();
									SourceRow[SourcePlace] = rs[i2];
								}
								else
								{
									SourceRow.Insert(SourcePlace, rs[i2]);
								}
							} 
						}
					}
					CurRow += Add;
				}
			}
			ArrangeMoveRange(CellRange, NewRow, NewCol, SheetInfo);
		}

		internal virtual void ArrangeMoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
		}
		
		internal virtual void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
			if (SheetInfo.InsSheet < 0 || SheetInfo.SourceFormulaSheet != SheetInfo.InsSheet) return;

			if (aColCount != 0)
			{
				int MaxRow = Math.Min(Count - 1, CellRange.Bottom);
				for (int i = CellRange.Top; i <= MaxRow; i++)
				{
					this[i].ArrangeInsertRangeCols(i, CellRange, aColCount, SheetInfo);
				}
			}
		}	
	}
}
