/*
 * Walks a binary formula token array in place, token by token, so subclasses can rewrite
 * references without reparsing. ArrangeTokenArray moves a cursor from atPos up to afPos, stepping
 * over one-byte operators and sending operands to the virtual ArrangeTokenOperand. That method
 * skips each payload and calls empty hooks that subclasses override, while other tokens are
 * skipped by fixed lengths in SkipToken. The static helpers shift a stored row or column by an
 * offset, or mark the token invalid through CreateInvalidRef when the result leaves the range or
 * falls inside a removed block.
 */
using System;

using FlexCel.Core;


namespace FlexCel.XlsAdapter
{
    internal struct TLoaderInfo
    {
        internal TFormulaRecord LastFormula;
        internal int LastFormulaRow;
        internal TShrFmlaRecordList ShrFmlas;
        internal TMiscRecordList MiscRecords;
        internal bool NotEof;

        /// <summary>
        /// Starts with no last formula, row 0, an empty shared formula list and NotEof true; only
        /// the misc record list comes from the caller.
        /// </summary>
        internal TLoaderInfo(TMiscRecordList aMiscRecords)
        {
            LastFormula = null;
            LastFormulaRow = 0;
            ShrFmlas = new TShrFmlaRecordList();
            MiscRecords = aMiscRecords;
            NotEof = true;
        }
    }

    internal abstract class TXlsTokenArray
    {
        #region Variables
        /// <summary>
        /// Token bytes are edited directly in this array; atPos is the first token and afPos the
        /// bound where the walk stops.
        /// </summary>
        protected byte[] Data;
        protected int atPos;
        protected int afPos;
        /// <summary>
        /// Reset at the start of each walk and set when any of the listed token bytes is met.
        /// </summary>
        protected bool HasExtRef;

        #endregion

        #region Constructor
        protected TXlsTokenArray(byte[] aData, int aatPos, int aafPos)
        {
            Data = aData;
            atPos = aatPos;
            afPos = aafPos;
        }

        #endregion

        #region Methods
        protected abstract bool FormulaIsInInsertingSheet();

        protected void ArrangeTokenArray()
        {
            int tPos = atPos;
            int CfPos = afPos;
            HasExtRef = false;

            // The loop ends only because every branch moves tPos forward, so overrides of
            // ArrangeTokenArrayFmla and ArrangeTokenTable must advance it themselves.
            while (tPos < CfPos)
            {
                byte b = Data[tPos];
                switch (b)
                {
                    // This check only records the flag and does not move tPos; the token is still
                    // consumed by the length dispatch below.
                    case 0x39:
                    case 0x59:
                    case 0x79:
                    case 0x3A:
                    case 0x5A:
                    case 0x7A:
                    case 0x3B:
                    case 0x5B:
                    case 0x7B:
                        HasExtRef = true;
                        break;
                }

                // Bytes 0x03 to 0x16 take exactly one byte.
                if (b >= 0x03 && b <= 0x16) tPos++; 
                else if (XlsTokens.Is_tk_Operand(b)) ArrangeTokenOperand(b, ref tPos);
                else switch(b)
                {
                    case 0x01: ArrangeTokenArrayFmla(ref tPos); break;
                    case 0x02: ArrangeTokenTable(ref tPos); break;
                    default: SkipToken(b, ref tPos); break;
                }
            }
        }

        /// <summary>
        /// Moves tPos past a token whose length is fixed or read from its payload. Any byte not
        /// listed raises ErrTokenInvalid, so an unknown token stops the walk instead of misaligning
        /// it.
        /// </summary>
        private void SkipToken(int Token, ref int tPos)
        {
            switch (Token)
            {
                case 0x17: 	//Skip a string
                    // The length is the token byte plus what StrOps.GetStrLen reports for the
                    // string that starts right after it.
                    tPos += 1 + (int)StrOps.GetStrLen(false, Data, tPos + 1, false, 0);
                    break;
                case 0x1C:
                case 0x1D:
                    tPos += 2; 
                    break;
                case 0x1E:
                case 0x21:
                case 0x41:
                case 0x61:
                    tPos += 3; 
                    break;
                case 0x22:
                case 0x42:
                case 0x62:
                    tPos += 4; 
                    break;
                case 0x1F:
                    tPos += 9; 
                    break;
                case 0x19:
                    // When the following byte has bit value 4 set, (word + 1) * 2 extra bytes are
                    // skipped first. For example, a word of 3 skips 8 bytes and then 4 more, 12 in
                    // all.
                    if ((Data[tPos + 1] & 4) == 4)
                    {
                        tPos += (GetWord(Data, tPos + 2) + 1) * 2;
                    }
                    tPos += 4; 
                    break;
                case 0x29:
                    tPos += 3; 
                    break;
                case 0x26:
                case 0x27:
                case 0x28:
                case 0x46:
                case 0x47:
                case 0x48:
                case 0x66:
                case 0x67:
                case 0x68:
                    tPos += 7; 
                    break;
                default:
                    XlsMessages.ThrowException(XlsErr.ErrTokenInvalid, Token);
                    break;
            }
        }

        /// <summary>
        /// Consumes one operand token and moves tPos past the token and its payload. tkPos keeps
        /// the token byte's position so that hooks and CreateInvalidRef can rewrite it. The checks
        /// run in order, so a 3D token passes through Do3D first and then reaches the Ref or Area
        /// branch below.
        /// </summary>
        protected virtual void ArrangeTokenOperand(byte Token, ref int tPos)
        {
            int tkPos = tPos;
            tPos += 1;

            // This is the default for every operand; only the 3D forms replace it through Do3D.
            bool FormulaRefersOnlyToInsertingSheet = FormulaIsInInsertingSheet();
            if (XlsTokens.Is_tk_Ref3D(Token) || XlsTokens.Is_tk_Area3D(Token) || XlsTokens.Is_tk_Ref3DErr(Token) || XlsTokens.Is_tk_Area3DErr(Token)) 
            {
                Do3D(tkPos, tPos, out FormulaRefersOnlyToInsertingSheet);
                // The two extra 3D bytes are skipped here, so DoRef and DoArea find rows and
                // columns at the same offsets as in the plain forms. A 3D ref therefore spans 1 +
                // 2 + 4 = 7 bytes.
                tPos += 2;
            }

            if (XlsTokens.Is_tk_Array(Token)) {tPos += 7; return;}

            if (XlsTokens.Is_tk_Name(Token))
            {
                DoName(tPos);
                tPos += 4; return;
            }

            if (XlsTokens.Is_tk_NameX(Token))
            {
                DoNameX(tPos);
                tPos += 6; return;
            }
                

            if (XlsTokens.Is_tk_Ref(Token) || XlsTokens.Is_tk_RefErr(Token) || XlsTokens.Is_tk_Ref3D(Token) || XlsTokens.Is_tk_Ref3DErr(Token)) 
            {
                DoRef(tPos, tkPos, FormulaRefersOnlyToInsertingSheet);
                tPos += 4; return;
            }

            if (XlsTokens.Is_tk_RefN(Token)) 
            {
                DoRefN(tPos, tkPos, FormulaRefersOnlyToInsertingSheet);
                tPos += 4; return;
            }
                            
            if (XlsTokens.Is_tk_Area(Token) || XlsTokens.Is_tk_AreaErr(Token) || XlsTokens.Is_tk_Area3D(Token) || XlsTokens.Is_tk_Area3DErr(Token)) 
            {
                DoArea(tPos, tkPos, FormulaRefersOnlyToInsertingSheet);
                tPos += 8; return;
            }

            // AreaN payloads are skipped without calling any hook, unlike RefN.
            if (XlsTokens.Is_tk_AreaN(Token))
            {
                tPos += 8; 
                return;
            }

            // This is reached only for an operand kind that none of the checks above match.
            XlsMessages.ThrowException(XlsErr.ErrTokenInvalid, Token);
        }

        /// <summary>
        /// The base version answers false; overrides can read the two bytes at tPos to decide.
        /// </summary>
        protected virtual void Do3D(int tkPos, int tPos, out bool FormulaRefersOnlyToInsertingSheet)
        {
            FormulaRefersOnlyToInsertingSheet = false;
        }

        protected virtual void DoName(int tPos)
        {
        }

        protected virtual void DoNameX(int tPos)
        {
        }

        protected virtual void DoRefN(int tPos, int tkPos, bool FormulaRefersOnlyToInsertingSheet)
        {
        }

        protected virtual void DoRef(int tPos, int tkPos, bool FormulaRefersOnlyToInsertingSheet)
        {
        }

        protected virtual void DoArea(int tPos, int tkPos, bool FormulaRefersOnlyToInsertingSheet)
        {
        }

        /// <summary>
        /// Hooks for tokens 0x02 and 0x01 receive tPos by reference and are responsible for
        /// stepping past their token.
        /// </summary>
        protected virtual void ArrangeTokenTable(ref int tPos)
        {
        }

        protected virtual void ArrangeTokenArrayFmla(ref int tPos)
        {
        }

        #endregion

        #region Static Methods
        /// <summary>
        /// Renumbers the token byte in place through the ref into the array, with a fixed delta per
        /// kind: +6 for Ref and Area, +2 for their 3D forms, and -2 for RefN and AreaN. Tokens
        /// already of the Err kinds are left unchanged, and any other kind throws ETokenException.
        /// </summary>
        protected static void CreateInvalidRef(ref byte Token) 
        {
            if (XlsTokens.Is_tk_Ref(Token)) {Token +=6;return;}
            if (XlsTokens.Is_tk_Area(Token)) {Token += 6;return;}
            if (XlsTokens.Is_tk_Ref3D(Token)) {Token +=2;return;}
            if (XlsTokens.Is_tk_Area3D(Token)) {Token +=2;return;}
            if (XlsTokens.Is_tk_RefN(Token)) {Token -= 2;return;}
            if (XlsTokens.Is_tk_AreaN(Token)) {Token -= 2;return;}
            if (XlsTokens.Is_tk_RefErr(Token) || XlsTokens.Is_tk_Ref3DErr(Token)) return;
            if (XlsTokens.Is_tk_AreaErr(Token) || XlsTokens.Is_tk_Area3DErr(Token)) return;
            
            throw new ETokenException(Convert.ToInt32(Token));
        }

        /// <summary>
        /// Shifts the unsigned little-endian word at tPos by Offset, or leaves it as it was and
        /// invalidates the token at tkPos. With CheckInside and a negative Offset, the range
        /// [InsPos, InsPos - Offset) is the removed block: InsPos 10 with Offset -3 invalidates 10,
        /// 11 and 12, while 13 becomes 10. Results below 0 or above Max also invalidate.
        /// </summary>
        protected static void IncWordRef(byte[] Pdata, int tPos, int InsPos, int Offset, int Max, int tkPos, bool CheckInside)
        {
            int Code = BitConverter.ToUInt16(Pdata, tPos);
            
            if (CheckInside  && Offset < 0 && InsPos >= 0 && Code >= InsPos && Code < InsPos - Offset) 
            {
                CreateInvalidRef(ref Pdata[tkPos]);
                return;
            }

            Code += Offset;
            if (Code < 0 || Code > Max) 
            {
                CreateInvalidRef(ref Pdata[tkPos]);
                return;
            }
            
            // The value is written back low byte first, the same order BitConverter read it in.
            Pdata[tPos] = Convert.ToByte(Code & 0xFF);
            Pdata[tPos + 1] = Convert.ToByte((Code >> 8) & 0xFF);
        }

        /// <summary>
        /// Follows the same rules as IncWordRef for a single byte at tPos. Code is a long, so the
        /// sum cannot overflow before the range check.
        /// </summary>
        protected static void IncByteRef(byte[] Pdata, int tPos, int InsPos, int Offset, int Max, int tkPos, bool CheckInside)
        {
            long Code = Pdata[tPos];
            
            if (CheckInside && Offset < 0 && InsPos >= 0 && Code >= InsPos && Code < InsPos - Offset) 
            {
                CreateInvalidRef(ref Pdata[tkPos]);
                return;
            }

            Code += Offset;
            if (Code < 0 || Code > Max) 
            {
                CreateInvalidRef(ref Pdata[tkPos]);
                return;
            }
            
            Pdata[tPos] = (byte)Code;
        }

        /// <summary>
        /// Adjusts an area's row pair (first row at tPos, last at tPos+2) when CellRange.RowCount *
        /// -aRowCount rows are removed from CellRange.Top, with aRowCount negative. For example,
        /// Top 10, RowCount 2 and aRowCount -1 remove rows 10 and 11. Area 11..15 then becomes
        /// 10..13, because the first row moves by Math.Max(10 - 11, -2) = -1 and the last by -2.
        /// </summary>
        protected static void DeleteRowsArea(int tPos, int r1, int r2, int aRowCount, TXlsCellRange CellRange, byte[] Data, int tkPos)
        {
            if (r1 >= CellRange.Top)
            {
                // The whole area lies inside the removed rows, so the reference is invalidated
                // instead of shrinking to nothing.
                if (r2 < CellRange.Top + CellRange.RowCount * -aRowCount) 
                {
                    CreateInvalidRef(ref Data[tkPos]);
                    return;
                }

                IncWordRef(Data, tPos, CellRange.Top, Math.Max(CellRange.Top - r1, aRowCount * CellRange.RowCount), FlxConsts.Max_Rows, tkPos, false);

                // A last row equal to FlxConsts.Max_Rows is left untouched, so an area reaching
                // the sheet end keeps reaching it.
                if (r2 < FlxConsts.Max_Rows)
                {
                    IncWordRef(Data, tPos + 2, CellRange.Top, aRowCount * CellRange.RowCount, FlxConsts.Max_Rows, tkPos, false);
                }
            }
            else if (r2 < FlxConsts.Max_Rows)
            {
                // The area starts above the removed block, so only its last row moves, clamped to
                // Top - 1. For example, 5..10 with Top 10 and two rows removed becomes 5..9.
                if(r2 >= CellRange.Top)
                {
                    IncWordRef(Data, tPos + 2, CellRange.Top, Math.Max(CellRange.Top - r2 - 1, aRowCount * CellRange.RowCount), FlxConsts.Max_Rows, tkPos, false);
                }
            }
        }

        /// <summary>
        /// Applies the same logic as DeleteRowsArea to columns, which are stored as single bytes at
        /// tPos and tPos+2 and bounded by FlxConsts.Max_Columns.
        /// </summary>
        protected static void DeleteColsArea(int tPos, int c1, int c2, int aColCount, TXlsCellRange CellRange, byte[] Data, int tkPos)
        {
            if (c1 >= CellRange.Left)
            {
                if (c2 < CellRange.Left + CellRange.ColCount * -aColCount)
                {
                    CreateInvalidRef(ref Data[tkPos]);
                    return;
                }

                IncByteRef(Data, tPos, CellRange.Left, Math.Max(CellRange.Left - c1, aColCount * CellRange.ColCount), FlxConsts.Max_Columns, tkPos, false);
        
                if (c2 < FlxConsts.Max_Columns)
                {
                    IncByteRef(Data, tPos + 2, CellRange.Left, aColCount * CellRange.ColCount, FlxConsts.Max_Columns, tkPos, false);
                }
            }
            else if (c2 < FlxConsts.Max_Columns)
            {
                if (c2 >= CellRange.Left)
                {
                    IncByteRef(Data, tPos + 2, CellRange.Left, Math.Max(CellRange.Left - c2 - 1, aColCount * CellRange.ColCount), FlxConsts.Max_Columns, tkPos, false);
                }
            }
        }
        #endregion

        #region GetSet
        /// <summary>
        /// Adds Offset to the signed little-endian word at tPos; the sum is cut to 16 bits, so it
        /// wraps instead of failing.
        /// </summary>
        protected static void IncW(byte[] pData, int tPos, int Offset)
        {
            short Code = (short)(BitConverter.ToInt16(pData, tPos) + Offset);
            pData[tPos] = (byte)Code;
            pData[tPos + 1] = (byte) (Code >> 8);
        }
	
        /// <summary>
        /// Reads an unsigned little-endian word, from 0 to 65535.
        /// </summary>
        protected static int GetWord(byte[] pData, int tPos)
        {
            return (ushort)(pData[tPos] + (pData[tPos + 1] << 8));
        }

        protected static byte GetByte(byte[] pData, int tPos)
        {
            return pData[tPos];
        }

        /// <summary>
        /// Stores only the low 16 bits of value, low byte first.
        /// </summary>
        protected static void SetWord(byte[] pData, int tPos, int value)
        {
            pData[tPos] = (byte)value;
            pData[tPos + 1]  = (byte) (value >> 8);
        }
        #endregion

    }
}
