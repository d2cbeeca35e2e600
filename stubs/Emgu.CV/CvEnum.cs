// Stand-in for Emgu CV 2.x (Emgu.CV.CvEnum): the enumerations the callers pass, with OpenCV's values.
namespace Emgu.CV.CvEnum
{
    /// <summary>Interpolation used when pixels are resampled.</summary>
    public enum INTER
    {
        CV_INTER_NN = 0,
        CV_INTER_LINEAR = 1,
        CV_INTER_CUBIC = 2,
    }

    /// <summary>Contour finding: LINK_RUNS returns every outer and hole border as a point list.</summary>
    public enum CHAIN_APPROX_METHOD
    {
        CV_LINK_RUNS = 5,
    }

    /// <summary>LIST: all contours, with no hierarchy (chained by HNext).</summary>
    public enum RETR_TYPE
    {
        CV_RETR_LIST = 1,
    }

    /// <summary>Order of the points of a convex hull.</summary>
    public enum ORIENTATION
    {
        CV_CLOCKWISE = 1,
    }

    public enum SOLVE_METHOD
    {
        CV_LU = 0,
    }

    /// <summary>DEFAULT: the matrix maps source to destination.</summary>
    public enum WARP
    {
        CV_WARP_DEFAULT = 0,
    }
}
