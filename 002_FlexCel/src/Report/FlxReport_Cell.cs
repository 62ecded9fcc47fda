/*
 * Evaluates a parsed template cell, held as an ordered list of sections, into one value. Evaluate
 * runs each section in turn against the same TValueAndXF and joins the non-null results into one
 * string. It keeps each piece's font runs shifted past the text already gathered, so the result
 * can become a rich string. Row and column formats are found by evaluating XFDefRow or XFDefCol
 * and using that text as a key in the matching format list. Disposing a cell disposes its sections
 * and both format-definition cells, and a row disposes its cells and comments.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace FlexCel.Report
{
	public class TOneCellValue: IDisposable
	{
		private ArrayList fList;
		internal int XF;
		internal TFormatList FormatListRow;
		internal TFormatList FormatListCol;
		internal TOneCellValue XFDefRow;
		internal TOneCellValue XFDefCol;
		internal int Col;
		internal ExcelFile Workbook;
		internal bool IsPreprocess;

		internal TOneCellValue(ExcelFile aWorkbook)
		{
			fList = new ArrayList();
			Workbook = aWorkbook;
			IsPreprocess = false;
		}

		internal void Add(TOneSectionValue value)
		{
			fList.Add(value);
		}

		internal TOneSectionValue this[int index]
		{
			get
			{
				return (TOneSectionValue)fList[index];
			}
			set
			{
				fList[index] = value;
			}
		}


		internal int Count
		{
			get
			{
				return fList.Count;
			}
		}

		/// <summary>
		/// Returns null when no format list is set. Otherwise XFDef must be non-null, because it is
		/// evaluated at offset 0 and its value as text picks the format entry.
		/// </summary>
		private static TConfigFormat CalcXF(TFormatList FormatList, TOneCellValue XFDef)
		{
			if (FormatList != null)
			{
				TValueAndXF XFVal = new TValueAndXF();
				XFDef.Evaluate(0, 0, 0, 0, XFVal);
				return FormatList.GetValue(FlxConvert.ToString(XFVal.Value));
			}
			return null;
		}

		internal void Evaluate(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, val, true);
		}

		internal void Evaluate(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val, bool AllowObjectsAsResult)
		{

			val.XF = XF;
			val.XFRow = CalcXF(FormatListRow, XFDefRow);
			val.XFCol = CalcXF(FormatListCol, XFDefCol);

			val.Value = null;
			if (fList.Count <= 0) return;

			int FoundCount = 0;
			object LastValue = null;
			StringBuilder Val= new StringBuilder();
			ArrayList Fonts = new ArrayList();

			// val is reused for every section, so Value is cleared first. A section that leaves it
			// null adds no text and no font run.
			foreach (TOneSectionValue section in fList)
			{
				val.Value = null;
				section.Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, val);
				if (val.Value != null)
				{
					FoundCount++;
					LastValue = val.Value;
					TRichString R = val.Value as TRichString;
					if (R != null)
					{
						for (int i = 0; i < R.RTFRunCount; i++)
						{
							TRTFRun Run;
							Run.FontIndex = R.RTFRun(i).FontIndex;
							// Each run is shifted by the text already built: if earlier sections
							// gave "ab", a run at 0 here starts at 2.
							Run.FirstChar = R.RTFRun(i).FirstChar + Val.Length;
							Fonts.Add(Run);
						}
					}
					else if (section.StartFont >= 0)
					{
						TRTFRun Run;
						Run.FontIndex = section.StartFont;
						Run.FirstChar = Val.Length;
						Fonts.Add(Run);
					}

					Val.Append(val.Value.ToString());
				}
			}

			// A single non-string result such as a number keeps its type. With no result at all,
			// LastValue is null and so is the value. When objects are not allowed, the joined text
			// is used instead, which is empty if nothing was found.
			if (FoundCount <= 1 && AllowObjectsAsResult && !(LastValue is string))
			{
				val.Value = LastValue; 
				return;
			}
			
			// With no font runs the joined text stays plain; with any run it becomes a
			// TRichString.
			if (Fonts.Count <= 0)
			{
				val.Value = Val.ToString();
				return;
			}

			val.Value = new TRichString(Val.ToString(), Fonts, Workbook);
			
			
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				foreach (TOneSectionValue o in fList)
				{
					o.Dispose();
				}
				
				if (XFDefRow != null) XFDefRow.Dispose();
				if (XFDefCol != null) XFDefCol.Dispose();
			}
		}

		#endregion
	}

	internal class TOneRowValue: IDisposable
	{
		internal TOneCellValue[] Cols;
		internal int ColCount;

		internal TOneCellValue[] Comments;

		#region IDisposable Members

		public void Dispose()
		{
			if (Cols != null)
				foreach (TOneCellValue o in Cols)
					if (o != null) o.Dispose();

			if (Comments != null)
				foreach (TOneCellValue o in Comments)
					if (o != null) o.Dispose();

			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
