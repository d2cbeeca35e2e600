/*
 * The caller assigns the five section fields before any other call; the constructor only stores
 * the main form and the eBay object. All section buttons share Section_Click, which dispatches on
 * the button's Name. PopulateShipppingGrids moves the settings onto the screen, turning codes into
 * descriptions through DictionnaryMan lists whose keys are a list prefix plus the site code.
 * ValidateScreenData and UpdateKEFromScreen go the other way, turning descriptions back into codes
 * and saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.CommLib;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Ebay
{
    /// <summary>
    /// The work shared by the screens that hold the eBay setting sections (eBayOptions,
    /// eBayBatchModify): the sections' add/remove/refresh buttons, filling the shipping grids from
    /// the settings, checking the screen and writing it back into the settings (ebay.kmc).
    /// </summary>
    public class EBCommon
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;
        private BelvonoEbay _KE;

        /// <summary>
        /// These section fields are public and not set by the constructor; every method below
        /// dereferences them.
        /// </summary>
        public EBSpecInf ebSpecInf;
        public EBStore ebStore;
        public EBDescTmpl ebDescTmpl;
        public EBShpDom ebShpDom;
        public EBShpInt ebShpInt;

        public EBCommon(MCMain mcMain, BelvonoEbay KE)
        {
            _mcMain = mcMain;
            _KE = KE;
        }

        /// <summary>
        /// Appended to each DictionnaryMan list prefix, so every eBay site has its own service,
        /// destination and discount lists.
        /// </summary>
        private string Site { get { return _KE.eBayKmc.StringSiteCode; } }

        public void CreateSectionButtons(ToolTip toolTip)
        {
            // The name passed here is the string Section_Click switches on; renaming a button
            // means changing its case label too.
            AddButton(ebShpDom.kap, "DomAdd", "\uF055", "Add a shipping service", toolTip);
            AddButton(ebShpDom.kap, "DomDel", "\uF056", "Remove the shipping service selected", toolTip);
            AddButton(ebShpDom.kap, "Lists", "\uF021", "Read the shipping services and destinations of the eBay site again", toolTip);
            AddButton(ebShpInt.kap, "IntAdd", "\uF055", "Add an international shipping service", toolTip);
            AddButton(ebShpInt.kap, "IntDel", "\uF056", "Remove the shipping service selected", toolTip);
            AddButton(ebStore.kap, "StoreAdd", "\uF055", "Add a rule", toolTip);
            AddButton(ebStore.kap, "StoreDel", "\uF056", "Remove the rule selected", toolTip);
            AddButton(ebStore.kap, "StoreCats", "\uF021", "Read the categories of your eBay store again", toolTip);
        }

        private void AddButton(KActionPanel kap, string name, string fa, string tip, ToolTip toolTip)
        {
            Button b = new ValrovexUiUtil().ValrovexButton(name, fa, 26, 13);
            b.Click += new EventHandler(Section_Click);
            toolTip.SetToolTip(b, tip);
            kap.innerActionsPanel.Controls.Add(b);
        }

        private void Section_Click(object sender, EventArgs e)
        {
            // A name with no case does nothing.
            switch ((sender as Control).Name)
            {
                case "DomAdd":
                    ebShpDom.ShpDom.Rows.Add();
                    break;
                case "DomDel":
                    RemoveCurrentRow(ebShpDom.ShpDom);
                    break;
                case "IntAdd":
                    ebShpInt.ShpInt.Rows.Add();
                    break;
                case "IntDel":
                    RemoveCurrentRow(ebShpInt.ShpInt);
                    break;
                case "StoreAdd":
                    ebStore.CategMap.Rows.Add();
                    ebStore.gridCategMapModified = true;
                    break;
                case "StoreDel":
                    RemoveCurrentRow(ebStore.CategMap);
                    ebStore.gridCategMapModified = true;
                    break;
                case "Lists":
                    ValrovexUIHelper.ShowWork();
                    // True forces the lists to be read again. The combo data sources are rebound
                    // even when the read failed, so the grids show whatever lists are now held.
                    bool ok = _KE.GetBasicLists(true);
                    ValrovexUIHelper.WorkDone();
                    if (!ok)
                    {
                        ValrovexUIHelper.MsgBoxError(_KE.ResMan.LastError);
                    }
                    ebShpDom.setCombineColsDataSource();
                    ebShpInt.setCombineColsDataSource();
                    SetShipperColsDataSource();
                    break;
                case "StoreCats":
                    ValrovexUIHelper.ShowWork();
                    bool read = _KE.GetStore_New();
                    ValrovexUIHelper.WorkDone();
                    if (!read)
                    {
                        ValrovexUIHelper.MsgBoxError(_KE.ResMan.LastError);
                    }
                    // Rebound even after a failed read, as for Lists.
                    ebStore.setStoreCategDataSource(_mcMain);
                    break;
            }
        }

        private static void RemoveCurrentRow(DataGridView dgv)
        {
            // Does nothing when the grid has no current row.
            if (dgv.CurrentRow != null)
            {
                dgv.Rows.RemoveAt(dgv.CurrentRow.Index);
            }
        }

        private void SetShipperColsDataSource()
        {
            (ebShpDom.ShpDom.Columns[0] as DataGridViewComboBoxColumn).DataSource = _KE.DictionnaryMan.GetArray(BelvonoEbay.EB_SHPDOM + Site);
            ebShpInt.setShipperColsDataSource();
        }

        /// <summary>
        /// Fills the shipping grids with the services and discount profiles kept for the current
        /// site; the grids show the services' and destinations' descriptions.
        /// </summary>
        public void PopulateShipppingGrids()
        {
            // The site's lists not read from eBay yet (a new data folder has none) are read first.
            _KE.GetBasicLists(false);
            // Data sources are set before any cell values, since a combo box cell rejects a value
            // that is not among its items.
            ebShpDom.setCombineColsDataSource();
            ebShpInt.setCombineColsDataSource();
            SetShipperColsDataSource();

            // Rows come in Priority order. UpdateKEFromScreen writes row index + 1 as the
            // priority, so a load and save renumbers them; for example, priorities 2, 5, 9 become
            // 1, 2, 3.
            List<KE_Ship> dom = _KE.eBayKmc.KE_Ships.Where(s => !s.International).OrderBy(s => s.Priority).ToList();
            ebShpDom.ShpDom.RowCount = dom.Count;
            for (int i = 0; i < dom.Count; i++)
            {
                ebShpDom.ShpDom[0, i].Value = dom[i].ServiceName;
                // F2 formats with the current culture's decimal separator; IsAmount accepts either
                // a comma or a dot.
                ebShpDom.ShpDom[1, i].Value = dom[i].cost.ToString("F2");
            }

            List<KE_Ship> inter = _KE.eBayKmc.KE_Ships.Where(s => s.International).OrderBy(s => s.Priority).ToList();
            ebShpInt.ShpInt.RowCount = inter.Count;
            for (int i = 0; i < inter.Count; i++)
            {
                ebShpInt.ShpInt[0, i].Value = inter[i].ServiceName;
                // Destination codes are shown as descriptions joined by " | ", the separator Ship
                // splits on. A code with no description is shown as the code itself, and null
                // destinations give an empty cell.
                ebShpInt.ShpInt[1, i].Value = string.Join(" | ", (inter[i].Destinations ?? new string[0]).Select(d => _KE.DictionnaryMan.getValFromKey(BelvonoEbay.EB_DEST + Site, d) ?? d));
                ebShpInt.ShpInt[2, i].Value = inter[i].cost.ToString("F2");
            }

            string[] disc = _KE.eBayKmc.EBShpDiscount;
            // Each grid has four discount rows, read from EBShpDiscount at DomStd + i and IntStd +
            // i.
            for (int i = 0; i < 4; i++)
            {
                ebShpDom.CombineDom[1, i].Value = DiscountName(disc, KE_ShpDiscount.DomStd + i);
                ebShpInt.CombineInt[1, i].Value = DiscountName(disc, KE_ShpDiscount.IntStd + i);
            }
        }

        private string DiscountName(string[] disc, int idx)
        {
            // An entry missing from a shorter array, or one with an empty code, leaves the cell
            // null.
            if (idx >= disc.Length || string.IsNullOrEmpty(disc[idx]))
                return null;
            return _KE.DictionnaryMan.getValFromKey(BelvonoEbay.EB_DISCPROF + Site, disc[idx]);
        }

        /// <summary>
        /// Checks what eBay needs before the screen is written back: a domestic shipping service,
        /// each shipping row with its service, a cost and (international) its destinations, and
        /// numbers where numbers are asked.
        /// </summary>
        public bool ValidateScreenData()
        {
            // Only the first problem found is reported; the err == null tests stop later checks
            // from replacing it.
            string err = null;
            if (ebShpDom.ShpDom.RowCount == 0)
            {
                err = "Please add at least one domestic shipping service.";
            }
            foreach (DataGridViewRow row in ebShpDom.ShpDom.Rows)
            {
                // Row numbers in the message are 1-based.
                if (err == null && (string.IsNullOrEmpty(row.Cells[0].Value as string) || !IsAmount(row.Cells[1].Value)))
                    err = "Domestic shipping, row " + (row.Index + 1) + ": choose a service and enter its cost.";
            }
            foreach (DataGridViewRow row in ebShpInt.ShpInt.Rows)
            {
                if (err == null && (string.IsNullOrEmpty(row.Cells[0].Value as string) || string.IsNullOrEmpty(row.Cells[1].Value as string) || !IsAmount(row.Cells[2].Value)))
                    err = "International shipping, row " + (row.Index + 1) + ": choose a service, its destinations and enter its cost.";
            }
            // Checked whether or not best offers are allowed, so an empty box fails validation.
            if (err == null && !IsAmount(ebSpecInf.MinPriceBestOffer.Text))
            {
                err = "The minimum price for best offers must be an amount.";
            }
            if (err != null)
            {
                ValrovexUIHelper.MsgBoxError(err);
                return false;
            }
            return true;
        }

        private static bool IsAmount(object value)
        {
            double d;
            string s = value as string;
            // A null or non-string value fails. The comma is replaced before parsing: "3,50" and
            // "3.50" both give 3.5, but "1,234.50" becomes "1.234.50" and fails. Negative amounts
            // fail.
            return !string.IsNullOrEmpty(s) && double.TryParse(s.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) && d >= 0;
        }

        /// <summary>
        /// Writes the sections' values into the eBay settings and saves them (ebay.kmc).
        /// </summary>
        public void UpdateKEFromScreen()
        {
            eBayKmc k = _KE.eBayKmc;

            k.EBSellerId = ebSpecInf.EbaySellerId.Text.Trim();
            k.EBPaypal = ebSpecInf.Paypal.Text.Trim();
            k.EBProcessTime = Util.Parse(ebSpecInf.PRocessTime.Text);
            k.EBAllowBestOffer = ebSpecInf.AllowBestOffer.Checked;
            k.BestOfferMinPrice = Util.ParseD(ebSpecInf.MinPriceBestOffer.Text);
            k.EBAllowBuyNow = ebSpecInf.AllowBuyNow.Checked;
            k.EBUseGlobalShipping = ebShpInt.getUseEBGlobalShipping();

            k.EBStoreName = ebDescTmpl.StoreName.Text.Trim();
            k.EBAdPayments = ebDescTmpl.AdPayments.Text;
            k.EBAdShipping = ebDescTmpl.AdShipping.Text;
            k.EBAdReturns = ebDescTmpl.AdReturns.Text;
            k.EBAdAbout = ebDescTmpl.AdAbout.Text;

            List<KE_Ship> ships = new List<KE_Ship>();
            foreach (DataGridViewRow row in ebShpDom.ShpDom.Rows)
            {
                // The priority is the row's 1-based position, whatever the loaded priority was.
                ships.Add(Ship(false, row.Index + 1, row.Cells[0].Value as string, row.Cells[1].Value, null));
            }
            foreach (DataGridViewRow row in ebShpInt.ShpInt.Rows)
            {
                ships.Add(Ship(true, row.Index + 1, row.Cells[0].Value as string, row.Cells[2].Value, row.Cells[1].Value as string));
            }
            k.KE_Ships = ships;

            // A fresh array replaces the old one: only the eight slots written below are set, and
            // every other slot stays null.
            string[] disc = new string[KE_ShpDiscount.Count];
            for (int i = 0; i < 4; i++)
            {
                disc[KE_ShpDiscount.DomStd + i] = _KE.DictionnaryMan.getKeyFromVal(BelvonoEbay.EB_DISCPROF + Site, ebShpDom.CombineDom[1, i].Value as string);
                disc[KE_ShpDiscount.IntStd + i] = _KE.DictionnaryMan.getKeyFromVal(BelvonoEbay.EB_DISCPROF + Site, ebShpInt.CombineInt[1, i].Value as string);
            }
            k.EBShpDiscount = disc;

            k.EBStoreId = ebStore.StoreId.Text.Trim();
            List<EBStoreCategoriesRules> rules = new List<EBStoreCategoriesRules>();
            foreach (DataGridViewRow row in ebStore.CategMap.Rows)
            {
                // Rows with no first store category in column 4 are skipped, so an empty row left
                // by StoreAdd is not saved.
                if (string.IsNullOrEmpty(row.Cells[4].Value as string))
                    continue;
                EBStoreCategoriesRules r = new EBStoreCategoriesRules();
                r.category = row.Cells[0].Value as string ?? "";
                r.type = row.Cells[1].Value as string ?? "";
                // An empty year cell is stored as -1; for example, From empty and To 1990 gives
                // YrFrom -1 and YrTo 1990.
                r.YrFrom = string.IsNullOrEmpty(row.Cells[2].Value as string) ? -1 : Util.Parse((string)row.Cells[2].Value);
                r.YrTo = string.IsNullOrEmpty(row.Cells[3].Value as string) ? -1 : Util.Parse((string)row.Cells[3].Value);
                r.categ1 = row.Cells[4].Value as string;
                r.categ2 = row.Cells[5].Value as string ?? "";
                r.categ3 = row.Cells[6].Value as string ?? "";
                rules.Add(r);
            }
            k.StoreCatRules = rules;

            // Called after every field is set, so the save writes the whole screen.
            k.SaveEbayOptionData();
        }

        private KE_Ship Ship(bool international, int priority, string name, object cost, string destinations)
        {
            KE_Ship s = new KE_Ship();
            s.International = international;
            s.Priority = priority;
            s.ServiceName = name;
            // The code is looked up by description in the site's domestic or international service
            // list, chosen by the flag.
            s.ServiceCode = _KE.DictionnaryMan.getKeyFromVal((international ? BelvonoEbay.EB_SHPINT : BelvonoEbay.EB_SHPDOM) + Site, name);
            s.cost = Util.ParseD(cost as string);
            if (international)
            {
                // Splits on the same separator that PopulateShipppingGrids joins with, dropping
                // empty pieces. A description with no code is kept as the text itself, so a code
                // shown raw comes back unchanged.
                s.Destinations = (destinations ?? "").Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(d => _KE.DictionnaryMan.getKeyFromVal(BelvonoEbay.EB_DEST + Site, d) ?? d).ToArray();
            }
            return s;
        }
    }
}
