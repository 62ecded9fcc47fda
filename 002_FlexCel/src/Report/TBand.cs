using System.Data.SqlTypes;
using System.Xml;using System;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using System.Drawing;

using Eval = FlexCel.Expressions.TTokenList;
using C = FlexCel.Core;
using FlexCel.Render;
using FlexCel.Expressions;

#if (MONOTOUCH || MONODROID || COCOA)
	using Color = MonoTouch.UIKit.UIColor;
	using Image = MonoTouch.UIKit.UIImage;
	using Bitmap = MonoTouch.UIKit.UIImage;
#elif (SILVERLIGHT)
using Windows.UI;
using Windows.UI.Xaml.Media;
using Windows.Foundation;	
using Image = Windows.UI.Xaml.Media.Imaging.BitmapImage;
using Bitmap = Windows.UI.Xaml.Media.Imaging.WriteableBitmap;
using Font = FlexCel.Render.CompatibleFont;
#else
using System.Drawing;	
#endif

namespace FlexCel.Report
{
	#region TBandType
	internal enum TBandType
	{
		Static = 1000,
		RowFull = 2,
		RowRange = 4,
		ColFull = 3,
		ColRange = 5,
		FixedRow = 0,
		FixedCol = 1,
		Ignore = 1001
	}
	#endregion

	#region TBandMoveType
	internal enum TBandMoveType
	{
		Alone = 0,
		DirectChildren = 1,
		AllChildren = 2
	}
	#endregion

	#region TRectPos
	internal enum TRectPos
	{
		Inside = 0,
		Outside = 1,
		Intersect = 2,
		Separated = 3,
		Equal = 4
	}
	#endregion

	#region TRowColReportAction
	internal enum TRowColReportAction
	{
		Show = 0,
		Hide = 1,
		Autofit = 2,
		Size = 3
	}
	#endregion

	#region TImageVAlign
	internal enum TImageVAlign
	{
		None = 0,
		Top = 1,
		Center = 2,
		Bottom = 3
	}
	#endregion

	#region TImageHAlign
	internal enum TImageHAlign
	{
		None = 0,
		Left = 1,
		Center = 2,
		Right = 3
	}
	#endregion

	#region TIncludeHtml
	internal enum TIncludeHtml
	{
		Undefined = 0,
		Yes = 1,
		No = 2
	}
	#endregion

	internal interface ITopLeft
	{
		int Top{get;}
		int Left{get;}
	}

	#region TPseudoColumn
	internal enum TPseudoColumn
	{
		RowCount = -1,
		RowPos = -2
	}
	#endregion
}
