/*
 * Evaluates the AND and OR worksheet functions. Each argument is evaluated in turn; the first
 * error, either as a value or inside an array, is returned at once. Values that cannot become a
 * bool give #VALUE!. A false (for AND) or true (for OR) does not stop the loop, so later arguments
 * are still read and checked.
 */
namespace FlexCel.Core
{
	/// <summary>
	/// An and function (and).
	/// </summary>
	internal sealed class TAndToken: TBaseParsedToken
	{
		/// <summary>
		/// Shared token for the common two-argument case; other counts use the internal
		/// constructor.
		/// </summary>
		internal static readonly TAndToken Instance2 = new TAndToken(2);

		internal TAndToken(int aArgCount):base(aArgCount)
		{
		}


		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			bool Result = true;
			for (int i = 0; i < FArgCount; i++)
			{
				// TAndAggregate is passed so that range arguments are reduced in the AND way.
				object v = FTokenList.EvaluateToken(wi, TAndAggregate.Instance, STotal);
				if (v is TFlxFormulaErrorValue) return v;

				object[,] v2 = v as object[,];
				if (v2 != null)
				{
					for (int si = 0; si < v2.GetLength(0); si++)
						for (int sj = 0; sj < v2.GetLength(1); sj++)
						{
							if (v2[si, sj] is TFlxFormulaErrorValue) return v2[si, sj];
							bool b;
							if (!ExtToBool(v2[si, sj], out b)) return TFlxFormulaErrorValue.ErrValue;
							// Any false element makes the result false, but the scan goes on so
							// that later errors are still found.
							if (!b) Result = false;
						}
				}
				else
				{
					bool b;
					if (!ExtToBool(v, out b)) return TFlxFormulaErrorValue.ErrValue;
					Result &= b;
				}
			}
			return Result;
		}
	}

	/// <summary>
	/// An or function (or).
	/// </summary>
	internal sealed class TOrToken: TBaseParsedToken
	{
		/// <summary>
		/// Shared token for the two-argument case.
		/// </summary>
		internal static readonly TOrToken Instance2 = new TOrToken(2);

        internal TOrToken(int aArgCount)
			: base(aArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			bool Result = false;
			for (int i = 0; i < FArgCount; i++)
			{
				object v = FTokenList.EvaluateToken(wi, TOrAggregate.Instance, STotal);
				if (v is TFlxFormulaErrorValue) return v;

				object[,] v2 = v as object[,];
				if (v2 != null)
				{
					for (int si = 0; si < v2.GetLength(0); si++)
						for (int sj = 0; sj < v2.GetLength(1); sj++)
						{
							if (v2[si, sj] is TFlxFormulaErrorValue) return v2[si, sj];
							bool b;
							if (!ExtToBool(v2[si, sj], out b)) return TFlxFormulaErrorValue.ErrValue;
							// Any true element makes the result true; the scan goes on so that
							// later errors are still reported.
							if (b) Result = true;
						}
				}
				else
				{
					bool b;
					if (!ExtToBool(v, out b)) return TFlxFormulaErrorValue.ErrValue;
					Result |= b;
				}

			}
			return Result;        
		}
	}

}
