/*
 * Keeps a workbook's sheet records in sheet order alongside a separate list of their names, and
 * keeps the two in step. Adding, inserting and deleting a sheet each touch both collections.
 * Insertion passes the requested name through the name list, so the stored record gets the name
 * the list hands back as unique. Saving writes either every record or one chosen record, and the
 * size methods mirror those two cases.
 */
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	#region WorkBook BoundSheets
	/// <summary>
	/// This class is used to store the names used for sheets, so we can map them to indices.
	/// </summary>
	internal class TBoundSheetList
	{
		private TSheetNameList FSheetNames;
		private TBoundSheetRecordList FBoundSheets;
		internal TBoundSheetRecordList BoundSheets {get {return FBoundSheets;}}

		internal TBoundSheetList()
		{
			FSheetNames = new TSheetNameList();
			FBoundSheets = new TBoundSheetRecordList();
		}

		internal void Clear()
		{
			if (FSheetNames != null) FSheetNames.Clear();
			if (FBoundSheets != null) FBoundSheets.Clear();
		}

		internal void Add(TBoundSheetRecord aRecord)
		{
			FSheetNames.Add(aRecord.SheetName);
			FBoundSheets.Add(aRecord);
		}


		internal void SaveToStream(TOle2File DataStream)
		{
			FBoundSheets.SaveToStream(DataStream, 0);
		}

		internal void SaveToPxl(TPxlStream PxlStream, TPxlSaveData SaveData)
		{
			FBoundSheets.SaveToPxl(PxlStream, 0, SaveData);
		}

		internal void SaveRangeToStream(TOle2File DataStream, int SheetIndex)
		{
			// Valid indices run from 0 to Count - 1. Anything else raises the out-of-bounds sheet
			// error with that range before the indexer is reached.
			if (SheetIndex >= FBoundSheets.Count || SheetIndex < 0) XlsMessages.ThrowException(XlsErr.ErrSheetOutOfBounds, SheetIndex, 0, FBoundSheets.Count - 1);
			FBoundSheets[SheetIndex].SaveToStream(DataStream, 0);
		}

		internal long TotalSize()
		{
			return FBoundSheets.TotalSize;
		}

		internal long TotalRangeSize(int SheetIndex)
		{
			if (SheetIndex >= FBoundSheets.Count || SheetIndex < 0) XlsMessages.ThrowException(XlsErr.ErrSheetOutOfBounds, SheetIndex, 0, FBoundSheets.Count - 1);
			return FBoundSheets[SheetIndex].TotalSize();
		}

		internal void InsertSheet(int BeforeSheet, int OptionFlags, string SheetName)
		{
			string UniqueName = FSheetNames.AddUniqueName(SheetName);
			FBoundSheets.Insert(BeforeSheet, new TBoundSheetRecord(OptionFlags, UniqueName));
		}

		internal void DeleteSheet(int SheetIndex)
		{
			// The name is read from the record before the record is deleted, so these two lines
			// cannot be swapped.
			FSheetNames.DeleteSheet(FBoundSheets.GetSheetName(SheetIndex));
			FBoundSheets.Delete(SheetIndex);
		}

		internal TSheetNameList SheetNames {get {return FSheetNames;}}

	}
	#endregion
}
