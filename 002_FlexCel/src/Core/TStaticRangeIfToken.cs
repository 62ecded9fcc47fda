/*
 * Evaluates SUMIF and COUNTIF. Evaluate reads the arguments from last to first: the optional sum
 * range, then the criteria, then the range being tested. It then calls CalcValues once, or once
 * per element when the criteria are an array. CalcValues walks the tested range, and for each cell
 * that meets the criteria it hands the matching sum-range cell to Process, which subclasses
 * override to add or count.
 */
using System;


namespace FlexCel.Core
{
	/// <summary>
	/// Used as base for sum if and count if
	/// </summary>
	internal abstract class TRangeIfToken: TBaseParsedToken
	{
		internal TRangeIfToken(int ArgCount):base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{

			object[,] ab = null;
			TAddressList SumAdr = null;
            object Result;
            if (FArgCount > 2)
            {
                // A non-null result here is an error or value to return as is; otherwise SumAdr
                // holds the sum range.
                Result = GetRangeOrArray(FTokenList, wi, out SumAdr, out ab, false);
                if (Result != null) return Result;
                // Both ranges must be a single area on a single sheet, or the function gives
                // #VALUE!.
                if (SumAdr.Has3dRef() || SumAdr.Length != 1) return TFlxFormulaErrorValue.ErrValue;
            }

			object Criteria = FTokenList.EvaluateToken(wi);

			TAddressList Adr = null;

            Result = GetRangeOrArray(FTokenList, wi, out Adr, out ab, false);
            if (Result != null) return Result;
            if (Adr.Has3dRef() || Adr.Length != 1) return TFlxFormulaErrorValue.ErrValue;
            
			// Without a third argument the tested cells are also the summed cells.
			if (SumAdr == null) SumAdr = Adr;

            object[,] Criteria2;
            object[,] Criteria3;
            // Array criteria give one result per element, so SUMIF(A1:A5, {1,2}) returns two sums.
            if (IsArrayArgument(Criteria, out Criteria2, out Criteria3))
            {
                for (int i = 0; i < Criteria2.GetLength(0); i++)
                    for (int j = 0; j < Criteria2.GetLength(1); j++)
                    {
                        Criteria = ConvertToAllowedObject(Criteria3[i, j]);
                        // Only the top-left cell of the sum range is used; its size follows the
                        // tested range.
                        Criteria2[i, j] = CalcValues(
                            Adr[0][0].wi.Xls, Adr[0][0].Sheet, Adr[0][0].Row, Adr[0][0].Col, //Range Reference
                            Adr[0][1].Row, Adr[0][1].Col,
                            SumAdr[0][0].wi.Xls, SumAdr[0][0].Sheet, SumAdr[0][0].Row, SumAdr[0][0].Col,
                            Criteria, STotal);
                    }
                return UnPack(Criteria2);

            }
            else
            {
                Criteria = ConvertToAllowedObject(Criteria);
                return CalcValues(
                            Adr[0][0].wi.Xls, Adr[0][0].Sheet, Adr[0][0].Row, Adr[0][0].Col, //Range Reference
                            Adr[0][1].Row, Adr[0][1].Col,
                            SumAdr[0][0].wi.Xls, SumAdr[0][0].Sheet, SumAdr[0][0].Row, SumAdr[0][0].Col,
                            Criteria, STotal);
            }
		}

		internal object CalcValues(ExcelFile Xls1, int RSheet, int RRow1, int RCol1, int RRow2, int RCol2, ExcelFile SXls, int SSheet, int SRow1, int SCol1, object  Criteria, TSubTotalInfo STotal)
		{
			int tmp = 0;
			// Puts the tested range's corners in ascending order; tmp only fills the sheet slots,
			// which are not needed here.
			OrderRange(ref tmp, ref tmp, ref RRow1, ref RCol1, ref RRow2, ref RCol2);
			
			double Result = 0;
			TValueCriteria crit = TValueCriteria.Create(Criteria, -1, false);

			// When the sum range starts at the same cell of the same file and sheet, the tested
			// value is reused instead of read again.
			bool NeedsFetch = Xls1 != SXls || RSheet != SSheet || RRow1 != SRow1 || RCol1 != SCol1;

            for (int i = RRow1; i <= RRow2; i++)
				for (int j = RCol1; j <= RCol2; j++)
				{
					object o1 = ConvertToAllowedObject(Xls1.GetCellValueAndRecalc(RSheet, i, j, STotal.InSubTotal));
					object SO1 = o1;
					if (crit.MeetsCriteria(o1))
					{
						// The sum cell keeps the same offset from its range start as the tested
						// cell has from its own. With tested rows 2-4 and a sum range starting at
						// row 10, a match on row 3 reads row 11.
						if (NeedsFetch) SO1 = ConvertToAllowedObject(SXls.GetCellValueAndRecalc(SSheet, SRow1 + i - RRow1, SCol1 + j - RCol1, STotal.InSubTotal));
						Process(SO1, ref Result);

					}
				}

			return Result;
		}

		protected abstract void Process(object v, ref double Result);
	}

	/// <summary>
	/// A Sum if  function (sumif).
	/// </summary>
	internal class TSumIfToken: TRangeIfToken
	{
		internal TSumIfToken(int ArgCount):base(ArgCount){}

		protected override void Process(object v, ref double Result)
		{	
			// Only numbers add to the sum; matching text or empty cells leave it as it is.
			if (v is double) Result += (double)v;
		}
	}

	/// <summary>
	/// A Count if  function (countif).
	/// </summary>
	internal class TCountIfToken: TRangeIfToken
	{
		/// <summary>
		/// Shared token; COUNTIF always takes exactly two arguments.
		/// </summary>
		internal static readonly TCountIfToken Instance = new TCountIfToken();
		private TCountIfToken():base(2){}

		protected override void Process(object v, ref double Result)
		{	
			// Every matching cell is counted, empty ones included.
			Result++;
		}
	}
}
