/*
 * Provides a dialog for building a custom query as a flat list of criteria, with an AND or OR
 * joiner between each pair and parenthesis counts stored on the criteria. Picking a field in the
 * list shows the matching parameter editor in the criteria panel. Add, Update and Remove edit
 * _AllParams, and UpdateParamsLink redraws the whole expression as clickable links. Clicking a
 * joiner opens a context menu that flips the operator or adds or removes a parenthesis pair around
 * it. Save writes the title and list through QueryLists, Test counts matching rows, and closing
 * asks to save while _modified is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    public class QueryBuilder : Form
    {
        /// <summary>
        /// Source of the field instances shown in lstQryFlds; loaded criteria are rebound to these
        /// same objects so the list box can select them.
        /// </summary>
        private QueryFields QryClct;
        private MCMain _mcMain;
        /// <summary>
        /// Criterion being edited, set by clicking its link or by Add; Update and Remove act on it,
        /// and the field-change handler reloads its values into the editor only when the field
        /// types match.
        /// </summary>
        private QueryElem _currentParams;
        /// <summary>
        /// Alternating sequence criterion, joiner, criterion, ...; joiners are QueryElem objects
        /// whose field type is LogicalAnd or LogicalOr, and only criteria carry LeftParCount and
        /// RightParCount.
        /// </summary>
        private List<QueryElem> _AllParams;
        private ContextMenuStrip _Ctm;
        /// <summary>
        /// Joiner that the context menu acts on; Add/RemoveParenthesis read its position in
        /// _AllParams.
        /// </summary>
        private QueryElem _currentLogical;
        /// <summary>
        /// Only its title and IsCustom are set here; it is passed with _AllParams to SaveQuery.
        /// </summary>
        private Query _query;
        /// <summary>
        /// Set by every edit and cleared by a successful save; SavedExecute asks to save only while
        /// it is true.
        /// </summary>
        private bool _modified = false;

        private IContainer components = null;
        private Label label1;
        private ListBox lstQryFlds;
        private Label label2;
        private FlowLayoutPanel flpCriteria;
        private kFaButton btnAdd;
        private kFaButton btnRemove;
        private kFaButton btnUpdate;
        private Label label3;
        private LinkLabel linkLabel1;
        private kFaButton btnRun;
        private Label label4;
        private kFaButton btnTest;
        private kFaButton btnSave;
        private TextBox txtTitle;
        private Label label5;
        private CheckBox chkRunTime;
        private FlowLayoutPanel flowLayoutPanel1;
        private ParamBetween paramBetween1;
        private ParamLike paramLike1;
        private ParamYesNo paramYesNo1;
        private ParamIn paramIn1;

        private LanguageManager lm = LanguageManager.Instance;

        public QueryBuilder(MCMain mcMain, Query query, List<QueryElem> elems)
        {
            // SetControlsText runs after InitializeComponent so it sees the controls the designer
            // created.
            InitializeComponent();
            lm.SetControlsText(this);

            _mcMain = mcMain;

            QryClct = new QueryFields();
            ListQueryableFields();

            // A new Query is built even when one is passed in; only the title is taken from the
            // passed query.
            _query = new Query();
            _query.IsCustom = true;

            if (query == null)
            {
                _AllParams = new List<QueryElem>();
            }
            else
            {
                _query.title = query.title;
                txtTitle.Text = query.title;
                // The caller's list is used directly, not copied, so edits here change the list
                // the caller holds.
                _AllParams = elems;
                foreach (QueryElem e in _AllParams)
                {
                    // Rebinds each loaded element to the matching field instance by FieldName, so
                    // EditCurrentParam can select it in lstQryFlds, whose items are the
                    // QryClct.fields objects.
                    foreach (QueryField i in QryClct.fields)
                    {
                        if (e.qf.FieldName == i.FieldName)
                        {
                            e.qf = i;
                            break;
                        }
                    }
                }
                UpdateParamsLink();
            }

            // The menu is not in components, so QueryBuilder_FormClosed disposes it.
            _Ctm = new ContextMenuStrip();
            _Ctm.ItemClicked += _Ctm_ItemClicked;
        }

        public List<QueryElem> AllParams
        {
            get { return _AllParams; }
        }

        private void ListQueryableFields()
        {
            lstQryFlds.Items.AddRange(QryClct.fields);
        }

        private void lstQryFlds_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows one editor at a time: the panel is cleared, then the editor for the field's
            // type is added, which moves it out of the form's off-screen area into flpCriteria.
            QueryField qf = (QueryField)lstQryFlds.SelectedItem;

            flpCriteria.Controls.Clear();
            switch (qf.queryElemType)
            {
                // Any type without its own case falls through to the In editor, and
                // CurrentParamValid uses the same fallback.
                default:
                case QueryElemTypes.In:
                    flpCriteria.Controls.Add(paramIn1);
                    paramIn1.SetLstItems(qf.queryElemType, _mcMain);
                    // Values are restored only when the selected field has the same type as the
                    // criterion being edited; otherwise the editor is reset, so stale values of
                    // another type never show.
                    if (_currentParams == null || _currentParams.qf.queryElemType != qf.queryElemType)
                    {
                        paramIn1.reset();
                    }
                    else
                    {
                        paramIn1.Params = _currentParams.p;
                    }
                    break;

                case QueryElemTypes.BetweenInt:
                case QueryElemTypes.BetweenReal:
                    flpCriteria.Controls.Add(paramBetween1);
                    if (_currentParams == null || _currentParams.qf.queryElemType != qf.queryElemType)
                    {
                        paramBetween1.reset();
                    }
                    else
                    {
                        paramBetween1.Params = _currentParams.p;
                    }
                    break;

                case QueryElemTypes.YesNo:
                    flpCriteria.Controls.Add(paramYesNo1);
                    if (_currentParams == null || _currentParams.qf.queryElemType != qf.queryElemType)
                    {
                        paramYesNo1.reset();
                    }
                    else
                    {
                        paramYesNo1.Params = _currentParams.p;
                    }
                    break;

                case QueryElemTypes.Like:
                    flpCriteria.Controls.Add(paramLike1);
                    if (_currentParams == null || _currentParams.qf.queryElemType != qf.queryElemType)
                    {
                        paramLike1.reset();
                    }
                    else
                    {
                        paramLike1.Params = _currentParams.p;
                    }
                    break;
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Each link carries its QueryElem as LinkData, set in UpdateParamsLink.
            QueryElem qe = (QueryElem)e.Link.LinkData;

            if (qe != null)
            {
                // A joiner opens a menu that offers the opposite operator plus the parenthesis
                // commands; any other element becomes the criterion under edit.
                if (qe.qf.queryElemType == QueryElemTypes.LogicalAnd)
                {
                    _Ctm.Items.Clear();
                    _Ctm.Items.Add("OR");
                    _Ctm.Items.Add(lm.GetAppText("QAddPar"));
                    _Ctm.Items.Add(lm.GetAppText("QRemPar"));
                    _currentLogical = qe;
                    _Ctm.Show(Cursor.Position);
                }
                else if (qe.qf.queryElemType == QueryElemTypes.LogicalOr)
                {
                    _Ctm.Items.Clear();
                    _Ctm.Items.Add("AND");
                    _Ctm.Items.Add(lm.GetAppText("QAddPar"));
                    _Ctm.Items.Add(lm.GetAppText("QRemPar"));
                    _currentLogical = qe;
                    _Ctm.Show(Cursor.Position);
                }
                else
                {
                    // Must be set before EditCurrentParam, because the selection change it causes
                    // reads _currentParams to fill the editor.
                    _currentParams = qe;
                    EditCurrentParam();
                    btnUpdate.Visible = true;
                    btnRemove.Visible = true;
                }
            }
        }

        private void _Ctm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string s = e.ClickedItem.Text;

            // Items are told apart by their text, so the parenthesis entries are compared against
            // the same localized strings that were used to build the menu.
            if (s == "OR")
            {
                // Changes the type on the joiner's own QueryField, so the element's ToString shows
                // the new operator on the next redraw.
                _currentLogical.qf.queryElemType = QueryElemTypes.LogicalOr;
            }
            else if (s == "AND")
            {
                _currentLogical.qf.queryElemType = QueryElemTypes.LogicalAnd;
            }
            else if (s == lm.GetAppText("QAddPar"))
            {
                AddParenthesis();
            }
            else if (s == lm.GetAppText("QRemPar"))
            {
                RemoveParenthesis();
            }

            UpdateParamsLink();
            _modified = true;
        }

        /// <summary>
        /// Wraps the criteria on both sides of _currentLogical in one new pair of parentheses. Each
        /// scan keeps running counts of closing (a) and opening (b) parentheses over criteria only,
        /// and stops at the first criterion where they balance, so an already bracketed group is
        /// enclosed whole. Example: in "(x AND y) OR z", clicking OR scans left past y (a=1, b=0)
        /// to x (b=1=a) and opens there; the right scan balances at once on z (0=0). The result is
        /// "((x AND y) OR z)".
        /// </summary>
        private void AddParenthesis()
        {
            int pos = _AllParams.IndexOf(_currentLogical);
            int i, b, a;

            i = pos - 1;
            a = 0;
            b = 0;
            // Leftward scan: the new opening parenthesis goes on the first criterion at which the
            // group's counts balance.
            for (; i >= 0; i--)
            {
                if (_AllParams[i].qf.queryElemType != QueryElemTypes.LogicalAnd &&
                    _AllParams[i].qf.queryElemType != QueryElemTypes.LogicalOr)
                {
                    a += _AllParams[i].RightParCount;
                    b += _AllParams[i].LeftParCount;
                    if (b == a)
                    {
                        _AllParams[i].LeftParCount++;
                        break;
                    }
                }
            }

            i = pos + 1;
            a = 0;
            b = 0;
            // Rightward scan mirrors the left one and puts the closing parenthesis on the
            // balancing criterion.
            for (; i < _AllParams.Count; i++)
            {
                if (_AllParams[i].qf.queryElemType != QueryElemTypes.LogicalAnd &&
                    _AllParams[i].qf.queryElemType != QueryElemTypes.LogicalOr)
                {
                    a += _AllParams[i].RightParCount;
                    b += _AllParams[i].LeftParCount;
                    if (b == a)
                    {
                        _AllParams[i].RightParCount++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes one enclosing pair around _currentLogical. Leftward, it stops at the first
        /// criterion where opening parentheses exceed closing ones, which is an unmatched opening
        /// parenthesis, and drops it. Rightward, it stops at the first criterion with more closing
        /// than opening parentheses and drops that one. If no such criterion exists on a side, that
        /// side is left unchanged.
        /// </summary>
        private void RemoveParenthesis()
        {
            int pos = _AllParams.IndexOf(_currentLogical);
            int i, b, a;

            i = pos - 1;
            a = 0;
            b = 0;
            for (; i >= 0; i--)
            {
                if (_AllParams[i].qf.queryElemType != QueryElemTypes.LogicalAnd &&
                    _AllParams[i].qf.queryElemType != QueryElemTypes.LogicalOr)
                {
                    a += _AllParams[i].RightParCount;
                    b += _AllParams[i].LeftParCount;

                    if (b > a)
                    {
                        _AllParams[i].LeftParCount--;
                        break;
                    }
                }
            }

            i = pos + 1;
            a = 0;
            b = 0;
            for (; i < _AllParams.Count; i++)
            {
                if (_AllParams[i].qf.queryElemType != QueryElemTypes.LogicalAnd &&
                    _AllParams[i].qf.queryElemType != QueryElemTypes.LogicalOr)
                {
                    a += _AllParams[i].RightParCount;
                    b += _AllParams[i].LeftParCount;

                    if (a > b)
                    {
                        _AllParams[i].RightParCount--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Setting SelectedItem triggers lstQryFlds_SelectedIndexChanged, which loads
        /// _currentParams.p into the matching editor.
        /// </summary>
        private void EditCurrentParam()
        {
            lstQryFlds.SelectedItem = _currentParams.qf;
            chkRunTime.Checked = _currentParams.runtime;
        }

        /// <summary>
        /// The label text is every element's ToString joined by single spaces. Each link range
        /// starts at the running offset, which advances by the element's length plus one for the
        /// separator. Example: "Name = x" (8 chars) gets range 0–8, and the following "AND" starts
        /// at 9.
        /// </summary>
        private void UpdateParamsLink()
        {
            List<string> parText = new List<string>();
            int i;

            foreach (QueryElem qe in _AllParams)
            {
                parText.Add(qe.ToString());
            }

            linkLabel1.Text = string.Join(" ", parText);

            linkLabel1.Links.Clear();
            i = 0;
            int k = 0;
            foreach (QueryElem qe in _AllParams)
            {
                string s = parText[k];
                linkLabel1.Links.Add(i, s.Length, qe);

                i += s.Length + 1;
                k++;
            }
        }

        /// <summary>
        /// Builds a new criterion from the selected field and the values of its editor. Returns
        /// null when no field is selected or when the editor reports error text, which is shown as
        /// a warning first. The YesNo editor is not asked for errors.
        /// </summary>
        private QueryElem CurrentParamValid()
        {
            string Err = null;
            QueryField qf = (QueryField)lstQryFlds.SelectedItem;
            QueryElem qe = new QueryElem();

            if (qf == null)
            {
                return null;
            }

            qe.qf = qf;
            switch (qf.queryElemType)
            {
                default:
                case QueryElemTypes.In:
                    qe.p = paramIn1.Params;
                    Err = paramIn1.ErrorText();
                    break;

                case QueryElemTypes.BetweenInt:
                case QueryElemTypes.BetweenReal:
                    qe.p = paramBetween1.Params;
                    Err = paramBetween1.ErrorText();
                    break;

                case QueryElemTypes.YesNo:
                    qe.p = paramYesNo1.Params;
                    break;

                case QueryElemTypes.Like:
                    qe.p = paramLike1.Params;
                    Err = paramLike1.ErrorText();
                    break;
            }

            if (!string.IsNullOrEmpty(Err))
            {
                ValrovexUIHelper.MsgBoxWarn(Err);
                return null;
            }
            else
            {
                return qe;
            }
        }

        private void QueryBuilder_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_Ctm != null)
            {
                _Ctm.Dispose();
            }
        }

        #region Actions

        /// <summary>
        /// A joiner defaulting to AND is added before every criterion except the first, which keeps
        /// the list alternating. The new criterion becomes the current one so Update and Remove
        /// apply to it.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            QueryElem qe = CurrentParamValid();

            if (qe == null)
            {
                return;
            }

            if (_AllParams.Count > 0)
            {
                QueryElem qe1 = new QueryElem();
                qe1.qf = new QueryField("", "AND", QueryElemTypes.LogicalAnd);
                _AllParams.Add(qe1);
            }
            qe.runtime = chkRunTime.Checked;
            _AllParams.Add(qe);
            this.UpdateParamsLink();
            _modified = true;

            _currentParams = qe;
            btnUpdate.Visible = true;
            btnRemove.Visible = true;
        }

        /// <summary>
        /// Copies the new field, values and runtime flag into the existing object, so its position
        /// and parenthesis counts in _AllParams are kept.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (_currentParams != null)
            {
                QueryElem qe = CurrentParamValid();

                if (qe != null)
                {
                    _currentParams.qf = qe.qf;
                    _currentParams.p = qe.p;
                    _currentParams.runtime = chkRunTime.Checked;
                    this.UpdateParamsLink();
                    _modified = true;
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (_currentParams != null)
            {
                //remove the parameters
                int pos = _AllParams.IndexOf(_currentParams);

                // A criterion with opening parentheses is removed together with the joiner after
                // it. RemoveParenthesis is run around that joiner first, and any opening
                // parentheses still left move to the next criterion so the expression stays
                // balanced.
                if (_currentParams.LeftParCount > 0)
                {
                    _currentLogical = _AllParams[pos + 1];
                    RemoveParenthesis();
                    if (_currentParams.LeftParCount > 0)
                    {
                        _AllParams[pos + 2].LeftParCount += _currentParams.LeftParCount;
                    }

                    _AllParams.Remove(_currentLogical);
                    _currentLogical = null;
                }
                else if (_currentParams.RightParCount > 0)
                {
                    _currentLogical = _AllParams[pos - 1];
                    RemoveParenthesis();
                    if (_currentParams.RightParCount > 0)
                    {
                        _AllParams[pos - 2].RightParCount += _currentParams.RightParCount;
                    }

                    _AllParams.Remove(_currentLogical);
                    _currentLogical = null;
                }
                else if (pos > 0)
                {
                    _currentLogical = _AllParams[pos - 1];
                    _AllParams.Remove(_currentLogical);
                    _currentLogical = null;
                }
                else if (_AllParams.Count > 1)
                {
                    _currentLogical = _AllParams[1];
                    _AllParams.Remove(_currentLogical);
                    _currentLogical = null;
                }

                _AllParams.Remove(_currentParams);
                _currentParams = null;

                UpdateParamsLink();
                _modified = true;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveModifications();
        }

        /// <summary>
        /// Returns false without saving when the trimmed title is empty, which also lets
        /// SavedExecute cancel a close. Queries are written under the Reports folder in the app
        /// data folder.
        /// </summary>
        private bool SaveModifications()
        {
            _query.title = txtTitle.Text.Trim();
            if (_query.title.Length == 0)
            {
                ValrovexUIHelper.MsgBoxInfo(lm.GetAppText("QNameReq"));
                return false;
            }
            QueryLists ql = new QueryLists(Path.Combine(_mcMain.km.AppDataFolder, "Reports"));
            _query.IsCustom = true;
            ql.SaveQuery(_query, _AllParams);
            _modified = false;
            return true;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Builds a command selecting Id for the current criteria, runs it on the shared
            // connection and reports only the number of matches; nothing happens when no command
            // is returned.
            SqlCeCommand cmd = QueryElem.CreateSqlCommand(_AllParams, _mcMain, "Id");
            if (cmd != null)
            {
                ValrovexUIHelper.ShowWork();
                cmd.Connection = _mcMain.dbMan.SqlCnx;
                int[] a = _mcMain.dbMan.kdbCards.SelectCards(cmd);
                cmd.Dispose();
                ValrovexUIHelper.WorkDone();

                ValrovexUIHelper.MsgBoxInfo(string.Format(lm.GetAppText("QTstRes"), a.Length));
            }
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            if(SavedExecute())
            { 
                // Setting DialogResult on a modal form closes it and tells the caller to run the
                // query; it is set only when any needed save succeeded or the user chose not to
                // save.
                DialogResult = DialogResult.Yes;
            }
        }

        private void QueryBuilder_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is checked; the close is cancelled when a requested
            // save fails.
            if (e.CloseReason == CloseReason.UserClosing &&
                !SavedExecute())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true when there is nothing to save, when the user answers No, or when the save
        /// succeeds.
        /// </summary>
        private bool SavedExecute()
        {
            if (_modified)
                switch (ValrovexUIHelper.Question(lm.GetCommonText("AskSave"), MessageBoxButtons.YesNo))
                {
                    case DialogResult.Yes:
                        return SaveModifications();
                }

            return true;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four parameter editors are placed at x of 751 or more, past the 736-pixel client
        /// width, so they are out of view until lstQryFlds_SelectedIndexChanged moves one into
        /// flpCriteria.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lstQryFlds = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.flpCriteria = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkRunTime = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSave = new Valrovex.PelritixUILib.kFaButton();
            this.btnTest = new Valrovex.PelritixUILib.kFaButton();
            this.btnRun = new Valrovex.PelritixUILib.kFaButton();
            this.btnUpdate = new Valrovex.PelritixUILib.kFaButton();
            this.btnRemove = new Valrovex.PelritixUILib.kFaButton();
            this.btnAdd = new Valrovex.PelritixUILib.kFaButton();
            this.paramIn1 = new Valrovex.Pelritix.ParamIn();
            this.paramYesNo1 = new Valrovex.Pelritix.ParamYesNo();
            this.paramLike1 = new Valrovex.Pelritix.ParamLike();
            this.paramBetween1 = new Valrovex.Pelritix.ParamBetween();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(7, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(724, 297);
            this.label1.TabIndex = 0;
            // 
            // lstQryFlds
            // 
            this.lstQryFlds.FormattingEnabled = true;
            this.lstQryFlds.Location = new System.Drawing.Point(16, 28);
            this.lstQryFlds.Name = "lstQryFlds";
            this.lstQryFlds.Size = new System.Drawing.Size(145, 264);
            this.lstQryFlds.TabIndex = 1;
            this.lstQryFlds.SelectedIndexChanged += new System.EventHandler(this.lstQryFlds_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "@QFields";
            // 
            // flpCriteria
            // 
            this.flpCriteria.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpCriteria.Location = new System.Drawing.Point(168, 28);
            this.flpCriteria.Name = "flpCriteria";
            this.flpCriteria.Size = new System.Drawing.Size(551, 197);
            this.flpCriteria.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(170, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "@QCrit";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.Location = new System.Drawing.Point(3, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(721, 270);
            this.linkLabel1.TabIndex = 8;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 308);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "@QQuery";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(3, 479);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(728, 20);
            this.txtTitle.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 463);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "@QName";
            // 
            // chkRunTime
            // 
            this.chkRunTime.AutoSize = true;
            this.chkRunTime.Location = new System.Drawing.Point(173, 230);
            this.chkRunTime.Name = "chkRunTime";
            this.chkRunTime.Size = new System.Drawing.Size(88, 17);
            this.chkRunTime.TabIndex = 19;
            this.chkRunTime.Text = "@QRunTime";
            this.chkRunTime.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.linkLabel1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(7, 325);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(724, 135);
            this.flowLayoutPanel1.TabIndex = 20;
            // 
            // btnSave
            // 
            this.btnSave.FaText = "\uF023";
            this.btnSave.Location = new System.Drawing.Point(435, 507);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(145, 39);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "@QSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnTest
            // 
            this.btnTest.FaText = "\uF05A";
            this.btnTest.Location = new System.Drawing.Point(284, 507);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(145, 39);
            this.btnTest.TabIndex = 11;
            this.btnTest.Text = "@QTest";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnRun
            // 
            this.btnRun.FaText = "\uF06A";
            this.btnRun.Location = new System.Drawing.Point(586, 507);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(145, 39);
            this.btnRun.TabIndex = 9;
            this.btnRun.Text = "@QRun";
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.FaText = "\uF058";
            this.btnUpdate.Location = new System.Drawing.Point(259, 253);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(150, 39);
            this.btnUpdate.TabIndex = 6;
            this.btnUpdate.Text = "#Update";
            this.btnUpdate.Visible = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.FaText = "\uF056";
            this.btnRemove.Location = new System.Drawing.Point(414, 253);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(150, 39);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "#Remove";
            this.btnRemove.Visible = false;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.FaText = "\uF055";
            this.btnAdd.Location = new System.Drawing.Point(567, 253);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(150, 39);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "#Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // paramIn1
            // 
            this.paramIn1.Location = new System.Drawing.Point(761, 271);
            this.paramIn1.Name = "paramIn1";
            this.paramIn1.Params = new string[] { "Is one of" };
            this.paramIn1.Size = new System.Drawing.Size(539, 177);
            this.paramIn1.TabIndex = 24;
            // 
            // paramYesNo1
            // 
            this.paramYesNo1.Location = new System.Drawing.Point(772, 171);
            this.paramYesNo1.Name = "paramYesNo1";
            this.paramYesNo1.Params = new string[] { "1" };
            this.paramYesNo1.Size = new System.Drawing.Size(539, 63);
            this.paramYesNo1.TabIndex = 23;
            // 
            // paramLike1
            // 
            this.paramLike1.Location = new System.Drawing.Point(761, 82);
            this.paramLike1.Name = "paramLike1";
            this.paramLike1.Params = new string[] { "", "" };
            this.paramLike1.Size = new System.Drawing.Size(539, 63);
            this.paramLike1.TabIndex = 22;
            // 
            // paramBetween1
            // 
            this.paramBetween1.Location = new System.Drawing.Point(751, 12);
            this.paramBetween1.Name = "paramBetween1";
            this.paramBetween1.Params = new string[] { "Is between", "", "" };
            this.paramBetween1.Size = new System.Drawing.Size(539, 63);
            this.paramBetween1.TabIndex = 21;
            // 
            // QueryBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(736, 551);
            this.Controls.Add(this.paramIn1);
            this.Controls.Add(this.paramYesNo1);
            this.Controls.Add(this.paramLike1);
            this.Controls.Add(this.paramBetween1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.chkRunTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.flpCriteria);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lstQryFlds);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryBuilder";
            this.ShowInTaskbar = false;
            this.Text = "@QBuilder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QueryBuilder_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QueryBuilder_FormClosed);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Describes one queryable column: FieldName identifies it, ShowName is what the list box and
    /// links display, and queryElemType picks the parameter editor or marks the element as an
    /// AND/OR joiner.
    /// </summary>
    public class QueryField
    {
        public string FieldName { get; set; }
        public string ShowName { get; set; }
        public QueryElemTypes queryElemType { get; set; }
        public QueryField(string fld, string show, QueryElemTypes qe)
        {
            FieldName = fld;
            ShowName = show;
            queryElemType = qe;
        }

        /// <summary>
        /// ListBox shows items through ToString, so the list displays ShowName.
        /// </summary>
        public override string ToString()
        {
            return ShowName;
        }
    }
}
