/*
 * RIGHT keeps the last l characters, or the whole string when l is at least its length, so "abcde"
 * with 2 gives "de".
 */
namespace FlexCel.Core
{
	internal sealed class TRightToken: TLeftRightToken 
	{
		internal static readonly TRightToken Instance1 = new TRightToken(1);
		internal static readonly TRightToken Instance2 = new TRightToken(2);
		
		private TRightToken(int aArgCount): base(aArgCount)
		{
		}

		internal static TRightToken Instance(int aArgCount)
		{
			if (aArgCount == 1) return Instance1;
			return Instance2;
		}

		internal override object Calc(string s, int l)
		{
			if (s.Length > l) return s.Substring(s.Length - l, l);
			return s;
		}
	}
}
