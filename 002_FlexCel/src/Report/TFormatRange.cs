/*
 * Applies a format looked up by name to a rectangle of the workbook once the report supplies
 * offsets. TFormatRange gets its bounds from the inherited GetBounds and orders them, then
 * evaluates XFDef into a string key for FormatList. TFormatRangeList stores clones of added
 * ranges. SetCurrentCell pins every entry added since its previous call to one cell, so a range
 * can later be applied there through ApplyFormat.
 */
using System;
using FlexCel.Core;

#pragma warning disable 1591

namespace FlexCel.Report
{
	internal class TFormatRange: TRangeWaitingRange, IDisposable
	{
		private TFormatList FormatList;
		private TOneCellValue XFDef;


		internal TFormatRange(TFormatList aFormatList, TOneCellValue aRange, TOneCellValue aXFDef): base(aRange, TBandType.Static)
		{
			FormatList = aFormatList;
			XFDef = aXFDef;
		}

		internal override void Execute(ExcelFile Workbook, TWaitingCoords Coords)
		{
			int t;
			int l;
			int b;
			int r;

			GetBounds(Coords, out t, out l, out b, out r);

			int st, sl, sb, sr;

			// Bounds may arrive reversed; t=8 and b=3 give st=3 and sb=8, so SetCellFormat always
			// receives top-left before bottom-right.
			st = Math.Min(t, b);
			sb = Math.Max(t, b);

			sl = Math.Min(l, r);
			sr = Math.Max(l, r);

			TValueAndXF fmt = new TValueAndXF();
			fmt.Workbook = Workbook;
			// XFDef is evaluated with zero offsets, and its value, converted to string, is the key
			// into FormatList.
			XFDef.Evaluate(0, 0, 0, 0, fmt);

			TConfigFormat cfmt = FormatList.GetValue(FlxConvert.ToString(fmt.Value));

			// With no ApplyFmt the stored XF index is set as is; otherwise its format is passed
			// together with ApplyFmt and ExteriorBorders.
			if (cfmt.ApplyFmt == null)
				Workbook.SetCellFormat(st, sl, sb, sr, cfmt.XF);
			else
				Workbook.SetCellFormat(st, sl, sb, sr, Workbook.GetFormat(cfmt.XF), cfmt.ApplyFmt, cfmt.ExteriorBorders);
		}

		internal TFormatRange ShallowClone()
		{
			// MemberwiseClone copies references, so the clone shares XFDef, FormatList and Range
			// with the original.
			return (TFormatRange)this.MemberwiseClone();
		}

		internal void SetCell(int aRow, int aCol)
		{
			// Collapses the bounds to one cell, but GetBounds still recalculates them from Range
			// when Range is non-null.
			this.FTop = aRow;
			this.Bottom = aRow;
			this.FLeft = aCol;
			this.Right = aCol;
		}

		internal void ApplyFormat(ExcelFile Workbook, int RowOfs, int ColOfs)
		{
			this.Execute(Workbook, new TWaitingCoords(RowOfs, ColOfs, 0, 0, 0, 0));
		}


		#region IDispose
		public override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (XFDef != null) XFDef.Dispose();
			}
			base.Dispose (Disposing);
		}
		#endregion

	}

	internal class TFormatRangeList: System.Collections.IEnumerable
	{
		private System.Collections.ArrayList FList;
		/// <summary>
		/// Index of the first entry not yet bound to a cell by SetCurrentCell.
		/// </summary>
		private int LastCellSet;
		

		internal TFormatRangeList()
		{
			FList = new System.Collections.ArrayList();
			LastCellSet = 0;
		}

		internal int Add(TFormatRange fr)
		{
			// A clone is stored, so later SetCell calls change the list's copy and not the
			// caller's instance.
			return FList.Add(fr.ShallowClone());
		}
		

		internal void SetCurrentCell(int Row, int Col)
		{
			int Count = FList.Count;
			// After three adds, SetCurrentCell(5,2) sets entries 0 to 2; after two more adds,
			// SetCurrentCell(6,1) sets only entries 3 and 4.
			for (int i = LastCellSet; i < Count; i++) ((TFormatRange)FList[i]).SetCell(Row, Col);
			LastCellSet = Count;
		}

		#region IEnumerator
		public System.Collections.IEnumerator GetEnumerator()
		{
			return FList.GetEnumerator();
		}
		#endregion

	}	
}
