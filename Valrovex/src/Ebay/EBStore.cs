/*
 * Edits the eBay store id and a grid of rules that map a local category, card type and year range
 * to up to three levels of store categories. Calls go in this order: Init, then InitGrids to
 * create the columns, then setStoreCategDataSource to read the category file and fill the combo
 * sources, then PopulateStoreCategsMap to load the saved rules. Each row's level-2 and level-3
 * lists depend on its parent choices, so they are set per cell and rebuilt when column 4 or 5
 * changes.
 */
using Valrovex.CommLib;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Valrovex.Ebay
{
    public partial class EBStore : UserControl
    {
        private BelvonoEbay _KE;
        private EBStoreCategories _EBStoreCategs = new EBStoreCategories();
        public EBStore()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set to true by any cell change. Cleared only at the end of PopulateStoreCategsMap.
        /// </summary>
        public bool gridCategMapModified { get; set; }
        public void Init(BelvonoEbay KE)
        {
            _KE = KE;
            txtStoreId.Text = _KE.eBayKmc.EBStoreId;

            LanguageManager.Instance.SetControlsText(this);
        }

        public void InitGrids()
        {
            LanguageManager l = LanguageManager.Instance;
            // Each row gives a name, a header, a type code, a width in pixels and an empty field.
            // The "c" columns are later treated as combo boxes. This order fixes the column
            // indexes 0 to 6 used elsewhere in the file.
            string[,] gridColNames = {
                {"Category",    "Sport",  "c",   "70"  , ""}
              , {"CardType",    l.GetCommonText("Type"),  "c",   "70"  , ""}
              , {"YearFrom",    l.GetAppText("EBYrFrom"), "t",   "70"  , ""}
              , {"YearTo",      l.GetAppText("EBYrTo") ,  "t",    "70" , ""}
              , {"eBayC1",    "Categ Lv. 1",  "c",    "120" , ""}
              , {"eBayC2",    "Categ Lv. 2",  "c",    "120" , ""}
              , {"eBayC3",    "Categ Lv. 3", "c",     "120" , ""}

            };
            ValrovexUIHelper.InitializeGridColunms(gridCategMap, gridColNames);
            gridCategMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            gridCategMap.ColumnHeadersHeight = 20;
            gridCategMap.RowHeadersWidth = 20;
        }

        public void setStoreCategDataSource(MCMain mcMain)
        {
            _EBStoreCategs.ReadStoreCategories(System.IO.Path.Combine(mcMain.km.AppDataFolder, "ebay\\storecats.lst"));
     
            // Initialize the column with the data that will become its drop-down list items.
            var categList = new System.Collections.Generic.List<string>();
            // The leading empty entry lets a rule leave the category blank.
            categList.Add("");
            categList.AddRange(mcMain.km.Categs.GetNames());

            (gridCategMap.Columns["Category"] as DataGridViewComboBoxColumn).DataSource = categList.ToArray();

            string[] CardTypeArray = { "", "Standard", "Memorabilia", "Oversize", "Graded" };
            (gridCategMap.Columns["CardType"] as DataGridViewComboBoxColumn).DataSource = CardTypeArray.ToArray();

            string[] categsLv1 = _EBStoreCategs.GetCategsLevel1();
            if (categsLv1 != null)
            {
                (gridCategMap.Columns["eBayC1"] as DataGridViewComboBoxColumn).DataSource = categsLv1;
            }
        }
        public KActionPanel kap { get { return kapStore; } }
        public TextBox StoreId { get { return txtStoreId; } }
        public DataGridView CategMap { get { return gridCategMap; } }
        public EBStoreCategories EBStoreCategs { get { return _EBStoreCategs; } }
        public void PopulateStoreCategsMap()
        {
            if (_KE.eBayKmc.StoreCatRules != null)
            {
                // A null rule list leaves the rows as they are, but the modified flag is still
                // cleared below.
                gridCategMap.RowCount = _KE.eBayKmc.StoreCatRules.Count;

                int i = 0;
                foreach (EBStoreCategoriesRules cr in _KE.eBayKmc.StoreCatRules)
                {
                    gridCategMap[0, i].Value = cr.category;
                    gridCategMap[1, i].Value = cr.type;
                    // -1 means no year bound and is shown as an empty cell.
                    gridCategMap[2, i].Value = cr.YrFrom == -1 ? "" : cr.YrFrom.ToString();
                    gridCategMap[3, i].Value = cr.YrTo == -1 ? "" : cr.YrTo.ToString();

                    gridCategMap[4, i].Value = cr.categ1;
                    // The child list is attached to this cell before its value is assigned, so the
                    // value is taken from that row's own list.
                    string[] theCategs2 = _EBStoreCategs.GetCategsLevel2(cr.categ1);
                    (gridCategMap.Rows[i].Cells["eBayC2"] as DataGridViewComboBoxCell).DataSource = theCategs2;
                    gridCategMap[5, i].Value = cr.categ2;

                    string[] theCategs3 = _EBStoreCategs.GetCategsLevel3(cr.categ1, cr.categ2);
                    (gridCategMap.Rows[i].Cells["eBayC3"] as DataGridViewComboBoxCell).DataSource = theCategs3;
                    gridCategMap[6, i].Value = cr.categ3;

                    i++;
                }
            }
            // Filling the cells raises CellValueChanged, which sets the flag, so it is reset after
            // loading.
            gridCategMapModified = false;
        }
        /// <summary>
        /// Handling the event, even with an empty body, stops the grid's default error dialog, for
        /// example when a combo value is missing from its list.
        /// </summary>
        private void gridCategMap_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void gridCategMap_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {           
            // When category level 1 or 2 is changed repopulate sub menus
            if ((e.ColumnIndex == 4) || (e.ColumnIndex == 5))
            {
                var cell = (DataGridViewComboBoxCell)(gridCategMap.Rows[e.RowIndex].Cells[e.ColumnIndex]);
                if (cell.Value != null)
                {
                    // A new level 1 rebuilds only the level-2 list; level 3 and the values already
                    // chosen stay as they are.
                    if (e.ColumnIndex == 4)
                    {
                        string categ1 = (string)cell.Value;
                        string[] theCategs2 = _EBStoreCategs.GetCategsLevel2(categ1);
                        (gridCategMap.Rows[e.RowIndex].Cells["eBayC2"] as DataGridViewComboBoxCell).DataSource = theCategs2;
                    }
                    else
                    {
                        string categ1 = (string)gridCategMap.Rows[e.RowIndex].Cells[4].Value;
                        string categ2 = (string)cell.Value;

                        string[] theCategs3 = _EBStoreCategs.GetCategsLevel3(categ1, categ2);
                        (gridCategMap.Rows[e.RowIndex].Cells["eBayC3"] as DataGridViewComboBoxCell).DataSource = theCategs3;
                    }
                    gridCategMap.Invalidate();
                }
            }
            this.gridCategMapModified = true;
        }

        /// <summary>
        /// Without this, a combo choice stays in edit mode until the cell loses focus. Committing
        /// at once makes CellValueChanged fire right away, so the child lists refresh as soon as a
        /// parent is picked.
        /// </summary>
        private void gridCategMap_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (gridCategMap.IsCurrentCellDirty)
            {
                gridCategMap.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
