// Stands in for Janus.Windows.EditControls, the buttons, check boxes, radio buttons, combo box,
// group box and progress bar of the Janus WinForms controls, built on the WinForms controls.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	public enum ComboStyle { Combo, DropDownList }
	public enum ImageHorizontalAlignment { Center }
	public enum TextAlignment { Center }

	public class UIButton : Button
	{
		public Janus.Windows.UI.Appearance Appearance { get; set; }
		public bool HighlightActiveButton { get; set; }
		public ImageHorizontalAlignment ImageHorizontalAlignment { get; set; }
		public Size ImageSize { get; set; }
		public bool ShowFocusRectangle { get; set; }
		public TextAlignment TextVerticalAlignment { get; set; }
		public bool UseThemes { get; set; }
		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

		private ToolTip m_tool_tip;

		/// <summary>
		/// Janus draws the caption across the whole button; the WinForms button under Mono leaves it
		/// out when the room inside its margins is lower than a line (a 20-px button), so the
		/// vertical margins are taken back.
		/// </summary>
		public UIButton()
		{
			Padding = new Padding(0, -3, 0, -3);
		}

		public string ToolTipText
		{
			get { return m_tool_tip == null ? null : m_tool_tip.GetToolTip(this); }
			set
			{
				if (m_tool_tip == null) m_tool_tip = new ToolTip();
				m_tool_tip.SetToolTip(this, value);
			}
		}

		/// <summary>An image index past the end of the image list shows no picture (the WinForms button under Mono throws on it).</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (ImageList != null && ImageIndex >= ImageList.Images.Count) ImageIndex = -1;
			base.OnPaint(e);
		}
	}

	public class UICheckBox : CheckBox
	{
	}

	public class UIRadioButton : RadioButton
	{
	}

	public class UIGroupBox : GroupBox
	{
	}

	public class UIProgressBar : ProgressBar
	{
		public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
	}

	public class UIComboItem
	{
		internal UIComboItem(object value, string text)
		{
			Value = value;
			Text = text;
		}

		public object Value { get; }
		public string Text { get; }

		public override string ToString()
		{
			return Text;
		}
	}

	/// <summary>The combo's items; each change is mirrored into the list the ComboBox shows.</summary>
	public class UIComboItemCollection : CollectionBase
	{
		private UIComboBox m_owner;

		internal UIComboItemCollection(UIComboBox owner)
		{
			m_owner = owner;
		}

		public UIComboItem this[int index] { get { return (UIComboItem)List[index]; } }

		public int Add(object value, string text)
		{
			return List.Add(new UIComboItem(value, text));
		}

		/// <summary>True when an item holds the value.</summary>
		public bool Contains(object value)
		{
			return IndexOfValue(value) >= 0;
		}

		internal int IndexOfValue(object value)
		{
			for (int i = 0; i < Count; i++)
			{
				if (Equals(this[i].Value, value)) return i;
			}
			return -1;
		}

		protected override void OnInsertComplete(int index, object value) { m_owner.BaseItems.Insert(index, value); }
		protected override void OnRemoveComplete(int index, object value) { m_owner.BaseItems.RemoveAt(index); }
		protected override void OnClearComplete() { m_owner.BaseItems.Clear(); }
	}

	public class UIComboBox : ComboBox
	{
		private UIComboItemCollection m_items;

		public UIComboBox()
		{
			m_items = new UIComboItemCollection(this);
		}

		internal ComboBox.ObjectCollection BaseItems { get { return base.Items; } }

		/// <summary>Raised as the list is about to open.</summary>
		public event System.ComponentModel.CancelEventHandler DroppingDown;

		protected override void OnDropDown(EventArgs e)
		{
			if (DroppingDown != null)
			{
				DroppingDown(this, new System.ComponentModel.CancelEventArgs());
			}
			base.OnDropDown(e);
		}

		public new UIComboItemCollection Items { get { return m_items; } }

		public ComboStyle ComboStyle
		{
			get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
			set { DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}

		public new UIComboItem SelectedItem
		{
			get { return base.SelectedItem as UIComboItem; }
			set { base.SelectedItem = value; }
		}

		/// <summary>Selects the item holding the value; the value of the selected item.</summary>
		public new object SelectedValue
		{
			get { return SelectedItem == null ? null : SelectedItem.Value; }
			set { SelectedIndex = m_items.IndexOfValue(value); }
		}
	}
}
