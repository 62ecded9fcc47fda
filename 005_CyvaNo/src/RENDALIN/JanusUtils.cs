namespace RENDALIN
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;

	internal partial class JanusUtils
	{
		public static Object m_copy_obj;
		public static System.Windows.Forms.DataObject m_data_obj;
		public static String m_data_str;

		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private JanusUtils()
		{
		}

		public static bool HandleCopyTableClick(Janus.Windows.GridEX.GridEX grd)
		{
			return(HandleCopyTableClick(grd, false));
		}

		/// <summary>
		/// Puts the grid's visible columns, one line per row and cells separated by tabs, on the
		/// clipboard, so they paste into a spreadsheet; the captions come first when asked for.
		/// </summary>
		public static bool HandleCopyTableClick(Janus.Windows.GridEX.GridEX grd, bool copy_col_headers)
		{
			StringBuilder text = new StringBuilder();
			Janus.Windows.GridEX.GridEXColumnCollection columns = grd.RootTable.Columns;
			if (copy_col_headers)
			{
				for (int c = 0; c < columns.Count; c++)
				{
					if (columns[c].Visible) text.Append(columns[c].Caption).Append('\t');
				}
				EndLine(text);
			}
			foreach (Janus.Windows.GridEX.GridEXRow row in grd.GetRows())
			{
				for (int c = 0; c < columns.Count; c++)
				{
					if (columns[c].Visible) text.Append(row.Cells[c].Text).Append('\t');
				}
				EndLine(text);
			}
			CopyToClipboardThreadSafe(text.ToString());
			return true;
		}

		private static void EndLine(StringBuilder text)
		{
			if (text.Length > 0 && text[text.Length - 1] == '\t') text.Length--;
			text.Append("\r\n");
		}

		/// <summary>
		/// Pastes a spreadsheet column of numbers into one column of the table, from the first row
		/// on. Nothing is written unless every pasted value is a number; returns whether it was.
		/// </summary>
		public static bool HandlePasteClick(DataTable tbl, int col)
		{
			return HandlePasteClick(tbl, col, col);
		}

		/// <summary>
		/// Pastes spreadsheet columns of numbers into the table's columns first_col to last_col,
		/// line by line from the first row; extra lines or cells are dropped.
		/// </summary>
		public static bool HandlePasteClick(DataTable tbl, int first_col, int last_col)
		{
			string[] lines = PastedLines();
			int rows = Math.Min(lines.Length, tbl.Rows.Count);
			double[,] values = new double[rows, last_col - first_col + 1];
			for (int r = 0; r < rows; r++)
			{
				string[] cells = lines[r].Split('\t');
				for (int c = 0; c <= last_col - first_col; c++)
				{
					if (c >= cells.Length || !Double.TryParse(cells[c].Trim(), out values[r, c]))
					{
						return false;
					}
				}
			}
			for (int r = 0; r < rows; r++)
			{
				for (int c = 0; c <= last_col - first_col; c++)
				{
					tbl.Rows[r][first_col + c] = values[r, c];
				}
			}
			return rows > 0;
		}

		/// <summary>
		/// Pastes one line of text per row into text_col, giving the rows in the order of their
		/// order_col values, which is the order the grid shows them in.
		/// </summary>
		public static bool HandlePasteTextClick(DataTable tbl, int text_col, int order_col)
		{
			string[] lines = PastedLines();
			DataRow[] rows = tbl.Select("", tbl.Columns[order_col].ColumnName);
			int count = Math.Min(lines.Length, rows.Length);
			for (int r = 0; r < count; r++)
			{
				rows[r][text_col] = lines[r].Split('\t')[0].Trim();
			}
			return count > 0;
		}

		/// <summary>
		/// The clipboard needs a single-threaded apartment, so the copy runs on its own STA thread
		/// and this waits for it.
		/// </summary>
		public static void CopyToClipboardThreadSafe(string text)
		{
			m_copy_obj = text;
			RunOnStaThread(SetDataObjectToClipboard);
		}

		public static string PasteFromClipboardThreadSafe()
		{
			RunOnStaThread(GetDataObjectFromClipboard);
			return m_data_str;
		}

		private static void GetDataObjectFromClipboard()
		{
			m_data_str = Clipboard.GetText();
			m_data_obj = new DataObject(DataFormats.Text, m_data_str);
		}

		private static void RunOnStaThread(ThreadStart work)
		{
			Thread thread = new Thread(work);
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
		}

		/// <summary>
		/// The clipboard's text split into lines, without the empty line a spreadsheet copy ends with.
		/// </summary>
		private static string[] PastedLines()
		{
			string text = PasteFromClipboardThreadSafe();
			if (text == null) return new string[0];
			return text.TrimEnd('\r', '\n').Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
		}

		public static System.Windows.Forms.DataObject GetDataObject()
		{
			return(m_data_obj);
		}

		public static void SetDataObjectToClipboard()
		{
			// Passing true keeps the data on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(m_copy_obj, true);
		}

		/// <summary>
		/// Gives the grid one text column per table column, in order and with the captions given,
		/// so RootTable.Columns follows the table's column enum from the start.
		/// </summary>
		public static void AddColumns(Janus.Windows.GridEX.GridEX grid, DataTable table, params string[] captions)
		{
			grid.AutoGenerateColumns = false;
			for (int i = 0; i < table.Columns.Count; i++)
			{
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Name = table.Columns[i].ColumnName;
				column.DataPropertyName = table.Columns[i].ColumnName;
				column.HeaderText = captions[i];
				grid.Columns.Add(column);
			}
		}
	}
}
