using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A panel with a caption bar: the caption label (innerLabel) across the top, LabelHeight
    /// high, and on its right the action buttons (innerActionsPanel), the first added at the right
    /// edge. The panel's own controls lie below the caption.
    /// </summary>
    public class KActionPanel : UserControl
    {
        public Label innerLabel;
        public FlowLayoutPanel innerActionsPanel;
        private int _labelHeight = 25;

        public KActionPanel()
        {
            innerActionsPanel = new FlowLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false,
                FlowDirection = FlowDirection.RightToLeft,
                Margin = new Padding(0),
                Padding = new Padding(0),
                BackColor = Color.Transparent
            };
            innerLabel = new Label
            {
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleLeft,
                Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold),
                Padding = new Padding(4, 0, 0, 0)
            };
            // The actions come first in the z-order, so they stay over the caption.
            Controls.Add(innerActionsPanel);
            Controls.Add(innerLabel);
            innerActionsPanel.SizeChanged += (s, e) => PerformLayout();
            LabelHeight = _labelHeight;
        }

        public int LabelHeight
        {
            get { return _labelHeight; }
            set
            {
                _labelHeight = value;
                Padding = new Padding(0, value, 0, 0);
                PerformLayout();
            }
        }

        public override string Text
        {
            get { return innerLabel.Text; }
            set { innerLabel.Text = value; }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            if (innerLabel != null)
            {
                innerLabel.SetBounds(0, 0, ClientSize.Width, _labelHeight);
                innerActionsPanel.MinimumSize = new Size(0, _labelHeight);
            }
            // The actions panel takes its new size in the base layout, so it is placed after it.
            base.OnLayout(e);
            if (innerLabel != null) innerActionsPanel.Location = new Point(ClientSize.Width - innerActionsPanel.Width, 0);
        }
    }
}
