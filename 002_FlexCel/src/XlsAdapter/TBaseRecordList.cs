/*
 * Keeps ordered lists of workbook records and the running byte size they will take when written,
 * and writes them to an OLE2 stream or a pxl stream. The base list tracks the total size and a
 * sorted flag, and calls the hooks OnAdd, OnDelete and AddUnSorts, which subclasses override to
 * keep side structures in step. The column-ordered subclasses sort by Col and find cells with a
 * guessing search, and the cell list joins runs of adjacent cells into multi-records when saving.
 * The split saves share LastRecord: SaveFirstPart, SaveToRecord or their pxl forms must run before
 * SaveSecondPart or SaveSecondPxlPart, which resume where they stopped.
 */
using System;
using System.Collections;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{

	/// <summary>
	/// Null entries are allowed; they add nothing to the size and the loop-based saves skip them.
	/// </summary>
	internal class TBaseRecordList
	{
		/// <summary>
		/// Index of the first record not written by the last first-part save; the second-part saves
		/// start here.
		/// </summary>
		private int LastRecord;
		/// <summary>
		/// Sum of TotalSize of the non-null records, updated by every add, replace, delete and
		/// clear path and by AdaptSize.
		/// </summary>
		private long FTotalSize;
		/// <summary>
		/// False once the order may be broken; Find and the range saves sort lazily when they see
		/// it false.
		/// </summary>
		protected bool FSorted;
		protected ArrayList FList;
		protected Type ItemType;


		internal TBaseRecordList()
		{
			// An empty list counts as sorted.
			FSorted = true;
			FList = new ArrayList(); 
			ItemType = typeof(TBaseRecord);
		}

		internal int Add(TBaseRecord a)
		{
			int Result = FList.Add(a);
			if (a != null) FTotalSize +=a.TotalSize();
			// The record was just appended, so Count-1 is its index.
			OnAdd(a, Count-1);

			// Once cleared, the flag stays false until Sort; the base AddUnSorts returns true, so
			// any Add on a plain list marks it unsorted.
			if (FSorted && AddUnSorts(a)) FSorted = false;
				
			return Result;
		}

		internal void Insert(int index, TBaseRecord a)
		{
			// Insert leaves FSorted unchanged.
			FList.Insert(index, a);
		
			if (a!=null) FTotalSize += a.TotalSize();
			OnAdd(a, index);
		}

		protected void SetThis(TBaseRecord value, int index)
		{
			// The old record gets OnDelete before it is overwritten, so hooks see the removal
			// before the addition.
			if (FList[index]!=null) OnDelete((TBaseRecord)FList[index], index);
			// Size change is new minus old, worked out before the slot is replaced; for example
			// old 10 and new 14 bytes add 4 to the total.
			int DiffSize = 0;
			if (value!=null) DiffSize = value.TotalSize();
			if (FList[index]!=null) DiffSize -=((TBaseRecord)FList[index]).TotalSize();

			FList[index] = value;
			FTotalSize += DiffSize;

			// Any replacement marks the list unsorted, whatever the new value.
			FSorted = false;
			if (value!=null) OnAdd(value, index);
		}


		internal TBaseRecord this[int index]
		{
			get
			{
				return(TBaseRecord)FList[index];
			}
			set
			{ 
				SetThis(value, index);
			}
		}

		internal virtual void Delete(int Index)
		{
			// The size is taken off before removal; OnDelete is still called when the slot is
			// null.
			if (FList[Index] != null) AdaptSize(- this[Index].TotalSize());
			OnDelete((TBaseRecord)FList[Index], Index);
			FList.RemoveAt(Index);

		}

		internal virtual void OnAdd(TBaseRecord r, int index)
		{
		}

		internal virtual bool AddUnSorts(TBaseRecord r)
		{
			return true;
		}

		internal virtual void OnDelete(TBaseRecord r, int index)
		{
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
			// Each record gets OnDelete with its index before the list is emptied, so subclass
			// side structures are emptied too.
			for (int i = 0; i < Count; i++) 
				OnDelete((TBaseRecord)FList[i], i);

			FList.Clear();
			FTotalSize = 0;
		}

		internal virtual void Sort()
		{
			FList.Sort();
			FSorted = true;
		}

		internal bool Find(TBaseRecord aRecord, ref int Index)
		{
			if (!FSorted) Sort();

			// A null comparer makes BinarySearch use the records' own IComparable ordering, the
			// same one the base Sort uses.
			Index = FList.BinarySearch(0, FList.Count, aRecord, null);

			bool result = (Index >= 0);
			// On a miss the complement gives the insertion point; a return of -3 becomes index 2
			// with false.
			if (Index < 0) Index = ~Index;

			return result;
		}

		internal void AdaptSize(int Delta)
		{
			FTotalSize += Delta;
		}

		protected virtual TBaseRecord CloneRecord(TBaseRecord br, TSheetInfo SheetInfo)
		{
			return TBaseRecord.Clone(br, SheetInfo);
		}

		internal void CopyFrom(TBaseRecordList aBaseRecordList, TSheetInfo SheetInfo)
		{
			// Copying a list into itself would keep growing the list being read, so that case
			// raises an internal error.
			if (Object.ReferenceEquals(aBaseRecordList.FList, FList))
				XlsMessages.ThrowException(XlsErr.ErrInternal);

			if (aBaseRecordList == null) return;

			// Capacity is grown once for all the incoming records before they are appended.
			FList.Capacity += aBaseRecordList.Count;
			for (int i=0; i<aBaseRecordList.Count; i++)
			{
				TBaseRecord br = CloneRecord(aBaseRecordList[i], SheetInfo);

				FList.Add(br);
				OnAdd(br, i);
				if (br!=null) FTotalSize +=br.TotalSize();
			}
		}

		internal virtual long TotalSize
		{
			get
			{
				return FTotalSize;
			}
		}

		internal virtual void SaveToStream(TOle2File DataStream, int Row)
		{
			int lim = FList.Count;
			for (int i=0; i<lim; i++)
			{
				TBaseRecord r = (TBaseRecord)FList[i];
				if (r!=null) r.SaveToStream(DataStream, Row);
			}
		}

		internal virtual void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			int lim = FList.Count;
			for (int i=0; i<lim; i++)
			{
				TBaseRecord r = (TBaseRecord)FList[i];
				if (r!=null) r.SaveToPxl(PxlStream, Row, SaveData);
			}
		}

		/// <summary>
		/// Writes records from the start until a Before id is met, or until, after an After id has
		/// been written, a record whose id is not an After id appears. For ids A, X, After1,
		/// After1, Y it writes the first four and leaves LastRecord at 4.
		/// </summary>
		internal void SaveFirstPart(TOle2File DataStream, xlr After1, xlr After2, xlr After3, xlr Before1, xlr Before2)
		{
			int lim = FList.Count;
			bool DoSave = false;
			LastRecord = 0;
			while (LastRecord < lim)
			{
				TBaseRecord r = (TBaseRecord)FList[LastRecord];
				TxBaseRecord xr = r as TxBaseRecord;
				if (DoSave &&
					xr != null &&
					xr.Id != (int)After1 && 
					xr.Id != (int)After2 && 
					xr.Id != (int)After3) break;

				if (xr != null)
				{
					// Records that are not TxBaseRecord never stop the loop and are written as
					// they come.
					if (xr.Id == (int)Before1 || xr.Id == (int)Before2) break; //For kind of sorted lists.
				}

				if (r!=null) r.SaveToStream(DataStream, 0);

				if (xr != null && 
					(xr.Id == (int)After1 || xr.Id == (int)After2 || xr.Id == (int)After3))
					DoSave = true;
				LastRecord++;
			}
		}

		/// <summary>
		/// Writes up to and including the first record whose id is aRecord and leaves LastRecord
		/// just past it; without a match it writes all and LastRecord equals Count.
		/// </summary>
		internal void SaveToRecord(TOle2File DataStream, xlr aRecord)
		{
			int lim = FList.Count;
			LastRecord = 0;
			while (LastRecord < lim)
			{
				TBaseRecord r = (TBaseRecord)FList[LastRecord];
				r.SaveToStream(DataStream, 0);
				TxBaseRecord xr = r as TxBaseRecord;
				if (xr != null && xr.Id == (int)aRecord) 
				{
					LastRecord++;
					break;
				}
				LastRecord++;
			}
		}


		/// <summary>
		/// Same stopping rules as SaveFirstPart, but writes the pxl form.
		/// </summary>
		internal void SaveFirstPxlPart(TPxlStream PxlStream, TPxlSaveData SaveData, xlr After1, xlr After2, xlr After3, xlr Before1, xlr Before2)
		{
			int lim = FList.Count;
			bool DoSave = false;
			LastRecord = 0;
			while (LastRecord < lim)
			{
				TBaseRecord r = (TBaseRecord)FList[LastRecord];
				TxBaseRecord xr = r as TxBaseRecord;
				if (DoSave &&
					xr != null &&
					xr.Id != (int)After1 && 
					xr.Id != (int)After2 && 
					xr.Id != (int)After3) break;

				if (xr != null)
				{
					if (xr.Id == (int)Before1 || xr.Id == (int)Before2) break; //For kind of sorted lists.
				}

				if (r!=null) r.SaveToPxl(PxlStream, 0, SaveData);
				if (xr != null && 
					(xr.Id == (int)After1 || xr.Id == (int)After2 || xr.Id == (int)After3))
					DoSave = true;
				LastRecord++;
			}
		}

		/// <summary>
		/// Pxl counterpart of SaveToRecord, with the same LastRecord result.
		/// </summary>
		internal void SavePxlToRecord(TPxlStream PxlStream, TPxlSaveData SaveData, xlr aRecord)
		{
			int lim = FList.Count;
			LastRecord = 0;
			while (LastRecord < lim)
			{
				TBaseRecord r = (TBaseRecord)FList[LastRecord];
				r.SaveToPxl(PxlStream, 0, SaveData);
				TxBaseRecord xr = r as TxBaseRecord;
				if (xr != null && xr.Id == (int)aRecord) 
				{
					LastRecord++;
					break;
				}
				LastRecord++;
			}
		}

		/// <summary>
		/// Writes the rest after a first-part save; if no first-part save ever ran, LastRecord is 0
		/// and every record is written.
		/// </summary>
		internal void SaveSecondPart(TOle2File DataStream)
		{
			int lim = FList.Count;
			for (int i = LastRecord; i < lim; i++)
			{
				TBaseRecord r = (TBaseRecord)FList[i];
				if (r!=null) r.SaveToStream(DataStream, 0);
			}
		}

		internal void SaveSecondPxlPart(TPxlStream PxlStream, TPxlSaveData SaveData)
		{
			int lim = FList.Count;
			for (int i = LastRecord; i < lim; i++)
			{
				TBaseRecord r = (TBaseRecord)FList[i];
				if (r!=null) r.SaveToPxl(PxlStream, 0, SaveData);
			}
		}
	}

	/// <summary>
	/// Orders row/column records by Col only.
	/// </summary>
	internal class ColumnComparer: IComparer
	{
		public int Compare(Object x, Object y)
		{
			return ((TBaseRowColRecord)x).Col.CompareTo(((TBaseRowColRecord)y).Col);
		}
	}
	/// <summary>
	/// Records ordered by column, sorted with ColumnComparer instead of the records' own ordering.
	/// </summary>
	internal class TBaseRowColRecordList: TBaseRecordList
	{
		protected static readonly ColumnComparer ColumnComparerMethod = new ColumnComparer();

		internal TBaseRowColRecordList()
		{
			ItemType = typeof(TBaseRowColRecord);
		}

		internal new TBaseRowColRecord this[int index]
		{
			get { return (TBaseRowColRecord)FList[index]; }
			set{ SetThis(value, index); }
		}

		/// <summary>
		/// Unlike DeleteAndNotDestroy, calls Destroy on the record before removing it.
		/// </summary>
		internal override void Delete(int index)
		{
			TBaseRowColRecord br = this[index];
			if (br != null)
			{
				AdaptSize(- br.TotalSize());
				br.Destroy();
			}
			OnDelete(br, index);
			FList.RemoveAt(index);
		}

		/// <summary>
		/// Removes the record and adjusts the size and hooks, but leaves the record itself intact.
		/// </summary>
		internal void DeleteAndNotDestroy(int index)
		{
			TBaseRowColRecord br = this[index];
			if (br != null) AdaptSize(- br.TotalSize());
			OnDelete(br, index);
			FList.RemoveAt(index);
		}

		internal void Destroy()
		{
			//It is needed when there are formula's to destroy.
			for (int i = 0; i < Count; i++)
			{
				TBaseRowColRecord br	= this[i];
				if (br != null) br.Destroy();
			}
		}

		internal void ClearAndNotDestroy()
		{
			base.Clear();
		}

		/// <summary>
		/// Destroys every record first; base Clear then calls OnDelete for each and resets the
		/// size.
		/// </summary>
		public override void Clear()
		{
			Destroy();

			base.Clear();
		}

		internal override void Sort()
		{
			FList.Sort(ColumnComparerMethod);
			FSorted = true;
		}

		internal void SortOptional()
		{
			if (!FSorted) Sort();
		}

		/// <summary>
		/// Searches a Col-sorted list by starting at index aCol and moving by the column
		/// difference, narrowing Low and High each step. For cols 0, 2, 5, 9 and aCol 5: start 3
		/// (col 9), then 0 (col 0), then 2 (col 5), found. On a miss Guess ends equal to Low, the
		/// insertion point; on an empty list it is 0.
		/// </summary>
		internal bool GuessSearch(int aCol, ref int Guess)
		{
			int Low = 0;
			Guess = aCol;
			int High = Count - 1;

			while(true)
			{
				if (Guess > High) Guess = High;
				if (Guess < Low) Guess = Low;

				// Low above High means the range is empty; the clamps just above have already
				// moved Guess to Low.
				if (Low > High) return false;

				int tempCol = ((TBaseRowColRecord)FList[Guess]).Col;

				if (tempCol == aCol) return true;

				if (tempCol > aCol)
				{
					High = Guess - 1;
					Guess +=(aCol - tempCol);
				}
				else
				{
					Low = Guess + 1;
					Guess +=(aCol - tempCol);
				}
			}
		}

		internal bool Find(int aCol, ref int Index)
		{
			// GuessSearch needs the list sorted by column.
			if (!FSorted) Sort();

			return GuessSearch(aCol, ref Index);
		}

		internal void ArrangeCopyRange(int Row, int RowOffset, int ColOffset, TSheetInfo SheetInfo)
		{
			int lim = Count;
			for (int i = 0; i < lim; i++)
			{
				TBaseRowColRecord br = this[i];
	
				if (br != null) br.ArrangeCopyRange(Row, RowOffset, ColOffset, SheetInfo);
			}
		}

		/// <summary>
		/// Walks backward from the highest column and stops at the first record left of
		/// CellRange.Left, so the list must already be sorted; formula records are skipped.
		/// </summary>
		internal void ArrangeInsertRangeCols(int Row, TXlsCellRange CellRange, int aColCount, TSheetInfo SheetInfo)
		{
			int FirstRow = CellRange.Left;
			for (int i = Count - 1; i >=0; i--)
			{
				TBaseRowColRecord br = this[i];

				if (br.Col < FirstRow) return;

				if (br != null && !(br is TFormulaRecord)) br.ArrangeInsertRange(Row, CellRange, 0, aColCount, SheetInfo);
			}
		}

		internal virtual void SaveRangeToStream(TOle2File DataStream, int Row, TXlsCellRange CellRange)
		{
			// Writes only when Row lies within the range's rows, and then only the records whose
			// column is in the range.
			if (!FSorted) Sort();

			if (Row < CellRange.Top || Row > CellRange.Bottom) return;

			int lim = Count;
			for (int i=0; i<lim; i++)
			{
				TBaseRowColRecord r = this[i];
				if (r!=null) 
				{
					int r1 = r.Col;
					if (r1 >= CellRange.Left && r1 <= CellRange.Right) r.SaveToStream(DataStream, Row);
				}
			}
		}

		/// <summary>
		/// Sums sizes of records with columns in the range; rows are not checked.
		/// </summary>
		internal virtual long TotalRangeSize(TXlsCellRange CellRange)
		{
			long aTotalSize = 0;
			int lim = Count;
			for (int i=0; i<lim; i++)
			{
				TBaseRowColRecord r = this[i];
				if (r!=null) 
				{
					int r1 = r.Col;
					if (r1 >= CellRange.Left && r1 <= CellRange.Right) 
						aTotalSize +=r.TotalSize();
				}
			}
		
			return aTotalSize;
		}
	}

	/// <summary>
	/// Holds one referenced flag and one offset per name, both sized by the count given to the
	/// constructor.
	/// </summary>
	internal class TDeletedRanges
	{
		private bool[] Refs;
		private int[] Offs;
		internal TReferences References;
		internal TNameRecordList Names;
		internal int Length;
		internal bool Update;
		
		internal TDeletedRanges(int NameCount, TReferences aReferences, TNameRecordList aNames)
		{
			Refs = new bool[NameCount];
			Offs = new int[NameCount];
			Length = NameCount;
			References = aReferences;
			Names = aNames;
			Update = false;
		}

		internal bool Referenced(int i)
		{
			return Refs[i];
		}

		internal void Reference(int i)
		{
			Refs[i] = true;
		}

		/// <summary>
		/// True when the last offset is nonzero; with no names it is false.
		/// </summary>
		internal bool NeedsUpdate
		{
			get		
			{
				if (Length <= 0) return false;
				
				int i = Length - 1;
				if (i < 0) return false;

				return (Offs[i]!=0);
			}
		}

		internal int Offset(int n)
		{
			return Offs[n];
		}

		internal int Count
		{
			get
			{
				return Length;
			}
		}

	}

	internal class TMiscRecordList: TBaseRecordList
	{
		/// <summary>
		/// Replaces each record in this list with the source record of the same Id. Hashtable.Add
		/// throws on a repeated key, so the source must not hold two records with one Id. Each
		/// source record is used once, so only the highest-index target with that Id is replaced,
		/// and unmatched source records are not added.
		/// </summary>
		internal void MergeFromMisc(TMiscRecordList Source)
		{
			Hashtable h = new Hashtable();
			//put all the ones from the source into the hash.
			for (int i = Source.Count - 1; i >=0; i--)
			{
				TxBaseRecord r = Source[i] as TxBaseRecord;
				if (r != null) h.Add(r.Id, r);
			}
			//Then change all the ones in the target with those of the source.
			for (int i = Count - 1; i >=0; i--)
			{
				TxBaseRecord r = this[i] as TxBaseRecord;
				if (r != null)
				{
					TxBaseRecord smr = h[r.Id] as TxBaseRecord;
					if (smr != null) 
					{
						// Going through the indexer updates the total size and marks the list
						// unsorted.
						this[i] = smr;
						h.Remove(r.Id);
					}
				}
			}
		}
	}

	internal class TBoundSheetRecordList: TBaseRecordList
	{
		internal TBoundSheetRecordList()
		{
			ItemType = typeof(TBoundSheetRecord);
		}

		internal new TBoundSheetRecord this[int index]
		{
			get { return (TBoundSheetRecord)FList[index]; }
			set { SetThis(value, index); }
		}

		internal String GetSheetName(int index)
		{
			return this[index].SheetName;
		}

		/// <summary>
		/// A new name can change the record's length, so the size difference is applied to the list
		/// total.
		/// </summary>
		internal void SetSheetName(int index, string Value)
		{
			int OldSize = this[index].TotalSize();
			this[index].SheetName = Value;
			AdaptSize(this[index].TotalSize() - OldSize);
		}

		internal TXlsSheetVisible GetSheetVisible(int index)
		{
			// Low two bits: 1 is hidden, 2 is very hidden, 0 and 3 read as visible.
			switch(this[index].OptionFlags & 3)
			{
				case 1 : return TXlsSheetVisible.Hidden;
				case 2 : return TXlsSheetVisible.VeryHidden;
				default : return TXlsSheetVisible.Visible;
			}
		}

		internal void SetSheetVisible(int index, TXlsSheetVisible Value)
		{
			byte opt = this[index].OptionFlags1;
			// Clears the two visibility bits and keeps the rest; Visible leaves them at 0.
			opt &= 0xFC;
			
			switch((TXlsSheetVisible)Value)
			{
				case TXlsSheetVisible.Hidden: opt |= 1; break;
				case TXlsSheetVisible.VeryHidden: opt |= 2; break;
			}

			this[index].OptionFlags1 = opt;
		}
	}

	/// <summary>
	/// Cell records whose formula records are mirrored into a shared formula cache through OnAdd
	/// and OnDelete.
	/// </summary>
	internal class TCellRecordList: TBaseRowColRecordList
	{
		private TFormulaCache FormulaCache;
	
		internal TCellRecordList(TFormulaCache aFormulaCache)
		{
			ItemType = typeof(TCellRecord);
			FormulaCache = aFormulaCache;

		}

		internal new TCellRecord this[int index]
		{
			get { return (TCellRecord)FList[index]; }
			set { SetThis(value, index); }
		}

		internal override void OnAdd(TBaseRecord r, int index)
		{
			base.OnAdd(r, index);
			TFormulaRecord f = r as TFormulaRecord;
			if (f != null) FormulaCache.Add(f);
		}
		/// <summary>
		/// Runs after the append, so FList[Count-2] is the previous last record; adding col 3 after
		/// col 4 marks the list unsorted, an equal column does not, and a null always does.
		/// </summary>
		internal override bool AddUnSorts(TBaseRecord r)
		{
			int Count = FList.Count;
			return ((r == null) || (Count > 1 && ((TCellRecord)r).Col < ((TCellRecord)FList[Count-2]).Col));
		}
		internal override void OnDelete(TBaseRecord r, int index)
		{
			base.OnDelete(r, index);
			TFormulaRecord f = r as TFormulaRecord;
			if (f != null) FormulaCache.Delete(f);
		}

		/// <summary>
		/// Moves a one-record lookahead: it takes the old NextRec, i advances, and NextRec becomes
		/// the record at the new i, or null past the end.
		/// </summary>
		private void GoNext(ref int i, int aCount, ref TCellRecord it, ref TCellRecord NextRec)
		{
			it = NextRec; 
			i++; 
			if (i < aCount) NextRec = this[i];
			else NextRec = null;
		}
		/// <summary>
		/// With a null DataStream it only measures; otherwise it writes and measures. A run of
		/// cells that CanJoinNext becomes one multi-record: a dry pass on copies of the cursors
		/// sums TotalSizeFirst, TotalSizeMid for each middle and TotalSizeLast, so SaveFirstMul can
		/// write the size before the parts.
		/// </summary>
		private int SaveAndCalcRange(TOle2File DataStream, int Row, TXlsCellRange CellRange)
		{
			if (!FSorted) Sort();

			int aTotalSize =0;
			if (Row < CellRange.Top || Row > CellRange.Bottom) return aTotalSize;

			int lim = Count;
			if (lim <= 0) return aTotalSize;

			TCellRecord NextRec = this[0];
			TCellRecord it = null;
			// i advances only through GoNext; afterwards it is the index of NextRec, and it holds
			// the record at i-1.
			for (int i=0; i<lim;)
			{
				GoNext(ref i, lim, ref it, ref NextRec);

				if (it == null) continue;
				int it1 = it.Col;
				if (it1 < CellRange.Left || it1 > CellRange.Right) continue;
				if (it.CanJoinNext(NextRec, CellRange.Right))
				{
					int i1 = i;
					TCellRecord it1a = it;
					TCellRecord NextRec1 = NextRec;
				
					int MulBlankSize = it1a.TotalSizeFirst();
	
					GoNext(ref i1, lim, ref it1a, ref NextRec1);
					while (it1a.CanJoinNext(NextRec1, CellRange.Right))
					{
						MulBlankSize += it1a.TotalSizeMid(); 
						GoNext(ref i1, lim, ref it1a, ref NextRec1);
					}
					MulBlankSize += it1a.TotalSizeLast();
					aTotalSize +=MulBlankSize;
					if (DataStream!=null)
					{
						it.SaveFirstMul(DataStream, Row, MulBlankSize);
						GoNext(ref i, lim, ref it, ref NextRec);

						while (it.CanJoinNext(NextRec, CellRange.Right)) 
						{
							it.SaveMidMul(DataStream);
							GoNext(ref i, lim, ref it, ref NextRec);
						}
						it.SaveLastMul(DataStream);
					}
					else
					{
						// When only measuring, the cursors jump to where the dry pass ended,
						// skipping the joined run.
						it = it1a;
						i = i1;
						NextRec = NextRec1;
					}
				}
				else
				{
					if (DataStream != null) it.SaveToStream(DataStream, Row);
					aTotalSize +=it.TotalSize();
				}
			}

			return aTotalSize;
		}

		internal override void SaveRangeToStream(TOle2File DataStream, int Row, TXlsCellRange CellRange)
		{				
			SaveAndCalcRange(DataStream, Row, CellRange);
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			//We don't want to optimize it in pxl since it reorders the cells
			base.SaveToPxl(PxlStream, Row, SaveData);
		}

		internal override long TotalRangeSize(TXlsCellRange CellRange)
		{
			// Row is set to the range's top so the row check passes.
			return SaveAndCalcRange(null, CellRange.Top, CellRange);
		}

		internal override void SaveToStream(TOle2File DataStream, int Row)
		{
			// The range spans all rows and columns, so every non-null cell is written, joined
			// where possible.
			SaveRangeToStream(DataStream, Row, new TXlsCellRange(0,0,FlxConsts.Max_Rows, FlxConsts.Max_Columns));
		}

		internal override long TotalSize
		{
			get
			{
				// Recomputed with the same joining as SaveToStream, so the result matches the
				// bytes actually written rather than FTotalSize.
				return TotalRangeSize(new TXlsCellRange(0,0,FlxConsts.Max_Rows, FlxConsts.Max_Columns));
			}
		}
	}
}
