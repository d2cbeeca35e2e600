/*
 * The task starts from the Shown event and reports back through SetWaitText, AddMessage and
 * JobDone. Each of these goes through OnUI, so calls made from a worker thread run on the form's
 * thread. Closing by the stop button or the window's close box cancels the task, while JobDone
 * sets _done first so its own Close does not.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Lib
{
    /// <summary>
    /// The dialog a LongTask runs in: a wait text, the messages the task adds, and a button that
    /// stops the task and closes the dialog. The task starts when the dialog is shown.
    /// </summary>
    public class LongWork : Form
    {
        private readonly LongTask _task;
        private readonly Label _lblWait;
        private readonly ListBox _lstMessages;
        private readonly Button _btnStop;
        private bool _done;

        public LongWork(LongTask task)
        {
            _task = task;

            _lblWait = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleLeft };
            _lstMessages = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _btnStop = new Button { Dock = DockStyle.Bottom, Height = 30, Text = LanguageManager.Instance.GetCommonText("Cancel") };
            _btnStop.Click += (s, e) => Close();

            Text = "Valrovex";
            ClientSize = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            Controls.Add(_lstMessages);
            // The last control added docks first, so the button and wait text take the bottom and
            // top edges and the list fills the rest.
            Controls.Add(_lblWait);
            Controls.Add(_btnStop);

            // Starting on Shown means the window exists before the task calls back into it.
            Shown += (s, e) => _task.Start(this);
            FormClosing += (s, e) => { if (!_done) _task.Cancel(); };
        }

        internal void SetWaitText(string text)
        {
            OnUI(() => _lblWait.Text = text);
        }

        internal void AddMessage(string message)
        {
            OnUI(() =>
            {
                _lstMessages.Items.Add(message);
                // Scrolls so the newest message stays visible.
                _lstMessages.TopIndex = _lstMessages.Items.Count - 1;
            });
        }

        internal void JobDone()
        {
            OnUI(() =>
            {
                _done = true;
                Close();
            });
        }

        private void OnUI(Action a)
        {
            // Once the form is disposed, late calls from the task are dropped instead of touching
            // disposed controls.
            if (IsDisposed)
                return;
            // BeginInvoke queues the action without waiting, so the worker thread is not held up
            // by the UI thread.
            if (InvokeRequired)
                BeginInvoke(a);
            else
                a();
        }
    }
}
