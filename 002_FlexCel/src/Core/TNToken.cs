/*
 * Converts one value to a number. True gives 1 and false gives 0, a date gives its serial number
 * under Dates1904, a double stays as it is, anything else gives 0, and errors pass through.
 */
using System;

namespace FlexCel.Core
{
	internal sealed class TNToken: TBaseParsedToken 
	{
		internal static readonly TNToken Instance = new TNToken();
		
		private TNToken(): base(1)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			o = ConvertToAllowedObject(o);
			if (o is bool) return ((bool)o) ? 1: 0;
			if (o is DateTime) return FlxDateTime.ToOADate((DateTime)o, Dates1904);
			if (o is double) return o;

			return 0;
		}
	}
}
