/*
 * Keeps a sheet type that cannot be edited so it can be saved again unchanged. LoadFromStream
 * reads its records until the EOF record and stores most of them in one list. The BOF, EOF and
 * code name records are held apart, and dimensions and unknown records are dropped. Header and
 * footer edits and printer driver changes act on that same list. Range edits do nothing, and range
 * sizing or saving uses the whole sheet.
 */
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Represents a sheet that we don't support, but we can preserve.
	/// </summary>
	internal class TFlxUnsupportedSheet: TSheet
	{
		private TSheetRecordList FSheetRecords;

		internal TFlxUnsupportedSheet(TWorkbookGlobals aWorkbookGlobals): base(aWorkbookGlobals)
		{
			FSheetRecords = new TSheetRecordList();
			// Print records share the sheet list, so header, footer and printer driver changes
			// reach the records that get saved.
			FPrintRecords = FSheetRecords;
		}

		protected override void SetPageHeaderFooter(TPageHeaderFooterRecord P, string s)
		{
			if (P == null) return;

			// Keeps the list's size total in step with the text change: a record growing from 40
			// to 52 bytes adds 12.
			int OldSize = P.DataSize;
			P.Text = s;
			FSheetRecords.AdaptSize(P.DataSize - OldSize);
		}

		protected override void AddZoomRecord()
		{
		}

		protected override void AddStandardWidthRecord()
		{
		}


		protected override void AddOrRemovePane(bool Add)
		{
		}

		protected override void AddPrinterDriverRecord(TPlsRecord aPlsRecord)
		{
			AddPrinterDriverRecord(aPlsRecord, FSheetRecords);
		}

		protected override void RemovePrinterDriverRecord()
		{
			RemovePrinterDriverRecord(FSheetRecords);
		}

		protected override void FixCachePointers()
		{
			base.FixCachePointers ();
			for (int i = 0; i < FSheetRecords.Count; i++)
			{
				// Only items that are TxBaseRecord get their cache pointers reloaded.
				TBaseRecord R = FSheetRecords[i] as TxBaseRecord;
				if (R != null) LoadCachePointers(ref R);
			}
		}

		protected override TSheet DoCopyTo(TSheetInfo SheetInfo)
		{
			TFlxUnsupportedSheet res = (TFlxUnsupportedSheet)base.DoCopyTo (SheetInfo);
			// The copy gets its own list so it does not share records with the source, and its
			// print records are re-pointed to that list.
			res.FSheetRecords = new TSheetRecordList();
			res.FSheetRecords.CopyFrom(FSheetRecords, SheetInfo);
			res.FPrintRecords = res.FSheetRecords;
			res.FixCachePointers();
			return res;
		}

		internal override long TotalSize(TEncryptionData Encryption)
		{
			return base.TotalSize(Encryption) + FSheetRecords.TotalSize;
		}


		internal override long TotalRangeSize(int SheetIndex, TXlsCellRange CellRange, TEncryptionData Encryption)
		{
			//Ranges are not copied on these sheets; the whole sheet is used.
			return TotalSize(Encryption);
		}

		internal override void LoadFromStream(TRecordLoader RecordLoader, TBOFRecord First)
		{
			// Clearing first stops a reload from appending to records already held.
			Clear();

			int ThisBlockID = 0;

			do 
			{
				// The id is read before loading, so the loop ends only after the EOF record itself
				// has been taken in.
				ThisBlockID = RecordLoader.RecordHeader.Id;
				int IgnoreLength = 0;
				TBaseRecord R = RecordLoader.LoadRecord(ref IgnoreLength, false);
				LoadCachePointers(ref R);
				TCellRecord C = R as TCellRecord;
				// Cell records are wrapped together with the ignore length the loader reported.
				if (C != null) R = new TCellRecordWrapper(C, IgnoreLength);

				if (R is TBOFRecord)
				{
					// A nested BOF inside the sheet makes the file invalid.
					XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
				}
				else if (R == null) //unknown record or repeated rk, bool, blank, etc.
				{
					R = null;
				}
				else if (R is TDimensionsRecord)
				{
					// Dimensions are kept apart and left out of the list.
					OriginalDimensions = (TDimensionsRecord)R;
					R = null;
				}
				else if (R is TEOFRecord)
				{
					// EOF stays outside the list so SaveToStream can write it last.
					sEOF = (TEOFRecord)R;
				}
				else if (R is TCodeNameRecord)
				{
					FCodeName = (TCodeNameRecord)R;
				}
				else
				{
					FSheetRecords.Add(R);
				}
			}
			while (ThisBlockID != (int)xlr.EOF);

			// First is the BOF that the caller had already read.
			sBOF = First;
		}

		internal override void SaveToPxl(TPxlStream PxlStream, TPxlSaveData SaveData)
		{
			//We can't save to Pxl, but don't need to throw an exception as tracking errors on unsupported sheets make no sense.
		}

		internal override void SaveToStream(TOle2File DataStream, bool ThrowExceptionOnTooManyBreaks)
		{
			// Both ends must exist, or the output would lack its BOF or EOF.
			if (sBOF == null || sEOF == null) XlsMessages.ThrowException(XlsErr.ErrSectionNotLoaded);
			sBOF.SaveToStream(DataStream, 0);
			FSheetRecords.SaveFirstPart(DataStream, xlr.SETUP, xlr.SETUP, xlr.SETUP, xlr.DEFCOLWIDTH, xlr.DIMENSIONS);
			// Protection records are written between the two parts of the sheet list.
			FSheetProtection.SaveFirstPart(DataStream);
			
			FSheetRecords.SaveSecondPart(DataStream);			
			FSheetProtection.SaveSecondPart(DataStream);			
			if (FCodeName != null) FCodeName.SaveToStream(DataStream, 0);
			sEOF.SaveToStream(DataStream, 0);
		}

		internal override void SaveRangeToStream(TOle2File DataStream, int SheetIndex, TXlsCellRange CellRange, bool ThrowExceptionOnTooManyBreaks)
		{
			//Ranges are not copied on these sheets; the whole sheet is saved.
			SaveToStream(DataStream, ThrowExceptionOnTooManyBreaks);
		}

		internal override void Clear()
		{
			base.Clear();
			if (FSheetRecords != null) FSheetRecords.Clear();
		}

		/// <summary>
		/// Stored records are kept as read, so copy and range changes leave them alone.
		/// </summary>
		internal override void ArrangeCopySheet(TSheetInfo SheetInfo)
		{
		}

		internal override void ArrangeInsertRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
		}

		internal override void ArrangeMoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
		}

		internal override void InsertAndCopyRange(TXlsCellRange SourceRange, int DestRow, int DestCol, int aRowCount, int aColCount, TRangeCopyMode CopyMode, TSheetInfo SheetInfo)
		{
		}

		internal override void DeleteRange(TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
		{
		}

		internal override void MoveRange(TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
		}

		internal override void ClearRange(TXlsCellRange CellRange)
		{
		}

		internal override void UpdateDeletedRanges(TDeletedRanges DeletedRanges)
		{
		}
	}

}
