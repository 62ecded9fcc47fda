/*
 * Converts between a cell format (TFlxFormat) and the packed bytes of an XF record, and keeps a
 * list of these records. The TXFRecord constructor resolves the font and format through
 * TFontRecordList and TFormatRecordList, then packs every attribute into bit fields. FlxFormat,
 * FillUsedColors and SaveToPxl read the same fields back. Colors are stored as palette index plus
 * 7 and read back minus 7. TXFRecordList keeps a hash cache from byte content to position, updated
 * in OnAdd and OnDelete, so FindFormat can find a record with identical bytes without scanning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FlexCel.Core;

#pragma warning disable 1591

namespace FlexCel.XlsAdapter
{
#pragma warning disable 1591

	#region TXFRecord
	internal class TXFRecord: TxBaseRecord
	{
		private TXFDat XFDat;
		
			
		internal TXFRecord(int aId, Byte[] aData): base(aId, aData)
		{
			Init();
		}

		/// <summary>
		/// Rebuilds XFDat from the current Data. DoCopyTo calls it so a copy reads its own bytes.
		/// </summary>
		public void Init()
		{
			XFDat = new TXFDat(Data);
		}

		
		internal TXFRecord(TFlxFormat Fmt, bool ExistingFormat, bool Style, bool IsZero, TFontRecordList FontList, TFormatRecordList FormatList): base(0xE0, new Byte[TXFDat.Length])
		{
			Init();

			// IsZero overwrites font position 0 with this format's font instead of searching the
			// list.
			if (IsZero) 
			{
				XFDat.Font = 0;
				FontList[0] = new TFontRecord(Fmt.Font);
			}
			else
			{
				XFDat.Font = FontList.AddFont(Fmt.Font);
			}

			XFDat.Format = FormatList.AddFormat(Fmt.Format); 
			int par = ExistingFormat?Fmt.Parent:0;
			// Bit 0 is locked, bit 1 hidden, bit 2 the style flag, and bits 4 to 15 the parent,
			// limited to 12 bits. For example, locked with parent 15 gives 1 + 0xF0 = 0xF1.
			XFDat.Options4 = BitOps.BoolToBit(Fmt.Locked, 0) + BitOps.BoolToBit(Fmt.Hidden , 1) + ((par << 4) & 0xfff0);
			if (ExistingFormat)
			{
				if (Style) XFDat.Options4 |= 0x04;
			}
			
			// Horizontal alignment sits in the low bits, wrap at bit 3, vertical alignment from
			// bit 4 and rotation in the high byte. HAlign, VAlign and WrapText read these masks
			// back.
			XFDat.Options6 = (int)Fmt.HAlignment + BitOps.BoolToBit(Fmt.WrapText, 3) +
				((int)Fmt.VAlignment << 4) + (Fmt.Rotation << 8 & 0xff00);

            // Four 4-bit border styles in the order left, right, top, bottom.
            XFDat.Options10 = (int)Fmt.Borders.Left.Style + ((int)Fmt.Borders.Right.Style << 4) + 
                ((int)Fmt.Borders.Top.Style << 8) + ((int)Fmt.Borders.Bottom.Style << 12);
			// Palette index + 7, kept to 7 bits. Index 1 is stored as 8, and GetBorderColorIndex
			// returns 8 - 7 = 1.
			int LeftColor = Fmt.Borders.Left.ColorIndex + 7 & 0x7f;
			int RightColor = Fmt.Borders.Right.ColorIndex + 7 & 0x7f;
			XFDat.Options12 =  LeftColor + (RightColor << 7) + ((int)Fmt.Borders.DiagonalStyle << 14);

			int TopColor = Fmt.Borders.Top.ColorIndex + 7 & 0x7f;
			int BottomColor = Fmt.Borders.Bottom.ColorIndex + 7 & 0x7f;
			// Top color is in bits 0-6, bottom in 7-13, diagonal color in 14-20 and diagonal style
			// from bit 21. The fill pattern minus one starts at bit 26; CellPattern reads it and
			// callers add one back.
			XFDat.Options14 = TopColor + (BottomColor << 7) + 
				((Fmt.Borders.Diagonal.ColorIndex + 7 & 0x7f) << 14) + ((int)Fmt.Borders.Diagonal.Style << 21) +
				(((int)Fmt.FillPattern.Pattern - 1) << 26);

			int FgColor = Fmt.FillPattern.FgColorIndex + 7 & 0x7f;
			int BgColor = Fmt.FillPattern.BgColorIndex + 7 & 0x7f;
			XFDat.Options18 = FgColor + (BgColor << 7);

			// Each flag is set when its group differs from the plain value tested here. For fills,
			// that means packed colors other than the constant pair compared, or any pattern.
			int FormatUsed = XFDat.Format != 0? 0x400:0;
			int FontUsed = XFDat.Font != 0? 0x800:0;
			int AlignUsed = Fmt.WrapText || Fmt.HAlignment != THFlxAlignment.general? 0x1000:0;
			int BordersUsed = XFDat.Options10 != 0 || Fmt.Borders.DiagonalStyle != TFlxDiagonalBorder.None ? 0x2000:0;
			int PatternsUsed = XFDat.Options18 != ((0x41 << 7) + 0x40) || (Fmt.FillPattern.Pattern != TFlxPatternStyle.None)? 0x4000:0;
			int ProtUsed = !Fmt.Locked || Fmt.Hidden? 0x8000:0;
		
			// Indent keeps only 4 bits, so 17 is stored as 1. Shrink-to-fit is bit 4.
			XFDat.Options8 = (Fmt.Indent & 0x0f) + BitOps.BoolToBit(Fmt.ShrinkToFit, 4) +
				FormatUsed + FontUsed + AlignUsed + BordersUsed + PatternsUsed + ProtUsed;
		}


		protected override TBaseRecord DoCopyTo(TSheetInfo SheetInfo)
		{
			TXFRecord Result = (TXFRecord)base.DoCopyTo(SheetInfo);
			Result.Init();
			return Result;
		}

		internal bool IsStyle
		{
			get
			{
				return (XFDat.Options4 & 0x04) != 0;
			}
		}

		internal int CellPattern
		{
			get
			{
				return (int)((XFDat.Options14 & 0xfc000000) >> 26);
			}
		}
		
		internal int CellFgColorIndex
		{
			get
			{
				return (XFDat.Options18 & 0x7f) -7;
			}
		}

		internal int CellBgColorIndex
		{
			get
			{
				return ((XFDat.Options18 & 0x3f80) >> 7) - 7;
			}
		}
		internal int FontIndex
		{
			get
			{
				return XFDat.Font;
			}
			set
			{
				XFDat.Font = value;
			}
		}

		internal int FormatIndex
		{
			get
			{
				return XFDat.Format;
			}
			set
			{
				XFDat.Format = value;
			}
		}

		/// <summary>
		/// Reads a 4-bit field from a single byte, so FirstBit must be at most 4. The Ext versions
		/// read a 32-bit value instead, for fields that cross byte boundaries.
		/// </summary>
		internal TFlxBorderStyle GetBorderStyle(int aPos, byte FirstBit)
		{
			int mask = 0x0f << FirstBit;
			return (TFlxBorderStyle)((Data[aPos] & mask) >> FirstBit);
		}
 
		/// <summary>
		/// Takes 7 bits from the 16-bit word at aPos and subtracts 7, so a stored 0 gives -1, which
		/// FillUsedColors skips.
		/// </summary>
		internal int GetBorderColorIndex(int aPos, byte FirstBit)
		{
			int mask = 0x7f << FirstBit;
			int Index = ((GetWord(aPos) & mask) >> FirstBit) - 7;
			return Index;
		}

		internal TFlxBorderStyle GetBorderStyleExt(int aPos, byte FirstBit)
		{
			int mask = 0x0f << FirstBit;
			return (TFlxBorderStyle)((GetCardinal(aPos) & mask) >> FirstBit);
		}
 
		internal int GetBorderColorIndexExt(int aPos, byte FirstBit)
		{
			int mask = 0x7f << FirstBit;
			int Index = (int)(((GetCardinal(aPos) & mask) >> FirstBit) - 7);
			return Index;
		}

		internal TFlxDiagonalBorder DiagonalStyle
		{
			get
			{
				return (TFlxDiagonalBorder)((GetCardinal(12) & 0xC000) >> 14);
			}
		}

		internal TVFlxAlignment VAlign
		{
			get
			{
				return (TVFlxAlignment)((XFDat.Options6 & 0x70) >> 4);
			}
		}

		internal THFlxAlignment HAlign
		{
			get
			{
				return (THFlxAlignment)(XFDat.Options6 & 0x07);
			}
		}

		internal bool WrapText
		{
			get
			{
				return (XFDat.Options6 & 8) == 8;
			}
		}

		internal int Rotation
		{
			get
			{
				return Data[7];
			}
		}

		internal void FillMisc(ref bool Locked, ref bool Hidden, ref int Parent, ref bool WrapText, ref bool ShrinkToFit, ref byte Rotation, ref byte Indent)
		{
			Locked = (XFDat.Options4 & 1) == 1;
			Hidden = (XFDat.Options4 & 2) == 2;
			Parent = (XFDat.Options4 & 0xfff0) >> 4;
			WrapText = (XFDat.Options6 & 8) == 8;
			ShrinkToFit = (XFDat.Options8 & 16) == 16;
			Rotation = Data[7];
			Indent = (byte)((XFDat.Options8 & 0x0f));
		}

		/// <summary>
		/// Maps the stored index to a list position: values of 4 and above drop by one (6 gives 5),
		/// and anything outside the list falls back to 0.
		/// </summary>
		internal int GetActualFontIndex(TFontRecordList FontList)
		{
			int aIndex = FontIndex;
			if (aIndex >= 4) aIndex--;
			if (aIndex < 0 || aIndex >= FontList.Count) aIndex = 0;
            return aIndex;
		}

		/// <summary>
		/// Marks the palette slots this format shows: each border color whose style is not None,
		/// the fill foreground when a pattern is set, and the background too unless the fill is
		/// solid. The font color is always marked, and indexes outside the array are ignored.
		/// </summary>
		internal void FillUsedColors(bool[] UsedColors, TFontRecordList FontList)
		{
			
  
			int CIndex;
			TFlxBorderStyle mask = GetBorderStyle(10, 0);
    		if (mask != TFlxBorderStyle.None)
   			{
				CIndex = GetBorderColorIndex(12, 0);
				if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
			}
    		mask = GetBorderStyle(10, 4);
    		if (mask != TFlxBorderStyle.None)
   			{
				CIndex = GetBorderColorIndex(12, 7);
				if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
			}
    		mask = GetBorderStyle(11, 0);
    		if (mask != TFlxBorderStyle.None)
   			{
				CIndex = GetBorderColorIndex(14, 0);
				if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
			}	
    		mask = GetBorderStyle(11, 4);
    		if (mask != TFlxBorderStyle.None)
   			{
				CIndex = GetBorderColorIndex(14 , 7);
				if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
			}

    		mask = GetBorderStyleExt(14, 21);
    		if (mask != TFlxBorderStyle.None)
   			{
				CIndex = GetBorderColorIndexExt(14, 14);
				if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
			}
			
			TFlxPatternStyle ConvPat = (TFlxPatternStyle)(CellPattern + 1);
			if (ConvPat != TFlxPatternStyle.None)
			{
				CIndex = CellFgColorIndex;
				if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;

				if (ConvPat != TFlxPatternStyle.Solid)
				{
					CIndex = CellBgColorIndex;
					if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
				}
			}

			// The font getter returns the stored value minus 8, so adding 1 puts it on the same
			// stored-minus-7 scale as border colors. A stored 10 marks slot 3 either way.
			CIndex = FontList[GetActualFontIndex(FontList)].ColorIndex + 1;
			if (CIndex >= 0 && CIndex < UsedColors.Length) UsedColors[CIndex] = true;
		}

		/// <summary>
		/// Reverses the constructor field by field. The font is taken from its list position rather
		/// than added, and the format string is looked up by index.
		/// </summary>
		internal TFlxFormat FlxFormat(TFontRecordList FontList, TFormatRecordList FormatList)
		{	
			TFlxFormat Result = new TFlxFormat();
			Result.Font = FontList[GetActualFontIndex(FontList)].FlxFont();

			Result.Borders = new TFlxBorders();
			Result.Borders.Left.Style = GetBorderStyle(10, 0);
			Result.Borders.Right.Style = GetBorderStyle(10, 4);
            Result.Borders.Top.Style = GetBorderStyle(11, 0);
			Result.Borders.Bottom.Style = GetBorderStyle(11, 4);
    		Result.Borders.Left.ColorIndex = GetBorderColorIndex(12, 0);
			Result.Borders.Right.ColorIndex = GetBorderColorIndex(12, 7);
			Result.Borders.Top.ColorIndex = GetBorderColorIndex(14, 0);
			Result.Borders.Bottom.ColorIndex = GetBorderColorIndex(14, 7);

			Result.Borders.Diagonal.Style = GetBorderStyleExt(14, 21);
			Result.Borders.Diagonal.ColorIndex = GetBorderColorIndexExt(14, 14);
			Result.Borders.DiagonalStyle = DiagonalStyle;
			
			Result.Format = FormatList.Format(FormatIndex);

			Result.FillPattern = new TFlxFillPattern {Pattern = (TFlxPatternStyle)(CellPattern + 1), 
				FgColorIndex = CellFgColorIndex,
				BgColorIndex = CellBgColorIndex};


			Result.HAlignment = HAlign;
			Result.VAlignment = VAlign;
			FillMisc(ref Result.Locked, ref Result.Hidden, ref Result.Parent,
				ref Result.WrapText, ref Result.ShrinkToFit, ref Result.Rotation, ref Result.Indent);

			return Result;
			
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			base.SaveToPxl(PxlStream, Row, SaveData);

			PxlStream.WriteByte(0xE0);

			// Stored font indexes above 4 shift down by one for output. The format index is turned
			// into its string and then into the output index.
			int FontIndex = GetWord(0);
			if (FontIndex > 4) FontIndex--;
			PxlStream.Write16((UInt16)FontIndex);

			int FormatIndex = GetWord(2);
			string Format = SaveData.Globals.Formats.Format(FormatIndex);
			PxlStream.Write16((UInt16)SaveData.Globals.Formats.GetPxlIndex(Format));

			Byte[] Zero = {0xff, 0xff, 0xff, 0xff};
			PxlStream.Write(Zero, 0, 4);

			//Options 4
			UInt16 O4 = 0;
			// Moves the locked, hidden and bit-3 flags to the output's bit positions.
			if ((Data[4] & 0x01) != 0) O4 |= 0x02; //locked
			if ((Data[4] & 0x02) != 0) O4 |= 0x04; //hidden
			if ((Data[4] & 0x08) != 0) O4 |= 0x08; //1904
			PxlStream.Write16(O4);

			byte ChosenAlignment = (byte)(Data[6] & 0x0f);
			// Takes vertical alignment as 2 bits and shifts it up by one with wrap-around: a
			// stored 2 writes 3, and a stored 3 writes 0.
			byte VertAlignment = (byte)((Data[6] >> 4 & 0x03) + 1 & 0x03);
			byte ChosenOrientation = 0;
			if ((Data[10] & 0x01) != 0) ChosenOrientation |= 0x02; //BottomTop
			if ((Data[10] & 0x10) != 0) ChosenOrientation |= 0x08; //TopBottom

			if ((Data[11] & 0x01) != 0) ChosenOrientation |= 0x01; //LeftRight
			if ((Data[11] & 0x10) != 0) ChosenOrientation |= 0x04; //RightLeft
			PxlStream.Write16((UInt16)(ChosenAlignment | VertAlignment << 4 | ChosenOrientation << 8));

			PxlStream.Write16(0xff);
            
			// The foreground color is written only when a pattern is set; otherwise 0xff takes its
			// place.
			TFlxPatternStyle ConvPat = (TFlxPatternStyle)(CellPattern + 1);
            if (ConvPat != TFlxPatternStyle.None)
			{
				PxlStream.Write16(TPxlStream.PxlColorIndex(this.CellFgColorIndex + 7));
			}
			else PxlStream.Write16(0xff);
			
			//The colors are actually ignored by Excel 2000 only using the last
			//XF record used for each one
			PxlStream.WriteByte(TPxlStream.PxlColorIndex(GetBorderColorIndex(14, 0) + 7)); //Top
			// Each index adds 7 back so that PxlColorIndex receives the stored value, as for the
			// fill color above.
			PxlStream.WriteByte(TPxlStream.PxlColorIndex(GetBorderColorIndex(12, 0) + 7)); //Left
			PxlStream.WriteByte(TPxlStream.PxlColorIndex(GetBorderColorIndex(14, 7) + 7)); //Bottom
			PxlStream.WriteByte(TPxlStream.PxlColorIndex(GetBorderColorIndex(12, 7) + 7)); //Right

			PxlStream.Write16(0); //Foreground is never transparent.
		}
	}
	#endregion

	#region TCachedXFData
	/// <summary>
	/// Represents a hashcode for a set of XF data that can be compared.
	/// </summary>
	internal class TCachedXFData
	{
		private const int Shift = 8;
		private const int Mask = unchecked((int)0xff000000);
				
		private byte[] Data;

		internal TCachedXFData(byte[] aData)
		{
			Data = aData;
		}

		/// <summary>
		/// Equal only to another instance with the same length and the same bytes in the same
		/// order.
		/// </summary>
		public override bool Equals(object obj)
		{
			TCachedXFData aObj = obj as TCachedXFData;
			if (aObj == null) return false;

			byte[] aData = aObj.Data;
			if (aData.Length != Data.Length) return false;
			for (int i = 0; i < Data.Length; i++)
			{
				if (aData[i] != Data[i]) return false;
			}

			return true;
		}

		/// <summary>
		/// For the bytes {1, 2}, the first step gives Key 1, and the second gives 0 ^ 0x100 ^ 2 =
		/// 0x102.
		/// </summary>
		public override int GetHashCode()
		{
			int Key = 0;
			for (int i = 0; i < Data.Length; i++)
			{
				// Shifts the key left by a byte and XORs in the new byte, while XORing the old top
				// byte back in so that early bytes still affect the result.
				Key = (Key & Mask) ^ (Key << Shift) ^ Data[i];
			}
			return Key;
		}
	}
	#endregion

	#region TSortedXFCache
	internal class TSortedXFCache: System.Collections.Hashtable
	{
		/// <summary>
		/// The Hashtable indexer yields null for a missing key, which is reported as false with
		/// Result -1.
		/// </summary>
		internal bool TryGetValue(TCachedXFData key, out int Result) 
		{
			object o = this[key];
			if (o == null) 
			{
				Result = -1;
				return false;
			}

			Result = (int)o;
			return true;
		}
	}
	#endregion


	#region TXFRecordList

	internal class TXFRecordList: TBaseRecordList
	{
		/// <summary>
		/// Maps byte content to the list position of a record with those bytes.
		/// </summary>
		private TSortedXFCache FSortedXfCache;

		internal TXFRecordList()
		{
			ItemType = typeof(TXFRecord);
			FSortedXfCache = new TSortedXFCache();
		}

		internal TXFRecord this[int index]
		{
			get{return (TXFRecord)FList[index];}
			set{SetThis(value, index);}
		}

		private static TCachedXFData MakeHash(byte[] Data)
		{
			return new TCachedXFData(Data);
		}

		
	
		/// <summary>
		/// Identical bytes share one key, so adding a duplicate replaces the cached position with
		/// the newest one.
		/// </summary>
		internal override void OnAdd(TBaseRecord r, int index)
		{
			base.OnAdd(r, index);
			byte[] Data = ((TxBaseRecord)r).Data;
			FSortedXfCache[MakeHash(Data)] = index;
		}

		/// <summary>
		/// After the entry is removed, every cached position beyond it moves down by one to follow
		/// the list. The deleted bytes are dropped from the cache only when cached at this position.
		/// </summary>
		internal override void OnDelete(TBaseRecord r, int index)
		{
			base.OnDelete (r, index);

			if (FSortedXfCache.Count <= 0) return;

			byte[] Data = ((TxBaseRecord)r).Data;
			TCachedXFData aHash = MakeHash(Data);
			int Position;
			if (FSortedXfCache.TryGetValue(aHash, out Position) && Position == index) 
			{
				FSortedXfCache.Remove(aHash);
			}
				
			// Keys are copied first, because assigning values while enumerating the Hashtable's
			// Keys would invalidate the enumerator.
			ArrayList RefreshedValues = new ArrayList(FSortedXfCache.Keys);

			foreach (TCachedXFData key in RefreshedValues)
			{
				if ((int)FSortedXfCache[key] > index)
				{
					FSortedXfCache[key] = (int)FSortedXfCache[key] - 1;
				}
			}
		}

		public override void Clear()
		{
			FSortedXfCache.Clear();
			base.Clear();
	
		}

		/// <summary>
		/// Matches only identical bytes. When nothing is cached, Index is -1 and the method returns
		/// false.
		/// </summary>
		internal bool FindFormat(TXFRecord XF, ref int Index)
		{
			if (!FSortedXfCache.TryGetValue(MakeHash(XF.Data), out Index))
			{
				Index = -1;
			}
			
			return Index >= 0;
		}

		/// <summary>
		/// Source records are changed in place before being added. A font index above 0 is shifted
		/// by BaseFont and then past 4: 2 with BaseFont 3 becomes 5 and then 6, while index 0 stays
		/// on the default font. Formats are remapped through their text, so each one gets this
		/// workbook's index for the same string.
		/// </summary>
		internal void MergeFromXF(TXFRecordList SourceXFs, int BaseFont, TWorkbookGlobals Globals, TWorkbookGlobals SourceGlobals)
		{
			for (int i = 0; i < SourceXFs.Count; i++)
			{
				TXFRecord ItemRecord = SourceXFs[i];
				if(ItemRecord.FontIndex > 0)
				{
					ItemRecord.FontIndex += BaseFont;
					if (ItemRecord.FontIndex >= 4) ItemRecord.FontIndex ++;
				}
					
				string Format = string.Empty;
				int FormatIndex = ItemRecord.FormatIndex;
				Format = SourceGlobals.Formats.FormatFromPxl(FormatIndex);
				ItemRecord.FormatIndex = Globals.Formats.AddFormat(Format);

				Add(ItemRecord);
			}
		}

		/// <summary>
		/// Returns one flag per palette slot from 0 to ColorCount - 1, set when any XF in the list
		/// uses that color.
		/// </summary>
		internal bool[] GetUsedColors(int ColorCount, TFontRecordList FontList)
		{
			bool[] UsedColors = new bool[ColorCount];
			
			int l = Count;
			for (int i = 0; i < l; i++)
			{
				this[i].FillUsedColors(UsedColors, FontList);
			}

			return UsedColors;

		}
	}
	#endregion

}
