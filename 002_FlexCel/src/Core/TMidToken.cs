/*
 * Takes a substring from a start position and a length, working element by element when any
 * argument is an array. The arguments are read as length, start, then text. With no array a single
 * CalcMid runs. Otherwise SetupArray builds the result, CalcMid fills each cell whose three items
 * all read, and UnPack returns the result.
 */
namespace FlexCel.Core
{
	internal sealed class TMidToken: TBaseParsedToken 
	{
		internal static readonly TMidToken Instance = new TMidToken();
		
		private TMidToken(): base(3)
		{
		}

		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			object[,] values1;
			object[,] values2;
			object[,] values3;
			int l = 0;
			object e = GetUIntArgument(FTokenList, wi, ref l, out values1);
			if (e != null) return e;
	
			int A0 = 0;
			e = GetUIntArgument(FTokenList, wi, ref A0, out values2);
			if (e != null) return e;

			string s = string.Empty;
			e = GetStringArgument(FTokenList, wi, ref s, out values3); 
			if (e != null) return e;

			if (values1 == null && values2 == null && values3 == null) return CalcMid(s, A0, l);

			object[,] res;
			SetupArray(ref values1, ref values3, ref values2, l, s, A0, out res);

			for (int i = 0; i < res.GetLength(0); i++)
				for (int j = 0; j < res.GetLength(1); j++)
				{

					if (GetUIntItem(ref res, ref values1, i,j, out l) && 
						GetUIntItem(ref res, ref values2, i,j, out A0) && 
						GetStringItem(ref res, ref values3, i,j, out s))
						res[i,j] = CalcMid(s, A0, l);
				}

			return UnPack(res);
		}

		private static object CalcMid(string s, int sp, int l)
		{
			// A start below 1 gives #VALUE!, a start past the end gives an empty string, and the
			// length is cut at the end. MID("abcde",4,5) gives "de".
			if (sp < 1) return TFlxFormulaErrorValue.ErrValue;
			if (sp - 1 >= s.Length || sp - 1 < 0) return string.Empty;
			if (sp - 1 + l > s.Length) l = s.Length - (sp - 1);
			return s.Substring(sp - 1, l);
		}

	}
}
