/*
 * Models one sheet of a workbook as a set of loaded records, exposing view, print and protection
 * settings on top of them. As records are loaded, LoadCachePointers keeps direct references to the
 * ones those settings need, such as window, pane, margins, setup, header, footer and zoom. Getters
 * read a cached record or fall back to a fixed default when it is absent. Most setters write
 * through to the record and do nothing if it is missing, while margins, zoom, header/footer and
 * printer settings can create records. TPrintableSheet adds two drawing containers and forwards
 * image and shape calls to them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

using System.Security.Cryptography;

using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal abstract  class TSheet: TBaseSection
	{
		/// <summary>
		/// Workbook-wide state shared by every sheet; the printable subclass takes its drawing
		/// group, header image store and font list from here.
		/// </summary>
		internal TWorkbookGlobals FWorkbookGlobals;

		/// <summary>
		/// Cached pointers set by LoadCachePointers. They hold the loaded record objects
		/// themselves, so property setters below change those records directly, and a null pointer
		/// means the record was not present.
		/// </summary>
		protected TWindow2Record FWindow2;
		protected TPageHeaderRecord FPageHeader;
		protected TPageFooterRecord FPageFooter;
		protected TPrintGridLinesRecord FPrintGridLines;
		protected TMarginRecord FLeftMargin;
		protected TMarginRecord FRightMargin;
		protected TMarginRecord FTopMargin;
		protected TMarginRecord FBottomMargin;
		protected TSetupRecord FSetup;
		protected TPlsRecord FPrinterDriverSettings;
		protected TPrintHeadersRecord FPrintHeaders;
		protected TPrintCenteredRecord FHCenter;
		protected TPrintCenteredRecord FVCenter;
		protected TWsBoolRecord FWSBool;
		protected TSCLRecord FZoom;
		protected TPaneRecord FPane;
		protected TGutsRecord FGuts;
		protected TRefModeRecord FRefMode;

		protected TDefColWidthRecord FDefColWidthRec;
		protected TDefRowHeightRecord FDefRowHeightRec;
		protected TStandardWidthRecord FStandardWidth;
		protected TAutoFilterInfoRecord FAutoFilterInfo;

		/// <summary>
		/// Protection records are moved out of the loaded record stream into this object, so their
		/// size is added separately in TotalSize and TotalRangeSize.
		/// </summary>
		protected TSheetProtection FSheetProtection;
		protected TSheetSelection FSheetSelection;

		/// <summary>
		/// Record list that AddMargin inserts new margin records into; every entry must be a
		/// TxBaseRecord or the cast in AddMargin throws InvalidCastException.
		/// </summary>
		protected TBaseRecordList FPrintRecords;

		internal TDimensionsRecord OriginalDimensions;
		
		/// <summary>
		/// Hooks that create or remove records in a derived sheet's own record lists; the cached
		/// pointer is expected to be set afterwards so the callers below can test it for null.
		/// </summary>
		abstract protected void AddOrRemovePane(bool Add);
		abstract protected void SetPageHeaderFooter(TPageHeaderFooterRecord P, string s);
		abstract protected void AddZoomRecord();
		abstract protected void AddStandardWidthRecord();
		abstract protected void AddPrinterDriverRecord(TPlsRecord aPlsRecord);
		abstract protected void RemovePrinterDriverRecord();

		abstract internal void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo);
		abstract internal void ArrangeMoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo);
		abstract internal void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo);
		abstract internal void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo);
		abstract internal void ClearRange(TXlsCellRange CellRange);
		abstract internal void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo);
        abstract internal void UpdateDeletedRanges(TDeletedRanges DeletedRanges);

		/// <summary>
		/// Protection and selection start empty; all cached record pointers stay null until records
		/// are loaded.
		/// </summary>
		internal TSheet(TWorkbookGlobals aWorkbookGlobals): base()
		{
			FWorkbookGlobals = aWorkbookGlobals;

			FSheetProtection = new TSheetProtection();
			FSheetSelection = new TSheetSelection();
		}

		/// <summary>
		/// MemberwiseClone copies every field, so after this base step the clone's cached record
		/// pointers still reference the source's records. Only BOF, EOF, dimensions, protection and
		/// selection are replaced with copies here. DestSheet is set only when still unset, so an
		/// outer caller's destination is kept. The code name is dropped, so the copy reports an
		/// empty CodeName.
		/// </summary>
		protected virtual TSheet DoCopyTo(TSheetInfo SheetInfo)
		{
			TSheet ResultSheet = (TSheet)MemberwiseClone();
			if (SheetInfo.DestSheet == null) SheetInfo.DestSheet = ResultSheet;

			ResultSheet.sBOF = (TBOFRecord) TBaseRecord.Clone(sBOF, SheetInfo);
			ResultSheet.sEOF = (TEOFRecord) TBaseRecord.Clone(sEOF, SheetInfo);

			ResultSheet.FCodeName = null;
			ResultSheet.OriginalDimensions = (TDimensionsRecord) TBaseRecord.Clone(OriginalDimensions, SheetInfo);
			ResultSheet.FSheetProtection = TSheetProtection.Clone(FSheetProtection, SheetInfo);
			ResultSheet.FSheetSelection = TSheetSelection.Clone(FSheetSelection);
			
			return ResultSheet;
		}

		/// <summary>
		/// FixCachePointers runs after the base clear so no cached pointer keeps referring to a
		/// discarded record; protection is cleared in place, while selection is replaced.
		/// </summary>
		internal override void Clear()
		{
			base.Clear();
			FSheetProtection.Clear();
			FSheetSelection = new TSheetSelection();
			OriginalDimensions = null;
			FixCachePointers();
		}

		/// <summary>
		/// A null sheet clones to null; otherwise the virtual DoCopyTo lets each subclass add its
		/// own deep copies.
		/// </summary>
		static internal TSheet Clone(TSheet Self, TSheetInfo SheetInfo)
		{
			if (Self == null) return null;
			return Self.DoCopyTo(SheetInfo);
		}

		internal TSheetProtection SheetProtection
		{
			get {return FSheetProtection;}
		}

		internal TSheetSelection SheetSelection
		{
			get {return FSheetSelection;}
		}

		/// <summary>
		/// Records that are not TxBaseRecord are ignored. The five protection kinds go into
		/// FSheetProtection, and R is set to null through the ref, so the caller receives null for
		/// them. Every other listed id is cached while R is left unchanged. An id not listed leaves
		/// all state untouched, and a later record with the same id replaces the earlier pointer.
		/// </summary>
		protected virtual void LoadCachePointers(ref TBaseRecord R)
		{
			TxBaseRecord xBr = R as TxBaseRecord;
			if (xBr == null) return;
			switch ((xlr)xBr.Id)
			{
				case xlr.REFMODE: FRefMode = (TRefModeRecord) R; return;
				case xlr.PROTECT: FSheetProtection.Protect = (TProtectRecord)R; R = null; return;
				case xlr.OBJPROTECT: FSheetProtection.ObjProtect = (TObjProtectRecord)R; R = null; return;
				case xlr.PASSWORD: FSheetProtection.Password = (TPasswordRecord)R; R = null; return;
				case xlr.SHEETPROTECTION: FSheetProtection.SheetProtect = (TSheetProtectRecord)R; R = null; return;
				case xlr.SCENPROTECT: FSheetProtection.ScenProtect = (TScenProtectRecord)R; R = null; return;
				case xlr.WINDOW2: FWindow2 = (TWindow2Record)R; return;
				case xlr.LEFTMARGIN: FLeftMargin = (TMarginRecord) R; return;
				case xlr.RIGHTMARGIN: FRightMargin = (TMarginRecord) R; return;
				case xlr.TOPMARGIN: FTopMargin = (TMarginRecord) R; return;
				case xlr.BOTTOMMARGIN: FBottomMargin = (TMarginRecord) R; return;
				case xlr.SETUP: FSetup = (TSetupRecord) R; return;
				case xlr.PRINTGRIDLINES: FPrintGridLines = (TPrintGridLinesRecord) R; return;
				case xlr.HEADER: FPageHeader = (TPageHeaderRecord) R; return;
				case xlr.FOOTER: FPageFooter = (TPageFooterRecord) R; return;
				case xlr.PLS: FPrinterDriverSettings = (TPlsRecord) R; return;
				case xlr.PRINTHEADERS: FPrintHeaders = (TPrintHeadersRecord) R; return;
				case xlr.HCENTER: FHCenter = (TPrintCenteredRecord) R; return;
				case xlr.VCENTER: FVCenter = (TPrintCenteredRecord) R; return;
				case xlr.GUTS: FGuts = (TGutsRecord) R; return;
				case xlr.PANE: FPane = (TPaneRecord) R; return;
				case xlr.DEFROWHEIGHT: FDefRowHeightRec = (TDefRowHeightRecord) R; return;
				case xlr.WSBOOL: FWSBool = (TWsBoolRecord) R; return;
				case xlr.DEFCOLWIDTH: FDefColWidthRec = (TDefColWidthRecord) R; return;
				case xlr.STANDARDWIDTH: FStandardWidth = (TStandardWidthRecord) R; return;
				case xlr.AUTOFILTERINFO: FAutoFilterInfo = (TAutoFilterInfoRecord) R; return;
				case xlr.SCL: FZoom = (TSCLRecord) R; return;
			}
		}

		/// <summary>
		/// This base version sets every cached pointer to null; protection and code name are not
		/// cached pointers and are left alone.
		/// </summary>
		protected virtual void FixCachePointers()
		{
			FWindow2 = null;
			FPageHeader = null;
			FPageFooter = null;
			FPrintGridLines = null;
			FLeftMargin = null;
			FRightMargin = null;
			FTopMargin = null;
			FBottomMargin = null;
			FSetup = null;
			FPrinterDriverSettings = null;
			FPrintHeaders = null;
			FHCenter = null;
			FVCenter = null;
			FWSBool = null;
			FAutoFilterInfo = null;
			FZoom = null;
			FDefColWidthRec = null;
			FDefRowHeightRec = null;
			FStandardWidth = null;
			FPane = null;
			FGuts = null;
			FRefMode = null;;
		}

		/// <summary>
		/// Protection, selection and the optional code name record are added on top of the base
		/// size, matching how LoadCachePointers separates them.
		/// </summary>
		internal override long TotalRangeSize(int SheetIndex, TXlsCellRange CellRange, TEncryptionData Encryption)
		{
			long ResultSize = base.TotalRangeSize(SheetIndex, CellRange, Encryption) + FSheetProtection.TotalSize() + 
				FSheetSelection.TotalSize();
			if (FCodeName !=null) ResultSize += FCodeName.TotalSize();
			return ResultSize;
		}

		internal override long TotalSize(TEncryptionData Encryption)
		{
			long ResultSize = base.TotalSize(Encryption) + FSheetProtection.TotalSize() + FSheetSelection.TotalSize();
			if (FCodeName !=null) ResultSize += FCodeName.TotalSize();
			return ResultSize;
		}

		protected TCodeNameRecord FCodeName;
		/// <summary>
		/// Reading gives an empty string when no code name record exists; setting always builds a
		/// new record, even for an empty string.
		/// </summary>
		internal String CodeName
		{
			get {if (FCodeName == null) return "";
				else return FCodeName.SheetName;}
			set {FCodeName = new TCodeNameRecord(value);}
		}

		/// <summary>
		/// Raw record access; assigning null removes the code name, and CodeName then reads as
		/// empty.
		/// </summary>
		internal TCodeNameRecord CodeNameRecord
		{
			get {return FCodeName;}
			set {FCodeName = value;}
		}

		virtual internal void FixRows()
		{
		}

		virtual internal void DeleteEmptyRowRecords()
		{
		}

		virtual internal void FixNotes()
		{
		}

		/// <summary>
		/// WINDOW2 holds the first row of the upper panes and the first column of the left panes;
		/// PANE holds the first row of the lower panes and the first column of the right panes.
		/// UpperLeft writes all four values. LowerRight matches no branch and changes nothing.
		/// Missing records are skipped.
		/// </summary>
		internal void ScrollWindow(TPanePosition Pane, int row, int col)
		{
			if (FWindow2 != null)
			{
				if (Pane == TPanePosition.UpperLeft || Pane == TPanePosition.UpperRight) 
				{FWindow2.FirstRow = row;}
				if (Pane == TPanePosition.UpperLeft || Pane == TPanePosition.LowerLeft)
				{FWindow2.FirstCol = col;}
			}

			if (FPane != null)
			{
				if (Pane == TPanePosition.LowerLeft || Pane == TPanePosition.UpperLeft) 
				{FPane.FirstVisibleRow = row;}
				if (Pane == TPanePosition.UpperRight || Pane == TPanePosition.UpperLeft)
				{FPane.FirstVisibleCol = col;}
			}
		}

		/// <summary>
		/// A missing WINDOW2 reads as frozen, so GetFrozenPanes still reports the pane splits and
		/// GetSplitWindow reports zero.
		/// </summary>
		protected bool Window2Frozen
		{
			get
			{return FWindow2 == null || FWindow2.IsFrozen;}
			set
			{if (FWindow2 != null) FWindow2.IsFrozen = value;}
		}
		
		/// <summary>
		/// Mirrors ScrollWindow. PANE is read after WINDOW2, so for UpperLeft the pane values win
		/// whenever a PANE record exists. LowerRight always returns (0,0).
		/// </summary>
		internal TCellAddress GetWindowScroll(TPanePosition Pane)
		{
			int r = 0;
			int c = 0; 
			if (FWindow2 != null)
			{
				if (Pane == TPanePosition.UpperLeft || Pane == TPanePosition.UpperRight) r = FWindow2.FirstRow;
				if (Pane == TPanePosition.UpperLeft || Pane == TPanePosition.LowerLeft) c = FWindow2.FirstCol;
			}

			if (FPane != null)
			{
				if (Pane == TPanePosition.LowerLeft || Pane == TPanePosition.UpperLeft) r = FPane.FirstVisibleRow;
				if (Pane == TPanePosition.UpperRight || Pane == TPanePosition.UpperLeft) c = FPane.FirstVisibleCol;
			}

			return new TCellAddress(r,c);
		}

		
		/// <summary>
		/// Row and col are counts of frozen rows and columns; both zero unfreezes and asks for the
		/// pane to be removed. For FreezePanes(3,0), RowSplit is 3 and FirstVisibleRow is raised to
		/// at least 3. ColSplit is 0, and FirstVisibleCol is raised to at least 1.
		/// </summary>
		internal void FreezePanes(int row, int col)
		{
			bool IsFrozen = row > 0 || col > 0;
			Window2Frozen = IsFrozen;
			if (FWindow2 != null) FWindow2.IsFrozenButNoSplit = IsFrozen;
			AddOrRemovePane(IsFrozen);
			// AddOrRemovePane may leave no PANE record, for example when unfreezing, and then
			// there is nothing more to set.
			if (FPane == null) return;

			int xsplit = row < 1? 1: row;
			int xcol = col < 1? 1: col;
			FPane.RowSplit = row;
			if (FPane.FirstVisibleRow < xsplit) FPane.FirstVisibleRow = xsplit;
			FPane.ColSplit = col;
			if (FPane.FirstVisibleCol < xcol) FPane.FirstVisibleCol = xcol;
			FPane.EnsureSelectedVisible();
		}

		/// <summary>
		/// A split is never frozen, so both WINDOW2 flags are cleared. The offsets go straight into
		/// the split fields, and the first visible row and column are kept at 1 or more.
		/// </summary>
		internal void SplitWindow(int xOffset, int yOffset)
		{
			bool IsFrozen = xOffset > 0 || yOffset > 0;
			Window2Frozen = false;
			if (FWindow2 != null) FWindow2.IsFrozenButNoSplit = false;
			AddOrRemovePane(IsFrozen);
			if (FPane == null) return;

			FPane.RowSplit = yOffset;
			FPane.ColSplit = xOffset;
			if (FPane.FirstVisibleRow < 1) FPane.FirstVisibleRow = 1;
			if (FPane.FirstVisibleCol < 1) FPane.FirstVisibleCol = 1;
			FPane.EnsureSelectedVisible();
		}

		/// <summary>
		/// Returns (RowSplit, ColSplit) only for a frozen layout; a split window or a missing pane
		/// gives (0,0).
		/// </summary>
		internal TCellAddress GetFrozenPanes()
		{
			if (FPane != null && Window2Frozen)
			{
				return new TCellAddress(FPane.RowSplit, FPane.ColSplit);
			}
			else
			{
				return new TCellAddress(0, 0);
			}
		}

		/// <summary>
		/// TPoint takes x first, so the column split comes before the row split, unlike
		/// GetFrozenPanes.
		/// </summary>
		internal TPoint GetSplitWindow()
		{
			if (FPane != null && !Window2Frozen)
			{
				return new TPoint(FPane.ColSplit, FPane.RowSplit);
			}
			else
			{
				return new TPoint(0, 0);
			}
		}

		/// <summary>
		/// The new record goes right after the last LEFTMARGIN, RIGHTMARGIN, TOPMARGIN,
		/// BOTTOMMARGIN, VCENTER or DEFROWHEIGHT record, searching from the end. If none exists,
		/// pos stays Count-1 and the record is appended. For [SETUP, LEFTMARGIN, X], pos is 1 and
		/// the insert goes at index 2.
		/// </summary>
		private void AddMargin(ref TMarginRecord Margin, xlr aId, double Value)
		{
			int pos = FPrintRecords.Count-1;

			int id;
			for (int i = FPrintRecords.Count-1; i >=0; i--)
			{
				id = ((TxBaseRecord)FPrintRecords[i]).Id;
				if (id == (int)xlr.LEFTMARGIN || 
					id == (int)xlr.RIGHTMARGIN || 
					id == (int)xlr.TOPMARGIN || 
					id == (int)xlr.BOTTOMMARGIN ||
					id == (int)xlr.VCENTER ||
					id == (int)xlr.DEFROWHEIGHT
					)
				{
					pos = i;
					break;
				}
			}

			// The record starts as 8 zero bytes, and the value is written through the Value
			// property after insertion.
			byte[] Data = new byte[8];

			FPrintRecords.Insert(pos + 1, new TMarginRecord((int)aId, Data));
			// Assigning through ref updates the caller's cached field, such as FLeftMargin, so a
			// later set edits this record instead of adding another.
			Margin = (TMarginRecord)FPrintRecords[pos+1];
			Margin.Value = Value;
		}

		/// <summary>
		/// Any existing PLS record is removed first, so at most one is added. The new record is
		/// placed just before the SETUP record when it is found in FRecords; otherwise it is
		/// appended.
		/// </summary>
		protected void AddPrinterDriverRecord(TPlsRecord aPlsRecord, TBaseRecordList FRecords)
		{
			if (FPrinterDriverSettings != null) RemovePrinterDriverRecord();

			int pos = FRecords.Count;
			if (FSetup != null)
			{
				for (int i = 0; i < FRecords.Count; i++)
				{
					if (FRecords[i] == FSetup)
					{
						pos = i;
						break;
					}
				}
			}

			FRecords.Insert(pos, aPlsRecord);
			FPrinterDriverSettings = aPlsRecord;
		}

		/// <summary>
		/// Walks backward so deleting an entry does not shift the indexes still to be visited;
		/// every TPlsRecord in the list is removed.
		/// </summary>
		protected static void RemovePrinterDriverRecord(TBaseRecordList FRecords)
		{
			for (int i = FRecords.Count - 1; i >= 0; i--)
			{
				if (FRecords[i] is TPlsRecord) FRecords.Delete(i);
			}
		}

		virtual internal void ArrangeCopySheet(TSheetInfo SheetInfo)
		{
		}

		virtual internal void DeleteHPageBreak(int aRow)
		{
		}

		virtual internal void DeleteVPageBreak(int aCol)
		{
		}

		virtual internal void InsertHPageBreak(int aRow)
		{
		}

		virtual internal void InsertVPageBreak(int aCol)
		{
		}

		virtual internal void ClearPageBreaks()
		{
		}

		virtual internal void CopyMiscData(TSheetInfo SheetInfo)
		{
		}


		/// <summary>
		/// Same value as the CodeName getter: an empty string when there is no code name record.
		/// </summary>
		internal String SheetCodeName
		{
			get
			{
				if (FCodeName != null) return FCodeName.SheetName;
				else return String.Empty;
			}
		}

		/// <summary>
		/// Without WINDOW2 the getter returns a fixed default set of flags, and the setter discards
		/// the value.
		/// </summary>
		internal TSheetOptions Options
		{
			get
			{
				if (FWindow2 != null)
					return FWindow2.Options;
				else
					return TSheetOptions.ShowGridLines | TSheetOptions.ShowRowColHeaders | 
						TSheetOptions.ShowZeroValues | TSheetOptions.AutomaticGridLineColor | TSheetOptions.ShowOutlineSymbols |
						TSheetOptions.Selected | TSheetOptions.Paged;
			}
			set
			{
				if	(FWindow2 != null)
					FWindow2.Options = value;
			}
		}

		/// <summary>
		/// This and the following view properties share one pattern: a missing record gives a fixed
		/// default on read and ignores writes. The defaults are Selected false, ShowGridLines true,
		/// PrintGridLines true, ShowFormulaText true, GridLinesColorIndex -1 and HideZeroValues
		/// false.
		/// </summary>
		internal bool Selected
		{
			get
			{
				if	(FWindow2 != null)
					return FWindow2.Selected;
				else
					return false;
			}
			set
			{
				if	(FWindow2 != null)
					FWindow2.Selected = value;
			}
		}

		internal bool ShowGridLines
		{
			get
			{
				if	(FWindow2 != null)
					return FWindow2.ShowGridLines;
				else
					return true;
			}
			set
			{
				if	(FWindow2 != null)
					FWindow2.ShowGridLines = value;
			}
		}

		internal bool PrintGridLines
		{
			get
			{
				if	(FPrintGridLines != null)
					return FPrintGridLines.Value;
				else
					return true;
			}
			set
			{
				if	(FPrintGridLines != null)
					FPrintGridLines.Value = value;
			}
		}

		
		internal bool ShowFormulaText
		{
			get
			{
				if	(FWindow2 != null)
					return FWindow2.ShowFormulaText;
				else
					return true;

			}
			set
			{
				if	(FWindow2 != null)
					FWindow2.ShowFormulaText = value;
			}
		}

		internal int GridLinesColorIndex
		{
			get
			{
				if	(FWindow2 != null)
					return FWindow2.GridLinesColorIndex;
				else
					return -1;
			}
			set
			{
				if	(FWindow2 != null)
					FWindow2.GridLinesColorIndex = value;
			}
		}
		
		internal bool HideZeroValues
		{
			get
			{
				if	(FWindow2 != null)
					return FWindow2.HideZeroValues;
				else
					return false;
			}
			set
			{
				if	(FWindow2 != null)
					FWindow2.HideZeroValues = value;
			}
		}

		/// <summary>
		/// The setter passes the cached record even when it is null, leaving creation or removal to
		/// the derived SetPageHeaderFooter.
		/// </summary>
		internal string PageHeader
		{
			get
			{
				if	(FPageHeader != null)
					return FPageHeader.Text;
				else
					return String.Empty;
			}
			set
			{
				SetPageHeaderFooter(FPageHeader, value);
			}
		}

		internal string PageFooter
		{
			get
			{
				if	(FPageFooter != null)
					return FPageFooter.Text;
				else
					return String.Empty;
			}
			set
			{
				SetPageHeaderFooter(FPageFooter, value);
			}
		}


		/// <summary>
		/// Missing margins read as defaults built from fixed 8-byte tables through BitConverter,
		/// which uses the machine's byte order. Left and right share one default, and top and
		/// bottom share the other. Without SETUP, Header and Footer keep whatever TXlsMargins
		/// starts with.
		/// </summary>
		internal TXlsMargins Margins
		{
			get
			{
				byte[] BD = new byte[] {0xFC, 0xFD, 0x7E, 0xBF, 0xDF, 0xEF, 0xE7, 0x3F};
				byte[] TB = new byte[] {0xE0, 0xEF, 0xF7, 0xFB, 0xFD, 0x7E, 0xEF, 0x3F};

				TXlsMargins Result = new TXlsMargins();

				if (FLeftMargin != null) Result.Left = FLeftMargin.Value;
				else Result.Left = System.BitConverter.ToDouble(BD, 0);

				if (FRightMargin != null) Result.Right = FRightMargin.Value;
				else Result.Right = System.BitConverter.ToDouble(BD, 0);
								
				if (FTopMargin != null) Result.Top = FTopMargin.Value;
				else Result.Top = System.BitConverter.ToDouble(TB, 0);

				if (FBottomMargin != null) Result.Bottom = FBottomMargin.Value;
				else Result.Bottom = System.BitConverter.ToDouble(TB, 0);

				if (FSetup != null)
				{
					Result.Header = FSetup.HeaderMargin;
					Result.Footer = FSetup.FooterMargin;
				}

				return Result;
			}
			// Missing margin records are created by AddMargin, but header and footer margins are
			// only stored when a SETUP record exists.
			set
			{
				if (FLeftMargin == null) AddMargin(ref FLeftMargin, xlr.LEFTMARGIN, value.Left);
				else FLeftMargin.Value = value.Left;

				if (FRightMargin == null) AddMargin(ref FRightMargin, xlr.RIGHTMARGIN, value.Right);
				else FRightMargin.Value = value.Right;

				if (FTopMargin == null) AddMargin(ref FTopMargin, xlr.TOPMARGIN, value.Top);
				else FTopMargin.Value = value.Top;
				
				if (FBottomMargin == null) AddMargin(ref FBottomMargin, xlr.BOTTOMMARGIN, value.Bottom);
				else FBottomMargin.Value = value.Bottom;

				if (FSetup != null)
				{
					FSetup.HeaderMargin = value.Header;
					FSetup.FooterMargin = value.Footer;
				}
			}
		}

		/// <summary>
		/// Reads as 100 without an SCL record. The setter asks AddZoomRecord for one and returns
		/// silently if none appears; the value is not range-checked here.
		/// </summary>
		internal int SheetZoom
		{
			get
			{
				if (FZoom != null) return FZoom.Zoom;
				return 100;
			}
			set
			{
				if ((FZoom == null)) AddZoomRecord();
				if (FZoom == null) return;
				FZoom.Zoom = value;
			}
		}

		/// <summary>
		/// No REFMODE record means A1 style on read, and writes are then ignored.
		/// </summary>
		internal bool R1C1
		{
			get
			{
				if (FRefMode != null) return FRefMode.R1C1;
				else return false;
			}
			set {if (FRefMode != null) FRefMode.R1C1 = value;}
		}

		internal virtual void MergeFromSheet(TSheet Source, int BaseXF)
		{ }

		virtual internal int ChartCount
		{
			get {return 0;}
		}
		
		virtual internal TFlxChart Charts(int index)
		{
			return null;
		}

		virtual internal void RestoreObjectCoords()
		{
		}
		
		/// <summary>
		/// Base placeholders for sheets without row or column metrics; both always return 1.
		/// </summary>
		virtual internal int GetRowHeight(int aRow, bool HiddenIsZero) {return 1;}
		virtual internal int GetColWidth(int aCol, bool HiddenIsZero) {return 1;}

	}

	/// <summary>
	/// Adds two drawing containers: FDrawing for sheet objects and images, FHeaderImages for header
	/// and footer pictures. Both are tied to containers in the workbook globals.
	/// </summary>
	internal abstract class TPrintableSheet: TSheet
	{
		/// <summary>
		/// Seed for PrintOptions when there is no SETUP record; its bit with value 2 also chooses
		/// how SETUP reports the options.
		/// </summary>
		protected int DefaultPrintOptions;
		protected TDrawing FDrawing;
		protected TDrawing FHeaderImages;

		internal TPrintableSheet(TWorkbookGlobals aWorkbookGlobals): base(aWorkbookGlobals)
		{
			DefaultPrintOptions = 1; 
			FDrawing = new TDrawing(FWorkbookGlobals.DrawingGroup, xlr.MSODRAWING, 0);
			FHeaderImages = new TDrawing(FWorkbookGlobals.HeaderImages, xlr.HEADERIMG, 14);
		}

		/// <summary>
		/// The memberwise clone would share the source's drawing objects, so fresh containers are
		/// built against the destination workbook's globals and filled by copying.
		/// </summary>
		protected override TSheet DoCopyTo(TSheetInfo SheetInfo)
		{
			TPrintableSheet ResultSheet = (TPrintableSheet)base.DoCopyTo(SheetInfo);

			ResultSheet.FDrawing = new TDrawing(SheetInfo.DestGlobals.DrawingGroup, xlr.MSODRAWING, 0);
			ResultSheet.FDrawing.CopyFrom(0, 0, FDrawing, SheetInfo);

			ResultSheet.FHeaderImages = new TDrawing(SheetInfo.DestGlobals.HeaderImages, xlr.HEADERIMG, 14);
			ResultSheet.FHeaderImages.CopyFrom(0,0, FHeaderImages, SheetInfo);
			return ResultSheet;
		}

		internal override long TotalSize(TEncryptionData Encryption)
		{
			return base.TotalSize(Encryption) + FDrawing.TotalSize() + FHeaderImages.TotalSize();
		}

		internal override long TotalRangeSize(int SheetIndex, TXlsCellRange CellRange, TEncryptionData Encryption)
		{
			return base.TotalRangeSize(SheetIndex, CellRange, Encryption) + FDrawing.TotalSize() + FHeaderImages.TotalSize();
		}

		/// <summary>
		/// Null checks guard Clear against drawing containers that were never set.
		/// </summary>
		internal override void Clear()
		{
			base.Clear();
			if (FDrawing != null) FDrawing.Clear();
			if (FHeaderImages != null) FHeaderImages.Clear();

		}

		internal int DrawingCount
		{
			get {return FDrawing.DrawingCount;}
		}

		internal TDrawing Drawing
		{
			get {return FDrawing;}
		}

		internal TDrawing HeaderImages
		{
			get {return FHeaderImages;}
		}

		internal void AssignDrawing(int Index, byte[] Data, TXlsImgType DataType)
		{
			FDrawing.AssignDrawing(Index, Data, DataType);
		}

		internal void AssignHeaderOrFooterDrawing(THeaderAndFooterPos Section, byte[] Data, TXlsImgType DataType, THeaderOrFooterImageProperties Properties)
		{
			FHeaderImages.AssignHeaderOrFooterDrawing(Section, Data, DataType, Properties);
		}

		internal void GetDrawingFromStream(int Index, string ObjectPath, Stream Data, ref TXlsImgType DataType)
		{
			FDrawing.GetDrawingFromStream(Index, ObjectPath, Data, ref DataType);
		}

		internal void GetHeaderImgFromStream(THeaderAndFooterPos Section, Stream Data, ref TXlsImgType DataType)
		{
			FHeaderImages.GetDrawingFromStream(Section, Data, ref DataType);
		}

		/// <summary>
		/// Charts read image data in chart coordinates, so the call passes whether this sheet is a
		/// TFlxChart.
		/// </summary>
		internal TImageProperties GetImageProperties(int Index)
		{
			return FDrawing.GetImageProperties(Index, this is TFlxChart);
		}

		internal THeaderOrFooterImageProperties GetHeaderOrFooterImageProperties(THeaderAndFooterPos Section)
		{
			return FHeaderImages.GetHeaderOrFooterImageProperties(Section);
		}

		internal void SetImageProperties(int Index, TImageProperties Properties)
		{
			// Passes this sheet as a TWorkSheet, or null when it is another kind of sheet.
			FDrawing.SetImageProperties(Index, Properties, this as TWorkSheet);
		}

		internal int DrawingRow(int Index)
		{
			return FDrawing.GetDrawingRow(Index);
		}

		internal string DrawingName(int Index)
		{
			return FDrawing.DrawingName(Index);
		}

		internal void DeleteImage(int Index)
		{
			FDrawing.DeleteImage(Index);
		}

		internal void DeleteHeaderOrFooterImage(THeaderAndFooterPos Section)
		{
			FHeaderImages.DeleteHeaderOrFooterImage(Section);
		}

		internal void ClearImage(int Index)
		{
			FDrawing.ClearImage(Index);
		}

		internal void SendToBack(int Index)
		{
			FDrawing.SendToBack(Index);
		}
	
		internal void BringToFront(int Index)
		{
			FDrawing.BringToFront(Index);
		}
	
		internal void SendBack(int Index)
		{
			FDrawing.SendBack(Index);
		}

		internal void SendForward(int Index)
		{
			FDrawing.SendForward(Index);
		}

		internal int ObjectCount
		{
			get {return FDrawing.ObjectCount;}
		}

		internal int ObjectIndexToImageIndex(int ObjectIndex)
		{
			return FDrawing.ObjectIndexToImageIndex(ObjectIndex);
		}

		internal int ImageIndexToObjectIndex(int ImageIndex)
		{
			return FDrawing.ImageIndexToObjectIndex(ImageIndex);
		}

		internal string ObjectName(int Index)
		{
			return FDrawing.ObjectName(Index);
		}

		internal TClientAnchor GetObjectAnchor(int Index)
		{
			return FDrawing.GetObjectAnchor(Index, this is TFlxChart);
		}
		internal void SetObjectAnchor(int Index, TClientAnchor Anchor)
		{
			FDrawing.SetObjectAnchor(Index, Anchor, this as TWorkSheet);
		}
		internal TShapeProperties GetObjectProperties(int Index, bool GetOptions, bool ChartCoords)
		{
			return FDrawing.GetObjectProperties(Index, GetOptions, ChartCoords);
		}

		internal void SetObjectText(int Index, string ObjectPath, TRichString Text)
		{
			// Workbook fonts are passed so the rich text runs can be resolved against them.
			FDrawing.SetObjectText(Index, ObjectPath, Text, FWorkbookGlobals.Fonts);
		}

		internal TFlxChart GetChart(int Index, string ObjectPath)
		{
			return FDrawing.GetChart(Index, ObjectPath);
		}

		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, long Value)
		{
			FDrawing.SetObjectProperty(Index, ObjectPath, Id, Value);
		}
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, int PositionInSet, bool Value)
		{
			FDrawing.SetObjectProperty(Index, ObjectPath, Id, PositionInSet, Value);
		}
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, string Value, bool Ascii)
		{
			FDrawing.SetObjectProperty(Index, ObjectPath, Id, Value, Ascii);
		}
		internal void SetObjectProperty(int Index, string ObjectPath, TShapeOption Id, THyperLink Value)
		{
			FDrawing.SetObjectProperty(Index, ObjectPath, Id, Value);
		}
		internal void AddAutoShape(TShapeType ShapeType, TClientAnchor ClientAnchor, TRichString Text)
		{
			FDrawing.AddAutoShape(ShapeType, ClientAnchor, Text, FWorkbookGlobals.Fonts);
		}

		internal void DeleteObject(int Index)
		{
			FDrawing.DeleteObject(Index);
		}
		
		internal void AddImage(byte[] Data, TXlsImgType DataType, TImageProperties Properties)
		{
			// Properties must be non-null because its ShapeName is read before the call.
			FDrawing.AddImage(Data, DataType, Properties, false, Properties.ShapeName, this as TWorkSheet);
		}

		/// <summary>
		/// The getter wraps the raw PLS bytes in a new object on each call. The setter removes the
		/// record for null or empty data; otherwise it copies the bytes so later changes to the
		/// caller's array do not reach the record.
		/// </summary>
		internal TPrinterDriverSettings PrinterDriverSettings
		{
			get
			{
				if (FPrinterDriverSettings == null) 
					return null;
				else
					return new TPrinterDriverSettings(FPrinterDriverSettings.Data);
			}
			set	
			{
				if (value == null || value.GetData() == null) 
				{
					RemovePrinterDriverRecord();
				}
				else
				{
					byte[] D = new byte[value.GetData().Length];
					value.GetData().CopyTo(D, 0);
					AddPrinterDriverRecord(new TPlsRecord((int)xlr.PLS, D));

					// Clears the bit with value 4 after driver settings are stored; for example,
					// options 5 become 1.
					PrintOptions = (byte)(PrintOptions & ~4);
				}
			}
		}

		/// <summary>
		/// Without SETUP the getter returns DefaultPrintOptions unchanged. With the default of 1,
		/// bit 2 is clear and true is passed to SETUP. Values outside 0..65535 throw, and valid
		/// values are dropped when no SETUP exists.
		/// </summary>
		internal int PrintOptions
		{
			get
			{
				if (FSetup == null) return DefaultPrintOptions;
				return FSetup.GetPrintOptions((DefaultPrintOptions & 2) == 0);
			}
			set
			{
				if ((value < 0 || value > 65535)) XlsMessages.ThrowException(XlsErr.ExcelInvalidValue, value, "PrintOptions", 0, 65535);
				if (FSetup != null) FSetup.SetPrintOptions(value);
			}
		}

		/// <summary>
		/// Reads Undefined without SETUP; the setter rejects values outside 0..65535 and is ignored
		/// without SETUP.
		/// </summary>
		internal TPaperSize PaperSize
		{
			get
			{
				if (FSetup == null) return TPaperSize.Undefined;
				return (TPaperSize)FSetup.PaperSize;
			}
			set
			{
				if ((int)value < 0 || (int)value > 65535) XlsMessages.ThrowException(XlsErr.ExcelInvalidValue,value, "PrintPageSize", 0, 65535);
				if (FSetup != null) FSetup.PaperSize = (int)value;
			}
		}
	}
}
