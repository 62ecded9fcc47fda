using C = FlexCel.Core;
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
    #region Grid Image
    /// <summary>Represents the method that will handle an image information event.</summary>
    public delegate void ImageInformationEventHandler(object sender, ImageInformationEventArgs e);

    /// <summary>Represents the method that will handle a page event.</summary>
    public delegate void PageEventHandler(object sender, PageEventArgs e);

    /// <summary>Represents the method that will handle a save image event.</summary>
    public delegate void SaveImageEventHandler(object sender, SaveImageEventArgs e);
    #endregion

    #region ImageFormat
    /// <summary>Image formats that can be exported.</summary>
    public enum ImageExportType
    {
        Png = 0,
        Gif = 12,
        Jpeg = 13,
        Tiff = 14,
        Fax = 15
    }
    #endregion

	#region Image Color Depth
	/// <summary>Color depth of an exported image.</summary>
	public enum ImageColorDepth
	{
		TrueColor = 0,
		Color256 = 5,
		BlackAndWhite = 10
	}
	#endregion
}
