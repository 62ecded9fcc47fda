// Stands in for the spreadsheet library's missing internals: the rendering and HTML-export pieces
// of FlexCel.Render that 002 names (canvas and font-cache contracts, subscript metrics, image caches,
// HTML helpers and the event-argument classes of the renderer). Declarations only; nothing draws a sheet.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using FlexCel.Core;

namespace FlexCel.Core
{
	public struct TPointF
	{
		public float X, Y;
		public TPointF(float aX, float aY) { X = aX; Y = aY; }
	}

	/// <summary>Non-fatal errors go to the listeners; none is registered here.</summary>
	internal static class FlexCelTrace
	{
		internal static bool HasListeners { get { return OnError != null; } }
		internal static event FlexCelErrorEventHandler OnError;
		internal static void Write(TFlexCelErrorInfo e) { if (OnError != null) OnError(e); }
	}
}

namespace FlexCel.Render
{
	internal interface IFlxGraphics
	{
		float FontDescent(Font aFont);
		SizeF MeasureString(string Text, Font aFont, TPointF p);
		SizeF MeasureStringEmptyHasHeight(string Text, Font aFont);
	}

	/// <summary>Fonts by name, size and style, made once and reused.</summary>
	internal class TFontCache : IDisposable
	{
		private Dictionary<string, Font> FFonts = new Dictionary<string, Font>();
		internal Font GetFont(string Name, float Size, FontStyle Style)
		{
			string Key = Name + "|" + Size.ToString(CultureInfo.InvariantCulture) + "|" + ((int)Style).ToString(CultureInfo.InvariantCulture);
			Font Result;
			if (!FFonts.TryGetValue(Key, out Result)) { Result = new Font(Name, Size, Style); FFonts[Key] = Result; }
			return Result;
		}
		public void Dispose() { foreach (Font f in FFonts.Values) f.Dispose(); FFonts.Clear(); }
	}

	internal static class ExcelFont
	{
		internal static FontStyle ConvertFontStyle(TFlxFont aFont)
		{
			FontStyle Result = FontStyle.Regular;
			if ((aFont.Style & TFlxFontStyles.Bold) != 0) Result |= FontStyle.Bold;
			if ((aFont.Style & TFlxFontStyles.Italic) != 0) Result |= FontStyle.Italic;
			if ((aFont.Style & TFlxFontStyles.StrikeOut) != 0) Result |= FontStyle.Strikeout;
			if (aFont.Underline != TFlxUnderline.None) Result |= FontStyle.Underline;
			return Result;
		}
	}

	/// <summary>Sub- and superscript text is drawn at two thirds of the size; subscript sits one descent lower.</summary>
	internal class TSubscriptData
	{
		private TFlxFontStyles FStyle;
		internal TSubscriptData(TFlxFontStyles aStyle) { FStyle = aStyle; }
		internal float Factor { get { return (FStyle & (TFlxFontStyles.Subscript | TFlxFontStyles.Superscript)) != 0 ? 2f / 3f : 1f; } }
		internal float Offset(IFlxGraphics Canvas, Font aFont) { return (FStyle & TFlxFontStyles.Subscript) != 0 ? Canvas.FontDescent(aFont) : 0; }
	}

	internal class TSpawnedCellList { }

	internal sealed partial class RenderMetrics
	{
		internal static float CalcTextExtent(IFlxGraphics Canvas, TFontCache FontCache, float Zoom100, Font AFont, TRichString Text)
		{
			float MaxDescent;
			return CalcTextExtent(Canvas, FontCache, Zoom100, AFont, Text, out MaxDescent).Width;
		}
	}

	internal class THtmlCellImageCache { }
	internal class THtmlHeaderImageCache { }

	internal static class THtmlEngine
	{
		internal static string GetColor(ExcelFile Xls, int ColorIndex, Color Automatic)
		{
			Color c = ColorIndex < 0 ? Automatic : Xls.GetColorPalette(ColorIndex, Automatic);
			return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
		}
		internal static string FormatStr(string s, params object[] p) { return string.Format(CultureInfo.InvariantCulture, s, p); }
		internal static ImageFormat GetImageFormat(THtmlImageFormat f)
		{
			switch (f)
			{
				case THtmlImageFormat.Gif: return ImageFormat.Gif;
				case THtmlImageFormat.Jpeg: return ImageFormat.Jpeg;
				default: return ImageFormat.Png;
			}
		}
	}

	internal class THtmlSaveSharingViolationError : TFlexCelErrorInfo
	{
		internal string Message, FileName;
		internal THtmlSaveSharingViolationError(string aMessage, string aFileName) { Message = aMessage; FileName = aFileName; }
	}

	public class ImageInformationEventArgs : EventArgs { }
	public class PageEventArgs : EventArgs { }
	public class SaveImageEventArgs : EventArgs { }
	public class ImgPaintEventArgs : EventArgs { }
	public class PrintHardMarginsEventArgs : EventArgs { }
	public class GetBookmarkInformationArgs : EventArgs { }
	public class SheetSelectorEntryEventArgs : EventArgs { }
}
