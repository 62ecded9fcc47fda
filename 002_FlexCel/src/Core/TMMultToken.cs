/*
 * Multiplies two matrices, each given as a cell range or an array. GetRangeOrArray returns either
 * two corner addresses or a values array for each argument, and the sizes come from whichever one
 * is present. MultRow computes each result cell as a dot product and reads operands through
 * GetElement. GetElement takes them from the array, or from the workbook with recalculation when
 * the operand is a range. The first error or non-number ends evaluation and is returned, and the
 * filled array goes through UnPack.
 */
using System;

namespace FlexCel.Core
{
	internal sealed class TMMultToken: TBaseParsedToken 
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TMMultToken Instance = new TMMultToken();
		
		internal TMMultToken(): base(2)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{

			TAddress a, b;
            object[,] valuesA;

            // A non-null res is returned right away.
            object res = GetRangeOrArray(FTokenList, wi, out a, out b, out valuesA, TFlxFormulaErrorValue.ErrValue, true);
            if (res != null) return res;
		
			int ra = 0, ca = 0;
			int ia = -1, ja = -1, SheetA = -1;
			ExcelFile XlsA = null;
			if (a != null)
			{
				if (a.wi.Xls != b.wi.Xls || a.Sheet != b.Sheet) return TFlxFormulaErrorValue.ErrRef;
				// Corners may come in either order. A1:C2 gives 2 rows and 3 columns, and the
				// top-left corner is the smaller row and column.
				ra = Math.Abs(a.Row - b.Row) + 1;
				ca = Math.Abs(a.Col - b.Col) + 1;

				ia = Math.Min(a.Row, b.Row);
				ja = Math.Min(a.Col, b.Col);
				SheetA = a.Sheet;
				XlsA = a.wi.Xls;
			}
			if (valuesA != null) 
			{
				ra = valuesA.GetLength(0);
				ca = valuesA.GetLength(1);
			}


			TAddress c, e;
            object[,] valuesB1;
            res = GetRangeOrArray(FTokenList, wi, out c, out e, out valuesB1, TFlxFormulaErrorValue.ErrValue, true);
            if (res != null) return res;
			
			int rb = 0, cb = 0;
			int ib = -1, jb = -1, SheetB = -1;
			ExcelFile XlsB = null;
			if (c != null)
			{
				if (c.wi.Xls != e.wi.Xls || c.Sheet != e.Sheet) return TFlxFormulaErrorValue.ErrRef;
				cb = Math.Abs(c.Col - e.Col) + 1;
				rb = Math.Abs(c.Row - e.Row) + 1;

				ib = Math.Min(c.Row, e.Row);
				jb = Math.Min(c.Col, e.Col);
				SheetB = c.Sheet;
				XlsB = c.wi.Xls;
			}
			if (valuesB1 != null) 
			{
				rb = valuesB1.GetLength(0);
				cb = valuesB1.GetLength(1);
			}


			//test for dims
			if (cb != ra || rb <= 0 || ca <=0) return TFlxFormulaErrorValue.ErrValue;
			// The second argument read acts as the left matrix, so result[i,j] sums B[i,k]*A[k,j]
			// and B's column count must equal A's row count. A 2x3 B times a 3x4 A gives a 2x4
			// result.
			object[,] res1 = new object[rb, ca];

			for (int i = 0; i < rb; i++)
				for (int j = 0; j < ca; j++)
				{
					object v = MultRow(i, j, cb, XlsB, SheetB, ib, jb, valuesB1, XlsA, SheetA, ia, ja, valuesA, STotal.InSubTotal);
					if  (!(v is double)) return v;
					res1[i,j] = (double)v;
				}
			return UnPack(res1);
		}

		/// <summary>
		/// Sums RC products along row r of the first operand passed and column c of the second. The
		/// first error or non-number stops the sum and is returned.
		/// </summary>
		private static object MultRow(int r, int c, int RC, ExcelFile XA, int SheetA, int RA, int CA, object[,] valuesA, ExcelFile XB, int SheetB, int RB, int CB, object[,] valuesB, bool InSubtotal)
		{
			double vv = 0;

			for (int i = 0; i < RC; i++)
			{
				object v1 = GetElement(XA, SheetA, RA, CA, valuesA, r, i, InSubtotal);
				if (v1 is TFlxFormulaErrorValue) return v1;
				if (!(v1 is double)) return TFlxFormulaErrorValue.ErrValue;

				object v2 = GetElement(XB, SheetB, RB, CB, valuesB, i, c, InSubtotal);
				if (v2 is TFlxFormulaErrorValue) return v2;
				if (!(v2 is double)) return TFlxFormulaErrorValue.ErrValue;
				
				vv += (double)v1 * (double)v2;
			}
			return vv;
		}

		private static object GetElement(ExcelFile Xls, int Sheet, int Row, int Col, object[,] Values, int r, int c, bool InSubtotal)
		{
			// A range operand is read at an offset from its top-left cell, with recalculation and
			// the subtotal flag passed along.
			if (Values == null) return Xls.GetCellValueAndRecalc(Sheet, Row + r, Col + c, InSubtotal);
			return Values[r, c];
		}

	}
}
