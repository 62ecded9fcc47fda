// Stands in for the spreadsheet library's preview control (FlexCel.Winforms.FlexCelPreview): it
// draws the pages of its FlexCelImgExport one below the other at its zoom, keeps the first page in
// view as StartPage, and works with a thumbnail preview (a click on a thumbnail shows that page in
// the large preview, and the thumbnails follow the large preview's page).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FlexCel.Render;

namespace FlexCel.Winforms
{
	public class FlexCelPreview : ScrollableControl
	{
		private FlexCelImgExport m_document;
		private int m_start_page = 1;
		private float m_zoom = 1;

		/// <summary>
		/// CacheSize is not read here, so each paint draws the visible pages again from the
		/// document, whereas the library keeps up to that many rendered pages in a cache.
		/// </summary>
		public int CacheSize;
		public InterpolationMode InterpolationMode;
		public SmoothingMode SmoothingMode;
		public int PageXSeparation = 10;
		public int PageYSeparation = 10;
		public FlexCelPreview ThumbnailLarge;
		public FlexCelPreview ThumbnailSmall;

		public event EventHandler ZoomChanged;
		public event EventHandler StartPageChanged;

		public FlexCelPreview()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		public FlexCelImgExport Document
		{
			get { return m_document; }
			set { m_document = value; InvalidatePreview(); }
		}

		public int TotalPages { get { return m_document == null ? 0 : m_document.Pages.Count; } }

		public int StartPage
		{
			get { return m_start_page; }
			set
			{
				int page = Math.Max(1, Math.Min(value, Math.Max(1, TotalPages)));
				if (page == m_start_page) return;
				m_start_page = page;
				AutoScrollPosition = new Point(0, (int)((page - 1) * PageStep));
				Invalidate();
				if (ThumbnailSmall != null) ThumbnailSmall.StartPage = page;
				if (StartPageChanged != null) StartPageChanged(this, EventArgs.Empty);
			}
		}

		public float Zoom
		{
			get { return m_zoom; }
			set
			{
				float zoom = Math.Max(0.05f, Math.Min(value, 4f));
				if (zoom == m_zoom) return;
				m_zoom = zoom;
				UpdateScrollSize();
				if (ZoomChanged != null) ZoomChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Reads the document's workbook again and redraws.</summary>
		public void InvalidatePreview()
		{
			if (m_document != null) m_document.Reset();
			m_start_page = 1;
			UpdateScrollSize();
			AutoScrollPosition = Point.Empty;
			if (ThumbnailSmall != null) ThumbnailSmall.InvalidatePreview();
			if (StartPageChanged != null) StartPageChanged(this, EventArgs.Empty);
		}

		private float PixelsPerPoint { get { return m_zoom * (m_document == null ? 96f : m_document.Resolution) / 72f; } }
		private float PageStep { get { return TSheetPage.PageHeight * PixelsPerPoint + PageYSeparation; } }

		private void UpdateScrollSize()
		{
			AutoScrollMinSize = new Size((int)(TSheetPage.PageWidth * PixelsPerPoint) + 2 * PageXSeparation, (int)(TotalPages * PageStep) + PageYSeparation);
			Invalidate();
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			int page = 1 + (int)(-AutoScrollPosition.Y / PageStep + 0.5f);
			if (page != m_start_page && page <= TotalPages)
			{
				m_start_page = page;
				if (ThumbnailSmall != null) ThumbnailSmall.StartPage = page;
				if (StartPageChanged != null) StartPageChanged(this, EventArgs.Empty);
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.Clear(BackColor);
			e.Graphics.SmoothingMode = SmoothingMode;
			e.Graphics.InterpolationMode = InterpolationMode;
			for (int i = 0; i < TotalPages; i++)
			{
				float y = AutoScrollPosition.Y + PageYSeparation + i * PageStep;
				if (y > ClientSize.Height || y + PageStep < 0) continue;
				GraphicsState state = e.Graphics.Save();
				e.Graphics.TranslateTransform(AutoScrollPosition.X + PageXSeparation, y);
				e.Graphics.ScaleTransform(PixelsPerPoint, PixelsPerPoint);
				m_document.Pages[i].Draw(e.Graphics);
				if (ThumbnailLarge != null && i + 1 == ThumbnailLarge.StartPage)
					e.Graphics.DrawRectangle(Pens.Blue, 0, 0, TSheetPage.PageWidth, TSheetPage.PageHeight);
				e.Graphics.Restore(state);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (ThumbnailLarge == null) return;
			int page = 1 + (int)((e.Y - AutoScrollPosition.Y - PageYSeparation) / PageStep);
			if (page >= 1 && page <= TotalPages) ThumbnailLarge.StartPage = page;
		}
	}
}
