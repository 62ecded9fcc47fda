// Stand-in for Xceed Chart's Xceed.Chart.Standard namespace: backgrounds, labels, fill effects and
// line properties. Values set here are kept and used by the drawing in ChartControl.cs.
using System;
using System.Collections;
using System.Drawing;
using Xceed.Chart.GraphicsCore;

namespace Xceed.Chart.Standard
{
	public enum FillEffectType
	{
		Solid
	}

	public enum FrameType
	{
		None
	}

	public enum LinePattern
	{
		Solid,
		DashDot
	}

	public enum ShadowType
	{
		None,
		Flat
	}

	public class FillEffect
	{
		private Color m_color;
		private FillEffectType m_type = FillEffectType.Solid;
		private float m_transparency;

		public FillEffect() : this(Color.White)
		{
		}

		public FillEffect(Color color)
		{
			m_color = color;
		}

		public Color Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public FillEffectType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public void SetTransparencyPercent(float percent)
		{
			m_transparency = Math.Max(0f, Math.Min(100f, percent));
		}

		/// <summary>The colour as drawn, with the transparency applied to its alpha.</summary>
		internal Color DrawColor
		{
			get { return Color.FromArgb((int)(m_color.A * (100f - m_transparency) / 100f), m_color); }
		}

		internal FillEffect Clone()
		{
			return (FillEffect)MemberwiseClone();
		}
	}

	public class LineProperties
	{
		private Color m_color = Color.Black;
		private int m_width = 1;
		private int m_factor = 1;
		private LinePattern m_pattern = LinePattern.Solid;

		public Color Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public int Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public int Factor
		{
			get { return m_factor; }
			set { m_factor = value; }
		}

		public LinePattern Pattern
		{
			get { return m_pattern; }
			set { m_pattern = value; }
		}

		internal Pen CreatePen()
		{
			Pen pen = new Pen(m_color, Math.Max(1, m_width));
			if (m_pattern == LinePattern.DashDot)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
			}
			return pen;
		}
	}

	public class Background
	{
		private FillEffect m_fill_effect = new FillEffect(Color.White);
		private FrameType m_frame_type = FrameType.None;

		public FillEffect FillEffect
		{
			get { return m_fill_effect; }
		}

		public FrameType FrameType
		{
			get { return m_frame_type; }
			set { m_frame_type = value; }
		}

		public object Clone()
		{
			Background copy = (Background)MemberwiseClone();
			copy.m_fill_effect = m_fill_effect.Clone();
			return copy;
		}
	}

	public class ChartLabel
	{
		private string m_text = "";
		private readonly TextProperties m_text_props = new TextProperties();

		public string Text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public TextProperties TextProps
		{
			get { return m_text_props; }
		}
	}

	public class ChartLabelCollection : CollectionBase
	{
		public ChartLabel this[int index]
		{
			get { return (ChartLabel)List[index]; }
		}

		public int Add(ChartLabel label)
		{
			return List.Add(label);
		}

		/// <summary>Adds a title label with the given text.</summary>
		public ChartLabel AddHeader(string text)
		{
			ChartLabel label = new ChartLabel();
			label.Text = text;
			label.TextProps.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
			label.TextProps.FillEffect.Color = Color.Black;
			Add(label);
			return label;
		}
	}
}
