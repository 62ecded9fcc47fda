/*
 * Implements spreadsheet formula functions as parsed tokens for an evaluator: NOT and the logical
 * constants, reference functions such as INDIRECT, ROW, COLUMN, ROWS, COLUMNS, AREAS and
 * TRANSPOSE, and numeric functions from MOD and rounding through factorials, combinations and
 * Roman numerals. Each token either overrides Evaluate, where it pulls its operands from the
 * shared token list through EvaluateToken, or overrides a Calc hook of a numeric base class that
 * hands it already converted doubles. Tokens with an optional second argument take that argument
 * off the list first and the main operand after it. Failures are returned as TFlxFormulaErrorValue
 * values rather than thrown, and an error coming from an operand is passed back unchanged. Most
 * tokens hold no per-use state and are shared through a static Instance, while INDIRECT, LOG,
 * TRUNC and ROMAN are built per argument count.
 */
using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace FlexCel.Core
{
    #region TNotToken
    /// <summary>
    /// Negates its one operand. An array operand is negated element by element in place and then
    /// passed through UnPack. A scalar that ExtToBool cannot turn into a boolean gives #VALUE.
    /// </summary>
    internal sealed class TNotToken: TBaseParsedToken
    {
        private TNotToken(): base(1){}
        internal static readonly TNotToken Instance = new TNotToken();

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            object[,] v;
            object[,] p;
            object r = FTokenList.EvaluateToken(wi);
            if (r is TFlxFormulaErrorValue) return r; 

            if (IsArrayArgument(r, out v, out p))
            {
                for (int i = 0; i < v.GetLength(0); i++)
                    for (int j = 0; j < v.GetLength(1); j++)
                    {
                        bool inttVal;
                        // Elements for which GetBoolItem reports failure are not negated and keep
                        // whatever value v holds for them.
                        if (GetBoolItem(ref v, ref p, i, j, out inttVal))
                            v[i, j] = !inttVal;
                    }

                return UnPack(v);
            }
            else
            {
                bool resVal;
                if (!ExtToBool(r, out resVal)) return TFlxFormulaErrorValue.ErrValue;

                return !resVal;
            }
        }
    }
    #endregion

    #region TTrueToken
    /// <summary>
    /// Takes no arguments and reads nothing from the token list.
    /// </summary>
    internal sealed class TTrueToken: TBaseParsedToken
    {
        private TTrueToken(): base(0){}
        internal static readonly TTrueToken Instance = new TTrueToken();
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            return true;
        }
    }
    #endregion

    #region TFalseToken
    internal sealed class TFalseToken: TBaseParsedToken
    {
        private TFalseToken(): base(0){}
        internal static readonly TFalseToken Instance = new TFalseToken();
        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            return false;
        }
    }
    #endregion

    #region TIndirectToken
    /// <summary>
    /// Turns a text operand into a cell or range reference. Instead of returning values itself, it
    /// hands the resolved corners to the aggregate f that the caller passes in.
    /// </summary>
    internal class TIndirectToken: TBaseParsedToken
    {
        internal TIndirectToken(int ArgCount):base(ArgCount)
        {    
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            object ret;
            // With two arguments, the second one is on top and is read first. A false value is not
            // supported: it is recorded in FUnsupportedFormulaList when that list exists, and the
            // token returns #N/A.
            if (FArgCount > 1)
            {
                ret = FTokenList.EvaluateToken(wi);
                if (ret is TFlxFormulaErrorValue) return ret; 
                
                bool a1;
                if (!ExtToBool(ret, out a1))
                    return TFlxFormulaErrorValue.ErrValue;
                if (!a1)
                {
                    if (wi.Xls.FUnsupportedFormulaList != null)
                        wi.Xls.FUnsupportedFormulaList.Add(new TUnsupportedFormula(TUnsupportedFormulaErrorType.FunctionalityNotImplemented, wi.Xls.UnsupportedFormulaCellAddress(), TXlsFunction.GetData(0x94).Name, wi.Xls.ActiveFileName));
                    
                    return TFlxFormulaErrorValue.ErrNA;
                }
            }

            // EvaluateRef yields a TAddress, a two-element TAddress array or an error value.
            // GetRange turns these into the two corners, and a non-null result from it is returned
            // as is, so p1 and p2 are only read after a null result.
            ret = EvaluateRef(FTokenList, wi);
            
            TAddress p1 = null;
            TAddress p2 = null;
            ret = GetRange(ret, out p1, out p2, TFlxFormulaErrorValue.ErrRef);
            if (ret != null) return ret; 
            // p1.wi is used rather than wi because the reference may point into a supporting
            // workbook, in which case EvaluateRef built the addresses on a cloned TWorkbookInfo.
            return f.Agg(p1.wi, p1.Sheet, p2.Sheet, p1.Row, p1.Col, p2.Row, p2.Col, STotal);
        }

        /// <summary>
        /// Splits a string that begins with a sheet name (that may or may not be prepended with a file name).
        /// Normal indirect calls, like indirect('[name.xls]mysheet!A1') will parse the range 'A1' in 
        /// mysheet that resides in 'name.xls'
        /// </summary>
        /// <param name="OnlyName">Remainder of the string after removing sheet name (and/or prepended file name).</param>
        /// <param name="LocalName">True if local sheet was specified.</param>
        private static bool SplitSheet(ref ExcelFile xls, string SheetPlusName, ref int LocalIndex, out string OnlyName, out bool LocalName)
        {
            OnlyName = null;            
            // Only the last separator counts, so everything before it is the sheet or file part. A
            // separator at position 0 is not treated as a prefix and falls through to the
            // whole-string case.
            int i = SheetPlusName.LastIndexOf(TBaseParseString.fts(TFormulaToken.fmExternalRef));
            if (i > 0)
            {
                LocalName = true;
                string Sheet = SheetPlusName.Substring(0, i);
                // A value below 1 means the prefix is not a sheet of xls. The prefix is then tried
                // as a supporting file; on success xls is switched to that file, LocalIndex
                // becomes 0 and the remainder is looked up there as a non-local name. A prefix
                // that is neither gives false.
                LocalIndex = xls.GetSheetIndex(Sheet, false);
                if (LocalIndex < 1)
                {
                    //it may be a local name with a file specified.
                    ExcelFile eFile = xls.GetSupportingFile(Sheet);
                    if (eFile != null)
                    {
                        xls = eFile;
                        LocalIndex = 0;
                        LocalName = false;
                        OnlyName = SheetPlusName.Substring(i + 1);
                        return true;
                    }

                    return false;
                }
                
                OnlyName = SheetPlusName.Substring(i + 1);
                return true;
            }

            // Without a prefix, LocalIndex keeps the caller's value, so the name is first searched
            // among that sheet's names.
            LocalName = false;
            OnlyName = SheetPlusName;            
            return true;
        }
    
        /// <summary>
        /// Resolves INDIRECT text as a defined name. An optional file part selects a supporting
        /// workbook, an optional sheet part selects whose local names are searched, and the current
        /// sheet is the default. LocalXls reports the workbook in which the lookup happened.
        /// </summary>
        private static TXlsNamedRange FindNamedRange(TWorkbookInfo wi, out ExcelFile LocalXls, string s)
        {
            LocalXls = wi.Xls;
            string File;
            string AddressS;
            TCellAddress.SplitFileName(s, out File, out AddressS);
            if (File != null)
            {
                LocalXls = wi.Xls.GetSupportingFile(File);
            }

            int LocalIndex = wi.SheetIndex;
            string NameS;
            bool LocalName;
            // Returns null when the sheet prefix names neither a sheet nor a supporting file.
            if (!SplitSheet(ref LocalXls, AddressS, ref LocalIndex, out NameS, out LocalName)) return null;

            TXlsNamedRange ret = LocalXls.GetNamedRange(NameS, -1, LocalIndex);
            // When the name was not qualified by a sheet and nothing was found, a second lookup is
            // made with sheet index 0 using AddressS.
            if (ret == null && !LocalName) ret = LocalXls.GetNamedRange(AddressS, -1, 0);
            return ret;
        }

        /// <summary>
        /// Resolves the operand to a reference by parsing its text first as an address, which may
        /// carry file and sheet parts, and failing that as a defined name. Non-text operands are
        /// converted to text and tried the same way. Returns one TAddress for a single cell, a
        /// two-element array for a range, or #REF.
        /// </summary>
        internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
        {
            object ret = FTokenList.EvaluateToken(wi);
            if (ret is TFlxFormulaErrorValue) return ret;
            ret = ConvertToAllowedObject(ret);
            try
            {
                string a1 = FlxConvert.ToString(ret);
                int Sheet;
                int Sheet2;
                int Row;
                int Col;
                int Row2;
                int Col2;
                ExcelFile LocalXls;

            if (!TCellAddress.TryParseAddress(wi.Xls, a1, wi.SheetIndex, out LocalXls, out Sheet, out Sheet2, out Row, out Col, out Row2, out Col2))
            {
                //may be a defined name
                TXlsNamedRange Range = FindNamedRange(wi, out LocalXls, a1);
                if (Range != null)
                {
                        // A named range lies on the one sheet given by its SheetIndex, so both
                        // sheet bounds come from it.
                        Sheet = Range.SheetIndex;
                        Sheet2 = Range.SheetIndex;
                        Row = Range.Top;
                        Col = Range.Left;
                        Row2 = Range.Bottom;
                        Col2 = Range.Right;
                }
                else
                {
                    return TFlxFormulaErrorValue.ErrRef;
                }
            }

            TWorkbookInfo nwi = wi;
            // Addresses carry the workbook they belong to. A reference into another file therefore
            // gets a shallow copy of wi with Xls replaced, which leaves the caller's wi as it was.
            if (wi.Xls != LocalXls)
            {
                nwi = wi.ShallowClone();
                nwi.Xls = LocalXls;
            }

            TAddress Start = new TAddress(nwi, Sheet, Row, Col);
            // A one-cell result is returned as a bare TAddress rather than as a pair.
            if (Sheet == Sheet2 && Row == Row2 && Col == Col2) return Start;
            TAddress End = new TAddress(nwi, Sheet2, Row2, Col2);            
            return new TAddress[2] { Start, End };
            } 
            catch(Exception){}
            return TFlxFormulaErrorValue.ErrRef;
        }
    }
    #endregion
    #region TRowToken
    /// <summary>
    /// ROW: with no argument it gives the row of the cell being evaluated. With a reference it
    /// gives the first row of that reference, or every row of it inside an array formula.
    /// </summary>
    internal sealed class TRowToken: TBaseParsedToken
    {
        private TRowToken(int ArgCount): base(ArgCount){}

        /// <summary>
        /// The one-argument token is shared, and any other count gets a new instance.
        /// </summary>
        internal static TRowToken Instance(int ArgCount)
        {
            if (ArgCount == 1) return Instance1;
            return new TRowToken(ArgCount);
        }

        internal static readonly TRowToken Instance1 = new TRowToken(1);

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            // r is fixed at 1, so the test reduces to c == 1. A RowCount of zero, a negative one
            // or one yields the scalar 1-based row wi.Row + 1 + wi.RowOfs. Otherwise a c-by-1
            // column of consecutive rows is built: wi.Row 4, RowOfs 0 and RowCount 3 give 5, 6 and
            // 7.
            if (FArgCount == 0)
            {
                int r = 1;
                int c = wi.RowCount;
                if (c <= 0 || (r == 1 && c == 1)) return (double)(wi.Row + 1 + wi.RowOfs);

                object[,] ret = new object[c, r];
                for (int i = 0; i < c; i++)
                    for (int j = 0; j < r; j++)
                        ret[i, j] = (double)(wi.Row + 1 + i + wi.RowOfs); 

                return ret;
            }
            
            TAddress Start = null;
            TAddress End = null;            
            object[,] Arr = null;
            object err = GetRangeOrArray(FTokenList, wi, out Start, out End, out Arr, false);
            if (err != null) return err;
            // Inside an array formula the result is a column of every row number from Start.Row to
            // End.Row, used as they are, without the +1 applied to wi.Row above; rows 3 to 5 give
            // 3, 4 and 5. Outside an array formula only Start.Row is returned.
            if (wi.IsArrayFormula)
            {
                object[,] ret = new object[End.Row - Start.Row + 1, 1];
                for (int i = Start.Row; i <= End.Row; i++)
                    ret[i - Start.Row, 0] = (double)i;

                return UnPack(ret);
            }
            return (double)Start.Row;
        }
    }
    #endregion

    #region TColToken
    /// <summary>
    /// COLUMN: the column counterpart of ROW, producing one-row results instead of one-column ones.
    /// </summary>
    internal sealed class TColToken: TBaseParsedToken
    {
        private TColToken(int ArgCount): base(ArgCount){}

        internal static TColToken Instance(int ArgCount)
        {
            if (ArgCount == 1) return Instance1;
            return new TColToken(ArgCount);
        }

        internal static readonly TColToken Instance1 = new TColToken(1);

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            if (FArgCount == 0)
            {
                int r = 1;
                int c = wi.ColCount;
                // This mirrors ROW using ColCount and ColOfs, but the array is 1-by-c. For
                // example, wi.Col 0, ColOfs 0 and ColCount 3 give 1, 2 and 3 in one row.
                if (c <= 0 || (r == 1 && c == 1)) return (double)(wi.Col + 1 + wi.ColOfs);

                object[,] ret = new object[r, c];
                for (int i = 0; i < r; i++)
                    for (int j = 0; j < c; j++)
                        ret[i, j] = (double)(wi.Col + 1 + j + wi.ColOfs); 

                return ret;
            }

            TAddress Start = null;
            TAddress End = null;
            object[,] Arr = null;
            object err = GetRangeOrArray(FTokenList, wi, out Start, out End, out Arr, false);
            if (err != null) return err;
            // Inside an array formula the result is a one-row vector of the column numbers from
            // Start.Col to End.Col. Otherwise it is only Start.Col.
            if (wi.IsArrayFormula)
            {
                object[,] ret = new object[1, End.Col - Start.Col + 1];
                for (int j = Start.Col; j <= End.Col; j++)
                    ret[0, j - Start.Col] = (double)j;

                return UnPack(ret);
            }
            return (double)Start.Col;
        }
    }
    #endregion
    #region TAreasToken
    /// <summary>
    /// AREAS: counts the areas in the reference operand. A missing or empty address list gives
    /// #NULL, and the count is returned as an int rather than a double.
    /// </summary>
    internal sealed class TAreasToken: TBaseParsedToken
    {
        private TAreasToken(int ArgCount): base(ArgCount){}
        internal static readonly TAreasToken Instance = new TAreasToken(1);

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            TAddressList ret;
            object[,] Arr = null;
            object err = GetRangeOrArray(FTokenList, wi, out ret, out Arr, false);
            if (err != null) return err;
            if (ret == null || ret.Length == 0) return TFlxFormulaErrorValue.ErrNull;

            return ret.Length;
        }
    }
    #endregion
    #region TRowsToken
    /// <summary>
    /// ROWS: the number of rows in a range or array operand.
    /// </summary>
    internal sealed class TRowsToken: TBaseParsedToken
    {
        private TRowsToken(): base(1){}
        internal static readonly TRowsToken Instance = new TRowsToken();

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            TAddress Start = null;
            TAddress End = null;
            object[,] Arr = null;
            object err = GetRangeOrArray(FTokenList, wi, out Start, out End, out Arr, true);
            if (err != null) return err;

            if (Start != null)
            {
                // A range whose corners lie in different workbooks or on different sheets gives
                // #REF.
                if (Start.wi.Xls != End.wi.Xls || Start.Sheet != End.Sheet)
                    return TFlxFormulaErrorValue.ErrRef;

                // Abs keeps the count right when the corners come in reverse order; rows 7 and 3
                // give 5.
                return Math.Abs(End.Row - Start.Row) + 1;
            }
            else if (Arr != null)
            {
                // For an array operand, the count is its first dimension.
                return Arr.GetLength(0);
            }
            return TFlxFormulaErrorValue.ErrRef;
        }
    }
    #endregion

    #region TColumnsToken
    /// <summary>
    /// COLUMNS: the column counterpart of ROWS, with arrays measured along their second dimension.
    /// </summary>
    internal sealed class TColumnsToken: TBaseParsedToken
    {
        private TColumnsToken(): base(1){}
        internal static readonly TColumnsToken Instance = new TColumnsToken();

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            TAddress Start = null;
            TAddress End = null;
            object[,] Arr = null;
            object err = GetRangeOrArray(FTokenList, wi, out Start, out End, out Arr, true);
            if (err != null) return err;

            if (Start != null)
            {
                if (Start.wi.Xls != End.wi.Xls || Start.Sheet != End.Sheet)
                    return TFlxFormulaErrorValue.ErrRef;

                return Math.Abs(End.Col - Start.Col) + 1;
            }
            else if (Arr != null)
            {
                return Arr.GetLength(1);
            }
            return TFlxFormulaErrorValue.ErrRef;
        }
    }
    #endregion

    #region TTransposeToken
    /// <summary>
    /// TRANSPOSE: swaps the rows and columns of a range or array operand and returns the result
    /// through UnPack.
    /// </summary>
    internal sealed class TTransposeToken : TBaseParsedToken
    {
        private TTransposeToken(): base(1){}
        internal static readonly TTransposeToken Instance = new TTransposeToken();

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            TAddress Start = null;
            TAddress End = null;
            object[,] Arr = null;
            object err = GetRangeOrArray(FTokenList, wi, out Start, out End, out Arr, TFlxFormulaErrorValue.ErrValue, true);
            if (err != null) return err;

            if (Start != null)
            {
                if (Start.wi.Xls != End.wi.Xls || Start.Sheet != End.Sheet)
                    return TFlxFormulaErrorValue.ErrRef;

                // A range is only transposed inside an array formula and gives #VALUE elsewhere.
                // The literal-array branch below has no such check.
                if (!wi.IsArrayFormula) return TFlxFormulaErrorValue.ErrValue;
                // The result has one row per source column, so a range of 2 rows by 3 columns
                // gives a 3-by-2 array, and cell (i, j) lands at (j - Start.Col, i - Start.Row).
                object[,] ret = new object[End.Col - Start.Col + 1, End.Row - Start.Row + 1];                

                for (int i = Start.Row; i <= End.Row; i++)
                    for (int j = Start.Col; j <= End.Col; j++)
                        ret[j - Start.Col, i - Start.Row] = Start.wi.Xls.GetCellValueAndRecalc(Start.Sheet, i, j, STotal.InSubTotal);                    

                return UnPack(ret);
            }
            else if (Arr != null)
            {
                object[,] ret = new object[Arr.GetLength(1), Arr.GetLength(0)];

                for (int i = 0; i < Arr.GetLength(0); i++)
                    for (int j = 0; j < Arr.GetLength(1); j++)
                    {
                        ret[j, i] = Arr[i, j];
                    }

                return UnPack(ret);
            }
            return TFlxFormulaErrorValue.ErrRef;
        }
    }
    #endregion
    #region TModToken
    internal sealed class TModToken: TNDoubleArgToken
    {
        private TModToken():base(2){}
        internal static readonly TModToken Instance = new TModToken();

        protected override object Calc(double[] x)
        {
            // x[0] is the divisor and x[1] the number. The % operator keeps the sign of the
            // number, so a nonzero remainder is shifted to take the sign of the divisor.
            if (x[0] == 0) return TFlxFormulaErrorValue.ErrDiv0;
            double r = x[1] % x[0];
            // For example, a divisor of 3 and a number of -7 give -7 % 3 = -1. Because the signs
            // differ, 3 is added and the result is 2.
            if (r != 0 && (r < 0) != (x[0] < 0)) r += x[0];
            return r;            
        }
    }
    #endregion

    #region TRoundToken
    internal sealed class TRoundToken: TNDoubleArgToken
    {
        private TRoundToken(): base(2){}
        internal static readonly TRoundToken Instance = new TRoundToken();

        protected override object Calc(double[] x)
        {
            return UpRound(x[0], x[1]);
        }
    }
    #endregion

    #region TAbsToken
    internal sealed class TAbsToken: TOneDoubleArgToken
    {
        private TAbsToken(){}
        internal static readonly TAbsToken Instance = new TAbsToken();

        protected override object Calc (double x)
        {
            return Math.Abs(x);
        }
    }
    #endregion

    #region TCeilingToken
    /// <summary>
    /// In the arithmetic below, Val (from x[0]) is the step and Sig (from x[1]) is the value whose
    /// magnitude is raised to a multiple of that step.
    /// </summary>
    internal sealed class TCeilingToken: TNDoubleArgToken
    {
        private TCeilingToken(): base(2){}
        internal static readonly TCeilingToken Instance = new TCeilingToken();

        protected override object Calc(double[] x)
        {
            double Val = x[0];
            double Sig = x[1];
            // Operands of opposite signs give #NUM, and a zero step returns the int 0 before any
            // division takes place.
            if (Val * Sig < 0) return (object)TFlxFormulaErrorValue.ErrNum;
            if (Val == 0) return 0;
            Val = Math.Abs(Val);
            // Flooring |Sig| divided by the negated step gives the negated ceiling, and
            // multiplying by -Val undoes the negation. With Val 2 and Sig 5, Floor(5 / -2) = -3,
            // and -3 times -2 is 6. Sign(Sig) restores the sign, so Val -2 and Sig -5 give -6. The
            // arithmetic runs in decimal, so a step such as 0.1 divides exactly.
            return 
                (double)(Math.Floor(((decimal)Math.Abs(Sig)/(decimal)(-Val))) * 
                (decimal)(-Val)) * Math.Sign(Sig);            
        }
    }

    #endregion

    #region TFloorToken
    internal sealed class TFloorToken: TNDoubleArgToken
    {
        private TFloorToken(): base(2){}
        internal static readonly TFloorToken Instance = new TFloorToken();

        protected override object Calc(double[] x)
        {
            double Val = x[0];
            double Sig = x[1];
            if (Val * Sig < 0) return (object)TFlxFormulaErrorValue.ErrNum;
            if (Val == 0) return 0;
            Val = Math.Abs(Val);
            // With Val 2 and Sig 5, Floor(5 / 2) = 2, and 2 times 2 is 4. Val -2 and Sig -5 give
            // -4, so the magnitude is always cut down and then given the sign of Sig.
            return 
                (double)(Math.Floor(((decimal)Math.Abs(Sig)/(decimal)Val)) * 
                (decimal)Val) * Math.Sign(Sig);            
        }
    }
    #endregion

    #region TRound

    #region TBaseRoundToken
    /// <summary>
    /// Shared engine for ROUNDUP and ROUNDDOWN. x[0] is the digit count and x[1] the value, and
    /// DoRound supplies the direction of the integer rounding. The value is scaled by 10 one digit
    /// at a time, and add holds the inverse scale that undoes it at the end.
    /// </summary>
    internal abstract class TBaseRoundToken: TNDoubleArgToken
    {
        internal TBaseRoundToken(): base(2){}
        protected abstract double DoRound(double value);
        protected override object Calc(double[] x)
        {
            int Num;
            if (!GetInt(x[0], out Num)) return TFlxFormulaErrorValue.ErrValue;
            double val = x[1];

            double Tmp = val;
            double ret = DoRound(Tmp);
            double add = 1;
            // For positive digit counts, the value is returned unchanged as soon as it is already
            // whole at the current scale. ROUNDUP of 1.25 to 1 digit makes Tmp 12.5, DoRound gives
            // 13, add becomes 0.1, and the result is 1.3.
            for (int i=0; i<Num; i++)
            {
                if (ret == Tmp) return val;
                Tmp *= 10;
                add /= 10;
                ret = DoRound(Tmp);
            }

            // For negative digit counts, the value is divided by 10 per digit while add grows to
            // match. ROUNDDOWN of 1234 to -2 digits passes through 123.4 and 12.34; DoRound gives
            // 12, and 12 times 100 is 1200. A zero value returns at once. With 0 digits neither
            // loop runs, and DoRound(val) is the result.
            for (int i=0; i>Num; i--)
            {
                if (Tmp == 0) return val;
                Tmp /= 10;
                add *= 10;
                ret = DoRound(Tmp);
            }
            return ret * add;
        }
    }

    #endregion

    #region TRoundUpToken
    internal sealed class TRoundUpToken: TBaseRoundToken
    {
        private TRoundUpToken() :base(){}
        internal static readonly TRoundUpToken Instance = new TRoundUpToken();

        /// <summary>
        /// Rounds away from zero: 2.1 becomes 3 and -2.1 becomes -3.
        /// </summary>
        protected override double DoRound(double value)
        {
            if (value > 0) return Math.Ceiling(value);
            
            return Math.Floor(value);
        }
    }
    #endregion

    #region TRoundDownToken
    internal sealed class TRoundDownToken: TBaseRoundToken
    {
        private TRoundDownToken():base(){}
        internal static readonly TRoundDownToken Instance = new TRoundDownToken();

        /// <summary>
        /// Rounds toward zero: 2.9 becomes 2 and -2.9 becomes -2.
        /// </summary>
        protected override double DoRound(double value)
        {
            if (value < 0) return Math.Ceiling(value);
            
            return Math.Floor(value);
        }
    }
    #endregion
    #endregion

    #region TOddEven
    #region TBaseOddEvenToken
    /// <summary>
    /// Shared engine for EVEN and ODD. The value is first rounded away from zero to a whole number;
    /// if AddOne reports the wrong parity, it moves one step further from zero. EVEN of 2.1 goes 3
    /// then 4, and EVEN of -3 gives -4. Zero counts as non-negative, so ODD of 0 becomes 1.
    /// </summary>
    internal abstract class TBaseOddEvenToken: TOneDoubleArgToken
    {
        internal TBaseOddEvenToken(){}
        protected abstract bool AddOne(double value);
        protected override object Calc(double x)
        {
            double ret = 0;
            if (x > 0) ret = Math.Ceiling(x);
            else ret = Math.Floor(x);
            
            if (AddOne(ret))
            {
                if (ret < 0) ret--;
                else ret++;
            }

            return ret;
        }
    }
    #endregion

    #region TEvenToken
    internal sealed class TEvenToken: TBaseOddEvenToken
    {
        private TEvenToken():base(){}
        internal static readonly TEvenToken Instance = new TEvenToken();

        protected override bool AddOne(double value)
        {
            // The remainder is taken in decimal on the already whole value. A nonzero remainder
            // means odd, and odd values are moved to the next even one.
            return (Convert.ToDecimal(value) % 2) != 0;
        }
    }
    #endregion

    #region TOddToken
    internal sealed class TOddToken: TBaseOddEvenToken
    {
        private TOddToken():base(){}
        internal static readonly TOddToken Instance = new TOddToken();
        
        protected override bool AddOne(double value)
        {
            // A zero remainder means even, so even values, including 0, are moved to the next odd
            // one.
            return (Convert.ToDecimal(value) % 2) == 0;
        }
    }
    #endregion
    #endregion

    #region TExpToken
    internal sealed class TExpToken: TOneDoubleArgToken
    {
        private TExpToken(){}
        internal static readonly TExpToken Instance = new TExpToken();

        protected override object Calc (double x)
        {
            return Math.Exp(x);
        }
    }
    #endregion

    #region TIntToken
    internal sealed class TIntToken: TOneDoubleArgToken
    {
        private TIntToken(){}
        internal static readonly TIntToken Instance = new TIntToken();

        protected override object Calc(double x)
        {
            // Floor rounds down rather than toward zero, so -2.5 gives -3.
            return Math.Floor(x);
        }
    }
    #endregion

    #region TLnToken
    internal sealed class TLnToken: TOneDoubleArgToken
    {
        private TLnToken(){}
        internal static readonly TLnToken Instance = new TLnToken();

        protected override object Calc(double x)
        {
            if (x < 0) return TFlxFormulaErrorValue.ErrNum;
            return Math.Log(x);
        }
    }
    #endregion

    #region TLogToken
    /// <summary>
    /// LOG with an optional base that defaults to 10; when given, the base is the operand read
    /// first. The result uses change of base, so 8 with base 2 gives Log(8) / Log(2) = 3.
    /// </summary>
    internal class TLogToken: TBaseParsedToken
    {
        internal TLogToken(int ArgCount):base(ArgCount)
        {    
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            double logBase = 10;
            if (FArgCount > 1)
            {
                object ret = FTokenList.EvaluateToken(wi);
                if (ret is TFlxFormulaErrorValue) return ret; 
                if (!ExtToDouble(ret, out logBase))
                    return TFlxFormulaErrorValue.ErrValue;
            }

            object d = FTokenList.EvaluateToken(wi);
            if (d is TFlxFormulaErrorValue) return d; 
            
            double x;
            if (!ExtToDouble(d, out x))
                return TFlxFormulaErrorValue.ErrValue;
            
            if (x  < 0) return TFlxFormulaErrorValue.ErrNum;
            return Math.Log(x) / Math.Log(logBase);            
        }
    }

    #endregion

    #region TLog10Token
    internal sealed class TLog10Token: TOneDoubleArgToken
    {
        private TLog10Token(){}
        internal static readonly TLog10Token Instance = new TLog10Token();

        protected override object Calc(double x)
        {
            if (x<0) return TFlxFormulaErrorValue.ErrNum;
            return Math.Log10(x);
        }
    }
    #endregion

    #region TPiToken
    internal sealed class TPiToken: TBaseParsedToken
    {
        private TPiToken(): base(0){}
        internal static readonly TPiToken Instance = new TPiToken();

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            return Math.PI;
        }
    }
    #endregion

    #region TRandToken
    internal sealed class TRandToken: TBaseParsedToken
    {
        private TRandToken(): base(0){}
        internal static readonly TRandToken Instance = new TRandToken();
        /// <summary>
        /// One Random lives on the shared instance, so every RAND evaluation draws the next value
        /// of the same sequence, from 0 up to but not including 1.
        /// </summary>
        internal readonly Random rnd = new Random();

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            return rnd.NextDouble();
        }
    }
    #endregion

    #region TSignToken
    internal sealed class TSignToken: TOneDoubleArgToken
    {
        private TSignToken(){}
        internal static readonly TSignToken Instance = new TSignToken();

        protected override object Calc(double x)
        {
            // Math.Sign returns an int, and the cast makes the result a double.
            return (double)Math.Sign(x);
        }
    }
    #endregion

    #region TSqrtToken
    internal sealed class TSqrtToken: TOneDoubleArgToken
    {
        private TSqrtToken(){}
        internal static readonly TSqrtToken Instance = new TSqrtToken();

        protected override object Calc(double x)
        {
            if (x < 0) return TFlxFormulaErrorValue.ErrNum;
            return Math.Sqrt(x);
        }       
    }
    #endregion

    #region TTruncToken
    /// <summary>
    /// TRUNC with an optional digit count, read first, that defaults to 0.
    /// </summary>
    internal sealed class TTruncToken: TBaseParsedToken
    {
        internal TTruncToken(int ArgCount): base(ArgCount){}

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            double scale = 0;
            if (FArgCount > 1)
            {
                object ret = FTokenList.EvaluateToken(wi);
                if (ret is TFlxFormulaErrorValue) return ret; 
                if (!ExtToDouble(ret, out scale))
                    return TFlxFormulaErrorValue.ErrValue;
            }

            object d = FTokenList.EvaluateToken(wi);
            if (d is TFlxFormulaErrorValue) return d; 
            
            double x;
            if (!ExtToDouble(d, out x))
                return TFlxFormulaErrorValue.ErrValue;
            
            // CalcFactor turns the digit count into a decimal multiplier. A zero factor truncates
            // to a whole number. Otherwise |x| is scaled up, floored and scaled back before the
            // sign is restored: a factor of 100 turns -3.14159 into 314.159, then 314, then 3.14,
            // and finally -3.14. Working on the magnitude makes the cut go toward zero.
            decimal FacN = CalcFactor(scale);
            if (FacN == 0) return Math.Floor(Math.Abs(x)) * Math.Sign(x);
                    
            return
                (double)(Math.Floor((decimal)Math.Abs(x) * FacN) / FacN) * Math.Sign(x);
            
        }
    }
    #endregion

    #region TFactToken
    internal sealed class TFactToken: TOneDoubleArgToken
    {
        /// <summary>
        /// 170 is the largest n whose factorial fits in a double, since 171! exceeds
        /// double.MaxValue.
        /// </summary>
        internal const int MaxFact = 170;

        private TFactToken(){}
        internal static readonly TFactToken Instance = new TFactToken();

        protected override object Calc(double x)
        {
            // Out-of-range input gives #NUM. A fractional value is truncated by the int cast, so
            // 5.9 gives 5! = 120.
            if (x < 0 || x > MaxFact) return TFlxFormulaErrorValue.ErrNum;
            int N = (int)x;
            return Factorial(N);
        }

        /// <summary>
        /// Computes n! as a power of two times products of odd numbers. exp gathers n&gt;&gt;1 +
        /// n&gt;&gt;2 + ..., the count of factors of 2 in n!. As msb walks down from the top bit,
        /// prev takes the values n&gt;&gt;k, and cur is the largest odd number not above prev.
        /// Product multiplies the odd numbers after the previous cur up to the new one, continuing
        /// from ctr. result holds all odd numbers up to cur, and ReApply multiplies in each such
        /// partial product once per level.
        /// </summary>
        internal static double Factorial(int n)
        {
            if (n < 2) return 1;
            double result = 1;
            double ReApply = 1;
            long ctr = 1;

            int exp = 0;
            int prev = 0, cur = 1;
            int msb = (int)Math.Floor(Math.Log(n)/Math.Log(2));
        
            // For n = 5, msb is 2 and prev runs 1, 2, 5, so exp ends as 0 + 1 + 2 = 3. Only the
            // last step adds odd numbers, 3 and 5, which makes ReApply 15 and the result 15 * 2^3
            // = 120.
            while (prev != n)
            {
                exp += prev;
                prev = n >> msb--;
                int oldCur = cur;
                cur = (prev & 1) == 1 ? prev : prev - 1;
                oldCur = (cur - oldCur) / 2;
                if (oldCur > 0) 
                {
                    result *= Product(oldCur, ref ctr);
                    ReApply *= result;
                }
            }

            return ReApply * Math.Pow(2, exp);
        }

        /// <summary>
        /// Returns the product of the next n odd numbers after NN, advancing NN by 2 for each one.
        /// The range is halved recursively, and C# evaluates the left factor first, so the odd
        /// numbers are used in order. With NN 1 and n 2 the result is 3 * 5 = 15, and NN ends at 5.
        /// </summary>
        private static double Product(int n, ref long NN)
        {
            int m = n / 2;
            if (m == 0) return NN += 2L;
            if (n == 2) return (NN += 2L) * (NN += 2L);
            return Product(n - m, ref NN) * Product(m, ref NN);
        }
    }
    #endregion

    #region TBasePermutCombinToken

    /// <summary>
    /// Shared argument check for COMBIN and PERMUT. x[1] is the set size and x[0] the count chosen.
    /// Both must pass GetInt, or the result is #VALUE. A negative count, or one larger than the
    /// set, gives #NUM. DoCombin receives the values as (set size, count).
    /// </summary>
    internal abstract class TBasePermutCombinToken: TNDoubleArgToken
    {
        protected TBasePermutCombinToken(): base(2){}
        protected abstract object DoCombin(long n, long k);

        protected override object Calc(double[] x)
        {
            int n;
            if (!GetInt(x[0], out n)) return TFlxFormulaErrorValue.ErrValue;

            int k;
            if (!GetInt(x[1], out k)) return TFlxFormulaErrorValue.ErrValue;
            if (n < 0 || k < n) return TFlxFormulaErrorValue.ErrNum;

            return DoCombin(k, n);
        }
    }
    #endregion

    #region TCombinToken
    internal sealed class TCombinToken: TBasePermutCombinToken
    {
        private TCombinToken(){}
        internal static readonly TCombinToken Instance = new TCombinToken();

        protected override object DoCombin(long n, long k)
        {
            return Combin(n, k);
        }

        /// <summary>
        /// Uses the smaller of k and n - k as d and the larger as c. After step i, result equals
        /// C(c + i, i), so every division is exact. For n 5 and k 2, c is 3 and d is 2; result
        /// starts at 4, and step 2 gives 4 * 5 / 2 = 10.
        /// </summary>
        internal static double Combin(long n, long k)
        {
            if (n == k || k == 0) return 1;

            long c, d;
            if (k < n - k)
            {
                c = n - k;
                d = k;
            }
            else
            {
                c = k;
                d = n - k;
            }

            double result = c + 1;
            for (long i = 2; i <= d; i++)
            {
                // checked makes the long sum throw OverflowException instead of wrapping. A NaN or
                // infinite double is returned at once, because further steps leave it NaN or
                // infinite.
                result = result * checked(c + i) / (i);
                if (double.IsNaN(result) || double.IsInfinity(result)) return result;
            }
            return result;
        }
    }
    #endregion

    #region TPermutToken
    internal sealed class TPermutToken: TBasePermutCombinToken
    {
        private TPermutToken(){}
        internal static readonly TPermutToken Instance = new TPermutToken();

        protected override object DoCombin(long n, long k)
        {
            // Permutations are combinations times the orderings of the chosen items, so PERMUT of
            // 5 and 2 gives 10 * 2! = 20.
            double comb = TCombinToken.Combin(n, k);
            return comb * TFactToken.Factorial((int)k);
        }
    }
    #endregion

    #region TRomanToken
    /// <summary>
    /// ROMAN: converts a whole number from 0 to 3999 into Roman numerals, with an optional style
    /// that is read first.
    /// </summary>
    internal sealed class TRomanToken: TBaseParsedToken
    {
        internal TRomanToken(int ArgCount): base(ArgCount){}

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            int Form = 0;
            
            if (FArgCount > 1)
            {
                object p1 = FTokenList.EvaluateToken(wi);
                if (p1 is TFlxFormulaErrorValue) return p1; 
                
                // A boolean style maps true to the classic form 0 and false to form 4. A numeric
                // style must pass GetUInt and be at most 4.
                bool isBool = p1 is bool;
                if (isBool)
                {
                    if (!((bool)p1)) Form = 4;
                }
                else
                    if (!GetUInt(p1, out Form) || Form > 4) return TFlxFormulaErrorValue.ErrValue;
            }

            object p = FTokenList.EvaluateToken(wi);
            if (p is TFlxFormulaErrorValue) return p; 
            int n;
            // 0 is accepted and gives an empty string, because the loop below does not run.
            if (!GetUInt(p, out n) || n < 0 || n > 3999) return TFlxFormulaErrorValue.ErrValue;

            int[] Bounds;
            string[] Letters;
            // Each form pairs ascending values in Bounds with the letters at the same index.
            // Higher forms add more subtractive pairs and give shorter text: 1999 is MCMXCIX in
            // form 0 and MIM in form 4.
            switch (Form)
            {
                case 1:
                    Bounds = new int[17] {1, 4, 5, 9, 10, 40, 45, 50, 90, 95, 100, 400, 450, 500, 900, 950, 1000};
                    Letters = new string[17] {"I", "IV", "V", "IX", "X", "XL", "VL", "L", "XC", "VC", "C", "CD", "LD", "D", "CM", "LM", "M"};
                    break;
                case 2:
                    Bounds = new int[21] {1, 4, 5, 9, 10, 40, 45, 49, 50, 90, 95, 99, 100, 400, 450, 490, 500, 900, 950, 990, 1000};
                    Letters = new string[21] {"I", "IV", "V", "IX", "X", "XL", "VL", "IL", "L", "XC", "VC", "IC", "C", "CD", "LD", "XD", "D", "CM", "LM", "XM", "M"};
                    break;
                case 3:
                    Bounds = new int[23] {1, 4, 5, 9, 10, 40, 45, 49, 50, 90, 95, 99, 100, 400, 450, 490, 495, 500, 900, 950, 990, 995, 1000};
                    Letters = new string[23] {"I", "IV", "V", "IX", "X", "XL", "VL", "IL", "L", "XC", "VC", "IC", "C", "CD", "LD", "XD", "VD", "D", "CM", "LM", "XM", "VM", "M"};
                    break;
                case 4:
                    Bounds = new int[25] {1, 4, 5, 9, 10, 40, 45, 49, 50, 90, 95, 99, 100, 400, 450, 490, 495, 499, 500, 900, 950, 990, 995, 999, 1000};
                    Letters = new string[25] {"I", "IV", "V", "IX", "X", "XL", "VL", "IL", "L", "XC", "VC", "IC", "C", "CD", "LD", "XD", "VD", "ID", "D", "CM", "LM", "XM", "VM", "IM", "M"};
                    break;
                default:
                    Bounds = new int[13] {1, 4, 5, 9, 10, 40, 50, 90, 100, 400, 500, 900, 1000};
                    Letters = new string[13] {"I", "IV", "V", "IX", "X", "XL", "L", "XC", "C", "CD", "D", "CM", "M"};
                    break;
            }

            StringBuilder RomNumeral = new StringBuilder();
            // Greedy conversion: each pass appends the letters of the largest bound not above n
            // and subtracts that bound. In form 0, 1999 takes 1000, 900, 90 and 9.
            while (n > 0)
            {
                int hi = Bounds.Length - 1;
                int lo = 0;
                int mid = lo;

                // Binary search for n in Bounds, which stops with mid on the matching entry when n
                // is one of the bounds.
                while (lo <= hi)
                {
                    mid = (lo + hi) / 2;
                    if (n > Bounds[mid])
                        lo = mid + 1;
                    else if (n < Bounds[mid])
                        hi = mid - 1;
                    else
                        break;
                }
                // Without a match, the last probe lies either just below or just above n, and in
                // the second case stepping back one gives the largest bound below n. Bounds[0] is
                // 1 and n is at least 1 here, so mid never drops below 0.
                if (n < Bounds[mid]) mid--;

                n -= Bounds[mid];
                RomNumeral.Append(Letters[mid]);
            }

            return RomNumeral.ToString();
        }
    }
    #endregion
}
