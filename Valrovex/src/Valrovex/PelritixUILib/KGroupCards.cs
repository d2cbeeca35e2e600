/*
 * Five child controls sit at fixed coordinates in a 220 by 170 tile; clicks on four of them are
 * passed on as the tile's own events. The note keeps the last value it showed, so NoteChanged is
 * raised only for a real edit. Selected recolours the tile and copies the colours to the state
 * summary. The first OnPaint raises InfosNeeded once, and disposing the tile also disposes the
 * front image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A scan group tile: the time of the scan (Text), the first card's front image, the
    /// description, the user's note and the per-status counts (StateSummarry). The owner fills
    /// the image, note and counts when InfosNeeded is raised, at the tile's first painting, so
    /// that only tiles that are shown are loaded. NoteChanged is raised when an edited note is
    /// left. Clicks on the tile's parts are raised as the tile's Click and DoubleClick.
    /// </summary>
    public class KGroupCards : UserControl, ISelectableTile
    {
        private Label _caption;
        private PictureBox _recto;
        private Label _description;
        private TextBox _note;
        private kStateSummary _stateSummary;
        private bool _selected;
        private bool _infosAsked;
        /// <summary>
        /// Text last set through Note or last reported by NoteChanged. Leaving the note compares
        /// against it, so leaving without an edit raises nothing. A note typed into an empty box
        /// counts as a change, since this starts at "".
        /// </summary>
        private string _noteShown = "";

        public event EventHandler NoteChanged;
        public event PaintEventHandler InfosNeeded;

        public KGroupCards()
        {
            _caption = new Label { Location = new Point(4, 2), Size = new Size(212, 18), Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
            _recto = new PictureBox { Location = new Point(4, 22), Size = new Size(70, 98), SizeMode = PictureBoxSizeMode.Zoom };
            _description = new Label { Location = new Point(80, 22), Size = new Size(136, 50), AutoEllipsis = true };
            _note = new TextBox { Location = new Point(80, 76), Size = new Size(136, 20) };
            _stateSummary = new kStateSummary { Location = new Point(2, 122), Size = new Size(216, 46), BorderStyle = BorderStyle.None };
            Controls.AddRange(new Control[] { _caption, _recto, _description, _note, _stateSummary });
            // The note is not in this list, so clicks inside the text box are not raised as the
            // tile's Click or DoubleClick.
            foreach (Control c in new Control[] { _caption, _recto, _description, _stateSummary })
            {
                // OnClick raises Click with the tile as sender, not the child that was hit.
                c.Click += (s, e) => OnClick(e);
                c.DoubleClick += (s, e) => OnDoubleClick(e);
            }
            _note.Leave += (s, e) =>
            {
                if (_note.Text != _noteShown)
                {
                    _noteShown = _note.Text;
                    NoteChanged?.Invoke(this, EventArgs.Empty);
                }
            };
            Size = new Size(220, 170);
            BorderStyle = BorderStyle.FixedSingle;
            // Applies the unselected colours, which would otherwise stay at their defaults.
            Selected = false;
        }

        public int CardsQty { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _caption.Text; }
            set { _caption.Text = value; }
        }

        public string Description
        {
            get { return _description.Text; }
            set { _description.Text = value; }
        }

        public string Note
        {
            get { return _note.Text; }
            // _noteShown is set as well, so a note put in by code is not later taken for a user's
            // edit; null shows as "".
            set { _noteShown = value ?? ""; _note.Text = _noteShown; }
        }

        public kStateSummary StateSummarry
        {
            get { return _stateSummary; }
        }

        public Image ImageRecto
        {
            get { return _recto.Image; }
            set { _recto.Image = value; }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                BackColor = value ? Color.DarkOrange : SystemColors.Control;
                ForeColor = value ? Color.White : SystemColors.ControlText;
                // The colours are copied to the summary explicitly so that it matches the tile.
                _stateSummary.BackColor = BackColor;
                _stateSummary.ForeColor = ForeColor;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // _infosAsked is never reset, so InfosNeeded is raised at most once per tile; later
            // changes must be set on the tile directly.
            if (!_infosAsked)
            {
                _infosAsked = true;
                InfosNeeded?.Invoke(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The image given to ImageRecto is disposed with the tile, so the tile owns it.
            if (disposing && _recto.Image != null)
            {
                _recto.Image.Dispose();
                _recto.Image = null;
            }
            base.Dispose(disposing);
        }
    }
}
