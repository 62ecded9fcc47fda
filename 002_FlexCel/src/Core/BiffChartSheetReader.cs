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

namespace FlexCel.Core
{
	#region BiffChartSheetReader
	#endregion
}
