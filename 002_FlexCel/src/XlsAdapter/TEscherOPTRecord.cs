/*
 * Reads, builds and edits the property table of an Escher shape-option record kept in Data. The
 * table is a run of 6-byte entries, each a 16-bit id with flag bits and a 32-bit value, followed
 * by the variable-length data of the complex entries in entry order. AfterCreate walks the table
 * once to cache picture settings, names and references to shared image records in the group's
 * BStore. The setters splice entries in or out of Data through FindIds and DeleteIds and keep Pre,
 * TotalDataSize and LoadedDataSize in step. Image records are reference-counted with AddRef and
 * Release, and SaveToStream writes their current store positions back before saving.
 */
using System;
using System.IO;
using System.Text;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
	/// <summary> TEscherOPT</summary>
	internal class TEscherOPTRecord: TEscherDataRecord
	{

		/// <summary>
		/// Image records this shape refers to, one per blip entry found by AfterCreate. It runs
		/// parallel to BlipPos, so index i in both arrays describes the same entry.
		/// </summary>
		private TEscherBSERecord[] BlipPtr;
		/// <summary>
		/// Byte offsets in Data of the 32-bit value of each blip entry. SaveToStream overwrites
		/// these offsets with the matching record's BStorePos.
		/// </summary>
		private long[] BlipPos;
		/// <summary>
		/// Cached text of property 0x380, read in AfterCreate and changed through SetShapeName or
		/// SetStringProperty.
		/// </summary>
		private string FShapeName;
		/// <summary>
		/// Cached text of property 0x105, filled only by AfterCreate.
		/// </summary>
		private string FFileName;

		/// <summary>
		/// Value that ShapeOptions reports for every blip entry, in place of the entry's stored
		/// value.
		/// </summary>
		internal int BStorePos;

		/// <summary>
		/// Used when a record is read from a stream, so Data already holds the table. Init only
		/// resets state here, and the caller must still call AfterCreate to parse the table.
		/// </summary>
		internal TEscherOPTRecord(TEscherRecordHeader aEscherHeader, TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent):
			base(aEscherHeader, aDwgGroupCache, aDwgCache, aParent)
		{
			// Gives the arrays and picture settings their defaults and registers this record as
			// its shape container's Opt.
			Init();
		}

		/// <summary>
		/// Shared reset used by every constructor except the row-only one, and again by DoCopyTo
		/// and CreateFromDataAutoFilter. It empties the blip arrays but does not release any
		/// references, so it only runs where none are held yet.
		/// </summary>
		private void Init()
		{
			BlipPtr = new TEscherBSERecord[0];
			BlipPos = new long[0];
			// Only a shape container keeps an Opt link; for any other parent, or no parent,
			// nothing is registered.
			if (FParent != null && FParent is TEscherSpContainerRecord) 
			{
				(( TEscherSpContainerRecord)this. FParent).Opt = this;
			};
			FCropArea = new TCropArea();
			FTransparentColor = -1;
			FBrightness = 0;
			// 0x10000 is the contrast default; AfterCreate keeps it unless property 0x108 is
			// present.
			FContrast = 0x10000;
			FGamma = 0;
			Rotation = 0;
		}

        /// <summary>
        /// When set, Row returns FixedRowValue instead of looking up the root container's anchor.
        /// </summary>
        bool FixedRow = false;
        int FixedRowValue = 0; 
        /// <summary>
        /// Makes a record with no header, caches or parent that only answers Row with aRow. Init is
        /// not called, so the other members keep their declared values.
        /// </summary>
        internal TEscherOPTRecord(int aRow):
            base(null, null, null, null)
        {
            FixedRow = true;
            FixedRowValue = aRow;
        }

		/// <summary>
		/// Builds a picture option table from scratch. The table has a blip entry, an optional
		/// file-name entry, a fixed 0x1bf entry, an optional shape-name entry and a fixed 0x3bf
		/// entry, followed by the two name strings. The header length is 6 for the blip entry plus
		/// 12 for the two fixed entries plus CalcLen for each name. For example, a shape name "Pic"
		/// with no file name gives 6 + 0 + 14 + 12 = 32 bytes and instance 0x43.
		/// </summary>
		private TEscherOPTRecord(Byte[] aPict, TXlsImgType aPicType, string PicFileName, string ShapeName,
			 TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent):
			 base(new TEscherRecordHeader(CalcInst(PicFileName, ShapeName), 0xF00B, (((6 + CalcLen(PicFileName) + CalcLen(ShapeName)) + 12))), aDwgGroupCache, aDwgCache, aParent)
		{
            Init();
			{BitOps.SetWord(Data, 0, 0X4104);
			// AddImg returns a 0-based store position, but the stored value is 1-based;
			// AfterCreate subtracts 1 when it reads the value back.
			BitOps.SetCardinal(Data, 2, (AddImg(aPict, aPicType) + 1));}

			int Pos = 6;
			if (PicFileName != null && PicFileName.Length > 0)
			{
                // 0xc105 sets both high flag bits on id 0x105. The 0x8000 bit makes it a complex
                // entry whose value is the byte length of its string, including the 2-byte
                // terminator.
                BitOps.SetWord(Data, Pos, 0xc105);
                BitOps.SetCardinal(Data, Pos + 2, PicFileName.Length * 2 + 2);
				Pos += 6;
			}
            BitOps.SetWord(Data, Pos, 0x1bf);
            Pos += 2;
            BitOps.SetCardinal(Data, Pos, (((0 + 1) << 16) ));
            Pos += 4;

			if (ShapeName != null && ShapeName.Length > 0)
			{
                // The shape-name entry is also marked complex, so its UTF-16 text is stored after
                // the table, following the file name's text.
                BitOps.SetWord(Data, Pos , 0xc380);
                BitOps.SetCardinal(Data, Pos + 2 , ShapeName.Length * 2 + 2);
				Pos += 6;
			}
            BitOps.SetWord(Data, Pos, 0x3bf);
            Pos += 2;
            BitOps.SetCardinal(Data, Pos , (0x80000 ));
            Pos += 4;

			// The complex data is written in the same order as the entries, because readers walk
			// the entries and advance one shared data offset by each entry's length.
			if (PicFileName != null && PicFileName.Length > 0)
			{
				(Encoding.Unicode.GetBytes(PicFileName)).CopyTo(Data, Pos);
				BitOps.SetWord(Data, Pos + PicFileName.Length * 2, 0);
				Pos += PicFileName.Length * 2 + 2;
			}
			if (ShapeName != null && ShapeName.Length > 0)
			{
				(Encoding.Unicode.GetBytes(ShapeName)).CopyTo(Data, Pos);
				BitOps.SetWord(Data, Pos + ShapeName.Length * 2, 0);
				Pos += ShapeName.Length * 2 + 2;
			};
		}

		/// <summary>
		/// Bytes one optional name adds to the record: its 6-byte entry plus its UTF-16 text and a
		/// 2-byte terminator. For example, "ab" gives 6 + 4 + 2 = 12, while null or empty gives 0.
		/// </summary>
		private static int CalcLen(string s)
		{
			if (s == null || s.Length == 0) 
			{
				return 0;
			};
			return 6 + s.Length * 2 + 2;
		}

		/// <summary>
		/// Header instance word for the picture table. It rises by 0x10 for each non-empty name,
		/// which is the same step of 16 that Pre moves by per entry elsewhere in this class. The
		/// results are 0x33, 0x43 or 0x53.
		/// </summary>
		private static int CalcInst(string s1, string s2)
		{
			if ((s1 == null || s1.Length == 0)) 
			{
				if ((s2 == null || s2.Length == 0)) 
				{
					return 0x33;
				}
				else 
				{
					return 0x43;
				}
            } 
			else 
			{
				if ((s2 == null || s2.Length == 0)) 
				{
					return 0x43;
				}
				else
				{
					return 0x53;
				}
			};
		}

		/// <summary>
		/// Every factory follows the same order: construct, call AfterCreate so the cached fields
		/// and blip arrays reflect Data, then set LoadedDataSize to TotalDataSize.
		/// </summary>
		internal static TEscherOPTRecord CreateFromDataImg(Byte[] aPict, TXlsImgType aPicType, String PicFileName, String ShapeName,
			TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
		{
            TEscherOPTRecord r = new TEscherOPTRecord(aPict, aPicType, PicFileName, ShapeName, aDwgGroupCache, aDwgCache , aParent);
			r.AfterCreate();
			r.LoadedDataSize = r.TotalDataSize;
			return r;
		}

		/// <summary>
		/// DataNoteDummy only tells this constructor apart from the group one. The fixed bytes
		/// below fill the 54-byte data the header declares.
		/// </summary>
		private TEscherOPTRecord(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent,
			int DataNoteDummy):
			base(new TEscherRecordHeader(0x93, 0xF00B, 54), aDwgGroupCache, aDwgCache, aParent)
		{
			Byte[] TempData = new Byte[]{0x80, 0, 0, 0, 0, 0, 0xBF, 0, 8, 0, 8, 0,
				0x58, 1, 0, 0, 0, 0, 0x81, 1, 0x50, 0, 0, 8, 0x83, 1, 0x50, 0, 0, 8,
				0xBF, 1, 0x10, 0, 0x11, 0, 1, 2, 0, 0, 0, 0, 0x3F, 2, 3, 0, 3, 0,
				0xBF, 3, 2, 0, 0xA, 0};

            Init();
			// Init runs before the copy, so AfterCreate, called by the factory afterwards, parses
			// these bytes and not an empty table.
			TempData.CopyTo(Data, 0);
		}

		internal static TEscherOPTRecord CreateFromDataNote(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, 
			TEscherContainerRecord aParent, int DataNoteDummy)
		{
            TEscherOPTRecord r = new TEscherOPTRecord(aDwgGroupCache, aDwgCache, aParent, DataNoteDummy);
            r.AfterCreate();
            r.LoadedDataSize = r.TotalDataSize;
            return r;
		}
	  
		/// <summary>
		/// Builds the fixed 18-byte option table used by GroupCreateFromData.
		/// </summary>
		private TEscherOPTRecord(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent):
			base(new TEscherRecordHeader(0x33, 0xF00B, 0x12), aDwgGroupCache, aDwgCache, aParent)
		{
			Byte[] TempData = new Byte[]{
				0xBF, 0, 8, 0, 8, 0, 0x81, 1, 9, 0, 0, 8, 0xC0, 1, 0x40, 0, 0, 8};

            Init();
			TempData.CopyTo(Data, 0);
		}

		internal static TEscherOPTRecord GroupCreateFromData(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, TEscherContainerRecord aParent)
		{
			TEscherOPTRecord r = new TEscherOPTRecord(aDwgGroupCache, aDwgCache, aParent);
			r.AfterCreate();
			r.LoadedDataSize = r.TotalDataSize;
			return r;
		}

		/// <summary>
		/// Goes through the stream-reading constructor with a 0x18-byte header, then fills Data
		/// with fixed bytes. The extra Init is harmless because nothing has been parsed yet.
		/// </summary>
		internal static TEscherOPTRecord CreateFromDataAutoFilter(TEscherDwgGroupCache aDwgGroupCache, TEscherDwgCache aDwgCache, 
			TEscherContainerRecord aParent)
		{
			TEscherOPTRecord r = new TEscherOPTRecord(
				new TEscherRecordHeader(0x43, 0xF00B, 0x18), aDwgGroupCache, aDwgCache, aParent);

			Byte[] TempData = new Byte[]{0x7F, 0,
			  0x4, 0x1, 0x4, 0x1, 0xBF, 0, 8, 0, 8, 0, 0xFF, 1, 0, 0, 8, 0,
			  0xBF, 3, 0, 0, 2, 0};

            r.Init();
			TempData.CopyTo(r.Data, 0);
			r.AfterCreate();
			r.LoadedDataSize = r.TotalDataSize;
			return r;
		}

		/// <summary>
		/// Releases every image reference this record holds and unregisters it from the drawing's
		/// blip list before detaching it from its parent container. Registration only happens when
		/// a blip exists, so removal is skipped when BlipPtr is empty.
		/// </summary>
		internal override void Destroy()
		{
			if (BlipPtr.Length > 0) 
			{
				for (int Ctr = 0; Ctr < BlipPtr.Length; Ctr++) 
				{
			       BlipPtr[Ctr].Release();
				};
				if (DwgCache.Blip != null) 
				{
					 DwgCache.Blip.Remove(this);
				};
			};
			if (FParent != null && FParent is TEscherSpContainerRecord) 
			{
				(( TEscherSpContainerRecord)this. FParent).Opt = null;
			};
		}

		/// <summary>
		/// The base class copies Data; this override rebuilds the parsed state. It copies the blip
		/// arrays and cached settings, cloning the crop area so the two records do not share it.
		/// When the copy goes to another drawing group, each image record is cloned and merged into
		/// that group's BStore, reusing an equal record if one is found. Each pointer then gains
		/// one reference for the new record.
		/// </summary>
		protected override TEscherRecord DoCopyTo(int RowOfs, int ColOfs, TEscherDwgCache NewDwgCache, TEscherDwgGroupCache NewDwgGroupCache, TSheetInfo SheetInfo)
		{
			TEscherOPTRecord Result = (TEscherOPTRecord)base.DoCopyTo(RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache, SheetInfo);
		    // Resets the copy's arrays and registers it with its parent before the parsed state is
		    // copied over below.
		    Result.Init();
			if (DwgCache.Blip != null && BlipPos.Length > 0) 
			{
			    // This adds to NewDwgCache.Blip after checking only the source DwgCache.Blip.
			    NewDwgCache.Blip.Add(Result);
			};
			Result.BlipPtr = new TEscherBSERecord[BlipPtr.Length];
			Result.BlipPos = new long[BlipPos.Length];
            BlipPtr.CopyTo(Result.BlipPtr, 0);
			BlipPos.CopyTo(Result.BlipPos, 0);Result.FShapeName = FShapeName;
			Result.FFileName = FFileName;
			Result.FCropArea = (TCropArea)FCropArea.Clone();
			Result.FTransparentColor = FTransparentColor;
			Result.FBrightness = FBrightness;
			Result.FContrast = FContrast;
			Result.FGamma = FGamma;
			Result.Rotation = Rotation;
            // Within the same group, the copy shares the original BSE objects, so only the AddRef
            // loop below applies.
            if (NewDwgGroupCache != DwgGroupCache)
            {
                TEscherBStoreRecord BStore = NewDwgGroupCache.BStore;
                for (int i = 0; i < BlipPtr.Length; i++)
                {
                    TEscherBSERecord DupeBlip = (TEscherBSERecord)TEscherRecord.Clone(
                        BlipPtr[i], RowOfs, ColOfs, NewDwgCache, NewDwgGroupCache, SheetInfo);

                    int Pos = -1;
                    // Find reports either the matching record or the insertion point in Pos. A
                    // duplicate clone is destroyed and the existing record is used instead, so
                    // equal images are stored only once per BStore.
                    if (!BStore.ContainedRecords.Find(DupeBlip, ref Pos))
                    {
                        BStore.ContainedRecords.Insert(Pos, DupeBlip);
                    }
                    else
                    {
                        DupeBlip.Destroy();
                    }
                    Result.BlipPtr[i] = (TEscherBSERecord)BStore.ContainedRecords[Pos];
                }
            }
			if (Result.BlipPtr.Length > 0) 
			{
				for (int Ctr = 0; Ctr < Result.BlipPtr.Length; Ctr++)
				{
				    Result.BlipPtr[Ctr].AddRef();
				};
			}
			return Result;
		}
		
		/// <summary>
		/// Walks the property table, using one offset for the 6-byte entries and propPos for the
		/// complex data that starts at rId * 6. Each complex entry's data begins at the current
		/// propPos, which then moves on by GetComplexLen. With no blip cache it parses nothing, so
		/// the blip arrays and cached settings keep their Init values. It throws if the table runs
		/// past TotalDataSize or a blip index falls outside the store.
		/// </summary>
		internal override void AfterCreate()
		{
			if (DwgCache.Blip == null) 
			{
				return;
			};
			long rId = Instance();
		    int Pos = 0;
			long propPos = rId * 6;
			for (long i =0; i < rId; i++)
			{
				if (Pos + 6 > TotalDataSize) 
				{
					XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
                }

                int tmp = (int)BitOps.GetWord(Data, Pos);
                
				// An entry with 0x4000 set and 0x8000 clear holds a 1-based index into the group's
				// BStore.
				if ((tmp & 0x8000) == 0 && (tmp & 0x4000) == 0x4000)
				{
					 long BlipIndex = BitOps.GetCardinal(Data, Pos + 2) - 1;
					 if (BlipIndex < 0 || BlipIndex >= DwgGroupCache.BStore.ContainedRecords.Count)
					 {
						 XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
					 }
					 TEscherBSERecord[] Temp = new TEscherBSERecord[BlipPtr.Length + 1];
					 BlipPtr.CopyTo(Temp, 0);
					 BlipPtr = Temp;
					 BlipPtr[BlipPtr.Length - 1] = (TEscherBSERecord)DwgGroupCache.BStore.ContainedRecords[(int)BlipIndex];
					 long[] Temp2 = new long[BlipPos.Length + 1];
					 BlipPos.CopyTo(Temp2, 0);
					 BlipPos = Temp2;
					 // Remembers where the index value sits so SaveToStream can rewrite it later.
					 BlipPos[BlipPos.Length - 1] = Pos + 2;
					 // Registers the record only on its first blip, so a record with several blips
					 // appears once in the blip list.
					 if (DwgCache.Blip != null && BlipPos.Length == 1) 
					 {
					   DwgCache.Blip.Add(this);
					 };
				};
				
				// The low 14 bits are the property id; the flag bits are masked off so both the
				// simple and complex forms of an id reach the same case.
				switch (tmp & 0x3fff) 
				{
					case 0x105:
						long Len = BitOps.GetCardinal(Data, Pos + 2);
						long StartPos = propPos;
                        // StartPos is this entry's data offset, read before propPos is advanced
                        // below.
                        FFileName = ReadComplexString(StartPos, Len);
						break;
					case 0x100:
						FCropArea.CropFromTop = BitOps.GetInt32(Data, Pos + 2);
						break;
					case 0x101:
						FCropArea.CropFromBottom = BitOps.GetInt32(Data, Pos + 2);
						break;
					case 0x102:
						FCropArea.CropFromLeft = BitOps.GetInt32(Data, Pos + 2);
						break;
					case 0x103:
						FCropArea.CropFromRight = BitOps.GetInt32(Data, Pos + 2);
						break;
					case 0x107:
						FTransparentColor = BitOps.GetCardinal(Data, Pos + 2);
						break;
					case 0x108:
						FContrast = (int)BitOps.GetCardinal(Data, Pos + 2);
						break;
					case 0x109:
						FBrightness = (int)BitOps.GetCardinal(Data, Pos + 2);
						break;
					case 0x10A:
						FGamma = (int)BitOps.GetCardinal(Data, Pos + 2);
						break;
					case 0x4:
					{
						Rotation = BitOps.GetInt32(Data, Pos + 2);
						break;
					}
					case 0x380:
                        Len = BitOps.GetCardinal(Data, Pos + 2);
                        StartPos = propPos;
						FShapeName = ReadComplexString(StartPos, Len);
						break;
				};
                // Only complex entries own data after the table; simple entries keep their whole
                // value in the entry itself.
                if ((tmp & 0x8000) == 0x8000) 
				{
					propPos +=GetComplexLen(tmp, this.Data, Pos + 2, propPos);
				};
				Pos += 6;
			}
		}

		/// <summary>
		/// Len includes the 2-byte terminator, so Len - 2 bytes are decoded as UTF-16; a Len below
		/// 2 is rejected as corrupt.
		/// </summary>
		private string ReadComplexString(long StartPos, long Len)
		{
			if (Len < 2 || StartPos < 0 || StartPos + Len - 2 > Data.Length)
			{
				XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
			}
			return Encoding.Unicode.GetString(Data, (int)StartPos, (int)Len - 2);
		}

		/// <summary>
		/// These ids store an array with its own header, so their length comes from that header and
		/// not from the entry's value.
		/// </summary>
		internal static bool IsIMSOArray( TShapeOption Id)
		{
			return (Id == TShapeOption.pVertices || Id == TShapeOption.pSegmentInfo
				|| Id == TShapeOption.fillShadeColors || Id == TShapeOption.lineDashStyle || Id == TShapeOption.pWrapPolygonVertices);
		}

		/// <summary>
		/// Returns how many bytes a complex entry occupies at ComplexOfs. For the array ids, the
		/// length is the element count word times the element size word plus the 6-byte header; a
		/// negative size becomes its magnitude shifted right by 2. For example, a count of 4 and a
		/// size of 8 give 38 bytes, and a count of 4 with a size of -16 gives 4 * 4 + 6 = 22. Any
		/// other entry, or an array with a value of 0, uses the value itself. Results that run past
		/// Data throw.
		/// </summary>
		internal static long GetComplexLen(int Pid, byte[] Data, int tPos, long ComplexOfs)
		{
			long C = BitOps.GetCardinal(Data, tPos);
			long Result;
			if (!(C <= 0) && IsIMSOArray( (TShapeOption)(Pid & 0x3FFF)))
			{
				if (ComplexOfs < 0 || ComplexOfs + 6 > Data.Length)
				{
					XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
				}
				int Temp = (short)BitOps.GetWord(Data, (int)ComplexOfs + 4);
				if (Temp < 0) 
				{
					Temp = (-Temp >> 2);
				};
                Result = (long)BitOps.GetWord(Data, (int)ComplexOfs) * (long)Temp + 6;
			}
			else 
			{
				Result = C;
			};
			if (Result < 0 || ComplexOfs < 0 || ComplexOfs + Result > Data.Length)
			{
				XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
			}
			return Result;
		}
		/// <summary>
		/// Lists every entry as id and value. Blip entries carry BStorePos, complex entries carry a
		/// copy of their data bytes, and simple entries carry their 32-bit value. The blip list's
		/// FixBSEPositions is called first, before BStorePos is read.
		/// </summary>
		internal TShapeOptionList ShapeOptions()
		{
			TShapeOptionList Result = new TShapeOptionList();
			int Pos = 0;
            int rId = Instance();
			long complexPos = rId * 6;
            if (DwgCache != null && DwgCache.Blip != null) DwgCache.Blip.FixBSEPositions();
			for (int i = 0; i < rId; i++)
			{
				if (Pos + 6 > TotalDataSize) 
				{
					XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
				};

                int tmp = (int)BitOps.GetWord(Data, Pos);
                
				if ((tmp & 0x8000) == 0 && (tmp & 0x4000) == 0x4000)
				{
					Result.Add((TShapeOption)(tmp & 16383), (long)this.BStorePos);
				} 
				else 
				{
					if ((tmp & 0x8000) != 0) 
					{
						long complexLen;
						complexLen = GetComplexLen(tmp, this.Data, Pos + 2, complexPos);
						byte[] propData = new byte[(int)complexLen];
						Array.Copy(Data, (int)complexPos, propData, 0, (int)complexLen);
						complexPos += complexLen;
						Result.Add((TShapeOption)(tmp & 16383), propData);
					}
					else 
					{
						Result.Add((TShapeOption)(tmp & 16383), BitOps.GetCardinal(Data, Pos + 2));
					}
				};
				Pos += 6;
            }
            return Result;
		}

		internal string ShapeName
		{
			get
			{
                return FShapeName;
			}
			// Goes through SetShapeName, so Data is rewritten and not only the cached name.
			set {SetShapeName(value);}
		}

		/// <summary>
		/// Scans the entries, assumed to be in ascending id order, and reports the run with ids
		/// from FirstId to LastId. It returns where the run and its data start, how many entries it
		/// has and their total complex length. InsPos and InsDataPos give the first entry with an
		/// id of at least FirstId and its data offset, or the end of the table and of Data when
		/// there is none. It stops at the first id of at least LastId, so later entries are not
		/// visited.
		/// </summary>
		private void FindIds(int FirstId, int LastId, out long StartName, out int NameCount, out long StartNameData, out long LenNameData,
			out int InsPos, out int InsDataPos)
		{
			int rId = Instance();
			int Pos = 0;
			long PropsPos = rId * 6;
			StartName = -1;
			LenNameData = 0;
			StartNameData = -1;
			InsPos = rId * 6;
			InsDataPos = Data.Length;
			NameCount = 0;

			for (int i = 0; i < rId; i++)
			{
				if (Pos + 6 > TotalDataSize) 
				{
					XlsMessages.ThrowException(XlsErr.ErrLoadingEscher);
				};

				int Flags = (int)BitOps.GetWord(Data, Pos);
				if (InsPos > Pos && (Flags & 0x3FFF) >= FirstId) 
				{
					InsPos = Pos;
					InsDataPos = (int)PropsPos;
				};
				
				if ((Flags & 0x3FFF) >= FirstId && (Flags & 0x3FFF) <= LastId) 
				{
					if (NameCount == 0) 
					{
						StartName = Pos;
					};
					if ((Flags & 0x8000) != 0) 
						LenNameData += GetComplexLen(Flags, Data, Pos + 2, PropsPos);
					if (NameCount == 0) 
					{
						StartNameData = PropsPos;
					};
					NameCount++;
				};
				
				if ((Flags & 0x3FFF) >= LastId) 
				{
					return;
				};
				if ((Flags & 0x8000) != 0) 
				{
					PropsPos += GetComplexLen(Flags, Data, Pos + 2, PropsPos);  
				};
				Pos += 6;
			}
		}

		/// <summary>
		/// Removes NameCount consecutive entries and their LenNameData bytes of data. Data is
		/// rebuilt from three pieces: the bytes before the run, the bytes between the run's end and
		/// its data, and the bytes after that data. For example, with a length of 40, StartName 6,
		/// one entry, StartNameData 24 and a data length of 10, the copies are 6, 12 and 6 bytes
		/// into a 24-byte array.
		/// </summary>
		private void DeleteIds(long StartName, int NameCount, long StartNameData, long LenNameData)
		{
			if ((NameCount <= 0)) return;
		
			byte[] Temp = new byte[(Data.Length - 6 * NameCount - LenNameData)];
			Array.Copy(Data, 0, Temp, 0, (int)StartName);
			Array.Copy(Data, (int)StartName + 6 * NameCount, Temp, (int)StartName, (int)(StartNameData - StartName - NameCount * 6));
			Array.Copy(Data, (int)(StartNameData + LenNameData), Temp, (int)(StartNameData - NameCount * 6), (int)(Data.Length - StartNameData - LenNameData));
			Data = Temp;

			// Pre drops by 16 per removed entry, keeping the header's entry count matched to the
			// table.
			Pre -=  16 * NameCount;
			TotalDataSize -= 6 * NameCount + (int)(LenNameData); 
			LoadedDataSize -= 6 * NameCount + (int)(LenNameData); 
		}

		/// <summary>
		/// Deletes every entry whose id lies in the given inclusive range, with its data; an empty
		/// range leaves Data unchanged.
		/// </summary>
		internal void DeleteProperties (int First, int Last)
		{
			long StartName;
			long LenNameData;
			long StartNameData;
			int InsPos;
			int InsDataPos;
			int NameCount;

			FindIds(First, Last, out StartName, out NameCount, out StartNameData, out LenNameData, out InsPos, out InsDataPos);
			DeleteIds(StartName, NameCount, StartNameData, LenNameData);
		}

		/// <summary>
		/// FShapeName is still the old name when SetStringProperty runs, so its own equality check
		/// does not stop the write.
		/// </summary>
		private void SetShapeName(string NewName)
		{
			if ((NewName == FShapeName)) return;
			SetStringProperty(NewName, TShapeOption.wzName, false);
            FShapeName = NewName;
		}

		/// <summary>
		/// Stores text as a complex entry: UTF-16 with a 2-byte zero terminator, or ASCII with a
		/// 1-byte zero when Ascii is set. Null removes the entry. For wzName it also updates the
		/// cached name and skips unchanged values.
		/// </summary>
		internal void SetStringProperty(string NewName, TShapeOption Id, bool Ascii)
		{
			if ((Id == TShapeOption.wzName)) 
			{
				if ((NewName == FShapeName)) return;
				FShapeName = NewName;
			};
			if (NewName == null) 
			{
				SetByteArrayProperty (null, Id);
				return;
			};

			byte[] Temporal;
			byte[] Temporal2;

			if (Ascii)
			{
				Temporal = Encoding.ASCII.GetBytes(NewName);
                Temporal2 = new byte[Temporal.Length + 1];
                Array.Copy(Temporal, 0, Temporal2, 0,  Temporal.Length);
				SetByteArrayProperty(Temporal2, Id);
			} 
			else 
			{
				Temporal = Encoding.Unicode.GetBytes(NewName);
				Temporal2 = new byte[Temporal.Length + 2];
				Array.Copy(Temporal, 0, Temporal2, 0, Temporal.Length);
				SetByteArrayProperty(Temporal2, Id);
			}
		}

		/// <summary>
		/// Stores the hyperlink as a complex entry holding the data of a newly built link record
		/// without its first 8 bytes; null removes the entry.
		/// </summary>
		internal void SetHLinkProperty(THyperLink NewLink, TShapeOption Id)
		{
			if (NewLink == null)
			{
				SetByteArrayProperty(null, Id);
				return;
			}
			THLinkRecord Temp = THLinkRecord.CreateNew(new TXlsCellRange(0, 0, 0, 0), NewLink);
			byte[] r = new byte[Temp.Data.Length - 8];
			Array.Copy(Temp.Data, 8, r, 0, r.Length);
			SetByteArrayProperty(r, Id);
		}

		internal void SetLongProperty(long NewValue, TShapeOption Id)
		{
			SetLongProperty(NewValue, Id, false, false);
		}

		/// <summary>
		/// Sets a simple entry, inserting a new 6-byte entry at InsPos in id order when it is
		/// missing. A new entry starts at 0, so AndValue then yields 0 and OrValue yields NewValue.
		/// Nothing changes when the drawing has no blip cache.
		/// </summary>
		internal void SetLongProperty(long NewValue, TShapeOption Id, bool AndValue, bool OrValue)
		{
			if (DwgCache.Blip == null) 
			{
				return;
			};
			long StartName;
			long LenNameData;
			long StartNameData;
			int InsPos;
			int InsDataPos;
			int NameCount;

			// With FirstId equal to LastId, an existing entry is found at InsPos itself, so the
			// value write below overwrites it in place.
			FindIds((int)Id, (int)Id, out StartName, out NameCount, out StartNameData, out LenNameData, out InsPos, out InsDataPos); 

			if ((NameCount <= 0)) 
			{
				byte[] Temporal = new byte[(Data.Length + 6)];
				Array.Copy(Data, 0, Temporal, 0, InsPos);
				// The id is written without flags, which marks the new entry as simple.
				BitOps.SetWord(Temporal, InsPos, (int)Id);
				Array.Copy(Data, InsPos, Temporal, InsPos + 6, (Data.Length - InsPos));
				Data = Temporal;

				Pre += 16;
				TotalDataSize += 6; 
				LoadedDataSize += 6; 
			};

			if (AndValue)
			{
				var OldValue = (uint)BitOps.GetCardinal(Data, (InsPos + 2));
				NewValue = NewValue & OldValue;
			}
			if (OrValue)
			{
				var OldValue = (uint)BitOps.GetCardinal(Data, (InsPos + 2));
				NewValue = NewValue | OldValue;
			}

			{BitOps.SetCardinal(Data, InsPos + 2, NewValue);}
		}
		/// <summary>
		/// Replaces a complex entry by deleting any existing one and inserting a new entry at
		/// InsPos. The entry is flagged 0xc000 with the data length as its value, and its data goes
		/// at InsDataPos. Null or empty input only deletes. Nothing changes when the drawing has no
		/// blip cache.
		/// </summary>
		internal void SetByteArrayProperty(byte[] NewValue, TShapeOption Id)
		{
			if (DwgCache.Blip == null) 
			{
				return;
			};

			long StartName;
			long LenNameData;
			long StartNameData;
			int InsPos;
			int InsDataPos;
			int NameCount;

			FindIds((int)Id, (int)Id, out StartName, out NameCount, out StartNameData, out LenNameData, out InsPos, out InsDataPos);
			if ((NameCount > 0)) 
			{
				 DeleteIds(StartName, NameCount, StartNameData, LenNameData);
				 // Deletion removed the entries' 6 bytes ahead of the data area, so the insertion
				 // offset for the data moves back by the same amount. The removed data itself
				 // began at InsDataPos.
				 InsDataPos -= 6 * NameCount;
				};
			if (NewValue != null && NewValue.Length > 0) 
			{
				byte[] Temporal = new byte[(Data.Length + 6 + NewValue.Length)];
				Array.Copy(Data, 0, Temporal, 0, InsPos);
				BitOps.SetWord(Temporal, InsPos, 0xc000 | (int)Id);
				BitOps.SetCardinal(Temporal, InsPos + 2, (uint)NewValue.Length);
				Array.Copy(Data, InsPos, Temporal, InsPos + 6, InsDataPos - InsPos);
				// The +6 accounts for the new entry, which shifts all complex data right by 6
				// bytes.
				NewValue.CopyTo(Temporal, InsDataPos + 6);
				int ILimit = InsDataPos + 6 + NewValue.Length;
				Array.Copy(Data, InsDataPos, Temporal, ILimit, Data.Length - InsDataPos);
				Data = Temporal;
				
				Pre += 16;
				TotalDataSize += 6 + NewValue.Length; 
				LoadedDataSize += 6 + NewValue.Length; 
			}
		}


		private TCropArea FCropArea;
		internal TCropArea GetCropArea
		{
			// Returns a clone, so callers cannot change the crop values cached by AfterCreate.
			get { return (TCropArea)FCropArea.Clone(); }
		}

        /// <summary>
        /// -1 is kept until AfterCreate reads property 0x107.
        /// </summary>
        private long FTransparentColor = -1;
		internal long TransparentColor
		{
			get {return FTransparentColor; }
		}

        private int FBrightness = 0;
		internal int Brightness
		{
			get { return FBrightness; }
		}

        private int FContrast = 0x10000;
        internal int Contrast
		{
			get { return FContrast; }
		}

        private int FGamma = 0;
        internal int Gamma
		{
			get { return FGamma; }
		}

        /// <summary>
        /// Read from property 0x4 by AfterCreate and copied by DoCopyTo; writing it does not change
        /// Data.
        /// </summary>
        internal int Rotation = 0;

		/// <summary>
		/// Converts the image to a store record and reuses an equal record already in the store,
		/// destroying the new one in that case. It adds one reference for this shape and returns
		/// the 0-based store position.
		/// </summary>
		private int AddImg(byte[] Data, TXlsImgType DataType)
		{
			TEscherBStoreRecord aBStore = DwgGroupCache.BStore;

			TEscherBSERecord BSE = EscherGraphToBSE.Convert(Data, DataType, DwgGroupCache, DwgCache);

			int Pos = 0;
			if (!aBStore.ContainedRecords.Find(BSE, ref Pos)) 
			{
				aBStore.ContainedRecords.Insert(Pos, BSE);
			}
			else
			{
				BSE.Destroy();
			}
			((TEscherBSERecord)aBStore.ContainedRecords[Pos]).AddRef();
			return Pos;
		}

		/// <summary>
		/// Each blip entry's value is overwritten with its record's current BStorePos before the
		/// base class writes Data.
		/// </summary>
		internal override void SaveToStream(TOle2File DataStream, TBreakList BreakList)
		{
			for (int i = 0; i < BlipPos.Length; i++)
			{
                {BitOps.SetCardinal(Data, (int)BlipPos[i], BlipPtr[i].BStorePos);}
			}
			base.SaveToStream(DataStream, BreakList);
		}

        /// <summary>
        /// Uses the fixed row when FixedRow is set; otherwise it reads the row of the root shape
        /// container's anchor. It returns 0 when there is no patriarch, root or anchor.
        /// </summary>
        internal int Row
        {
            get
            {
                if (FixedRow) return FixedRowValue;
                TEscherRecord Patriarch = FindRoot();
                if (DwgCache.Patriarch == null || Patriarch == null || ((TEscherSpContainerRecord)Patriarch).ClientAnchor == null) return 0;
                return ((TEscherSpContainerRecord)Patriarch).Row;
            }
        }

        internal int Col
        {
            get
            {
                TEscherRecord Patriarch = FindRoot();
				if (DwgCache.Patriarch == null || Patriarch == null || ((TEscherSpContainerRecord)Patriarch).ClientAnchor == null) return 0;
                return ((TEscherSpContainerRecord)Patriarch).Col;
            }
        }

        /// <summary>
        /// Expresses a child anchor as fractions of the parent bounds, given as x1, y1, x2, y2. For
        /// example, bounds of 0, 0, 1000, 500 and Dx1 = 250 give 0.25. A zero-width or zero-height
        /// parent returns an anchor with no child part.
        /// </summary>
        private static TClientAnchor CalcChildCoords(int[] ParentCoords, TEscherChildAnchorRecord ChildAnchor)
        {
            if (ParentCoords == null) return new TClientAnchor();
            TClientAnchor Result = new TClientAnchor();
            double sx = ParentCoords[2] - ParentCoords[0];
            double sy = ParentCoords[3] - ParentCoords[1];

            if (sx > 0 && sy > 0)
            {
                Result.ChildAnchor = new TChildAnchor(
                    ((ChildAnchor.Dx1 - ParentCoords[0]) / sx),
                    ((ChildAnchor.Dy1 - ParentCoords[1]) / sy),
                    ((ChildAnchor.Dx2 - ParentCoords[0]) / sx),
                    ((ChildAnchor.Dy2 - ParentCoords[1]) / sy));
            }
            return Result;
        }

        /// <summary>
        /// ParentCoords is passed by reference across the shapes of a group. The group's own first
        /// shape, when it has a group record, is placed using the outer bounds and then replaces
        /// ParentCoords with its group bounds. Later shapes in the group are then scaled against
        /// those bounds. Without a patriarch, or when the parent is not a shape container, an empty
        /// anchor is returned.
        /// </summary>
        internal TClientAnchor GetAnchor(bool ChartCoords, ref int[] ParentCoords)
        {
            if (DwgCache.Patriarch == null) return new TClientAnchor();
            if (this.Parent is TEscherSpContainerRecord)
            {
                TEscherSpContainerRecord pt = (TEscherSpContainerRecord)this.Parent;
                TClientAnchor Result;
                if (pt.ClientAnchor == null) Result = new TClientAnchor();
                else Result = ((TEscherImageAnchorRecord)(pt.ClientAnchor)).GetAnchor(ChartCoords);
                if ((pt.Parent as TEscherSpgrContainerRecord) != null && ((TEscherSpgrContainerRecord)pt.Parent).ContainedRecords.Count > 0)
                {
                    TEscherSpContainerRecord First = ((TEscherSpgrContainerRecord)(pt.Parent)).ContainedRecords[0] as TEscherSpContainerRecord;
                    if (pt == First)
                    {
                        TEscherSpgrRecord Spgr = (TEscherSpgrRecord)pt.FindRec(typeof(TEscherSpgrRecord));
                        if (Spgr != null)
                        {
                            if (pt.ChildAnchor != null) Result = CalcChildCoords(ParentCoords, pt.ChildAnchor);
                            ParentCoords = Spgr.Bounds;
                        }
                    }
                    else 
                    {
                        if (pt.ChildAnchor != null) Result = CalcChildCoords(ParentCoords, pt.ChildAnchor);
                    }
                }
                return Result;
            }
            return new TClientAnchor();
        }

        /// <summary>
        /// Reads the header or footer anchor of the root container, or returns 0, 0 when there is
        /// none.
        /// </summary>
        internal THeaderOrFooterAnchor GetHeaderAnchor()
        {
            TEscherRecord Patriarch = FindRoot();
            if (DwgCache.Patriarch == null || !(Patriarch is TEscherSpContainerRecord) || ((TEscherSpContainerRecord)Patriarch).ClientAnchor == null) return new THeaderOrFooterAnchor(0, 0);
            return ((TEscherHeaderAnchorRecord)(((TEscherSpContainerRecord)Patriarch).ClientAnchor)).GetHeaderAnchor();
        }

        /// <summary>
        /// Does nothing when there is no patriarch, when the root is not a shape container, or when
        /// the root has no anchor.
        /// </summary>
        internal void SetAnchor(TClientAnchor aAnchor, TWorkSheet sSheet)
        {
            TEscherRecord Patriarch = FindRoot();
            if (DwgCache.Patriarch == null || !(Patriarch is TEscherSpContainerRecord) || ((TEscherSpContainerRecord)Patriarch).ClientAnchor == null) return;
            ((TEscherImageAnchorRecord)(((TEscherSpContainerRecord)Patriarch).ClientAnchor)).SetAnchor(aAnchor, sSheet);
        }

        internal void SetAnchor(THeaderOrFooterAnchor aAnchor)
        {
            TEscherRecord Patriarch = FindRoot();
            if (DwgCache.Patriarch == null || !(Patriarch is TEscherSpContainerRecord) || ((TEscherSpContainerRecord)Patriarch).ClientAnchor == null) return;
            ((TEscherHeaderAnchorRecord)(((TEscherSpContainerRecord)Patriarch).ClientAnchor)).SetAnchor(aAnchor);
        }

        /// <summary>
        /// Points the single image entry at another store record. The new record gains its
        /// reference before the old one loses its own. It throws unless exactly one image is
        /// referenced.
        /// </summary>
        internal void ChangeRef(TEscherBSERecord aBSE)
        {
        	if (BlipPtr.Length != 1) XlsMessages.ThrowException(XlsErr.ErrChangingEscher);
			if (BlipPtr[0] == aBSE) return;
			aBSE.AddRef();
			BlipPtr[0].Release();
			BlipPtr[0] = aBSE;
        }

        /// <summary>
        /// Dedupes the new image in the store the same way as AddImg, then switches to it through
        /// ChangeRef, which handles the reference counts.
        /// </summary>
        internal void ReplaceImg(byte[] Data, TXlsImgType DataType)
        {
            TEscherBStoreRecord aBStore = DwgGroupCache.BStore;

            TEscherBSERecord BSE = EscherGraphToBSE.Convert(Data, DataType, DwgGroupCache, DwgCache);

            int Pos = -1;
            if (!aBStore.ContainedRecords.Find(BSE, ref Pos))
            {
                aBStore.ContainedRecords.Insert(Pos, BSE);
            }
            else
            {
                BSE.Destroy();
            }
            ChangeRef((TEscherBSERecord)aBStore.ContainedRecords[Pos]);
        }


        /// <summary>
        /// Writes the single referenced image into the given stream and returns its type through
        /// DataType. It throws unless exactly one image is referenced.
        /// </summary>
        internal void GetImageFromStream(Stream Data, ref TXlsImgType DataType)
        {
            if (BlipPtr.Length != 1) XlsMessages.ThrowException(XlsErr.ErrChangingEscher);
            BlipPtr[0].SaveGraphicToStream(Data, ref DataType);
        }

        /// <summary>
        /// Reports how many references the single image record holds, which may include other
        /// shapes sharing it.
        /// </summary>
        internal long ReferencesCount()
        {
            if (BlipPtr.Length != 1) XlsMessages.ThrowException(XlsErr.ErrChangingEscher);
            return BlipPtr[0].References;
        }
    }
}
