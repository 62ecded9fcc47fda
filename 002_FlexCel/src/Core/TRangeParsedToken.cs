/*
 * Base for worksheet functions that fold numeric arguments, such as SUM, MIN and AVERAGE. Evaluate
 * reduces each argument to one double and passes it to the overridable EvalOne, which subclasses
 * use to update the running result. EvaluateAvg and EvaluateAvg2 instead build a TAverageValue
 * holding both a sum (or product) and a count, which the caller turns into an average or a count.
 * TAverageValue also offers merge helpers for the sum, product and deviation sums.
 */
using System;
using System.Globalization;
namespace FlexCel.Core
{
	/// <summary>
	/// Used as base for parsed tokens that work on ranges (used as arguments).
	/// </summary>
	internal abstract class TRangeParsedToken: TBaseParsedToken
	{
		protected int FStartArg; //Used for functions that have a parameter or two before the actual arguments (substotal, counta and max).
        protected bool CountAnything; //For counta, count all arguments.
		protected bool IgnoreMissingArg; //for functions that ignore missing args.

		internal TRangeParsedToken(int ArgCount, int StartArg, bool aCountAnything, bool aIgnoreMissingArg):base(ArgCount)
		{
			FStartArg = StartArg;
			CountAnything = aCountAnything;
			IgnoreMissingArg = aIgnoreMissingArg;
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			double Result = 0;
			// Arguments before FStartArg are not read here; the loop evaluates one token for each
			// of the remaining arguments.
			for (int i = FStartArg; i < FArgCount; i++)
			{
				object v  = FTokenList.EvaluateToken(wi, f, STotal);
				object[,] v2 = v as object[,];
				// An array argument is reduced by the aggregate to a single value before the
				// checks below.
				if (v2 != null) v = f.AggArray(v2);
				if (v is TFlxFormulaErrorValue) return v;
				// Empty values add nothing and do not reach EvalOne.
				if (v == null) continue;
				if (IgnoreMissingArg && v is TMissingArg) continue;
				
				double d;
				if (ExtToDouble(v, out d))
				{
					EvalOne(d, ref Result);
				}
				else return TFlxFormulaErrorValue.ErrValue;
			}
			return Result;
		}

		internal object EvaluateAvg(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal, bool ReturnCount)
		{
			// When counting, errors are passed as ignorable, so COUNT skips an error argument
			// instead of failing.
			object o = EvaluateAvg2(FTokenList, wi, f, STotal, ReturnCount, false);
			if (o is TFlxFormulaErrorValue) return o;
			TAverageValue av = o as TAverageValue;
			if (av == null) return TFlxFormulaErrorValue.ErrNA;

            if (ReturnCount) return (double)av.ValueCount;
            if (av.ValueCount == 0) return TFlxFormulaErrorValue.ErrDiv0;
            // E.g. values 2, 4 and 9 give Sum 15 and ValueCount 3, so the average is 5; with no
            // values the result is #DIV/0!.
            return av.Sum/av.ValueCount;
		}

		/// <summary>
		/// Collects a running sum, or a product when Multiply is set, together with the number of
		/// values that took part. In product mode the first value is added to the starting 0 and
		/// later values multiply it, so 2 then 8 gives 2 and then 16 with a count of 2. With
		/// IgnoreErrs an error value is not returned, and it goes through the conversions below
		/// like any other value.
		/// </summary>
		internal object EvaluateAvg2(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal, bool IgnoreErrs, bool Multiply)
		{
			int Count = 0;
			double Result = 0;
			for (int i = FStartArg; i < FArgCount; i++)
			{
				object v  = FTokenList.EvaluateToken(wi, f, STotal);
                object[,] v2 = v as object[,];
                if (v2 != null) v = f.AggArray(v2);

				if (!IgnoreErrs && v is TFlxFormulaErrorValue) return v;

                TAverageValue av = v as TAverageValue;
				if (av != null)
				{
					// An aggregated block with no values leaves the product unchanged.
					if (Multiply && Count > 0)
					{
						if (av.ValueCount > 0) Result *= av.Sum;
					}
					else Result += av.Sum;
					Count += av.ValueCount;
					continue;
				}

                if (v is TMissingArg) 
				{
					// A missing argument is either skipped or counted as the number 0.
					if (IgnoreMissingArg) continue;
					else v = 0.0;
				}

                v = ConvertToAllowedObject(v);

				// For the A variants true becomes 1, false becomes 0 and any other non-number,
				// text included, becomes 0, so every non-empty value is counted.
				if (CountAnything)
				{
					if (v is bool) 
					{
						if ((bool)v) v = 1.0;
						else v = 0.0;
					}
					else if (v != null && !(v is Double)) v = 0.0;
				}
                
                string sv = v as string;
                // Text that reads as a number in the current culture, or as a date, is counted as
                // that number. A date becomes its serial number under the workbook's 1900 or 1904
                // date system. Other text stays text and is not counted.
                if (sv != null && sv.Length > 0)
                {
                    double d = 0;
                    if (TCompactFramework.ConvertToNumber(sv, ref d, CultureInfo.CurrentCulture))
                    {
                        v = d;
                    }
                    else
                    {
                        DateTime dtd;
                        if (TCompactFramework.ConvertDateToNumber(sv, out dtd))
                        {
                            v = FlxDateTime.ToOADate(dtd, Dates1904);
                        }
                    }
                }

				if (v is Double)
				{
					// Geometric means need positive values, so zero or a negative value gives
					// #NUM!.
					if (Multiply && ((double)v) <= 0) return TFlxFormulaErrorValue.ErrNum;
					if (Multiply && Count > 0) Result *= (double)v;
					else Result += (double)v;
					Count++;
				}
			}
			return new TAverageValue(Result, Count);
		}

		internal virtual void EvalOne(double d, ref double Result)
		{
		}
	}

	/// <summary>
	/// Running total and count shared by the average-like functions. Each helper returns a new
	/// object instead of changing this one. Merging with another TAverageValue adds the sums and
	/// counts. A value that GetDouble cannot read gives #VALUE!.
	/// </summary>
	internal class TAverageValue
    {
		internal double Sum;
		internal int ValueCount;
		internal bool HasErr;
		internal TFlxFormulaErrorValue Err;

		internal TAverageValue(double aSum, int aValueCount)
        {
			Sum = aSum;
			ValueCount = aValueCount;
			HasErr = false;
		}
		internal object Add(object v)
		{
			TAverageValue ov = v as TAverageValue;
			if (ov != null) return new TAverageValue(Sum + ov.Sum, ValueCount + ov.ValueCount);
			double d;
			if (!TBaseParsedToken.GetDouble(v, out d)) return TFlxFormulaErrorValue.ErrValue;
			return new TAverageValue(Sum + d, ValueCount + 1);
		}
		internal object Mult(object v)
		{
			TAverageValue ov = v as TAverageValue;
			if (ov != null) 
			{
				// An empty side has no product yet, so the other side is returned as it stands.
				if (ValueCount == 0) return ov;
				if (ov.ValueCount == 0) return this;
				return new TAverageValue(Sum * ov.Sum, ValueCount + ov.ValueCount);
			}
			double d;
			if (!TBaseParsedToken.GetDouble(v, out d)) return TFlxFormulaErrorValue.ErrValue;
			// The first value replaces the starting Sum instead of multiplying it, so starting
			// empty and adding 3 then 4 gives 3 and then 12.
			return new TAverageValue(ValueCount == 0 ? d : Sum * d, ValueCount + 1);
		}

		internal object AddSquaredDiff(object v, double Avg)
        {
			TAverageValue ov = v as TAverageValue;
			if (ov != null) return new TAverageValue(Sum + ov.Sum, ValueCount + ov.ValueCount);
			double d;
			if(!TBaseParsedToken.GetDouble(v, out d)) return TFlxFormulaErrorValue.ErrValue;
			// Adds one squared deviation: for d = 5 and Avg = 3 the sum grows by 4.
			return new TAverageValue(Sum + (d - Avg)*(d-Avg), ValueCount + 1);
		}

		internal object AddNSquaredDiff(object v, double Avg, int N)
        {
			TAverageValue ov = v as TAverageValue;
			if (ov != null) return new TAverageValue(Sum + ov.Sum, ValueCount + ov.ValueCount);
			double d;
			if(!TBaseParsedToken.GetDouble(v, out d)) return TFlxFormulaErrorValue.ErrValue;
			// Adds the N-th power of the deviation; for d = 1, Avg = 3 and N = 3 the sum grows by
			// -8, so odd powers keep the sign.
			return new TAverageValue(Sum + Math.Pow(d - Avg, N), ValueCount + 1);
		}

		internal object AddModDiff(object v, double Avg)
		{
			TAverageValue ov = v as TAverageValue;
			if (ov != null) return new TAverageValue(Sum + ov.Sum, ValueCount + ov.ValueCount);
			double d;
			if(!TBaseParsedToken.GetDouble(v, out d)) return TFlxFormulaErrorValue.ErrValue;
			// Adds the absolute deviation: for d = 1 and Avg = 3 the sum grows by 2.
			return new TAverageValue(Sum + Math.Abs(d - Avg), ValueCount + 1);
		}
    }
}
