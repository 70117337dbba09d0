/*
 * Turns an edge's endpoints and optional route into WPF path figures: a polyline or Bezier from
 * the source's border, plus an arrowhead at the target's border. The multi-binding supplies nine
 * values in order: source X, Y, width and height, then target X, Y, width and height, then the
 * route points. Any unset value falls back to 0, or to no route. GraphSharp's attach-point helper
 * places each end on its vertex's box, aiming at the nearest route point or at the other vertex.
 * The IsDrawCurvedArcs setting is read on every conversion and picks curve or polyline.
 */
using GraphSharp.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using PMCubeExplorer.Visualization.ViewModel.ProcessMap.Properties;

namespace PMCubeExplorer.Visualization.ViewModel.ProcessMap
{
    public class EdgeRouteToPathConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var sourcePosition = new Point
                {
                    X = values[0] != DependencyProperty.UnsetValue ? (double) values[0] : 0,
                    Y = values[1] != DependencyProperty.UnsetValue ? (double) values[1] : 0
                };

            var sourceSize = new Size
                {
                    Width = values[2] != DependencyProperty.UnsetValue ? (double) values[2] : 0,
                    Height = values[3] != DependencyProperty.UnsetValue ? (double) values[3] : 0
                };

            var targetPosition = new Point
                {
                    X = values[4] != DependencyProperty.UnsetValue ? (double) values[4] : 0,
                    Y = values[5] != DependencyProperty.UnsetValue ? (double) values[5] : 0
                };

            var targetSize = new Size
                {
                    Width = values[6] != DependencyProperty.UnsetValue ? (double) values[6] : 0,
                    Height = values[7] != DependencyProperty.UnsetValue ? (double) values[7] : 0
                };

            // An unset or empty route array counts as no route, so the edge aims straight from one
            // vertex to the other.
            var routePoints = values[8] != DependencyProperty.UnsetValue ? (Point[]) (values[8]) : null;
            var hasRoutePoints = routePoints != null && (routePoints.Length > 0);

            Point sourceAttachPoint = GraphConverterHelper.CalculateAttachPoint(
                sourcePosition, sourceSize, hasRoutePoints ? routePoints[0] : targetPosition);
            Point targetAttachPoint = GraphConverterHelper.CalculateAttachPoint(
                targetPosition, targetSize, hasRoutePoints ? routePoints[routePoints.Length - 1] : sourcePosition);

            // define outgoing pathsegments
            var pathSegments = new PathSegment[1 + (hasRoutePoints ? routePoints.Length : 0)];

            // The array holds one segment per route point plus a final one; this loop fills the
            // leading slots and the last slot is set below.
            if (hasRoutePoints)
            {
                for (int i = 0; i < routePoints.Length; i++)
                    pathSegments[i] = new LineSegment(routePoints[i], true);
            }

            Point referencePoint = hasRoutePoints ? routePoints[routePoints.Length - 1] : sourceAttachPoint;
            // diff points from the target attach point back along the last leg and is scaled to
            // length 5, the arrowhead's depth. incline is perpendicular to it at 0.3 of that
            // length, 1.5 units. Example: attach point (100,100) and reference (100,50) give diff
            // (0,-5) and incline (1.5,0).
            Vector diff = referencePoint - targetAttachPoint;
            diff = diff / diff.Length * 5;
            Vector incline = new Vector(-diff.Y, diff.X) * 0.3;

            // The polyline ends at the arrowhead's base, not at the border point itself.
            pathSegments[pathSegments.Length - 1] = new LineSegment(targetAttachPoint + diff, true);

            // With no route the points are the source attach point, the arrow base and the target
            // attach point: three points forming one cubic Bezier that ends on the target border.
            var bezierPoints = hasRoutePoints
                                   ? new List<Point>(routePoints)
                                   : new List<Point> { sourceAttachPoint };
            bezierPoints.Add(targetAttachPoint + diff);
            bezierPoints.Add(targetAttachPoint);

            var pbs = new PolyBezierSegment(bezierPoints, true);

            var paths = new PathFigureCollection(2);

            // Only one outline figure is added, curve or polyline; the arrowhead figure follows in
            // both cases.
            if (Properties.ProcessMap.Default.IsDrawCurvedArcs)
            {
                paths.Add(
               new PathFigure(
                   sourceAttachPoint
                   , new PathSegment[] { pbs }
                   , false));
            }
            else
            {
                paths.Add(
                    new PathFigure(
                        sourceAttachPoint
                        , pathSegments
                        , false));
            }
            // This closed triangle runs from the attach point to the base corners targetAttach +
            // diff ± incline. With the example above, the corners are (98.5,95) and (101.5,95).
            paths.Add(
                    new PathFigure(
                        targetAttachPoint
                        , new PathSegment[]
                              {
                                  new LineSegment(targetAttachPoint + diff - incline, true),
                                  new LineSegment(targetAttachPoint + diff + incline, true),
                              }
                        , true));

            return paths;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
