/*
 * Commands that change the sheet layout as report cells are evaluated: merging a range, inserting
 * horizontal or vertical page breaks, and setting automatic page break limits. Positions are fixed
 * when the tag is parsed and shifted by the row and column offsets given at evaluation time. This
 * lets the effect follow wherever the band was copied. A section acts on the workbook only when
 * the target carries one. Each still runs the base evaluation afterwards.
 */
using System;
using FlexCel.Core;
using System.Globalization;

#pragma warning disable 1591

namespace FlexCel.Report
{
	/// <summary>
	/// Specifies a merge range
	/// </summary>
	internal class TSectionMergeRange: TOneSectionValue
	{

		#region Private
		int Top=0;
		int Left=0;
		int Bottom=0;
		int Right=0;
		#endregion

		#region Constructors
		internal TSectionMergeRange(ExcelFile Workbook, string aTagText, TOneCellValue aParent, string RangeStr):
			base(aTagText, aParent, TValueType.MergeRange, -1)
		{

			// A name is looked up on the active sheet first, then with sheet argument 0. Only when
			// both fail is the text read as a cell reference.
			TXlsNamedRange nr=Workbook.GetNamedRange(RangeStr, -1, Workbook.ActiveSheet);
			if (nr == null) nr = Workbook.GetNamedRange(RangeStr, -1, 0);

			if (nr != null)
			{
				Top = nr.Top;
				Left = nr.Left;
				Bottom = nr.Bottom;
				Right = nr.Right;
			}
			else
			{
				string[] SplitCells = RangeStr.Split(TFormulaMessages.TokenChar(TFormulaToken.fmRangeSep));
				// A single cell reference is allowed. Bottom and Right then repeat Top and Left,
				// because ca is not replaced.
				if (SplitCells == null || (SplitCells.Length != 2 && SplitCells.Length != 1)) FlxMessages.ThrowException(FlxErr.ErrInvalidReference, RangeStr);

				TCellAddress ca = new TCellAddress(SplitCells[0]);
				Top = ca.Row; 
				Left = ca.Col;

				if (SplitCells.Length > 1) ca = new TCellAddress(SplitCells[1]);
				Bottom = ca.Row;
				Right = ca.Col;
			}

			
		}
		#endregion

		#region Methods
		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			if (val.Workbook != null) 
			{
			    // The stored range is shifted by the band offsets. For example, a range at rows 2
			    // to 3 with RowOfs 10 merges rows 12 to 13.
			    val.Workbook.MergeCells(Top + RowOfs, Left + ColOfs, Bottom + RowOfs, Right + ColOfs);
			}
			base.EvaluateInternal (RowAbs, ColAbs, RowOfs, ColOfs, val);
		}
		#endregion

		#endregion

	}

	#region THPageBreak
	/// <summary>
	/// Specifies a horizontal page break.
	/// </summary>
	internal class TSectionHPageBreak: TOneSectionValue
	{
	
		#region Ctor
		internal TSectionHPageBreak (string aTagText, TOneCellValue aParent):
			base(aTagText, aParent, TValueType.HPageBreak, -1)
		{
		}

		#endregion


		#region Methods
		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			if (val.Workbook != null) 
			{
                // The break is placed at the row after the tag's row, plus the band offset.
                val.Workbook.InsertHPageBreak(RowAbs + 1 + RowOfs);
			}
			base.EvaluateInternal (RowAbs, ColAbs, RowOfs, ColOfs, val);
		}
		#endregion
		#endregion

	}
	#endregion


	#region TVPageBreak
	/// <summary>
	/// Specifies a vertical page break.
	/// </summary>
	internal class TSectionVPageBreak: TOneSectionValue
	{
	
		#region Ctor
		internal TSectionVPageBreak (string aTagText, TOneCellValue aParent):
			base(aTagText, aParent, TValueType.VPageBreak, -1)
		{
		}

		#endregion


		#region Methods
		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			if (val.Workbook != null) 
			{
                // The break is placed at the column after the tag's column, plus the band offset.
                val.Workbook.InsertVPageBreak(ColAbs + 1 + ColOfs);
			}

			base.EvaluateInternal (RowAbs, ColAbs, RowOfs, ColOfs, val);
		}
		#endregion
		#endregion

	}
	#endregion

	#region TAutoPageBreaksCmd

	internal class TSectionAutoPageBreaks : TOneSectionValue
	{
		private int PageScale;
		private int PercentOfUsedPage;

		internal TSectionAutoPageBreaks(string aTagText, TOneCellValue aParent, string aPercentOfUsedPage, string aPageScale)
			:base(aTagText, aParent, TValueType.AutoPageBreaks, -1)
		{
			// An empty parameter means a default, 20 for the used page percent and 95 for the
			// scale. Both must end up between 0 and 100.
			PercentOfUsedPage = GetValue(aPercentOfUsedPage, 20, FlxErr.ErrInvalidAutoPageBreaksPercent);
			PageScale = GetValue(aPageScale, 95, FlxErr.ErrInvalidAutoPageBreaksPageScale);
		}

		private static int GetValue(string StrValue, int DefaultPercent, FlxErr ErrorCode)
		{
			int ret = -1;
			if (StrValue == null || StrValue.Length == 0)
			{
				ret = DefaultPercent;
			}
			else
			{
				double Percent = 0;

				if(TCompactFramework.ConvertToNumber(StrValue, ref Percent, CultureInfo.InvariantCulture))
				{
					// The cast truncates, so "33.9" becomes 33, and the range check that follows
					// sees the truncated value.
					ret = (int)Percent;
				}
				else FlxMessages.ThrowException(ErrorCode, StrValue);
			}

			if (ret < 0 || ret > 100) FlxMessages.ThrowException(ErrorCode, StrValue);
			return ret;
		}


		internal static TSectionAutoPageBreaks Create(TRichString aTagText, TOneCellValue aParent, TRichString TagParams)
		{
			System.Collections.ArrayList prms = new System.Collections.ArrayList();

			TCellParser.ParseParams(aTagText, TagParams, prms);

			// The tag takes at most two parameters. Missing ones become null and so fall back to
			// the defaults.
			if (prms.Count > 2) FlxMessages.ThrowException(FlxErr.ErrTooManyParams, aTagText);

			string percentP;
			if (prms.Count < 1) percentP = null;
			else percentP = FlxConvert.ToString(prms[0]);

			string scaleP;
			if (prms.Count < 2) scaleP = null;
			else scaleP = FlxConvert.ToString(prms[1]);

			return new TSectionAutoPageBreaks(aTagText.ToString(), aParent, percentP, scaleP);
		}

		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			base.EvaluateInternal (RowAbs, ColAbs, RowOfs, ColOfs, val);
			// The limits are only passed on through val. The page breaks themselves are not
			// computed here.
			val.AutoPageBreaksPercent = PercentOfUsedPage;
			val.AutoPageBreaksPageScale = PageScale;
		}
		#endregion
	}
	#endregion

}
