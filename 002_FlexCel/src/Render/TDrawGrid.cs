using System;
using System.Drawing;

using FlexCel.Core;

using FlexCel.XlsAdapter;

#if (WPF)
	using TUseDefinitionID = System.Int32;
#else
	using TUseDefinitionID = System.UInt32;
#endif

namespace FlexCel.Render
{
	#region IDrawGridMethods
	internal interface IDrawObjectMethods
	{
		RectangleF GetImageRectangle(TXlsCellRange PagePrintRange, RectangleF PaintClipRect,  TClientAnchor A);

		void SpawnCell(int aCol, int aRow, TSpawnedCellList SpawnedCells, THAlign HAlign, ref RectangleF TextRect, ref RectangleF ContainingRect);
	}

	#endregion

	#region System.Enum

	#region Enums
	internal enum THAlign
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	internal enum TVAlign
	{
		Top = 0,
		Center = 1,
		Bottom = 2
	}

	internal enum TSpanDirection
	{
		Left = 0,
		Right = 1,
		Both = 2
	}

	internal enum TCorner
	{
		Left = 0,
		Top = 1,
		Right = 2,
		Bottom = 3
	}

	internal enum TDateUnits
	{
		Day = 0,
		Month = 1,
		Year = 2
	}

	/// <summary>How a clipping region is applied.</summary>
	public enum TClippingStyle
	{
		None = 0,
		Include = 1,
		Exclude = 2
	}

	#region PaintEvent
	/// <summary>Represents the method that will handle a paint event.</summary>
	public delegate void PaintEventHandler(object sender, ImgPaintEventArgs e);

	/// <summary>Represents the method that will handle a print hard margins event.</summary>
	public delegate void PrintHardMarginsEventHandler(object sender, PrintHardMarginsEventArgs e);

	/// <summary>Represents the method that will handle a bookmark information event.</summary>
	public delegate void GetBookmarkInformationEventHandler(object sender, GetBookmarkInformationArgs e);
	#endregion

	#endregion
	#endregion
}
