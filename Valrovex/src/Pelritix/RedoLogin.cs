/*
 * A sign-in dialog prefilled with the stored account email. It tries the typed credentials against
 * the web server and, only on success, copies them into the seller, saves them and closes with OK.
 * A refusal logs the account, shows the client's last error in red and lets the user try again.
 * Cancel closes through the button's own DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Asked by the main window when the start could not sign in with the stored account: signs in
    /// again through MCMain's web client. The account and password are stored only once the web
    /// server accepts them (OK); Cancel leaves the program unconnected.
    /// </summary>
    public class RedoLogin : Form
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;

        private Label lbAccount;
        private Label lbPassword;
        private Label lbError;
        private TextBox txtAccount;
        private TextBox txtPassword;
        private Button btnOk;
        private Button btnCancel;

        public RedoLogin(MCMain mcMain)
        {
            _mcMain = mcMain;
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            txtAccount.Text = _mcMain.seller.AccountEmail;
        }

        private async void btnOk_Click(object sender, EventArgs e)
        {
            // Disabled during the await so a second click or Enter cannot start a parallel
            // connection; it is re-enabled only on failure, because success closes the dialog.
            btnOk.Enabled = false;
            if (await _mcMain.wrt.ConnectToWebServer(txtAccount.Text, txtPassword.Text, _mcMain.seller))
            {
                _mcMain.seller.AccountEmail = txtAccount.Text;
                _mcMain.seller.AccountPassword = txtPassword.Text;
                // Saved only after the server accepted the credentials, so a refused password
                // never replaces the stored one.
                _mcMain.seller.SaveStoreInfos();
                DialogResult = DialogResult.OK;
            }
            else
            {
                log.Info("Login refused for " + txtAccount.Text);
                // The label stays visible with the latest error until the dialog closes or a later
                // attempt fails again.
                lbError.Text = "Bad Login: " + _mcMain.wrt.GetLastError;
                lbError.Visible = true;
                btnOk.Enabled = true;
            }
        }

        private void InitializeComponent()
        {
            this.lbAccount = new Label();
            this.lbPassword = new Label();
            this.lbError = new Label();
            this.txtAccount = new TextBox();
            this.txtPassword = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lbAccount
            // 
            this.lbAccount.Location = new Point(12, 15);
            this.lbAccount.Name = "lbAccount";
            this.lbAccount.Size = new Size(130, 20);
            this.lbAccount.Text = "#Email";
            // 
            // txtAccount
            // 
            this.txtAccount.Location = new Point(150, 12);
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.Size = new Size(270, 20);
            this.txtAccount.TabIndex = 0;
            // 
            // lbPassword
            // 
            this.lbPassword.Location = new Point(12, 45);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new Size(130, 20);
            this.lbPassword.Text = "#Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(150, 42);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(270, 20);
            this.txtPassword.TabIndex = 1;
            // 
            // lbError
            // 
            this.lbError.ForeColor = Color.Red;
            this.lbError.Location = new Point(12, 72);
            this.lbError.Name = "lbError";
            this.lbError.Size = new Size(408, 40);
            this.lbError.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(264, 118);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 28);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "#Ok";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(345, 118);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "#Cancel";
            // 
            // RedoLogin
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(434, 158);
            this.Controls.Add(this.lbAccount);
            this.Controls.Add(this.txtAccount);
            this.Controls.Add(this.lbPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lbError);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RedoLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Valrovex";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
