/*
 * Aggregations for formula functions: counting cells, minimum and maximum, k-th largest or
 * smallest, sums of squared, powered or absolute deviations around a given mean, and logical
 * AND/OR. Each class overrides three entry points of TBaseAggregate. Agg walks an ordered 3D range
 * sheet by sheet, row by row and column by column, skipping hidden rows when STotal.IgnoreHidden
 * is set, and reads each cell through GetCellValueAndRecalc and then ConvertToAllowedObject.
 * AggValues merges two partial results; in most classes an error value wins and null acts as
 * empty. AggArray does the same work over an in-memory array. The deviation classes take the mean
 * in their constructor, so the caller must compute it before using them.
 */
using System;
using FlexCel.Core;

namespace FlexCel.Core
{
	/// <summary>
	/// Counts cells in a range. Without CountBlanks it counts every cell whose converted value is
	/// non-null; with CountBlanks it counts only cells that are null or hold an empty string.
	/// </summary>
	internal class TCountAAggregate: TBaseAggregate
	{
		/// <summary>
		/// InstanceAll counts non-null values and InstanceBlank counts blanks; both are shared, and
		/// each keeps its single flag for its whole life.
		/// </summary>
		internal static readonly TCountAAggregate InstanceAll = new TCountAAggregate(false);
		internal static readonly TCountAAggregate InstanceBlank = new TCountAAggregate(true);

		private bool CountBlanks;
		internal TCountAAggregate(bool aCountBlanks)
		{
			this.CountBlanks = aCountBlanks;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			// The loops below run only when each lower bound is not above its upper bound, so the
			// bounds are ordered first.
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);

			int count = 0;
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++)
				for(int r = Row1; r <= Row2; r++)
				{
					// A hidden row is skipped as a whole, and only when the caller asks for it;
					// hidden columns are not checked.
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						// The value is read with recalculation, so formula cells give their
						// current results, and it is converted using the workbook's 1904-date
						// option.
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);
						// && binds tighter than ||, so this means (not counting blanks and the
						// value is non-null) or (counting blanks and the value is null or ""). For
						// cells 4, "" and empty, InstanceAll counts 2 because "" is non-null, and
						// InstanceBlank also counts 2.
						if (!CountBlanks && val != null || CountBlanks && (val == null || ((val is string) && ((string)val).Length == 0)))
							count++;
					}
				}

			// The count is returned in ValueCount with a zero Sum, so partial counts can be merged
			// with TAverageValue.Add in AggValues.
			return new TAverageValue(0, count);
		}

		/// <summary>
		/// An error on either side is returned as is. A null side yields the other side, and two
		/// nulls give null. Any other non-TAverageValue gives ErrValue.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			TAverageValue avg1 = val1 as TAverageValue;
			TAverageValue avg2 = val2 as TAverageValue;

			if (avg1 == null)
			{
				if (val1 == null) return avg2;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			if (avg2 == null)
			{
				if (val2 == null) return avg1;
				else return TFlxFormulaErrorValue.ErrValue;
			}
			
			return avg1.Add(avg2);
		}

		/// <summary>
		/// Applies the same blank or non-blank test to each array entry and adds straight into
		/// ValueCount.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			TAverageValue avg = new TAverageValue(0, 0);
			for(int r = 0; r < arr.GetLength(0); r++)
				for(int c = 0; c < arr.GetLength(1); c++)
					if (!CountBlanks && arr[r,c] != null || CountBlanks && (arr[r,c] == null || ((arr[r,c] is string) && ((string)arr[r,c]).Length == 0)))
						avg.ValueCount++;

			return avg;
		}
	}

	/// <summary>
	/// Finds the smallest numeric value. With CountAnything (InstanceA), cells holding TRUE or
	/// FALSE count as 1 or 0 and strings count as 0. Otherwise only doubles take part.
	/// </summary>
	internal class TMinAggregate: TBaseAggregate
	{
		internal static readonly TMinAggregate Instance0 = new TMinAggregate(false);
		internal static readonly TMinAggregate InstanceA = new TMinAggregate(true);

		private bool CountAnything;
		private TMinAggregate(bool aCountAnything)
		{
			this.CountAnything = aCountAnything;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);

			// min stays null until the first number is seen, so a range with no numbers returns
			// null rather than 0.
			object min = null;
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++)
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);
						// The first error value found ends the scan and becomes the result.
						if(val is TFlxFormulaErrorValue) return val;
						// With cells 5, TRUE and "x", InstanceA compares 5, 1 and 0 and returns 0,
						// while Instance0 returns 5.
						if (val is bool && CountAnything) val = ((bool)val) ? (double)1 : (double)0;
						if (val is string && CountAnything) val = (double)0;
						if (val is double)
						{
							if (min == null || (double)val < (double)min) min = (double)val;
						}
					}
				}

			return min;
		}

		/// <summary>
		/// Merges two partial minimums. An error on either side wins, and a null side yields the
		/// other. A value GetDouble cannot convert gives ErrValue; otherwise the smaller double is
		/// returned.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			double x1 = 0;
			// When both sides are null this returns null.
			if (val1 == null) return val2;
			if (!TBaseParsedToken.GetDouble(val1, out x1)) return TFlxFormulaErrorValue.ErrValue;
			
			double x2 = 0;
			if (val2 == null) return val1;
			if (!TBaseParsedToken.GetDouble(val2, out x2)) return TFlxFormulaErrorValue.ErrValue;

			return Math.Min(x1, x2);
		}

		/// <summary>
		/// Only double entries are compared here, whatever CountAnything says; bools and strings in
		/// the array are skipped.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			object min = null;
			for(int r = 0; r < arr.GetLength(0); r++)
				for (int c = 0; c < arr.GetLength(1); c++)
				{
					if(arr[r,c] is double)
					{
						double x = (double)arr[r,c];
						if(min == null || (double)min > x) min = x;
						
					}
				}

			return min;
		}
	}

	/// <summary>
	/// Mirrors TMinAggregate but keeps the largest value. CountAnything maps cell booleans to 1 or
	/// 0 and strings to 0. The result is null when no number is found.
	/// </summary>
	internal class TMaxAggregate: TBaseAggregate
	{
		internal static readonly TMaxAggregate Instance0 = new TMaxAggregate(false);
		internal static readonly TMaxAggregate InstanceA = new TMaxAggregate(true);

		private bool CountAnything;
		private TMaxAggregate(bool aCountAnything)
		{
			this.CountAnything = aCountAnything;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);

			object max = null;
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++)
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);
						// The first error value ends the scan and is returned.
						if(val is TFlxFormulaErrorValue) return val;
						if (val is bool && CountAnything) val = ((bool)val) ? (double)1 : (double)0;
						if (val is string && CountAnything) val = (double)0;
						if (val is double)
						{
							// The first number replaces null; after that only a strictly greater
							// value replaces max.
							if (max == null || (double)val > (double)max) max = (double)val;
						}
					}
				}

			return max;
		}

		/// <summary>
		/// Uses the same merge rules as the minimum, ending in Math.Max.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			double x1 = 0;
			if (val1 == null) return val2;
			if (!TBaseParsedToken.GetDouble(val1, out x1)) return TFlxFormulaErrorValue.ErrValue;
			
			double x2 = 0;
			if (val2 == null) return val1;
			if (!TBaseParsedToken.GetDouble(val2, out x2)) return TFlxFormulaErrorValue.ErrValue;

			return Math.Max(x1, x2);
		}

		/// <summary>
		/// Only double entries take part; a result of null means the array held no doubles.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			object max = null;
			for(int r = 0; r < arr.GetLength(0); r++)
				for (int c = 0; c < arr.GetLength(1); c++)
				{
					if(arr[r,c] is double)
					{
						double x = (double)arr[r,c];
						if(max == null || (double)max < x) max = x;
						
					}
				}

			return max;
		}
	}

	/// <summary>
	/// Returns the k-th largest value (DoMax) or the k-th smallest value, with kesim as k. It keeps
	/// a buffer of the best k values seen, ordered from best to worst, instead of storing and
	/// sorting every value.
	/// </summary>
	internal class TMaxMinKAggregate: TBaseAggregate
	{
		int kesim;
		bool DoMax;
		/// <summary>
		/// Set to true by every entry point, so it records that this instance was used at least
		/// once.
		/// </summary>
		internal bool Used;

		internal TMaxMinKAggregate(int k, bool aDoMax)
		{
			kesim = k;
			DoMax = aDoMax;
			Used = false;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			Used = true;
			// A k below 1 gives ErrNum before any cell is read.
			if (kesim <= 0) return TFlxFormulaErrorValue.ErrNum;
			double[] Values = new double[kesim];
			int ValuesUsed = 0;

			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++)
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);
						if(val is TFlxFormulaErrorValue) return val;
						// Only doubles enter the buffer; booleans, strings and blanks are ignored.
						if (val is double) AddDouble(Values, ref ValuesUsed, (double)val);
					}
				}

			// Fewer than k numbers gives ErrNum; for example k = 3 with only two numeric cells.
			if (ValuesUsed != Values.Length) return TFlxFormulaErrorValue.ErrNum;
			// The buffer is ordered from best to worst, so its last slot holds the k-th value.
			return Values[kesim - 1];
		}

		/// <summary>
		/// Keeps Values[0..ValuesUsed) ordered by IsLess. While the buffer is not full, a value
		/// worse than the current last entry is appended and any other value is inserted in order.
		/// Once the buffer is full, inserting may push out the last entry or drop v.
		/// </summary>
		private void AddDouble(double[] Values, ref int ValuesUsed, double v)
		{
			if (ValuesUsed < Values.Length)
			{
				// A value equal to the last entry is not "less", so it takes the insert path; that
				// path stops at the equal entry and places v after it.
				if (ValuesUsed == 0 || IsLess(v, Values[ValuesUsed - 1])) Values[ValuesUsed] = v;
				else InsertIntoValues(Values, ValuesUsed, v);

				ValuesUsed++;
			}
			else InsertIntoValues(Values, ValuesUsed, v);
		}

		/// <summary>
		/// Walks from the end toward the front, shifting each entry worse than v one slot right,
		/// then writes v into the gap. Index Values.Length is never written, so shifting the last
		/// entry of a full buffer discards it, and v is dropped when it is worse than every kept
		/// value. For k = 2, DoMax and inputs 3, 7, 5, the buffer goes [3], then [7,3], then [7,5];
		/// the result is 5.
		/// </summary>
		private void InsertIntoValues(double[] Values, int ValuesUsed, double v)
		{
			int loc;
			for(loc = ValuesUsed - 1; loc >= 0; loc--)
			{
				if (!IsLess(Values[loc], v)) break;
				if (loc + 1 < Values.Length) Values[loc + 1] = Values[loc];
			}
				
			if (loc + 1 < Values.Length) Values[loc + 1] = v;
		}

		/// <summary>
		/// "Less" means ranked worse. For the k-th largest that is the smaller number, and for the
		/// k-th smallest it is the larger number.
		/// </summary>
		internal bool IsLess(double v1, double v2)
		{
			if (DoMax) return v1 < v2;
			return v1 > v2;
		}


		/// <summary>
		/// Partial results cannot be merged pairwise, so this marks the instance as used and
		/// returns ErrNA.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			Used = true;
			return TFlxFormulaErrorValue.ErrNA;
		}

		/// <summary>
		/// Runs the same top-k buffer over the array's double entries, with the same ErrNum rules
		/// for k below 1 and too few values.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			Used = true;
			if (kesim <= 0) return TFlxFormulaErrorValue.ErrNum;
			double[] Values = new double[kesim];
			int ValuesUsed = 0;

			for(int r = 0; r < arr.GetLength(0); r++)
				for (int c = 0; c < arr.GetLength(1); c++)
				{
					if(arr[r,c] is double)
					{
						double x = (double)arr[r,c];
						AddDouble(Values, ref ValuesUsed, x);
					}
				}

			if (ValuesUsed != Values.Length) return TFlxFormulaErrorValue.ErrNum;
			return Values[kesim - 1];
		}

	}

	/// <summary>
	/// Sums squared deviations from the fixed mean FAvg and counts the values used. With FAvg 2 and
	/// values 1 and 3, Sum becomes 1 + 1 = 2 and ValueCount becomes 2.
	/// </summary>
	internal class TSquaredDiffAggregate: TBaseAggregate
	{
		private double FAvg;
		private bool CountAnything;

		internal TSquaredDiffAggregate(double aAvg, bool aCountAnything)
		{
			this.FAvg = aAvg;
			this.CountAnything = aCountAnything;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);

			double Sum = 0;
			int ValueCount = 0;
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++) 
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);

						if(val is TFlxFormulaErrorValue) return val;
						// With CountAnything, booleans become 1 or 0 and strings become 0, so they
						// add to both Sum and ValueCount.
						if (CountAnything)
						{
							if (val is bool) val = ((bool)val) ? (double)1 : (double)0;
							if (val is string) val = (double)0;
						}
						if (val is double)
						{
							double x = ((double)val - FAvg);
							Sum += x * x;
							ValueCount++;
						}
					}
				}
			// Sum and ValueCount are returned together so the caller can divide by the count, or
			// by the count minus one, later.
			return new TAverageValue(Sum, ValueCount);
		}

		/// <summary>
		/// Errors win, a null side yields the other, and a non-TAverageValue gives ErrValue.
		/// Otherwise the two parts are combined by AddSquaredDiff using the same FAvg.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			TAverageValue avg1 = val1 as TAverageValue;
			TAverageValue avg2 = val2 as TAverageValue;

			if (avg1 == null) 
			{
				if (val1 == null) return avg2;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			if (avg2 == null)
			{
				if (val2 == null) return avg1;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			return avg1.AddSquaredDiff(avg2, FAvg);
		}

		/// <summary>
		/// Only double entries are counted, whatever CountAnything says.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			TAverageValue avg = new TAverageValue(0, 0);
			for(int r = 0; r < arr.GetLength(0); r++)
				for(int c = 0; c < arr.GetLength(1); c++)
					if(arr[r,c] is double)
					{
						double x = ((double)arr[r,c] - FAvg);
						avg.Sum += x * x;
						avg.ValueCount++;
					}

			return avg;
		}

		/// <summary>
		/// Folds one number into an existing accumulator in place; val1 is changed and nothing is
		/// returned.
		/// </summary>
		internal override void AggAverages(TAverageValue val1, double val2)
		{
			//En caso que puedan recibirse errores o valores inválidos, hay que chequear antes de agregarlos.
			double x = (val2 - FAvg);
			val1.Sum += x * x;
			val1.ValueCount++;

		}
	}

	/// <summary>
	/// Works like TSquaredDiffAggregate but raises each deviation to the integer power N, so odd N
	/// keeps the sign. With FAvg 2, N 3 and values 1 and 4, Sum = -1 + 8 = 7 and ValueCount = 2.
	/// </summary>
	internal class TNSquaredDiffAggregate: TBaseAggregate
	{
		private double FAvg;
		private bool CountAnything;
		private int N;

		internal TNSquaredDiffAggregate(double aAvg, bool aCountAnything, int aN)
		{
			this.FAvg = aAvg;
			this.CountAnything = aCountAnything;
			this.N = aN;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);

			double Sum = 0;
			int ValueCount = 0;
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++) 
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);

						if(val is TFlxFormulaErrorValue) return val;
						if (CountAnything)
						{
							if (val is bool) val = ((bool)val) ? (double)1 : (double)0;
							if (val is string) val = (double)0;
						}
						if (val is double)
						{
							double x = ((double)val - FAvg);
							Sum += Math.Pow(x, N);
							ValueCount++;
						}
					}
				}
			return new TAverageValue(Sum, ValueCount);
		}

		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			TAverageValue avg1 = val1 as TAverageValue;
			TAverageValue avg2 = val2 as TAverageValue;

			if (avg1 == null) 
			{
				if (val1 == null) return avg2;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			if (avg2 == null)
			{
				if (val2 == null) return avg1;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			// Merges with AddNSquaredDiff, passing both FAvg and N, after the usual error and null
			// checks.
			return avg1.AddNSquaredDiff(avg2, FAvg, N);
		}

		internal override object AggArray(object[,] arr)
		{
			TAverageValue avg = new TAverageValue(0, 0);
			for(int r = 0; r < arr.GetLength(0); r++)
				for(int c = 0; c < arr.GetLength(1); c++)
					if(arr[r,c] is double)
					{
						// Only doubles count here; each adds its deviation raised to N.
						double x = ((double)arr[r,c] - FAvg);
						avg.Sum += Math.Pow(x, N);
						avg.ValueCount++;
					}

			return avg;
		}

		internal override void AggAverages(TAverageValue val1, double val2)
		{
			//En caso que puedan recibirse errores o valores inválidos, hay que chequear antes de agregarlos.
			double x = (val2 - FAvg);
			// Changes the given accumulator in place, adding one powered deviation and one to the
			// count.
			val1.Sum += Math.Pow(x, N);
			val1.ValueCount++;

		}
	}

	/// <summary>
	/// Sums absolute deviations from FAvg and counts the values used. With FAvg 2 and values 1 and
	/// 4, Sum = 1 + 2 = 3 and ValueCount = 2.
	/// </summary>
	internal class TModDiffAggregate: TBaseAggregate
	{
		private double FAvg;
		private bool CountAnything;

		internal TModDiffAggregate(double aAvg, bool aCountAnything)
		{
			this.FAvg = aAvg;
			this.CountAnything = aCountAnything;
		}

		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);

			double Sum = 0;
			int ValueCount = 0;
			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++) 
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);

						if(val is TFlxFormulaErrorValue) return val;
						if (CountAnything)
						{
							if (val is bool) val = ((bool)val) ? (double)1 : (double)0;
							if (val is string) val = (double)0;
						}

						if (val is double)
						{
							double x = ((double)val - FAvg);
							Sum += Math.Abs(x);
							ValueCount++;
						}
					}
				}
			return new TAverageValue(Sum, ValueCount);
		}

		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			TAverageValue avg1 = val1 as TAverageValue;
			TAverageValue avg2 = val2 as TAverageValue;

			if (avg1 == null) 
			{
				if (val1 == null) return avg2;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			if (avg2 == null)
			{
				if (val2 == null) return avg1;
				else return TFlxFormulaErrorValue.ErrValue;
			}

			// Merges with AddModDiff after the same error, null and type checks as the other
			// deviation aggregates.
			return avg1.AddModDiff(avg2, FAvg);
		}

		internal override object AggArray(object[,] arr)
		{
			TAverageValue avg = new TAverageValue(0, 0);
			for(int r = 0; r < arr.GetLength(0); r++)
				for(int c = 0; c < arr.GetLength(1); c++)
					if(arr[r,c] is double)
					{
						double x = ((double)arr[r,c] - FAvg);
						avg.Sum += Math.Abs(x);
						avg.ValueCount++;
					}

			return avg;
		}

		/// <summary>
		/// Changes val1 in place by one absolute deviation and one count.
		/// </summary>
		internal override void AggAverages(TAverageValue val1, double val2)
		{
			//En caso que puedan recibirse errores o valores inválidos, hay que chequear antes de agregarlos.
			double x = (val2 - FAvg);
			val1.Sum += Math.Abs(x);
			val1.ValueCount++;
		}
	}

	/// <summary>
	/// Logical AND over a range. Any value ExtToBool converts to false makes the result false.
	/// Otherwise at least one convertible value gives true, and none gives ErrValue.
	/// </summary>
	internal class TAndAggregate: TBaseAggregate
	{
		internal static readonly TAndAggregate Instance = new TAndAggregate();

		private TAndAggregate()
		{
		}


		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			//We have to iterate through the cells even when there is only one, because in case of a 3Dref, Excel will return error
			//if there is mor tan one cell referenced (see TranslationTests.GetCellValue3DRefTrueFalse)
			bool anyTrue = false;
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);
			// For a single cell, the converted value is returned unchanged, without the hidden-row
			// check and without boolean conversion.
			if (Sheet1 == Sheet2 && Row1 == Row2 && Col1 == Col2) return ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(Sheet1, Row1,Col1, STotal.InSubTotal), wi.Xls.OptionsDates1904);

			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++) 
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);
						bool rez;
						// Cells ExtToBool cannot convert are skipped; the first false ends the
						// scan.
						if (TBaseParsedToken.ExtToBool(val, out rez)) 
						{
							if (!rez) return false;
							anyTrue = true;
						}
					}
				}

			if (anyTrue) return true;
			return TFlxFormulaErrorValue.ErrValue;
		}

		/// <summary>
		/// An error wins and a null side yields the other. Both sides must convert through
		/// ExtToBool, or the result is ErrValue.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;

			bool x1 = false;

			if (val1 == null) return val2; 
			if (!TBaseParsedToken.ExtToBool(val1, out x1)) return TFlxFormulaErrorValue.ErrValue;
			
			bool x2 = false;
			if (val2 == null) return val1;
			if (!TBaseParsedToken.ExtToBool(val2, out x2)) return TFlxFormulaErrorValue.ErrValue;

			return x1 && x2;
		}

		/// <summary>
		/// Only bool entries are considered. The first false returns false, and an array with no
		/// bool at all gives ErrValue.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			bool anyTrue = false;
			for (int r = 0; r < arr.GetLength(0); r++)
				for (int c = 0; c < arr.GetLength(1); c++)
				{
					if (arr[r,c] is bool)
					{
						if (!(bool)arr[r,c]) return false;
						anyTrue = true;
					}
				}

			if (anyTrue) return true;
			return TFlxFormulaErrorValue.ErrValue; 
		}
	}


	/// <summary>
	/// Logical OR over a range. Any value ExtToBool converts to true makes the result true.
	/// Otherwise at least one convertible value gives false, and none gives ErrValue.
	/// </summary>
	internal class TOrAggregate: TBaseAggregate
	{
		internal static readonly TOrAggregate Instance = new TOrAggregate();

		private TOrAggregate()
		{
		}


		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal)
		{
			//We have to iterate through the cells even when there is only one, because in case of a 3Dref, Excel will return error
			//if there is mor tan one cell referenced (see TranslationTests.GetCellValue3DRefTrueFalse)
			bool anyTrue = false;
			OrderRange(ref Sheet1, ref Sheet2, ref Row1, ref Col1, ref Row2, ref Col2);
			// For a single cell, the converted value is returned as is, skipping the hidden-row
			// check and the boolean conversion.
			if (Sheet1 == Sheet2 && Row1 == Row2 && Col1 == Col2) return ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(Sheet1, Row1,Col1, STotal.InSubTotal), wi.Xls.OptionsDates1904);

			for (int currSheet = Sheet1; currSheet <= Sheet2; currSheet++) 
				for(int r = Row1; r <= Row2; r++)
				{
					if(STotal.IgnoreHidden && wi.Xls.GetRowHidden(currSheet, r)) continue;

					for (int c = Col1; c <= Col2; c++)
					{
						object val = ConvertToAllowedObject(wi.Xls.GetCellValueAndRecalc(currSheet, r, c, STotal.InSubTotal), wi.Xls.OptionsDates1904);
						bool rez;
						// Values that cannot be converted are skipped; the first true ends the
						// scan.
						if (TBaseParsedToken.ExtToBool(val, out rez)) 
						{
							if (rez) return true;
							anyTrue = true;
						}
					}
				}

			if (anyTrue) return false;
			return TFlxFormulaErrorValue.ErrValue;
		}

		/// <summary>
		/// Uses the same error, null and conversion rules as the AND merge, returning x1 || x2.
		/// </summary>
		internal override object AggValues(object val1, object val2)
		{
			if (val1 is TFlxFormulaErrorValue) return val1;
			if (val2 is TFlxFormulaErrorValue) return val2;
			bool x1 = false;

			if (val1 == null) return val2;
			if (!TBaseParsedToken.ExtToBool(val1, out x1)) return TFlxFormulaErrorValue.ErrValue;
			
			bool x2 = false;
			if (val2 == null) return val1;
			if (!TBaseParsedToken.ExtToBool(val2, out x2)) return TFlxFormulaErrorValue.ErrValue;

			return x1 || x2;
		}

		/// <summary>
		/// Only bool entries are considered. The first true returns true, and an array with no bool
		/// gives ErrValue.
		/// </summary>
		internal override object AggArray(object[,] arr)
		{
			bool anyTrue = false;
			for (int r = 0; r < arr.GetLength(0); r++)
				for (int c = 0; c < arr.GetLength(1); c++)
				{
					if (arr[r,c] is bool)
					{
						if ((bool)arr[r,c]) return true;
						anyTrue = true;
					}
				}

			if (anyTrue) return false;
			return TFlxFormulaErrorValue.ErrValue; 
		}
	}

}
