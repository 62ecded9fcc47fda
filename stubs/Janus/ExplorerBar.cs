// Stands in for Janus.Windows.ExplorerBar, the explorer bar of the Janus WinForms controls:
// groups of link items under a header; a click on an enabled item raises ItemClick.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar
{
	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	public class ItemEventArgs : EventArgs
	{
		public ItemEventArgs(ExplorerBarItem item) { Item = item; }
		public ExplorerBarItem Item { get; }
	}

	public class ExplorerBar : Panel
	{
		private ExplorerBarGroupCollection m_groups;
		private ToolTip m_tool_tip = new ToolTip();

		public event ItemEventHandler ItemClick;

		public ExplorerBar()
		{
			AutoScroll = true;
			m_groups = new ExplorerBarGroupCollection(this);
		}

		public ExplorerBarGroupCollection Groups { get { return m_groups; } }

		/// <summary>Lays the groups and items out again as a header label and item links.</summary>
		internal void Rebuild()
		{
			SuspendLayout();
			// The old labels and links are disposed, not only removed, so that none stays behind.
			while (Controls.Count > 0)
				Controls[0].Dispose();
			m_tool_tip.RemoveAll();
			int y = 0;
			for (int g = 0; g < m_groups.Count; g++)
			{
				ExplorerBarGroup group = m_groups[g];
				Label header = new Label();
				header.Text = group.Text;
				header.Font = new Font(Font, FontStyle.Bold);
				header.Bounds = new Rectangle(0, y, ClientSize.Width, 22);
				header.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
				Controls.Add(header);
				y += header.Height;
				for (int i = 0; i < group.Items.Count; i++)
				{
					ExplorerBarItem item = group.Items[i];
					LinkLabel link = new LinkLabel();
					link.Text = item.Text;
					link.Enabled = item.Enabled;
					link.Bounds = new Rectangle(8, y, ClientSize.Width - 8, 20);
					link.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
					link.LinkClicked += delegate { OnItemLinkClick(item); };
					m_tool_tip.SetToolTip(link, item.ToolTipText);
					Controls.Add(link);
					y += link.Height;
				}
			}
			ResumeLayout();
		}

		private void OnItemLinkClick(ExplorerBarItem item)
		{
			if (ItemClick != null)
			{
				ItemClick(this, new ItemEventArgs(item));
			}
		}
	}

	public class ExplorerBarGroupCollection
	{
		private ExplorerBar m_bar;
		private ArrayList m_list = new ArrayList();

		internal ExplorerBarGroupCollection(ExplorerBar bar)
		{
			m_bar = bar;
		}

		public int Count { get { return m_list.Count; } }
		public ExplorerBarGroup this[int index] { get { return (ExplorerBarGroup)m_list[index]; } }

		public int Add(ExplorerBarGroup group)
		{
			group.Bar = m_bar;
			int index = m_list.Add(group);
			m_bar.Rebuild();
			return index;
		}
	}

	public class ExplorerBarGroup
	{
		private ExplorerBarItemCollection m_items;

		public ExplorerBarGroup(string text, string tag_string)
		{
			Text = text;
			TagString = tag_string;
			m_items = new ExplorerBarItemCollection(this);
		}

		internal ExplorerBar Bar { get; set; }

		public ExplorerBarItemCollection Items { get { return m_items; } }
		public string Text { get; }
		public string TagString { get; }

		internal void Changed()
		{
			if (Bar != null) Bar.Rebuild();
		}
	}

	public class ExplorerBarItemCollection
	{
		private ExplorerBarGroup m_group;
		private ArrayList m_list = new ArrayList();

		internal ExplorerBarItemCollection(ExplorerBarGroup group)
		{
			m_group = group;
		}

		public int Count { get { return m_list.Count; } }
		public ExplorerBarItem this[int index] { get { return (ExplorerBarItem)m_list[index]; } }

		public int Add(ExplorerBarItem item)
		{
			item.Group = m_group;
			int index = m_list.Add(item);
			m_group.Changed();
			return index;
		}
	}

	public class ExplorerBarItem
	{
		private string m_text;
		private string m_tool_tip_text;
		private bool m_enabled = true;

		public ExplorerBarItem(string key, string text)
		{
			Key = key;
			m_text = text;
		}

		public ExplorerBarGroup Group { get; internal set; }
		public string Key { get; }
		public string TagString { get; set; }

		public string Text
		{
			get { return m_text; }
			set { m_text = value; Changed(); }
		}

		public string ToolTipText
		{
			get { return m_tool_tip_text; }
			set { m_tool_tip_text = value; Changed(); }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; Changed(); }
		}

		private void Changed()
		{
			if (Group != null) Group.Changed();
		}
	}
}
