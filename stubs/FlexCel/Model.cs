// Stands in for the spreadsheet library's missing internals: the workbook model of FlexCel.Core
// (ExcelFile, ranges, rich strings, formats, fonts, images, margins and their enums).
// Plain declarations with only the members 002_FlexCel uses; nothing here computes a spreadsheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace FlexCel.Core
{
	public abstract class ExcelFile
	{
		internal List<TUnsupportedFormula> FUnsupportedFormulaList = new List<TUnsupportedFormula>();
		public abstract string ActiveFileName { get; }
		public abstract void Open(string fileName);
		public abstract int ActiveSheet { get; set; }
		public abstract string ActiveSheetByName { get; set; }
		public abstract string SheetName { get; set; }
		public abstract int SheetCount { get; }
		public abstract bool OptionsDates1904 { get; }
		public abstract object GetCellValue(int row, int col);
		public abstract object GetCellValueAndRecalc(int sheet, int row, int col, bool inSubTotal);
		public abstract TFlxFont GetFont(int fontIndex);
		public abstract Color GetColorPalette(int index, Color automaticColor);
		public abstract ExcelFile GetSupportingFile(string fileName);
		public abstract TXlsNamedRange GetNamedRange(int index);
		public abstract TXlsNamedRange GetNamedRange(string Name, int refersToSheetIndex);
		public abstract TXlsNamedRange GetNamedRange(string Name, int refersToSheetIndex, int localSheetIndex);
		public abstract TFlxFormat GetFormat(int XF);
		public abstract int AddFormat(TFlxFormat format);
		public abstract int GetSheetIndex(string sheetName);
		public abstract int GetSheetIndex(string sheetName, bool throwException);
		public abstract bool GetRowHidden(int sheet, int row);
		public abstract void DeleteRange(int sheet1, int sheet2, TXlsCellRange cellRange, TFlxInsertMode insertMode);
		public abstract int GetColFormat(int col);
		public abstract int GetColOptions(int col);
		public abstract int GetColWidth(int col);
		public abstract void InsertHPageBreak(int row);
		public abstract void InsertVPageBreak(int col);
		public abstract void MergeCells(int firstRow, int firstCol, int lastRow, int lastCol);
		public abstract TXlsCellRange GetHyperLinkCellRange(int hyperLinkIndex);
		public abstract void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode, TRangeCopyMode copyMode);
		public abstract void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode, TRangeCopyMode copyMode, ExcelFile sourceWorkbook, int sourceSheet);
		public abstract void DeleteRange(TXlsCellRange cellRange, TFlxInsertMode insertMode);
		internal abstract TCellAddress UnsupportedFormulaCellAddress();
		public abstract string GetSheetName(int sheetIndex);
		public abstract int NamedRangeCount { get; }
		public abstract int HyperLinkCount { get; }
		public abstract int FindNamedRange(string name, int sheetIndex);
		internal abstract object EvaluateNamedRange(int nameIndex, int sheetIndex, TBaseAggregate f);
		internal abstract byte[] GetNamedRangeData(int nameIndex, out int minRow, out int maxRow, out string name, out bool isFunction);
		internal abstract byte[] GetNamedRangeData(int externSheet, int externName, out int minRow, out int maxRow, out string externalBook, out string name, out int sheetIndex, out bool isAddin);
		internal abstract bool IsDefinedFunction(string name);
		internal abstract void GetSheetsFromExternSheet(int externSheet, out int sheet1, out int sheet2, out bool external, out string externBook);
		public abstract void SetCellFormat(int firstRow, int firstCol, int lastRow, int lastCol, int XF);
		public abstract void SetCellFormat(int firstRow, int firstCol, int lastRow, int lastCol, TFlxFormat newFormat, TFlxApplyFormat applyFormat, bool exteriorBorders);
		public abstract bool IsNotFormattedCol(int col);
		public abstract bool IsEmptyRow(int row);
		public abstract void SetColWidth(int col, int width);
		public abstract void SetColOptions(int col, int options);
		public abstract void SetColFormat(int col, int XF);
		public abstract int GetRowHeight(int row);
		public abstract void SetRowHeight(int row, int height);
		public abstract int GetRowOptions(int row);
		public abstract void SetRowOptions(int row, int options);
		public abstract int GetRowFormat(int row);
		public abstract void SetRowFormat(int row, int XF);
		public abstract int GetKeepRowsTogether(int row);
		public abstract int GetKeepColsTogether(int col);
		public abstract void KeepRowsTogether(int row1, int row2, int level, bool replaceLowerLevels);
		public abstract void KeepColsTogether(int col1, int col2, int level, bool replaceLowerLevels);
	}

	public class TXlsCellRange
	{
		public int Top;
		public int Left;
		public int Bottom;
		public int Right;
		public TXlsCellRange() { }
		public TXlsCellRange(int aTop, int aLeft, int aBottom, int aRight) { Top = aTop; Left = aLeft; Bottom = aBottom; Right = aRight; }
		public int RowCount { get { return Bottom - Top + 1; } }
		public int ColCount { get { return Right - Left + 1; } }
		public bool HasRow(int row) { return row >= Top && row <= Bottom; }
		public bool HasCol(int col) { return col >= Left && col <= Right; }
		public TXlsCellRange Offset(int row, int col) { return new TXlsCellRange(row, col, row + Bottom - Top, col + Right - Left); }
	}

	public class TXlsNamedRange : TXlsCellRange
	{
		public string Name;
		public int SheetIndex;
		public int NameSheetIndex;
		public int OptionFlags;
		public string RangeFormula;
		public TXlsNamedRange() { }
		/// <summary>A range of sheet aSheetIndex named aName; aNameSheetIndex is the sheet it is local to (0: the workbook).</summary>
		public TXlsNamedRange(string aName, int aSheetIndex, int aNameSheetIndex, int aTop, int aLeft, int aBottom, int aRight, int aOptionFlags, string aRangeFormula)
			: base(aTop, aLeft, aBottom, aRight)
		{
			Name = aName; SheetIndex = aSheetIndex; NameSheetIndex = aNameSheetIndex; OptionFlags = aOptionFlags; RangeFormula = aRangeFormula;
		}
	}

	public struct TRTFRun
	{
		public int FirstChar;
		public int FontIndex;
	}

	public class TRichString
	{
		private string FValue;
		private TRTFRun[] FRuns;
		private TFlxFont[] FFonts;

		public TRichString(string aValue) { FValue = aValue == null ? string.Empty : aValue; FRuns = new TRTFRun[0]; FFonts = new TFlxFont[0]; }
		public TRichString(string aValue, ArrayList aRuns, ExcelFile aWorkbook): this(aValue)
		{
			FRuns = (TRTFRun[])aRuns.ToArray(typeof(TRTFRun));
			FFonts = new TFlxFont[FRuns.Length];
			for (int i = 0; i < FRuns.Length; i++) FFonts[i] = aWorkbook == null ? null : aWorkbook.GetFont(FRuns[i].FontIndex);
		}
		public string Value { get { return FValue; } }
		public int Length { get { return FValue.Length; } }
		public int RTFRunCount { get { return FRuns.Length; } }
		public TRTFRun RTFRun(int index) { return FRuns[index]; }
		public TFlxFont GetFont(int index) { return FFonts[index]; }
		public TRichString Substring(int start) { return Substring(start, FValue.Length - start); }
		public TRichString Substring(int start, int length)
		{
			ArrayList Runs = new ArrayList();
			TRichString Result = new TRichString(FValue.Substring(start, length));
			List<TFlxFont> Fonts = new List<TFlxFont>();
			for (int i = 0; i < FRuns.Length; i++)
			{
				int End = i + 1 < FRuns.Length ? FRuns[i + 1].FirstChar : FValue.Length;
				if (End <= start || FRuns[i].FirstChar >= start + length) continue;
				TRTFRun r = FRuns[i];
				r.FirstChar = Math.Max(0, r.FirstChar - start);
				Runs.Add(r);
				Fonts.Add(FFonts[i]);
			}
			Result.FRuns = (TRTFRun[])Runs.ToArray(typeof(TRTFRun));
			Result.FFonts = Fonts.ToArray();
			return Result;
		}
		public override string ToString() { return FValue; }
		public string ToString(IFormatProvider provider) { return FValue; }
	}
}

namespace FlexCel.Core
{
	public enum TXlsSheetVisible { Visible, Hidden, VeryHidden }
	public enum TRangeCopyMode { All, OnlyFormulas, OnlyFormulasAndNoObjects, None }
	/// <summary>Paper sizes by their number in the file's page setup; the values run 0, 1, 2 … in order.</summary>
	public enum TPaperSize { Undefined, Letter, LetterSmall, Tabloid, Ledger, Legal, Statement, Executive, A3, A4, A4Small, A5, B4, B5 }
	/// <summary>
	/// Only Unknown is declared in this stub, unlike FlexCel's TXlsImgType, which also names the
	/// image formats a picture can be stored in.
	/// </summary>
	public enum TXlsImgType { Unknown }
	public enum TSheetType { Other, Worksheet, Chart }
	/// <summary>
	/// Only None is declared here, unlike FlexCel's TPrintOptions, which also has flags for
	/// page-setup printing options.
	/// </summary>
	[Flags] public enum TPrintOptions { None = 0 }
	public enum TStackedMode { None }
	/// <summary>
	/// Only NotPrimitive is declared here, unlike FlexCel's TShapeType, which also lists the
	/// drawing shape kinds.
	/// </summary>
	public enum TShapeType { NotPrimitive = 0 }
	public enum TUnsupportedFormulaErrorType { FormulaTooComplex, MissingFunction, ExternalReference, FunctionalityNotImplemented }
	public enum TVFlxAlignment { top, center, bottom, justify, distributed }
	public enum TSortOrder { Ascending, Descending }

	public class TUnsupportedFormula
	{
		public TUnsupportedFormulaErrorType ErrorType;
		public TCellAddress Cell;
		public string FunctionName;
		public string FileName;
		public TUnsupportedFormula(TUnsupportedFormulaErrorType aErrorType, TCellAddress aCell, string aFunctionName, string aFileName)
		{
			ErrorType = aErrorType; Cell = aCell; FunctionName = aFunctionName; FileName = aFileName;
		}
	}

	public class TXlsMargins
	{
		public double Left, Top, Right, Bottom, Header, Footer;
	}

	public class TClientAnchor
	{
		public TFlxAnchorType AnchorType;
		public int Row1, Dy1, Col1, Dx1, Row2, Dy2, Col2, Dx2;
		public object ChildAnchor;
		public TClientAnchor() { }
		public TClientAnchor(bool aChartCoords, TFlxAnchorType aAnchorType, int aRow1, int aDy1, int aCol1, int aDx1, int aRow2, int aDy2, int aCol2, int aDx2)
		{
			AnchorType = aAnchorType; Row1 = aRow1; Dy1 = aDy1; Col1 = aCol1; Dx1 = aDx1; Row2 = aRow2; Dy2 = aDy2; Col2 = aCol2; Dx2 = aDx2;
		}
		/// <summary>The anchor as the 18 bytes of a client-anchor record: flags, then column/offset and row/offset of both corners.</summary>
		internal byte[] GetData()
		{
			byte[] r = new byte[18];
			int[] v = { (int)AnchorType, Col1, Dx1, Row1, Dy1, Col2, Dx2, Row2, Dy2 };
			for (int i = 0; i < v.Length; i++) { r[2 * i] = (byte)v[i]; r[2 * i + 1] = (byte)(v[i] >> 8); }
			return r;
		}
	}

	public class TImageProperties
	{
		public TClientAnchor Anchor;
		public string FileName;
		public string ShapeName;
	}

	/// <summary>
	/// These three classes are empty in this stub, unlike FlexCel, where they carry the properties
	/// of header and footer images, of shapes and of hyperlinks.
	/// </summary>
	public class THeaderOrFooterImageProperties { }
	public class TShapeProperties { }
	public class THyperLink { }

	[Flags] public enum TSheetOptions { None = 0, ShowFormulaText = 1, ShowGridLines = 2, ShowRowColHeaders = 4, AutomaticGridLineColor = 32, ShowOutlineSymbols = 128, Selected = 512, Paged = 1024, ShowZeroValues = 16 }

	public class TFlxFont
	{
		public string Name;
		public int Size20;
		public int ColorIndex;
		public TFlxFontStyles Style;
		public TFlxUnderline Underline;
		public byte Family;
		public byte CharSet;
	}

	public class TFlxBorder
	{
		public TFlxBorderStyle Style;
		public int ColorIndex;
	}

	public class TFlxBorders
	{
		public TFlxBorder Left = new TFlxBorder(), Right = new TFlxBorder(), Top = new TFlxBorder(), Bottom = new TFlxBorder(), Diagonal = new TFlxBorder();
		public TFlxDiagonalBorder DiagonalStyle;
	}

	public class TFlxFillPattern
	{
		public TFlxPatternStyle Pattern;
		public int FgColorIndex;
		public int BgColorIndex;
	}

	/// <summary>Which parts of a format are applied.</summary>
	public class TFlxApplyFormat { }

	public class TFlxFormat
	{
		public TFlxFont Font = new TFlxFont();
		public TFlxBorders Borders = new TFlxBorders();
		public TFlxFillPattern FillPattern = new TFlxFillPattern();
		public string Format;
		public THFlxAlignment HAlignment;
		public TVFlxAlignment VAlignment;
		public bool WrapText, ShrinkToFit, Locked, Hidden;
		public byte Indent, Rotation;
		public int Parent;
	}

	public class HtmlFontEventArgs : EventArgs
	{
		public ExcelFile Workbook;
		public TFlxFont CellFont;
		public string FontFamily;
		public HtmlFontEventArgs(ExcelFile aWorkbook, TFlxFont aCellFont, string aFontFamily) { Workbook = aWorkbook; CellFont = aCellFont; FontFamily = aFontFamily; }
	}

	public class OnPasswordEventArgs : EventArgs
	{
		public ExcelFile Xls;
		public string Password;
		public OnPasswordEventArgs(ExcelFile aXls) { Xls = aXls; }
	}

	public class LoadLinkedFileEventArgs : EventArgs { }
	public class TFlexCelErrorInfo { }

	[Serializable]
	public class FlexCelException : Exception
	{
		public FlexCelException() { }
		public FlexCelException(string message) : base(message) { }
		public FlexCelException(string message, Exception inner) : base(message, inner) { }
		protected FlexCelException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}

	internal static class FlxUtils
	{
		internal static bool CompareMem(byte[] a, byte[] b) { return FlexCel.XlsAdapter.BitOps.CompareMem(a, b); }
	}

	internal static class FlxConsts
	{
		internal const int Max_Rows = 65535;
		internal const int Max_Columns = 255;
		internal const int Max_LettersInColumnName = 2;
		internal static long MakeHash(int row, int col) { return ((long)row << 16) + col; }
		internal static string EncodeColumn(int col)
		{
			string Result = string.Empty;
			for (; col > 0; col = (col - 1) / 26) Result = (char)('A' + (col - 1) % 26) + Result;
			return Result;
		}
	}

	internal static class FlxConvert
	{
		internal static string ToString(object o) { return Convert.ToString(o, System.Globalization.CultureInfo.CurrentCulture); }
		internal static double ToDouble(object o) { return Convert.ToDouble(o, System.Globalization.CultureInfo.CurrentCulture); }
	}

	internal static class FlxDateTime
	{
		internal static double ToOADate(DateTime value, bool dates1904) { return dates1904 ? value.ToOADate() - 1462 : value.ToOADate(); }
		internal static bool TryToOADate(DateTime value, bool dates1904, out double result) { result = ToOADate(value, dates1904); return true; }
	}

	internal static class TCompactFramework
	{
		internal static bool ConvertToNumber(string s, ref double result, IFormatProvider provider)
		{
			return double.TryParse(s, System.Globalization.NumberStyles.Any, provider, out result);
		}
		internal static bool ConvertDateToNumber(string s, out DateTime result) { return DateTime.TryParse(s, out result); }
	}

	internal static class CharUtils
	{
		/// <summary>Moves fit back so the text is not cut inside a surrogate pair.</summary>
		internal static void SameOrLess(string s, int idx, ref int fit) { if (fit > 0 && idx + fit < s.Length && char.IsLowSurrogate(s[idx + fit])) fit--; }
		internal static void SameOrMore(string s, int idx, ref int fit) { if (idx + fit < s.Length && idx + fit > 0 && char.IsLowSurrogate(s[idx + fit])) fit++; }
		internal static char GetUniFromWin1252(byte b) { return System.Text.Encoding.GetEncoding(1252).GetChars(new byte[] { b })[0]; }
	}

	internal static class Sh
	{
		internal static int Read(System.IO.Stream aStream, byte[] data, int offset, int count) { return Read(aStream, data, offset, count, false); }
		internal static int Read(System.IO.Stream aStream, byte[] data, int offset, int count, bool allowLess)
		{
			int Total = 0;
			while (Total < count)
			{
				int n = aStream.Read(data, offset + Total, count - Total);
				if (n <= 0) break;
				Total += n;
			}
			return Total;
		}
		internal static void Write(System.IO.Stream aStream, byte[] data, int offset, int count) { aStream.Write(data, offset, count); }
	}

	/// <summary>Growable list of unsigned 32-bit entries.</summary>
	internal class UInt32List
	{
		private List<UInt32> FList = new List<UInt32>();
		internal void Add(UInt32 value) { FList.Add(value); }
		internal int Count { get { return FList.Count; } }
		internal int Capacity { get { return FList.Capacity; } set { FList.Capacity = value; } }
		internal UInt32 this[int index] { get { return FList[index]; } set { FList[index] = value; } }
	}

	/// <summary>zlib streams (2-byte header, deflate data, Adler-32) through System.IO.Compression.</summary>
	internal sealed class TCompressor : IDisposable
	{
		internal void Deflate(byte[] data, int offset, System.IO.Stream outStream)
		{
			outStream.WriteByte(0x78); outStream.WriteByte(0x9C);
			using (System.IO.Compression.DeflateStream z = new System.IO.Compression.DeflateStream(outStream, System.IO.Compression.CompressionMode.Compress, true))
				z.Write(data, offset, data.Length - offset);
			uint a = 1, b = 0;
			for (int i = offset; i < data.Length; i++) { a = (a + data[i]) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			for (int i = 3; i >= 0; i--) outStream.WriteByte((byte)(adler >> (8 * i)));
		}
		internal void Inflate(byte[] data, int offset, System.IO.Stream outStream)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data, offset + 2, data.Length - offset - 2))
			using (System.IO.Compression.DeflateStream z = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Decompress))
				z.CopyTo(outStream);
		}
		public void Dispose() { }
	}

	public enum FlxErr { ErrInvalidCellReference, ErrTooManyParams, ErrBandCanNotBeFound, ErrInvalidName, ErrInvalidSheet, ErrTooFewParams, ErrBadNumber, ErrCantFindDsColumn, ErrInvalid3DRef, ErrInvalidDollarRef, ErrNameNotFound, ErrUnknownAutofitParameter, ErrBadAggFilter, ErrBadIncludeFormat, ErrExpectingDataSetColumn, ErrExpectingDataSetName, ErrInvalidArrayColumnCount, ErrInvalidArrayRowCount, ErrInvalidAutoPageBreaksPageScale, ErrInvalidAutoPageBreaksPercent, ErrInvalidAutofitAdjustmentFixed, ErrInvalidAutofitParameter, ErrInvalidCellRange, ErrInvalidCol, ErrInvalidDefinedError, ErrInvalidParameter, ErrInvalidReference, ErrInvalidRow, ErrNotLastRef, ErrReadingString, ErrRecursiveEquals, ErrStaticOrDynamic, ErrUndefinedUserFunction, ErrUnknownParameterInBand }

	internal static class FlxMessages
	{
		internal static string GetString(FlxErr code, params object[] args) { return FlexCel.XlsAdapter.XlsMessages.MessageText(code.ToString(), args); }
		internal static void ThrowException(FlxErr code, params object[] args) { throw new FlexCelException(GetString(code, args)); }
	}
}

namespace FlexCel.XlsAdapter
{
	using FlexCel.Core;

	/// <summary>Little-endian reads and writes on record bytes.</summary>
	internal static class BitOps
	{
		internal static int GetWord(byte[] data, int pos) { return data[pos] | (data[pos + 1] << 8); }
		internal static void SetWord(byte[] data, int pos, int value) { data[pos] = (byte)value; data[pos + 1] = (byte)(value >> 8); }
		internal static long GetCardinal(byte[] data, int pos) { return (uint)GetInt32(data, pos); }
		internal static void SetCardinal(byte[] data, int pos, long value) { for (int i = 0; i < 4; i++) data[pos + i] = (byte)(value >> (8 * i)); }
		internal static int GetInt32(byte[] data, int pos) { return BitConverter.ToInt32(data, pos); }
		internal static int BoolToBit(bool value, int bit) { return value ? 1 << bit : 0; }
		internal static int GetIncMaxMin(int value, int offset, int max, int min)
		{
			int Result = value + offset;
			if (Result > max) return max;
			if (Result < min) return min;
			return Result;
		}
		internal static void IncByte(byte[] data, int pos, int offset, int max) { int v = data[pos] + offset; if (v > max) v = max; data[pos] = (byte)v; }
		internal static void IncWord(byte[] data, int pos, int offset, int max) { int v = GetWord(data, pos) + offset; if (v > max) v = max; SetWord(data, pos, v); }
		internal static void IncWord(ref UInt16 value, int offset, int max) { int v = value + offset; value = (UInt16)(v > max ? max : v); }
		/// <summary>Reads data.Length bytes at aPos, going on into the Continue records that follow.</summary>
		internal static void ReadMem(ref TxBaseRecord aRecord, ref int aPos, byte[] data)
		{
			int Done = 0;
			while (Done < data.Length)
			{
				if (aPos >= aRecord.Data.Length)
				{
					if (aRecord.Continue == null) XlsMessages.ThrowException(XlsErr.ErrInvalidContinue);
					aRecord = aRecord.Continue; aPos = 0;
				}
				int n = Math.Min(data.Length - Done, aRecord.Data.Length - aPos);
				Array.Copy(aRecord.Data, aPos, data, Done, n);
				Done += n; aPos += n;
			}
		}
		internal static bool CompareMem(byte[] a, byte[] b)
		{
			if (a == null || b == null) return a == b;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
			return true;
		}
	}

	public enum XlsErr { ErrInternal, ErrExcelInvalid, ErrLoadingEscher, ErrBadToken, ErrChangingEscher, ErrBadRowCount, ErrFileIsNotXLS, ErrHasExternFormulas, ErrInvalidEscherPath, ErrInvalidType, ErrSheetOutOfBounds, ErrTokenInvalid, ErrTooManyRowsOrColumns, ErrWrongClassAdded, ExcelInvalidValue, ErrBadRow, ErrCantMovePartOfTable, ErrInvalidArrayElement, ErrInvalidContinue, ErrInvalidPassword, ErrInvalidRPNArrayCode, ErrInvalidVersion, ErrPxlRefOutOfRange, ErrSectionNotLoaded, ErrWrongSize }

	/// <summary>The library's message texts are not here: a message is its code followed by its arguments.</summary>
	internal static class XlsMessages
	{
		internal static string GetString(XlsErr code, params object[] args) { return MessageText(code.ToString(), args); }
		internal static FlexCelXlsAdapterException CreateException(XlsErr code, params object[] args) { return new FlexCelXlsAdapterException(GetString(code, args), code); }
		internal static void ThrowException(XlsErr code, params object[] args) { throw CreateException(code, args); }
		internal static string MessageText(string code, object[] args)
		{
			if (args == null || args.Length == 0) return code;
			string[] s = new string[args.Length];
			for (int i = 0; i < args.Length; i++) s[i] = Convert.ToString(args[i]);
			return code + ": " + string.Join(", ", s);
		}
	}

}
