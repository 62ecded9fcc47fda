/*
 * Looks up a font's file under a given folder and returns the file's bytes, or null when the
 * shared font list finds no match; also declares two Hashtable types.
 */
using System.Collections;
using System.IO;
using System.Drawing;
using FlexCel.Core;

namespace FlexCel.Pdf
{
    #region PdfFontFactory
    internal class PdfFontFactory
    {
        private static TPsFontList FontList = new TPsFontList();
        private static object FontListAccess = new object();
        private PdfFontFactory()
        {
        }

        public static byte[] GetFontData(Font aFont, string aFontPath, out FontStyle AdditionalStyle)
        {
            string Result = null;

            // The font list is static and shared by all callers, so lookups are serialized; the
            // file itself is read after the lock is released.
            lock (FontListAccess)
            {
                Result = FontList.GetFont(aFontPath, aFont.Name, aFont.Style, out AdditionalStyle);
            }

            if(Result!=null)
                return OpenFile(Result);

            return null;
        }

        private static byte[] OpenFile (string Path)
        {
			using(FileStream fs=new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{	
				byte[] Result=new byte[fs.Length];
				Sh.Read(fs, Result, 0, (int)fs.Length);
				return Result;
			}
        }
    }
    #endregion

    internal class StringHash: Hashtable
    {
        public StringHash()
        {
        }
    }


    #region TTextFonts
    internal class TPdfFontList : Hashtable
    {
        internal ArrayList OrderedKeys;

        /// <summary>
        /// OrderedKeys stays null until this is called.
        /// </summary>
        internal void CreateOrderedKeys()
        {
            OrderedKeys = new ArrayList();
        }

        public TPdfFontList()
            : base()
        {
        }
    }
    #endregion
}
