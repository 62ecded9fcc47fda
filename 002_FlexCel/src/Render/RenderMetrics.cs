using System;
using FlexCel.Core;
#if (WPF) 
using Font = FlexCel.Core.TFlxFont;
using System.Windows;
using FlexCel.Render;
#else
using System.Drawing;
#endif

namespace FlexCel.Render
{
	internal sealed partial class RenderMetrics
	{

		private RenderMetrics(){}
		
		
		
		//Trims a string until its size fits.
		internal static void FitOneLine(IFlxGraphics Canvas, TFontCache FontCache, float Zoom100, TRichString Text, Font AFont, float w, int idx, ref int fit, ref float StrWidth)
		{
			if (StrWidth > w)			
			{//we need to shrink the string to fit.
				fit = Math.Max((int)Math.Round(fit*w/StrWidth), 1);
				CharUtils.SameOrMore(Text.Value, idx, ref fit);
				StrWidth = CalcTextExtent(Canvas, FontCache, Zoom100, AFont, Text.Substring(idx, fit));;

				if (StrWidth > w)
				{
					while (fit > 1 && StrWidth > w)
					{
						fit--;
						
						CharUtils.SameOrLess(Text.Value, idx, ref fit);
						
						StrWidth = CalcTextExtent(Canvas, FontCache, Zoom100, AFont, Text.Substring(idx, fit));;
					}

					return;
				}
			}
			while (StrWidth < w)
			{
				int OldFit = fit + 1;
				CharUtils.SameOrMore(Text.Value, idx, ref OldFit);
				StrWidth = CalcTextExtent(Canvas, FontCache, Zoom100, AFont, Text.Substring(idx, OldFit));
				
				if (StrWidth >= w) break;
				fit = OldFit;
			}
		}

	

		
		
		internal static SizeF CalcTextExtent(IFlxGraphics Canvas, TFontCache FontCache, float Zoom100, Font AFont, TRichString Text, out float MaxDescent)
		{
			MaxDescent = Canvas.FontDescent(AFont);
			if (Text.RTFRunCount == 0) return Canvas.MeasureStringEmptyHasHeight(Text.Value, AFont);
		
			float TextWidth = 0;
			float TextHeight = 0;

			SizeF sz = Canvas.MeasureString(Text.Value.Substring(0, Text.RTFRun(0).FirstChar), AFont, new TPointF(0, 0)); //this takes care of spaces at the beginning
			TextWidth += sz.Width;
			TextHeight = sz.Height;
			for (int i = 0; i < Text.RTFRunCount - 1; i++)
			{
				TFlxFont f1 = Text.GetFont(Text.RTFRun(i).FontIndex);
				TSubscriptData sb1 = new TSubscriptData(f1.Style);
				Font f = FontCache.GetFont(f1.Name, f1.Size20 / 20 * Zoom100 * sb1.Factor, ExcelFont.ConvertFontStyle(f1));
				int i1 = Text.RTFRun(i).FirstChar; if (i1 >= Text.Length) i1 = Text.Length;
				int i2 = Text.RTFRun(i + 1).FirstChar; if (i2 >= Text.Length) i2 = Text.Length;
				i2 -= i1;

				sz = Canvas.MeasureString(Text.Value.Substring(i1, i2), f, new TPointF(0, 0));

				TextWidth += sz.Width;
				TextHeight = Math.Max(TextHeight + sb1.Offset(Canvas, f), sz.Height);
				MaxDescent = Math.Max(MaxDescent, Canvas.FontDescent(f) + sb1.Offset(Canvas, f));
			}

			TFlxFont lrFont = Text.GetFont(Text.RTFRun(Text.RTFRunCount - 1).FontIndex);
			TSubscriptData sb = new TSubscriptData(lrFont.Style);
			Font lr = FontCache.GetFont(lrFont.Name, lrFont.Size20 / 20 * Zoom100 * sb.Factor, ExcelFont.ConvertFontStyle(lrFont));

			int j1 = Text.RTFRun(Text.RTFRunCount - 1).FirstChar; if (j1 >= Text.Length) j1 = Text.Length;
			sz = Canvas.MeasureStringEmptyHasHeight(Text.Value.Substring(j1), lr);
			TextWidth += sz.Width;
			TextHeight = Math.Max(TextHeight + sb.Offset(Canvas, lr), sz.Height);
			MaxDescent = Math.Max(MaxDescent, Canvas.FontDescent(lr) + sb.Offset(Canvas, lr));


			return new SizeF(TextWidth, TextHeight);
		}
	}
	
}
