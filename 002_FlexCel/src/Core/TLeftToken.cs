/*
 * Shared base for LEFT and RIGHT. Evaluate reads a string and a UInt count, with defaults of empty
 * string and 1, through DoArguments, and DoOneArg passes them to the subclass Calc.
 */
using System;

namespace FlexCel.Core
{
	internal abstract class TLeftRightToken: TBaseParsedToken 
	{
		internal abstract object Calc(string s, int l);

		protected TLeftRightToken(int aArgCount): base(aArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object[] Values = new object[2] {string.Empty, 1};
			return DoArguments(FTokenList, wi, FArgCount, ref Values, new TArgType[]{TArgType.String, TArgType.UInt}, false);
		}

		protected override object DoOneArg(object[] Values)
		{
			return Calc((string)Values[0], (int)Values[1]);
		}
	}
	
	internal sealed class TLeftToken: TLeftRightToken 
	{
		internal static readonly TLeftToken Instance1 = new TLeftToken(1);
		internal static readonly TLeftToken Instance2 = new TLeftToken(2);
		
		private TLeftToken(int aArgCount): base(aArgCount)
		{
		}

		/// <summary>
		/// Any count other than 1 gets the two-argument instance.
		/// </summary>
		internal static TLeftToken Instance(int aArgCount)
		{
			if (aArgCount == 1) return Instance1;
			return Instance2;
		}

		internal override object Calc(string s, int l)
		{
			// A count at or above the length returns the whole string, so "abc" with 5 gives
			// "abc".
			if (s.Length > l) return s.Substring(0, l);
			return s;
		}
	}
}
