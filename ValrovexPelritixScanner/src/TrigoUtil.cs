using System;
using System.Drawing;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// Plane geometry on the quads found in photos: area, crossing edges, point inside.
    /// </summary>
    public static class TrigoUtil
    {
        /// <summary>
        /// Area of a simple polygon (shoelace formula), whatever the order of its corners.
        /// </summary>
        public static double PolygonArea(Point[] poly)
        {
            double sum = 0;
            for (int i = 0; i < poly.Length; i++)
            {
                Point a = poly[i], b = poly[(i + 1) % poly.Length];
                sum += (double)a.X * b.Y - (double)b.X * a.Y;
            }
            return Math.Abs(sum) / 2;
        }

        /// <summary>
        /// Whether an edge of one polygon crosses an edge of the other. One polygon lying wholly
        /// inside the other crosses no edge: IsPointInsideConvexPoly tells that case.
        /// </summary>
        public static bool ConvexPolyOverlap(Point[] a, Point[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                for (int j = 0; j < b.Length; j++)
                {
                    if (SegmentsCross(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length]))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the point lies inside the convex polygon or on its border: it is on the same
        /// side of every edge.
        /// </summary>
        public static bool IsPointInsideConvexPoly(Point[] poly, Point p)
        {
            int sign = 0;
            for (int i = 0; i < poly.Length; i++)
            {
                long c = Cross(poly[i], poly[(i + 1) % poly.Length], p);
                if (c != 0)
                {
                    int s = c > 0 ? 1 : -1;
                    if (sign != 0 && s != sign)
                        return false;
                    sign = s;
                }
            }
            return true;
        }

        private static long Cross(Point o, Point a, Point b)
        {
            return (long)(a.X - o.X) * (b.Y - o.Y) - (long)(a.Y - o.Y) * (b.X - o.X);
        }

        private static bool SegmentsCross(Point p1, Point p2, Point q1, Point q2)
        {
            long d1 = Cross(q1, q2, p1), d2 = Cross(q1, q2, p2);
            long d3 = Cross(p1, p2, q1), d4 = Cross(p1, p2, q2);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }
    }
}
