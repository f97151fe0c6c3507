/*
 * Builds an OxyPlot chart of benchmark monitoring data and publishes it through the bindable Model
 * property. createChart makes a fresh PlotModel with a time axis on the bottom and five candidate
 * Y axes, one per unit kind. It then turns each data builder into a line series. Each series is
 * attached to the Y axis that matches its unit, and that axis is added to the model and widened to
 * fit the series. Afterwards sortAxis arranges the Y axes that are in use into one or two vertical
 * bands on the left and right. AddAnnotations then marks the start events with vertical dashed
 * lines. The axis fields and the zoom flag are shared state that createChart resets on each call
 * before the helper methods read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using Gui.Code.Monitoring;

using Minotec.BenchmarkUtility.Monitoring;
using Gui.Code;

using System.Windows.Controls; 
using System.Windows; 

namespace UICore.Code.Monitoring
{
    /// <summary>
    /// Class to create benchmark chart through oxyplot
    /// </summary>
    public class MainPlotModel : Observable
    {
        /// <summary>
        /// The model currently exposed to bindings. It is replaced as a whole on each createChart
        /// call, never edited in place.
        /// </summary>
        PlotModel model;
        TimeSpanAxis timeAxis;
        LinearAxis fpsAxis;
        LinearAxis temperatureAxis;
        LinearAxis powerAxis;
        LinearAxis loadAxis;
        LinearAxis frequencyAxis;

        /// <summary>
        /// Read by addYAxis when it builds each Y axis, so createChart must set it before calling
        /// addYAxis.
        /// </summary>
        bool zooming = true;

        public PlotModel Model
        {
            get { return model; }
            set
            {
                if (model != value)
                {
                    model = value;
                    // Raises PropertyChanged only when a different model instance is assigned, so
                    // a bound plot view redraws once per new chart.
                    RaisePropertyChanged(() => Model);
                }
            }
        }

        public MainPlotModel()
        {
        }

        /// <summary>
        /// Builds the whole chart in a local model and assigns it to Model only at the end.
        /// Bindings therefore never see a half-built chart.
        /// </summary>
        public void createChart(string title, List<UiDataBuilder> data, UiEventsBuilder events, bool zoom = true)
        {
            PlotModel m = new PlotModel { Title = title };

            m.Legends.Add(new Legend {
            LegendBackground = OxyColor.FromArgb(200, 255, 255, 255),
            LegendBorder = OxyColor.FromUInt32(0xFFCCCCCC),
            LegendOrientation = LegendOrientation.Horizontal,
            LegendPlacement = LegendPlacement.Outside,
            LegendPosition = LegendPosition.TopLeft });

            // The legend is configured but left hidden.
            m.IsLegendVisible = false;

            // Stored before any axis is created, so the time axis and every Y axis get the same
            // zoom setting.
            zooming = zoom;

            m.Background = OxyColors.Transparent;
            m.PlotAreaBorderColor = OxyColor.FromUInt32(0xFFCCCCCC);
            m.TextColor = OxyColor.FromUInt32(0xFF333333);
            m.PlotAreaBackground = OxyColor.FromUInt32(0xFFEEEEEE);
            m.PlotAreaBorderThickness = new OxyThickness(1);

            timeAxis = new TimeSpanAxis { 
                 Position = AxisPosition.Bottom,
                 IsZoomEnabled = zooming,
                 MaximumPadding = 0,
                 MinimumPadding = 0,
                 AbsoluteMinimum = 0,
                 AbsoluteMaximum = 600,
                 TickStyle = TickStyle.Crossing,
                 TicklineColor = OxyColor.FromUInt32(0xFF999999),
                 Title = Utils.GetLocalizedString("timeLabel", "tab.results.offlineBox.chart."),
                 Unit = "s",
                 StringFormat = "m:ss"
            };

            m.Axes.Add(timeAxis);
            timeAxis.Minimum = 0;
            
            addYAxis("fps");
            addYAxis("temperature");
            addYAxis("frequency");
            addYAxis("power");
            addYAxis("load");
            
            // Starts at 10 seconds and grows to the latest sample time across all series. For
            // example, samples up to 245 s give a time axis whose absolute maximum is 245.
            double maxTimeValue = 10.0;
            
            foreach (var builder in data)
            {
                LineSeries series = new LineSeries { Title = Utils.GetLocalizedString(builder.VariableType.Name, "tab.results.offlineBox.chart."), MarkerType = MarkerType.None };
                
                series.MarkerSize = 2;
                series.MarkerStrokeThickness = 1;
                series.LineStyle = LineStyle.Solid;
                series.Color = OxyColor.FromUInt32(Utils.ColorFromVariableType(builder.UiDataType.VariableType));
                double max = 0;
                // Per-series range seeds. Any real sample above 0 replaces max, and any real
                // sample below 10000 replaces min.
                double min = 10000;

                builder.Build(delegate(UiDataBuilder builder_, int sampleIndex, double timeSeconds, double? sampleValue)
                {
                    if (timeSeconds > maxTimeValue)
                        maxTimeValue = timeSeconds;
                    // A sample with no value adds a NaN point. OxyPlot's LineSeries breaks the
                    // line at such a point, and the point does not count toward min or max.
                    if (!sampleValue.HasValue)
                    {
                        series.Points.Add(new DataPoint(Double.NaN, Double.NaN));
                        return true;
                    }
                    series.Points.Add(new DataPoint(timeSeconds, sampleValue.Value));

                    if (sampleValue.Value > max)
                        max = sampleValue.Value;
                    if (sampleValue.Value < min)
                        min = sampleValue.Value;

                    return true;
                });

                // Each unit pads the series range before widening its axis: ±20 for fps, °C, W and
                // %, and ±100 for MHz. For example, fps samples from 30 to 60 widen the fps axis
                // to 10..80. A series whose unit matches none of these is added with no YAxisKey
                // and no axis changes.
                if (builder.UnitType == UnitType.FramesPerSecond)
                {
                    max = max + 20;
                    min = min - 20;
                    
                    showAxis(m, fpsAxis);

                    series.YAxisKey = "fps";
                    fpsAxis = this.setAxisMinMax(fpsAxis, max, min);
                    fpsAxis.TitleColor = series.Color;

                }
                else if (builder.UnitType == UnitType.Celsius)
                {
                    max = max + 20;
                    min = min - 20;
                    
                    showAxis(m, temperatureAxis);

                    series.YAxisKey = "temperature";
                    temperatureAxis = this.setAxisMinMax(temperatureAxis, max, min);
                    // The temperature axis title always takes the colour of the GPU temperature
                    // variable, whichever temperature series set it.
                    temperatureAxis.TitleColor = OxyColor.FromUInt32(Utils.ColorFromVariableType(VariableType.GpuTemperature));
                }
                else if (builder.UnitType == UnitType.Mhz)
                {
                    max = max + 100;
                    min = min - 100;

                    showAxis(m, frequencyAxis);

                    series.YAxisKey = "frequency";
                    frequencyAxis = this.setAxisMinMax(frequencyAxis, max, min);
                    frequencyAxis.TitleColor = series.Color;

                }
                else if (builder.UnitType == UnitType.Watts)
                {
                    max = max + 20;
                    min = min - 20;

                    showAxis(m, powerAxis);

                    series.YAxisKey = "power";
                    powerAxis = this.setAxisMinMax(powerAxis, max, min);
                    powerAxis.TitleColor = series.Color;

                }
                else if (builder.UnitType == UnitType.Percentage)
                {
                    max = max + 20;
                    min = min - 20;

                    showAxis(m, loadAxis);

                    series.YAxisKey = "load";
                    loadAxis = this.setAxisMinMax(loadAxis, max, min);
                    loadAxis.TitleColor = series.Color;
 
                }


                m.Series.Add(series);
            }
            // Replaces the initial limit of 600 seconds, so the time axis cannot be panned or
            // zoomed past the last sample.
            timeAxis.AbsoluteMaximum = maxTimeValue;

            // Must run after every series has added its axis, because the layout depends on how
            // many axes the model holds.
            sortAxis(m);
            AddAnnotations(m, events);

            Model = m;
        }

        /// <summary>
        /// Only widens the range. Axes are created with Maximum 0 and Minimum 10000, so the first
        /// series always replaces both values. Later series on the same axis can only push the
        /// bounds outward. The same axis object is returned.
        /// </summary>
        private LinearAxis setAxisMinMax(LinearAxis axis, double max, double min)
        {
            Console.WriteLine("Chart, min, max: " + axis.Key + ", " + max + ", " + min );

            if (axis.Maximum < max)
            {
                axis.Maximum = max;
            }
            if (axis.Minimum > min)
            {
                axis.Minimum = min;
            }

            Console.WriteLine("Chart, min, max: " + axis.Key + ", " + axis.Maximum + ", " + axis.Minimum);

            return axis;
        }

        private void showAxis(PlotModel m, LinearAxis axis)
        {
            // Compares by reference against the axis fields, so each axis is added to the model at
            // most once. The order in which units first appear in the data decides the order of
            // the axes in the model.
            if (axis == fpsAxis)
            {
                if (!m.Axes.Contains(fpsAxis))
                {
                    m.Axes.Add(fpsAxis);
                }
            }
            if (axis == temperatureAxis)
            {
                if (!m.Axes.Contains(temperatureAxis))
                {
                    m.Axes.Add(temperatureAxis);
                }
            }
            if (axis == frequencyAxis)
            {
                if (!m.Axes.Contains(frequencyAxis))
                {
                    m.Axes.Add(frequencyAxis);
                }
            }
            if (axis == powerAxis)
            {
                if (!m.Axes.Contains(powerAxis))
                {
                    m.Axes.Add(powerAxis);
                }
            }
            if (axis == loadAxis)
            {
                if (!m.Axes.Contains(loadAxis))
                {
                    m.Axes.Add(loadAxis);
                }
            }
        }

        private void sortAxis(PlotModel m)
        {
            int counter = 0;
            foreach (Axis a in m.Axes)
            {
                if (a != timeAxis)
                {
                    // The count includes the time axis, so this branch covers at most two Y axes.
                    // The first goes on the left and the second on the right, each spanning nearly
                    // the full height.
                    if (m.Axes.Count <= 3)
                    {
                        switch (counter)
                        {
                            case 0:
                                a.Position = AxisPosition.Left;
                                
                                a.StartPosition = 0;
                                a.EndPosition = 0.99;
                                break;
                            case 1:
                                a.Position = AxisPosition.Right;
                                a.StartPosition = 0;
                                a.EndPosition = 0.99;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // With three or more Y axes, the first two share the lower band (0–0.48)
                        // on the left and right, and the next two share the upper band
                        // (0.52–0.99). A fifth Y axis keeps whatever position it already had.
                        switch (counter)
                        {
                            case 0:
                                a.Position = AxisPosition.Left;
                                
                                a.StartPosition = 0;
                                a.EndPosition = 0.48;
                                break;
                            case 1:
                                a.Position = AxisPosition.Right;
                                a.StartPosition = 0;
                                a.EndPosition = 0.48;
                                break;
                            case 2:
                                a.Position = AxisPosition.Left;
                                a.StartPosition = 0.52;
                                a.EndPosition = 0.99;
                                break;
                            case 3:
                                a.Position = AxisPosition.Right;
                                a.StartPosition = 0.52;
                                a.EndPosition = 0.99;
                                break;
                            default:
                                break;
                        }
                    }
                    
                        // Counts only Y axes, so the time axis never takes one of the layout
                        // slots.
                        counter++;
                    
                }
            }
        }

        private void addYAxis(string style)
        {
            // The inverted range (Maximum 0, Minimum 10000) serves as the "no data yet" state that
            // setAxisMinMax relies on. The style string becomes both the axis key that series
            // refer to and the lookup key for the localized title.
            LinearAxis fps = new LinearAxis { Maximum = 0, Minimum = 10000, Title = Utils.GetLocalizedString(style, "tab.results.offlineBox.chart.") };
            fps.IsZoomEnabled = zooming;
            fps.Key = style;
            fps.MajorGridlineStyle = LineStyle.Solid;
            fps.MajorGridlineColor = OxyColor.FromArgb(255, 255, 255, 255);
            
            fps.MaximumPadding = 0;
            fps.MinimumPadding = 0;
            fps.TicklineColor = OxyColor.FromUInt32(0xFF999999);
            fps.TickStyle = TickStyle.Crossing;

            if (style == "fps")
            {
                this.fpsAxis = fps;
            }
            else if (style == "power")
            {
                fps.Unit = "W";
                this.powerAxis = fps;
            }
            else if (style == "temperature")
            {
                fps.Unit = "°C";
                
                this.temperatureAxis = fps;
                
            }
            else if (style == "frequency")
            {
                fps.Unit = "MHz";
                
                this.frequencyAxis = fps;
            }
            else if (style == "load")
            {
                fps.Unit = "%";
                
                this.loadAxis = fps;
            }
        }

        private void AddAnnotations(PlotModel m, UiEventsBuilder events)
        {
            // Each monitoring event makes a dashed vertical line at the event's time. Start events
            // are labelled with the workload or workload-set name.
            events.GetEvents(delegate(UiEventsBuilder builder, int sampleIndex, double timeSeconds, Event monitoringEvent)
                {
                    LineAnnotation annotation = new LineAnnotation
                        {
                            Type = LineAnnotationType.Vertical,
                            Color = OxyColor.FromUInt32(0xFF333333),
                            X = timeSeconds,
                            LineStyle = LineStyle.Dash,
                            TextVerticalAlignment = OxyPlot.VerticalAlignment.Top,
                            TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left,
                            TextLinePosition = 0,
                            Layer = AnnotationLayer.AboveSeries                           
                        };
                    switch (monitoringEvent.Type)
                    {
                        case Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.GameTestSetStarted:
                            annotation.Text = monitoringEvent.WorkloadSet.UiName;
                            break;
                        case Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.GameTestSetFinished:
                            annotation.Text = monitoringEvent.WorkloadSet.UiName + " end";
                            break;
                        case Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.GameTestStarted:
                            annotation.Text = monitoringEvent.Workload.UiName;
                            break;
                        case Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.GameTestFinished:
                            annotation.Text = monitoringEvent.Workload.UiName + " end";
                            break;
                        case Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.UIUpdateResource:
                        default:
                            break;
                    }
                    // Events of the two finished types get a label but are not added to the chart.
                    // Every other event type is added, and types without a case in the switch have
                    // no label.
                    if (monitoringEvent.Type != Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.GameTestSetFinished &&
                        monitoringEvent.Type != Minotec.BenchmarkUtility.BenchmarkRunEventArgs.Type.GameTestFinished)
                    {
                        m.Annotations.Add(annotation);
                    }
                    return true;
                });
            
        }
    }
}
