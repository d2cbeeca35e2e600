/*
 * Dialog that lists the standard and custom queries and lets the user run, edit, create or delete
 * one. When a query is chosen, its elements are put in AllParams and the dialog ends with
 * DialogResult.Yes. Edit and New go through QueryBuilder and end the dialog only when it returns
 * Yes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.IO;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    public partial class QueryManage : Form
    {
        MCMain _mcMain;

        QueryLists _queriesList;

        /// <summary>
        /// Result for the caller; it is null unless a query was chosen.
        /// </summary>
        List<QueryElem> _AllParams;
        public List<QueryElem> AllParams
        {
            get { return this._AllParams; }
        }

        public QueryManage(MCMain mcMain)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            _mcMain = mcMain;
            // Query files are read from the Reports folder under the application data folder.
            _queriesList = new QueryLists(Path.Combine(_mcMain.km.AppDataFolder, "Reports"));
            LoadQueriesList();
        }

        void LoadQueriesList()
        {
            lstQueries.Items.Clear();
            List<Query> qls = _queriesList.GetQueries();
            lstQueries.Items.AddRange(qls.ToArray());
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lstQueries.SelectedItem != null)
            {
                // Cleared first so that a result from an earlier builder session can't be
                // returned.
                _AllParams = null;

                Query qry = (Query)lstQueries.SelectedItem;
                QueryBuilder qb = new QueryBuilder(_mcMain, qry, _queriesList.GetQueryElems(qry));
                if (qb.ShowDialog() == DialogResult.Yes)
                {
                    _AllParams = qb.AllParams;
                }

                qb.Dispose();
                // If the builder was not confirmed, the list is reloaded from the query files.
                // Otherwise, setting DialogResult closes this modal dialog.
                if (_AllParams == null)
                {
                    LoadQueriesList();
                }
                else
                {
                    this.DialogResult = DialogResult.Yes;
                }
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            _AllParams = null;

            QueryBuilder qb = new QueryBuilder(_mcMain, null, null);
            if (qb.ShowDialog() == DialogResult.Yes)
            {
                _AllParams = qb.AllParams;
            }

            qb.Dispose();
            if (_AllParams == null)
            {
                LoadQueriesList();
            }
            else
            {
                this.DialogResult = DialogResult.Yes;
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstQueries.SelectedItem != null)
            {
                Query qry = (Query)lstQueries.SelectedItem;
                // Only custom queries can be deleted; selecting a standard one shows an
                // information message instead.
                if (qry.IsCustom)
                {
                    string msg = string.Format(LanguageManager.Instance.GetCommonText("AskDel"), qry.title);
                    if (ValrovexUIHelper.Confirmez(msg, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        _queriesList.DeleteQuery(qry.title);
                        // Removing the item object works because the list holds these same Query
                        // instances.
                        lstQueries.Items.Remove(qry);
                    }
                }
                else
                {
                    // Has to be standard, not allowed
                    ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("QNotDel"));
                }

            }
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            if (lstQueries.SelectedItem != null)
            {
                Query qry = (Query)lstQueries.SelectedItem;
                // Running loads the stored elements unchanged; runtime elements still ask for
                // their values when CreateSqlCommand builds the command.
                _AllParams = _queriesList.GetQueryElems(qry);
                this.DialogResult = DialogResult.Yes;
            }
        }
    }
}
