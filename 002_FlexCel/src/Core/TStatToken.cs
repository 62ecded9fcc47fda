/*
 * Evaluates statistical worksheet functions: standard deviation and variance, correlation,
 * covariance, and k-th smallest or largest. The standard-deviation and variance tokens make two
 * passes over their arguments and reset FTokenList.Position between them, so the first pass yields
 * the mean and the second the squared deviations from it. Correlation and covariance evaluate both
 * arguments as arrays and share CalcAvg, CalcStDev and Multiply. These helpers pair the cells of
 * two arrays by row-major position and skip any pair where either cell is not a double. The k-th
 * smallest and largest tokens also rewind, evaluating their data argument once for each requested
 * k.
 */
using System;

namespace FlexCel.Core
{
    #region TStatToken
		/// <summary>
		/// Base for tokens that use the static range-summing and paired-array helpers below; the
		/// helpers keep no state between calls.
		/// </summary>
		internal abstract class TStatToken: TBaseParsedToken
		{
			internal TStatToken(int ArgCount):base(ArgCount)
			{
			}

			/// <summary>
			/// Evaluates the next ArgCount tokens with aggregate f and accumulates them into one
			/// TAverageValue with a running Sum and ValueCount. Arrays are folded by f.AggArray,
			/// results that are already TAverageValue are merged, booleans count as 1 or 0, and
			/// other scalars go through f.AggAverages. The first error value, or any scalar that
			/// isn't a double after conversion, stops the loop and comes back in Sum.Err with
			/// HasErr set, so callers must check HasErr before using Sum.
			/// </summary>
			internal static TAverageValue ProcessRange(int ArgCount, TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal, bool CountAnything)
			{
				TAverageValue Sum = new TAverageValue(0, 0);
				for (int i = 0; i < ArgCount; i++)
				{
					object v = FTokenList.EvaluateToken(wi, f, STotal);
					if (v is TFlxFormulaErrorValue)
					{
						Sum.HasErr = true;
						Sum.Err = (TFlxFormulaErrorValue)v;
						return Sum;
					}
					object[,] Arr = v as object[,];
					if (Arr != null)
					{
						v = f.AggArray(Arr);
					}

					TAverageValue avgagg = v as TAverageValue;
					if (avgagg != null) 
					{
						Sum.Sum += avgagg.Sum;
						Sum.ValueCount += avgagg.ValueCount;
					}
					else
					{
						v = ConvertToAllowedObject(v);
						if (v is bool)
						{
							if ((bool)v) v = 1.0;
							else v = 0.0;
						}
						if (v is double) f.AggAverages(Sum, (double)v);
						else 
						{
							Sum.HasErr = true;
							Sum.Err = TFlxFormulaErrorValue.ErrValue;
							return Sum;
						}
					}
				}
				return Sum;
			}
			
			/// <summary>
			/// Returns the sum of (x - XAvg) * (y - YAvg) over cell pairs where both cells are
			/// doubles. d00..d11 choose which dimensions must match: (0,0,1,1) needs equal shapes,
			/// and (0,1,1,0) needs X rows = Y columns and X columns = Y rows. A mismatch returns
			/// #N/A. Example: a 1x3 X with a 3x1 Y passes with (0,1,1,0) and pairs X[0,2]-Y[2,0],
			/// X[0,1]-Y[1,0] and X[0,0]-Y[0,0].
			/// </summary>
			internal static object Multiply(object[,] XValueArray, object[,] YValueArray, double XAvg, double YAvg,int d00, int d10, int d01, int d11)
			{
				if (XValueArray.GetLength(d00) != YValueArray.GetLength(d10) || XValueArray.GetLength(d01) != YValueArray.GetLength(d11)) return TFlxFormulaErrorValue.ErrNA;
				double Result = 0;

				int fyc;
				// Y is walked backwards in its own row-major order whatever d00..d11 are, so X and
				// Y cells are matched by linear position; this works for both shape checks because
				// the element counts are then equal.
				int FYCols = fyc = YValueArray.GetLength(1)-1;
				int FYRows = YValueArray.GetLength(0);
				int YRow = FYRows - 1;
				for (int i = XValueArray.GetLength(d00) - 1; i >= 0; i--)
					for (int j = XValueArray.GetLength(d01) - 1; j >= 0; j--)
					{
						if (XValueArray[i,j] is double && YValueArray[YRow,fyc] is double) 
						{
							Result += ((double)XValueArray[i,j] - XAvg) * ((double)YValueArray[YRow,fyc] - YAvg);
						}
						// Step Y back one cell, wrapping to the last column of the previous row.
						fyc--;
						if (fyc < 0)
						{
						  fyc = FYCols;
						  YRow--;
						}
					}
				return Result;
			}

			/// <summary>
			/// Computes the means of X and Y over the same pairs Multiply uses, so a cell whose
			/// partner is not a double is left out of both means. Returns null on success, #N/A on
			/// a shape mismatch and #DIV/0! when no pair qualifies; in both error cases the
			/// averages stay 0.
			/// </summary>
			internal static object CalcAvg(object[,] XValueArray, object[,] YValueArray, out double Count, out double XAvg, out double YAvg,int d00, int d10, int d01, int d11)
			{
				Count = 0;
				XAvg = 0;
				YAvg = 0;
				if (XValueArray.GetLength(d00) != YValueArray.GetLength(d10) || XValueArray.GetLength(d01) != YValueArray.GetLength(d11)) return TFlxFormulaErrorValue.ErrNA;

				int fyc;
				int FYCols = fyc = YValueArray.GetLength(1)-1;
				int FYRows = YValueArray.GetLength(0);
				int YRow = FYRows-1;
				for (int i = XValueArray.GetLength(d00) - 1; i >= 0; i--)
					for (int j = XValueArray.GetLength(d01) - 1; j >= 0; j--)
					{
						if (XValueArray[i,j] is double && YValueArray[YRow,fyc] is double) 
						{
							XAvg += (double)XValueArray[i,j];
							YAvg += (double)YValueArray[YRow,fyc];
							Count++;
						}

						fyc --;
						if (fyc < 0)
						{
							fyc = FYCols;
							YRow --;
						}
					}

				if (Count <= 0) return TFlxFormulaErrorValue.ErrDiv0;
				XAvg = XAvg / Count;
				YAvg = YAvg / Count;
				return null;
			}

			/// <summary>
			/// Despite the out names, XStDev and YStDev receive the sums of squared deviations from
			/// XAvg and YAvg, neither divided nor rooted, and callers combine them. Pairing and
			/// shape rules are the same as in Multiply.
			/// </summary>
			internal static object CalcStDev(object[,] XValueArray, object[,] YValueArray, double XAvg, double YAvg, out double XStDev, out double YStDev,int d00, int d10, int d01, int d11)
			{
				XStDev = 0;
				YStDev = 0;
				if (XValueArray.GetLength(d00) != YValueArray.GetLength(d10) || XValueArray.GetLength(d01) != YValueArray.GetLength(d11)) return TFlxFormulaErrorValue.ErrNA;
				
				int fyc;
				int FYCols = fyc = YValueArray.GetLength(1)-1;
				int FYRows = YValueArray.GetLength(0);
				int YRow = FYRows-1;
				double SumXD2 = 0;
				double SumYD2 = 0;

				for (int i = XValueArray.GetLength(d00) - 1; i >= 0; i--)
					for (int j = XValueArray.GetLength(d01) - 1; j >= 0; j--)
					{
						if (XValueArray[i,j] is double && YValueArray[YRow,fyc] is double) 
						{
							double d = (double)XValueArray[i,j] - XAvg;
							SumXD2 += d * d;
							double d2 = (double)YValueArray[YRow,fyc] - YAvg;
							SumYD2 += d2 * d2;
						}

						fyc --;
						if (fyc < 0)
						{
							fyc = FYCols;
							YRow --;
						}						
					}

				XStDev = SumXD2;
				YStDev = SumYD2;
				return null;
			}
		}
    #endregion

	#region TBaseStDevToken
		/// <summary>
		/// Takes the square root of the squared deviations divided by the count minus FNOfs: FNOfs
		/// 1 divides by n - 1 and FNOfs 0 by n. FCountAnything picks the average aggregate instance
		/// and the squared-difference mode.
		/// </summary>
		internal abstract class TBaseStDevToken: TStatToken
		{
			private int FNOfs;
			protected bool FCountAnything;

			internal TBaseStDevToken(int ArgCount, int NOfs, bool aCountAnything):base(ArgCount)
			{
				FNOfs = NOfs;
				FCountAnything = aCountAnything;
			}

			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{
				TAverageAggregate agg = FCountAnything? TAverageAggregate.InstanceA: TAverageAggregate.Instance0;

				// Saved so the second pass re-reads exactly the same argument tokens as the first.
				int StartPos = FTokenList.Position;

				TAverageValue Sum1 = ProcessRange(FArgCount, FTokenList, wi, agg, STotal, FCountAnything);
				if (Sum1.HasErr) return Sum1.Err;
				
				if (Sum1.ValueCount <= 0) return TFlxFormulaErrorValue.ErrDiv0;
				double Average = Sum1.Sum / Sum1.ValueCount;

				FTokenList.Position = StartPos;

				// Second pass: a fresh TSquaredDiffAggregate built from Average accumulates the
				// squared differences.
				TAverageValue Sum2 = ProcessRange(FArgCount, FTokenList, wi, new TSquaredDiffAggregate(Average, FCountAnything), STotal, FCountAnything);
				if (Sum2.HasErr) return Sum2.Err;

				// At least two values are required even when FNOfs is 0, so a single value gives
				// #DIV/0! here.
				if (Sum2.ValueCount <= 1) return TFlxFormulaErrorValue.ErrDiv0;

				// Example: values 2, 4, 6 give Average 4 and Sum2.Sum 4 + 0 + 4 = 8; FNOfs 1
				// returns sqrt(8/2) = 2 and FNOfs 0 returns sqrt(8/3) ≈ 1.633.
				return Math.Sqrt(Sum2.Sum / (Sum2.ValueCount - FNOfs));
			}
		}
	#endregion

	#region TStDevToken
		internal sealed class TStDevToken: TBaseStDevToken
		{
			/// <summary>
			/// Divides by n - 1 and averages with Instance0.
			/// </summary>
			internal TStDevToken(int ArgCount):base(ArgCount, 1, false)
			{
			}
		}
	#endregion

	#region TStDevPToken
		internal sealed class TStDevPToken: TBaseStDevToken
		{
			/// <summary>
			/// Divides by n and averages with Instance0.
			/// </summary>
			internal TStDevPToken(int ArgCount):base(ArgCount, 0, false)
			{
			}
		}
	#endregion
		
	#region TStDevAToken
		internal sealed class TStDevAToken: TBaseStDevToken
		{
			/// <summary>
			/// Divides by n - 1 and averages with InstanceA.
			/// </summary>
			internal TStDevAToken(int ArgCount):base(ArgCount, 1, true)
			{
			}
		}
	#endregion

	#region TStDevPAToken
		internal sealed class TStDevPAToken: TBaseStDevToken
		{
			/// <summary>
			/// Divides by n and averages with InstanceA.
			/// </summary>
			internal TStDevPAToken(int ArgCount):base(ArgCount, 0, true)
			{
			}
		}
	#endregion

	#region TCorrelToken
		/// <summary>
		/// Pearson correlation: the deviation-product sum from Multiply divided by the square root
		/// of the two squared-deviation sums from CalcStDev.
		/// </summary>
		internal sealed class TCorrelToken: TStatToken
		{
			private TCorrelToken():base(2)
			{
			}

			internal static readonly TCorrelToken Instance = new TCorrelToken();

			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{	
				// Both arguments are evaluated through TArrayAggregate, and the one evaluated
				// first is named Y. A result that is not an object[,], such as a scalar, ends in
				// #DIV/0! at the null check below.
				object arY = FTokenList.EvaluateToken(wi, TArrayAggregate.Instance, STotal);
				object[,] YArray = arY as object[,];

				object arX = FTokenList.EvaluateToken(wi, TArrayAggregate.Instance, STotal);
				object[,] XArray = arX as object[,];

				if (YArray == null || XArray == null) return TFlxFormulaErrorValue.ErrDiv0;
				object Result = null;
				double XAvg;
				double YAvg;
				double Count;
				double XStDev;
				double YStDev;
				// Different row counts select the transposed check (0,1,1,0), so a 3x1 range and a
				// 1x3 range are accepted; equal row counts also require equal column counts.
				if (YArray.GetLength(0) != XArray.GetLength(0))
				{
					// YArray is passed in the X position, so the locals XAvg and XStDev describe
					// YArray; the formula is symmetric, so the result is the same either way.
					object ret = CalcAvg(YArray, XArray, out Count, out XAvg, out YAvg,0, 1, 1, 0);
					if (ret != null) return ret;
					ret = CalcStDev(YArray, XArray, XAvg, YAvg, out XStDev, out YStDev,0, 1, 1, 0);
					if (ret != null) return ret;
					Result = Multiply(YArray, XArray, XAvg, YAvg, 0, 1, 1, 0);
					if (Result is TFlxFormulaErrorValue) return Result;
					if (!(Result is double)) return TFlxFormulaErrorValue.ErrNA;
				}
				else 
				{
					object ret = CalcAvg(YArray, XArray, out Count, out XAvg, out YAvg,0, 0, 1, 1);
					if (ret != null) return ret;
					ret = CalcStDev(YArray, XArray, XAvg, YAvg, out XStDev, out YStDev,0, 0, 1, 1);
					if (ret != null) return ret;
					Result = Multiply(YArray, XArray, XAvg, YAvg, 0, 0, 1, 1);
					if (Result is TFlxFormulaErrorValue) return Result;
					if (!(Result is double)) return TFlxFormulaErrorValue.ErrNA;
				}
				// Zero spread in either array, such as a constant column, gives #DIV/0!. Example:
				// X 1,2,3 and Y 2,4,6 have means 2 and 4, product sum 4 and squared sums 2 and 8,
				// so the result is 4/sqrt(16) = 1.
				if (XStDev <= 0 || YStDev <= 0) return TFlxFormulaErrorValue.ErrDiv0;		 
				return (double)Result / Math.Sqrt(XStDev * YStDev);
			}
		}
	#endregion

	#region TCoVarToken
		/// <summary>
		/// Covariance: the deviation-product sum divided by the number of paired doubles n.
		/// </summary>
		internal sealed class TCoVarToken: TStatToken
		{
			private TCoVarToken():base(2)
			{
			}
			internal static readonly TCoVarToken Instance = new TCoVarToken();

			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{	
				object arY = FTokenList.EvaluateToken(wi, TArrayAggregate.Instance, STotal);
				object[,] YArray = arY as object[,];

				object arX = FTokenList.EvaluateToken(wi, TArrayAggregate.Instance, STotal);
				object[,] XArray = arX as object[,];
				// A single double is wrapped as a 1x1 array so it can pair with a 1x1 partner.
				if (arY is double)
				{
					YArray = new object[1,1];
					YArray[0, 0] = arY;
				}
				if (arX is double)
				{
					XArray = new object[1,1];
					XArray[0, 0] = arX;
				}
				// Any other result that is not an array, such as an error or a string, gives
				// #VALUE!.
				if (YArray == null || XArray == null) return TFlxFormulaErrorValue.ErrValue;

				object Result = null;
				double XAvg;
				double YAvg;
				double Count;
				if (YArray.GetLength(0) != XArray.GetLength(0))
				{
					object ret = CalcAvg(YArray, XArray, out Count, out XAvg, out YAvg,0, 1, 1, 0);
					if (ret != null) return ret;
					Result = Multiply(YArray, XArray, XAvg, YAvg, 0, 1, 1, 0);
					if (Result is TFlxFormulaErrorValue) return Result;
					if (!(Result is double)) return TFlxFormulaErrorValue.ErrNA;
				}
				else 
				{
					object ret = CalcAvg(YArray, XArray, out Count, out XAvg, out YAvg,0, 0, 1, 1);
					if (ret != null) return ret;
					Result = Multiply(YArray, XArray, XAvg, YAvg, 0, 0, 1, 1);
					if (Result is TFlxFormulaErrorValue) return Result;
					if (!(Result is double)) return TFlxFormulaErrorValue.ErrNA;

				}
				if (Count <= 0) return TFlxFormulaErrorValue.ErrDiv0;
				// Example: X 1,2,3 and Y 2,4,6 give product sum 4 and Count 3, so the result is
				// 4/3 ≈ 1.333.
				return (double)Result / Count;
			}
		}
	#endregion

	#region TVarToken
		/// <summary>
		/// Variance without a square root: squared deviations from the mean divided by the count
		/// minus P. Unlike TBaseStDevToken, it takes the first-pass sum from EvaluateAvg2 and
		/// handles plain scalar results in its own loop.
		/// </summary>
		internal sealed class TVarToken: TRangeParsedToken
		{
			private int P;

			/// <summary>
			/// The argument count, a start argument of 0 and aCountAnything go to
			/// TRangeParsedToken; P is the divisor offset.
			/// </summary>
			internal TVarToken(int aArgCount, int aP, bool aCountAnything):base(aArgCount, 0, aCountAnything, false)
			{
				P = aP;
			}

			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{
				TAverageAggregate agg = CountAnything? TAverageAggregate.InstanceA: TAverageAggregate.Instance0;

				int StartPos = FTokenList.Position;

				// First pass; a result that is neither an error nor a TAverageValue becomes #N/A
				// below.
				object ret = EvaluateAvg2(FTokenList, wi, agg, STotal, false, false);
				if (ret is TFlxFormulaErrorValue) return ret;
				
				TAverageValue Sum1 = ret as TAverageValue;

				if (Sum1 == null)
				{
					return TFlxFormulaErrorValue.ErrNA;					
				}

				if (Sum1.ValueCount <= 0) return TFlxFormulaErrorValue.ErrDiv0;
				// Rewind so the loop below evaluates the same arguments again.
				FTokenList.Position = StartPos;
				double Average = Sum1.Sum / Sum1.ValueCount;
				TSquaredDiffAggregate f2 = new TSquaredDiffAggregate(Average,CountAnything);
				double Sqrt = 0;
				int SqrtCount = 0;

				for (int i = FStartArg; i < FArgCount; i++)
				{
					// Each argument is evaluated again with the squared-difference aggregate. A
					// TAverageValue carries the sum and count for a range. A plain value is
					// converted with GetDouble and its squared difference is added here, and a
					// value that can't be converted gives #VALUE!.
					object k = FTokenList.EvaluateToken(wi, f2, STotal);
					if (k is TFlxFormulaErrorValue) return k;

					TAverageValue Sum2 = k as TAverageValue;
					if (Sum2 == null)
					{
						double d;
						if (GetDouble(k, out d)) 
						{
							Sqrt += (d - Average) * (d - Average);
							SqrtCount ++;
						}
						else return TFlxFormulaErrorValue.ErrValue;
						continue;
					}

					if (Sum2.HasErr) return Sum2.Err;
					
					Sqrt += Sum2.Sum;
					SqrtCount += Sum2.ValueCount;
				}
				
				// With P 1, one value gives #DIV/0!; with P 0, a single value gives 0. Example: 2,
				// 4, 6 with P 1 give 8/(3 - 1) = 4.
				if (SqrtCount - P <= 0) return TFlxFormulaErrorValue.ErrDiv0;

				return Sqrt / (SqrtCount - P);
			}
		}
	#endregion

	#region TSmallLargeToken
		/// <summary>
		/// Picks the k-th value from the maximum side when DoMax is true, otherwise from the
		/// minimum side, using TMaxMinKAggregate; it takes two arguments.
		/// </summary>
		internal abstract class TSmallLargeToken: TBaseParsedToken
		{
            bool DoMax;
            
			protected TSmallLargeToken(bool aDoMax):base(2)
			{
				DoMax = aDoMax;
			}

			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{
				// k is evaluated before the data, which leaves the list positioned at the data
				// argument that CalcSmallLarge reads.
				object k = FTokenList.EvaluateToken(wi);
				if (k is TFlxFormulaErrorValue) return k;
				object[,] KArr, Arr;

				int ki;
				// A scalar k must pass GetInt and be at least 1; 0 or a negative value gives
				// #NUM!.
				if (!IsArrayArgument(k, out KArr, out Arr))
				{
                    if (!GetInt(k, out ki)) return (TFlxFormulaErrorValue.ErrValue);
				    if (ki <= 0) return(TFlxFormulaErrorValue.ErrNum);
				}
				else
				{
					//ARRAY
					int startPos = FTokenList.Position;
					// For an array of k values, the data argument is re-evaluated once for each
					// element from startPos, and each KArr cell is replaced by its result. A bad k
					// anywhere returns a single error for the whole call.
					for (int r = 0; r < KArr.GetLength(0); r++)
						for (int c = 0; c < KArr.GetLength(1); c++)
						{
							if (!GetInt(Arr[r, c], out ki)) return (TFlxFormulaErrorValue.ErrValue);
							if (ki <= 0) return(TFlxFormulaErrorValue.ErrNum);
							FTokenList.Position = startPos;
							KArr[r,c] = CalcSmallLarge(FTokenList, wi, ki, STotal);
						}
					return UnPack(KArr);
				}

				return CalcSmallLarge(FTokenList, wi, ki, STotal);
			}

			/// <summary>
			/// Runs the data argument through a new TMaxMinKAggregate for this k and folds arrays
			/// with AggArray. Errors pass through, doubles are returned as they are, and other
			/// values are converted with ExtToDouble, giving #VALUE! when that fails.
			/// </summary>
			private object CalcSmallLarge(TParsedTokenList FTokenList, TWorkbookInfo wi, int k, TSubTotalInfo STotal)
			{
				TMaxMinKAggregate f = new TMaxMinKAggregate(k, DoMax);
				object ret = FTokenList.EvaluateToken(wi, f, STotal);
				object[,] Arr = ret as object[,];
				if (Arr != null)
				{
                    ret = f.AggArray(Arr);
				}

				ret = ConvertToAllowedObject(ret);					
				// This test comes before the error check, so for k above 1 an aggregate whose Used
				// flag is false gives #NUM! even when the data produced an error.
				if (!f.Used && k != 1) return TFlxFormulaErrorValue.ErrNum;
				if (ret is TFlxFormulaErrorValue) return ret;
				if (ret is double) return ret;
				
				double ret2;
				if (!ExtToDouble(ret, out ret2)) return TFlxFormulaErrorValue.ErrValue;
				return ret2;
			}
		}
	#endregion

	#region TLargeToken
		/// <summary>
		/// Shared instance with DoMax true.
		/// </summary>
		internal sealed class TLargeToken: TSmallLargeToken
		{
			private TLargeToken():base(true)
			{
			}

			internal static readonly TLargeToken Instance = new TLargeToken();
		}
    #endregion
        
	#region TSmallToken
		/// <summary>
		/// Shared instance with DoMax false.
		/// </summary>
		internal sealed class TSmallToken: TSmallLargeToken
		{
			private TSmallToken():base(false)
			{
			}

			internal static readonly TSmallToken Instance = new TSmallToken();
		}
	#endregion
}
