using System;
using System.Text;
using System.Globalization;

#if (WPF || SILVERLIGHT)
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
#else
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
#endif

#if (MONOTOUCH)
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.CoreGraphics;
#endif

#if (WPF)
namespace FlexCel.Render

#elif (SILVERLIGHT)
namespace FlexCel.Render

#elif (COMPACTFRAMEWORK)
namespace FlexCel.Pocket

#elif (MONOTOUCH)
namespace FlexCel.TouchCoreRender

#else
namespace FlexCel.Core
#endif
{
    /// <summary>
    /// Represents a cell address (such as B23, 2,4,AA200, etc).
    /// </summary>
    public class TCellAddress
    {
        private int FRow;
        private int FCol;
        private bool FRowAbsolute;
        private bool FColAbsolute;
        private string FSheet;

        /// <summary>
        /// Creates a new instance of TCellAddress.
        /// </summary>
        public TCellAddress()
        {
            FRow = 1;
            FCol = 1;
            FSheet = String.Empty;
        }

        /// <summary>
        /// Creates a new instance of TCellAddress.
        /// </summary>
        /// <param name="aRow">Row of the cell (first row is 1).</param>
        /// <param name="aCol">Column of the cell (first column is 1).</param>
        public TCellAddress(int aRow, int aCol)
        {
            FRow = aRow;
            FCol = aCol;
            FSheet = String.Empty;
        }

        /// <summary>
        /// Creates a new instance of TCellAddress.
        /// </summary>
        /// <param name="aRow">Row of the cell (first row is 1).</param>
        /// <param name="aCol">Column of the cell (first column is 1).</param>
        /// <param name="aRowAbsolute">If true, row of the cell inside the formula will show as absolute ($2).</param>
        /// <param name="aColAbsolute">If true, column of the cell inside the formula will show as absolute ($A2).</param>
        public TCellAddress(int aRow, int aCol, bool aRowAbsolute, bool aColAbsolute)
        {
            FRow = aRow;
            FCol = aCol;
            FRowAbsolute = aRowAbsolute;
            FColAbsolute = aColAbsolute;
            FSheet = String.Empty;
        }

        /// <summary>
        /// Creates a new instance of TCellAddress.
        /// </summary>
        /// <param name="aSheet">Sheet name for the external sheet this address points to. It can be <b>String.Empty</b> if the address is local.</param>
        /// <param name="aRow">Row of the cell (first row is 1).</param>
        /// <param name="aCol">Column of the cell (first column is 1).</param>
        /// <param name="aRowAbsolute">If true, row of the cell inside the formula will show as absolute ($2).</param>
        /// <param name="aColAbsolute">If true, column of the cell inside the formula will show as absolute ($A2).</param>
        public TCellAddress(string aSheet, int aRow, int aCol, bool aRowAbsolute, bool aColAbsolute)
        {
            FRow = aRow;
            FCol = aCol;
            FRowAbsolute = aRowAbsolute;
            FColAbsolute = aColAbsolute;
            FSheet = aSheet == null ? String.Empty : aSheet;
        }

        /// <summary>
        /// Creates a new instance of TCellAddress.
        /// </summary>
        /// <param name="aCellRef">CellRef as shown in a cell address.</param>
        public TCellAddress(string aCellRef)
        {
            CellRef = aCellRef;
        }

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        public TCellAddress Clone()
        {
            return (TCellAddress)MemberwiseClone();
        }

        /// <summary>
        /// Sheet name where the cell is located.
        /// </summary>
        public string Sheet
        {
            get {return FSheet;}
            set {FSheet = value;}
        }

        /// <summary>
        /// Row of the address. First row is 1.
        /// </summary>
        public int Row
        {
            get
            {
                return FRow;
            }
            set
            {
                if (value < 1 || value > FlxConsts.Max_Rows + 1)
                    FlxMessages.ThrowException(FlxErr.ErrInvalidRow, value);

                FRow = value;
            }
        }

        /// <summary>
        /// Column of the address. First column is 1.
        /// </summary>
        public int Col
        {
            get
            {
                return FCol;
            }
            set
            {
                if (value < 1 || value > FlxConsts.Max_Columns + 1)
                    FlxMessages.ThrowException(FlxErr.ErrInvalidCol, value);

                FCol = value;
            }
        }

        /// <summary>
        /// Returns true if the row of the cell reference will appear as absolute ($2).
        /// </summary>
        public bool RowAbsolute
        {
            get
            {
                return FRowAbsolute;
            }
            set
            {
                FRowAbsolute = value;
            }
        }

        /// <summary>
        /// Returns true if the column of the cell reference will appear as absolute ($A2).
        /// </summary>
        public bool ColAbsolute
        {
            get
            {
                return FColAbsolute;
            }
            set
            {
                FColAbsolute = value;
            }
        }

        /// <summary>
        /// Correctly quotes a sheet name if needed.
        /// </summary>
        /// <param name="SheetName">Sheet name to be used as split.</param>
        /// <returns>A quoted or unquoted sheet depending on what's needed.</returns>
        public static string QuoteSheet(string SheetName)
        {
            bool mustQuote = false;
            bool startBracket = false;
            bool endBracket = false;
            for (int i = 0; i < SheetName.Length; i++)
            {
                char c = SheetName[i];
                bool IsFirstChar = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == '_') || (c == '\\');

                if (!IsFirstChar)
                {
                    if (i == 0)
                    {
                        if (c == '[')
                        {
                            startBracket = true;
                            continue;
                        }
                    }
                    else
                    {
                        if ((c >= '0') && (c <= '9'))
                            continue;

                        if (c == '?' || c == '.')
                            continue;

                        if (startBracket && !endBracket && c == ']')
                        {
                            endBracket = true;
                            continue;
                        }
                    }

                    mustQuote = true;
                    break;
                }
            }

            if (startBracket && !endBracket) mustQuote = true;

            if (!mustQuote) return SheetName;

            char quote = TFormulaMessages.TokenChar(TFormulaToken.fmSingleQuote);
            string squote = quote.ToString();
            return quote + SheetName.Replace(squote, squote + squote) + quote;
        }

        /// <summary>
        /// The cell reference of the current address. This string gives a general representation of the current address. The reference returned is a cell reference so the value will always be one cell.
        /// </summary>
        /// <exception cref="FlxInvalidCellReference">Thrown on Set when the value is not a valid cell reference.</exception>
        public string CellRef
        {
            get
            {
                StringBuilder res = new StringBuilder();
                if (FSheet != null && FSheet.Length > 0)
                {
                    res.Append(QuoteSheet(FSheet));
                    res.Append(TFormulaMessages.TokenString(TFormulaToken.fmExternalRef));
                }
                if (FColAbsolute)
                {
                    res.Append(TFormulaMessages.TokenChar(TFormulaToken.fmAbsoluteRef));
                }
                res.Append(FlxConsts.EncodeColumn(Col));
                if (FRowAbsolute)
                {
                    res.Append(TFormulaMessages.TokenChar(TFormulaToken.fmAbsoluteRef));
                }
                res.Append(Row.ToString(CultureInfo.InvariantCulture));
                return res.ToString();
            }
            set
            {
                if (!TrySetCellRef(value))
                    FlxMessages.ThrowException(FlxErr.ErrInvalidCellReference, value);
            }
        }

        /// <summary>
        /// Sets a cell address according to the CellRef given.
        /// </summary>
        /// <param name="value">A string representing a cell address, such as A20 or $b$31.</param>
        /// <returns>True if the address could be parsed, False otherwise.</returns>
        public bool TrySetCellRef(string value)
        {
#if (MTOUCH || DEVELOP || COMPACTFRAMEWORK)
			string v = value.ToUpper();
#else
            string v = value.ToUpper(CultureInfo.InvariantCulture);
#endif
            FSheet = String.Empty;
            string bang = TFormulaMessages.TokenString(TFormulaToken.fmExternalRef);
            if (v.IndexOf(bang) >= 0)
            {
                FSheet = v.Substring(0, v.IndexOf(bang));
                if (FSheet.Length > 2)
                {
                    int l;
                    if (!TryUnquote(FSheet, out FSheet, out l))
                        return false;
                }
                v = v.Substring(v.IndexOf(bang) + 1);
            }

            int i = 0;
            
            FColAbsolute = v.Length > 0 && v[0] == TFormulaMessages.TokenChar(TFormulaToken.fmAbsoluteRef);
            int start = 0;
            if (FColAbsolute) start++;
            while (i + start < v.Length && v[i + start] >= 'A' && v[i + start] <= 'Z')
                i++;

            if (i <= 0 || i > FlxConsts.Max_LettersInColumnName) return false;

            int n = 0;
            const int powerize = 26; //10 for base 10, 2 for base 2. we are using a or'd system so we start with 26, 26^2 = 676
            int power = 1;
            for (int j = i - 1; j >= 0; j--)
            {
                n += (((int)v[start + j]) - (int)'A' + 1) * power;
                power = power * powerize;
            }
            if (n < 1 || n > FlxConsts.Max_Columns + 1) return false;
            Col = n;

            FRowAbsolute = v.Length > i + start && v[i + start] == TFormulaMessages.TokenChar(TFormulaToken.fmAbsoluteRef);
            if (FRowAbsolute) start++;

            n = 0;
            power = 1;
            for (int k = v.Length - 1; k >= i + start; k--)
            {
                if (v[k] < '0' || (v[k] > '9')) return false;
                n = n + ((((int)v[k]) - (int)'0') * power);
                power = power * 10;

                if (n > FlxConsts.Max_Rows + 1) return false; //Excel shows invalid rows inmediately so we do the same.
            }
            if (n < 1 || n > FlxConsts.Max_Rows + 1) return false;

            Row = n;

            return true;
        }

        internal static bool TryUnquote(string sheetName, out string Sheets, out int i)
        {
            char quote = TFormulaMessages.TokenChar(TFormulaToken.fmSingleQuote);
            i = 0;
            Sheets = null;
            if (sheetName.Length < 1) return false;
      
            if (sheetName[0] == quote)
            {
                if (sheetName.Length < 2) return false;

                StringBuilder res = new StringBuilder();
                i = 1; //we expect one quote at the beginning.
                while (i < sheetName.Length - 1)
                {
                    if (sheetName[i] == quote)
                    {
                        if (sheetName[i + 1] != quote) break;
                        i++;
                    }
                    res.Append(sheetName[i]);
                    i++;
                }
                //skip ending quote.
                i++;

                Sheets = res.ToString();
            }
            else //not quoted
            {
                i = sheetName.LastIndexOf(TFormulaMessages.TokenChar(TFormulaToken.fmExternalRef));
                if (i < 1) i = sheetName.Length;
                Sheets = sheetName.Substring(0, i);
            }
            return true;
        }

        internal static void SplitFileName(string SheetPlusFilename, out string FileName, out string Sheets)
        {
			FileName = null;
            Sheets = SheetPlusFilename;

            int ks = SheetPlusFilename.LastIndexOf(TBaseParseString.fts(TFormulaToken.fmWorkbookClose));
            if (ks > 0)
            {
                FileName = SheetPlusFilename.Substring(0, ks).Replace(TBaseParseString.fts(TFormulaToken.fmWorkbookOpen), string.Empty);
                Sheets = SheetPlusFilename.Substring(ks + 1);
            }
        }

        /// <summary>
        /// Does not work with quoted names. Use ParseSheet in those cases.
        /// sheetAndFileName is the xls filename (optional) plus the sheet[:sheet2] reference.
        /// </summary>
        private static bool TryParseUnquotedSheet(ExcelFile Xls, string sheetAndFileName, out ExcelFile LocalXls, out int sheet1, out int sheet2)
        {
            LocalXls = Xls;
            sheet1 = 0;
            sheet2 = 0;
            string Sheets, FileName;
            SplitFileName(sheetAndFileName, out FileName, out Sheets);

            string[] tabs = Sheets.Split(TFormulaMessages.TokenChar(TFormulaToken.fmRangeSep));
            if (tabs.Length > 2 || tabs.Length < 1) return false;
            if (FileName != null)
            {
                LocalXls = Xls.GetSupportingFile(FileName);
                if (LocalXls == null) return false;
            }

            sheet1 = LocalXls.GetSheetIndex(tabs[0], false); //local worksheet
            if (sheet1 < 1) return false;

            sheet2 = sheet1;
            if (tabs.Length > 1)
            {
                sheet2 = LocalXls.GetSheetIndex(tabs[1], false);
                if (sheet2 < 1) return false;
            }
            return true;
        }

        internal static void ParseSheet(ExcelFile Xls, string sheetName, out ExcelFile LocalXls, out int sheet1, out int sheet2)
        {
            int i;
            string Sheets;
            if (!TryUnquote(sheetName, out Sheets, out i))
                FlxMessages.ThrowException(FlxErr.ErrInvalidCellReference, sheetName);

            if (!TryParseUnquotedSheet(Xls, Sheets, out LocalXls, out sheet1, out sheet2))
                FlxMessages.ThrowException(FlxErr.ErrInvalidCellReference, sheetName);
        }

        internal static void ParseAddress(ExcelFile Xls, string s, int activeSheet, out ExcelFile LocalXls, out int sheet1, out int sheet2, out int row1, out int col1, out int row2, out int col2)
        {
            if (!TryParseAddress(Xls, s, activeSheet, out LocalXls, out sheet1, out sheet2, out row1, out col1, out row2, out col2))
                FlxMessages.ThrowException(FlxErr.ErrInvalidCellReference, s);
        }

        internal static bool TryParseAddress(ExcelFile Xls, string s, int activeSheet, out ExcelFile LocalXls, out int sheet1, out int sheet2, out int row1, out int col1, out int row2, out int col2)
        {
            int i = 0;
            row1 = 0;
            col1 = 0;
            row2 = 0;
            col2 = 0;

            LocalXls = Xls;
            sheet1 = 0;
            sheet2 = 0;
            
            if (s.IndexOf(TFormulaMessages.TokenChar(TFormulaToken.fmExternalRef)) >= 0)
            {
                string Sheets;
                if (!TryUnquote(s, out Sheets, out i)) return false;
                if (!TryParseUnquotedSheet(Xls, Sheets, out LocalXls, out sheet1, out sheet2)) return false;

                if (i < 1 || i >= s.Length || s[i] != TFormulaMessages.TokenChar(TFormulaToken.fmExternalRef)) return false;
                i++;
            }
            else
            {
                LocalXls = Xls;
                sheet1 = activeSheet;
                sheet2 = activeSheet;
            }

            string CellRefs = s.Substring(i);

            string[] tabs = CellRefs.Split(TFormulaMessages.TokenChar(TFormulaToken.fmRangeSep));
            if (tabs.Length > 2 || tabs.Length < 1) return false;

            if (tabs.Length == 2 && TryFullReferences(tabs, out row1, out row2, out col1, out col2)) return true;

            TCellAddress localAddress = new TCellAddress();
            if (!localAddress.TrySetCellRef(tabs[0])) return false;
            row1 = localAddress.Row;
            col1 = localAddress.Col;

            if (tabs.Length == 2)
            {
                if (!localAddress.TrySetCellRef(tabs[1])) return false;
            }
            row2 = localAddress.Row;
            col2 = localAddress.Col;

            return true;
        }

        private static bool TryFullReferences(string[] Cells, out int row1, out int row2, out int col1, out int col2)
        {
            col2 = 0;
            row2 = 0;
#if (MTOUCH || DEVELOP || COMPACTFRAMEWORK)
            string cell1 = Cells[0].ToUpper();
            string cell2 = Cells[1].ToUpper();
#else
			string cell1 = Cells[0].ToUpper(CultureInfo.InvariantCulture);
			string cell2 = Cells[1].ToUpper(CultureInfo.InvariantCulture);
#endif
            if (GetFullCol(cell1, out col1) && GetFullCol(cell2, out col2))
            {
                if (col1 > col2)
                {
                    int tmp = col1;
                    col1 = col2;
                    col2 = tmp;
                }
                row1 = 1;
                row2 = FlxConsts.Max_Rows + 1;
                return true;
            }

            if (GetFullRow(cell1, out row1) && GetFullRow(cell2, out row2))
            {
                if (row1 > row2)
                {
                    int tmp = row1;
                    row1 = row2;
                    row2 = tmp;
                }
                col1 = 1;
                col2 = FlxConsts.Max_Columns + 1;
                return true;
            }
            
            return false;
        }

        private static bool GetFullCol(string v, out int Col)
        {
            Col = 0;
            int i = 0;
            bool colAbsolute = v.Length > 0 && v[0] == TFormulaMessages.TokenChar(TFormulaToken.fmAbsoluteRef);
            int start = 0;
            if (colAbsolute) start++;
            while (i + start < v.Length && v[i + start] >= 'A' && v[i + start] <= 'Z')
                i++;
            
            if (i > FlxConsts.Max_LettersInColumnName) return false;
            
            if (i > 0 && i + start == v.Length)
            {
                Col = 0;
                const int powerize = 26; //10 for base 10, 2 for base 2. we are using a or'd system so we start with 26, 26^2 = 676
                int power = 1;
                for (int j = i - 1; j >= 0; j--)
                {
                    Col = Col + (((int)v[start + j]) - (int)'A' + 1) * power;
                    power = power * powerize;
                }
                if (Col > FlxConsts.Max_Columns + 1) return false;
                return true;
            }
            return false;
        }

        private static bool GetFullRow(string v, out int Row)
        {
            int i = 0;
            bool rowAbsolute = v.Length > 0 && v[0] == TFormulaMessages.TokenChar(TFormulaToken.fmAbsoluteRef);
            int start = 0;
            if (rowAbsolute) start++;
            while (i + start < v.Length && v[i + start] >= '0' && v[i + start] <= '9')
                i++;
                        
            if (i > 0 && i + start == v.Length)
            {
                Row = Convert.ToInt32(v.Substring(start), CultureInfo.InvariantCulture);
                if (Row > FlxConsts.Max_Rows + 1) return false;
                
                return true;
            }
            Row = 0;
            return false;
        }
    }
}
