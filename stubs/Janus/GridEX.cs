// Stands in for Janus.Windows.GridEX, the GridEX data grid of the Janus WinForms controls: a
// DataGridView bound to the DataTable, DataView or DataSet member it is given, with the
// columns, rows, cells, selection and events the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	public enum EditType { TextBox, NoEdit, DropDownList }
	public enum EditMode { EditOff, EditOn }
	public enum RowType { Record, NewRecord }
	public enum SelectionMode { SingleSelection, MultipleSelection }
	public enum TextAlignment { Near, Center }
	public enum TriState { False, True }
	public enum InheritableBoolean { False, True }
	public enum VisualStyle { Office2003, TransparentFlexible }

	public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);
	public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);
	public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
	public delegate void UpdatingCellEventHandler(object sender, UpdatingCellEventArgs e);

	public class ColumnActionEventArgs : EventArgs
	{
		public ColumnActionEventArgs(GridEXColumn column) { Column = column; }
		public GridEXColumn Column { get; }
	}

	public class RowActionEventArgs : EventArgs
	{
		public RowActionEventArgs(GridEXRow row) { Row = row; }
		public GridEXRow Row { get; }
	}

	public class RowLoadEventArgs : EventArgs
	{
	}

	public class UpdatingCellEventArgs : EventArgs
	{
	}

	public class GridEX : DataGridView
	{
		private GridEXTable m_root_table;
		private EditMode m_edit_mode = EditMode.EditOn;
		private SelectionMode m_selection_mode = SelectionMode.SingleSelection;
		private Control m_editor;
		private ComboBox m_drop_down_editor;
		private bool m_replacing_column;

		public event ColumnActionEventHandler CellUpdated;
		public event ColumnActionEventHandler CellEdited;
		public event EventHandler RecordUpdated;
		public new event ColumnActionEventHandler CellValueChanged;
		public event ColumnActionEventHandler ColumnHeaderClick;
		public event ColumnActionEventHandler DropDown;
		public event RowActionEventHandler RowDoubleClick;
		public event RowLoadEventHandler FormattingRow;
		public event UpdatingCellEventHandler UpdatingCell;

		private object m_edit_start_value;
		private bool m_raising_cell_updated;
		private Hashtable m_new_row_values = new Hashtable();

		public GridEX()
		{
			m_root_table = new GridEXTable(this);
			base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			MultiSelect = false;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
		}

		public GridEXTable RootTable { get { return m_root_table; } }
		public GridEXTable[] Tables { get { return new GridEXTable[] { m_root_table }; } }
		public bool DataChanged { get; set; }

		public bool ColumnAutoResize
		{
			get { return AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; }
			set { AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
		}

		public new EditMode EditMode
		{
			get { return m_edit_mode; }
			set { m_edit_mode = value; ReadOnly = value == EditMode.EditOff; }
		}

		public new SelectionMode SelectionMode
		{
			get { return m_selection_mode; }
			set { m_selection_mode = value; MultiSelect = value == SelectionMode.MultipleSelection; }
		}

		public int FirstRow
		{
			get { return FirstDisplayedScrollingRowIndex; }
			set
			{
				if (value >= 0 && value < Rows.Count)
				{
					FirstDisplayedScrollingRowIndex = value;
				}
			}
		}

		public int FrozenColumns
		{
			get
			{
				int n = 0;
				while (n < Columns.Count && Columns[n].Frozen) n++;
				return n;
			}
			set
			{
				for (int i = 0; i < Columns.Count; i++)
				{
					Columns[i].Frozen = i < value;
				}
			}
		}

		/// <summary>Rows that hold data; the new-record row is not counted.</summary>
		public new int RowCount
		{
			get { return AllowUserToAddRows && NewRowIndex >= 0 ? Rows.Count - 1 : Rows.Count; }
		}

		public int Row
		{
			get { return CurrentCell == null ? -1 : CurrentCell.RowIndex; }
			set
			{
				if (value >= 0 && value < Rows.Count)
				{
					DataGridViewCell cell = FirstVisibleCell(Rows[value]);
					if (cell != null) CurrentCell = cell;
				}
			}
		}

		public int Col
		{
			get
			{
				GridEXColumn column = CurrentColumn;
				return column == null ? -1 : column.Index;
			}
		}

		public GridEXColumn CurrentColumn
		{
			get { return CurrentCell == null ? null : m_root_table.Columns.Find(Columns[CurrentCell.ColumnIndex]); }
		}

		public GridEXSelectedItemCollection SelectedItems
		{
			get
			{
				ArrayList positions = new ArrayList();
				foreach (DataGridViewRow row in Rows)
				{
					if (row.Selected && !row.IsNewRow) positions.Add(row.Index);
				}
				if (positions.Count == 0 && CurrentCell != null && !Rows[CurrentCell.RowIndex].IsNewRow)
				{
					positions.Add(CurrentCell.RowIndex);
				}
				return new GridEXSelectedItemCollection(this, positions);
			}
		}

		/// <summary>The row holding the current cell, or null when there is none.</summary>
		public GridEXRow GetRow()
		{
			return CurrentCell == null ? null : new GridEXRow(this, CurrentCell.RowIndex);
		}

		public GridEXRow GetRow(int position)
		{
			return position >= 0 && position < Rows.Count ? new GridEXRow(this, position) : null;
		}

		public GridEXRow[] GetRows()
		{
			GridEXRow[] rows = new GridEXRow[RowCount];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new GridEXRow(this, i);
			}
			return rows;
		}

		public int RowPositionFromPoint(int x, int y)
		{
			return HitTest(x, y).RowIndex;
		}

		/// <summary>Rebuilds the columns from the bound table, dropping earlier column settings.</summary>
		public void RetrieveStructure()
		{
			m_root_table.Columns.Clear();
			foreach (DataGridViewColumn column in Columns)
			{
				m_root_table.Columns.Attach(column);
			}
		}

		/// <summary>Reads the bound rows again from the data source.</summary>
		public void Refetch()
		{
			if (DataSource != null)
			{
				CurrencyManager manager = BindingContext[DataSource, DataMember] as CurrencyManager;
				if (manager != null) manager.Refresh();
			}
		}

		/// <summary>Writes the cell and row being edited to the data source.</summary>
		public bool UpdateData()
		{
			bool done = EndEdit();
			if (done && DataSource != null)
			{
				BindingContext[DataSource, DataMember].EndCurrentEdit();
			}
			return done;
		}

		public void CancelCurrentEdit()
		{
			CancelEdit();
		}

		/// <summary>
		/// A bound grid's new-record row stays the grid's last row, holding the values set on it,
		/// until the user edits it (the DataGridView would add a record as soon as the row is
		/// entered, and under Mono drops and adds it again as the current cell moves).
		/// </summary>
		protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
		{
			if (DataSource == null) base.OnUserAddedRow(e);
		}

		/// <summary>
		/// Entering a bound grid's new-record row leaves the list at its last record: the
		/// DataGridView would move the list to the row's position, which the list takes as its last
		/// record, and then move the current cell back there.
		/// </summary>
		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			if (DataSource != null && rowIndex > 0 && rowIndex == NewRowIndex) BindingContext[DataSource, DataMember].Position = rowIndex - 1;
			return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
		}

		/// <summary>
		/// Editing the new-record row adds a record holding its values to the bound table, and
		/// edits that record. It is added to the table itself: Mono's DataView reports a record
		/// added with AddNew as added again when it is committed, and the grid would show it twice.
		/// </summary>
		public override bool BeginEdit(bool selectAll)
		{
			if (CurrentCell != null && DataSource != null && CurrentRow.IsNewRow && !CurrentCell.ReadOnly && !IsCurrentCellInEditMode)
			{
				System.Data.DataTable table = ((System.Data.DataView)((CurrencyManager)BindingContext[DataSource, DataMember]).List).Table;
				System.Data.DataRow record = table.NewRow();
				foreach (DictionaryEntry value in m_new_row_values) record[Columns[(int)value.Key].DataPropertyName] = value.Value;
				m_new_row_values.Clear();
				int column = CurrentCell.ColumnIndex;
				table.Rows.Add(record);
				foreach (DataGridViewRow row in Rows)
				{
					System.Data.DataRowView view = row.DataBoundItem as System.Data.DataRowView;
					if (view != null && view.Row == record) CurrentCell = row.Cells[column];
				}
			}
			return base.BeginEdit(selectAll);
		}

		/// <summary>Sets a cell's value; a cell of a bound grid's new-record row keeps it until the row is edited.</summary>
		internal void SetCellValue(DataGridViewCell cell, object value)
		{
			if (DataSource != null && cell.OwningRow.IsNewRow)
			{
				m_new_row_values[cell.ColumnIndex] = value;
				InvalidateCell(cell);
			}
			else cell.Value = value;
		}

		internal object GetCellValue(DataGridViewCell cell)
		{
			return DataSource != null && cell.OwningRow.IsNewRow ? m_new_row_values[cell.ColumnIndex] : cell.Value;
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			if (DataSource != null && e.RowIndex == NewRowIndex && m_new_row_values.Contains(e.ColumnIndex)) e.Value = m_new_row_values[e.ColumnIndex];
			base.OnCellFormatting(e);
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			m_new_row_values.Clear();
			base.OnDataSourceChanged(e);
		}

		internal void ReplaceColumn(DataGridViewColumn old_column, DataGridViewColumn new_column)
		{
			int index = old_column.Index;
			m_replacing_column = true;
			Columns.RemoveAt(index);
			Columns.Insert(index, new_column);
			m_replacing_column = false;
		}

		/// <summary>
		/// Keeps the columns in the order of the bound table: binding again (as Mono does when the
		/// form is shown) puts the columns the grid did not generate, such as a replaced one, first.
		/// </summary>
		protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
		{
			int position = 0;
			m_replacing_column = true;
			for (int i = 0; i < m_root_table.Columns.Count; i++)
			{
				DataGridViewColumn column = m_root_table.Columns[i].GridColumn;
				if (column == null || column.DataGridView != this) continue;
				if (column.Index != position)
				{
					Columns.Remove(column);
					Columns.Insert(position, column);
				}
				position++;
			}
			m_replacing_column = false;
			foreach (DataGridViewColumn column in Columns) column.DisplayIndex = column.Index;
			base.OnDataBindingComplete(e);
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			base.OnColumnAdded(e);
			if (!m_replacing_column)
			{
				m_root_table.Columns.Attach(e.Column);
			}
		}

		/// <summary>An edited value that differs from the cell's is about to be written to it.</summary>
		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			base.OnCellValidating(e);
			if (IsCurrentCellInEditMode && UpdatingCell != null && !Equals(e.FormattedValue, CurrentCell.FormattedValue))
			{
				UpdatingCell(this, new UpdatingCellEventArgs());
			}
		}

		/// <summary>CellUpdated is raised once per edit: not again for the changes its handler makes.</summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && CellUpdated != null && !m_raising_cell_updated)
			{
				m_raising_cell_updated = true;
				try
				{
					CellUpdated(this, new ColumnActionEventArgs(m_root_table.Columns.Find(Columns[e.ColumnIndex])));
				}
				finally
				{
					m_raising_cell_updated = false;
				}
			}
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);
			m_edit_start_value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);
			if (CellEdited != null)
			{
				CellEdited(this, new ColumnActionEventArgs(m_root_table.Columns.Find(Columns[e.ColumnIndex])));
			}
			// An edit that changed the cell's value is committed to the table, and the record
			// reported updated.
			if (e.RowIndex >= 0 && !Equals(Rows[e.RowIndex].Cells[e.ColumnIndex].Value, m_edit_start_value))
			{
				UpdateData();
				if (RecordUpdated != null)
				{
					RecordUpdated(this, EventArgs.Empty);
				}
			}
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			if (ColumnHeaderClick != null)
			{
				ColumnHeaderClick(this, new ColumnActionEventArgs(m_root_table.Columns.Find(Columns[e.ColumnIndex])));
			}
		}

		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			base.OnCellDoubleClick(e);
			if (e.RowIndex >= 0 && RowDoubleClick != null)
			{
				RowDoubleClick(this, new RowActionEventArgs(new GridEXRow(this, e.RowIndex)));
			}
		}

		protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
		{
			base.OnRowPrePaint(e);
			if (FormattingRow != null)
			{
				FormattingRow(this, new RowLoadEventArgs());
			}
		}

		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			base.OnEditingControlShowing(e);
			if (m_editor != null)
			{
				m_editor.TextChanged -= OnEditorTextChanged;
			}
			if (m_drop_down_editor != null)
			{
				m_drop_down_editor.DropDown -= OnEditorDropDown;
			}
			m_editor = e.Control;
			m_editor.TextChanged += OnEditorTextChanged;
			m_drop_down_editor = e.Control as ComboBox;
			if (m_drop_down_editor != null)
			{
				m_drop_down_editor.DropDown += OnEditorDropDown;
			}
		}

		/// <summary>The value in the cell's editor changed, as the user types or picks it.</summary>
		private void OnEditorTextChanged(object sender, EventArgs e)
		{
			if (IsCurrentCellInEditMode && CellValueChanged != null)
			{
				CellValueChanged(this, new ColumnActionEventArgs(CurrentColumn));
			}
		}

		private void OnEditorDropDown(object sender, EventArgs e)
		{
			if (DropDown != null)
			{
				string text = m_drop_down_editor.Text;
				DropDown(this, new ColumnActionEventArgs(CurrentColumn));
				// The handler may have rebuilt the value list: the open list shows it.
				m_drop_down_editor.Items.Clear();
				foreach (object item in ((DataGridViewComboBoxCell)CurrentCell).Items) m_drop_down_editor.Items.Add(item);
				m_drop_down_editor.SelectedIndex = m_drop_down_editor.Items.IndexOf(text);
			}
		}

		/// <summary>A value missing from a column's value list is shown as it is, without the error dialog.</summary>
		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			base.OnDataError(false, e);
		}

		private static DataGridViewCell FirstVisibleCell(DataGridViewRow row)
		{
			foreach (DataGridViewCell cell in row.Cells)
			{
				if (cell.Visible) return cell;
			}
			return null;
		}
	}

	public class GridEXTable
	{
		private GridEXColumnCollection m_columns;
		private GridEXColumnSetCollection m_column_sets = new GridEXColumnSetCollection();

		internal GridEXTable(GridEX grid)
		{
			m_columns = new GridEXColumnCollection(grid);
		}

		public GridEXColumnCollection Columns { get { return m_columns; } }
		public GridEXColumnSetCollection ColumnSets { get { return m_column_sets; } }
		public InheritableBoolean ColumnSetHeaders { get; set; }
	}

	/// <summary>
	/// The grid's columns in the order of the bound table. A column keeps its settings when the
	/// grid is bound again to a table with a column of the same name.
	/// </summary>
	public class GridEXColumnCollection
	{
		private GridEX m_grid;
		private ArrayList m_list = new ArrayList();

		internal GridEXColumnCollection(GridEX grid)
		{
			m_grid = grid;
		}

		public int Count { get { return m_list.Count; } }
		public GridEXColumn this[int index] { get { return (GridEXColumn)m_list[index]; } }

		internal GridEXColumn this[string key]
		{
			get
			{
				foreach (GridEXColumn column in m_list)
				{
					if (column.Key == key) return column;
				}
				return null;
			}
		}

		internal int IndexOf(GridEXColumn column) { return m_list.IndexOf(column); }
		internal void Clear() { m_list.Clear(); }

		internal GridEXColumn Find(DataGridViewColumn grid_column)
		{
			foreach (GridEXColumn column in m_list)
			{
				if (column.GridColumn == grid_column) return column;
			}
			return null;
		}

		internal void Attach(DataGridViewColumn grid_column)
		{
			string key = grid_column.DataPropertyName.Length > 0 ? grid_column.DataPropertyName : grid_column.Name;
			GridEXColumn column = this[key];
			if (column == null)
			{
				column = new GridEXColumn(m_grid, key);
				m_list.Add(column);
			}
			column.Attach(grid_column);
		}
	}

	public class GridEXColumn
	{
		private GridEX m_grid;
		private DataGridViewColumn m_column;
		private string m_key;
		private string m_caption;
		private bool m_visible = true;
		private GridEXColumnSet m_column_set;
		private EditType m_edit_type = EditType.TextBox;
		private string m_format_string;
		private TextAlignment m_text_alignment;
		private TextAlignment m_header_alignment;
		private string m_header_tool_tip;
		private bool m_allow_sort = true;
		private GridEXFormatStyle m_cell_style;
		private GridEXFormatStyle m_header_style;
		private GridEXValueListItemCollection m_value_list;

		internal GridEXColumn(GridEX grid, string key)
		{
			m_grid = grid;
			m_key = key;
			m_cell_style = new GridEXFormatStyle(this);
			m_header_style = new GridEXFormatStyle(this);
			m_value_list = new GridEXValueListItemCollection(this);
		}

		internal string Key { get { return m_key; } }
		internal DataGridViewColumn GridColumn { get { return m_column; } }
		internal GridEXColumnSet ColumnSet { set { m_column_set = value; Apply(); } }

		public int Index { get { return m_grid.RootTable.Columns.IndexOf(this); } }
		public object Tag { get; set; }
		public bool AllowDrag { get; set; }
		public bool AllowGroup { get; set; }
		public bool HasValueList { get; set; }
		public GridEXFormatStyle CellStyle { get { return m_cell_style; } }
		public GridEXFormatStyle HeaderStyle { get { return m_header_style; } }
		public GridEXValueListItemCollection ValueList { get { return m_value_list; } }

		public string Caption
		{
			get { return m_caption == null ? m_key : m_caption; }
			set { m_caption = value; Apply(); }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; Apply(); }
		}

		public EditType EditType
		{
			get { return m_edit_type; }
			set { m_edit_type = value; Apply(); }
		}

		public string FormatString
		{
			get { return m_format_string; }
			set { m_format_string = value; Apply(); }
		}

		public TextAlignment TextAlignment
		{
			get { return m_text_alignment; }
			set { m_text_alignment = value; Apply(); }
		}

		public TextAlignment HeaderAlignment
		{
			get { return m_header_alignment; }
			set { m_header_alignment = value; Apply(); }
		}

		public string HeaderToolTip
		{
			get { return m_header_tool_tip; }
			set { m_header_tool_tip = value; Apply(); }
		}

		public bool AllowSort
		{
			get { return m_allow_sort; }
			set { m_allow_sort = value; Apply(); }
		}

		/// <summary>A column the code made with a header keeps that header as its caption.</summary>
		internal void Attach(DataGridViewColumn column)
		{
			m_column = column;
			if (m_caption == null) m_caption = column.HeaderText;
			Apply();
		}

		/// <summary>Carries the stored settings over to the DataGridView column, if the grid is bound.</summary>
		internal void Apply()
		{
			if (m_column == null || m_column.DataGridView == null)
			{
				return;
			}
			bool drop_down = m_edit_type == EditType.DropDownList;
			if (drop_down != (m_column is DataGridViewComboBoxColumn))
			{
				DataGridViewColumn column = drop_down ? (DataGridViewColumn)new DataGridViewComboBoxColumn() : new DataGridViewTextBoxColumn();
				if (drop_down) column.CellTemplate = new GridEXValueListCell();
				column.Name = m_column.Name;
				column.DataPropertyName = m_column.DataPropertyName;
				m_grid.ReplaceColumn(m_column, column);
				m_column = column;
			}
			DataGridViewComboBoxColumn combo = m_column as DataGridViewComboBoxColumn;
			if (combo != null)
			{
				// A new template, filled before it is set: Mono hands a change of a template's items to
				// the open drop-down of any column (and fails on one with nothing picked).
				DataGridViewComboBoxCell template = new GridEXValueListCell();
				foreach (GridEXValueListItem item in m_value_list)
				{
					template.Items.Add(item.Text);
				}
				combo.CellTemplate = template;
				foreach (DataGridViewRow row in m_grid.Rows)
				{
					DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[combo.Index];
					cell.Items.Clear();
					cell.Items.AddRange(template.Items);
				}
			}
			m_column.HeaderText = Caption;
			m_column.Visible = m_visible && (m_column_set == null || m_column_set.Visible);
			m_column.ReadOnly = m_edit_type == EditType.NoEdit;
			m_column.DefaultCellStyle.Format = m_format_string;
			m_column.DefaultCellStyle.Alignment = Alignment(m_text_alignment);
			m_column.HeaderCell.Style.Alignment = Alignment(m_header_alignment);
			m_column.ToolTipText = m_header_tool_tip;
			m_column.SortMode = m_allow_sort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			m_column.DefaultCellStyle.Font = m_cell_style.FontBold == TriState.True ? new Font(m_grid.Font, FontStyle.Bold) : null;
			m_column.HeaderCell.Style.Font = m_header_style.FontBold == TriState.True ? new Font(m_grid.Font, FontStyle.Bold) : null;
		}

		private static DataGridViewContentAlignment Alignment(TextAlignment alignment)
		{
			return alignment == TextAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
		}
	}

	public class GridEXFormatStyle
	{
		private GridEXColumn m_column;
		private TriState m_font_bold;

		internal GridEXFormatStyle(GridEXColumn column)
		{
			m_column = column;
		}

		public TriState FontBold
		{
			get { return m_font_bold; }
			set { m_font_bold = value; m_column.Apply(); }
		}
	}

	public class GridEXValueListItem
	{
		public GridEXValueListItem()
		{
		}

		public GridEXValueListItem(object value, string text)
		{
			Value = value;
			Text = text;
		}

		public object Value { get; set; }
		public string Text { get; set; }
	}

	public class GridEXValueListItemCollection : CollectionBase
	{
		private GridEXColumn m_column;

		internal GridEXValueListItemCollection(GridEXColumn column)
		{
			m_column = column;
		}

		public int Add(GridEXValueListItem item)
		{
			return List.Add(item);
		}

		protected override void OnInsertComplete(int index, object value) { m_column.Apply(); }
		protected override void OnClearComplete() { m_column.Apply(); }

		internal GridEXValueListItem Find(object value, bool by_text)
		{
			foreach (GridEXValueListItem item in List)
			{
				if (by_text ? Equals(item.Text, value) : Equals(item.Value, value)) return item;
			}
			return null;
		}
	}

	/// <summary>A drop-down cell that shows the text of the value-list item holding its value and stores the value of the text picked.</summary>
	internal class GridEXValueListCell : DataGridViewComboBoxCell
	{
		private GridEXValueListItemCollection ValueList
		{
			get { return ((GridEX)DataGridView).RootTable.Columns.Find(OwningColumn).ValueList; }
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			GridEXValueListItem item = ValueList.Find(value, false);
			return item != null ? item.Text : value == null ? "" : value.ToString();
		}

		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			GridEXValueListItem item = ValueList.Find(formattedValue, true);
			return item != null ? item.Value : formattedValue;
		}
	}

	/// <summary>A set of columns shown or hidden together.</summary>
	public class GridEXColumnSet
	{
		private ArrayList m_columns = new ArrayList();
		private bool m_visible = true;

		public bool Visible
		{
			get { return m_visible; }
			set
			{
				m_visible = value;
				foreach (GridEXColumn column in m_columns) column.Apply();
			}
		}

		public void Add(GridEXColumn column)
		{
			m_columns.Add(column);
			column.ColumnSet = this;
		}
	}

	/// <summary>Column sets grow as they are asked for; the grid lays out columns in table order, hiding those of a hidden set.</summary>
	public class GridEXColumnSetCollection
	{
		private ArrayList m_list = new ArrayList();

		public GridEXColumnSet this[int index]
		{
			get
			{
				while (m_list.Count <= index) m_list.Add(new GridEXColumnSet());
				return (GridEXColumnSet)m_list[index];
			}
		}
	}

	public class GridEXRow
	{
		private GridEX m_grid;
		private int m_position;

		internal GridEXRow(GridEX grid, int position)
		{
			m_grid = grid;
			m_position = position;
		}

		internal GridEX Grid { get { return m_grid; } }
		internal DataGridViewRow GridRow { get { return m_grid.Rows[m_position]; } }

		public GridEXCellCollection Cells { get { return new GridEXCellCollection(this); } }
		public object DataRow { get { return GridRow.DataBoundItem; } }
		public int Position { get { return m_position; } }
		/// <summary>The row's index in the table it is bound to, whatever the order the grid shows.</summary>
		public int RowIndex
		{
			get
			{
				System.Data.DataRowView view = DataRow as System.Data.DataRowView;
				return view == null ? m_position : view.Row.Table.Rows.IndexOf(view.Row);
			}
		}
		public bool Selected { get { return GridRow.Selected; } }
		public RowType RowType { get { return GridRow.IsNewRow ? RowType.NewRecord : RowType.Record; } }
	}

	public class GridEXCellCollection
	{
		private GridEXRow m_row;

		internal GridEXCellCollection(GridEXRow row)
		{
			m_row = row;
		}

		public GridEXCell this[int index] { get { return Cell(m_row.Grid.RootTable.Columns[index]); } }
		public GridEXCell this[string key] { get { return Cell(m_row.Grid.RootTable.Columns[key]); } }

		private GridEXCell Cell(GridEXColumn column)
		{
			return column == null || column.GridColumn == null ? null : new GridEXCell(m_row.GridRow.Cells[column.GridColumn.Index]);
		}
	}

	public class GridEXCell
	{
		private DataGridViewCell m_cell;

		internal GridEXCell(DataGridViewCell cell)
		{
			m_cell = cell;
		}

		public object Value
		{
			get { return ((GridEX)m_cell.DataGridView).GetCellValue(m_cell); }
			set { ((GridEX)m_cell.DataGridView).SetCellValue(m_cell, value); }
		}

		public string Text
		{
			get
			{
				object text = m_cell.FormattedValue;
				return text == null ? "" : text.ToString();
			}
		}
	}

	public class GridEXSelectedItem
	{
		private GridEX m_grid;
		private int m_position;

		internal GridEXSelectedItem(GridEX grid, int position)
		{
			m_grid = grid;
			m_position = position;
		}

		public int Position { get { return m_position; } }

		public GridEXRow GetRow()
		{
			return m_grid.GetRow(m_position);
		}
	}

	/// <summary>The selected rows in grid order, taken when SelectedItems is read.</summary>
	public class GridEXSelectedItemCollection
	{
		private GridEX m_grid;
		private ArrayList m_positions;

		internal GridEXSelectedItemCollection(GridEX grid, ArrayList positions)
		{
			m_grid = grid;
			m_positions = positions;
		}

		public int Count { get { return m_positions.Count; } }
		public GridEXSelectedItem this[int index] { get { return new GridEXSelectedItem(m_grid, (int)m_positions[index]); } }
	}
}
