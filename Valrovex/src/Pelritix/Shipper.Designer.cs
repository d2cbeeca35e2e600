namespace Valrovex.Pelritix
{
    partial class Shipper
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                _rvView.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kapVerso = new Valrovex.PelritixUILib.KActionPanel();
            this.cbZoomVerso = new System.Windows.Forms.ComboBox();
            this.imageBoxVerso = new Cyotek.Windows.Forms.ImageBox();
            this.kapRecto = new Valrovex.PelritixUILib.KActionPanel();
            this.cbZoomRecto = new System.Windows.Forms.ComboBox();
            this.imageBoxRecto = new Cyotek.Windows.Forms.ImageBox();
            this.lbLocation = new System.Windows.Forms.Label();
            this.kapActions = new Valrovex.PelritixUILib.KActionPanel();
            this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.btnDone = new Valrovex.PelritixUILib.kFaButton();
            this.btnPackSlip = new Valrovex.PelritixUILib.kFaButton();
            this.btnLabels = new Valrovex.PelritixUILib.kFaButton();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnCardOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbShpPlate = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.gridCards = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.kapVerso.SuspendLayout();
            this.kapRecto.SuspendLayout();
            this.kapActions.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCards)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel1MinSize = 400;
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.DarkOrange;
            this.splitContainer1.Panel2.Controls.Add(this.gridCards);
            this.splitContainer1.Panel2MinSize = 60;
            this.splitContainer1.Size = new System.Drawing.Size(1236, 664);
            this.splitContainer1.SplitterDistance = 599;
            this.splitContainer1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 202F));
            this.tableLayoutPanel1.Controls.Add(this.kapVerso, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.kapRecto, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbLocation, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kapActions, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1230, 599);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // kapVerso
            // 
            this.kapVerso.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.kapVerso.Controls.Add(this.cbZoomVerso);
            this.kapVerso.Controls.Add(this.imageBoxVerso);
            this.kapVerso.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapVerso.LabelHeight = 26;
            this.kapVerso.Location = new System.Drawing.Point(517, 103);
            this.kapVerso.Name = "kapVerso";
            this.kapVerso.Size = new System.Drawing.Size(508, 493);
            this.kapVerso.TabIndex = 3;
            this.kapVerso.Text = "Text";
            // 
            // cbZoomVerso
            // 
            this.cbZoomVerso.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbZoomVerso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbZoomVerso.FormattingEnabled = true;
            this.cbZoomVerso.Items.AddRange(new object[] {
            "Fit",
            "Full",
            "200",
            "150",
            "100",
            "75",
            "50",
            "33",
            "25",
            "10"});
            this.cbZoomVerso.Location = new System.Drawing.Point(372, 35);
            this.cbZoomVerso.Margin = new System.Windows.Forms.Padding(0);
            this.cbZoomVerso.Name = "cbZoomVerso";
            this.cbZoomVerso.Size = new System.Drawing.Size(58, 21);
            this.cbZoomVerso.TabIndex = 1;
            this.cbZoomVerso.Text = "Fit";
            // 
            // imageBoxVerso
            // 
            this.imageBoxVerso.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imageBoxVerso.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageBoxVerso.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            this.imageBoxVerso.Location = new System.Drawing.Point(0, 25);
            this.imageBoxVerso.Margin = new System.Windows.Forms.Padding(0);
            this.imageBoxVerso.Name = "imageBoxVerso";
            this.imageBoxVerso.Size = new System.Drawing.Size(508, 468);
            this.imageBoxVerso.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Fit;
            this.imageBoxVerso.TabIndex = 0;
            // 
            // kapRecto
            // 
            this.kapRecto.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.kapRecto.Controls.Add(this.cbZoomRecto);
            this.kapRecto.Controls.Add(this.imageBoxRecto);
            this.kapRecto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapRecto.LabelHeight = 26;
            this.kapRecto.Location = new System.Drawing.Point(3, 103);
            this.kapRecto.Name = "kapRecto";
            this.kapRecto.Size = new System.Drawing.Size(508, 493);
            this.kapRecto.TabIndex = 2;
            this.kapRecto.Text = "Text";
            // 
            // cbZoomRecto
            // 
            this.cbZoomRecto.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbZoomRecto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbZoomRecto.FormattingEnabled = true;
            this.cbZoomRecto.Items.AddRange(new object[] {
            "Fit",
            "Full",
            "200",
            "150",
            "100",
            "75",
            "50",
            "33",
            "25",
            "10"});
            this.cbZoomRecto.Location = new System.Drawing.Point(372, 35);
            this.cbZoomRecto.Margin = new System.Windows.Forms.Padding(0);
            this.cbZoomRecto.Name = "cbZoomRecto";
            this.cbZoomRecto.Size = new System.Drawing.Size(58, 21);
            this.cbZoomRecto.TabIndex = 1;
            this.cbZoomRecto.Text = "Fit";
            // 
            // imageBoxRecto
            // 
            this.imageBoxRecto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imageBoxRecto.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageBoxRecto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            this.imageBoxRecto.Location = new System.Drawing.Point(0, 25);
            this.imageBoxRecto.Margin = new System.Windows.Forms.Padding(0);
            this.imageBoxRecto.Name = "imageBoxRecto";
            this.imageBoxRecto.Size = new System.Drawing.Size(508, 468);
            this.imageBoxRecto.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Fit;
            this.imageBoxRecto.TabIndex = 0;
            // 
            // lbLocation
            // 
            this.lbLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.lbLocation, 2);
            this.lbLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 60F);
            this.lbLocation.Location = new System.Drawing.Point(0, 0);
            this.lbLocation.Margin = new System.Windows.Forms.Padding(0);
            this.lbLocation.Name = "lbLocation";
            this.lbLocation.Size = new System.Drawing.Size(1028, 100);
            this.lbLocation.TabIndex = 0;
            this.lbLocation.Text = "HK B0405 R01 A 23";
            this.lbLocation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // kapActions
            // 
            this.kapActions.Controls.Add(this.btnCancel);
            this.kapActions.Controls.Add(this.btnDone);
            this.kapActions.Controls.Add(this.btnPackSlip);
            this.kapActions.Controls.Add(this.btnLabels);
            this.kapActions.Controls.Add(this.btnNext);
            this.kapActions.Controls.Add(this.btnPrev);
            this.kapActions.Controls.Add(this.btnCardOk);
            this.kapActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapActions.LabelHeight = 25;
            this.kapActions.Location = new System.Drawing.Point(1031, 103);
            this.kapActions.Name = "kapActions";
            this.kapActions.Size = new System.Drawing.Size(196, 493);
            this.kapActions.TabIndex = 4;
            this.kapActions.Text = "Text";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.FaText = "\uF057";
            this.btnCancel.Location = new System.Drawing.Point(5, 371);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(188, 35);
            this.btnCancel.TabIndex = 34;
            this.btnCancel.Text = "#Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.FaText = "\uF0D1";
            this.btnDone.Location = new System.Drawing.Point(4, 330);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(188, 35);
            this.btnDone.TabIndex = 33;
            this.btnDone.Text = "@ShpDone";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnPackSlip
            // 
            this.btnPackSlip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPackSlip.FaText = "\uF02F";
            this.btnPackSlip.Location = new System.Drawing.Point(4, 289);
            this.btnPackSlip.Name = "btnPackSlip";
            this.btnPackSlip.Size = new System.Drawing.Size(188, 35);
            this.btnPackSlip.TabIndex = 32;
            this.btnPackSlip.Text = "@PackSlips";
            this.btnPackSlip.Click += new System.EventHandler(this.btnPackSlip_Click);
            // 
            // btnLabels
            // 
            this.btnLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLabels.FaText = "\uF02C";
            this.btnLabels.Location = new System.Drawing.Point(4, 248);
            this.btnLabels.Name = "btnLabels";
            this.btnLabels.Size = new System.Drawing.Size(188, 35);
            this.btnLabels.TabIndex = 31;
            this.btnLabels.Text = "@Labels";
            this.btnLabels.Click += new System.EventHandler(this.btnLabels_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.BackColor = System.Drawing.Color.DarkOrange;
            this.btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.ForeColor = System.Drawing.Color.White;
            this.btnNext.Location = new System.Drawing.Point(102, 138);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(90, 103);
            this.btnNext.TabIndex = 30;
            this.btnNext.Text = "\uF04E";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrev.BackColor = System.Drawing.Color.DarkOrange;
            this.btnPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPrev.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnPrev.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnPrev.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.btnPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrev.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrev.ForeColor = System.Drawing.Color.White;
            this.btnPrev.Location = new System.Drawing.Point(4, 138);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(92, 103);
            this.btnPrev.TabIndex = 29;
            this.btnPrev.Text = "\uF04A";
            this.btnPrev.UseVisualStyleBackColor = false;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnCardOk
            // 
            this.btnCardOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCardOk.AutoSize = true;
            this.btnCardOk.BackColor = System.Drawing.Color.DarkOrange;
            this.btnCardOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCardOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCardOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnCardOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.btnCardOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCardOk.Font = this.CreateCustomFont(48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCardOk.ForeColor = System.Drawing.Color.White;
            this.btnCardOk.Location = new System.Drawing.Point(4, 29);
            this.btnCardOk.Name = "btnCardOk";
            this.btnCardOk.Size = new System.Drawing.Size(188, 103);
            this.btnCardOk.TabIndex = 28;
            this.btnCardOk.Text = "\uF14A";
            this.btnCardOk.UseVisualStyleBackColor = false;
            this.btnCardOk.Click += new System.EventHandler(this.btnCardOk_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbShpPlate);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1031, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(196, 94);
            this.panel1.TabIndex = 5;
            // 
            // lbShpPlate
            // 
            this.lbShpPlate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbShpPlate.BackColor = System.Drawing.Color.White;
            this.lbShpPlate.Font = new System.Drawing.Font("Microsoft Sans Serif", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbShpPlate.ForeColor = System.Drawing.Color.Black;
            this.lbShpPlate.Location = new System.Drawing.Point(38, 11);
            this.lbShpPlate.Name = "lbShpPlate";
            this.lbShpPlate.Size = new System.Drawing.Size(147, 72);
            this.lbShpPlate.TabIndex = 1;
            this.lbShpPlate.Text = "125";
            this.lbShpPlate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::Valrovex.Properties.Resources.plate;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(196, 94);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // gridCards
            // 
            this.gridCards.AllowUserToAddRows = false;
            this.gridCards.AllowUserToDeleteRows = false;
            this.gridCards.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridCards.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCards.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCards.Location = new System.Drawing.Point(0, 0);
            this.gridCards.Name = "gridCards";
            this.gridCards.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridCards.Size = new System.Drawing.Size(1236, 61);
            this.gridCards.TabIndex = 1;
            this.gridCards.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_CellClick);
            this.gridCards.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_CellContentClick);
            this.gridCards.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_CellContentDoubleClick);
            this.gridCards.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_CellValueChanged_1);
            this.gridCards.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_RowEnter);
            // 
            // Shipper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1236, 664);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Shipper";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Shipper";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Shipper_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Shipper_FormClosed);
            this.Load += new System.EventHandler(this.Shipper_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.kapVerso.ResumeLayout(false);
            this.kapVerso.PerformLayout();
            this.kapRecto.ResumeLayout(false);
            this.kapRecto.PerformLayout();
            this.kapActions.ResumeLayout(false);
            this.kapActions.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCards)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbLocation;
        private Valrovex.PelritixUILib.KActionPanel kapRecto;
        private System.Windows.Forms.ComboBox cbZoomRecto;
        private Cyotek.Windows.Forms.ImageBox imageBoxRecto;
        private Valrovex.PelritixUILib.KActionPanel kapVerso;
        private System.Windows.Forms.ComboBox cbZoomVerso;
        private Cyotek.Windows.Forms.ImageBox imageBoxVerso;
        private Valrovex.PelritixUILib.KActionPanel kapActions;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnCardOk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbShpPlate;
        private System.Windows.Forms.DataGridView gridCards;
        private Valrovex.PelritixUILib.kFaButton btnPackSlip;
        private Valrovex.PelritixUILib.kFaButton btnLabels;
        private System.Windows.Forms.ToolTip toolTip1;
        private Valrovex.PelritixUILib.kFaButton btnDone;
        private Valrovex.PelritixUILib.kFaButton btnCancel;
    }
}
