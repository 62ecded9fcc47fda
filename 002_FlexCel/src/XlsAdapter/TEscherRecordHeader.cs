/*
 * Keeps an Escher record header as an 8-byte buffer: Pre, Id and Size read and write bytes 0-1,
 * 2-3 and 4-7 in place, so callers such as the container loader can fill Data directly.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FlexCel.XlsAdapter
{
	internal class TEscherRecordHeader
	{
		private byte[] FData;
		
		internal TEscherRecordHeader()
		{
			FData = new byte[8];
		}

		internal TEscherRecordHeader(byte[] aData)
		{
			// Stores the given array itself, so both sides share later changes.
			FData = aData;
		}

		internal TEscherRecordHeader(int aPre, int aId, long aSize)
		{
			FData = new byte[8];
			Pre = aPre;
			Id = aId;
			Size = aSize;
		}

		internal byte[] Data
		{
			get {return FData;}
		}

		internal int Pre
		{
			get { return BitConverter.ToUInt16(FData, 0); }
			set {BitConverter.GetBytes((ushort)value).CopyTo(FData, 0);}
		}

		internal int Id
		{
			get { return BitConverter.ToUInt16(FData, 2); }
			set { BitConverter.GetBytes((ushort)value).CopyTo(FData, 2);}
		}

		internal long Size
		{
			get { return BitConverter.ToUInt32(FData, 4); }
			// The cast to uint keeps only the low 32 bits of the value.
			set { BitConverter.GetBytes((uint)value).CopyTo(FData, 4);}
		}

		internal int Length
		{
			get {return FData.Length;}
		}
	}
}
