using System;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// The main window's tool strip: a click on a button acts even when the window is not active
    /// yet, instead of only activating it.
    /// </summary>
    public class ToolStripIgnoreFocus : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }
    }
}
