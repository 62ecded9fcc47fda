// Stands in for the spreadsheet library's XlsFile: an .xls workbook read and written through NPOI
// (HSSF). Sheets, rows and columns are 1-based as its callers use them. Formats, fonts and named
// range formulas are the library's engine and raise NotSupportedException here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FlexCel.Core;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace FlexCel.XlsAdapter
{
	public class XlsFile : ExcelFile
	{
		private HSSFWorkbook m_workbook;
		private int m_active_sheet = 1;
		private string m_file_name = string.Empty;
		private Dictionary<int, int> m_keep_rows = new Dictionary<int, int>();
		private Dictionary<int, int> m_keep_cols = new Dictionary<int, int>();

		public bool AllowOverwritingFiles;

		public XlsFile() : this(false) { }

		public XlsFile(bool allowOverwritingFiles)
		{
			AllowOverwritingFiles = allowOverwritingFiles;
			// A new object here already holds a workbook with one sheet named Sheet1, while the
			// library's constructor leaves the object empty until NewFile or Open is called.
			m_workbook = new HSSFWorkbook();
			m_workbook.CreateSheet("Sheet1");
		}

		public override void Open(string fileName)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				// Only .xls (BIFF8) files can be read here, since HSSFWorkbook rejects the xlsx
				// format, which the library's Open also reads.
				m_workbook = new HSSFWorkbook(fs);
			}
			m_file_name = fileName;
			m_active_sheet = m_workbook.ActiveSheetIndex + 1;
		}

		public void Save(string fileName)
		{
			if (File.Exists(fileName) && !AllowOverwritingFiles)
				throw new IOException("The file " + fileName + " already exists.");
			// The shown tab must be a visible sheet, or the file cannot be opened in a spreadsheet program.
			int shown = 0;
			while (shown < m_workbook.NumberOfSheets - 1 && GetSheetVisible(shown + 1) != TXlsSheetVisible.Visible) shown++;
			for (int i = 0; i < m_workbook.NumberOfSheets; i++) m_workbook.GetSheetAt(i).IsSelected = i == shown;
			m_workbook.SetActiveSheet(shown);
			m_workbook.FirstVisibleTab = shown;
			// The workbook is always written in the .xls format, whatever the extension of
			// fileName, while the library's Save writes xlsx for an .xlsx name.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				m_workbook.Write(fs);
			}
			m_file_name = fileName;
		}

		internal HSSFWorkbook Workbook { get { return m_workbook; } }
		private ISheet Sheet { get { return m_workbook.GetSheetAt(m_active_sheet - 1); } }

		public override string ActiveFileName { get { return m_file_name; } }

		public override int ActiveSheet
		{
			get { return m_active_sheet; }
			set
			{
				if (value < 1 || value > SheetCount) throw new ArgumentOutOfRangeException("ActiveSheet");
				m_active_sheet = value;
			}
		}

		public override string ActiveSheetByName
		{
			get { return SheetName; }
			set { ActiveSheet = GetSheetIndex(value); }
		}

		public override string SheetName
		{
			get { return m_workbook.GetSheetName(m_active_sheet - 1); }
			set
			{
				int other = m_workbook.GetSheetIndex(value);
				if (other >= 0 && other != m_active_sheet - 1) throw new ArgumentException("There is already a sheet named " + value + ".");
				m_workbook.SetSheetName(m_active_sheet - 1, value);
			}
		}

		public override int SheetCount { get { return m_workbook.NumberOfSheets; } }

		public TXlsSheetVisible SheetVisible
		{
			get { return GetSheetVisible(m_active_sheet); }
			set
			{
				SheetState v = value == TXlsSheetVisible.Visible ? SheetState.Visible : value == TXlsSheetVisible.Hidden ? SheetState.Hidden : SheetState.VeryHidden;
				m_workbook.SetSheetHidden(m_active_sheet - 1, v);
			}
		}

		internal TXlsSheetVisible GetSheetVisible(int sheet)
		{
			if (m_workbook.IsSheetVeryHidden(sheet - 1)) return TXlsSheetVisible.VeryHidden;
			return m_workbook.IsSheetHidden(sheet - 1) ? TXlsSheetVisible.Hidden : TXlsSheetVisible.Visible;
		}

		public override string GetSheetName(int sheetIndex) { return m_workbook.GetSheetName(sheetIndex - 1); }

		public override int GetSheetIndex(string sheetName) { return GetSheetIndex(sheetName, true); }

		public override int GetSheetIndex(string sheetName, bool throwException)
		{
			int i = m_workbook.GetSheetIndex(sheetName);
			if (i < 0 && throwException) throw new ArgumentException("There is no sheet named " + sheetName + ".");
			return i + 1;
		}

		public TPaperSize PrintPaperSize
		{
			get { return (TPaperSize)Sheet.PrintSetup.PaperSize; }
			set { Sheet.PrintSetup.PaperSize = (short)value; }
		}

		/// <summary>
		/// Inserts sheetCount copies of sheet sourceSheet before sheet beforeSheet. Each copy is named
		/// "Sheet" followed by the sheet count after it is added.
		/// </summary>
		public void InsertAndCopySheets(int sourceSheet, int beforeSheet, int sheetCount)
		{
			InsertAndCopySheets(sourceSheet, beforeSheet, sheetCount, this);
		}

		public void InsertAndCopySheets(int sourceSheet, int beforeSheet, int sheetCount, ExcelFile sourceWorkbook)
		{
			XlsFile src = (XlsFile)sourceWorkbook;
			for (int k = 0; k < sheetCount; k++)
			{
				string name = "Sheet" + (SheetCount + 1);
				ISheet copy;
				if (src == this)
				{
					copy = m_workbook.CloneSheet(sourceSheet - 1 + (beforeSheet <= sourceSheet ? k : 0));
					m_workbook.SetSheetName(m_workbook.GetSheetIndex(copy), name);
				}
				else
				{
					copy = m_workbook.CreateSheet(name);
					ISheet from = src.m_workbook.GetSheetAt(sourceSheet - 1);
					CopyCells(src, from, new TXlsCellRange(1, 1, from.LastRowNum + 1, LastCol(from)), copy, 1, 1);
				}
				m_workbook.SetSheetOrder(name, beforeSheet - 1 + k);
			}
			if (m_active_sheet >= beforeSheet) m_active_sheet += sheetCount;
		}

		private static int LastCol(ISheet sheet)
		{
			int last = 0;
			for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
			{
				IRow row = sheet.GetRow(r);
				if (row != null && row.LastCellNum > last) last = row.LastCellNum;
			}
			return last;
		}

		private void CopyCells(XlsFile srcFile, ISheet from, TXlsCellRange range, ISheet to, int destRow, int destCol)
		{
			for (int r = range.Top; r <= range.Bottom; r++)
			{
				IRow srcRow = from.GetRow(r - 1);
				if (srcRow == null) continue;
				IRow dstRow = to.GetRow(destRow + r - range.Top - 1) ?? to.CreateRow(destRow + r - range.Top - 1);
				dstRow.Height = srcRow.Height;
				for (int c = range.Left; c <= range.Right; c++)
				{
					ICell srcCell = srcRow.GetCell(c - 1);
					if (srcCell == null) continue;
					ICell dst = dstRow.GetCell(destCol + c - range.Left - 1) ?? dstRow.CreateCell(destCol + c - range.Left - 1);
					if (srcFile == this) dst.CellStyle = srcCell.CellStyle;
					else
					{
						ICellStyle style = m_workbook.CreateCellStyle();
						style.CloneStyleFrom(srcCell.CellStyle);
						dst.CellStyle = style;
					}
					// Formula cells are copied as their cached text, number or bool result, so the
					// copy holds no formula, while the library's copy keeps formulas and moves
					// their references.
					SetCell(dst, ReadCell(srcCell));
				}
			}
			for (int c = range.Left; c <= range.Right; c++) to.SetColumnWidth(destCol + c - range.Left - 1, from.GetColumnWidth(c - 1));
		}

		private static object ReadCell(ICell cell)
		{
			if (cell == null) return null;
			// A formula cell gives its cached result here, and error and blank cells give null,
			// while the library's GetCellValue gives a TFormula for a formula cell and an error
			// value for an error cell.
			CellType t = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
			switch (t)
			{
				case CellType.String: return cell.StringCellValue;
				case CellType.Numeric: return cell.NumericCellValue;
				case CellType.Boolean: return cell.BooleanCellValue;
				default: return null;
			}
		}

		private void SetCell(ICell cell, object value)
		{
			// A DateTime becomes its current-culture text here, while the library stores it as a
			// date serial number.
			if (value == null || value is DBNull) cell.SetBlank();
			else if (value is string) cell.SetCellValue((string)value);
			else if (value is bool) cell.SetCellValue((bool)value);
			else if (value is DateTime) cell.SetCellValue(((DateTime)value).ToString());
			else if (value is IConvertible && !(value is char)) cell.SetCellValue(Convert.ToDouble(value));
			else cell.SetCellValue(value.ToString());
		}

		public override object GetCellValue(int row, int col) { return GetCellValueAndRecalc(m_active_sheet, row, col, false); }

		/// <summary>
		/// inSubTotal is ignored and nothing is calculated, so only the cached result stored in the
		/// file is read, while the library's method calculates the formulas it reads.
		/// </summary>
		public override object GetCellValueAndRecalc(int sheet, int row, int col, bool inSubTotal)
		{
			IRow r = m_workbook.GetSheetAt(sheet - 1).GetRow(row - 1);
			return r == null ? null : ReadCell(r.GetCell(col - 1));
		}

		/// <summary>
		/// Sets a cell of the active sheet; null clears it. An image (a byte array) is placed with its
		/// top left corner on the cell.
		/// </summary>
		public void SetCellValue(int row, int col, object value)
		{
			IRow r = Sheet.GetRow(row - 1) ?? Sheet.CreateRow(row - 1);
			ICell cell = r.GetCell(col - 1) ?? r.CreateCell(col - 1);
			byte[] image = value as byte[];
			if (image != null)
			{
				cell.SetBlank();
				int index = m_workbook.AddPicture(image, image.Length > 0 && image[0] == 0x89 ? PictureType.PNG : PictureType.JPEG);
				Sheet.CreateDrawingPatriarch().CreatePicture(new HSSFClientAnchor(0, 0, 0, 0, col - 1, row - 1, col + 1, row + 3), index);
				return;
			}
			SetCell(cell, value);
		}

		/// <summary>The centre part of a sheet's page footer ("&P" the page number, "&N" the page count).</summary>
		internal string GetPageFooter(int sheet) { return m_workbook.GetSheetAt(sheet - 1).Footer.Center; }
		internal void SetPageFooter(int sheet, string text) { m_workbook.GetSheetAt(sheet - 1).Footer.Center = text; }

		/// <summary>Used rows and columns of a sheet, for drawing it.</summary>
		internal int GetRowCount(int sheet) { ISheet s = m_workbook.GetSheetAt(sheet - 1); return s.PhysicalNumberOfRows == 0 ? 0 : s.LastRowNum + 1; }
		internal int GetColCount(int sheet) { return LastCol(m_workbook.GetSheetAt(sheet - 1)); }

		public void SetNamedRange(TXlsNamedRange rangeData)
		{
			int refers = rangeData.SheetIndex > 0 ? rangeData.SheetIndex : rangeData.NameSheetIndex;
			IName name = m_workbook.CreateName();
			name.NameName = rangeData.Name;
			if (rangeData.NameSheetIndex > 0) name.SheetIndex = rangeData.NameSheetIndex - 1;
			name.RefersToFormula = RangeFormula(new TXlsNamedRange(rangeData.Name, refers, 0, rangeData.Top, rangeData.Left, rangeData.Bottom, rangeData.Right, 0, null));
		}

		public override int NamedRangeCount { get { return m_workbook.NumberOfNames; } }

		public override int FindNamedRange(string name, int sheetIndex)
		{
			for (int i = 0; i < m_workbook.NumberOfNames; i++)
			{
				IName n = m_workbook.GetNameAt(i);
				if (string.Equals(n.NameName, name, StringComparison.OrdinalIgnoreCase) && (sheetIndex <= 0 || n.SheetIndex < 0 || n.SheetIndex == sheetIndex - 1)) return i + 1;
			}
			return -1;
		}

		public override TXlsNamedRange GetNamedRange(int index)
		{
			IName n = m_workbook.GetNameAt(index - 1);
			AreaReference area = new AreaReference(n.RefersToFormula, NPOI.SS.SpreadsheetVersion.EXCEL97);
			int sheet = GetSheetIndex(area.FirstCell.SheetName, false);
			return new TXlsNamedRange(n.NameName, sheet, n.SheetIndex + 1, area.FirstCell.Row + 1, area.FirstCell.Col + 1, area.LastCell.Row + 1, area.LastCell.Col + 1, 0, n.RefersToFormula);
		}

		public override TXlsNamedRange GetNamedRange(string Name, int refersToSheetIndex) { return GetNamedRange(Name, refersToSheetIndex, 0); }

		public override TXlsNamedRange GetNamedRange(string Name, int refersToSheetIndex, int localSheetIndex)
		{
			int i = FindNamedRange(Name, localSheetIndex);
			if (i < 0) return null;
			TXlsNamedRange Result = GetNamedRange(i);
			return refersToSheetIndex > 0 && Result.SheetIndex != refersToSheetIndex ? null : Result;
		}

		/// <summary>
		/// Copies sourceRange (of sourceWorkbook's sheet sourceSheet) destCount times below each
		/// other from destRow, destCol of the active sheet; a shifting insert mode first moves the
		/// rows from destRow down to make room.
		/// </summary>
		public override void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode, TRangeCopyMode copyMode, ExcelFile sourceWorkbook, int sourceSheet)
		{
			XlsFile src = (XlsFile)sourceWorkbook;
			ISheet from = src.m_workbook.GetSheetAt(sourceSheet - 1);
			int rows = sourceRange.RowCount * destCount;
			if (insertMode == TFlxInsertMode.ShiftRowDown || insertMode == TFlxInsertMode.ShiftRangeDown)
			{
				TXlsNamedRange[] names = new TXlsNamedRange[NamedRangeCount];
				for (int i = 1; i <= names.Length; i++) names[i - 1] = GetNamedRange(i);
				if (destRow - 1 <= Sheet.LastRowNum) Sheet.ShiftRows(destRow - 1, Sheet.LastRowNum, rows, true, false);
				ShiftNamedRanges(names, destRow, rows);
			}
			else if (insertMode != TFlxInsertMode.NoneDown && insertMode != TFlxInsertMode.NoneRight)
				throw new NotSupportedException("Shifting columns is not supported.");
			if (copyMode == TRangeCopyMode.None) return;
			for (int k = 0; k < destCount; k++)
				CopyCells(src, from, sourceRange, Sheet, destRow + k * sourceRange.RowCount, destCol);
		}

		/// <summary>
		/// Moves the named ranges of the active sheet, as they were before the shift, down by rows
		/// inserted at row; a range that spans row grows. Each is written again, since the row
		/// shift moves the names on its own otherwise.
		/// </summary>
		private void ShiftNamedRanges(TXlsNamedRange[] names, int row, int rows)
		{
			for (int i = 1; i <= names.Length; i++)
			{
				TXlsNamedRange r = names[i - 1];
				if (r.SheetIndex == m_active_sheet && r.Bottom >= row)
				{
					if (r.Top >= row) r.Top += rows;
					r.Bottom += rows;
				}
				m_workbook.GetNameAt(i - 1).RefersToFormula = RangeFormula(r);
			}
		}

		private string RangeFormula(TXlsNamedRange r)
		{
			return "'" + GetSheetName(r.SheetIndex) + "'!" + new CellRangeAddress(r.Top - 1, r.Bottom - 1, r.Left - 1, r.Right - 1).FormatAsString(null, true);
		}

		public override void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode, TRangeCopyMode copyMode)
		{
			InsertAndCopyRange(sourceRange, destRow, destCol, destCount, insertMode, copyMode, this, m_active_sheet);
		}

		/// <summary>Clears the cells of the range; shifting the cells after it is not supported.</summary>
		public override void DeleteRange(int sheet1, int sheet2, TXlsCellRange cellRange, TFlxInsertMode insertMode)
		{
			if (insertMode != TFlxInsertMode.NoneDown && insertMode != TFlxInsertMode.NoneRight)
				throw new NotSupportedException("Shifting cells is not supported.");
			for (int s = sheet1; s <= sheet2; s++)
			{
				ISheet sheet = m_workbook.GetSheetAt(s - 1);
				for (int r = cellRange.Top; r <= Math.Min(cellRange.Bottom, sheet.LastRowNum + 1); r++)
				{
					IRow row = sheet.GetRow(r - 1);
					if (row == null) continue;
					for (int c = cellRange.Left; c <= cellRange.Right; c++)
					{
						ICell cell = row.GetCell(c - 1);
						if (cell != null) row.RemoveCell(cell);
					}
				}
			}
		}

		public override void DeleteRange(TXlsCellRange cellRange, TFlxInsertMode insertMode) { DeleteRange(m_active_sheet, m_active_sheet, cellRange, insertMode); }

		public override bool OptionsDates1904 { get { return m_workbook.IsDate1904(); } }
		public override bool GetRowHidden(int sheet, int row) { IRow r = m_workbook.GetSheetAt(sheet - 1).GetRow(row - 1); return r != null && r.ZeroHeight; }
		public override int GetColWidth(int col) { return (int)Sheet.GetColumnWidth(col - 1); }
		public override void SetColWidth(int col, int width) { Sheet.SetColumnWidth(col - 1, width); }
		public override int GetRowHeight(int row) { IRow r = Sheet.GetRow(row - 1); return r == null ? Sheet.DefaultRowHeight : r.Height; }
		public override void SetRowHeight(int row, int height) { (Sheet.GetRow(row - 1) ?? Sheet.CreateRow(row - 1)).Height = (short)height; }
		public override void InsertHPageBreak(int row) { Sheet.SetRowBreak(row - 1); }
		public override void InsertVPageBreak(int col) { Sheet.SetColumnBreak(col - 1); }
		public override void MergeCells(int firstRow, int firstCol, int lastRow, int lastCol) { Sheet.AddMergedRegion(new CellRangeAddress(firstRow - 1, lastRow - 1, firstCol - 1, lastCol - 1)); }
		public override int HyperLinkCount { get { return Sheet.GetHyperlinkList().Count; } }
		public override TXlsCellRange GetHyperLinkCellRange(int hyperLinkIndex)
		{
			IHyperlink h = Sheet.GetHyperlinkList()[hyperLinkIndex - 1];
			return new TXlsCellRange(h.FirstRow + 1, h.FirstColumn + 1, h.LastRow + 1, h.LastColumn + 1);
		}
		public override bool IsEmptyRow(int row) { IRow r = Sheet.GetRow(row - 1); return r == null || r.PhysicalNumberOfCells == 0; }
		public override bool IsNotFormattedCol(int col) { return Sheet.GetColumnStyle(col - 1) == null; }
		public override int GetKeepRowsTogether(int row) { int level; return m_keep_rows.TryGetValue(row, out level) ? level : 0; }
		public override int GetKeepColsTogether(int col) { int level; return m_keep_cols.TryGetValue(col, out level) ? level : 0; }
		public override void KeepRowsTogether(int row1, int row2, int level, bool replaceLowerLevels) { Keep(m_keep_rows, row1, row2, level, replaceLowerLevels); }
		public override void KeepColsTogether(int col1, int col2, int level, bool replaceLowerLevels) { Keep(m_keep_cols, col1, col2, level, replaceLowerLevels); }
		private static void Keep(Dictionary<int, int> keep, int first, int last, int level, bool replaceLowerLevels)
		{
			for (int i = first; i <= last; i++)
			{
				int old;
				if (!keep.TryGetValue(i, out old) || old == 0 || replaceLowerLevels || old > level) keep[i] = level;
			}
		}
		internal override TCellAddress UnsupportedFormulaCellAddress() { return null; }

		// Formats, fonts, formulas and external files are the library's engine, which is not here.
		public override TFlxFont GetFont(int fontIndex) { throw new NotSupportedException("Fonts are not supported."); }
		public override Color GetColorPalette(int index, Color automaticColor) { throw new NotSupportedException("The color palette is not supported."); }
		public override ExcelFile GetSupportingFile(string fileName) { throw new NotSupportedException("Linked files are not supported."); }
		public override TFlxFormat GetFormat(int XF) { throw new NotSupportedException("Formats are not supported."); }
		public override int AddFormat(TFlxFormat format) { throw new NotSupportedException("Formats are not supported."); }
		public override int GetColFormat(int col) { throw new NotSupportedException("Formats are not supported."); }
		public override void SetColFormat(int col, int XF) { throw new NotSupportedException("Formats are not supported."); }
		public override int GetRowFormat(int row) { throw new NotSupportedException("Formats are not supported."); }
		public override void SetRowFormat(int row, int XF) { throw new NotSupportedException("Formats are not supported."); }
		public override int GetColOptions(int col) { throw new NotSupportedException("Column options are not supported."); }
		public override void SetColOptions(int col, int options) { throw new NotSupportedException("Column options are not supported."); }
		public override int GetRowOptions(int row) { throw new NotSupportedException("Row options are not supported."); }
		public override void SetRowOptions(int row, int options) { throw new NotSupportedException("Row options are not supported."); }
		public override void SetCellFormat(int firstRow, int firstCol, int lastRow, int lastCol, int XF) { throw new NotSupportedException("Formats are not supported."); }
		public override void SetCellFormat(int firstRow, int firstCol, int lastRow, int lastCol, TFlxFormat newFormat, TFlxApplyFormat applyFormat, bool exteriorBorders) { throw new NotSupportedException("Formats are not supported."); }
		internal override object EvaluateNamedRange(int nameIndex, int sheetIndex, TBaseAggregate f) { throw new NotSupportedException("Formulas are not supported."); }
		internal override byte[] GetNamedRangeData(int nameIndex, out int minRow, out int maxRow, out string name, out bool isFunction) { throw new NotSupportedException("Formulas are not supported."); }
		internal override byte[] GetNamedRangeData(int externSheet, int externName, out int minRow, out int maxRow, out string externalBook, out string name, out int sheetIndex, out bool isAddin) { throw new NotSupportedException("Formulas are not supported."); }
		internal override bool IsDefinedFunction(string name) { throw new NotSupportedException("Formulas are not supported."); }
		internal override void GetSheetsFromExternSheet(int externSheet, out int sheet1, out int sheet2, out bool external, out string externBook) { throw new NotSupportedException("Formulas are not supported."); }
	}
}
