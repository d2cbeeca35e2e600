/*
 * Lists the messages read from _mcMain.commDbMan in a grid and shows the selected one's text in
 * the box below it. The constructor builds the three action buttons and the columns, trims stored
 * messages to 1000 when there are more, then fills the grid. Every handler reads _messages by grid
 * row index, so PopulateGrid, which replaces that array, has to run after any stored change the
 * grid should show. Selecting a row calls ShowMessage, which marks the message read and redraws
 * its row so CellFormatting drops the bold.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using log4net;
using Valrovex.CommLib;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// The message center (toolbar "Messages"): the server messages of the comm database, newest
    /// first. Selecting one shows its details and marks it read; Archive hides the selected ones,
    /// Flush deletes the archived ones. At most 1000 messages are kept.
    /// </summary>
    public class MsgCenter : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;
        /// <summary>
        /// Starts empty rather than null so the Length guards in the grid handlers hold before the
        /// first read.
        /// </summary>
        private CommMessage[] _messages = new CommMessage[0];

        private IContainer components;
        private SplitContainer splitContainer1;
        private KActionPanel kapMessages;
        private DataGridView grdMessages;
        private TextBox txtDetails;
        private ToolTip toolTip1;

        public MsgCenter(MCMain mcMain)
        {
            _mcMain = mcMain;
            InitializeComponent();
            LanguageManager lang = LanguageManager.Instance;
            kapMessages.Text = lang.GetAppText("Messages");
            ValrovexUiUtil kUtil = new ValrovexUiUtil();
            // All three buttons share Actions_Click, which switches on the same names given here
            // as first arguments.
            Button btn = kUtil.ValrovexButton("Refresh", "\uF021", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetCommonText("RefreshLst"));
            btn.Click += Actions_Click;
            kapMessages.innerActionsPanel.Controls.Add(btn);
            btn = kUtil.ValrovexButton("Archive", "\uF187", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetAppText("MsgArchive"));
            btn.Click += Actions_Click;
            kapMessages.innerActionsPanel.Controls.Add(btn);
            btn = kUtil.ValrovexButton("Flush", "\uF1F8", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetAppText("MsgFlush"));
            btn.Click += Actions_Click;
            kapMessages.innerActionsPanel.Controls.Add(btn);

            grdMessages.AutoGenerateColumns = false;
            string[,] cols = {
                { "DtTxt", lang.GetCommonText("Date"), "t", "120", "" },
                { "Type", "Type", "t", "60", "c" },
                { "Title", lang.GetCommonText("Desc"), "t", "500", "" } };
            ValrovexUIHelper.InitializeGridColunms(grdMessages, cols);

            // Trims only above 1000: with exactly 1000 stored, nothing is removed.
            if (_mcMain.commDbMan.GetMessagesCount() > 1000)
            {
                _mcMain.commDbMan.KeepOnly1000Messages();
            }
            PopulateGrid();
        }

        /// <summary>
        /// Reads the unarchived messages again (the main window calls it when new ones arrive).
        /// </summary>
        public void PopulateGrid()
        {
            // Binding the new array makes row i match _messages[i] again, and archived messages
            // leave the grid; the details box is cleared since the shown message may be gone.
            _messages = _mcMain.commDbMan.GetServerMessages();
            grdMessages.DataSource = _messages;
            txtDetails.Text = "";
        }

        /// <summary>
        /// The details of the message at row index, shown as text; the message is then read.
        /// </summary>
        internal string ShowMessage(int index)
        {
            CommMessage m = _messages[index];
            string details = _mcMain.commDbMan.GetMessageDetails(m.Id);
            // Each </tr> becomes a line break before every remaining tag becomes a space, e.g.
            // "<tr><td>Hi</td></tr>" gives "<tr><td>Hi</td>" plus a newline, then "  Hi " plus a
            // newline, trimmed to "Hi".
            txtDetails.Text = Regex.Replace(details.Replace("</tr>", Environment.NewLine), "<[^>]*>", " ").Trim();
            // The database is written once per message; the in-memory flag is set too, so
            // CellFormatting sees it without a reload, and InvalidateRow repaints that row in
            // regular weight.
            if (!m.Read)
            {
                _mcMain.commDbMan.SetMessageAsRead(m.Id);
                m.Read = true;
                grdMessages.InvalidateRow(index);
            }
            return txtDetails.Text;
        }

        internal void ArchiveSelected()
        {
            // The grid uses full-row selection, so SelectedRows holds whole rows; each row index
            // is taken as a position in _messages.
            foreach (DataGridViewRow r in grdMessages.SelectedRows)
            {
                _mcMain.commDbMan.SetMessageAsArchive(_messages[r.Index].Id);
            }
            PopulateGrid();
        }

        private void Actions_Click(object sender, EventArgs e)
        {
            // Flush deletes archived messages only after Yes in the confirmation.
            switch (((Button)sender).Name)
            {
                case "Refresh":
                    PopulateGrid();
                    break;
                case "Archive":
                    ArchiveSelected();
                    break;
                case "Flush":
                    if (ValrovexUIHelper.Question(LanguageManager.Instance.GetAppText("MsgFlushConf"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        _mcMain.commDbMan.FlushArchivedMessages();
                    }
                    break;
            }
        }

        private void grdMessages_SelectionChanged(object sender, EventArgs e)
        {
            // CurrentCell is null when the grid has no rows; the Length check keeps ShowMessage's
            // index inside the array.
            if (grdMessages.CurrentCell != null && grdMessages.CurrentCell.RowIndex < _messages.Length)
            {
                ShowMessage(grdMessages.CurrentCell.RowIndex);
            }
        }

        private void grdMessages_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Unread messages are shown in bold.
            if (e.RowIndex < _messages.Length && !_messages[e.RowIndex].Read)
            {
                e.CellStyle.Font = new Font(grdMessages.Font, FontStyle.Bold);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            splitContainer1 = new SplitContainer();
            kapMessages = new KActionPanel();
            grdMessages = new DataGridView();
            txtDetails = new TextBox();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            kapMessages.SuspendLayout();
            ((ISupportInitialize)grdMessages).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(kapMessages);
            splitContainer1.Panel2.Controls.Add(txtDetails);
            splitContainer1.Size = new Size(1040, 612);
            splitContainer1.SplitterDistance = 350;
            splitContainer1.TabIndex = 0;
            // 
            // kapMessages
            // 
            kapMessages.Controls.Add(grdMessages);
            kapMessages.Dock = DockStyle.Fill;
            kapMessages.LabelHeight = 28;
            kapMessages.Location = new Point(0, 0);
            kapMessages.Name = "kapMessages";
            kapMessages.Size = new Size(1040, 350);
            kapMessages.TabIndex = 0;
            // 
            // grdMessages
            // 
            grdMessages.AllowUserToAddRows = false;
            grdMessages.AllowUserToDeleteRows = false;
            grdMessages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdMessages.BorderStyle = BorderStyle.None;
            grdMessages.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grdMessages.Location = new Point(0, 28);
            grdMessages.Name = "grdMessages";
            grdMessages.ReadOnly = true;
            grdMessages.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdMessages.Size = new Size(1040, 320);
            grdMessages.TabIndex = 1;
            grdMessages.SelectionChanged += new EventHandler(grdMessages_SelectionChanged);
            grdMessages.CellFormatting += new DataGridViewCellFormattingEventHandler(grdMessages_CellFormatting);
            // 
            // txtDetails
            // 
            txtDetails.BackColor = SystemColors.Window;
            txtDetails.BorderStyle = BorderStyle.None;
            txtDetails.Dock = DockStyle.Fill;
            txtDetails.Multiline = true;
            txtDetails.Name = "txtDetails";
            txtDetails.ReadOnly = true;
            txtDetails.ScrollBars = ScrollBars.Vertical;
            txtDetails.TabIndex = 2;
            // 
            // MsgCenter
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1040, 612);
            ControlBox = false;
            Controls.Add(splitContainer1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "MsgCenter";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "MsgCenter";
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            kapMessages.ResumeLayout(false);
            ((ISupportInitialize)grdMessages).EndInit();
            ResumeLayout(false);
        }
    }
}
