/*
 * Small holders for image position, image fit and autofit settings, a first/last index pair, and a
 * string splitter that keeps empty pieces.
 */
using System;
using FlexCel.Core;

#pragma warning disable 1591
namespace FlexCel.Report
{
	#region Images Params

	internal class TImagePosParams
	{
		internal TImageVAlign RowAlign;
		internal TImageHAlign ColAlign;

		internal double RowOffs;
		internal double ColOffs;

		internal TImagePosParams(TImageVAlign aRowAlign, TImageHAlign aColAlign, double aRowOffs, double aColOffs)
		{
			RowAlign = aRowAlign;
			ColAlign = aColAlign;
			RowOffs = aRowOffs;
			ColOffs = aColOffs;
		}
	}

	internal class TImageFitParams
	{
		internal TAutofitGrow FitInRows;
		internal TAutofitGrow FitInCols;

		internal double RowMargin;
		internal double ColMargin;

		internal TImageFitParams(TAutofitGrow aFitInRows, TAutofitGrow aFitInCols, double aRowMargin, double aColMargin)
		{
			FitInRows = aFitInRows;
			FitInCols = aFitInCols;
			RowMargin = aRowMargin;
			ColMargin = aColMargin;
		}
	}
	#endregion

	#region StrUtils
	internal sealed class StrUtils
	{
		private StrUtils(){}

		internal static string[] Split(string s, string separator)
		{
			// Null input or an empty separator gives an empty array.
			if (s == null || separator == null || separator.Length == 0) return new string[0];
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			int p = 0;
			// Splitting "a,,b" on "," yields "a", "", "b"; a trailing separator adds no final
			// empty piece ("a," yields only "a"), and an empty string yields one empty piece
			// because the loop body runs once.
			do
			{
				int q = s.IndexOf(separator, p);
				if (q < 0) q = s.Length;
				al.Add(s.Substring(p,q - p));
				p = q + separator.Length;
			} while (p < s.Length);

			return (string[])al.ToArray(typeof(string));
		}
	}
	#endregion

	#region ImageCopyHelperFunctions

	internal struct TCopiedImageData
	{
		internal int First;
		internal int Last;

		internal TCopiedImageData(int aFirst)
		{
			// A new pair starts with First and Last on the same index.
			First = aFirst;
			Last = aFirst;
		}
	}
	#endregion

	#region Autofit helper classes
	internal class TAutofitInfo
	{
		internal TAutofitType AutofitType;
		internal float GlobalAdjustment;
		internal int GlobalAdjustmentFixed;
		internal bool KeepAutofit;
		/// <summary>
		/// Defaults are no autofit and an adjustment factor of 1; GlobalAdjustmentFixed stays 0.
		/// </summary>
		internal TAutofitInfo()
		{
			AutofitType = TAutofitType.None;
			GlobalAdjustment = 1;
			KeepAutofit =true;
		}
	}
	#endregion

}
