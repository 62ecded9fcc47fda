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
	#region Html Image Format
	/// <summary>Format used to save the images in an HTML export.</summary>
	public enum THtmlImageFormat
	{
		Png = 0,
		Gif = 1,
		Jpeg = 2
	}
	#endregion

	#region Html File Type
	internal enum THtmlFileType
	{
		Html = 0,
		Css = 1,
		Image = 2
	}
	#endregion

	#region Sheet Selector
	/// <summary>Where the sheet selector is placed in an HTML export.</summary>
	[System.Flags]
	public enum TSheetSelectorPosition
	{
		None = 0,
		Left = 1,
		Right = 2,
		Top = 4,
		Bottom = 8
	}

	/// <summary>Represents the method that will handle a sheet selector entry event.</summary>
	public delegate void SheetSelectorEntryEventHandler(object sender, SheetSelectorEntryEventArgs e);
	#endregion
}
