using System;
using FlexCel.Core;
namespace FlexCel.XlsAdapter

{
	/// <summary>
	/// TXlsTokenArray for references to deleted named ranges.
	/// </summary>
	internal class TXlsNamedRangeTokenArray: TXlsTokenArray
	{
		
		protected TDeletedRanges DeletedRanges;
		
		protected TXlsNamedRangeTokenArray(byte[] aData, int aatPos, int aafPos, TDeletedRanges aDeletedRanges): base(aData, aatPos, aafPos)
		{
			DeletedRanges = aDeletedRanges;
		}

		/// <summary>
		/// If first pass, it finds references to deleted names. If it is
		/// the second pass it updates the names.
		/// </summary>
		public static void UpdateDeletedRanges(byte[] aData, int aatPos, int aafPos, TDeletedRanges aDeletedRanges)
		{
			if (aDeletedRanges.Update)
			{
				new TXlsNameUpdateTokenArray(aData, aatPos, aafPos, aDeletedRanges).ArrangeTokenArray();
			}
			else
			{
				new TXlsNameFindReferencesTokenArray(aData, aatPos, aafPos, aDeletedRanges).ArrangeTokenArray();
			}
		}
		
		protected override bool FormulaIsInInsertingSheet()
		{
			// Deleting names never shifts cells, so no formula counts as being on the inserting
			// sheet.
			return false;
		}

		protected override void DoNameX(int tPos)
		{
			int xIndex = GetWord(Data, tPos); // The index of ExternSheet
			// Only names on local sheets are handled; the name index comes after the 2-byte
			// ExternSheet index.
			if (!DeletedRanges.References.IsLocalSheet(xIndex)) return;
			DoName(tPos + 2);
		}
	}

	/// <summary>
	/// TXlsTokenArray for references to deleted named ranges.
	/// In there, it updates name offsets.
	/// </summary>
	internal class TXlsNameUpdateTokenArray: TXlsNamedRangeTokenArray
	{	

		public TXlsNameUpdateTokenArray(byte[] aData, int aatPos, int aafPos, TDeletedRanges aDeletedRanges): base(aData, aatPos, aafPos, aDeletedRanges)
		{
		}
		
		protected override void DoName(int tPos)
		{
			int oldNameIndex  = GetWord(Data, tPos) - 1; //ptgName is 1 based, not 0 based.	

			// Indices outside the deleted-range table are left unchanged.
			if (oldNameIndex < 0 || oldNameIndex >= DeletedRanges.Count) return;

			int rowOffset = DeletedRanges.Offset(oldNameIndex);

			if (rowOffset == 0) return;

			// Moves the index down by the number of names deleted before it; for example index 7
			// with offset 2 becomes 5, stored as 6 because the token is 1-based.
			oldNameIndex -= rowOffset;
			SetWord(Data, tPos, oldNameIndex + 1);
			return;
		}
	}

	/// <summary>
	/// TXlsTokenArray for references to deleted named ranges.
	/// In here, it finds names that will be updated later, because they make reference to deleted names.
	/// </summary>
	internal class TXlsNameFindReferencesTokenArray: TXlsNamedRangeTokenArray
	{	
		public TXlsNameFindReferencesTokenArray(byte[] aData, int aatPos, int aafPos, TDeletedRanges aDeletedRanges):
			base(aData, aatPos, aafPos, aDeletedRanges)
		{
		}

		protected override void DoName(int tPos)
		{
			int oldNameIndex  = GetWord(Data, tPos) - 1; //ptgName is 1 based, not 0 based.	

			if (oldNameIndex < 0 || oldNameIndex >= DeletedRanges.Count) return;

			// A name is handled only once, which keeps names that refer to each other from
			// recursing without end.
			if (DeletedRanges.Referenced(oldNameIndex)) return;
			
			DeletedRanges.Reference(oldNameIndex);
			//we can't update this name yet, so lets tag it, and update it when someone actually references it.
			TNameRecord nr = DeletedRanges.Names[GetWord(Data, tPos) - 1];
			// Recurses into the referenced name's own formula so that names it refers to are
			// marked as well.
			nr.UpdateDeletedRanges(DeletedRanges);
		}

	}


}
