/*
 * Repeats a text a given number of times. The count is read first, then the text.
 */
using System.Text;

namespace FlexCel.Core
{
	internal sealed class TReptToken: TBaseParsedToken 
	{
		internal static readonly TReptToken Instance = new TReptToken();

		//Excel returns #VALUE! when the result of REPT is longer than this.
		private const int MaxResultLength = 32767;
		
		private TReptToken(): base(2)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			int number_times;
			if (!GetUInt(o, out number_times)) return TFlxFormulaErrorValue.ErrValue;
			if (number_times < 0) return TFlxFormulaErrorValue.ErrValue;

			o = FTokenList.EvaluateToken(wi);
			if (o is TFlxFormulaErrorValue) return o;
			string text = FlxConvert.ToString(o);

			// The product is computed as long so that a huge count cannot overflow int before the
			// limit check. "ab" times 20000 is 40000, which gives #VALUE!.
			if ((long)text.Length * number_times > MaxResultLength) return TFlxFormulaErrorValue.ErrValue;

			// Once the check has passed the capacity is at most 32768, so this int product cannot
			// overflow.
			StringBuilder sb = new StringBuilder(text.Length * number_times + 1);			
			for (int i = 0; i < number_times; i++) sb.Append(text);
			return sb.ToString();
		}
	}
}
