// Stands in for the spreadsheet library's report runner (FlexCelReport's constructor, SetValue,
// AddTable and Run): it copies a template and fills its tags. A cell's <#name> gets the value
// given to SetValue, a row holding <#table.column> tags is repeated once per row of that table,
// <#include(file;range;…)> copies a named range of another workbook in place of its row,
// <#delete range(a1:b2;…)> clears that range at the end and <#if(name;then;else)> gives the then
// text when the value is true. Tags in the page footers are filled too. A tag whose value was
// never given is left empty.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace FlexCel.Report
{
	public partial class FlexCelReport
	{
		private static readonly Regex TagRegex = new Regex("<#([^<>]*)>");
		private static readonly Regex CellRefRegex = new Regex("^([a-zA-Z]+)([0-9]+)$");
		private bool m_allow_overwriting_files;

		public FlexCelReport(bool allowOverwritingFiles)
		{
			m_allow_overwriting_files = allowOverwritingFiles;
		}

		public void SetValue(string name, object value)
		{
			ValueList[name] = value;
		}

		public void AddTable(string tableName, DataTable table)
		{
			DataTables[tableName] = new TDataSourceInfo(new VirtualDataTable(table));
		}

		public void Run(string templateFileName, string outFileName)
		{
			XlsFile xls = new XlsFile(m_allow_overwriting_files);
			xls.Open(templateFileName);
			List<TXlsCellRange> deletes = new List<TXlsCellRange>();
			for (int sheet = 1; sheet <= xls.SheetCount; sheet++)
			{
				xls.ActiveSheet = sheet;
				deletes.Clear();
				// Rows added so far, by the template row they were added at: a range in a tag is
				// in template rows and moves down by the rows added above it.
				List<int[]> inserts = new List<int[]>();
				int added = 0;
				for (int row = 1; row <= xls.GetRowCount(sheet); row++)
				{
					int n = FillRow(xls, sheet, row, Path.GetDirectoryName(Path.GetFullPath(templateFileName.Replace('\\', Path.DirectorySeparatorChar))), deletes);
					if (n > 0) inserts.Add(new int[] { row - added, n });
					added += n;
					row += n;
				}
				string footer = xls.GetPageFooter(sheet);
				if (footer != null && footer.IndexOf("<#") >= 0) xls.SetPageFooter(sheet, Convert.ToString(Fill(footer, null)));
				foreach (TXlsCellRange r in deletes)
				{
					int shift = 0;
					foreach (int[] ins in inserts) if (ins[0] < r.Top) shift += ins[1];
					xls.DeleteRange(new TXlsCellRange(r.Top + shift, r.Left, Math.Min(r.Bottom + shift, 65536), r.Right), TFlxInsertMode.NoneDown);
				}
			}
			xls.ActiveSheet = 1;
			xls.Save(outFileName);
		}

		/// <summary>Fills one template row; returns how many rows were added after it.</summary>
		private int FillRow(XlsFile xls, int sheet, int row, string baseDir, List<TXlsCellRange> deletes)
		{
			int cols = xls.GetColCount(sheet);
			for (int col = 1; col <= cols; col++)
			{
				string text = xls.GetCellValue(row, col) as string;
				if (text == null) continue;
				foreach (Match m in TagRegex.Matches(text))
				{
					string tag = m.Groups[1].Value.Trim();
					if (tag.StartsWith("include", StringComparison.OrdinalIgnoreCase))
						return Include(xls, row, col, TagParams(tag), baseDir);
					if (tag.StartsWith("delete range", StringComparison.OrdinalIgnoreCase))
					{
						deletes.Add(ParseRange(TagParams(tag)[0]));
						xls.SetCellValue(row, col, null);
						continue;
					}
					int dot = tag.IndexOf('.');
					TDataSourceInfo table = dot > 0 ? TryGetDataTable(tag.Substring(0, dot)) : null;
					if (table != null) return FillTableRows(xls, row, cols, tag.Substring(0, dot), table.Table.Data);
				}
				if (text.IndexOf("<#") >= 0) xls.SetCellValue(row, col, Fill(text, null));
			}
			return 0;
		}

		/// <summary>Repeats the row once per row of the table and fills each copy from its table row.</summary>
		private int FillTableRows(XlsFile xls, int row, int cols, string tableName, DataTable data)
		{
			int count = data.Rows.Count;
			if (count > 1)
				xls.InsertAndCopyRange(new TXlsCellRange(row, 1, row, cols), row + 1, 1, count - 1, TFlxInsertMode.ShiftRowDown, TRangeCopyMode.All);
			for (int i = 0; i < Math.Max(count, 1); i++)
			{
				for (int col = 1; col <= cols; col++)
				{
					string text = xls.GetCellValue(row + i, col) as string;
					if (text != null && text.IndexOf("<#") >= 0)
						xls.SetCellValue(row + i, col, Fill(text, count == 0 ? null : new KeyValuePair<string, DataRow>(tableName, data.Rows[i])));
				}
			}
			return Math.Max(count, 1) - 1;
		}

		/// <summary>
		/// The value of a cell's text with its tags filled: a cell that is one tag takes the value
		/// itself, so numbers stay numbers; a tag inside other text is replaced by the value's text.
		/// </summary>
		private object Fill(string text, KeyValuePair<string, DataRow>? tableRow)
		{
			Match whole = TagRegex.Match(text);
			if (whole.Success && whole.Length == text.Length) return Lookup(whole.Groups[1].Value.Trim(), tableRow);
			return TagRegex.Replace(text, delegate (Match m)
			{
				object value = Lookup(m.Groups[1].Value.Trim(), tableRow);
				return value == null ? string.Empty : Convert.ToString(value);
			});
		}

		private object Lookup(string tag, KeyValuePair<string, DataRow>? tableRow)
		{
			object value;
			if (tag.StartsWith("if(", StringComparison.OrdinalIgnoreCase))
			{
				string[] args = TagParams(tag);
				value = Lookup(args[0].Trim(), tableRow);
				return (value is bool ? (bool)value : value != null) ? args[1] : args.Length > 2 ? args[2] : null;
			}
			int dot = tag.IndexOf('.');
			if (tableRow.HasValue && dot > 0 && string.Equals(tag.Substring(0, dot), tableRow.Value.Key, StringComparison.OrdinalIgnoreCase))
			{
				DataColumn column = tableRow.Value.Value.Table.Columns[tag.Substring(dot + 1)];
				value = column == null ? null : tableRow.Value.Value[column];
			}
			else if (!ValueList.TryGetValue(tag, out value)) value = null;
			return value is DBNull ? null : value;
		}

		/// <summary>
		/// Puts the named range of another workbook (a path relative to the template's folder) in
		/// place of the tag's row, below the rows before it; returns how many rows were added.
		/// </summary>
		private int Include(XlsFile xls, int row, int col, string[] args, string baseDir)
		{
			XlsFile included = new XlsFile();
			included.Open(Path.Combine(baseDir, args[0].Replace('\\', Path.DirectorySeparatorChar)));
			TXlsNamedRange range = included.GetNamedRange(args.Length > 1 ? args[1] : string.Empty, 0);
			if (range == null) throw new ArgumentException("The range " + args[1] + " is not in " + args[0] + ".");
			xls.SetCellValue(row, col, null);
			xls.InsertAndCopyRange(range, row, col, 1, TFlxInsertMode.ShiftRowDown, TRangeCopyMode.All, included, range.SheetIndex);
			return range.RowCount - 1;
		}

		private static string[] TagParams(string tag)
		{
			int open = tag.IndexOf('('), close = tag.LastIndexOf(')');
			return tag.Substring(open + 1, close - open - 1).Split(';');
		}

		/// <summary>A range written as "a11:a65536".</summary>
		private static TXlsCellRange ParseRange(string text)
		{
			string[] ends = text.Split(':');
			int[] first = ParseCell(ends[0]), last = ParseCell(ends[ends.Length - 1]);
			return new TXlsCellRange(first[0], first[1], last[0], last[1]);
		}

		private static int[] ParseCell(string text)
		{
			Match m = CellRefRegex.Match(text.Trim());
			int col = 0;
			foreach (char c in m.Groups[1].Value.ToUpperInvariant()) col = col * 26 + (c - 'A' + 1);
			return new int[] { int.Parse(m.Groups[2].Value), col };
		}
	}
}
