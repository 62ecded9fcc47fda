/*
 * Worksheet functions built on TRangeParsedToken. Each token ignores the aggregate it is given and
 * passes its own to the shared code. SUM, SUMSQ, PRODUCT, MIN and MAX fold values through the base
 * Evaluate and their EvalOne override. AVERAGE, COUNT and their variants go through EvaluateAvg,
 * while GEOMEAN and HARMEAN derive their result from a TAverageValue. MIN, MAX and PRODUCT keep a
 * first-value flag on the instance and reset it at the start of each Evaluate.
 */
using System;


namespace FlexCel.Core
{

	/// <summary>
	/// An average function (avg).
	/// </summary>
	internal sealed class TAverageToken: TRangeParsedToken
	{
		internal TAverageToken(int ArgCount):base(ArgCount, 0, false, false){}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Computes the mean of numeric values only; text that is not a number and booleans
			// found as values are not counted.
			return EvaluateAvg(FTokenList, wi, TAverageAggregate.Instance0, STotal, false);
		}
    }

	/// <summary>
	/// An averageA function (averagea).
	/// </summary>
	internal sealed class TAverageAToken: TRangeParsedToken
	{
		internal TAverageAToken(int ArgCount):base(ArgCount, 0, true, false)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// The A variant counts every non-empty value, with text as 0 and true as 1, so values
			// 4, text and true give (4 + 0 + 1) / 3.
			return EvaluateAvg(FTokenList, wi, TAverageAggregate.InstanceA, STotal, false);
		}
	}

	/// <summary>
	/// A geometric mean function (GeoMean)
	/// </summary>
	internal sealed class TGeoMeanToken: TRangeParsedToken
	{
		internal TGeoMeanToken(int ArgCount):base(ArgCount, 0, false, false){}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Product mode: values 2 and 8 give a product of 16 and a count of 2.
			object o = EvaluateAvg2(FTokenList, wi, TGeoMeanAggregate.Instance, STotal, false, true);
			if (o is TFlxFormulaErrorValue) return o;
			TAverageValue av = o as TAverageValue;
			if (av == null) return TFlxFormulaErrorValue.ErrNA;
			// With no numeric values there is no mean, so #NUM! is returned.
			if (av.ValueCount == 0) return TFlxFormulaErrorValue.ErrNum;
			// Takes the count-th root of the product: 16 with a count of 2 gives 4.
			return Math.Pow(av.Sum, 1.0/(double)av.ValueCount);
		}
	}

	/// <summary>
	/// A harmonic mean function (HarMean)
	/// </summary>
	internal sealed class THarMeanToken: TRangeParsedToken
	{
		internal THarMeanToken(int ArgCount):base(ArgCount, 0, false, false){}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o = EvaluateAvg3(FTokenList, wi, THarMeanAggregate.Instance, STotal);
			if (o is TFlxFormulaErrorValue) return o;
			TAverageValue av = o as TAverageValue;
			if (av == null) return TFlxFormulaErrorValue.ErrNA;
			if (av.ValueCount == 0) return TFlxFormulaErrorValue.ErrNA;
			// The mean of the reciprocals is inverted: values 1, 2 and 4 give reciprocals summing
			// to 1.75, an average of 0.5833 and a result of about 1.714.
			double avg = av.Sum/((double)av.ValueCount);
			if (avg == 0) return TFlxFormulaErrorValue.ErrNum;
			return 1.0/avg;
		}

		/// <summary>
		/// Builds the sum of reciprocals and the value count. Unlike EvaluateAvg2 it has no
		/// handling for missing arguments and no date parsing of text.
		/// </summary>
		internal object EvaluateAvg3(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int Count = 0;
			double Result = 0;
			for (int i = FStartArg; i < FArgCount; i++)
			{
				object v  = FTokenList.EvaluateToken(wi, f, STotal);
				object[,] v2 = v as object[,];
				if (v2 != null) v = f.AggArray(v2);
				if (v is TFlxFormulaErrorValue) return v;
				TAverageValue av = v as TAverageValue;
				if (av != null)
				{
					Result += av.Sum;
					Count += av.ValueCount;
					continue;
				}

				v = ConvertToAllowedObject(v);
				if (CountAnything)
				{
                    if (v is bool)
                    {
                        if ((bool)v) v = 1.0;
                        else v = 0.0;
                    }
                    else if (v != null && !(v is Double)) v = 0.0;
				}

				if (v is string)
				{
					double d;
					// Text that reads as a number joins the mean; other text is skipped.
					if (ExtToDouble(v, out d)) v = d;
				}

				if (v is Double)
				{
					// A zero or negative value has no usable reciprocal here, so it gives #NUM!.
					if (((double)v) <= 0) return TFlxFormulaErrorValue.ErrNum;
					Result += 1.0/((double)v);
					Count++;
				}
			}
			return new TAverageValue(Result, Count);
		}
	}

	/// <summary>
	/// A summation function (sum).
	/// </summary>
	internal class TSumToken: TRangeParsedToken
	{
		internal TSumToken(int ArgCount):base(ArgCount, 0, false, true)
		{

		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// SUM starts at 0 and adds every value, so with no values the result is 0; missing
			// arguments are skipped.
			return base.Evaluate(FTokenList, wi, TSumAggregate.Instance, STotal);
		}

		internal override void EvalOne(double d, ref double Result)
		{
			Result += d;
		}
	}

	/// <summary>
	/// A summation function (sumsq).
	/// </summary>
	internal class TSumSqToken: TRangeParsedToken
	{
		internal TSumSqToken(int ArgCount):base(ArgCount, 0, false, true)
		{

		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			return base.Evaluate(FTokenList, wi, TSumSqAggregate.Instance, STotal);
		}

		internal override void EvalOne(double d, ref double Result)
		{
			// Each value adds its square: values 3 and 4 give 9 + 16 = 25.
			Result += d*d;
		}
	}

	/// <summary>
	/// A product function (product).
	/// </summary>
	internal class TProductToken: TRangeParsedToken
	{
		/// <summary>
		/// Tells EvalOne whether a value was already seen, since the running result starts at 0.
		/// </summary>
		bool AtLeastOne;
		internal TProductToken(int ArgCount):base(ArgCount, 0, false, true)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Must be reset here, because the token instance is evaluated again for each formula
			// evaluation.
			AtLeastOne = false;
			return base.Evaluate(FTokenList, wi, TProductAggregate.Instance, STotal);
		}

		internal override void EvalOne(double d, ref double Result)
		{
			// The first value replaces the starting 0 and later ones multiply: 2, 3 and 4 give 2,
			// then 6, then 24. With no values the result stays 0.
			if (AtLeastOne) Result *= d;
			else Result = d;

            AtLeastOne = true;
		}
	}

    /// <summary>
    /// A count function (count).
    /// </summary>
    internal class TCountToken : TRangeParsedToken
    {
        internal TCountToken(int ArgCount)
            : base(ArgCount, 0, false, false)
        {
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            // Counts numeric values only; errors are ignored because the count mode is passed as
            // IgnoreErrs.
            return EvaluateAvg(FTokenList, wi, TCountAggregate.Instance, STotal, true);
        }
    }

    /// <summary>
    /// A count function (countA).
    /// </summary>
    internal class TCountAToken : TRangeParsedToken
    {
        internal TCountAToken(int ArgCount)
            : base(ArgCount, 0, true, false)
        {
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            // Counts every non-empty value through the count path, with the A conversion applied.
            return EvaluateAvg(FTokenList, wi, TCountAAggregate.InstanceAll, STotal, true);
        }
    }

    /// <summary>
    /// A count function (countBlank).
    /// </summary>
    internal class TCountBlankToken : TRangeParsedToken
    {
        internal TCountBlankToken(int ArgCount)
            : base(ArgCount, 0, true, false)
        {
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            // Uses the same count path as COUNTA with a different aggregate instance.
            return EvaluateAvg(FTokenList, wi, TCountAAggregate.InstanceBlank, STotal, true);
        }
    }

    /// <summary>
    /// A minimun function (Min).
    /// </summary>
    internal sealed class TMinToken : TRangeParsedToken
    {
        /// <summary>
        /// True until the first value arrives, so that value replaces the starting 0 instead of
        /// being compared with it.
        /// </summary>
        bool First;
        internal TMinToken(int ArgCount)
            : base(ArgCount, 0, false, false)
        {
        }

        internal override void EvalOne(double d, ref double Result)
        {
            // The first value is always taken, so values 5 and 7 give 5 and not 0; with no values
            // the result stays 0.
            if (First || (d < Result)) Result = d;

            First = false;
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            First = true;
            // The flag is reset here because it lives on the instance and would otherwise carry
            // over from an earlier evaluation.
            return base.Evaluate(FTokenList, wi, TMinAggregate.Instance0, STotal);
        }
    }
    /// <summary>
    /// A minimun function (MinA).
    /// </summary>
    internal sealed class TMinAToken : TRangeParsedToken
    {
        bool First;
        internal TMinAToken(int ArgCount)
            : base(ArgCount, 0, true, false)
        {
        }

        internal override void EvalOne(double d, ref double Result)
        {
            // Differs from TMinToken only in the constructor flag and the aggregate instance.
            if (First || (d < Result)) Result = d;

            First = false;
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            First = true;
            return base.Evaluate(FTokenList, wi, TMinAggregate.InstanceA, STotal);
        }
    }

    /// <summary>
    /// A maximun function (max).
    /// </summary>
    internal sealed class TMaxToken : TRangeParsedToken
    {
        bool First;
        internal TMaxToken(int ArgCount)
            : base(ArgCount, 0, false, false)
        {
        }

        internal override void EvalOne(double d, ref double Result)
        {
            // The first value is always taken, so values -5 and -7 give -5 and not 0.
            if (First || (d > Result)) Result = d;

            First = false;
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            First = true;
            return base.Evaluate(FTokenList, wi, TMaxAggregate.Instance0, STotal);
        }
    }

    /// <summary>
    /// MAXA counterpart of TMaxToken; it differs only in the constructor flag and the aggregate
    /// instance.
    /// </summary>
    internal sealed class TMaxAToken : TRangeParsedToken
    {
        bool First;
        internal TMaxAToken(int ArgCount)
            : base(ArgCount, 0, true, false)
        {
        }

        internal override void EvalOne(double d, ref double Result)
        {
            if (First || (d > Result)) Result = d;

            First = false;
        }

        internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
            First = true;
            return base.Evaluate(FTokenList, wi, TMaxAggregate.InstanceA, STotal);
        }
    }
}
