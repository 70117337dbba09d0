/*
 * Turns nine bound values into an edge drawing: the source position and size, the target position
 * and size, and optional route points. Any unset value falls back to 0, or to no route points. The
 * result is two path figures: the edge line and a closed arrowhead at the target. Both ends attach
 * to the node boundaries, aimed at the neighbouring point, and the line stops at the arrow's base.
 * The curved-arcs setting chooses between one poly-Bézier segment and straight line segments. Only
 * the forward direction is supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Globalization;
using System.Windows.Data;
using GraphSharp.Converters;
using System.Windows.Media;
using PMCubeExplorer.Commons;

namespace PMCubeExplorer.VisualizationV3.ViewModel
{
    public class EdgeRouteToPathConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Point sourcePoint = new Point
            {
                X = values[0] != DependencyProperty.UnsetValue ? (double)values[0] : 0,
                Y = values[1] != DependencyProperty.UnsetValue ? (double)values[1] : 0
            };

            Size sourceSize = new Size
            {
                Width = values[2] != DependencyProperty.UnsetValue ? (double)values[2] : 0,
                Height = values[3] != DependencyProperty.UnsetValue ? (double)values[3] : 0
            };

            Point targetPoint = new Point
            {
                X = values[4] != DependencyProperty.UnsetValue ? (double)values[4] : 0,
                Y = values[5] != DependencyProperty.UnsetValue ? (double)values[5] : 0
            };

            Size targetSize = new Size
            {
                Width = values[6] != DependencyProperty.UnsetValue ? (double)values[6] : 0,
                Height = values[7] != DependencyProperty.UnsetValue ? (double)values[7] : 0
            };

            Point[] points = values[8] != DependencyProperty.UnsetValue ? (Point[])values[8] : null;

            bool hasRoutePoints = points != null && points.Length > 0;

            // The source end aims at the first route point, or at the target if there are none;
            // the target end aims at the last route point, or at the source.
            var p1 = GraphConverterHelper.CalculateAttachPoint(sourcePoint, sourceSize, hasRoutePoints ? points[0] : targetPoint);
            var p2 = GraphConverterHelper.CalculateAttachPoint(targetPoint, targetSize, hasRoutePoints ? points[points.Length - 1] : sourcePoint);

            // One segment per route point plus a final one to the arrow base. Example: 3 route
            // points give 4 segments, with index 3 reserved.
            PathSegment[] pathSegments = new PathSegment[1 + (hasRoutePoints ? points.Length : 0)];

            // Route points
            if (hasRoutePoints)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    pathSegments[i] = new LineSegment(points[i], true);
                }
            }
             
            // The final leg runs from the last route point, or from the source attach point, into
            // the target. The arrow is aligned with that leg.
            var lastPoint = hasRoutePoints ? points[points.Length - 1] : p1;

            // Vector from the target back to the last point
            Vector targetVector = lastPoint - p2;

            // Scale vector to the arrow length
            targetVector = targetVector / targetVector.Length * 5;

            // Normal to target vector
            Vector normalToTargetVector = new Vector(-targetVector.Y, targetVector.X) * .3;

            // The target vector was scaled to length 5 and the normal to 0.3 of that, so the base
            // lies 5 units back from the target, and the arrowhead is 5 long and 3 wide.
            var arrowBase = p2 + targetVector;

            pathSegments[pathSegments.Length - 1] = new LineSegment(arrowBase, true);

            // Control points in order: the route points, or the source attach point alone, then
            // the arrow base and the target attach point.
            var bezierPointList = hasRoutePoints ? new List<Point>(points): new List<Point>(new [] { p1 });

            bezierPointList.Add(arrowBase);
            bezierPointList.Add(p2);

            // Create path segments

            var polyBezierSegment = new PolyBezierSegment(
                bezierPointList,
                true);

            // Capacity 2: one figure for the line and one for the arrowhead.
            PathFigureCollection pathFigureCollection = new PathFigureCollection(2);

            PathFigure figure;

            if (Properties.Settings.Default.IsDrawCurvedArcs)
            {
                // Create geometry
                figure = new PathFigure(p1, new PathSegment[] { polyBezierSegment }, false);
            }
            else
            {
                // Create geometry
                figure = new PathFigure(p1, pathSegments, false);
            }

            // Closed triangle from the target tip to both sides of the base; closing it lets the
            // arrowhead be filled.
            var arrowFigure = new PathFigure(
                p2,
                new PathSegment[]
                    {
                        new LineSegment(arrowBase - normalToTargetVector, true),
                        new LineSegment(arrowBase + normalToTargetVector, true)
                    },
                true);

            pathFigureCollection.Add(figure);
            pathFigureCollection.Add(arrowFigure);

            return pathFigureCollection;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
