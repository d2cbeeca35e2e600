/*
 * Builds a one-question dialog entirely in code. OK and Cancel are made the accept and cancel
 * buttons, so Enter and Escape end it with the matching result through each button's DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelritixLib.UI
{
    /// <summary>
    /// A small dialog asking one question, with a text box holding the default answer; OK gives
    /// the typed text in Response.
    /// </summary>
    public class Input : Form
    {
        private Label _labelQuestion;
        private TextBox _textResponse;

        public Input(string title, string question, string defaultResponse)
        {
            _labelQuestion = new Label { Text = question, Location = new Point(12, 12), Size = new Size(360, 40) };
            _textResponse = new TextBox { Text = defaultResponse, Location = new Point(12, 56), Width = 360 };
            // Clicking a button whose DialogResult is set closes a modal form with that result, so
            // no click handler is needed.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(216, 88) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 88) };
            Controls.AddRange(new Control[] { _labelQuestion, _textResponse, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(384, 122);
        }

        public string Response
        {
            // Raw, untrimmed text, returned whether the dialog ended with OK or Cancel, so callers
            // check the result first.
            get { return _textResponse.Text; }
        }
    }
}
