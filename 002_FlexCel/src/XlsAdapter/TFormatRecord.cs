/*
 * Holds the records that carry number format strings, plus a style record with no extra behavior.
 * A TFormatRecord keeps a numeric id in its first word, followed by the format text with a 16-bit
 * length. It decodes that text once into a cache, writes it as an 8-bit-length string in
 * SaveToPxl, and compares to other records by id only.
 */
using System;
using System.Text;
using FlexCel.Core;

#pragma warning disable 1591

namespace FlexCel.XlsAdapter
{
	#region TStyleRecord
	internal class TStyleRecord: TxBaseRecord
	{
		internal TStyleRecord(int aId, byte[] aData): base(aId, aData)
		{
		}
	}
	#endregion


	#region TFormatRecord
	internal class TFormatRecord: TxBaseRecord, IComparable
	{
		private string FNameCache;

		internal TFormatRecord(int aId, Byte[] aData): base(aId, aData)
		{
			FNameCache = null;
		}

		internal TFormatRecord(string Fmt, int NewID): base(0x041E, null)
		{
			TExcelString FName = new TExcelString(TStrLenLength.is16bits, Fmt, null, false);
			Data = new byte[2 + FName.TotalSize()];

			SetWord(0, NewID);
			FName.CopyToPtr(Data, 2);
		}

		internal int FormatId
		{
			get
			{
				return GetWord(0);
			}
			set
			{
				SetWord(0, value);
			}
		}

		internal string Value
		{
			get
			{
                // Word 2 is the character count and byte 4 the option byte, so the characters
                // start at 5. Setting FormatId leaves this cache as it is.
                if (FNameCache == null)
                {
                    int Pos = 5;
                    TxBaseRecord Rec = this;
                    int L = GetWord(2);
                    byte dt = Data[4];
                    byte j = dt;
                    StringBuilder SB = new StringBuilder();
                    StrOps.ReadStr(ref Rec, ref Pos, SB, dt, ref j, L);
                    FNameCache = SB.ToString();
                }
				return FNameCache;
			}
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			base.SaveToPxl (PxlStream, Row, SaveData);
			PxlStream.WriteByte(0x1E);
			PxlStream.WriteString8(Value);
		}

		
		/// <summary>
		/// Equal ids compare as 0 whatever the text. A non-null argument of another type fails the
		/// cast.
		/// </summary>
		public int CompareTo(object obj)
		{
			TFormatRecord aObj = (TFormatRecord)obj;
			if (FormatId < aObj.FormatId) return -1;
			if (FormatId > aObj.FormatId) return 1;
			return 0;
		}
	}
	#endregion
}
