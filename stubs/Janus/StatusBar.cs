// Stands in for Janus.Windows.UI.StatusBar, the status bar of the Janus WinForms controls: a
// WinForms StatusBar whose panels can also show a progress bar.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
	public enum StatusBarPanelType { Text, ProgressBar }

	public class UIStatusBar : System.Windows.Forms.StatusBar
	{
		private UIStatusBarPanelCollection m_panels;

		public UIStatusBar()
		{
			ShowPanels = true;
			m_panels = new UIStatusBarPanelCollection(this);
		}

		public new UIStatusBarPanelCollection Panels { get { return m_panels; } }
		/// <summary>
		/// PanelsBorderColor, like each panel's BorderColor, is only stored; panel borders are
		/// drawn by WinForms in its own colors.
		/// </summary>
		public Color PanelsBorderColor { get; set; }

		internal StatusBarPanelCollection BasePanels { get { return base.Panels; } }

		/// <summary>Draws a progress panel as a bar filled to ProgressBarValue percent.</summary>
		protected override void OnDrawItem(StatusBarDrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			UIStatusBarPanel panel = e.Panel as UIStatusBarPanel;
			if (panel != null)
			{
				Rectangle bar = e.Bounds;
				bar.Width = bar.Width * panel.ProgressBarValue / 100;
				e.Graphics.FillRectangle(SystemBrushes.Highlight, bar);
			}
		}
	}

	public class UIStatusBarPanelCollection
	{
		private UIStatusBar m_owner;

		internal UIStatusBarPanelCollection(UIStatusBar owner)
		{
			m_owner = owner;
		}

		public UIStatusBarPanel this[int index] { get { return (UIStatusBarPanel)m_owner.BasePanels[index]; } }

		public int Add(UIStatusBarPanel panel)
		{
			return m_owner.BasePanels.Add(panel);
		}
	}

	public class UIStatusBarPanel : StatusBarPanel
	{
		private StatusBarPanelType m_panel_type;
		private int m_progress_bar_value;

		public string Key { get; set; }
		public Color BorderColor { get; set; }

		public bool DrawBorder
		{
			get { return BorderStyle != StatusBarPanelBorderStyle.None; }
			set { BorderStyle = value ? StatusBarPanelBorderStyle.Sunken : StatusBarPanelBorderStyle.None; }
		}

		public StatusBarPanelType PanelType
		{
			get { return m_panel_type; }
			set
			{
				m_panel_type = value;
				Style = value == StatusBarPanelType.ProgressBar ? StatusBarPanelStyle.OwnerDraw : StatusBarPanelStyle.Text;
			}
		}

		public int ProgressBarValue
		{
			get { return m_progress_bar_value; }
			set
			{
				m_progress_bar_value = value;
				if (Parent != null) Parent.Invalidate();
			}
		}
	}
}
