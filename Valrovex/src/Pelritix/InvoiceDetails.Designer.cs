namespace Valrovex.Pelritix
{
    partial class InvoiceDetails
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kapHeader = new Valrovex.PelritixUILib.KActionPanel();
            this.btnEditAddr = new System.Windows.Forms.Button();
            this.kRatedUser1 = new Valrovex.Pelritix.kRatedUser();
            this.lbSpacer = new System.Windows.Forms.Label();
            this.lbFast = new System.Windows.Forms.Label();
            this.lbEase = new System.Windows.Forms.Label();
            this.kStarEase = new Valrovex.Pelritix.kStar();
            this.kStarFast = new Valrovex.Pelritix.kStar();
            this.lbShipDate = new System.Windows.Forms.Label();
            this.btnCancelBill = new Valrovex.PelritixUILib.kFaButton();
            this.btnPaid = new Valrovex.PelritixUILib.kFaButton();
            this.BtnSave = new Valrovex.PelritixUILib.kFaButton();
            this.BtnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.lbDate = new System.Windows.Forms.Label();
            this.lbShipped = new System.Windows.Forms.Label();
            this.lbPaid = new System.Windows.Forms.Label();
            this.btnCopyAddr = new System.Windows.Forms.Button();
            this.txtExtRef = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbTotal = new System.Windows.Forms.Label();
            this.lbSubTotal = new System.Windows.Forms.Label();
            this.lbShipFees = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbAddress = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.kapCards = new Valrovex.PelritixUILib.KActionPanel();
            this.flpCards = new System.Windows.Forms.FlowLayoutPanel();
            this.kapFooter = new Valrovex.PelritixUILib.KActionPanel();
            this.gridNotes = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.kapHeader.SuspendLayout();
            this.kapCards.SuspendLayout();
            this.kapFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridNotes)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.kapHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kapCards, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.kapFooter, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 175F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 67F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1000, 590);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // kapHeader
            // 
            this.kapHeader.BackColor = System.Drawing.Color.Wheat;
            this.kapHeader.Controls.Add(this.btnEditAddr);
            this.kapHeader.Controls.Add(this.kRatedUser1);
            this.kapHeader.Controls.Add(this.lbSpacer);
            this.kapHeader.Controls.Add(this.lbFast);
            this.kapHeader.Controls.Add(this.lbEase);
            this.kapHeader.Controls.Add(this.kStarEase);
            this.kapHeader.Controls.Add(this.kStarFast);
            this.kapHeader.Controls.Add(this.lbShipDate);
            this.kapHeader.Controls.Add(this.btnCancelBill);
            this.kapHeader.Controls.Add(this.btnPaid);
            this.kapHeader.Controls.Add(this.BtnSave);
            this.kapHeader.Controls.Add(this.BtnCancel);
            this.kapHeader.Controls.Add(this.lbDate);
            this.kapHeader.Controls.Add(this.lbShipped);
            this.kapHeader.Controls.Add(this.lbPaid);
            this.kapHeader.Controls.Add(this.btnCopyAddr);
            this.kapHeader.Controls.Add(this.txtExtRef);
            this.kapHeader.Controls.Add(this.label5);
            this.kapHeader.Controls.Add(this.lbTotal);
            this.kapHeader.Controls.Add(this.lbSubTotal);
            this.kapHeader.Controls.Add(this.lbShipFees);
            this.kapHeader.Controls.Add(this.label6);
            this.kapHeader.Controls.Add(this.label7);
            this.kapHeader.Controls.Add(this.label8);
            this.kapHeader.Controls.Add(this.label3);
            this.kapHeader.Controls.Add(this.label2);
            this.kapHeader.Controls.Add(this.label1);
            this.kapHeader.Controls.Add(this.lbAddress);
            this.kapHeader.Controls.Add(this.lbName);
            this.kapHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapHeader.LabelHeight = 26;
            this.kapHeader.Location = new System.Drawing.Point(0, 0);
            this.kapHeader.Margin = new System.Windows.Forms.Padding(0);
            this.kapHeader.Name = "kapHeader";
            this.kapHeader.Size = new System.Drawing.Size(1000, 175);
            this.kapHeader.TabIndex = 0;
            this.kapHeader.Text = "Text";
            // 
            // btnEditAddr
            // 
            this.btnEditAddr.BackColor = System.Drawing.Color.DarkOrange;
            this.btnEditAddr.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEditAddr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEditAddr.Font = this.CreateCustomFont(15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditAddr.ForeColor = System.Drawing.Color.White;
            this.btnEditAddr.Location = new System.Drawing.Point(13, 130);
            this.btnEditAddr.Name = "btnEditAddr";
            this.btnEditAddr.Size = new System.Drawing.Size(38, 32);
            this.btnEditAddr.TabIndex = 52;
            this.btnEditAddr.Text = "\uf044";
            this.toolTip1.SetToolTip(this.btnEditAddr, "Edit Address for this invoice");
            this.btnEditAddr.UseVisualStyleBackColor = false;
            this.btnEditAddr.Click += new System.EventHandler(this.btnEditAddr_Click);
            // 
            // kRatedUser1
            // 
            this.kRatedUser1.BackColor = System.Drawing.Color.Transparent;
            this.kRatedUser1.Linkable = false;
            this.kRatedUser1.Location = new System.Drawing.Point(82, 30);
            this.kRatedUser1.Name = "kRatedUser1";
            this.kRatedUser1.Size = new System.Drawing.Size(142, 21);
            this.kRatedUser1.TabIndex = 51;
            this.kRatedUser1.UserId = "Client Id";
            // 
            // lbSpacer
            // 
            this.lbSpacer.BackColor = System.Drawing.Color.DarkOrange;
            this.lbSpacer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSpacer.ForeColor = System.Drawing.Color.White;
            this.lbSpacer.Location = new System.Drawing.Point(551, 91);
            this.lbSpacer.Name = "lbSpacer";
            this.lbSpacer.Size = new System.Drawing.Size(57, 24);
            this.lbSpacer.TabIndex = 50;
            // 
            // lbFast
            // 
            this.lbFast.AutoSize = true;
            this.lbFast.BackColor = System.Drawing.Color.DarkOrange;
            this.lbFast.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbFast.ForeColor = System.Drawing.Color.White;
            this.lbFast.Location = new System.Drawing.Point(3, 151);
            this.lbFast.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.lbFast.Name = "lbFast";
            this.lbFast.Size = new System.Drawing.Size(341, 20);
            this.lbFast.TabIndex = 49;
            this.lbFast.Text = "RATE THIS SALE  ►  Assess prompt payment :";
            // 
            // lbEase
            // 
            this.lbEase.AutoSize = true;
            this.lbEase.BackColor = System.Drawing.Color.DarkOrange;
            this.lbEase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbEase.ForeColor = System.Drawing.Color.White;
            this.lbEase.Location = new System.Drawing.Point(490, 150);
            this.lbEase.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.lbEase.Name = "lbEase";
            this.lbEase.Size = new System.Drawing.Size(191, 20);
            this.lbEase.TabIndex = 48;
            this.lbEase.Text = "Assess transaction ease :";
            // 
            // kStarEase
            // 
            this.kStarEase.BackColor = System.Drawing.Color.DarkOrange;
            this.kStarEase.ForeColor = System.Drawing.Color.White;
            this.kStarEase.Location = new System.Drawing.Point(684, 145);
            this.kStarEase.Margin = new System.Windows.Forms.Padding(0);
            this.kStarEase.Name = "kStarEase";
            this.kStarEase.Size = new System.Drawing.Size(140, 25);
            this.kStarEase.StarFontSize = 16F;
            this.kStarEase.Stars = 0;
            this.kStarEase.TabIndex = 47;
            // 
            // kStarFast
            // 
            this.kStarFast.BackColor = System.Drawing.Color.DarkOrange;
            this.kStarFast.ForeColor = System.Drawing.Color.White;
            this.kStarFast.Location = new System.Drawing.Point(347, 147);
            this.kStarFast.Margin = new System.Windows.Forms.Padding(0);
            this.kStarFast.Name = "kStarFast";
            this.kStarFast.Size = new System.Drawing.Size(140, 25);
            this.kStarFast.StarFontSize = 16F;
            this.kStarFast.Stars = 0;
            this.kStarFast.TabIndex = 0;
            // 
            // lbShipDate
            // 
            this.lbShipDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbShipDate.BackColor = System.Drawing.Color.White;
            this.lbShipDate.ForeColor = System.Drawing.Color.Black;
            this.lbShipDate.Location = new System.Drawing.Point(410, 130);
            this.lbShipDate.Name = "lbShipDate";
            this.lbShipDate.Size = new System.Drawing.Size(134, 22);
            this.lbShipDate.TabIndex = 46;
            this.lbShipDate.Text = "0000-00-00";
            this.lbShipDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCancelBill
            // 
            this.btnCancelBill.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelBill.FaText = "\uf014";
            this.btnCancelBill.Location = new System.Drawing.Point(791, 135);
            this.btnCancelBill.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.btnCancelBill.Name = "btnCancelBill";
            this.btnCancelBill.Size = new System.Drawing.Size(207, 32);
            this.btnCancelBill.TabIndex = 45;
            this.btnCancelBill.Text = "@DelInvoice";
            this.btnCancelBill.Click += new System.EventHandler(this.btnCancelBill_Click);
            // 
            // btnPaid
            // 
            this.btnPaid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPaid.FaText = "\uf155";
            this.btnPaid.Location = new System.Drawing.Point(791, 101);
            this.btnPaid.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.btnPaid.Name = "btnPaid";
            this.btnPaid.Size = new System.Drawing.Size(207, 32);
            this.btnPaid.TabIndex = 44;
            this.btnPaid.Text = "@DoPaid";
            this.btnPaid.Click += new System.EventHandler(this.btnPaid_Click);
            // 
            // BtnSave
            // 
            this.BtnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSave.Enabled = false;
            this.BtnSave.FaText = "\uf058";
            this.BtnSave.Location = new System.Drawing.Point(791, 65);
            this.BtnSave.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.BtnSave.Name = "BtnSave";
            this.BtnSave.Size = new System.Drawing.Size(207, 32);
            this.BtnSave.TabIndex = 42;
            this.BtnSave.Text = "@SaveClose";
            this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.FaText = "\uf057";
            this.BtnCancel.Location = new System.Drawing.Point(790, 29);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(207, 32);
            this.BtnCancel.TabIndex = 43;
            this.BtnCancel.Text = "@CancelClose";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // lbDate
            // 
            this.lbDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDate.BackColor = System.Drawing.Color.White;
            this.lbDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbDate.ForeColor = System.Drawing.Color.Black;
            this.lbDate.Location = new System.Drawing.Point(407, 31);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(138, 40);
            this.lbDate.TabIndex = 41;
            this.lbDate.Text = "2015-09-15";
            this.lbDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbShipped
            // 
            this.lbShipped.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbShipped.BackColor = System.Drawing.Color.White;
            this.lbShipped.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbShipped.ForeColor = System.Drawing.Color.MediumBlue;
            this.lbShipped.Location = new System.Drawing.Point(407, 104);
            this.lbShipped.Name = "lbShipped";
            this.lbShipped.Size = new System.Drawing.Size(138, 55);
            this.lbShipped.TabIndex = 40;
            this.lbShipped.Text = "@Shipped";
            this.lbShipped.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbPaid
            // 
            this.lbPaid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPaid.BackColor = System.Drawing.Color.White;
            this.lbPaid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbPaid.ForeColor = System.Drawing.Color.Red;
            this.lbPaid.Location = new System.Drawing.Point(407, 70);
            this.lbPaid.Name = "lbPaid";
            this.lbPaid.Size = new System.Drawing.Size(138, 35);
            this.lbPaid.TabIndex = 39;
            this.lbPaid.Text = "PAID";
            this.lbPaid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCopyAddr
            // 
            this.btnCopyAddr.BackColor = System.Drawing.Color.DarkOrange;
            this.btnCopyAddr.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCopyAddr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyAddr.Font = this.CreateCustomFont(15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCopyAddr.ForeColor = System.Drawing.Color.White;
            this.btnCopyAddr.Location = new System.Drawing.Point(13, 97);
            this.btnCopyAddr.Name = "btnCopyAddr";
            this.btnCopyAddr.Size = new System.Drawing.Size(38, 32);
            this.btnCopyAddr.TabIndex = 38;
            this.btnCopyAddr.Text = "\uf0c5";
            this.toolTip1.SetToolTip(this.btnCopyAddr, "Copy name and address to clipcoard");
            this.btnCopyAddr.UseVisualStyleBackColor = false;
            this.btnCopyAddr.Click += new System.EventHandler(this.btnCopyAddr_Click);
            // 
            // txtExtRef
            // 
            this.txtExtRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExtRef.Location = new System.Drawing.Point(554, 135);
            this.txtExtRef.Name = "txtExtRef";
            this.txtExtRef.Size = new System.Drawing.Size(225, 31);
            this.txtExtRef.TabIndex = 37;
            this.txtExtRef.TextChanged += new System.EventHandler(this.txtExtRef_TextChanged);
            this.txtExtRef.Leave += new System.EventHandler(this.txtExtRef_Leave);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(554, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 13);
            this.label5.TabIndex = 32;
            this.label5.Text = "@ExtRef";
            // 
            // lbTotal
            // 
            this.lbTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTotal.Location = new System.Drawing.Point(640, 71);
            this.lbTotal.Name = "lbTotal";
            this.lbTotal.Size = new System.Drawing.Size(139, 20);
            this.lbTotal.TabIndex = 36;
            this.lbTotal.Text = "$ 0.00";
            this.lbTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbSubTotal
            // 
            this.lbSubTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbSubTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSubTotal.Location = new System.Drawing.Point(644, 31);
            this.lbSubTotal.Name = "lbSubTotal";
            this.lbSubTotal.Size = new System.Drawing.Size(135, 20);
            this.lbSubTotal.TabIndex = 35;
            this.lbSubTotal.Text = "$ 0.00";
            this.lbSubTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbShipFees
            // 
            this.lbShipFees.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbShipFees.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbShipFees.Location = new System.Drawing.Point(644, 51);
            this.lbShipFees.Name = "lbShipFees";
            this.lbShipFees.Size = new System.Drawing.Size(135, 20);
            this.lbShipFees.TabIndex = 34;
            this.lbShipFees.Text = "$ 0.00";
            this.lbShipFees.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(551, 71);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 33;
            this.label6.Text = "@Total";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(551, 51);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 13);
            this.label7.TabIndex = 32;
            this.label7.Text = "@ShipFees";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(551, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(57, 13);
            this.label8.TabIndex = 31;
            this.label8.Text = "@Subtotal";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(4, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "@ShpAddr";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(4, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "@ClientNm";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(4, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 26;
            this.label1.Text = "@ClientId";
            // 
            // lbAddress
            // 
            this.lbAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAddress.Location = new System.Drawing.Point(81, 76);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(464, 84);
            this.lbAddress.TabIndex = 31;
            this.lbAddress.Text = "I live on a street\r\nIn a big appartment\r\nIn a nice city, state, country\r\nPostal Code";
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbName.Location = new System.Drawing.Point(81, 52);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(136, 20);
            this.lbName.TabIndex = 30;
            this.lbName.Text = "This is my name";
            // 
            // kapCards
            // 
            this.kapCards.Controls.Add(this.flpCards);
            this.kapCards.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapCards.LabelHeight = 20;
            this.kapCards.Location = new System.Drawing.Point(0, 175);
            this.kapCards.Margin = new System.Windows.Forms.Padding(0);
            this.kapCards.Name = "kapCards";
            this.kapCards.Size = new System.Drawing.Size(1000, 278);
            this.kapCards.TabIndex = 1;
            this.kapCards.Text = "Text";
            // 
            // flpCards
            // 
            this.flpCards.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpCards.AutoScroll = true;
            this.flpCards.BackColor = System.Drawing.SystemColors.ControlDark;
            this.flpCards.Location = new System.Drawing.Point(0, 20);
            this.flpCards.Margin = new System.Windows.Forms.Padding(0);
            this.flpCards.Name = "flpCards";
            this.flpCards.Size = new System.Drawing.Size(999, 258);
            this.flpCards.TabIndex = 27;
            this.flpCards.MouseEnter += new System.EventHandler(this.flpCards_MouseEnter);
            // 
            // kapFooter
            // 
            this.kapFooter.Controls.Add(this.gridNotes);
            this.kapFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapFooter.LabelHeight = 20;
            this.kapFooter.Location = new System.Drawing.Point(0, 453);
            this.kapFooter.Margin = new System.Windows.Forms.Padding(0);
            this.kapFooter.Name = "kapFooter";
            this.kapFooter.Size = new System.Drawing.Size(1000, 137);
            this.kapFooter.TabIndex = 2;
            this.kapFooter.Text = "Text";
            // 
            // gridNotes
            // 
            this.gridNotes.AllowUserToAddRows = false;
            this.gridNotes.AllowUserToDeleteRows = false;
            this.gridNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridNotes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridNotes.Location = new System.Drawing.Point(0, 20);
            this.gridNotes.Margin = new System.Windows.Forms.Padding(0);
            this.gridNotes.Name = "gridNotes";
            this.gridNotes.Size = new System.Drawing.Size(1000, 117);
            this.gridNotes.TabIndex = 26;
            this.gridNotes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridNotes_CellEndEdit);
            this.gridNotes.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridNotes_CellValueChanged);
            // 
            // InvoiceDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 590);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InvoiceDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "InvoiceDetails";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InvoiceDetails_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.InvoiceDetails_FormClosed);
            this.Load += new System.EventHandler(this.InvoiceDetails_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.kapHeader.ResumeLayout(false);
            this.kapHeader.PerformLayout();
            this.kapCards.ResumeLayout(false);
            this.kapCards.PerformLayout();
            this.kapFooter.ResumeLayout(false);
            this.kapFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridNotes)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Valrovex.PelritixUILib.KActionPanel kapHeader;
        private Valrovex.PelritixUILib.KActionPanel kapCards;
        private Valrovex.PelritixUILib.KActionPanel kapFooter;
        private System.Windows.Forms.FlowLayoutPanel flpCards;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbTotal;
        private System.Windows.Forms.Label lbSubTotal;
        private System.Windows.Forms.Label lbShipFees;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtExtRef;
        private System.Windows.Forms.DataGridView gridNotes;
        private System.Windows.Forms.Label lbDate;
        private System.Windows.Forms.Label lbShipped;
        private System.Windows.Forms.Label lbPaid;
        private System.Windows.Forms.Button btnCopyAddr;
        private System.Windows.Forms.ToolTip toolTip1;
        private Valrovex.PelritixUILib.kFaButton BtnCancel;
        private Valrovex.PelritixUILib.kFaButton BtnSave;
        private Valrovex.PelritixUILib.kFaButton btnPaid;
        private Valrovex.PelritixUILib.kFaButton btnCancelBill;
        private System.Windows.Forms.Label lbShipDate;
        private System.Windows.Forms.Label lbFast;
        private System.Windows.Forms.Label lbEase;
        private kStar kStarEase;
        private kStar kStarFast;
        private System.Windows.Forms.Label lbSpacer;
        private kRatedUser kRatedUser1;
        private System.Windows.Forms.Button btnEditAddr;
    }
}
