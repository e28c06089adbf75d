// Stand-in for OxyPlot.Wpf's PlotView, which no registry serves: a plain control that draws the
// title and the line series of its Model, each scaled to the control, and redraws every second.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using OxyPlot.Series;

namespace OxyPlot.Wpf
{
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            "Model", typeof(PlotModel), typeof(PlotView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        private readonly DispatcherTimer redraw = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public PlotView()
        {
            redraw.Tick += (sender, e) => InvalidateVisual();
            redraw.Start();
        }

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Brushes.White, new Pen(Brushes.Gray, 1), new Rect(RenderSize));
            if (Model == null)
            {
                return;
            }
            dc.DrawText(new FormattedText(Model.Title ?? "", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 14, Brushes.Black, 1.0), new Point(8, 4));
            // Unlike OxyPlot's PlotView, which draws every series type against shared axes, only
            // visible LineSeries with two or more points appear here, each scaled to its own
            // range.
            foreach (LineSeries series in Model.Series.OfType<LineSeries>().Where(s => s.IsVisible && s.Points.Count > 1))
            {
                double minX = series.Points.Min(p => p.X), maxX = series.Points.Max(p => p.X);
                double minY = series.Points.Min(p => p.Y), maxY = series.Points.Max(p => p.Y);
                Func<DataPoint, Point> place = p => new Point(
                    8 + (ActualWidth - 16) * (maxX > minX ? (p.X - minX) / (maxX - minX) : 0),
                    ActualHeight - 8 - (ActualHeight - 32) * (maxY > minY ? (p.Y - minY) / (maxY - minY) : 0.5));
                OxyColor c = series.Color;
                Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B)), series.StrokeThickness);
                for (int i = 1; i < series.Points.Count; i++)
                {
                    dc.DrawLine(pen, place(series.Points[i - 1]), place(series.Points[i]));
                }
            }
        }
    }
}
