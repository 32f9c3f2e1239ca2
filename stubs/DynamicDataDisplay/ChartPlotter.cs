// Stand-in for DynamicDataDisplay (d3, not served): only what Mypage.updateGraphe calls. The
// ChartPlotter draws the lines it is given, scaled together to its size, with their names; no
// axes, zoom or legend.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]

namespace Microsoft.Research.DynamicDataDisplay
{
    public class LineGraph
    {
        internal LineGraph(List<Point> points, Pen pen, string description)
        {
            Points = points;
            Pen = pen;
            Description = description;
        }

        internal List<Point> Points { get; private set; }
        internal Pen Pen { get; private set; }
        internal string Description { get; private set; }
    }

    public class PlotterChildrenCollection : ObservableCollection<LineGraph>
    {
        public void RemoveAll(Type type)
        {
            foreach (LineGraph child in this.Where(type.IsInstanceOfType).ToList())
            {
                Remove(child);
            }
        }
    }

    public class ChartPlotter : FrameworkElement
    {
        public ChartPlotter()
        {
            Children = new PlotterChildrenCollection();
            Children.CollectionChanged += (sender, e) => InvalidateVisual();
        }

        public PlotterChildrenCollection Children { get; private set; }

        public LineGraph AddLineGraph(IPointDataSource source, Color color, double thickness, string description)
        {
            // The source's points are copied once here, so a later change to its items never
            // reaches the drawn line. In DynamicDataDisplay a line graph redraws when its data
            // source raises DataChanged, an event that this stub's IPointDataSource lacks.
            LineGraph graph = new LineGraph(source.GetPoints().ToList(), new Pen(new SolidColorBrush(color), thickness), description);
            Children.Add(graph);
            return graph;
        }

        protected override void OnRender(DrawingContext drawing)
        {
            Rect area = new Rect(RenderSize);
            drawing.DrawRectangle(Brushes.White, new Pen(Brushes.Gray, 1), area);
            List<Point> all = Children.SelectMany(g => g.Points).ToList();
            if (all.Count == 0)
            {
                return;
            }
            double minX = all.Min(p => p.X), maxX = all.Max(p => p.X);
            double minY = all.Min(p => p.Y), maxY = all.Max(p => p.Y);
            double scaleX = area.Width / Math.Max(maxX - minX, double.Epsilon);
            double scaleY = area.Height / Math.Max(maxY - minY, double.Epsilon);
            double labelTop = 2;
            foreach (LineGraph graph in Children)
            {
                StreamGeometry line = new StreamGeometry();
                using (StreamGeometryContext context = line.Open())
                {
                    for (int i = 0; i < graph.Points.Count; i++)
                    {
                        Point at = new Point((graph.Points[i].X - minX) * scaleX, area.Height - (graph.Points[i].Y - minY) * scaleY);
                        if (i == 0)
                        {
                            context.BeginFigure(at, false, false);
                        }
                        else
                        {
                            context.LineTo(at, true, false);
                        }
                    }
                }
                drawing.DrawGeometry(null, graph.Pen, line);
                FormattedText name = new FormattedText(graph.Description ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), 11, graph.Pen.Brush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                drawing.DrawText(name, new Point(4, labelTop));
                labelTop += name.Height;
            }
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public interface IPointDataSource
    {
        IEnumerable<Point> GetPoints();
    }

    /// <summary>Points made from a sequence of items by the mapping that SetXYMapping gives.</summary>
    public class EnumerableDataSource<T> : IPointDataSource
    {
        readonly IEnumerable<T> items;
        Func<T, Point> mapping;

        public EnumerableDataSource(IEnumerable<T> items)
        {
            this.items = items;
        }

        public void SetXYMapping(Func<T, Point> mapping)
        {
            this.mapping = mapping;
        }

        public IEnumerable<Point> GetPoints()
        {
            return items.Select(mapping);
        }
    }
}
