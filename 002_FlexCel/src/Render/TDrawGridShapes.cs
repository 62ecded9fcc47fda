using System;
using C = FlexCel.Core;
using XF=FlexCel.XlsAdapter;
using FlexCel.Pdf;
using FlexCel.Core;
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

namespace FlexCel.Render
{
	#region TShapePath
	internal enum TShapePath
	{
		Lines = 0,
		LinesClosed = 1,
		Curves = 2,
		CurvesClosed = 3,
		Complex = 4
	}
	#endregion

	#region TShadowType
	internal enum TShadowType
	{
		Offset = 0,
		Double = 1,
		Rich = 2,
		Shape = 3,
		Drawing = 4,
		EmbossOrEngrave = 5
	}
	#endregion

	#region TShadowStyle
	internal enum TShadowStyle
	{
		None = 0,
		Normal = 1,
		Obscured = 2
	}
	#endregion

	#region TArrowStyle
	internal enum TArrowStyle
	{
		None = 0,
		Normal = 1,
		Stealth = 2,
		Diamond = 3,
		Oval = 4,
		Open = 5
	}
	#endregion

	#region TLineDashing
	internal enum TLineDashing
	{
		Solid = 0,
		DashSys = 1,
		DotSys = 2,
		DashDotSys = 3,
		DashDotDotSys = 4,
		DotGEL = 5,
		DashGEL = 6,
		LongDashGEL = 7,
		DashDotGEL = 8,
		LongDashDotGEL = 9,
		LongDashDotDotGEL = 10
	}
	#endregion

	#region Attributes and Calculations Classes

	#endregion
}
