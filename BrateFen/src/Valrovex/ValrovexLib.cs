/*
 * Prepares a card image for hashing. GetHashRegions loads the file, turns it to portrait
 * grayscale, can crop it to a centred box and to its significant contours, then cuts the whole,
 * centre and four corner regions, each scaled to 32×32. With OptionAddColors it also averages four
 * border strips of the colour image into one packed word, each byte quantized by
 * ConvertColorTo6Bits. The public flags must be set before the call, since they are read during
 * it. StdCardSize separately classifies an image size into a card-size category.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows;
using System.Drawing;
using System.ServiceProcess;
using PelritixLib;
using GarteLix;

#region EMGUCV
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.CV.CvEnum;
#endregion

using log4net;

namespace Valrovex
{
    /// <summary>
    /// Container filled by GetHashRegions. Every image except origin is 32×32 grayscale, and origin
    /// is set only in ValidationMode.
    /// </summary>
    public class HashRegions
    {
        public Image<Gray, byte> all;
        public Image<Gray, byte> center;
        public Image<Gray, byte>[] corners;
        public Image<Gray, byte> origin;
        public uint BordersColorsHash;
        public HashRegions()
        {
            corners = new Image<Gray, byte>[4];
        }
    }

    public class StdCardSize
    {
        public enum CardSize { Standard, OPeeCheeMini, GameDayTall, ChampMini, WrestlingStars, Post, Jumbo, PostCard, Other = 255 }
        /// <summary>
        /// Swaps the sides so height is the longer one, then tests exclusive ranges in order, with
        /// the first match winning. For example, 1100×800 and 800×1100 both give Standard, and any
        /// size outside all ranges gives Other.
        /// </summary>
        public static CardSize GetCardSize(int height, int width)
        {
            CardSize result = CardSize.Other;
            if (height < width)
            {
                int tmp = width;
                width = height;
                height = tmp;
            }
            if (height > 1000 && height < 1200 && width > 700 && width < 900)
                result = CardSize.Standard;
            else if (height > 1356 && height < 1556 && width > 700 && width < 900)
                result = CardSize.Standard;
            else if (height > 850 && height < 1050 && width > 587 && width < 788)
                result = CardSize.OPeeCheeMini;
            else if (height > 738 && height < 956 && width > 363 && width < 600)
                result = CardSize.ChampMini;
            else if (height > 738 && height < 956 && width > 363 && width < 600)
                result = CardSize.ChampMini;
            else if (height > 738 && height < 956 && width > 363 && width < 600)
                result = CardSize.ChampMini;
            else if (height > 738 && height < 956 && width > 363 && width < 600)
                result = CardSize.ChampMini;
            else if (height > 2050 && height < 2250 && width > 1450 && width < 1650)
                result = CardSize.PostCard;
            return result;
        }
    }

    public class PrepareImageForHash
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Fill values for the areas uncovered when rotating the grayscale and colour images.
        /// </summary>
        Gray myGray = new Gray(0);
        Bgr BgrGray = new Bgr(System.Drawing.Color.Gray);

        /// <summary>
        /// Thresholds on each channel's share of R+G+B, used to quantize a colour to 0..3 per
        /// channel.
        /// </summary>
        double ColorLevel3 = 0.64;
        double ColorLevel2 = 0.32;
        double ColorLevel0;
        double ColorLevel1 = 0.16;
        public bool doStdSize = false;
        public bool RemoveMeaningLessBorders = false;
        public bool ValidationMode = false;
        public bool OptionAddColors = false;

        /// <summary>
        /// Trimmed from both sides of the standard crop box, so the default 10 gives 730×1030.
        /// </summary>
        public int margin = 10;

        public INTER interpolation = INTER.CV_INTER_CUBIC;

        /// <summary>
        /// Returns null when loading fails. An exception thrown after Result is created is logged
        /// and the partly filled object is returned.
        /// </summary>
        public HashRegions GetHashRegions(String FilePath)
        {
            HashRegions Result = null;
            try
            {
                Image<Bgr, byte> ImgBgr = new Image<Bgr, byte>(FilePath);
                Image<Gray, byte> resultGray = ImgBgr.Convert<Gray, byte>();


                if (resultGray.Height < resultGray.Width)
                    // Tourner pour etre en portrait
                    resultGray = resultGray.Rotate(90, myGray, false);

                MCvBox2D boxToUI;

                boxToUI = new MCvBox2D();
                boxToUI.center.X = resultGray.Width / 2.0F;
                boxToUI.center.Y = resultGray.Height / 2.0F;

                // Centred crop to at most 730×1030 (default margin); for example, 800×1100 becomes
                // 730×1030, while a smaller image keeps its size.
                if (doStdSize)
                {
                    boxToUI.size.Width = (float)Math.Min(resultGray.Width, 750 - 2 * margin);
                    boxToUI.size.Height = (float)Math.Min(resultGray.Height, 1050 - 2 * margin);
                    resultGray = resultGray.Copy(boxToUI);
                }
                else
                {
                    boxToUI.size.Width = (float)resultGray.Width;
                    boxToUI.size.Height = (float)resultGray.Height;
                }


                // The image is smoothed by down- and up-sampling before Canny so noise yields
                // fewer edges. The crop is the bounding rectangle of the points of every contour
                // longer than 100, so small specks do not widen it.
                if (RemoveMeaningLessBorders == true)
                {
                    // On fouille dans la carte a la recherche d'un contour significatif
                    Image<Gray, Byte> candy = resultGray.PyrDown().PyrUp().Canny(80, 180);
                    using (MemStorage store = new MemStorage())
                    {
                        Seq<System.Drawing.Point> RealContours = new Seq<System.Drawing.Point>(store);
                        Contour<System.Drawing.Point> contours =
                            candy.FindContours(CHAIN_APPROX_METHOD.CV_LINK_RUNS,
                                                RETR_TYPE.CV_RETR_LIST, store);
                        for (Contour<System.Drawing.Point> c = contours; c != null; c = c.HNext)
                        {
                            if (c.Perimeter > 100)
                            {
                                foreach (System.Drawing.Point p in c)
                                    RealContours.Push(p);
                            }
                        }
                        resultGray = resultGray.Copy(RealContours.BoundingRectangle);
                    }
                }
                Result = new HashRegions();
                if (ValidationMode)
                    Result.origin = resultGray;
                Result.all = resultGray.Resize(32, 32, interpolation);
                // On prend tout le centre
                MCvBox2D box;
                box = new MCvBox2D();
                box.center.X = resultGray.Width / 2.0F;
                box.center.Y = resultGray.Height / 2.0F;
                // A square whose side is half the height; at 730×1030 that is 515×515 around the
                // middle.
                box.size.Width = box.size.Height = resultGray.Height / 2.0F;
                Result.center = resultGray.Copy(box).Resize(32, 32, interpolation);

                // Ensuite les 4 coins
                // Plus petit coté/2 : Bord = 50% des 2 cotes / 33.3% de la diagonale
                MCvBox2D boxCorner;
                boxCorner = new MCvBox2D();
                // Each corner square has a side of half the width (365 at 730 wide), placed flush
                // in its corner. The later steps move only the coordinates that change, in the
                // order top-left, top-right, bottom-left, bottom-right.
                boxCorner.size.Width = boxCorner.size.Height = resultGray.Width / 2.0F;
                boxCorner.center.X = boxCorner.size.Width / 2.0F;
                boxCorner.center.Y = boxCorner.size.Width / 2.0F;

                Result.corners[0] = resultGray.Copy(boxCorner).Resize(32, 32, interpolation);
                boxCorner.center.X = resultGray.Width - (boxCorner.size.Width / 2.0F);
                Result.corners[1] = resultGray.Copy(boxCorner).Resize(32, 32, interpolation);
                boxCorner.center.X = boxCorner.size.Width / 2.0F;
                boxCorner.center.Y = resultGray.Height - (boxCorner.size.Width / 2.0F);
                Result.corners[2] = resultGray.Copy(boxCorner).Resize(32, 32, interpolation);
                boxCorner.center.X = resultGray.Width - (boxCorner.size.Width / 2.0F);
                Result.corners[3] = resultGray.Copy(boxCorner).Resize(32, 32, interpolation);

                // The colour image is rotated separately because the strips are taken from it, not
                // from the cropped grayscale image.
                if (OptionAddColors)
                {
                    if (ImgBgr.Height < ImgBgr.Width)
                        // Tourner pour etre en portrait
                        ImgBgr = ImgBgr.Rotate(90, BgrGray, false);

                    MCvBox2D boxBorders;

                    boxBorders = new MCvBox2D();
                    boxBorders.size.Width = resultGray.Width;
                    boxBorders.size.Height = 80;

                    // Pour calculer l'average haut
                    boxBorders.center.X = 0.5F * ImgBgr.Width;
                    // For a 1100-tall image the centre is at 65, so the 80-row strip spans rows
                    // 25..105, starting (1100−1050)/2 rows from the top.
                    boxBorders.center.Y = 0.5F * (ImgBgr.Height - 1050 + 80);
                    ImgBgr.Copy(boxBorders).AvgSdv(out Bgr Avg, out MCvScalar sdv);
                    // Each colour is shifted left after it is stored, so top ends in bits 31-24,
                    // bottom in 23-16, left in 15-8 and right in 7-0.
                    Result.BordersColorsHash = ConvertColorTo6Bits(Avg);
                    Result.BordersColorsHash <<= 8;

                    // Pour calculer l'average bas
                    boxBorders.center.Y = 0.5F * (ImgBgr.Height - 1050 - 80) + 1050;
                    ImgBgr.Copy(boxBorders).AvgSdv(out Avg, out sdv);
                    Result.BordersColorsHash |= ConvertColorTo6Bits(Avg);
                    Result.BordersColorsHash <<= 8;

                    boxBorders.size.Width = 80;
                    boxBorders.size.Height = resultGray.Height;

                    // Pour calculer l'average gauche
                    boxBorders.center.X = 0.5F*(ImgBgr.Width - 750 + 80);
                    boxBorders.center.Y = 0.5F * ImgBgr.Height;
                    ImgBgr.Copy(boxBorders).AvgSdv(out Avg, out sdv);
                    Result.BordersColorsHash |= ConvertColorTo6Bits(Avg);
                    Result.BordersColorsHash <<= 8;

                    // Pour calculer l'average droit
                    boxBorders.center.X = 0.5F * (ImgBgr.Width - 750 - 80) + 750;
                    ImgBgr.Copy(boxBorders).AvgSdv(out Avg, out sdv);
                    Result.BordersColorsHash |= ConvertColorTo6Bits(Avg);
                }
            }
            catch (Exception e)
            {
                log.Error("GetHashRegions", e);
            }
            return Result;
        }

        /// <summary>
        /// Normalizes each channel to its share of the total, with 0.1 added so black does not
        /// divide by zero and quantizes to 0. For example, B 50, G 100, R 150 gives shares 0.17,
        /// 0.33 and 0.50, so blue 1, green 2, red 2, encoded as 0x29. A neutral grey (each about
        /// 0.33) gives 0x2A.
        /// </summary>
        private byte ConvertColorTo6Bits(Bgr avg)
        {
            int result = 0;
            double sum = avg.Blue + avg.Red + avg.Green + 0.1;
            avg.Blue = avg.Blue / sum;
            avg.Red = avg.Red / sum;
            avg.Green = avg.Green / sum;

            // On remplit la premiere boite avec RED
            if (avg.Red > ColorLevel3)
                result = 3;
            else if (avg.Red > ColorLevel2)
                result = 2;
            else if (avg.Red > ColorLevel1)
                result = 1;

            // Red moves up two bits before green fills the low bits, and up two more before blue,
            // giving the red-green-blue bit order that ColorEncoded reads.
            result = result << 2;
            if (avg.Green > ColorLevel3)
                result = result | 3;
            else if (avg.Green > ColorLevel2)
                result = result | 2;
            else if (avg.Green > ColorLevel1)
                result = result | 1;

            result = result << 2;
            if (avg.Blue > ColorLevel3)
                result = result | 3;
            else if (avg.Blue > ColorLevel2)
                result = result | 2;
            else if (avg.Blue > ColorLevel1)
                result = result | 1;

            return (byte)result;
        }

    }

}
