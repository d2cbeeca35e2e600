using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Adds entries (one a line) to the user's part of a list. Entries already in the list, in
    /// either part, are left out; ModifiedUserData is the user's part with the new entries.
    /// </summary>
    public partial class ListContentAdder : Form
    {
        private HashSet<string> _itemsKrz;
        private HashSet<string> _itemsUser;

        public bool EntriesAdded;
        public List<string> ModifiedUserData;

        public ListContentAdder(MCMain mcMain, KList kl, HashSet<string> itemsKrz, HashSet<string> itemsUser)
        {
            InitializeComponent();
            _itemsKrz = itemsKrz;
            _itemsUser = itemsUser;
            ModifiedUserData = itemsUser.ToList();
            labelList.Text = kl.Description;
            if (!kl.Editable)
            {
                // Such lists are edited in their file, not here.
                labelList.Text = "This list is edited in its file: " + System.IO.Path.Combine(mcMain.km.AppDataFolder, kl.Subfolder, kl.FileName + ".cus");
                txtEntries.ReadOnly = true;
                btnOk.Enabled = false;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            foreach (string line in txtEntries.Lines.Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (!_itemsKrz.Contains(line) && _itemsUser.Add(line))
                {
                    ModifiedUserData.Add(line);
                    EntriesAdded = true;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}
