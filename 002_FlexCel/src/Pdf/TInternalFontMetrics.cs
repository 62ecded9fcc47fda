/*
 * Looks up the built-in glyph width and kerning tables for a font type and style. Both lookups go
 * through GetFontKey, which turns the pair into one index into a 16-entry array grouped by style.
 * Symbol uses the same table in every style.
 */
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace FlexCel.Pdf
{
	internal sealed partial class TInternalFontMetrics
	{
		private TInternalFontMetrics()
		{
		}

		#region Exposed
		internal static int[] Width(TFontType ft, FontStyle fs)
		{
			// Each group of four is one style, in the order regular, bold, italic, bold italic, so
			// this layout has to stay in step with GetFontKey.
			int[][] fontVector = new int[][] {WidthTimes_Roman, WidthHelvetica, WidthSymbol, WidthCourier,
									WidthTimes_Bold, WidthHelvetica_Bold, WidthSymbol, WidthCourier_Bold,
								   WidthTimes_Italic, WidthHelvetica_Oblique, WidthSymbol, WidthCourier_Oblique,
								   WidthTimes_BoldItalic, WidthHelvetica_BoldOblique, WidthSymbol, WidthCourier_BoldOblique};
			return fontVector[GetFontKey(ft, fs)];
		}

		internal static TKerningTable Kern(TFontType ft, FontStyle fs)
		{
			TKerningTable[] fontVector = new TKerningTable[] {KernTimes_Roman, KernHelvetica, KernSymbol, KernCourier,
									KernTimes_Bold, KernHelvetica_Bold, KernSymbol, KernCourier_Bold,
								   KernTimes_Italic, KernHelvetica_Oblique, KernSymbol, KernCourier_Oblique,
								   KernTimes_BoldItalic, KernHelvetica_BoldOblique, KernSymbol, KernCourier_BoldOblique};
			return fontVector[GetFontKey(ft, fs)];
		}

		private static int GetFontKey(TFontType ft, FontStyle fs)
		{
			int iItalic = ((fs & FontStyle.Italic)!= 0) ? 8 : 0;
			int iBold = ((fs & FontStyle.Bold)!= 0) ? 4 : 0;
			// The type value plus 4 for bold and 8 for italic. For example, type value 1 with bold
			// and italic gives 1+4+8=13, which picks WidthHelvetica_BoldOblique.
			return (int)ft + iItalic + iBold;
		}

		/// <summary>
		/// Each Courier kerning getter returns a new table with nothing added to it.
		/// </summary>
		private static TKerningTable GetKernCourier_Bold()
		{
			TKerningTable res = new TKerningTable();
			return res;
		}

		private static TKerningTable GetKernCourier_BoldOblique()
		{
			TKerningTable res = new TKerningTable();
			return res;
		}

		private static TKerningTable GetKernCourier_Oblique()
		{
			TKerningTable res = new TKerningTable();
			return res;
		}

		private static TKerningTable GetKernCourier()
		{
			TKerningTable res = new TKerningTable();
			return res;
		}

		#endregion
	}
}
