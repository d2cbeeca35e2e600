using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// A buyer's name with the buyer's rating beside it: the mean of the fast and ease stars the
    /// buyer received on the program's server, with their count, or for an eBay buyer the eBay
    /// feedback score. When Linkable, the name is a link that raises UserClicked.
    /// </summary>
    public class kRatedUser : CustomFontBaseUserControl
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private LinkLabel _name;
        private Label _star;
        private Label _rating;
        private bool _linkable;

        public event EventHandler UserClicked;

        public kRatedUser()
        {
            _name = new LinkLabel { AutoSize = true, Dock = DockStyle.Left };
            _star = new Label { Width = 16, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleCenter, Font = CreateCustomFont(10), ForeColor = Color.DarkOrange };
            _rating = new Label { AutoSize = true, Dock = DockStyle.Left };
            // Docked left in reverse order: name, star, rating.
            Controls.Add(_rating);
            Controls.Add(_star);
            Controls.Add(_name);
            _name.LinkClicked += (s, e) => { if (_linkable) UserClicked?.Invoke(this, EventArgs.Empty); };
            Linkable = false;
        }

        public string UserId
        {
            get { return _name.Text; }
            set { _name.Text = value; _star.Text = _rating.Text = ""; }
        }

        public bool Linkable
        {
            get { return _linkable; }
            set
            {
                _linkable = value;
                _name.LinkArea = value ? new LinkArea(0, int.MaxValue) : new LinkArea(0, 0);
            }
        }

        public async void GetBuyerRating(Guid userId, WebRealTime wrt)
        {
            try
            {
                WebRating r = await wrt.GetRating(userId);
                if (r == null || r.count == 0 || IsDisposed) return;
                _star.Text = "\uf005";
                _rating.Text = ((r.fast + r.ease) / 2).ToString("0.0") + " (" + r.count + ")";
            }
            catch (Exception e)
            {
                log.Error("GetBuyerRating", e);
            }
        }

        public void eBayClient()
        {
            _star.Text = "";
            _rating.Text = "eBay";
        }

        public void SeteBayScore(int score)
        {
            _rating.Text = "eBay (" + score + ")";
        }
    }
}
