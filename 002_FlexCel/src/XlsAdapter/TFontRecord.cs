/*
 * Converts between the font description TFlxFont and the raw bytes of a font record, and keeps the
 * list of these records that cell formats point to. TFontRecord builds its bytes from a TFlxFont,
 * reads them back through properties, and writes a shorter form in SaveToPxl. The font name is
 * parsed from the bytes on first use and then cached. TFontRecordList hands out external indexes
 * that skip the value 4: positions 0 to 3 keep their number, and position 4 and above are reported
 * one higher. Every lookup undoes that shift, and AddFont reuses a byte-identical record when that
 * record allows reuse.
 */
using System;
using System.Text;
using FlexCel.Core;

#pragma warning disable 1591

namespace FlexCel.XlsAdapter
{
	#region TFontRecord

	internal class TFontRecord: TxBaseRecord
	{
		private TFontDat FontDat; //This is only a cache.
		private string FNameCache;
		/// <summary>
		/// When false, AddFont never returns this record for a matching font. Init sets it back to
		/// true, including on copies made by DoCopyTo.
		/// </summary>
		internal bool Reuse;
		internal int CopiedTo;

		internal TFontRecord(int aId, Byte[] aData): base(aId, aData)
		{
			Init();
		}

		/// <summary>
		/// Resets every per-instance value. Both constructors and DoCopyTo call it, so a copy gets
		/// its own FontDat and an empty name cache.
		/// </summary>
		private void Init()
		{
			FNameCache = null;
			FontDat = new TFontDat(Data);
			Reuse = true;
			CopiedTo = -1;
		}

		internal TFontRecord(TFlxFont aFont): this(aFont, true)
		{
		}

		internal TFontRecord(TFlxFont aFont, bool aReuse): base(0x31, null)
		{
			Init();
			Reuse = aReuse;

			TExcelString FName = new TExcelString(TStrLenLength.is8bits, aFont.Name, null, true); 
		
			// Init ran before Data existed, so FontDat is created again for the new array. The
			// array holds the fixed part followed by the name with its 8-bit length.
			Data = new byte[TFontDat.StaticLength + FName.TotalSize()];
			FontDat = new TFontDat(Data);
			FontDat.Height = aFont.Size20;
			FontDat.GrBit = 0;
				
			if ((aFont.Style & TFlxFontStyles.Italic) != 0) 
				FontDat.GrBit |= 0x02;
			if ((aFont.Style & TFlxFontStyles.StrikeOut) != 0 ) 
				FontDat.GrBit |= 0x08;

			// Stored as ColorIndex + 7. The ColorIndex getter subtracts 8 and FlxFont adds 1 back,
			// so a color index of 3 is stored as 10, reads as 2 and returns as 3.
			FontDat.ColorIndex = aFont.ColorIndex + 7; 

			if ((aFont.Style & TFlxFontStyles.Bold) != 0) FontDat.BoldStyle = 700;
			else FontDat.BoldStyle = 400;

			// Subscript is checked first, so a style with both flags is stored as subscript.
			if ((aFont.Style & FlexCel.Core.TFlxFontStyles.Subscript) != 0) FontDat.SuperSub = 2;
			else if ((aFont.Style & FlexCel.Core.TFlxFontStyles.Superscript) != 0) FontDat.SuperSub = 1;
			else FontDat.SuperSub = 0;

			// These codes match the Underline getter. Any other value, including None, stores 0.
			switch (aFont.Underline)
			{
				case FlexCel.Core.TFlxUnderline.Single:
					FontDat.Underline = 1;
					break;
				case FlexCel.Core.TFlxUnderline.Double:
					FontDat.Underline = 2;
					break;
				case FlexCel.Core.TFlxUnderline.SingleAccounting:
					FontDat.Underline = 0x21;
					break;
				case FlexCel.Core.TFlxUnderline.DoubleAccounting:
					FontDat.Underline = 0x22;
					break;
				default:
					FontDat.Underline = 0;
					break;
			}

			FontDat.Family = aFont.Family;
			FontDat.CharSet = aFont.CharSet;
			FontDat.Reserved = 0;

			FName.CopyToPtr(Data, TFontDat.StaticLength);
		}

		protected override TBaseRecord DoCopyTo(TSheetInfo SheetInfo)
		{
			TFontRecord Result = (TFontRecord)base.DoCopyTo(SheetInfo);
			Result.Init();
			return Result;
		}

		internal string Name
		{
			get
			{
                // Data[14] is the character count and Data[15] the option byte ReadStr needs; the
                // characters start at 16. The result stays cached until Init runs again.
                if (FNameCache == null)
                {
                    int Pos = 16;
                    TxBaseRecord Rec = this;
                    int L = Data[14];
                    byte dt = Data[15];
                    byte j = dt;
                    StringBuilder SB = new StringBuilder();
                    StrOps.ReadStr(ref Rec, ref Pos, SB, dt, ref j, L);
                    FNameCache = SB.ToString();
                }
				return FNameCache;
			}
		}

		internal int Height
		{
			get
			{
				return GetWord(0);
			}
		}

		internal int ColorIndex
		{
			get
			{
				return GetWord(4)-8;
			}
		}

		internal byte Family
		{
			get
			{
				return Data[11];
			}
		}

		internal byte CharSet
		{
			get
			{
				return Data[12];
			}
		}

		internal TFlxFontStyles Style
		{
			get
			{
				TFlxFontStyles Result = TFlxFontStyles.None;
				// Only a weight of exactly 700 reads back as bold, matching the constructor, which
				// writes 700 or 400.
				if (GetWord(6) == 700) Result |= TFlxFontStyles.Bold;

				if ((GetWord(2) & 0x02) != 0) Result |= TFlxFontStyles.Italic;
				if ((GetWord(2) & 0x08) == 0x08) Result |= TFlxFontStyles.StrikeOut;

				// Any value other than 1 or 2 leaves both superscript and subscript off.
				switch (GetWord(8))
				{
					case 1:
						Result |= TFlxFontStyles.Superscript;
						break;
					case 2:
						Result |= TFlxFontStyles.Subscript;
						break;
				}

				return Result;
			}
		}

		internal TFlxUnderline Underline
		{
			get
			{
                switch (Data[10])
                {
                    case 1:
                        return TFlxUnderline.Single;
                    case 2:
                        return TFlxUnderline.Double;
                    case 0x21:
                        return TFlxUnderline.SingleAccounting;
                    case 0x22:
                        return TFlxUnderline.DoubleAccounting;
                    default:
                        return TFlxUnderline.None;
                }
			}
		}


		internal TFlxFont FlxFont()
		{
			return new TFlxFont {Name = Name, Size20 = Height, ColorIndex = ColorIndex + 1,
							Style = Style, Underline = Underline,
							Family = Family, CharSet = CharSet}; 
		}

		internal override void SaveToPxl(TPxlStream PxlStream, int Row, TPxlSaveData SaveData)
		{
			base.SaveToPxl (PxlStream, Row, SaveData);
			PxlStream.WriteByte(0x31);

			// Works on a clone so that remapping the color word for output leaves this record's
			// bytes unchanged; ColorIndex + 8 is the stored word. Only the first 14 bytes are
			// written, and the name follows separately.
			byte[] MutData = (byte[])Data.Clone();
			BitOps.SetWord(MutData, 4, TPxlStream.PxlColorIndex(ColorIndex + 8));
			PxlStream.Write(MutData, 0, 14);
			PxlStream.WriteString8(Name);
		}
	}
	#endregion


	#region TFontRecordList
	
	/// <summary>
	/// Callers see index 4 as an alias: reads map it to position 0, and SetFont ignores it.
	/// </summary>
	internal class TFontRecordList: TBaseRecordList, FlexCel.Core.IFlexCelFontList 
	{
		
		internal TFontRecordList()
		{
			ItemType = typeof(TFontRecord);
		}

		internal TFontRecord this[int index]
		{
			get{return (TFontRecord)FList[index];}
			set{SetThis(value, index);}
		}

        internal int AddFont(TFlxFont aFont)
        {
            int Result = -1;
            TFontRecord aRecord = new TFontRecord(aFont);

            // A match needs the same size, identical bytes and a stored record with Reuse set; the
            // new record is then discarded. For example, a match at position 5 returns 6.
            for (int i = 0; i < Count; i++)
            {
                if (aRecord.DataSize == this[i].DataSize && this[i].Reuse && BitOps.CompareMem(aRecord.Data, this[i].Data))
                {
                    Result = i;
                    if (Result >= 4) Result++;

                    return Result;
                }
      
            }
            Result = Add(aRecord);

            if (Result >= 4) Result++;

			return Result;
			
        }

		/// <summary>
		/// Always appends, even when an identical record exists, and applies the same skip of index
		/// 4.
		/// </summary>
		internal int AddNotReusableFont(TFontRecord aFont)
		{
			int Result = Add(aFont);
			if (Result >= 4) Result++;
			return Result;
		}

		public TFlxFont GetFont(int fontIndex) 
		{
			// Undoes the external numbering: 4 reads position 0, and 6 reads position 5. Any index
			// outside the list also falls back to position 0.
			if (fontIndex == 4) fontIndex = 0;
			if (fontIndex > 4) 
				fontIndex--;

			if (fontIndex < 0 || fontIndex >= Count)
				fontIndex = 0;

			return this[fontIndex].FlxFont();
		}

		/// <summary>
		/// Uses the same index mapping as GetFont but returns the record itself.
		/// </summary>
		public TFontRecord GetFontRecord(int fontIndex) 
		{
			if (fontIndex == 4) fontIndex = 0;
			if (fontIndex > 4) 
				fontIndex--;

			if (fontIndex < 0 || fontIndex >= Count)
				fontIndex = 0;

			return this[fontIndex];
		}
	
		public void SetFont(int fontIndex, TFlxFont aFont)
		{
			// External index 4 has no position of its own, so writes to it and to out-of-range
			// indexes are ignored. The replacement keeps the old record's Reuse flag.
			if (fontIndex == 4) return;

			if (fontIndex > 4) 
				fontIndex--;

			if (fontIndex < 0 || fontIndex >= Count) return;

			this[fontIndex] = new TFontRecord(aFont, this[fontIndex].Reuse);
		}

		internal void MergeFromFont(TFontRecordList SourceFonts)
		{
			// Position 0 is replaced by the source's first font. The rest are appended without the
			// reuse check, so source position i ends at the old Count plus i - 1.
			if (SourceFonts.Count > 0) this[0] = SourceFonts[0];
			
			for (int i = 1; i < SourceFonts.Count; i++)
			{
				TFontRecord ItemRecord = SourceFonts[i];
				this.Add(ItemRecord);
			}
		}
	}
	#endregion
}
