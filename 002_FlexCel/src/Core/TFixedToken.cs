using System.Globalization;

namespace FlexCel.Core
{
	internal sealed class TFixedToken: TBaseParsedToken 
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TFixedToken Instance1 = new TFixedToken(1);
		internal static readonly TFixedToken Instance2 = new TFixedToken(2);
		internal static readonly TFixedToken Instance3 = new TFixedToken(3);
		
		private TFixedToken(int ArgCount): base(ArgCount)
		{
		}

		/// <summary>
		/// Arguments come in reverse: no_commas, then decimals, then the number.
		/// </summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			bool no_commas = false;
			object o;
			if (FArgCount > 2)
			{
				o = FTokenList.EvaluateToken(wi);
				if (o is TFlxFormulaErrorValue) return o;
				if (!ExtToBool(o, out no_commas)) return TFlxFormulaErrorValue.ErrValue;
			}

			int decimals = 2;
			if (FArgCount > 1)
			{
				o = FTokenList.EvaluateToken(wi);
				if (o is TFlxFormulaErrorValue) return o;
				if (!GetInt(o, out decimals)) return TFlxFormulaErrorValue.ErrValue;
			}
			// Negative decimals are allowed, and UpRound rounds to the left of the point.
			if (decimals > 127) return TFlxFormulaErrorValue.ErrValue;

			o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			double val;
			if (!GetDouble(o, out val)) return TFlxFormulaErrorValue.ErrValue;

			// .NET formats at most 15 decimals here; any extra zeros are added afterwards.
			int dec = decimals;
			if (dec < 0) dec = 0;
			if (dec > 15) dec = 15;
			val = UpRound(decimals, val); //excel does not do up rounding in all cases (when near zero), but we are going to do it anyway to avoid confusions.

			string fmt = no_commas ? "F" : "N";
			// "N" adds group separators and "F" leaves them out, both in the current culture.
			string s = val.ToString(fmt + dec.ToString(CultureInfo.InvariantCulture) , CultureInfo.CurrentCulture);
			// With 18 decimals, 3 zeros are added to the 15 that are formatted.
			if (decimals > dec) s += new string('0', decimals - dec);
			return s;
		}
	}
}
