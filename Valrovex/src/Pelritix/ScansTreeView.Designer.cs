namespace Valrovex.Pelritix
{
    partial class ScansTreeView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.kapTree = new Valrovex.PelritixUILib.KActionPanel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.kapView = new Valrovex.PelritixUILib.KActionPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labelPage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.kapTree.SuspendLayout();
            this.kapView.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.kapTree);
            this.splitContainer1.Panel2.Controls.Add(this.kapView);
            this.splitContainer1.Size = new System.Drawing.Size(606, 563);
            this.splitContainer1.SplitterDistance = 202;
            this.splitContainer1.TabIndex = 0;
            // 
            // kapTree
            // 
            this.kapTree.Controls.Add(this.treeView1);
            this.kapTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapTree.LabelHeight = 26;
            this.kapTree.Location = new System.Drawing.Point(0, 0);
            this.kapTree.Name = "kapTree";
            this.kapTree.Size = new System.Drawing.Size(202, 563);
            this.kapTree.TabIndex = 0;
            this.kapTree.Text = "Text";
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.Location = new System.Drawing.Point(3, 27);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(199, 536);
            this.treeView1.TabIndex = 26;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.Validating += new System.ComponentModel.CancelEventHandler(this.treeView1_Validating);
            // 
            // kapView
            // 
            this.kapView.Controls.Add(this.flowLayoutPanel1);
            this.kapView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapView.LabelHeight = 26;
            this.kapView.Location = new System.Drawing.Point(0, 0);
            this.kapView.Name = "kapView";
            this.kapView.Size = new System.Drawing.Size(400, 563);
            this.kapView.TabIndex = 0;
            this.kapView.Text = "Text";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.labelPage);
            this.flowLayoutPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 27);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(397, 536);
            this.flowLayoutPanel1.TabIndex = 26;
            this.flowLayoutPanel1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.flowLayoutPanel1_Scroll);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labelPage
            // 
            this.labelPage.AutoSize = true;
            this.labelPage.BackColor = System.Drawing.Color.DarkOrange;
            this.labelPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPage.ForeColor = System.Drawing.Color.White;
            this.labelPage.Location = new System.Drawing.Point(3, 4);
            this.labelPage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.labelPage.Name = "labelPage";
            this.labelPage.Size = new System.Drawing.Size(81, 18);
            this.labelPage.TabIndex = 0;
            this.labelPage.Text = "Page x of y";
            // 
            // ScansTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 563);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ScansTreeView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "CardsTreeView";
            this.Activated += new System.EventHandler(this.ScansTreeView_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScansTreeView_FormClosing);
            this.Load += new System.EventHandler(this.ScansTreeView_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.kapTree.ResumeLayout(false);
            this.kapTree.PerformLayout();
            this.kapView.ResumeLayout(false);
            this.kapView.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Valrovex.PelritixUILib.KActionPanel kapTree;
        private System.Windows.Forms.TreeView treeView1;
        private Valrovex.PelritixUILib.KActionPanel kapView;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labelPage;
    }
}
