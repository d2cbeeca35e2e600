/*
 * Keeps a FlowLayoutPanel of KRectoVersoImage controls, one per scanned card, each showing a recto
 * and a verso thumbnail, and tracks which card and which side is selected. Cards are found by
 * control name: "KC" followed by a card index that only grows until clear, so removed cards leave
 * gaps that the navigation loops skip over. addCard creates or reuses a control, and the setImage
 * overloads scale images down into it. Mouse clicks, action buttons and HighligthChange all go
 * through ChangeSelected and then RepositionHighlight, which reports the selected index, side and
 * action to the callback given to the constructor. clear resets the index counter so that later
 * addCard calls reuse the cached controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Emgu.CV;
using System.Windows.Forms;
using Valrovex.PelritixUILib;
using System.Reflection;
using log4net;
using System.Drawing;

namespace Valrovex.Pelritix.Scanner
{
    public class CardPanelManager : IDisposable
    {
        /// <summary>
        /// Passed to each addCard call. Flatbed and Photo cards get Zoom, rotate and Crop buttons,
        /// while AutoFeed cards get only the two rotate buttons plus a Switch button. Only Flatbed
        /// cards get placeholder recto and verso pictures.
        /// </summary>
        public enum CPManMode
        {
            Flatbed,
            AutoFeed,
            Photo
        }
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private FlowLayoutPanel _panel;
        /// <summary>
        /// Next card index to hand out, which is also how many cached controls in _krvis are in use
        /// since the last clear; RemoveCard never lowers it, so indices stay unique.
        /// </summary>
        private int _cardCnt;
        /// <summary>
        /// Every control created so far, by card index, so that after clear addCard can take
        /// _krvis[n] instead of building a new control.
        /// </summary>
        private List<KRectoVersoImage> _krvis;
        /// <summary>
        /// Two characters long, which is why names are turned back into indices with Substring(2).
        /// </summary>
        private static string _KcNamePrefix = "KC";

        /// <summary>
        /// Handed to each newly built control as its Zoom.
        /// </summary>
        double _scale = 0.2;
        int _maxDimPx = 256; // 256 pixel is max dimension by default
        /// <summary>
        /// -1 means no card is selected, as after the last card is removed.
        /// </summary>
        int _curCardIndex = -1;
        KRectoVersoImage _currentControl = null;
        CallbackSelectedCardChange _CallbackSelectedCardChange;
        /// <summary>
        /// Set to false while HighligthChange moves the selection, so the picture click handlers do
        /// nothing during that time.
        /// </summary>
        bool _allowMousePositioning = true;
        /// <summary>
        /// Helper that builds the action buttons in addCard.
        /// </summary>
        ValrovexUiUtil _kuiu = new ValrovexUiUtil();
        
        /// <summary>
        /// Raised by the Switch button of AutoFeed cards, with that button as sender.
        /// </summary>
        public event EventHandler SwitchClick;

        public int SelectedCardIndex  {
            get
            {
                return _curCardIndex;
            }
        }
        public bool SelectedCardIsRecto {
            get
            {
                // Needs a current card; with none, _currentControl is null and this throws.
                return _currentControl.Selected == KRectoVersoImage.KSelectedStyle.Recto;
            }
        }
        /// <summary>
        /// Cnstructor
        /// </summary>
        /// <param name="panel">FlowLayoutPanel to work on</param>
        /// <param name="callback">Function to call when a card selection changes</param>
        public CardPanelManager(FlowLayoutPanel panel, CallbackSelectedCardChange callback)
        {
            _panel = panel;
               _CallbackSelectedCardChange = callback;
            // Colors are set on the helper here, before addCard builds any button with it.
            _kuiu.foreColor = SystemColors.ControlLightLight;
            _kuiu.backColor = SystemColors.ControlDark;
            _krvis = new List<KRectoVersoImage>();
        }
        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Passing true to clear also disposes every control it removes from the panel.
            if (disposing)
            {
                // release any managed resources here
                clear(true);
                _CallbackSelectedCardChange = null;
                _kuiu = null;
            }
        }

        public void setPicturesMaxSize(Size m)
        {
            // Casts every panel control, so the panel must hold only card controls.
            foreach(Object o in _panel.Controls)
            {
                ((KRectoVersoImage)o).MaxPictureSize = m;
            }
        }

        public int count
        {
            get
            {
                // Hidden cards are counted too, since Hide only changes visibility.
                return _panel.Controls.Count;
            }
        }

        public int addCard(CPManMode cpManMode)
        {
            // Scrolling is off while the control is added and back on afterwards, followed by a
            // scroll to the new card.
            _panel.AutoScroll = false;

            KRectoVersoImage newControl;

            // A control is built only when no cached one exists for this index. After clear the
            // cached control is reused, and it keeps the buttons made when it was first built,
            // whatever mode is passed now.
            if ((_cardCnt) >= _krvis.Count)
            {
                newControl = new KRectoVersoImage();
                newControl.Name = _KcNamePrefix + _cardCnt.ToString();
                newControl.FixedSize = true;
                newControl.Height = 250;
                newControl.Offset = 24;
                newControl.LabelHeight = 26;
                newControl.MinPictureSize = new Size(104, 78);

                // Each row pairs the action name that goes into the button name with the glyph
                // text shown on the button.
                string[,] butTypes = { { "Zoom", "\uF00E" }
                                        , { "RotRight", "\uF01E" }
                                        , { "RotLeft", "\uF0E2" }
                                        , { "Crop", "\uF125" } };

                // Rows are walked backwards, so buttons are added in the order Crop, RotLeft,
                // RotRight, Zoom; in AutoFeed only rows 1 and 2, the rotate actions, pass the
                // test.
                for (int j = butTypes.GetLength(0) - 1; j >= 0; j--)
                {
                    if ((cpManMode != CPManMode.AutoFeed) || (j == 1 || j == 2))
                    {
                        // Button names have the form side_index_action, for example "R_3_Zoom" for
                        // the recto of card 3; RVButton_Click splits them to find the card, side
                        // and action.
                        Button bR = _kuiu.ValrovexButton("R_" + _cardCnt.ToString() + "_" + butTypes[j, 0], butTypes[j, 1], 26, 14);
                        bR.Click += RVButton_Click;
                        Button bV = _kuiu.ValrovexButton("V_" + _cardCnt.ToString() + "_" + butTypes[j, 0], butTypes[j, 1], 26, 14);
                        bV.Click += RVButton_Click;
                        newControl.innerActionsPanelRecto.Controls.Add(bR);
                        newControl.innerActionsPanelVerso.Controls.Add(bV);
                    }
                }
                if (cpManMode == CPManMode.AutoFeed)
                {
                    // Named like an action button but wired to bs_Click, so it raises SwitchClick
                    // rather than going through the selection callback.
                    Button bs = _kuiu.ValrovexButton("V_" + _cardCnt.ToString() + "_Switch", "\uF0DC", 26, 14);
                    bs.Click += bs_Click;
                    newControl.innerActionsPanelVerso.Controls.Add(bs);
                }
                newControl.Zoom = _scale;
                newControl.RectoMouseClick += kCard_RectoMouseClick;
                newControl.VersoMouseClick += kCard_VersoMouseClick;
                _krvis.Add(newControl);
            }
            else
            {
                // A reused control gets its check box hidden and its label color reset, undoing
                // what MarkAsError may have set.
                newControl = _krvis[_cardCnt];
                newControl.ChkVisible = false;
                newControl.innerLabel.BackColor = SystemColors.ControlDark;
            }
            if (cpManMode == CPManMode.Flatbed)
            {
                newControl.ImageRecto = Properties.Resources.recto;
                newControl.ImageVerso = Properties.Resources.verso;
            }
            newControl.Visible=true;
            _panel.Controls.Add(newControl);
            _panel.AutoScroll = true;
            _panel.ScrollControlIntoView(newControl);
            // The previous card is unmarked so that only the new card shows as selected, on its
            // recto.
            if (_currentControl != null)
                _currentControl.Selected = KRectoVersoImage.KSelectedStyle.NotSelected;
            _currentControl = newControl;
            _currentControl.Selected = KRectoVersoImage.KSelectedStyle.Recto;
            _curCardIndex = _cardCnt;
            _cardCnt++;
            // Label text is one-based: the first card gets index 0, name "KC0" and text "1".
            newControl.Text = _cardCnt.ToString();
            return _cardCnt - 1;   //return  the index of the new picture (first index is 0)
        }

        /// <summary>
        /// Removes the card named by this index and, if it was selected, picks a new selection. It first looks for the
        /// nearest lower index above 0, then any index from 0 up to the panel count. As a last
        /// resort it takes the first control on the panel.
        /// </summary>
        public void RemoveCard(int index)
        {
            KRectoVersoImage myControl = (KRectoVersoImage)_panel.Controls[_KcNamePrefix + index];
            // Controls[string] gives null when no control has that name, so an unknown index does
            // nothing.
            if (myControl == null) return;

                myControl.ImageRecto = null;
                myControl.ImageVerso = null;
                _panel.Controls.Remove(myControl);
                // Removing an unselected card keeps the current selection; the search below runs
                // only when the removed card was selected or nothing was.
                if (myControl != _currentControl && _currentControl != null)
                    return;
                
                if (_panel.Controls.Count > 0)
                {
                    bool found = false;
                    // Pre-decrement checks index-1 down to 1, so removing a selected KC3 while KC2
                    // exists selects KC2. Index 0 is never checked in this loop.
                    while (--index > 0)
                    {
                        if (_panel.Controls.ContainsKey(_KcNamePrefix + index.ToString()))
                        {
                            _currentControl = (KRectoVersoImage) _panel.Controls[_KcNamePrefix + index.ToString()];  
                            found = true;
                            break;
                        }

                    }
                    if (!found)
                    {
                        index=-1;
                        // Checks names KC0 up to KC(count-1). For example, removing a selected KC1
                        // while KC0 and KC5 remain: the first loop checks nothing, and this one
                        // finds KC0.
                        while (++index < _panel.Controls.Count)
                        {
 
                            if (_panel.Controls.ContainsKey(_KcNamePrefix + index.ToString()))
                            {
                                _currentControl = (KRectoVersoImage)_panel.Controls[_KcNamePrefix + index.ToString()];
                                found = true;
                                break;
                            }
                        }
                    }
                    // Reached when every remaining index is at or above the panel count, for
                    // example when only KC5 and KC7 are left.
                    if (!found)
                        _currentControl = (KRectoVersoImage)_panel.Controls[0];   //Just pick the first one then
                    
                    _currentControl.Selected = KRectoVersoImage.KSelectedStyle.Recto;
                    
                    // Reads the index back from the name by dropping the two-letter prefix.
                    int.TryParse( _currentControl.Name.Substring(2),out _curCardIndex);
                }
                else
                    _curCardIndex = -1;
        }

        void bs_Click(object sender, EventArgs e)
        {
            if (SwitchClick != null)
                SwitchClick(sender, e);
        }

        void RVButton_Click(object sender, EventArgs e)
        {
            string s = ((Button)sender).Name;
            string[] bits = s.Split(new char[] { '_' });
            // Names with fewer than three parts are ignored; bits[0] is the side, bits[1] the card
            // index and bits[2] the action.
            if (bits.Length >=3 )
            {
                KRectoVersoImage krv = (KRectoVersoImage)_panel.Controls[_KcNamePrefix + bits[1]];
                    // Any side other than "R" is treated as verso.
                    ChangeSelected(krv, (bits[0] == "R") ? KRectoVersoImage.KSelectedStyle.Recto : KRectoVersoImage.KSelectedStyle.Verso);

                // RepositionHighlight derives the same index again from the selected control's
                // name.
                int.TryParse(bits[1], out _curCardIndex);
                RepositionHighlight(bits[2]);
            }
        }

        void kCard_RectoMouseClick(object sender, MouseEventArgs e)
        {
            if (_allowMousePositioning)
            {

                // The event comes from a picture inside the card, so its Parent is the card
                // control itself.
                ChangeSelected((KRectoVersoImage)((PictureBox)sender).Parent, KRectoVersoImage.KSelectedStyle.Recto);

                // An empty action tells the callback this was a plain selection, not a button
                // press.
                RepositionHighlight("");
            }
        }

        void kCard_VersoMouseClick(object sender, MouseEventArgs e)
        {
            if (_allowMousePositioning)
            {
                ChangeSelected((KRectoVersoImage)((PictureBox)sender).Parent, KRectoVersoImage.KSelectedStyle.Verso);

                RepositionHighlight("");
            }
        }

        void RepositionHighlight( string Action)
        {
            // The index is always rebuilt from the selected control's name, so it follows whatever
            // ChangeSelected last chose.
            int.TryParse(_currentControl.Name.Substring(2),out _curCardIndex);

            // The callback gets the card index, true for recto or false for verso, and the action
            // name or an empty string.
            if (_CallbackSelectedCardChange != null)
                _CallbackSelectedCardChange(_curCardIndex, (_currentControl.Selected == KRectoVersoImage.KSelectedStyle.Recto) ? true : false, Action);
        }

        public void HiglightSpecific( int index, bool isRecto)
        {
            string s = (_KcNamePrefix + index.ToString());
            // An unknown index is ignored and the selection stays as it is.
            if (_panel.Controls.ContainsKey(s))
            {
                ChangeSelected((KRectoVersoImage)_panel.Controls[s], (isRecto) ? KRectoVersoImage.KSelectedStyle.Recto : KRectoVersoImage.KSelectedStyle.Verso);
                RepositionHighlight("");
                _panel.ScrollControlIntoView(_currentControl);
            }
        }
        public void MarkAsError(int index, bool inError)
        {
            string s = (_KcNamePrefix + index.ToString());
            if (_panel.Controls.ContainsKey(s))
            {
                KRectoVersoImage kRV = (KRectoVersoImage)_panel.Controls[s];
                // A red label and a visible check box mark an error; false restores the same
                // defaults addCard gives a reused control.
                kRV.innerLabel.BackColor = (inError) ? System.Drawing.Color.Red : SystemColors.ControlDark;
                kRV.ChkVisible = inError;
            }
        }

        public void Hide(int index, bool doHide)
        {
            string s = (_KcNamePrefix + index.ToString());
            if (_panel.Controls.ContainsKey(s))
            {
                KRectoVersoImage kRV = (KRectoVersoImage)_panel.Controls[s];
                // Hidden cards stay in the panel, so navigation and GetCheckedCards still reach
                // them.
                kRV.Visible = !doHide;
            }
        }
        public void HighligthChange(string direction)
        {
            if ((_panel.Controls.Count == 0) || (_currentControl == null))
                {
                return;
            }

            // Keeps the mouse handlers from changing the selection until this method turns the
            // flag back on.
            _allowMousePositioning = false;

            KRectoVersoImage.KSelectedStyle NewSelected = _currentControl.Selected;
            // "R" and "L" step through sides across cards, recto before verso. "U" and "D" move to
            // the previous or next card and keep the side. Any other string reselects the current
            // card unchanged. Example: at KC2 verso, with KC3 removed and KC4 present, "R" lands
            // on KC4 recto.
            switch (direction)
            {
                case "R":
                    if (_currentControl.Selected == KRectoVersoImage.KSelectedStyle.Recto)
                        NewSelected = KRectoVersoImage.KSelectedStyle.Verso;
                    else
                    {
                        // With no later card, NewSelected stays verso and the index does not move,
                        // so the selection stays put.
                        if (NextCardIndex())
                            NewSelected = KRectoVersoImage.KSelectedStyle.Recto;
                    }
                    break;
                case "L":
                    if (_currentControl.Selected == KRectoVersoImage.KSelectedStyle.Verso)
                        NewSelected = KRectoVersoImage.KSelectedStyle.Recto;
                    else
                    {
                        // With no earlier card, the recto of the first card stays selected.
                        if (PrevCardIndex())
                            NewSelected = KRectoVersoImage.KSelectedStyle.Verso;
                    }
                    break;
                case "U":
                    PrevCardIndex();
                    break;
                case "D":
                    NextCardIndex();
                    break;
            }
            KRectoVersoImage K;
            // _curCardIndex was moved by NextCardIndex or PrevCardIndex if they found a card;
            // otherwise it still names the current card.
            K = (KRectoVersoImage) _panel.Controls[_KcNamePrefix + _curCardIndex.ToString()];
            ChangeSelected(K, NewSelected);

            RepositionHighlight("");
            _panel.ScrollControlIntoView(_currentControl);

            _allowMousePositioning = true;
        }

        void ChangeSelected(KRectoVersoImage toSelect, KRectoVersoImage.KSelectedStyle wantedStyle)
        {
            // The old card is unmarked only when a different card is chosen, so switching sides on
            // one card just changes that card's style.
            if (toSelect != _currentControl)
            {
                if (_currentControl != null)
                    _currentControl.Selected = KRectoVersoImage.KSelectedStyle.NotSelected;
                _currentControl = toSelect;
            }
            if (_currentControl.Selected != wantedStyle)
                _currentControl.Selected = wantedStyle;
        }
        public KRectoVersoImage GetCurrentCardControl()
        {
            return _currentControl;
        }

        public KRectoVersoImage GetCardControl(int index)
        {
            string kCName = _KcNamePrefix + index.ToString();
            if (_panel.Controls.ContainsKey(kCName))
            {
                return (KRectoVersoImage)_panel.Controls[kCName];
            }
            return null;
        }

        /// <summary>
        /// Searches forward from the current index up to _cardCnt-1, skipping removed indices. On
        /// failure it returns false and leaves _curCardIndex unchanged.
        /// </summary>
        bool NextCardIndex()
        {
            int i = _curCardIndex + 1;

            bool found = false;
            while (i < _cardCnt)
            {
                if (_panel.Controls.ContainsKey(_KcNamePrefix + i.ToString()))
                {
                    found = true;
                    _curCardIndex = i;
                    break;
                }
                ++i;
            }
            return found;
        }
        /// <summary>
        /// Searches backward from the current index down to 0, skipping removed indices. On failure
        /// it returns false and leaves _curCardIndex unchanged.
        /// </summary>
        bool PrevCardIndex()
        {
            int i = _curCardIndex - 1;

            bool found = false;
            while (i >= 0)
            {
                if (_panel.Controls.ContainsKey(_KcNamePrefix + i.ToString()))
                {
                    found = true;
                    _curCardIndex = i;
                    break;
                }
                --i;
            }
            return found;
        }

        public void setImage(bool isRecto, int index, string imageFileName, bool ChangeHighLight)
        {
            // Loaded with Emgu CV as a BGR image and disposed once the other setImage overload has
            // made the thumbnail from it.
            using (Image<Emgu.CV.Structure.Bgr, Byte> image1 = new Image<Emgu.CV.Structure.Bgr, byte>(imageFileName))
            {
                setImage(isRecto, index, image1, ChangeHighLight);
            }
        }
        /// <summary>
        /// True suspends panel layout and false resumes it and performs the pending layout, so
        /// calls should come in pairs.
        /// </summary>
        public void SuspendLayout(bool s)
        {
            if(s)
                _panel.SuspendLayout();
            else
                _panel.ResumeLayout(true);
        }

        /// <summary>
        /// Scales the image so its longer side becomes _maxDimPx. For example, a 2000x1000 image
        /// gives a scale of 0.128 and a 256x128 bitmap. The new bitmap is always stored on the
        /// card for this index.
        /// </summary>
        public void setImage(bool isRecto, int index, Image image, bool ChangeHighLight)
        {
            double scale;
            string s = (_KcNamePrefix + index.ToString());
            if (_panel.Controls.ContainsKey(s))
            {

                _panel.SuspendLayout();
                KRectoVersoImage target = (KRectoVersoImage)_panel.Controls[s];
                // With ChangeHighLight false the image is put into the card without moving the
                // selection or calling back.
                if (ChangeHighLight)
                    ChangeSelected(target, (isRecto) ? KRectoVersoImage.KSelectedStyle.Recto : KRectoVersoImage.KSelectedStyle.Verso);
                // The int casts below truncate; for example, 1000x3000 gives 256/3000 ≈ 0.0853 and
                // a 85 by 256 bitmap.
                scale = ((double)_maxDimPx) / Math.Max(image.Width, image.Height);
                if (isRecto)
                {
                    target.ImageRecto = new Bitmap(image, (int)(scale * image.Width), (int)(scale * image.Height));
                }
                else
                {
                    target.ImageVerso = new Bitmap(image, (int)(scale * image.Width), (int)(scale * image.Height));
                }
                if (ChangeHighLight)
                    RepositionHighlight("");
                _panel.ResumeLayout();
            }
            else
            {
                log.Info("Image index not found:" + index.ToString() + " recto:" + isRecto.ToString());
            }

        }

        /// <summary>
        /// Unlike the Image overload, this one always selects the target card. Nearest-neighbour
        /// resizing is used.
        /// </summary>
        public void setImage(bool isRecto, int index, Image<Emgu.CV.Structure.Bgr, Byte> image, bool ChangeHighLight )
        {
            string s = (_KcNamePrefix + index.ToString());
            if (_panel.Controls.ContainsKey(s))
            {

                _panel.SuspendLayout();
                // After this call _currentControl is the target card, which is why the thumbnail
                // is written through it below.
                ChangeSelected((KRectoVersoImage)_panel.Controls[s], (isRecto) ? KRectoVersoImage.KSelectedStyle.Recto : KRectoVersoImage.KSelectedStyle.Verso);
                // Same rule as the Image overload: a 3000x2000 image gives about 0.0853 and a
                // thumbnail about 256 by 171 pixels.
                double cStretcher = ((double)_maxDimPx) / Math.Max(image.Width, image.Height);
                Image<Emgu.CV.Structure.Bgr, Byte> tnail = image.Resize(cStretcher, Emgu.CV.CvEnum.INTER.CV_INTER_NN);
                if (isRecto)
                {
                    _currentControl.ImageRecto = tnail.ToBitmap();
                }
                else
                {
                    _currentControl.ImageVerso = tnail.ToBitmap();
                }
                tnail.Dispose();
                // Selection always moves here, but the callback runs only when ChangeHighLight is
                // true.
                if (ChangeHighLight)
                    RepositionHighlight("");
                _panel.ResumeLayout();
            }
            else
            {
                log.Info("Image index not found:" + index.ToString() + " recto:" + isRecto.ToString());
            }

        }
        public void SwitchImages()
        {
            // Calls SwitchFB on each card control and skips any other control.
            foreach (Control o in _panel.Controls)
                if (o is KRectoVersoImage)
                    ((KRectoVersoImage)o).SwitchFB();
        }
        public void SwitchImage(int index)
        {
            string s = (_KcNamePrefix + index.ToString());
            if (_panel.Controls.ContainsKey(s))
            {
                ((KRectoVersoImage)_panel.Controls[s]).SwitchFB();
            }
        }
        public void ResetVerso(int index)
        {
            string s = (_KcNamePrefix + index.ToString());
            if (_panel.Controls.ContainsKey(s))
            {
                KRectoVersoImage k =  ((KRectoVersoImage)_panel.Controls[s]);
                // The old verso bitmap is disposed before the placeholder resource takes its
                // place.
                if( k.ImageVerso !=null)
                {
                     k.ImageVerso.Dispose();
                }
                k.ImageVerso = Properties.Resources.verso;
            }
        }
        public void clear(bool isDisposing)
        {
            _currentControl = null;

            // Controls are copied to a list first so that removing them does not change the
            // collection being looped over.
            List<Control> crvis = new List<Control>();
            _panel.SuspendLayout();
            foreach (Control o in _panel.Controls)
            {
                crvis.Add(o);
            }
            foreach (Control o in crvis.ToArray())
            {
                if (o is KRectoVersoImage)
                {
                    KRectoVersoImage k = (KRectoVersoImage)o;
                    k.ImageRecto = null;
                    k.ImageVerso = null;
                }
                // Without isDisposing the controls stay alive in _krvis, and addCard reuses them
                // from index 0 once _cardCnt is reset.
                _panel.Controls.Remove(o);
                if(isDisposing)
                {
                    o.Dispose();
                }

            }
            
            _panel.ResumeLayout();
            _cardCnt = 0;
        }

        internal int[] GetCheckedCards()
        {
            List<int> cards = new List<int>();
            foreach (Control c in _panel.Controls)
            {
                // Casts every control to a card. Indices come from the names and are returned in
                // panel order.
                if (((KRectoVersoImage)c).ChkChecked)
                {
                    int j = -1;
                    if (int.TryParse(c.Name.Substring(2), out j))
                    {
                        cards.Add(j);
                    }
                }
            }
            return cards.ToArray();
        }
    }
}
