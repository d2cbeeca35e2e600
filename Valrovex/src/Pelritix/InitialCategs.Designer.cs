namespace Valrovex.Pelritix
{
    partial class InitialCategs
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitialCategs));
            this.buttonAdd = new Valrovex.PelritixUILib.kFaButton();
            this.label1 = new System.Windows.Forms.Label();
            this.labelCatDesc = new System.Windows.Forms.Label();
            this.checkedListBox1 = new MyChkLB();
            this.SuspendLayout();
            // 
            // buttonAdd
            // 
            this.buttonAdd.FaText = "\uF11E";
            this.buttonAdd.Location = new System.Drawing.Point(617, 435);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(183, 35);
            this.buttonAdd.TabIndex = 46;
            this.buttonAdd.Text = "Go Evvavia!";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(789, 74);
            this.label1.TabIndex = 48;
            this.label1.Text = "...";
            // 
            // labelCatDesc
            // 
            this.labelCatDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCatDesc.Location = new System.Drawing.Point(12, 431);
            this.labelCatDesc.Name = "labelCatDesc";
            this.labelCatDesc.Size = new System.Drawing.Size(588, 42);
            this.labelCatDesc.TabIndex = 49;
            this.labelCatDesc.Text = "...";
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(15, 86);
            this.checkedListBox1.MultiColumn = true;
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(786, 342);
            this.checkedListBox1.TabIndex = 47;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
            // 
            // InitialCategs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(813, 480);
            this.ControlBox = false;
            this.Controls.Add(this.labelCatDesc);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.buttonAdd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitialCategs";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Welcome";
            this.Load += new System.EventHandler(this.InitialCategs_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private Valrovex.PelritixUILib.kFaButton buttonAdd;
        private MyChkLB checkedListBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelCatDesc;
    }
}
