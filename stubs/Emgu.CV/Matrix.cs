// Stand-in for Emgu CV 2.x: Matrix, HomographyMatrix, CameraCalibration.GetPerspectiveTransform and
// CvInvoke.cvInvert, in managed code. A matrix's Ptr is a handle that CvInvoke resolves back to it.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Emgu.CV.CvEnum;
using Emgu.Util;

namespace Emgu.CV
{
    public class Matrix<TDepth> : DisposableObject where TDepth : new()
    {
        private TDepth[,] _data;
        private GCHandle _handle;

        public Matrix(int rows, int cols)
        {
            _data = new TDepth[rows, cols];
            _handle = GCHandle.Alloc(this, GCHandleType.Weak);
        }

        ~Matrix()
        {
            FreeHandle();
        }

        public TDepth[,] Data { get { return _data; } }

        /// <summary>A handle standing for the matrix in CvInvoke calls.</summary>
        public IntPtr Ptr { get { return GCHandle.ToIntPtr(_handle); } }

        internal static Matrix<TDepth> FromPtr(IntPtr ptr)
        {
            Matrix<TDepth> m = GCHandle.FromIntPtr(ptr).Target as Matrix<TDepth>;
            if (m == null)
                throw new ArgumentException("Not a matrix of " + typeof(TDepth).Name);
            return m;
        }

        private void FreeHandle()
        {
            if (_handle.IsAllocated)
                _handle.Free();
        }

        protected override void DisposeObject()
        {
            FreeHandle();
        }
    }

    /// <summary>A 3x3 projective transform of the plane.</summary>
    public class HomographyMatrix : Matrix<double>
    {
        public HomographyMatrix() : base(3, 3)
        {
        }

        /// <summary>Moves each point, in place, to where the transform takes it.</summary>
        public void ProjectPoints(PointF[] points)
        {
            double[,] m = Data;
            for (int i = 0; i < points.Length; i++)
            {
                double x = points[i].X, y = points[i].Y;
                double w = m[2, 0] * x + m[2, 1] * y + m[2, 2];
                points[i] = new PointF((float)((m[0, 0] * x + m[0, 1] * y + m[0, 2]) / w),
                                       (float)((m[1, 0] * x + m[1, 1] * y + m[1, 2]) / w));
            }
        }
    }

    public static class CameraCalibration
    {
        /// <summary>The projective transform taking each of the four source points to its destination.</summary>
        public static HomographyMatrix GetPerspectiveTransform(PointF[] src, PointF[] dest)
        {
            double[,] a = new double[8, 8];
            double[] b = new double[8];
            for (int i = 0; i < 4; i++)
            {
                double x = src[i].X, y = src[i].Y, u = dest[i].X, v = dest[i].Y;
                a[i, 0] = x; a[i, 1] = y; a[i, 2] = 1; a[i, 6] = -x * u; a[i, 7] = -y * u;
                b[i] = u;
                a[i + 4, 3] = x; a[i + 4, 4] = y; a[i + 4, 5] = 1; a[i + 4, 6] = -x * v; a[i + 4, 7] = -y * v;
                b[i + 4] = v;
            }
            double[,] inv = Pixels.Invert(a);
            if (inv == null)
                throw new ArgumentException("The points give no perspective transform");
            HomographyMatrix h = new HomographyMatrix();
            for (int r = 0; r < 8; r++)
            {
                double s = 0;
                for (int k = 0; k < 8; k++) s += inv[r, k] * b[k];
                h.Data[r / 3, r % 3] = s;
            }
            h.Data[2, 2] = 1;
            return h;
        }
    }

    public static class CvInvoke
    {
        /// <summary>Writes the inverse of src into dst; returns 0 (dst zeroed) when src is singular, else 1.</summary>
        public static double cvInvert(IntPtr src, IntPtr dst, SOLVE_METHOD method)
        {
            double[,] s = Matrix<double>.FromPtr(src).Data;
            double[,] d = Matrix<double>.FromPtr(dst).Data;
            double[,] inv = Pixels.Invert(s);
            for (int r = 0; r < d.GetLength(0); r++)
                for (int c = 0; c < d.GetLength(1); c++)
                    d[r, c] = inv == null ? 0 : inv[r, c];
            return inv == null ? 0 : 1;
        }
    }
}
