using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's auto-answer panel: whether offers are answered by rules, and the rules (price
    /// range, percent of the asked price under which an offer is declined and from which it is
    /// accepted). The panel edits its own rows, so the seller's rules change only once validated.
    /// The grid is not bound to the rules: Mono's DataGridView throws on the new row of a grid bound
    /// to a list (it adds the item, then moves on to a further new row), so a rule is added here as
    /// the grid's own row and read back when validated.
    /// </summary>
    public class AcceptDecline : UserControl
    {
        private CheckBox chkUseRules;
        private DataGridView grdRules;

        public AcceptDecline(List<AutoAnswerRule> rules)
        {
            InitializeComponent();
            LanguageManager lm = LanguageManager.Instance;
            string[,] cols = {
                { "txtPriceFrom", lm.GetAppText("AAFrom"), "t", "100", "r" },
                { "txtPriceTo", lm.GetAppText("AATo"), "t", "100", "r" },
                { "txtPcntDecline", lm.GetAppText("AADecline"), "t", "100", "r" },
                { "txtPcntAccept", lm.GetAppText("AAAccept"), "t", "100", "r" },
                { "Remark", "", "t", "400", "" } };
            ValrovexUIHelper.InitializeGridColunms(grdRules, cols);
            grdRules.Columns[4].ReadOnly = true;
            foreach (AutoAnswerRule r in rules)
                grdRules.Rows.Add(r.txtPriceFrom, r.txtPriceTo, r.txtPcntDecline, r.txtPcntAccept, r.Remark);
            grdRules.CellEndEdit += (s, e) => grdRules[4, e.RowIndex].Value = RuleOf(grdRules.Rows[e.RowIndex]).Remark;
        }

        public bool UseAutoRules
        {
            get { return chkUseRules.Checked; }
            set { chkUseRules.Checked = value; }
        }

        public AutoAnswerRule[] GetAARules()
        {
            grdRules.EndEdit();
            return grdRules.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(RuleOf).Where(r => r.Validate()).ToArray();
        }

        private static AutoAnswerRule RuleOf(DataGridViewRow row)
        {
            string[] v = row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray();
            return new AutoAnswerRule { txtPriceFrom = v[0], txtPriceTo = v[1], txtPcntDecline = v[2], txtPcntAccept = v[3] };
        }

        private void InitializeComponent()
        {
            this.chkUseRules = new CheckBox();
            this.grdRules = new DataGridView();
            ((ISupportInitialize)(this.grdRules)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUseRules
            // 
            this.chkUseRules.AutoSize = true;
            this.chkUseRules.Location = new Point(10, 5);
            this.chkUseRules.Name = "chkUseRules";
            this.chkUseRules.TabIndex = 0;
            this.chkUseRules.Text = "@AAUse";
            // 
            // grdRules
            // 
            this.grdRules.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdRules.AllowUserToAddRows = true;
            this.grdRules.AllowUserToDeleteRows = true;
            this.grdRules.BorderStyle = BorderStyle.None;
            this.grdRules.Location = new Point(10, 30);
            this.grdRules.Name = "grdRules";
            this.grdRules.Size = new Size(880, 160);
            this.grdRules.TabIndex = 1;
            // 
            // AcceptDecline
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkUseRules);
            this.Controls.Add(this.grdRules);
            this.Name = "AcceptDecline";
            this.Size = new Size(900, 200);
            ((ISupportInitialize)(this.grdRules)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
