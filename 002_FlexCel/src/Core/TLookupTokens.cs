/*
 * Evaluates the spreadsheet lookup and reference functions HLOOKUP, VLOOKUP, INDEX, MATCH, LOOKUP,
 * RANK and ADDRESS. Each works either on a sheet range, read through GetCellValueAndRecalc, or on
 * an in-memory array. Each Evaluate pops its arguments from the token list last argument first. It
 * returns an argument's formula error value as soon as it sees one; otherwise it returns a cell
 * value, a 1-based position or a computed string. The HLOOKUP and VLOOKUP tokens only override
 * linear and binary search for the range and array forms. LOOKUP reuses TMatchToken.Match with
 * match type 1 to find a position, then reads the same slot of its result vector.
 */
using System;
using FlexCel.Core;

namespace FlexCel.Core
{
	using System.IO;
	using System.Text.RegularExpressions;

	/// <summary>
	/// This class represents a HLOOKUP Formula.
	/// </summary>
	internal class THLookupToken: TBaseLookupToken
	{
		/// <summary>
		/// Creates a new instance of THLookupToken.
		/// </summary>
		/// <param name="ArgCount">Number of arguments for this token.</param>
		internal THLookupToken(int ArgCount): base(ArgCount)
		{
		}


		/// <summary>
		/// Reads the cell index rows down from the search row Row1, so index 1 is the header row
		/// itself. For example, Row1=5 and Row2=7 with index 3 reads row 7, while index 4 would be
		/// row 8, past Row2, so #REF is returned.
		/// </summary>
		private static object CellValue(ExcelFile Xls, int Sheet, int Row1, int Row2, int index, ref TSubTotalInfo STotal, int c)
		{
			if (Row1 + index - 1 > Row2) return TFlxFormulaErrorValue.ErrRef;

			
			return Xls.GetCellValueAndRecalc(Sheet, Row1 + index - 1, c, STotal.InSubTotal);
		}


		/// <summary>
		/// Array form: index is the 1-based row of the array, and any row outside the array gives
		/// #REF.
		/// </summary>
		private static object CellValue(object[,] valArray, int index, int c)
		{
			if (index - 1 >= valArray.GetLength(0) || index - 1 < 0) return TFlxFormulaErrorValue.ErrRef;

			return valArray[index - 1, c];
		}


		/// <summary>
		/// Scans the header row Row1 left to right and returns the value from the first column
		/// whose header compares equal to the pattern. A comparison that yields no int, such as
		/// between values that cannot be ordered, is skipped rather than failing the lookup.
		/// </summary>
		protected override object LookupLinear(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal)
		{
			int tmp = 0;
			// The sheet pair is a dummy because only one sheet is searched. The same variable is
			// passed for both sheets, since only the row and column bounds matter for the loop
			// that counts from Col1 to Col2.
			OrderRange(ref tmp, ref tmp, ref Row1, ref Col1, ref Row2, ref Col2);

			for (int c = Col1; c <= Col2; c++)
			{
				object res = CompareValues(Xls.GetCellValueAndRecalc(Sheet, Row1, c, STotal.InSubTotal), SearchPattern);

				if (res is int)
				{
					int i = (int)res;
					if (i == 0) return CellValue(Xls, Sheet, Row1, Row2, index, ref STotal, c);
				}
			}

			return TFlxFormulaErrorValue.ErrNA;
		}


		/// <summary>
		/// Array form: row 0 of the array is the header row, scanned across all its columns.
		/// </summary>
		protected override object LookupLinear(object[,] valArray, object SearchPattern, int index)
		{
			for (int c = 0; c < valArray.GetLength(1); c++)
			{
				object res = CompareValues(valArray[0, c], SearchPattern);

				if (res is int)
				{
					int i = (int)res;
					if (i == 0) return CellValue(valArray, index, c);
				}
			}

			return TFlxFormulaErrorValue.ErrNA;
		}

		/// <summary>
		/// Public binary search; the Found flag is only needed by the recursive overload, so it is
		/// discarded here.
		/// </summary>
		protected override object LookupBinary(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal)
		{
			int tmp = 0;
			OrderRange(ref tmp, ref tmp, ref Row1, ref Col1, ref Row2, ref Col2);
			bool tmp2;
			return LookupBinary(Xls, Sheet, Row1, Col1, Row2, Col2, SearchPattern, index, STotal, out tmp2);
		}

		/// <summary>
		/// Binary search over the header row, with positions counted from Col1 and high exclusive.
		/// An exact match returns at once. Otherwise low ends at the first header greater than the
		/// pattern, and the column before it is the answer. For example, headers 10,20,30 with
		/// pattern 25 give middle 1 (20&lt;25, so low=2), then middle 2 (30&gt;25, so high=2); low
		/// then steps back to 1, which is the column holding 20.
		/// </summary>
		private object LookupBinary(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal, out bool Found)
		{
			int arraysize = Col2 - Col1 + 1;
			int low = 0;
			int high = arraysize;
			while (low < high)
			{
				int middle = (low + high) / 2;
				object o = Xls.GetCellValueAndRecalc(Sheet, Row1, Col1 + middle, STotal.InSubTotal);
				// Empty cells are not compared and fall into the same branch as values that cannot
				// be ordered.
				object res = o == null? null: CompareValues(o, SearchPattern);
				if (!(res is int))
				{
					// A header that cannot be ordered splits the search: the part right of it is
					// tried first, then the part left of it. If the right part is empty, its size
					// is zero, the loop is skipped, low becomes -1 and Found comes back false.
					object bin = LookupBinary(Xls, Sheet, Row1, Col1 + middle + 1, Row2, Col2, SearchPattern, index, STotal, out Found);
					if (Found) return bin;
					return LookupBinary(Xls, Sheet, Row1, Col1, Row2, Col1 + middle - 1, SearchPattern, index, STotal, out Found);
				}
				else
				{
					int i = (int)res;
					if (i < 0) low = middle + 1;
					else
					{
						if (i == 0) 
						{
							Found = true;
							return CellValue(Xls, Sheet, Row1, Row2, index, ref STotal, Col1 + middle);
						}
						else high = middle;
					}
				}
			}

			// low is the insertion point, so stepping back gives the last header below the
			// pattern, or -1 if every header is greater.
			low--;
			// An approximate hit only counts when SameType accepts the candidate cell together
			// with the pattern; otherwise the result is #N/A.
			Found = low >= 0 && SameType(Xls.GetCellValueAndRecalc(Sheet, Row1, Col1 + low, STotal.InSubTotal), SearchPattern);
			if (Found) return CellValue(Xls, Sheet, Row1, Row2, index, ref STotal, Col1 + low);
			return TFlxFormulaErrorValue.ErrNA;	
		}

		protected override object LookupBinary(object[,] valArray, object SearchPattern, int index)
		{
			bool f;
			return LookupBinary(valArray, 0, valArray.GetLength(1), SearchPattern, index, out f);
		}

		/// <summary>
		/// low and high are absolute column indexes in row 0, with high exclusive. start keeps the
		/// lower bound of this slice, so that stepping low back never reads a column left of the
		/// part being searched. The recursion splits the slice into middle+1..high and low..middle,
		/// which leaves out the header that could not be ordered.
		/// </summary>
		private object LookupBinary(object[,] valArray, int low, int high, object SearchPattern, int index, out bool Found)
		{
			int start = low;
			while (low < high)
			{
				int middle = (low + high) / 2;
				object res = CompareValues(valArray[0, middle], SearchPattern);
				if (!(res is int))
				{
					object bin = LookupBinary(valArray, middle + 1, high, SearchPattern, index, out Found);
					if (Found) return bin;
					return LookupBinary(valArray, low, middle, SearchPattern, index, out Found);
				}
				else
				{
					int i = (int)res;
					if (i < 0) low = middle + 1;
					else if (i == 0) 
					{
						Found = true;
						return CellValue(valArray, index, middle);
					}
					else high = middle;
				}
			}

			low--;
			// For example, the slice 3..6 with every header greater than the pattern leaves low at
			// 3; after the step back low is 2, which is below start, so nothing is found.
			Found = low >= start && SameType(valArray[0, low], SearchPattern);
			if (Found) return CellValue(valArray, index, low);
			return TFlxFormulaErrorValue.ErrNA;	
		}
	}


	/// <summary>
	/// This class represents a VLOOKUP Formula.
	/// </summary>
	internal class TVLookupToken: TBaseLookupToken
	{
		/// <summary>
		/// Creates a new instance of TVLookupToken.
		/// </summary>
		/// <param name="ArgCount">Number of arguments for this token.</param>
		internal TVLookupToken(int ArgCount): base(ArgCount)
		{
		}


		/// <summary>
		/// Mirrors the HLOOKUP reader with rows and columns swapped: index counts columns right
		/// from Col1, and a column past Col2 gives #REF.
		/// </summary>
		private static object CellValue(ExcelFile Xls, int Sheet, int Col1, int Col2, int index, ref TSubTotalInfo STotal, int r)
		{
			if (Col1 + index - 1 > Col2) return TFlxFormulaErrorValue.ErrRef;

			
			return Xls.GetCellValueAndRecalc(Sheet, r, Col1 + index - 1, STotal.InSubTotal);
		}


		/// <summary>
		/// index is the 1-based column of the array; r is the matched row.
		/// </summary>
		private static object CellValue(object[,] valArray, int index, int r)
		{
			if (index - 1 >= valArray.GetLength(1) || index - 1 < 0) return TFlxFormulaErrorValue.ErrRef;

			return valArray[r, index - 1];
		}

		/// <summary>
		/// Scans the first column from Row1 down to Row2 and returns from the first row whose key
		/// compares equal to the pattern.
		/// </summary>
		protected override object LookupLinear(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal)
		{
			int tmp = 0;
			OrderRange(ref tmp, ref tmp, ref Row1, ref Col1, ref Row2, ref Col2);

			for (int r = Row1; r <= Row2; r++)
			{
				object res = CompareValues(Xls.GetCellValueAndRecalc(Sheet, r, Col1, STotal.InSubTotal), SearchPattern);

				if (res is int)
				{
					int i = (int)res;
					if (i == 0) return CellValue(Xls, Sheet, Col1, Col2, index, ref STotal, r);
				}
			}

			return TFlxFormulaErrorValue.ErrNA;
		}

		protected override object LookupLinear(object[,] valArray, object SearchPattern, int index)
		{
			// c here runs over array rows, reading column 0 of each.
			for (int c = 0; c < valArray.GetLength(0); c++)
			{
				object res = CompareValues(valArray[c, 0], SearchPattern);

				if (res is int)
				{
					int i = (int)res;
					if (i == 0) return CellValue(valArray, index, c);
				}
			}

			return TFlxFormulaErrorValue.ErrNA;
		}
		
		protected override object LookupBinary(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal)
		{
			int tmp = 0;
			OrderRange(ref tmp, ref tmp, ref Row1, ref Col1, ref Row2, ref Col2);
			bool tmp2;
			return LookupBinary(Xls, Sheet, Row1, Col1, Row2, Col2, SearchPattern, index, STotal, out tmp2);
		}

		/// <summary>
		/// Same binary search as the HLOOKUP version, but down the key column Col1, with positions
		/// counted from Row1. Keys that cannot be ordered split the search into the rows below them
		/// first, then the rows above.
		/// </summary>
		private object LookupBinary(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal, out bool Found)
		{
			int arraysize = Row2 - Row1 + 1;
			int low = 0;
			int high = arraysize;
			while (low < high)
			{
				int middle = (low + high) / 2;
				object o = Xls.GetCellValueAndRecalc(Sheet, Row1 + middle, Col1, STotal.InSubTotal);
				object res = o == null? null: CompareValues(o, SearchPattern);
				if (!(res is int))
				{
					object bin = LookupBinary(Xls, Sheet, Row1 + middle + 1, Col1, Row2, Col2, SearchPattern, index, STotal, out Found);
					if (Found) return bin;
					return LookupBinary(Xls, Sheet, Row1, Col1, Row1 + middle - 1, Col2, SearchPattern, index, STotal, out Found);
				}
				else
				{
					int i = (int)res;
					if (i < 0) low = middle + 1;
					else
					{
						if (i == 0) 
						{
							Found = true;
							return CellValue(Xls, Sheet, Col1, Col2, index, ref STotal, Row1 + middle);
						}
						else high = middle;
					}
				}
			}

			low--;
			// The last key below the pattern is used only if SameType accepts it; -1 means every
			// key was greater.
			Found = low >= 0 && SameType(Xls.GetCellValueAndRecalc(Sheet, Row1 + low, Col1, STotal.InSubTotal), SearchPattern);
			if (Found) return CellValue(Xls, Sheet, Col1, Col2, index, ref STotal, Row1 + low);
			return TFlxFormulaErrorValue.ErrNA;
		}

		protected override object LookupBinary(object[,] valArray, object SearchPattern, int index)
		{
			bool f;
			return LookupBinary(valArray, 0, valArray.GetLength(0), SearchPattern, index, out f);
		}

		/// <summary>
		/// Row-wise counterpart of the HLOOKUP array search. start guards the step back of low in
		/// the same way.
		/// </summary>
		private object LookupBinary(object[,] valArray, int low, int high, object SearchPattern, int index, out bool Found)
		{
			int start = low;
			while (low < high)
			{
				int middle = (low + high) / 2;
				object res = CompareValues(valArray[middle, 0], SearchPattern);
				if (!(res is int))
				{
					object bin = LookupBinary(valArray, middle + 1, high, SearchPattern, index, out Found);
					if (Found) return bin;
					return LookupBinary(valArray, low, middle, SearchPattern, index, out Found);
				}
				else
				{
					int i = (int)res;
					if (i < 0) low = middle + 1;
					else if (i == 0) 
					{
						Found = true;
						return CellValue(valArray, index, middle);
					}
					else high = middle;
				}
			}

			low--;
			Found = low >= start && SameType(valArray[low, 0], SearchPattern);
			if (Found) return CellValue(valArray, index, low);
			return TFlxFormulaErrorValue.ErrNA;	
		}
	}

	/// <summary>
	/// This class represents an INDEX Formula.
	/// </summary>
	internal class TIndexToken: TBaseParsedToken
	{
		/// <summary>
		/// Creates a new instance of TIndexToken.
		/// </summary>
		/// <param name="ArgCount">Number of arguments for this token.</param>
		internal TIndexToken(int ArgCount): base(ArgCount)
		{
		}

		/// <summary>
		/// Arguments are popped in reverse: area, column and row, then the reference. A column or
		/// row left at -1 was not given, and 0 was given explicitly. Area defaults to 1.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int Area = 1;
			if (FArgCount > 3)
			{
				object vArea = FTokenList.EvaluateToken(wi);
				if (vArea is TFlxFormulaErrorValue) return vArea;
				if (!GetUInt(vArea, out Area)) return TFlxFormulaErrorValue.ErrValue;
			}

			int ColNum = -1;
			if (FArgCount > 2)
			{
				object vColNum = FTokenList.EvaluateToken(wi);
				if (vColNum is TFlxFormulaErrorValue) return vColNum;
				if (!GetUInt(vColNum, out ColNum)) return TFlxFormulaErrorValue.ErrValue;
			}

			int RowNum = -1;
			object vRowNum = FTokenList.EvaluateToken(wi);
			if (vRowNum is TFlxFormulaErrorValue) return vRowNum;
			// A missing row argument keeps RowNum at -1 rather than failing the integer
			// conversion.
			if (!(vRowNum is TMissingArg) && !GetUInt(vRowNum, out RowNum)) return TFlxFormulaErrorValue.ErrValue;

			TAddressList aRef;
			object[,] aArr;
			object ret = GetRangeOrArray(FTokenList, wi, out aRef, out aArr, TFlxFormulaErrorValue.ErrRef, true);
			if (ret is TFlxFormulaErrorValue) return ret;
			// For arrays only area 1 exists, and a missing or zero index selects the first row or
			// column. For example, in a 3x2 array, row 0 and column 2 read aArr[0,1].
			if (aArr != null)
			{
				if (Area != 1) return TFlxFormulaErrorValue.ErrRef;

				if (ColNum <= 0) ColNum = 1;
				if (RowNum <= 0) RowNum = 1;
				if (RowNum > aArr.GetLength(0)) return TFlxFormulaErrorValue.ErrRef;
				if (ColNum > aArr.GetLength(1)) return TFlxFormulaErrorValue.ErrRef;
				return aArr[RowNum - 1, ColNum - 1];
			}

			if (Area < 1 || Area > aRef.Length) return TFlxFormulaErrorValue.ErrRef;
			// The area list is indexed from the end: with 3 areas, area 1 maps to entry 2 and area
			// 3 maps to entry 0.
			Area = aRef.Length - Area;
			TAddress a1 = aRef[Area][0];
			TAddress a2 = aRef[Area][1];

				
			// The selected area must lie on one sheet of one workbook.
			if (a1.wi.Xls != a2.wi.Xls || a1.Sheet != a2.Sheet) return TFlxFormulaErrorValue.ErrRef;
			// Without a column argument only a single-column area is accepted, and it is then read
			// as column 1.
			if (ColNum < 0)
			{
				if (a1.Col != a2.Col) return TFlxFormulaErrorValue.ErrRef;
				ColNum = 1;
			}
			// Without a row argument only a single-row area is accepted; any other area gives
			// #VALUE.
			if (RowNum < 0)
			{
				if (a1.Row != a2.Row) return TFlxFormulaErrorValue.ErrValue;
				RowNum = 1;
			}
			if (RowNum > 0 && ColNum > 0)
			{
				// For example, with an area B2:D5, row 3 and column 2 give row 4, column 3, which
				// is cell C4. Only the far edge is checked, against a2.
				int r = a1.Row + RowNum - 1;
				int c = a1.Col + ColNum - 1;
				if (r > a2.Row) return TFlxFormulaErrorValue.ErrRef;
				if (c > a2.Col) return TFlxFormulaErrorValue.ErrRef;

				return a1.wi.Xls.GetCellValueAndRecalc(a1.Sheet, r, c, STotal.InSubTotal);
			}

			// When the row or the column is 0, the area shrinks to the chosen row or column and
			// keeps its full span in the other direction. That strip is handed to the caller's
			// aggregate f instead of a single cell being read.
			if (RowNum > 0) 
			{
				int r = a1.Row + RowNum - 1;
				a1.Row = r;
				a2.Row = r;
			}

			if (ColNum > 0) 
			{
				int c = a1.Col + ColNum - 1;
				a1.Col = c;
				a2.Col = c;
			}
			
			return f.Agg(a1.wi, a1.Sheet, a2.Sheet, a1.Row, a1.Col, a2.Row, a2.Col, STotal);
		}
	}


	internal class TMatchToken: TBaseParsedToken
	{
		internal TMatchToken(int ArgCount): base(ArgCount)
		{
		}

		/// <summary>
		/// Match type is popped first and defaults to 1, then the lookup range or array, then the
		/// pattern. If the pattern or the match type is an array, one MATCH is computed per
		/// element.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int MatchType = 1;
			object[,] vArr = null;
			object[,] aArr = null;
			bool MatchTypeIsArray = false;
			if (FArgCount > 2)
			{
				object vMatchType = FTokenList.EvaluateToken(wi);
				if (vMatchType is TFlxFormulaErrorValue) return vMatchType;
				MatchTypeIsArray = IsArrayArgument(vMatchType, out vArr);
				if (!MatchTypeIsArray && !GetInt(vMatchType, out MatchType)) return TFlxFormulaErrorValue.ErrValue;
			}

			TAddress aRef1;
			TAddress aRef2;
			object[,] valArray;
			object ret = GetRangeOrArray(FTokenList, wi, out aRef1, out aRef2, out valArray, TFlxFormulaErrorValue.ErrNA, true);
			if (ret != null) return ret;
			if (aRef1 != null)
			{
				// A lookup range that spans workbooks or sheets gives #REF.
				if (aRef1.wi.Xls != aRef2.wi.Xls || aRef1.Sheet != aRef2.Sheet) return TFlxFormulaErrorValue.ErrRef;
			}
			object SearchPattern = FTokenList.EvaluateToken(wi);
			if (SearchPattern is TFlxFormulaErrorValue) return SearchPattern;

			if (IsArrayArgument(SearchPattern, out aArr) || vArr != null)
			{
				// Both inputs are brought to array form and must have compatible dimensions. An
				// error or non-integer value in one element is stored in that element's result
				// cell instead of ending the evaluation.
				FillArray(ref vArr, MatchType);
				FillArray(ref aArr, SearchPattern);
				if (!CompatibleDimensions(aArr, vArr)) return TFlxFormulaErrorValue.ErrNA;
				object[,] res = GetArrayObj(aArr, vArr);

				if (valArray != null)
				{
					for (int r = 0; r < res.GetLength(0); r++)
					{
						for (int c = 0; c < res.GetLength(1); c++)
						{
							SearchPattern = GetItem(aArr, r, c);
							if (SearchPattern is TFlxFormulaErrorValue) res[r, c] = SearchPattern;
							else
							{
								object m = GetItem(vArr, r, c);
								if (m is TFlxFormulaErrorValue) res[r, c] = m;
								else if (!GetInt(m, out MatchType)) res[r, c] = TFlxFormulaErrorValue.ErrValue;
								else res[r, c] = ConvertToAllowedObject(Match(valArray, SearchPattern, MatchType));
							}
						}
					}
				}
				else
					for (int r = 0; r < res.GetLength(0); r++)
					{
						for (int c = 0; c < res.GetLength(1); c++)
						{
							SearchPattern = GetItem(aArr, r, c);
							if (SearchPattern is TFlxFormulaErrorValue) res[r, c] = SearchPattern;
							else
							{
								object m = GetItem(vArr, r, c);
								if (m is TFlxFormulaErrorValue) res[r, c] = m;
								else if (!GetInt(m, out MatchType)) res[r, c] = TFlxFormulaErrorValue.ErrValue;
								else res[r, c] = ConvertToAllowedObject(Match(aRef1.wi.Xls, aRef1.Sheet, aRef1.Row, aRef1.Col, aRef2.Row, aRef2.Col, SearchPattern, MatchType, STotal));
							}
						}
					}

				return UnPack(res);
			}
			
			if (valArray != null) return Match(valArray, SearchPattern, MatchType);

			return Match(aRef1.wi.Xls, aRef1.Sheet, aRef1.Row, aRef1.Col, aRef2.Row, aRef2.Col, SearchPattern, MatchType, STotal);
		}

		/// <summary>
		/// The range must be a single row or column. Row and OtherRow are its bounds along that
		/// line, and results are 1-based positions; a single cell is walked as a row. Empty cells
		/// are skipped.
		/// </summary>
		internal static object Match(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int MatchType, TSubTotalInfo STotal)
		{
			int tmp1 = 0;
			int tmp2 = 0;

			OrderRange(ref tmp1, ref tmp2, ref Row1, ref Col1, ref Row2, ref Col2);
			if (Row1 != Row2 && Col1 != Col2) return TFlxFormulaErrorValue.ErrNA;
			int Row = Row1 != Row2? Row1: Col1;
			int OtherRow = Row1 != Row2? Row2: Col2;

			if (Row - 1 > OtherRow) return TFlxFormulaErrorValue.ErrRef;
			
			int besti = 0;
			for (int i = Row; i <= OtherRow; i ++)
			{
				object o = Row2 != Row1? Xls.GetCellValueAndRecalc(Sheet, i, Col1, STotal.InSubTotal): Xls.GetCellValueAndRecalc(Sheet, Row1, i, STotal.InSubTotal);
				if (o == null) continue;
				// Wildcards are only enabled for exact matching (match type 0).
				object res = CompareWithWildcards(o, SearchPattern, MatchType == 0);
				if (res is int)
				{
					int j = (int)res;
					if (j == 0 && MatchType == 0) return i - Row + 1;
					// For an approximate match the scan stops at the first value past the pattern
					// and returns the last candidate. For example, with 1,3,5, pattern 4 and type
					// 1, besti becomes 1, then 2, and the 5 returns 2. When the very first value
					// is already past the pattern, the result is #N/A.
					if (MatchType > 0 && (j > 0) || MatchType < 0 && (j < 0)) 
					{
						if (besti > 0) return besti;
						return TFlxFormulaErrorValue.ErrNA;
					}
					besti = i - Row + 1;
				}
			}
			
			// If the scan ends without passing the pattern, the last candidate is re-read and
			// accepted only when SameType agrees with the pattern.
			if (besti > 0 && MatchType != 0)
			{
				object o = Row2 != Row1? Xls.GetCellValueAndRecalc(Sheet, Row1 + besti - 1, Col1, STotal.InSubTotal): Xls.GetCellValueAndRecalc(Sheet, Row1, Col1 + besti - 1, STotal.InSubTotal);
				bool res = SameType(o, SearchPattern);
				if (res) return besti;
			}
				
			return TFlxFormulaErrorValue.ErrNA;
		}

		/// <summary>
		/// Array form: a two-dimensional array gives #N/A. j picks the dimension to walk, which is
		/// the rows when there is more than one row and otherwise the columns.
		/// </summary>
		internal static object Match(object[,] valArray, object SearchPattern, int MatchType)
		{
			if (valArray.GetLength(0) > 1 && valArray.GetLength(1) > 1) return TFlxFormulaErrorValue.ErrNA;
			int j = valArray.GetLength(0) > 1? 0: 1;
				
			for (int i = 0; i < valArray.GetLength(j); i++)
			{
				object res = j == 0? 
					CompareWithWildcards(valArray[i, 0], SearchPattern, MatchType == 0):
					CompareWithWildcards(valArray[0, i], SearchPattern, MatchType == 0);
				if (res is int)
				{
					int k = (int)res;
					if (k == 0 && MatchType == 0) return i + 1;
					if (MatchType > 0 && (k > 0) || MatchType < 0 && (k < 0)) 
					{
						// i is 0-based, so it equals the 1-based position of the previous element.
						if (i > 0) return i;
						return TFlxFormulaErrorValue.ErrNA;
					}
				}
			}
			// Reaching the end in approximate mode returns the last position with no type check. A
			// one-element array gives #N/A here.
			if (MatchType != 0 && valArray.GetLength(j) > 1) return valArray.GetLength(j);
			return TFlxFormulaErrorValue.ErrNA;
		}
	}


	internal class TLookupToken: TBaseParsedToken
	{
		internal TLookupToken(int ArgCount): base(ArgCount)
		{
		}

		/// <summary>
		/// With three arguments the result vector is popped first, then the lookup vector, then the
		/// pattern. With two arguments a single range or array is split into a search part and a
		/// result part.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			TAddress aRefDest1 = null;
			TAddress aRefDest2 = null;
			object[,] DestArr = null;

			if (FArgCount > 2) 
			{
				object dest = GetRangeOrArray(FTokenList, wi, out aRefDest1, out aRefDest2, out DestArr, TFlxFormulaErrorValue.ErrNA, true);
				if (dest != null) return dest;
				if (aRefDest1 != null)
				{
					if (aRefDest1.wi.Xls != aRefDest2.wi.Xls || aRefDest1.Sheet != aRefDest2.Sheet) return TFlxFormulaErrorValue.ErrValue;
				}
			}

			TAddress aRef1;
			TAddress aRef2;
			object[,] SearchArr;
			object search = GetRangeOrArray(FTokenList, wi, out aRef1, out aRef2, out SearchArr, TFlxFormulaErrorValue.ErrNA, true);
			if (search != null) return search;
			if (aRef1 != null)
			{
				if (aRef1.wi.Xls != aRef2.wi.Xls || aRef1.Sheet != aRef2.Sheet) return TFlxFormulaErrorValue.ErrValue;
			}

			if (FArgCount <= 2) 
			{
				SplitArrays(ref SearchArr, ref DestArr);
				SplitAddresses(ref aRef1, ref aRef2, ref aRefDest1, ref aRefDest2);
			}
			
			object SearchPattern = FTokenList.EvaluateToken(wi);
			if (SearchPattern is TFlxFormulaErrorValue) return SearchPattern;

			object match;
			// LOOKUP always matches approximately, using match type 1.
			if (SearchArr != null) match = TMatchToken.Match(SearchArr, SearchPattern, 1);
			else match = TMatchToken.Match(aRef1.wi.Xls, aRef1.Sheet, aRef1.Row, aRef1.Col, aRef2.Row, aRef2.Col, SearchPattern, 1, STotal);

			if (match is TFlxFormulaErrorValue) return match;
			if (!(match is int)) return TFlxFormulaErrorValue.ErrValue;

			int i = (int)match - 1;
			// A result array with at most one row is indexed by column; otherwise it must have
			// exactly one column.
			if (DestArr != null) 
			{
				bool invert = false;
				int res = DestArr.GetLength(0);
				if (res <= 1) 
				{
					res = DestArr.GetLength(1);
					invert = true;
				}
				else if (DestArr.GetLength(1) !=1) return TFlxFormulaErrorValue.ErrNA;


				if (i < 0 || i >= res) return TFlxFormulaErrorValue.ErrNA;
				if (invert) return DestArr[0, i];
				return DestArr[i, 0];
			}
			
			int r = aRefDest1.Row;
			int c = aRefDest1.Col;

			// A single-row result range advances by column, and a single-column range advances by
			// row; any other shape gives #N/A.
			if (aRefDest1.Row == aRefDest2.Row) c += i;
			else if (aRefDest1.Col == aRefDest2.Col) r += i;
			else return TFlxFormulaErrorValue.ErrNA;

			return aRefDest1.wi.Xls.GetCellValueAndRecalc(aRefDest1.Sheet, r, c, STotal.InSubTotal);

		}

		/// <summary>
		/// For an array with at least as many rows as columns, the first column becomes the search
		/// vector and the last column the result vector; otherwise the first and last rows are
		/// used. Both come back as one-row arrays. For example, a 4x2 array gives oi=2, with search
		/// from column 0 and result from column 1. A null array leaves both references untouched.
		/// </summary>
		private static void SplitArrays(ref object[,] valArray1, ref object[,] valArray2)
		{
			if (valArray1 == null) return;
			int j = 1;//if 0 index 1 else index 2.
			int oi = valArray1.GetLength(0);
			if (oi >= valArray1.GetLength(1))
			{
				j = 0;
				oi = valArray1.GetLength(1);
			}

			object[,] NewVal1 = new object[1, valArray1.GetLength(j)];
			valArray2 = new object[1, valArray1.GetLength(j)];
				
			if (j == 0)
			{
				for (int i = 0; i < valArray1.GetLength(j); i++)
				{
					NewVal1[0, i] = valArray1[i, 0];
					valArray2[0, i] = valArray1[i, oi - 1];
				}
			}
			else
			{
				for (int i = 0; i < valArray1.GetLength(j); i++)
				{
					NewVal1[0, i] = valArray1[0, i];
					valArray2[0, i] = valArray1[oi - 1, i];
				}
			}

			valArray1 = NewVal1;
		}
		

		private static void SplitAddresses(ref TAddress adr11, ref TAddress adr12, ref TAddress adr21, ref TAddress adr22)
		{
			//Splits only if adr1 and adr2 are not null. Otherwise the split was already done with the arrays.
			if (adr11 == null) return;

			// For a tall or square range the result range is the last column and the search range
			// shrinks to the first column. For a wide range the result is the last row and the
			// search shrinks to the first row. adr12 is changed in place.
			if (Math.Abs(adr12.Row - adr11.Row) >= Math.Abs(adr12.Col - adr11.Col))
			{
				adr21 = new TAddress(adr11.wi, adr11.BookName, adr11.Sheet, adr11.Row, adr12.Col);
				adr22 = new TAddress(adr11.wi, adr11.BookName, adr11.Sheet, adr12.Row, adr12.Col);

				adr12.Col = adr11.Col;
			}
			else
			{
				adr21 = new TAddress(adr11.wi, adr11.BookName, adr11.Sheet, adr12.Row, adr11.Col);
				adr22 = new TAddress(adr11.wi, adr11.BookName, adr11.Sheet, adr12.Row, adr12.Col);
				
				adr12.Row = adr11.Row;
			}
		}

	}


	internal sealed class TRankToken: TBaseParsedToken
	{
		internal TRankToken(int ArgCount): base(ArgCount)
		{
		}

		/// <summary>
		/// Order is popped first; 0, the default, ranks against larger values, and any other value
		/// ranks against smaller ones. The list must be a reference, because an array gives #REF.
		/// Result starts at 1 and grows by one for each number ahead of Number. If Number is not
		/// present, the result is #N/A. For example, 5,3,3,1 ranking 3 with order 0 gives 2.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi,  TBaseAggregate f, TSubTotalInfo STotal)
		{
			int Order = 0;
			if (FArgCount > 2) 
			{
				object vorder = FTokenList.EvaluateToken(wi);
				if (vorder is TFlxFormulaErrorValue) return vorder;
				if (!GetInt(vorder, out Order)) return TFlxFormulaErrorValue.ErrValue;
			}

			TAddressList aRefArray;
			object[,] aArr;
			object ret = GetRangeOrArray(FTokenList, wi, out aRefArray, out aArr, TFlxFormulaErrorValue.ErrNA, false);
			if (ret != null) return ret;
			if (aRefArray == null) return TFlxFormulaErrorValue.ErrRef;

			double Number;
			object Num = FTokenList.EvaluateToken(wi);
			if (Num is TFlxFormulaErrorValue) return Num;
			if (!GetDouble(Num, out Number)) return TFlxFormulaErrorValue.ErrValue;
			
			bool found = false;
			int result = 1;
			for (int i = 0; i < aRefArray.Length; i++)
			{
				TAddress[] aRef = aRefArray[i];
				// Only entries made of a start and an end address are ranked.
				if (aRef.Length == 2) 
				{

					if (aRef[0].wi.Xls != aRef[1].wi.Xls) return TFlxFormulaErrorValue.ErrRef;
					Rank(aRef[0].wi.Xls, aRef[0].Sheet, aRef[1].Sheet, aRef[0].Row, aRef[0].Col, aRef[1].Row, aRef[1].Col, Number, Order, STotal, ref found, ref result);
				}
				//else arefarray[i] contains an union range with a range union as argument. So it cannot have just 1 element.
			}
			
			if (found) return result;
			return TFlxFormulaErrorValue.ErrNA;
		}

		/// <summary>
		/// Walks every sheet, row and column of the three-dimensional block. Only cells whose value
		/// converts to a double take part. Found and Result accumulate across calls, so several
		/// areas add up to one rank.
		/// </summary>
		internal static void Rank(ExcelFile Xls, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, double Number, int Order, TSubTotalInfo STotal, ref bool Found, ref int Result)
		{
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);
			for (int sheet = Sheet1; sheet <= Sheet2; sheet++)
			{
				for (int r = Row1; r <= Row2; r++)
				{
					for (int c = Col1; c <= Col2; c++)
					{
						object cv = ConvertToAllowedObject(Xls.GetCellValueAndRecalc(sheet, r, c, STotal.InSubTotal));
						if (cv is double)
						{
							double cvd =(double) cv;
							if (cvd == Number) Found = true;
							else
							{
								if (cvd < Number && Order != 0) Result++;
								if (cvd > Number && Order == 0) Result++;
							}
						}
					}
				}
			}
		}
	}


	internal sealed class TAddressToken: TBaseParsedToken
	{
		internal TAddressToken(int ArgCount): base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi,  TBaseAggregate f, TSubTotalInfo STotal)
		{
			// These values are used for arguments that are not given: row 0, column 0, absolute
			// type 1, A1 style and no sheet name. DoOneArg turns the five values into the address
			// text.
			object[] Values = new object[]{0, 0, 1, true, string.Empty};
			return DoArguments(FTokenList, wi, FArgCount, ref Values, new TArgType[]{TArgType.Int, TArgType.Int, TArgType.Int, TArgType.Boolean, TArgType.String}, false);

		}

		protected override object DoOneArg(object[] Values)
		{
			return CalcAddress((int)Values[0], (int)Values[1], (int)Values[2], (bool)Values[3], (string)Values[4]);
		}

		private static object CalcAddress(int Row, int Col, int AbsNum, bool NotRC, string SheetName)
		{
			if (!NotRC) return TFlxFormulaErrorValue.ErrNA; //unless we have an R1C1 engine...

			if (AbsNum <= 0 || AbsNum > 8) return TFlxFormulaErrorValue.ErrValue;
			// Types 5 to 8 wrap onto 1 to 4; for example, 6 gives (5 % 4) + 1 = 2.
			AbsNum = (AbsNum -1)%4 + 1;			
			if (Col <= 0 || Col > FlxConsts.Max_Columns + 1) return TFlxFormulaErrorValue.ErrValue;
			if (Row <= 0 || Row > FlxConsts.Max_Rows + 1) return TFlxFormulaErrorValue.ErrValue;

			// The first flag is set for types 1 and 2 and the second for types 1 and 3. This
			// matches ADDRESS's absolute-row and absolute-column cases, so type 1 makes both
			// absolute and type 4 makes neither.
			TCellAddress ad = new TCellAddress(SheetName, Row, Col ,AbsNum <= 2, (AbsNum & 1) != 0);

			return ad.CellRef;

		}

	}
}
