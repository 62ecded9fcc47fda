// Stands in for the spreadsheet library's PDF export (FlexCelPdfExport and TPageLayout): a small
// PDF writer that puts one page per sheet holding its cells' text in a grid, in the standard
// Helvetica font, with a bookmark per sheet when the page layout asks for outlines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using FlexCel.Core;
using FlexCel.Pdf;
using FlexCel.XlsAdapter;

namespace FlexCel.Pdf
{
	public enum TPageLayout { None, Outlines }
}

namespace FlexCel.Render
{
	/// <summary>How far an export has gone.</summary>
	public class TExportProgress
	{
		public int Page;
		public int TotalPage;
	}

	public class FlexCelPdfExport : IDisposable
	{
		private Stream m_stream;
		private List<TSheetPage> m_pages = new List<TSheetPage>();
		private string m_bookmark;

		public ExcelFile Workbook;
		public bool AllowOverwritingFiles;
		public TPageLayout PageLayout;
		/// <summary>
		/// PageSize is not read here, so every page is TSheetPage.PageWidth by PageHeight points,
		/// whereas the library sizes the PDF pages from PageSize or, when it is null, from the
		/// sheet's own print setup.
		/// </summary>
		public System.Drawing.Printing.PaperSize PageSize;
		public readonly TExportProgress Progress = new TExportProgress();

		public FlexCelPdfExport() { }

		public FlexCelPdfExport(ExcelFile workbook, bool allowOverwritingFiles)
		{
			Workbook = workbook;
			AllowOverwritingFiles = allowOverwritingFiles;
		}

		public void BeginExport(Stream outStream)
		{
			m_stream = outStream;
			m_pages.Clear();
			m_bookmark = null;
		}

		/// <summary>Adds a page for each visible sheet; with outlines, they go under a bookmark named bookmarkName.</summary>
		public void ExportAllVisibleSheets(bool resetPageNumberOnEachSheet, string bookmarkName)
		{
			// resetPageNumberOnEachSheet is not read. A second call before EndExport adds its
			// pages but replaces bookmarkName, so every page ends up under one bookmark with the
			// last name given, whereas the library gives each call its own bookmark.
			m_bookmark = bookmarkName;
			m_pages.AddRange(TSheetPage.GetPages(Workbook));
			Progress.TotalPage = m_pages.Count;
		}

		public void EndExport()
		{
			Write(m_stream);
			m_stream = null;
		}

		/// <summary>Writes the active sheet to a file.</summary>
		public void Export(string fileName)
		{
			if (File.Exists(fileName) && !AllowOverwritingFiles) throw new IOException("The file " + fileName + " already exists.");
			m_pages.Clear();
			m_pages.Add(new TSheetPage((XlsFile)Workbook, Workbook.ActiveSheet));
			Progress.TotalPage = 1;
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) Write(fs);
		}

		public void Dispose() { }

		private void Write(Stream stream)
		{
			// Objects: 1 catalog, 2 page tree, 3 font, 4 outline root, then per page its page and
			// content stream, then one outline item per page and the bookmark above them.
			int n = m_pages.Count;
			bool outlines = PageLayout == TPageLayout.Outlines && n > 0;
			int first = 5, items = first + 2 * n, top = items + n;
			List<byte[]> objs = new List<byte[]>();
			StringBuilder kids = new StringBuilder();
			for (int i = 0; i < n; i++) kids.Append(first + 2 * i).Append(" 0 R ");
			objs.Add(Ascii("<< /Type /Catalog /Pages 2 0 R" + (outlines ? " /Outlines 4 0 R /PageMode /UseOutlines" : "") + " >>"));
			objs.Add(Ascii("<< /Type /Pages /Kids [" + kids + "] /Count " + n + " >>"));
			objs.Add(Ascii("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
			objs.Add(Ascii(outlines ? "<< /Type /Outlines /First " + top + " 0 R /Last " + top + " 0 R /Count " + (n + 1) + " >>" : "<< /Type /Outlines /Count 0 >>"));
			for (int i = 0; i < n; i++)
			{
				objs.Add(Ascii(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>", Num(TSheetPage.PageWidth), Num(TSheetPage.PageHeight), first + 2 * i + 1)));
				byte[] content = PageContent(m_pages[i]);
				byte[] head = Ascii("<< /Length " + content.Length + " >>\nstream\n");
				byte[] obj = new byte[head.Length + content.Length + 10];
				head.CopyTo(obj, 0);
				content.CopyTo(obj, head.Length);
				Ascii("\nendstream").CopyTo(obj, head.Length + content.Length);
				objs.Add(obj);
				Progress.Page = i + 1;
			}
			if (outlines)
			{
				for (int i = 0; i < n; i++)
					objs.Add(Latin1("<< /Title " + PdfString(m_pages[i].Title) + " /Parent " + top + " 0 R" + (i > 0 ? " /Prev " + (items + i - 1) + " 0 R" : "") + (i < n - 1 ? " /Next " + (items + i + 1) + " 0 R" : "") + " /Dest [" + (first + 2 * i) + " 0 R /Fit] >>"));
				objs.Add(Latin1("<< /Title " + PdfString(m_bookmark ?? string.Empty) + " /Parent 4 0 R /First " + items + " 0 R /Last " + (items + n - 1) + " 0 R /Count " + n + " /Dest [" + first + " 0 R /Fit] >>"));
			}

			MemoryStream ms = new MemoryStream();
			List<long> offsets = new List<long>();
			WriteBytes(ms, Ascii("%PDF-1.4\n"));
			for (int i = 0; i < objs.Count; i++)
			{
				offsets.Add(ms.Position);
				WriteBytes(ms, Ascii((i + 1) + " 0 obj\n"));
				WriteBytes(ms, objs[i]);
				WriteBytes(ms, Ascii("\nendobj\n"));
			}
			long xref = ms.Position;
			StringBuilder sb = new StringBuilder();
			sb.Append("xref\n0 ").Append(objs.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (long o in offsets) sb.Append(o.ToString("D10")).Append(" 00000 n \n");
			sb.Append("trailer\n<< /Size ").Append(objs.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			WriteBytes(ms, Ascii(sb.ToString()));
			ms.WriteTo(stream);
		}

		/// <summary>The grid lines and the cells' text, from the top left margin down.</summary>
		private static byte[] PageContent(TSheetPage page)
		{
			StringBuilder sb = new StringBuilder();
			float s = page.Scale, h = TSheetPage.RowHeight;
			sb.Append("q ").Append(Num(s)).Append(" 0 0 ").Append(Num(s)).Append(' ').Append(Num(TSheetPage.Margin)).Append(' ').Append(Num(TSheetPage.PageHeight - TSheetPage.Margin)).Append(" cm\n");
			sb.Append("0.8 G 0.5 w\n");
			for (int r = 0; r <= page.RowCount; r++) sb.Append("0 ").Append(Num(-r * h)).Append(" m ").Append(Num(page.ColX[page.ColCount])).Append(' ').Append(Num(-r * h)).Append(" l S\n");
			for (int c = 0; c <= page.ColCount; c++) sb.Append(Num(page.ColX[c])).Append(" 0 m ").Append(Num(page.ColX[c])).Append(' ').Append(Num(-page.RowCount * h)).Append(" l S\n");
			sb.Append("0 g BT /F1 ").Append(Num(TSheetPage.FontSize)).Append(" Tf\n");
			for (int r = 0; r < page.RowCount; r++)
				for (int c = 0; c < page.ColCount; c++)
					if (page.Texts[r, c].Length > 0)
						sb.Append("1 0 0 1 ").Append(Num(page.ColX[c] + 2)).Append(' ').Append(Num(-(r + 1) * h + 4)).Append(" Tm ").Append(PdfString(page.Texts[r, c])).Append(" Tj\n");
			sb.Append("ET Q\n");
			if (page.Footer.Length > 0)
				sb.Append("BT /F1 ").Append(Num(TSheetPage.FontSize)).Append(" Tf 1 0 0 1 ").Append(Num(TSheetPage.PageWidth / 2 - page.Footer.Length * TSheetPage.FontSize * 0.25f)).Append(' ').Append(Num(TSheetPage.Margin / 2)).Append(" Tm ").Append(PdfString(page.Footer)).Append(" Tj ET\n");
			return Latin1(sb.ToString());
		}

		private static string PdfString(string text)
		{
			return "(" + text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", " ").Replace("\n", " ") + ")";
		}

		private static string Num(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
		private static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }

		/// <summary>Characters past Latin-1 become '?'; the font's encoding matches Latin-1 for letters.</summary>
		private static byte[] Latin1(string s)
		{
			byte[] Result = new byte[s.Length];
			for (int i = 0; i < s.Length; i++) Result[i] = s[i] < 256 ? (byte)s[i] : (byte)'?';
			return Result;
		}

		private static void WriteBytes(Stream s, byte[] b) { s.Write(b, 0, b.Length); }
	}
}
