/*
 * Lets the user choose which categories to keep. All categories read from the dictionary folder
 * are listed and checked, a selected category's description is shown below the list, and a
 * category already used by cards cannot be unchecked. The _user flag stays false until Load has
 * finished, so the ItemCheck handler ignores checks made in code. Confirming saves the choices,
 * reloads the application's categories and writes a CATEGS row to the Version table before the
 * form closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Valrovex.DB;
using Valrovex.PelritixLib;
using log4net;
using KMsgBox = Valrovex.PelritixUILib.ValrovexUIHelper;


namespace Valrovex.Pelritix
{
    public partial class InitialCategs : Form
    {
        MCMain _mcMain;
        Categories _categs;

        /// <summary>
        /// Index of the most recently selected list item.
        /// </summary>
        int _idxCurCateg;
        /// <summary>
        /// True only while the user drives the list; it is false during construction and Load and
        /// while an uncheck is being reverted.
        /// </summary>
        bool _user;

        public InitialCategs( MCMain mcMain)
        {
            InitializeComponent();
            _mcMain = mcMain;
            label1.Text = LanguageManager.Instance.GetAppText("CtgChx");

            // The categories are read from the "dict" subfolder of the application data folder.
            _categs = new Categories(Path.Combine(_mcMain.km.AppDataFolder, "dict"));
            _categs.ReadEditionUseCategories();

            if (_categs.Categs != null)
            {

                foreach (KeyValuePair<string, Category> kvp in _categs.Categs)
                {
                    // The list items are the Category objects themselves, so the handlers cast
                    // them back, and each item is shown as its ToString text.
                    int idx = checkedListBox1.Items.Add(kvp.Value);
                    checkedListBox1.SetItemChecked(idx, true);
                }
            }
        }

        private void InitialCategs_Load(object sender, EventArgs e)
        {
            // Fits three columns across the list with 4 pixels taken off each, e.g. a width of 786
            // gives columns 258 wide.
            checkedListBox1.ColumnWidth = checkedListBox1.Width / 3 - 4;
            
            PelritixUILib.ValrovexUIHelper.ShowWork();
            string[] arr = _mcMain.dbMan.kdbCards.GetAllCategories();
            if (arr != null && arr.Length > 0)
            {
                // Each category name that the database returns marks the matching list item active
                // and checked; names with no list item are ignored.
                foreach (string categ in arr)
                {
                    for (int i = 0; i < checkedListBox1.Items.Count; i++)
                    {
                        Category c = (Category)checkedListBox1.Items[i];
                        if (c.Name == categ)
                        {
                            c.Active = true;
                            checkedListBox1.SetItemChecked(i, true);
                            break;
                        }
                    }
                }
            }
            PelritixUILib.ValrovexUIHelper.WorkDone();
            _user = true;
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            _idxCurCateg = checkedListBox1.SelectedIndex;
            Category ct = (Category)checkedListBox1.Items[_idxCurCateg];

            labelCatDesc.Text = ct.Description;
        }

        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!_user)
                return;
            Category ct = (Category)checkedListBox1.Items[e.Index];
            // ItemCheck fires before the state changes, so GetItemChecked still returns the old
            // state and its negation is the new one.
            ct.Active = !checkedListBox1.GetItemChecked(e.Index);

            if (!ct.Active)
            {
                PelritixUILib.ValrovexUIHelper.ShowWork();
                bool res = _mcMain.dbMan.kdbCards.CategoryIsUsed(ct.Name);
                PelritixUILib.ValrovexUIHelper.WorkDone();

                // A category that cards still use cannot be dropped: an error is shown, the
                // category is kept active, and setting NewValue cancels the uncheck.
                if (res)
                {
                    KMsgBox.MsgBoxError(LanguageManager.Instance.GetAppText("CtgOops"));
                    _user = false;
                    ct.Active = true;
                    e.NewValue = CheckState.Checked;
                    _user = true;
                }
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Saving is refused while the list has no checked category.
            if (checkedListBox1.CheckedItems.Count == 0)        // learning error : on peut décocher les catégories de la collection,mais pas de toutes à la fois !
            {
                KMsgBox.MsgBoxError(LanguageManager.Instance.GetAppText("CtgOne"));
            }
            else
            {
                // The edited choices are saved first, and then the application's shared category
                // list is reloaded for normal use.
                _categs.SaveEditedCategories();
                _mcMain.km.Categs.ReadNormalUseCategories();

                // The Version row is written only after at least one category is checked and the
                // choices are saved; setting DialogResult then closes the modal form with OK.
                DBUpdater.ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'CATEGS', '1');", _mcMain.dbMan.SqlCnx);
                DialogResult = DialogResult.OK;
            }
        }
    }
}
