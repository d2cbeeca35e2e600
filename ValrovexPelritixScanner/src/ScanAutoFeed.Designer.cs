namespace Valrovex.Pelritix.Scanner
{
    partial class ScanAutoFeed
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Valrovex.PelritixUILib.KActionPanel kapCards;
        private System.Windows.Forms.FlowLayoutPanel flowCards;
        private System.Windows.Forms.Label lbScanMain;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbCommonInfos;
        private System.Windows.Forms.Button btnInfos;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbCurSectionCardCnt;
        private System.Windows.Forms.LinkLabel linkStorageBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TextBox txtSaveStatus;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbSpace;
        private System.Windows.Forms.Label lbVerso;
        private System.Windows.Forms.Label lbRecto;
        private System.Windows.Forms.Label lbComplete;
        private System.Windows.Forms.LinkLabel linkFinishFeeder;
        private Valrovex.PelritixUILib.KActionPanel kapZoom;
        private Cyotek.Windows.Forms.ImageBox imageBoxZoom;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private Valrovex.PelritixUILib.KActionPanel kapNextCardsRot;
        private System.Windows.Forms.CheckBox cbBlackBorder;
        private System.Windows.Forms.ToolTip toolTip1;

        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                cpMan.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanAutoFeed));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbBlackBorder = new System.Windows.Forms.CheckBox();
            this.lbCommonInfos = new System.Windows.Forms.Label();
            this.btnInfos = new System.Windows.Forms.Button();
            this.linkFinishFeeder = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.lbScanMain = new System.Windows.Forms.Label();
            this.btnScan = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.lbComplete = new System.Windows.Forms.Label();
            this.txtSaveStatus = new System.Windows.Forms.TextBox();
            this.linkStorageBox = new System.Windows.Forms.LinkLabel();
            this.btnLocation = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lbCurSectionCardCnt = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.kapZoom = new Valrovex.PelritixUILib.KActionPanel();
            this.imageBoxZoom = new Cyotek.Windows.Forms.ImageBox();
            this.kapCards = new Valrovex.PelritixUILib.KActionPanel();
            this.kapNextCardsRot = new Valrovex.PelritixUILib.KActionPanel();
            this.flowCards = new System.Windows.Forms.FlowLayoutPanel();
            this.lbSpace = new System.Windows.Forms.Label();
            this.lbVerso = new System.Windows.Forms.Label();
            this.lbRecto = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.kapZoom.SuspendLayout();
            this.kapCards.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.kapZoom, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kapCards, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1123, 612);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 515);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 94F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 94F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(690, 94);
            this.tableLayoutPanel2.TabIndex = 28;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cbBlackBorder);
            this.panel2.Controls.Add(this.lbCommonInfos);
            this.panel2.Controls.Add(this.btnInfos);
            this.panel2.Controls.Add(this.linkFinishFeeder);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.lbScanMain);
            this.panel2.Controls.Add(this.btnScan);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(345, 94);
            this.panel2.TabIndex = 0;
            // 
            // cbBlackBorder
            // 
            this.cbBlackBorder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBlackBorder.AutoSize = true;
            this.cbBlackBorder.BackColor = System.Drawing.SystemColors.ControlDark;
            this.cbBlackBorder.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbBlackBorder.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.cbBlackBorder.Location = new System.Drawing.Point(247, 53);
            this.cbBlackBorder.Name = "cbBlackBorder";
            this.cbBlackBorder.Size = new System.Drawing.Size(95, 17);
            this.cbBlackBorder.TabIndex = 64;
            this.cbBlackBorder.Text = "@BlackBorder";
            this.cbBlackBorder.UseVisualStyleBackColor = false;
            this.cbBlackBorder.Visible = true;
            this.cbBlackBorder.CheckedChanged += new System.EventHandler(this.cbBlackBorder_CheckedChanged);
            // 
            // lbCommonInfos
            // 
            this.lbCommonInfos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbCommonInfos.AutoEllipsis = true;
            this.lbCommonInfos.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lbCommonInfos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCommonInfos.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lbCommonInfos.Location = new System.Drawing.Point(45, 2);
            this.lbCommonInfos.Name = "lbCommonInfos";
            this.lbCommonInfos.Size = new System.Drawing.Size(297, 41);
            this.lbCommonInfos.TabIndex = 52;
            this.lbCommonInfos.Text = ".";
            // 
            // btnInfos
            // 
            this.btnInfos.BackColor = System.Drawing.Color.DarkOrange;
            this.btnInfos.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInfos.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
            this.btnInfos.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnInfos.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.btnInfos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInfos.Font = this.CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInfos.ForeColor = System.Drawing.Color.White;
            this.btnInfos.Location = new System.Drawing.Point(3, 2);
            this.btnInfos.Name = "btnInfos";
            this.btnInfos.Size = new System.Drawing.Size(39, 39);
            this.btnInfos.TabIndex = 51;
            this.btnInfos.Text = "\uF05A";
            this.btnInfos.UseVisualStyleBackColor = true;
            this.btnInfos.Click += new System.EventHandler(this.btnInfos_Click);
            // 
            // linkFinishFeeder
            // 
            this.linkFinishFeeder.ActiveLinkColor = System.Drawing.Color.DarkOrange;
            this.linkFinishFeeder.AutoSize = true;
            this.linkFinishFeeder.BackColor = System.Drawing.SystemColors.ControlDark;
            this.linkFinishFeeder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkFinishFeeder.LinkColor = System.Drawing.SystemColors.ControlLightLight;
            this.linkFinishFeeder.Location = new System.Drawing.Point(49, 75);
            this.linkFinishFeeder.Name = "linkFinishFeeder";
            this.linkFinishFeeder.Size = new System.Drawing.Size(70, 13);
            this.linkFinishFeeder.TabIndex = 62;
            this.linkFinishFeeder.TabStop = true;
            this.linkFinishFeeder.Text = "@EndFeeder";
            this.linkFinishFeeder.Visible = false;
            this.linkFinishFeeder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFinishFeeder_LinkClicked);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(345, 44);
            this.label3.TabIndex = 50;
            // 
            // lbScanMain
            // 
            this.lbScanMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbScanMain.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lbScanMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbScanMain.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lbScanMain.Location = new System.Drawing.Point(45, 53);
            this.lbScanMain.Name = "lbScanMain";
            this.lbScanMain.Size = new System.Drawing.Size(297, 25);
            this.lbScanMain.TabIndex = 16;
            this.lbScanMain.Text = "@AddCards";
            // 
            // btnScan
            // 
            this.btnScan.BackColor = System.Drawing.Color.DarkOrange;
            this.btnScan.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnScan.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
            this.btnScan.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnScan.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.btnScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScan.Font = this.CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScan.ForeColor = System.Drawing.Color.White;
            this.btnScan.Location = new System.Drawing.Point(4, 53);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(39, 39);
            this.btnScan.TabIndex = 13;
            this.btnScan.Text = "\uF030";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label4.Location = new System.Drawing.Point(1, 51);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(344, 44);
            this.label4.TabIndex = 12;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.lbComplete);
            this.panel3.Controls.Add(this.txtSaveStatus);
            this.panel3.Controls.Add(this.linkStorageBox);
            this.panel3.Controls.Add(this.btnLocation);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.lbCurSectionCardCnt);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(345, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(345, 94);
            this.panel3.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.DarkOrange;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSave.Enabled = false;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Brown;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = this.CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(9, 53);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(39, 39);
            this.btnSave.TabIndex = 60;
            this.btnSave.Text = "\uF14A";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbComplete
            // 
            this.lbComplete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbComplete.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lbComplete.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbComplete.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lbComplete.Location = new System.Drawing.Point(50, 72);
            this.lbComplete.Name = "lbComplete";
            this.lbComplete.Size = new System.Drawing.Size(291, 18);
            this.lbComplete.TabIndex = 63;
            this.lbComplete.Text = "@ComplClick";
            this.lbComplete.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbComplete.Visible = false;
            // 
            // txtSaveStatus
            // 
            this.txtSaveStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSaveStatus.BackColor = System.Drawing.SystemColors.ControlDark;
            this.txtSaveStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSaveStatus.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtSaveStatus.Location = new System.Drawing.Point(51, 54);
            this.txtSaveStatus.Multiline = true;
            this.txtSaveStatus.Name = "txtSaveStatus";
            this.txtSaveStatus.ReadOnly = true;
            this.txtSaveStatus.Size = new System.Drawing.Size(292, 17);
            this.txtSaveStatus.TabIndex = 61;
            this.txtSaveStatus.Text = "@ConfCompl";
            // 
            // linkStorageBox
            // 
            this.linkStorageBox.ActiveLinkColor = System.Drawing.Color.DarkOrange;
            this.linkStorageBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.linkStorageBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkStorageBox.LinkColor = System.Drawing.SystemColors.ControlLightLight;
            this.linkStorageBox.Location = new System.Drawing.Point(54, 21);
            this.linkStorageBox.Name = "linkStorageBox";
            this.linkStorageBox.Size = new System.Drawing.Size(167, 18);
            this.linkStorageBox.TabIndex = 56;
            this.linkStorageBox.TabStop = true;
            this.linkStorageBox.Text = "HK B0034 R02 E";
            this.linkStorageBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnLocation
            // 
            this.btnLocation.BackColor = System.Drawing.Color.DarkOrange;
            this.btnLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLocation.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
            this.btnLocation.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
            this.btnLocation.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Brown;
            this.btnLocation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLocation.Font = this.CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLocation.ForeColor = System.Drawing.Color.White;
            this.btnLocation.Location = new System.Drawing.Point(9, 3);
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.Size = new System.Drawing.Size(39, 39);
            this.btnLocation.TabIndex = 54;
            this.btnLocation.Text = "\uF01C";
            this.btnLocation.UseVisualStyleBackColor = true;
            this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label5.Location = new System.Drawing.Point(52, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 13);
            this.label5.TabIndex = 55;
            this.label5.Text = "@PlaceCards";
            // 
            // lbCurSectionCardCnt
            // 
            this.lbCurSectionCardCnt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbCurSectionCardCnt.AutoSize = true;
            this.lbCurSectionCardCnt.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lbCurSectionCardCnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCurSectionCardCnt.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lbCurSectionCardCnt.Location = new System.Drawing.Point(304, 21);
            this.lbCurSectionCardCnt.Name = "lbCurSectionCardCnt";
            this.lbCurSectionCardCnt.Size = new System.Drawing.Size(29, 18);
            this.lbCurSectionCardCnt.TabIndex = 57;
            this.lbCurSectionCardCnt.Text = "(0)";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.Location = new System.Drawing.Point(6, 1);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(338, 44);
            this.label1.TabIndex = 53;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label2.Location = new System.Drawing.Point(6, 51);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(338, 44);
            this.label2.TabIndex = 59;
            // 
            // kapZoom
            // 
            this.kapZoom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kapZoom.Controls.Add(this.imageBoxZoom);
            this.kapZoom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapZoom.LabelHeight = 26;
            this.kapZoom.Location = new System.Drawing.Point(3, 3);
            this.kapZoom.Name = "kapZoom";
            this.kapZoom.Size = new System.Drawing.Size(690, 506);
            this.kapZoom.TabIndex = 27;
            this.kapZoom.TabStop = false;
            // 
            // imageBoxZoom
            // 
            this.imageBoxZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imageBoxZoom.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            this.imageBoxZoom.Location = new System.Drawing.Point(0, 26);
            this.imageBoxZoom.Margin = new System.Windows.Forms.Padding(0);
            this.imageBoxZoom.Name = "imageBoxZoom";
            this.imageBoxZoom.Size = new System.Drawing.Size(689, 479);
            this.imageBoxZoom.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Stretch;
            this.imageBoxZoom.TabIndex = 26;
            // 
            // kapCards
            // 
            this.kapCards.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kapCards.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kapCards.Controls.Add(this.kapNextCardsRot);
            this.kapCards.Controls.Add(this.flowCards);
            this.kapCards.Controls.Add(this.lbSpace);
            this.kapCards.Controls.Add(this.lbVerso);
            this.kapCards.Controls.Add(this.lbRecto);
            this.kapCards.LabelHeight = 26;
            this.kapCards.Location = new System.Drawing.Point(699, 3);
            this.kapCards.Name = "kapCards";
            this.tableLayoutPanel1.SetRowSpan(this.kapCards, 2);
            this.kapCards.Size = new System.Drawing.Size(421, 606);
            this.kapCards.TabIndex = 25;
            this.kapCards.TabStop = false;
            // 
            // kapNextCardsRot
            // 
            this.kapNextCardsRot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kapNextCardsRot.LabelHeight = 25;
            this.kapNextCardsRot.Location = new System.Drawing.Point(2, 576);
            this.kapNextCardsRot.Name = "kapNextCardsRot";
            this.kapNextCardsRot.Size = new System.Drawing.Size(414, 25);
            this.kapNextCardsRot.TabIndex = 30;
            // 
            // flowCards
            // 
            this.flowCards.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowCards.BackColor = System.Drawing.SystemColors.Control;
            this.flowCards.Location = new System.Drawing.Point(3, 28);
            this.flowCards.Name = "flowCards";
            this.flowCards.Size = new System.Drawing.Size(413, 546);
            this.flowCards.TabIndex = 26;
            this.flowCards.MouseEnter += new System.EventHandler(this.flowCards_MouseEnter);
            // 
            // lbSpace
            // 
            this.lbSpace.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(130)))), ((int)(((byte)(5)))));
            this.lbSpace.ForeColor = System.Drawing.Color.White;
            this.lbSpace.Location = new System.Drawing.Point(646, 0);
            this.lbSpace.Margin = new System.Windows.Forms.Padding(0);
            this.lbSpace.Name = "lbSpace";
            this.lbSpace.Size = new System.Drawing.Size(40, 25);
            this.lbSpace.TabIndex = 29;
            this.lbSpace.Text = ".";
            this.lbSpace.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbVerso
            // 
            this.lbVerso.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(130)))), ((int)(((byte)(5)))));
            this.lbVerso.ForeColor = System.Drawing.Color.White;
            this.lbVerso.Location = new System.Drawing.Point(516, 0);
            this.lbVerso.Margin = new System.Windows.Forms.Padding(0);
            this.lbVerso.Name = "lbVerso";
            this.lbVerso.Size = new System.Drawing.Size(100, 25);
            this.lbVerso.TabIndex = 28;
            this.lbVerso.Text = "@Back";
            this.lbVerso.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbRecto
            // 
            this.lbRecto.AutoSize = true;
            this.lbRecto.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(130)))), ((int)(((byte)(5)))));
            this.lbRecto.ForeColor = System.Drawing.Color.White;
            this.lbRecto.Location = new System.Drawing.Point(398, 0);
            this.lbRecto.Margin = new System.Windows.Forms.Padding(0);
            this.lbRecto.Name = "lbRecto";
            this.lbRecto.Size = new System.Drawing.Size(74, 25);
            this.lbRecto.TabIndex = 27;
            this.lbRecto.Text = "@Front";
            this.lbRecto.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ScanAutoFeed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1123, 612);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ScanAutoFeed";
            this.Text = "@AutoFeed - " + this._mcScan.ScanSess._currentDeviceVintasoft.Info.ProductName;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScanAutoFeed_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScanAutoFeed_FormClosed);
            this.Load += new System.EventHandler(this.ScanAutoFeed_Load);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ScanAutoFeed_PreviewKeyDown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.kapZoom.ResumeLayout(false);
            this.kapZoom.PerformLayout();
            this.kapCards.ResumeLayout(false);
            this.kapCards.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
