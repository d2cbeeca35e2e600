/*
 * Clusters rotated boxes into card groups and picks one representative box per group.
 * CardScanSizeResultManager sends each box to the first CardScanResultManager whose running
 * average size is within a relative tolerance, or starts a new one. Each of those managers then
 * files the box into a GroupOfResult. Once all boxes are added, getBestSizeManager picks the
 * manager covering the most total area below a paper-area limit. AnalyseGroups on that manager
 * computes group stats, derives a preferred card area and minimum size, orders the groups row by
 * row, and returns each group's result closest to that area.
 */
using Cyotek.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;

namespace Valrovex.Pelritix.Scanner {
    public class CardScanResultManager {
        /// <summary>
        /// Target card area, set by FindPreferredCardSize3 as the mean of two estimates; each
        /// group's preferred result is the one whose area is closest to it.
        /// </summary>
        private float _prefferedCardSize;
        /// <summary>
        /// Minimum width and height forced onto each group's preferred result; set only by
        /// FindPreferredCardSize2.
        /// </summary>
        private float _prefWidth;
        private float _prefHeight;
        /// <summary>
        /// Running sums over every added box: _totalWidth takes the shorter side and _totalHeight
        /// the longer, so the averages do not depend on orientation.
        /// </summary>
        private double _totalWidth;
        private double _totalHeight;
        private int _totalResults;
        /// <summary>
        /// Sums of box center coordinates, used by similarCenter.
        /// </summary>
        private double _totalLeft;
        private double _totalTop;

        public override string ToString() {
            return "Cards: " + this.listOfGroupOfResults.Count.ToString() + " Results:" + this._totalResults.ToString() + " ~Area: " + this.avgArea().ToString();
        }

        /// <summary>
        /// Clears the groups and totals but leaves the preferred size values and UseSize unchanged.
        /// </summary>
        public void reset() {
            this.listOfGroupOfResults = new System.Collections.Generic.List<GroupOfResult>();
            this._totalResults = 0;
            this._totalWidth = 0;
            this._totalHeight = 0;
            this._totalLeft = 0;
            this._totalTop = 0;
        }
        public System.Collections.Generic.List<GroupOfResult> listOfGroupOfResults = new System.Collections.Generic.List<GroupOfResult>();
        /// <summary>
        /// Selects both the test used in IsSimilar and the grouping test used in addResult; true by
        /// default.
        /// </summary>
        public bool UseSize = true;

        public int NumberOfCards() {
            return this.listOfGroupOfResults.Count;
        }
        /// <summary>
        /// Mean number of results per group, e.g. 12 results in 4 groups gives 3.0; with no groups
        /// the double division yields NaN.
        /// </summary>
        public double WeightOfResult() {
            return (double)this._totalResults / (double)this.listOfGroupOfResults.Count;
        }
        /// <summary>
        /// The averages divide by the result count, so before any result they are NaN, and every
        /// comparison in similarSize or similarCenter is then false.
        /// </summary>
        public double avgWidht() {
            return this._totalWidth / this._totalResults;
        }
        public double avgHeight() {
            return this._totalHeight / this._totalResults;
        }
        public double avgTop() {
            return this._totalTop / this._totalResults;
        }
        public double avgLeft() {
            return this._totalLeft / this._totalResults;
        }
        /// <summary>
        /// Equals avgHeight times avgWidht: e.g. sums of 400 and 300 over 4 results give 120000 /
        /// 16 = 7500.
        /// </summary>
        public double avgArea() {
            return (this._totalHeight * this._totalWidth) / (this._totalResults * this._totalResults);
        }

        /// <summary>
        /// tolerance is a fraction of the average, not an absolute amount.
        /// </summary>
        public bool IsSimilar(MCvBox2D box, double tolerance) {
            if (this.UseSize) {
                return this.similarSize(box, tolerance);
            } else {
                return this.similarCenter(box, tolerance);
            }
        }
        /// <summary>
        /// Puts the shorter side in w and the longer in h, matching how addResult stores totals,
        /// then requires each to lie strictly inside average ± tolerance; e.g. an average width of
        /// 100 with tolerance 0.1 accepts w only in (90, 110).
        /// </summary>
        private bool similarSize(MCvBox2D box, double tolerance) {
            double w = box.size.Width;
            double h = box.size.Height;
            if (w > h) {
                h = w;
                w = box.size.Height;
            }
            double ah = this.avgHeight();
            double aw = this.avgWidht();
            return (w > aw * (1 - tolerance)) &&
                (w < aw * (1 + tolerance)) &&
                (h > ah * (1 - tolerance)) &&
                (h < ah * (1 + tolerance));
        }
        /// <summary>
        /// The same relative band is applied to the center coordinates, so the allowed distance
        /// grows with position: an average X of 1000 with tolerance 0.1 accepts 900 to 1100, while
        /// an average near 0 accepts almost nothing.
        /// </summary>
        private bool similarCenter(MCvBox2D box, double tolerance) {
            double cl = box.center.X;
            double ct = box.center.Y;
            double acl = this.avgLeft();
            double act = this.avgTop();
            return (cl > acl * (1 - tolerance)) &&
                (cl < acl * (1 + tolerance)) &&
                (ct > act * (1 - tolerance)) &&
                (ct < act * (1 + tolerance));
        }

        /// <summary>
        /// Totals are updated before grouping, so the averages always include this box. The box
        /// joins the first group in list order that accepts it; if none does, or the list is empty,
        /// it starts a new group. With UseSize the group test is IsNear with 300, otherwise
        /// IsSimilarSize with 300000.
        /// </summary>
        public void addResult(MCvBox2D box, string desc) {
            this._totalResults++;
            if (box.size.Height > box.size.Width) {
                this._totalWidth += box.size.Width;
                this._totalHeight += box.size.Height;
            } else {
                this._totalWidth += box.size.Height;
                this._totalHeight += box.size.Width;
            }
            this._totalLeft += box.center.X;
            this._totalTop += box.center.Y;

            CardScanResult csr = new CardScanResult(box, desc);

            bool added = false;
            if (this.listOfGroupOfResults.Count != 0) {
                foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                    if (this.UseSize) {
                        if (gor.IsNear(csr, 300)) {
                            gor.addCardResult(csr);
                            added = true;
                            break;
                        }
                    } else {
                        if (gor.IsSimilarSize(csr, 300000)) {
                            gor.addCardResult(csr);
                            added = true;
                            break;
                        }
                    }

                }
            }
            if (!added) {
                GroupOfResult newGroup = new GroupOfResult();
                newGroup.addCardResult(csr);
                this.listOfGroupOfResults.Add(newGroup);
            }
        }
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);




        /// <summary>
        /// The area is scaled by 0.001 and rounded: a 200 by 150 box centred at (512.4, 80.6) gives
        /// "Center: (512, 81) Area: 30".
        /// </summary>
        public static string BoxDescription(MCvBox2D box) {
            return "Center: (" + box.center.X.ToString("0") + ", " +
                                box.center.Y.ToString("0") + ") Area: " +
                                (0.001 * box.size.Width * box.size.Height).ToString("0");
        }

        /// <summary>
        /// The order of steps matters. CalcStats fills the per-group values that the size estimates
        /// and sorts read. FindPreferredCardSize sorts groups by spread, so the position sort must
        /// come after it for the output to follow row order.
        /// </summary>
        public System.Collections.Generic.List<CardScanResult> AnalyseGroups() {
            // Stats acquisition
            foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                gor.CalcStats();
            }
            this.FindPreferredCardSize3();

            this.listOfGroupOfResults.Sort(this.sortGorByXYPosition);
            this.IdentifyGroupsPreferredResult();

            System.Collections.Generic.List<CardScanResult> retval = new System.Collections.Generic.List<CardScanResult>();

            foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                retval.Add(gor.preferredResult);
            }
            return retval;
        }

        /// <summary>
        /// Keeps the first result with the smallest area difference, since ties do not replace it.
        /// It then raises width and height to _prefWidth and _prefHeight on the chosen result's
        /// cardSize; sides that are already larger are left unchanged.
        /// </summary>
        public void IdentifyGroupsPreferredResult() {
            float diff;

            foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                float mindiff = float.MaxValue;
                foreach (CardScanResult csr in gor.lcsr) {
                    diff = System.Math.Abs(csr.cardSize.Width * csr.cardSize.Height - this._prefferedCardSize);
                    if (diff < mindiff) {
                        mindiff = diff;
                        gor.preferredResult = csr;
                    }
                }
                if (gor.preferredResult.cardSize.Width < this._prefWidth) {
                    gor.preferredResult.cardSize.Width = this._prefWidth;
                }
                if (gor.preferredResult.cardSize.Height < this._prefHeight) {
                    gor.preferredResult.cardSize.Height = this._prefHeight;
                }
            }
        }

        /// <summary>
        /// FindPreferredCardSize2 runs first because it is the only step that sets _prefWidth and
        /// _prefHeight. Its area is saved, then overwritten by FindPreferredCardSize, and the two
        /// are averaged, e.g. 20000 and 18000 give 19000.
        /// </summary>
        public void FindPreferredCardSize3() {
            this.FindPreferredCardSize2();
            float t = this._prefferedCardSize;
            this.FindPreferredCardSize();
            this._prefferedCardSize += t;
            this._prefferedCardSize /= 2;
        }
        /// <summary>
        /// The area is the mean of each group's biggest-size area. Width and height are the mean
        /// over groups of the biggest and average sizes, e.g. biggest heights 100 and 110 with
        /// averages 90 and 100 give 400 / 4 = 100. With no groups the float divisions give NaN.
        /// </summary>
        public void FindPreferredCardSize2() {
            int count = 0;
            float surface = 0;

            this._prefWidth = 0;
            this._prefHeight = 0;

            foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                count++;
                this._prefHeight += gor.biggestSize.Height + gor.avgSize.Height;
                this._prefWidth += gor.biggestSize.Width + gor.avgSize.Width;
                surface += gor.biggestSize.Height * gor.biggestSize.Width;
            }
            this._prefferedCardSize = surface / count;
            this._prefHeight /= (2 * count);
            this._prefWidth /= (2 * count);
        }

        public void FindPreferredCardSize() {
            // select the most low std dev group and average the card sizes of the most visible cards
            // but we only average across groups that have at leat three cards

            this.listOfGroupOfResults.Sort(this.sortGorByMinSD);

            // The count is taken before filtering, for the fallback that averages over every
            // group.
            int gorCount = this.listOfGroupOfResults.Count;

            int count = 0;
            float surface = 0;


            // first find across one group because if group size are closed the standard dev will look nice
            foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                // Groups are sorted by ascending spread, so this takes the one or two steadiest
                // groups that have at least three results.
                if (gor.lcsr.Count >= 3) {
                    count++;
                    surface += gor.avgSize.Height * gor.avgSize.Width;
                    if (count == 2) {
                        break;
                    }
                }
            }
            // Reached only when no group has three results; it takes up to three groups with at
            // least two.
            if (count == 0) {
                // then lower selection
                foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                    if (gor.lcsr.Count >= 2) {
                        count++;
                        surface += gor.avgSize.Height * gor.avgSize.Width;
                        if (count == 3) {
                            break;
                        }
                    }
                }
            }
            if (count > 0) {
                this._prefferedCardSize = surface / count;
            } else {
                // No group has two results, so surface is still zero here and the average area of
                // every group is averaged.
                foreach (GroupOfResult gor in this.listOfGroupOfResults) {
                    surface += gor.avgSize.Height * gor.avgSize.Width;
                }
                this._prefferedCardSize = surface / gorCount;
            }
        }
        /// <summary>
        /// Row-major order with a 300-unit band. Y decides when the centers differ by more than 300
        /// vertically; otherwise X decides when they differ by more than 300; otherwise they count
        /// as equal. E.g. a at (500, 100) and b at (100, 250): Y differs by 150 and X by 400, so a
        /// sorts after b.
        /// </summary>
        public int sortGorByXYPosition(GroupOfResult a, GroupOfResult b) {
            float xpos = a.avgCenter.X - b.avgCenter.X;
            float ypos = a.avgCenter.Y - b.avgCenter.Y;
            if (ypos < -300) {
                return -1;
            }
            if (ypos > 300) {
                return 1;
            }
            if (xpos < -300) {
                return -1;
            }
            if (xpos > 300) {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Sorts ascending by the sum of the width and height standard deviations, so the most
        /// consistent groups come first.
        /// </summary>
        public int sortGorByMinSD(GroupOfResult a, GroupOfResult b) {
            if ((a.sdSize.Width + a.sdSize.Height) < (b.sdSize.Width + b.sdSize.Height)) {
                return -1;
            }
            if ((a.sdSize.Width + a.sdSize.Height) > (b.sdSize.Width + b.sdSize.Height)) {
                return 1;
            }
            return 0;
        }
    }

    public class CardScanSizeResultManager {
        /// <summary>
        /// Among managers whose average area is below PaperSizeArea, returns the one with the
        /// largest group count times area, e.g. 4 groups of 20000 (80000) beats 10 groups of 5000
        /// (50000). A lone manager is returned even if its area is too large. With several managers
        /// and none qualifying, or with none at all, the result is null.
        /// </summary>
        public CardScanResultManager getBestSizeManager(double PaperSizeArea) {
            CardScanResultManager retval = null;

            double value = 0;
            foreach (CardScanResultManager csrm in this._LstOfCSRM) {
                double area = csrm.avgArea();
                if (area < PaperSizeArea) {

                    if (csrm.listOfGroupOfResults.Count * area > value) {
                        retval = csrm;
                        value = csrm.listOfGroupOfResults.Count * csrm.avgArea();
                    }
                }
                if (retval == null) {
                    if (this._LstOfCSRM.Count == 1) {
                        retval = this._LstOfCSRM[0];
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Each entry is a cluster of similar-size boxes; new entries keep UseSize true, so
        /// IsSimilar compares sizes.
        /// </summary>
        private System.Collections.Generic.List<CardScanResultManager> _LstOfCSRM = new System.Collections.Generic.List<CardScanResultManager>();
        public double sizeTolerance {
            get {
                return this._sizeTolerance;
            }
            set {
                this._sizeTolerance = value;
            }
        }
        /// <summary>
        /// The initial value is read from the shared ScanParams instance once, when this object is
        /// created.
        /// </summary>
        private double _sizeTolerance = ScanParams.Instance.sizeTolerance;

        public void reset() {
            this._LstOfCSRM = new System.Collections.Generic.List<CardScanResultManager>();
        }

        public void addResults(CropElem[] ces) {
            foreach (CropElem ce in ces) {
                this.addResult(ce.box, ce.description);
            }
        }
        /// <summary>
        /// Tries managers in creation order and adds the box to the first similar one, else starts
        /// a new manager, so a box can land in an earlier cluster even when a later one is closer.
        /// </summary>
        public void addResult(MCvBox2D box, string desc) {
            bool found = false;
            foreach (CardScanResultManager csrm in this._LstOfCSRM) {
                if (csrm.IsSimilar(box, this._sizeTolerance)) {
                    csrm.addResult(box, desc);
                    found = true;
                    break;
                }
            }
            if (!found) {
                CardScanResultManager csrm = new CardScanResultManager();
                csrm.addResult(box, desc);
                this._LstOfCSRM.Add(csrm);
            } 
        }
    }
}
