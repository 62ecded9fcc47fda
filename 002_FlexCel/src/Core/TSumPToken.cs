/*
 * Evaluates a family of sum-of-squares functions over paired arrays by building one double matrix
 * across the arguments and then summing it. The first argument processed fills the matrix with DoY
 * of each value. Each later argument combines its value with the stored one through DoX, and the
 * derived tokens supply only these two formulas. Arguments may be inline arrays (ProcessArray) or
 * cell references read with recalculation (ProcessRef). A cell that is not numeric in any argument
 * is flagged in InvalidLines and left out of the sum, and an error in any cell is returned at
 * once.
 */
using System;

namespace FlexCel.Core
{
	#region TBaseSumProductToken
		internal abstract class TBaseSumProductToken: TBaseParsedToken
		{
			/// <summary>
			/// Decides whether later arguments need only the same cell count or exactly the same
			/// shape.
			/// </summary>
			private bool AllowTransposed;

			internal TBaseSumProductToken(int ArgCount, bool aAllowTransposed):base(ArgCount)
			{
				AllowTransposed = aAllowTransposed;
			}

			protected abstract double DoY(double val);
			protected abstract double DoX(double Result, double val);

			/// <summary>
			/// On the first argument, allocates Result, InvalidLines and, if UseResult2, Result2 in
			/// the array's shape, and stores DoY of each numeric cell. On later arguments, checks
			/// the shape and combines cell by cell with DoX.
			/// </summary>
			private object ProcessArray(ref double[,] Result, ref double[,] Result2, ref bool[,] InvalidLines, object[,] arr, bool UseResult2)
			{
				if (Result == null) 
				{
					Result = new double[arr.GetLength(0), arr.GetLength(1)];
					if (UseResult2) Result2 = new double[arr.GetLength(0), arr.GetLength(1)];
					InvalidLines = new bool[arr.GetLength(0), arr.GetLength(1)];
					for (int r = 0; r < Result.GetLength(0); r++)
						for (int c = 0; c < Result.GetLength(1); c++)
						{
							object v = ConvertToAllowedObject(arr[r,c]);
							if (v is TFlxFormulaErrorValue) return v;
							if (v is double)
							{
								// With UseResult2, the first argument's values go to Result2 and
								// Result stays zero, so later DoX calls combine with 0.
								if (UseResult2) Result2[r,c] = DoY((double)v);
								else Result[r,c] = DoY((double)v);
							}
							else InvalidLines[r,c] = true;
						}
				}
				else
				{
					if (AllowTransposed)
					{
						// With AllowTransposed, a different shape is accepted when the cell count
						// matches, for example a 3x1 array against a 1x3 Result; otherwise #N/A.
						// Cells are then paired by row-major position, because r and c walk arr
						// independently of i and j.
						if ((Result.GetLength(0) != arr.GetLength(0) || Result.GetLength(1) != arr.GetLength(1)) && Result.GetLength(0) * Result.GetLength(1) != arr.GetLength(0) * arr.GetLength(1)) return TFlxFormulaErrorValue.ErrNA;
					}
					else
					{
						// Without it the shapes must match exactly, or the result is #VALUE!.
						if (Result.GetLength(0) != arr.GetLength(0) || Result.GetLength(1) != arr.GetLength(1)) return TFlxFormulaErrorValue.ErrValue;
					}
					int r = 0;
					int c = 0;
					int lc = arr.GetLength(1) - 1;
					for (int i = 0; i < Result.GetLength(0); i++)
						for (int j = 0; j < Result.GetLength(1); j++)
						{
							object cv = arr[r,c];
							object v = ConvertToAllowedObject(cv);
							if (v is TFlxFormulaErrorValue) return v;
							if (v is double) Result[i,j] = DoX(Result[i,j], (double)v);
							else 
							{
								InvalidLines[i,j] = true;
								// A non-numeric cell zeroes its slot and is flagged. The flag is
								// never cleared, so that cell stays out of the sum whatever later
								// arguments hold.
								Result[i,j] = 0;
							}

							if (c < lc) c++; else {c = 0; r++;}
						}
				}
				return null;
			}

			/// <summary>
			/// Same as ProcessArray for a cell reference. The reference must be a single area of
			/// one or two addresses on one sheet of one workbook; otherwise the result is #VALUE!,
			/// #N/A for a null address, or #REF! across workbooks or sheets.
			/// </summary>
			private object ProcessRef(ExcelFile Xls, ref double[,] Result, ref double[,] Result2, ref bool[,] InvalidLines, TAddressList adr, bool InSubtotal, bool UseResult2)
			{
				if (adr.Length != 1) return TFlxFormulaErrorValue.ErrValue;
				if (adr[0].Length < 1 || adr[0].Length > 2) return TFlxFormulaErrorValue.ErrValue;
				
				TAddress SecondAddress = adr[0][0];
				TAddress LastAddress = SecondAddress;
				if (adr[0].Length > 1) LastAddress = adr[0][1];
				if (SecondAddress == null || LastAddress == null) return TFlxFormulaErrorValue.ErrNA;
				if (SecondAddress.wi.Xls != LastAddress.wi.Xls || SecondAddress.Sheet != LastAddress.Sheet) return TFlxFormulaErrorValue.ErrRef;

				// The corners are normalized with Min and Max, so the range is read from top left
				// to bottom right in whatever order its addresses were given.
				int FRow = Math.Min(SecondAddress.Row, LastAddress.Row),
					FCol = Math.Min(SecondAddress.Col, LastAddress.Col),
					lc = Math.Max(SecondAddress.Col, LastAddress.Col);

				if (Result == null) 
				{
					Result = new double[Math.Abs(SecondAddress.Row - LastAddress.Row) + 1, Math.Abs(SecondAddress.Col - LastAddress.Col) + 1];
					if (UseResult2) Result2 = new double[Math.Abs(SecondAddress.Row - LastAddress.Row) + 1, Math.Abs(SecondAddress.Col - LastAddress.Col) + 1];
					InvalidLines = new bool[Math.Abs(SecondAddress.Row - LastAddress.Row) + 1, Math.Abs(SecondAddress.Col - LastAddress.Col) + 1];
					for (int i = 0; i < Result.GetLength(0); i++)
						for (int j = 0; j < Result.GetLength(1); j++)
						{
							object v = ConvertToAllowedObject(SecondAddress.wi.Xls.GetCellValueAndRecalc(SecondAddress.Sheet, i + FRow, j + FCol, InSubtotal));
							if (v is TFlxFormulaErrorValue) return v;
							if (v is double) 
							{
								if (UseResult2) Result2[i,j] = DoY((double)v);
								else Result[i,j] = DoY((double)v);
							}
							else InvalidLines[i,j] = true;
						}
				}
				else
				{
					if (AllowTransposed)
					{
						// Only cell counts are compared here; for example, A1:A3 is accepted
						// against an earlier 1x3 array.
						if (Result.GetLength(0) * Result.GetLength(1) != (Math.Abs(SecondAddress.Row - LastAddress.Row) + 1) * (Math.Abs(SecondAddress.Col - LastAddress.Col) + 1)) return TFlxFormulaErrorValue.ErrNA;
					}
					else
					{
						if (Result.GetLength(0) != Math.Abs(SecondAddress.Row - LastAddress.Row) + 1 || Result.GetLength(1) != Math.Abs(SecondAddress.Col - LastAddress.Col) + 1) return TFlxFormulaErrorValue.ErrValue;
					}
					int fr = FRow;
					int fc = FCol;
					for (int i = 0; i < Result.GetLength(0); i++)
						for (int j = 0; j < Result.GetLength(1); j++)
						{
							object cv = SecondAddress.wi.Xls.GetCellValueAndRecalc(SecondAddress.Sheet, fr, fc, InSubtotal);
							object v = ConvertToAllowedObject(cv);
							if (v is TFlxFormulaErrorValue) return v;
							if (v is double) Result[i,j] = DoX(Result[i,j], (double)v);
							else 
							{
								InvalidLines[i,j] = true;
								Result[i,j] = 0;
							}
							
							// Moves across the range in row-major order, wrapping from column lc
							// back to FCol.
							if (fc < lc) fc++; else {fc = FCol; fr++;}
						}
				}
				return null;
			}
			
			
			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{
				double[,] Result = null;
				bool[,] InvalidLines = null;

				// SumProductCount is raised while the evaluation runs, and the finally block
				// lowers it again even when CalcResult throws.
				wi.SumProductCount++;
				try
				{
					object msg = CalcResult(FTokenList, wi, STotal, ref InvalidLines, ref Result);
					if (msg != null) return msg;

					double runsum = 0;
					for (int i = 0; i < Result.GetLength(0); i++)
						for (int j = 0; j < Result.GetLength(1); j++)
						{
							// Only cells never flagged in any argument contribute.
							if (!InvalidLines[i,j]) runsum += Result[i,j];
						}
					return runsum;
				}
					
				finally
				{
					wi.SumProductCount--;
				}

			}
			
			/// <summary>
			/// Overload without the second matrix; BogusResult is a throwaway local.
			/// </summary>
			protected object CalcResult(TParsedTokenList FTokenList, TWorkbookInfo wi, TSubTotalInfo STotal, ref bool[,] InvalidLines, ref double[,] Result)
			{
				double[,] BogusResult = null;
				return CalcResult(FTokenList, wi, STotal, ref InvalidLines, ref Result, ref BogusResult, false);
			}

			/// <summary>
			/// Reads FArgCount arguments in token order. GetRangeOrArray yields either an array in
			/// Arr or an address list, and the matching processor merges it into the matrices. The
			/// first error stops the loop. Result is still null only when no argument was
			/// processed, which gives #N/A.
			/// </summary>
			protected object CalcResult(TParsedTokenList FTokenList, TWorkbookInfo wi, TSubTotalInfo STotal, ref bool[,] InvalidLines, ref double[,] Result, ref double[,] Result2, bool UseResult2)
			{
				for (int ai = 0; ai < FArgCount; ai ++)
				{
					TAddressList SecondAddress;
					object[,] Arr;
					object gRange = GetRangeOrArray(FTokenList, wi, out SecondAddress, out Arr, TFlxFormulaErrorValue.ErrRef, true);
					if (gRange is TFlxFormulaErrorValue) return gRange;

					if (Arr != null)
					{
						object ret = ProcessArray(ref Result, ref Result2, ref InvalidLines, Arr, UseResult2);
						if (ret != null) return ret;
					}
					else
					{
						object ret = ProcessRef(wi.Xls, ref Result, ref Result2, ref InvalidLines, SecondAddress, STotal.InSubTotal, UseResult2);
						if (ret != null) return ret;
					}
				}

				if (Result == null) return TFlxFormulaErrorValue.ErrNA;
				return null;
			}
		}
		#endregion

	#region TSumX2mY2Token
		/// <summary>
		/// x² - y² for each cell pair: the first argument processed stores -v², and the second adds
		/// its value squared. Example: first 2 and second 3 give -4 + 9 = 5.
		/// </summary>
		internal sealed class TSumX2mY2Token: TBaseSumProductToken
		{
			private TSumX2mY2Token():base(2, true)
			{
			}

			internal static readonly TSumX2mY2Token Instance = new TSumX2mY2Token();

			protected override double DoY(double val)
			{
				return -val * val;
			}

			protected override double DoX(double Result, double val)
			{
				return Result + val * val;
			}
		}
	#endregion

	#region TSumX2pY2Token
		/// <summary>
		/// Both arguments contribute their squares. Example: first 2 and second 3 give 4 + 9 = 13.
		/// </summary>
		internal sealed class TSumX2pY2Token: TBaseSumProductToken
		{
			private TSumX2pY2Token():base(2, true)
			{
			}

			internal static readonly TSumX2pY2Token Instance = new TSumX2pY2Token();

			protected override double DoY(double val)
			{
				return val * val;
			}

			protected override double DoX(double Result, double val)
			{
				return Result + val * val;
			}
		}
	#endregion

	#region TSumXmY2Token
		/// <summary>
		/// DoX receives the stored first value r and returns r² + x² - 2rx = (x - r)². Example:
		/// stored 5 and x = 2 give 25 + 4 - 20 = 9.
		/// </summary>
		internal sealed class TSumXmY2Token: TBaseSumProductToken
		{
			private TSumXmY2Token():base(2, true)
			{
			}

			internal static readonly TSumXmY2Token Instance = new TSumXmY2Token();

			protected override double DoY(double val)
			{
				return val;
			}

			protected override double DoX(double Result, double val)
			{
				return Result * Result + val * val - 2 * Result * val;
			}
		}
	#endregion
}
