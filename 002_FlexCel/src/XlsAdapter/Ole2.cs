/*
 * Reads the structures of an OLE2 compound file that begins at the current stream position.
 * TOle2Header checks the first 76 header bytes and turns sector numbers into stream offsets.
 * TOle2FAT builds the sector table from the header's DIF array and any further DIF sectors, and
 * TOle2MiniFAT loads its own table by following a chain through that FAT. TOle2Directory reads and
 * writes fields of 128-byte directory entries, and TSectorBuffer keeps one sector of the stream in
 * memory. The header must be built first, since every other type takes its sector size and start
 * offset from it, and the FAT must exist before the mini FAT.
 */
using System;
using System.IO;
using System.Text;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
   /// <summary>
   /// Parsed header: the fixed fields are read straight from Data through the properties below,
   /// while the sector size values are copied into fields once the checks pass.
   /// </summary>
   internal class TOle2Header
   {
      internal const int HeaderSize = 512;
      /// <summary>
      /// 109 four-byte DIF entries make 436 bytes, which fill the header from offset 76 up to its
      /// 512-byte end.
      /// </summary>
      internal const int DifsInHeader = 109;
      internal const int DifEntries = 436;

      /// <summary>
      /// Reserved values that appear in chain and DIF entries in place of a sector number:
      /// ENDOFCHAIN ends a chain and FREESECT marks an unused slot.
      /// </summary>
      internal const uint ENDOFCHAIN = 0xFFFFFFFE;
      internal const uint DIFSECT = 0xFFFFFFFC;
      internal const uint FATSECT = 0xFFFFFFFD;
      internal const uint FREESECT = 0xFFFFFFFF;

      /// <summary>
      /// Set only when AvoidExceptions is true and a check fails; the sector fields then keep their
      /// defaults (SectorSize 0), so callers must test this flag before using the header.
      /// </summary>
      internal bool NotXls97;
      /// <summary>
      /// Holds only the first 76 header bytes; TOle2FAT reads the DIF array that follows them on
      /// its own.
      /// </summary>
      internal byte[] Data;

      private readonly byte[] FileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

      /// <summary>
      /// Stream position at construction, so the compound file may sit inside a larger stream;
      /// SectToStPos adds it to every sector offset.
      /// </summary>
      internal long StartOfs;

      internal uint SectorSize;
      internal int uSectorShift;
      internal uint ulMiniSectorCutoff;

      /// <summary>
      /// Checks run in order (enough bytes, signature, sector shift), and each one either sets
      /// NotXls97 and returns or throws, depending on AvoidExceptions.
      /// </summary>
      internal TOle2Header(Stream aStream, bool AvoidExceptions)
      {
         StartOfs = aStream.Position;
         Data = new byte[76];
         if (aStream.Length - StartOfs < Data.Length)
         {
            if (AvoidExceptions)
            {
               NotXls97 = true;
               return;
            }
            throw new IOException(XlsMessages.GetString(XlsErr.ErrFileIsNotXLS));
         }
         Sh.Read(aStream, Data, 0, Data.Length, false);
         if (!CompareArray(Data, FileSignature, FileSignature.Length))
         {
            if (AvoidExceptions)
            {
               NotXls97 = true;
               return;
            }
            throw new IOException(XlsMessages.GetString(XlsErr.ErrFileIsNotXLS));
         }
         // Only shift 9 (512-byte sectors) or 12 (4096-byte sectors) is accepted.
         int SectorShift = FuSectorShift;
         if (SectorShift != 9 && SectorShift != 12)
         {
            if (AvoidExceptions)
            {
               NotXls97 = true;
               return;
            }
            throw new IOException(XlsMessages.GetString(XlsErr.ErrExcelInvalid));
         }
         // These fields are filled only after every check has passed.
         uSectorShift = SectorShift;
         SectorSize = FSectorSize;
         ulMiniSectorCutoff = FulMiniSectorCutoff;
      }

      /// <summary>
      /// Writes back just the 76 bytes in Data, so changes made through the property setters are
      /// kept, while the DIF array is not rewritten here.
      /// </summary>
      internal void Save(Stream aStream)
      {
         Sh.Write(aStream, Data, 0, Data.Length);
      }

      private static bool CompareArray(byte[] a1, byte[] a2, int length)
      {
         for (int i = 0; i < length; i++) if (a1[i] != a2[i]) return false;
         return true;
      }

      /// <summary>
      /// FAT and DIF entries are 4 bytes, so the number of entries per sector is 2 to the power of
      /// (shift - 2): a 512-byte sector gives 7, that is 128 entries.
      /// </summary>
      internal int uDIFEntryShift()
      {
         return uSectorShift - 2;
      }

      /// <summary>
      /// Sector 0 begins one sector past StartOfs, because the header takes that first slot: with
      /// shift 9, sector 3 maps to (3+1)*512 = 2048 bytes after StartOfs.
      /// </summary>
      internal long SectToStPos(long Sect)
      {
         return ((Sect + 1) << uSectorShift) + StartOfs;
      }

      /// <summary>
      /// Same mapping, but relative to the given base offset instead of StartOfs.
      /// </summary>
      internal long SectToStPos(long Sect, long Ofs)
      {
         return ((Sect + 1) << uSectorShift) + Ofs;
      }

      #region Properties
      private int FuSectorShift { get { return BitConverter.ToUInt16(Data, 30); } }
      private uint FSectorSize { get { return (uint)1 << FuSectorShift; } }

      internal int uMiniSectorShift { get { return BitConverter.ToUInt16(Data, 32); } }
      internal uint MiniSectorSize { get { return (uint)1 << uMiniSectorShift; } }

      /// <summary>
      /// Number of FAT sectors; TOle2FAT uses it to size its list and to reject files that claim
      /// more sectors than the stream holds.
      /// </summary>
      internal uint csectFat
      {
         get { return BitConverter.ToUInt32(Data, 44); }
         set { BitConverter.GetBytes(value).CopyTo(Data, 44); }
      }

      internal uint sectDirStart
      {
         get { return BitConverter.ToUInt32(Data, 48); }
         set { BitConverter.GetBytes(value).CopyTo(Data, 48); }
      }


      /// <summary>
      /// Read once into ulMiniSectorCutoff by the constructor.
      /// </summary>
      internal uint FulMiniSectorCutoff { get { return BitConverter.ToUInt32(Data, 56); } }

      internal uint sectMiniFatStart
      {
         get { return BitConverter.ToUInt32(Data, 60); }
         set { BitConverter.GetBytes(value).CopyTo(Data, 60); }
      }

      internal uint csectMiniFat
      {
         get { return BitConverter.ToUInt32(Data, 64); }
         set { BitConverter.GetBytes(value).CopyTo(Data, 64); }
      }

      internal uint sectDifStart
      {
         get { return BitConverter.ToUInt32(Data, 68); }
         set { BitConverter.GetBytes(value).CopyTo(Data, 68); }
      }

      internal uint csectDif
      {
         get { return BitConverter.ToUInt32(Data, 72); }
         set { BitConverter.GetBytes(value).CopyTo(Data, 72); }
      }

      #endregion
   }

   /// <summary>
   /// Sector table as a flat list: the entry at index N is the sector that follows sector N in its
   /// chain.
   /// </summary>
   internal class TOle2FAT : FlexCel.Core.UInt32List
   {
      private TOle2Header Header;

      /// <summary>
      /// A value of -1 means no walk is cached yet.
      /// </summary>
      private long LastFindSectorOfs = -1; //Caching this will make the code a lot faster, as we avoid most of the calls to GetNextSector.
      private long LastFindSectorStart = -1;
      private long LastFindSectorRes = 0;

      private TOle2FAT()
      {
      }

      internal static TOle2FAT Create(TOle2Header aHeader, Stream aStream)
      {
         TOle2FAT Result = new TOle2FAT();
         Result.Header = aHeader;

         // With a null stream the table stays empty.
         if (aStream != null)
         {
            //Load FAT.
            long SectorsInStream = (aStream.Length - aHeader.StartOfs) >> aHeader.uSectorShift;
            // Counts larger than the number of sectors that fit in the stream are rejected before
            // any capacity is computed from them.
            if (aHeader.csectFat > SectorsInStream || aHeader.csectDif > SectorsInStream) throw new IOException(XlsMessages.GetString(XlsErr.ErrExcelInvalid));
            // Room for all FAT entries plus the header DIF count and some slack: csectFat 2 with
            // 128 entries per sector gives 256 + 109 + 16 = 381.
            Result.Capacity = ((int)aHeader.csectFat << Result.uFATEntryShift()) + TOle2Header.DifsInHeader + 16;
            byte[] Data = new byte[TOle2Header.DifEntries];
            // 512 - 436 = 76, so this seeks to the DIF array just past the bytes the header
            // already read.
            aStream.Seek(Result.Header.StartOfs + 512 - TOle2Header.DifEntries, SeekOrigin.Begin);
            Sh.Read(aStream, Data, 0, Data.Length, false);
            Result.LoadDifSector(Data, 0, TOle2Header.DifEntries, aStream);

            //Load remaining DIF sectors.
            uint NextDif = Result.Header.sectDifStart;
            Data = new byte[Result.Header.SectorSize];
            for (uint i = 0; i < Result.Header.csectDif; i++)
            {
               // The chain must supply as many DIF sectors as csectDif says; reaching its end too
               // early means the file is invalid.
               if (NextDif == TOle2Header.ENDOFCHAIN) throw new IOException(XlsMessages.GetString(XlsErr.ErrExcelInvalid));
               aStream.Seek(Result.Header.SectToStPos(NextDif), SeekOrigin.Begin);
               Sh.Read(aStream, Data, 0, Data.Length, false);
               // The last 4 bytes of a DIF sector point to the next DIF sector, so they are left
               // out of the entries and read separately below.
               Result.LoadDifSector(Data, 0, Result.Header.SectorSize - 4, aStream);
               NextDif = BitConverter.ToUInt32(Data, (int)Result.Header.SectorSize - 4);
            }
         }

         return Result;
      }

      internal int uFATEntryShift() { return Header.uSectorShift - 2; }

      /// <summary>
      /// Returns the FAT entry for Sect, which is the next sector in the chain or a reserved marker
      /// such as ENDOFCHAIN.
      /// </summary>
      internal long GetNextSector(long Sect)
      {
         return this[(int)Sect];
      }

      /// <summary>
      /// Finds the sector SectOfs links down the chain from StartSect. When the start matches the
      /// previous call and the offset has not gone back, the walk resumes from the cached result:
      /// FindSector(10,5) followed by FindSector(10,7) follows only 2 links. A smaller offset
      /// starts again from StartSect.
      /// </summary>
      internal long FindSector(long StartSect, long SectOfs)
      {
         long Result = StartSect;
         long ssOfs = SectOfs;
         if (LastFindSectorStart == StartSect && SectOfs >= LastFindSectorOfs)
         {
            Result = LastFindSectorRes;
            ssOfs = SectOfs - LastFindSectorOfs;
         }

         for (int j = 0; j < ssOfs; j++)
            Result = this[(int)Result];

         LastFindSectorStart = StartSect;
         LastFindSectorOfs = SectOfs;
         LastFindSectorRes = Result;

         return Result;
      }

      /// <summary>
      /// Each 4-byte entry between inipos and endpos names one FAT sector, whose contents are
      /// appended in order.
      /// </summary>
      private void LoadDifSector(byte[] data, uint inipos, uint endpos, Stream aStream)
      {
         byte[] SectorBuffer = new byte[Header.SectorSize];
         // Despite its name, this holds the number of entries per sector (128 for 512-byte
         // sectors), not a shift.
         int uFATEntryShift = 1 << this.uFATEntryShift();
         for (uint pos = inipos; pos < endpos; pos += 4)
         {
            uint t = BitConverter.ToUInt32(data, (int)pos);
            // ENDOFCHAIN ends the whole DIF array, not just this entry.
            if (t == TOle2Header.ENDOFCHAIN)
               return;

            // A free DIF slot still adds a full sector's worth of FREESECT entries, so that every
            // later entry stays at the index of its sector number.
            if (t == TOle2Header.FREESECT)
            {
               for (int i = 0; i < uFATEntryShift; i++)
                  Add(TOle2Header.FREESECT);
               continue;
            }

            aStream.Seek(Header.SectToStPos(t), SeekOrigin.Begin);
            Sh.Read(aStream, SectorBuffer, 0, SectorBuffer.Length, false);
            LoadFatSector(SectorBuffer);
         }
      }

      /// <summary>
      /// Appends SectorSize/4 entries in file order.
      /// </summary>
      private void LoadFatSector(byte[] data)
      {
         uint SectorSize = Header.SectorSize;
         for (int pos = 0; pos < SectorSize; pos += 4)
         {
            uint t = BitConverter.ToUInt32(data, pos);
            Add(t);
         }
      }
   }

   /// <summary>
   /// Sector table for mini sectors, with the same layout as TOle2FAT but no walk cache.
   /// </summary>
   internal class TOle2MiniFAT : FlexCel.Core.UInt32List
   {
      TOle2Header Header;

      private TOle2MiniFAT()
      {
      }

      /// <summary>
      /// Needs a non-null stream and a FAT that is already loaded, because the mini table's own
      /// sectors are chained through the main FAT.
      /// </summary>
      internal static TOle2MiniFAT Create(TOle2Header aHeader, Stream aStream, TOle2FAT aFAT)
      {
         TOle2MiniFAT Result = new TOle2MiniFAT();
         Result.Header = aHeader;
         if (aHeader.csectMiniFat > ((aStream.Length - aHeader.StartOfs) >> aHeader.uSectorShift)) throw new IOException(XlsMessages.GetString(XlsErr.ErrExcelInvalid));
         // Room for csectMiniFat sectors of entries, plus 16 spare.
         Result.Capacity = ((int)aHeader.csectMiniFat << (aHeader.uSectorShift - 2)) + 16;//a little more room, for writing.

         byte[] SectorBuffer = new byte[aHeader.SectorSize];
         long thisSector = aHeader.sectMiniFatStart;
         for (uint i = 0; i < aHeader.csectMiniFat; i++)
         {
            // A chain shorter than csectMiniFat makes the file invalid.
            if (thisSector == TOle2Header.ENDOFCHAIN) throw new IOException(XlsMessages.GetString(XlsErr.ErrExcelInvalid));
            aStream.Seek(aHeader.SectToStPos(thisSector), SeekOrigin.Begin);
            Sh.Read(aStream, SectorBuffer, 0, SectorBuffer.Length, false);
            Result.LoadMiniFatSector(SectorBuffer);
            thisSector = aFAT.GetNextSector(thisSector);
         }
         return Result;
      }

      internal long GetNextSector(long Sect)
      {
         return this[(int)Sect];
      }

      /// <summary>
      /// Walks SectOfs links from StartSect every time it is called, with nothing cached.
      /// </summary>
      internal long FindSector(long StartSect, long SectOfs)
      {
         long Result = StartSect;
         for (int j = 0; j < SectOfs; j++)
            Result = this[(int)Result];
         return Result;
      }

      private void LoadMiniFatSector(byte[] data)
      {
         for (int i = 0; i < Header.SectorSize; i += 4)
         {
            uint Entry = BitConverter.ToUInt32(data, i);
            Add(Entry);
         }
      }
   }

   /// <summary>
   /// One 128-byte directory entry. The instance members work on their own buffer, while the static
   /// members read or write an entry at StartPos inside a larger buffer that can hold several
   /// entries.
   /// </summary>
   internal class TOle2Directory
   {
      internal const int DirectorySize = 128;
      /// <summary>
      /// Stored as the given array reference, so setters write into the caller's buffer.
      /// </summary>
      byte[] Data;
      /// <summary>
      /// Copied from the size field at construction; Save writes it back, so changes to it reach
      /// Data only through Save.
      /// </summary>
      internal long ulSize;

      internal TOle2Directory(byte[] aData)
      {
         Data = aData;
         ulSize = this.xulSize;
      }

      /// <summary>
      /// The byte at offset 64 stores the name length in bytes plus 2: "Book" is 8 bytes, stored as
      /// 10.
      /// </summary>
      internal int NameSize
      {
         get
         {
            return GetNameSize(Data, 0);

         }
         set
         {
            // 0x3E is the 64-byte name area minus 2 bytes for the terminator.
            if (value < 0 || value > 0x3E)
            {
               XlsMessages.ThrowException(XlsErr.ErrWrongSize, value, 0x3E);
            }
            Data[64 + 0] = (byte)(value + 2);
         }
      }

      internal string Name
      {
         get
         {
            return GetName(Data, 0);
         }
         set
         {
            // Padding to 0x20 UTF-16 characters overwrites the whole 64-byte name area, which
            // clears any longer old name.
            string s = value.PadRight(0x20, '\0');
            // Set before the bytes are written, so a name of 32 or more characters throws here and
            // leaves Data untouched.
            NameSize = value.Length * 2;
            System.Text.Encoding.Unicode.GetBytes(s, 0, s.Length, Data, 0);
         }
      }

      internal void Save(Stream aStream)
      {
         this.xulSize = this.ulSize;
         Sh.Write(aStream, Data, 0, Data.Length);
      }

      internal static int GetNameSize(byte[] Data, int StartPos)
      {
         int i = Data[64 + StartPos];
         // Stored lengths outside 2..0x40 are treated as an empty name.
         if (i < 2 || i > 0x40) return 0;
         return i - 2;
      }

      internal static string GetName(byte[] Data, int StartPos)
      {
         return System.Text.Encoding.Unicode.GetString(Data, StartPos, GetNameSize(Data, StartPos));
      }

      internal static STGTY GetType(byte[] Data, int StartPos)
      {
         return (STGTY)Data[66 + StartPos];
      }

      /// <summary>
      /// Builds the 32-bit value little-endian from unsigned bytes, so reserved values such as
      /// ENDOFCHAIN come back as positive longs.
      /// </summary>
      internal static long GetSectStart(byte[] Data, int StartPos)
      {
         int Result = 116 + StartPos;
         return ((uint)Data[Result++]) | (((uint)Data[Result++]) << 8) | (((uint)Data[Result++]) << 16) | (((uint)Data[Result++]) << 24);
      }

      internal static void SetSectStart(byte[] Data, int StartPos, long value)
      {
         int Result = 116 + StartPos;
         Data[Result++] = (byte)value;
         Data[Result++] = (byte)(value >> 8);
         Data[Result++] = (byte)(value >> 16);
         Data[Result] = (byte)(value >> 24);
      }

      internal static long GetSize(byte[] Data, int StartPos)
      {
         int Result = 120 + StartPos;
         return ((uint)Data[Result++]) | (((uint)Data[Result++]) << 8) | (((uint)Data[Result++]) << 16) | (((uint)Data[Result++]) << 24);
      }

      internal static void SetSize(byte[] Data, int StartPos, long value)
      {
         int Result = 120 + StartPos;
         Data[Result++] = (byte)value;
         Data[Result++] = (byte)(value >> 8);
         Data[Result++] = (byte)(value >> 16);
         Data[Result] = (byte)(value >> 24);
      }

      /// <summary>
      /// Resets an entry: it zeroes bytes 0 to 67 (name, name size, type, color), sets the left,
      /// right and child links at 68, 72 and 76 to 0xFFFFFFFF, and zeroes the last 48 bytes from
      /// offset 80.
      /// </summary>
      internal static void Clear(byte[] Data, int StartPos)
      {
         Array.Clear(Data, StartPos, 0x40 + 4);

         byte[] p = BitConverter.GetBytes(uint.MaxValue);
         p.CopyTo(Data, StartPos + 68);
         p.CopyTo(Data, StartPos + 72);
         p.CopyTo(Data, StartPos + 76);

         Array.Clear(Data, StartPos + 80, 48);
      }

      internal static int GetLeftSid(byte[] Data, int StartPos)
      {
         return BitConverter.ToInt32(Data, 64 + 4 + StartPos);
      }

      internal static void SetLeftSid(byte[] Data, int StartPos, int value)
      {
         BitConverter.GetBytes(value).CopyTo(Data, 64 + 4 + StartPos);
      }

      internal static int GetRightSid(byte[] Data, int StartPos)
      {
         return BitConverter.ToInt32(Data, 64 + 8 + StartPos);
      }

      internal static void SetRightSid(byte[] Data, int StartPos, int value)
      {
         BitConverter.GetBytes(value).CopyTo(Data, 64 + 8 + StartPos);
      }

      internal static int GetChildSid(byte[] Data, int StartPos)
      {
         return BitConverter.ToInt32(Data, 64 + 12 + StartPos);
      }

      internal static void SetChildSid(byte[] Data, int StartPos, int value)
      {
         BitConverter.GetBytes(value).CopyTo(Data, 64 + 12 + StartPos);
      }

      internal static DECOLOR GetColor(byte[] Data, int StartPos)
      {
         return (DECOLOR)Data[64 + 3 + StartPos];
      }

      internal static void SetColor(byte[] Data, int StartPos, DECOLOR value)
      {
         Data[64 + 3 + StartPos] = (byte)value;
      }

      #region Properties

      internal STGTY ObjType
      {
         get { return GetType(Data, 0); }
         set { Data[64 + 2] = (byte)value; }
      }

      internal long SectStart
      {
         get { return GetSectStart(Data, 0); }
         set { SetSectStart(Data, 0, value); }
      }

      internal long xulSize
      {
         get { return GetSize(Data, 0); }
         set { SetSize(Data, 0, value); }
      }
      #endregion

   }

   #region IRootStorage

   /// <summary>
   /// Keeps one sector of DataStream in memory; FSectorId is -1 while no sector is loaded.
   /// </summary>
   internal class TSectorBuffer
   {
      byte[] Data;
      TOle2Header Header;
      Stream DataStream;
      internal long SectorId { get { return FSectorId; } }

      bool Changed = false;
      long FSectorId = -1;

      internal TSectorBuffer(TOle2Header aHeader, Stream aStream)
      {
         Header = aHeader;
         DataStream = aStream;
         Data = new byte[(long)Header.SectorSize];
         Changed = false;
         FSectorId = -1;
      }

      /// <summary>
      /// Saves a changed sector before anything else, then skips the read when SectNo is already
      /// loaded.
      /// </summary>
      internal void Load(long SectNo)
      {
         if (Changed) Save();
         if (SectNo == FSectorId) return;

         DataStream.Seek(Header.SectToStPos(SectNo), SeekOrigin.Begin);
         // Cleared before the read, so if the read fails no sector is marked as loaded.
         FSectorId = -1;
         Sh.Read(DataStream, Data, 0, Data.Length, false);
         FSectorId = SectNo;
      }

      /// <summary>
      /// Writes the sector back to its own position only when Changed is set, then clears the flag.
      /// </summary>
      internal void Save()
      {
         if (Changed)
         {
            DataStream.Seek(Header.SectToStPos(FSectorId), SeekOrigin.Begin);
            Sh.Write(DataStream, Data, 0, Data.Length);
            Changed = false;
         }
      }

      /// <summary>
      /// Copies from StartPos up to the end of the sector, capped by the SectorSize argument: with
      /// SectorSize 512, StartPos 500 and Count 100, nRead is 12, and the caller must continue in
      /// the next sector.
      /// </summary>
      internal void Read(byte[] aBuffer, long BufferPos, ref long nRead, long StartPos, long Count, long SectorSize)
      {
         if (Count > SectorSize - StartPos) nRead = SectorSize - StartPos; else nRead = Count;
         Array.Copy(Data, (int)StartPos, aBuffer, (int)BufferPos, (int)nRead);
      }
   }
   #endregion
}
