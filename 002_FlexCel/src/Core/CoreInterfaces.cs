/*
 * Declares interface contracts only, with no implementation, so every implementer must supply each
 * member and callers can rely only on these signatures. The large adapter interface links its
 * members through shared integers: an int named XF carries a cell format across GetFormat,
 * SetCellFormat and the cell-value calls, font numbers link AddFont and GetFont, and a mapping
 * pair translates between object numbers and image numbers. The smaller interfaces cover a font
 * lookup, an html font callback, a position-based name list and the stacking mode of a chart.
 * Several members also hand back results through ref parameters.
 */
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

#pragma warning disable 1591
namespace FlexCel.Core
{
	/// <summary>
	/// Gives access to the objects embedded in a sheet.
	/// </summary>
	public interface IEmbeddedObjects
	{
		/// <summary>
		/// Embedded objects are addressed by an integer objectIndex; ObjectCount is the count that
		/// goes with that index.
		/// </summary>
		int ObjectCount { get; }
		TShapeProperties GetObjectProperties(int objectIndex, bool GetShapeOptions);
		void SetObjectText(int objectIndex, string objectPath, TRichString text);
		void DeleteObject(int objectIndex);
	}

	/// <summary>
	/// Old interface kept for compatibility with COM clients.
	/// </summary>
	[ComVisible(false)]
	public interface IExcelAdapterCOMv1
	{
		/// <summary>
		/// ComVisible(false) keeps this interface out of COM type export, so only .NET callers see
		/// it as a type, whatever its name says.
		/// </summary>
		string ActiveFileName { get; set; }
		void NewFile();
		void NewFile(int aSheetCount);
		void Open(string fileName);
		void Open(Stream aStream);
		/// <summary>
		/// Only this Open overload takes a format, a delimiter, a first row and column, and a
		/// per-column ColumnImportType array, in which each column is read as General or Text, or
		/// is skipped.
		/// </summary>
		void Open(Stream aStream, TFileFormats fileFormat, char delimiter, int FirstRow, int FirstCol, ColumnImportType[] ColumnFormats);
		void Save(string fileName);
		void Save(Stream aStream);
		/// <summary>
		/// These Save overloads follow the Open ones: a file name or a stream, plus a TFileFormats
		/// value and a delimiter; TFileFormats is a flags enum, so values can be combined.
		/// </summary>
		void Save(string fileName, TFileFormats fileFormat, char delimiter);
		void Save(Stream aStream, TFileFormats fileFormat, char delimiter);
		int ActiveSheet { get; set; }
		string ActiveSheetByName { get; set; }
		int SheetCount { get; }
		string SheetName { get; set; }
		TXlsSheetVisible SheetVisible { get; set; }
		int SheetZoom { get; set; }
		void InsertAndCopySheets(int copyFrom, int insertBefore, int aSheetCount);
		/// <summary>
		/// This overload adds an ExcelFile argument, so the sheets can come from a workbook other
		/// than the one being changed.
		/// </summary>
		void InsertAndCopySheets(int copyFrom, int insertBefore, int aSheetCount, ExcelFile sourceWorkbook);
		void ClearSheet();
		void DeleteSheet(int aSheetCount);
		bool ShowGridLines { get; set; }
		bool ShowFormulaText { get; set; }
		int GridLinesColorIndex { get; set; }
		TSheetType SheetType { get; }
		bool HasHPageBreak(int row);
		bool HasVPageBreak(int col);
		void InsertHPageBreak(int row);
		void InsertVPageBreak(int col);
		void DeleteHPageBreak(int row);
		void DeleteVPageBreak(int col);
		void ClearPageBreaks();
		/// <summary>
		/// The ref XF argument lets the call return a format number together with the value; the
		/// two-argument overload below has no such output.
		/// </summary>
		object GetCellValue(int row, int col, ref int XF);
		void SetCellValue(int row, int col, object value, int XF);
		object GetCellValue(int row, int col);
		void SetCellValue(int row, int col, object value);
		/// <summary>
		/// ConvertString also takes XF by ref, so the same variable is both passed in and can come
		/// back changed.
		/// </summary>
		object ConvertString(TRichString value, ref int XF);
		void SetCellFromString(int row, int col, TRichString value, int XF);
		void SetCellFromString(int row, int col, TRichString value);
		void SetCellFromString(int row, int col, string value, int XF);
		void SetCellFromString(int row, int col, string value);
		/// <summary>
		/// This overload has two ref parameters, XF and aColor, and C# requires both to be
		/// definitely assigned before the call.
		/// </summary>
		TRichString GetStringFromCell(int row, int col, ref int XF, ref Color aColor);
		TRichString GetStringFromCell(int row, int col);
		TFlxFormat GetFormat(int XF);
		int FormatCount { get; }
		TFlxFormat GetDefaultFormat { get; }
		int AddFormat(TFlxFormat format);
		TFlxFont GetFont(int fontIndex);
		int FontCount { get; }
		TFlxFont GetDefaultFont { get; }
		int AddFont(TFlxFont font);
		void SetCellFormat(int row, int col, int XF);
		int GetCellFormat(int row, int col);
		int GetCellVisibleFormat(int row, int col);
		TFlxFormat GetCellVisibleFormatDef(int row, int col);
		TXlsCellRange CellMergedBounds(int row, int col);
		void MergeCells(int firstRow, int firstCol, int lastRow, int lastCol);
		void UnMergeCells(int firstRow, int firstCol, int lastRow, int lastCol);
		int CellMergedListCount { get; }
		TXlsCellRange CellMergedList(int index);
		int RowCount { get; }
		int ColCount { get; }
		bool IsEmptyRow(int row);
		bool IsNotFormattedCol(int col);
		int GetRowFormat(int row);
		void SetRowFormat(int row, int XF);
		int GetColFormat(int col);
		/// <summary>
		/// Only this overload has the resetColumn flag; the two-argument form below omits it.
		/// </summary>
		void SetColFormat(int col, int XF, bool resetColumn);
		void SetColFormat(int col, int XF);
		int GetRowOptions(int row);
		void SetRowOptions(int row, int options);
		int GetColOptions(int col);
		void SetColOptions(int col, int options);
		int GetRowHeight(int row);
		/// <summary>
		/// HiddenIsZero appears only on these overloads of GetRowHeight and GetColWidth; the
		/// one-argument forms have no such switch.
		/// </summary>
		int GetRowHeight(int row, bool HiddenIsZero);
		void SetRowHeight(int row, int height);
		int GetColWidth(int col);
		int GetColWidth(int col, bool HiddenIsZero);
		void SetColWidth(int col, int width);
		int DefaultRowHeight { get; }
		int DefaultColWidth { get; }
		bool GetRowHidden(int row);
		void SetRowHidden(int row, bool hide);
		bool GetColHidden(int col);
		void SetColHidden(int col, bool hide);
		bool GetAutoRowHeight(int row);
		void SetAutoRowHeight(int row, bool autoRowHeight);
		int ColCountInRow(int row);
		/// <summary>
		/// ColFromIndex and ColToIndex go in opposite directions between a column number and an
		/// index within one row, and that index is paired with ColCountInRow for the same row.
		/// </summary>
		int ColFromIndex(int row, int colIndex);
		int ColToIndex(int row, int col);
		void SetColorPalette(int index, Color value);
		Color GetColorPalette(int index);
		Color GetColorPalette(int index, Color automaticColor);
		int ColorPaletteCount { get; }
		int NearestColorIndex(Color value);
		int NamedRangeCount { get; }
		TXlsNamedRange GetNamedRange(int index);
		TXlsNamedRange GetNamedRange(string Name, int sheetIndex);
		/// <summary>
		/// The copy members fill two outputs at once, a StringBuilder for text and a Stream for
		/// binary data; paste has a separate method for each form.
		/// </summary>
		void CopyToClipboard(StringBuilder textString, Stream xlsStream);
		void CopyToClipboardFormat(TXlsCellRange range, StringBuilder textString, Stream xlsStream);
		void PasteFromXlsClipboardFormat(int row, int col, TFlxInsertMode insertMode, Stream data);
		void PasteFromTextClipboardFormat(int row, int col, TFlxInsertMode insertMode, string data);
		string PageHeader { get; set; }
		string PageFooter { get; set; }
		void FillPageHeaderOrFooter(string fullText, ref string leftText, ref string centerText, ref string rightText);
		bool PrintGridLines { get; set; }
		TXlsMargins GetPrintMargins();
		void SetPrintMargins(TXlsMargins value);
		bool PrintToFit { get; set; }
		TPrintOptions PrintOptions { get; set; }
		TPaperSize PrintPaperSize { get; set; }
		void SetPrinterDriverSettings(TPrinterDriverSettings settings);
		TPrinterDriverSettings GetPrinterDriverSettings();
		int PrintScale { get; set; }
		int PrintNumberOfHorizontalPages { get; set; }
		int PrintNumberOfVerticalPages { get; set; }
		int ImageCount { get; }
		void SetImage(int imageIndex, byte[] data, TXlsImgType imageType);
		void SetImage(int imageIndex, byte[] data);
		void SetImage(int imageIndex, Image Img);
		void SetImageProperties(int imageIndex, TImageProperties imageProperties);
		string GetImageName(int imageIndex);
		byte[] GetImage(int imageIndex, ref TXlsImgType imageType);
		void GetImage(int imageIndex, ref TXlsImgType imageType, Stream outStream);
		TImageProperties GetImageProperties(int imageIndex);
		void AddImage(byte[] data, TXlsImgType imageType, TImageProperties imageProperties);
		void AddImage(byte[] data, TImageProperties imageProperties);
		void AddImage(Stream aStream, TXlsImgType imageType, TImageProperties imageProperties);
		void AddImage(Stream aStream, TImageProperties imageProperties);
		void AddImage(Image img, TImageProperties imageProperties);
		void AddImage(int row, int col, Image img);
		void DeleteImage(int imageIndex);
		void ClearImage(int imageIndex);
		int ObjectCount { get; }
		/// <summary>
		/// This pair translates between the object numbering used by GetObjectName, FindObject, the
		/// anchor members and the ordering members, and the image numbering used by the image
		/// members.
		/// </summary>
		int ObjectIndexToImageIndex(int imageIndex);
		int ImageIndexToObjectIndex(int objectIndex);
		string GetObjectName(int objectIndex);
		int FindObject(string objectName);
		TClientAnchor GetObjectAnchor(int objectIndex);
		void SetObjectAnchor(int objectIndex, TClientAnchor objectAnchor);
		void DeleteObject(int objectIndex);
		void SendToBack(int objectIndex);
		void BringToFront(int objectIndex);
		void SendForward(int objectIndex);
		void SendBack(int objectIndex);
		/// <summary>
		/// Comments are reached in two ways: by row together with a commentIndex counted by
		/// CommentCountRow, with GetCommentRowCol giving the column, or directly by row and column.
		/// </summary>
		int CommentRowCount();
		int CommentCountRow(int row);
		TRichString GetCommentRow(int row, int commentIndex);
		int GetCommentRowCol(int row, int commentIndex);
		TRichString GetComment(int row, int col);
		void SetCommentRow(int row, int commentIndex, TRichString value, TImageProperties commentProperties);
		void SetCommentRow(int row, int commentIndex, string value, TImageProperties commentProperties);
		void SetComment(int row, int col, TRichString value, string author, TImageProperties commentProperties);
		void SetComment(int row, int col, string value, string author, TImageProperties commentProperties);
		void SetComment(int row, int col, TRichString value);
		void SetComment(int row, int col, string value);
		TImageProperties GetCommentPropertiesRow(int row, int commentIndex);
		TImageProperties GetCommentProperties(int row, int col);
		void SetCommentPropertiesRow(int row, int commentIndex, TImageProperties commentProperties);
		void SetCommentProperties(int row, int col, TImageProperties commentProperties);
		/// <summary>
		/// Each later overload adds arguments to the one before it: first a TRangeCopyMode, then a
		/// source ExcelFile and a sheet number for copying a range from another workbook.
		/// </summary>
		void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode);
		void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode, TRangeCopyMode copyMode);
		void InsertAndCopyRange(TXlsCellRange sourceRange, int destRow, int destCol, int destCount, TFlxInsertMode insertMode, TRangeCopyMode copyMode, ExcelFile sourceWorkbook, int sourceSheet);
		void DeleteRange(TXlsCellRange cellRange, TFlxInsertMode insertMode);
		int HyperLinkCount { get; }
		THyperLink GetHyperLink(int hyperLinkIndex);
		void SetHyperLink(int hyperLinkIndex, THyperLink value);
		TXlsCellRange GetHyperLinkCellRange(int hyperLinkIndex);
		void SetHyperLinkCellRange(int hyperLinkIndex, TXlsCellRange cellRange);
		void AddHyperLink(TXlsCellRange cellRange, THyperLink value);
		void DeleteHyperLink(int hyperLinkIndex);
		void RemoveMacros();
		bool HasMacros();
		int GetRowOutlineLevel(int row);
		void SetRowOutlineLevel(int row, int level);
		/// <summary>
		/// Outline levels can be set on one row or column, or on a span given by its first and last
		/// numbers.
		/// </summary>
		void SetRowOutlineLevel(int firstRow, int lastRow, int level);
		int GetColOutlineLevel(int col);
		void SetColOutlineLevel(int col, int level);
		void SetColOutlineLevel(int firstCol, int lastCol, int level);
	}

	/// <summary>
	/// A list of fonts.
	/// </summary>
	public interface IFlexCelFontList
	{
		/// <summary>
		/// Has the same signature as GetFont on the adapter interface, so one class can meet both
		/// contracts with one method.
		/// </summary>
		TFlxFont GetFont(int fontIndex);
	}

	/// <summary>
	/// Fires the event used to customize html fonts.
	/// </summary>
	public interface IHtmlFontEvent
	{
		/// <summary>
		/// Takes the same HtmlFontEventArgs that HtmlFontEventHandler receives, but without a
		/// sender argument.
		/// </summary>
		void DoHtmlFont(HtmlFontEventArgs e);
	}

	/// <summary>
	/// A list of named ranges.
	/// </summary>
	internal interface INameRecordList
	{
		/// <summary>
		/// GetName and NameSheet both take a position, and GetCount gives the number of entries
		/// those positions refer to.
		/// </summary>
		int GetCount();
		string GetName(int pos);
		int NameSheet(int pos);
	}

	/// <summary>
	/// Options for charts that can be stacked.
	/// </summary>
	public interface IStackedOptions
	{
		/// <summary>
		/// A single read-write property that exposes the stacking mode of the chart options.
		/// </summary>
		TStackedMode StackedMode { get; set; }
	}
}
#pragma warning restore 1591
