/*
 * Lets the user pick one of five database files, type SQL and run it with the Execute button. The
 * click handler maps the list index to a file path held by the ValrovexMain it was given. It then
 * opens a SQL Server Compact connection with the shared password and runs the text through a data
 * reader, whatever the statement is. Result rows are copied into a fresh DataTable bound to the
 * grid. Errors go to the log, the label and a message box.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace BrateFen
{
    /// <summary>
    /// Runs the SQL typed by the user on one of the program's databases: the rows a query returns
    /// are shown in the grid, else the count of rows changed.
    /// </summary>
    public class DBAForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Source of every database path; DatabaseFile reads it on each click, so a path changed in
        /// it is used on the next run.
        /// </summary>
        ValrovexMain _km;

        private System.ComponentModel.IContainer components = null;
        private ComboBox cbDatabase;
        private TextBox txtSql;
        private kFaButton btnExecute;
        private DataGridView gridResult;
        private Label lblResult;

        public DBAForm(ValrovexMain km)
        {
            _km = km;
            InitializeComponent();
            // The order of these names must match the switch in DatabaseFile: index 1 is eBay →
            // EbayFile, 4 is AI → AIFile.
            cbDatabase.Items.AddRange(new object[] { "Cards", "eBay", "Comm", "Search", "AI" });
            // Starting on index 0 means the Cards database is chosen before the user touches the
            // list.
            cbDatabase.SelectedIndex = 0;
        }

        private string DatabaseFile()
        {
            // Index 0, and any index outside 1 to 4, falls to the default and opens DataFile.
            switch (cbDatabase.SelectedIndex)
            {
                case 1: return _km.EbayFile;
                case 2: return _km.CommFile;
                case 3: return _km.FTSFile;
                case 4: return _km.AIFile;
                default: return _km.DataFile;
            }
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            string file = DatabaseFile();
            // Logged before running, so statements that then fail are in the log too.
            log.Info("DBA on " + file + ": " + txtSql.Text);
            try
            {
                string connectionString = string.Format("DataSource=\"{0}\";Max Database Size=4000;Password='{1}'", file, BrateFenForm.DBPassword);
                using (SqlCeConnection cnx = new SqlCeConnection(connectionString))
                {
                    cnx.Open();
                    // ExecuteReader is used for every statement. An UPDATE or DELETE gives a
                    // reader with FieldCount 0, so no columns are made, the loop reads nothing and
                    // RecordsAffected is reported instead.
                    using (SqlCeCommand cmd = new SqlCeCommand(txtSql.Text, cnx))
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        DataTable table = new DataTable();
                        for (int i = 0; i < reader.FieldCount; i++)
                            table.Columns.Add(reader.GetName(i), typeof(object));
                        // One buffer is reused for every row, since Rows.Add stores the values in
                        // the new DataRow.
                        object[] values = new object[reader.FieldCount];
                        while (reader.Read())
                        {
                            reader.GetValues(values);
                            table.Rows.Add(values);
                        }
                        gridResult.DataSource = table;
                        // A SELECT returning 12 rows shows "12 rows"; an UPDATE touching 3 rows
                        // shows "3 rows affected".
                        lblResult.Text = reader.FieldCount > 0
                            ? table.Rows.Count.ToString() + " rows"
                            : reader.RecordsAffected.ToString() + " rows affected";
                    }
                }
            }
            catch (Exception ex)
            {
                // The grid is left bound to the previous result; only the label and message box
                // report the failure.
                log.Error("DBA", ex);
                lblResult.Text = ex.Message;
                ValrovexUIHelper.MsgBoxError(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbDatabase = new System.Windows.Forms.ComboBox();
            this.txtSql = new System.Windows.Forms.TextBox();
            this.btnExecute = new Valrovex.PelritixUILib.kFaButton();
            this.gridResult = new System.Windows.Forms.DataGridView();
            this.lblResult = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).BeginInit();
            this.SuspendLayout();
            // 
            // cbDatabase
            // 
            this.cbDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatabase.Location = new System.Drawing.Point(12, 12);
            this.cbDatabase.Name = "cbDatabase";
            this.cbDatabase.Size = new System.Drawing.Size(160, 21);
            this.cbDatabase.TabIndex = 0;
            // 
            // txtSql
            // 
            this.txtSql.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSql.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.txtSql.Location = new System.Drawing.Point(12, 40);
            this.txtSql.Multiline = true;
            this.txtSql.Name = "txtSql";
            this.txtSql.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSql.Size = new System.Drawing.Size(706, 100);
            this.txtSql.TabIndex = 1;
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExecute.FaText = "\uF04B";
            this.btnExecute.Location = new System.Drawing.Point(568, 5);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(150, 30);
            this.btnExecute.TabIndex = 2;
            this.btnExecute.Text = "Execute";
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // gridResult
            // 
            this.gridResult.AllowUserToAddRows = false;
            this.gridResult.AllowUserToDeleteRows = false;
            this.gridResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridResult.Location = new System.Drawing.Point(12, 170);
            this.gridResult.Name = "gridResult";
            this.gridResult.ReadOnly = true;
            this.gridResult.Size = new System.Drawing.Size(706, 370);
            this.gridResult.TabIndex = 3;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(12, 148);
            this.lblResult.Name = "lblResult";
            this.lblResult.TabIndex = 4;
            // 
            // DBAForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 552);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.gridResult);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.txtSql);
            this.Controls.Add(this.cbDatabase);
            this.Name = "DBAForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DBA";
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
