/*
 * Holds the raw data of an ARRAY record and keeps it usable as the sheet changes. The words at
 * offsets 0 and 2 hold the first and last row, and bytes 4 and 5 hold the first and last column.
 * The word at 12 gives the token length, and the tokens start at 14. Insert, copy and move edit
 * those tokens in place through the token-array helpers. Loading attaches the record to the
 * formula read before it, saving takes its position from the caller's cell, and evaluation caches
 * one result array for the whole record.
 */
using System;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{


	/// <summary>
	/// An ARRAY record it corresponds to a formula that spans several rows.
	/// </summary>
	internal class TArrayRecord: TxBaseRecord
    {
        #region Housekeeping
        internal TArrayRecord(int aId, byte[] aData): base(aId, aData)
		{
		}

        /// <summary>
        /// Copy reuses the insert path with an empty range (0,0,-1,-1) and zero insert counts, so
        /// only the copy offsets move the references.
        /// </summary>
        internal void ArrangeCopyRange(int Row, int Col, int RowOffset, int ColOffset, TSheetInfo SheetInfo)
        {
            ArrangeTokensInsertRange(Row, Col, new TXlsCellRange(0, 0, -1, -1), 0, 0, RowOffset, ColOffset, SheetInfo);
        }

        internal void ArrangeInsertRange(int Row, int Col, FlexCel.Core.TXlsCellRange CellRange, int aRowCount, int aColCount, TSheetInfo SheetInfo)
        {
            ArrangeTokensInsertRange(Row, Col, CellRange, aRowCount, aColCount, 0, 0, SheetInfo);
        }


        /// <summary>
        /// The token bytes start at offset 14 and run for the length in the word at 12. A token the
        /// helper rejects is reported as ErrHasExternFormulas at the 1-based cell, so Row 4, Col 0
        /// is reported as 5, 1.
        /// </summary>
        private void ArrangeTokensInsertRange(int Row, int Col, FlexCel.Core.TXlsCellRange CellRange, int aRowCount, int aColCount, int CopyRowOffset, int CopyColOffset, TSheetInfo SheetInfo)
        {
            try
            {
                TXlsInsertTokenArray.ArrangeInsertAndCopyRange(Data, 14, 14 + GetWord(12), CellRange, aRowCount, aColCount, CopyRowOffset, CopyColOffset, SheetInfo, true, null);
            }
            catch(ETokenException ex)
            {
                XlsMessages.ThrowException(XlsErr.ErrHasExternFormulas, Row + 1, Col + 1, ex.Token);
            }
        }


        internal void ArrangeMoveRange(int Row, int Col, FlexCel.Core.TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
        {
            ArrangeTokensMoveRange(Row, Col, CellRange, NewRow, NewCol, SheetInfo);
        }

        private void ArrangeTokensMoveRange(int Row, int Col, FlexCel.Core.TXlsCellRange CellRange, int NewRow, int NewCol, TSheetInfo SheetInfo)
        {
            try
            {
                TXlsMoveTokenArray.ArrangeMoveRange(Data, 14, 14 + GetWord(12), CellRange, Row, Col, NewRow, NewCol, SheetInfo, null);
            }
            catch (ETokenException ex)
            {
                XlsMessages.ThrowException(XlsErr.ErrHasExternFormulas, Row + 1, Col + 1, ex.Token);
            }        
        }

        /// <summary>
        /// Inclusive span from the stored first and last row words, so rows 5 to 7 give 3.
        /// </summary>
        internal int RowCount
        {
        	get
        	{
        		return GetWord(2) - GetWord(0) + 1;
        	}
        }

        internal int ColCount
        {
            get
            {
                return (int)Data[5] - Data[4] + 1;
            }
        	
        }
        #endregion Housekeeping

        /// <summary>
        /// ARRAY data must follow a formula cell, so a record with no preceding formula means the
        /// file is malformed.
        /// </summary>
        internal override void  LoadIntoWorksheet(TWorkSheet ws, int rRow, TRecordLoader RecordLoader, ref TLoaderInfo Loader)
        {
            if (Loader.LastFormula == null) XlsMessages.ThrowException(XlsErr.ErrExcelInvalid);
            Loader.LastFormula.ArrayRecord = this;
        }

        /// <summary>
        /// The stored position is not reused; the caller's Row and Col are written with the span
        /// from RowCount and ColCount added. Both columns go in one word, with the first in the low
        /// byte and the last in the high byte, so Col 2 with ColCount 3 writes 2 | (4 &lt;&lt; 8) =
        /// 0x0402. The rest of Data, from offset 6, is copied unchanged.
        /// </summary>
        internal void SaveToStream(TOle2File Workbook, int Row, int Col)
        {
            Workbook.WriteHeader((ushort)Id, (ushort)Data.Length);

            Workbook.Write16((ushort)Row);
            Workbook.Write16((ushort)(Row + RowCount - 1 ));

            Workbook.Write16((ushort)(Col | ((Col + ColCount - 1) << 8)));

            Workbook.Write(Data, 6, Data.Length - 6);
        }

        /// <summary>
        /// Result shared by the whole array formula; a scalar result is wrapped in a 1x1 array.
        /// </summary>
        internal object[,] ArrResult;
        internal bool Recalculated;
        internal bool Recalculating;

        private void SetArrResult(TFlxFormulaErrorValue Err)
        {
            ArrResult = new object[1,1];
            ArrResult[0,0] = Err;
        }
        /// <summary>
        /// Evaluates once and afterwards returns the cached ArrResult. If the method is entered
        /// again while Recalculating is set, as when the formula depends on itself, it returns a
        /// 1x1 ErrRef. Caught exceptions become error values: format and arithmetic errors give
        /// ErrValue, out-of-range arguments give ErrNum, and other FlexCel errors give ErrNA.
        /// </summary>
        internal object[,] GetValueAndRecalc(TEvaluateRPNFormula rpn, TWorkbookInfo wi, TFormulaRecord Fmla)
        {
            if (Recalculated) return ArrResult;
            if (Recalculating)
            {
                SetArrResult(TFlxFormulaErrorValue.ErrRef);
                return ArrResult;
            }
            Recalculating = true;
            try
            {
                TParsedTokenList tokenList = rpn.ParseRPN(wi.Xls, Data, 14, BitOps.GetWord(Data, 12), Fmla);
                object v = tokenList.EvaluateAll(wi);
                ArrResult = v as object[,];
                if (ArrResult == null)
                {
                    ArrResult = new object[1,1];
                    ArrResult[0,0] = v;
                }
            }
            catch (FormatException)
            {
                SetArrResult(TFlxFormulaErrorValue.ErrValue);                
            }
            catch (ArithmeticException)
            {
                SetArrResult(TFlxFormulaErrorValue.ErrValue);                
            }
            catch (ArgumentOutOfRangeException)
            {
                SetArrResult (TFlxFormulaErrorValue.ErrNum);                
            }
            catch (FlexCelException)
            {
                SetArrResult(TFlxFormulaErrorValue.ErrNA);                
            }

            Recalculating = false;
            Recalculated = true;
            return ArrResult; 
        }
    }
}
