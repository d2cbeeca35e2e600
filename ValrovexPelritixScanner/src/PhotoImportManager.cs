/*
 * Turns photos or scans of cards into cropped card images and writes the records that describe
 * them. Each PhotoCard holds one card's recto and verso data: image files, corner points, import
 * type, display scale and size text. The corners come from DetectPhotoCorners or from the caller.
 * GetImage then cuts out each side, using a perspective warp for photo types and a rotated
 * bounding box otherwise, and applies that side's rotation. SaveCards runs this for every card
 * that has both images, resizes each result to IdealBiggestSize and saves it as JPEG, writing
 * group and card records to a session file that is kept only when every save succeeds.
 */
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Valrovex.PelritixLib;
using log4net;
using PelritixLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// One card in an import, with each setting kept once for the recto side and once for the verso
    /// side.
    /// </summary>
    public class PhotoCard
    {
        /// <summary>
        /// Holds the image file names and rotations set through SetImage; AddCard creates it, so a
        /// PhotoCard made any other way has it null until assigned.
        /// </summary>
        public Card card;
        /// <summary>
        /// Corner points in source-image pixels. The photo path expects them ordered upper-left,
        /// upper-right, bottom-right, bottom-left, which is the order ReorderCorners and the
        /// full-image fallback produce.
        /// </summary>
        public Point[] RectoCorners;
        public Point[] VersoCorners;
        /// <summary>
        /// GetImage reads this to choose between the perspective warp and the bounding-box crop.
        /// </summary>
        public PhotoImportType RectoImportType;
        public PhotoImportType VersoImportType;
        /// <summary>
        /// When true, GetImageFromPhoto resizes the warped image so its sides match cardRatio.
        /// </summary>
        public bool AdjustProp;
        public bool Borderless;
        /// <summary>
        /// Parsed by splitting on single spaces and using tokens 0 and 2, so "2.5 x 3.5" gives
        /// "2.5" and "3.5"; with fewer than three tokens the size-based methods fall back to their
        /// defaults.
        /// </summary>
        public string CardSize;
        /// <summary>
        /// Factor between source-pixel corners and displayed corners, applied by GetScaledCorners.
        /// </summary>
        public double showScaleRecto;
        public double showScaleVerso;
        /// <summary>
        /// Copied to card.CardsInPhoto when SaveCards writes the card record.
        /// </summary>
        public int CardsInSet = 1;

        /// <summary>
        /// In this and the paired accessors below, true selects the recto field and false the verso
        /// field.
        /// </summary>
        public void SetImportType(bool IsRecto, PhotoImportType pit)
        {
            if (IsRecto)
                RectoImportType = pit;
            else
                VersoImportType = pit;
        }

        public PhotoImportType GetImportType(bool IsRecto)
        {
            if (IsRecto)
                return RectoImportType;
            else
                return VersoImportType;
        }

        public void SetCorners(bool IsRecto, Point[] corners)
        {
            if (IsRecto)
                RectoCorners = corners;
            else
                VersoCorners = corners;
        }

        public Point[] GetCorners(bool IsRecto)
        {
            if (IsRecto)
                return RectoCorners;
            else
                return VersoCorners;
        }

        /// <summary>
        /// Returns a new array, leaving the stored corners unchanged. The chosen side must hold at
        /// least four corners. Each coordinate is multiplied and truncated, so with scale 0.5 a
        /// corner at (101, 40) becomes (50, 20).
        /// </summary>
        public Point[] GetScaledCorners(bool IsRecto)
        {
            Point[] corners = new Point[4];
            for (int i = 0; i < 4; i++)
            {
                if (IsRecto)
                    corners[i] = new Point((int)(showScaleRecto * RectoCorners[i].X), 
                        (int)(showScaleRecto * RectoCorners[i].Y));
                else
                    corners[i] = new Point((int)(showScaleVerso * VersoCorners[i].X),
                        (int)(showScaleVerso * VersoCorners[i].Y));
            }
            return corners;
        }

        public void SetShowScale(bool IsRecto, double scale)
        {
            if (IsRecto)
                showScaleRecto = scale;
            else
                showScaleVerso = scale;
        }

        public double GetShowScale(bool IsRecto)
        {
            if (IsRecto)
                return showScaleRecto;
            else
                return showScaleVerso;
        }

        /// <summary>
        /// Gives the pixel length of the longer side of a saved image: 300 pixels per unit of the
        /// larger parsed dimension plus CardMargin, or 1050 plus CardMargin when no size parses. If
        /// sizeFromFraction returns 2.5 and 3.5 and the margin is 20, the result is 3.5 * 300 + 20
        /// = 1070.
        /// </summary>
        public int IdealBiggestSize()
        {
            int mini = (int)(1050 + ScanParams.Instance.CardMargin);
            if (!string.IsNullOrEmpty(CardSize))
            {
                var sizes = CardSize.Split(' ');
                if (sizes.Length > 2)
                {
                    var w = Card.sizeFromFraction(sizes[0]);
                    var h = Card.sizeFromFraction(sizes[2]);
                    if (w > h)
                        mini = (int)(w * 300 + ScanParams.Instance.CardMargin);
                    else
                        mini = (int)(h * 300 + ScanParams.Instance.CardMargin);
                }
            }
            // Never below 650: a size of 2 by 1 with no margin gives 600, which becomes 650.
            return Math.Max(mini, 650);
        }

        /// <summary>
        /// Returns the short side over the long side, so the value stays within 0 to 1 whichever
        /// order the size lists them in. For example, 3.5 by 2.5 gives 1.4, which is then inverted
        /// to about 0.714.
        /// </summary>
        public float cardRatio()    // w /h, smaller = card more elongated
        {
            var ret = 0.714f;
            if (!string.IsNullOrEmpty(CardSize))
            {
                var sizes = CardSize.Split(' ');
                if (sizes.Length > 2)
                {
                    var w = Card.sizeFromFraction(sizes[0]);
                    var h = Card.sizeFromFraction(sizes[2]);
                    // Sizes of 0.1 or less are treated as unparsed, which also avoids dividing by
                    // zero, and the 0.714 default stays.
                    if (w > 0.1 && h > 0.1)
                    {
                        ret = (float)(w / h);
                        if (ret > 1)
                            ret = 1.0f / ret;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds text such as 2.5" x 3.5" from tokens 0 and 2 of CardSize, or an empty string when
        /// it can't; SaveCards stores it as the card's Dimensions.
        /// </summary>
        internal string ValrovexCardSize()
        {
            string ret = "";
            if (!string.IsNullOrEmpty(CardSize))
            {
                var sizes = CardSize.Split(' ');
                if (sizes.Length > 2)
                    ret = sizes[0] + "\" x " + sizes[2] + "\"";
            }
            return ret;
        }

        /// <summary>
        /// Replaces that side's image record with a new one, so any earlier rotation for that side
        /// is lost. The card must already exist, which AddCard ensures. The rotation given here is
        /// applied after cropping in GetImageFromScan and GetImageFromPhoto.
        /// </summary>
        public void SetImage(bool IsRecto, string filename, float initialRotation)
        {
            var order = new CardImage();
            order.fileName = filename;
            order.rotation = initialRotation;
            if (IsRecto)
                card.recto = order;
            else
                card.verso = order;
        }
        /// <summary>
        /// Returns 0 for a side with no image yet, and the crop methods then skip rotating.
        /// </summary>
        internal float GetRotation(bool IsRecto)
        {
            float rotation = 0;
            if (IsRecto && card.recto != null)
                rotation = card.recto.rotation;
            if (!IsRecto && card.verso != null)
                rotation = card.verso.rotation;
            return rotation;
        }
    }

    /// <summary>
    /// Owns the PhotoCards of one import, keyed by the caller's index, and drives detection,
    /// cropping and saving for them.
    /// </summary>
    public class PhotoImportManager
    {
        /// <summary>
        /// Used only to record a failed perspective warp in GetImageFromPhoto.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Dictionary<int, PhotoCard> photoCards;
        private MCScan _mcScan;
        /// <summary>
        /// Holds the same ScanParams.Instance object that the other methods read directly;
        /// SaveCards uses this field for the output folder.
        /// </summary>
        private ScanParams scanParams = ScanParams.Instance;
        /// <summary>
        /// Fill colour for the corners that rotating a cropped image leaves uncovered.
        /// </summary>
        internal Bgr BgrGray = new Bgr(System.Drawing.Color.Gray);

        public PhotoImportManager(MCScan mcScan)
        {
            _mcScan = mcScan;
            photoCards = new Dictionary<int, PhotoCard>();
        }

        /// <summary>
        /// For a new index, creates the PhotoCard and its Card, links the group and counts it once
        /// in group.cardCnt, so group must not be null here. For an existing index, it keeps the
        /// card and group and only copies the common data again.
        /// </summary>
        public PhotoCard AddCard(int index, Card commonInfos, GroupOfCards group)
        {
            PhotoCard pc;
            if (!photoCards.ContainsKey(index))
            {
                pc = new PhotoCard();
                pc.card = new Card();
                pc.card.group = group;
                group.cardCnt++;
                photoCards.Add(index, pc);
            }
            else
            {
                pc = photoCards[index];
            }
            pc.card.CopyCommons(commonInfos);
            return pc;
        }

        /// <summary>
        /// Replaces the dictionary with an empty one; the cardCnt values raised by AddCard stay as
        /// they are.
        /// </summary>
        public void Reset()
        {
            photoCards = new Dictionary<int, PhotoCard>();
        }

        /// <summary>
        /// Moves every card to g and copies the session's current common data into each,
        /// overwriting what AddCard copied.
        /// </summary>
        internal void UpdateGroup(GroupOfCards g)
        {
            foreach (KeyValuePair<int, PhotoCard> dic in photoCards)
            {
                dic.Value.card.group = g;
                dic.Value.card.CopyCommons(_mcScan.ScanSess.commonInfos);
            }
        }

        /// <summary>
        /// Counts cards that have both a recto and a verso image, the same test SaveCards uses to
        /// decide which cards get image files.
        /// </summary>
        public int RectoVersoCount
        {
            get
            {
                int cnt = 0;
                foreach (KeyValuePair<int, PhotoCard> dic in photoCards)
                {
                    Card c = dic.Value.card;
                    if (c.recto != null && c.verso != null)
                        cnt++;
                }
                return cnt;
            }
        }

        /// <summary>
        /// An unknown index is ignored, and the group's cardCnt is not lowered.
        /// </summary>
        internal void RemoveCard(int index)
        {
            if (photoCards.ContainsKey(index))
                photoCards.Remove(index);
        }

        /// <summary>
        /// WholePhoto and IndividualPictures take the perspective path; every other type takes the
        /// bounding-box path. The caller keeps ownership of source and receives a new image to
        /// dispose.
        /// </summary>
        internal Image<Bgr, byte> GetImage(PhotoImportType type, PhotoCard pc, bool IsRecto, Image<Bgr, byte> source)
        {
            Image<Bgr, byte> image = null;
            // A photo of one card is straightened from its corners (perspective), as a whole
            // photo is.
            if (type == PhotoImportType.WholePhoto || type == PhotoImportType.IndividualPictures)
                image = GetImageFromPhoto(pc, IsRecto, source);
            else
                image = GetImageFromScan(pc, IsRecto, source);
            return image;
        }

        /// <summary>
        /// Fits the smallest rotated rectangle around the corners, so any number of points works.
        /// It then copies that box with a margin and applies the side's rotation.
        /// </summary>
        internal Image<Bgr, byte> GetImageFromScan(PhotoCard pc, bool IsRecto, Image<Bgr, byte> source)
        {
            Point[] corners = pc.GetCorners(IsRecto);
            MCvBox2D minRect;
            // Every contour point lives in this storage, so the rectangle is computed before the
            // storage is released.
            using (var storage = new MemStorage()) //allocate storage for contour approximation
            {
                Contour<Point> contour = new Contour<Point>(storage);
                for (int i = 0; i < corners.Length; ++i)
                {
                    contour.Push(corners[i]);
                }
                minRect = contour.GetMinAreaRect();
            }
            // Turns the box by 90-degree steps, swapping width and height each time, until its
            // angle lies within ±11 degrees. A box of 100 by 60 at -85 degrees becomes 60 by 100
            // at 5 degrees, so the copy stays close to upright.
            MCvBox2D flipRect = new MCvBox2D(minRect.center, minRect.size, minRect.angle);
            float tempSize;
            while (flipRect.angle > 11)
            {
                flipRect.angle -= 90;
                tempSize = flipRect.size.Height;
                flipRect.size.Height = flipRect.size.Width;
                flipRect.size.Width = tempSize;
            }
            while (flipRect.angle < -11)
            {
                flipRect.angle += 90;
                tempSize = flipRect.size.Height;
                flipRect.size.Height = flipRect.size.Width;
                flipRect.size.Width = tempSize;
            }
            // CardMargin is added once to each full side, so each edge gains half of it.
            flipRect.size.Width += ScanParams.Instance.CardMargin;
            flipRect.size.Height += ScanParams.Instance.CardMargin;
            // When the box and the source have the same orientation, width is capped by the source
            // width and height by the source height. Otherwise each side is capped by the source's
            // other dimension, keeping the box no larger than the image in either direction.
            if(flipRect.size.Height > flipRect.size.Width && source.Height > source.Width ||
                flipRect.size.Width > flipRect.size.Height && source.Width > source.Height)
            {
                flipRect.size.Width = Math.Min(flipRect.size.Width, source.Width);
                flipRect.size.Height = Math.Min(flipRect.size.Height, source.Height);
            }
            else
            {
                flipRect.size.Width = Math.Min(flipRect.size.Width, source.Height);
                flipRect.size.Height = Math.Min(flipRect.size.Height, source.Width);
            }
            Image<Bgr, byte> image;
            image = source.Copy(flipRect);
            // Rotating resamples into a new image, so it runs only for a nonzero angle.
            if(pc.GetRotation(IsRecto) != 0)
                image = image.Rotate(pc.GetRotation(IsRecto), BgrGray, false);
            return image;
        }

        /// <summary>
        /// Warps the corner quadrilateral into an upright rectangle, widened by a margin that is
        /// measured in the straightened view and projected back into the photo. The corners must be
        /// in the order FindWarpDestPts assumes.
        /// </summary>
        internal Image<Bgr, byte> GetImageFromPhoto(PhotoCard pc, bool IsRecto, Image<Bgr, byte> source)
        {
            Point[] corners = pc.GetCorners(IsRecto);
            PointF[] srcs = new PointF[4];
            for (int i = 0; i < 4; i++)
                srcs[i] = new PointF((float)corners[i].X, (float)corners[i].Y);
            // The target rectangle starts at the origin and uses the longer of each pair of
            // opposite sides.
            PointF[] destWarpRect = FindWarpDestPts(srcs);
            var homographyMatrix = CameraCalibration.GetPerspectiveTransform(srcs, destWarpRect);
            HomographyMatrix invertHomography = new HomographyMatrix();
            // The inverse maps points in the straightened view back to source-photo coordinates.
            CvInvoke.cvInvert(homographyMatrix.Ptr, invertHomography.Ptr, Emgu.CV.CvEnum.SOLVE_METHOD.CV_LU);
            PointF[] destConvertRect = new PointF[4];
            // destWarpRect[0] is always (0, 0), so these sums equal the rectangle's width and
            // height.
            float width = destWarpRect[2].X + destWarpRect[0].X;
            float height = destWarpRect[2].Y + destWarpRect[0].Y;
            double maxSize = width > height ? width : height;
            // The margin is half of CardMargin for a long side of 1050 and grows in proportion:
            // CardMargin 40 with a long side of 2100 gives 0.5 * 40 * 2100 / 1050 = 40 pixels on
            // each edge.
            float margin = (float)(0.5 * ScanParams.Instance.CardMargin * maxSize / 1050);
            destConvertRect[0] = new PointF(-margin, -margin);
            destConvertRect[1] = new PointF(width + margin, -margin);
            destConvertRect[2] = new PointF(width + margin, height + margin);
            destConvertRect[3] = new PointF(-margin, height + margin);
            // Projects the rectangle, enlarged by the margin on every edge, back into the photo,
            // giving a larger quadrilateral around the card.
            invertHomography.ProjectPoints(destConvertRect);
            // Sizes the output from the enlarged quadrilateral, so the final warp maps it to an
            // upright rectangle at the origin with the margin included.
            var destConvertRect2 = FindWarpDestPts(destConvertRect);
            width = destConvertRect2[2].X;
            height = destConvertRect2[2].Y;
            var matrix = CameraCalibration.GetPerspectiveTransform(destConvertRect, destConvertRect2);
            Image<Bgr, byte> image = null;
            try
            {
                // Pixels that map from outside the photo are filled black. The card then occupies
                // the top-left width by height area, which the next lines cut out.
                Image<Bgr, byte> imageWarp = source.WarpPerspective(matrix, INTER.CV_INTER_CUBIC, WARP.CV_WARP_DEFAULT, new Emgu.CV.Structure.Bgr(0, 0, 0));
                MCvBox2D flipRect = new MCvBox2D();
                flipRect.size.Width = width;
                flipRect.size.Height = height;
                flipRect.center.X = width * 0.5f;
                flipRect.center.Y = height * 0.5f;
                image = imageWarp.Copy(flipRect);
                imageWarp.Dispose();
                // Keeps the longer side and sets the shorter to ratio times it. For 1000 wide by
                // 1500 high with ratio 0.714, width becomes about 1071 and height stays 1500.
                if (pc.AdjustProp)
                {
                    var ratio = pc.cardRatio();
                    if (height > width)
                        width = ratio * height;
                    else
                        height = ratio * width;
                    image = image.Resize((int)width, (int)height, INTER.CV_INTER_CUBIC);
                }
                if (pc.GetRotation(IsRecto) != 0)
                    image = image.Rotate(pc.GetRotation(IsRecto), BgrGray, false);
            }
            catch (Exception e)
            {
                // On any failure, the whole source is returned rotated but uncropped, so saving
                // can go on with an image instead of stopping.
                log.Error("SetImageFromPhoto", e);
                image = source.Rotate(pc.GetRotation(IsRecto), BgrGray, false);
            }

            return image;
        }

        /// <summary>
        /// Assumes the order upper-left, upper-right, bottom-right, bottom-left. Top 100, bottom
        /// 110, left 150 and right 140 give the rectangle (0,0), (110,0), (110,150), (0,150).
        /// </summary>
        private PointF[] FindWarpDestPts(PointF[] srcs)
        { //find the output image size
            PointF[] pts = new PointF[4];
            //top side width
            double dx = srcs[1].X - srcs[0].X;
            double dy = srcs[1].Y - srcs[0].Y;
            double topWidth = Math.Sqrt(dx * dx + dy * dy);

            //bottom side width
            dx = srcs[2].X - srcs[3].X;
            dy = srcs[2].Y - srcs[3].Y;
            double bottomWidth = Math.Sqrt(dx * dx + dy * dy);

            float maxWidth = (float)Math.Max(topWidth, bottomWidth);

            //left side height
            dx = srcs[3].X - srcs[0].X;
            dy = srcs[3].Y - srcs[0].Y;
            double leftHeight = Math.Sqrt(dx * dx + dy * dy);

            //right side height
            dx = srcs[2].X - srcs[1].X;
            dy = srcs[2].Y - srcs[1].Y;
            double rightHeight = Math.Sqrt(dx * dx + dy * dy);

            float maxHeight = (float)Math.Max(leftHeight, rightHeight);

            pts[0] = new PointF(0, 0);
            pts[1] = new PointF(maxWidth, 0);
            pts[2] = new PointF(maxWidth, maxHeight);
            pts[3] = new PointF(0, maxHeight);

            return pts;
        }

        /// <summary>
        /// Puts four points in the order the warp needs. The smallest X+Y becomes upper-left and
        /// the largest becomes bottom-right, with the earliest index winning ties. Of the two
        /// points left, the one with the larger X becomes upper-right. For (10,200), (10,10),
        /// (300,20), (310,210) the sums are 210, 20, 320 and 520, giving (10,10), (300,20),
        /// (310,210), (10,200).
        /// </summary>
        internal Point[] ReorderCorners(Point[] corners)
        {
            Point[] ret = new Point[4];
            // Starts above any sum a real image coordinate pair reaches, so the first point always
            // replaces it.
            int minus = 2000000;
            int upper_left = 0;
            int bottom_right = 0;
            int topmost = 0, bottom_most = 0;
            int margin = 0;

            for (int i = 0; i < 4; i++)
            {
                int cur = corners[i].X + corners[i].Y;
                if (cur < minus)
                {
                    minus = cur;
                    upper_left = i;
                }
                // bottom_right holds the running largest sum, and topmost holds the index of the
                // point that has it.
                if (cur > bottom_right)
                {
                    bottom_right = cur;
                    topmost = i;
                }
            }

            ret[0] = new Point(corners[upper_left].X + margin, corners[upper_left].Y + margin);
            ret[2] = new Point(corners[topmost].X + margin, corners[topmost].Y + margin);
            // Both Remove calls take out one entry each, leaving the two points that are neither
            // upper-left nor bottom-right.
            List<int> left = new List<int>() { 0, 1, 2, 3 };
            left.Remove(upper_left);
            left.Remove(topmost);
            int upper_right = (corners[left[0]].X > corners[left[1]].X) ? left[0] : left[1];
            left.Remove(upper_right);
            ret[1] = new Point(corners[upper_right].X + margin, corners[upper_right].Y + margin);
            bottom_most = left[0];
            ret[3] = new Point(corners[bottom_most].X + margin, corners[bottom_most].Y + margin);

            return ret;
        }
        /// <summary>
        /// Looks for a near-rectangular outline on a reduced, smoothed grayscale copy and removes
        /// nested or overlapping finds. It scales the first survivor back to full size and stores
        /// it as the side's corners. When nothing is found, the whole image is used, and in both
        /// cases the side is marked IndividualPictures.
        /// </summary>
        internal void DetectPhotoCorners(PhotoCard pc, bool recto, Image<Bgr, byte> oriImg)
        {
            // Step 1 - Convert to grayscale - since we'll be using Canny
            Image<Gray, Byte> gray = oriImg.Convert<Gray, Byte>();
            // Two halvings leave a quarter-size image, so ratio 0.25 maps detected points back; a
            // third halving for large images changes it to 0.125.
            gray = gray.PyrDown().PyrDown();
            // Lowers the resolution a little bit, hopefully this will be a form of pre-process filter
            float ratio = 0.25f;
            if (gray.Width > 1000 || gray.Height > 1000)
            {
                gray = gray.PyrDown();
                ratio = 0.125f;
            }
            // Bilateral smoothing reduces texture while keeping strong edges sharp for Canny.
            gray = gray.SmoothBilatral(5, 25, 25);

            // At ratio 0.25 the smallest accepted contour area is 2.5% of the reduced image;
            // maxSize marks outlines covering 92% or more, which are treated as the image border
            // during deduplication.
            double minSize = ratio * 0.1 * gray.Width * gray.Height;
            double maxSize = 0.92 * gray.Width * gray.Height;
            List<Point[]> detectedQuads = new List<Point[]>(); // all found rects
            // Canny will tend to produce noisy result, therefore we reduce noise using 
            // pyrDown and pyrUp
            Image<Gray, Byte> cannyEdges = null;
            // After the blur from PyrDown and PyrUp, any pixel above 32 becomes 255, turning faint
            // edge traces into solid strokes.
            Gray _thrLo = new Gray(32);
            Gray _thrUp = new Gray(255);
            // Threshold pairs run from strict to loose. Quads accumulate across passes, so one
            // card found in several passes gives duplicates that the overlap step below removes;
            // more than six quads end the search.
            double[] cannyThrLo = new double[] { 80, 40, 20, 10, 5 };
            double[] cannyThrHi = new double[] { 160, 80, 40, 20, 10 };
            for (int signal = 0; signal < cannyThrLo.Length; signal++)
            {
                double cannyThreshold = cannyThrLo[signal];
                double cannyThresholdLinking = cannyThrHi[signal];
                // Step 2 - Canny + pyramidal =  Edge Detection
                cannyEdges = gray.Canny(cannyThreshold, cannyThresholdLinking);
                // downsampling to reduce noise
                cannyEdges = cannyEdges.PyrDown().PyrUp();
                cannyEdges._ThresholdBinary(_thrLo, _thrUp);
                // Now everything should be represented by pencil strokes

                using (MemStorage storage = new MemStorage()) //allocate storage for contour approximation
                {
                    // CV_RETR_LIST returns every contour as a flat list walked through HNext, so
                    // outlines inside other outlines are examined too.
                    for (Contour<Point> contours = cannyEdges.FindContours(
                        Emgu.CV.CvEnum.CHAIN_APPROX_METHOD.CV_LINK_RUNS, Emgu.CV.CvEnum.RETR_TYPE.CV_RETR_LIST, storage);
                        contours != null; contours = contours.HNext)
                    {
                        // A tolerance of 1% of the perimeter merges small wiggles so a card
                        // outline can reduce to four points.
                        Contour<Point> approxPoly = contours.ApproxPoly(contours.Perimeter * 0.01, storage);
                        if (approxPoly.Area > minSize)  // remove tiny squares
                        {
                            Point[] pts = approxPoly.ToArray();
                            // no need to dispose of old contoures, it should be automatically taken care of, 
                            // by storage
                            if (pts.Length > 4)
                            {
                                // A convex hull can drop the extra points on a bulging outline; a
                                // hull that still isn't four points is discarded below.
                                pts = approxPoly.GetConvexHull(ORIENTATION.CV_CLOCKWISE).ToArray(); //approximates into filled rectangle
                            }
                            if(pts.Length == 4)
                            {
                                // angle check should be independent of absolute size
                                bool isAngleOk = true;
                                // The closed polyline gives four sides, and each angle between
                                // neighbouring sides must fall within 22.5 degrees of a right
                                // angle for the quad to count.
                                LineSegment2D[] sidesTemp = PointCollection.PolyLine(pts, true);
                                for(int k = 0; k < sidesTemp.Length; k++)
                                {
                                    double angle = Math.Abs(sidesTemp[(k + 1) % sidesTemp.Length].GetExteriorAngleDegree(sidesTemp[k]));
                                    if (angle < 67.5 || angle > 112.5)
                                    {
                                        isAngleOk = false;
                                        break;
                                    }
                                }
                                if (isAngleOk)
                                    detectedQuads.Add(pts);
                            }
                        }
                    }
                }
                // Contours were released with their storage; the edge image of each pass is
                // disposed here.
                cannyEdges.Dispose();
                if (detectedQuads.Count > 6)
                    break;
            }
            gray.Dispose();
            // Reordering happens in reduced coordinates so the overlap tests and the final scaling
            // work on ordered corners.
            if (detectedQuads.Count > 0)
            {
                for (int i = 0; i < detectedQuads.Count; i++)
                    detectedQuads[i] = ReorderCorners(detectedQuads[i]);
            }
            if (detectedQuads.Count > 1)// remove duplicate rectangle,
            {  //by finding whether a rectangle is inside another one and remove the smaller one.
                // Walks backward so removals at or after i don't affect the indices still to be
                // visited.
                for (int i = detectedQuads.Count - 1; i >= 0; i--)
                {
                    Point[] curQuad = detectedQuads[i];
                    double curQuadArea = TrigoUtil.PolygonArea(curQuad);
                    bool overlap = false;
                    // Declared outside the loop so that, after break, it still points at the quad
                    // that overlaps curQuad.
                    int curQuadIdx = 0;
                    while(curQuadIdx < detectedQuads.Count)
                    {
                        if (i == curQuadIdx)
                        {
                            curQuadIdx++;
                            continue;
                        }
                        overlap = TrigoUtil.ConvexPolyOverlap(detectedQuads[curQuadIdx], curQuad);
                        if (!overlap)
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                overlap = TrigoUtil.IsPointInsideConvexPoly(detectedQuads[curQuadIdx], curQuad[j]);
                                if (overlap)
                                    break;
                            }
                        }
                        if (overlap)
                            break;
                        curQuadIdx++;
                    }
                    if(overlap)
                    {
                        double detQuadArea = TrigoUtil.PolygonArea(detectedQuads[curQuadIdx]);
                        // The larger of the two is kept, unless it reaches maxSize. For example, a
                        // quad covering 95% of the image that contains a card-sized quad is
                        // removed, and the card remains.
                        if ((curQuadArea < detQuadArea && detQuadArea < maxSize) || curQuadArea >= maxSize)
                            detectedQuads.Remove(curQuad);
                        else
                            detectedQuads.Remove(detectedQuads[curQuadIdx]);
                    }
                }
            }

            // Points are divided by ratio to return to full resolution: x = 120 at ratio 0.25
            // becomes 480.
            float margin = 0;
            if(detectedQuads.Count > 0)
            {
                // With several quads left, only the first is used.
                Point[] detected = detectedQuads[0];
                pc.SetImportType(recto, PhotoImportType.IndividualPictures);
                for (int i = 0; i < detected.Length; i++)
                {
                    detected[i].X = (int)(detected[i].X / ratio - margin);
                    detected[i].Y = (int)(detected[i].Y / ratio - margin);
                }
                pc.SetCorners(recto, detected);
            }
            else
            {
                // Full-image corners in the same order ReorderCorners produces, so
                // GetImageFromPhoto can still warp them.
                pc.SetImportType(recto, PhotoImportType.IndividualPictures);
                Point[] corners = new Point[4];
                corners[0] = new Point(0, 0);
                corners[1] = new Point(oriImg.Width, 0);
                corners[2] = new Point(oriImg.Width, oriImg.Height);
                corners[3] = new Point(0, oriImg.Height);
                pc.SetCorners(recto, corners);
            }
        }
        /// <summary>
        /// Returns true only when the output folder exists and every image it tried to save
        /// succeeded. Cards without both images get no files, but their records are still written.
        /// </summary>
        internal bool SaveCards()
        {
            bool ret = false;
            var folder = scanParams.FolderCardOutput;
            folder = _mcScan.ValidateImagesFolder(folder);
            // When the validated folder is missing, nothing is written and false is returned.
            if (Directory.Exists(folder))
            {
                // A new GUID names the session file, so each call writes a separate record file.
                string sessionName = System.IO.Path.Combine(folder, System.Guid.NewGuid().ToString());
                // Saved so that a failed run can give the storage positions back.
                int startPosition = _mcScan.ScanSess.commonInfos.storeBox.position;
                List<GroupOfCards> newGroups = new List<GroupOfCards>();
                using (StreamWriter sessionOut = new StreamWriter(sessionName + ".Tempkgc"))
                {
                    bool sresult = true;
                    foreach (KeyValuePair<int, PhotoCard> dic in photoCards)
                    {
                        PhotoCard pc = dic.Value;
                        Card card = pc.card;
                        // Only complete pairs advance the store position and produce images.
                        if (card.recto != null && card.verso != null)
                        {
                            _mcScan.ScanSess.commonInfos.storeBox.position++;
                            var source = new Image<Bgr, byte>(card.recto.fileName);
                            var resultImg = GetImage(pc.RectoImportType, pc, true, source);
                            source.Dispose();
                            int h = resultImg.Rows, w = resultImg.Cols;
                            // Scales the longer side to mini and the other in proportion, using
                            // integer division: 1500 high by 1000 wide with mini 1070 gives 713
                            // wide by 1070 high.
                            int mini = pc.IdealBiggestSize();
                            if (h > w)
                            {
                                w = w * mini / h;
                                h = mini;
                            }
                            else
                            {
                                h = h * mini / w;
                                w = mini;
                            }
                            using (var sizedImg = resultImg.Resize(w, h, INTER.CV_INTER_CUBIC))
                            {
                                resultImg.Dispose();
                                // In export mode the exporter supplies the next front name;
                                // otherwise the file is the card GUID plus "r.jpg" in the output
                                // folder.
                                string imageName = _mcScan.ScanSess.exportToFile == null
                                    ? Path.Combine(folder, card.guid + "r.jpg")
                                    : _mcScan.ScanSess.exportToFile.getNextFrontName();
                                sresult = _mcScan.SaveJPeg(sizedImg, imageName);
                            }
                            // The verso is processed only after the recto saved successfully.
                            if (sresult)
                            {
                                source = new Image<Bgr, byte>(card.verso.fileName);
                                resultImg = GetImage(pc.VersoImportType, pc, false, source);
                                source.Dispose();
                                h = resultImg.Rows;
                                w = resultImg.Cols;
                                mini = pc.IdealBiggestSize();
                                if (h > w)
                                {
                                    w = w * mini / h;
                                    h = mini;
                                }
                                else
                                {
                                    h = h * mini / w;
                                    w = mini;
                                }
                                using (var sizedImg = resultImg.Resize(w, h, INTER.CV_INTER_CUBIC))
                                {
                                    resultImg.Dispose();
                                    string imageName = _mcScan.ScanSess.exportToFile == null
                                        ? Path.Combine(folder, card.guid + "v.jpg")
                                        : _mcScan.ScanSess.exportToFile.getNextBackName();
                                    sresult = _mcScan.SaveJPeg(sizedImg, imageName);
                                }
                            }
                        }
                        // A failure stops before this card's record is written.
                        if (!sresult)
                            break;
                        if (card.group != null)
                        {
                            // kgcsaved makes each group's record appear once, from the first of
                            // its cards that reaches this point, including across earlier
                            // successful calls.
                            if (!card.group.kgcsaved)
                            {
                                if (!string.IsNullOrEmpty(card.group.fowardInfo))
                                    card.group.Description = card.category + " " + _mcScan.QRDecoder.
                                        QRCodeDescription(card.group.fowardInfo);
                                else
                                    card.group.Description = card.ToString("Common");
                                sessionOut.WriteLine(card.group.kgc());
                                card.group.kgcsaved = true;
                                // Kept so that a failed run can clear kgcsaved on these groups.
                                newGroups.Add(card.group);
                            }
                        }
                        // Set just before the record is written, so the record carries the card
                        // size text and the card count.
                        card.Dimensions = pc.ValrovexCardSize();
                        card.CardsInPhoto = pc.CardsInSet;
                        sessionOut.WriteLine(card.kgc());
                    }
                    // The loop exits on the first failure, so the last sresult is false exactly
                    // when some save failed.
                    ret = sresult;
                }
                // The temporary file gets the .kgc name only when it is complete. In export mode,
                // or when a save failed, it is deleted instead, and a failed save gives back the
                // positions and group records it took, for the next try.
                if (ret && _mcScan.ScanSess.exportToFile == null)
                    File.Move(sessionName + ".Tempkgc", sessionName + ".kgc");
                else
                    File.Delete(sessionName + ".Tempkgc");
                // Groups written in this run become unsaved again, and the store position returns
                // to its starting value.
                if (!ret)
                {
                    newGroups.ForEach(g => g.kgcsaved = false);
                    _mcScan.ScanSess.commonInfos.storeBox.position = startPosition;
                }
            }
            return ret;
        }
    }
}
