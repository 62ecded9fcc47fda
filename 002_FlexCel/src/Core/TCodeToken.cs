using System.Text;

namespace FlexCel.Core
{
	internal sealed class TCodeToken: TOneStringArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TCodeToken Instance = new TCodeToken();
		
		private TCodeToken() 
		{
		}

		/// <summary>
		/// Returns the first byte in the system default code page, as a byte rather than a double.
		/// </summary>
		protected override object Calc(string s)
		{
			if (s == null || s.Length <= 0) return TFlxFormulaErrorValue.ErrValue;
			
            return Encoding.GetEncoding(0).GetBytes(s)[0];
		}
	}
}
