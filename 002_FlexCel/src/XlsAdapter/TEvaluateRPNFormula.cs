using System;
#if (MONOTOUCH)
using Foundation;
using UIKit;
#endif
#if (XAMARINMAC)
using Foundation;
using AppKit;
#endif


using FlexCel.Core;
using FlexCel.Render;

using System.Runtime.Serialization.Formatters;

namespace FlexCel.XlsAdapter
{
	#region other classes
	internal class TEvaluateRPNFormula  
	{
		const int ColMask = 0xFF;

		public TEvaluateRPNFormula()
			: base()
		{
		}

		public TParsedTokenList ParseRPN(ExcelFile Xls, byte[] Data, int atPos, int fmlaLen, TFormulaRecord Fmla)
		{
			TParsedTokenListBuilder TokenBuilder = new TParsedTokenListBuilder();
			DoRPN(TokenBuilder, Xls, Data, atPos, atPos + fmlaLen, Fmla);

			return TokenBuilder.ToParsedTokenList();
		}

		protected static void Push(TParsedTokenListBuilder TokenBuilder, TBaseParsedToken obj)
		{
			TokenBuilder.Add(obj);
		}

		protected static void AddParsed(TParsedTokenListBuilder TokenBuilder, double d)
		{
			AddParsedData(TokenBuilder, d);
		}

		protected static void AddParsed(TParsedTokenListBuilder TokenBuilder, string s)
		{
			AddParsedData(TokenBuilder, s);
		}

		protected static void AddParsed(TParsedTokenListBuilder TokenBuilder, bool b)
		{
			AddParsedData(TokenBuilder, b);
		}

		protected static void AddParsed(TParsedTokenListBuilder TokenBuilder, TFlxFormulaErrorValue err)
		{
			AddParsedData(TokenBuilder, err);
		}

		protected static void AddParsedData(TParsedTokenListBuilder TokenBuilder, Object Data)
		{
			Push(TokenBuilder, new TDataToken(Data));
		}

		protected static void AddParsedRef(TParsedTokenListBuilder TokenBuilder, int Rw1, int grBit1)
		{
			TRefToken Ref = new TRefToken(Rw1, grBit1 & ColMask, ((grBit1 & 0x8000) == 0), ((grBit1 & 0x4000) == 0));
			Push(TokenBuilder, Ref);
		}

		protected static void AddParsedArea(TParsedTokenListBuilder TokenBuilder, int Rw1, int Rw2, int grBit1, int grBit2)
		{
			TAreaToken Ref = new TAreaToken(Rw1, grBit1 & ColMask, ((grBit1 & 0x8000) == 0), ((grBit1 & 0x4000) == 0), Rw2, grBit2 & ColMask, ((grBit2 & 0x8000) == 0), ((grBit2 & 0x4000) == 0));
			Push(TokenBuilder, Ref);
		}

		protected static void AddParsedExternalName(TParsedTokenListBuilder TokenBuilder, ExcelFile ExternalXls, String ExternalBook, String ExternalName, int SheetIndexInOtherFile)
		{
			TExternalNameToken Ref = new TExternalNameToken(ExternalXls, ExternalBook, ExternalName, SheetIndexInOtherFile);
			Push(TokenBuilder, Ref);
		}

		protected static void AddParsedSep(TParsedTokenListBuilder TokenBuilder, byte b)
		{
			switch ((ptg)b)
			{
				case ptg.Isect:
					Push(TokenBuilder, TISectToken.Instance);
					break;

				case ptg.Union:
					Push(TokenBuilder, TUnionToken.Instance);
					break;

				case ptg.Range:
					Push(TokenBuilder, TRangeToken.Instance);
					break;

				default:
					Push(TokenBuilder, new TUnsupportedToken(2));
					break;
			}
		}

		protected static void AddParsedOp(TParsedTokenListBuilder TokenBuilder, TOperator op)
		{
			Push(TokenBuilder, TParsedTokenListBuilder.GetParsedOp(op));
		}

		protected static void AddParsedFormula(ExcelFile Xls, TParsedTokenListBuilder TokenBuilder, TCellFunctionData Func, byte ArgCount)
		{
			TBaseParsedToken Result = TParsedTokenListBuilder.GetParsedFormula(Func, ArgCount);
			if (Result is TUnsupportedToken && Xls.FUnsupportedFormulaList != null) Xls.FUnsupportedFormulaList.Add(new TUnsupportedFormula(TUnsupportedFormulaErrorType.MissingFunction, Xls.UnsupportedFormulaCellAddress(), Func.Name, Xls.ActiveFileName));
			Push(TokenBuilder, Result);
		}

		private Boolean DoRPN(TParsedTokenListBuilder TokenBuilder, ExcelFile Xls, byte[] RPN, int atPos, int afPos, TFormulaRecord Fmla)
		{
			int tPos = atPos;
			int fPos = afPos;
			int ArrayPos = fPos;
			while (tPos < fPos)
			{
				byte b = RPN[tPos];
				byte BaseToken = TEvaluateRPN.CalcBaseToken(b);
				TUnsupportedFormulaErrorType ErrType = TUnsupportedFormulaErrorType.FormulaTooComplex;
				string ErrName = null;
				if (!Evaluate(TokenBuilder, Xls, BaseToken, RPN, ref tPos, ref ArrayPos, ref ErrType, ref ErrName, Fmla))
				{
					TokenBuilder.Clear();
					AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrNA);
					if (Xls.FUnsupportedFormulaList != null) Xls.FUnsupportedFormulaList.Add(new TUnsupportedFormula(ErrType, Xls.UnsupportedFormulaCellAddress(), ErrName, Xls.ActiveFileName));
					return false;
				}
				tPos++;
			}
			return true;
		}

		private Boolean Evaluate(TParsedTokenListBuilder TokenBuilder, ExcelFile Xls, byte BaseToken, byte[] RPN, ref int tPos, ref int ArrayPos, ref TUnsupportedFormulaErrorType ErrType, ref string ErrName, TFormulaRecord Fmla)
		{
			try
			{
				switch ((ptg)BaseToken)
				{
					case ptg.Exp:
					case ptg.Tbl:
						return false;

					case ptg.Add:
					case ptg.Sub:
					case ptg.Mul:
					case ptg.Div:
					case ptg.Power:
					case ptg.Concat:
					case ptg.LT:
					case ptg.LE:
					case ptg.EQ:
					case ptg.GE:
					case ptg.GT:
					case ptg.NE:
					case ptg.Uplus:
					case ptg.Uminus:
					case ptg.Percent:
						AddParsedOp(TokenBuilder, (TOperator)BaseToken);
						break;

					case ptg.MissArg:
						AddParsedData(TokenBuilder, TMissingArg.Instance);
						break;


					case ptg.Isect:
					case ptg.Union:
					case ptg.Range:
						AddParsedSep(TokenBuilder, BaseToken);
						break;

					case ptg.Paren:
						break;

					case ptg.Str:
						long pLen = 0;
						String s = null;
						StrOps.GetSimpleString(false, RPN, tPos + 1, false, 0, ref s, ref pLen);
						AddParsed(TokenBuilder, s);
						tPos += (int)pLen;
						break;

					case ptg.Attr:
						int AttrLen = 0;
						if (!ProcessAttr(Xls, TokenBuilder, RPN, tPos + 1, ref AttrLen)) return false;
						tPos += AttrLen;
						break;

					case ptg.Sheet:
					case ptg.EndSheet:
						return false;

					case ptg.Err:
						AddParsed(TokenBuilder, GetError(RPN[tPos + 1]));
						tPos += 1;
						break;

					case ptg.Bool:
						AddParsed(TokenBuilder, (RPN[tPos + 1] == 1));
						tPos += 1;
						break;

					case ptg.Int:
						AddParsed(TokenBuilder, (double)BitOps.GetWord(RPN, tPos + 1));
						tPos += 2;
						break;

					case ptg.Num:
						AddParsed(TokenBuilder, BitConverter.ToDouble(RPN, tPos + 1));
						tPos += 8;
						break;

					case ptg.Array:
						Push(TokenBuilder, GetArrayDataToken(RPN, ref ArrayPos));
						tPos += 7;
						break;

					case ptg.Func:			// 2 byte
						bool FuncFound;
						int iFunc = BitOps.GetWord(RPN, tPos + 1);
						TCellFunctionData Func = TXlsFunction.GetData(iFunc, out FuncFound);
						if (!FuncFound) return false;

						AddParsedFormula(Xls, TokenBuilder, Func, (byte)Func.MinArgCount);
						tPos += 2;
						break;

					case ptg.FuncVar:			// 3 byte
						bool FuncVarFound;

						int iFuncVar = BitOps.GetWord(RPN, tPos + 2);
						TCellFunctionData FuncVar = TXlsFunction.GetData(iFuncVar, out FuncVarFound);
						if (!FuncVarFound) return false;

						if (FuncVar.Index == 344 && Fmla != null) Fmla.HasSubtotal = true;	// = SUBTOTAL
						int ArgCount = RPN[tPos + 1] & 0x7F;	// first bit must be ignored
						AddParsedFormula(Xls, TokenBuilder, FuncVar, (byte)ArgCount);
						tPos += 3;
						break;

					case ptg.Name:		// Defined name
						String DefName;
						bool DefNameIsFunction;
						int iMinR, iMaxR;

						byte[] NameData = Xls.GetNamedRangeData(BitOps.GetWord(RPN, tPos + 1), out iMinR, out iMaxR, out DefName, out DefNameIsFunction);
						if (DefName != null) if (DefNameIsFunction)
							{
								if (!Xls.IsDefinedFunction(DefName))
								{
									ErrType = TUnsupportedFormulaErrorType.MissingFunction;
									ErrName = DefName;
									return false;
								}
								AddParsed(TokenBuilder, DefName);
							}
							else
							{
								ErrType = TUnsupportedFormulaErrorType.ExternalReference;
								ErrName = DefName;
								return false;
							}
						else if (iMinR == iMaxR)
						{
							AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrName);
						}
						else
						{
							if (!DoRPN(TokenBuilder, Xls, NameData, iMinR, iMaxR, Fmla)) return false;
						}

						tPos += 4;
						break;

					case ptg.NameX:		// Name in external worksheet
						String ExternalBook;
						String Name;
						int ExSheetIndex;
						bool IsAddin;

						int iMinX, iMaxX;
						byte[] NameXData = Xls.GetNamedRangeData(BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 3), out iMinX, out iMaxX, out ExternalBook, out Name, out ExSheetIndex, out IsAddin);
						if (Name != null)
						{
							if (IsAddin)
							{
								AddParsed(TokenBuilder, Name);
							}
							else
							{
								ExcelFile ExternalXls = Xls.GetSupportingFile(ExternalBook);
								if (ExternalXls != null)
								{
									AddParsedExternalName(TokenBuilder, ExternalXls, ExternalBook, Name, ExSheetIndex);
								}
								else
								{
									ErrType = TUnsupportedFormulaErrorType.ExternalReference;
									ErrName = ExternalBook;
									return false;
								}
							}
						}
						else if (iMinX == iMaxX)
						{
							AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrName);
						}
						else
						{
							if (!DoRPN(TokenBuilder, Xls, NameXData, iMinX, iMaxX, Fmla)) return false;
						}

						tPos += 6;
						break;

					case ptg.Ref:
					case ptg.RefN:
						AddParsedRef(TokenBuilder, BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 2 + 1));
						tPos += 4;
						break;

					case ptg.Area:
					case ptg.AreaN:
						AddParsedArea(TokenBuilder, BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 2 + 1), BitOps.GetWord(RPN, tPos + 4 + 1), BitOps.GetWord(RPN, tPos + 6 + 1));
						tPos += 8;
						break;

					case ptg.MemArea:
						ArrayPos += BitOps.GetWord(RPN, tPos + 1 + 4);
						tPos += 6;
						break;

					case ptg.MemErr:
						// It keeps no data after the formula; its length is the size of the tokens that follow it.
						tPos += 6;
						break;

					case ptg.MemNoMem:
						ArrayPos += BitOps.GetWord(RPN, tPos + 1 + 4);
						tPos += 6;
						break;

					case ptg.MemFunc:
						ArrayPos += BitOps.GetWord(RPN, tPos + 1);
						tPos += 2;
						break;

					case ptg.RefErr:
						AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrRef);
						tPos += 4;
						break;

					case ptg.AreaErr:
						AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrRef);
						tPos += 8;
						break;

					case ptg.MemAreaN:
					case ptg.MemNoMemN:
						ArrayPos += BitOps.GetWord(RPN, tPos + 1);
						tPos += 2;
						break;

					case ptg.Ref3d:
						if (!AddParsed3dRef2(TokenBuilder, Xls, BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 2 + 1), BitOps.GetWord(RPN, tPos + 4 + 1), ref ErrType, ref ErrName)) return false;
						tPos += 6;
						break;

					case ptg.Area3d:
						if (!AddParsed3dArea2(TokenBuilder, Xls, BitOps.GetWord(RPN, tPos + 1), BitOps.GetWord(RPN, tPos + 2 + 1), BitOps.GetWord(RPN, tPos + 4 + 1), BitOps.GetWord(RPN, tPos + 6 + 1), BitOps.GetWord(RPN, tPos + 8 + 1), ref ErrType, ref ErrName)) return false;
						tPos += 10;
						break;

					case ptg.RefErr3d:
						AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrRef);
						tPos += 6;
						break;

					case ptg.AreaErr3d:
						AddParsed(TokenBuilder, TFlxFormulaErrorValue.ErrRef);
						tPos += 10;
						break;

					default:
						return false;
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		protected static bool AddParsed3dRef2(TParsedTokenListBuilder TokenBuilder, ExcelFile Xls, int ExternSheet, int Rw1, int grBit1, ref TUnsupportedFormulaErrorType ErrType, ref string ErrName)
		{
			int Sheet1;
			int Sheet2;
			bool external;
			string SupBook;

			Xls.GetSheetsFromExternSheet(ExternSheet, out Sheet1, out Sheet2, out external, out SupBook);
			if (!external)
			{
				Push(TokenBuilder, new TRef3dToken(null, Sheet1 + 1, Sheet2 + 1, Rw1, grBit1 & ColMask, ((grBit1 & 0x8000) == 0), ((grBit1 & 0x4000) == 0)));
			}
			else
			{
				ExcelFile ExternalXls = Xls.GetSupportingFile(SupBook);
				if (ExternalXls != null)
				{
					Push(TokenBuilder, new TRef3dToken(SupBook, Sheet1 + 1, Sheet2 + 1, Rw1, grBit1 & ColMask, ((grBit1 & 0x8000) == 0), ((grBit1 & 0x4000) == 0)));
				}
				else
				{
					ErrType = TUnsupportedFormulaErrorType.ExternalReference;
					ErrName = SupBook;
					return false;
				}
			}
			return true;
		}

		protected static bool AddParsed3dArea2(TParsedTokenListBuilder TokenBuilder, ExcelFile Xls, int ExternSheet, int Rw1, int Rw2, int grBit1, int grBit2, ref TUnsupportedFormulaErrorType ErrType, ref string ErrName)
		{
			int Sheet1;
			int Sheet2;
			bool external;
			string SupBook;

			Xls.GetSheetsFromExternSheet(ExternSheet, out Sheet1, out Sheet2, out external, out SupBook);
			if (!external)
			{
				Push(TokenBuilder, new T3dAreaToken(null, Sheet1 + 1, Sheet2 + 1, Rw1, grBit1 & ColMask, ((grBit1 & 0x8000) == 0), ((grBit1 & 0x4000) == 0), Rw2, grBit2 & ColMask, ((grBit2 & 0x8000) == 0), ((grBit2 & 0x4000) == 0)));
			}
			else
			{
				ExcelFile ExternalXls = Xls.GetSupportingFile(SupBook);
				if (ExternalXls != null)
				{
					Push(TokenBuilder, new T3dAreaToken(SupBook, Sheet1 + 1, Sheet2 + 1, Rw1, grBit1 & ColMask, ((grBit1 & 0x8000) == 0), ((grBit1 & 0x4000) == 0), Rw2, grBit2 & ColMask, ((grBit2 & 0x8000) == 0), ((grBit2 & 0x4000) == 0)));
				}
				else
				{
					ErrType = TUnsupportedFormulaErrorType.ExternalReference;
					ErrName = SupBook;
					return false;
				}
			}

			return true;
		}

		private static TArrayDataToken GetArrayDataToken(byte[] RPN, ref int ArrayPos)
		{
			int rw = RPN[ArrayPos] + 1;
			int cw = BitOps.GetWord(RPN, ArrayPos + 1) + 1;
			ArrayPos += 3;
			object[,] ArrayData = new object[cw, rw];
			for (int ccw = 0; ccw < cw; ccw++)
			{
				for (int crw = 0; crw < rw; crw++)
				{
					ArrayData[ccw, crw] = GetArrayObject(RPN, ref ArrayPos);
				}
			}
			return new TArrayDataToken(ArrayData);
		}


		private static TFlxFormulaErrorValue GetError(byte err)
		{
			return (TFlxFormulaErrorValue)err;
		}

		private static bool GetBool(byte b)
		{
			if (b == 0) return false;
			return true;
		}

		private static object GetArrayObject(byte[] RPN, ref int ArrayPos)
		{
			byte bType = RPN[ArrayPos];
			ArrayPos += 1;
			switch (bType)
			{
				case 0x01:
					ArrayPos += 8;
					return BitConverter.ToDouble(RPN, ArrayPos - 8);

				case 0x02:
					long rLen = 0;
					String s = null;
					StrOps.GetSimpleString(true, RPN, ArrayPos, false, 0, ref s, ref rLen);
					ArrayPos += (int)rLen;
					return s;

				case 0x04:
					ArrayPos += 8;
					return GetBool(RPN[ArrayPos - 8]);

				case 0x10:
					ArrayPos += 8;
					return GetError(RPN[ArrayPos - 8]);

				default:
					XlsMessages.ThrowException(XlsErr.ErrInvalidRPNArrayCode, bType);
					return String.Empty;
			}
		}

		private static bool ProcessAttr(ExcelFile Xls, TParsedTokenListBuilder TokenBuilder, byte[] RPN, int tPos, ref int AttrLen)
		{
			AttrLen = 3;
			if ((RPN[tPos] & 0x04) == 0x04)
			{
				AttrLen += (BitOps.GetWord(RPN, tPos + 1) + 1) * 2;
				return true;
			}
			else if ((RPN[tPos] & 0x10) == 0x10)		//sum
			{
				TCellFunctionData Func = TXlsFunction.GetData(0x0004);
				AddParsedFormula(Xls, TokenBuilder, Func, 1);
				return true;
			}
			else if ((RPN[tPos] & 0x01) == 0x01) return true;
			else if ((RPN[tPos] & 0x40) == 0x40) return true;
			else if ((RPN[tPos] & 0x02) == 0x02) return true;
			else if ((RPN[tPos] & 0x08) == 0x08) return true;

			return true;
		}
	}
	#endregion
}
