// Stands in for the spreadsheet library's missing internals: the report core of FlexCel.Report that
// 002's report sections call (the report object's lists, bands, data sources, the tag parser
// entry points, the section base, evaluation values and event arguments) and the expressions
// namespace. Declarations only: the report engine that fills templates is not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using FlexCel.Core;

namespace FlexCel.Expressions
{
	/// <summary>A parsed report expression.</summary>
	internal class TTokenList { }
}

namespace FlexCel.Report
{
	/// <summary>The words of the report tags.</summary>
	internal static class ReportTag
	{
		internal const char DbSeparator = '.';
		internal const char ParamDelim = ';';
		internal const string StrStaticInclude = "static", StrDynamicInclude = "dynamic";
		internal const string StrCopyRows = "rows", StrCopyCols = "cols", StrCopyRowsAndCols = "rowsandcols";
		internal const string StrDefinedGlobal = "global", StrDefinedLocal = "local";
		internal const string StrAutofitOn = "on", StrAutofitOff = "off", StrKeepAutofit = "keep", StrDontKeepAutofit = "dontkeep";
		internal const string StrFullDs = "*", StrFullDsCaptions = "**", StrRowCountColumn = "#rowcount", StrRowPosColumn = "#rowpos";
		internal const string StrAggSum = "sum", StrAggAvg = "avg", StrAggMin = "min", StrAggMax = "max";
	}

	public class TValueList : Dictionary<string, object> { }
	public class TExpressionList : Dictionary<string, object> { }
	public class TUserFunctionList : Dictionary<string, TFlexCelUserFunction> { }

	public abstract class TFlexCelUserFunction
	{
		public abstract object Evaluate(object[] parameters);
	}

	/// <summary>
	/// The report object as far as 002's sections use it: the values, expressions, user functions
	/// and tables it was given, and the include event.
	/// </summary>
	public partial class FlexCelReport
	{
		internal TValueList ValueList = new TValueList();
		internal TExpressionList ExpressionList = new TExpressionList();
		internal TUserFunctionList UserFunctionList = new TUserFunctionList();
		internal TDataSourceInfoList DataTables = new TDataSourceInfoList();
		internal DataRelationCollection ExtraRelations;
		internal int NestedIncludeLevel;
		public event GetIncludeEventHandler GetInclude;

		internal void OnGetInclude(GetIncludeEventArgs e) { if (GetInclude != null) GetInclude(this, e); }
		internal TDataSourceInfoList GetDataTables() { return DataTables; }
		internal TDataSourceInfo TryGetDataTable(string name) { TDataSourceInfo Result; DataTables.TryGetValue(name, out Result); return Result; }
		internal TDataSourceInfo GetDataTable(string name, string tagText)
		{
			TDataSourceInfo Result = TryGetDataTable(name);
			if (Result == null) FlxMessages.ThrowException(FlxErr.ErrExpectingDataSetName, tagText);
			return Result;
		}
	}

	/// <summary>A table given to the report.</summary>
	internal class VirtualDataTable
	{
		internal DataTable Data;
		internal VirtualDataTable(DataTable aData) { Data = aData; }
		internal string TableName { get { return Data.TableName; } }
		internal int GetColumn(string name) { return Data.Columns.IndexOf(name); }
		internal object Lookup(int resultField, string keys, object[] values)
		{
			string[] KeyCols = keys.Split(ReportTag.ParamDelim, ',');
			foreach (DataRow row in Data.Rows)
			{
				bool Found = true;
				for (int i = 0; i < KeyCols.Length && Found; i++) Found = Equals(row[KeyCols[i].Trim()], values[i]);
				if (Found) return row[resultField];
			}
			return null;
		}
	}

	internal class TDataSourceInfo
	{
		internal VirtualDataTable Table;
		internal TDataSourceInfo(VirtualDataTable aTable) { Table = aTable; }
		internal TFlexCelDataSource CreateDataSource(TBand MasterBand, DataRelationCollection ExtraRelations)
		{
			// MasterBand is dropped and no master is passed on, so a detail band here walks all
			// rows of its table rather than only those linked to the current master record.
			return new TFlexCelDataSource(Table.TableName, Table, ExtraRelations, null, string.Empty);
		}
	}

	internal class TDataSourceInfoList : Dictionary<string, TDataSourceInfo>, IDisposable
	{
		internal TDataSourceInfoList() : base(StringComparer.InvariantCultureIgnoreCase) { }
		public void Dispose() { }
	}

	/// <summary>A cursor over the rows of a table.</summary>
	internal class TFlexCelDataSource : IDisposable
	{
		internal string Name;
		private VirtualDataTable FTable;
		private int FPosition;
		/// <summary>
		/// The relations, master and sort arguments are ignored here, so the cursor walks every row
		/// of the table in stored order, while the library's data source keeps only the detail rows
		/// of the master record and sorts them.
		/// </summary>
		internal TFlexCelDataSource(string aName, VirtualDataTable aTable, DataRelationCollection aExtraRelations, TFlexCelDataSource aMaster, string aSort)
		{
			Name = aName; FTable = aTable;
		}
		internal int ColumnCount { get { return FTable.Data.Columns.Count; } }
		internal string ColumnCaption(int index) { return FTable.Data.Columns[index].Caption; }
		internal int GetColumn(string name)
		{
			int Result = GetColumnWithoutException(name);
			if (Result < 0) FlxMessages.ThrowException(FlxErr.ErrCantFindDsColumn, name, Name);
			return Result;
		}
		internal int GetColumnWithoutException(string name) { return FTable.GetColumn(name); }
		internal int RecordCount { get { return FTable.Data.Rows.Count; } }
		internal void First() { FPosition = 0; }
		internal void Next() { FPosition++; }
		internal bool Eof() { return FPosition >= RecordCount; }
		internal object GetValue(int column) { return FTable.Data.Rows[FPosition][column]; }
		public void Dispose() { }
	}

	/// <summary>A band of the report: a range of the template repeated for each record of its data source.</summary>
	internal class TBand : IDisposable
	{
		internal TFlexCelDataSource DataSource;
		internal TBand MasterBand;
		internal TXlsCellRange CellRange;
		internal string Name;
		internal TBandType BandType;
		internal bool DeleteLastRow;
		internal string DataSourceName;
		internal List<TBand> DetailBands = new List<TBand>();
		internal TBand(TFlexCelDataSource aDataSource, TBand aMasterBand, TXlsCellRange aCellRange, string aName, TBandType aBandType, bool aDeleteLastRow, string aDataSourceName)
		{
			DataSource = aDataSource; MasterBand = aMasterBand; CellRange = aCellRange; Name = aName; BandType = aBandType; DeleteLastRow = aDeleteLastRow; DataSourceName = aDataSourceName;
		}
		internal TBand SearchBand { get { return MasterBand; } }
		internal int RecordCount { get { return DataSource == null ? 1 : DataSource.RecordCount; } }
		public void Dispose() { if (DataSource != null) DataSource.Dispose(); }
	}

	internal class TStackData
	{
		internal Dictionary<string, object> ExpParams;
		internal Hashtable UsedRefs = new Hashtable();
	}

	internal class TDebugStack { }

	/// <summary>What evaluating a cell of the template gives: its value and format, and the work left for later.</summary>
	internal class TValueAndXF
	{
		internal object Value;
		internal int XF;
		internal TConfigFormat XFRow, XFCol;
		internal TValueType Action;
		internal ExcelFile Workbook;
		internal TDebugStack DebugStack;
		internal TAutofitInfo AutofitInfo;
		internal int FullDataSetColumnIndex, FullDataSetColumnCount;
		internal TWaitingRangeList WaitingRanges;
		internal int AutoPageBreaksPercent, AutoPageBreaksPageScale;
		internal TValueAndXF() { }
		internal TValueAndXF(TDebugStack aDebugStack) { DebugStack = aDebugStack; }
		internal void Clear() { Value = null; XF = -1; XFRow = null; XFCol = null; Action = TValueType.Const; }
	}

	internal class TConfigFormat
	{
		internal int XF;
		internal TFlxApplyFormat ApplyFmt;
		internal bool ExteriorBorders;
	}

	internal class TFormatList : Dictionary<string, TConfigFormat>
	{
		internal TConfigFormat GetValue(string key) { TConfigFormat Result; TryGetValue(key, out Result); return Result; }
	}

	internal class TWaitingCoords
	{
		internal int RowOfs, ColOfs, InsRowOfs, InsColOfs, LastRangeRow, LastRangeCol;
		internal TWaitingCoords(int aRowOfs, int aColOfs, int aInsRowOfs, int aInsColOfs, int aLastRangeRow, int aLastRangeCol)
		{
			RowOfs = aRowOfs; ColOfs = aColOfs; InsRowOfs = aInsRowOfs; InsColOfs = aInsColOfs; LastRangeRow = aLastRangeRow; LastRangeCol = aLastRangeCol;
		}
	}

	/// <summary>A part of a template cell. Derived sections fill the value in EvaluateInternal.</summary>
	internal class TOneSectionValue : IDisposable
	{
		internal string TagText;
		internal TOneCellValue Parent;
		internal TValueType ValueType;
		internal int StartFont;
		protected TOneSectionValue(string aTagText, TOneCellValue aParent, TValueType aValueType, int aStartFont)
		{
			TagText = aTagText; Parent = aParent; ValueType = aValueType; StartFont = aStartFont;
		}
		protected virtual void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val) { }
		internal void Evaluate(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val) { EvaluateInternal(RowAbs, ColAbs, RowOfs, ColOfs, val); }
		internal virtual int RecordCount() { return 1; }
		internal virtual TBand DataBand() { return null; }
		internal virtual TOneCellValue Resolve(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TDebugStack aDebugStack, int FullDataSetColumnIndex) { return null; }
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }
	}

	/// <summary>
	/// Entry points of the report tag parser. Parameters are split at the parameter delimiter and
	/// plain text is turned into a number where it reads as one; reading tags out of a cell is the
	/// report engine's work, which is not here.
	/// </summary>
	internal static class TCellParser
	{
		internal static void ParseParams(TRichString TagText, TRichString TagParams, IList prms) { ParseParams(TagText, TagParams, prms, false); }
		internal static void ParseParams(TRichString TagText, TRichString TagParams, IList prms, bool AllowLessParams)
		{
			int Count = 0;
			int Start = 0;
			string s = TagParams == null ? string.Empty : TagParams.Value;
			bool Fixed = prms.IsFixedSize;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i < s.Length && s[i] != ReportTag.ParamDelim) continue;
				if (Fixed && Count >= prms.Count) FlxMessages.ThrowException(FlxErr.ErrTooManyParams, TagText.Value, prms.Count);
				TRichString p = TagParams.Substring(Start, i - Start);
				if (Fixed) prms[Count] = p; else prms.Add(p);
				Count++;
				Start = i + 1;
			}
			if (Fixed && !AllowLessParams && Count < prms.Count) FlxMessages.ThrowException(FlxErr.ErrTooFewParams, TagText.Value, prms.Count);
		}

		internal static object TryConvert(ExcelFile Workbook, TRichString s, ref int XF)
		{
			if (s == null) return null;
			double d = 0;
			if (TCompactFramework.ConvertToNumber(s.Value, ref d, CultureInfo.InvariantCulture)) return d;
			return s;
		}

		internal static TBandType GetBandType(string s, string TagText)
		{
			try { return (TBandType)Enum.Parse(typeof(TBandType), s.Trim(), true); }
			catch (ArgumentException) { FlxMessages.ThrowException(FlxErr.ErrInvalidParameter, s, TagText); return TBandType.Static; }
		}

		internal static TOneCellValue GetCellValue(object value, ExcelFile Workbook, TStackData Stack, int XF, TBand CurrentBand, FlexCelReport fr)
		{
			throw new NotSupportedException("The report tag parser is not here.");
		}
	}

	/// <summary>An expression of a report tag. Its evaluator is the report engine's work, which is not here.</summary>
	internal class TRPNExpression
	{
		internal string Text;
		internal TRPNExpression(string aText, ExcelFile aWorkbook, TBand aBand, FlexCelReport aReport, TStackData aStack) { Text = aText; }
		internal object Evaluate(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TDebugStack aDebugStack)
		{
			throw new NotSupportedException("Report expressions cannot be evaluated: " + Text);
		}
	}

	/// <summary>An included report. Running it is the report engine's work, which is not here.</summary>
	internal class TInclude : IDisposable
	{
		internal byte[] Data;
		internal string RangeName;
		internal TBandType BandType;
		internal string FileName;
		internal TInclude(byte[] aData, string aRangeName, TBandType aBandType, TBand aCurrentBand, string aTagParams, int aNestedLevel, TDataSourceInfoList aDataSources, string aFileName, bool aStatic, FlexCelReport aReport)
		{
			Data = aData; RangeName = aRangeName; BandType = aBandType; FileName = aFileName;
		}
		internal static byte[] OpenInclude(GetIncludeEventArgs e, ExcelFile Workbook)
		{
			string Path = e.FileName;
			if (!System.IO.Path.IsPathRooted(Path) && Workbook != null && !string.IsNullOrEmpty(Workbook.ActiveFileName))
				Path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Workbook.ActiveFileName), Path);
			return File.ReadAllBytes(Path);
		}
		internal ExcelFile Run() { throw new NotSupportedException("Included reports cannot be run: " + FileName); }
		public void Dispose() { }
	}

	public class GetIncludeEventArgs : EventArgs
	{
		public ExcelFile Workbook;
		public string FileName;
		public byte[] IncludeData;
		public GetIncludeEventArgs(ExcelFile aWorkbook, string aFileName, byte[] aIncludeData) { Workbook = aWorkbook; FileName = aFileName; IncludeData = aIncludeData; }
	}

	public class UserTableEventArgs : EventArgs { }
	public class GenerateEventArgs : EventArgs { }
	public class GetImageDataEventArgs : EventArgs { }
}
