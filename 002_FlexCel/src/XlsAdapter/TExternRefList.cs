/*
 * Holds the EXTERNSHEET entries, each three 16-bit values: a SupBook index, a first sheet and a
 * last sheet. Load fills the list from an EXTERNSHEET record. SaveToStream writes the list back as
 * one EXTERNSHEET record followed by CONTINUE records of at most 1370 entries each, and TotalSize
 * gives the byte count that write produces. InsertSheets moves the sheet indices of local-book
 * entries when sheets are inserted or deleted.
 */
using System;
using System.Collections;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// Stores one extern reference.
	/// </summary>
	internal class TExternRef
	{
		internal ushort SupBookRecord;
		internal ushort FirstSheet;
		internal ushort LastSheet;

		/// <summary>
		/// The casts keep only the low 16 bits of each argument, the two bytes each value takes
		/// when saved.
		/// </summary>
		internal TExternRef(int aSupBookRecord, int aFirstSheet, int aLastSheet)
		{
			SupBookRecord=(ushort)aSupBookRecord;
			FirstSheet=(ushort)aFirstSheet;
			LastSheet=(ushort)aLastSheet;
		}

		internal void SaveToStream(TOle2File DataStream)
		{
			DataStream.Write16(SupBookRecord);
			DataStream.Write16(FirstSheet);
			DataStream.Write16(LastSheet);
		}
	}

	/// <summary>
	/// Stores a list of extern references.
	/// </summary>
	internal class TExternRefList
	{
		protected ArrayList FList;
		protected Type ItemType;

		internal TExternRefList()
		{
			FList=new ArrayList();
			ItemType=typeof(TExternRef);
		}

		internal int Add(TExternRef a)
		{
			// The constructor sets ItemType to TExternRef, so Add and Insert refuse any other
			// class.
			if (!ItemType.IsInstanceOfType(a)) throw new ArgumentException(XlsMessages.GetString(XlsErr.ErrWrongClassAdded, ItemType.Name));

			int Result=FList.Add(a);
			
			return Result;
		}

		internal void Insert(int index, TExternRef a)
		{
			if (!ItemType.IsInstanceOfType(a)) throw new ArgumentException(XlsMessages.GetString(XlsErr.ErrWrongClassAdded, ItemType.Name));
			FList.Insert(index, a);
		}
		protected void SetThis(TExternRef value, int index)
		{
			FList[index]=value;
		}

		internal TExternRef this[int index]
		{
			get
			{
				return (TExternRef)FList[index];
			}
			set
			{
				SetThis(value, index);
			}
		}

		internal int Count
		{
			get
			{
				return FList.Count;
			}
		}

		internal void Clear()
		{
			FList.Clear();
		}

		internal void Load(TExternSheetRecord aRecord)
		{
			// The first word is the entry count. Triples start at offset 2, and Rec and Index are
			// passed by reference so each read starts where the previous one stopped.
			int sz=BitOps.GetWord(aRecord.Data, 0);
			int Index=2;
			TxBaseRecord Rec=aRecord;
			byte[] b1=new byte[2];
			byte[] b2=new byte[2];
			byte[] b3=new byte[2];

			for (int i=0; i<sz; i++)
			{
				BitOps.ReadMem(ref Rec, ref Index, b1);
				BitOps.ReadMem(ref Rec, ref Index, b2);
				BitOps.ReadMem(ref Rec, ref Index, b3);
				Add(new TExternRef(BitConverter.ToUInt16(b1,0), BitConverter.ToUInt16(b2,0), BitConverter.ToUInt16(b3,0)));
			}
		}

		internal void SaveToStream(TOle2File DataStream)
		{
			if (Count==0) 
			{
				DataStream.WriteHeader((ushort)Biff8RecordType.EXTERNSHEET, 2);
				DataStream.Write16((ushort)Count);
			}
			else
			{
				// Each record carries at most 8220 bytes of triples. For example, 1371 entries
				// give 6*1371-1 = 8225, so 8225/8220+1 = 2 records. The first record holds 1370
				// entries and the last holds (8225%8220+1)/6 = 1.
				int RecordCount=((6*Count-1)/(8220))+1;
				for (int i=0; i<RecordCount;i++)
				{
					int DataSize;
					
					if (i<RecordCount-1) 
					{
						DataSize=1370; //8220/6 max number of groups of 3 shorts in a record.
					}
					else
					{
						DataSize=((6*Count-1)%(8220)+1)/6; //Remaining data.
					}

					int RecordSize=DataSize*6;
					ushort RecordType=(ushort)Biff8RecordType.CONTINUE;
					if (i==0) 
					{
						RecordType=(ushort)Biff8RecordType.EXTERNSHEET;
						// Only the first record is EXTERNSHEET, and only it carries the 2-byte
						// entry count before its triples.
						RecordSize+=2;
					}

					DataStream.WriteHeader(RecordType, (ushort)RecordSize);
					if (i==0) DataStream.Write16((ushort)Count);
					for (int j=i*1370; j<i*1370+DataSize; j++) this[j].SaveToStream(DataStream);
				}
			}
		}

		internal long TotalSize()
		{
			// This follows SaveToStream: a 2-byte count, a 4-byte header per record and 6 bytes
			// per entry. An empty list is one header plus the count, 6 bytes.
			if (Count==0) return 6;
			else return 2+((6*Count-1)/(8220)+1)*4+6*Count;
		}

		internal void InsertSheets(int BeforeSheet, int SheetCount, TSupBookRecordList SupBooks)
		{
			for (int i=0; i< Count; i++)
			{
				int SupR=this[i].SupBookRecord;
				// Only entries whose SupBook index is in range and whose SupBook is local point to
				// this workbook's sheets. When SheetCount is negative, sheets BeforeSheet up to
				// BeforeSheet-SheetCount-1 are removed.
				if (SupR>=0 && SupR<SupBooks.Count && SupBooks[SupR].IsLocal)
				{
					//hide references to sheets deleted
					if (this[i].FirstSheet>=BeforeSheet && this[i].FirstSheet<BeforeSheet-SheetCount) this[i].FirstSheet=65535;
					if (this[i].LastSheet>=BeforeSheet && this[i].LastSheet<BeforeSheet-SheetCount) this[i].LastSheet=65535;

					//correct SheetReferences given the inserted or deleted sheets.
					if (this[i].FirstSheet<65534 && this[i].FirstSheet>=BeforeSheet) BitOps.IncWord(ref this[i].FirstSheet, SheetCount, 65530);
					if (this[i].LastSheet<65534 && this[i].LastSheet>=BeforeSheet) BitOps.IncWord(ref this[i].LastSheet, SheetCount, 65530);
				}
			}
		}
	}
}
