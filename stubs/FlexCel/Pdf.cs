// Stands in for the spreadsheet library's missing internals: the PDF writer pieces of FlexCel.Pdf
// that 002 calls (tokens, stream, cross-reference table, dictionary and object writers, annotation
// base, TrueType font data, font events) and the metric tables missing from TInternalFontMetrics.
// Each writer puts out plain PDF syntax; nothing here lays out or renders a page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using FlexCel.Core;

namespace FlexCel.Pdf
{
	internal enum TPdfToken
	{
		OpenArray, CloseArray, OpenString, CloseString, SubtypeName, LinkName, AName, BorderName, Border0, LinkData,
		ContentsName, NameName, CAName, ICName, FontFolder, LinuxFontFolder, UpDir
	}

	internal static class TPdfTokens
	{
		internal const string NewLine = "\n";
		private static readonly string[] Tokens = { "[", "]", "(", ")", "/Subtype", "/Link", "/A", "/Border", "[0 0 0]",
			"<</Type/Action/S/URI/URI {0}>>", "/Contents", "/Name", "/CA", "/IC", "Fonts", "/usr/share/fonts/truetype", ".." };
		internal static string GetString(TPdfToken t) { return Tokens[(int)t]; }
	}

	public enum TPdfCommentType { Text, Square, Circle }
	public enum TPdfCommentIcon { Comment, Key, Note, Help, NewParagraph, Paragraph, Insert }

	internal enum TFontType { Times, Helvetica, Symbol, Courier }

	internal static class PdfConv
	{
		internal static string DoubleToString(double d) { return d.ToString("0.####", CultureInfo.InvariantCulture); }
		internal static string CoordsToString(double d) { return d.ToString("0.##", CultureInfo.InvariantCulture); }
	}

	/// <summary>The output stream of a PDF file; it counts what it writes.</summary>
	internal class TPdfStream
	{
		private Stream FStream;
		internal bool Compress;
		internal TPdfStream(Stream aStream) { FStream = aStream; }
		internal long Position { get { return FStream.Position; } }
		internal void Write(byte[] data) { FStream.Write(data, 0, data.Length); }
	}

	internal static class TPdfBaseRecord
	{
		internal static void Write(TPdfStream DataStream, string s) { DataStream.Write(Encoding.ASCII.GetBytes(s)); }
		internal static void WriteLine(TPdfStream DataStream, string s) { Write(DataStream, s + TPdfTokens.NewLine); }
	}

	internal static class TPdfStringRecord
	{
		internal static byte[] EscapeString(byte[] data)
		{
			List<byte> Result = new List<byte>();
			foreach (byte b in data)
			{
				if (b == '(' || b == ')' || b == '\\') Result.Add((byte)'\\');
				Result.Add(b);
			}
			return Result.ToArray();
		}
	}

	/// <summary>Object numbers and their offsets in the file.</summary>
	internal class TXRefSection
	{
		private List<long> FOffsets = new List<long>();
		internal int GetNewObject(TPdfStream DataStream) { FOffsets.Add(-1); return FOffsets.Count; }
		internal void SetObjectOffset(int ObjectId, TPdfStream DataStream) { FOffsets[ObjectId - 1] = DataStream.Position; }
	}

	internal static class TIndirectRecord
	{
		internal static void SaveHeader(TPdfStream DataStream, int ObjectId) { TPdfBaseRecord.WriteLine(DataStream, ObjectId.ToString(CultureInfo.InvariantCulture) + " 0 obj"); }
		internal static void SaveTrailer(TPdfStream DataStream) { TPdfBaseRecord.WriteLine(DataStream, "endobj"); }
		internal static string GetCallObj(int ObjectId) { return ObjectId.ToString(CultureInfo.InvariantCulture) + " 0 R"; }
	}

	internal static class TDictionaryRecord
	{
		internal static void BeginDictionary(TPdfStream DataStream) { TPdfBaseRecord.WriteLine(DataStream, "<<"); }
		internal static void EndDictionary(TPdfStream DataStream) { TPdfBaseRecord.WriteLine(DataStream, ">>"); }
		internal static void SaveKey(TPdfStream DataStream, TPdfToken Key, string Value) { TPdfBaseRecord.WriteLine(DataStream, TPdfTokens.GetString(Key) + " " + Value); }
		internal static void SaveUnicodeKey(TPdfStream DataStream, TPdfToken Key, string Value)
		{
			byte[] b = TPdfStringRecord.EscapeString(Encoding.BigEndianUnicode.GetBytes(Value));
			TPdfBaseRecord.Write(DataStream, TPdfTokens.GetString(Key) + " (");
			DataStream.Write(new byte[] { 0xFE, 0xFF });
			DataStream.Write(b);
			TPdfBaseRecord.WriteLine(DataStream, ")");
		}
	}

	internal static class TStreamRecord
	{
		/// <summary>
		/// Compress is not read, so no /Filter entry is written and every stream goes out
		/// uncompressed, whereas the library deflates its PDF streams when compression is asked
		/// for.
		/// </summary>
		internal static void BeginSave(TPdfStream DataStream, int LengthId, bool Compress, int Length1)
		{
			TDictionaryRecord.BeginDictionary(DataStream);
			TPdfBaseRecord.WriteLine(DataStream, "/Length " + TIndirectRecord.GetCallObj(LengthId));
			TPdfBaseRecord.WriteLine(DataStream, "/Length1 " + Length1.ToString(CultureInfo.InvariantCulture));
			TDictionaryRecord.EndDictionary(DataStream);
			TPdfBaseRecord.WriteLine(DataStream, "stream");
		}
		internal static void EndSave(TPdfStream DataStream) { TPdfBaseRecord.WriteLine(DataStream, TPdfTokens.NewLine + "endstream"); }
	}

	/// <summary>An annotation object: its object number comes from the cross-reference table.</summary>
	internal abstract class TAnnot
	{
		protected int FId = -1;
		protected float x1, y1, Width, Height;
		protected TAnnot(float ax1, float ay1, float aWidth, float aHeight) { x1 = ax1; y1 = ay1; Width = aWidth; Height = aHeight; }
		internal virtual int GetId(TPdfStream DataStream, TXRefSection XRef)
		{
			if (FId < 0) FId = XRef.GetNewObject(DataStream);
			return FId;
		}
		internal abstract void SaveToStream(TPdfStream DataStream, TXRefSection XRef);
		protected void BeginSaveToStream(TPdfStream DataStream, TXRefSection XRef)
		{
			XRef.SetObjectOffset(FId, DataStream);
			TIndirectRecord.SaveHeader(DataStream, FId);
			TDictionaryRecord.BeginDictionary(DataStream);
			TPdfBaseRecord.WriteLine(DataStream, "/Type /Annot");
			TPdfBaseRecord.WriteLine(DataStream, "/Rect [" + PdfConv.CoordsToString(x1) + " " + PdfConv.CoordsToString(y1) + " "
				+ PdfConv.CoordsToString(x1 + Width) + " " + PdfConv.CoordsToString(y1 + Height) + "]");
		}
		internal static void EndSaveToStream(TPdfStream DataStream, TXRefSection XRef)
		{
			TDictionaryRecord.EndDictionary(DataStream);
			TIndirectRecord.SaveTrailer(DataStream);
		}
	}

	/// <summary>
	/// TrueType font data. The font tables are not read here: the whole font is embedded (no subset)
	/// and looking up a glyph raises NotSupportedException.
	/// </summary>
	internal class TPdfTrueType
	{
		private byte[] FData;
		internal TPdfTrueType(byte[] aData, bool aLoadGlyphs, bool aUseKerning) { FData = aData; }
		internal string UniqueFontName
		{
			get
			{
				using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
					return BitConverter.ToString(sha.ComputeHash(FData)).Replace("-", string.Empty);
			}
		}
		internal byte[] SubsetFontData(object SubsetCMap) { return FData; }
		internal int Glyph(int UnicodeChar) { throw new NotSupportedException("TrueType glyph tables are not read."); }
	}

	/// <summary>Font files on disk. No font folder is searched here: no font is found.</summary>
	internal class TPsFontList
	{
		internal string GetFont(string FontPath, string FontName, FontStyle Style, out FontStyle AdditionalStyle) { AdditionalStyle = FontStyle.Regular; return null; }
	}

	internal class TKerningTable
	{
		private Dictionary<int, int> FPairs = new Dictionary<int, int>();
		internal void Add(char c1, char c2, int value) { FPairs[(c1 << 16) + c2] = value; }
	}

	internal sealed partial class TInternalFontMetrics
	{
		// The standard-font width tables are not here except Courier's, whose glyphs are all 600 units wide.
		private static readonly int[] WidthTimes_Roman = new int[0], WidthHelvetica = new int[0], WidthSymbol = new int[0],
			WidthTimes_Bold = new int[0], WidthHelvetica_Bold = new int[0], WidthTimes_Italic = new int[0], WidthHelvetica_Oblique = new int[0],
			WidthTimes_BoldItalic = new int[0], WidthHelvetica_BoldOblique = new int[0];
		private static readonly int[] WidthCourier = Courier(), WidthCourier_Bold = Courier(), WidthCourier_Oblique = Courier(), WidthCourier_BoldOblique = Courier();
		private static int[] Courier() { int[] r = new int[256]; for (int i = 32; i < 256; i++) r[i] = 600; return r; }

		private static readonly TKerningTable KernTimes_Roman = new TKerningTable(), KernHelvetica = new TKerningTable(), KernSymbol = new TKerningTable(),
			KernTimes_Bold = new TKerningTable(), KernHelvetica_Bold = new TKerningTable(), KernTimes_Italic = new TKerningTable(),
			KernHelvetica_Oblique = new TKerningTable(), KernTimes_BoldItalic = new TKerningTable(), KernHelvetica_BoldOblique = new TKerningTable();
		private static readonly TKerningTable KernCourier = GetKernCourier(), KernCourier_Bold = GetKernCourier_Bold(),
			KernCourier_Oblique = GetKernCourier_Oblique(), KernCourier_BoldOblique = GetKernCourier_BoldOblique();
	}

	public class GetFontDataEventArgs : EventArgs
	{
		public Font InputFont;
		public byte[] FontData;
		public bool Applied;
		public GetFontDataEventArgs(Font aInputFont) { InputFont = aInputFont; }
	}

	public class GetFontFolderEventArgs : EventArgs
	{
		public Font InputFont;
		public string FontFolder;
		public bool Applied;
		public GetFontFolderEventArgs(Font aInputFont, string aFontFolder) { InputFont = aInputFont; FontFolder = aFontFolder; }
	}

	public delegate void GetFontDataEventHandler(object sender, GetFontDataEventArgs e);
	public delegate void GetFontFolderEventHandler(object sender, GetFontFolderEventArgs e);

	internal class TFontEvents
	{
		internal object Sender;
		internal GetFontDataEventHandler OnGetFontData;
		internal GetFontFolderEventHandler OnGetFontFolder;
	}

	internal enum PdfErr { FontNotFound }

	internal static class PdfMessages
	{
		internal static void ThrowException(PdfErr code, params object[] args) { throw new FlexCelException(FlexCel.XlsAdapter.XlsMessages.MessageText(code.ToString(), args)); }
	}
}
