using System;
using FlexCel.Core;
#if (MONOTOUCH )
using MonoTouch.Foundation;
using MonoTouch.UIKit;
#else
#endif

namespace FlexCel.XlsAdapter
{
	internal class TEscherDwgGroupCache
	{
		internal TEscherBStoreRecord BStore;
		internal TEscherDggRecord Dgg;

		public TEscherDwgGroupCache()
		{
		}
	}

	internal class TEscherContainerRecord : TEscherRecord
	{
		internal TEscherRecordList FContainedRecords;

		internal TEscherContainerRecord(TEscherRecordHeader aEscherHeader,
			TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)

			: base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent) 
		{
			Init();
		}

		private void Init()
		{
			FContainedRecords = new TEscherRecordList();
		}

		internal override void Destroy ()
		{
			base.Destroy ();
			FContainedRecords.Destroy();
		}

		protected override TEscherRecord DoCopyTo(int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache,
			TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
            TEscherContainerRecord NewRecord = (TEscherContainerRecord)base.DoCopyTo(RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache, SheetInfo);
			NewRecord.Init();
			NewRecord.FContainedRecords.CopyFrom(RowOfs, ColOfs, FContainedRecords, NewDwgCache, NewDwgGroupCache, SheetInfo);
			return NewRecord;
		}

		internal TEscherRecordList ContainedRecords
		{
			get {return FContainedRecords;}
		}

		internal override void Load(ref TxBaseRecord aRecord, ref int aPos, bool HeaderImage)
		{
		    long RecordTotalSize = aRecord.TotalSizeNoHeaders();
			TEscherRecordHeader ERh = new TEscherRecordHeader();


			if (aPos > RecordTotalSize){XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);}
			while (!Loaded() && aPos < RecordTotalSize)
			{
				if (aRecord.Continue == null && aPos == aRecord.Data.Length) {return;} //Some buggy files (found one) have empty records in the middle of escher. they can be safely ignored.
				if (FContainedRecords.Count == 0 || LastRecord.Loaded())
				{
					BitOps.ReadMem(ref aRecord, ref aPos, ERh.Data);
					if (IsContainer(ERh.Pre))
					{
						switch ((Msofbt)ERh.Id)
						{
							case Msofbt.BstoreContainer: FContainedRecords.Add(new TEscherBStoreRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.SpgrContainer: FContainedRecords.Add(new TEscherSpgrContainerRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.SpContainer: FContainedRecords.Add(new TEscherSpContainerRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.SolverContainer: FContainedRecords.Add(new TEscherSolverContainerRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							default: FContainedRecords.Add(new TEscherContainerRecord(ERh, DwgGroupCache, DwgCache, this)); break;
						};
					}
					else
					{
						switch ((Msofbt)ERh.Id)
						{
							case Msofbt.ClientData: FContainedRecords.Add(new TEscherClientDataRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.ClientTextbox: FContainedRecords.Add(new TEscherClientTextBoxRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.ClientAnchor: if (HeaderImage)FContainedRecords.Add(new TEscherHeaderAnchorRecord(ERh, DwgGroupCache, DwgCache, this)); else FContainedRecords.Add(new TEscherImageAnchorRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.ChildAnchor: FContainedRecords.Add(new TEscherChildAnchorRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.BSE: FContainedRecords.Add(new TEscherBSERecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.Dg: FContainedRecords.Add(new TEscherDgRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.Dgg: FContainedRecords.Add(new TEscherDggRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.Sp: FContainedRecords.Add(new TEscherSpRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.Spgr: FContainedRecords.Add(new TEscherSpgrRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.OPT:FContainedRecords.Add(new TEscherOPTRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.SplitMenuColors: FContainedRecords.Add(new TEscherSplitMenuRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.ConnectorRule: FContainedRecords.Add(new TEscherConnectorRuleRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.AlignRule: FContainedRecords.Add(new TEscherAlignRuleRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.ArcRule: FContainedRecords.Add(new TEscherArcRuleRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							case Msofbt.CalloutRule: FContainedRecords.Add(new TEscherCallOutRuleRecord(ERh, DwgGroupCache, DwgCache, this)); break;
							default: FContainedRecords.Add(new TEscherDataRecord(ERh, DwgGroupCache, DwgCache, this)); break;
						};
					}
				}
				
				LastRecord.Load(ref aRecord, ref aPos, HeaderImage);
				if (LastRecord.Loaded())
				{
					LoadedDataSize += (int)LastRecord.TotalSizeNoSplit();
					LastRecord.AfterCreate();
				}
			}
		}

		internal override void SaveToStream(TOle2File DataStream, TBreakList BreakList)
		{
			base.SaveToStream(DataStream, BreakList);
			FContainedRecords.SaveToStream(DataStream, BreakList);
		}

		internal override long TotalSizeNoSplit()
		{
			return base.TotalSizeNoSplit() + FContainedRecords.TotalSizeNoSplit();
		}

		internal override bool WaitingClientData(ref TClientType ClientType)
		{
			if (FContainedRecords.Count == 0) {return false;}
			return LastRecord.WaitingClientData(ref ClientType);
		}

		internal override   void AssignClientData(TBaseClientData aClientData)
		{
			LastRecord.AssignClientData(aClientData);
		}


		internal override bool HasExternRefs()
		{
			for (int i = 0; i < FContainedRecords.Count; i++)
			{
				if (FContainedRecords[i].HasExternRefs()) return true;
			}
			return false;
		}

		internal TEscherRecord LastRecord
		{
			get
			{
				if (FContainedRecords.Count == 0) {XlsMessages.ThrowException(XlsErr.ErrLoadingEscher); }
				return FContainedRecords[FContainedRecords.Count - 1];
			}
		}

		internal override void SplitRecords(ref int NextPos, ref int RealSize, ref int NextDwg, TBreakList BreakList, int ContinueRecord, int ExtraDataLen)
		{
			base.SplitRecords(ref NextPos, ref RealSize, ref NextDwg, BreakList, ContinueRecord, ExtraDataLen);
			for (int i = 0; i < FContainedRecords.Count; i++)
			{
				FContainedRecords[i].SplitRecords(ref NextPos, ref RealSize, ref NextDwg, BreakList, ContinueRecord, ExtraDataLen);
			}
		}

		internal override  void ArrangeInsertRange(FlexCel.Core.TXlsCellRange CellRange, int aRowCount, 
			int aColCount, TSheetInfo SheetInfo, bool Forced)
		{
			base.ArrangeInsertRange(CellRange, aRowCount, aColCount, SheetInfo, Forced);
			for (int i = 0; i < FContainedRecords.Count; i++)
			{
				FContainedRecords[i].ArrangeInsertRange(CellRange, aRowCount, aColCount, SheetInfo, Forced);
			}
		}

		internal override void ArrangeMoveRange(FlexCel.Core.TXlsCellRange CellRange, 
			int NewRow, int NewCol, TSheetInfo SheetInfo)
		{
			base.ArrangeMoveRange(CellRange, NewRow, NewCol, SheetInfo);
			for (int i = 0; i < FContainedRecords.Count; i++)
			{
				FContainedRecords[i].ArrangeMoveRange(CellRange, NewRow, NewCol, SheetInfo);
			}
		}


		internal override void ClearCopiedTo()
		{
			base.ClearCopiedTo();
			for (int i = 0; i < FContainedRecords.Count; i++)
			{
				FContainedRecords[i].ClearCopiedTo();
			}
		}

		internal override TEscherRecord FindRec(Type RecClass)
		{
			for (int i = 0; i < FContainedRecords.Count; i++)
			{
				if (RecClass.IsInstanceOfType(FContainedRecords[i]))
				{
					return FContainedRecords[i];
				}
			}
			return null;
		}

		internal TEscherRecord Navigate(string ObjectPath)
		{
			return Navigate(ObjectPath, ObjectPath);
		}

		private TEscherRecord Navigate(string ObjectPath, string OriginalPath)
		{
			if (ObjectPath == null || ObjectPath.Length == 0){return this;}
			int p = ObjectPath.IndexOf("\\");
			string MyPath = ObjectPath;
			string RestPath = null;
			if (p >= 0) 
			{
				MyPath = ObjectPath.Substring(0, p);
				RestPath = ObjectPath.Substring(p + 1);
			}

			int Index = Convert.ToInt32(MyPath, System.Globalization.CultureInfo.InvariantCulture);
			if (Index < 0 || Index >= ContainedRecords.Count) {XlsMessages.ThrowException(XlsErr.ErrInvalidEscherPath, OriginalPath);}
			TEscherContainerRecord Child = ContainedRecords[Index] as TEscherContainerRecord;
			if (Child == null) {XlsMessages.ThrowException(XlsErr.ErrInvalidEscherPath, OriginalPath);}
			return Child.Navigate(RestPath, OriginalPath);
		}
	}
}
