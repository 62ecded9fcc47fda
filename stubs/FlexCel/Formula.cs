// Stands in for the spreadsheet library's missing internals: the formula engine of FlexCel.Core
// (workbook info, addresses, aggregates, ptg codes, formula text tokens, the parser base and the
// function tokens 002 names but does not hold). Declarations only: a function token that is not in
// 002 evaluates to #N/A, as 002's own TUnsupportedToken does; nothing here computes a result.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace FlexCel.Core
{
	public enum ptg : byte
	{
		Exp = 0x01, Tbl = 0x02, Add = 0x03, Sub = 0x04, Mul = 0x05, Div = 0x06, Power = 0x07, Concat = 0x08,
		LT = 0x09, LE = 0x0A, EQ = 0x0B, GE = 0x0C, GT = 0x0D, NE = 0x0E, Isect = 0x0F, Union = 0x10, Range = 0x11,
		Uplus = 0x12, Uminus = 0x13, Percent = 0x14, Paren = 0x15, MissArg = 0x16, Str = 0x17, Attr = 0x19,
		Sheet = 0x1A, EndSheet = 0x1B, Err = 0x1C, Bool = 0x1D, Int = 0x1E, UInt16 = 0x1E, Num = 0x1F, Array = 0x20,
		Func = 0x21, FuncVar = 0x22, Name = 0x23, Ref = 0x24, Area = 0x25, MemArea = 0x26, MemErr = 0x27,
		MemNoMem = 0x28, MemFunc = 0x29, RefErr = 0x2A, AreaErr = 0x2B, RefN = 0x2C, AreaN = 0x2D,
		MemAreaN = 0x2E, MemNoMemN = 0x2F, NameX = 0x39, Ref3d = 0x3A, Area3d = 0x3B, RefErr3d = 0x3C, AreaErr3d = 0x3D
	}

	internal enum TOperator { Neg, UPlus, Percent, Power, Mul, Div, Add, Sub, Concat, LE, LT, EQ, GE, GT, NE }

	internal enum TFormulaToken
	{
		fmStartFormula, fmPlus, fmMinus, fmMul, fmDiv, fmPower, fmAnd, fmLT, fmLE, fmEQ, fmGE, fmGT, fmNE, fmPercent,
		fmIntersect, fmUnion, fmRangeSep, fmOpenParen, fmCloseParen, fmOpenArray, fmCloseArray, fmArrayColSep, fmArrayRowSep,
		fmFunctionSep, fmStr, fmSingleQuote, fmAbsoluteRef, fmExternalRef, fmWorkbookOpen, fmWorkbookClose, fmTrue, fmFalse, fmTableText
	}

	/// <summary>The formula syntax of the English spreadsheet grammar.</summary>
	internal static class TFormulaMessages
	{
		private static readonly string[] Tokens = { "=", "+", "-", "*", "/", "^", "&", "<", "<=", "=", ">=", ">", "<>", "%",
			" ", ",", ":", "(", ")", "{", "}", ",", ";", ",", "\"", "'", "$", "!", "[", "]", "TRUE", "FALSE", "TABLE" };
		internal static string TokenString(TFormulaToken t) { return Tokens[(int)t]; }
		internal static char TokenChar(TFormulaToken t) { return Tokens[(int)t][0]; }
		internal static string ErrString(TFlxFormulaErrorValue err)
		{
			switch (err)
			{
				case TFlxFormulaErrorValue.ErrNull: return "#NULL!";
				case TFlxFormulaErrorValue.ErrDiv0: return "#DIV/0!";
				case TFlxFormulaErrorValue.ErrValue: return "#VALUE!";
				case TFlxFormulaErrorValue.ErrRef: return "#REF!";
				case TFlxFormulaErrorValue.ErrName: return "#NAME?";
				case TFlxFormulaErrorValue.ErrNum: return "#NUM!";
				default: return "#N/A";
			}
		}
		internal static string FloatToString(double d) { return d.ToString(CultureInfo.InvariantCulture); }
	}

	internal class TWorkbookInfo
	{
		internal ExcelFile Xls;
		internal int SheetIndex, Row, Col, RowOfs, ColOfs, RowCount, ColCount, SumProductCount;
		internal bool IsArrayFormula, WrapFormula;
		internal TWorkbookInfo ShallowClone() { return (TWorkbookInfo)MemberwiseClone(); }
	}

	internal class TSubTotalInfo
	{
		internal bool InSubTotal;
		internal bool IgnoreHidden;
	}

	internal class TAddress
	{
		internal TWorkbookInfo wi;
		internal string BookName;
		internal int Sheet, Row, Col;
		internal TAddress(TWorkbookInfo awi, int aSheet, int aRow, int aCol) : this(awi, null, aSheet, aRow, aCol) { }
		internal TAddress(TWorkbookInfo awi, string aBookName, int aSheet, int aRow, int aCol) { wi = awi; BookName = aBookName; Sheet = aSheet; Row = aRow; Col = aCol; }
	}

	internal class TAddressList
	{
		private List<TAddress[]> FList = new List<TAddress[]>();
		internal TAddressList(ArrayList list) { foreach (TAddress[] a in list) FList.Add(a); }
		internal TAddressList(TAddress[] adr) { FList.Add(adr); }
		internal int Length { get { return FList.Count; } }
		internal TAddress[] this[int index] { get { return FList[index]; } }
		internal void Add(TAddress[] adr) { FList.Add(adr); }
		internal void Add(TAddressList adr) { FList.AddRange(adr.FList); }
		internal bool Has3dRef()
		{
			foreach (TAddress[] a in FList) if (a.Length > 1 && a[0].Sheet != a[a.Length - 1].Sheet) return true;
			return false;
		}
	}

	internal class TXls3DRange { }

	internal sealed class TMissingArg
	{
		internal static readonly TMissingArg Instance = new TMissingArg();
		private TMissingArg() { }
	}

	internal abstract class TBaseAggregate
	{
		internal virtual bool PropagateOnEquality { get { return false; } }
		internal abstract object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal);
		internal abstract object AggValues(object val1, object val2);
		internal abstract object AggArray(object[,] arr);
		internal virtual void AggAverages(TAverageValue val1, double val2) { }

		/// <summary>Puts the two corners of a range in top-left / bottom-right order.</summary>
		internal static void OrderRange(ref int Sheet1, ref int Sheet2, ref int Row1, ref int Col1, ref int Row2, ref int Col2)
		{
			int t;
			if (Sheet1 > Sheet2) { t = Sheet1; Sheet1 = Sheet2; Sheet2 = t; }
			if (Row1 > Row2) { t = Row1; Row1 = Row2; Row2 = t; }
			if (Col1 > Col2) { t = Col1; Col1 = Col2; Col2 = t; }
		}

		internal static object ConvertToAllowedObject(object o) { return TExcelTypes.ConvertToAllowedObject(o, TBaseParsedToken.Dates1904); }
		internal static object ConvertToAllowedObject(object o, bool Dates1904) { return TExcelTypes.ConvertToAllowedObject(o, Dates1904); }
	}

	/// <summary>The aggregates 002 names but does not hold; like a missing function they give #N/A.</summary>
	internal abstract class TMissingAggregate : TBaseAggregate
	{
		internal override object Agg(TWorkbookInfo wi, int Sheet1, int Sheet2, int Row1, int Col1, int Row2, int Col2, TSubTotalInfo STotal) { return TFlxFormulaErrorValue.ErrNA; }
		internal override object AggValues(object val1, object val2) { return TFlxFormulaErrorValue.ErrNA; }
		internal override object AggArray(object[,] arr) { return TFlxFormulaErrorValue.ErrNA; }
	}
	internal sealed class TArrayAggregate : TMissingAggregate { internal static readonly TArrayAggregate Instance = new TArrayAggregate(); }
	internal sealed class TErr2Aggregate : TMissingAggregate { internal static readonly TErr2Aggregate Instance = new TErr2Aggregate(); }
	internal sealed class TSumAggregate : TMissingAggregate { internal static readonly TSumAggregate Instance = new TSumAggregate(); }
	internal sealed class TCountAggregate : TMissingAggregate { internal static readonly TCountAggregate Instance = new TCountAggregate(); }
	internal sealed class TSumSqAggregate : TMissingAggregate { internal static readonly TSumSqAggregate Instance = new TSumSqAggregate(); }
	internal sealed class TProductAggregate : TMissingAggregate { internal static readonly TProductAggregate Instance = new TProductAggregate(); }
	internal sealed class TGeoMeanAggregate : TMissingAggregate { internal static readonly TGeoMeanAggregate Instance = new TGeoMeanAggregate(); }
	internal sealed class THarMeanAggregate : TMissingAggregate { internal static readonly THarMeanAggregate Instance = new THarMeanAggregate(); }
	internal sealed class TAverageAggregate : TMissingAggregate
	{
		internal static readonly TAverageAggregate Instance0 = new TAverageAggregate();
		internal static readonly TAverageAggregate InstanceA = new TAverageAggregate();
	}

	internal static class TExcelTypes
	{
		/// <summary>Cell values are kept as double, string, bool, error or null; other numbers and dates become doubles.</summary>
		internal static object ConvertToAllowedObject(object o, bool Dates1904)
		{
			if (o == null || o is double || o is string || o is bool || o is TFlxFormulaErrorValue) return o;
			if (o is DateTime) return FlxDateTime.ToOADate((DateTime)o, Dates1904);
			if (o is TRichString) return o.ToString();
			if (o is IConvertible) return Convert.ToDouble(o, CultureInfo.InvariantCulture);
			return o;
		}
	}

	internal class TCellFunctionData
	{
		internal int Index;
		internal string Name;
		internal int MinArgCount, MaxArgCount;
		internal TFmReturnType ReturnType;
	}

	/// <summary>The library's function table is not here: no function is found, by index or by name.</summary>
	internal static class TXlsFunction
	{
		/// <summary>
		/// Every index is reported as not found, and null is returned. The library's table would
		/// give the entry of a known function instead. So a caller that tests Found always takes
		/// its not-found path here.
		/// </summary>
		internal static TCellFunctionData GetData(int index, out bool Found) { Found = false; return null; }
		/// <summary>
		/// Unlike the overload with Found, this one throws NotSupportedException for every index.
		/// The library would return the function's entry instead. So any code here that looks a
		/// function up by index fails, not just code asking for unknown ones.
		/// </summary>
		internal static TCellFunctionData GetData(int index) { throw new NotSupportedException("The function table is not here: function " + index.ToString(CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Looking a function up by name fails the same way for every name, built-in names
		/// included. The library would find those names and return their entries.
		/// </summary>
		internal static TCellFunctionData GetData(string name) { throw new NotSupportedException("The function table is not here: " + name); }
	}

	/// <summary>Strings of a formula being written back to text.</summary>
	internal class TFormulaStack
	{
		private Stack<string> FStack = new Stack<string>();
		internal string FmSpaces = string.Empty;
		internal string FmPreSpaces = string.Empty;
		internal string FmPostSpaces = string.Empty;
		internal void Push(string s) { FStack.Push(s); }
		internal string Pop() { return FStack.Pop(); }
	}

	internal abstract class TBaseLookupToken : TBaseParsedToken
	{
		internal TBaseLookupToken(int aArgCount) : base(aArgCount) { }
		protected abstract object LookupLinear(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal);
		protected abstract object LookupLinear(object[,] valArray, object SearchPattern, int index);
		protected abstract object LookupBinary(ExcelFile Xls, int Sheet, int Row1, int Col1, int Row2, int Col2, object SearchPattern, int index, TSubTotalInfo STotal);
		protected abstract object LookupBinary(object[,] valArray, object SearchPattern, int index);
		/// <summary>The lookup driver is not here: the arguments are skipped and the result is #N/A.</summary>
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			for (int i = 0; i < FArgCount; i++) FTokenList.Flush();
			return TFlxFormulaErrorValue.ErrNA;
		}
	}

	/// <summary>A function token 002 names but does not hold: its arguments are skipped and, like TUnsupportedToken, it gives #N/A.</summary>
	internal abstract class TMissingFunctionToken : TBaseParsedToken
	{
		internal TMissingFunctionToken(int aArgCount) : base(aArgCount) { }
		internal override object Evaluate(TParsedTokenList FTokenList, TWorkbookInfo wi, TBaseAggregate f, TSubTotalInfo STotal)
		{
			for (int i = 0; i < FArgCount; i++) FTokenList.Flush();
			return TFlxFormulaErrorValue.ErrNA;
		}
	}

	// Fixed-arity tokens keep their function's argument count; the others take the one they are given.
	internal sealed class TValueToken : TMissingFunctionToken { TValueToken() : base(1) { } static readonly TValueToken F = new TValueToken(); internal static TValueToken Instance() { return F; } }
	internal sealed class TDateToken : TMissingFunctionToken { TDateToken() : base(3) { } internal static readonly TDateToken Instance = new TDateToken(); }
	internal sealed class TDateValueToken : TMissingFunctionToken { TDateValueToken() : base(1) { } internal static readonly TDateValueToken Instance = new TDateValueToken(); }
	internal sealed class TDayToken : TMissingFunctionToken { TDayToken() : base(1) { } internal static readonly TDayToken Instance = new TDayToken(); }
	internal sealed class TMonthToken : TMissingFunctionToken { TMonthToken() : base(1) { } internal static readonly TMonthToken Instance = new TMonthToken(); }
	internal sealed class TYearToken : TMissingFunctionToken { TYearToken() : base(1) { } internal static readonly TYearToken Instance = new TYearToken(); }
	internal sealed class TTimeToken : TMissingFunctionToken { TTimeToken() : base(3) { } internal static readonly TTimeToken Instance = new TTimeToken(); }
	internal sealed class TTimeValueToken : TMissingFunctionToken { TTimeValueToken() : base(1) { } internal static readonly TTimeValueToken Instance = new TTimeValueToken(); }
	internal sealed class THourToken : TMissingFunctionToken { THourToken() : base(1) { } internal static readonly THourToken Instance = new THourToken(); }
	internal sealed class TMinuteToken : TMissingFunctionToken { TMinuteToken() : base(1) { } internal static readonly TMinuteToken Instance = new TMinuteToken(); }
	internal sealed class TSecondToken : TMissingFunctionToken { TSecondToken() : base(1) { } internal static readonly TSecondToken Instance = new TSecondToken(); }
	internal sealed class TNowToken : TMissingFunctionToken { TNowToken() : base(0) { } internal static readonly TNowToken Instance = new TNowToken(); }
	internal sealed class TTodayToken : TMissingFunctionToken { TTodayToken() : base(0) { } internal static readonly TTodayToken Instance = new TTodayToken(); }
	internal sealed class TErrorTypeToken : TMissingFunctionToken { TErrorTypeToken() : base(1) { } internal static readonly TErrorTypeToken Instance = new TErrorTypeToken(); }
	internal sealed class TIsNAToken : TMissingFunctionToken { TIsNAToken() : base(1) { } internal static readonly TIsNAToken Instance = new TIsNAToken(); }
	internal sealed class TIsErrorToken : TMissingFunctionToken { TIsErrorToken() : base(1) { } internal static readonly TIsErrorToken Instance = new TIsErrorToken(); }
	internal sealed class TIsErrToken : TMissingFunctionToken { TIsErrToken() : base(1) { } internal static readonly TIsErrToken Instance = new TIsErrToken(); }
	internal sealed class TIsTextToken : TMissingFunctionToken { TIsTextToken() : base(1) { } internal static readonly TIsTextToken Instance = new TIsTextToken(); }
	internal sealed class TIsNumberToken : TMissingFunctionToken { TIsNumberToken() : base(1) { } internal static readonly TIsNumberToken Instance = new TIsNumberToken(); }
	internal sealed class TIsBlankToken : TMissingFunctionToken { TIsBlankToken() : base(1) { } internal static readonly TIsBlankToken Instance = new TIsBlankToken(); }
	internal sealed class TIsNonTextToken : TMissingFunctionToken { TIsNonTextToken() : base(1) { } internal static readonly TIsNonTextToken Instance = new TIsNonTextToken(); }
	internal sealed class TIsLogicalToken : TMissingFunctionToken { TIsLogicalToken() : base(1) { } internal static readonly TIsLogicalToken Instance = new TIsLogicalToken(); }
	internal sealed class TIsRefToken : TMissingFunctionToken { TIsRefToken() : base(1) { } internal static readonly TIsRefToken Instance = new TIsRefToken(); }
	internal sealed class TTypeToken : TMissingFunctionToken { TTypeToken() : base(1) { } internal static readonly TTypeToken Instance = new TTypeToken(); }
	internal sealed class TNaToken : TMissingFunctionToken { TNaToken() : base(0) { } internal static readonly TNaToken Instance = new TNaToken(); }
	internal sealed class TDCountToken : TMissingFunctionToken { TDCountToken() : base(3) { } internal static readonly TDCountToken Instance = new TDCountToken(); }
	internal sealed class TDSumToken : TMissingFunctionToken { TDSumToken() : base(3) { } internal static readonly TDSumToken Instance = new TDSumToken(); }
	internal sealed class TDAverageToken : TMissingFunctionToken { TDAverageToken() : base(3) { } internal static readonly TDAverageToken Instance = new TDAverageToken(); }
	internal sealed class TDMinToken : TMissingFunctionToken { TDMinToken() : base(3) { } internal static readonly TDMinToken Instance = new TDMinToken(); }
	internal sealed class TDMaxToken : TMissingFunctionToken { TDMaxToken() : base(3) { } internal static readonly TDMaxToken Instance = new TDMaxToken(); }
	internal sealed class TDProductToken : TMissingFunctionToken { TDProductToken() : base(3) { } internal static readonly TDProductToken Instance = new TDProductToken(); }
	internal sealed class TDCountAToken : TMissingFunctionToken { TDCountAToken() : base(3) { } internal static readonly TDCountAToken Instance = new TDCountAToken(); }
	internal sealed class TDGetToken : TMissingFunctionToken { TDGetToken() : base(3) { } internal static readonly TDGetToken Instance = new TDGetToken(); }
	internal sealed class TSlnToken : TMissingFunctionToken { TSlnToken() : base(3) { } internal static readonly TSlnToken Instance = new TSlnToken(); }
	internal sealed class TSydToken : TMissingFunctionToken { TSydToken() : base(4) { } internal static readonly TSydToken Instance = new TSydToken(); }
	internal sealed class TGammaLnToken : TMissingFunctionToken { TGammaLnToken() : base(1) { } internal static readonly TGammaLnToken Instance = new TGammaLnToken(); }
	internal sealed class TChiDistToken : TMissingFunctionToken { TChiDistToken() : base(2) { } internal static readonly TChiDistToken Instance = new TChiDistToken(); }
	internal sealed class TChiInvToken : TMissingFunctionToken { TChiInvToken() : base(2) { } internal static readonly TChiInvToken Instance = new TChiInvToken(); }
	internal sealed class TConfidenceToken : TMissingFunctionToken { TConfidenceToken() : base(3) { } internal static readonly TConfidenceToken Instance = new TConfidenceToken(); }
	internal sealed class TGammaDistToken : TMissingFunctionToken { TGammaDistToken() : base(4) { } internal static readonly TGammaDistToken Instance = new TGammaDistToken(); }
	internal sealed class TGammaInvToken : TMissingFunctionToken { TGammaInvToken() : base(3) { } internal static readonly TGammaInvToken Instance = new TGammaInvToken(); }
	internal sealed class TStandardizeToken : TMissingFunctionToken { TStandardizeToken() : base(3) { } internal static readonly TStandardizeToken Instance = new TStandardizeToken(); }
	internal sealed class TChiTestToken : TMissingFunctionToken { TChiTestToken() : base(2) { } internal static readonly TChiTestToken Instance = new TChiTestToken(); }
	internal sealed class TInterceptToken : TMissingFunctionToken { TInterceptToken() : base(2) { } internal static readonly TInterceptToken Instance = new TInterceptToken(); }
	internal sealed class TPearsonToken : TMissingFunctionToken { TPearsonToken() : base(2) { } internal static readonly TPearsonToken Instance = new TPearsonToken(); }
	internal sealed class TRsqToken : TMissingFunctionToken { TRsqToken() : base(2) { } internal static readonly TRsqToken Instance = new TRsqToken(); }
	internal sealed class TSteyxToken : TMissingFunctionToken { TSteyxToken() : base(2) { } internal static readonly TSteyxToken Instance = new TSteyxToken(); }
	internal sealed class TSlopeToken : TMissingFunctionToken { TSlopeToken() : base(2) { } internal static readonly TSlopeToken Instance = new TSlopeToken(); }
	internal sealed class TFisherToken : TMissingFunctionToken { TFisherToken() : base(1) { } internal static readonly TFisherToken Instance = new TFisherToken(); }
	internal sealed class TFisherInvToken : TMissingFunctionToken { TFisherInvToken() : base(1) { } internal static readonly TFisherInvToken Instance = new TFisherInvToken(); }
	internal sealed class THyperlinkToken : TMissingFunctionToken { THyperlinkToken(int n) : base(n) { } internal static readonly THyperlinkToken Instance1 = new THyperlinkToken(1), Instance2 = new THyperlinkToken(2); }
	internal sealed class TWeekDayToken : TMissingFunctionToken { TWeekDayToken(int n) : base(n) { } internal static readonly TWeekDayToken Instance1 = new TWeekDayToken(1), Instance2 = new TWeekDayToken(2); }
	internal sealed class TDVarToken : TMissingFunctionToken { TDVarToken() : base(3) { } internal static readonly TDVarToken Instance0 = new TDVarToken(), Instance1 = new TDVarToken(); }
	internal sealed class TDStDevToken : TMissingFunctionToken { TDStDevToken() : base(3) { } internal static readonly TDStDevToken Instance0 = new TDStDevToken(), Instance1 = new TDStDevToken(); }
	internal sealed class TDBToken : TMissingFunctionToken { TDBToken(int n) : base(n) { } internal static readonly TDBToken Instance4 = new TDBToken(4), Instance5 = new TDBToken(5); }
	internal sealed class TDDBToken : TMissingFunctionToken { TDDBToken(int n) : base(n) { } internal static readonly TDDBToken Instance4 = new TDDBToken(4), Instance5 = new TDDBToken(5); }
	internal sealed class TPercentileToken : TMissingFunctionToken { TPercentileToken() : base(2) { } internal static readonly TPercentileToken InstancePercentile = new TPercentileToken(), InstanceQuartile = new TPercentileToken(); }
	internal sealed class TPVToken : TMissingFunctionToken { TPVToken(int n) : base(n) { } internal static TPVToken Instance(int n) { return new TPVToken(n); } }
	internal sealed class TFVToken : TMissingFunctionToken { TFVToken(int n) : base(n) { } internal static TFVToken Instance(int n) { return new TFVToken(n); } }
	internal sealed class TNPerToken : TMissingFunctionToken { TNPerToken(int n) : base(n) { } internal static TNPerToken Instance(int n) { return new TNPerToken(n); } }
	internal sealed class TPMTToken : TMissingFunctionToken { TPMTToken(int n) : base(n) { } internal static TPMTToken Instance(int n) { return new TPMTToken(n); } }
	internal sealed class TRateToken : TMissingFunctionToken { TRateToken(int n) : base(n) { } internal static TRateToken Instance(int n) { return new TRateToken(n); } }
	internal sealed class TIPMTToken : TMissingFunctionToken { TIPMTToken(int n) : base(n) { } internal static TIPMTToken Instance(int n) { return new TIPMTToken(n); } }
	internal sealed class TPPMTToken : TMissingFunctionToken { TPPMTToken(int n) : base(n) { } internal static TPPMTToken Instance(int n) { return new TPPMTToken(n); } }
	internal sealed class TDays360Token : TMissingFunctionToken { internal TDays360Token(int n) : base(n) { } }
	internal sealed class TOffsetToken : TMissingFunctionToken { internal TOffsetToken(int n) : base(n) { } }
	internal sealed class TChooseToken : TMissingFunctionToken { internal TChooseToken(int n) : base(n) { } }
	internal sealed class TKurtToken : TMissingFunctionToken { internal TKurtToken(int n) : base(n) { } }
	internal sealed class TSkewToken : TMissingFunctionToken { internal TSkewToken(int n) : base(n) { } }
	internal sealed class TCellToken : TMissingFunctionToken { internal TCellToken(int n) : base(n) { } }
	internal sealed class TNPVToken : TMissingFunctionToken { internal TNPVToken(int n) : base(n) { } }
	internal sealed class TMIRRToken : TMissingFunctionToken { internal TMIRRToken(int n) : base(n) { } }
	internal sealed class TIRRToken : TMissingFunctionToken { internal TIRRToken(int n) : base(n) { } }
	internal sealed class TAveDevToken : TMissingFunctionToken { internal TAveDevToken(int n) : base(n) { } }
	internal sealed class TDevSqToken : TMissingFunctionToken { internal TDevSqToken(int n) : base(n) { } }
	internal sealed class TMedianToken : TMissingFunctionToken { internal TMedianToken(int n) : base(n) { } }
	internal sealed class TModeToken : TMissingFunctionToken { internal TModeToken(int n) : base(n) { } }
	internal sealed class TUserDefinedToken : TMissingFunctionToken { internal TUserDefinedToken(int n) : base(n) { } }
}

namespace FlexCel.Core
{
	/// <summary>
	/// Base of the formula-text parser. The library's parser (Go) is not here: parsing a formula
	/// raises NotSupportedException; the derived parser's token writers are declared for it.
	/// </summary>
	internal abstract class TBaseParseString
	{
		protected ExcelFile Xls;
		protected bool CanModifyXls;
		protected string Fw;
		protected TFmReturnType InitialRefMode;
		protected INameRecordList Names;
		protected int ParsePos;

		protected TBaseParseString(ExcelFile aXls, bool aCanModifyXls, string aw, TFmReturnType aReturnType, INameRecordList aNames)
		{
			Xls = aXls; CanModifyXls = aCanModifyXls; Fw = aw; InitialRefMode = aReturnType; Names = aNames;
		}

		internal static string fts(TFormulaToken t) { return TFormulaMessages.TokenString(t); }
		internal static char ft(TFormulaToken t) { return TFormulaMessages.TokenChar(t); }

		protected void Go() { throw new NotSupportedException("Formula text cannot be parsed: " + Fw); }
		protected virtual void PopWhiteSpace() { }
		protected int GetNamedRangeIndex(string Name, int SheetIndex, bool Global)
		{
			if (Names == null) return -1;
			for (int i = 0; i < Names.GetCount(); i++)
				if (string.Equals(Names.GetName(i), Name, StringComparison.CurrentCultureIgnoreCase) && (Global || Names.NameSheet(i) == SheetIndex)) return i;
			return -1;
		}

		protected abstract void ConvertLastRefValueType(TFmReturnType RefMode, bool ForcedArrayClass, bool IgnoreArray);
		protected abstract bool LastIsReference();
		protected abstract void AddParsedUInt16(int w);
		protected abstract void AddParsed(double d);
		protected abstract void AddParsed(string s);
		protected abstract void AddParsed(bool b);
		protected abstract void AddParsed(TFlxFormulaErrorValue err);
		protected abstract void AddParsedData(object o);
		protected abstract void AddParsedName(int NamePos);
		protected abstract void AddParsedExternName(int ExternSheet, int ExternName);
		protected abstract void AddParsedExternName(string ExternSheet, string ExternName);
		protected abstract void AddParsedRef(int Rw1, int grBit1);
		protected abstract void AddParsedArea(int Rw1, int Rw2, int grBit1, int grBit2);
		protected abstract void AddParsed3dRef(string ExternSheet, int Rw1, int grBit1);
		protected abstract void AddParsed3dArea(string ExternSheet, int Rw1, int Rw2, int grBit1, int grBit2);
		protected abstract void AddParsedSpace(byte Count, byte Kind);
		protected abstract void AddParsedParen();
		protected abstract void AddParsedSep(byte b);
		protected abstract void AddParsedOp(TOperator op);
		protected abstract void AddParsedMissingArg();
		protected abstract void AddParsedArray(object[,] ArrayData);
		protected abstract void AddParsedFormula(TCellFunctionData Func, byte ArgCount);
		protected abstract TCellFunctionData FuncNameArray(string FuncName);
	}
}

namespace FlexCel.Core
{
	/// <summary>Wildcard text matching: * any run, ? one character, ~ escapes the next one.</summary>
	internal static class TWildcardMatch
	{
		private static System.Text.RegularExpressions.Regex ToRegex(string pattern, bool whole)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(whole ? "^" : string.Empty);
			for (int i = 0; i < pattern.Length; i++)
			{
				char c = pattern[i];
				if (c == '~' && i + 1 < pattern.Length) { sb.Append(System.Text.RegularExpressions.Regex.Escape(pattern[++i].ToString())); continue; }
				if (c == '*') sb.Append(".*"); else if (c == '?') sb.Append('.'); else sb.Append(System.Text.RegularExpressions.Regex.Escape(c.ToString()));
			}
			if (whole) sb.Append('$');
			return new System.Text.RegularExpressions.Regex(sb.ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
		}
		internal static bool Matches(string pattern, string s) { return ToRegex(pattern, true).IsMatch(s); }
		internal static int IndexOf(string pattern, string s, int start)
		{
			System.Text.RegularExpressions.Match m = ToRegex(pattern, false).Match(s, start);
			return m.Success ? m.Index : -1;
		}
	}

	/// <summary>A criteria of the *IF functions. The criteria matching is not here: making one raises NotSupportedException.</summary>
	internal abstract class TValueCriteria
	{
		internal static TValueCriteria Create(object Criteria, int CompareOp, bool Dummy)
		{
			throw new NotSupportedException("Criteria cannot be matched: " + Convert.ToString(Criteria, CultureInfo.InvariantCulture));
		}
		internal abstract bool MeetsCriteria(object o);
	}

	/// <summary>The spreadsheet number formats are not here: formatting a value raises NotSupportedException.</summary>
	internal static class TFlxNumberFormat
	{
		internal static TRichString FormatValue(object value, string format, ref System.Drawing.Color color, ExcelFile Workbook)
		{
			throw new NotSupportedException("Number formats cannot be applied: " + format);
		}
	}
}
