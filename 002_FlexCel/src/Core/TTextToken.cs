/*
 * Formats a value with a number-format text and returns the result as a string. The format text is
 * read first, then the value.
 */
using System.Drawing;

namespace FlexCel.Core
{
	internal sealed class TTextToken: TBaseParsedToken 
	{
		internal static readonly TTextToken Instance = new TTextToken();
		
		private TTextToken(): base(2)
		{
		}


		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			string format_text = FlxConvert.ToString(o);

			o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;

			double val;
			// A value that GetDouble converts is formatted as that number. Otherwise the original
			// object goes to FormatValue.
			if (GetDouble(o, out val)) 
				o = val;

			// The color that FormatValue may set by reference is ignored.
			Color c = System.Drawing.Color.Black;
			return TFlxNumberFormat.FormatValue(o, format_text, ref c, null).ToString();
		}

	}
}
