using System.Globalization;

namespace FlexCel.Core
{
	internal sealed class TCharToken: TOneDoubleArgToken
	{
		//using singleton pattern because we have no extra info to keep in this ptg
		internal static readonly TCharToken Instance = new TCharToken();

		private TCharToken()
		{
		}

		/// <summary>
		/// Code must be a whole number from 0 to 255, mapped through the Windows-1252 table.
		/// </summary>
		protected override object Calc(double x)
		{
			int i;
			if (!GetUInt(x, out i)) return TFlxFormulaErrorValue.ErrValue;

			if (i < 0 || i > 255) return TFlxFormulaErrorValue.ErrValue;

			return CharUtils.GetUniFromWin1252((byte)i).ToString(CultureInfo.InvariantCulture);
		}
	}
}
