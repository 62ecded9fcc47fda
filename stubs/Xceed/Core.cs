// Stand-in for Xceed Chart's Xceed.Chart.Core namespace: charts, series with their values and
// labels, axes (by StandardAxis and by index), walls, legends and const lines. The object model
// keeps what the program sets; ChartControl.cs draws the series from it.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Chart.GraphicsCore;
using Xceed.Chart.Standard;

namespace Xceed.Chart.Core
{
	/// <summary>Axis numbering of Axes.GetAxis(int): 0 is the Y axis, 2 the X axis, 4 the depth axis.</summary>
	public enum StandardAxis
	{
		PrimaryY = 0,
		PrimaryX = 2,
		Depth = 4
	}

	public enum AxisScaleMode
	{
		Numeric,
		NumericScale
	}

	public enum ChartWallType
	{
		Left,
		Floor,
		Right,
		Top,
		Bottom
	}

	public enum AppearanceFillMode
	{
		Series
	}

	public enum AppearanceLineMode
	{
		Line,
		StepLine
	}

	public enum ConstLineStyle
	{
		Line
	}

	public enum LegendMarkShape
	{
		Rectangle
	}

	public enum LegendMode
	{
		SeriesLegend,
		CustomLegend
	}

	public enum LineSeriesStyle
	{
		Line
	}

	public enum PredefinedLegendStyle
	{
		TopFrame
	}

	public enum PredefinedTextLayout
	{
		Horizontal,
		Rotate270
	}

	public enum ValueFormat
	{
		General,
		Custom
	}

	/// <summary>A list of values (numbers, texts or DBNull) by index.</summary>
	public class DataSeries : CollectionBase
	{
		public object this[int index]
		{
			get { return List[index]; }
			set { List[index] = value; }
		}

		public void Add(object value)
		{
			List.Add(value);
		}

		/// <summary>The value at index as a number; false for DBNull, null or text.</summary>
		internal bool TryGetDouble(int index, out double value)
		{
			value = 0;
			if (index >= Count || !(List[index] is IConvertible) || List[index] is string || List[index] is DBNull)
			{
				return false;
			}
			value = Convert.ToDouble(List[index]);
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}
	}

	public class DataLabels
	{
		private string m_format = "";

		public string Format
		{
			get { return m_format; }
			set { m_format = value; }
		}
	}

	public class SeriesAppearance
	{
		private AppearanceFillMode m_fill_mode = AppearanceFillMode.Series;
		private AppearanceLineMode m_line_mode = AppearanceLineMode.Line;

		public AppearanceFillMode FillMode
		{
			get { return m_fill_mode; }
			set { m_fill_mode = value; }
		}

		public AppearanceLineMode LineMode
		{
			get { return m_line_mode; }
			set { m_line_mode = value; }
		}
	}

	public class SeriesInteractivity
	{
		private DataSeries m_tooltips = new DataSeries();

		public DataSeries Tooltips
		{
			get { return m_tooltips; }
			set { m_tooltips = value; }
		}
	}

	public abstract class SeriesBase
	{
		private readonly DataSeries m_values = new DataSeries();
		private readonly DataSeries m_labels = new DataSeries();
		private readonly SeriesAppearance m_appearance = new SeriesAppearance();
		private readonly DataLabels m_data_labels = new DataLabels();
		private SeriesInteractivity m_interactivity = new SeriesInteractivity();

		public DataSeries Values
		{
			get { return m_values; }
		}

		public DataSeries Labels
		{
			get { return m_labels; }
		}

		public SeriesAppearance Appearance
		{
			get { return m_appearance; }
		}

		public DataLabels DataLabels
		{
			get { return m_data_labels; }
		}

		public SeriesInteractivity Interactivity
		{
			get { return m_interactivity; }
			set { m_interactivity = value; }
		}

		public void Add(double value)
		{
			m_values.Add(value);
		}
	}

	public class XYSeries : SeriesBase
	{
		private readonly DataSeries m_x_values = new DataSeries();
		private bool m_use_x_values;

		public DataSeries XValues
		{
			get { return m_x_values; }
		}

		public bool UseXValues
		{
			get { return m_use_x_values; }
			set { m_use_x_values = value; }
		}

		public void AddXY(double x, double y)
		{
			Values.Add(y);
			m_x_values.Add(x);
		}
	}

	public class BarSeries : SeriesBase
	{
	}

	public class LineSeries : XYSeries
	{
		private readonly FillEffect m_line_fill_effect = new FillEffect(Color.MediumBlue);
		private readonly LineProperties m_line_border = new LineProperties();
		private LineSeriesStyle m_line_style = LineSeriesStyle.Line;

		public FillEffect LineFillEffect
		{
			get { return m_line_fill_effect; }
		}

		public LineProperties LineBorder
		{
			get { return m_line_border; }
		}

		public LineSeriesStyle LineStyle
		{
			get { return m_line_style; }
			set { m_line_style = value; }
		}
	}

	/// <summary>Points with a value, an X and a Z coordinate and a label; drawn at (X, value).</summary>
	public class PointSeries : XYSeries
	{
		private readonly DataSeries m_z_values = new DataSeries();

		public void AddPoint(double value, double x, double z, string label)
		{
			Values.Add(value);
			XValues.Add(x);
			m_z_values.Add(z);
			Labels.Add(label);
			UseXValues = true;
		}
	}

	/// <summary>Boxes with a value, X and Z coordinates, sizes and a label; drawn at (X, value).</summary>
	public class ShapeSeries : XYSeries
	{
		private readonly DataSeries m_z_values = new DataSeries();

		public DataSeries ZValues
		{
			get { return m_z_values; }
		}

		/// <summary>
		/// The width, height and depth arguments are dropped in this stub, which keeps no shape
		/// sizes, while Xceed Chart's shape series stores them as the X, Y and Z sizes of each
		/// shape.
		/// </summary>
		public void AddShape(double value, double x, double z, double width, double height, double depth, string label)
		{
			Values.Add(value);
			XValues.Add(x);
			m_z_values.Add(z);
			Labels.Add(label);
			UseXValues = true;
		}
	}

	public class SeriesCollection : CollectionBase
	{
		public SeriesBase this[int index]
		{
			get { return (SeriesBase)List[index]; }
			set { List[index] = value; }
		}

		public int Add(SeriesBase series)
		{
			return List.Add(series);
		}
	}

	public class ChartText
	{
		private Font m_font = new Font(FontFamily.GenericSansSerif, 8f);
		private PointF m_offset;

		public Font Font
		{
			get { return m_font; }
			set { m_font = value; }
		}

		public PointF Offset
		{
			get { return m_offset; }
			set { m_offset = value; }
		}
	}

	public class ValueFormatting
	{
		private ValueFormat m_format = ValueFormat.General;
		private string m_custom_format = "";

		public ValueFormat Format
		{
			get { return m_format; }
			set { m_format = value; }
		}

		public string CustomFormat
		{
			get { return m_custom_format; }
			set { m_custom_format = value; }
		}

		internal string FormatValue(double value)
		{
			return m_format == ValueFormat.Custom && !String.IsNullOrEmpty(m_custom_format) ? value.ToString(m_custom_format) : value.ToString("G4");
		}
	}

	public class NumericScale
	{
		private bool m_auto_min = true;
		private bool m_auto_max = true;
		private double m_min;
		private double m_origin;
		private bool m_use_origin = true;
		private bool m_round_to_tick_min = true;
		private bool m_round_to_tick_max = true;

		public bool AutoMin
		{
			get { return m_auto_min; }
			set { m_auto_min = value; }
		}

		public bool AutoMax
		{
			get { return m_auto_max; }
			set { m_auto_max = value; }
		}

		public double Min
		{
			get { return m_min; }
			set { m_min = value; }
		}

		public double Origin
		{
			get { return m_origin; }
			set { m_origin = value; }
		}

		public bool UseOrigin
		{
			get { return m_use_origin; }
			set { m_use_origin = value; }
		}

		public bool RoundToTickMin
		{
			get { return m_round_to_tick_min; }
			set { m_round_to_tick_min = value; }
		}

		public bool RoundToTickMax
		{
			get { return m_round_to_tick_max; }
			set { m_round_to_tick_max = value; }
		}
	}

	public class DimensionScale
	{
		private bool m_auto_labels = true;

		public bool AutoLabels
		{
			get { return m_auto_labels; }
			set { m_auto_labels = value; }
		}
	}

	public class AxisLabelCollection : CollectionBase
	{
		public void Add(object label)
		{
			List.Add(label);
		}

		internal string GetText(int index)
		{
			return index < Count && List[index] != null ? List[index].ToString() : "";
		}
	}

	public class AxisStripeCollection : CollectionBase
	{
	}

	public class AxisConstLine
	{
		private readonly FillEffect m_fill_effect = new FillEffect(Color.SeaGreen);
		private readonly LineProperties m_line_properties = new LineProperties();
		private ConstLineStyle m_style = ConstLineStyle.Line;
		private double m_value;

		public FillEffect FillEffect
		{
			get { return m_fill_effect; }
		}

		public LineProperties LineProperties
		{
			get { return m_line_properties; }
		}

		public ConstLineStyle Style
		{
			get { return m_style; }
			set { m_style = value; }
		}

		public double Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}

	public class AxisConstLineCollection : CollectionBase
	{
		public AxisConstLine this[int index]
		{
			get { return (AxisConstLine)List[index]; }
		}

		public int Add(AxisConstLine line)
		{
			return List.Add(line);
		}
	}

	public class Axis
	{
		private readonly AxisConstLineCollection m_const_lines = new AxisConstLineCollection();
		private readonly AxisLabelCollection m_labels = new AxisLabelCollection();
		private readonly AxisLabelCollection m_custom_labels = new AxisLabelCollection();
		private readonly AxisStripeCollection m_stripes = new AxisStripeCollection();
		private readonly DimensionScale m_dimension_scale = new DimensionScale();
		private readonly NumericScale m_numeric_scale = new NumericScale();
		private readonly LineProperties m_major_grid_line = new LineProperties();
		private readonly ChartText m_text = new ChartText();
		private readonly ChartText m_title_text = new ChartText();
		private readonly ValueFormatting m_value_formatting = new ValueFormatting();
		private string m_title = "";
		private bool m_visible = true;
		private float m_inner_tick_length;
		private float m_outer_tick_length = 1f;
		private AxisScaleMode m_scale_mode = AxisScaleMode.NumericScale;

		public Axis()
		{
			m_major_grid_line.Color = Color.LightGray;
		}

		public AxisConstLineCollection ConstLines { get { return m_const_lines; } }
		public AxisLabelCollection Labels { get { return m_labels; } }
		public AxisLabelCollection CustomLabels { get { return m_custom_labels; } }
		public AxisStripeCollection Stripes { get { return m_stripes; } }
		public DimensionScale DimensionScale { get { return m_dimension_scale; } }
		public NumericScale NumericScale { get { return m_numeric_scale; } }
		public LineProperties MajorGridLine { get { return m_major_grid_line; } }
		public ChartText Text { get { return m_text; } }
		public ChartText TitleText { get { return m_title_text; } }
		public ValueFormatting ValueFormatting { get { return m_value_formatting; } }

		public string Title
		{
			get { return m_title; }
			set { m_title = value ?? ""; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		public float InnerTickLength
		{
			get { return m_inner_tick_length; }
			set { m_inner_tick_length = value; }
		}

		public float OuterTickLength
		{
			get { return m_outer_tick_length; }
			set { m_outer_tick_length = value; }
		}

		public AxisScaleMode ScaleMode
		{
			get { return m_scale_mode; }
			set { m_scale_mode = value; }
		}

		/// <summary>Grid lines at the wall are not drawn by this stand-in; the call is accepted.</summary>
		public void SetMajorShowAtWall(ChartWallType wall, bool show)
		{
		}

		/// <summary>Axis labels are drawn horizontally by this stand-in; the call is accepted.</summary>
		public void SetPredefinedTextLayout(PredefinedTextLayout layout)
		{
		}
	}

	public class AxisCollection
	{
		private readonly Axis[] m_axes = { new Axis(), new Axis(), new Axis(), new Axis(), new Axis() };

		public Axis this[int index]
		{
			get { return m_axes[index]; }
			set { m_axes[index] = value; }
		}

		public Axis GetAxis(int index)
		{
			return m_axes[index];
		}

		public Axis GetAxis(StandardAxis axis)
		{
			return m_axes[(int)axis];
		}
	}

	public class ChartWall
	{
		private float m_width = 1f;

		public float Width
		{
			get { return m_width; }
			set { m_width = value; }
		}
	}

	public class ChartWallCollection
	{
		private readonly ChartWall[] m_walls = { new ChartWall(), new ChartWall(), new ChartWall(), new ChartWall(), new ChartWall() };

		public ChartWall this[int index]
		{
			get { return m_walls[index]; }
		}

		public ChartWall GetWall(ChartWallType wall)
		{
			return m_walls[(int)wall];
		}
	}

	/// <summary>One chart area of a chart control, placed by Margins (percent of the control).</summary>
	public class Chart
	{
		private readonly AxisCollection m_axes = new AxisCollection();
		private readonly SeriesCollection m_series = new SeriesCollection();
		private readonly ChartWallCollection m_walls = new ChartWallCollection();
		private RectangleF m_margins = new RectangleF(10f, 15f, 80f, 70f);
		private MarginMode m_margin_mode = MarginMode.Stretch;
		private bool m_visible = true;
		private float m_width = 100f;
		private float m_height = 100f;
		private float m_depth = 50f;

		public AxisCollection Axes { get { return m_axes; } }
		public SeriesCollection Series { get { return m_series; } }
		public ChartWallCollection Walls { get { return m_walls; } }

		public RectangleF Margins
		{
			get { return m_margins; }
			set { m_margins = value; }
		}

		public MarginMode MarginMode
		{
			get { return m_margin_mode; }
			set { m_margin_mode = value; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		public float Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public float Height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		public float Depth
		{
			get { return m_depth; }
			set { m_depth = value; }
		}
	}

	public class ChartCollection : CollectionBase
	{
		private int m_active_chart;

		public Chart this[int index]
		{
			get { return (Chart)List[index]; }
		}

		public int ActiveChart
		{
			get { return m_active_chart; }
			set { m_active_chart = value; }
		}

		public Chart GetAt(int index)
		{
			return (Chart)List[index];
		}

		public int Add(Chart chart)
		{
			return List.Add(chart);
		}
	}

	public class LegendDataItem
	{
		private readonly LineProperties m_line_props = new LineProperties();
		private readonly FillEffect m_mark_fill_effect = new FillEffect(Color.Gray);
		private LegendMarkShape m_mark_shape = LegendMarkShape.Rectangle;
		private string m_text = "";

		public LineProperties LineProps { get { return m_line_props; } }
		public FillEffect MarkFillEffect { get { return m_mark_fill_effect; } }

		public LegendMarkShape MarkShape
		{
			get { return m_mark_shape; }
			set { m_mark_shape = value; }
		}

		public string Text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}
	}

	public class LegendDataItemCollection : CollectionBase
	{
		public int Add(LegendDataItem item)
		{
			return List.Add(item);
		}

		internal LegendDataItem this[int index]
		{
			get { return (LegendDataItem)List[index]; }
		}
	}

	public class LegendData
	{
		private readonly LegendDataItemCollection m_items = new LegendDataItemCollection();

		public LegendDataItemCollection Items { get { return m_items; } }
	}

	public class Legend
	{
		private readonly Backplane m_backplane = new Backplane();
		private readonly LegendData m_data = new LegendData();
		private LegendMode m_mode = LegendMode.SeriesLegend;

		public Backplane Backplane { get { return m_backplane; } }
		public LegendData Data { get { return m_data; } }

		public LegendMode Mode
		{
			get { return m_mode; }
			set { m_mode = value; }
		}

		/// <summary>The legend is drawn in one style (a framed list at the top right).</summary>
		public void SetPredefinedLegendStyle(PredefinedLegendStyle style)
		{
		}
	}

	public class LegendCollection : CollectionBase
	{
		public Legend this[int index]
		{
			get { return (Legend)List[index]; }
		}

		internal int Add(Legend legend)
		{
			return List.Add(legend);
		}
	}

	/// <summary>Copies the control's drawing to the clipboard.</summary>
	public class ImageExport
	{
		private readonly ChartControl m_control;

		internal ImageExport(ChartControl control)
		{
			m_control = control;
		}

		public void CopyToClipboard(System.Drawing.Imaging.PixelFormat format, bool transparent)
		{
			int width = Math.Max(1, m_control.Width);
			int height = Math.Max(1, m_control.Height);
			// The clipboard keeps the bitmap (Mono hands it out when asked), so it is not disposed.
			Bitmap bitmap = new Bitmap(width, height, format);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				m_control.Render(g, new Rectangle(0, 0, width, height));
			}
			Clipboard.SetImage(bitmap);
		}
	}
}
