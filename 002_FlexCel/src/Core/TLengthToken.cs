namespace FlexCel.Core
{
	internal sealed class TLengthToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TLengthToken Instance = new TLengthToken();
		
		private TLengthToken() 
		{
		}

		/// <summary>
		/// Counts UTF-16 code units, so a surrogate pair counts as two.
		/// </summary>
		protected override object Calc(string s)
		{
			return (double)s.Length;
		}
	}
}
