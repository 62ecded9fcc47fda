/*
 * Turns a formula stored as a byte array of tokens in postfix order back into formula text.
 * AsString walks the tokens, and for each one CalcBaseToken folds the class bits before Evaluate
 * handles it. Evaluate pushes operand text on a TFormulaStack and pops operands again to build
 * operator and function text; the last entry left on the stack is the formula body. Two cursors
 * move in step: the token position moves over each token's inline bytes, while ArrayPos starts
 * just past the tokens and moves over extra data stored there, which must be read in token order.
 * Attribute tokens set the spacing strings on the stack that later pushes put in front of their
 * text.
 */
using System;

namespace FlexCel.XlsAdapter
{
	internal sealed class TEvaluateRPN
	{
		/// <summary>
		/// No instances; every member is static.
		/// </summary>
		private TEvaluateRPN() {}

		/// <summary>
		/// Passes fPos as -1, so the end of the tokens comes from the length word two bytes before
		/// atPos.
		/// </summary>
		internal static string AsString(byte[] RPN, int atPos, TCellList CellList)
		{
			return AsString(RPN, atPos, -1, CellList, 2);
		}

		internal static string AsString(byte[] RPN, int atPos, int fPos, TCellList CellList)
		{
			return AsString(RPN, atPos, fPos, CellList, 2);
		}

		/// <summary>
		/// Example: atPos 22, LenPos 2 and a word of 7 at offset 20 give fPos 29, so tokens fill
		/// bytes 22 to 28 and trailing data starts at 29.
		/// </summary>
		internal static string AsString(byte[] RPN, int atPos, int fPos, TCellList CellList, int LenPos)
		{
			string FormulaText;
			Int32 i;
			FlexCel.Core.TFormulaStack ParsedStack;

			FormulaText = fts(FlexCel.Core.TFormulaToken.fmStartFormula);

			i = atPos;
			// A caller-given fPos skips this, so the length word is only read when the end is
			// unknown.
			if (fPos < 0) fPos = atPos + BitOps.GetWord(RPN, atPos - LenPos);
			// Array constants and mem-area lists come after the last token, so their cursor starts
			// at fPos.
			Int32 ArrayPos = fPos;

			ParsedStack = new FlexCel.Core.TFormulaStack();
			// Evaluate moves i by ref past the token's operand bytes, and the loop's i++ then
			// steps onto the next token id.
			for (; i < fPos; i++)
				Evaluate(RPN[i], CalcBaseToken(RPN[i]), RPN, ref i, CellList, ParsedStack, ref FormulaText, ref ArrayPos);

			// Exp and Tbl clear FormulaText, so for them the start token appears only inside the
			// array brackets they push.
			return FormulaText + ParsedStack.Pop();
		}

		private static string fts(FlexCel.Core.TFormulaToken t)
		{
			return FlexCel.Core.TFormulaMessages.TokenString(t);
		}

		/// <summary>
		/// On entry tPos points at the token id byte; each case adds that token's operand size, and
		/// the caller's loop adds the last 1.
		/// </summary>
		private static void Evaluate(byte RealToken, byte BaseToken, byte[]RPN, ref int tPos, TCellList CellList, FlexCel.Core.TFormulaStack ParsedStack, ref string StartFormula, ref int ArrayPos)
		{
			string tmpRight, tmpLeft, tmpFunc;
			Int64 StrSize;
			int ArgsCount;
			int minnp, maxnp;
			System.Text.StringBuilder Parms;
			int i, k;
			bool IsAddIn;

			switch ((FlexCel.Core.ptg)BaseToken)
			{
				// The two words are passed to CellList.ArrayFormula, and the bytes it returns are
				// decoded recursively with tokens at offset 14 and their length word at 12.
				case FlexCel.Core.ptg.Exp:
					//This token represents an array or shared formula.
					ParsedStack.Push(fts(FlexCel.Core.TFormulaToken.fmOpenArray) + AsString(CellList.ArrayFormula(BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 3)), 14, CellList) + fts(FlexCel.Core.TFormulaToken.fmCloseArray));
					tPos += 4;
					StartFormula = string.Empty;
					break;
				// Same shape as Exp, but the two words select a table record whose references
				// GetTableText formats.
				case FlexCel.Core.ptg.Tbl:
					//tbl
					ParsedStack.Push(fts(FlexCel.Core.TFormulaToken.fmOpenArray) + fts(FlexCel.Core.TFormulaToken.fmStartFormula) + fts(FlexCel.Core.TFormulaToken.fmTableText) + fts(FlexCel.Core.TFormulaToken.fmOpenParen) + GetTableText(CellList.TableFormula(BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 3))) + fts(FlexCel.Core.TFormulaToken.fmCloseParen) + fts(FlexCel.Core.TFormulaToken.fmCloseArray));
					tPos += 4;
					StartFormula = string.Empty;
					break;
				// Binary operators pop the right operand first because it was pushed last; any
				// pending spacing goes before the operator symbol.
				case FlexCel.Core.ptg.Add:
					//Add
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmPlus) + tmpRight);
					break;
				case FlexCel.Core.ptg.Sub:
					//Sub
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmMinus) + tmpRight);
					break;
				case FlexCel.Core.ptg.Mul:
					//Mul
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmMul) + tmpRight);
					break;
				case FlexCel.Core.ptg.Div:
					//Div
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmDiv) + tmpRight);
					break;
				case FlexCel.Core.ptg.Power:
					//Power
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmPower) + tmpRight);
					break;
				case FlexCel.Core.ptg.Concat:
					//Concat
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmAnd) + tmpRight);
					break;
				case FlexCel.Core.ptg.LT:
					//LT
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmLT) + tmpRight);
					break;
				case FlexCel.Core.ptg.LE:
					//LE
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmLE) + tmpRight);
					break;
				case FlexCel.Core.ptg.EQ:
					//EQ
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmEQ) + tmpRight);
					break;
				case FlexCel.Core.ptg.GE:
					//GE
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmGE) + tmpRight);
					break;
				case FlexCel.Core.ptg.GT:
					//GT
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmGT) + tmpRight);
					break;
				case FlexCel.Core.ptg.NE:
					//NE
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmNE) + tmpRight);
					break;
				case FlexCel.Core.ptg.Isect:
					//Isect
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmIntersect) + tmpRight);
					break;
				case FlexCel.Core.ptg.Union:
					//Union
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmUnion) + tmpRight);
					break;
				case FlexCel.Core.ptg.Range:
					//Range
					tmpRight = ParsedStack.Pop();
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(tmpLeft + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmRangeSep) + tmpRight);
					break;
				// Unary operators pop one operand and put spacing and the sign in front of it.
				case FlexCel.Core.ptg.Uplus:
					//Uplus
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmPlus) + tmpLeft);
					break;
				case FlexCel.Core.ptg.Uminus:
					//Uminus
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmMinus) + tmpLeft);
					break;
				// Percent is postfix, so its symbol follows the operand.
				case FlexCel.Core.ptg.Percent:
					//Percent
					tmpRight = ParsedStack.Pop();
					ParsedStack.Push(tmpRight + ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmPercent));
					break;
				// Pre-spacing goes before the open parenthesis and post-spacing before the close
				// one.
				case FlexCel.Core.ptg.Paren:
					//Paren
					tmpLeft = ParsedStack.Pop();
					ParsedStack.Push(ParsedStack.FmPreSpaces + fts(FlexCel.Core.TFormulaToken.fmOpenParen) + tmpLeft + ParsedStack.FmPostSpaces + fts(FlexCel.Core.TFormulaToken.fmCloseParen));
					break;
				// Pushes only the spacing, so an omitted argument shows up as empty text between
				// separators.
				case FlexCel.Core.ptg.MissArg:
					//MissArg
					ParsedStack.Push(ParsedStack.FmSpaces);
					break;
				case FlexCel.Core.ptg.Str:
					//Str
					StrSize = 0;
					// GetString reads the inline string starting after the token id and returns
					// its byte length in StrSize, which is then skipped.
					ParsedStack.Push(ParsedStack.FmSpaces + fts(FlexCel.Core.TFormulaToken.fmStr) + GetString(false, RPN, tPos + 1, ref StrSize) + fts(FlexCel.Core.TFormulaToken.fmStr));
					tPos += (int)StrSize;
					break;
				case FlexCel.Core.ptg.Attr:
					//Attr
					ArgsCount = 0;
					// ProcessAttr reports the attribute's byte length through ArgsCount; it may
					// also change the stack or the spacing strings.
					ProcessAttr(RPN, tPos + 1, ref ArgsCount, ParsedStack);
					tPos += ArgsCount;
					break;
				case FlexCel.Core.ptg.Err:
					//Err
					ParsedStack.Push(ParsedStack.FmSpaces + GetErrorText(RPN[tPos + 1]));
					tPos += 1;
					break;
				case FlexCel.Core.ptg.Bool:
					//Bool
					ParsedStack.Push(ParsedStack.FmSpaces + GetBoolText(RPN[tPos + 1]));
					tPos += 1;
					break;
				case FlexCel.Core.ptg.Int:
					//Int
					ParsedStack.Push(ParsedStack.FmSpaces + BitOps.GetWord(RPN, tPos + 1).ToString());
					tPos += 2;
					break;
				case FlexCel.Core.ptg.Num:
					//Num
					ParsedStack.Push(ParsedStack.FmSpaces + FlexCel.Core.TFormulaMessages.FloatToString(GetDouble(RPN, tPos + 1)));
					tPos += 8;
					break;
				// Only 7 placeholder bytes sit in the token; the values are read from the trailing
				// data at ArrayPos.
				case FlexCel.Core.ptg.Array:
					//Array
					ParsedStack.Push(ParsedStack.FmSpaces + GetArrayText(RPN, tPos + 1, ref ArrayPos));
					tPos += 7;
					break;
				// Fixed-argument function: the count is minnp from the function table, and a count
				// of zero yields empty parentheses.
				case FlexCel.Core.ptg.Func:
					//Func
					minnp = 0;
					maxnp = 0;
					Parms = new System.Text.StringBuilder();
					tmpFunc = ParsedStack.FmSpaces + GetFuncName(RPN, tPos + 1, ref minnp, ref maxnp);
					// Arguments come off the stack last-first, so each later pop is inserted at
					// the front: with a, b, c on the stack and minnp 3, Parms grows "c", "b,c",
					// "a,b,c" (with the separator token as the comma).
					if (minnp > 0) Parms.Append(ParsedStack.Pop());

					for(i=2; i <= minnp; i++)
					{
						tmpLeft = ParsedStack.Pop();
						Parms.Insert(0, tmpLeft + fts(FlexCel.Core.TFormulaToken.fmFunctionSep));
					}

					ParsedStack.Push(tmpFunc + fts(FlexCel.Core.TFormulaToken.fmOpenParen) + ParsedStack.FmPreSpaces + Parms + ParsedStack.FmPostSpaces + fts(FlexCel.Core.TFormulaToken.fmCloseParen));
					tPos += 2;
					break;
				// Variable-argument function: the count comes from the token itself rather than
				// from the table.
				case FlexCel.Core.ptg.FuncVar:
					//FuncVar
					k = 0;
					Parms = new System.Text.StringBuilder();
					tmpFunc = ParsedStack.FmSpaces + GetFuncNameVar(RPN, tPos + 1, ref k, out IsAddIn);

					if (k > 0) Parms.Append(ParsedStack.Pop());

					for(i=2; i <= k; i++)
					{
						tmpLeft = ParsedStack.Pop();
						Parms.Insert(0, tmpLeft + fts(FlexCel.Core.TFormulaToken.fmFunctionSep));
					}

					// For an add-in the name sits on the stack below the arguments, so it is
					// popped after them and written after the spacing in place of a built-in name.
					if (IsAddIn) tmpFunc += ParsedStack.Pop();
					ParsedStack.Push(tmpFunc + fts(FlexCel.Core.TFormulaToken.fmOpenParen) + ParsedStack.FmPreSpaces + Parms + ParsedStack.FmPostSpaces + fts(FlexCel.Core.TFormulaToken.fmCloseParen));
					tPos += 3;
					break;
				case FlexCel.Core.ptg.Name:
					//Name
					ParsedStack.Push(ParsedStack.FmSpaces + GetName(RPN, -1, tPos + 1, CellList));
					tPos += 4;
					break;
				case FlexCel.Core.ptg.Ref:
					//Ref
					ParsedStack.Push(ParsedStack.FmSpaces + GetRef(RPN, tPos + 1));
					tPos += 4;
					break;
				case FlexCel.Core.ptg.Area:
					//Area
					ParsedStack.Push(ParsedStack.FmSpaces + GetArea(RPN, tPos + 1));
					tPos += 8;
					break;
				case FlexCel.Core.ptg.MemArea:
					//MemArea
					ReadMemArea(RPN, tPos +1, ref ArrayPos);
					tPos += 6;
					break;
				case FlexCel.Core.ptg.MemErr:
					//MemErr: it keeps no data after the formula; its length is the size of the tokens that follow it.
					tPos += 6;
					break;
				case FlexCel.Core.ptg.MemFunc:
					//MemFunc
					tPos += 2;
					break;
				case FlexCel.Core.ptg.RefErr:
					//RefErr
					ParsedStack.Push(ParsedStack.FmSpaces + FlexCel.Core.TFormulaMessages.ErrString(FlexCel.Core.TFlxFormulaErrorValue.ErrRef));
					tPos += 4;
					break;
				case FlexCel.Core.ptg.AreaErr:
					//AreaErr
					ParsedStack.Push(ParsedStack.FmSpaces + FlexCel.Core.TFormulaMessages.ErrString(FlexCel.Core.TFlxFormulaErrorValue.ErrRef));
					tPos += 8;
					break;
				case FlexCel.Core.ptg.RefN:
					//RefN
					ParsedStack.Push(ParsedStack.FmSpaces + GetRef(RPN, tPos + 1)); //not relative!
					tPos += 4;
					break;
				case FlexCel.Core.ptg.AreaN:
					//AreaN
					ParsedStack.Push(ParsedStack.FmSpaces + GetArea(RPN, tPos + 1));//not relative!
					tPos += 8;
					break;
				case FlexCel.Core.ptg.MemAreaN:
					//MemAreaN
					ReadMemArea(RPN, tPos +1, ref ArrayPos);
					tPos += 6;
					break;
				case FlexCel.Core.ptg.NameX:
					//NameX
					ParsedStack.Push(ParsedStack.FmSpaces + GetNameX(RPN, tPos + 1, CellList));
					tPos += 6;
					break;
				case FlexCel.Core.ptg.Ref3d:
					//Ref3d
					ParsedStack.Push(ParsedStack.FmSpaces + GetRef3D(RPN, tPos + 1, CellList));	
					tPos += 6;
					break;
				case FlexCel.Core.ptg.Area3d:
					//Area3d
					ParsedStack.Push(ParsedStack.FmSpaces + GetArea3D(RPN, tPos + 1, CellList));	
					tPos += 10;
					break;
				case FlexCel.Core.ptg.RefErr3d:
					//RefErr3d
					ParsedStack.Push(ParsedStack.FmSpaces + FlexCel.Core.TFormulaMessages.ErrString(FlexCel.Core.TFlxFormulaErrorValue.ErrRef));	
					tPos += 6;
					break;
				case FlexCel.Core.ptg.AreaErr3d:
					//AreaErr3d
					ParsedStack.Push(ParsedStack.FmSpaces + FlexCel.Core.TFormulaMessages.ErrString(FlexCel.Core.TFlxFormulaErrorValue.ErrRef));	
					tPos += 10;
					break;
				case FlexCel.Core.ptg.Sheet:
				case FlexCel.Core.ptg.EndSheet:
					//Sheet
					//EndSheet
					//According to spect this tokens shouldn't appear in a parsed formula
					break;
				case FlexCel.Core.ptg.MemNoMem:
					//MemNoMem
					break;
				case FlexCel.Core.ptg.MemNoMemN:
					//MemNoMemN
					break;
				// Any id outside the cases is reported with the raw token byte, not the folded
				// one.
				default:
					XlsMessages.ThrowException(XlsErr.ErrBadToken, RealToken);
					break;
			}
		}

		/// <summary>
		/// Example: 0x44 gives (0x44 | 0x20) &amp; 0x3F = 0x24, the same result as 0x24 itself,
		/// while 0x03 stays 0x03.
		/// </summary>
		internal static byte CalcBaseToken(byte RealToken)
		{
			//The token ids value/reference/array are implemented as classes to save space on the biff8 file.
			//So the base token may be 32..63
			//But depending on the type of operands, the same class must be stored with an additional attribute:

			//REF (reference token class)	
			//0x20	VALUE (value token class)	
			//0x40	ARRAY (array token classes)
			//Parse here only the base token
			if ((RealToken & 0x40) == 0x40)
				return (byte)((RealToken | 0x20) & 0x3F);
			else
				return (byte)(RealToken & 0x3F);
		}

		/// <summary>
		/// Length16Bit is false for inline Str tokens and true for cached array strings; doubling
		/// each quote lets the text sit between string delimiters.
		/// </summary>
		private static string GetString(bool Length16Bit, byte[] RPN, int tPos, ref Int64 sl)
		{
			string Result = null;
			StrOps.GetSimpleString(Length16Bit, RPN, tPos, false, 0L, ref Result, ref sl);
			return Result.Replace("\"", "\"\"");
		}

		private static string GetErrorText(byte err)
		{
			return FlexCel.Core.TFormulaMessages.ErrString((FlexCel.Core.TFlxFormulaErrorValue)err);
		}

		private static string GetBoolText(byte b)
		{
			return b == 0? fts(FlexCel.Core.TFormulaToken.fmFalse): fts(FlexCel.Core.TFormulaToken.fmTrue);
		}

		private static double GetDouble(byte[] RPN, int tPos)
		{
			return BitConverter.ToDouble(RPN, tPos);
		}

		/// <summary>
		/// Each cached value starts with a type byte: 1 is an 8-byte double, 2 a string with a
		/// 16-bit length, and 4 and 16 take an 8-byte slot whose first byte holds the bool or error
		/// code.
		/// </summary>
		private static string ReadCachedValueTxt(byte[] RPN, ref int ArrayPos)
		{
			byte eType = RPN[ArrayPos];
			ArrayPos += 1;
			switch (eType)
			{
				case 1:
					ArrayPos += 8;
					return FlexCel.Core.TFormulaMessages.FloatToString(GetDouble(RPN, ArrayPos - 8));
				case 2:
					Int64 StrSize = 0;
					string Result = fts(FlexCel.Core.TFormulaToken.fmStr) + GetString(true, RPN, ArrayPos, ref StrSize) + fts(FlexCel.Core.TFormulaToken.fmStr);
					ArrayPos += (int)StrSize;
					return Result;
				case 4:
					ArrayPos += 8;
					return GetBoolText(RPN[ArrayPos - 8]);
				case 16:
					ArrayPos += 8;
					return GetErrorText(RPN[ArrayPos - 8]);
			}		
			// Any other type byte is reported as a bad token.
			XlsMessages.ThrowException(XlsErr.ErrBadToken, eType);
			return string.Empty;
		}

		/// <summary>
		/// The column count is a byte and the row count a word, both stored minus one, and the
		/// values follow in row order.
		/// </summary>
		private static string GetArrayText(byte[] RPN, int tPos, ref int ArrayPos)
		{
			int Cols = RPN[ArrayPos] + 1;
			int Rows = BitOps.GetWord(RPN, ArrayPos + 1) + 1;
			ArrayPos += 3;

			System.Text.StringBuilder Result = new System.Text.StringBuilder(fts(FlexCel.Core.TFormulaToken.fmOpenArray));
			string FirstSep = fts(FlexCel.Core.TFormulaToken.fmArrayColSep);
			string SecondSep = fts(FlexCel.Core.TFormulaToken.fmArrayRowSep);

			// For a 2x2 array the separators go "", column, row, column: after the first column
			// CurrSep becomes the column separator, and after each row it becomes the row
			// separator for the next row's first value.
			string CurrSep = string.Empty;
			for (int r = 1; r <= Rows; r++)
			{
				for (int c = 1; c <= Cols; c++)
				{
					Result.Append(CurrSep + ReadCachedValueTxt(RPN, ref ArrayPos));
					if (c == 1)
						CurrSep = FirstSep;
				}
				CurrSep = SecondSep;
			}
			Result.Append(fts(FlexCel.Core.TFormulaToken.fmCloseArray));
			return Result.ToString();
		}

		/// <summary>
		/// Col carries flags above its low byte: clear 0x4000 puts the absolute marker before the
		/// column, and clear 0x8000 puts it before the row. Example: raw word 0xC002 gives Col
		/// 0xC003, both bits set, so no markers, and column (0xC002 &amp; 0xFF) + 1 = 3.
		/// </summary>
		private static string Get1Ref(int Row, int Col)
		{
			string Result = "";
			if ((Col	& 0x4000) == 0) Result = fts(FlexCel.Core.TFormulaToken.fmAbsoluteRef);

            Result += FlexCel.Core.FlxConsts.EncodeColumn((Col - 1 & 0xFF) + 1);
			
			if ((Col	& 0x8000) == 0) Result += fts(FlexCel.Core.TFormulaToken.fmAbsoluteRef);
			return Result + Row;
		}

		/// <summary>
		/// Row word then column word, both stored zero-based and turned one-based here.
		/// </summary>
		private static string GetRef(byte[] RPN, int tPos)
		{
			int Row = BitOps.GetWord(RPN, tPos) + 1;
			int Col = BitOps.GetWord(RPN, tPos + 2) + 1;

			return Get1Ref(Row, Col);
		}

		/// <summary>
		/// Abs1 and Abs2 come from the clear 0x8000 bit of each column word.
		/// </summary>
		private static string GetRowRange(int Row1, int Row2, bool Abs1, bool Abs2)
		{
			string Result = "";
			if (Abs1) 
				Result = fts(FlexCel.Core.TFormulaToken.fmAbsoluteRef);

			Result += Row1 + fts(FlexCel.Core.TFormulaToken.fmRangeSep);
			
			if (Abs2) 
				Result += fts(FlexCel.Core.TFormulaToken.fmAbsoluteRef);
			
			return Result + Row2;
		}

		private static string GetColRange(int Col1, int Col2)
		{
			string Result = "";
			if ((Col1 & 0x4000) == 0) 
				Result = fts(FlexCel.Core.TFormulaToken.fmAbsoluteRef);

            Result += FlexCel.Core.FlxConsts.EncodeColumn(((Col1 - 1) & 0xFF) + 1) + fts(FlexCel.Core.TFormulaToken.fmRangeSep);
			
			if ((Col2 & 0x4000) == 0) 
				Result += fts(FlexCel.Core.TFormulaToken.fmAbsoluteRef);
			
			return Result + FlexCel.Core.FlxConsts.EncodeColumn(((Col2 - 1) & 0xFF) + 1);
		}

		/// <summary>
		/// The whole-row test runs first, so an area spanning every row and every column comes out
		/// as a row range.
		/// </summary>
		private static string GetArea(byte[] RPN, int tPos)
		{
			int Row1 = BitOps.GetWord(RPN, tPos) + 1;
			int Row2 = BitOps.GetWord(RPN, tPos + 2) + 1;
			int Col1 = BitOps.GetWord(RPN, tPos + 4) + 1;
			int Col2 = BitOps.GetWord(RPN, tPos + 6) + 1;

			// The first column being 1 and the last being Max_Columns + 1, after masking off the
			// flags, means whole rows.
			if ((Col1 & 0x3FF) == 1 && (Col2 & 0x3FF) == FlexCel.Core.FlxConsts.Max_Columns + 1) 
				return GetRowRange(Row1, Row2, (Col1 & 0x8000) == 0, (Col2 & 0x8000) == 0);
			
			// Rows 1 through Max_Rows + 1 means whole columns.
			if (Row1 == 1 && Row2 == FlexCel.Core.FlxConsts.Max_Rows + 1) 
				return GetColRange(Col1, Col2);

			return Get1Ref(Row1, Col1) + fts(FlexCel.Core.TFormulaToken.fmRangeSep) + Get1Ref(Row2, Col2);
		}

		/// <summary>
		/// The stored name index is one-based, and CellList.GetName takes it zero-based.
		/// </summary>
		private static string GetName(byte[] RPN, int ExternSheet, int tPos, TCellList CellList)
		{
			Int32 Name = BitOps.GetWord(RPN, tPos);
			return CellList.GetName(ExternSheet, Name - 1);
		}

		/// <summary>
		/// The sheet prefix comes from the extern sheet word and the name index, and GetName then
		/// reads the same index word at tPos + 2.
		/// </summary>
		private static string GetNameX(byte[] RPN, int tPos, TCellList CellList)
		{
			Int32 ExternSheet = BitOps.GetWord(RPN, tPos);
			Int32 NameInd = BitOps.GetWord(RPN, tPos + 2) - 1;
			return CellList.GetSheetNameFromNameIndex(ExternSheet, NameInd) + GetName(RPN, ExternSheet, tPos + 2, CellList);
		}

		/// <summary>
		/// A count word is followed by 8 bytes per rectangle, so cb 3 moves ArrayPos by 26; tPos is
		/// not read.
		/// </summary>
		private static void ReadMemArea(byte[] RPN, int tPos, ref int ArrayPos)
		{
			int cb = BitOps.GetWord(RPN, ArrayPos);
			ArrayPos += 2 + 8 * cb;
		}

		/// <summary>
		/// Layout: extern sheet word, row word, column word, with the sheet text put before the
		/// cell.
		/// </summary>
		private static string GetRef3D(byte[] RPN, int tPos, TCellList CellList)
		{
			int ExternSheet = BitOps.GetWord(RPN, tPos);
			int Row = BitOps.GetWord(RPN, tPos + 2) + 1;
			int Col = BitOps.GetWord(RPN, tPos + 4) + 1;
			return CellList.GetSheetName(ExternSheet) + Get1Ref(Row, Col);
		}

		/// <summary>
		/// Same logic as GetArea, with the sheet text from the leading extern sheet word put before
		/// each form.
		/// </summary>
		private static string GetArea3D(byte[] RPN, int tPos, TCellList CellList)
		{
			int ExternSheet = BitOps.GetWord(RPN, tPos);
			int Row1 = BitOps.GetWord(RPN, tPos + 2) + 1;
			int Row2 = BitOps.GetWord(RPN, tPos + 4) + 1;
			int Col1 = BitOps.GetWord(RPN, tPos + 6) + 1;
			int Col2 = BitOps.GetWord(RPN, tPos + 8) + 1;


			if ((Col1 & 0x3FF) == 1 && (Col2 & 0x3FF) == FlexCel.Core.FlxConsts.Max_Columns + 1) 
				return CellList.GetSheetName(ExternSheet) + GetRowRange(Row1, Row2, (Col1 & 0x8000) == 0, (Col2 & 0x8000) == 0);
			
			if (Row1 == 1 && Row2 == FlexCel.Core.FlxConsts.Max_Rows + 1) 
				return CellList.GetSheetName(ExternSheet) + GetColRange(Col1, Col2);

			return CellList.GetSheetName(ExternSheet) + Get1Ref(Row1, Col1) + fts(FlexCel.Core.TFormulaToken.fmRangeSep) + Get1Ref(Row2, Col2);
		}

		/// <summary>
		/// The function index word selects table data that supplies both the name and the argument
		/// counts.
		/// </summary>
		private static string GetFuncName(byte[] RPN, int tPos, ref int minnp, ref int maxnp)
		{
			Int32 ifunc = BitOps.GetWord(RPN, tPos);
			FlexCel.Core.TCellFunctionData fund = FlexCel.Core.TXlsFunction.GetData(ifunc);

			minnp = fund.MinArgCount;
			maxnp = fund.MaxArgCount;
			return fund.Name;
		}

		/// <summary>
		/// The byte at tPos holds the argument count in its low 7 bits and the index word follows;
		/// index 0xFF marks an add-in. Example: count byte 0x83 gives 3, or 2 for an add-in.
		/// </summary>
		private static string GetFuncNameVar(byte[] RPN, int tPos, ref int np, out bool IsAddIn)
		{
			int ifunc = BitOps.GetWord(RPN, tPos + 1);
			IsAddIn = (ifunc == 0xFF);

			np = RPN[tPos] & 0x7F;
			if (IsAddIn)
			{
				np--; //The add-in name in included in the number of arguments.
				return string.Empty;
			}

			return FlexCel.Core.TXlsFunction.GetData(ifunc).Name;
		}

		/// <summary>
		/// RPN here is the table record, not a formula: a reference is read at offset 8, and a
		/// second one at 12 only when bit 0x08 of byte 6 is set.
		/// </summary>
		private static string GetTableText(byte[] RPN)
		{
			string Result = GetRef(RPN, 8) + fts(FlexCel.Core.TFormulaToken.fmUnion);
			if ((RPN[6] & 0x08) == 0x08)
				return Result + GetRef(RPN, 12);
			else
				return Result;
		}

		/// <summary>
		/// The base length is 3: the flag byte plus a 2-byte data field.
		/// </summary>
		private static void ProcessAttr(byte[] RPN, int tPos, ref int AttrLen, FlexCel.Core.TFormulaStack ParsedStack)
		{
			AttrLen = 3;
			// The jump-table form follows with (word + 1) offsets of 2 bytes each; a word of 2
			// gives 3 + 6 = 9.
			if ((RPN[tPos] & 0x04) == 0x04)
			{
				AttrLen += (BitOps.GetWord(RPN, tPos + 1) + 1) * 2;
				return;
			}
			// This form wraps the top operand in the function at table index 4 plus parentheses
			// instead of pushing new text.
			if ((RPN[tPos] & 0x10) == 0x10)
			{
				string tmpLeft =  ParsedStack.Pop();
				ParsedStack.Push(ParsedStack.FmSpaces + FlexCel.Core.TXlsFunction.GetData(4).Name + fts(FlexCel.Core.TFormulaToken.fmOpenParen) + tmpLeft + fts(FlexCel.Core.TFormulaToken.fmCloseParen));
				return;
			}
			// Spacing form: the byte after the flags picks which spacing string to set and the
			// next byte gives its repeat count; other attribute kinds here only skip 3 bytes.
			if ((RPN[tPos] & 0x40) == 0x40)
			{
				switch ((FlexCel.Core.FormulaAttr)RPN[tPos + 1]) 
				{
					case FlexCel.Core.FormulaAttr.bitFSpace: 
						// Plain spaces go before the next operand or operator; the Enter variants
						// use carriage returns instead.
						ParsedStack.FmSpaces = new string(' ', RPN[tPos + 2]);
						break;
					case FlexCel.Core.FormulaAttr.bitFEnter: 
						ParsedStack.FmSpaces = new string('\r', RPN[tPos + 2]);
						break;
					case FlexCel.Core.FormulaAttr.bitFPreSpace: 
						// Pre-spacing is used just before the open parenthesis of Paren and
						// function text.
						ParsedStack.FmPreSpaces = new string(' ', RPN[tPos + 2]);
						break;
					case FlexCel.Core.FormulaAttr.bitFPreEnter: 
						ParsedStack.FmPreSpaces = new string('\r', RPN[tPos + 2]);
						break;
					case FlexCel.Core.FormulaAttr.bitFPostSpace: 
						// Post-spacing is used just before the close parenthesis.
						ParsedStack.FmPostSpaces = new string(' ', RPN[tPos + 2]);
						break;
					case FlexCel.Core.FormulaAttr.bitFPostEnter: 
						ParsedStack.FmPostSpaces = new string('\r', RPN[tPos + 2]);
						break;
				}
			}
		}
	}
}
