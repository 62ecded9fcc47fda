using System.Xml;using System;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using System.Data;
using FlexCel.Expressions;
using FlexCel.Render;
using C = FlexCel.Core;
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

#if (WPF)
	using TUseDefinitionID = System.Int32;
#else
	using TUseDefinitionID = System.UInt32;
#endif

namespace FlexCel.Report
{		 
	#region TAggegateType
	internal enum TAggregateType
	{
		Sum = 0,
		Average = 1,
		Max = 2,
		Min = 3
	}
	#endregion

	#region TAutofitType
	internal enum TAutofitType
	{
		None = 0,
		Sheet = 1,
		OnlyMarked = 2
	}

	internal enum TAutofitGrow
	{
		All = 0,
		DontShrink = 1,
		DontGrow = 2,
		None = 3
	}
	#endregion

	#region TValueType
	/// <summary>Kind of value a template tag holds.</summary>
	public enum TValueType
	{
		Const = 0,
		DataSet = 1,
		Property = 2,
		FullDataSet = 3,
		FullDataSetCaptions = 4,
		IF = 5,
		Include = 6,
		Equal = 7,
		DeleteSheet = 8,
		ConfigSheet = 9,
		DeleteRange = 10,
		DeleteRow = 11,
		DeleteCol = 12,
		FormatCell = 13,
		FormatRow = 14,
		FormatCol = 15,
		FormatRange = 16,
		HPageBreak = 17,
		VPageBreak = 18,
		Comment = 19,
		Evaluate = 20,
		ImgSize = 21,
		ImgPos = 22,
		ImgFit = 23,
		ImgDelete = 24,
		Lookup = 25,
		Array = 26,
		Regex = 27,
		MergeRange = 28,
		Formula = 29,
		ColumnWidth = 30,
		RowHeight = 31,
		Html = 32,
		Ref = 33,
		AutofitSettings = 34,
		Defined = 35,
		DefinedFormat = 36,
		Preprocess = 37,
		AutoPageBreaks = 38,
		Aggregate = 39
	}
	#endregion
}
