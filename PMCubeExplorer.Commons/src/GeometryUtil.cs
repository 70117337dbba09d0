/*
 * Evaluates a Bézier curve at parameter t by repeated linear interpolation between its control
 * points.
 */
using System.Collections.Generic;
using System.Windows;

namespace PMCubeExplorer.Commons
{
    public static class GeometryUtil
    {
        /// <summary>
        /// http://en.wikipedia.org/wiki/De_Casteljau%27s_algorithm
        /// </summary>
        static public Point DeCasteljau(double t,List<Point> controlPoints)
        {

            // Copying the points into an array leaves the caller's list unchanged.
            var P= new Point[controlPoints.Count];
            for (var i = 0; i < P.Length; i++)
            {
                P[i] = controlPoints[i];
            }
            var n = P.Length - 1;

            for (int k = 1; k <=n; k++)
            {
                // P[i] can be overwritten in place because P[i+1] is read before it is rewritten.
                // With (0,0),(2,0),(2,2) and t=0.5, the first pass gives (1,0),(2,1) and the
                // second gives (1.5,0.5).
                for (int i = 0; i <= n-k; i++)
                {
                    var interpolatedPoint = new Point();
                    interpolatedPoint.X = (1-t) * P[i].X + t * P[i + 1].X;
                    interpolatedPoint.Y = (1 - t) * P[i].Y + t * P[i + 1].Y;
                    P[i] = interpolatedPoint;
                }            
            }
            return P[0];
        }
    }
}
