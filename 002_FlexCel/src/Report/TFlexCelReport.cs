using FlexCel.Core;
using C=FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Render;
using System.Drawing;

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
	/// <summary>Specifies if the FlexCelReport object should dispose the target when Run finishes.</summary>
	public enum TDisposeMode
	{
		///<summary>Does not dispose the target (Default).</summary>
		DoNotDispose = 0,

		///<summary>Disposes the target after <see cref="FlexCelReport.Run()"/> finishes.</summary>
		DisposeAfterRun = 1
	}

	/// <summary>Phase in which a running report is.</summary>
	public enum FlexCelReportProgressPhase
	{
		NotRunning = 0,
		ReadTemplate = 1,
		OrganizeData = 2,
		CopyStructure = 3,
		FillData = 4,
		FinalCleanup = 5,
		Done = 6
	}

	#region Event declaration
	/// <summary>Represents the method that will handle the user table event.</summary>
	public delegate void UserTableEventHandler(object sender, UserTableEventArgs e);

	/// <summary>Represents the method that will handle a generate event.</summary>
	public delegate void GenerateEventHandler(object sender, GenerateEventArgs e);

	/// <summary>Represents the method that will handle a get image data event.</summary>
	public delegate void GetImageDataEventHandler(object sender, GetImageDataEventArgs e);

	/// <summary>Represents the method that will handle a get include event.</summary>
	public delegate void GetIncludeEventHandler(object sender, GetIncludeEventArgs e);

	#endregion
}
