using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	partial class Scheduled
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
			this.label1 = new System.Windows.Forms.Label();
			this.btnOk = new Valrovex.PelritixUILib.kFaButton();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.rbASAP = new System.Windows.Forms.RadioButton();
			this.rbSchedule = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Gainsboro;
			this.label1.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.DarkOrange;
			this.label1.Location = new System.Drawing.Point(0, -2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(900, 326);
			this.label1.TabIndex = 24;
			this.label1.Text = "\uF275";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOk
			// 
			this.btnOk.FaText = "\uF058";
			this.btnOk.Location = new System.Drawing.Point(761, 332);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(132, 34);
			this.btnOk.TabIndex = 25;
			this.btnOk.Text = "#Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// dtpDate
			// 
			this.dtpDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dtpDate.Location = new System.Drawing.Point(146, 255);
			this.dtpDate.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.dtpDate.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
			this.dtpDate.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(192, 20);
			this.dtpDate.TabIndex = 28;
			// 
			// rbASAP
			// 
			this.rbASAP.BackColor = System.Drawing.Color.WhiteSmoke;
			this.rbASAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbASAP.Location = new System.Drawing.Point(78, 12);
			this.rbASAP.Name = "rbASAP";
			this.rbASAP.Size = new System.Drawing.Size(802, 24);
			this.rbASAP.TabIndex = 29;
			this.rbASAP.Text = "@ASAP";
			this.rbASAP.UseVisualStyleBackColor = false;
			// 
			// rbSchedule
			// 
			this.rbSchedule.BackColor = System.Drawing.Color.WhiteSmoke;
			this.rbSchedule.Checked = true;
			this.rbSchedule.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbSchedule.Location = new System.Drawing.Point(78, 60);
			this.rbSchedule.Name = "rbSchedule";
			this.rbSchedule.Size = new System.Drawing.Size(802, 28);
			this.rbSchedule.TabIndex = 30;
			this.rbSchedule.TabStop = true;
			this.rbSchedule.Text = "@Plan";
			this.rbSchedule.UseVisualStyleBackColor = false;
			this.rbSchedule.CheckedChanged += new System.EventHandler(this.rbSchedule_CheckedChanged);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.label2.Location = new System.Drawing.Point(78, 89);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(802, 220);
			this.label2.TabIndex = 31;
			this.label2.Text = "@SchWarn";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(143, 242);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 13);
			this.label3.TabIndex = 32;
			this.label3.Text = "#Date";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(385, 242);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 13);
			this.label4.TabIndex = 33;
			this.label4.Text = "#Time";
			// 
			// dtpTime
			// 
			this.dtpTime.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dtpTime.CustomFormat = "HH:mm";
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTime.Location = new System.Drawing.Point(388, 255);
			this.dtpTime.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.dtpTime.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
			this.dtpTime.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.ShowUpDown = true;
			this.dtpTime.Size = new System.Drawing.Size(61, 20);
			this.dtpTime.TabIndex = 34;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(501, 238);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(73, 17);
			this.checkBox1.TabIndex = 35;
			this.checkBox1.Text = "@SchMin";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.DecimalPlaces = 1;
			this.numericUpDown1.Location = new System.Drawing.Point(520, 257);
			this.numericUpDown1.Maximum = new decimal(new int[] {
			60,
			0,
			0,
			0});
			this.numericUpDown1.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(56, 20);
			this.numericUpDown1.TabIndex = 36;
			this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numericUpDown1.Value = new decimal(new int[] {
			5,
			0,
			0,
			0});
			// 
			// Scheduled
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(900, 373);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.dtpTime);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.rbSchedule);
			this.Controls.Add(this.rbASAP);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Scheduled";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "@Schedule";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private kFaButton btnOk;
		private System.Windows.Forms.DateTimePicker dtpDate;
		private System.Windows.Forms.RadioButton rbASAP;
		private System.Windows.Forms.RadioButton rbSchedule;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtpTime;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
	}
}
