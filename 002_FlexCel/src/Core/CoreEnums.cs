using System;

#pragma warning disable 1591
namespace FlexCel.Core
{
	/// <summary>
	/// How a column is imported from a text file.
	/// </summary>
	public enum ColumnImportType
	{
		General,
		Text,
		Skip
	}

	/// <summary>
	/// Non fatal errors that can happen while working with a file.
	/// </summary>
	public enum FlexCelError
	{
		/// <summary>
		/// Codes are grouped by high byte: 0x1xx for xls, 0x2xx for rendering, 0x3xx for pdf and
		/// 0x4xx for html. For example, 0x301 is the second pdf code. Undefined is 0, the default
		/// value.
		/// </summary>
		Undefined = 0,
		XlsTooManyPageBreaks = 0x100,
		RenderMetafile = 0x200,
		RenderCorruptImage = 0x201,
		RenderErrorDrawingImage = 0x202,
		PdfFontNotFound = 0x300,
		PdfGlyphNotInFont = 0x301,
		PdfFauxBoldOrItalics = 0x302,
		PdfCorruptFontInFontFolder = 0x303,
		HtmlSaveSharingViolation = 0x400
	}

	/// <summary>
	/// Messages that can be localized.
	/// </summary>
	public enum FlxMessage
	{
		CustomPageSize,
		TxtSeries,
		TxtDefaultTimeAMString,
		TxtDefaultTimePMString
	}

	/// <summary>
	/// Names of the parameters used in error messages.
	/// </summary>
	public enum FlxParam
	{
		ActiveSheet,
		SheetFrom,
		SheetDest,
		SheetCount,
		CellMergedIndex,
		NamedRangeIndex,
		ImageIndex,
		ObjectIndex,
		CommentIndex,
		SourceSheet,
		HyperLinkIndex,
		OutlineLevel,
		IgnoreCase,
		AutoShapeIndex,
		ChartIndex,
		SeriesIndex,
		ConditionalFormatIndex,
		PercentOfUsedSheet,
		Level,
		PageScale,
		DataValidationIndex,
		FormatIndex
	}

	/// <summary>
	/// Whitespace attributes inside a formula.
	/// </summary>
	internal enum FormulaAttr
	{
		/// <summary>
		/// Values run from 0 to 6 in declaration order. They are not powers of two and the enum has
		/// no Flags attribute, so members cannot be combined with |.
		/// </summary>
		bitFSpace,
		bitFEnter,
		bitFPreSpace,
		bitFPreEnter,
		bitFPostSpace,
		bitFPostEnter,
		bitFPreFmlaSpace
	}

	/// <summary>
	/// Built-in names defined by Excel.
	/// </summary>
	public enum InternalNameRange
	{
		Consolidate_Area,
		Auto_Open,
		Auto_Close,
		Extract,
		Database,
		Criteria,
		Print_Area,
		Print_Titles,
		Recorder,
		Data_Form,
		Auto_Activate,
		Auto_Deactivate,
		Sheet_Title,
		Filter_DataBase
	}

	/// <summary>
	/// Type of an argument.
	/// </summary>
	internal enum TArgType
	{
		Int,
		UInt,
		Double,
		String,
		Boolean,
		Object
	}

	/// <summary>
	/// Position of the labels of a chart axis.
	/// </summary>
	public enum TAxisLabelPosition
	{
		None,
		LowEnd,
		HighEnd,
		NextToAxis
	}

	/// <summary>
	/// Kind of chart axis.
	/// </summary>
	public enum TAxisType
	{
		Category,
		Value,
		Series
	}

	/// <summary>
	/// Background mode for chart text.
	/// </summary>
	public enum TBackgroundMode
	{
		Automatic,
		Transparent,
		Opaque
	}

	/// <summary>
	/// How the size of a bubble is measured.
	/// </summary>
	public enum TBubbleSizeType
	{
		None,
		BubbleSizeIsArea,
		BubbleSizeIsWidth
	}

	/// <summary>
	/// Options for a category axis.
	/// </summary>
	[Flags]
	public enum TCategoryAxisOptions
	{
		None = 0,
		/// <summary>
		/// Each option is a power of two so options combine. For example, AutoMin | AutoMax is 3.
		/// </summary>
		AutoMin = 1,
		AutoMax = 2,
		AutoMajor = 4,
		AutoMinor = 8,
		DateAxis = 16,
		AutoBase = 32,
		AutoCrossDate = 64,
		AutoDate = 128
	}

	/// <summary>
	/// Type of the value in a cell.
	/// </summary>
	public enum TCellType
	{
		/// <summary>
		/// Number is the zero value, so default(TCellType) is Number, not Empty.
		/// </summary>
		Number,
		DateTime,
		String,
		Bool,
		Error,
		Empty,
		Formula,
		Unknown
	}

	/// <summary>
	/// Position of a chart legend.
	/// </summary>
	public enum TChartLegendPos
	{
		/// <summary>
		/// Numbering skips 5 and 6 and NotDocked is 7, so the members do not form a contiguous
		/// range.
		/// </summary>
		Bottom = 0,
		Corner = 1,
		Top = 2,
		Right = 3,
		Left = 4,
		NotDocked = 7
	}

	/// <summary>
	/// Style of a chart line.
	/// </summary>
	public enum TChartLineStyle
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		None,
		DarkGray,
		MediumGray,
		LightGray
	}

	/// <summary>
	/// Weight of a chart line.
	/// </summary>
	public enum TChartLineWeight
	{
		/// <summary>
		/// Hair is -1, so these values cannot be used directly as array indexes.
		/// </summary>
		Hair = -1,
		Narrow = 0,
		Medium = 1,
		Wide = 2
	}

	/// <summary>
	/// Marker drawn on chart data points.
	/// </summary>
	public enum TChartMarkerType
	{
		None,
		Square,
		Diamond,
		Triangle,
		X,
		Star,
		DowJones,
		StandardDeviation,
		Circle,
		Plus
	}

	/// <summary>
	/// Fill pattern of a chart element.
	/// </summary>
	public enum TChartPatternStyle
	{
		None,
		Automatic
	}

	/// <summary>
	/// Kind of chart.
	/// </summary>
	public enum TChartType
	{
		Unknown,
		Area,
		Bar,
		Line,
		Pie,
		Radar,
		Scatter,
		Surface
	}

	/// <summary>
	/// What to do with the children of an outline when collapsing.
	/// </summary>
	public enum TCollapseChildrenMode
	{
		DontModify,
		Collapsed,
		Expanded
	}

	/// <summary>
	/// Comparison used in a conditional format.
	/// </summary>
	public enum TConditionType
	{
		NoComparison,
		Between,
		NotBetween,
		Equal,
		NotEqual,
		GreaterThan,
		LessThan,
		GreaterOrEqual,
		LessOrEqual
	}

	/// <summary>
	/// Encoding used for MIME content.
	/// </summary>
	public enum TContentTransferEncoding
	{
		QuotedPrintable,
		Base64
	}

	/// <summary>
	/// Comparison used in a criteria.
	/// </summary>
	internal enum TCriteriaType
	{
		EQ,
		NE,
		GT,
		GE,
		LT,
		LE
	}

	/// <summary>
	/// Position of a chart data label.
	/// </summary>
	public enum TDataLabelPosition
	{
		Automatic,
		Outside,
		Inside,
		Center,
		Axis,
		Above,
		Below,
		Left,
		Right,
		AutoPie,
		Any
	}

	/// <summary>
	/// Condition of a data validation.
	/// </summary>
	public enum TDataValidationConditionType
	{
		/// <summary>
		/// Numbered differently from TConditionType: Between is 0 here but 1 there, so do not cast
		/// between the two.
		/// </summary>
		Between,
		NotBetween,
		EqualTo,
		NotEqualTo,
		GreaterThan,
		LessThan,
		GreaterThanOrEqualTo,
		LessThanOrEqualTo
	}

	/// <summary>
	/// Type of data allowed by a data validation.
	/// </summary>
	public enum TDataValidationDataType
	{
		AnyValue,
		WholeNumber,
		Decimal,
		List,
		Date,
		Time,
		TextLenght,
		Custom
	}

	/// <summary>
	/// Icon shown by a data validation error.
	/// </summary>
	public enum TDataValidationIcon
	{
		Stop,
		Warning,
		Information
	}

	/// <summary>
	/// Encryption algorithm of a file.
	/// </summary>
	public enum TEncryptionType
	{
		Xor,
		Standard,
		Strong
	}

	/// <summary>
	/// How line breaks are exported.
	/// </summary>
	public enum TEnterStyle
	{
		Br,
		Char10,
		Ignore
	}

	/// <summary>
	/// Conditions that raise an error instead of being ignored.
	/// </summary>
	[Flags]
	public enum TExcelFileErrorActions
	{
		/// <summary>
		/// None is the default and turns on no error actions.
		/// </summary>
		None = 0,
		ErrorOnTooManyPageBreaks = 1
	}

	/// <summary>
	/// Version of an Excel file.
	/// </summary>
	internal enum TExcelVersion
	{
		/// <summary>
		/// v2007 is 0, so an unset TExcelVersion means v2007, and v97_2003 compares greater than
		/// it.
		/// </summary>
		v97_2003 = 1,
		v2007 = 0
	}

	/// <summary>
	/// Formats a file can be read from or saved to.
	/// </summary>
	[Flags]
	public enum TFileFormats
	{
		/// <summary>
		/// Each format is a power of two so formats combine. For example, Xls | Text is 3.
		/// </summary>
		None = 0,
		Xls = 1,
		Text = 2,
		Pxl = 4,
		Automatic = 8
	}

	/// <summary>
	/// Kind of fill for a shape.
	/// </summary>
	public enum TFillType
	{
		Solid,
		Pattern,
		Texture,
		Picture,
		Shade,
		ShadeCenter,
		ShadeShape,
		ShadeScale,
		ShadeTitle,
		Background
	}

	/// <summary>
	/// How an object moves and resizes with the cells.
	/// </summary>
	public enum TFlxAnchorType
	{
		/// <summary>
		/// Value 1 is not defined. The members are 0, 2 and 3.
		/// </summary>
		MoveAndResize = 0,
		MoveAndDontResize = 2,
		DontMoveAndDontResize = 3
	}

	/// <summary>
	/// Style of a cell border.
	/// </summary>
	public enum TFlxBorderStyle
	{
		/// <summary>
		/// Values are numbered implicitly from 0. Inserting or reordering members changes every
		/// later value.
		/// </summary>
		None,
		Thin,
		Medium,
		Dashed,
		Dotted,
		Thick,
		Double,
		Hair,
		Medium_dashed,
		Dash_dot,
		Medium_dash_dot,
		Dash_dot_dot,
		Medium_dash_dot_dot,
		Slanted_dash_dot
	}

	/// <summary>
	/// Diagonal borders of a cell.
	/// </summary>
	public enum TFlxDiagonalBorder
	{
		None,
		DiagDown,
		DiagUp,
		Both
	}

	/// <summary>
	/// Styles of a font.
	/// </summary>
	[Flags]
	public enum TFlxFontStyles
	{
		/// <summary>
		/// Each style is a separate bit. For example, Bold | Italic is 3.
		/// </summary>
		None = 0,
		Bold = 1,
		Italic = 2,
		StrikeOut = 4,
		Superscript = 8,
		Subscript = 16
	}

	/// <summary>
	/// Error values a formula can return.
	/// </summary>
	public enum TFlxFormulaErrorValue
	{
		/// <summary>
		/// Codes are explicit and not consecutive, so the members cannot be treated as a range or
		/// used as an index.
		/// </summary>
		ErrNull = 0x00,
		ErrDiv0 = 0x07,
		ErrValue = 0x0F,
		ErrRef = 0x17,
		ErrName = 0x1D,
		ErrNum = 0x24,
		ErrNA = 0x2A
	}

	/// <summary>
	/// How cells are moved when inserting or deleting.
	/// </summary>
	public enum TFlxInsertMode
	{
		NoneDown,
		NoneRight,
		ShiftRowDown,
		ShiftColRight,
		ShiftRangeDown,
		ShiftRangeRight
	}

	/// <summary>
	/// Fill pattern of a cell.
	/// </summary>
	public enum TFlxPatternStyle
	{
		/// <summary>
		/// Automatic is 0 and None is 1, so a default pattern is Automatic, not None.
		/// </summary>
		Automatic,
		None,
		Solid,
		Gray50,
		Gray75,
		Gray25,
		Horizontal,
		Vertical,
		Down,
		Up,
		Checker,
		SemiGray75,
		LightHorizontal,
		LightVertical,
		LightDown,
		LightUp,
		Grid,
		CrissCross,
		Gray16,
		Gray8
	}

	/// <summary>
	/// Underline style of a font.
	/// </summary>
	public enum TFlxUnderline
	{
		None,
		Single,
		Double,
		SingleAccounting,
		DoubleAccounting
	}

	/// <summary>
	/// Kind of value a formula returns.
	/// </summary>
	public enum TFmReturnType
	{
		Value,
		Ref,
		Array
	}

	/// <summary>
	/// Horizontal alignment of a cell.
	/// </summary>
	public enum THFlxAlignment
	{
		general,
		left,
		center,
		right,
		fill,
		justify,
		center_across_selection,
		distributed
	}

	/// <summary>
	/// Section of a page header or footer.
	/// </summary>
	public enum THeaderAndFooterPos
	{
		HeaderLeft,
		HeaderCenter,
		HeaderRight,
		FooterLeft,
		FooterCenter,
		FooterRight
	}

	/// <summary>
	/// Objects that are not printed or exported.
	/// </summary>
	[Flags]
	public enum THidePrintObjects
	{
		None = 0,
		Images = 1,
		Comments = 2,
		Hyperlynks = 4,
		Headers = 8,
		Footers = 16,
		/// <summary>
		/// Combined value is 24. (x &amp; HeadersAndFooters) != 0 is true when either bit is set. x
		/// &amp; HeadersAndFooters == HeadersAndFooters only when both are set.
		/// </summary>
		HeadersAndFooters = Headers | Footers,
		PageBreaks = 32
	}

	/// <summary>
	/// Kind of html file to create.
	/// </summary>
	public enum THtmlFileFormat
	{
		Html,
		MHtml
	}

	/// <summary>
	/// How styles are written in html.
	/// </summary>
	public enum THtmlStyle
	{
		Simple,
		Css
	}

	/// <summary>
	/// Version of the html written.
	/// </summary>
	public enum THtmlVersion
	{
		Html_401,
		XHTML_10
	}

	/// <summary>
	/// Kind of hyperlink.
	/// </summary>
	public enum THyperLinkType
	{
		URL,
		LocalFile,
		UNC,
		CurrentWorkbook
	}

	/// <summary>
	/// How exported images are named.
	/// </summary>
	public enum TImageNaming
	{
		Default,
		Guid
	}

	/// <summary>
	/// Source of the value of a chart label.
	/// </summary>
	public enum TLabelDataValue
	{
		Manual,
		SeriesInfo
	}

	/// <summary>
	/// Chart element a text is linked to.
	/// </summary>
	public enum TLinkOption
	{
		/// <summary>
		/// Numbering skips 5 and 6, and ZAxisTitle is 7.
		/// </summary>
		None = 0,
		ChartTitle = 1,
		YAxisTitle = 2,
		XAxisTitle = 3,
		DataLabel = 4,
		ZAxisTitle = 7
	}

	/// <summary>
	/// Local date and time formats.
	/// </summary>
	internal enum TLocalDateTime
	{
		None,
		LongDate,
		LongTime
	}

	/// <summary>
	/// Kind of MIME multipart content.
	/// </summary>
	public enum TMultipartType
	{
		Related,
		Alternative,
		Mixed,
		Digest,
		Signed
	}
}
#pragma warning restore 1591
