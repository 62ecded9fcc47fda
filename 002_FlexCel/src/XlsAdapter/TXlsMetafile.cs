/*
 * Converts metafile images between their standalone file form and the deflate-compressed form
 * stored in Xls data. ToXls strips a leading 22-byte Aldus placeable header from WMF bytes and
 * deflates the rest. ToWMF rebuilds that header from bounds kept in the Xls blob, using WmfHeader
 * as the buffer and ComputeAldusCheckSum for its last field, and then inflates the picture bytes.
 * EMF data skips the header step in both directions.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	/// <summary>
	/// This class wraps the stuff needed for the metafile header
	/// </summary>
	internal class WmfHeader
	{
		/// <summary>
		/// Each property reads or writes its own slice of this 22-byte buffer at a fixed offset, so
		/// Data returns the header exactly as last set.
		/// </summary>
		private byte[] FData;

		internal WmfHeader()
		{
			FData = new byte[22];
		}

		internal uint Key
		{
			get {return BitConverter.ToUInt32(FData, 0);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 0);}
		}

		internal short Handle
		{
			get {return BitConverter.ToInt16(FData, 4);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 4);}
		}

		internal short Left
		{
			get {return BitConverter.ToInt16(FData, 6);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 6);}
		}

		internal short Top
		{
			get {return BitConverter.ToInt16(FData, 8);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 8);}
		}
		internal short Right
		{
			get {return BitConverter.ToInt16(FData, 10);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 10);}
		}
		internal short Bottom
		{
			get {return BitConverter.ToInt16(FData, 12);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 12);}
		}
		internal ushort Inch
		{
			get {return BitConverter.ToUInt16(FData, 14);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 14);}
		}
		internal int Reserved
		{
			get {return BitConverter.ToInt32(FData, 16);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 16);}
		}
		internal ushort CheckSum
		{
			get {return BitConverter.ToUInt16(FData, 20);}
			set {BitConverter.GetBytes(value).CopyTo(FData, 20);}
		}

		internal byte[] Data
		{
			get {return FData;}
		}

	}

	internal sealed class XlsMetafiles
	{
		private XlsMetafiles()
		{
		}

		/// <summary>
		/// Saves a metafile to an XlsStream, in compressed format.
		/// </summary>
		internal static void ToXls(byte[] ImgData, Stream OutStream, bool IsEMF)
        {
            int offset = 0;
            // The length check keeps the 4-byte key read inside the array. Only WMF data that
            // starts with the placeable key loses its first 22 bytes.
            if (!IsEMF && ImgData.Length > 4)
            {
                if (BitConverter.ToUInt32(ImgData, 0) == 0x9AC6CDD7) //ALDUS Mettafile header, specific for Excel.
                {
                    offset += 22; 
                }
            }
			using (TCompressor Compressor = new TCompressor())
			{
                Compressor.Deflate(ImgData, offset, OutStream);
			}
		}

		internal static ushort ComputeAldusCheckSum(byte[] Data)
		{
			ushort Result = 0;
			// XORs every 16-bit word except the last, which is the checksum slot itself. For the
			// 22-byte header, i runs 0, 2, ..., 18, covering ten words and skipping offset 20.
			for (int i = 0; i < Data.Length - 2; i+=2)
			{
				Result ^= BitConverter.ToUInt16(Data, i);
			}
			return Result;
		}

		/// <summary>
		/// Returns a buffer that can be used as a WMF file.
		/// </summary>
		internal static void ToWMF(byte[] XlsData, int Offset, Stream OutStream, bool IsEMF)
		{
			
			if (!IsEMF)
			{
				//WmfHeader
				WmfHeader Header = new WmfHeader();
				Header.Key = 0x9AC6CDD7;
				
				// The bounds are four 32-bit values starting 4 bytes past Offset, each narrowed to
				// short. An OverflowException falls back to 0 for left and top and to 4095 for
				// right and bottom.
				try{Header.Left = (short)BitConverter.ToInt32(XlsData, Offset + 4 + 0);}
				catch (OverflowException) {Header.Left = 0;}
				try{Header.Top = (short)BitConverter.ToInt32(XlsData, Offset + 4 + 4);}
				catch (OverflowException) {Header.Top = 0;}
				try{Header.Right = (short)BitConverter.ToInt32(XlsData, Offset + 4 + 8);}
				catch (OverflowException) {Header.Right = 4095;}
				try{Header.Bottom = (short)BitConverter.ToInt32(XlsData, Offset + 4 + 12);}
				catch (OverflowException) {Header.Bottom = 4095;}
				
				Header.Inch = 0x0060;
				// Computed after every other field is set, since the checksum covers all of them.
				Header.CheckSum = ComputeAldusCheckSum(Header.Data);
				OutStream.Write(Header.Data, 0, Header.Data.Length);
			}

			//Metafile msofbtOPT
			byte Compression = XlsData[Offset + 32];

			// Only a compression byte of 0 leads to inflating the data that starts at Offset + 34.
			if (Compression == 0)
			{
				using (TCompressor Inflator = new TCompressor())
				{
					Inflator.Inflate(XlsData, Offset + 34, OutStream);
				}
			}	
		}

	}
}
