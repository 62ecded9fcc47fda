/*
 * Evaluates the numeric formula operators (percent, power, negation, unary plus, add, subtract,
 * multiply, divide) and text concatenation. Each operator is a stateless singleton. The shared
 * base takes its operands from the token list, stops at the first error value, converts them to
 * doubles and hands them to the subclass's Op. When either operand is an array, the scalar side
 * becomes a 1x1 array and ProcessArray applies Op cell by cell, stretching single rows or columns
 * to the larger size.
 */
using System;

namespace FlexCel.Core
{
	#region TBaseArithOpToken
	internal abstract class TBaseArithOpToken: TBaseParsedToken
	{
		internal TBaseArithOpToken(int aArgCount):base(aArgCount)
		{
		}
		/// <summary>
		/// a1 is the first value taken from the token list and a2 the second. The return type is
		/// object so that an error value such as ErrDiv0 can take the place of the number.
		/// </summary>
		protected abstract object Op(double a1, double a2);


		#region private
        private object ProcessArray(object[,] a1, object[,] a2)
        {
            // With equal sizes the results are written back into a1 and a1 itself is returned, so
            // the caller's array is changed in place, and a cell that fails conversion makes the
            // whole result ErrValue.
            if (SameDimensions(a1, a2))
            {
                for (int i = 0; i < a1.GetLength(0); i++)
                    for (int j = 0; j < a1.GetLength(1); j++)
                    {
                        if (!ExtToDouble(a1[i, j], out double val1)) return TFlxFormulaErrorValue.ErrValue;
						if (!ExtToDouble(a2[i, j], out double val2)) return TFlxFormulaErrorValue.ErrValue;
						a1[i, j] = Op(val1, val2);
                    }
                return a1;
            }

            // A dimension is compatible when both sizes match or either one is 1. For example, 3x1
            // against 1x4 gives a 3x4 result, while 2x3 against 3x3 gives ErrNA.
            if (a1.GetLength(0) != a2.GetLength(0) && a1.GetLength(0) != 1 && a2.GetLength(0) != 1) return TFlxFormulaErrorValue.ErrNA;
            if (a1.GetLength(1) != a2.GetLength(1) && a1.GetLength(1) != 1 && a2.GetLength(1) != 1) return TFlxFormulaErrorValue.ErrNA;
            
            int resrows = Math.Max(a1.GetLength(0), a2.GetLength(0));
            int rescols = Math.Max(a1.GetLength(1), a2.GetLength(1));

            object[,] res = new object[resrows, rescols];
            for (int i = 0; i < resrows; i++)
            {
                // A side with a single row (or a single column, below) always reads index 0, which
                // repeats it across the larger array.
                int a1r = 0; if (a1.GetLength(0) > 1) a1r = i;
                int a2r = 0; if (a2.GetLength(0) > 1) a2r = i;
                for (int j = 0; j < rescols; j++)
                {
                    int a1c = 0; if (a1.GetLength(1) > 1) a1c = j;
                    int a2c = 0; if (a2.GetLength(1) > 1) a2c = j;

					object o1 = a1[a1r, a1c];
					object o2 = a2[a2r, a2c];

					// An error in any cell read is returned for the whole operation rather than
					// stored in one cell.
					if (o1 is TFlxFormulaErrorValue) return o1;
					if (o2 is TFlxFormulaErrorValue) return o2;

					if (!ExtToDouble(o1, out double val1)) return TFlxFormulaErrorValue.ErrValue;
					if (!ExtToDouble(o2, out double val2)) return TFlxFormulaErrorValue.ErrValue;
					res[i, j] = Op(val1, val2);
                }
            }
            return res;
        }
		#endregion

		#region Overrides
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o1 =  FTokenList.EvaluateToken(wi);
			if (o1 is TFlxFormulaErrorValue) return o1;
			// For one-argument operators the single operand is reused as the second, so Op
			// receives the same value twice.
			object o2 = FArgCount < 2 ?  o1 : FTokenList.EvaluateToken(wi);
			if (o2 is TFlxFormulaErrorValue) return o2;

			object[,] oa = o1 as object[,];
			object[,] ob = o2 as object[,];

			if (oa != null)
			{
				if (ob == null)
				{
					if (!ExtToDouble(o2, out double res)) return TFlxFormulaErrorValue.ErrValue;
                    ob = new object[,] { { res } };
				}
				return ProcessArray(oa, ob);
			}

			if (ob != null)
			{
				if (!ExtToDouble(o1, out double res)) return TFlxFormulaErrorValue.ErrValue;
				oa = new object[,] { { res } };
				return ProcessArray(oa, ob);
			}

			if (!ExtToDouble(o1, out double v1)) return TFlxFormulaErrorValue.ErrValue;
			if (!ExtToDouble(o2, out double v2)) return TFlxFormulaErrorValue.ErrValue;
			return Op(v1, v2);
		}		

		#endregion
	}
	#endregion //TBaseArithOpToken

	#region Implementations
	#region TPercentToken

	internal sealed class TPercentToken: TBaseArithOpToken
	{
		internal static readonly TPercentToken Instance = new TPercentToken();
		private TPercentToken() : base(1)
		{
		}		

		/// <summary>
		/// Only a1 is used and the duplicated a2 is ignored; for example, 50 gives 0.5.
		/// </summary>
		protected override object Op(double a1, double a2)
		{
			return a1 / 100;
		}
	}
	#endregion //TPercentToken

	#region TPowerToken

	internal sealed class TPowerToken: TBaseArithOpToken
	{
		internal static readonly TPowerToken Instance = new TPowerToken();
		private TPowerToken(): base(2)
		{
		}

		/// <summary>
		/// Raises the second value taken to the power of the first; for example, values taken as 3
		/// then 2 give 8.
		/// </summary>
		protected override object Op(double a1, double a2)
		{
			return Math.Pow(a2, a1);
		}
	}
	#endregion //TPowerToken

	#region TNegToken

	internal sealed class TNegToken: TBaseArithOpToken
	{
		internal static readonly TNegToken Instance = new TNegToken();
		private TNegToken():base(1)
		{
		}

		protected override object Op(double a1, double a2)
		{
			return -a1;
		}
	}
	#endregion //TNegToken

	#region TUPlusToken
	internal sealed class TUPlusToken: TBaseParsedToken
	{
		internal static readonly TUPlusToken Instance = new TUPlusToken();
		private TUPlusToken():base(1)
		{
		}

		/// <summary>
		/// Forwards evaluation and reference lookup unchanged to the operand, with no conversion to
		/// a number, unlike the arithmetic tokens.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			return FTokenList.EvaluateToken(wi, f, STotal);
		}

		internal override object EvaluateRef(TParsedTokenList FTokenList, TWorkbookInfo wi)
		{
			return FTokenList.EvaluateTokenRef(wi);
		}

	}
	#endregion //TUPlusToken

	#region TAddToken

	internal sealed class TAddToken: TBaseArithOpToken
	{
		internal static readonly TAddToken Instance = new TAddToken();
		private TAddToken() : base(2)
		{
		}

		protected override object Op(double a1, double a2)
		{
			return a1 + a2;
		}
	}
	#endregion //TAddToken

	#region TSubToken

	internal sealed class TSubToken: TBaseArithOpToken
	{
		internal static readonly TSubToken Instance = new TSubToken();
		private TSubToken() : base(2)
		{
		}
		/// <summary>
		/// Because a1 is the first value taken, the result is the second value minus the first; for
		/// example, values taken as 3 then 10 give 7.
		/// </summary>
		protected override object Op(double a1, double a2)
		{
			return -a1 + a2;
		}
	}
	#endregion //TSubToken

	#region TMulToken

	internal sealed class TMulToken: TBaseArithOpToken
	{
		internal static readonly TMulToken Instance = new TMulToken();
		private TMulToken() : base(2)
		{
		}

		protected override object Op(double a1, double a2)
		{
			return a1 * a2;
		}

	}
	#endregion //TMulToken

	#region TDivToken

	internal sealed class TDivToken: TBaseArithOpToken
	{
		internal static readonly TDivToken Instance = new TDivToken();
		private TDivToken() : base(2)
		{
		}

		/// <summary>
		/// Divides the second value taken by the first. Values taken as 0 then 5 give ErrDiv0, and
		/// 4 then 10 give 2.5.
		/// </summary>
		protected override object Op(double a1, double a2)
		{
			if (a1 == 0) return TFlxFormulaErrorValue.ErrDiv0;
			return a2 / a1;
		}
	}
	#endregion //TDivToken

	#region TConcatToken

	internal sealed class TConcatToken: TBaseParsedToken
	{
		internal static readonly TConcatToken Instance = new TConcatToken();

		private TConcatToken() : base(2)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Both slots start as empty strings before DoArguments fills them from two
			// string-typed arguments; the joining itself happens in DoOneArg.
			object[] Values = new object[] {string.Empty, string.Empty};
			object Res;
			Res = DoArguments(FTokenList, wi, 2, ref Values, new TArgType[] {TArgType.String, TArgType.String}, false);

			return Res;
		}

		protected override object DoOneArg(object[] Values)
		{
			return FlxConvert.ToString(Values[0]) + FlxConvert.ToString(Values[1]);
		}
	}
	#endregion //TConcatToken
	#endregion //Implementations
}
