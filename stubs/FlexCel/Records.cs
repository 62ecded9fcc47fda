// Stands in for the spreadsheet library's missing internals: the BIFF8 file layer of
// FlexCel.XlsAdapter (record ids, the OLE2 stream, record loader, sections and sheets, cell and row
// lists, shared strings, the record classes 002 builds but does not hold, and the chart records).
// Declarations only: records keep the bytes they are given and lists keep what is added to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	/// <summary>BIFF8 record ids (the numbers of the published file format).</summary>
	internal enum TBiff8RecordType
	{
		Dimensions = 0x200, Blank = 0x201, Number = 0x203, Label = 0x204, BoolErr = 0x205, Formula = 0x06, String = 0x207,
		Row = 0x208, BOF = 0x809, EOF = 0x0A, Index = 0x20B, DBCell = 0xD7, ExtSST = 0xFF, Biff4Formula = 0x406,
		ShrFmla = 0x4BC, XF = 0xE0, Font = 0x31, Format = 0x41E, Palette = 0x92, Style = 0x293, BoundSheet = 0x85,
		Name = 0x18, SST = 0xFC, LabelSST = 0xFD, Note = 0x1C, TXO = 0x1B6, Window1 = 0x3D, Window2 = 0x23E, Pane = 0x41,
		Selection = 0x1D, MergeCells = 0xE5, CondFmt = 0x1B0, CF = 0x1B1, DVal = 0x1B2, DV = 0x1BE, WriteAccess = 0x5C,
		WriteProt = 0x86, FileSharing = 0x5B, ColInfo = 0x7D, Table = 0x236, ObjProtect = 0x63, ScenProtect = 0xDD,
		Password = 0x13, Protect = 0x12, WindowProtect = 0x19, Prot4Rev = 0x1AF, Country = 0x8C, HorzPageBreak = 0x1B,
		VertPageBreak = 0x1A, MulBlank = 0xBE, MulRK = 0xBD, RK = 0x27E, ExternSheet = 0x17, PrintedGridLines = 0x2B,
		PrintHeaders = 0x2A, HCenter = 0x83, VCenter = 0x84, WsBool = 0x81, Pls = 0x4D, LeftMargin = 0x26, RightMargin = 0x27,
		TopMargin = 0x28, BottomMargin = 0x29, SCL = 0xA0, FilePass = 0x2F, Setup = 0xA1, HLink = 0x1B8, ScreenTip = 0x800,
		Continue = 0x3C, PageFooter = 0x15, PageHeader = 0x14, HeaderImg = 0x866, StandardWidth = 0x99,
		DefaultRowHeight = 0x225, DefaultColWidth = 0x55, BookBool = 0xDA, Date1904 = 0x22, Precision = 0x0E,
		SheetProtection = 0x867, CodePage = 0x42, SupBook = 0x1AE, ExternName = 0x23, ExternName2 = 0x223, XCT = 0x59,
		CRN = 0x5A, RefMode = 0x0F, Drawing = 0xEC, DrawingGroup = 0xEB, MsoDrawingSelection = 0xED, ObjRecord = 0x5D,
		CodeName = 0x1BA, ObProj = 0xD3, InterfaceHdr = 0xE1, InterfaceEnd = 0xE2, AutoFilterInfo = 0x9D, SxView = 0xB0,
		Guts = 0x80, Array = 0x221,
		ChartBegin = 0x1033, ChartEnd = 0x1034, ChartChart = 0x1002, ChartFrame = 0x1032, ChartSeries = 0x1003,
		ChartDefaultText = 0x1024, ChartText = 0x1025, ChartSeriesText = 0x100D, ChartAxis = 0x101D, ChartValueRange = 0x101F,
		ChartAxisParent = 0x1041, ChartChartFormat = 0x1014, ChartLegend = 0x1015, ChartLegendXn = 0x1043,
		ChartDataFormat = 0x1006, ChartShtProps = 0x1044, ChartObjectLink = 0x1027, ChartPlotArea = 0x1035,
		ChartAreaFormat = 0x100A, ChartLineFormat = 0x1007, ChartPieFormat = 0x100B, ChartMarkerFormat = 0x1009,
		ChartFontX = 0x1026, ChartTick = 0x101E, ChartCatSerRange = 0x1020, ChartArea = 0x101A, ChartBar = 0x1017,
		ChartLine = 0x1018, ChartPie = 0x1019, ChartRadar = 0x103E, ChartScatter = 0x101B, ChartSurface = 0x103F,
		ChartDropBar = 0x103D, ChartChartLine = 0x101C, ChartAttachedLabel = 0x100C, ChartAxisLineFormat = 0x1021,
		ChartIFmt = 0x104E, ChartPos = 0x104F, ChartAlRuns = 0x1050, ChartAI = 0x1051, ChartSerFmt = 0x105D,
		ChartFbI = 0x1060, ChartAxcExt = 0x1062, ChartPlotGrowth = 0x1064, ChartGelFrame = 0x1066
	}

	/// <summary>The same record ids under the names the sheet code uses.</summary>
	internal enum xlr
	{
		EOF = 0x0A, DIMENSIONS = 0x200, HEADER = 0x14, FOOTER = 0x15, HEADERIMG = 0x866, SETUP = 0xA1,
		LEFTMARGIN = 0x26, RIGHTMARGIN = 0x27, TOPMARGIN = 0x28, BOTTOMMARGIN = 0x29, DEFCOLWIDTH = 0x55,
		DEFROWHEIGHT = 0x225, MSODRAWING = 0xEC, PLS = 0x4D, HCENTER = 0x83, VCENTER = 0x84, AUTOFILTERINFO = 0x9D,
		GUTS = 0x80, OBJPROTECT = 0x63, PANE = 0x41, PASSWORD = 0x13, PRINTGRIDLINES = 0x2B, PRINTHEADERS = 0x2A,
		PROTECT = 0x12, REFMODE = 0x0F, SCENPROTECT = 0xDD, SCL = 0xA0, SHEETPROTECTION = 0x867, STANDARDWIDTH = 0x99,
		WINDOW2 = 0x23E, WSBOOL = 0x81
	}

	internal enum Biff8RecordType { CONTINUE = 0x3C, EXTERNSHEET = 0x17 }
	internal enum Biff8RecordId { CodeNameRecord = 0x1BA }
	internal enum TBiffRecordId { DIMENSION = 0x200 }
}

namespace FlexCel.XlsAdapter
{
	/// <summary>A BIFF stream over the workbook stream of the file: little-endian reads and writes.</summary>
	internal class TOle2File
	{
		private Stream FStream;
		internal TOle2File(Stream aStream) { FStream = aStream; }
		internal long Position { get { return FStream.Position; } }
		internal void Read(byte[] data, int count) { Sh.Read(FStream, data, 0, count); }
		internal bool NextEof(int count) { return FStream.Position + count >= FStream.Length; }
		internal void WriteHeader(int id, int size) { Write16((UInt16)id); Write16((UInt16)size); }
		internal void Write16(UInt16 value) { FStream.WriteByte((byte)value); FStream.WriteByte((byte)(value >> 8)); }
		internal void Write32(UInt32 value) { Write16((UInt16)value); Write16((UInt16)(value >> 16)); }
		internal void Write(byte[] data, int count) { FStream.Write(data, 0, count); }
		internal void Write(byte[] data, int offset, int count) { FStream.Write(data, offset, count); }
		internal void WriteRaw(byte[] data, int count) { FStream.Write(data, 0, count); }
	}

	/// <summary>A pocket-excel stream: little-endian writes.</summary>
	internal class TPxlStream
	{
		private Stream FStream;
		internal TPxlStream(Stream aStream) { FStream = aStream; }
		internal void WriteByte(byte value) { FStream.WriteByte(value); }
		internal void Write16(UInt16 value) { FStream.WriteByte((byte)value); FStream.WriteByte((byte)(value >> 8)); }
		internal void Write(byte[] data, int offset, int count) { FStream.Write(data, offset, count); }
		internal void WriteString8(string s) { WriteByte((byte)s.Length); for (int i = 0; i < s.Length; i++) WriteByte((byte)s[i]); }
		/// <summary>The pocket-excel palette is not here.</summary>
		internal static byte PxlColorIndex(int ColorIndex) { throw new NotSupportedException("Pocket Excel colors are not here."); }
	}

	internal class TPxlSaveData
	{
		internal TWorkbookGlobals Globals;
		internal TPxlSaveData(TWorkbookGlobals aGlobals) { Globals = aGlobals; }
	}

	/// <summary>No decryption is here: no password is accepted and nothing is decoded.</summary>
	internal class TEncryptionEngine
	{
		internal bool CheckHash(string password) { return false; }
		internal byte[] Decode(byte[] data, long streamPosition, int startPos, int count, int recordLen) { throw new NotSupportedException("Encrypted files cannot be read."); }
	}

	internal class TEncryptionData
	{
		internal TEncryptionEngine Engine;
		internal string ReadPassword;
		internal OnPasswordEventHandler OnPassword;
		internal ExcelFile Xls;
	}

	internal class TBiffHeader
	{
		internal byte[] Data = new byte[4];
		internal int Length { get { return Data.Length; } }
		internal int Id { get { return BitOps.GetWord(Data, 0); } set { BitOps.SetWord(Data, 0, value); } }
		internal int Size { get { return BitOps.GetWord(Data, 2); } set { BitOps.SetWord(Data, 2, value); } }
	}

	internal abstract class TRecordLoader
	{
		internal TBiffHeader RecordHeader = new TBiffHeader();
		internal TSST SST;
		internal TFontRecordList FontList;
		internal TEncryptionData Encryption;
		internal TRecordLoader(TSST aSST, TFontRecordList aFontList, TEncryptionData aEncryption) { SST = aSST; FontList = aFontList; Encryption = aEncryption; }
		internal abstract void ReadHeader();
		internal abstract bool Eof { get; }
		internal abstract TBaseRecord LoadRecord(ref int rRow, bool InGlobalSection);
		internal TBaseRecord LoadRecord(bool InGlobalSection) { int rRow = 0; return LoadRecord(ref rRow, InGlobalSection); }
	}

	/// <summary>
	/// The shared string table holds nothing in this stub. In BIFF8 the SST record carries the
	/// workbook's strings, and each LABELSST cell points at one of them by index, so no shared
	/// string can be looked up here.
	/// </summary>
	internal class TSST
	{
	}

	internal class TSheetInfo
	{
		internal static readonly TSheetInfo EmptyInstance = new TSheetInfo(-1, -1, -1, null, null, null, null, null);
		internal int InsSheet;
		internal int SourceFormulaSheet;
		internal int DestFormulaSheet;
		internal TWorkbookGlobals SourceGlobals;
		internal TWorkbookGlobals DestGlobals;
		internal TSheet SourceSheet;
		internal TSheet DestSheet;
		internal TReferences SourceReferences;
		internal TNameRecordList SourceNames;
		internal TSheetInfo(int aInsSheet, int aSourceFormulaSheet, int aDestFormulaSheet, TWorkbookGlobals aSourceGlobals, TWorkbookGlobals aDestGlobals, TSheet aSourceSheet, TSheet aDestSheet, TReferences aSourceReferences)
		{
			InsSheet = aInsSheet; SourceFormulaSheet = aSourceFormulaSheet; DestFormulaSheet = aDestFormulaSheet;
			SourceGlobals = aSourceGlobals; DestGlobals = aDestGlobals; SourceSheet = aSourceSheet; DestSheet = aDestSheet; SourceReferences = aSourceReferences;
		}
	}

	/// <summary>The workbook's EXTERNSHEET table is not here: asking it about a sheet raises NotSupportedException.</summary>
	internal class TReferences
	{
		private static Exception NoTable() { return new NotSupportedException("The extern sheet table is not here."); }
		internal bool IsLocalSheet(int externSheet) { throw NoTable(); }
		internal int GetJustOneSheet(int externSheet) { throw NoTable(); }
		internal TSheetRange GetAllSheets(int externSheet) { throw NoTable(); }
	}

	internal class TNameRecordList : TBaseRecordList, INameRecordList
	{
		internal new TNameRecord this[int index] { get { return (TNameRecord)base[index]; } }
		public int GetCount() { return Count; }
		public string GetName(int pos) { return this[pos].Name; }
		public int NameSheet(int pos) { return this[pos].RangeSheet; }
	}

	internal class TFormulaCache
	{
		private List<TFormulaRecord> FList = new List<TFormulaRecord>();
		internal void Add(TFormulaRecord r) { FList.Add(r); }
		internal void Delete(TFormulaRecord r) { FList.Remove(r); }
	}

	internal abstract class TBaseSection
	{
		internal TBOFRecord sBOF;
		internal TEOFRecord sEOF;
		internal virtual void Clear() { sBOF = null; sEOF = null; }
		internal virtual long TotalSize(TEncryptionData Encryption) { return RecordSize(sBOF) + RecordSize(sEOF); }
		internal virtual long TotalRangeSize(int SheetIndex, TXlsCellRange CellRange, TEncryptionData Encryption) { return TotalSize(Encryption); }
		internal abstract void LoadFromStream(TRecordLoader RecordLoader, TBOFRecord First);
		internal abstract void SaveToStream(TOle2File DataStream, bool ThrowExceptionOnTooManyBreaks);
		internal abstract void SaveRangeToStream(TOle2File DataStream, int SheetIndex, TXlsCellRange CellRange, bool ThrowExceptionOnTooManyBreaks);
		internal abstract void SaveToPxl(TPxlStream PxlStream, TPxlSaveData SaveData);
		private static long RecordSize(TBaseRecord R) { return R == null ? 0 : R.TotalSize(); }
	}

	internal class TWorkbookGlobals : TBaseSection
	{
		internal TFontRecordList Fonts = new TFontRecordList();
		internal TFormatRecordList Formats = new TFormatRecordList();
		internal TDrawingGroup DrawingGroup;
		internal TDrawingGroup HeaderImages;
		/// <summary>
		/// Only the BOF record given is kept, and nothing more is read from RecordLoader. In BIFF8
		/// the globals section runs on to its EOF record with the fonts, formats, styles, sheet
		/// list and shared strings, so Fonts and Formats stay empty after a load.
		/// </summary>
		internal override void LoadFromStream(TRecordLoader RecordLoader, TBOFRecord First) { sBOF = First; }
		/// <summary>
		/// This and the next two save methods write nothing. A saved file therefore gets no globals
		/// records at all, not even the BOF and EOF that open and close the section in BIFF8.
		/// </summary>
		internal override void SaveToStream(TOle2File DataStream, bool ThrowExceptionOnTooManyBreaks) { }
		internal override void SaveRangeToStream(TOle2File DataStream, int SheetIndex, TXlsCellRange CellRange, bool ThrowExceptionOnTooManyBreaks) { }
		internal override void SaveToPxl(TPxlStream PxlStream, TPxlSaveData SaveData) { }
	}

	internal class TFormatRecordList : TBaseRecordList
	{
		private List<string> FFormats = new List<string>();
		/// <summary>
		/// Indexes here are positions in this list counted from 0, and any index outside it gives
		/// an empty string. In BIFF8 each FORMAT record carries its own index and the built-in
		/// formats below 164 exist without a record, so a built-in index such as 14 gives an empty
		/// format here.
		/// </summary>
		internal string Format(int index) { return index >= 0 && index < FFormats.Count ? FFormats[index] : string.Empty; }
		internal int AddFormat(string format) { int i = FFormats.IndexOf(format); if (i < 0) { FFormats.Add(format); i = FFormats.Count - 1; } return i; }
		internal int GetPxlIndex(string format) { return AddFormat(format); }
		internal string FormatFromPxl(int pxlIndex) { return Format(pxlIndex); }
	}

	/// <summary>A worksheet: the cells, merged cells and data validation of a sheet with a drawing.</summary>
	internal abstract class TWorkSheet : TPrintableSheet
	{
		internal TCells Cells;
		internal TRangeList MergedCells = new TRangeList();
		internal TDataValidationList DataValidation = new TDataValidationList();
		internal TWorkSheet(TWorkbookGlobals aWorkbookGlobals) : base(aWorkbookGlobals) { }
	}

	internal class TDataValidationList
	{
		private List<TDValRecord> FList = new List<TDValRecord>();
		internal void LoadDVal(TDValRecord r) { FList.Add(r); }
	}

	internal class TSheetProtection
	{
		internal TProtectRecord Protect;
		internal TObjProtectRecord ObjProtect;
		internal TPasswordRecord Password;
		internal TSheetProtectRecord SheetProtect;
		internal TScenProtectRecord ScenProtect;
		internal void Clear() { Protect = null; ObjProtect = null; Password = null; SheetProtect = null; ScenProtect = null; }
		internal static TSheetProtection Clone(TSheetProtection Self, TSheetInfo SheetInfo)
		{
			TSheetProtection Result = new TSheetProtection();
			Result.Protect = (TProtectRecord)TBaseRecord.Clone(Self.Protect, SheetInfo);
			Result.ObjProtect = (TObjProtectRecord)TBaseRecord.Clone(Self.ObjProtect, SheetInfo);
			Result.Password = (TPasswordRecord)TBaseRecord.Clone(Self.Password, SheetInfo);
			Result.SheetProtect = (TSheetProtectRecord)TBaseRecord.Clone(Self.SheetProtect, SheetInfo);
			Result.ScenProtect = (TScenProtectRecord)TBaseRecord.Clone(Self.ScenProtect, SheetInfo);
			return Result;
		}
		private static long Size(TBaseRecord R) { return R == null ? 0 : R.TotalSize(); }
		internal long TotalSize() { return Size(Protect) + Size(ObjProtect) + Size(Password) + Size(SheetProtect) + Size(ScenProtect); }
		private static void Save(TBaseRecord R, TOle2File DataStream) { if (R != null) R.SaveToStream(DataStream, 0); }
		internal void SaveFirstPart(TOle2File DataStream) { Save(Protect, DataStream); }
		internal void SaveSecondPart(TOle2File DataStream) { Save(ScenProtect, DataStream); Save(ObjProtect, DataStream); Save(Password, DataStream); Save(SheetProtect, DataStream); }
	}

	internal class TSheetSelection
	{
		private List<TSelectionRecord> FSelections = new List<TSelectionRecord>();
		internal static TSheetSelection Clone(TSheetSelection Self)
		{
			TSheetSelection Result = new TSheetSelection();
			foreach (TSelectionRecord R in Self.FSelections) Result.FSelections.Add((TSelectionRecord)TBaseRecord.Clone(R, null));
			return Result;
		}
		internal long TotalSize() { long Result = 0; foreach (TSelectionRecord R in FSelections) Result += R.TotalSize(); return Result; }
	}

	internal class TSheetNameList
	{
		private List<string> FNames = new List<string>();
		internal void Add(string name) { FNames.Add(name); }
		/// <summary>
		/// Names are compared case-sensitively and their length is not checked. So "Data" and
		/// "DATA" can both be added, and a suffix such as "_1" can take a name past 31 characters,
		/// whereas Excel treats sheet names that differ only in case as the same and allows at most
		/// 31 characters.
		/// </summary>
		internal string AddUniqueName(string name)
		{
			string Result = name;
			for (int i = 1; FNames.Contains(Result); i++) Result = name + "_" + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
			FNames.Add(Result);
			return Result;
		}
		internal void Clear() { FNames.Clear(); }
		internal void DeleteSheet(string name) { FNames.Remove(name); }
	}

	internal class TContinueRecord : TxBaseRecord { internal TContinueRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TBoundSheetRecord : TxBaseRecord
	{
		internal TBoundSheetRecord(int aId, byte[] aData) : base(aId, aData) { }
		internal TBoundSheetRecord(int aOptionFlags, string aSheetName) : base((int)TBiff8RecordType.BoundSheet, new byte[6]) { OptionFlags = aOptionFlags; SheetName = aSheetName; }
		/// <summary>BOUNDSHEET: stream position, options at 4, then the name as an 8-bit-length string at 6.</summary>
		internal string SheetName
		{
			get { string s = null; long l = 0; StrOps.GetSimpleString(false, Data, 6, false, 0, ref s, ref l); return s; }
			set
			{
				TExcelString es = new TExcelString(TStrLenLength.is8bits, value, null, false);
				byte[] NewData = new byte[6 + es.TotalSize()];
				Array.Copy(Data, 0, NewData, 0, 6);
				es.CopyToPtr(NewData, 6);
				Data = NewData;
			}
		}
		internal int OptionFlags { get { return GetWord(4); } set { SetWord(4, value); } }
		internal byte OptionFlags1 { get { return Data[4]; } set { Data[4] = value; } }
	}
	internal class TSupBookRecord : TxBaseRecord
	{
		internal TSupBookRecord(int aId, byte[] aData) : base(aId, aData) { }
		/// <summary>The SUPBOOK of the workbook's own sheets is 4 bytes: the sheet count and 0x0401.</summary>
		internal bool IsLocal { get { return Data.Length == 4 && GetWord(2) == 0x0401; } }
	}
	internal class THLinkRecord : TxBaseRecord
	{
		internal THLinkRecord(int aId, byte[] aData) : base(aId, aData) { }
		/// <summary>Writing hyperlinks is not here.</summary>
		internal static THLinkRecord CreateNew(TXlsCellRange CellRange, THyperLink HLink) { throw new NotSupportedException("Hyperlink records cannot be built."); }
		internal TScreenTipRecord Hint;
	}
	internal class TScreenTipRecord : TxBaseRecord { internal TScreenTipRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TDimensionsRecord : TxBaseRecord { internal TDimensionsRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TWindow1Record : TxBaseRecord { internal TWindow1Record(int aId, byte[] aData) : base(aId, aData) { } }
	/// <summary>WINDOW2: option flags, first visible row and column, grid line color.</summary>
	internal class TWindow2Record : TxBaseRecord
	{
		internal TWindow2Record(int aId, byte[] aData) : base(aId, aData) { }
		internal TSheetOptions Options { get { return (TSheetOptions)GetWord(0); } set { SetWord(0, (int)value); } }
		private bool GetBit(int b) { return (GetWord(0) & b) != 0; }
		private void SetBit(int b, bool value) { SetWord(0, value ? GetWord(0) | b : GetWord(0) & ~b); }
		internal bool ShowFormulaText { get { return GetBit(0x01); } set { SetBit(0x01, value); } }
		internal bool ShowGridLines { get { return GetBit(0x02); } set { SetBit(0x02, value); } }
		internal bool IsFrozen { get { return GetBit(0x08); } set { SetBit(0x08, value); } }
		internal bool HideZeroValues { get { return !GetBit(0x10); } set { SetBit(0x10, !value); } }
		internal bool IsFrozenButNoSplit { get { return GetBit(0x100); } set { SetBit(0x100, value); } }
		internal bool Selected { get { return GetBit(0x200); } set { SetBit(0x200, value); } }
		internal int FirstRow { get { return GetWord(2); } set { SetWord(2, value); } }
		internal int FirstCol { get { return GetWord(4); } set { SetWord(4, value); } }
		internal int GridLinesColorIndex { get { return GetWord(6); } set { SetWord(6, value); } }
	}
	/// <summary>SCL: the zoom as a fraction.</summary>
	internal class TSCLRecord : TxBaseRecord
	{
		internal TSCLRecord(int aId, byte[] aData) : base(aId, aData) { }
		internal int Zoom
		{
			get { int d = GetWord(2); return d == 0 ? 100 : GetWord(0) * 100 / d; }
			set { SetWord(0, value); SetWord(2, 100); }
		}
	}
	internal class TGutsRecord : TxBaseRecord { internal TGutsRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TDefColWidthRecord : TxBaseRecord { internal TDefColWidthRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TDefRowHeightRecord : TxBaseRecord { internal TDefRowHeightRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TStandardWidthRecord : TxBaseRecord { internal TStandardWidthRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TProtectRecord : TxBaseRecord { internal TProtectRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TObjProtectRecord : TxBaseRecord { internal TObjProtectRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TPasswordRecord : TxBaseRecord { internal TPasswordRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TSheetProtectRecord : TxBaseRecord { internal TSheetProtectRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TScenProtectRecord : TxBaseRecord { internal TScenProtectRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TStringRecord : TxBaseRecord { internal TStringRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TPaletteRecord : TxBaseRecord { internal TPaletteRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TNameRecord : TxBaseRecord
	{
		internal TNameRecord(int aId, byte[] aData) : base(aId, aData) { }
		/// <summary>NAME: the sheet the name is local to (0 = global), at offset 8; the name text at 14.</summary>
		internal int RangeSheet { get { return GetWord(8) - 1; } }
		internal string Name { get { string s = null; long l = 0; StrOps.GetSimpleString(false, Data, 14, true, Data[3], ref s, ref l); return s; } }
		internal void UpdateDeletedRanges(TDeletedRanges DeletedRanges) { throw TRangeEntry.NoEdits(); }
	}
	internal class TNoteRecord : TxBaseRecord { internal TNoteRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TTXORecord : TxBaseRecord { internal TTXORecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TSelectionRecord : TxBaseRecord { internal TSelectionRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TCondFmtRecord : TxBaseRecord { internal TCondFmtRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TCFRecord : TxBaseRecord { internal TCFRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TDVRecord : TxBaseRecord { internal TDVRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TWriteAccessRecord : TxBaseRecord { internal TWriteAccessRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TWriteProtRecord : TxBaseRecord { internal TWriteProtRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TFileSharingRecord : TxBaseRecord { internal TFileSharingRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TColInfoRecord : TxBaseRecord { internal TColInfoRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TWindowProtectRecord : TxBaseRecord { internal TWindowProtectRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TProt4RevRecord : TxBaseRecord { internal TProt4RevRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class THPageBreakRecord : TxBaseRecord { internal THPageBreakRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TVPageBreakRecord : TxBaseRecord { internal TVPageBreakRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TInterfaceHdrRecord : TxBaseRecord { internal TInterfaceHdrRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TSxViewRecord : TxBaseRecord { internal TSxViewRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TBeginRecord : TxBaseRecord { internal TBeginRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TEndRecord : TxBaseRecord { internal TEndRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartBaseRecord : TxBaseRecord { internal TChartBaseRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TFilePassRecord : TxBaseRecord
	{
		internal TFilePassRecord(int aId, byte[] aData, bool aIsNew) : base(aId, aData) { }
		/// <summary>
		/// The password is not used, and the engine returned accepts no password, so an encrypted
		/// file never opens here. The aIsNew argument of the constructor above is ignored too.
		/// </summary>
		internal TEncryptionEngine CreateEncryptionEngine(string password) { return new TEncryptionEngine(); }
	}

	internal class TRowRecord : TxBaseRecord
	{
		internal TRowRecord(int aId, byte[] aData) : base(aId, aData) { }
		internal int rMinCol { get { return GetWord(2); } set { SetWord(2, value); } }
		internal int rMaxCol { get { return GetWord(4); } set { SetWord(4, value); } }
		internal bool MarkForAutofit;
		internal float AutofitAdjustment;
		internal int AutofitAdjustmentFixed, MinHeight, MaxHeight, KeepTogether;
		internal void SaveRangeToStream(TOle2File DataStream, int MinCol, int MaxCol, int Row) { SetWord(0, Row); SaveToStream(DataStream, Row); }
	}

	internal class TBlankRecord : TCellRecord { internal TBlankRecord(int aId, byte[] aData) : base(aId, aData) { } internal TBlankRecord(int aCol, int aXF) : base((int)TBiff8RecordType.Blank, aCol, aXF) { } }
	internal class TNumberRecord : TCellRecord { internal TNumberRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TRKRecord : TCellRecord { internal TRKRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TLabelRecord : TCellRecord { internal TLabelRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TBoolErrRecord : TCellRecord { internal TBoolErrRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TLabelSSTRecord : TCellRecord { internal TLabelSSTRecord(int aId, byte[] aData, TSST aSST, TFontRecordList aFontList) : base(aId, aData) { } }
	internal class TFormulaRecord : TCellRecord
	{
		internal TFormulaRecord(int aId, byte[] aData) : base(aId, aData) { }
		internal TTableRecord TableRecord;
		internal TArrayRecord ArrayRecord;
		internal bool HasSubtotal;
		/// <summary>
		/// The BIFF4 bytes are kept unchanged under the BIFF8 FORMULA id. BIFF4 formulas lack the 4
		/// unused bytes that BIFF8 places after the option flags, so their token length and tokens
		/// sit 4 bytes earlier than a BIFF8 reader expects.
		/// </summary>
		internal static TFormulaRecord CreateFromBiff4(byte[] aData) { return new TFormulaRecord((int)TBiff8RecordType.Formula, aData); }
	}
}

namespace FlexCel.XlsAdapter
{
	internal enum TPanePosition { UpperLeft, UpperRight, LowerLeft, LowerRight }

	internal struct TPoint
	{
		internal int X, Y;
		internal TPoint(int aX, int aY) { X = aX; Y = aY; }
	}

	internal class TOlePropertyName
	{
		internal long Id;
		internal string Name;
		internal TOlePropertyName(long aId, string aName) { Id = aId; Name = aName; }
	}

	/// <summary>A view over the fixed part of a BIFF8 FONT record.</summary>
	internal class TFontDat
	{
		internal const int StaticLength = 14;
		private byte[] Data;
		internal TFontDat(byte[] aData) { Data = aData; }
		internal int Height { get { return BitOps.GetWord(Data, 0); } set { BitOps.SetWord(Data, 0, value); } }
		internal int GrBit { get { return BitOps.GetWord(Data, 2); } set { BitOps.SetWord(Data, 2, value); } }
		internal int ColorIndex { get { return BitOps.GetWord(Data, 4); } set { BitOps.SetWord(Data, 4, value); } }
		internal int BoldStyle { get { return BitOps.GetWord(Data, 6); } set { BitOps.SetWord(Data, 6, value); } }
		internal int SuperSub { get { return BitOps.GetWord(Data, 8); } set { BitOps.SetWord(Data, 8, value); } }
		internal byte Underline { get { return Data[10]; } set { Data[10] = value; } }
		internal byte Family { get { return Data[11]; } set { Data[11] = value; } }
		internal byte CharSet { get { return Data[12]; } set { Data[12] = value; } }
		internal byte Reserved { get { return Data[13]; } set { Data[13] = value; } }
	}

	/// <summary>A view over a BIFF8 XF record.</summary>
	internal class TXFDat
	{
		internal const int Length = 20;
		private byte[] Data;
		internal TXFDat(byte[] aData) { Data = aData; }
		internal int Font { get { return BitOps.GetWord(Data, 0); } set { BitOps.SetWord(Data, 0, value); } }
		internal int Format { get { return BitOps.GetWord(Data, 2); } set { BitOps.SetWord(Data, 2, value); } }
		internal int Options4 { get { return BitOps.GetWord(Data, 4); } set { BitOps.SetWord(Data, 4, value); } }
		internal int Options6 { get { return BitOps.GetWord(Data, 6); } set { BitOps.SetWord(Data, 6, value); } }
		internal int Options8 { get { return BitOps.GetWord(Data, 8); } set { BitOps.SetWord(Data, 8, value); } }
		internal int Options10 { get { return BitOps.GetWord(Data, 10); } set { BitOps.SetWord(Data, 10, value); } }
		internal int Options12 { get { return BitOps.GetWord(Data, 12); } set { BitOps.SetWord(Data, 12, value); } }
		internal long Options14 { get { return BitOps.GetCardinal(Data, 14); } set { BitOps.SetCardinal(Data, 14, value); } }
		internal int Options18 { get { return BitOps.GetWord(Data, 18); } set { BitOps.SetWord(Data, 18, value); } }
	}

	internal class TRangeRecord : TxBaseRecord
	{
		internal TRangeRecord(int aId, byte[] aData) : base(aId, aData) { }
	}

	/// <summary>A list of range records of a sheet (such as its merged cells): kept, copied and saved as loaded; editing ranges is not here.</summary>
	internal abstract class TRangeEntry
	{
		internal static Exception NoEdits() { return new NotSupportedException("Editing cell ranges is not here."); }
		private List<TRangeRecord> FRecords = new List<TRangeRecord>();
		protected virtual TRangeEntry DoCopyTo(TSheetInfo SheetInfo)
		{
			TRangeEntry Result = (TRangeEntry)MemberwiseClone();
			Result.FRecords = new List<TRangeRecord>();
			foreach (TRangeRecord r in FRecords) Result.FRecords.Add((TRangeRecord)TBaseRecord.Clone(r, SheetInfo));
			return Result;
		}
		internal static TRangeEntry Clone(TRangeEntry Self, TSheetInfo SheetInfo) { return Self == null ? null : Self.DoCopyTo(SheetInfo); }
		internal void LoadFromStream(TRecordLoader RecordLoader, TRangeRecord First) { FRecords.Add(First); }
		internal void SaveToStream(TOle2File DataStream) { foreach (TRangeRecord r in FRecords) r.SaveToStream(DataStream, 0); }
		internal void SaveRangeToStream(TOle2File DataStream, TXlsCellRange CellRange) { throw NoEdits(); }
		internal long TotalSize() { long Result = 0; foreach (TRangeRecord r in FRecords) Result += r.TotalSize(); return Result; }
		internal long TotalRangeSize(TXlsCellRange CellRange) { throw NoEdits(); }
		internal void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo) { throw NoEdits(); }
		internal void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo) { throw NoEdits(); }
		internal void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo) { throw NoEdits(); }
	}

	internal class TMergedCells : TRangeEntry { }

	internal class TNoteList { }
	internal class TColInfoList { }

	internal class TShrFmlaRecordList
	{
		private List<TShrFmlaRecord> FList = new List<TShrFmlaRecord>();
		internal void Add(TShrFmlaRecord r) { FList.Add(r); }
	}

	/// <summary>Row records by row index; a missing row is null.</summary>
	internal class TRowRecordList
	{
		private List<TRowRecord> FList = new List<TRowRecord>();
		internal int Count { get { return FList.Count; } }
		internal TRowRecord this[int index] { get { return FList[index]; } }
		internal bool HasRow(int index) { return index >= 0 && index < FList.Count && FList[index] != null; }
		internal void AddRecord(int row, TRowRecord aRecord) { while (FList.Count <= row) FList.Add(null); FList[row] = aRecord; }
		internal void AddRow(int row) { if (!HasRow(row)) AddRecord(row, new TRowRecord((int)TBiff8RecordType.Row, new byte[16])); }
		internal void Clear() { FList.Clear(); }
		internal void CopyFrom(TRowRecordList Source, TSheetInfo SheetInfo)
		{
			FList.Clear();
			foreach (TRowRecord r in Source.FList) FList.Add((TRowRecord)TBaseRecord.Clone(r, SheetInfo));
		}
		internal long TotalSize { get { long Result = 0; foreach (TRowRecord r in FList) if (r != null) Result += r.TotalSize(); return Result; } }
		internal long TotalRangeSize(TXlsCellRange CellRange)
		{
			long Result = 0;
			for (int i = CellRange.Top; i <= CellRange.Bottom && i < FList.Count; i++) if (FList[i] != null) Result += FList[i].TotalSize();
			return Result;
		}
		internal void InsertAndCopyRows(int First, int Last, int DestRow, int aCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void DeleteRows(int aRow, int aCount, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void MoveRows(TXlsCellRange CellRange, int NewRow, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
	}

	/// <summary>Cell records by row; also gives formulas the names and sheets of the workbook they belong to.</summary>
	internal class TCellList
	{
		private List<TCellRecordList> FList = new List<TCellRecordList>();
		internal TFormulaCache FormulaCache = new TFormulaCache();
		internal TWorkbookGlobals Globals;
		internal TRowRecordList RowList;
		internal TColInfoList ColInfoList;
		internal TCellList(TWorkbookGlobals aGlobals, TRowRecordList aRowList, TColInfoList aColInfoList) { Globals = aGlobals; RowList = aRowList; ColInfoList = aColInfoList; }
		internal int Count { get { return FList.Count; } }
		internal TCellRecordList this[int index] { get { return FList[index]; } }
		internal void Add(TCellRecordList l) { FList.Add(l); }
		internal void AddRecord(TCellRecord aRecord, int aRow)
		{
			while (FList.Count <= aRow) FList.Add(new TCellRecordList(FormulaCache));
			FList[aRow].Add(aRecord);
		}
		internal void Clear() { FList.Clear(); }
		internal void CopyFrom(TCellList Source, TSheetInfo SheetInfo)
		{
			FList.Clear();
			foreach (TCellRecordList l in Source.FList) { TCellRecordList n = new TCellRecordList(FormulaCache); n.CopyFrom(l, SheetInfo); FList.Add(n); }
		}
		internal long TotalSize() { long Result = 0; foreach (TCellRecordList l in FList) Result += l.TotalSize; return Result; }
		internal long TotalRangeSize(TXlsCellRange CellRange) { return TotalSize(); }
		// Empty rows are kept; editing cell ranges is not here.
		internal void DeleteEmptyRowRecords(int DefaultRowHeight, int DefaultFlags, TNoteList Notes) { }
		internal void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void ClearRange(TXlsCellRange CellRange) { throw TRangeEntry.NoEdits(); }
		internal void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void ArrangeMoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }
		internal void ArrangeInsertSheet(TSheetInfo SheetInfo) { throw TRangeEntry.NoEdits(); }

		// The workbook object and its sheet, name and extern tables are not reachable from here.
		internal ExcelFile GetWorkbook { get { return null; } }
		internal TNameRecordList NameTable { get { return null; } }
		private static Exception NoTables() { return new NotSupportedException("The workbook's sheet and name tables are not here."); }
		internal string GetSheetName(int ExternSheet) { throw NoTables(); }
		internal string GetSheetNameFromNameIndex(int ExternSheet, int NameIndex) { throw NoTables(); }
		internal string GetName(int ExternSheet, int NameIndex) { throw NoTables(); }
		internal bool FindSheet(string SheetName, out int SheetIndex) { throw NoTables(); }
		internal int AddExternSheet(int Sheet1, int Sheet2) { throw NoTables(); }
		internal int AddExternSheetFromExternFile(string FileName, string Sheet1Name, string Sheet2Name) { throw NoTables(); }
		internal int EnsureExternName(int ExternSheet, string ExternName) { throw NoTables(); }
		internal byte[] ArrayFormula(int Row, int Col) { throw NoTables(); }
		internal byte[] TableFormula(int Row, int Col) { throw NoTables(); }
	}
}

namespace FlexCel.XlsAdapter
{
	// Chart records: kept with their bytes.
	internal class TChartChartRecord : TChartBaseRecord { internal TChartChartRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartFrameRecord : TChartBaseRecord { internal TChartFrameRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartSeriesRecord : TChartBaseRecord { internal TChartSeriesRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartDefaultTextRecord : TChartBaseRecord { internal TChartDefaultTextRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartTextRecord : TChartBaseRecord { internal TChartTextRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartSeriesTextRecord : TChartBaseRecord { internal TChartSeriesTextRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAxisRecord : TChartBaseRecord { internal TChartAxisRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartValueRangeRecord : TChartBaseRecord { internal TChartValueRangeRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAxisParentRecord : TChartBaseRecord { internal TChartAxisParentRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartChartFormatRecord : TChartBaseRecord { internal TChartChartFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartLegendRecord : TChartBaseRecord { internal TChartLegendRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartLegendXnRecord : TChartBaseRecord { internal TChartLegendXnRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartDataFormatRecord : TChartBaseRecord { internal TChartDataFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartShtPropsRecord : TChartBaseRecord { internal TChartShtPropsRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartObjectLinkRecord : TChartBaseRecord { internal TChartObjectLinkRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartPlotAreaRecord : TChartBaseRecord { internal TChartPlotAreaRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAreaFormatRecord : TChartBaseRecord { internal TChartAreaFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartLineFormatRecord : TChartBaseRecord { internal TChartLineFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartPieFormatRecord : TChartBaseRecord { internal TChartPieFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartMarkerFormatRecord : TChartBaseRecord { internal TChartMarkerFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartFontXRecord : TChartBaseRecord { internal TChartFontXRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartTickRecord : TChartBaseRecord { internal TChartTickRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartCatSerRangeRecord : TChartBaseRecord { internal TChartCatSerRangeRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAreaRecord : TChartBaseRecord { internal TChartAreaRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartBarRecord : TChartBaseRecord { internal TChartBarRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartLineRecord : TChartBaseRecord { internal TChartLineRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartPieRecord : TChartBaseRecord { internal TChartPieRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartRadarRecord : TChartBaseRecord { internal TChartRadarRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartScatterRecord : TChartBaseRecord { internal TChartScatterRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartSurfaceRecord : TChartBaseRecord { internal TChartSurfaceRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartDropBarRecord : TChartBaseRecord { internal TChartDropBarRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartChartLineRecord : TChartBaseRecord { internal TChartChartLineRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAttachedLabelRecord : TChartBaseRecord { internal TChartAttachedLabelRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAxisLineFormatRecord : TChartBaseRecord { internal TChartAxisLineFormatRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartIFmtRecord : TChartBaseRecord { internal TChartIFmtRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartPosRecord : TChartBaseRecord { internal TChartPosRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartALRunsRecord : TChartBaseRecord { internal TChartALRunsRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAIRecord : TChartBaseRecord { internal TChartAIRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartSerFmtRecord : TChartBaseRecord { internal TChartSerFmtRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartAxcExtRecord : TChartBaseRecord { internal TChartAxcExtRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartPlotGrowthRecord : TChartBaseRecord { internal TChartPlotGrowthRecord(int aId, byte[] aData) : base(aId, aData) { } }
	internal class TChartGelFrameRecord : TChartBaseRecord { internal TChartGelFrameRecord(int aId, byte[] aData) : base(aId, aData) { } }


	/// <summary>A BIFF8 unicode string: its length (8 or 16 bits), an options byte and the characters.</summary>
	internal class TExcelString
	{
		private TStrLenLength FLenLength;
		internal string Data;
		private bool FWide;

		/// <summary>
		/// aRTFRuns is ignored, so rich-text formatting runs are dropped. CopyToPtr never sets the
		/// rich-text bit 0x08 of the options byte or writes a run count.
		/// </summary>
		internal TExcelString(TStrLenLength aLenLength, string s, TRTFRun[] aRTFRuns, bool aForceWide)
		{
			FLenLength = aLenLength; Data = s == null ? string.Empty : s;
			FWide = aForceWide;
			foreach (char c in Data) if (c > 0xFF) FWide = true;
		}

		internal TExcelString(TStrLenLength aLenLength, ref TxBaseRecord aRecord, ref int aPos)
		{
			FLenLength = aLenLength;
			byte[] l = new byte[aLenLength == TStrLenLength.is8bits ? 1 : 2];
			BitOps.ReadMem(ref aRecord, ref aPos, l);
			int Len = l.Length == 1 ? l[0] : BitOps.GetWord(l, 0);
			byte[] opt = new byte[1];
			BitOps.ReadMem(ref aRecord, ref aPos, opt);
			// Only bit 0 of the options byte is read. In BIFF8, bit 0x08 adds a 2-byte run count
			// and bit 0x04 a 4-byte phonetic size between the options byte and the characters, and
			// this constructor would read those bytes as characters.
			FWide = (opt[0] & 1) != 0;
			byte[] chars = new byte[FWide ? Len * 2 : Len];
			BitOps.ReadMem(ref aRecord, ref aPos, chars);
			// Compressed characters are decoded with code page 1252, while BIFF8 stores them as
			// the low byte of each UTF-16 character with a zero high byte. The two differ for
			// bytes 0x80 to 0x9F: 0x80 reads here as '€' (U+20AC) rather than U+0080.
			Data = FWide ? System.Text.Encoding.Unicode.GetString(chars) : System.Text.Encoding.GetEncoding(1252).GetString(chars);
		}

		private int LenSize { get { return FLenLength == TStrLenLength.is8bits ? 1 : 2; } }
		internal int TotalSize() { return LenSize + 1 + (FWide ? 2 : 1) * Data.Length; }

		internal void CopyToPtr(byte[] Dest, int Pos)
		{
			if (LenSize == 1) Dest[Pos] = (byte)Data.Length; else BitOps.SetWord(Dest, Pos, Data.Length);
			Pos += LenSize;
			Dest[Pos++] = (byte)(FWide ? 1 : 0);
			// Writing uses code page 1252 in the same way: a character from U+0080 to U+009F stays
			// compressed, because it is not above 0xFF, but it is passed through code page 1252
			// instead of being stored as its low byte.
			byte[] chars = FWide ? System.Text.Encoding.Unicode.GetBytes(Data) : System.Text.Encoding.GetEncoding(1252).GetBytes(Data);
			Array.Copy(chars, 0, Dest, Pos, chars.Length);
		}
	}

	internal static class StrOps
	{
		/// <summary>Reads a string at Pos: its length (unless given), an options byte and the characters. StrLen is the bytes it took.</summary>
		internal static void GetSimpleString(bool Length16Bit, byte[] Data, int Pos, bool LengthGiven, long Length, ref string Result, ref long StrLen)
		{
			int p = Pos;
			long Len = Length;
			if (!LengthGiven) { if (Length16Bit) { Len = BitOps.GetWord(Data, p); p += 2; } else { Len = Data[p]; p++; } }
			bool Wide = (Data[p] & 1) != 0; p++;
			int ByteLen = (int)(Wide ? Len * 2 : Len);
			// Compressed text goes through code page 1252 here too, unlike ReadStr below, which
			// casts each byte straight to a character as BIFF8 does.
			Result = Wide ? System.Text.Encoding.Unicode.GetString(Data, p, ByteLen) : System.Text.Encoding.GetEncoding(1252).GetString(Data, p, ByteLen);
			StrLen = p + ByteLen - Pos;
		}

		internal static long GetStrLen(bool Length16Bit, byte[] Data, int Pos, bool LengthGiven, long Length)
		{
			string s = null; long Result = 0;
			GetSimpleString(Length16Bit, Data, Pos, LengthGiven, Length, ref s, ref Result);
			return Result;
		}

		/// <summary>Reads Length characters into SB; a Continue record starts with a new options byte.</summary>
		internal static void ReadStr(ref TxBaseRecord Rec, ref int Pos, System.Text.StringBuilder SB, byte OptionFlags, ref byte ActualOptionFlags, int Length)
		{
			ActualOptionFlags = OptionFlags;
			for (int i = 0; i < Length; i++)
			{
				if (Pos >= Rec.Data.Length && Rec.Continue != null) { Rec = Rec.Continue; ActualOptionFlags = Rec.Data[0]; Pos = 1; }
				if ((ActualOptionFlags & 1) != 0) { SB.Append((char)BitOps.GetWord(Rec.Data, Pos)); Pos += 2; }
				else { SB.Append((char)Rec.Data[Pos]); Pos++; }
			}
		}
	}

	/// <summary>Classes of the formula tokens (the class bits 0x20-0x60 over the base id).</summary>
	internal static class XlsTokens
	{
		private static bool Is(byte t, int baseId) { return t >= 0x20 && t < 0x80 && (t & 0x1F) == (baseId & 0x1F); }
		internal static bool Is_tk_Array(byte t) { return Is(t, 0x20); }
		internal static bool Is_tk_Name(byte t) { return Is(t, 0x23); }
		internal static bool Is_tk_Ref(byte t) { return Is(t, 0x24); }
		internal static bool Is_tk_Area(byte t) { return Is(t, 0x25); }
		internal static bool Is_tk_RefErr(byte t) { return Is(t, 0x2A); }
		internal static bool Is_tk_AreaErr(byte t) { return Is(t, 0x2B); }
		internal static bool Is_tk_RefN(byte t) { return Is(t, 0x2C); }
		internal static bool Is_tk_AreaN(byte t) { return Is(t, 0x2D); }
		internal static bool Is_tk_NameX(byte t) { return Is(t, 0x39); }
		internal static bool Is_tk_Ref3D(byte t) { return Is(t, 0x3A); }
		internal static bool Is_tk_Area3D(byte t) { return Is(t, 0x3B); }
		internal static bool Is_tk_Ref3DErr(byte t) { return Is(t, 0x3C); }
		internal static bool Is_tk_Area3DErr(byte t) { return Is(t, 0x3D); }
		internal static bool Is_tk_Operand(byte t) { return t >= 0x20 && t < 0x80 && (t & 0x1F) != 0x01 && (t & 0x1F) != 0x02 && (t & 0x1F) != 0x09; }
	}

	/// <summary>Shifting formula references on inserts is not here.</summary>
	internal static class TXlsInsertTokenArray
	{
		internal static void ArrangeInsertAndCopyRange(byte[] Data, int Start, int End, TXlsCellRange CellRange, int aRowCount, int aColCount, int CopyRowOffset, int CopyColOffset, TSheetInfo SheetInfo, bool AllowedAbsolute, object Bounds) { throw TRangeEntry.NoEdits(); }
	}

	/// <summary>A cell record loaded from a sheet that is kept but not understood.</summary>
	internal class TCellRecordWrapper : TBaseRecord
	{
		internal TCellRecord Cell;
		internal int Row;
		internal TCellRecordWrapper(TCellRecord aCell, int aRow) { Cell = aCell; Row = aRow; }
		protected override TBaseRecord DoCopyTo(TSheetInfo SheetInfo) { return new TCellRecordWrapper((TCellRecord)TBaseRecord.Clone(Cell, SheetInfo), Row); }
		internal override void SaveToStream(TOle2File Workbook, int aRow) { Cell.SaveToStream(Workbook, Row); }
		internal override int TotalSize() { return Cell.TotalSize(); }
		internal override int TotalSizeNoHeaders() { return Cell.TotalSizeNoHeaders(); }
	}

	internal static class THtmlEntities
	{
		internal static string EncodeAsHtml(string s, THtmlVersion htmlVersion, System.Text.Encoding encoding) { return System.Net.WebUtility.HtmlEncode(s); }
		internal static string EndOfTag(THtmlVersion htmlVersion) { return htmlVersion == THtmlVersion.XHTML_10 ? " />" : ">"; }
	}
}
