/*
 * Builds and reads external-name records over a raw byte array. The factories put a sheet word at
 * offset 2, copy an 8-bit-length name from offset 6 and add fixed trailing bytes; the properties
 * read those same offsets back. The list wraps these records with a typed indexer.
 */
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	internal class TExternNameRecord : TxBaseRecord
	{
		internal TExternNameRecord(int aId, byte[] aData): base(aId, aData)
		{
		}

		internal static TExternNameRecord CreateAddin(string Name)
		{
			TExcelString XLLName = new TExcelString(TStrLenLength.is8bits, Name, null, false);

			// Size is 10 plus the name's encoded size, so after the name copied at offset 6
			// exactly four trailing bytes remain for the fixed values below.
			byte[] data = new byte[6 + 4 /* grbit, reserved, cch, cce, rgce*/ + XLLName.TotalSize()];
			XLLName.CopyToPtr(data, 6);
			data[data.Length - 1 - 3] = 2;
			data[data.Length - 1 - 2] = 0;
			data[data.Length - 1 - 1] = 28;
			data[data.Length - 1] = 23;
			return new TExternNameRecord((int)TBiff8RecordType.ExternName, data);
		}

		internal static TExternNameRecord CreateExternName(int SheetIndex, string Name)
		{
			TExcelString XLLName = new TExcelString(TStrLenLength.is8bits, Name, null, false);

			// Here the total is 8 plus the name size, which leaves two trailing bytes after the
			// name, both set to zero.
			byte[] data = new byte[4 + 4 /* grbit, reserved, cch, cce, rgce*/ + XLLName.TotalSize()];
			BitOps.SetWord(data, 2, SheetIndex);
			XLLName.CopyToPtr(data, 6);
			data[data.Length - 1] = 0;
			data[data.Length - 1 - 1] = 0;
			return new TExternNameRecord((int)TBiff8RecordType.ExternName, data);		
		}

		internal int SheetIndexInOtherFile
		{
			get {return GetWord(2);}
		}

		internal string Name
		{
			get
			{
				string Result = null;
				long NameOffset = 0;
				StrOps.GetSimpleString(false, Data, 7, true, NameLength, ref Result, ref NameOffset);
				return Result;
			}
		}

		internal int NameLength
		{
			get {return Data[6];}
		}
	}

	internal class TExternNameRecordList: TBaseRecordList
	{
		internal TExternNameRecordList(): base()
		{
			ItemType = typeof(TExternNameRecord);
		}

		internal TExternNameRecord this[int index]
		{
			get {return (TExternNameRecord)FList[index];}
			set {SetThis(value, index);}
		}
	}
}
