/*
 * Holds the numeric codes used for xls storage, drawings, objects and records: compound-file
 * directory entry colors and kinds, Escher record types and picture signatures, object subrecord
 * and object kind codes, BIFF substream kinds, and Pxl record identifiers. The names follow those
 * file formats, so the values must keep their numbers.
 */
namespace FlexCel.XlsAdapter
{
	#region Storage
	/// <summary>
	/// Red-black tree node color of a compound-file directory entry.
	/// </summary>
	internal enum DECOLOR
	{
		RED = 0,
		BLACK = 1
	}

	internal enum STGTY
	{
		INVALID = 0,
		STORAGE = 1,
		STREAM = 2,
		LOCKBYTES = 3,
		PROPERTY = 4,
		ROOT = 5
	}
	#endregion

	#region Escher
	/// <summary>
	/// Not in ascending order, so match entries by value rather than by position or range.
	/// </summary>
	internal enum Msofbt
	{
		DggContainer = 0xF000,
		Dgg = 0xF006,
		CLSID = 0xF016,
		OPT = 0xF00B,
		ColorMRU = 0xF11A,
		SplitMenuColors = 0xF11E,
		BstoreContainer = 0xF001,
		BSE = 0xF007,
		DgContainer = 0xF002,
		Dg = 0xF008,
		RegroupItem = 0xF118,
		ColorScheme = 0xF120,
		SpgrContainer = 0xF003,
		SpContainer = 0xF004,
		Spgr = 0xF009,
		Sp = 0xF00A,
		Textbox = 0xF00C,
		ClientTextbox = 0xF00D,
		Anchor = 0xF00E,
		ChildAnchor = 0xF00F,
		ClientAnchor = 0xF010,
		ClientData = 0xF011,
		OleObject = 0xF11F,
		DeletedPspl = 0xF11D,
		SolverContainer = 0xF005,
		ConnectorRule = 0xF012,
		AlignRule = 0xF013,
		ArcRule = 0xF014,
		ClientRule = 0xF015,
		CalloutRule = 0xF017,
		Selection = 0xF119
	}

	internal enum msobi
	{
		UNKNOWN = 0,
		WMF = 0x216,
		EMF = 0x3D4,
		PICT = 0x542,
		PNG = 0x6E0,
		JFIF = 0x46A,
		DIB = 0x7A8,
		Client = 0x800
	}

	internal enum TClientType
	{
		Null = 0,
		TTXO = 1,
		TMsObj = 2
	}
	#endregion

	#region Objects
	/// <summary>
	/// End is zero and closes a list of object subrecords.
	/// </summary>
	internal enum ft
	{
		End = 0x00,
		Macro = 0x04,
		Button = 0x05,
		Gmo = 0x06,
		Cf = 0x07,
		PioGrbit = 0x08,
		PictFmla = 0x09,
		Cbls = 0x0A,
		Rbo = 0x0B,
		Sbs = 0x0C,
		Nts = 0x0D,
		SbsFmla = 0x0E,
		GboData = 0x0F,
		EdoData = 0x10,
		RboData = 0x11,
		CblsData = 0x12,
		LbsData = 0x13,
		CblsFmla = 0x14,
		Cmo = 0x15
	}

	/// <summary>
	/// Codes 10, 21 to 24 and 26 to 29 have no name, so casting such a number gives an unnamed
	/// value.
	/// </summary>
	internal enum xlCmo
	{
		Group = 0,
		Line = 1,
		Rectangle = 2,
		Oval = 3,
		Arc = 4,
		Chart = 5,
		TextBox = 6,
		Button = 7,
		Picture = 8,
		Polygon = 9,
		CheckBox = 11,
		Option = 12,
		Edit = 13,
		Label = 14,
		Dialog = 15,
		Spinner = 16,
		Scroll = 17,
		List = 18,
		Group1 = 19,
		Combo = 20,
		Comment = 25,
		MSDrawingx = 30
	}
	#endregion

	#region Records
	internal enum xlb
	{
		Globals = 0x05,
		Worksheet = 0x10,
		Chart = 0x20
	}

	internal enum TFmlaConvert
	{
		Biff7To8 = 0,
		Biff8To7 = 1
	}

	/// <summary>
	/// Each value equals the byte count of a string's length prefix: 1 or 2.
	/// </summary>
	internal enum TStrLenLength
	{
		is8bits = 1,
		is16bits = 2
	}
	#endregion

	#region Pxl
	/// <summary>
	/// Undefined is zero, so it is the default before a version is known.
	/// </summary>
	internal enum TPxlVersion
	{
		Undefined = 0,
		v10 = 1,
		v20 = 2
	}

	internal enum pxl
	{
		BLANK = 0x01,
		BOF = 0x09,
		BOOLERR = 0x05,
		BOUNDSHEET = 0x85,
		COLINFO = 0x7D,
		DEFAULTROWHEIGHT = 0x25,
		DEFCOLWIDTH = 0x55,
		EOF = 0x0A,
		FILEPASS = 0x2F,
		FONT = 0x31,
		xFORMAT = 0x1E,
		FORMULA = 0x06,
		LABEL = 0x04,
		NAME = 0x18,
		NUMBER = 0x03,
		PANE = 0x41,
		ROW = 0x08,
		SELECTION = 0x1D,
		STRING = 0x07,
		WINDOW1 = 0x3D,
		WINDOW2 = 0x3E,
		XF = 0xE0,
		CODEPAGE = 0x42,
		COUNTRY = 0x8C
	}
	#endregion
}
