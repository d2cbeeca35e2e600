using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A flat button with an icon glyph (FaText, in the bundled icon font) on its left and its
    /// Text beside it. A click on either part raises the control's own Click, with the control as sender.
    /// </summary>
    public class kFaButton : CustomFontBaseUserControl
    {
        public Button button;
        public Label labelFa;
        private Size? _edgeGap;
        private bool _shown = true;

        public kFaButton()
        {
            button = new Button
            {
                Dock = DockStyle.Fill,
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleLeft,
                UseVisualStyleBackColor = false,
                Margin = new Padding(0),
                Cursor = Cursors.Hand
            };
            button.FlatAppearance.BorderSize = 0;
            labelFa = new Label
            {
                Dock = DockStyle.Left,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = CreateCustomFont(14),
                Cursor = Cursors.Hand
            };
            // Docked in reverse order: the glyph takes the left, the button fills the rest.
            Controls.Add(button);
            Controls.Add(labelFa);
            button.Click += (s, e) => OnClick(e);
            labelFa.Click += (s, e) => OnClick(e);
            BackColor = Color.DarkOrange;
            ForeColor = Color.White;
            Size = new Size(150, 30);
        }

        public string FaText
        {
            get { return labelFa.Text; }
            set { labelFa.Text = value; }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        protected override void OnResize(EventArgs e)
        {
            labelFa.Width = ClientSize.Height;
            base.OnResize(e);
        }

        /// <summary>
        /// Under Mono a hidden control stays where it is while its parent grows, and the parent's
        /// next ResumeLayout takes its anchor distances from there: shown again, it would lie
        /// behind what grew over it. As under .NET, it comes back at the distance to the parent's
        /// right and bottom edges it had when hidden.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (Parent != null && Dock == DockStyle.None && value != _shown)
            {
                if (!value)
                {
                    _edgeGap = new Size(Parent.ClientSize.Width - Right, Parent.ClientSize.Height - Bottom);
                }
                else if (_edgeGap.HasValue)
                {
                    bool right = (Anchor & (AnchorStyles.Left | AnchorStyles.Right)) == AnchorStyles.Right;
                    bool bottom = (Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) == AnchorStyles.Bottom;
                    Location = new Point(right ? Parent.ClientSize.Width - _edgeGap.Value.Width - Width : Left,
                        bottom ? Parent.ClientSize.Height - _edgeGap.Value.Height - Height : Top);
                }
            }
            _shown = value;
            base.SetVisibleCore(value);
        }
    }
}
