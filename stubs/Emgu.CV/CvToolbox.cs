// Stand-in for Emgu CV 2.x (Emgu.CV.Util): the geometry that the point sequences and the images
// rest on: convex hull, minimum-area rectangle, polygon approximation and border following.
using System;
using System.Collections.Generic;
using System.Drawing;
using Emgu.CV.Structure;

namespace Emgu.CV.Util
{
    internal static class CvToolbox
    {
        internal static PointF ToPointF<T>(T item) where T : struct
        {
            object o = item;
            if (o is Point p)
                return new PointF(p.X, p.Y);
            if (o is PointF pf)
                return pf;
            throw new NotSupportedException("Point type " + typeof(T).Name);
        }

        private static double Cross(PointF o, PointF a, PointF b)
        {
            return (a.X - o.X) * (double)(b.Y - o.Y) - (a.Y - o.Y) * (double)(b.X - o.X);
        }

        /// <summary>
        /// Indexes of the hull points (monotone chain), turning clockwise on screen (y down);
        /// collinear points are left out.
        /// </summary>
        internal static int[] ConvexHull(PointF[] pts)
        {
            int n = pts.Length;
            if (n < 3)
            {
                int[] all = new int[n];
                for (int i = 0; i < n; i++) all[i] = i;
                return all;
            }
            int[] order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            Array.Sort(order, (a, b) => pts[a].X != pts[b].X ? pts[a].X.CompareTo(pts[b].X) : pts[a].Y.CompareTo(pts[b].Y));
            int[] h = new int[2 * n];
            int k = 0;
            for (int i = 0; i < n; i++)
            {
                while (k >= 2 && Cross(pts[h[k - 2]], pts[h[k - 1]], pts[order[i]]) <= 0) k--;
                h[k++] = order[i];
            }
            for (int i = n - 2, t = k + 1; i >= 0; i--)
            {
                while (k >= t && Cross(pts[h[k - 2]], pts[h[k - 1]], pts[order[i]]) <= 0) k--;
                h[k++] = order[i];
            }
            k--; // the last point repeats the first
            if (k < 1) k = 1;
            int[] res = new int[k];
            Array.Copy(h, res, k);
            return res;
        }

        /// <summary>
        /// The rectangle of least area around a convex polygon (one side of the best rectangle lies on
        /// a hull edge). The angle is brought into [-90, 0), width and height following it.
        /// </summary>
        internal static MCvBox2D MinAreaRect(PointF[] hull)
        {
            MCvBox2D best = new MCvBox2D();
            if (hull.Length == 0)
                return best;
            if (hull.Length == 1)
            {
                best.center = hull[0];
                return best;
            }
            double bestArea = double.MaxValue;
            int n = hull.Length;
            for (int i = 0; i < n; i++)
            {
                PointF a = hull[i], b = hull[(i + 1) % n];
                double dx = b.X - a.X, dy = b.Y - a.Y;
                double len = Math.Sqrt(dx * dx + dy * dy);
                if (len == 0)
                    continue;
                double ux = dx / len, uy = dy / len;   // width axis
                double vx = -uy, vy = ux;              // height axis
                double minU = double.MaxValue, maxU = double.MinValue, minV = double.MaxValue, maxV = double.MinValue;
                foreach (PointF p in hull)
                {
                    double u = p.X * ux + p.Y * uy, v = p.X * vx + p.Y * vy;
                    if (u < minU) minU = u;
                    if (u > maxU) maxU = u;
                    if (v < minV) minV = v;
                    if (v > maxV) maxV = v;
                }
                double area = (maxU - minU) * (maxV - minV);
                if (area < bestArea - 1e-9)
                {
                    bestArea = area;
                    double cu = (minU + maxU) / 2, cv = (minV + maxV) / 2;
                    best.center = new PointF((float)(cu * ux + cv * vx), (float)(cu * uy + cv * vy));
                    best.size = new SizeF((float)(maxU - minU), (float)(maxV - minV));
                    best.angle = (float)(Math.Atan2(uy, ux) * 180.0 / Math.PI);
                }
            }
            while (best.angle >= 0)
            {
                best.angle -= 90;
                best.size = new SizeF(best.size.Height, best.size.Width);
            }
            while (best.angle < -90)
            {
                best.angle += 90;
                best.size = new SizeF(best.size.Height, best.size.Width);
            }
            return best;
        }

        internal static double SignedArea(PointF[] p)
        {
            double s = 0;
            for (int i = 0; i < p.Length; i++)
            {
                PointF a = p[i], b = p[(i + 1) % p.Length];
                s += a.X * (double)b.Y - b.X * (double)a.Y;
            }
            return s / 2;
        }

        private static double DistToSegment(PointF p, PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            double ex = a.X + t * dx - p.X, ey = a.Y + t * dy - p.Y;
            return Math.Sqrt(ex * ex + ey * ey);
        }

        private static int Farthest(PointF[] p, int from)
        {
            int best = from;
            double bestD = -1;
            for (int i = 0; i < p.Length; i++)
            {
                double dx = p[i].X - p[from].X, dy = p[i].Y - p[from].Y;
                double d = dx * dx + dy * dy;
                if (d > bestD)
                {
                    bestD = d;
                    best = i;
                }
            }
            return best;
        }

        /// <summary>Douglas-Peucker on the open chain first..last (cyclic indexes), adding kept inner points.</summary>
        private static void Simplify(PointF[] p, int first, int last, double eps, List<int> keep)
        {
            int n = p.Length;
            var stack = new Stack<KeyValuePair<int, int>>();
            var kept = new SortedSet<int>();
            int span0 = (last - first + n) % n;
            stack.Push(new KeyValuePair<int, int>(0, span0));
            while (stack.Count > 0)
            {
                var seg = stack.Pop();
                int s = seg.Key, e = seg.Value;
                if (e - s < 2)
                    continue;
                PointF a = p[(first + s) % n], b = p[(first + e) % n];
                double bestD = -1;
                int bestK = -1;
                for (int k = s + 1; k < e; k++)
                {
                    double d = DistToSegment(p[(first + k) % n], a, b);
                    if (d > bestD)
                    {
                        bestD = d;
                        bestK = k;
                    }
                }
                if (bestD > eps)
                {
                    kept.Add(bestK);
                    stack.Push(new KeyValuePair<int, int>(s, bestK));
                    stack.Push(new KeyValuePair<int, int>(bestK, e));
                }
            }
            foreach (int k in kept)
                keep.Add((first + k) % n);
        }

        /// <summary>Indexes of the approximating polygon of a closed outline, in outline order.</summary>
        internal static int[] ApproxPolyClosed(PointF[] p, double eps)
        {
            int n = p.Length;
            if (n <= 3)
            {
                int[] all = new int[n];
                for (int i = 0; i < n; i++) all[i] = i;
                return all;
            }
            int a = Farthest(p, 0);
            int b = Farthest(p, a);
            if (a == b)
                return new int[] { a };
            List<int> res = new List<int>();
            res.Add(a);
            Simplify(p, a, b, eps, res);
            res.Add(b);
            Simplify(p, b, a, eps, res);
            // Drop the vertices that lie within eps of the line joining their neighbours.
            bool removed = true;
            while (removed && res.Count > 3)
            {
                removed = false;
                for (int i = 0; i < res.Count && res.Count > 3; i++)
                {
                    PointF prev = p[res[(i - 1 + res.Count) % res.Count]], next = p[res[(i + 1) % res.Count]];
                    if (DistToSegment(p[res[i]], prev, next) <= eps)
                    {
                        res.RemoveAt(i);
                        removed = true;
                        i--;
                    }
                }
            }
            return res.ToArray();
        }

        // Neighbour offsets, clockwise on screen from east: E, SE, S, SW, W, NW, N, NE.
        private static readonly int[] DX = { 1, 1, 0, -1, -1, -1, 0, 1 };
        private static readonly int[] DY = { 0, 1, 1, 1, 0, -1, -1, -1 };

        /// <summary>
        /// Every outer border and hole border of the non-zero regions of a one-channel image
        /// (Suzuki and Abe's border following), as point lists in image coordinates.
        /// </summary>
        internal static List<List<Point>> TraceBorders(byte[,,] img, int width, int height)
        {
            int stride = width + 2;
            int[] f = new int[stride * (height + 2)];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    if (img[y, x, 0] != 0)
                        f[(y + 1) * stride + x + 1] = 1;
            int[] off = new int[8];
            for (int d = 0; d < 8; d++)
                off[d] = DY[d] * stride + DX[d];

            var borders = new List<List<Point>>();
            int nbd = 1;
            for (int i = 1; i <= height; i++)
            {
                int rowStart = i * stride;
                for (int j = 1; j <= width; j++)
                {
                    int p = rowStart + j;
                    if (f[p] == 0)
                        continue;
                    int from;
                    if (f[p] == 1 && f[p - 1] == 0)
                        from = 4;       // outer border, entered from the west
                    else if (f[p] >= 1 && f[p + 1] == 0)
                        from = 0;       // hole border, entered from the east
                    else
                        continue;
                    nbd++;
                    var pts = new List<Point>();
                    borders.Add(pts);

                    int found = -1;
                    for (int k = 0; k < 8; k++)
                    {
                        int d = (from + k) & 7;
                        if (f[p + off[d]] != 0)
                        {
                            found = d;
                            break;
                        }
                    }
                    if (found < 0)
                    {
                        f[p] = -nbd;
                        pts.Add(new Point(j - 1, i - 1));
                        continue;
                    }
                    int p1 = p + off[found];
                    int p3 = p;
                    int prevDir = found;   // from p3 towards the previous border point
                    while (true)
                    {
                        int p4 = -1, d4 = -1;
                        bool eastZero = false;
                        for (int k = 1; k <= 8; k++)
                        {
                            int d = (prevDir - k + 8) & 7;   // counter-clockwise
                            int q = p3 + off[d];
                            if (f[q] != 0)
                            {
                                p4 = q;
                                d4 = d;
                                break;
                            }
                            if (d == 0)
                                eastZero = true;
                        }
                        if (eastZero)
                            f[p3] = -nbd;
                        else if (f[p3] == 1)
                            f[p3] = nbd;
                        pts.Add(new Point(p3 % stride - 1, p3 / stride - 1));
                        if (p4 == p && p3 == p1)
                            break;
                        prevDir = (d4 + 4) & 7;
                        p3 = p4;
                    }
                }
            }
            return borders;
        }
    }
}
