/*
 * Keeps a label panel positioned on its edge after every layout pass. It walks up the visual tree
 * to the enclosing EdgeControl and builds the route from the source position, any route points and
 * the target position. It then picks a point on a curve or at the polyline's middle, depending on
 * the curved-arcs user setting. That point becomes the label's centre: it is shifted by half the
 * desired size, written to Canvas.Left/Top and arranged directly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GraphSharp.Controls;
using System.Windows.Media;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    partial class EdgeLabel : StackPanel
    {
        public EdgeLabel() : base()
        {
            // LayoutUpdated fires after every layout pass, so the label is repositioned whenever
            // nodes or routes move.
            this.LayoutUpdated += new EventHandler(EdgeLabel_LayoutUpdated);
        }

        private void EdgeLabel_LayoutUpdated(object sender, EventArgs e)
        {
            // Before the label is loaded it has no visual parent, so the walk up to the
            // EdgeControl would find nothing.
            if (!this.IsLoaded)
                return;

            EdgeControl edgeControl = GetEdgeControlRec(this);

            if (edgeControl == null)
                return;

            if (Properties.Settings.Default.IsDrawCurvedArcs)
                CalculatePositionBezier(edgeControl);
            else
                CalculatePosition(edgeControl);
        }

        private void CalculatePositionBezier(EdgeControl edgeControl)
        {
            // Get the path as points list
            var route = new List<Point>();

            // Source
            route.Add(new Point(GraphCanvas.GetX(edgeControl.Source), GraphCanvas.GetY(edgeControl.Source)));

            // Route points
            if (edgeControl.RoutePoints != null && edgeControl.RoutePoints.Length > 0)
                route.AddRange(edgeControl.RoutePoints);

            // Target
            route.Add(new Point(GraphCanvas.GetX(edgeControl.Target), GraphCanvas.GetY(edgeControl.Target)));

            // The whole route, endpoints included, is passed with the parameter 0.3, so with
            // curved arcs the label is not placed at the curve's midpoint.
            var center = PMCubeExplorer.Commons.GeometryUtil.DeCasteljau(0.3, route);

            SetCenter(center);
        }

        /// <summary>
        /// Straight arcs: the label sits in the middle of the source, the route points and the
        /// target, i.e. on the middle point, or halfway between the two middle ones.
        /// </summary>
        private void CalculatePosition(EdgeControl edgeControl)
        {
            var route = new List<Point>();
            route.Add(new Point(GraphCanvas.GetX(edgeControl.Source), GraphCanvas.GetY(edgeControl.Source)));
            if (edgeControl.RoutePoints != null)
                route.AddRange(edgeControl.RoutePoints);
            route.Add(new Point(GraphCanvas.GetX(edgeControl.Target), GraphCanvas.GetY(edgeControl.Target)));

            // Example: with no route points there are 2 points, so the indices are 0 and 1, the
            // midpoint of source and target. With 1 route point both indices are 1. With 2 route
            // points the indices are 1 and 2, halfway between them.
            Point first = route[(route.Count - 1) / 2], second = route[route.Count / 2];
            SetCenter(new Point((first.X + second.X) / 2, (first.Y + second.Y) / 2));
        }

        private void SetCenter(Point p)
        {

            // The computed point is the centre, so half the measured size is subtracted to get the
            // top-left corner.
            p.Offset(-DesiredSize.Width / 2, -DesiredSize.Height / 2);

            Canvas.SetLeft(this, p.X);
            Canvas.SetTop(this, p.Y);

            // Arranges immediately at the new rectangle, using the size from the last measure.
            this.Arrange(new Rect(p, DesiredSize));
        }

        private EdgeControl GetEdgeControlRec(DependencyObject parent)
        {
            if (parent == null)
                return null;

            if (parent is EdgeControl)
                return parent as EdgeControl;

            // Recurses through VisualTreeHelper parents; returns null once the root is passed
            // without finding an EdgeControl.
            return GetEdgeControlRec(VisualTreeHelper.GetParent(parent));
        }
    }
}
