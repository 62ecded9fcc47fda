using System.Globalization;

namespace FlexCel.Core
{
	internal sealed class TDollarToken: TBaseParsedToken 
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TDollarToken Instance1 = new TDollarToken(1);
		internal static readonly TDollarToken Instance2 = new TDollarToken(2);
		
		private TDollarToken(int ArgCount): base(ArgCount)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			int decimals = 2;
			object o;
			if (FArgCount > 1)
			{
				o = FTokenList.EvaluateToken(wi);
				if (o is TFlxFormulaErrorValue) return o;
				if (!GetInt(o, out decimals)) return TFlxFormulaErrorValue.ErrValue;
			}
			if (decimals > 127) return TFlxFormulaErrorValue.ErrValue;

			o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			double val;
			if (!GetDouble(o, out val)) return TFlxFormulaErrorValue.ErrValue;

			// Capped at 15 decimals in the format string; any extra zeros are added afterwards.
			int dec = decimals;
			if (dec < 0) dec = 0;
			if (dec > 15) dec = 15;
			val = UpRound(decimals, val); //excel does not do up rounding in all cases (when near zero), but we are going to do it anyway to avoid confusions.

			// Cloned, because the current culture can be read-only and must not be changed.
			CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
			culture.NumberFormat.CurrencyNegativePattern = 12;//Case# 4779
			string s =  val.ToString("C" + dec.ToString(CultureInfo.InvariantCulture), culture);
			if (decimals > dec) s += new string('0', decimals - dec);
			return s;
		}


	}
}
