/*
 * Joins any number of arguments into one string. Evaluate asks DoArguments for every argument as a
 * string, and DoOneArg appends the collected values in order.
 */
using System;
using System.Text;

namespace FlexCel.Core
{
	internal sealed class TConcatenateToken: TBaseParsedToken 
	{
		internal TConcatenateToken(int ArgCount): base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			// Each of the FArgCount arguments gets the String type and an empty-string default.
			object[] defaults = new string[FArgCount];
			TArgType[] types = new TArgType[FArgCount];
			for (int i = 0; i < types.Length; i++)
			{
				types[i] = TArgType.String;
				defaults[i] = string.Empty;
			}
			return DoArguments(FTokenList, wi, FArgCount, ref defaults, types, false);
		}

		protected override object DoOneArg(object[] Values)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Values.Length; i++)
			{
				// Each value passes through FlxConvert.ToString, so values that are not strings
				// are appended in their converted text form.
				sb.Append(FlxConvert.ToString(Values[i]));
			}

			return sb.ToString();
		}
	}
}
