/*
 * Finds rectangles in a colour scan that could be cards and returns them as rotated boxes. A
 * CropReceipe, parsed from comma-separated text, controls the whole run: pyramid smoothing, then
 * reduction to one channel, more smoothing, and then one or more binary thresholds. For each
 * thresholded image, FindContoursUsingConvexhull fits a minimum-area rectangle around the convex
 * hull of every contour. It keeps only boxes whose size lies within the configured limits and
 * whose angle is near a right angle. Each accepted box is turned so its tilt lies within about 11
 * degrees, then grown by ScanParams.Instance.CardMargin.
 */
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Valrovex.Pelritix.Scanner
{
  /// <summary>
  /// Pairs a found box with a tag of the form "BT" plus the threshold that produced it.
  /// </summary>
  public class CropElem
    {
    public string description;
    public Emgu.CV.Structure.MCvBox2D box;
    public CropElem(Emgu.CV.Structure.MCvBox2D b, string desc)
      {
      box = b;
      description = desc;
      }
    } // class CropElem

  public class CropReceipe
    {
    public int prePyramids;
    public string codeGrayMethod;
    public int postPyramids;
    public int thresFrom;
    public int thresTo;
    public int thresStep;
    public bool BinaryInv;
    private string _Text;
    public CropReceipe() { }

    /// <summary>
    /// Parses the recipe at once through the Text setter.
    /// </summary>
    public CropReceipe(string csvcmd)
      {
      Text = csvcmd;
      }

    public string Text
      {
      get { return _Text; }
      // Fields are filled from comma-separated values in this order: prePyramids, codeGrayMethod,
      // postPyramids, thresFrom, thresTo, thresStep and an optional inversion flag. With fewer
      // than six values only _Text changes. A number that fails to parse becomes 0.
      set
        {
        _Text = value;
        string[] vals = value.Split(',');
        if (vals.Length >= 6)
          {
          Int32.TryParse(vals[0].Trim(), out prePyramids);
          codeGrayMethod = vals[1].Trim();
          Int32.TryParse(vals[2].Trim(), out postPyramids);
          Int32.TryParse(vals[3].Trim(), out thresFrom);
          Int32.TryParse(vals[4].Trim(), out thresTo);
          Int32.TryParse(vals[5].Trim(), out thresStep);
          if (vals.Length > 6) {
            int iInverted;
            Int32.TryParse(vals[6].Trim(), out iInverted);
            // Any nonzero seventh value, for example "1", sets BinaryInv.
            BinaryInv = iInverted != 0;
            }
          }
        }
      }
    }

  public class ScanCardCropper
    {
	  /// <summary>
	  /// Height limits apply to the longer side of a box and width limits to the shorter side,
	  /// whatever its orientation.
	  /// </summary>
	  private float _minWidth = 420f;
    private float _maxWidth = 1500f;
    private float _minHeight = 780f;
    private float _maxHeight = 2100f;

    private Emgu.CV.Structure.Gray _grayMaxval = new Gray(255.0);
    public ScanCardCropper ()
      {
      }

    /// <summary>
    /// The argument order interleaves minimum and maximum values and differs from the order of the
    /// field declarations.
    /// </summary>
    public void SetMinMaxSize(float minWidth, float minHeight, float maxWidth, float maxHeight)
      {
      _minWidth = minWidth;
      _minHeight = minHeight;
      _maxWidth = maxWidth;
      _maxHeight = maxHeight;
      }
    public override string ToString()
      {
      return "ScanCardCropper sizes from (" + _minWidth.ToString("0") + "," + _minHeight.ToString("0") + ") to (" + _maxWidth.ToString("0") + "," + _maxHeight.ToString("0") + ") Added margin: " + ScanParams.Instance.CardMargin.ToString("0");
      }

    /// <summary>
    /// Returns every accepted box from every threshold pass, so the same card can appear several
    /// times with different "BT" tags.
    /// </summary>
    public CropElem[] FindPossibleCards(Image<Bgr, byte> imgSrc, CropReceipe receipe)
      {
      List<CropElem> result = new List<CropElem>();
      Image<Bgr, byte> imgWork = imgSrc.Clone();

      Image<Gray, byte> imgGray;
      // tune up by dimiishing resolution (better read code)
      for (int i = 0; i < receipe.prePyramids; i++)
        {
        // Each PyrDown/PyrUp round halves and then restores the resolution, which blurs fine
        // detail before segmentation.
        imgWork = imgWork.PyrDown().PyrUp();
        }

      // A null, empty or unknown code falls to plain grayscale. "M" uses the same HSV value
      // channel as "V" but takes the mixed-threshold branch below.
      switch (receipe.codeGrayMethod)
        {
        case "R":
          imgGray = imgWork[2];
          break;
        case "G":
          imgGray = imgWork[1];
          break;
        case "B":
          imgGray = imgWork[0];
          break;
        case "H":
          imgGray = imgWork.Convert<Hsv, byte>()[0];
          break;
        case "S":
          imgGray = imgWork.Convert<Hsv, byte>()[1];
          break;
        case "V":
        case "M":
          imgGray = imgWork.Convert<Hsv, byte>()[2];
          break;
        default:
          imgGray = imgWork.Convert<Gray, byte>();
          break;
        }

      for (int i = 0; i < receipe.postPyramids; i++)
        {
        imgGray = imgGray.PyrDown().PyrUp();
        }

      // now divide and conquer all contours

      if (receipe.codeGrayMethod != "M")
      {
        // The scan runs from thresFrom toward thresTo, including thresTo, in either direction.
        // Equal bounds run no pass at all. For example, 60,100,20 tries 60, 80 and 100.
        for (int treshold = receipe.thresFrom; 
          (receipe.thresTo > receipe.thresFrom && treshold <= receipe.thresTo) || 
          (receipe.thresTo < receipe.thresFrom && treshold >= receipe.thresTo); 
          treshold += receipe.thresStep)
          {
          // The inverse threshold turns pixels at or below the level white, so dark shapes become
          // the contours.
          using (Image<Gray, byte> cannyEdges = imgGray.Clone().ThresholdBinaryInv(new Gray(treshold), _grayMaxval))
            {
            result.AddRange(FindContoursUsingConvexhull(cannyEdges,treshold));
            }
          }
        }
      else
      {
        // mix 2 tresholds (for inverted (white on back) etc... 
        using (Image<Gray, byte> imgTresh1 = imgGray.Clone().ThresholdBinary(new Gray(receipe.thresFrom), _grayMaxval))
        {
          // ORing the two masks marks pixels either above thresFrom or at or below thresTo, so
          // both light and dark regions are kept. The tag becomes "BT-1".
          using (Image<Gray, byte> imgTresh = imgGray.Clone().ThresholdBinaryInv(new Gray(receipe.thresTo), _grayMaxval).Or(imgTresh1))
            {
            result.AddRange(FindContoursUsingConvexhull(imgTresh,-1));
            }
        }

      }

      imgWork.Dispose();
      imgGray.Dispose();

      // Forces collection so that the native buffers of intermediate images from the pyramid and
      // conversion chains are released by their finalizers.
      GC.Collect();
      GC.WaitForPendingFinalizers();

      return result.ToArray();
      }

    /// <summary>
    /// Same filtering as FindContoursUsingConvexhull, but each contour is first reduced to a
    /// polygon with a tolerance of 5% of its perimeter. It needs at least four vertices before a
    /// rectangle is fitted.
    /// </summary>
    private CropElem[] FindContours(Image<Gray, byte> imgWork, int treshold)
      {
      int deltaRejet = 0;
      int deltaAccepte = 0;
      List<CropElem> result = new List<CropElem>();
      using (MemStorage storage = new MemStorage())
        {
        // CV_RETR_LIST returns all contours, nested ones included, as a flat chain walked through
        // HNext. The storage owns the contour memory, and boxes are copied out as structs before
        // it is disposed.
        Contour<Point> contours = imgWork.FindContours(CHAIN_APPROX_METHOD.CV_LINK_RUNS, RETR_TYPE.CV_RETR_LIST, storage);
        for (; contours != null; contours = contours.HNext)
          {
          deltaRejet++;
          Contour<Point> currentContour = contours.ApproxPoly(contours.Perimeter * 0.05, storage);
          if (currentContour.Total >= 4) // rejetons pas fait par contours (voir aussi seuil)
            {
            MCvBox2D box = currentContour.GetMinAreaRect();
            double height = box.size.Height;
            double width = box.size.Width;
            if (width > height)
              {
              height = width;
              width = box.size.Height;
              }

            // Tilts from 10 to 80 degrees after the modulo are skipped, so 45 is rejected and 5 or
            // 85 are kept.
            double angle = Math.Abs(box.angle)%90.0;
            if (height >= _minHeight && height <= _maxHeight)
              {
              if (width >= _minWidth && width <= _maxWidth)
                {
                if (!(angle < 10 || angle > 80))
                continue;
                while (box.angle > 11)
                  {
                  box.angle -= 90;
                  height = box.size.Height;
                  box.size.Height = box.size.Width;
                  box.size.Width = (float) height;
                  }
                while (box.angle < -11)
                  {
                  box.angle += 90;
                  height = box.size.Height;
                  box.size.Height = box.size.Width;
                  box.size.Width = (float)height;
                  }

                box.size.Height += ScanParams.Instance.CardMargin;
                box.size.Width += ScanParams.Instance.CardMargin;
                result.Add(new CropElem(box, "BT" + treshold));
                deltaAccepte++;
                }
              }
            }
          }
        }
      return result.ToArray();
      }


    /// <summary>
    /// Example: a box of 1600 wide by 900 high at -85 degrees measures 1600 by 900, which passes
    /// the default limits. It then turns once to 5 degrees, with Height 1600 and Width 900, and
    /// gains the margin on both sides.
    /// </summary>
    private CropElem[] FindContoursUsingConvexhull(Image<Gray, byte> imgWork, int treshold)
      {
      int deltaRejet = 0;
      int deltaAccepte = 0;
      List<CropElem> result = new List<CropElem>();
      using (MemStorage storage = new MemStorage())
        {
        Contour<Point> contours = imgWork.FindContours(CHAIN_APPROX_METHOD.CV_LINK_RUNS, RETR_TYPE.CV_RETR_LIST, storage);
        for (; contours != null; contours = contours.HNext)
          {
          deltaRejet++;
          // The convex hull smooths dents in the outline, so a card with a notched edge still gets
          // a full rectangle.
          MCvBox2D box = contours.GetConvexHull(ORIENTATION.CV_CLOCKWISE).GetMinAreaRect();
          double height = box.size.Height;
          double width = box.size.Width;
          if (width > height)
            {
            height = width;
            width = box.size.Height;
            }

          double angle = Math.Abs(box.angle) % 90.0;
          if (height >= _minHeight && height <= _maxHeight)
            {
            if (width >= _minWidth && width <= _maxWidth)
              {
              if (!(angle < 10 || angle > 80))
                continue;
              // Each 90-degree turn swaps width and height so the box still covers the same area.
              while (box.angle > 11)
                {
                box.angle -= 90;
                height = box.size.Height;
                box.size.Height = box.size.Width;
                box.size.Width = (float)height;
                }
              while (box.angle < -11)
                {
                box.angle += 90;
                height = box.size.Height;
                box.size.Height = box.size.Width;
                box.size.Width = (float)height;
                }

              // The margin is added to each full dimension, so with the box centre unchanged each
              // edge moves out by half of it.
              box.size.Height += ScanParams.Instance.CardMargin;
              box.size.Width += ScanParams.Instance.CardMargin;
              result.Add(new CropElem(box, "BT" + treshold));
              deltaAccepte++;
              }
            }
          }
        }
      return result.ToArray();
      }
    /// <summary>
    /// Logger named after ScanCardCropper.
    /// </summary>
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
