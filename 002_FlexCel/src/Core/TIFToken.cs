/*
 * Evaluates the IF worksheet function over a token list whose arguments are read from last to
 * first. Evaluate first moves past the false and true branches to record where each starts, then
 * evaluates the condition. EvalOne later jumps back to the chosen branch only, evaluates it and
 * restores the list position so reading carries on after the whole IF. An array condition makes
 * both branches evaluate, and one value is picked per element.
 */
namespace FlexCel.Core
{
	/// <summary>
	/// An if function (if).
	/// </summary>
	internal sealed class TIFToken: TBaseParsedToken
	{
		private static readonly TIFToken Instance2 = new TIFToken(2);
		private static readonly TIFToken Instance3 = new TIFToken(3);
		
        private TIFToken(int ArgCount) : base(ArgCount)
		{
		}

		/// <summary>
		/// Hands out the shared token for 2 or 3 arguments; any other count gets a new token each
		/// call.
		/// </summary>
		internal static TIFToken Instance(int ArgCount)
        {
            switch (ArgCount)
            {
                case 2:
                    return Instance2;
                case 3:
                    return Instance3;
            }
            return new TIFToken(ArgCount);
        }

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int Pos = FTokenList.Position;
			// With a false branch present, Pos marks its start and Flush moves past it, so
			// TrueStart then marks the true branch; with two arguments Pos and TrueStart are
			// equal.
			if (FArgCount > 2) FTokenList.Flush();
			int TrueStart = FTokenList.Position;
			
			// Moves past the true branch so the next token read is the condition; from here on the
			// list position lies after every argument of this IF.
			FTokenList.Flush();
			object Cond = FTokenList.EvaluateToken(wi);
			if (Cond is TFlxFormulaErrorValue) return Cond;
			// An empty condition counts as false, so IF(empty cell, 1, 2) yields 2.
			if (Cond == null) Cond = false;

			object[,] ab;
			if (IsArrayArgument(Cond, out ab))
			{
				// Both branches are evaluated without an aggregate, since each array element may
				// choose either one.
				object Result1 = EvalOne(true, TrueStart, Pos, FTokenList, wi, null, STotal);
				object Result2 = EvalOne(false, TrueStart, Pos, FTokenList, wi, null, STotal);
				object[,] ab1 = Result1 as object[,];
				object[,] ab2 = Result2 as object[,];

                object[,] Result;
				SetupArray(ref ab, ref ab1, ref ab2, Cond, Result1, Result2, out Result);

				for (int i = 0; i < Result.GetLength(0); i++)
					for (int j = 0; j < Result.GetLength(1); j++)
					{
						// An element that is an error, or that cannot become a bool, stays in the
						// result as that error instead of picking a branch.
						Result[i, j] = GetCondition(GetItem(ab, i, j));
						if (Result[i, j] is bool)
						{
							if (((bool)Result[i, j])) Result[i, j] = GetItem(ab1, i, j);
							else  Result[i, j] = GetItem(ab2, i, j);
						}

					}
				return UnPack(Result);

			}
			else
			{
				object Res = GetCondition(Cond);
				if (!(Res is bool)) return Res;
				return EvalOne((bool)Res, TrueStart, Pos, FTokenList, wi, f, STotal);
			}
			
		}

		private static object GetCondition(object Cond)
        {
			if (Cond is TFlxFormulaErrorValue) return Cond;
			bool b;
			if (!ExtToBool(Cond, out b)) return TFlxFormulaErrorValue.ErrValue;
			return b;
        }

		private object EvalOne(bool BoolCond, int TruePos, int FalsePos, TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
        {
			int Pos = FTokenList.Position;
			if (BoolCond) 
			{
				FTokenList.Position = TruePos;
				object Result = FTokenList.EvaluateToken(wi, f, STotal);
				FTokenList.Position = Pos;
				return Result;
			}
			else
			{
				// With only two arguments a false condition yields the value false, as in IF(1>2,
				// 5).
				if (FArgCount < 3) return false;
				FTokenList.Position = FalsePos;
				object Result = FTokenList.EvaluateToken(wi, f, STotal);
				FTokenList.Position = Pos;
				return Result;
			}
		}
	}
}
