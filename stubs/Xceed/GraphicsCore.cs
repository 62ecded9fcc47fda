// Stand-in for Xceed Chart's Xceed.Chart.GraphicsCore namespace: text properties, backplanes,
// margin modes and interactivity operations, kept as set.
using System.Collections;
using System.Drawing;
using Xceed.Chart.Standard;

namespace Xceed.Chart.GraphicsCore
{
	public enum MarginMode
	{
		Stretch,
		AbsoluteRectangle
	}

	public enum BackplaneStyle
	{
		None,
		SolidBox
	}

	public class Shadow
	{
		private ShadowType m_type = ShadowType.None;

		public ShadowType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}
	}

	public class Backplane
	{
		private readonly FillEffect m_fill_effect = new FillEffect(Color.White);
		private readonly Shadow m_shadow = new Shadow();
		private BackplaneStyle m_style = BackplaneStyle.None;
		private bool m_visible = true;

		public FillEffect FillEffect
		{
			get { return m_fill_effect; }
		}

		public Shadow Shadow
		{
			get { return m_shadow; }
		}

		public BackplaneStyle Style
		{
			get { return m_style; }
			set { m_style = value; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}
	}

	public class TextProperties
	{
		private readonly Backplane m_backplane = new Backplane();
		private readonly FillEffect m_fill_effect = new FillEffect(Color.Black);
		private Font m_font = new Font(FontFamily.GenericSansSerif, 9f);

		public TextProperties()
		{
			m_backplane.Style = BackplaneStyle.None;
		}

		public Backplane Backplane
		{
			get { return m_backplane; }
		}

		public FillEffect FillEffect
		{
			get { return m_fill_effect; }
		}

		public Font Font
		{
			get { return m_font; }
			set { m_font = value; }
		}
	}

	public class TooltipInteractivityOperation
	{
		private bool m_active;

		public bool Active
		{
			get { return m_active; }
			set { m_active = value; }
		}
	}

	public class InteractivityOperationsCollection : CollectionBase
	{
		public int Add(object operation)
		{
			return List.Add(operation);
		}
	}
}
