/*
 * Places an edge label panel on its edge in a graph canvas. After each layout pass it walks up the
 * visual tree to the enclosing EdgeControl and builds a point list from the source position, any
 * route points and the target position. The ProcessMap setting for curved arcs chooses between a
 * point on the Bézier curve and the middle of that list, and the panel is then centered on the
 * chosen point.
 */
using GraphSharp.Controls;
using PMCubeExplorer.Commons;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    internal partial class EdgeLabel : StackPanel
    {
        public EdgeLabel()
        {
            // LayoutUpdated fires after every layout pass, so the label follows nodes and route
            // points as they move.
            LayoutUpdated += EdgeLabel_LayoutUpdated;
        }

        private void EdgeLabel_LayoutUpdated(object sender, System.EventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }
            // Returns without positioning when no EdgeControl encloses the label.
            var edgeControl = GetEdgeControlRec(this);
            if (edgeControl == null)
            {
                return;
            }
            if (Properties.ProcessMap.Default.IsDrawCurvedArcs)
            {
                CalculatePositionBezier(edgeControl);
                return;
            }
            CalculatePosition(edgeControl);
        }

        private void CalculatePositionBezier(EdgeControl edgeControl)
        {
            var points = new System.Collections.Generic.List<Point>();
            points.Add(new Point(GraphCanvas.GetX(edgeControl.Source), GraphCanvas.GetY(edgeControl.Source)));
            if (edgeControl.RoutePoints != null && edgeControl.RoutePoints.Length > 0)
            {
                points.AddRange(edgeControl.RoutePoints);
            }
            points.Add(new Point(GraphCanvas.GetX(edgeControl.Target), GraphCanvas.GetY(edgeControl.Target)));
            // De Casteljau evaluates the curve at t = 0.3, so the label sits nearer the source
            // than the curve's midpoint.
            Point center = GeometryUtil.DeCasteljau(0.3, points);
            SetCenter(center);
        }

        /// <summary>
        /// Straight arcs: the label sits in the middle of the source, the route points and the
        /// target, i.e. on the middle point, or halfway between the two middle ones.
        /// </summary>
        private void CalculatePosition(EdgeControl edgeControl)
        {
            var points = new System.Collections.Generic.List<Point>();
            points.Add(new Point(GraphCanvas.GetX(edgeControl.Source), GraphCanvas.GetY(edgeControl.Source)));
            if (edgeControl.RoutePoints != null)
            {
                points.AddRange(edgeControl.RoutePoints);
            }
            points.Add(new Point(GraphCanvas.GetX(edgeControl.Target), GraphCanvas.GetY(edgeControl.Target)));
            // With 3 points both indices are 1, giving the middle point. With 4 points the indices
            // are 1 and 2, giving their midpoint.
            Point first = points[(points.Count - 1) / 2], second = points[points.Count / 2];
            SetCenter(new Point((first.X + second.X) / 2, (first.Y + second.Y) / 2));
        }

        private void SetCenter(Point p)
        {
            // Shifts by half the desired size so the label's center, not its top-left corner,
            // lands on p.
            p.Offset(-DesiredSize.Width / 2, -DesiredSize.Height / 2);
            Canvas.SetLeft(this, p.X);
            Canvas.SetTop(this, p.Y);

            Arrange(new Rect(p, this.DesiredSize));
        }

        private EdgeControl GetEdgeControlRec(DependencyObject parent)
        {
            if (parent == null)
            {
                return null;
            }
            if (parent is EdgeControl)
            {
                return parent as EdgeControl;
            }
            // Recursion ends when GetParent returns null at the root of the visual tree.
            return GetEdgeControlRec(VisualTreeHelper.GetParent(parent));
        }
    }
}
