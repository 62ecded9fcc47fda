// Stands in for Janus.Windows.ButtonBar, the button bar of the Janus WinForms controls: groups
// of item buttons under a header; a click selects the item and raises ItemClick.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	public class ItemEventArgs : EventArgs
	{
		public ItemEventArgs(ButtonBarItem item) { Item = item; }
		public ButtonBarItem Item { get; }
	}

	public class ButtonBarContainerControl : Panel
	{
	}

	public class ButtonBar : Panel
	{
		private ButtonBarGroupCollection m_groups;
		private ButtonBarItem m_selected_item;

		public event ItemEventHandler ItemClick;

		public ButtonBar()
		{
			AutoScroll = true;
			m_groups = new ButtonBarGroupCollection(this);
		}

		public ButtonBarGroupCollection Groups { get { return m_groups; } }

		public ButtonBarItem SelectedItem
		{
			get { return m_selected_item; }
			set { m_selected_item = value; Rebuild(); }
		}

		/// <summary>Lays the visible groups and items out again as a header label and item buttons.</summary>
		internal void Rebuild()
		{
			SuspendLayout();
			// The old labels and links are disposed, not only removed, so that none stays behind.
			while (Controls.Count > 0)
				Controls[0].Dispose();
			int y = 0;
			for (int g = 0; g < m_groups.Count; g++)
			{
				ButtonBarGroup group = m_groups[g];
				if (!group.Visible) continue;
				Label header = new Label();
				header.Text = group.Text;
				header.Font = new Font(Font, FontStyle.Bold);
				header.Bounds = new Rectangle(0, y, ClientSize.Width, 22);
				header.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				Controls.Add(header);
				y += header.Height;
				for (int i = 0; i < group.Items.Count; i++)
				{
					ButtonBarItem item = group.Items[i];
					if (!item.Visible) continue;
					Button button = new Button();
					button.Text = item.Text;
					button.Enabled = item.Enabled;
					button.FlatStyle = item == m_selected_item ? FlatStyle.Standard : FlatStyle.Flat;
					button.Bounds = new Rectangle(0, y, ClientSize.Width, 26);
					button.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
					button.Click += delegate { OnItemButtonClick(item); };
					Controls.Add(button);
					y += button.Height;
				}
			}
			ResumeLayout();
		}

		private void OnItemButtonClick(ButtonBarItem item)
		{
			SelectedItem = item;
			if (ItemClick != null)
			{
				ItemClick(this, new ItemEventArgs(item));
			}
		}
	}

	public class ButtonBarGroupCollection
	{
		private ButtonBar m_bar;
		private ArrayList m_list = new ArrayList();

		internal ButtonBarGroupCollection(ButtonBar bar)
		{
			m_bar = bar;
		}

		public int Count { get { return m_list.Count; } }
		public ButtonBarGroup this[int index] { get { return (ButtonBarGroup)m_list[index]; } }

		public int Add(ButtonBarGroup group)
		{
			group.Bar = m_bar;
			int index = m_list.Add(group);
			m_bar.Rebuild();
			return index;
		}
	}

	public class ButtonBarGroup
	{
		private ButtonBarItemCollection m_items;
		private string m_text;
		private bool m_visible = true;

		public ButtonBarGroup(string text)
		{
			m_text = text;
			m_items = new ButtonBarItemCollection(this);
		}

		internal ButtonBar Bar { get; set; }

		public ButtonBarItemCollection Items { get { return m_items; } }
		public string Text { get { return m_text; } }

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; Changed(); }
		}

		internal void Changed()
		{
			if (Bar != null) Bar.Rebuild();
		}
	}

	public class ButtonBarItemCollection
	{
		private ButtonBarGroup m_group;
		private ArrayList m_list = new ArrayList();

		internal ButtonBarItemCollection(ButtonBarGroup group)
		{
			m_group = group;
		}

		public int Count { get { return m_list.Count; } }
		public ButtonBarItem this[int index] { get { return (ButtonBarItem)m_list[index]; } }

		internal int IndexOf(ButtonBarItem item) { return m_list.IndexOf(item); }

		public int Add(ButtonBarItem item)
		{
			item.Group = m_group;
			int index = m_list.Add(item);
			m_group.Changed();
			return index;
		}
	}

	public class ButtonBarItem
	{
		private string m_text;
		private bool m_enabled = true;
		private bool m_visible = true;

		public ButtonBarItem(string text, string tag_string)
		{
			m_text = text;
			TagString = tag_string;
		}

		internal ButtonBarGroup Group { get; set; }

		/// <summary>The item's place in its group.</summary>
		public int Index { get { return Group == null ? -1 : Group.Items.IndexOf(this); } }
		public string TagString { get; }

		public string Text
		{
			get { return m_text; }
			set { m_text = value; Changed(); }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; Changed(); }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; Changed(); }
		}

		private void Changed()
		{
			if (Group != null) Group.Changed();
		}
	}
}
