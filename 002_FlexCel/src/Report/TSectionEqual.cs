/*
 * Turns a tag that points at another template cell into a section that holds that cell's parsed
 * content. Create reads the target, possibly on another sheet, and parses it with the current
 * stack and band. It records the target's full reference in Stack.UsedRefs, so a chain that
 * reaches the same cell again throws. Evaluation and Resolve then defer to the parsed cell.
 */
using System;
using System.Collections.Generic;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace FlexCel.Report
{
	#region TSectionEqual
	internal class TSectionEqual: TOneSectionValue
	{
		TOneCellValue Value;

		internal TSectionEqual(string aTagText, TOneCellValue aParent, TOneCellValue aValue, int aStartFont)
			:base(aTagText, aParent, TValueType.Equal, aStartFont)
		{
			Value = aValue;
		}

		internal static TSectionEqual Create(ExcelFile Workbook, TStackData Stack, int XF, TBand CurrentBand, FlexCelReport fr, string aTagText, TOneCellValue aParent, TRichString TagParams, int aStartFont)
		{
			string FullCellName = TagParams.ToString();

			// The active sheet is switched to read a target on another sheet, and the finally
			// block restores it even when parsing throws.
			int SavedSheet = Workbook.ActiveSheet;
			try
			{
				string SheetDelim= TFormulaMessages.TokenString(TFormulaToken.fmExternalRef);
				int pSheet = FullCellName.IndexOf(SheetDelim);
				if (pSheet >= 0)
				{
					Workbook.ActiveSheetByName = FullCellName.Substring(0, pSheet);
					FullCellName = FullCellName.Substring(pSheet + 1);
				}

				TCellAddress cell = new TCellAddress(FullCellName);
				// The key uses the upper-case sheet name, so sheet names that differ only in case
				// map to the same entry.
				string FullSheetRef = Workbook.SheetName.ToUpper() + SheetDelim + cell.CellRef;
				if (Stack.UsedRefs.ContainsKey(FullSheetRef)) FlxMessages.ThrowException(FlxErr.ErrRecursiveEquals, FullSheetRef);
				Stack.UsedRefs.Add(FullSheetRef, FullSheetRef);
				return new TSectionEqual(
					aTagText,
					aParent,
					TCellParser.GetCellValue(Workbook.GetCellValue(cell.Row, cell.Col), Workbook, Stack, XF, CurrentBand, fr),
					aStartFont);
			}
			finally
			{
				Workbook.ActiveSheet = SavedSheet;
			}
		}

		
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && Value != null)
				{
					Value.Dispose();
				}
			}
			finally
			{
				base.Dispose (disposing);
			}
			
		}

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			val.Action = ValueType;
			Value.Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, val);
		}


		internal override TOneCellValue Resolve(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TDebugStack aDebugStack, int FullDataSetColumnIndex)
		{
			return Value;
		}

	}
	#endregion
}
