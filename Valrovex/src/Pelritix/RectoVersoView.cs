/*
 * Drives the recto and verso image panels of the current card. CompleteUI adds rotate and expand
 * buttons and a zoom combo to each side's action panel. Button clicks change the card's stored
 * rotation and the shown image, or stretch one panel across both table columns. Zoom text changes
 * set the image box's zoom mode. Each rotation raises ImageRotated with the side and angle.
 * curCard must be set before rotating, and SetTooltip must come before CompleteUI for the key
 * hints to appear.
 */
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Side (true for recto) and angle of one rotation, carried by ImageRotated.
    /// </summary>
    public class RectoVersoViewEventArgs : EventArgs
    {
        public RectoVersoViewEventArgs(bool recto, int degrees)
        {
            IsRecto = recto;
            RotDegrees = degrees;
        }
        public bool IsRecto { get; set; }
        public int RotDegrees { get; set; }
    }
    public class RectoVersoView : IDisposable
    {
        /// <summary>
        /// Raised after each rotation. RotateImage sends a null sender, and button clicks send the
        /// button.
        /// </summary>
        public event EventHandler ImageRotated;
        KActionPanel _kapRecto;
        KActionPanel _kapVerso;
        TableLayoutPanel tableLayoutPanel1;
        Cyotek.Windows.Forms.ImageBox imageBoxRecto;
        Cyotek.Windows.Forms.ImageBox imageBoxVerso;

        ToolTip tt;

        public Card curCard;

        public RectoVersoView(
            KActionPanel kapRecto, KActionPanel kapVerso,
            TableLayoutPanel tlp,
            Cyotek.Windows.Forms.ImageBox imgBoxRecto, Cyotek.Windows.Forms.ImageBox imgBoxVerso)
        {
            _kapRecto = kapRecto;
            _kapVerso = kapVerso;
            _kapRecto.Text = LanguageManager.Instance.GetCommonText("Recto");
            _kapVerso.Text = LanguageManager.Instance.GetCommonText("Verso");
            tableLayoutPanel1 = tlp;
            imageBoxRecto = imgBoxRecto;
            imageBoxVerso = imgBoxVerso;
        }

        public void SetTooltip(ToolTip tooltip)
        {
            tt = tooltip;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
                _kapRecto = null;
                _kapVerso = null;
                tableLayoutPanel1 = null;
                imageBoxRecto = null;
                imageBoxVerso = null;
                curCard = null;
            }
        }
        /// <summary>
        /// 0 means both panels are shown, 1 means recto spans both columns, 2 means verso moved to
        /// column 0 and spans both.
        /// </summary>
        private int _curExpand;

        /// <summary>
        /// Builds one button per command and side, in reverse table order (Expand, RotRight,
        /// RotLeft). Each is named AR_ or AV_ plus the command so ActionButton_Click can read side
        /// and command back from the name. Expand (index 2) gets no tooltip. RotLeft shows F5 or F7
        /// and RotRight shows F6 or F8. The zoom combos are added after the buttons.
        /// </summary>
        public void CompleteUI(ComboBox cbZoomRecto, ComboBox cbZoomVerso)
        {
            ValrovexUiUtil belvonoUtil = new ValrovexUiUtil();

            string[,] buttonIcon = new string[,]{
                {"RotLeft","\xF0E2"},
                {"RotRight","\xF01E"},
                {"Expand","\xF0B2"}
            };
            for (int i = buttonIcon.GetLength(0) - 1; i >= 0; i--)
            {
                Button btnR = belvonoUtil.ValrovexButton("AR_" + buttonIcon[i, 0], buttonIcon[i, 1], 26, 14);
                btnR.Click += new EventHandler(ActionButton_Click);


                Button btnV = belvonoUtil.ValrovexButton("AV_" + buttonIcon[i, 0], buttonIcon[i, 1], 26, 14);
                btnV.Click += new EventHandler(ActionButton_Click);

                if (tt != null && i != 2)
                {
                    tt.SetToolTip(btnR, i == 0 ? "[F5]" : "[F6]");
                    tt.SetToolTip(btnV, i == 0 ? "[F7]" : "[F8]");
                }
                
                _kapRecto.innerActionsPanel.Controls.Add(btnR);
                _kapVerso.innerActionsPanel.Controls.Add(btnV);
            }

            _kapRecto.innerActionsPanel.Controls.Add(cbZoomRecto);
            _kapVerso.innerActionsPanel.Controls.Add(cbZoomVerso);
            cbZoomRecto.TextChanged += new EventHandler(cbZoomRecto_TextChanged);
            cbZoomVerso.TextChanged += new EventHandler(cbZoomVerso_TextChanged);

        }

        /// <summary>
        /// Same path as the rotate buttons but with any angle. Angles other than -90, 90 and 180
        /// only change the stored rotation.
        /// </summary>
        public void RotateImage(bool isRecto, int RotDegrees)
        {
            RotateCard(curCard, isRecto, RotDegrees);
            if (ImageRotated != null)
            {
                RectoVersoViewEventArgs rvv = new RectoVersoViewEventArgs(isRecto, RotDegrees);
                ImageRotated(null, rvv);
            }
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // Example: "AR_RotLeft" gives IsRecto true and command "RotLeft". Any other prefix
            // counts as verso.
            bool IsRecto = btn.Name.Substring(0, 2) == "AR";
            string command = btn.Name.Substring(3);
            switch (command)
            {
                case "RotLeft":
                    RotateCard(curCard, IsRecto, -90);
                    if (ImageRotated != null)
                    {
                        RectoVersoViewEventArgs rvv = new RectoVersoViewEventArgs(IsRecto, -90);
                        ImageRotated(sender, rvv);
                    }
                    break;
                case "RotRight":
                    RotateCard(curCard, IsRecto, 90);
                    if (ImageRotated != null)
                    {
                        RectoVersoViewEventArgs rvv = new RectoVersoViewEventArgs(IsRecto, 90);
                        ImageRotated(sender, rvv);
                    }
                    break;
                case "Expand":
                    // While expanded, either side's Expand button restores both panels. From the
                    // normal layout, the clicked side expands. Verso must move to column 0 to span
                    // both columns and back to column 1 on restore.
                    if (_curExpand == 1)
                    {
                        tableLayoutPanel1.SetColumnSpan(_kapRecto, 1);
                        _kapVerso.Visible = true;
                        _curExpand = 0;
                    }
                    else if (_curExpand == 2)
                    {
                        tableLayoutPanel1.SetColumn(_kapVerso, 1);
                        tableLayoutPanel1.SetColumnSpan(_kapVerso, 1);
                        _kapRecto.Visible = true;
                        _curExpand =0 ;
                    }
                    else
                    {
                        if (IsRecto)
                        {
                            _kapVerso.Visible = false;
                            tableLayoutPanel1.SetColumnSpan(_kapRecto, 2);
                            _curExpand=1;
                        }
                        else
                        {
                            _kapRecto.Visible = false;
                            tableLayoutPanel1.SetColumn(_kapVerso,0);
                            tableLayoutPanel1.SetColumnSpan(_kapVerso,2);
                            _curExpand = 2;
                        }
                    }
                    break;
            }
        } // ActionButton_Click

        /// <summary>
        /// Adds the angle to the side's stored rotation without wrapping, so four right turns give
        /// 360. Only when c is the shown card and an image is loaded is the bitmap rotated in
        /// place. It is detached and reassigned so the box picks up the change, and -90 maps to
        /// Rotate270. The card is then marked modified unless its actual sale status is SLD.
        /// </summary>
        private void RotateCard(Card c, bool isRecto, int rotDegrees)
        {
            Cyotek.Windows.Forms.ImageBox curImgBox;
            if (isRecto)
            {
                curImgBox = imageBoxRecto;
                c.recto.rotation = c.recto.rotation + rotDegrees;
            }
            else
            {
                curImgBox = imageBoxVerso;
                c.verso.rotation = c.verso.rotation + rotDegrees;
            }
            if (c == curCard)
            {
                Image img = curImgBox.Image;
                if (img != null)
                {
                    curImgBox.Image = null;
                    switch (rotDegrees)
                    {
                        case -90:
                            img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                            break;
                        case 90:
                            img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                            break;
                        case 180:
                            img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            break;
                    }
                    curImgBox.Image = img;
                    if (curCard.ActualSaleStatus != "SLD")
                    {
                        curCard.modified = true;
                    }

                }
            }
        } // rotateCard

        private void cbZoomRecto_TextChanged(object sender, EventArgs e)
        {
            ImageZoom(imageBoxRecto, ((ComboBox)sender).Text);
        }

        private void cbZoomVerso_TextChanged(object sender, EventArgs e)
        {
            ImageZoom(imageBoxVerso, ((ComboBox)sender).Text);
        }

        /// <summary>
        /// FULL and FIT are matched case-insensitively. Any other text is parsed as an integer zoom
        /// in Normal mode. Unparsable text such as "150%" still switches to Normal but keeps the
        /// previous zoom.
        /// </summary>
        private void ImageZoom(Cyotek.Windows.Forms.ImageBox imgBox, String ZoomText)
        {
            if (String.Compare(ZoomText, "FULL", true) == 0)
            {
                imgBox.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Normal;
                imgBox.ActualSize();

            }
            else if (String.Compare(ZoomText, "FIT", true) == 0)
            {
                imgBox.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Fit;
            }
            else
            {
                imgBox.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Normal;
                int Zoom;
                if (Int32.TryParse(ZoomText, out Zoom))
                {
                    imgBox.Zoom = Zoom;
                }
            }
        }
    }
}
