// Stands in for Janus.Windows.UI.Dock, the docking panels of the Janus WinForms controls: panels
// and panel groups are WinForms panels that a group lays out as tiles or as tabs.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Dock
{
	public enum CaptionDoubleClickAction { None }
	public enum PanelCaptionStyle { Flat }
	public enum PanelDockState { Docked, AutoHide }
	public enum PanelDockStyle { Fill }
	public enum PanelGroupStyle { HorizontalTiles, VerticalTiles, Tab }
	public enum PanelInnerAreaStyle { ContainerPanel }

	public delegate void PanelActionEventHandler(object sender, PanelActionEventArgs e);

	public class PanelActionEventArgs : EventArgs
	{
	}

	public class PanelSettings
	{
		public bool AutoHideButtonVisible { get; set; }
		public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }
		public PanelCaptionStyle CaptionStyle { get; set; }
		public bool CloseButtonVisible { get; set; }
		public bool UseActiveCaptionStyle { get; set; }
	}

	/// <summary>A panel or group; a closed one is hidden and its group lays out the others.</summary>
	public class UIPanelBase : Panel, ISupportInitialize
	{
		private bool m_closed;
		private bool m_in_group_layout;
		private Size m_tile_size;

		public Guid Id { get; set; }
		public bool AutoHide { get; set; }
		public PanelDockState DockState { get; set; }
		public InheritableBoolean AllowPanelDrag { get; set; }
		public InheritableBoolean AllowPanelDrop { get; set; }
		public InheritableBoolean AllowResize { get; set; }
		public InheritableBoolean BorderPanel { get; set; }
		public InheritableBoolean CaptionVisible { get; set; }
		public InheritableBoolean UseActiveCaptionStyle { get; set; }
		public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }

		public bool Closed
		{
			get { return m_closed; }
			set
			{
				m_closed = value;
				Visible = !value;
				if (Parent != null) Parent.PerformLayout();
			}
		}

		/// <summary>A width or height of -1 in a panel's minimum or maximum size leaves that side free.</summary>
		public override Size MaximumSize
		{
			get { return base.MaximumSize; }
			set { base.MaximumSize = new Size(Math.Max(value.Width, 0), Math.Max(value.Height, 0)); }
		}

		public override Size MinimumSize
		{
			get { return base.MinimumSize; }
			set { base.MinimumSize = new Size(Math.Max(value.Width, 0), Math.Max(value.Height, 0)); }
		}

		/// <summary>The size given to the panel itself, which its group keeps for the tile.</summary>
		internal virtual Size TileSize { get { return m_tile_size; } }

		/// <summary>Places the panel as its group's tile without taking that as its own size.</summary>
		internal void SetTileBounds(Rectangle bounds)
		{
			m_in_group_layout = true;
			Bounds = bounds;
			m_in_group_layout = false;
		}

		/// <summary>
		/// Only a size set on the panel is its own; the size the window system reports back (under
		/// Mono 1 px for a tile laid out with no room) is not.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, height, specified);
			if (m_in_group_layout) return;
			if ((specified & BoundsSpecified.Width) != 0) m_tile_size.Width = width;
			if ((specified & BoundsSpecified.Height) != 0) m_tile_size.Height = height;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class UIPanelInnerContainer : Panel
	{
	}

	public class UIPanel : UIPanelBase
	{
		private UIPanelInnerContainer m_inner_container;

		public PanelInnerAreaStyle InnerAreaStyle { get; set; }

		public UIPanelInnerContainer InnerContainer
		{
			get { return m_inner_container; }
			set
			{
				m_inner_container = value;
				value.Dock = DockStyle.Fill;
				Controls.Add(value);
			}
		}
	}

	public class UIPanelCollection
	{
		private Control m_owner;
		private ArrayList m_list = new ArrayList();

		internal UIPanelCollection(Control owner)
		{
			m_owner = owner;
		}

		internal Control Owner { get { return m_owner; } set { m_owner = value; } }
		internal int Count { get { return m_list.Count; } }
		internal UIPanelBase this[int index] { get { return (UIPanelBase)m_list[index]; } }

		public void Add(UIPanelBase panel)
		{
			m_list.Add(panel);
			if (m_owner != null)
			{
				m_owner.Controls.Add(panel);
				m_owner.PerformLayout();
			}
		}
	}

	/// <summary>
	/// Lays out its open panels as horizontal tiles (stacked, each keeping its height), vertical
	/// tiles (side by side, each keeping its width) or tabs (a row of tab buttons over the
	/// selected panel); the last tile takes the space left. Tiles that do not fit are shrunk
	/// in proportion.
	/// </summary>
	public class UIPanelGroup : UIPanelBase
	{
		private UIPanelCollection m_panels;
		private PanelGroupStyle m_group_style;
		private UIPanel m_selected_panel;
		private FlowLayoutPanel m_tab_strip;

		public event PanelActionEventHandler SelectedPanelChanged;

		public UIPanelGroup()
		{
			m_panels = new UIPanelCollection(this);
		}

		public UIPanelCollection Panels { get { return m_panels; } }
		public bool StaticGroup { get; set; }

		/// <summary>A group given no size of its own takes what its open panels need.</summary>
		internal override Size TileSize
		{
			get
			{
				Size size = base.TileSize;
				Size need = Need();
				return new Size(size.Width > 0 ? size.Width : need.Width, size.Height > 0 ? size.Height : need.Height);
			}
		}

		/// <summary>The room the open panels' tiles take together.</summary>
		private Size Need()
		{
			Size need = Size.Empty;
			for (int i = 0; i < m_panels.Count; i++)
			{
				if (m_panels[i].Closed) continue;
				Size tile = m_panels[i].TileSize;
				if (m_group_style == PanelGroupStyle.HorizontalTiles)
				{
					need = new Size(Math.Max(need.Width, tile.Width), need.Height + tile.Height);
				}
				else if (m_group_style == PanelGroupStyle.VerticalTiles)
				{
					need = new Size(need.Width + tile.Width, Math.Max(need.Height, tile.Height));
				}
				else
				{
					need = new Size(Math.Max(need.Width, tile.Width), Math.Max(need.Height, tile.Height + 24));
				}
			}
			return need;
		}

		public PanelGroupStyle GroupStyle
		{
			get { return m_group_style; }
			set { m_group_style = value; PerformLayout(); }
		}

		public UIPanel SelectedPanel
		{
			get { return m_selected_panel; }
			set
			{
				if (m_selected_panel == value) return;
				m_selected_panel = value;
				PerformLayout();
				if (SelectedPanelChanged != null)
				{
					SelectedPanelChanged(this, new PanelActionEventArgs());
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (m_panels == null) return;
			Rectangle area = DisplayRectangle;
			if (m_group_style == PanelGroupStyle.Tab)
			{
				LayoutTabs(ref area);
			}
			else if (m_tab_strip != null)
			{
				m_tab_strip.Visible = false;
			}
			ArrayList open = new ArrayList();
			for (int i = 0; i < m_panels.Count; i++)
			{
				if (!m_panels[i].Closed) open.Add(m_panels[i]);
			}
			// Tiles that together need more room than there is share it in proportion to their sizes.
			Size need = Need();
			Rectangle full = area;
			for (int i = 0; i < open.Count; i++)
			{
				UIPanelBase panel = (UIPanelBase)open[i];
				bool last = i == open.Count - 1;
				if (m_group_style == PanelGroupStyle.Tab)
				{
					panel.Visible = panel == m_selected_panel;
					panel.SetTileBounds(area);
				}
				else if (m_group_style == PanelGroupStyle.HorizontalTiles)
				{
					panel.Visible = true;
					int height = last ? area.Height : Math.Min(panel.TileSize.Height * full.Height / Math.Max(1, Math.Max(need.Height, full.Height)), area.Height);
					panel.SetTileBounds(new Rectangle(area.X, area.Y, area.Width, height));
					area = new Rectangle(area.X, area.Y + height, area.Width, area.Height - height);
				}
				else
				{
					panel.Visible = true;
					int width = last ? area.Width : Math.Min(panel.TileSize.Width * full.Width / Math.Max(1, Math.Max(need.Width, full.Width)), area.Width);
					panel.SetTileBounds(new Rectangle(area.X, area.Y, width, area.Height));
					area = new Rectangle(area.X + width, area.Y, area.Width - width, area.Height);
				}
			}
		}

		private void LayoutTabs(ref Rectangle area)
		{
			if (m_tab_strip == null)
			{
				m_tab_strip = new FlowLayoutPanel();
				m_tab_strip.Height = 24;
				m_tab_strip.WrapContents = false;
				Controls.Add(m_tab_strip);
			}
			m_tab_strip.Controls.Clear();
			UIPanel first = null;
			for (int i = 0; i < m_panels.Count; i++)
			{
				UIPanel panel = m_panels[i] as UIPanel;
				if (panel == null || panel.Closed) continue;
				if (first == null) first = panel;
				Button tab = new Button();
				tab.Text = panel.Text;
				tab.AutoSize = true;
				tab.FlatStyle = panel == m_selected_panel ? FlatStyle.Standard : FlatStyle.Flat;
				tab.Click += delegate { SelectedPanel = panel; };
				m_tab_strip.Controls.Add(tab);
			}
			if ((m_selected_panel == null || m_selected_panel.Closed) && first != null)
			{
				m_selected_panel = first;
			}
			// Tabs wider together than the group are made as narrow as their captions, as Janus
			// shrinks them.
			int wide = 0;
			foreach (Control tab in m_tab_strip.Controls) wide += Math.Max(tab.Width, tab.PreferredSize.Width) + tab.Margin.Horizontal;
			if (wide > area.Width)
				foreach (Control tab in m_tab_strip.Controls)
				{
					tab.AutoSize = false;
					tab.Width = TextRenderer.MeasureText(tab.Text, tab.Font).Width + 12;
				}
			m_tab_strip.Visible = true;
			m_tab_strip.Bounds = new Rectangle(area.X, area.Y, area.Width, m_tab_strip.Height);
			area = new Rectangle(area.X, area.Y + m_tab_strip.Height, area.Width, area.Height - m_tab_strip.Height);
		}
	}

	/// <summary>
	/// Puts its panels on the container control, filling it. Of the designer's panel info only
	/// the groups' styles are used; sizes come from the panels and nothing floats.
	/// </summary>
	public class UIPanelManager : Component, ISupportInitialize
	{
		private ContainerControl m_container_control;
		private UIPanelCollection m_panels = new UIPanelCollection(null);
		private PanelSettings m_default_panel_settings = new PanelSettings();
		private Hashtable m_group_styles = new Hashtable();

		public UIPanelManager(IContainer container)
		{
			container.Add(this);
		}

		public bool AllowPanelDrag { get; set; }
		public bool AllowPanelDrop { get; set; }
		public PanelSettings DefaultPanelSettings { get { return m_default_panel_settings; } }
		public UIPanelCollection Panels { get { return m_panels; } }

		public ContainerControl ContainerControl
		{
			get { return m_container_control; }
			set { m_container_control = value; m_panels.Owner = value; }
		}

		public void BeginPanelInfo()
		{
		}

		public void EndPanelInfo()
		{
			for (int i = 0; i < m_panels.Count; i++)
			{
				m_panels[i].Dock = DockStyle.Fill;
				ApplyGroupStyles(m_panels[i]);
			}
		}

		private void ApplyGroupStyles(UIPanelBase panel)
		{
			UIPanelGroup group = panel as UIPanelGroup;
			if (group == null) return;
			if (m_group_styles.ContainsKey(group.Id))
			{
				group.GroupStyle = (PanelGroupStyle)m_group_styles[group.Id];
			}
			for (int i = 0; i < group.Panels.Count; i++)
			{
				ApplyGroupStyles(group.Panels[i]);
			}
		}

		public void AddDockPanelInfo(Guid id, PanelGroupStyle group_style, PanelDockStyle dock_style, bool visible, Size size, bool flag)
		{
			m_group_styles[id] = group_style;
		}

		public void AddDockPanelInfo(Guid id, Guid parent_id, int size, bool visible)
		{
		}

		public void AddDockPanelInfo(Guid id, Guid parent_id, PanelGroupStyle group_style, bool visible, int size, bool flag)
		{
			m_group_styles[id] = group_style;
		}

		public void AddFloatingPanelInfo(Guid id, PanelGroupStyle group_style, bool visible, Point location, Size size, bool flag)
		{
		}

		public void AddFloatingPanelInfo(Guid id, Point location, Size size, bool visible)
		{
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
