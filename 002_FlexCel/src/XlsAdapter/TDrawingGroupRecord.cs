/*
 * Holds a workbook's Escher drawing-group container and moves it between BIFF records and memory.
 * LoadFromStream reads the container from a first record and from as many following records of the
 * expected kind as it needs, skipping a fixed-size prefix in each one. SaveToStream and TotalSize
 * split it back into records through SplitRecords. EnsureDwgGroup builds a container with its
 * required child records, and Clear or ClearIfEmpty drop it. Every record the container creates
 * shares one record cache.
 */
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal class TDrawingGroupRecord : TBaseDrawingGroupRecord
	{
		internal TDrawingGroupRecord(int aId, byte[] aData): base(aId, aData)
		{
		}

	}


	internal class TDrawingRecord : TBaseDrawingRecord
	{
		internal TDrawingRecord(int aId, byte[] aData): base(aId, aData)
		{
		}

		/// <summary>
		/// Hands the work to the worksheet's drawing, which reads this record and, through the
		/// loader, any following records it needs.
		/// </summary>
		internal override void LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
		{
			ws.Drawing.LoadFromStream(RecordLoader, ws.FWorkbookGlobals, this);
		}
	}
	internal class TDrawingSelectionRecord : TXlsEscherRecord
	{
		internal TDrawingSelectionRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
	}

	internal class TDrawingGroup
	{
		private TEscherContainerRecord FDggContainer;
		private TEscherDwgGroupCache FRecordCache;
		xlr MainRecordId;
		/// <summary>
		/// Prefix that comes before the Escher data in each record. Its length is the number of
		/// bytes skipped in every record on load and the starting size on save; a zero length makes
		/// HeaderImage false.
		/// </summary>
		byte[] ExtraData;

		internal TDrawingGroup(xlr aMainRecordId, int ExtraDataSize)
		{
			FRecordCache = new TEscherDwgGroupCache();
			MainRecordId = aMainRecordId;
			ExtraData = new byte[ExtraDataSize];
			// Only prefixes longer than 12 bytes get three preset bytes; shorter prefixes stay all
			// zero.
			if (ExtraData.Length > 12)
			{
				ExtraData[0] = 0x66;
				ExtraData[1] = 0x08;
				ExtraData[12] = 2;
			}
		}

		internal TEscherDwgGroupCache RecordCache {get{return FRecordCache;}}

		internal void Clear()
		{
			FDggContainer = null;
			// A new cache is created rather than emptied, so records built earlier keep their own
			// reference.
			FRecordCache = new TEscherDwgGroupCache();
		}

		internal void ClearIfEmpty()
		{
			// Resets only when a container exists and its Dgg record reports itself empty; a
			// container with no Dgg record is kept.
			if (FDggContainer != null && FRecordCache.Dgg != null && FRecordCache.Dgg.IsEmpty())
			{
				Clear();
			}
		}

		internal bool HeaderImage
		{
			get
			{
				return ExtraData.Length > 0;
			}
		}

		internal void LoadFromStream(TRecordLoader RecordLoader, TBaseDrawingGroupRecord First)
		{
			TEscherDwgCache DwgCache = new TEscherDwgCache(0, null, null, null, null, null, null, null);

			// A group can be loaded only once, so a second drawing-group sequence in the same
			// stream is treated as invalid.
			if (FDggContainer != null) XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);

			TxBaseRecord Rec = First;
			TxBaseRecord AnRec = First;
			int Ofs = 0;

			// Reads the prefix into a scratch buffer only to move Ofs past it; the bytes
			// themselves are not kept.
			byte[] b = new byte[ExtraData.Length];
			BitOps.ReadMem(ref Rec, ref Ofs, b);

			TEscherRecordHeader eHeader = new TEscherRecordHeader();
			BitOps.ReadMem(ref Rec, ref Ofs, eHeader.Data);

			FDggContainer = new TEscherContainerRecord(eHeader, FRecordCache, DwgCache, null);
			while (!FDggContainer.Loaded())
			{
				// Moves to the next record only when the current one and its continuations are
				// used up, and the container still wants more data.
				if (Rec.Continue == null && Ofs == Rec.DataSize)
				{
					AnRec = RecordLoader.LoadRecord(true) as TxBaseRecord; //Exceptions are catched up the stack.
					// The next record must be of the same family as the main record id; any other
					// record type ends the load with an invalid-file error.
					if (MainRecordId != xlr.HEADERIMG)
						AnRec = AnRec as TDrawingGroupRecord;
					else
						AnRec = AnRec as THeaderImageGroupRecord;

					if (AnRec == null) XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
					Rec = AnRec;
					// Each new record starts with its own prefix, so reading resumes right after
					// it.
					Ofs = ExtraData.Length;
				}

				FDggContainer.Load(ref Rec, ref Ofs, HeaderImage);
			}
		}


		internal void SaveToStream(TOle2File DataStream)
		{
			if (FDggContainer == null) return;
			// The break list starts at the current stream position and writes the prefix at every
			// record split.
			TBreakList B = new TBreakList(DataStream.Position, ExtraData);
			int RecordCount = 0;
			int BlobSize = ExtraData.Length;
			int ActualRecordId = (int)MainRecordId;
			// The largest record chunk used when splitting depends on whether this group is stored
			// in header-image records.
			int MaxDrawingRecordSize = MainRecordId == xlr.HEADERIMG ? 2150 : 60;

			FDggContainer.SplitRecords(ref RecordCount, ref BlobSize, ref ActualRecordId, B, MaxDrawingRecordSize, ExtraData.Length);
			// Adds the final record count to the break list after SplitRecords has filled in the
			// splits.
			B.Add(0, RecordCount);
			FDggContainer.SaveToStream(DataStream, B);
		}

		internal long TotalSize()
		{
			if (FDggContainer == null) return 0;
			int RecordCount = 0;
			int BlobSize = ExtraData.Length;
			int ActualRecordId = (int)MainRecordId;

			// Runs the same split with no break list, only to accumulate the size; BlobSize starts
			// at the prefix length and SplitRecords adds to it through ref.
			FDggContainer.SplitRecords(ref RecordCount, ref BlobSize, ref ActualRecordId, null, 60, ExtraData.Length);

			return BlobSize;
		}

		internal void AddDwg()
		{
		}

		internal void EnsureDwgGroup()
		{
			TEscherDwgCache DwgCache = new TEscherDwgCache(0, null, null, null, null, null, null, null);
			// Creates an empty container the first time; later calls reuse it and only add the
			// child records that are missing.
			if (FDggContainer == null)
			{
				TEscherRecordHeader eHeader = new TEscherRecordHeader();
				eHeader.Pre = 0x0F;
				eHeader.Id = (int)EscherIds.DggContainer;
				eHeader.Size = 0;

				FDggContainer = new TEscherContainerRecord(eHeader, FRecordCache, DwgCache, null);
				FDggContainer.LoadedDataSize = (int)eHeader.Size;
			}

			// Each required child record is added only when FindRec cannot find one, so repeated
			// calls never create duplicates.
			if (FDggContainer.FindRec(typeof(TEscherDggRecord)) == null)
			{
				TEscherDggRecord eDgg = new TEscherDggRecord(FRecordCache, DwgCache, FDggContainer);
				FDggContainer.ContainedRecords.Add(eDgg);
			}

			if (FDggContainer.FindRec(typeof(TEscherBStoreRecord)) == null)
			{
				TEscherRecordHeader eHeader = new TEscherRecordHeader();
				eHeader.Pre = 0x2F;
				eHeader.Id = (int)EscherIds.BStoreContainer;
				eHeader.Size = 0;

				TEscherBStoreRecord eBStore = new TEscherBStoreRecord(eHeader, FRecordCache, DwgCache, FDggContainer);
				eBStore.LoadedDataSize = (int)eHeader.Size;
				FDggContainer.ContainedRecords.Add(eBStore);
			}

			if (FDggContainer.FindRec(typeof(TEscherOPTRecord)) == null)
			{
				TEscherOPTRecord eOpt = TEscherOPTRecord.GroupCreateFromData(FRecordCache, DwgCache, FDggContainer);
				FDggContainer.ContainedRecords.Add(eOpt);
			}

			if (FDggContainer.FindRec(typeof(TEscherSplitMenuRecord)) == null)
			{
				TEscherSplitMenuRecord eSplit = new TEscherSplitMenuRecord(FRecordCache, DwgCache, FDggContainer);
				FDggContainer.ContainedRecords.Add(eSplit);
			}
		}
	}
}
