using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Asks for a code (the daily code Valrovex gives); OK only once the code typed is the one
    /// expected, Cancel otherwise. A plain Form: it is opened from WebRealTime's sign-in, also where
    /// the icon font cannot be loaded from the starting program's folder.
    /// </summary>
    public class PasswordConfirm : Form
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _expected;
        // The context of the thread that opens the dialog, before the form installs its own.
        private readonly SynchronizationContext _callerContext = SynchronizationContext.Current;

        private Label lbIcon;
        private Label lbQuestion;
        private Label lbPrompt;
        private TextBox txtCode;
        private Button btnOk;
        private Button btnCancel;

        public PasswordConfirm(string question, string expectedCode, string faIcon, string prompt)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            _expected = expectedCode;
            lbIcon.Text = faIcon;
            lbQuestion.Text = question;
            lbPrompt.Text = prompt;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (txtCode.Text == _expected)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                log.Info("Wrong code entered");
                txtCode.Clear();
                txtCode.Focus();
            }
        }

        /// <summary>
        /// Opened from a worker thread (WebRealTime's sign-in), the dialog leaves that thread's
        /// context as it found it, so that what the thread awaits next does not wait for the
        /// dialog's ended message loop.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            DialogResult result = base.ShowDialog();
            SynchronizationContext.SetSynchronizationContext(_callerContext);
            return result;
        }

        private void InitializeComponent()
        {
            this.lbIcon = new Label();
            this.lbQuestion = new Label();
            this.lbPrompt = new Label();
            this.txtCode = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lbIcon
            // 
            this.lbIcon.Font = new Font("FontAwesome", 36F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbIcon.ForeColor = Color.DarkOrange;
            this.lbIcon.Location = new Point(12, 12);
            this.lbIcon.Name = "lbIcon";
            this.lbIcon.Size = new Size(70, 70);
            this.lbIcon.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbQuestion
            // 
            this.lbQuestion.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbQuestion.Location = new Point(90, 12);
            this.lbQuestion.Name = "lbQuestion";
            this.lbQuestion.Size = new Size(330, 70);
            // 
            // lbPrompt
            // 
            this.lbPrompt.Location = new Point(90, 92);
            this.lbPrompt.Name = "lbPrompt";
            this.lbPrompt.Size = new Size(130, 20);
            // 
            // txtCode
            // 
            this.txtCode.Location = new Point(220, 89);
            this.txtCode.Name = "txtCode";
            this.txtCode.PasswordChar = '*';
            this.txtCode.Size = new Size(200, 20);
            this.txtCode.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(264, 125);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 28);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "#Ok";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(345, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "#Cancel";
            // 
            // PasswordConfirm
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(434, 165);
            this.Controls.Add(this.lbIcon);
            this.Controls.Add(this.lbQuestion);
            this.Controls.Add(this.lbPrompt);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordConfirm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Valrovex";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
