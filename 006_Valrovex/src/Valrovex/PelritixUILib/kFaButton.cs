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
    }
}
