/*
 * Evaluates SUBTOTAL: it reads the function number, sets the shared TSubTotalInfo flags and passes
 * the range arguments to the matching aggregate. Numbers above 100 select the same function with
 * IgnoreHidden set. Max, min and sum go through the base TRangeParsedToken evaluation, and the
 * EvalOne override here folds values using the First and FunctionNumber fields that Evaluate sets.
 */
namespace FlexCel.Core
{
	#region TSubTotalToken
		internal sealed class TSubTotalToken: TRangeParsedToken
		{
			internal TSubTotalToken(int ArgCount):base(ArgCount, 1, false, false)
			{
			}

			/// <summary>
			/// Evaluation state kept on the token instance and read by EvalOne; both fields are set
			/// again at the start of each Evaluate.
			/// </summary>
			bool First;
			int FunctionNumber;
			internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
			{
				// The range arguments come before the function number in the token list. They are
				// flushed to reach it, and the position is then restored to j so they can be
				// evaluated properly.
				int j = FTokenList.Position;
				for (int i = FStartArg; i < FArgCount; i++)
				{
					FTokenList.Flush();
				}
				object fn = FTokenList.EvaluateToken(wi);
				if (fn is TFlxFormulaErrorValue) return fn;

				int func;
				if (!GetUInt(fn, out func)) return TFlxFormulaErrorValue.ErrValue;

				FTokenList.Position = j;
				First = true;
				STotal.InSubTotal = true;
				STotal.IgnoreHidden = false;
				// Example: 109 becomes 9, a sum with IgnoreHidden set, while 9 sums with it
				// cleared.
				if (func > 100)
				{
					func -= 100;
					STotal.IgnoreHidden = true;
				}
				FunctionNumber = func;
				switch (func)
				{
					case 1: //Average 
						object ret1 = EvaluateAvg(FTokenList, wi, TAverageAggregate.Instance0, STotal, false);
						// After the ranges are consumed, the function-number token is evaluated
						// again only to move past it, so the list ends after the whole call; every
						// supported case does this.
						FTokenList.EvaluateToken(wi);
						return ret1;

					case 2: //Count 
						object ret2 = EvaluateAvg(FTokenList, wi, TCountAggregate.Instance, STotal, true);
						FTokenList.EvaluateToken(wi);
						return ret2;

					case 3: //CountA
						object ret3 = EvaluateAvg(FTokenList, wi, TCountAAggregate.InstanceAll, STotal, true);
						FTokenList.EvaluateToken(wi);
						return ret3;

					case 4: //Max                    
						object fret = base.Evaluate(FTokenList, wi, TMaxAggregate.Instance0, STotal);
						FTokenList.EvaluateToken(wi);
						return fret;

					case 5: //Min
						object ret = base.Evaluate(FTokenList, wi, TMinAggregate.Instance0, STotal);
						FTokenList.EvaluateToken(wi);
						return ret;

					case 9: //Sum
						object ret4 = base.Evaluate(FTokenList, wi, TSumAggregate.Instance, STotal);
						FTokenList.EvaluateToken(wi);
						return ret4;

					case 6:  
					case 7:
					case 8:
					case 10:
					case 11:
						// These numbers are added to the unsupported-formula list when that list
						// exists, and then return #VALUE!.
						if (wi.Xls.FUnsupportedFormulaList != null) wi.Xls.FUnsupportedFormulaList.Add(new TUnsupportedFormula(TUnsupportedFormulaErrorType.FunctionalityNotImplemented, wi.Xls.UnsupportedFormulaCellAddress(), TXlsFunction.GetData(344).Name, wi.Xls.ActiveFileName));
						return TFlxFormulaErrorValue.ErrValue;
				}
				return TFlxFormulaErrorValue.ErrValue;
			}

			/// <summary>
			/// Folds one value into Result. Case 4 keeps the larger and case 5 the smaller, with
			/// First making the first value replace whatever Result started as; case 9 adds. Any
			/// other function number leaves Result unchanged.
			/// </summary>
			internal override void EvalOne(double d, ref double Result)
			{
				switch (FunctionNumber)
				{
                    case 4:
                        if (First || d > Result) Result = d;
                        First = false;
                        return;

                    case 5:
                        if (First || d < Result) Result = d;
                        First = false;
                        return;

                    case 9:
                        Result = Result + d;
                        return;
                }
            }
        }
    #endregion

}
