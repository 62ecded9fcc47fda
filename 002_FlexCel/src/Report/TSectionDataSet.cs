/*
 * Turns dataset-related report tags into section values that are evaluated once per cell as the
 * report fills. TSectionDataSet.Create parses a tag into a dataset name, a column and an optional
 * default. It then binds the tag to a band and a column, or to a constant built from the default.
 * The other classes cover whole-table captions, fixed property values, lookups into another table,
 * user function calls, aggregates over a table and arrays of values. Compound sections first
 * evaluate their child values into scratch TValueAndXF objects and then combine the results. Every
 * class that returns text replaces carriage returns with spaces.
 */
using System;
using FlexCel.Core;
using System.Globalization;

#pragma warning disable 1591

namespace FlexCel.Report
{
	#region TSectionDataSet

	/// <summary>
	/// Reads one column of the current record of a band. DataSetColumn is a real column index, or a
	/// marker: -1 for the row count tag, -2 for the row position tag, and 0 as the base for a full
	/// dataset.
	/// </summary>
	internal class TSectionDataSet:TOneSectionValue
	{
		private TBand FBand;
		private int DataSetColumn;

		#region Ctor
		private TSectionDataSet(string aTagText, TOneCellValue aParent, TBand aBand, int aDataSetColumn, int aStartFont, TValueType aValueType):
			base(aTagText, aParent, aValueType, aStartFont)
		{
			FBand = aBand;
			DataSetColumn = aDataSetColumn;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Searches only the direct detail bands of CurrentBand. It returns the first band that has
		/// a data source and whose name matches case-insensitively, or null.
		/// </summary>
		internal static TBand FindDetailBand(TBand CurrentBand, string DataSetName)
		{
			if (CurrentBand == null || CurrentBand.DetailBands == null) return null;
			for (int i = 0; i < CurrentBand.DetailBands.Count; i++)
			{
				TBand b = CurrentBand.DetailBands[i];
				if (b != null && b.DataSource!=null && string.Compare(b.DataSourceName, DataSetName, true) == 0) return b;
			}
			return null;

		}

		/// <summary>
		/// CanHaveEmptyCol decides whether a tag without any separator throws or yields just a
		/// dataset name, with a null column and default.
		/// </summary>
		internal static void ParseDbName(TRichString aDataSetValue, out string DataSetName, out string Column, out TRichString DefaultValue, bool CanHaveEmptyCol)
		{
			string aDBName = aDataSetValue.ToString();
			// The last separator before any default value splits the tag, so a dataset name may itself contain the
			// separator. For example "a.b.col" gives dataset "a.b" and column "col".
			int firstParam = aDBName.IndexOf(ReportTag.ParamDelim);
			// Only the part before the first parameter delimiter is searched, so a separator
			// inside the default value cannot move the split point.
			int lastBrk = (firstParam < 0? aDBName: aDBName.Substring(0, firstParam)).LastIndexOf(ReportTag.DbSeparator);
			if (lastBrk < 0)
			{
				if (!CanHaveEmptyCol) FlxMessages.ThrowException(FlxErr.ErrExpectingDataSetColumn, aDBName);
				DataSetName = aDBName;
				Column = null;
				DefaultValue = null;
				return;
			}

			DataSetName = aDBName.Substring(0, lastBrk);

			string ColumnAndDefault = aDBName.Substring(lastBrk + 1);

			int paramDelim = ColumnAndDefault.IndexOf(ReportTag.ParamDelim);
			Column = paramDelim < 0? ColumnAndDefault: ColumnAndDefault.Substring(0, paramDelim);
			// The default is cut from the rich string rather than the plain text, so its
			// formatting runs survive. The offset lastBrk + 1 + paramDelim + 1 points just past
			// the delimiter in the full tag.
			DefaultValue = paramDelim < 0?  null : aDataSetValue.Substring(lastBrk + 1 + paramDelim + 1);
		}


		/// <summary>
		/// Resolution order matters. The full-captions column is checked first and needs no band.
		/// Next, the SearchBand chain is walked to find a band with a matching dataset name. The
		/// row count, row position and full dataset columns are special cases. Any other column
		/// must exist, or the default value is used in its place.
		/// </summary>
		internal static TOneSectionValue Create(ExcelFile Workbook, TStackData Stack, int XF1, TOneCellValue aParent, TRichString aDataSetValue, TBand aCurrentBand, int aStartFont, FlexCelReport fr)
		{
			string aDataSetText = aDataSetValue.ToString();
			TBand CurrentBand = aCurrentBand;

			string aDataSetName, aColumn;
			TRichString defaultValue;
			ParseDbName(aDataSetValue, out aDataSetName, out aColumn, out defaultValue, false);

			if (string.Compare(aColumn, ReportTag.StrFullDsCaptions, true, CultureInfo.InvariantCulture) == 0)
			{
				return new TSectionDataSetFullCaptions(aDataSetText, aParent, aDataSetName, aStartFont, fr);
			}

			while (CurrentBand != null && string.Compare(CurrentBand.DataSourceName, aDataSetName, true) != 0) CurrentBand = CurrentBand.SearchBand;

			// A row count may refer to a dataset that no enclosing band iterates. In that case an
			// existing detail band of the current band is reused, or a new band over the named
			// table is created with TBandType.Ignore and registered as a detail band, so its
			// records can be counted.
			if (string.Compare(aColumn, ReportTag.StrRowCountColumn, true, CultureInfo.InvariantCulture) == 0)
			{
				if (CurrentBand == null || CurrentBand.DataSource == null) CurrentBand = FindDetailBand(aCurrentBand, aDataSetName);
				if (CurrentBand == null || CurrentBand.DataSource == null)
				{
					TDataSourceInfo mdr = fr.GetDataTable(aDataSetName, aDataSetText);
					CurrentBand = new TBand(mdr.CreateDataSource(aCurrentBand, fr.ExtraRelations), aCurrentBand, new TXlsCellRange(1,1,1,1), aDataSetName, TBandType.Ignore, false, aDataSetName);
					aCurrentBand.DetailBands.Add(CurrentBand);
				}
				
				return new TSectionDataSet(aDataSetText, aParent, CurrentBand, -1, aStartFont, TValueType.DataSet);
			}

			bool rowPosColumn = string.Compare(aColumn, ReportTag.StrRowPosColumn, true, CultureInfo.InvariantCulture) == 0;
			bool fullDS = string.Compare(aColumn, ReportTag.StrFullDs, true, CultureInfo.InvariantCulture) == 0;

			int dsCol = -1;
			if (CurrentBand != null && CurrentBand.DataSource != null) dsCol = CurrentBand.DataSource.GetColumnWithoutException(aColumn);

			// A missing band, a band without a data source and an unknown ordinary column all lead
			// to the same place. Without a default, the error thrown names the first of these
			// three problems that applies.
			if (CurrentBand == null || CurrentBand.DataSource == null || (dsCol < 0 && !rowPosColumn && !fullDS))
			{
				if (defaultValue == null) 
				{
					if (CurrentBand == null) FlxMessages.ThrowException(FlxErr.ErrBandCanNotBeFound, aDataSetName, aDataSetText);
					if (CurrentBand.DataSource == null) FlxMessages.ThrowException(FlxErr.ErrExpectingDataSetName, aDataSetText);
					FlxMessages.ThrowException(FlxErr.ErrCantFindDsColumn, aColumn, CurrentBand.DataSource.Name);
				}
				// XF1 is copied, so TryConvert can adjust the format for the default value without
				// changing the caller's value. The result is a TSectionEqual holding the converted
				// default, not a dataset read.
				int xf = XF1;
				return new TSectionEqual(aDataSetText, aParent, TCellParser.GetCellValue(TCellParser.TryConvert(Workbook, defaultValue, ref xf), Workbook, Stack, xf, CurrentBand, fr), aStartFont);
			}

			if (rowPosColumn) return new TSectionDataSet(aDataSetText, aParent, CurrentBand, -2, aStartFont, TValueType.DataSet); 
			if (fullDS) return new TSectionDataSet(aDataSetText, aParent, CurrentBand, 0, aStartFont, TValueType.FullDataSet); 

			return new TSectionDataSet(aDataSetText, aParent, CurrentBand, dsCol, aStartFont, TValueType.DataSet); 
		}

		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			// The column offset from val is added to the stored column. For a full dataset the
			// stored column is 0, so the offset alone picks the column. Marker columns are passed
			// on unchanged to GetValue.
			object ret = FBand.DataSource.GetValue(DataSetColumn + val.FullDataSetColumnIndex);
			string ts = ret as string;
			// Carriage returns become spaces, so a text such as "a\r\nb" is written as "a \nb".
			if (ts != null && ts.IndexOf('\r') >= 0) ret = ts.Replace('\r', ' ');
			
			// For a full dataset the caller is told how many columns the table has, so it can
			// spread the tag across that many cells.
			if (this.ValueType == TValueType.FullDataSet) val.FullDataSetColumnCount = FBand.DataSource.ColumnCount;
			val.Value = ret;
			val.Action = ValueType;
		}
		

		internal override int RecordCount()
		{
			return FBand.RecordCount;
		}

		internal override TBand DataBand()
		{
			return FBand;
		}

		#endregion
		#endregion
	
	}
	#endregion

	#region TSectionDataSetFullCaptions
	/// <summary>
	/// Provides the column captions of a whole table, one per column index given by the caller. The
	/// section creates its own data source over the named table, owns it and disposes it.
	/// </summary>
	internal class TSectionDataSetFullCaptions: TOneSectionValue
	{
		#region private
		private TFlexCelDataSource FDataSource;
		#endregion


		#region ctor

		internal TSectionDataSetFullCaptions(string aTagText, TOneCellValue aParent, string aTableName, int aStartFont, FlexCelReport fr):
			base(aTagText, aParent, TValueType.FullDataSetCaptions, aStartFont)
		{
			TDataSourceInfoList mdrs = fr.GetDataTables();

			TDataSourceInfo dsInfo;
			mdrs.TryGetValue(aTableName, out dsInfo);
			VirtualDataTable vdt = dsInfo == null? null: dsInfo.Table;
			// A table that is not registered and a registered entry without a table both throw the
			// same "band not found" error.
			if (vdt == null) FlxMessages.ThrowException(FlxErr.ErrBandCanNotBeFound, aTableName, string.Empty);

			FDataSource = new TFlexCelDataSource(aTableName, vdt, fr.ExtraRelations, null, string.Empty);
		}

		#endregion

		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			base.EvaluateInternal (RowAbs, ColAbs, RowOfs, ColOfs, val);
			// An empty table yields null instead of asking for a caption. The column count is
			// still reported, as 0.
			if (FDataSource.ColumnCount > 0)	val.Value = FDataSource.ColumnCaption(val.FullDataSetColumnIndex);
			else val.Value = null;

			val.FullDataSetColumnCount = FDataSource.ColumnCount;
		}
		#endregion		

		#region dispose

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (FDataSource != null) FDataSource.Dispose();
				}
			}
			finally
			{
				base.Dispose (disposing);
			}
		}
			#endregion

	}
	#endregion

	#region TSectionProperty
	/// <summary>
	/// Holds a fixed value known when the tag is parsed. Carriage returns are replaced once in the
	/// constructor, and each evaluation just hands the stored value back.
	/// </summary>
	internal class TSectionProperty: TOneSectionValue
	{
		#region Private
		internal object Value;
		#endregion

		#region Ctor

		internal TSectionProperty(string aTagText, TOneCellValue aParent, object aValue, int aStartFont):
			base(aTagText, aParent, TValueType.Property, aStartFont)
		{
			object ret = aValue;
			string ts = ret as string;
			if (ts != null && ts.IndexOf('\r') >= 0) ret = ts.Replace('\r', ' ');
			Value = ret;
		}

		#endregion

		#region Methods
		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			val.Value = Value;
			val.Action = ValueType;
		}
		#endregion
		#endregion

	}
	#endregion



	#region TSectionLookup
	/// <summary>
	/// Looks up one field in a registered table. FValues gives the key value or values. SearchKeys
	/// names the key columns, and FResultField is the column whose value is returned.
	/// </summary>
	internal class TSectionLookup: TOneSectionValue
	{
		#region Private
		private TOneCellValue FValues;
		private int FResultField;
		private TDataSourceInfo FDInfo;
		private string SearchKeys;
		#endregion

		#region Ctor
		private TSectionLookup(string aTagText, TOneCellValue aParent, string aTableName, string aKeys,  TOneCellValue aValues, string aResultField, int aStartFont, TDataSourceInfoList DataSourceList, string TagText):
			base(aTagText, aParent, TValueType.Lookup, aStartFont)
		{
			FValues=aValues;

			FDInfo = DataSourceList[aTableName];
		
			if (FDInfo == null) FlxMessages.ThrowException(FlxErr.ErrBandCanNotBeFound, aTableName, TagText);
		
			// Resolving the result column here makes a bad column name throw while the template is
			// parsed instead of on each evaluation.
			FResultField = FDInfo.Table.GetColumn(aResultField);
			if (FResultField < 0) FlxMessages.ThrowException(FlxErr.ErrCantFindDsColumn, aResultField, aTableName);

			SearchKeys = aKeys;
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (FValues != null) FValues.Dispose();
				}
			}
			finally
			{
				base.Dispose (disposing);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// The four parameters are, in order: table name, key column list, key value expression and
		/// result field. The start font is taken from the tag's first formatting run, but only when
		/// that run begins at character 0.
		/// </summary>
		internal static TSectionLookup Create(ExcelFile Workbook, TStackData Stack, TBand CurrentBand, FlexCelReport fr, TOneCellValue aParent, TRichString TagText, TRichString TagParams)
		{
			TRichString[] prms = new TRichString[4];
            int XF0 = -1;
			TCellParser.ParseParams(TagText, TagParams, prms);

            int startFont = -1;
			if (TagText.RTFRunCount > 0)
			{
                if (TagText.RTFRun(0).FirstChar == 0) startFont = TagText.RTFRun(0).FontIndex;
			}

			TDataSourceInfoList DataSourceList=fr.GetDataTables();
			try
			{
                return new TSectionLookup(TagText.ToString(), aParent, prms[0].ToString(), prms[1].ToString(), TCellParser.GetCellValue(TCellParser.TryConvert(Workbook, prms[2], ref XF0), Workbook, Stack, XF0, CurrentBand, fr),
					prms[3].ToString(), startFont, DataSourceList, TagText.ToString());
			}
			finally
			{
				// The data source list is disposed whether or not construction succeeds.
				if (DataSourceList != null) DataSourceList.Dispose();
			}
		}

		#endregion

		#region Evaluate
		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			val.Action = ValueType;
			TValueAndXF val1 = new TValueAndXF(val.DebugStack);
			FValues.Evaluate( RowAbs, ColAbs, RowOfs, ColOfs, val1);

			object ret = null;
			object[] getValues = val1.Value as object[];
			
			// An array result from FValues supplies several keys. Any other value, including null,
			// is wrapped as a single key.
			if (getValues != null) ret = FDInfo.Table.Lookup(FResultField, SearchKeys, getValues);
			else ret = FDInfo.Table.Lookup(FResultField, SearchKeys, new object[] { val1.Value });

			if (ret == null) 
			{
				val.Value = null;
				return;
			}

			string ts = ret as string;
			if (ts != null && ts.IndexOf('\r') >= 0) ret = ts.Replace('\r', ' ');
			val.Value = ret;
		}
		#endregion

	}
	#endregion

	#region TUserFunction
	internal class TSectionUserFunction: TOneSectionValue
	{
		#region Private
		/// <summary>
		/// Parameter sections are owned by this object and disposed with it.
		/// </summary>
		internal TFlexCelUserFunction FFunction;
		internal TOneCellValue[] FParams;
		#endregion

		#region Ctor
		internal TSectionUserFunction(string aTagText, TOneCellValue aParent, TFlexCelUserFunction aFunction, TOneCellValue[] aParams, int aStartFont):
			base(aTagText, aParent, TValueType.Array, aStartFont)
		{
			if (aFunction == null) FlxMessages.ThrowException(FlxErr.ErrUndefinedUserFunction);
			FFunction = aFunction;
			FParams = aParams;
		}


		#region Dispose
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					foreach (TOneCellValue t in FParams) if (t != null) t.Dispose();
				}
			}
			finally
			{
				base.Dispose (disposing);
			}
		}
		#endregion

		#region Methods

		internal static TSectionUserFunction Create(ExcelFile Workbook, TStackData Stack, TBand CurrentBand, FlexCelReport fr, TFlexCelUserFunction aFunction, TOneCellValue aParent, TRichString TagText, TRichString TagParams, int aStartFont)
		{
			System.Collections.ArrayList prms = new System.Collections.ArrayList();
            int XF0=-1;
			// XF0 is shared across the loop, so each call to TryConvert starts from the format
			// left by the previous parameter.
			TCellParser.ParseParams(TagText, TagParams, prms);

			TOneCellValue[] ret = new TOneCellValue[prms.Count];
			for (int i = 0; i < ret.Length; i++) ret[i]= TCellParser.GetCellValue(TCellParser.TryConvert(Workbook, (TRichString)prms[i], ref XF0), Workbook, Stack, XF0, CurrentBand, fr);

			return new TSectionUserFunction(TagText.ToString(), aParent, aFunction, ret, aStartFont);
		}
		#endregion

		#region Evaluate
		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			object[] prms = new object[FParams.Length];
			// A single scratch holder is reused. Clearing it before each parameter stops values
			// from leaking between arguments, and the debug stack is shared so nested evaluation
			// can be traced.
			TValueAndXF temp = new TValueAndXF();
			for (int i = 0; i < prms.Length; i++)
			{
				temp.Clear();
				temp.DebugStack = val.DebugStack;
				FParams[i].Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, temp);
				prms[i] = temp.Value;
			}

			val.Value = FFunction.Evaluate(prms);

			val.Action = ValueType;
		}
		#endregion
		#endregion
	}
	#endregion

	#region TSectionAggregate
	internal class TSectionAggregate: TOneSectionValue
	{
		#region Private
		/// <summary>
		/// The aggregate walks every record of its own band. It takes each value either from a
		/// column or from an expression, and it skips the records that the filter rejects.
		/// </summary>
		private TAggregateType AggregateType;
		private int DataSetColumn;
		private TBand FBand;
		private TRPNExpression Expression;
		private TRPNExpression Filter;
		private string FilterString;

		#endregion

		#region Ctor
		private TSectionAggregate(string aTagText, TOneCellValue aParent, TBand aBand, int aDataSetColumn, TRPNExpression aExpression, TRPNExpression aFilter, string aFilterString, TAggregateType aAggregateType, TValueType aValueType):
			base(aTagText, aParent, aValueType, -1)
		{
			
			AggregateType=aAggregateType;
			DataSetColumn=aDataSetColumn;
			FBand=aBand;
			Expression = aExpression;
			Filter=aFilter;
			FilterString=aFilterString;
		}

		#endregion

		#region Methods
		internal static TOneSectionValue Create(ExcelFile Workbook, TStackData Stack, int XF1, TOneCellValue aParent, TRichString aTagText, TRichString aTagParams, TBand aCurrentBand, FlexCelReport fr)
		{
			TRichString[] prms = new TRichString[4];
			// The four parameters are: aggregate kind, dataset (with column), optional expression
			// and optional filter.
			TCellParser.ParseParams(aTagText, aTagParams, prms, true);

			TAggregateType atyp = GetAggType(FlxConvert.ToString(prms[0]));

			string aDataSetName, aColumn;
			TRichString defaultValue;
			// When an expression is given, the dataset tag may have no column, because the
			// expression supplies the values instead.
			TSectionDataSet.ParseDbName(prms[1], out aDataSetName, out aColumn, out defaultValue, prms[2] != null);

			TDataSourceInfo mi = fr.GetDataTable(aDataSetName, prms[1].ToString());
	
			// A new band over the dataset is always created and attached as a detail of the
			// current band. It has its own cursor, so the scan in EvaluateInternal works apart
			// from any band that is filling rows.
			TBand cb = new TBand(mi.CreateDataSource(aCurrentBand, fr.ExtraRelations), aCurrentBand, new TXlsCellRange(1,1,1,1), aDataSetName, TBandType.Ignore, false, aDataSetName);
			aCurrentBand.DetailBands.Add(cb);

			TRPNExpression exp = null;
			if (prms[2] != null && prms[2].ToString().Trim().Length > 0) exp = new TRPNExpression(prms[2].ToString(), Workbook, cb, fr, Stack);

			TRPNExpression filter  = null;
			if (prms[3] != null && prms[3].ToString().Trim().Length > 0) filter = new TRPNExpression(prms[3].ToString(), Workbook, cb, fr, Stack);


			int ret = -1;
			if (exp == null) ret = cb.DataSource.GetColumn(aColumn);

			return new TSectionAggregate(Convert.ToString(aTagText), aParent, cb, ret, exp, filter, FlxConvert.ToString(prms[2]), atyp, TValueType.Aggregate);
		}

		private static TAggregateType GetAggType(string s)
		{
			if (string.Compare(s, ReportTag.StrAggSum, true, CultureInfo.InvariantCulture) == 0) return TAggregateType.Sum; 
			if (string.Compare(s, ReportTag.StrAggAvg, true, CultureInfo.InvariantCulture) == 0) return TAggregateType.Average; 
			if (string.Compare(s, ReportTag.StrAggMax, true, CultureInfo.InvariantCulture) == 0) return TAggregateType.Max; 
			if (string.Compare(s, ReportTag.StrAggMin, true, CultureInfo.InvariantCulture) == 0) return TAggregateType.Min;
			FlxMessages.ThrowException(FlxErr.ErrUnknownParameterInBand, FlxConvert.ToString(s));
			// This line returns only after a call that throws. It exists to satisfy the compiler.
			return TAggregateType.Sum;
		}


		#region Evaluate

		private object GetValue(TFlexCelDataSource ds, int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			if (Expression != null) return Expression.Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, val.DebugStack);
			return ds.GetValue(DataSetColumn + val.FullDataSetColumnIndex);
		}

		/// <summary>
		/// Returns true when the record must be skipped, meaning the filter evaluated to false. A
		/// filter result that cannot be turned into a boolean throws.
		/// </summary>
		private bool FilterRecord(TFlexCelDataSource ds, int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			if (Filter == null) return false;
			object filterResult = Filter.Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, val.DebugStack);
			bool retb;
			if (TBaseParsedToken.ExtToBool(filterResult, out retb)) return !retb;
			FlxMessages.ThrowException(FlxErr.ErrBadAggFilter, FilterString);
			return false;

		}

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			val.Action = ValueType;

			TFlexCelDataSource ds = FBand.DataSource;
			// The band's cursor is rewound on every evaluation, so each cell gets a full scan of
			// the table.
			ds.First();

			double sm = 0;
			int count = 0;
			bool first = true;

			while(!ds.Eof())
			{
				try 
				{
					// The continue statements still reach the finally block, so ds.Next() runs for
					// skipped records. Without it the loop would never end.
					if (FilterRecord(ds, RowAbs, ColAbs, RowOfs, ColOfs, val)) continue;

					double r;
					object obj = GetValue(ds, RowAbs, ColAbs, RowOfs, ColOfs, val);
					// DBNull values are skipped and not counted toward the average's divisor. A
					// value that cannot be turned into a number makes the whole result #NUM!.
					if (Convert.IsDBNull(obj)) continue;
					// Count grows before the numeric check. A value that is not a number still
					// ends the scan with #NUM!.
					count++;

					if (!TBaseParsedToken.ExtToDouble(obj, out r))
					{
						val.Value = TFlxFormulaErrorValue.ErrNum;
						return;
					}

					switch(AggregateType)
					{
						case TAggregateType.Sum:
						case TAggregateType.Average:
							sm+=r;
							break;
						case TAggregateType.Min:
							// The first value seeds Min and Max. Without it the starting 0 would
							// win over all-positive or all-negative data. If no records pass, Min
							// and Max return 0.
							if (first)
							{
								sm = r;
								first = false;
							}
							if (r < sm) sm = r;
							break;
						
						case TAggregateType.Max:
							if (first)
							{
								sm = r;
								first = false;
							}
							if (r > sm) sm = r;
							break;
					}
				}
				finally
				{
					ds.Next();
				}
			}

			// Only Average divides. For example, the values 2, DBNull and 4 give sm = 6 and count
			// = 2, so the result is 3. With no counted values the result is #DIV/0!.
			if (AggregateType == TAggregateType.Average)
			{
				if (count <= 0)
				{
					val.Value = TFlxFormulaErrorValue.ErrDiv0;
					return;
				}
				sm/=count;
			}

			val.Value = sm;
		}
		#endregion
		#endregion
	}
	#endregion

	#region Array
	/// <summary>
	/// Gathers the results of several child values into one object array. Lookups read such an
	/// array as several keys.
	/// </summary>
	internal class TSectionArray: TOneSectionValue
	{
		#region Private
		internal TOneCellValue[] Values;
		#endregion

		#region Ctor

		internal TSectionArray(string aTagText, TOneCellValue aParent, TOneCellValue[] aValues):
			base(aTagText, aParent, TValueType.Array, -1)
		{
			Values = aValues;
		}

		#endregion

		#region Methods
		internal static TSectionArray Create(ExcelFile Workbook, TStackData Stack, TBand CurrentBand, FlexCelReport fr, TOneCellValue aParent, TRichString TagText, TRichString TagParams)
		{
			System.Collections.ArrayList prms = new System.Collections.ArrayList();
            int XF0Old=-1;
			TCellParser.ParseParams(TagText, TagParams, prms);

			TOneCellValue[] ret = new TOneCellValue[prms.Count];
			for (int i = 0; i < ret.Length; i++) ret[i]= TCellParser.GetCellValue(TCellParser.TryConvert(Workbook, (TRichString)prms[i], ref XF0Old), Workbook, Stack, XF0Old, CurrentBand, fr);

			return new TSectionArray(TagText.ToString(), aParent, ret);
		}

		#region Evaluate

		protected override void EvaluateInternal(int RowAbs, int ColAbs, int RowOfs, int ColOfs, TValueAndXF val)
		{
			object[] prms = new object[Values.Length];
			TValueAndXF temp = new TValueAndXF();
			for (int i = 0; i < prms.Length; i++)
			{
				temp.Clear();
				temp.DebugStack = val.DebugStack;
				Values[i].Evaluate(RowAbs, ColAbs, RowOfs, ColOfs, temp);
				prms[i] = temp.Value;
			}
			val.Value = prms;
			val.Action = ValueType;
		}
		#endregion
		#endregion

	}
	#endregion
}
