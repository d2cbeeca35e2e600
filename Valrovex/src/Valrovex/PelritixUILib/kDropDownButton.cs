using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A button showing the current choice; a click drops down the list of Items, and picking one
    /// makes it the button's Text.
    /// </summary>
    public class kDropDownButton : Button
    {
        public List<string> Items = new List<string>();

        protected override void OnClick(EventArgs e)
        {
            var menu = new ContextMenuStrip();
            foreach (string item in Items)
            {
                menu.Items.Add(item, null, (s, a) => Text = ((ToolStripItem)s).Text);
            }
            menu.Show(this, 0, Height);
            base.OnClick(e);
        }
    }
}
