/*
 * Keeps one shared set of scan settings, created lazily on first use. It holds size bounds, the
 * tolerance, the card margin, cards per section and the output folder, plus three lists of
 * CropReceipe built from comma-separated lines. The white and black lists can be read and replaced
 * as newline-joined text. ToString dumps most of these values for display.
 */
using System;
using System.Collections.Generic;

namespace Valrovex.Pelritix.Scanner
{
    public sealed class ScanParams
    {

        private static object _syncRoot = new Object();
        /// <summary>
        /// volatile works with the lock in Instance so that a thread reading the field never sees a
        /// partly constructed object.
        /// </summary>
        private static volatile ScanParams _instance = null;

        public static ScanParams Instance
        {
            get
            {
                // The outer check avoids locking once the instance exists; the inner one stops a
                // second thread that was waiting on the lock from creating another instance.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new ScanParams();
                    }
                }

                return _instance;
            }

        }
        public double sizeTolerance = 0.15;
        public float MinWidth = 420F;
        public float MaxWidth = 1500F;
        public float MinHeight = 780F;
        public float MaxHeight = 2100F;
        public float CardMargin = 40F;
        public int CardsPerSection = 50;

        private ScanParams()
        {
            _whiteOrBlack65FReceipes = new List<CropReceipe>();
            _whiteOrBlack65FReceipes.Add(new CropReceipe("0,S,1,4,8,1"));
            _whiteOrBlack65FReceipes.Add(new CropReceipe("1,B,2,220,236,2"));
            _whiteOrBlack65FReceipes.Add(new CropReceipe("1,B,2,130,210,10"));

            _whiteReceipes = new List<CropReceipe>();
            _whiteReceipes.Add(new CropReceipe("0,M,1,40,28,0"));
            _whiteReceipes.Add(new CropReceipe("0,S,1,62,70,2"));
            _whiteReceipes.Add(new CropReceipe("0,V,1,50,65,5"));
            _whiteReceipes.Add(new CropReceipe("0,S,1,4,8,2"));
            _whiteReceipes.Add(new CropReceipe("0,B,1,220,236,4"));
            _whiteReceipes.Add(new CropReceipe("0,B,1,130,210,13"));
            _whiteReceipes.Add(new CropReceipe("0,R,1,198,202,2"));
            // Both fields point at one list, so black matches white until a setter assigns a new
            // list to one of them.
            _blackReceipes = _whiteReceipes;
        }
        public List<CropReceipe> WhiteReceipes { get { return _whiteReceipes; } }
        public List<CropReceipe> BlackReceipes { get { return _blackReceipes; } }
        public List<CropReceipe> WhiteOrBlack65FReceipes { get { return _whiteOrBlack65FReceipes; } }

        public string txWhiteReceipes
        {
            get
            {
                string text = "";
                foreach (CropReceipe r in _whiteReceipes)
                {
                    // Each entry ends with "\n", so the setter's split gives a trailing empty
                    // piece, which it skips.
                    text += r.Text + "\n";
                }
                return text;
            }
            set
            {
                // A new list is assigned rather than the old one cleared, so a list fetched
                // earlier through WhiteReceipes keeps its old entries.
                _whiteReceipes = new List<CropReceipe>();
                foreach (string one in value.Split(new char[] { '\n' }))
                {
                    if (!String.IsNullOrEmpty(one))
                    {
                        _whiteReceipes.Add(new CropReceipe(one));
                    }
                }
            }
        }
        public string txBlackReceipes
        {
            get
            {
                string text = "";
                foreach (CropReceipe r in _blackReceipes)
                {
                    text += r.Text + "\n";
                }
                return text;
            }
            set
            {
                _blackReceipes = new List<CropReceipe>();
                foreach (string one in value.Split(new char[] { '\n' }))
                {
                    if (!String.IsNullOrEmpty(one))
                    {
                        _blackReceipes.Add(new CropReceipe(one));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list on each call, white entries first, then black; while the two fields
        /// share one list, every entry appears twice.
        /// </summary>
        public List<CropReceipe> AllReceipes { get { List<CropReceipe> r = new List<CropReceipe>(); r.AddRange(_whiteReceipes); r.AddRange(_blackReceipes); return r; } }

        public string FolderCardOutput;
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("SizeTolerance: " + sizeTolerance.ToString("F2"));
            sb.AppendLine("MinWidth: " + MinWidth.ToString("F2"));
            sb.AppendLine("MaxWidth: " + MaxWidth.ToString("F2"));
            sb.AppendLine("MinHeight: " + MinHeight.ToString("F2"));
            sb.AppendLine("MaxHeight: " + MaxHeight.ToString("F2"));
            sb.AppendLine("CardMargin: " + CardMargin.ToString("F2"));
            // The recipe text already ends in a newline, so AppendLine adds a blank line.
            // CardsPerSection and the 65F list are not printed.
            sb.AppendLine("Black: " + txBlackReceipes);
            sb.AppendLine("White: " + txWhiteReceipes);
            return sb.ToString();
        }
        private List<CropReceipe> _whiteReceipes;
        private List<CropReceipe> _blackReceipes;
        private List<CropReceipe> _whiteOrBlack65FReceipes;
    }
}
