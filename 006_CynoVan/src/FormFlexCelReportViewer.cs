/*
 * Shows a spreadsheet report in a window with a page preview, a thumbnail strip, zoom and page
 * controls, printing and PDF export. Loading a file sets the workbook of an image export that both
 * preview controls render from, and opens a second copy for printing. The page and zoom boxes are
 * parsed back into preview properties, and the preview's change events rewrite the boxes, so the
 * two stay in step. PDF export runs on a worker thread while the UI thread waits in a loop that
 * pumps messages, and a timer tied to the status bar updates a progress panel meanwhile.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Render;
using FlexCel.Pdf;
using FlexCel.Winforms;
using System.IO;
using Janus.Windows.EditControls;
using System.Timers;

namespace CynoVan
{
	public class FormFlexCelReportViewer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs one PDF export off the UI thread; any exception escaping ExportToPdf is stored
		/// rather than thrown, so the caller can read it from MainException after the thread ends.
		/// </summary>
		private class PdfThread
		{
			private FlexCelPdfExport PdfExport;
			private string FileName;
			private bool AllVisibleSheets;
			
			private System.Exception FMainException;

			internal PdfThread(FlexCelPdfExport aPdfExport, string aFileName, bool aAllVisibleSheets)
			{
				PdfExport = aPdfExport;
				FileName = aFileName;
				AllVisibleSheets = aAllVisibleSheets;
			}

			internal void ExportToPdf()
			{
				try
				{
					// With all visible sheets, the export goes through an explicit stream with
					// outline layout, each sheet bookmarked under the file name without extension;
					// a failure shows a message and deletes the partial file, ignoring errors from
					// the delete.
					if (AllVisibleSheets)
					{
						try
						{
							using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite))
							{
								PdfExport.BeginExport(fs);
								PdfExport.PageLayout = TPageLayout.Outlines;
								PdfExport.ExportAllVisibleSheets(false, Path.GetFileNameWithoutExtension(FileName));
								PdfExport.EndExport();
							}
						}
						catch(Exception)
						{
							MessageBox.Show("Unable to export to PDF");
							try { File.Delete(FileName); }
							catch{}
						}
					}
					else
					{
						// The single-call path writes the file directly, without outlines.
						PdfExport.PageLayout = TPageLayout.None;
						PdfExport.Export(FileName);
					}
				}
				catch (System.Exception ex)
				{
					FMainException = ex;
				}
			}

			internal System.Exception MainException
			{
				get
				{
					return FMainException;
				}
			}
		}

		#region Designer

		private Janus.Windows.UI.Dock.UIPanelManager m_pnl_manager;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_grp_topmain;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_grp_topmainContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_grp_bottommain;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_preview;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_previewContainer;
		private Janus.Windows.UI.Dock.UIPanel m_pnl_thumbs;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer m_pnl_thumbsContainer;
		private FlexCelPdfExport m_flxcel_pdfexport;
		private FlexCelPreview m_flxcel_preview;
		private FlexCelImgExport m_flxcel_img_export;
		private UIButton m_btn_exportpdf;
		private FlexCelPreview m_flxcel_thumbs;
		private UIButton m_btn_zoomin;
		private UIButton m_btn_zoomout;
		private System.Windows.Forms.SaveFileDialog PdfSaveFileDialog;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private UIButton m_btn_open;
		private Janus.Windows.GridEX.EditControls.MaskedEditBox edZoom;
		private Janus.Windows.GridEX.EditControls.MaskedEditBox edPage;
		private UIButton m_btn_nextpage;
		private UIButton m_btn_lastpage;
		private UIButton m_btn_previouspage;
		private UIButton m_btn_firstpage;
		private System.Windows.Forms.ImageList m_imagelist;
		private Janus.Windows.UI.Dock.UIPanelGroup m_pnl_main;
		private Janus.Windows.UI.StatusBar.UIStatusBar m_status;
		/// <summary>
		/// Worker thread of the latest export; UpdateStatus checks whether it is still alive.
		/// </summary>
		private System.Threading.Thread m_pdf_thread;
		/// <summary>
		/// Its Elapsed handler runs on the status bar's thread through SynchronizingObject, and
		/// DoExportToPdf also uses its Interval as the join timeout.
		/// </summary>
		private System.Timers.Timer m_timer;
		private System.Windows.Forms.PrintDialog m_print_dialog;
		private FlexCelPrintDocument m_flexcel_print_document;
		private System.Windows.Forms.ImageList m_imagelist2;
		private UIButton m_btn_print;
		private Janus.Windows.UI.StatusBar.UIStatusBarPanel m_progress_status;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormFlexCelReportViewer() : this("")
		{

		}

		/// <summary>
		/// Args is a file path; when non-empty the workbook is loaded right away, after the
		/// controls exist. The parameterless constructor passes an empty string, so nothing is
		/// opened.
		/// </summary>
		public FormFlexCelReportViewer(string Args)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The progress panel is built here rather than in InitializeComponent and springs to
			// fill the status bar's free width.
			m_progress_status = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
			m_progress_status.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			m_progress_status.BorderColor = System.Drawing.Color.Empty;
			m_progress_status.DrawBorder = false;
			m_progress_status.Key = "0";
			m_progress_status.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ProgressBar;
			m_progress_status.ProgressBarValue = 0;
			m_progress_status.Width = 771;

			m_status.Panels.Add(m_progress_status);

			if (Args.Length > 0)
			{
				LoadFile(Args);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormFlexCelReportViewer));
			this.m_pnl_manager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.m_pnl_main = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_grp_topmain = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_grp_topmainContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_btn_print = new Janus.Windows.EditControls.UIButton();
			this.m_imagelist2 = new System.Windows.Forms.ImageList(this.components);
			this.m_btn_previouspage = new Janus.Windows.EditControls.UIButton();
			this.m_btn_firstpage = new Janus.Windows.EditControls.UIButton();
			this.m_btn_lastpage = new Janus.Windows.EditControls.UIButton();
			this.m_btn_nextpage = new Janus.Windows.EditControls.UIButton();
			this.edPage = new Janus.Windows.GridEX.EditControls.MaskedEditBox();
			this.edZoom = new Janus.Windows.GridEX.EditControls.MaskedEditBox();
			this.m_btn_open = new Janus.Windows.EditControls.UIButton();
			this.m_imagelist = new System.Windows.Forms.ImageList(this.components);
			this.m_btn_zoomout = new Janus.Windows.EditControls.UIButton();
			this.m_btn_zoomin = new Janus.Windows.EditControls.UIButton();
			this.m_btn_exportpdf = new Janus.Windows.EditControls.UIButton();
			this.m_pnl_grp_bottommain = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.m_pnl_thumbs = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_thumbsContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_flxcel_thumbs = new FlexCel.Winforms.FlexCelPreview();
			this.m_flxcel_img_export = new FlexCel.Render.FlexCelImgExport();
			this.m_flxcel_preview = new FlexCel.Winforms.FlexCelPreview();
			this.m_pnl_preview = new Janus.Windows.UI.Dock.UIPanel();
			this.m_pnl_previewContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.m_flxcel_pdfexport = new FlexCel.Render.FlexCelPdfExport();
			this.PdfSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.m_status = new Janus.Windows.UI.StatusBar.UIStatusBar();
			this.m_timer = new System.Timers.Timer();
			this.m_print_dialog = new System.Windows.Forms.PrintDialog();
			this.m_flexcel_print_document = new FlexCel.Render.FlexCelPrintDocument();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_manager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_main)).BeginInit();
			this.m_pnl_main.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_grp_topmain)).BeginInit();
			this.m_pnl_grp_topmain.SuspendLayout();
			this.m_pnl_grp_topmainContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_grp_bottommain)).BeginInit();
			this.m_pnl_grp_bottommain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_thumbs)).BeginInit();
			this.m_pnl_thumbs.SuspendLayout();
			this.m_pnl_thumbsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_preview)).BeginInit();
			this.m_pnl_preview.SuspendLayout();
			this.m_pnl_previewContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_timer)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnl_manager
			// 
			this.m_pnl_manager.AllowPanelDrag = false;
			this.m_pnl_manager.AllowPanelDrop = false;
			this.m_pnl_manager.ContainerControl = this;
			this.m_pnl_manager.DefaultPanelSettings.AutoHideButtonVisible = false;
			this.m_pnl_manager.DefaultPanelSettings.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
			this.m_pnl_manager.DefaultPanelSettings.CaptionStyle = Janus.Windows.UI.Dock.PanelCaptionStyle.Flat;
			this.m_pnl_manager.DefaultPanelSettings.CloseButtonVisible = false;
			this.m_pnl_manager.DefaultPanelSettings.UseActiveCaptionStyle = false;
			this.m_pnl_main.Id = new System.Guid("2038d0b7-822f-4fa4-8be2-dd98575bb58c");
			this.m_pnl_main.StaticGroup = true;
			this.m_pnl_grp_topmain.Id = new System.Guid("bfa282bc-f90c-4c3c-94f7-9984a11ac249");
			this.m_pnl_main.Panels.Add(this.m_pnl_grp_topmain);
			this.m_pnl_grp_bottommain.Id = new System.Guid("14a480b4-7b50-4557-8332-8eab24b49161");
			this.m_pnl_grp_bottommain.StaticGroup = true;
			this.m_pnl_thumbs.Id = new System.Guid("7e12476b-be4d-4740-8452-2c1adea38f4d");
			this.m_pnl_grp_bottommain.Panels.Add(this.m_pnl_thumbs);
			this.m_pnl_preview.Id = new System.Guid("cda46476-185f-4aa9-958e-9b138bf68aaa");
			this.m_pnl_grp_bottommain.Panels.Add(this.m_pnl_preview);
			this.m_pnl_main.Panels.Add(this.m_pnl_grp_bottommain);
			this.m_pnl_manager.Panels.Add(this.m_pnl_main);
			// 
			// Design Time Panel Info
			// 
			this.m_pnl_manager.BeginPanelInfo();
			this.m_pnl_manager.AddDockPanelInfo(new System.Guid("2038d0b7-822f-4fa4-8be2-dd98575bb58c"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, Janus.Windows.UI.Dock.PanelDockStyle.Fill, true, new System.Drawing.Size(786, 529), true);
			this.m_pnl_manager.AddDockPanelInfo(new System.Guid("bfa282bc-f90c-4c3c-94f7-9984a11ac249"), new System.Guid("2038d0b7-822f-4fa4-8be2-dd98575bb58c"), 25, true);
			this.m_pnl_manager.AddDockPanelInfo(new System.Guid("14a480b4-7b50-4557-8332-8eab24b49161"), new System.Guid("2038d0b7-822f-4fa4-8be2-dd98575bb58c"), Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles, true, 500, true);
			this.m_pnl_manager.AddDockPanelInfo(new System.Guid("7e12476b-be4d-4740-8452-2c1adea38f4d"), new System.Guid("14a480b4-7b50-4557-8332-8eab24b49161"), 151, true);
			this.m_pnl_manager.AddDockPanelInfo(new System.Guid("cda46476-185f-4aa9-958e-9b138bf68aaa"), new System.Guid("14a480b4-7b50-4557-8332-8eab24b49161"), 631, true);
			this.m_pnl_manager.AddFloatingPanelInfo(new System.Guid("2038d0b7-822f-4fa4-8be2-dd98575bb58c"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.m_pnl_manager.AddFloatingPanelInfo(new System.Guid("bfa282bc-f90c-4c3c-94f7-9984a11ac249"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.m_pnl_manager.AddFloatingPanelInfo(new System.Guid("14a480b4-7b50-4557-8332-8eab24b49161"), Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.m_pnl_manager.AddFloatingPanelInfo(new System.Guid("7e12476b-be4d-4740-8452-2c1adea38f4d"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.m_pnl_manager.AddFloatingPanelInfo(new System.Guid("cda46476-185f-4aa9-958e-9b138bf68aaa"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.m_pnl_manager.EndPanelInfo();
			// 
			// m_pnl_main
			// 
			this.m_pnl_main.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_main.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_main.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_main.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
			this.m_pnl_main.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_main.Location = new System.Drawing.Point(3, 3);
			this.m_pnl_main.Name = "m_pnl_main";
			this.m_pnl_main.Size = new System.Drawing.Size(786, 529);
			this.m_pnl_main.TabIndex = 4;
			this.m_pnl_main.Text = "Main";
			this.m_pnl_main.UseActiveCaptionStyle = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// m_pnl_grp_topmain
			// 
			this.m_pnl_grp_topmain.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_topmain.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_topmain.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_topmain.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_topmain.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
			this.m_pnl_grp_topmain.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_topmain.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.ContainerPanel;
			// 
			// m_pnl_grp_topmain.InnerContainer
			// 
			this.m_pnl_grp_topmain.InnerContainer = this.m_pnl_grp_topmainContainer;
			this.m_pnl_grp_topmain.Location = new System.Drawing.Point(0, 0);
			this.m_pnl_grp_topmain.MaximumSize = new System.Drawing.Size(-1, 25);
			this.m_pnl_grp_topmain.MinimumSize = new System.Drawing.Size(-1, 25);
			this.m_pnl_grp_topmain.Name = "m_pnl_grp_topmain";
			this.m_pnl_grp_topmain.Size = new System.Drawing.Size(786, 25);
			this.m_pnl_grp_topmain.TabIndex = 4;
			this.m_pnl_grp_topmain.Text = "Top";
			this.m_pnl_grp_topmain.UseActiveCaptionStyle = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// m_pnl_grp_topmainContainer
			// 
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_print);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_previouspage);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_firstpage);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_lastpage);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_nextpage);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.edPage);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.edZoom);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_open);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_zoomout);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_zoomin);
			this.m_pnl_grp_topmainContainer.Controls.Add(this.m_btn_exportpdf);
			this.m_pnl_grp_topmainContainer.Location = new System.Drawing.Point(0, 0);
			this.m_pnl_grp_topmainContainer.Name = "m_pnl_grp_topmainContainer";
			this.m_pnl_grp_topmainContainer.Size = new System.Drawing.Size(786, 25);
			this.m_pnl_grp_topmainContainer.TabIndex = 0;
			// 
			// m_btn_print
			// 
			this.m_btn_print.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btn_print.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.m_btn_print.HighlightActiveButton = false;
			this.m_btn_print.ImageIndex = 4;
			this.m_btn_print.ImageList = this.m_imagelist2;
			this.m_btn_print.ImageSize = new System.Drawing.Size(18, 18);
			this.m_btn_print.Location = new System.Drawing.Point(628, 2);
			this.m_btn_print.Name = "m_btn_print";
			this.m_btn_print.ShowFocusRectangle = false;
			this.m_btn_print.Size = new System.Drawing.Size(61, 22);
			this.m_btn_print.TabIndex = 30;
			this.m_btn_print.Text = "Print";
			this.m_btn_print.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_print.Click += new System.EventHandler(this.OnPrintClick);
			// 
			// m_imagelist2
			// 
			this.m_imagelist2.ImageSize = new System.Drawing.Size(24, 24);
			this.m_imagelist2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imagelist2.ImageStream")));
			this.m_imagelist2.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// m_btn_previouspage
			// 
			this.m_btn_previouspage.HighlightActiveButton = false;
			this.m_btn_previouspage.Location = new System.Drawing.Point(28, 4);
			this.m_btn_previouspage.Name = "m_btn_previouspage";
			this.m_btn_previouspage.ShowFocusRectangle = false;
			this.m_btn_previouspage.Size = new System.Drawing.Size(22, 20);
			this.m_btn_previouspage.TabIndex = 29;
			this.m_btn_previouspage.Text = "<";
			this.m_btn_previouspage.ToolTipText = "Previous Page";
			this.m_btn_previouspage.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_previouspage.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// m_btn_firstpage
			// 
			this.m_btn_firstpage.HighlightActiveButton = false;
			this.m_btn_firstpage.Location = new System.Drawing.Point(3, 4);
			this.m_btn_firstpage.Name = "m_btn_firstpage";
			this.m_btn_firstpage.ShowFocusRectangle = false;
			this.m_btn_firstpage.Size = new System.Drawing.Size(22, 20);
			this.m_btn_firstpage.TabIndex = 28;
			this.m_btn_firstpage.Text = "<<";
			this.m_btn_firstpage.ToolTipText = "First Page";
			this.m_btn_firstpage.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_firstpage.Click += new System.EventHandler(this.btnFirst_Click);
			// 
			// m_btn_lastpage
			// 
			this.m_btn_lastpage.HighlightActiveButton = false;
			this.m_btn_lastpage.Location = new System.Drawing.Point(180, 4);
			this.m_btn_lastpage.Name = "m_btn_lastpage";
			this.m_btn_lastpage.ShowFocusRectangle = false;
			this.m_btn_lastpage.Size = new System.Drawing.Size(22, 20);
			this.m_btn_lastpage.TabIndex = 27;
			this.m_btn_lastpage.Text = ">>";
			this.m_btn_lastpage.ToolTipText = "Last Page";
			this.m_btn_lastpage.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_lastpage.Click += new System.EventHandler(this.btnLast_Click);
			// 
			// m_btn_nextpage
			// 
			this.m_btn_nextpage.HighlightActiveButton = false;
			this.m_btn_nextpage.Location = new System.Drawing.Point(155, 4);
			this.m_btn_nextpage.Name = "m_btn_nextpage";
			this.m_btn_nextpage.ShowFocusRectangle = false;
			this.m_btn_nextpage.Size = new System.Drawing.Size(22, 20);
			this.m_btn_nextpage.TabIndex = 26;
			this.m_btn_nextpage.Text = ">";
			this.m_btn_nextpage.ToolTipText = "Next Page";
			this.m_btn_nextpage.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_nextpage.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// edPage
			// 
			this.edPage.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.edPage.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.edPage.AutoSize = false;
			this.edPage.Location = new System.Drawing.Point(52, 4);
			this.edPage.Name = "edPage";
			this.edPage.PromptChar = '\0';
			this.edPage.Size = new System.Drawing.Size(100, 20);
			this.edPage.TabIndex = 25;
			this.edPage.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
			this.edPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edPage_KeyPress);
			this.edPage.Leave += new System.EventHandler(this.edPage_Leave);
			// 
			// edZoom
			// 
			this.edZoom.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.edZoom.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.edZoom.AutoSize = false;
			this.edZoom.Location = new System.Drawing.Point(253, 4);
			this.edZoom.Name = "edZoom";
			this.edZoom.Numeric = true;
			this.edZoom.PromptChar = '\0';
			this.edZoom.Size = new System.Drawing.Size(53, 20);
			this.edZoom.TabIndex = 24;
			this.edZoom.Text = "100%";
			this.edZoom.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
			this.edZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edZoom_KeyPress);
			this.edZoom.Enter += new System.EventHandler(this.edZoom_Enter);
			// 
			// m_btn_open
			// 
			this.m_btn_open.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btn_open.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.m_btn_open.HighlightActiveButton = false;
			this.m_btn_open.ImageIndex = 0;
			this.m_btn_open.ImageList = this.m_imagelist;
			this.m_btn_open.Location = new System.Drawing.Point(557, 2);
			this.m_btn_open.Name = "m_btn_open";
			this.m_btn_open.ShowFocusRectangle = false;
			this.m_btn_open.Size = new System.Drawing.Size(63, 22);
			this.m_btn_open.TabIndex = 23;
			this.m_btn_open.Text = "Open";
			this.m_btn_open.Visible = false;
			this.m_btn_open.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_open.Click += new System.EventHandler(this.m_btn_open_Click);
			// 
			// m_imagelist
			// 
			this.m_imagelist.ImageSize = new System.Drawing.Size(24, 24);
			this.m_imagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imagelist.ImageStream")));
			this.m_imagelist.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// m_btn_zoomout
			// 
			this.m_btn_zoomout.HighlightActiveButton = false;
			this.m_btn_zoomout.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
			this.m_btn_zoomout.ImageIndex = 3;
			this.m_btn_zoomout.ImageList = this.m_imagelist;
			this.m_btn_zoomout.ImageSize = new System.Drawing.Size(17, 17);
			this.m_btn_zoomout.Location = new System.Drawing.Point(227, 4);
			this.m_btn_zoomout.Name = "m_btn_zoomout";
			this.m_btn_zoomout.ShowFocusRectangle = false;
			this.m_btn_zoomout.Size = new System.Drawing.Size(23, 21);
			this.m_btn_zoomout.TabIndex = 20;
			this.m_btn_zoomout.Text = "-";
			this.m_btn_zoomout.TextVerticalAlignment = Janus.Windows.EditControls.TextAlignment.Center;
			this.m_btn_zoomout.ToolTipText = "Zoom Out";
			this.m_btn_zoomout.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_zoomout.Click += new System.EventHandler(this.btnZoomOut_Click);
			// 
			// m_btn_zoomin
			// 
			this.m_btn_zoomin.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F);
			this.m_btn_zoomin.HighlightActiveButton = false;
			this.m_btn_zoomin.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
			this.m_btn_zoomin.ImageIndex = 3;
			this.m_btn_zoomin.ImageList = this.m_imagelist;
			this.m_btn_zoomin.ImageSize = new System.Drawing.Size(17, 17);
			this.m_btn_zoomin.Location = new System.Drawing.Point(309, 4);
			this.m_btn_zoomin.Name = "m_btn_zoomin";
			this.m_btn_zoomin.ShowFocusRectangle = false;
			this.m_btn_zoomin.Size = new System.Drawing.Size(21, 20);
			this.m_btn_zoomin.TabIndex = 19;
			this.m_btn_zoomin.Text = "+";
			this.m_btn_zoomin.TextVerticalAlignment = Janus.Windows.EditControls.TextAlignment.Center;
			this.m_btn_zoomin.ToolTipText = "Zoom In";
			this.m_btn_zoomin.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_zoomin.Click += new System.EventHandler(this.btnZoomIn_Click);
			// 
			// m_btn_exportpdf
			// 
			this.m_btn_exportpdf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btn_exportpdf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.m_btn_exportpdf.HighlightActiveButton = false;
			this.m_btn_exportpdf.ImageIndex = 4;
			this.m_btn_exportpdf.ImageList = this.m_imagelist;
			this.m_btn_exportpdf.ImageSize = new System.Drawing.Size(15, 15);
			this.m_btn_exportpdf.Location = new System.Drawing.Point(699, 2);
			this.m_btn_exportpdf.Name = "m_btn_exportpdf";
			this.m_btn_exportpdf.ShowFocusRectangle = false;
			this.m_btn_exportpdf.Size = new System.Drawing.Size(85, 22);
			this.m_btn_exportpdf.TabIndex = 18;
			this.m_btn_exportpdf.Text = "Save PDF";
			this.m_btn_exportpdf.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
			this.m_btn_exportpdf.Click += new System.EventHandler(this.btnPdf_Click);
			// 
			// m_pnl_grp_bottommain
			// 
			this.m_pnl_grp_bottommain.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_bottommain.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_bottommain.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_bottommain.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
			this.m_pnl_grp_bottommain.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_grp_bottommain.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles;
			this.m_pnl_grp_bottommain.Location = new System.Drawing.Point(0, 29);
			this.m_pnl_grp_bottommain.Name = "m_pnl_grp_bottommain";
			this.m_pnl_grp_bottommain.Size = new System.Drawing.Size(786, 500);
			this.m_pnl_grp_bottommain.TabIndex = 4;
			this.m_pnl_grp_bottommain.Text = "BottomMain";
			this.m_pnl_grp_bottommain.UseActiveCaptionStyle = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// m_pnl_thumbs
			// 
			this.m_pnl_thumbs.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// m_pnl_thumbs.InnerContainer
			// 
			this.m_pnl_thumbs.InnerContainer = this.m_pnl_thumbsContainer;
			this.m_pnl_thumbs.Location = new System.Drawing.Point(0, 0);
			this.m_pnl_thumbs.Name = "m_pnl_thumbs";
			this.m_pnl_thumbs.Size = new System.Drawing.Size(151, 500);
			this.m_pnl_thumbs.TabIndex = 4;
			this.m_pnl_thumbs.Text = "Thumbnails";
			// 
			// m_pnl_thumbsContainer
			// 
			this.m_pnl_thumbsContainer.Controls.Add(this.m_flxcel_thumbs);
			this.m_pnl_thumbsContainer.Location = new System.Drawing.Point(1, 23);
			this.m_pnl_thumbsContainer.Name = "m_pnl_thumbsContainer";
			this.m_pnl_thumbsContainer.Size = new System.Drawing.Size(149, 476);
			this.m_pnl_thumbsContainer.TabIndex = 0;
			// 
			// m_flxcel_thumbs
			// 
			this.m_flxcel_thumbs.AutoScroll = true;
			this.m_flxcel_thumbs.AutoScrollMinSize = new System.Drawing.Size(40, 10);
			this.m_flxcel_thumbs.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.m_flxcel_thumbs.CacheSize = 64;
			this.m_flxcel_thumbs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_flxcel_thumbs.Document = this.m_flxcel_img_export;
			this.m_flxcel_thumbs.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			this.m_flxcel_thumbs.Location = new System.Drawing.Point(0, 0);
			this.m_flxcel_thumbs.Name = "m_flxcel_thumbs";
			this.m_flxcel_thumbs.PageXSeparation = 20;
			this.m_flxcel_thumbs.PageYSeparation = 10;
			this.m_flxcel_thumbs.Size = new System.Drawing.Size(149, 476);
			this.m_flxcel_thumbs.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.m_flxcel_thumbs.StartPage = 1;
			this.m_flxcel_thumbs.TabIndex = 0;
			this.m_flxcel_thumbs.ThumbnailLarge = this.m_flxcel_preview;
			this.m_flxcel_thumbs.ThumbnailSmall = null;
			this.m_flxcel_thumbs.Zoom = 0.1F;
			// 
			// m_flxcel_img_export
			// 
			this.m_flxcel_img_export.AllowOverwritingFiles = true;
			this.m_flxcel_img_export.AllVisibleSheets = true;
			this.m_flxcel_img_export.PageSize = null;
			this.m_flxcel_img_export.ResetPageNumberOnEachSheet = false;
			this.m_flxcel_img_export.Resolution = 96F;
			this.m_flxcel_img_export.Workbook = null;
			// 
			// m_flxcel_preview
			// 
			this.m_flxcel_preview.AutoScroll = true;
			this.m_flxcel_preview.AutoScrollMinSize = new System.Drawing.Size(20, 10);
			this.m_flxcel_preview.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.m_flxcel_preview.CacheSize = 64;
			this.m_flxcel_preview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_flxcel_preview.Document = this.m_flxcel_img_export;
			this.m_flxcel_preview.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			this.m_flxcel_preview.Location = new System.Drawing.Point(0, 0);
			this.m_flxcel_preview.Name = "m_flxcel_preview";
			this.m_flxcel_preview.PageXSeparation = 10;
			this.m_flxcel_preview.PageYSeparation = 10;
			this.m_flxcel_preview.Size = new System.Drawing.Size(629, 476);
			this.m_flxcel_preview.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			this.m_flxcel_preview.StartPage = 1;
			this.m_flxcel_preview.TabIndex = 0;
			this.m_flxcel_preview.ThumbnailLarge = null;
			this.m_flxcel_preview.ThumbnailSmall = this.m_flxcel_thumbs;
			this.m_flxcel_preview.Zoom = 1F;
			this.m_flxcel_preview.ZoomChanged += new System.EventHandler(this.m_flxcel_preview_ZoomChanged);
			this.m_flxcel_preview.StartPageChanged += new System.EventHandler(this.m_flxcel_preview_StartPageChanged);
			// 
			// m_pnl_preview
			// 
			this.m_pnl_preview.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_preview.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
			this.m_pnl_preview.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
			this.m_pnl_preview.CaptionVisible = Janus.Windows.UI.InheritableBoolean.True;
			// 
			// m_pnl_preview.InnerContainer
			// 
			this.m_pnl_preview.InnerContainer = this.m_pnl_previewContainer;
			this.m_pnl_preview.Location = new System.Drawing.Point(155, 0);
			this.m_pnl_preview.Name = "m_pnl_preview";
			this.m_pnl_preview.Size = new System.Drawing.Size(631, 500);
			this.m_pnl_preview.TabIndex = 4;
			this.m_pnl_preview.Text = "Preview";
			this.m_pnl_preview.UseActiveCaptionStyle = Janus.Windows.UI.InheritableBoolean.False;
			// 
			// m_pnl_previewContainer
			// 
			this.m_pnl_previewContainer.Controls.Add(this.m_flxcel_preview);
			this.m_pnl_previewContainer.Location = new System.Drawing.Point(1, 23);
			this.m_pnl_previewContainer.Name = "m_pnl_previewContainer";
			this.m_pnl_previewContainer.Size = new System.Drawing.Size(629, 476);
			this.m_pnl_previewContainer.TabIndex = 0;
			// 
			// m_flxcel_pdfexport
			// 
			this.m_flxcel_pdfexport.PageLayout = FlexCel.Pdf.TPageLayout.None;
			this.m_flxcel_pdfexport.PageSize = null;
			this.m_flxcel_pdfexport.Workbook = null;
			// 
			// PdfSaveFileDialog
			// 
			this.PdfSaveFileDialog.DefaultExt = "pdf";
			this.PdfSaveFileDialog.Filter = "PDF Files|*.pdf";
			this.PdfSaveFileDialog.Title = "Select the file to export to:";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "xls";
			this.openFileDialog.Filter = "Excel Files|*.xls|All files|*.*";
			this.openFileDialog.Title = "Select a file to preview";
			// 
			// m_status
			// 
			this.m_status.Location = new System.Drawing.Point(0, 535);
			this.m_status.Name = "m_status";
			this.m_status.PanelsBorderColor = System.Drawing.SystemColors.ControlDark;
			this.m_status.Size = new System.Drawing.Size(792, 20);
			this.m_status.TabIndex = 5;
			// 
			// m_timer
			// 
			this.m_timer.SynchronizingObject = this.m_status;
			this.m_timer.Elapsed += new System.Timers.ElapsedEventHandler(this.m_timer_Elapsed);
			// 
			// m_print_dialog
			// 
			this.m_print_dialog.Document = this.m_flexcel_print_document;
			// 
			// m_flexcel_print_document
			// 
			this.m_flexcel_print_document.AllVisibleSheets = true;
			this.m_flexcel_print_document.AntiAliasedText = true;
			this.m_flexcel_print_document.DocumentName = "Report";
			this.m_flexcel_print_document.ResetPageNumberOnEachSheet = false;
			this.m_flexcel_print_document.Workbook = null;
			// 
			// FormFlexCelReportViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 555);
			this.Controls.Add(this.m_pnl_main);
			this.Controls.Add(this.m_status);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormFlexCelReportViewer";
			this.Text = "Zenrifen Report Viewer";
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_manager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_main)).EndInit();
			this.m_pnl_main.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_grp_topmain)).EndInit();
			this.m_pnl_grp_topmain.ResumeLayout(false);
			this.m_pnl_grp_topmainContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_grp_bottommain)).EndInit();
			this.m_pnl_grp_bottommain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_thumbs)).EndInit();
			this.m_pnl_thumbs.ResumeLayout(false);
			this.m_pnl_thumbsContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pnl_preview)).EndInit();
			this.m_pnl_preview.ResumeLayout(false);
			this.m_pnl_previewContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_timer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region MyCode
		/// <summary>
		/// Writes text like "Page 3 of 10"; the page box is both display and input, so this also
		/// discards unconfirmed edits.
		/// </summary>
		private void UpdatePages()
		{
			edPage.Text = string.Format("Page {0} of {1}", m_flxcel_preview.StartPage, m_flxcel_preview.TotalPages);
		}

		/// <summary>
		/// Only the leading digits are used: "12abc" moves to page 12, while "Page 3 of 10" starts
		/// with a letter, so the page is left unchanged. A value too large for Int32 is caught and
		/// keeps the current page. The box is reformatted either way.
		/// </summary>
		private void ChangePages()
		{
			string s = edPage.Text.Trim();
			int i = 0;
			for (; i < s.Length; i++)
				if (s[i] < '0' || s[i] > '9') break;
			if (i > 0) 
			{
				int number = m_flxcel_preview.StartPage;
				try
				{
					number = Convert.ToInt32(s.Substring(0, i));
				}
				catch (Exception)
				{
				}

				m_flxcel_preview.StartPage = number;
			}
			UpdatePages();
		}

		private void edPage_Leave(object sender, System.EventArgs e)
		{
			ChangePages();
		}

		/// <summary>
		/// Enter commits the typed page; Escape restores the current one.
		/// </summary>
		private void edPage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				ChangePages();
			}
			if (e.KeyChar == '\x1b')
			{
				UpdatePages();
			}
		}

		private void OnZoomChanged(object sender, System.EventArgs e)
		{
			UpdateZoom();
		}

		private void UpdateZoom()
		{
			edZoom.Text = string.Format("{0}%", (int)Math.Round(m_flxcel_preview.Zoom * 100));
		}

		/// <summary>
		/// Shows the given percentage without changing the preview's zoom.
		/// </summary>
		public void UpdateZoom(int zoom)
		{
			edZoom.Text = string.Format("{0}%", zoom);
		}


		/// <summary>
		/// Same leading-digit parse as ChangePages: "150%" sets Zoom to 1.5, and unparsable text
		/// keeps the current zoom.
		/// </summary>
		private void ChangeZoom()
		{
			string s = edZoom.Text.Trim();
			int i = 0;
			for (; i < s.Length; i++)
				if (s[i] < '0' || s[i] > '9') break;
			if (i > 0) 
			{
				int number = (int)Math.Round(m_flxcel_preview.Zoom * 100);
				try
				{
					number = Convert.ToInt32(s.Substring(0, i));
				}
				catch (Exception)
				{
				}

				m_flxcel_preview.Zoom = number / 100F;
			}
			UpdateZoom();
		}

		private void edZoom_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				ChangeZoom();
			}
			if (e.KeyChar == '\x1b')
			{
				UpdateZoom();
			}
		}

		/// <summary>
		/// Entering the box applies whatever text it holds, which normally just reformats the
		/// current zoom.
		/// </summary>
		private void edZoom_Enter(object sender, System.EventArgs e)
		{
			ChangeZoom();
		}

		/// <summary>
		/// The file is opened twice: one workbook feeds the image export that both preview controls
		/// render, the other feeds the print document. Setting the dialog's FileName makes it the
		/// default in the Open dialog and supplies the window title.
		/// </summary>
		public void LoadFile(string FileName)
		{
			openFileDialog.FileName = FileName;

			XlsFile xls = new XlsFile();
			xls.Open(FileName);

			m_flxcel_img_export.Workbook = xls;
			// Without invalidation the preview keeps showing cached pages of the previous
			// workbook.
			m_flxcel_preview.InvalidatePreview();

			Text = "Report Preview: " + openFileDialog.FileName;
	
			m_flexcel_print_document.Workbook = new XlsFile();
			m_flexcel_print_document.Workbook.Open(FileName);					
		}

		private void btnFirst_Click(object sender, System.EventArgs e)
		{
			m_flxcel_preview.StartPage = 1;
		}

		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			m_flxcel_preview.StartPage -= 1;
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			m_flxcel_preview.StartPage += 1;
		}

		private void btnLast_Click(object sender, System.EventArgs e)
		{
			m_flxcel_preview.StartPage = m_flxcel_preview.TotalPages;
		}

		/// <summary>
		/// Each click changes zoom by 10 percentage points; the ZoomChanged event then refreshes
		/// the zoom box.
		/// </summary>
		private void btnZoomOut_Click(object sender, System.EventArgs e)
		{
			m_flxcel_preview.Zoom -= 0.1f;
		}

		private void btnZoomIn_Click(object sender, System.EventArgs e)
		{
			m_flxcel_preview.Zoom += 0.1f;
		}

		private void m_btn_open_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog.ShowDialog() != DialogResult.OK) return;
			LoadFile(openFileDialog.FileName);
		}

		private void m_flxcel_preview_StartPageChanged(object sender, System.EventArgs e)
		{
			UpdatePages();
		}

		private void m_flxcel_preview_ZoomChanged(object sender, System.EventArgs e)
		{
			UpdateZoom();
		}

		/// <summary>
		/// The button is disabled and the wait cursor shown for the whole export; both are restored
		/// on the no-file return and at the end.
		/// </summary>
		private void btnPdf_Click(object sender, System.EventArgs e)
		{
			m_btn_exportpdf.Enabled = false;
			System.Windows.Forms.Cursor cur = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			if (m_flxcel_img_export.Workbook == null)
			{
				MessageBox.Show("There is no open file");
				m_btn_exportpdf.Enabled = true;
				System.Windows.Forms.Cursor.Current = cur;
				return;
			}

			if (PdfSaveFileDialog.ShowDialog() == DialogResult.OK)
			{			
				// The new exporter is also stored in m_flxcel_pdfexport so the timer-driven
				// UpdateStatus reads this export's progress.
				using (FlexCelPdfExport PdfExport = m_flxcel_pdfexport = new FlexCelPdfExport(m_flxcel_img_export.Workbook, true))
					
				{
					if (DoExportToPdf(PdfExport))
					{
						if (MessageBox.Show("Do you want to open the generated file?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							// The existence check covers an export whose failure deleted its file;
							// Process.Start opens the PDF with the program the shell associates
							// with it.
							if (System.IO.File.Exists(PdfSaveFileDialog.FileName))
							{
								System.Diagnostics.Process.Start(PdfSaveFileDialog.FileName);
							}
							else
							{
								MessageBox.Show("Unable to open file");
							}
						}
					}
				}
			}

			m_btn_exportpdf.Enabled = true;
			System.Windows.Forms.Cursor.Current = cur;
		}

		/// <summary>
		/// Starts the export thread, then waits in slices of the timer interval, pumping messages
		/// between slices so the window repaints and timer ticks reach UpdateStatus. The timer is
		/// stopped once the thread has ended.
		/// </summary>
		private bool DoExportToPdf(FlexCelPdfExport PdfExport)
		{			
			PdfThread pth = new PdfThread(PdfExport, PdfSaveFileDialog.FileName, true);
			
			m_pdf_thread = new System.Threading.Thread(new System.Threading.ThreadStart(pth.ExportToPdf));
			m_timer.Enabled = true;
			m_pdf_thread.Start();
					
			while (!m_pdf_thread.Join((int)m_timer.Interval))
			{
				Application.DoEvents();
			}
			m_timer.Enabled = false;

			return true;
		}

		/// <summary>
		/// Sets the progress panel from the export's page progress; it runs on the UI thread
		/// because of the timer's SynchronizingObject.
		/// </summary>
		private void UpdateStatus()
		{
			if ((m_pdf_thread != null) && (!m_pdf_thread.IsAlive))
			{
				m_progress_status.ProgressBarValue = 40;
			}

			if (m_flxcel_pdfexport.Progress.TotalPage > 0) m_progress_status.ProgressBarValue = Convert.ToInt32(System.Math.Min(System.Math.Floor((double)(m_flxcel_pdfexport.Progress.Page / m_flxcel_pdfexport.Progress.TotalPage)), 99));
			m_progress_status.ProgressBarValue = 50;
		}

		private void m_timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			UpdateStatus();
		}

		/// <summary>
		/// The print dialog is bound to the print document, so printing uses the workbook opened in
		/// LoadFile and the settings chosen in the dialog.
		/// </summary>
		private void OnPrintClick(object sender, System.EventArgs e)
		{
			if (m_print_dialog.ShowDialog() == DialogResult.OK)
			{   
				m_flexcel_print_document.Print();			
			}
		}

		/// <summary>
		/// A null title leaves the existing document name, "Report" by default.
		/// </summary>
		public void SetCaseTitle(string case_title)
		{
			if (case_title != null)
			{
				m_flexcel_print_document.DocumentName = case_title;
			}
		}
		#endregion
	}
}
