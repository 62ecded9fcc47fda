using System;
using System.Collections;
using FlexCel.Core;
using System.Text;
using System.IO;
using System.Security;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace FlexCel.Render
{	
	#region Cache Classes
	//Internal structure for all the images on the same cell, OrderByZOrder
	internal class THtmlImageCache
	{
		internal string Url;
		internal bool UrlIsAbsolute;
		internal int ZOrder;
		internal Size SizePixels;
		internal RectangleF Dimensions;
		internal PointF Origin;
		internal string AltText;
		internal string HyperLink;
		internal int PictureId;
		internal THtmlImageFormat SavedImageFormat;
		internal string UniqueId;

        internal THtmlImageCache(string aUrl, bool aUrlIsAbsolute, int aZOrder, Size aSizePixels, PointF aOrigin, 
			RectangleF aDimensions, string aAltText, string aHyperLink, 
			int aPictureId, THtmlImageFormat aSavedImageFormat, 
			string aUniqueId)
		{
			Url = aUrl;
			UrlIsAbsolute = aUrlIsAbsolute;
			ZOrder = aZOrder;
			SizePixels = aSizePixels;
			Dimensions = aDimensions;
			Origin = aOrigin;
			AltText = aAltText;
			HyperLink = aHyperLink;
			PictureId = aPictureId;
			SavedImageFormat = aSavedImageFormat;
			UniqueId = aUniqueId;

		}
	}

	//This hashtable has:
	//Key -> Value
	//(Row, Col) -> THtmlImageCache[]
	internal class THtmlImageCacheList: Hashtable
	{
        bool TryGetValue(long key, out THtmlImageCache[] Result)
		{
			Result = (THtmlImageCache[])this[key];
			return Result != null;
		}

		public void Add(int r, int c, THtmlImageCache ImgData)
		{
			// Both the row and the column are folded into one long key, so each cell has a single
			// entry holding all its images in the order they were added.
			long hash = FlxConsts.MakeHash(r, c);
			THtmlImageCache[] imgs;
			if (TryGetValue(hash, out imgs))
			{
				// The array grows by one on each add, so a cell with n images costs n copies; this
				// is fine for the few images a cell usually has.
				THtmlImageCache[] imgs1 = new THtmlImageCache[imgs.Length + 1];
				Array.Copy(imgs, 0, imgs1, 0, imgs.Length);
				imgs1[imgs.Length] = ImgData;
				imgs = imgs1;
			}
			else
			{
				imgs = new THtmlImageCache[1];
				imgs[0] = ImgData;
			}
			this[hash] = imgs;
		}
		
		//Merges the pictures on all overlapping cells.
		public bool TryGetValue(int row, int col, int RowSpan, int ColSpan, out THtmlImageCache[,][] Result)
		{
			Result = null;
			for (int r = 0; r < RowSpan; r++)
			{
				for (int c = 0; c < ColSpan; c++)
				{
					THtmlImageCache[] imgCache;
					if (this.TryGetValue(FlxConsts.MakeHash(row + r, col + c), out imgCache))
					{
						if (Result == null)
						{
							// Allocated only on the first hit, so merged cells without pictures
							// allocate nothing.
							Result = new THtmlImageCache[RowSpan, ColSpan][];
						}
						Result[r,c] = imgCache;
					}
				}
			}
			return Result != null;
		}
	}

    internal class THtmlCellImageCacheList : ArrayList
    {
        new public THtmlCellImageCache this[int index]
        {
            get {return (THtmlCellImageCache)base[index];}
            set {base[index] = value;}
        }
    }

    internal class THtmlHeaderImageCacheList : ArrayList
    {
        new public THtmlHeaderImageCache this[int index]
        {
            get { return (THtmlHeaderImageCache)base[index]; }
            set { base[index] = value; }
        }

    }

	//<summary>
	//This hash is read-only, so it is faster than a regular hashtable.
	//NOTE: To speed up even the Enumerator, we store the RowIndex:ColIndex in the key instead of in the value.
	//As the indexes are not a continuous range anyway, this hash can't be replaced with an array.
	//</summary>
	internal class THyperLinkCache : Hashtable
	{
		public bool TryGetValue(long key, out int Result)
		{
			object o = this[key];
			bool Res = o is int;
			if (Res)
			{
				Result = (int)o;
			}
			else
			{
				Result = 0;
			}
			return Res;
		}
		
		//With large documents it is slow to loop using cell functions. 
        internal void CacheHyperLinks(ExcelFile xls, TXlsCellRange PrintRange)
		{
			for (int i = xls.HyperLinkCount; i > 0; i--)
			{
                TXlsCellRange cr = xls.GetHyperLinkCellRange(i);
				// Only the top-left cell of each hyperlink range is checked against the print
				// range; a link that starts outside it is skipped even if it overlaps it.
				if (cr.Top >= PrintRange.Top && cr.Top <= PrintRange.Bottom &&
					cr.Left >= PrintRange.Left && cr.Left <= PrintRange.Right)
				{
					// Stores the hyperlink index, which is 1-based as used by
					// GetHyperLinkCellRange; TryGetValue returns 0 when there is no entry.
					this[FlxConsts.MakeHash(cr.Top, cr.Left)] = i;
				}
			}
		}

	}

	//<summary>
	//This is used to keep track of formats that were used for the html
	//</summary>
	internal class TUsedFormatsCache : Hashtable 
	{
        internal TUsedFormatsCache()
        {
        }

		public bool TryGetValue(TCachedFormat key, out int Result)
		{
			object o = this[key];
			if (o is int)
			{
				Result = (int)o;
				return true;
			}
			Result = -1;
			return false;
		}

		public void Add(TCachedFormat cfmt)
		{
			// Duplicate formats keep their first number, so the values stay 0, 1, 2... in
			// first-use order and can name style-sheet classes.
			if (ContainsKey(cfmt)) return;
			// Count is read before the insert, so the first format gets 0.
			this.Add(cfmt, this.Count);
		}
	}

	//This is a different class because we need a Hashtable(Hashtable of (int, string)) that
	//returns val for all keys that are equal. If TCachedFormats were equal but not the same struct, a hashtable of
	//TCachedFormat , int would order them first by hash code and then check for equality. We need to skip this check,
	//so we just use strings as keys directly.
	internal class TCachedFormat
	{
		internal string CssFormat;

		internal static bool Wraps(TFlxFormat fmt)
		{
			return fmt.WrapText ||
				fmt.HAlignment == THFlxAlignment.justify ||
				fmt.VAlignment == TVFlxAlignment.justify;
		}

        internal TCachedFormat(ExcelFile xls, TFlxFormat fmt, IHtmlFontEvent OnHtmlFont)
		{
			StringBuilder sb = new StringBuilder();

			// A solid fill paints with the pattern's foreground color; any other pattern falls
			// back to the background color, with white as the default.
			if (fmt.FillPattern.Pattern == TFlxPatternStyle.Solid)
			{
				WriteLn(sb, "  background-color:" + THtmlEngine.GetColor(xls, fmt.FillPattern.FgColorIndex, Color.White)  + ";");
			}
			else
			{
				WriteLn(sb, "  background-color:" + THtmlEngine.GetColor(xls, fmt.FillPattern.BgColorIndex, Color.White) + ";");
			}
			WriteLn(sb, "  color:" + THtmlEngine.GetColor(xls, fmt.Font.ColorIndex, Color.Black)  + ";");			
			// Size20 is in twentieths of a point; for example 220 gives "11pt" and 230 gives
			// "11.5pt".
			WriteLn(sb, FormatStr("  font-size:{0:0.#}pt;", ((double)fmt.Font.Size20) /20));

			string FontWeight = ((fmt.Font.Style & TFlxFontStyles.Bold) != 0)? "bold": "normal";
			WriteLn(sb, "  font-weight:" + FontWeight + ";");

			string Slant = ((fmt.Font.Style & TFlxFontStyles.Italic) != 0)? "italic": "normal";
			WriteLn(sb, "  font-style:" + Slant + ";");

            string FontFamily = fmt.Font.Name;
			string ql = FontFamily;
			// CSS needs font names with spaces quoted, so "Times New Roman" becomes 'Times New
			// Roman'.
			if (FontFamily != null && FontFamily.IndexOf(" ") >= 0)
			{
				ql = "'" + FontFamily + "'";
			}
			HtmlFontEventArgs e = new HtmlFontEventArgs(xls, fmt.Font, ql);
			if (OnHtmlFont != null)
			{
				// The event can replace the family name; when no handler is set, the quoted name
				// is written as is.
				OnHtmlFont.DoHtmlFont(e);
			}
			WriteLn(sb, "  font-family:" + e.FontFamily + ";");

			string HAlign = "left";
			switch (fmt.HAlignment)
			{
				case THFlxAlignment.left:
					HAlign = "left";
					break;
				case THFlxAlignment.center:
					HAlign = "center";
					break;
				case THFlxAlignment.right:
					HAlign = "right";
					break;
				case THFlxAlignment.justify:
				// Excel alignments that have no CSS match are all written as justify.
				case THFlxAlignment.center_across_selection:
				case THFlxAlignment.distributed:
				case THFlxAlignment.fill:
					HAlign = "justify";
					break;
				// General keeps the default "left".
				case THFlxAlignment.general:
					//We shouldn't get here! we need to know formatting of cells to align them well.
					break;
			}			
			WriteLn(sb, "  text-align:" + HAlign + ";");

			string VAlign = "top";
			switch (fmt.VAlignment)
			{
				case TVFlxAlignment.top:
					VAlign = "top";
					break;
				case TVFlxAlignment.center:
					VAlign = "middle";
					break;
				case TVFlxAlignment.bottom:
					VAlign = "bottom";
					break;
				// Justify and distributed keep the default "top", but they still make the text
				// wrap through Wraps.
				case TVFlxAlignment.justify:
				case TVFlxAlignment.distributed:
					break;
			}		
			WriteLn(sb, "  vertical-align:" + VAlign + ";");

			string Wrap = Wraps(fmt)? "normal": "nowrap";
			
			WriteLn(sb, "  white-space:" + Wrap + ";");

			// The opening brace and selector are not written here, so the text must be preceded by
			// a selector and "{" when it is written to the style sheet.
			WriteLn(sb, " }");

			CssFormat = sb.ToString();
		}

		private static string FormatStr(string s, params object[] p)
		{
			return THtmlEngine.FormatStr(s, p);
		}

		private static void WriteLn(StringBuilder css, string s)
		{
			css.Append(s);
			css.Append("\r\n");
		}

		public override bool Equals(object obj)
		{
			TCachedFormat tobj = obj as TCachedFormat;
			if (tobj == null) return false;

			// Two formats are equal exactly when their generated CSS text is equal, so different
			// cell formats that give the same CSS share one entry.
			return CssFormat.Equals(tobj.CssFormat);
		}

		public override int GetHashCode()
		{
			return CssFormat.GetHashCode();
		}

		public override string ToString()
		{
			return CssFormat;
		}
	}
	#endregion

	internal class TImageProps : ICloneable //a class, to avoid defining all getters and setters in the engine.
    {
        internal float ImageResolution;
        internal SmoothingMode SmoothingMode;
        internal InterpolationMode InterpolationMode;
        internal bool AntiAliased;
        internal TImageNaming ImageNaming;
        internal Color ImageBackground;
        
        internal TImageProps()
        {
            // Color.Empty marks that no background color was chosen for images.
            ImageBackground = Color.Empty;
        }

        #region ICloneable Members

        public object Clone()
        {
            // All fields are values or structs, so the copy shares no state with the source.
            TImageProps imgProps = new TImageProps();

            imgProps.ImageResolution = ImageResolution;
            imgProps.SmoothingMode = SmoothingMode;
            imgProps.InterpolationMode = InterpolationMode;
            imgProps.AntiAliased = AntiAliased;
            imgProps.ImageNaming = ImageNaming;
            imgProps.ImageBackground = ImageBackground;

            return imgProps;
        }

        #endregion
    }

	/// <summary>	
	/// Gets a list of all files needed by the HTML file when saving.
	/// </summary>
	/// <remarks>Has this information to be easily put as a multipart mime message, so it can load the html, css and images in 
	/// a single file. This is not used here, but can be used by other libraries.
	/// </remarks>
	public class TGeneratedFiles
	{
		private ArrayList FHtmlFiles;
		private ArrayList FImageFiles;
		private ArrayList FCssFiles;

		internal TGeneratedFiles()
		{
            Clear();
		}

		/// <summary>
		/// Gets all the html files, in the order they were saved, when using ImageNaming.MimeHtml or ImageNaming.SaveInWorkbookDir
		/// </summary>
        public string[] GetHtmlFiles()
		{
            return (string[])FHtmlFiles.ToArray(typeof(string));
		}

		/// <summary>
		/// Gets all the images, in the order they were saved, when using ImageNaming.MimeHtml or ImageNaming.SaveInWorkbookDir
		/// </summary>
		public string[] GetImageFiles()
		{
			return (string[])FImageFiles.ToArray(typeof(string));
		}

		/// <summary>
		/// Gets all the css files, in the order they were saved, when using ImageNaming.MimeHtml or ImageNaming.SaveInWorkbookDir
		/// </summary>
		public string[] GetCssFiles()
		{
			return (string[])FCssFiles.ToArray(typeof(string));
		}

		///<summary>
		/// Removes all items from the list.
		///</summary>
		public void Clear()
		{
            FHtmlFiles = new ArrayList();
            FImageFiles = new ArrayList();
            // Usually only one style-sheet file is produced, so the initial capacity is 1.
            FCssFiles = new ArrayList(1);
		}

		internal void AddHtml(string FileName)
		{
			FHtmlFiles.Add(FileName);
		}
		internal void AddImage(string Image)
		{
			FImageFiles.Add(Image);
		}
		internal void AddCss(string Css)
		{
			FCssFiles.Add(Css);
		}
		
        internal void Add(string FileName, THtmlFileType FileType)
		{
			switch(FileType)
			{
				case THtmlFileType.Html:
					AddHtml(FileName);
					break;
				case THtmlFileType.Css:
					AddCss(FileName);
					break;
				case THtmlFileType.Image:
					AddImage(FileName);
					break;
			}
			
		}
		
	}

	internal class ImageContainer: IDisposable
	{
		private bool NeedsDispose;
		internal Image Img;

		internal ImageContainer(Image aImg, bool aNeedsDispose)
		{
			Img = aImg;
			NeedsDispose = aNeedsDispose;
		}

		#region IDisposable Members

		public void Dispose()
		{
			// The image is disposed only when this container owns it; borrowed images are just
			// released from the reference.
			if (NeedsDispose && Img != null) Img.Dispose();
			// Cleared even when not owned, so a second Dispose call does nothing.
			Img = null;
			GC.SuppressFinalize(this);
		}

		#endregion
	}

	//Save the image handling Sharing violation.
	//We only allow sharing violations when overwriting a file.
	//Assumes IgnoreSharingViolations and AllowOverwriting are true
	internal abstract class TSaveAndHandleSharingViolation
	{
		protected abstract void InternalSave(FileStream f);
		
		internal void Save(bool IgnoreSharingViolations, bool AllowOverwritingFiles, string FileName)
		{
			bool FileCreated = false;
			try
			{
				// Create truncates an existing file while CreateNew throws if the file exists, so
				// without overwriting permission an existing image is never replaced.
				FileMode fm = AllowOverwritingFiles? FileMode.Create: FileMode.CreateNew;
				using (FileStream stream = new FileStream(FileName, fm, FileAccess.Write, FileShare.None))
				{
					// Set only after the stream opened, so an IOException that happens while
					// writing the image is always rethrown; only a failure to open the file can be
					// ignored.
					FileCreated = true;
					InternalSave(stream);
				}
			}
			catch(IOException ex)
			{
				// A failure is swallowed only when both flags are true; otherwise every
				// IOException reaches the caller.
				if (!IgnoreSharingViolations || !AllowOverwritingFiles) throw;
				if (FileCreated) throw;
				// CheckRethrow always returns false, so once the checks above pass, the sharing
				// violation is only traced and the image is left as another save wrote it.
				if (CheckRethrow(ex)) throw;
				if (FlexCelTrace.HasListeners) 
					FlexCelTrace.Write(new THtmlSaveSharingViolationError(ex.Message, FileName));
			}
		}

		internal static bool CheckRethrow(IOException ex)
		{
			//If you use AllowHtmlImageFileOverwrite and ImageNaming MimeHtml it means that you use the png images as a temporary
			//file. You may get here, when at the same instance two cells need the same picture, as one
			//thread is saving it and the other is trying to overwrite. As the file is used, we don't really need
			//to overwrite it, so we just skip that image saving. 
			return false;
        }
	}

	internal class TSaveImageSV : TSaveAndHandleSharingViolation
	{
		private Image Img;
		private THtmlImageFormat ImgFormat;

		internal TSaveImageSV(Image aImg, THtmlImageFormat aImgFormat)
		{
			Img = aImg;
			ImgFormat = aImgFormat;
		}

		protected override void InternalSave(FileStream f)
		{
			Img.Save(f, THtmlEngine.GetImageFormat(ImgFormat));
		}
	}
}
