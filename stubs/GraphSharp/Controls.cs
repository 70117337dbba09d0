// Stand-in for the Graph# graph layout library (GraphSharp), which no package registry serves:
// its WPF controls, with only the members the program uses. GraphLayout shows a QuikGraph graph,
// each vertex in a VertexControl and each edge in an EdgeControl, and places the vertices with a
// layout algorithm of the served GraphShape package, named by LayoutAlgorithmType.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GraphShape.Algorithms.EdgeRouting;
using GraphShape.Algorithms.Layout;
using GraphSharp.Converters;
using QuikGraph;

namespace GraphSharp.Controls
{
    /// <summary>A panel that places each child with its centre on the child's X and Y.</summary>
    public class GraphCanvas : Panel
    {
        public static readonly DependencyProperty XProperty = DependencyProperty.RegisterAttached("X", typeof(double), typeof(GraphCanvas),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure));
        public static readonly DependencyProperty YProperty = DependencyProperty.RegisterAttached("Y", typeof(double), typeof(GraphCanvas),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        public static double GetX(DependencyObject element) { return (double)element.GetValue(XProperty); }
        public static void SetX(DependencyObject element, double value) { element.SetValue(XProperty, value); }
        public static double GetY(DependencyObject element) { return (double)element.GetValue(YProperty); }
        public static void SetY(DependencyObject element, double value) { element.SetValue(YProperty, value); }

        protected override Size MeasureOverride(Size availableSize)
        {
            var extent = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                var bounds = Bounds(child);
                extent.Width = System.Math.Max(extent.Width, bounds.Right);
                extent.Height = System.Math.Max(extent.Height, bounds.Bottom);
            }
            return extent;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Arrange(Bounds(child));
            return finalSize;
        }

        // A child without a position (an edge, drawn in the canvas's own coordinates) sits at 0,0.
        private static Rect Bounds(UIElement child)
        {
            double x = GetX(child), y = GetY(child);
            var size = child.DesiredSize;
            if (double.IsNaN(x) || double.IsNaN(y))
                return new Rect(size);
            return new Rect(x - size.Width / 2, y - size.Height / 2, size.Width, size.Height);
        }
    }

    /// <summary>Shows one vertex: the vertex itself when it is an element, else its text.</summary>
    public class VertexControl : ContentControl
    {
    }

    /// <summary>Shows one edge between two vertex controls; without a template it draws a line.</summary>
    public class EdgeControl : Control
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(VertexControl), typeof(EdgeControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(VertexControl), typeof(EdgeControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RoutePointsProperty = DependencyProperty.Register("RoutePoints", typeof(Point[]), typeof(EdgeControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public VertexControl Source { get { return (VertexControl)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }
        public VertexControl Target { get { return (VertexControl)GetValue(TargetProperty); } set { SetValue(TargetProperty, value); } }
        public Point[] RoutePoints { get { return (Point[])GetValue(RoutePointsProperty); } set { SetValue(RoutePointsProperty, value); } }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Template != null || Source == null || Target == null)
                return;
            var route = new List<Point> { Centre(Source) };
            if (RoutePoints != null)
                route.AddRange(RoutePoints);
            route.Add(Centre(Target));
            route[0] = GraphConverterHelper.CalculateAttachPoint(route[0], Source.RenderSize, route[1]);
            route[route.Count - 1] = GraphConverterHelper.CalculateAttachPoint(route[route.Count - 1], Target.RenderSize, route[route.Count - 2]);
            var pen = new Pen(Foreground ?? Brushes.Black, 1);
            for (int i = 1; i < route.Count; i++)
                drawingContext.DrawLine(pen, route[i - 1], route[i]);
        }

        private static Point Centre(VertexControl vertex)
        {
            return new Point(GraphCanvas.GetX(vertex), GraphCanvas.GetY(vertex));
        }
    }

    /// <summary>
    /// Shows Graph: a VertexControl per vertex (its content the vertex) and an EdgeControl per edge,
    /// each with its vertex or edge as DataContext. Once the vertices are measured
    /// it places them with GraphShape's algorithm of that name ("EfficientSugiyama" is GraphShape's
    /// "Sugiyama", also taken when no name is given) and sets the edges' route points where the
    /// algorithm routes them.
    /// </summary>
    public class GraphLayout<TVertex, TEdge, TGraph> : GraphCanvas
        where TVertex : class
        where TEdge : IEdge<TVertex>
        where TGraph : class, IBidirectionalGraph<TVertex, TEdge>
    {
        public static readonly DependencyProperty GraphProperty = DependencyProperty.Register("Graph", typeof(TGraph), typeof(GraphLayout<TVertex, TEdge, TGraph>),
            new PropertyMetadata(null, (d, e) => ((GraphLayout<TVertex, TEdge, TGraph>)d).CreateChildren()));
        public static readonly DependencyProperty LayoutAlgorithmTypeProperty = DependencyProperty.Register("LayoutAlgorithmType", typeof(string), typeof(GraphLayout<TVertex, TEdge, TGraph>),
            new PropertyMetadata(null, (d, e) => ((GraphLayout<TVertex, TEdge, TGraph>)d).Relayout()));
        public static readonly DependencyProperty LayoutParametersProperty = DependencyProperty.Register("LayoutParameters", typeof(GraphShape.Algorithms.Layout.ILayoutParameters), typeof(GraphLayout<TVertex, TEdge, TGraph>),
            new PropertyMetadata(null, (d, e) => ((GraphLayout<TVertex, TEdge, TGraph>)d).Relayout()));

        private readonly Dictionary<TVertex, VertexControl> _vertices = new Dictionary<TVertex, VertexControl>();
        private readonly Dictionary<TEdge, EdgeControl> _edges = new Dictionary<TEdge, EdgeControl>();
        private bool _isLayoutDue;

        public TGraph Graph { get { return (TGraph)GetValue(GraphProperty); } set { SetValue(GraphProperty, value); } }
        public string LayoutAlgorithmType { get { return (string)GetValue(LayoutAlgorithmTypeProperty); } set { SetValue(LayoutAlgorithmTypeProperty, value); } }
        public GraphShape.Algorithms.Layout.ILayoutParameters LayoutParameters
        {
            get { return (GraphShape.Algorithms.Layout.ILayoutParameters)GetValue(LayoutParametersProperty); }
            set { SetValue(LayoutParametersProperty, value); }
        }

        private void CreateChildren()
        {
            // A vertex element can have one parent only: let go of it before it is shown again.
            foreach (var control in _vertices.Values)
                control.Content = null;
            Children.Clear();
            _vertices.Clear();
            _edges.Clear();
            if (Graph != null)
            {
                foreach (var vertex in Graph.Vertices)
                {
                    var control = new VertexControl { Content = vertex, DataContext = vertex };
                    _vertices.Add(vertex, control);
                    Children.Add(control);
                }
                foreach (var edge in Graph.Edges)
                {
                    var control = new EdgeControl { DataContext = edge, Source = _vertices[edge.Source], Target = _vertices[edge.Target] };
                    _edges.Add(edge, control);
                    Children.Insert(0, control);
                }
            }
            Relayout();
        }

        private void Relayout()
        {
            _isLayoutDue = true;
            InvalidateMeasure();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (_isLayoutDue && Graph != null)
            {
                _isLayoutDue = false;
                foreach (var control in _vertices.Values)
                    control.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Layout();
            }
            return base.MeasureOverride(availableSize);
        }

        private void Layout()
        {
            var factory = new StandardLayoutAlgorithmFactory<TVertex, TEdge, TGraph>();
            var type = LayoutAlgorithmType == null || LayoutAlgorithmType == "EfficientSugiyama" ? "Sugiyama" : LayoutAlgorithmType;
            var sizes = _vertices.ToDictionary(pair => pair.Key, pair => new GraphShape.Size(pair.Value.DesiredSize.Width, pair.Value.DesiredSize.Height));
            var context = new LayoutContext<TVertex, TEdge, TGraph>(Graph, new Dictionary<TVertex, GraphShape.Point>(), sizes, LayoutMode.Simple);
            var algorithm = factory.CreateAlgorithm(type, context, LayoutParameters ?? factory.CreateParameters(type, null));
            algorithm.Compute();

            var routing = algorithm as IEdgeRoutingAlgorithm<TVertex, TEdge, TGraph>;
            IDictionary<TEdge, GraphShape.Point[]> routes = routing != null ? routing.EdgeRoutes : new Dictionary<TEdge, GraphShape.Point[]>();
            // Shift everything so that the drawing starts at 0,0.
            var corners = algorithm.VerticesPositions.Select(pair => new Point(pair.Value.X - sizes[pair.Key].Width / 2, pair.Value.Y - sizes[pair.Key].Height / 2))
                .Concat(routes.Values.Where(route => route != null).SelectMany(route => route).Select(point => new Point(point.X, point.Y))).ToList();
            double left = corners.Count > 0 ? corners.Min(point => point.X) : 0, top = corners.Count > 0 ? corners.Min(point => point.Y) : 0;
            foreach (var pair in algorithm.VerticesPositions)
            {
                SetX(_vertices[pair.Key], pair.Value.X - left);
                SetY(_vertices[pair.Key], pair.Value.Y - top);
            }
            foreach (var pair in _edges)
            {
                GraphShape.Point[] route;
                pair.Value.RoutePoints = routes.TryGetValue(pair.Key, out route) && route != null ? route.Select(point => new Point(point.X - left, point.Y - top)).ToArray() : null;
                pair.Value.InvalidateVisual();
            }
        }
    }
}

namespace GraphSharp.Converters
{
    public static class GraphConverterHelper
    {
        /// <summary>
        /// The point where the line from the centre of a vertex of the given size towards
        /// <paramref name="target"/> leaves the vertex's bounds.
        /// </summary>
        public static Point CalculateAttachPoint(Point source, Size sourceSize, Point target)
        {
            var point = LayoutUtils.GetClippingPoint(new GraphShape.Size(sourceSize.Width, sourceSize.Height), new GraphShape.Point(source.X, source.Y), new GraphShape.Point(target.X, target.Y));
            return new Point(point.X, point.Y);
        }
    }
}
