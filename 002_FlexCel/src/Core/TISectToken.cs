/*
 * Evaluates the intersection operator (a space between references). ManageRange intersects every
 * area of the left operand with every area of the right one, and IntersectRanges computes each
 * single overlap. No overlap gives #NULL!, one overlap gives a plain two-corner range, and several
 * give an address list.
 */
using System;
using System.Collections;


namespace FlexCel.Core
{
	/// <summary>
	/// The intersect token
	/// </summary>
	internal class TISectToken: TBaseRefOpToken
	{
		/// <summary>
		/// The only instance of this class
		/// </summary>
		internal static readonly TISectToken Instance = new TISectToken();
		private TISectToken()
		{
		}

		protected override object ManageRange(TAddressList adr1, TAddressList adr2)
		{
			ArrayList al = new ArrayList();
			for (int i = 0; i < adr1.Length;i++)
			{
				for (int j = 0; j < adr2.Length; j++)
				{
					// Pairs that do not overlap, or that span different sheets or books, give null
					// and are left out.
					TAddress[] t = IntersectRanges(adr1[i], adr2[j]);
					if (t != null)
					{
						al.Add(t);
					}
				}
			}

			if (al.Count == 0) return TFlxFormulaErrorValue.ErrNull;
			if (al.Count == 1) return (TAddress[])al[0];
			
			return new TAddressList(al);
		}

        /// <returns>null if nothing intersects</returns>
		protected static TAddress[] IntersectRanges(TAddress[] c1, TAddress[] c2)
		{
            // Every corner must lie on the same sheet and in the same book; otherwise the pair is
            // treated as not intersecting.
            if (c1[0].Sheet != c1[1].Sheet) return null; //3d refs are not supported
            if (c2[0].Sheet != c1[1].Sheet) return null; 
			if (c1[0].Sheet != c2[0].Sheet) return null;

			if (c1[0].BookName != c1[1].BookName) return null; //3d refernces
			if (c2[0].BookName != c1[1].BookName) return null; 
			if (c1[0].BookName != c2[0].BookName) return null;

			// The overlap starts at the larger of the two top-left corners and ends at the smaller
			// of the two bottom-right corners. For rows 1-3, cols 1-3 against rows 2-5, cols 2-4
			// this gives rows 2-3, cols 2-3. Corners may come in any order because each range's
			// min and max are taken first.
			TAddress[] Result = new TAddress[]
				{
					new TAddress(c1[0].wi, c1[0].BookName, c1[0].Sheet, 
					Math.Max(Math.Min(c1[0].Row, c1[1].Row), Math.Min(c2[0].Row, c2[1].Row)),
					Math.Max(Math.Min(c1[0].Col, c1[1].Col), Math.Min(c2[0].Col, c2[1].Col))),
					new TAddress(c1[0].wi, c1[0].BookName, c1[0].Sheet, 
					Math.Min(Math.Max(c1[0].Row, c1[1].Row), Math.Max(c2[0].Row, c2[1].Row)),
					 Math.Min(Math.Max(c1[0].Col, c1[1].Col), Math.Max(c2[0].Col, c2[1].Col)))
				};

			// Disjoint ranges make the start pass the end, e.g. rows 1-2 against rows 5-6 give
			// start 5 and end 2.
			if (Result[0].Col > Result[1].Col || Result[0].Row > Result[1].Row) return null; //Nothing intersects;

			return Result;
		}

	}
}
