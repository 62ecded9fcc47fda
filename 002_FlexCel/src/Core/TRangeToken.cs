/*
 * Evaluates the range operator (:) between references. ManageRange folds every area of both
 * operands into one bounding rectangle, starting from the first area of the left operand.
 * ExpandRanges widens the rectangle to cover one more area at a time.
 */
using System;


namespace FlexCel.Core
{
	/// <summary>
	/// The range token (:)
	/// </summary>
	internal class TRangeToken: TBaseRefOpToken
	{
		/// <summary>
		/// The only instance of this class
		/// </summary>
		internal static readonly TRangeToken Instance = new TRangeToken();
		private TRangeToken()
		{
		}

		protected override object ManageRange(TAddressList adr1, TAddressList adr2)
		{
            TAddress[] Result = adr1[0];
            // Areas after the first one in the left operand are merged too, so a multi-area
            // operand yields one rectangle covering all of its areas.
            for (int i = 1; i < adr1.Length; i++)
            {
                Result = ExpandRanges(Result, adr1[i]);
            }

            for (int i = 0; i < adr2.Length; i++)
            {
                Result = ExpandRanges(Result, adr2[i]);
            }
            
            return Result;
		}

		protected static TAddress[] ExpandRanges(TAddress[] c1, TAddress[] c2)
		{
			// A null from an earlier step stays null for the rest of the fold.
			if (c1 == null) return null;
			// Every corner must share one sheet and one book, or the merge gives null.
			if (c1[0].Sheet != c1[1].Sheet) return null; //3d refs are not supported
			if (c2[0].Sheet != c1[1].Sheet) return null; 
			if (c1[0].Sheet != c2[0].Sheet) return null;

			if (c1[0].BookName != c1[1].BookName) return null; //3d refernces
			if (c2[0].BookName != c1[1].BookName) return null; 
			if (c1[0].BookName != c2[0].BookName) return null;

			// The new corners are the smallest and largest row and column of both ranges. For rows
			// 1-2, cols 1-2 and rows 4-5, cols 4-5 this gives rows 1-5, cols 1-5; the gap in
			// between is included.
			TAddress[] Result = new TAddress[]
									{
										new TAddress(c1[0].wi, c1[0].BookName, c1[0].Sheet, 
										Math.Min(Math.Min(c1[0].Row, c1[1].Row), Math.Min(c2[0].Row, c2[1].Row)),
										Math.Min(Math.Min(c1[0].Col, c1[1].Col), Math.Min(c2[0].Col, c2[1].Col))),
										new TAddress(c1[0].wi, c1[0].BookName, c1[0].Sheet, 
										Math.Max(Math.Max(c1[0].Row, c1[1].Row), Math.Max(c2[0].Row, c2[1].Row)),
										Math.Max(Math.Max(c1[0].Col, c1[1].Col), Math.Max(c2[0].Col, c2[1].Col)))
									};

			if (Result[0].Col > Result[1].Col || Result[0].Row > Result[1].Row) return null;

			return Result;
		}

	}
}
