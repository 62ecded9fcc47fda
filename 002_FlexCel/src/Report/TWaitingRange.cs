/*
 * Each TWaitingRange holds a band type and an anchor cell and does its work in Execute, with
 * offsets passed in a TWaitingCoords. TIncludeWaitingRange runs an included report and copies one
 * of its named ranges into the workbook. TRangeWaitingRange resolves a named range or cell
 * reference into bounds and moves each relative end by the given offsets. TDeleteRangeWaitingRange
 * deletes the resolved range, shifting cells as InsertMode dictates. TWaitingRangeList is a plain
 * indexed container.
 */
using System;
using FlexCel.Core;

#pragma warning disable 1591

namespace FlexCel.Report
{
	internal abstract class TWaitingRange
		#region Interface
		: ITopLeft

		#endregion
	{
		internal TBandType BandType;
		protected int FTop;
		protected int FLeft;

		internal abstract void Execute(ExcelFile Workbook, TWaitingCoords Coords);

		internal TWaitingRange(TBandType aBandType, int aTop, int aLeft)
		{
			BandType = aBandType;
			FTop = aTop;
			FLeft = aLeft;
		}


		/// <summary>
		/// Any band type not listed, including Static, maps to ShiftRowDown.
		/// </summary>
		internal TFlxInsertMode InsertMode
		{
			get
			{
				switch (this.BandType)
				{
					case TBandType.ColFull:
						return TFlxInsertMode.ShiftColRight;
					case TBandType.RowRange:
						return TFlxInsertMode.ShiftRangeDown;
					case TBandType.ColRange:
						return TFlxInsertMode.ShiftRangeRight;
					case TBandType.FixedCol:
						return TFlxInsertMode.NoneRight;
					case TBandType.FixedRow:
						return TFlxInsertMode.NoneDown;
					default:
						return TFlxInsertMode.ShiftRowDown;
				}
			}
		}
		#region Interface
		public int Top
		{
			get
			{
				return FTop;
			}
		}

		public int Left
		{
			get
			{
				return FLeft;
			}
		}
		#endregion
	}

	internal class TIncludeWaitingRange: TWaitingRange
	{
		private TInclude FInclude;
		private bool CopyColFormats;
		private bool CopyRowFormats;

		internal TIncludeWaitingRange(TInclude aInclude, int aRow, int aCol, bool aCopyRowFormats, bool aCopyColFormats): base(aInclude.BandType, aRow, aCol)
		{
			FInclude = aInclude;
			CopyRowFormats = aCopyRowFormats;
			CopyColFormats = aCopyColFormats;
		}

		internal override void Execute(ExcelFile Workbook, TWaitingCoords Coords)
		{
			ExcelFile IncludedReport = FInclude.Run();

			TXlsNamedRange range = IncludedReport.GetNamedRange(FInclude.RangeName, IncludedReport.ActiveSheet);
			TXlsCellRange range2;

			// Space the size of range2, one column narrower than the named range, is inserted
			// first without content. The full range is then copied without further shifting, so it
			// also covers the column at the anchor. A single-column range inserts nothing.
			if (this.InsertMode == TFlxInsertMode.ShiftColRight || this.InsertMode == TFlxInsertMode.ShiftRangeRight)
			{
				range2 = new TXlsCellRange(range.Top, range.Left, range.Bottom, range.Right - 1);

				if (range.Left <= range.Right && range.Left < range.Right)
					Workbook.InsertAndCopyRange(range2, this.Top + Coords.RowOfs, this.Left + Coords.ColOfs, 1, this.InsertMode, TRangeCopyMode.None);

				CopyRowAndColFormat(Workbook, Coords, IncludedReport, range2);
				if (range.Left <= range.Right)
					Workbook.InsertAndCopyRange(range, this.Top + Coords.RowOfs, this.Left + Coords.ColOfs, 
						1, TFlxInsertMode.NoneRight, TRangeCopyMode.All, IncludedReport, IncludedReport.ActiveSheet);
			}
			else
			{
				// Same steps as the column case, with range2 one row shorter than the named range.
				range2 = new TXlsCellRange(range.Top, range.Left, range.Bottom - 1, range.Right);

				if (range.Top <= range.Bottom && range.Top < range.Bottom)
					Workbook.InsertAndCopyRange(range2, this.Top + Coords.RowOfs, this.Left + Coords.ColOfs, 1, this.InsertMode, TRangeCopyMode.None);

				CopyRowAndColFormat(Workbook, Coords, IncludedReport, range2);
				if (range.Top <= range.Bottom)
					Workbook.InsertAndCopyRange(range, this.Top + Coords.RowOfs, this.Left + Coords.ColOfs, 
						1, TFlxInsertMode.NoneDown, TRangeCopyMode.All, IncludedReport, IncludedReport.ActiveSheet);
			}
		}

		private void CopyRowAndColFormat(ExcelFile Workbook, TWaitingCoords Coords, ExcelFile IncludedReport, TXlsCellRange range2)
		{
			// Column widths, options and formats are copied when CopyColFormats is set, or for
			// whole-column inserts when the condition on range2's rows holds.
			if (CopyColFormats || (this.InsertMode == TFlxInsertMode.ShiftColRight &&
				(range2.Top > 1 || range2.Bottom < FlxConsts.Max_Rows + 1)))
			{
				for (int i = range2.Left; i <= range2.Right; i++)
					if (!IncludedReport.IsNotFormattedCol(i))
					{
						// With range2.Left=3, i=5, Left=2 and ColOfs=10, column 5 lands on
						// 5-3+2+10=14.
						int newcol = i - range2.Left + Left + Coords.ColOfs;
						Workbook.SetColWidth(newcol, IncludedReport.GetColWidth(i));
						Workbook.SetColOptions(newcol, IncludedReport.GetColOptions(i));
						TFlxFormat fmt = IncludedReport.GetFormat(IncludedReport.GetColFormat(i));
						Workbook.SetColFormat(newcol, Workbook.AddFormat(fmt));
						// The keep-together link to the next column is set only when that column
						// is within Max_Columns.
						if (newcol + 1 <= FlxConsts.Max_Columns) Workbook.KeepColsTogether(newcol, newcol + 1, IncludedReport.GetKeepColsTogether(i), true);
					}
			}

			if (this.CopyRowFormats || (this.InsertMode == TFlxInsertMode.ShiftRowDown &&
				(range2.Left > 1 || range2.Right < FlxConsts.Max_Columns + 1)))
			{
				for (int j = range2.Top; j <= range2.Bottom; j++)
					if (!IncludedReport.IsEmptyRow(j))
					{
						// Row mapping works like the column one; rows that IsEmptyRow reports are
						// skipped.
						int newrow = j - range2.Top + Top + Coords.RowOfs;
						Workbook.SetRowHeight(newrow, IncludedReport.GetRowHeight(j));
						Workbook.SetRowOptions(newrow, IncludedReport.GetRowOptions(j));
						TFlxFormat fmt = IncludedReport.GetFormat(IncludedReport.GetRowFormat(j));
						Workbook.SetRowFormat(newrow, Workbook.AddFormat(fmt));
						if (newrow + 1 <= FlxConsts.Max_Rows) Workbook.KeepRowsTogether(newrow, newrow + 1, IncludedReport.GetKeepRowsTogether(j), true);

					}
			}
		}
	}

	internal abstract class TRangeWaitingRange: TWaitingRange, IDisposable
	{
		protected TOneCellValue Range;
		protected int Bottom;
		protected int Right;
		protected int Sheet1;
		protected int Sheet2;
		protected bool RowAbs1;
		protected bool ColAbs1;
		protected bool RowAbs2;
		protected bool ColAbs2;

		/// <summary>
		/// A single constant token is resolved once here; any other expression is kept in Range and
		/// resolved again on every GetBounds. A null aRange leaves all bounds at 0.
		/// </summary>
		internal TRangeWaitingRange(TOneCellValue aRange, TBandType aBandType): base(aBandType, 0, 0)
		{
			if (aRange != null)
			{
				if (aRange.Count == 1 && aRange[0].ValueType == TValueType.Const)
				{
					CalcBounds(aRange);
				}
				else
				{
					Range = aRange;
				}
			}

		}

		protected void CalcBounds(TOneCellValue aRange)
		{
			TValueAndXF fmt = new TValueAndXF();
			fmt.Workbook = aRange.Workbook;
			aRange.Evaluate(0, 0, 0, 0, fmt);
		
			// A named range is looked up with the active sheet first, then with 0. A match wins
			// over reading the text as an address, and its bounds are treated as relative.
			TXlsNamedRange range = fmt.Workbook.GetNamedRange(FlxConvert.ToString(fmt.Value), -1, fmt.Workbook.ActiveSheet);
			if (range == null) range = fmt.Workbook.GetNamedRange(FlxConvert.ToString(fmt.Value), -1, 0);
			if (range != null)
			{
				FTop = range.Top;
				FLeft = range.Left;
				Bottom = range.Bottom;
				Right = range.Right;
				Sheet1 = range.SheetIndex;
				Sheet2 = range.SheetIndex;
				RowAbs1 = false;
				ColAbs1 = false;
				RowAbs2 = false;
				ColAbs2 = false;
			}
			else
			{
				string ref1 = FlxConvert.ToString(fmt.Value);

				// Otherwise the text is split on the range separator, e.g. "A1:C3" into two
				// addresses. With one address, bottom-right reuses it, giving a one-cell range;
				// more than two parts throws.
				string[] refs =ref1.Split( TFormulaMessages.TokenChar(TFormulaToken.fmRangeSep));
       
				if (refs == null || (refs.Length != 2 && refs.Length!=1)) FlxMessages.ThrowException(FlxErr.ErrInvalidCellRange, FlxConvert.ToString(fmt.Value));
				TCellAddress address = new TCellAddress(refs[0]);

				// Sheet1 is -1 when the first address names no sheet.
				if (address.Sheet == null || address.Sheet.Length == 0) Sheet1 = -1;
				else Sheet1 = aRange.Workbook.GetSheetIndex(address.Sheet);
				FTop = address.Row;
				FLeft = address.Col;
				this.RowAbs1 = address.RowAbsolute;
				this.ColAbs1 = address.ColAbsolute;

				if(refs.Length >1) address = new TCellAddress(refs[1]);
				// A second address without a sheet takes Sheet1.
				if (address.Sheet == null || address.Sheet.Length == 0) Sheet2 = Sheet1;
				else Sheet2 = aRange.Workbook.GetSheetIndex(address.Sheet);

				Bottom = address.Row;
				Right = address.Col;
				this.RowAbs2 = address.RowAbsolute;
				this.ColAbs2 = address.ColAbsolute;
			}
		}

		protected void GetBounds(TWaitingCoords Coords, out int t, out int l, out int b, out int r)
		{
			// Recalculating here lets a non-constant expression give different bounds on each
			// call.
			if (Range != null) CalcBounds(Range);
			t = Top;
			if (!this.RowAbs1)
			{
				t = t + Coords.RowOfs;
				// With Top=5 relative and RowOfs=10, t becomes 15; if LastRangeRow is 12,
				// InsRowOfs is added as well. Absolute ends keep their value.
				if (t > Coords.LastRangeRow) t = t + Coords.InsRowOfs;
			}
			b = Bottom;
			if (!this.RowAbs2)
			{
				b = b + Coords.RowOfs;

				if (b > Coords.LastRangeRow) b = b + Coords.InsRowOfs;
			}

			l = Left;
			if (!this.ColAbs1)
			{
				l = l + Coords.ColOfs;

				if (l > Coords.LastRangeCol) l = l + Coords.InsColOfs;
			}
			r = Right;
			if (!this.ColAbs2)
			{
				r = r + Coords.ColOfs;
				if (r > Coords.LastRangeCol) r = r + Coords.InsColOfs;
			}
		}
		#region IDispose
		public virtual void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				// Range is disposed only on an explicit Dispose, not from a finalizer.
				if (Range != null) Range.Dispose();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}

	internal class TDeleteRangeWaitingRange: TRangeWaitingRange
	{
		internal TDeleteRangeWaitingRange(TOneCellValue aRange, TBandType aBandType): base(aRange, aBandType)
		{
		}

		internal override void Execute(ExcelFile Workbook, TWaitingCoords Coords)
		{
			int t;
			int l;
			int b;
			int r;

			GetBounds(Coords, out t, out l, out b, out r);

			// The sheet-qualified overload is used only when both sheet indexes are above 0;
			// otherwise the overload without sheets deletes the range.
			if (Sheet1 > 0 && Sheet2 > 0)
			{
				Workbook.DeleteRange(Sheet1, Sheet2, new TXlsCellRange(t, l, b, r), this.InsertMode);
			}
			else
			{
				Workbook.DeleteRange(new TXlsCellRange(t, l, b, r), this.InsertMode);
			}	
		}

	}

	internal class TWaitingRangeList
	{
		private System.Collections.ArrayList FList;

		internal TWaitingRangeList()
		{
			FList = new System.Collections.ArrayList();
		}

		internal int Add(TWaitingRange wr)
		{
			// Unlike TFormatRangeList, entries are stored as given without cloning.
			return FList.Add(wr);
		}

		internal int Count
		{
			get
			{
				return FList.Count;
			}
		} 

		internal TWaitingRange this[int index]
		{
			get
			{
				return (TWaitingRange)FList[index];
			}
		}

	}
}
