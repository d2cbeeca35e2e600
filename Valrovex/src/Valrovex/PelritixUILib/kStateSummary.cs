using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A location tile: its caption (Text) and, for each status that has cards at the location
    /// (Cloc), the status glyph and the count. A click on a status raises StatusClick with the
    /// clicked label as sender, its Tag holding the status; without StatusClick handlers it counts
    /// as a click on the tile. Clicks on the tile's parts are raised as the tile's Click and
    /// DoubleClick.
    /// </summary>
    public class kStateSummary : CustomFontBaseUserControl, ISelectableTile
    {
        private static readonly string[] Statuses =
        {
            CardStatuses.CS_DOC, CardStatuses.CS_ASK, CardStatuses.CS_RDY, CardStatuses.CS_BUY, CardStatuses.CS_AUC,
            CardStatuses.CS_SLD, CardStatuses.CS_NOT, CardStatuses.CS_SHP, CardStatuses.CS_EBAYF, CardStatuses.CS_EBAYA
        };

        private Label _caption;
        private FlowLayoutPanel _counts;
        private Font _glyphFont;
        private CardLocation _cloc;
        private bool _selected;

        public event EventHandler StatusClick;

        public kStateSummary()
        {
            _caption = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
            _counts = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(2), WrapContents = true };
            _glyphFont = CreateCustomFont(11);
            Controls.Add(_counts);
            Controls.Add(_caption);
            Forward(_caption);
            Forward(_counts);
            Size = new Size(180, 70);
            BorderStyle = BorderStyle.FixedSingle;
            Selected = false;
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _caption.Text; }
            set { _caption.Text = value; }
        }

        public CardLocation Cloc
        {
            get { return _cloc; }
            set
            {
                _cloc = value;
                _counts.SuspendLayout();
                foreach (Control c in _counts.Controls) c.Dispose();
                _counts.Controls.Clear();
                if (_cloc != null)
                {
                    foreach (string status in Statuses)
                    {
                        int n = Count(_cloc, status);
                        if (n == 0) continue;
                        AddStatusLabel(status, CardStatuses.getFA(status), _glyphFont);
                        AddStatusLabel(status, n.ToString(), Font);
                    }
                }
                _counts.ResumeLayout();
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                BackColor = value ? Color.DarkOrange : SystemColors.Control;
                ForeColor = value ? Color.White : SystemColors.ControlText;
            }
        }

        private static int Count(CardLocation cloc, string status)
        {
            switch (status)
            {
                case CardStatuses.CS_DOC: return cloc.nDOC;
                case CardStatuses.CS_ASK: return cloc.nASK;
                case CardStatuses.CS_RDY: return cloc.nRDY;
                case CardStatuses.CS_BUY: return cloc.nBUY;
                case CardStatuses.CS_AUC: return cloc.nAUC;
                case CardStatuses.CS_SLD: return cloc.nSLD;
                case CardStatuses.CS_NOT: return cloc.nNOT;
                case CardStatuses.CS_SHP: return cloc.nSHP;
                case CardStatuses.CS_EBAYF: return cloc.nEBF;
                case CardStatuses.CS_EBAYA: return cloc.nEBA;
            }
            return 0;
        }

        private void AddStatusLabel(string status, string text, Font font)
        {
            var l = new Label { AutoSize = true, Text = text, Tag = status, Font = font, Margin = new Padding(0, 2, 2, 2), Cursor = Cursors.Hand };
            l.Click += (s, e) =>
            {
                if (StatusClick != null) StatusClick(s, e);
                else OnClick(e);
            };
            l.DoubleClick += (s, e) => OnDoubleClick(e);
            _counts.Controls.Add(l);
        }

        private void Forward(Control c)
        {
            c.Click += (s, e) => OnClick(e);
            c.DoubleClick += (s, e) => OnDoubleClick(e);
        }
    }
}
