// Stand-in for Xceed Chart's ChartControl (namespace Xceed.Chart): a WinForms control holding the
// chart object model (charts, labels, legends, background) and drawing each visible chart's series
// simply with GDI+: bars by category, lines and points by their X values, with value axes, axis
// labels and titles, const lines, header labels and a custom legend.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Xceed.Chart
{
	using Xceed.Chart.Core;
	using Xceed.Chart.GraphicsCore;
	using Xceed.Chart.Standard;

	public class ChartControl : Control
	{
		private static readonly Color[] s_palette = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.DarkOrange, Color.MediumPurple, Color.Goldenrod };

		private Background m_background = new Background();
		private readonly ChartCollection m_charts = new ChartCollection();
		private readonly ChartLabelCollection m_labels = new ChartLabelCollection();
		private readonly LegendCollection m_legends = new LegendCollection();
		/// <summary>
		/// Operations added here are only kept; nothing reads them, so the control offers no
		/// zooming, dragging or other mouse interaction.
		/// </summary>
		private readonly InteractivityOperationsCollection m_interactivity_operations = new InteractivityOperationsCollection();
		private readonly ImageExport m_image_export;

		public ChartControl()
		{
			m_image_export = new ImageExport(this);
			m_charts.Add(new Chart());
			m_legends.Add(new Legend());
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public Background Background
		{
			get { return m_background; }
			set { m_background = value; Invalidate(); }
		}

		public ChartCollection Charts { get { return m_charts; } }
		public ChartLabelCollection Labels { get { return m_labels; } }
		public LegendCollection Legends { get { return m_legends; } }
		public InteractivityOperationsCollection InteractivityOperations { get { return m_interactivity_operations; } }
		public ImageExport ImageExport { get { return m_image_export; } }

		protected override void OnPaint(PaintEventArgs e)
		{
			Render(e.Graphics, ClientRectangle);
		}

		/// <summary>Draws the whole control into bounds: background, header, charts, legend, notices.</summary>
		internal void Render(Graphics g, Rectangle bounds)
		{
			// Everything is drawn flat in 2D with GDI+, and the background, labels and const lines
			// take only the solid DrawColor of their fill effects.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.FillRectangle(Brushes.White, bounds);
			using (Brush back = new SolidBrush(m_background.FillEffect.DrawColor))
			{
				g.FillRectangle(back, bounds);
			}
			// Labels are placed by their index alone: the first at the top centre as a header,
			// every later one at the centre of the control.
			if (m_labels.Count > 0)
			{
				DrawLabel(g, m_labels[0], new RectangleF(bounds.X, bounds.Y + 2, bounds.Width, bounds.Height * 0.12f), StringAlignment.Near);
			}
			foreach (Chart chart in m_charts)
			{
				if (chart.Visible)
				{
					RectangleF m = chart.Margins;
					RectangleF area = new RectangleF(bounds.X + bounds.Width * m.X / 100f, bounds.Y + bounds.Height * m.Y / 100f,
						bounds.Width * m.Width / 100f, bounds.Height * m.Height / 100f);
					area.Intersect(bounds);
					DrawChart(g, chart, area);
				}
			}
			// Only the first legend is drawn, and only in custom mode, as a column of its own
			// items at the top right; in any other mode this stub draws no legend.
			if (m_legends.Count > 0 && m_legends[0].Mode == LegendMode.CustomLegend)
			{
				DrawLegend(g, m_legends[0], bounds);
			}
			for (int i = 1; i < m_labels.Count; i++)
			{
				DrawLabel(g, m_labels[i], bounds, StringAlignment.Center);
			}
		}

		private static void DrawLabel(Graphics g, ChartLabel label, RectangleF box, StringAlignment vertical)
		{
			TextProperties props = label.TextProps;
			SizeF size = g.MeasureString(label.Text, props.Font);
			float y = vertical == StringAlignment.Near ? box.Y : box.Y + (box.Height - size.Height) / 2f;
			RectangleF text = new RectangleF(box.X + (box.Width - size.Width) / 2f, y, size.Width, size.Height);
			if (props.Backplane.Visible && props.Backplane.Style == BackplaneStyle.SolidBox)
			{
				using (Brush plane = new SolidBrush(props.Backplane.FillEffect.DrawColor))
				{
					g.FillRectangle(plane, RectangleF.Inflate(text, 6f, 4f));
				}
			}
			using (Brush brush = new SolidBrush(props.FillEffect.DrawColor))
			{
				g.DrawString(label.Text, props.Font, brush, text.Location);
			}
		}

		private void DrawLegend(Graphics g, Legend legend, Rectangle bounds)
		{
			LegendDataItemCollection items = legend.Data.Items;
			float y = bounds.Y + 4;
			float right = bounds.Right - 4;
			for (int i = 0; i < items.Count; i++)
			{
				LegendDataItem item = items[i];
				SizeF size = g.MeasureString(item.Text, Font);
				float x = right - size.Width - 16;
				using (Brush mark = new SolidBrush(item.MarkFillEffect.DrawColor))
				{
					g.FillRectangle(mark, x - 14, y + 2, 10, 10);
				}
				using (Pen pen = item.LineProps.CreatePen())
				{
					g.DrawRectangle(pen, x - 14, y + 2, 10, 10);
				}
				g.DrawString(item.Text, Font, Brushes.Black, x, y);
				y += size.Height + 2;
			}
		}

		private struct PlotPoint
		{
			public double X;
			public double Y;
			public string Label;
		}

		/// <summary>The numeric points of a series; X is the index unless the series uses X values.</summary>
		private static List<PlotPoint> GetPoints(SeriesBase series)
		{
			List<PlotPoint> points = new List<PlotPoint>();
			XYSeries xy = series as XYSeries;
			for (int i = 0; i < series.Values.Count; i++)
			{
				double y, x = i;
				if (!series.Values.TryGetDouble(i, out y))
				{
					continue;
				}
				if (xy != null && xy.UseXValues && !xy.XValues.TryGetDouble(i, out x))
				{
					continue;
				}
				PlotPoint p = new PlotPoint();
				p.X = x;
				p.Y = y;
				p.Label = i < series.Labels.Count && series.Labels[i] != null ? series.Labels[i].ToString() : null;
				points.Add(p);
			}
			return points;
		}

		private static double NiceStep(double range)
		{
			double raw = range / 5.0;
			double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double fraction = raw / magnitude;
			return (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude;
		}

		/// <summary>Widens min..max to whole steps (or by one when empty) and returns the step.</summary>
		private static double ScaleRange(ref double min, ref double max, bool round)
		{
			if (max <= min)
			{
				min -= 1;
				max += 1;
			}
			double step = NiceStep(max - min);
			if (round)
			{
				min = Math.Floor(min / step + 1e-9) * step;
				max = Math.Ceiling(max / step - 1e-9) * step;
			}
			return step;
		}

		private void DrawChart(Graphics g, Chart chart, RectangleF area)
		{
			// Only the primary X and Y axes are read; no other axis is drawn or used for scaling.
			Axis y_axis = chart.Axes.GetAxis(StandardAxis.PrimaryY);
			Axis x_axis = chart.Axes.GetAxis(StandardAxis.PrimaryX);
			bool categories = false;
			int category_count = x_axis.Labels.Count;
			int bar_series = 0;
			List<List<PlotPoint>> all = new List<List<PlotPoint>>();
			double x_min = double.MaxValue, x_max = double.MinValue, y_min = double.MaxValue, y_max = double.MinValue;
			foreach (SeriesBase series in chart.Series)
			{
				List<PlotPoint> points = GetPoints(series);
				all.Add(points);
				XYSeries xy = series as XYSeries;
				if (xy == null || !xy.UseXValues)
				{
					categories = true;
					category_count = Math.Max(category_count, series.Values.Count);
				}
				if (series is BarSeries)
				{
					bar_series++;
				}
				foreach (PlotPoint p in points)
				{
					x_min = Math.Min(x_min, p.X);
					x_max = Math.Max(x_max, p.X);
					y_min = Math.Min(y_min, p.Y);
					y_max = Math.Max(y_max, p.Y);
				}
			}
			if (y_min > y_max)
			{
				y_min = 0;
				y_max = 1;
			}
			if (bar_series > 0 || y_axis.NumericScale.UseOrigin)
			{
				y_min = Math.Min(y_min, y_axis.NumericScale.Origin);
				y_max = Math.Max(y_max, y_axis.NumericScale.Origin);
			}
			if (!y_axis.NumericScale.AutoMin)
			{
				y_min = y_axis.NumericScale.Min;
			}
			double y_step = ScaleRange(ref y_min, ref y_max, true);
			double x_step = 1;
			if (categories)
			{
				x_min = -0.5;
				x_max = Math.Max(1, category_count) - 0.5;
			}
			else
			{
				if (x_min > x_max)
				{
					x_min = 0;
					x_max = 1;
				}
				if (x_axis.NumericScale.UseOrigin)
				{
					x_min = Math.Min(x_min, x_axis.NumericScale.Origin);
					x_max = Math.Max(x_max, x_axis.NumericScale.Origin);
				}
				if (!x_axis.NumericScale.AutoMin)
				{
					x_min = x_axis.NumericScale.Min;
				}
				x_step = ScaleRange(ref x_min, ref x_max, x_axis.NumericScale.RoundToTickMin);
			}

			// Room for the tick labels and titles around the plot
			Font y_font = y_axis.Text.Font;
			Font x_font = x_axis.Text.Font;
			float y_label_width = Math.Max(g.MeasureString(y_axis.ValueFormatting.FormatValue(y_max), y_font).Width,
				g.MeasureString(y_axis.ValueFormatting.FormatValue(y_min), y_font).Width);
			float left = y_label_width + 6 + (y_axis.Title.Length > 0 ? y_axis.TitleText.Font.Height + 4 : 0);
			float bottom = x_font.Height + 6 + (x_axis.Title.Length > 0 ? x_axis.TitleText.Font.Height + 4 : 0);
			RectangleF plot = new RectangleF(area.X + left, area.Y + 4, Math.Max(10, area.Width - left - 8), Math.Max(10, area.Height - bottom - 4));

			Func<double, float> px = v => (float)(plot.Left + (v - x_min) / (x_max - x_min) * plot.Width);
			Func<double, float> py = v => (float)(plot.Bottom - (v - y_min) / (y_max - y_min) * plot.Height);

			// Y grid, ticks and labels
			using (Pen grid = y_axis.MajorGridLine.CreatePen())
			{
				for (double v = y_min; v <= y_max + y_step * 1e-6; v += y_step)
				{
					float y = py(v);
					g.DrawLine(grid, plot.Left, y, plot.Right, y);
					string text = y_axis.ValueFormatting.FormatValue(v);
					SizeF size = g.MeasureString(text, y_font);
					g.DrawString(text, y_font, Brushes.Black, plot.Left - size.Width - 3 + y_axis.Text.Offset.X, y - size.Height / 2f);
				}
			}
			// X labels: category names under each category, else numeric ticks
			if (x_axis.Visible)
			{
				if (categories)
				{
					float band = plot.Width / Math.Max(1, category_count);
					int every = 1;
					while (category_count / every > 1 && g.MeasureString("Wwwwww", x_font).Width > band * every)
					{
						every++;
					}
					for (int i = 0; i < category_count; i += every)
					{
						string text = x_axis.Labels.GetText(i);
						SizeF size = g.MeasureString(text, x_font);
						g.DrawString(text, x_font, Brushes.Black, px(i) - size.Width / 2f, plot.Bottom + 2);
					}
				}
				else
				{
					for (double v = x_min; v <= x_max + x_step * 1e-6; v += x_step)
					{
						string text = x_axis.ValueFormatting.FormatValue(v);
						SizeF size = g.MeasureString(text, x_font);
						g.DrawString(text, x_font, Brushes.Black, px(v) - size.Width / 2f, plot.Bottom + 2);
					}
				}
			}
			// Titles
			if (x_axis.Title.Length > 0)
			{
				SizeF size = g.MeasureString(x_axis.Title, x_axis.TitleText.Font);
				g.DrawString(x_axis.Title, x_axis.TitleText.Font, Brushes.Black, plot.Left + (plot.Width - size.Width) / 2f, plot.Bottom + x_font.Height + 6);
			}
			if (y_axis.Title.Length > 0)
			{
				SizeF size = g.MeasureString(y_axis.Title, y_axis.TitleText.Font);
				GraphicsState state = g.Save();
				g.TranslateTransform(area.X + 2, plot.Top + (plot.Height + size.Width) / 2f);
				g.RotateTransform(-90);
				g.DrawString(y_axis.Title, y_axis.TitleText.Font, Brushes.Black, 0, 0);
				g.Restore(state);
			}
			// Both axis lines are always drawn in gray, even when x_axis.Visible is false.
			g.DrawLine(Pens.Gray, plot.Left, plot.Top, plot.Left, plot.Bottom);
			g.DrawLine(Pens.Gray, plot.Left, plot.Bottom, plot.Right, plot.Bottom);

			// Series
			int bar_index = 0;
			for (int s = 0; s < all.Count; s++)
			{
				SeriesBase series = chart.Series[s];
				List<PlotPoint> points = all[s];
				// Series colors come from this fixed palette by series index, not from any
				// property of the series; line series instead use their LineBorder color.
				Color color = s_palette[s % s_palette.Length];
				if (series is BarSeries)
				{
					float band = plot.Width / Math.Max(1, category_count);
					float width = band * 0.7f / bar_series;
					float zero = py(Math.Max(y_min, Math.Min(y_max, 0)));
					using (Brush brush = new SolidBrush(color))
					{
						foreach (PlotPoint p in points)
						{
							float x = px(p.X) - band * 0.35f + bar_index * width;
							float y = py(p.Y);
							RectangleF bar = new RectangleF(x, Math.Min(y, zero), width, Math.Abs(zero - y));
							g.FillRectangle(brush, bar);
							g.DrawRectangle(Pens.Black, bar.X, bar.Y, bar.Width, bar.Height);
						}
					}
					bar_index++;
				}
				else if (series is LineSeries)
				{
					LineSeries line = (LineSeries)series;
					bool step = series.Appearance.LineMode == AppearanceLineMode.StepLine;
					using (Pen pen = new Pen(line.LineBorder.Color, Math.Max(1.5f, line.LineBorder.Width)))
					{
						for (int i = 1; i < points.Count; i++)
						{
							PointF a = new PointF(px(points[i - 1].X), py(points[i - 1].Y));
							PointF b = new PointF(px(points[i].X), py(points[i].Y));
							if (step)
							{
								g.DrawLine(pen, a.X, a.Y, b.X, a.Y);
								g.DrawLine(pen, b.X, a.Y, b.X, b.Y);
							}
							else
							{
								g.DrawLine(pen, a, b);
							}
						}
					}
				}
				else
				{
					// Any series that is neither a bar nor a line series is drawn as 8-pixel dots
					// with its labels, whatever its kind.
					using (Brush brush = new SolidBrush(color))
					{
						foreach (PlotPoint p in points)
						{
							float x = px(p.X);
							float y = py(p.Y);
							g.FillEllipse(brush, x - 4, y - 4, 8, 8);
							if (p.Label != null)
							{
								g.DrawString(p.Label, x_font, Brushes.Black, x + 5, y - x_font.Height);
							}
						}
					}
				}
			}

			// Const lines across the plot at their values
			foreach (AxisConstLine line in y_axis.ConstLines)
			{
				if (line.Value >= y_min && line.Value <= y_max)
				{
					using (Pen pen = new Pen(line.FillEffect.DrawColor, Math.Max(1, line.LineProperties.Width)))
					{
						g.DrawLine(pen, plot.Left, py(line.Value), plot.Right, py(line.Value));
					}
				}
			}
			foreach (AxisConstLine line in x_axis.ConstLines)
			{
				if (line.Value >= x_min && line.Value <= x_max)
				{
					using (Pen pen = new Pen(line.FillEffect.DrawColor, Math.Max(1, line.LineProperties.Width)))
					{
						g.DrawLine(pen, px(line.Value), plot.Top, px(line.Value), plot.Bottom);
					}
				}
			}
		}
	}
}
