// Stands in for the spreadsheet library's missing internals: the Escher drawing layer of
// FlexCel.XlsAdapter (escher records, drawing caches, the sheet drawing, shape options and anchors).
// Declarations only: records keep the header and bytes they load, lists keep what is added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal enum TShapeOption
	{
		pVertices = 325, pSegmentInfo = 326, fillShadeColors = 407, lineDashStyle = 462, wzName = 896, pWrapPolygonVertices = 899
	}

	internal static class EscherIds
	{
		internal const int DggContainer = 0xF000, BStoreContainer = 0xF001;
	}

	internal class TShapeOptionList
	{
		private Dictionary<TShapeOption, object> FList = new Dictionary<TShapeOption, object>();
		internal void Add(TShapeOption key, object value) { FList[key] = value; }
	}

	internal class TBreakList
	{
		internal long StreamPosition;
		internal byte[] ExtraData;
		private List<long> FBreaks = new List<long>();
		internal TBreakList(long aStreamPosition, byte[] aExtraData) { StreamPosition = aStreamPosition; ExtraData = aExtraData; }
		internal void Add(int position, int size) { FBreaks.Add(position); }
	}

	internal class TEscherDwgCache
	{
		internal TEscherRecord Patriarch;
		internal TEscherBlipList Blip;
		internal TEscherAnchorList AnchorList;
		internal int MaxObjId;
		// 002 only makes an empty cache (all nulls); the four caches it never reads are not kept.
		internal TEscherDwgCache(int aMaxObjId, TEscherAnchorList aAnchorList, TEscherBlipList aBlip, object aCache4, object aCache5, object aCache6, object aCache7, TEscherRecord aPatriarch)
		{
			MaxObjId = aMaxObjId; AnchorList = aAnchorList; Blip = aBlip; Patriarch = aPatriarch;
		}
	}

	internal class TEscherBlipList : List<TEscherOPTRecord>
	{
		internal void FixBSEPositions() { }
	}

	internal class TEscherAnchorList : List<TEscherImageAnchorRecord> { }

	internal class TBaseClientData { }

	internal abstract class TEscherRecord
	{
		internal TEscherDwgGroupCache DwgGroupCache;
		internal TEscherDwgCache DwgCache;
		internal TEscherContainerRecord FParent;
		internal int Pre, Id, TotalDataSize, LoadedDataSize;

		internal TEscherRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
		{
			DwgGroupCache = aDwgGroupCache; DwgCache = aDwgCache; FParent = aParent;
			if (aEscherHeader != null) { Pre = aEscherHeader.Pre; Id = aEscherHeader.Id; TotalDataSize = (int)aEscherHeader.Size; }
		}

		internal TEscherContainerRecord Parent { get { return FParent; } }
		internal int Instance() { return Pre >> 4; }
		internal static bool IsContainer(int aPre) { return (aPre & 0x000F) == 0x000F; }
		internal bool Loaded() { return LoadedDataSize >= TotalDataSize; }
		internal virtual long TotalSizeNoSplit() { return 8; }
		internal virtual void AfterCreate() { }
		internal virtual void Destroy() { }
		protected virtual TEscherRecord DoCopyTo(int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache, TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
			TEscherRecord Result = (TEscherRecord)MemberwiseClone();
			Result.DwgCache = NewDwgCache; Result.DwgGroupCache = NewDwgGroupCache;
			return Result;
		}
		internal static TEscherRecord Clone(TEscherRecord Self, int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache, TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
			return Self == null ? null : Self.DoCopyTo(RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache, SheetInfo);
		}
		internal virtual void Load(ref TxBaseRecord aRecord, ref int aPos, bool HeaderImage) { }
		/// <summary>Writes the 8-byte escher header (options, id, size); record breaks are not kept here.</summary>
		internal virtual void SaveToStream(TOle2File DataStream, TBreakList BreakList)
		{
			DataStream.Write16((UInt16)Pre);
			DataStream.Write16((UInt16)Id);
			DataStream.Write32((UInt32)(TotalSizeNoSplit() - 8));
		}
		internal virtual bool WaitingClientData(ref TClientType ClientType) { return false; }
		internal virtual void AssignClientData(TBaseClientData aClientData) { }
		internal virtual bool HasExternRefs() { return false; }
		internal virtual void SplitRecords(ref int NextPos, ref int RealSize, ref int NextDwg, TBreakList BreakList, int ContinueRecord, int ExtraDataLen) { }
		internal virtual void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo, bool Forced) { }
		internal virtual void ArrangeMoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo) { }
		internal virtual void ClearCopiedTo() { }
		internal virtual TEscherRecord FindRec(Type RecClass) { return null; }
		/// <summary>The top shape this record belongs to: its ancestor whose parent is the patriarch.</summary>
		internal TEscherRecord FindRoot()
		{
			TEscherRecord Result = this;
			while (Result.FParent != null && Result.FParent != DwgCache.Patriarch) Result = Result.FParent;
			return Result.FParent == null ? null : Result;
		}
	}

	internal class TEscherDataRecord : TEscherRecord
	{
		internal byte[] Data;
		internal TEscherDataRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent)
		{
			Data = new byte[TotalDataSize];
		}
		internal override long TotalSizeNoSplit() { return base.TotalSizeNoSplit() + TotalDataSize; }
		internal override void SaveToStream(TOle2File DataStream, TBreakList BreakList)
		{
			base.SaveToStream(DataStream, BreakList);
			DataStream.Write(Data, TotalDataSize);
		}
		/// <summary>Copies the bytes of this record out of the BIFF records that hold it.</summary>
		internal override void Load(ref TxBaseRecord aRecord, ref int aPos, bool HeaderImage)
		{
			byte[] Part = new byte[TotalDataSize - LoadedDataSize];
			BitOps.ReadMem(ref aRecord, ref aPos, Part);
			Array.Copy(Part, 0, Data, LoadedDataSize, Part.Length);
			LoadedDataSize = TotalDataSize;
		}
		protected override TEscherRecord DoCopyTo(int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache, TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
			TEscherDataRecord Result = (TEscherDataRecord)base.DoCopyTo(RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache, SheetInfo);
			Result.Data = (byte[])Data.Clone();
			return Result;
		}
	}

	internal abstract class TEscherBaseClientAnchorRecord : TEscherDataRecord
	{
		internal TEscherBaseClientAnchorRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
		internal abstract int Col1 { get; set; }
		internal abstract int Row1 { get; set; }
		internal virtual void Init() { }
		internal virtual void SaveObjectCoords(TSheet sSheet) { }
		internal virtual void RestoreObjectCoords(TSheet dSheet) { }
		internal virtual bool AllowCopy(int FirstRow, int LastRow, int FirstCol, int LastCol) { return true; }
		internal virtual bool AllowDelete(int FirstRow, int LastRow, int FirstCol, int LastCol) { return true; }
	}

	internal class TEscherRecordList
	{
		private List<TEscherRecord> FList = new List<TEscherRecord>();
		internal int Count { get { return FList.Count; } }
		internal TEscherRecord this[int index] { get { return FList[index]; } }
		internal int Add(TEscherRecord r) { FList.Add(r); return FList.Count - 1; }
		internal void Insert(int index, TEscherRecord r) { FList.Insert(index, r); }
		internal bool Find(TEscherRecord r, ref int index) { index = FList.IndexOf(r); if (index >= 0) return true; index = FList.Count; return false; }
		internal void Destroy() { foreach (TEscherRecord r in FList) r.Destroy(); FList.Clear(); }
		internal void CopyFrom(int RowOfs, int ColOfs, TEscherRecordList Source, TEscherDwgCache NewDwgCache, TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
			foreach (TEscherRecord r in Source.FList) FList.Add(TEscherRecord.Clone(r, RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache, SheetInfo));
		}
		internal void SaveToStream(TOle2File DataStream, TBreakList BreakList) { foreach (TEscherRecord r in FList) r.SaveToStream(DataStream, BreakList); }
		internal long TotalSizeNoSplit() { long Result = 0; foreach (TEscherRecord r in FList) Result += r.TotalSizeNoSplit(); return Result; }
	}

	internal class TEscherBStoreRecord : TEscherContainerRecord
	{
		internal TEscherBStoreRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherSolverContainerRecord : TEscherContainerRecord
	{
		internal TEscherSolverContainerRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}

	internal class TEscherBSERecord : TEscherDataRecord
	{
		internal int References;
		internal int BStorePos;
		internal TEscherBSERecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
		internal void AddRef() { References++; }
		internal void Release() { References--; }
		internal void SaveGraphicToStream(Stream aData, ref TXlsImgType aDataType) { }
	}

	internal class TEscherDggRecord : TEscherDataRecord
	{
		internal TEscherDggRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
		internal TEscherDggRecord(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(new TEscherRecordHeader(), aDwgGroupCache, aDwgCache, aParent) { }
		internal bool IsEmpty() { return TotalDataSize == 0; }
	}

	internal class TEscherSplitMenuRecord : TEscherDataRecord
	{
		internal TEscherSplitMenuRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
		internal TEscherSplitMenuRecord(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(new TEscherRecordHeader(), aDwgGroupCache, aDwgCache, aParent) { }
	}

	internal class TEscherClientDataRecord : TEscherDataRecord
	{
		internal TEscherClientDataRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherClientTextBoxRecord : TEscherClientDataRecord
	{
		internal TEscherClientTextBoxRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherDgRecord : TEscherDataRecord
	{
		internal TEscherDgRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherSpRecord : TEscherDataRecord
	{
		internal TEscherSpRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherConnectorRuleRecord : TEscherDataRecord
	{
		internal TEscherConnectorRuleRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherAlignRuleRecord : TEscherDataRecord
	{
		internal TEscherAlignRuleRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherArcRuleRecord : TEscherDataRecord
	{
		internal TEscherArcRuleRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}
	internal class TEscherCallOutRuleRecord : TEscherDataRecord
	{
		internal TEscherCallOutRuleRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
	}

	internal class TEscherChildAnchorRecord : TEscherDataRecord
	{
		internal TEscherChildAnchorRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
		internal int Dx1 { get { return BitOps.GetInt32(Data, 0); } }
		internal int Dy1 { get { return BitOps.GetInt32(Data, 4); } }
		internal int Dx2 { get { return BitOps.GetInt32(Data, 8); } }
		internal int Dy2 { get { return BitOps.GetInt32(Data, 12); } }
	}

	internal class THeaderOrFooterAnchor
	{
		internal int Width, Height;
		internal THeaderOrFooterAnchor(int aWidth, int aHeight) { Width = aWidth; Height = aHeight; }
	}

	internal class TEscherHeaderAnchorRecord : TEscherBaseClientAnchorRecord
	{
		// A header image is not anchored to a cell.
		internal override int Col1 { get { return 0; } set { } }
		internal override int Row1 { get { return 0; } set { } }
		private THeaderOrFooterAnchor FAnchor = new THeaderOrFooterAnchor(0, 0);
		internal TEscherHeaderAnchorRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) { }
		internal THeaderOrFooterAnchor GetHeaderAnchor() { return FAnchor; }
		internal void SetAnchor(THeaderOrFooterAnchor aAnchor) { FAnchor = aAnchor; }
	}

	internal class TAbsoluteAnchorRect
	{
		internal TFlxAnchorType AnchorType;
		internal long x1, y1, x2, y2;
		internal TAbsoluteAnchorRect(TFlxAnchorType aAnchorType, long ax1, long ay1, long ax2, long ay2) { AnchorType = aAnchorType; x1 = ax1; y1 = ay1; x2 = ax2; y2 = ay2; }
		internal TAbsoluteAnchorRect Clone() { return (TAbsoluteAnchorRect)MemberwiseClone(); }
	}

	internal class TCropArea
	{
		internal int CropFromTop, CropFromBottom, CropFromLeft, CropFromRight;
		internal TCropArea Clone() { return (TCropArea)MemberwiseClone(); }
	}

	internal class TChildAnchor
	{
		internal double Dx1, Dy1, Dx2, Dy2;
		internal TChildAnchor(double aDx1, double aDy1, double aDx2, double aDy2) { Dx1 = aDx1; Dy1 = aDy1; Dx2 = aDx2; Dy2 = aDy2; }
	}

	internal static class EscherGraphToBSE
	{
		/// <summary>The picture-to-blip conversion is not here: adding a picture raises NotSupportedException.</summary>
		internal static TEscherBSERecord Convert(byte[] data, TXlsImgType dataType, TEscherDwgGroupCache DwgGroupCache, TEscherDwgCache DwgCache)
		{
			throw new NotSupportedException("Pictures cannot be added to a drawing.");
		}
	}

	/// <summary>The drawing of a sheet (its escher objects).</summary>
	internal class TDrawing
	{
		internal TDrawingGroup DrawingGroup;
		internal xlr RecordId;
		internal int ExtraData;
		internal TDrawing(TDrawingGroup aDrawingGroup, xlr aRecordId, int aExtraData) { DrawingGroup = aDrawingGroup; RecordId = aRecordId; ExtraData = aExtraData; }
		private List<TxBaseRecord> FRecords = new List<TxBaseRecord>();
		internal void Clear() { FRecords.Clear(); }
		internal long TotalSize() { long Result = 0; foreach (TxBaseRecord r in FRecords) Result += r.TotalSize(); return Result; }
		internal void CopyFrom(int RowOfs, int ColOfs, TDrawing Source, TSheetInfo SheetInfo)
		{
			FRecords.Clear();
			foreach (TxBaseRecord r in Source.FRecords) FRecords.Add((TxBaseRecord)TBaseRecord.Clone(r, SheetInfo));
		}
		internal void LoadFromStream(TRecordLoader RecordLoader, TWorkbookGlobals Globals, TxBaseRecord First) { FRecords.Add(First); }

		// The escher objects inside the kept records are not read here: the drawing has no objects.
		internal int DrawingCount { get { return 0; } }
		/// <summary>
		/// Always 0 in this stub, unlike FlexCel, where the count follows the shapes and pictures
		/// the sheet holds and every index below it is valid. Here every index reaches NoObject and
		/// throws ArgumentOutOfRangeException, with that index as the actual value.
		/// </summary>
		internal int ObjectCount { get { return 0; } }
		private static Exception NoObject(int Index) { return new ArgumentOutOfRangeException("Index", Index, "The drawing has no objects."); }
		internal void AssignDrawing(int Index, byte[] Data, TXlsImgType DataType) { throw NoObject(Index); }
		/// <summary>
		/// Throws NotSupportedException in this stub, while FlexCel places the image in that header
		/// or footer section.
		/// </summary>
		internal void AssignHeaderOrFooterDrawing(THeaderAndFooterPos Section, byte[] Data, TXlsImgType DataType, THeaderOrFooterImageProperties Properties) { throw new NotSupportedException("Header images cannot be set."); }
		internal void GetDrawingFromStream(int Index, string ObjectPath, Stream Data, ref TXlsImgType DataType) { throw NoObject(Index); }
		/// <summary>
		/// Leaves the stream and the type untouched in this stub, while FlexCel writes the image of
		/// that header or footer section into the stream.
		/// </summary>
		internal void GetDrawingFromStream(THeaderAndFooterPos Section, Stream Data, ref TXlsImgType DataType) { }
		internal TImageProperties GetImageProperties(int Index, bool ChartCoords) { throw NoObject(Index); }
		/// <summary>
		/// Null for every section in this stub, while FlexCel gives the image's properties when the
		/// section holds one.
		/// </summary>
		internal THeaderOrFooterImageProperties GetHeaderOrFooterImageProperties(THeaderAndFooterPos Section) { return null; }
		internal void SetImageProperties(int Index, TImageProperties Properties, TWorkSheet Sheet) { throw NoObject(Index); }
		internal int GetDrawingRow(int Index) { throw NoObject(Index); }
		internal string DrawingName(int Index) { throw NoObject(Index); }
		internal void DeleteImage(int Index) { throw NoObject(Index); }
		/// <summary>
		/// Does nothing in this stub, while FlexCel removes the image of that section.
		/// </summary>
		internal void DeleteHeaderOrFooterImage(THeaderAndFooterPos Section) { }
		internal void ClearImage(int Index) { throw NoObject(Index); }
		internal void SendToBack(int Index) { throw NoObject(Index); }
		internal void BringToFront(int Index) { throw NoObject(Index); }
		internal void SendBack(int Index) { throw NoObject(Index); }
		internal void SendForward(int Index) { throw NoObject(Index); }
		internal int ObjectIndexToImageIndex(int ObjectIndex) { throw NoObject(ObjectIndex); }
		internal int ImageIndexToObjectIndex(int ImageIndex) { throw NoObject(ImageIndex); }
		internal string ObjectName(int Index) { throw NoObject(Index); }
		internal TClientAnchor GetObjectAnchor(int Index, bool ChartCoords) { throw NoObject(Index); }
		internal void SetObjectAnchor(int Index, TClientAnchor Anchor, TWorkSheet Sheet) { throw NoObject(Index); }
		internal TShapeProperties GetObjectProperties(int Index, bool GetOptions, bool ChartCoords) { throw NoObject(Index); }
		internal void SetObjectText(int Index, string ObjectPath, TRichString Text, TFontRecordList Fonts) { throw NoObject(Index); }
		internal TFlxChart GetChart(int Index, string ObjectPath) { throw NoObject(Index); }
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, long Value) { throw NoObject(Index); }
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, int PositionInSet, bool Value) { throw NoObject(Index); }
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, string Value, bool Ascii) { throw NoObject(Index); }
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, THyperLink Value) { throw NoObject(Index); }
		/// <summary>
		/// Throws NotSupportedException in this stub, while FlexCel adds the shape to the sheet.
		/// </summary>
		internal void AddAutoShape(TShapeType ShapeType, TClientAnchor ClientAnchor, TRichString Text, TFontRecordList Fonts) { throw new NotSupportedException("Shapes cannot be added to a drawing."); }
		internal void DeleteObject(int Index) { throw NoObject(Index); }
		/// <summary>
		/// Throws NotSupportedException in this stub, while FlexCel adds the picture to the sheet.
		/// </summary>
		internal void AddImage(byte[] Data, TXlsImgType DataType, TImageProperties Properties, bool UsesObjectIndex, string ShapeName, TWorkSheet Sheet) { throw new NotSupportedException("Pictures cannot be added to a drawing."); }
	}

	internal class TFlxChart { }
}
