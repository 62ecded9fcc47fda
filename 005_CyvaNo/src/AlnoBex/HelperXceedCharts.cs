/*
 * Singleton helper that configures Xceed chart controls for two chart types: a step-line utility
 * chart and a quiet/turbulent outlier chart with a hand-built legend. It also adds or removes a
 * semi-transparent overlay message at label index 1, and copies charts to the clipboard with a
 * temporary solid white background. The single instance comes from Instance() and is registered
 * with the document-observer base at low priority. The static fields m_instance and
 * m_chart_control are shared by every caller.
 */
using System;
using Xceed.Chart;
using Xceed.Chart.Core;
using System.Windows.Forms;
using System.Drawing;
using AlnoBex;
using Xceed.Chart.Standard;
using CyvaNo;


namespace AlnoBex
{
    public partial class HelperXceedCharts:DocumentObserver
    {
        /// <summary>
        /// Holds the one object Instance hands out; it is set on the first call and reused from
        /// then on.
        /// </summary>
        private static HelperXceedCharts m_instance;
        /// <summary>
        /// Chart exported by the static CopyChartToClipboard; while this is null that method does
        /// nothing.
        /// </summary>
        private static ChartControl m_chart_control;
       
        /// <summary>
        /// Private, so objects are created only through Instance; it passes LOW to the observer
        /// base.
        /// </summary>
        private HelperXceedCharts():base(OBSERVER_PRIORITY.LOW)
        {
        }

        /// <summary>
        /// Creates the helper on the first call, and later calls return that same object.
        /// </summary>
        public  static HelperXceedCharts Instance()
        {
            if(m_instance==null)
            {
                m_instance = new HelperXceedCharts();
            }

            return m_instance;
        }


        /// <summary>
        /// A null control is ignored, so nothing is changed or copied.
        /// </summary>
        public void DoOnXceedCopy(ChartControl chart_control)
        {
            if(chart_control!=null)
            {
                //The white background chart was still transparent around the edges even in the pasted object, so
                //when the user copies the chart to the clipboard, the chart background temporarily is set to a 
                //solid white background prior to performing the copy and afterwards, the background is reapplied to the chart control
                Xceed.Chart.Standard.Background PreviousBackground = (chart_control.Background as Xceed.Chart.Standard.Background).Clone() as Xceed.Chart.Standard.Background;
                // The clone above is taken before these three changes, so it still carries the
                // original fill colour, fill type and frame.
                Color c =Color.White;
                chart_control.Background.FillEffect.Color = c;
                chart_control.Background.FillEffect.Type = FillEffectType.Solid;
                chart_control.Background.FrameType = FrameType.None;
                // The copy runs while the background is solid white with no frame, so the
                // clipboard image has no transparent edges.
                CopyChartToClipboardThreadSafe(chart_control);
                // Restores the background by assigning the saved clone as a whole object, not by
                // resetting the three changed properties.
                chart_control.Background = PreviousBackground;

            }

        }

        /// <summary>
        /// Expects Charts[0] to hold a LineSeries at Series[0]; otherwise the as-cast yields null
        /// and the next line throws NullReferenceException.
        /// </summary>
        public void InitializeUtilityLineChart(ChartControl chart_control)
        {

            chart_control.Dock = DockStyle.Fill; ;
                        
            Chart c = chart_control.Charts[0];
            
            LineSeries ls = c.Series[0] as LineSeries;

            // Without this flag the x values given to AddXY would not place the points.
            ls.UseXValues = true;

            double xvalue =-10;

            // Both value lists are cleared, so the y values and x values stay paired one to one
            // when refilled.
            ls.Values.Clear();

            ls.XValues.Clear();

            int index = 0;

            // Runs 21 times, pairing x from -10 to 10 with y from 0 to 20; for example, the first
            // point is (-10, 0) and the last is (10, 20).
            do
            {
             ls.AddXY(xvalue,Convert.ToDouble(index));
             xvalue = xvalue + 1;
             index = index + 1;
            
            
            }
            while(index<21);

            chart_control.Legends[0].Mode = LegendMode.SeriesLegend;            
            
            ls.DataLabels.Format = "";

            
            
            ls.LineFillEffect.Color = Color.MediumBlue;
            ls.LineBorder.Color = Color.MediumBlue;
            ls.LineBorder.Width = 1;
            ls.LineStyle = LineSeriesStyle.Line;            
            ls.Appearance.LineMode = AppearanceLineMode.StepLine;


            //The white background chart was still transparent around the edges even in the pasted object,
            //so the default margins are suppressed and a specific area is set for the chart such that its white background pastes in over the light
            //grey clipboard background.
            c.MarginMode = Xceed.Chart.GraphicsCore.MarginMode.AbsoluteRectangle;

            // RectangleF is a struct, so the margins are copied, edited and assigned back; editing
            // the copy alone would not change the chart.
            RectangleF margins = c.Margins;
            margins.X = 5;
            margins.Y = 15;
            margins.Width = 95;
            margins.Height = 55;
            c.Margins = margins;

            c.Width = 90;

            


            Xceed.Chart.Core.AxisCollection axis = c.Axes;

            // Axis 2 is used as the horizontal "Outcomes" axis and axis 0 as the vertical
            // "Utility" axis; the same indices are written back further down.
            Axis x = axis.GetAxis(2);

            Axis y = axis.GetAxis(0);

            x.Title = "Outcomes";

            ChartText ct= x.Text;

            Font sourceFont = ct.Font;
            Font resultFont;
            // This Font constructor keeps only the family and size 7.25, so any bold or italic
            // style of the source font is dropped.
            resultFont = new Font(sourceFont.FontFamily, 7.25f);

            ct.Font = resultFont;

            sourceFont = x.TitleText.Font;
            resultFont = new Font(sourceFont.FontFamily, 7.25f);

            x.TitleText.Font = resultFont;
           
            

            // The "0.00" pattern applies only because Format is set to Custom next; a tick at -10
            // shows as "-10.00".
            x.ValueFormatting.CustomFormat = "0.00";
            x.ValueFormatting.Format = ValueFormat.Custom;

            x.InnerTickLength = 0.5f;
            x.OuterTickLength = 0.5f;

            x.ScaleMode = AxisScaleMode.NumericScale;
            x.NumericScale.UseOrigin = false;

            x.SetPredefinedTextLayout(PredefinedTextLayout.Rotate270);
            
            y.Title = "Utility";

            ct = y.Text;

            sourceFont = ct.Font;
            
            resultFont = new Font(sourceFont.FontFamily, 7.25f);

            ct.Font =  resultFont ;

            sourceFont = y.TitleText.Font;
            resultFont = new Font(sourceFont.FontFamily, 7.25f);

            y.TitleText.Font = resultFont;
            
            y.ValueFormatting.CustomFormat = "0.00";
            y.ValueFormatting.Format = ValueFormat.Custom;
            
            y.InnerTickLength = 0.5f;
            y.OuterTickLength = 0.5f;

            // PointF is a struct too, so both offsets follow the same copy, edit and assign-back
            // steps as the margins.
            PointF textOffset = y.Text.Offset;
            textOffset.X = -3;
            y.Text.Offset = textOffset;

            PointF titleOffset = y.TitleText.Offset;
            titleOffset.X = -35;
            y.TitleText.Offset = titleOffset;

            

            y.ScaleMode = AxisScaleMode.NumericScale;
            y.NumericScale.UseOrigin = true;

            y.MajorGridLine.Pattern = LinePattern.DashDot;

            // Stores the configured axes and series back at the indices they were read from.
            c.Axes[0] = y;
            c.Axes[2] = x;

            c.Series[0] = ls;

            // Repaints so every change above becomes visible at once.
            chart_control.Refresh();

        }



        /// <summary>
        /// Runs the 3D setup, then the 2D setup. Both always run, because their results are stored
        /// before the &amp;&amp; combines them. It returns true only if both succeed.
        /// </summary>
        public bool InitializeOutlierChart(ChartControl chart_control)
        {

            bool b3d=InitializeOutlierChart3D(chart_control);
            
            
            bool b2d=InitializeOutlierChart2D(chart_control);

            return (b3d&&b2d);

        }

        


        /// <summary>
        /// Configures whichever chart is active. Any exception is caught and reported as false, and
        /// settings applied before the failing step stay in place.
        /// </summary>
        public bool InitializeOutlierChartRuntime(ChartControl chart_control)
        {
            
            bool ret_val=true;
            
            
            try
            {
            
            // Only active chart 0 gets the fixed rectangle, depth and size below; other charts
            // keep their own layout.
            Xceed.Chart.Core.Chart c = chart_control.Charts[chart_control.Charts.ActiveChart];


                //The white background chart was still transparent around the edges even in the pasted object,
                //so the default margins are suppressed and a specific area is set for the chart such that its white background pastes in over the light
                //grey clipboard background.
                if(chart_control.Charts.ActiveChart==0)
                {
                   
                    c.MarginMode = Xceed.Chart.GraphicsCore.MarginMode.AbsoluteRectangle;
                    c.Depth = 70;
                    c.Height = 50;
                    c.Width = 95;
                                       
                    // Same struct copy and assign-back as in the utility chart.
                    RectangleF margins = c.Margins;
                    margins.X = 15;
                    margins.Y = 20;
                    margins.Width = 90;
                    margins.Height = 90;
                    c.Margins = margins;


                }
          

            Legend legend = chart_control.Legends[0];


            
            legend.SetPredefinedLegendStyle(PredefinedLegendStyle.TopFrame);

            // The legend is in custom mode, so its entries are built by hand below; the items are
            // cleared first, so repeated calls do not add duplicate entries.
            legend.Mode = LegendMode.CustomLegend;

            legend.Data.Items.Clear();

            LegendDataItem L1 = new LegendDataItem();

            L1.Text = "Quiet Periods";

            L1.MarkShape = LegendMarkShape.Rectangle;

            Color c1 = Color.Black;
            Color c1a =c1;

            L1.LineProps.Color = c1a;

            Color c2 = Color.SteelBlue;
            Color c2a = c2;

            L1.MarkFillEffect.Color = c2a;


            LegendDataItem L2 = new LegendDataItem();

            L2.Text = "Turbulent Periods";

            L2.MarkShape = LegendMarkShape.Rectangle;

            Color c3 = Color.Black;
            Color c3a = c3;

            L2.LineProps.Color = c3a;

            Color c4 = Color.Red;
            Color c4a = c4;

            L2.MarkFillEffect.Color = c4a;

            LegendDataItem L3 = new LegendDataItem();
            
            L3.Text = "Turbulance Threshold";

            L3.MarkShape = LegendMarkShape.Rectangle;
            
            Color c5 = Color.Black;
            Color c5a = c5;

            L3.LineProps.Color = c5a;

            Color c6 = Color.SeaGreen;
            Color c6a = c6;

            L3.MarkFillEffect.Color = c6a;
            // The threshold mark is drawn at 50 percent transparency, unlike the two solid period
            // marks.
            L3.MarkFillEffect.SetTransparencyPercent(50);


            legend.Data.Items.Add(L1);
            legend.Data.Items.Add(L2);
            legend.Data.Items.Add(L3);

            legend.Backplane.Shadow.Type = ShadowType.Flat;

            ((ChartControl)chart_control).Labels.Clear();

            ((ChartControl)chart_control).Labels.AddHeader("Quiet-Turbulent Regime Periods");
            
            ((ChartControl)chart_control).Labels[0].TextProps.Backplane.Visible = false;

            ((Chart)c).Series.Clear();
            
            // Axis 0 carries the distance title. Axes 2 and 4 get empty titles, cleared custom
            // labels and no automatic labels.
            AxisCollection ax=((Chart)c).Axes;

            Axis D1 = ax.GetAxis(0);
            
            Axis D2 = ax.GetAxis(2);

            Axis D3 = ax.GetAxis(4);

            AxisLabelCollection d2lbl = D2.CustomLabels;
            AxisLabelCollection d3lbl = D3.CustomLabels;

            d2lbl.Clear();
            d3lbl.Clear();


            D1.Title = "Vector Distance from Multivariate Average";
            

            D2.Title = "";

            D3.Title = "";

            Color fe = Color.White;

            FillEffect fe1 = new FillEffect(fe);

            fe1.SetTransparencyPercent(50);

            LineProperties lp1 = new LineProperties();
            
            Color fe2 = Color.Black;

            Color fe2a = fe2;

            lp1.Color = fe2a;

            lp1.Factor = 0;

            lp1.Width = 0;

            D2.DimensionScale.AutoLabels = false;

            D3.DimensionScale.AutoLabels = false;

            D2.InnerTickLength = 0;

            D1.InnerTickLength = 0;

            D3.InnerTickLength = 0;

            D2.OuterTickLength = .5f;

            D1.OuterTickLength = .5f;

            D3.OuterTickLength = .5f;
                        
            // Major grid lines show on the floor for axes 2 and 4, and on the left and right walls
            // for axis 0.
            D3.SetMajorShowAtWall(ChartWallType.Floor, true);

            D2.SetMajorShowAtWall(ChartWallType.Floor, true);

            D1.SetMajorShowAtWall(ChartWallType.Left,true);
            
            D1.SetMajorShowAtWall(ChartWallType.Right, true);
            
            (((Chart)c).Walls[0] as ChartWall).Width=2;

            (((Chart)c).Walls[1] as ChartWall).Width = 2;

            (((Chart)c).Walls[4] as ChartWall).Width = 2;
            
                       
            
            // The constant line list is cleared before this one is added, so index 0 below always
            // refers to this line.
            Xceed.Chart.Core.AxisConstLine acl = new AxisConstLine();


            acl.Style = ConstLineStyle.Line;

            D1.ConstLines.Clear();

            D1.ConstLines.Add(acl);

            Color c7 = Color.White;

            Color c7a = c7;

            D1.ConstLines[0].FillEffect.Color = c7a;

            D1.ConstLines[0].LineProperties.Width = 0;

            // Places the white constant line at zero on the distance axis.
            D1.ConstLines[0].Value = 0;

            
            
            
        }
        catch (System.Exception )
        {
             
            // Any failure in the steps above makes the method return false instead of throwing.
            ret_val=false;

        }



            return ret_val;

        }




        /// <summary>
        /// Treats label 0 as the header and label 1 as the overlay. Show adds a label only while
        /// there are fewer than two, so repeated shows add no duplicates. For example, [header]
        /// becomes [header, overlay], and showing again leaves it unchanged. Hide removes index 1
        /// only when more than one label exists. With no header, show puts the overlay at index 0,
        /// and hide then leaves it in place.
        /// </summary>
        public void ShowResimulateFeedbackOnCashFlowCharts(ChartControl chart_control, bool show)
        {
            
            int n = chart_control.Labels.Count;
            
            if(show==true)
            {
                if(n<2)
                {
                Xceed.Chart.Standard.ChartLabel chartlabelResimulate = new Xceed.Chart.Standard.ChartLabel();

                chartlabelResimulate.Text = "Rerun simulation to model this scenario";

                Color white = Color.White;
                chartlabelResimulate.TextProps.FillEffect.Color = white;

                // Each call creates its own bold 14-point Arial font for the label.
                Font font = new Font("Arial",14,FontStyle.Bold);

                chartlabelResimulate.TextProps.Font = font;

                chartlabelResimulate.TextProps.Backplane.Style = Xceed.Chart.GraphicsCore.BackplaneStyle.SolidBox;
                
                Color c = Color.Black;
                Color a = c;

                chartlabelResimulate.TextProps.Backplane.FillEffect.Color = a;

                // White text sits on a black box at 50 percent transparency, so the chart stays
                // partly visible behind the message.
                chartlabelResimulate.TextProps.Backplane.FillEffect.SetTransparencyPercent(50);

                chart_control.Labels.Add(chartlabelResimulate);
                }

            }
            else
            {
                if (n>1)
                {
                    chart_control.Labels.RemoveAt(1);
                }

            }

            // Refreshes in both branches, even when no label was added or removed.
            chart_control.Refresh();
            
            
            
        }




        /// <summary>
        /// Uses the same label-slot rules as the resimulate overlay. The two messages share index
        /// 1, so while either one is shown, a show call for the other adds nothing because the
        /// count is already two.
        /// </summary>
        public void ShowNoQuietTurbulentChartOnDailyData(ChartControl chart_control, bool show)
        {
            
            int n = chart_control.Labels.Count;
            
            if(show==true)
            {
                if(n<2)
                {
                    Xceed.Chart.Standard.ChartLabel chartlabelResimulate = new Xceed.Chart.Standard.ChartLabel();

                    chartlabelResimulate.Text = "This chart is currently not available for daily data cases";

                    Color white = Color.White;
                    chartlabelResimulate.TextProps.FillEffect.Color = white;

                    Font font = new Font("Arial",14,FontStyle.Bold);

                    chartlabelResimulate.TextProps.Font = font;

	                chartlabelResimulate.TextProps.Backplane.Style = Xceed.Chart.GraphicsCore.BackplaneStyle.SolidBox;
                    
                    Color c = Color.Black;
                    Color a = c;

	                chartlabelResimulate.TextProps.Backplane.FillEffect.Color = a;

	                chartlabelResimulate.TextProps.Backplane.FillEffect.SetTransparencyPercent(50);

                    chart_control.Labels.Add(chartlabelResimulate);
                }

            }
            else
            {
                if (n>1)
                {
                    chart_control.Labels.RemoveAt(1);
                }

            }

            chart_control.Refresh();
            
            
            
        }







        /// <summary>
        /// Static, so it works on m_chart_control rather than on a parameter, and exports in 32-bit
        /// premultiplied ARGB.
        /// </summary>
        public static void CopyChartToClipboard()
        {
            if(m_chart_control!=null) 
            {
                m_chart_control.ImageExport.CopyToClipboard(System.Drawing.Imaging.PixelFormat.Format32bppPArgb, false);
            }
        }


        /// <summary>
        /// Each observer override below has an empty body, so document notifications change no
        /// chart; charts change only through the methods above.
        /// </summary>
        public override void OnNewDocOpen()

        {
            



        }

        public override void OnDocClose()
        {
            
        }



		public override void OnDisplayOrderChange()
		{
						
			
		}


		public override void OnInstrumentsChange()
		{
						
			

		}

		public override void OnAssetTypeIndicatorChange()
		{
			
			

		}


		public override void OnSelectedHistoricalReturnsChange()
		{
			



		}


		public override void OnCompleteHistoricalReturnsChange()
		{
			


		}


		public override void OnTimeSeriesDateListChange()
		{
			



		}


		public override void OnExpectedReturnsChange()
		{
			


		}





		public override void OnExpectedRisksChange()
		{
			


		}


		public override void OnCorrelationChange()
		{
		
			

		}


		public override void OnCurrentWeightsChange()
		{
			

			

		}


		public override void OnBenchmark1WeightsChange()
		{
			
		

		}



		public override void OnBenchmark2WeightsChange()
		{

			
			
		}

		public override void OnTransactionCostsChange()
		{

			
		}

		
		public override void OnMaxWeightsChange()
		{
					
				
		}
		
		
		public override void OnMinWeightsChange()
		{

			



		}
        


    }
}
