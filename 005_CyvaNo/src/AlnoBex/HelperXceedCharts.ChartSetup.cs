using System.Threading;
using Xceed.Chart;
using Xceed.Chart.Core;

namespace AlnoBex
{
    public partial class HelperXceedCharts
    {
        /// <summary>
        /// Leaves chart 0 with one empty bar series as Series[0] and no category labels; the
        /// callers then add one bar and one label per instrument.
        /// </summary>
        public void InitializeBasicBarChart(ChartControl chart_control)
        {
            Chart c = chart_control.Charts.GetAt(0);

            if (c.Series.Count == 0 || !(c.Series[0] is BarSeries))
            {
                c.Series.Clear();
                c.Series.Add(new BarSeries());
            }

            c.Series[0].Values.Clear();
            c.Series[0].Labels.Clear();
            c.Axes.GetAxis(StandardAxis.PrimaryX).Labels.Clear();

            Axis y = c.Axes.GetAxis(StandardAxis.PrimaryY);
            y.ValueFormatting.CustomFormat = "0.00";
            y.ValueFormatting.Format = ValueFormat.Custom;
            y.NumericScale.UseOrigin = true;

            chart_control.Refresh();
        }

        /// <summary>
        /// The clipboard needs a single-threaded apartment, so the copy runs on its own STA
        /// thread; the call returns once the copy is done.
        /// </summary>
        public void CopyChartToClipboardThreadSafe(ChartControl chart_control)
        {
            m_chart_control = chart_control;
            Thread copy_thread = new Thread(new ThreadStart(CopyChartToClipboard));
            copy_thread.SetApartmentState(ApartmentState.STA);
            copy_thread.Start();
            copy_thread.Join();
        }

        /// <summary>
        /// Chart 0 of the outlier chart control is the 3D view.
        /// </summary>
        public bool InitializeOutlierChart3D(ChartControl chart_control)
        {
            chart_control.Charts.ActiveChart = 0;
            return InitializeOutlierChartRuntime(chart_control);
        }

        /// <summary>
        /// Chart 1 of the outlier chart control is the 2D view.
        /// </summary>
        public bool InitializeOutlierChart2D(ChartControl chart_control)
        {
            chart_control.Charts.ActiveChart = 1;
            return InitializeOutlierChartRuntime(chart_control);
        }
    }
}
