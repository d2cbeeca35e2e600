using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.Util;
using log4net;
using Emgu.CV.Structure;
using Emgu.CV.Util;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// Groups card detections by the bounding box of their centers and by area range. CalcStats
    /// must be called after adding results before the averages and standard deviations are used.
    /// </summary>
    public class GroupOfResult
    {
        /// <summary>
        /// Start at the opposite extremes, so the first added result sets both minimum and maximum.
        /// </summary>
        public float MinX = float.MaxValue;
        public float MinY = float.MaxValue;
        public float MaxX = float.MinValue;
        public float MaxY = float.MinValue;
        public double MinA = double.MaxValue;
        public double MaxA = double.MinValue;

        public PointF avgCenter; //average center
        public PointF sdCenter; //std dev center

        public float avgAngle;

        public SizeF avgSize; //average size
        public SizeF biggestSize; //biggest size
        public SizeF sdSize; //std dev size

        public CardScanResult preferredResult;
        public List<CardScanResult> lcsr = new List<CardScanResult>();

        /// <summary>
        /// Distance between the average centers. It needs CalcStats to have run on both groups.
        /// </summary>
        public float distance(GroupOfResult other)
        {
            float dx = other.avgCenter.X - avgCenter.X;
            float dy = other.avgCenter.Y - avgCenter.Y;
            return (float)Math.Sqrt( dx*dx + dy*dy);
        }
        public int addCardResult(CardScanResult csr)
        {
            if (csr.cardCenter.X < MinX) MinX = csr.cardCenter.X;
            if (csr.cardCenter.X > MaxX) MaxX = csr.cardCenter.X;
            if (csr.cardCenter.Y < MinY) MinY = csr.cardCenter.Y;
            if (csr.cardCenter.Y > MaxY) MaxY = csr.cardCenter.Y;
            if (csr.area > MaxA) MaxA = csr.area;
            if (csr.area < MinA) MinA = csr.area;
            lcsr.Add(csr);
            return lcsr.Count;
        }

        /// <summary>
        /// Tests the center against the group's box of centers grown by limit on every side. The
        /// bounds are strict, and an empty group never matches.
        /// </summary>
        public bool IsNear(CardScanResult csr, float limit)
        {
           return ((csr.cardCenter.X > (MinX - limit)) && (csr.cardCenter.X < (MaxX + limit)) &&
                    (csr.cardCenter.Y > (MinY - limit)) && (csr.cardCenter.Y < (MaxY + limit)));
        }

        /// <summary>
        /// Area is width times height, so limit is in squared units. For example, with an area
        /// range of 5000 to 5200 and a limit of 300, areas from 4700 to 5500 match, not inclusive.
        /// </summary>
        public bool IsSimilarSize(CardScanResult csr, double limit)
        {
            return ((csr.area > (MinA - limit)) && (csr.area < (MaxA + limit)));
        }

        /// <summary>
        /// Population standard deviation, dividing by the count. An empty group leaves all stats at
        /// zero.
        /// </summary>
        public void CalcStats()
        {
            avgCenter.X = 0; avgCenter.Y = 0; avgSize.Width = 0; avgSize.Height = 0;
            biggestSize.Width = 0; biggestSize.Height = 0;
            sdCenter.X = 0; sdCenter.Y = 0; sdSize.Width = 0; sdSize.Height = 0;
            avgAngle = 0;
            if (lcsr.Count > 0)
            {
                foreach (CardScanResult csr in lcsr)
                {
                    avgCenter.X += csr.cardCenter.X;
                    avgCenter.Y += csr.cardCenter.Y;
                    avgSize.Width += csr.cardSize.Width;
                    avgSize.Height += csr.cardSize.Height;
                    // Biggest is chosen by area, and the width and height are copied from that
                    // same result.
                    if ((csr.cardSize.Width * csr.cardSize.Height) > (biggestSize.Width * biggestSize.Height))
                    {
                        biggestSize.Width = csr.cardSize.Width;
                        biggestSize.Height = csr.cardSize.Height;
                    }
                    // A plain arithmetic mean of the angles, with no wrap-around handling.
                    avgAngle += csr.angle;
                }
                avgCenter.X /= lcsr.Count; avgCenter.Y /= lcsr.Count;
                avgSize.Width /= lcsr.Count; avgSize.Height /= lcsr.Count;
                avgAngle /= lcsr.Count;
                foreach (CardScanResult csr in lcsr)
                {
                    sdSize.Width += (float)Math.Pow(((double)(avgSize.Width - csr.cardSize.Width)),2);
                    sdSize.Height += (float)Math.Pow(((double)(avgSize.Height - csr.cardSize.Height)), 2);
                    sdCenter.X += (float)Math.Pow(((double)(csr.cardCenter.X - avgCenter.X)), 2);
                    sdCenter.Y += (float)Math.Pow(((double)(csr.cardCenter.Y - avgCenter.Y)), 2);
                }
                sdCenter.X /= lcsr.Count;
                sdCenter.Y /= lcsr.Count;
                sdSize.Width /= lcsr.Count;
                sdSize.Height /= lcsr.Count;
                sdCenter.X = (float)Math.Sqrt(sdCenter.X);
                sdCenter.Y = (float)Math.Sqrt(sdCenter.Y);
                sdSize.Width = (float)Math.Sqrt(sdSize.Width);
                sdSize.Height = (float)Math.Sqrt(sdSize.Height);
            }
        }
    }
    public class CardScanResult
    {
        public PointF cardCenter;
        public SizeF cardSize;
        public float angle;
        public double area;
        public string description;

        public CardScanResult(MCvBox2D box, string desc)
        {
            angle = box.angle;
            cardCenter = new PointF(box.center.X, box.center.Y);
            cardSize = new SizeF(box.size);
            // Computed once from the box size, so it does not follow later changes to cardSize.
            area = (cardSize.Height) * (cardSize.Width);
            description = desc;
        }

        /// <summary>
        /// Squared distance, which avoids a square root when only comparing.
        /// </summary>
        public double DistanceSquare(CardScanResult csr)
        {
            double dx = (csr.cardCenter.X - cardCenter.X);
            double dy = (csr.cardCenter.Y - cardCenter.Y);
            return (dx * dx) + (dy * dy);
        }

        public PointF[] getCorners()
        {
            Emgu.CV.Structure.MCvBox2D bMin = new Emgu.CV.Structure.MCvBox2D(cardCenter, cardSize, angle);

            return bMin.GetVertices();
        }

        public Rectangle MinAreaRect()
        {
            MCvBox2D bMin = new MCvBox2D(cardCenter, cardSize, angle);

            return bMin.MinAreaRect();
        }
    }
}
