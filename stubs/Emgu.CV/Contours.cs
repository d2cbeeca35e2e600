// Stand-in for Emgu CV 2.x: the point sequences (Seq, Contour), the storage they are made in and
// PointCollection, computing hulls, minimum-area rectangles and polygon approximations for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Emgu.CV.Util;
using Emgu.Util;

namespace Emgu.CV
{
    /// <summary>The storage sequences are made in; here each sequence keeps its own points.</summary>
    public class MemStorage : DisposableObject
    {
        protected override void DisposeObject()
        {
        }
    }

    /// <summary>A sequence of points.</summary>
    public class Seq<T> : IEnumerable<T> where T : struct
    {
        internal readonly List<T> items = new List<T>();
        private readonly MemStorage _storage;

        public Seq(MemStorage storage)
        {
            _storage = storage;
        }

        public int Total { get { return items.Count; } }

        public void Push(T item)
        {
            items.Add(item);
        }

        public T[] ToArray()
        {
            return items.ToArray();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal PointF[] Points()
        {
            PointF[] pts = new PointF[items.Count];
            for (int i = 0; i < pts.Length; i++)
                pts[i] = CvToolbox.ToPointF(items[i]);
            return pts;
        }

        /// <summary>The smallest upright rectangle holding every point (Empty when there are none).</summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                if (items.Count == 0)
                    return Rectangle.Empty;
                PointF[] pts = Points();
                float minX = pts[0].X, maxX = pts[0].X, minY = pts[0].Y, maxY = pts[0].Y;
                foreach (PointF p in pts)
                {
                    minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
                    minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
                }
                int x = (int)Math.Floor(minX), y = (int)Math.Floor(minY);
                return new Rectangle(x, y, (int)Math.Floor(maxX) - x + 1, (int)Math.Floor(maxY) - y + 1);
            }
        }

        /// <summary>The convex hull of the points, as points of this sequence, turning clockwise on screen.</summary>
        public Seq<T> GetConvexHull(ORIENTATION orientation)
        {
            int[] idx = CvToolbox.ConvexHull(Points());
            Seq<T> hull = new Seq<T>(_storage);
            foreach (int i in idx)
                hull.items.Add(items[i]);
            return hull;
        }

        /// <summary>The rotated rectangle of least area holding every point.</summary>
        public MCvBox2D GetMinAreaRect()
        {
            PointF[] pts = Points();
            int[] idx = CvToolbox.ConvexHull(pts);
            PointF[] hull = new PointF[idx.Length];
            for (int i = 0; i < idx.Length; i++)
                hull[i] = pts[idx[i]];
            return CvToolbox.MinAreaRect(hull);
        }
    }

    /// <summary>A closed contour; the contours found in an image are chained by HNext.</summary>
    public class Contour<T> : Seq<T> where T : struct
    {
        public Contour(MemStorage storage) : base(storage)
        {
        }

        /// <summary>The next contour found in the same image, null after the last.</summary>
        public Contour<T> HNext { get; internal set; }

        /// <summary>The length of the closed outline.</summary>
        public double Perimeter
        {
            get
            {
                PointF[] p = Points();
                double len = 0;
                for (int i = 0; i < p.Length; i++)
                {
                    PointF a = p[i], b = p[(i + 1) % p.Length];
                    len += Math.Sqrt((b.X - a.X) * (double)(b.X - a.X) + (b.Y - a.Y) * (double)(b.Y - a.Y));
                }
                return len;
            }
        }

        /// <summary>The enclosed area (always positive).</summary>
        public double Area
        {
            get { return Math.Abs(CvToolbox.SignedArea(Points())); }
        }

        /// <summary>
        /// A polygon with fewer points that stays within accuracy of the outline (Douglas-Peucker on
        /// the closed outline, split at its two most distant points).
        /// </summary>
        public Contour<T> ApproxPoly(double accuracy, MemStorage storage)
        {
            int[] idx = CvToolbox.ApproxPolyClosed(Points(), accuracy);
            Contour<T> res = new Contour<T>(storage);
            foreach (int i in idx)
                res.items.Add(items[i]);
            return res;
        }
    }

    public static class PointCollection
    {
        /// <summary>The segments joining each point to the next, and the last to the first when closed.</summary>
        public static LineSegment2D[] PolyLine(Point[] points, bool closed)
        {
            int n = points.Length;
            int count = closed ? n : Math.Max(0, n - 1);
            LineSegment2D[] res = new LineSegment2D[count];
            for (int i = 0; i < count; i++)
                res[i] = new LineSegment2D(points[i], points[(i + 1) % n]);
            return res;
        }
    }
}
