/*
 * Two text boxes for an email and a masked password, read back through Account and Password.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's login panel: the account email and its password, which StartSetup checks with
    /// the web server before storing them.
    /// </summary>
    public class Login : UserControl
    {
        private Label lbAccount;
        private Label lbPassword;
        private TextBox txtAccount;
        private TextBox txtPassword;

        public Login()
        {
            InitializeComponent();
        }

        public string Account
        {
            // Surrounding spaces are cut from the email but kept in the password, which has no
            // setter.
            get { return txtAccount.Text.Trim(); }
            set { txtAccount.Text = value; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void InitializeComponent()
        {
            this.lbAccount = new Label();
            this.lbPassword = new Label();
            this.txtAccount = new TextBox();
            this.txtPassword = new TextBox();
            this.SuspendLayout();
            // 
            // lbAccount
            // 
            this.lbAccount.AutoSize = true;
            this.lbAccount.Location = new Point(20, 23);
            this.lbAccount.Name = "lbAccount";
            this.lbAccount.Text = "@Email";
            // 
            // txtAccount
            // 
            this.txtAccount.Location = new Point(160, 20);
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new Size(300, 20);
            this.txtAccount.TabIndex = 0;
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new Point(20, 55);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Text = "@Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(160, 52);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(300, 20);
            this.txtPassword.TabIndex = 1;
            // 
            // Login
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbAccount);
            this.Controls.Add(this.txtAccount);
            this.Controls.Add(this.lbPassword);
            this.Controls.Add(this.txtPassword);
            this.Name = "Login";
            this.Size = new Size(700, 100);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
