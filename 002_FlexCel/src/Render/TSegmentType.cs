using FlexCel.Core;
using FlexCel.Render;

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
	#region TGraphicsPathEx
	#endregion

	#region TSegmentType
	internal enum TSegmentType
	{
		LineTo = 0,
		CurveTo = 1,
		MoveTo = 2,
		Close = 3,
		EndPath = 4,
		Escape = 5,
		ClientEscape = 6
	}
	#endregion
}
