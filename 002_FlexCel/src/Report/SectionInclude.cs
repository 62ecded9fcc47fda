/*
 * Defines four section kinds a template cell can hold besides plain text: an include of another
 * report, a regular-expression match or replace, a cell reference, and a check of whether a name
 * is defined. Each Create method or constructor parses the tag parameters once, checks their count
 * and keywords, and throws through FlxMessages on bad input, so evaluation only reads the stored
 * state. Each class overrides EvaluateInternal to write its result into the shared TValueAndXF.
 * The include queues a waiting range for later filling, the regex evaluates its child cells and
 * applies the pattern, the reference builds a cell address string, and the defined check returns a
 * fixed boolean.
 */
using System;
using System.Collections.Generic;
using FlexCel.Core;
using FlexCel.XlsAdapter;
using System.Collections;
using System.Globalization;

namespace FlexCel.Report
{
	#region TSectionInclude
	internal class TSectionInclude: TOneSectionValue
	{
		internal TInclude Value;
		private bool CopyRowFormats;
		private bool CopyColFormats;

		internal TSectionInclude(string aTagText, TOneCellValue aParent, TInclude aValue, bool aCopyRowFormats, bool aCopyColFormats)
			:base(aTagText, aParent, TValueType.Include, -1)
		{
			Value = aValue;
			CopyRowFormats = aCopyRowFormats;
			CopyColFormats = aCopyColFormats;
		}

		/// <summary>
		/// Five parameters are parsed. prms[0] names the include, prms[1] and prms[2] go to
		/// TInclude with prms[2] read as a band type, prms[3] picks static or dynamic, and prms[4]
		/// picks which formats to copy.
		/// </summary>
		internal static TSectionInclude Create(ExcelFile Workbook, TBand CurrentBand, FlexCelReport fr, TOneCellValue aParent, TRichString TagText, TRichString TagParams)
		{
			TRichString[] prms = new TRichString[5];
			TCellParser.ParseParams(TagText, TagParams, prms, true);

			GetIncludeEventArgs e = new GetIncludeEventArgs(Workbook, prms[0].ToString(), null);
			// The OnGetInclude handler may supply the include data itself. Only when it leaves
			// IncludeData null is the data opened through TInclude.OpenInclude; when the handler
			// supplies data, the file name is blanked.
			fr.OnGetInclude(e);
			if (e.IncludeData == null) e.IncludeData = TInclude.OpenInclude(e, Workbook);
			else e.FileName = string.Empty;
			
			// An empty or missing mode counts as dynamic. Any text other than the static or
			// dynamic keyword, compared ignoring case, throws.
			string StaticStr = prms[3] == null? string.Empty: prms[3].ToString(CultureInfo.InvariantCulture);
			bool StaticVal = string.Compare(StaticStr, ReportTag.StrStaticInclude, true, CultureInfo.InvariantCulture) == 0;
			bool dynamic = StaticStr.Length == 0 || string.Compare(StaticStr, ReportTag.StrDynamicInclude, true, CultureInfo.InvariantCulture) == 0;
			if (!StaticVal && !dynamic)
				FlxMessages.ThrowException(FlxErr.ErrStaticOrDynamic, StaticStr, ReportTag.StrStaticInclude, ReportTag.StrDynamicInclude);
			

			// An empty value copies no formats. The copy-both keyword turns on both row and column
			// copying in the constructor call below.
			string ColsStr = prms[4] == null ? string.Empty : prms[4].ToString(CultureInfo.InvariantCulture);

			bool CopyRows = string.Compare(ColsStr, ReportTag.StrCopyRows, true, CultureInfo.InvariantCulture) == 0;
			bool CopyCols = string.Compare(ColsStr, ReportTag.StrCopyCols, true, CultureInfo.InvariantCulture) == 0;
			bool CopyBoth = string.Compare(ColsStr, ReportTag.StrCopyRowsAndCols,true, CultureInfo.InvariantCulture) == 0;
			if (ColsStr.Length > 0 && !CopyRows && !CopyCols && !CopyBoth)
				FlxMessages.ThrowException(FlxErr.ErrBadIncludeFormat, ColsStr, ReportTag.StrCopyRows, ReportTag.StrCopyCols, ReportTag.StrCopyRowsAndCols);
			
			
			// The include runs one nesting level deeper than this report and receives this
			// report's data tables.
			return new TSectionInclude(TagText.ToString(), aParent, 
				new TInclude(e.IncludeData, 
				prms[1].ToString(), 
				TCellParser.GetBandType(prms[2].ToString(), TagText.ToString()), 
				CurrentBand, TagParams.ToString(),
				fr.NestedIncludeLevel + 1, fr.GetDataTables(), 
				e.FileName, StaticVal, fr),
				CopyRows || CopyBoth, CopyCols || CopyBoth);

		}

	

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (Value != null) Value.Dispose();
					Value = null;
				}
			}
			finally
			{
				base.Dispose (disposing);
			}
		}

		#endregion

		/// <summary>
		/// The base evaluation runs first. Then, only if the caller collects waiting ranges, the
		/// include is queued with the format-copy flags at RowAbs and ColAbs each plus one, so 0
		/// and 4 become 1 and 5.
		/// </summary>
		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			base.EvaluateInternal(RowAbs, ColAbs, RowOfs, ColOfs, val);
			if (val.WaitingRanges != null)
				val.WaitingRanges.Add(new TIncludeWaitingRange(Value, RowAbs + 1, ColAbs + 1, CopyRowFormats, CopyColFormats));
		}

	}

	#endregion

	#region TSectionRegex
	internal class TSectionRegex: TOneSectionValue
	{
		internal System.Text.RegularExpressions.Regex FRegex;

		internal TOneCellValue FMatchString;
		internal TOneCellValue FReplaceString;
		
		internal TSectionRegex(string aTagText, TOneCellValue aParent, string aRegex, System.Text.RegularExpressions.RegexOptions options, TOneCellValue aMatchString, TOneCellValue aReplaceString)
			:base(aTagText, aParent, TValueType.Regex, -1)
		{
			FRegex = new System.Text.RegularExpressions.Regex(aRegex, options);
			FMatchString = aMatchString;
			FReplaceString = aReplaceString;
		}

		/// <summary>
		/// Takes three or four parameters: an ignore-case flag, the pattern, the text to match and
		/// an optional replacement. The pattern is converted to a string once here. The match text
		/// and the replacement become child cells that are evaluated for each output cell.
		/// </summary>
		internal static TSectionRegex Create(ExcelFile Workbook, TStackData Stack, int XF, TBand CurrentBand, FlexCelReport fr, TOneCellValue aParent, TRichString TagText, TRichString TagParams)
		{
			ArrayList prms = new ArrayList();

			TCellParser.ParseParams(TagText, TagParams, prms);
			if (prms.Count < 3) FlxMessages.ThrowException(FlxErr.ErrTooFewParams, TagText);
			if (prms.Count > 4) FlxMessages.ThrowException(FlxErr.ErrTooManyParams, TagText);

			string sregex = FlxConvert.ToString(TCellParser.TryConvert(Workbook, (TRichString)prms[1], ref XF));
			System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.None;
			int XF2 = -1;
			TOneCellValue MatchString = TCellParser.GetCellValue(TCellParser.TryConvert(Workbook, (TRichString)prms[2], ref XF2), Workbook, Stack, XF2, CurrentBand, fr);
			TOneCellValue ReplaceString = null;
			if (prms.Count > 3)ReplaceString = TCellParser.GetCellValue(TCellParser.TryConvert(Workbook, (TRichString)prms[3], ref XF2), Workbook, Stack, XF2, CurrentBand, fr);
			
			// The flag is trimmed and read in the current culture; any value other than "0" or "1"
			// throws.
			string Opts = ((TRichString)prms[0]).ToString(CultureInfo.CurrentCulture).Trim();
			if (Opts == "1")  options = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
			else if (Opts != "0") FlxMessages.ThrowException(FlxErr.ErrInvalidParameter, FlxParam.IgnoreCase.ToString(), Opts, 0, 1);

			return new TSectionRegex(TagText.ToString(), aParent, sregex, options, MatchString, ReplaceString);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (FMatchString != null) FMatchString.Dispose();
					if (FReplaceString != null) FReplaceString.Dispose();
				}
			}
			finally
			{
				base.Dispose (disposing);
			}
		}

		/// <summary>
		/// With a replacement, every match in the text is replaced. Without one, only the first
		/// match is returned, and Match gives an empty string when nothing matches.
		/// </summary>
		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			string s = null;
			
			// The child cells write into their own TValueAndXF, which shares the debug stack, so
			// the format fields they set do not overwrite this cell's.
			TValueAndXF eval = new TValueAndXF(val.DebugStack);
			FMatchString.Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, eval);
			if (FReplaceString != null)
			{
				TValueAndXF evalRepl = new TValueAndXF(val.DebugStack);
				FReplaceString.Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, evalRepl);
				s = FRegex.Replace(FlxConvert.ToString(eval.Value), FlxConvert.ToString(evalRepl.Value));
			}
			else
			{
				s = FRegex.Match(FlxConvert.ToString(eval.Value)).ToString();
			}

			val.Value = s;
			val.Action = ValueType;
        }
    
	}
	#endregion
    
    #region TSectionRef
	internal class TSectionRef: TOneSectionValue
	{
		int RowRel;
		int ColRel;
		TCellAddress[] Ranges;
		string TagId;
		bool RowDollar;
		bool ColDollar;

		/// <summary>
		/// One or three parameters name a range; in the three-parameter form, two true/false flags
		/// lock the row and the column. Two parameters give a row and column shift from the cell
		/// itself. A count of zero or more than three throws.
		/// </summary>
		internal TSectionRef(ExcelFile Workbook, TOneCellValue aParent, string TagText, ArrayList Params)
			: base (TagText, aParent, TValueType.Ref, -1)
		{
			if (Params.Count <= 0) FlxMessages.ThrowException(FlxErr.ErrTooFewParams, TagText);
			if (Params.Count > 3) FlxMessages.ThrowException(FlxErr.ErrTooManyParams, TagText);
			RowRel = 0;
			ColRel = 0;
			Ranges = null;
			TagId = string.Empty;

			if (Params.Count == 1 || Params.Count == 3)
			{
				TagId = FlxConvert.ToString(Params[0]);
				// Ranges has SheetCount + 1 slots indexed by each name's sheet index. Every
				// matching name, compared ignoring case, fills its slot, and a later match in the
				// same slot replaces an earlier one. If no name matches, the constructor throws.
				Ranges = new TCellAddress[Workbook.SheetCount + 1];
				bool found = false;
				for (int i = 1; i <= Workbook.NamedRangeCount; i++)
				{
					TXlsNamedRange nr = Workbook.GetNamedRange(i);
					if (string.Compare(TagId, nr.Name, true) == 0)
					{
						Ranges[nr.NameSheetIndex] = new TCellAddress(Workbook.GetSheetName(nr.SheetIndex), nr.Top, nr.Left, false, false);
						found = true;
					}
				}
				if (!found) FlxMessages.ThrowException(FlxErr.ErrNameNotFound, TagId);
				
				if (Params.Count == 3)
				{
					string dol = FlxConvert.ToString(Params[1]).Trim();
					// Each flag is compared, ignoring case, with the formula words for true and
					// false; anything else throws.
					if (string.Compare(dol, TFormulaMessages.TokenString(TFormulaToken.fmTrue), true, CultureInfo.InvariantCulture) == 0)  RowDollar = true;
					else if (string.Compare(dol, TFormulaMessages.TokenString(TFormulaToken.fmFalse), true, CultureInfo.InvariantCulture) != 0) FlxMessages.ThrowException(FlxErr.ErrInvalidDollarRef, dol, TFormulaMessages.TokenString(TFormulaToken.fmTrue), TFormulaMessages.TokenString(TFormulaToken.fmFalse));

					dol = FlxConvert.ToString(Params[2]).Trim();
					if (string.Compare(dol, TFormulaMessages.TokenString(TFormulaToken.fmTrue), true, CultureInfo.InvariantCulture) == 0)  ColDollar = true;
					else if (string.Compare(dol, TFormulaMessages.TokenString(TFormulaToken.fmFalse), true, CultureInfo.InvariantCulture) != 0) FlxMessages.ThrowException(FlxErr.ErrInvalidDollarRef, dol, TFormulaMessages.TokenString(TFormulaToken.fmTrue), TFormulaMessages.TokenString(TFormulaToken.fmFalse));
				}
			}
			
			
			if (Params.Count == 2)
			{
				double d = 0;
				if (!TCompactFramework.ConvertToNumber(FlxConvert.ToString(Params[0]).Trim(), ref d, CultureInfo.InvariantCulture)) FlxMessages.ThrowException(FlxErr.ErrBadNumber, FlxConvert.ToString(Params[0]));
				// Math.Floor rounds down, so 1.9 becomes 1 and -1.5 becomes -2.
				RowRel = (int)Math.Floor(d);

				d = 0;
				if (!TCompactFramework.ConvertToNumber(FlxConvert.ToString(Params[1]).Trim(), ref d, CultureInfo.InvariantCulture)) FlxMessages.ThrowException(FlxErr.ErrBadNumber, FlxConvert.ToString(Params[1]));
				ColRel = (int)Math.Floor(d);

			}
		}

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			val.Action = ValueType;
			
			TCellAddress c;
			// A relative reference adds the output position, the band offset, the stored shift and
			// one. For example, RowAbs 2, RowOfs 3 and RowRel -1 give row 5.
			if (this.Ranges == null) c = new TCellAddress(RowAbs + RowOfs + RowRel + 1, ColAbs + ColOfs + ColRel + 1);
			else
			{
				// The range stored for the active sheet is used first, then slot 0; if neither
				// exists, evaluation throws.
				TCellAddress rg = Ranges[val.Workbook.ActiveSheet];
				if (rg == null) rg = Ranges[0];
				if (rg == null) FlxMessages.ThrowException(FlxErr.ErrNameNotFound, TagId);

				string Sheet = string.Empty;
				// The sheet name is left out when the range lies on the active sheet, compared
				// ignoring case.
				if (string.Compare(rg.Sheet, val.Workbook.SheetName, true) != 0) Sheet = rg.Sheet;

				// A locked row or column keeps the range's own position. An unlocked one moves by
				// RowOfs or ColOfs, so a range at row 4 with RowOfs 3 gives row 7.
				int adjustRow = RowDollar ? 0 : RowOfs;
				int adjustCol = ColDollar ? 0 : ColOfs;
				
				c = new TCellAddress(Sheet, adjustRow + rg.Row, adjustCol + rg.Col, RowDollar, ColDollar);
			}
			
			val.Value = c.CellRef;
		}

	}
	#endregion

    #region TSectionDefined
	internal class TSectionDefined: TOneSectionValue
	{
		bool ValueIsDefined;

		/// <summary>
		/// Takes one or two parameters: the name to check and an optional global or local keyword,
		/// global by default. The answer is worked out here once, so every evaluation returns the
		/// same boolean.
		/// </summary>
		internal TSectionDefined(TOneCellValue aParent, TRichString RTagText, TRichString TagParams, TStackData Stack, FlexCelReport fr, TBand CurrentBand)
			:base(RTagText.ToString(), aParent, TValueType.Defined, -1)
		{
			ArrayList Params = new ArrayList();
			string TagText = RTagText.ToString();
			TCellParser.ParseParams(RTagText, TagParams, Params);

			if (Params.Count < 1) FlxMessages.ThrowException(FlxErr.ErrTooFewParams, TagText);
			if (Params.Count > 2) FlxMessages.ThrowException(FlxErr.ErrTooManyParams, TagText);
			
			bool Global = true;
			if (Params.Count >= 2)
			{
				string gl = FlxConvert.ToString(Params[1]);
				if (string.Compare(gl, ReportTag.StrDefinedGlobal, true, CultureInfo.InvariantCulture) == 0) Global = true;
				else if (string.Compare(gl, ReportTag.StrDefinedLocal, true, CultureInfo.InvariantCulture) == 0) Global = false;
				else FlxMessages.ThrowException(FlxErr.ErrInvalidDefinedError, gl, ReportTag.StrDefinedLocal, ReportTag.StrDefinedGlobal);
			}
			ValueIsDefined = IsDefined(FlxConvert.ToString(Params[0]), Global, Stack, fr, CurrentBand);
		}

		

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			val.Action = ValueType;
			val.Value = ValueIsDefined;
		}

		private static bool IsDefined(string TagText, bool Global, TStackData Stack, FlexCelReport fr, TBand CurrentBand)
		{
			// A name without the database separator is checked, minus anything after the parameter
			// delimiter, against the expression parameters on the stack, then the report's
			// expressions, values and user functions. A null report skips the last three lists.
			if (TagText.IndexOf(ReportTag.DbSeparator) < 0)
			{
				string TextVal = TagText;
				int ppos = TextVal.IndexOf(ReportTag.ParamDelim);
				string name = ppos < 0 ? TextVal : TextVal.Substring(0, ppos);
				TValueList vl = null; if (fr != null) vl = fr.ValueList;
				TExpressionList el = null; if (fr != null) el = fr.ExpressionList;
				TUserFunctionList ul = null; if (fr != null) ul = fr.UserFunctionList;

				if (Stack.ExpParams != null && Stack.ExpParams.ContainsKey(name)) return true;
				if (el != null && el.ContainsKey(name)) return true;
				if (vl != null && vl.ContainsKey(name)) return true;
				if (ul != null && ul.ContainsKey(name)) return true;

				return false;
			}

			
			return IsDefinedDbField(TagText, Global, CurrentBand, fr);
		}

		private static bool IsDefinedDbField(string TagText, bool Global, TBand aCurrentBand, FlexCelReport fr)
		{
			TBand CurrentBand = aCurrentBand;

			// The last separator splits the data set from the field, so in a name with several
			// separators everything before the last one is the data set name.
			int dpos = TagText.LastIndexOf(ReportTag.DbSeparator);
			if (dpos < 0) return false;
			string DataName = TagText.Substring(0, dpos);
			string FieldName = TagText.Substring(dpos + 1);

			int ppos = FieldName.IndexOf(ReportTag.ParamDelim);
			string FieldWithoutParams = ppos < 0 ? FieldName : FieldName.Substring(0, ppos);

			int RealField = -1;
			// Local lookup walks up SearchBand from the current band until a band's data source
			// name matches, ignoring case. Global lookup asks the report for the named data table.
			if (!Global)
			{
                while (CurrentBand != null && string.Compare(CurrentBand.DataSourceName, DataName, true) != 0) CurrentBand = CurrentBand.SearchBand;
				if (CurrentBand == null || CurrentBand.DataSource == null) return false;
				RealField = CurrentBand.DataSource.GetColumnWithoutException(FieldWithoutParams);
			}
			else
			{
				TDataSourceInfo table = FindGlobalBand(DataName, fr);
				if (table == null) return false;
				RealField = table.Table.GetColumn(FieldWithoutParams);
			}
			
			// Once the data set is found, the full-data-set, caption, row-count and row-position
			// column names count as defined even without a matching column.
			if (string.Compare(FieldWithoutParams, ReportTag.StrFullDsCaptions, true, CultureInfo.InvariantCulture) == 0) return true;
			if (string.Compare(FieldWithoutParams, ReportTag.StrRowCountColumn, true, CultureInfo.InvariantCulture) == 0) return true;
			if (string.Compare(FieldWithoutParams, ReportTag.StrRowPosColumn, true, CultureInfo.InvariantCulture) == 0) return true;
			if (string.Compare(FieldWithoutParams, ReportTag.StrFullDs, true, CultureInfo.InvariantCulture) == 0) return true;
			return RealField >= 0;
		}

		private static TDataSourceInfo FindGlobalBand(string DataTableName, FlexCelReport fr)
		{
			return fr.TryGetDataTable(DataTableName);
		}

	}
   	#endregion


}
