/*
 * Evaluates the formula comparison operators. The shared base takes two operands, returns the
 * first error it meets and compares them with CompareValues. Each subclass's Op then turns the
 * integer comparison result into a boolean. Arrays are compared cell by cell, with a scalar
 * treated as a 1x1 array and single rows or columns repeated to fit the larger operand.
 */
using System;


namespace FlexCel.Core
{
	#region TBaseConOpToken
	internal abstract class TEqualityToken: TBaseParsedToken
	{
		/// <summary>
		/// res is the CompareValues result with the first value taken on the left; each subclass
		/// tests only its sign or whether it is zero.
		/// </summary>
		protected abstract bool Op(int res);
		protected TEqualityToken(int aArgCount) : base(aArgCount)
		{
		}
        
		protected object CompareArrValues(object v1, object v2)
        {
            object[,] a1 = v1 as object[,];
            object[,] a2 = v2 as object[,];
            // Two scalars yield a single boolean, or the error returned by CompareValues.
            if (a1 == null && a2 == null)
            {
                object r = CompareValues(v1, v2);
                if (r is TFlxFormulaErrorValue) return r;
                return Op((int)r);
            }

            if (a1 == null) { a1 = new object[,] { { v1 } };}
            if (a2 == null) { a2 = new object[,] { { v2 } }; }

            // Sizes must match or one of them must be 1, so 1x3 against 2x1 gives a 2x3 result;
            // any other mismatch gives ErrNA.
            if (a1.GetLength(0) != a2.GetLength(0) && a1.GetLength(0) != 1 && a2.GetLength(0) != 1) return TFlxFormulaErrorValue.ErrNA;
            if (a1.GetLength(1) != a2.GetLength(1) && a1.GetLength(1) != 1 && a2.GetLength(1) != 1) return TFlxFormulaErrorValue.ErrNA;


            int resrows = Math.Max(a1.GetLength(0), a2.GetLength(0));
            int rescols = Math.Max(a1.GetLength(1), a2.GetLength(1));

            object[,] res = new object[resrows, rescols];
            for (int i = 0; i < resrows; i++)
            {
                int a1r = 0; if (a1.GetLength(0) > 1) a1r = i;
                int a2r = 0; if (a2.GetLength(0) > 1) a2r = i;
                for (int j = 0; j < rescols; j++)
                {
                    int a1c = 0; if (a1.GetLength(1) > 1) a1c = j;
                    int a2c = 0; if (a2.GetLength(1) > 1) a2c = j;
                    object r = CompareValues(a1[a1r, a1c], a2[a2r, a2c]);
                    // Unlike the arithmetic tokens, an error from one pair is kept in that cell
                    // and the remaining cells are still compared.
                    if (r is TFlxFormulaErrorValue)
                        res[i, j] = r;
                    else
                        res[i, j] = Op((int)r);
                }
            }
            return res;
        }

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Operands use the caller's aggregate only when it propagates on equality, and
			// TErr2Aggregate otherwise; in array formulas TArrayAggregate overrides both.
			TBaseAggregate aggr = f.PropagateOnEquality ? f : TErr2Aggregate.Instance;
			if (wi.IsArrayFormula) aggr = TArrayAggregate.Instance;

			object v1 = FTokenList.EvaluateToken(wi, aggr, STotal);
			if (v1 is TFlxFormulaErrorValue) return v1;
			object v2 = FTokenList.EvaluateToken(wi, aggr, STotal);
			if (v2 is TFlxFormulaErrorValue) return v2;

			object eqRes = CompareArrValues(v1, v2);
			return eqRes;
		}
	
	}
	#endregion //TBaseConOpToken

	#region Implementations
	#region TEQToken

	internal sealed class TEQToken: TEqualityToken
	{
		internal static readonly TEQToken Instance = new TEQToken();
		private TEQToken() : base(2)
		{
		}

		protected override bool Op(int res)
		{
			return res == 0;
		}
	}
	#endregion //TEQToken

	#region TNEToken

	internal sealed class TNEToken: TEqualityToken
	{
		internal static readonly TNEToken Instance = new TNEToken();
		private TNEToken() : base(2)
		{
		}
		protected override bool Op(int res)
		{
			return res != 0;
		}
	}
	#endregion //TNEToken

	#region TGEToken

	internal sealed class TGEToken: TEqualityToken
	{
		internal static readonly TGEToken Instance = new TGEToken();
		private TGEToken() : base(2)
		{
		}

		protected override bool Op(int res)
		{
			return res <= 0;
		}
	}
	#endregion //TGEToken

	#region TLEToken

	internal sealed class TLEToken: TEqualityToken
	{
		internal static readonly TLEToken Instance = new TLEToken();
		private TLEToken() : base(2)
		{
		}

		protected  override bool Op(int res)
		{
			return res >= 0;
		}
	}
	#endregion //TLEToken

	#region TGTToken

	internal sealed class TGTToken: TEqualityToken
	{
		internal static readonly TGTToken Instance = new TGTToken();
		private TGTToken() : base(2)
		{
		}

		protected override bool Op(int res)
		{
			// True only for a negative comparison result, the opposite sign test to TLTToken.
			return res < 0;
		}
	}
	#endregion //TGTToken

	#region TLTToken

	internal sealed class TLTToken: TEqualityToken
	{
		internal static readonly TLTToken Instance = new TLTToken();
		private TLTToken() : base(2)
		{
		}

		protected override bool Op(int res)
		{
			return res > 0;
		}
	}
	#endregion  //TLTToken
	#endregion //Implementations
}
