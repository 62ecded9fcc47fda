/*
 * Keeps the TrueType fonts to embed in a PDF, one entry per unique font name, and writes each as a
 * stream object. Add loads the font bytes (from an event or a font folder), parses them and reuses
 * an existing entry with the same name. While text is written, glyph calls build the subset map
 * from old glyph indexes to consecutive new ones. GetStreamId reserves the object number, and
 * WriteFont later writes the subset data once under it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;

namespace FlexCel.Pdf
{
    internal class TPdfEmbeddedFont
    {
        private int ObjectId;
        private bool AlreadySaved;
        internal TGlyphMap SubsetCMap;
        internal readonly TPdfTrueType TrueTypeData;

        internal TPdfEmbeddedFont(bool Subset, TPdfTrueType aTrueTypeData)
        {
            ObjectId = -1;
            // When subsetting, glyph 0 is mapped to itself first, so it keeps index 0 and new
            // glyphs start at 1.
            if (Subset)
            {
                SubsetCMap = new TGlyphMap();
                SubsetCMap.Add(0, 0);
            }

            TrueTypeData = aTrueTypeData;

            AlreadySaved = false;
        }

        /// <summary>
        /// The object number is reserved on the first call and reused afterwards, so references
        /// written before WriteFont point to the same object.
        /// </summary>
        internal int GetStreamId(TPdfStream DataStream, TXRefSection XRef)
        {
            if (ObjectId == -1) ObjectId = XRef.GetNewObject(DataStream);
            return ObjectId;
        }


        internal void WriteFont(TPdfStream DataStream, TXRefSection XRef, bool Compress)
        {
            // Nothing is written if GetStreamId was never called or the font was already written.
            if (AlreadySaved || ObjectId == -1) return;
            AlreadySaved = true;

            // The stream length goes in a separate indirect object written after the data, because
            // the byte count, compressed or not, is only known once writing ends.
            int FLengthId = XRef.GetNewObject(DataStream);

            XRef.SetObjectOffset(ObjectId, DataStream);
            TIndirectRecord.SaveHeader(DataStream, ObjectId);

            byte[] DataBuf = TrueTypeData.SubsetFontData(SubsetCMap);

            TStreamRecord.BeginSave(DataStream, FLengthId, Compress, DataBuf.Length);
            long StartPos = DataStream.Position;

            // The previous compression setting is restored in finally, so later objects keep it
            // even if the write throws.
            bool WasCompressed = DataStream.Compress;
            try
            {
                DataStream.Compress = Compress;
                DataStream.Write(DataBuf);
            }
            finally
            {
                DataStream.Compress = WasCompressed;
            }

            long EndPos = DataStream.Position;
            TStreamRecord.EndSave(DataStream);

            TIndirectRecord.SaveTrailer(DataStream);

            XRef.SetObjectOffset(FLengthId, DataStream);
            TIndirectRecord.SaveHeader(DataStream, FLengthId);
            TPdfBaseRecord.WriteLine(DataStream, (EndPos - StartPos).ToString(System.Globalization.CultureInfo.InvariantCulture));
            TIndirectRecord.SaveTrailer(DataStream);
        }

        internal void AddGlyphFromChar(int UnicodeChar)
        {
            if (SubsetCMap == null) return;

            int GlypIndex = TrueTypeData.Glyph(UnicodeChar);

            // A new glyph gets the next free index, Count: with {0→0, 36→1}, glyph 50 becomes 2; a
            // glyph already present keeps its index.
            if (!SubsetCMap.ContainsKey(GlypIndex))
                SubsetCMap.Add(GlypIndex, SubsetCMap.Count);
        }

        internal int GetNewGlyphFromOldGlyph(int glCode)
        {
            // Without subsetting the glyph index passes through unchanged; otherwise an unknown
            // glyph is added the same way as in AddGlyphFromChar.
            if (SubsetCMap == null) return glCode;

            int newKey;
            if (SubsetCMap.TryGetValue(glCode, out newKey)) return (int)newKey;
            
            newKey = SubsetCMap.Count;
            SubsetCMap.Add(glCode, newKey);
            return (int)newKey;
        }

    }

    internal class TPdfEmbeddedFontList : Hashtable
    {
        internal bool TryGetValue(string fontName, out TPdfEmbeddedFont Result)
        {
            Result = this[fontName] as TPdfEmbeddedFont;
            return Result != null;
        }

        public TPdfEmbeddedFont Add(Font aFont, TFontEvents FontEvents, bool Subset, bool UseKerning, out FontStyle AdditionalStyle)
        {

           byte[] fontData = LoadFont(aFont, FontEvents, out AdditionalStyle);

           TPdfTrueType newFont = new TPdfTrueType(fontData, true, UseKerning);
            var fontName = newFont.UniqueFontName; //Some TTF fonts differ only in the Os/2 Weight (usually a .Black version), we need to be able to show those.

            // If the name is already listed, the existing entry is returned, so its subset map is
            // shared and the newly parsed data is dropped.
            if (TryGetValue(fontName, out var result))
            {
                return result;
            }

            result = new TPdfEmbeddedFont(Subset, newFont);
            this[fontName] = result;
            return result;

        }

        private static byte[] LoadFont(Font aFont, TFontEvents FontEvents, out FontStyle AdditionalStyle)
        {
            byte[] ttData = null;
            AdditionalStyle = FontStyle.Regular;

            // Bytes supplied through OnGetFontData take precedence; the folder search below runs
            // only when none were applied.
            if (FontEvents.OnGetFontData != null)
            {
                GetFontDataEventArgs c = new GetFontDataEventArgs(aFont);
                FontEvents.OnGetFontData(FontEvents.Sender, c);
                if (c.Applied)
                {
                    ttData = c.FontData;
                }
            }

            if (ttData == null)
            {
                String winFontFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);

                // The combined path is built only when the system folder path is non-empty.
                if (winFontFolder != null && winFontFolder.Length > 0) winFontFolder = Path.Combine(Path.Combine(winFontFolder, TPdfTokens.GetString(TPdfToken.UpDir)), TPdfTokens.GetString(TPdfToken.FontFolder));

                if (FontEvents.OnGetFontFolder != null)
                {
                    GetFontFolderEventArgs c = new GetFontFolderEventArgs(aFont, winFontFolder);
                    FontEvents.OnGetFontFolder(FontEvents.Sender, c);
                    if (c.Applied)
                    {
                        winFontFolder = c.FontFolder;
                    }
                }

                // If neither the system folder nor the event gave a folder, the Linux font folder
                // is used when it exists, else a font folder beside the executing assembly.
                if (winFontFolder == null || winFontFolder.Length == 0)
                {
                    if (Directory.Exists(TPdfTokens.GetString(TPdfToken.LinuxFontFolder)))
                        winFontFolder = TPdfTokens.GetString(TPdfToken.LinuxFontFolder);
                    else
                        winFontFolder = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), TPdfTokens.GetString(TPdfToken.FontFolder));
                }

                // The folder is given a trailing directory separator before the lookup.
                if (winFontFolder != null && winFontFolder.Length > 0 && winFontFolder[winFontFolder.Length - 1] != Path.DirectorySeparatorChar)
                    winFontFolder += Path.DirectorySeparatorChar;

                ttData = PdfFontFactory.GetFontData(aFont, winFontFolder, out AdditionalStyle);
            }

            // When no source produced data, FontNotFound is reported with the font name.
            if (ttData == null)
                PdfMessages.ThrowException(PdfErr.FontNotFound, aFont.Name);

            return ttData;
        }
    }
}
