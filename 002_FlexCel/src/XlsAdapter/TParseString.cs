/*
 * Turns formula text into the token bytes stored in xls files. The base parser's Go drives parsing
 * and calls the AddParsed overrides, which append one opcode byte plus operands to FParsedData and
 * record in LastRefOp where the latest operand token starts. ConvertLastRefValueType can then
 * rewrite that token's class bits once its context is known. Array constants go to a second stream
 * that is appended after all tokens. Parse prefixes the token length, keeps the bytes and checks
 * them by turning them back into text; TotalSize, CopyToPtr and GetWord read those kept bytes, so
 * Parse must run first.
 */
using System;
using System.IO;
using FlexCel.Core;
namespace FlexCel.XlsAdapter
{
	//Formulas in xls are held in in a reverse polish notation list of commands.
	internal class TParseString : TBaseParseString
	{
		private MemoryStream FParsedData;

		//ptg_array data should be located at the end of the stream.
		private System.IO.MemoryStream FParsedArrayData;

		/// <summary>
		/// Final bytes: a 2-byte token length, the tokens, then any array constant data. Set only
		/// by Parse.
		/// </summary>
		private byte[] FParsedDataBytes;
		
		//Position in the stream of the last ptg inserted.
		private long LastRefOp;

		TCellList FCellList;
		string FormulaText;

		private bool Force3D;
		private bool RelativeAddress;

		private string Default3DExternSheet;

		public TParseString(bool CanModifyXls, string aw, TCellList aCellList): this(CanModifyXls, aw, aCellList, false)
		{
		}

		public TParseString(bool CanModifyXls, string aw, TCellList aCellList, bool aRelativeAddress): base(GetWorkbook(aCellList), CanModifyXls, aw, TFmReturnType.Value, GetNameTable(aCellList))
		{
			FCellList = aCellList;
			FormulaText = aw;
			Force3D = false;
			RelativeAddress = aRelativeAddress;
		}

		public TParseString(bool CanModifyXls, string aw, TCellList aCellList, bool aForce3D, string aDefault3DExternSheet, TFmReturnType ReturnType)
			: base(GetWorkbook(aCellList), CanModifyXls, aw, ReturnType, GetNameTable(aCellList))
		{
			FCellList = aCellList;
			FormulaText = aw;
			Force3D = aForce3D;
			Default3DExternSheet = aDefault3DExternSheet;
		}

		private static TNameRecordList GetNameTable(TCellList CellList)
		{
			if (CellList != null)
				return CellList.NameTable;
			return null;
		}

		private static ExcelFile GetWorkbook(TCellList CellList)
		{
			if (CellList != null)
				return CellList.GetWorkbook;
			return null;
		}

		/// <summary>
		/// Reads the opcode at LastRefOp and then restores the position, so appending carries on at
		/// the end of the stream.
		/// </summary>
		private ptg GetLastRefOp()
		{
			long OldPos = FParsedData.Position;
			try
			{
				FParsedData.Position = LastRefOp;
				return (ptg)FParsedData.ReadByte();
			}
			finally
			{
				FParsedData.Position = OldPos;
			}
		}

		/// <summary>
		/// Rewrites only the two class bits (mask 0x60) of the stored opcode; opcodes whose class
		/// bits are zero are left unchanged. Example: 0x24 asked as Value becomes (0x24 &amp;
		/// ~0x60) | 0x40 = 0x44.
		/// </summary>
		private void SetLastRefOp(ptg aptg, TFmReturnType RefMode)
		{
			long OldPos = FParsedData.Position;
			try
			{
				FParsedData.Position = LastRefOp;
				byte b = (byte)aptg;
				if ((b & 0x60) != 0)
				{
					switch (RefMode)
					{
						case TFmReturnType.Ref:
							b = (byte)((b & ~0x60) | 0x20);
							break;
						case TFmReturnType.Value:
							b = (byte)((b & ~0x60) | 0x40);
							break;
						case TFmReturnType.Array:
							b = (byte)((b & ~0x60) | 0x60);
							break;
					}
				}

				FParsedData.WriteByte(b);
			}
			finally
			{
				FParsedData.Position = OldPos;
			}

		}
		/// <summary>
		/// Range, Isect and Union count as references. Any other opcode is classed by its bits
		/// 0x60: 0x20 means Ref, 0x60 means Array, and anything else means Value.
		/// </summary>
		private static TFmReturnType GetPtgMode(ptg aptg)
		{
			TFmReturnType RefMode = TFmReturnType.Value;

			if (aptg == ptg.Range || aptg == ptg.Isect || aptg == ptg.Union)
			{
				RefMode = TFmReturnType.Ref;
			}
			else
			{
				switch (((byte)aptg) & 0x60)
				{
					case 0x20:
						RefMode = TFmReturnType.Ref;
						break;
					case 0x60:
						RefMode = TFmReturnType.Array;
						break;
				}

			}
			return RefMode;
		}

		protected override void ConvertLastRefValueType(TFmReturnType RefMode, bool ForcedArrayClass, bool IgnoreArray)
		{
			// With no operand token yet there is nothing to convert, so the error reports the
			// character just before ParsePos when that position lies inside the text.
			if (LastRefOp < 0) //This can happend on a formula like =NOT(1=2) 
			{
				char c = ' ';
				int pp = ParsePos - 1;
				if (pp >= 0 && pp < FormulaText.Length)
					c = FormulaText[pp];
				
				FlxMessages.ThrowException(FlxErr.ErrNotLastRef, c, ParsePos, FormulaText);
				return;
			}

			ptg aptg = GetLastRefOp();
			TFmReturnType OriginalRefMode = GetPtgMode(aptg);

			switch (RefMode)
			{
				// A reference stays as it is unless an array class is forced, and then only a
				// token that is not already of reference class is changed.
				case TFmReturnType.Ref:
					if (ForcedArrayClass && OriginalRefMode != TFmReturnType.Ref)
					{
						SetLastRefOp(aptg, TFmReturnType.Array);
					}
					break;
				
				// A forced array class wins. Otherwise the token becomes Value, except that an
				// array token is kept as it is when IgnoreArray is set.
				case TFmReturnType.Value:
					if (ForcedArrayClass)
					{
						SetLastRefOp(aptg, TFmReturnType.Array);
					}
					else if (!IgnoreArray || OriginalRefMode != TFmReturnType.Array)
					{
						SetLastRefOp(aptg, TFmReturnType.Value);
					}
					break;

				case TFmReturnType.Array:
					SetLastRefOp(aptg, TFmReturnType.Array);
					break;
			}
		}

		protected override bool LastIsReference()
		{
			if (LastRefOp < 0)
			{
				return false;
			}

			ptg aptg = GetLastRefOp();
			TFmReturnType OriginalRefMode = GetPtgMode(aptg);

			return OriginalRefMode == TFmReturnType.Ref;
		}

		protected override void AddParsedUInt16(int w)
		{
			AddParsed((byte)ptg.UInt16, BitConverter.GetBytes((UInt16)w));
		}

		protected override void AddParsed(double d)
		{
			// Whole numbers from 0 to 65535 use the short integer token. Example: 3.0 becomes
			// UInt16 with operand 03 00, while 3.5, -1 or 70000 take the 8-byte Num token.
			if (d >= 0 && d <= 65535 && (double)(UInt16)d == d)
			{
				AddParsedUInt16((UInt16)d);
				return;
			}

			AddParsed((byte)ptg.Num, BitConverter.GetBytes(d));
		}

		protected override void AddParsed(string s)
		{
			// String constants inside formulas use a length prefix of 8 bits, unlike array
			// elements, which use 16 bits.
			TExcelString t = new TExcelString(TStrLenLength.is8bits, s, null, false);
			byte[] Parsed = new byte[t.TotalSize()];
			t.CopyToPtr(Parsed, 0);

			AddParsed((byte)ptg.Str, Parsed);
		}

		protected override void AddParsed(bool b)
		{
			byte[] Parsed;
			byte[] a = new byte[1];
			Parsed = a;

			if (b) Parsed[0] = 1;
			AddParsed((byte)ptg.Bool, Parsed);
		}

		protected override void AddParsed(TFlxFormulaErrorValue err)
		{		
			byte[] Parsed;
			byte[] a = new byte[1];
			a[0] = (byte)err;
			Parsed = a;

			AddParsed((byte)ptg.Err, Parsed);
		}


		protected override void AddParsedData(object o)
		{
			AddParsed(Convert.ToString(o));
		}

		protected override void AddParsedName(int NamePos)
		{
			// The stored name index is one-based. Example: the first name (NamePos 0) gives
			// operand bytes 01 00 00 00, and the last two bytes stay zero.
			NamePos += 1;

			byte[] Parsed = new byte[4];
			Parsed[0] = (byte)(NamePos & 0xff);
			Parsed[1] = (byte)(NamePos >> 8 & 0xff);
			AddParsed(GetRealPtg((byte)ptg.Name, TFmReturnType.Ref), Parsed);
		}

		protected override void AddParsedExternName(int ExternSheet, int ExternName)
		{
			// Only the name index is made one-based; the extern-sheet index is written as it is.
			// The last two of the six bytes stay zero.
			ExternName += 1;

			Byte[] Parsed = new Byte[6];
			Parsed[0] = (Byte)(ExternSheet & 0xff);
			Parsed[1] = (Byte)((ExternSheet >> 8) & 0xff);
			Parsed[2] = (Byte)(ExternName & 0xff);
			Parsed[3] = (Byte)((ExternName >> 8) & 0xff);
			AddParsed(GetRealPtg((byte)ptg.NameX, TFmReturnType.Ref), Parsed);
		}


		protected override void AddParsedExternName(string ExternSheet, string ExternName)
		{
			bool IsLocal;
			int Sheet1;
			// Names must refer to a single sheet. A local sheet looks the name up in the
			// workbook's own names, and an external sheet registers the name in the extern list.
			int ExternalSheetIndex = GetExternSheet(ExternSheet, false, out IsLocal, out Sheet1);

			int NamePos = -1;
			if (IsLocal) NamePos = GetNamedRangeIndex(ExternName, Sheet1 + 1, false);
			else NamePos = FCellList.EnsureExternName(ExternalSheetIndex, ExternName);

			if (NamePos < 0)
				FlxMessages.ThrowException(FlxErr.ErrInvalidName, ExternSheet + TBaseParseString.fts(TFormulaToken.fmExternalRef) + ExternName);

			AddParsedExternName(ExternalSheetIndex, NamePos);
		}

		protected override void AddParsedRef (int Rw1, int grBit1)
		{
			// Forced 3D references clear the top two bits of grBit1 and then go through the 3D
			// path with the default sheet.
			if (Force3D)
			{
				AddParsed3dRef(Default3DExternSheet, Rw1, grBit1 & ~0xC000);
				return;
			}

			Byte[] b1 = BitConverter.GetBytes((UInt16)Rw1);
			Byte[] b2 = BitConverter.GetBytes((UInt16)grBit1);
			Byte[] Parsed = new Byte[4];
			Parsed[0] = b1[0];
			Parsed[1] = b1[1];
			Parsed[2] = b2[0];
			Parsed[3] = b2[1];

			// Relative-address mode writes the RefN opcode instead of Ref, with the same four-byte
			// operand.
			if (RelativeAddress)
			{
				AddParsed(GetRealPtg((byte)ptg.RefN, TFmReturnType.Ref), Parsed);
				return;
			}


			AddParsed(GetRealPtg((byte)ptg.Ref, TFmReturnType.Ref), Parsed);
		}


		/// <summary>
		/// Adds an Area to the formula.
		/// </summary>
		protected override void AddParsedArea (int Rw1, int Rw2, int grBit1, int grBit2)
		{
			if (Force3D)
			{
				AddParsed3dArea(Default3DExternSheet, Rw1, Rw2, grBit1 & ~0xC000, grBit2 & ~0xC000);
				return;
			}

			Byte[] b1 = BitConverter.GetBytes((UInt16)Rw1);
			Byte[] b2 = BitConverter.GetBytes((UInt16)Rw2);
			Byte[] b3 = BitConverter.GetBytes((UInt16)grBit1);
			Byte[] b4 = BitConverter.GetBytes((UInt16)grBit2);
			Byte[] Parsed = new Byte[8];
			Parsed[0] = b1[0];
			Parsed[1] = b1[1];
			Parsed[2] = b2[0];
			Parsed[3] = b2[1];
			Parsed[4] = b3[0];
			Parsed[5] = b3[1];
			Parsed[6] = b4[0];
			Parsed[7] = b4[1];

			if (RelativeAddress)
			{
				AddParsed(GetRealPtg((byte)ptg.AreaN, TFmReturnType.Ref), Parsed);
				return;
			}
			AddParsed(GetRealPtg((byte)ptg.Area, TFmReturnType.Ref), Parsed);
		}

		public static void GetExternalFileLink(string ExternSheet, out string FileName, out string SheetNames)
		{
			// Only a workbook-close token found after position 0 marks an external file. The file
			// name is the text before it with the open tokens removed, and the sheet names are the
			// text after it. With no such token, FileName is null and the whole text is treated as
			// sheet names.
			int LastClose = ExternSheet.LastIndexOf(TBaseParseString.ft(TFormulaToken.fmWorkbookClose));
			if (LastClose>0)
			{
				FileName = ExternSheet.Substring(0, LastClose);
				FileName = FileName.Replace(TBaseParseString.fts(TFormulaToken.fmWorkbookOpen), "");
				SheetNames = ExternSheet.Substring(LastClose + 1);
				return;
			}

			FileName = null;
			SheetNames = ExternSheet;

		}

		protected void GetExternSheetIndexes(string ExternSheet, out int Sheet1, out int Sheet2)
		{
			string[] SheetList = ExternSheet.Split(TFormulaMessages.TokenChar(TFormulaToken.fmRangeSep));
			// Accepts one sheet or a two-sheet range joined by the range separator; more parts
			// cause an invalid-name error.
			if (SheetList.Length > 2 || SheetList.Length < 1) FlxMessages.ThrowException(FlxErr.ErrInvalidName, ExternSheet);

			if (!FCellList.FindSheet(SheetList[0], out Sheet1)) FlxMessages.ThrowException(FlxErr.ErrInvalidSheet, SheetList[0]);
			Sheet2 = Sheet1;
			if (SheetList.Length > 1 && !FCellList.FindSheet(SheetList[1], out Sheet2)) FlxMessages.ThrowException(FlxErr.ErrInvalidSheet, SheetList[1]);
		}

		protected static void SplitSheetNames(string SheetNames, out string Sheet1, out string Sheet2)
		{
			string[] SheetList = SheetNames.Split(TFormulaMessages.TokenChar(TFormulaToken.fmRangeSep));
			if (SheetList.Length > 2 || SheetList.Length < 1) FlxMessages.ThrowException(FlxErr.ErrInvalidName, SheetNames);

			Sheet1 = SheetList[0];
			if (SheetList.Length > 1) Sheet2 = SheetList[1];
			else Sheet2 = Sheet1;
		}

		private int GetExternSheet(string ExternSheet)
		{
			bool IsLocal;
			int fileIndex1;
			return GetExternSheet(ExternSheet, true, out IsLocal, out fileIndex1);
		}

		private int GetExternSheet(string ExternSheet, bool IsCellReference, out bool IsLocal, out int Sheet1)
		{
			IsLocal = false;
			Sheet1 = -1;
			int Sheet2;

			string FileName;
			string SheetNames;
			GetExternalFileLink(ExternSheet, out FileName, out SheetNames);

			// A missing or blank file name means a sheet in this workbook, resolved to sheet
			// indexes and registered as an extern-sheet entry.
			if (FileName == null || FileName.Trim().Length== 0)
			{
				IsLocal = true;
				GetExternSheetIndexes(ExternSheet, out Sheet1, out Sheet2);
				// Names (IsCellReference false) cannot span a range of sheets; cell references
				// can.
				if (!IsCellReference && Sheet1 != Sheet2) FlxMessages.ThrowException(FlxErr.ErrInvalid3DRef, SheetNames);


				return FCellList.AddExternSheet(Sheet1, Sheet2);
			}

			string Sheet1Name;
			string Sheet2Name;
			SplitSheetNames(SheetNames, out Sheet1Name, out Sheet2Name);
			if (!IsCellReference && Sheet1Name != Sheet2Name) FlxMessages.ThrowException(FlxErr.ErrInvalid3DRef, SheetNames);

			if (IsCellReference)
			{
				// External cell references need both sheet names to be present and non-empty.
				if (Sheet1Name == null || Sheet2Name == null || Sheet1Name.Length == 0 || Sheet2Name.Length == 0)
					FlxMessages.ThrowException(FlxErr.ErrInvalidSheet, "");
			}
			return FCellList.AddExternSheetFromExternFile(FileName, Sheet1Name, Sheet2Name);
		}


		protected override void AddParsed3dRef (string ExternSheet, int Rw1, int grBit1)
		{
			Byte[] b00 = BitConverter.GetBytes((UInt16)GetExternSheet(ExternSheet));
			Byte[] b1 = BitConverter.GetBytes((UInt16)Rw1);
			Byte[] b2 = BitConverter.GetBytes((UInt16)grBit1);

			Byte[] Parsed = new Byte[6];
			Parsed[0] = b00[0];
			Parsed[1] = b00[1];
			Parsed[2] = b1[0];
			Parsed[3] = b1[1];
			Parsed[4] = b2[0];
			Parsed[5] = b2[1];

			AddParsed(GetRealPtg((byte)ptg.Ref3d, TFmReturnType.Ref), Parsed);
		}

		protected override void AddParsed3dArea (string ExternSheet, int Rw1, int Rw2, int grBit1, int grBit2)
		{
			Byte[] b00 = BitConverter.GetBytes((UInt16)GetExternSheet(ExternSheet));
			Byte[] b1 = BitConverter.GetBytes((UInt16)Rw1);
			Byte[] b2 = BitConverter.GetBytes((UInt16)Rw2);
			Byte[] b3 = BitConverter.GetBytes((UInt16)grBit1);
			Byte[] b4 = BitConverter.GetBytes((UInt16)grBit2);

			Byte[] Parsed = new Byte[10];
			Parsed[0] = b00[0];
			Parsed[1] = b00[1];
			Parsed[2] = b1[0];
			Parsed[3] = b1[1];
			Parsed[4] = b2[0];
			Parsed[5] = b2[1];
			Parsed[6] = b3[0];
			Parsed[7] = b3[1];
			Parsed[8] = b4[0];
			Parsed[9] = b4[1];

			AddParsed(GetRealPtg((byte)ptg.Area3d, TFmReturnType.Ref), Parsed);
		}

		protected override void AddParsedSpace(byte Count, byte Kind)
		{
			// The first operand byte is fixed at 0x40, followed by the kind and count. The NoPop
			// variant avoids popping pending whitespace while whitespace itself is being written.
			Byte[] Parsed = new byte[3] {0x40, Kind, Count};

			AddParsedNoPop((byte)ptg.Attr, Parsed);
		}

		protected override void AddParsedParen()
		{
			AddParsed((byte)ptg.Paren, null);
		}

		protected override void AddParsedSep(Byte b)
		{
			AddParsed(b, null);
		}

		protected override void AddParsedOp(TOperator op)
		{
			AddParsed((byte)op, null);
		}

		protected override void AddParsedMissingArg()
		{
			AddParsed((byte)ptg.MissArg, null);
		}

		private void WriteArrayElement(object o)
		{
			if (o == null)
			{
				// Every element is a type byte plus an 8-byte payload, except strings, which have
				// a variable length. A null element writes nine zero bytes.
				FParsedArrayData.Write(new byte[9], 0, 9);
				return;
			}
			
			if (o is double)
			{
				FParsedArrayData.WriteByte((byte)1);
				FParsedArrayData.Write(BitConverter.GetBytes((double)o), 0, 8);
				return;
			}

			if (o is string)
			{
				FParsedArrayData.WriteByte((byte)2);
				TExcelString s = new TExcelString(TStrLenLength.is16bits, (string)o, null, false);
				byte[] Parsed = new byte[s.TotalSize()];
				s.CopyToPtr(Parsed, 0);
				FParsedArrayData.Write(Parsed, 0, Parsed.Length);
				return;
			}

			if (o is bool)
			{
				FParsedArrayData.WriteByte((byte)4);
				byte[] Parsed = new byte[8];
				if ((bool)o) Parsed[0] = 1;
				FParsedArrayData.Write(Parsed, 0, Parsed.Length);
				return;
			}
			
			if (o is TFlxFormulaErrorValue)
			{
				FParsedArrayData.WriteByte((byte)0x10);
				byte[] Parsed = new byte[8];
				Parsed[0] = (byte)(TFlxFormulaErrorValue)o;
				FParsedArrayData.Write(Parsed, 0, Parsed.Length);
				return;
			}

			// Element types other than null, double, string, bool and error values are rejected.
			throw XlsMessages.CreateException(XlsErr.ErrInvalidArrayElement, FlxConvert.ToString(o));
		}


		/// <summary>
		/// Parses an Array, that can be a number, a string or a boolean.
		/// </summary>
		/// <param name="ArrayData">A 2 dimensional object array.</param>
		protected override void AddParsedArray(object[,] ArrayData)
		{
			// The token in the main stream carries seven zero bytes; the element values go to the
			// separate array stream, which Parse appends after all tokens.
			Byte[] Args = new byte[7];
			AddParsed(GetRealPtg((byte)ptg.Array, TFmReturnType.Array), Args);

			// Sizes are stored minus one: column count in one byte, row count in two. Example: a
			// 2-row by 3-column array stores NCols 2 and NRows 1, and then writes its six elements
			// row by row.
			int NCols = ArrayData.GetLength(1) - 1;
			if (NCols < 0 || NCols > FlxConsts.Max_Columns)
				FlxMessages.ThrowException(FlxErr.ErrInvalidArrayColumnCount, NCols, FlxConsts.Max_Columns + 1);

			FParsedArrayData.WriteByte((byte)NCols);

			int NRows = ArrayData.GetLength(0) - 1;
			if (NRows < 0 || NRows > FlxConsts.Max_Rows)
				FlxMessages.ThrowException(FlxErr.ErrInvalidArrayRowCount, NRows, FlxConsts.Max_Rows + 1);

			FParsedArrayData.WriteByte((byte)(NRows & 0xff));
			FParsedArrayData.WriteByte((byte)((NRows >> 8) & 0xff));

			for (int i = 0; i < NRows + 1; i++)
			{
				for (int j = 0; j < NCols + 1; j++)
				{
					WriteArrayElement(ArrayData[i,j]);
				}
			}
		}

		protected override void AddParsedFormula(TCellFunctionData Func, byte ArgCount)
		{
			// Functions with a variable argument count use FuncVar, whose operand is the argument
			// count followed by the 2-byte function index; fixed-count functions use Func with
			// only the index.
			if (Func.MinArgCount != Func.MaxArgCount)
			{
				byte realptg = 0;
				realptg = GetRealPtg((byte)ptg.FuncVar, Func.ReturnType);

				byte[] Parsed = new byte[3];
				BitConverter.GetBytes((UInt16)Func.Index).CopyTo(Parsed, 1);
				Parsed[0] = ArgCount;
				AddParsed(realptg, Parsed);
			}
			else
			{
				byte realptg = 0;
				realptg = GetRealPtg((byte)ptg.Func, Func.ReturnType);
				AddParsed(realptg, BitConverter.GetBytes((UInt16)Func.Index));
			}
		}
		
		private void AddParsed(byte ptg, Byte[] args)
		{
			PopWhiteSpace();
			AddParsedNoPop(ptg, args);
		}

		private void AddParsedNoPop(byte aptg, Byte[] args)
		{
			// Every opcode except 21 and 25 becomes the new last-operand position, and the
			// position is recorded before the byte is written.
			if (aptg != 21 && aptg != 25)
				LastRefOp = FParsedData.Position;

			FParsedData.WriteByte(aptg);
			if (args != null) FParsedData.Write(args, 0, args.Length);
		}

		protected override TCellFunctionData FuncNameArray(string FuncName)
		{
			return TXlsFunction.GetData(FuncName);
		}

		private static byte GetRealPtg(byte PtgBase, TFmReturnType ReturnType)
		{
			// Base opcodes are the reference-class values. Array adds 0x40, and Value and any
			// other type add 0x20.
			switch (ReturnType)
			{
				case TFmReturnType.Array:
					return (byte) (PtgBase + 0x40);
				case TFmReturnType.Ref:
					return PtgBase;
				default:
					return (byte) (PtgBase + 0x20);
			}
		}

		#region Public Functions
		/// <summary>
		/// Parses the object into the format FlexCel can store on an xls file.
		/// </summary>
		public void Parse()
		{
			FParsedData = new MemoryStream();

			try
			{
				// LastRefOp is reset for each parse, so a conversion never refers to a token from
				// an earlier run.
				LastRefOp = -1;
				byte[] PtrToSpace;
				UInt16 ParsedDataLength = 0;

				byte[] tPtrToSpace = new byte[2]; PtrToSpace = tPtrToSpace;
				// Reserves two bytes for the token length, which is written once Go has finished.
				FParsedData.Write(PtrToSpace, 0, 2);

				FParsedArrayData = new System.IO.MemoryStream();
				try
				{
					Go();

					// The length counts only the tokens, not the array data appended after them,
					// and it is cast to 16 bits.
					ParsedDataLength = (UInt16)(FParsedData.Length - 2);
					FParsedData.Seek(0, SeekOrigin.End);
					FParsedArrayData.Position = 0;
					FParsedArrayData.WriteTo(FParsedData);
				}
				finally
				{
					FParsedArrayData.Close();
					FParsedArrayData = null;
				}

				FParsedData.Position = 0;
				// Goes back to the start to fill in the reserved length bytes with the real token
				// length.
				FParsedData.Write(BitConverter.GetBytes(ParsedDataLength), 0, 2);
				FParsedDataBytes = FParsedData.ToArray();
				try
				{
					// Turns the tokens back into text as a check; any exception here becomes a
					// reading-string error that names the original formula.
					TEvaluateRPN.AsString(FParsedDataBytes, 2, FCellList);
				} 
				catch(Exception)
				{
					FlxMessages.ThrowException(FlxErr.ErrReadingString, FormulaText);
				}
			}
			finally
			{
				FParsedData.Close();
				FParsedData = null;
			}
		}

		public int TotalSize()
		{
			return FParsedDataBytes.Length;
		}

		public void CopyToPtr(byte[] Result, int index)
		{
			FParsedDataBytes.CopyTo(Result, index);
		}

		public void CopyToPtr(byte[] Result, int destIndex, int srcIndex)
		{
			// Copies from srcIndex to the end of the stored bytes. For example, srcIndex 2 skips
			// the length prefix.
			Array.Copy(FParsedDataBytes, srcIndex, Result, destIndex, FParsedDataBytes.Length - srcIndex);
		}
		
		public void CopyToPtr(byte[] Result)
		{
			CopyToPtr(Result, 0);
		}

		/// <summary>
		/// Reads a 16-bit word from the stored bytes; GetWord(0) returns the token length that
		/// Parse wrote.
		/// </summary>
		public int GetWord(int Pos)
		{
			return BitOps.GetWord(FParsedDataBytes, Pos);
		}
		#endregion
	}

}
