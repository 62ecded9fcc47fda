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
	#region THLabelPosition
	internal enum THLabelPosition
	{
		Fixed = 0,
		Left = 1,
		Right = 2,
		Center = 3
	}
	#endregion

	#region TVLabelPosition
	internal enum TVLabelPosition
	{
		Fixed = 0,
		Up = 1,
		Down = 2,
		Center = 3
	}
	#endregion

	#region TQuarter
	internal enum TQuarter
	{
		None = 0,
		Top = 1,
		Right = 2,
		Bottom = 3,
		Left = 4
	}
	#endregion

	#region TGridDrawState
	internal enum TGridDrawState
	{
		Normal = 0
	}
	#endregion
}
