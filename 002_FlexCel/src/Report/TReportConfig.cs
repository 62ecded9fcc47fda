using FlexCel.Core;
using C=FlexCel.Core;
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

namespace FlexCel.Report
{
	#region ConfigTag
	/// <summary>Tags that can be used in the configuration sheet.</summary>
	public enum ConfigTagEnum
	{
		SQL = 0,
		Relationship = 1,
		Distinct = 2,
		SQLParam = 3,
		Split = 4,
		UserTable = 5,
		Top = 6
	}
	#endregion

	#region ApplyFormatTag
	/// <summary>Parts of a cell format that a format tag can apply.</summary>
	public enum ApplyFormatTagEnum
	{
		All = 0,
		Border = 1,
		BorderLeft = 2,
		BorderRight = 3,
		BorderTop = 4,
		BorderBottom = 5,
		BorderExterior = 6,
		Font = 7,
		FontFamily = 8,
		FontSize = 9,
		FontColor = 10,
		FontStyle = 11,
		FontUnderline = 12,
		NumericFormat = 13,
		Background = 14,
		BackgroundPattern = 15,
		BackgroundColor = 16,
		TextAlign = 17,
		TextAlignHoriz = 18,
		TextAlignVert = 19,
		Locked = 20,
		Hidden = 21,
		TextWrap = 22,
		ShrinkToFit = 23,
		Rotation = 24,
		TextIndent = 25
	}
	#endregion

	#region SQLParametersType
	/// <summary>How parameters are passed to SQL queries.</summary>
	public enum TSqlParametersType
	{
		Automatic = 0,
		Named = 1,
		Positional = 2
	}
	#endregion
}
