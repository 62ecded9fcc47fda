// Stands in for the spreadsheet library's renderers: FlexCelImgExport (the pages the preview
// shows), FlexCelPrintDocument (prints them) and the page layout they share. Each visible sheet
// is one page holding its cells' text in a grid, drawn with GDI+ and shrunk to fit the page, and
// the centre of its page footer below, "&P" and "&N" given as the page number and count.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace FlexCel.Render
{
	/// <summary>One sheet laid out on a page, in points (1/72 inch).</summary>
	internal class TSheetPage
	{
		internal const float PageWidth = 612, PageHeight = 792, Margin = 36, RowHeight = 14, FontSize = 9;
		internal string Title;
		internal string Footer;
		internal string[,] Texts;
		internal float[] ColX;
		internal float Scale = 1;

		internal TSheetPage(XlsFile xls, int sheet)
		{
			Title = xls.GetSheetName(sheet);
			Footer = xls.GetPageFooter(sheet) ?? string.Empty;
			int rows = xls.GetRowCount(sheet), cols = xls.GetColCount(sheet);
			Texts = new string[rows, cols];
			ColX = new float[cols + 1];
			float[] widths = new float[cols];
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < cols; c++)
				{
					object v = xls.GetCellValueAndRecalc(sheet, r + 1, c + 1, false);
					Texts[r, c] = v == null ? string.Empty : Convert.ToString(v);
					widths[c] = Math.Max(widths[c], Math.Min(250, Texts[r, c].Length * FontSize * 0.55f + 8));
				}
			for (int c = 0; c < cols; c++) ColX[c + 1] = ColX[c] + Math.Max(30, widths[c]);
			float needW = ColX[cols], needH = rows * RowHeight;
			if (needW > PageWidth - 2 * Margin) Scale = (PageWidth - 2 * Margin) / needW;
			if (needH * Scale > PageHeight - 2 * Margin) Scale = (PageHeight - 2 * Margin) / needH;
		}

		internal int RowCount { get { return Texts.GetLength(0); } }
		internal int ColCount { get { return Texts.GetLength(1); } }

		/// <summary>The pages of the workbook's visible sheets, in sheet order.</summary>
		internal static List<TSheetPage> GetPages(ExcelFile workbook)
		{
			List<TSheetPage> Result = new List<TSheetPage>();
			XlsFile xls = workbook as XlsFile;
			if (xls == null) return Result;
			for (int s = 1; s <= xls.SheetCount; s++)
				if (xls.GetSheetVisible(s) == TXlsSheetVisible.Visible) Result.Add(new TSheetPage(xls, s));
			for (int i = 0; i < Result.Count; i++) Result[i].Footer = Result[i].Footer.Replace("&P", (i + 1).ToString()).Replace("&N", Result.Count.ToString());
			return Result;
		}

		/// <summary>Draws the page with its top left corner at the origin, one unit per point.</summary>
		internal void Draw(Graphics g)
		{
			g.FillRectangle(Brushes.White, 0, 0, PageWidth, PageHeight);
			using (Font font = new Font(FontFamily.GenericSansSerif, FontSize, GraphicsUnit.Pixel))
			using (StringFormat centre = new StringFormat() { Alignment = StringAlignment.Center })
				g.DrawString(Footer, font, Brushes.Black, PageWidth / 2, PageHeight - Margin / 2 - FontSize, centre);
			g.TranslateTransform(Margin, Margin);
			g.ScaleTransform(Scale, Scale);
			using (Font font = new Font(FontFamily.GenericSansSerif, FontSize, GraphicsUnit.Pixel))
			using (Pen pen = new Pen(Color.LightGray, 0.5f))
			{
				for (int r = 0; r <= RowCount; r++) g.DrawLine(pen, 0, r * RowHeight, ColX[ColCount], r * RowHeight);
				for (int c = 0; c <= ColCount; c++) g.DrawLine(pen, ColX[c], 0, ColX[c], RowCount * RowHeight);
				for (int r = 0; r < RowCount; r++)
					for (int c = 0; c < ColCount; c++)
						if (Texts[r, c].Length > 0)
							g.DrawString(Texts[r, c], font, Brushes.Black, new RectangleF(ColX[c] + 2, r * RowHeight + 2, ColX[c + 1] - ColX[c] - 4, RowHeight));
			}
		}
	}

	public class FlexCelImgExport
	{
		private ExcelFile m_workbook;
		private List<TSheetPage> m_pages;

		public bool AllowOverwritingFiles;
		public bool AllVisibleSheets = true;
		public PaperSize PageSize;
		public bool ResetPageNumberOnEachSheet;
		public float Resolution = 96;

		public ExcelFile Workbook
		{
			get { return m_workbook; }
			set { m_workbook = value; m_pages = null; }
		}

		internal List<TSheetPage> Pages
		{
			get
			{
				if (m_pages == null) m_pages = m_workbook == null ? new List<TSheetPage>() : TSheetPage.GetPages(m_workbook);
				return m_pages;
			}
		}

		/// <summary>Forgets the laid-out pages, so the next drawing reads the workbook again.</summary>
		internal void Reset() { m_pages = null; }
	}

	public class FlexCelPrintDocument : PrintDocument
	{
		private List<TSheetPage> m_pages;
		private int m_page;

		public ExcelFile Workbook;
		public bool AllVisibleSheets = true;
		public bool AntiAliasedText;
		public bool ResetPageNumberOnEachSheet;

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			m_pages = Workbook == null ? new List<TSheetPage>() : TSheetPage.GetPages(Workbook);
			m_page = 0;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			if (m_page < m_pages.Count)
			{
				if (AntiAliasedText) e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				// The pages are laid out in points.
				e.Graphics.PageUnit = GraphicsUnit.Point;
				m_pages[m_page].Draw(e.Graphics);
				m_page++;
			}
			e.HasMorePages = m_page < m_pages.Count;
		}
	}
}
