/*
 * Shows a list of cards as tiles in a FlowLayoutPanel, keeping a pool of tile controls that is
 * reused on every reload instead of being rebuilt. SetCards frees the old images, reuses or
 * creates tiles, adds one per card and selects the first. Selection, clicks and most keys are
 * delegated to a FlowPanelHelper built on the same panel. F5 to F8 rotate the card images when
 * AllowRotations is set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    public class CardDetailsView : IDisposable
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The panel, the helper and the pool are all set to null by Dispose, so no member that
        /// reads them can be used afterwards.
        /// </summary>
        private FlowLayoutPanel _flp;
        private FlowPanelHelper _fph;
        private ContextMenuStrip _cms;

        // pool of krvDetails (cached elements)
        private List<KRectoVersoDetails> _krvds;

        /// <summary>
        /// Cancelled at the start of each SetCards and replaced at its end, so each card list gets
        /// a fresh source.
        /// </summary>
        CancellationTokenSource cts;

        public bool RotationMade = false;
        public bool AllowRotations = false;

        public CardDetailsView(FlowLayoutPanel flp, ContextMenuStrip cms)
        {
            _cms = cms;
            _flp = flp;
            _fph = new FlowPanelHelper(_flp);
            _krvds = new List<KRectoVersoDetails>();
        }

        public List<KRectoVersoDetails> krvdspool => _krvds;

        /// <summary>
        /// Builds a new list on each read. Tiles left in the pool but not re-added by SetCards have
        /// no parent, because the panel's Controls.Clear detached them.
        /// </summary>
        public List<KRectoVersoDetails> ActiveKrvds
        {
            get 
            { 
                List<KRectoVersoDetails> _activekrvds = new List<KRectoVersoDetails>();
                foreach (KRectoVersoDetails d in _krvds)
                {
                    if (d.Parent != null)       // not sure this test is usefull
                        _activekrvds.Add(d);
                }

                return _activekrvds;
            }
        }

        public FlowPanelSelectMode SelectMode
        {
            get { return _fph.SelectMode; }
            set { _fph.SelectMode = value; }
        }

        /// <summary>
        /// Clear screen and cache
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Controls are removed from the panel before the tiles are disposed.
                _flp.Controls.Clear();
                FreeKrvdsImages();      // This will release some memory !!
                foreach (KRectoVersoDetails k in _krvds)
                    k.Dispose();
                _krvds.Clear();
                _krvds = null;
                _flp = null;
                _fph = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public FlowPanelHelper fph
        {
            get { return _fph; }
        }

        public void SelectFirst()
        {
            _fph.SelectFirst();
        }

        /// <summary>
        /// Unlike SelectNone and SelectedCnt, which walk the whole pool including detached tiles.
        /// </summary>
        public void SelectAll()
        {
            // Walks only the tiles now shown.
            foreach (KRectoVersoDetails d in ActiveKrvds)
                d.Selected = true;
        }

        public void SelectNone()
        {
            foreach (KRectoVersoDetails d in _krvds)
                d.Selected = false;
        }

        public int SelectedCnt()
        {
            int cnt = 0;
            foreach (KRectoVersoDetails d in _krvds)
                if (d.Selected)
                    cnt++;
            return cnt;
        }

        public void ControlClick(object sender, EventArgs e)
        {
            _fph.ControlClick(sender, e);
        }

        public KRectoVersoDetails GetSelected()
        {
            return (KRectoVersoDetails)_fph.GetSelected();
        }

        /// <summary>
        /// Returns true for F5 to F8 whenever rotations are allowed, even if no tile was changed.
        /// All other keys go to the helper.
        /// </summary>
        public bool ProcessKey(Keys e)
        {
            if (AllowRotations && e >= Keys.F5 && e <= Keys.F8)
            {
                // Cards in ASK or SLD are skipped. F5 and F6 turn the recto by -90 and +90, F7 and
                // F8 the verso. The angle is not wrapped, so four F6 presses go from 0 to 360.
                foreach (KRectoVersoDetails d in _krvds)
                    if (d.Selected && d.card.SaleStatus != "ASK" && d.card.SaleStatus != "SLD")
                    {
                        RotationMade = true;
                        d.card.modified = true;
                        if (e == Keys.F5)
                            d.card.recto.rotation -= 90;
                        else if (e == Keys.F6)
                            d.card.recto.rotation += 90;
                        else if (e == Keys.F7)
                            d.card.verso.rotation -= 90;
                        else if (e == Keys.F8)
                            d.card.verso.rotation += 90;
                        // Only the face that was rotated is redrawn.
                        d.RefreshImages(e == Keys.F5 || e == Keys.F6, e == Keys.F7 || e == Keys.F8);
                    }
                return true;
            }
            return _fph.ProcessKey(e);
        }

        private void FreeKrvdsImages() {
            int i = 0;
            foreach (KRectoVersoDetails d in _krvds)
            {
                // The renaming to "freed0", "freed1" and so on is overwritten with the card's
                // guidTxt when SetCards reuses the tile.
                d.Name = "freed" + i++;
                if (d.ImageRecto != null)
                {
                    d.ImageRecto.Dispose();
                    d.ImageRecto = null;
                }
                if (d.ImageVerso != null)
                {
                    d.ImageVerso.Dispose();
                    d.ImageVerso = null;
                }
            }
        }

        // Reset all the krvdetails with new cards (without pictures)
        public void SetCards(List<Card> cards)
        {
            // Cancel on-going loadings
            if (cts != null) cts.Cancel();

            // Layout is suspended so that clearing and re-adding many tiles triggers one layout
            // pass at ResumeLayout.
            _flp.SuspendLayout();

            // Remove all controls
            foreach (KRectoVersoDetails d in _krvds)
                if (d.Selected) d.Selected = false;
            _flp.Controls.Clear();
            FreeKrvdsImages();      // This will release some memory !!

            int n = 0;
            foreach (Card card in cards)
            {
                // The index n walks the pool and tiles are created only past its end. With a pool
                // of 5 and 8 cards, 3 tiles are added. A later list of 3 cards reuses tiles 0 to
                // 2.
                if (n >= _krvds.Count) // Need to create a new dynamic detail view
                {
                    KRectoVersoDetails detail = new KRectoVersoDetails();
                    detail.ContextMenuStrip = _cms;
                    _krvds.Add(detail);

                    // Handlers are attached once, when a tile is created, so reused tiles never
                    // receive duplicate subscriptions.
                    detail.DoubleClick += new EventHandler(_fph.ControlDoubleClick);
                    detail.Click += new EventHandler(_fph.ControlClick);
                }

                KRectoVersoDetails krvd = _krvds[n];
                krvd.card = card;
                krvd.Name = card.guidTxt;
                krvd.Selected = false;

                _flp.Controls.Add(krvd);
                n++;
            }

            _fph.SelectFirst();

            _flp.ResumeLayout();

            cts = new CancellationTokenSource();
        }

        /// <summary>
        /// Replaces only the card reference on the first pool tile with the same dbId. Tiles
        /// outside the pool are untouched, and the tile's images are not refreshed here.
        /// </summary>
        public void UpdateCard(Card card)
        {
            if (card == null)
                return;

            foreach (KRectoVersoDetails d in _krvds)
                if (card.dbId == d.card.dbId)
                {
                    d.card = card;
                    return;
                }
        }
    }
}
