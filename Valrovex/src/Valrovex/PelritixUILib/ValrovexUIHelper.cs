/*
 * Wraps common Windows Forms chores. It shows message boxes with a fixed caption, reads trimmed
 * text and numbers from controls, and adds items to string lists without duplicates. It also walks
 * control trees to hook events or set Enabled, builds DataGridView columns from a string table,
 * and plays shake and blink effects. A busy window runs on its own thread through three shared
 * static fields: ShowWork starts it, WorkMessage updates it, and WorkDone closes it. The other two
 * calls do nothing while no window exists.
 */
using Valrovex.PelritixLib;
using PelritixLib.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;


namespace Valrovex.PelritixUILib
{
    public static class ValrovexUIHelper
    {

        public static void MsgBoxInfo(string text)
        {
            // Only this box is given the active form as owner. When no form of the application is
            // active, that argument is null and the box has no owner, like the boxes shown below.
            MessageBox.Show(Form.ActiveForm, text, "Valrovex", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public static void MsgBoxError(string text)
        {
            MessageBox.Show(text, "Valrovex", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
        public static void MsgBoxWarn(string text)
        {
            MessageBox.Show(text, "Valrovex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult Question(string text, MessageBoxButtons msb)
        {
            // Returns whichever button the user pressed, so callers compare against the values
            // allowed by msb.
            return MessageBox.Show(text, "Valrovex", msb, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Question with dialog box, add text box for response
        /// </summary>
        /// <param name="Title">Dialog title</param>
        /// <param name="Question">Question value</param>
        /// <param name="DefaultResponse">Default response</param>
        /// <returns>Response value,NULL if clic on cancel</returns>
        public static string Question(string Title, string Question, string DefaultResponse)
        {
            // The using block disposes the Input form even on the early return, and Response is
            // read before that happens. Cancel, or closing the form any other way, falls through
            // to null.
            using (Input f = new Input(Title, Question, DefaultResponse))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    return f.Response;
                }
            }
            return null;
        }

        public static DialogResult QuestionWarn(string text, MessageBoxButtons msb)
        {
            // Button2 is preselected, so with YesNo a press of Enter answers No.
            return MessageBox.Show(text, "Valrovex", msb, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult Confirmez(string text, MessageBoxButtons msb)
        {
            // The caption comes from the common text "Confirm", so it follows the current
            // language.
            return MessageBox.Show(text, PelritixLib.LanguageManager.Instance.GetCommonText("Confirm"), msb, MessageBoxIcon.Question);
        }
        public static string GetTextBoxString(TextBox c)
        {
            // Whitespace-only input counts as empty and gives null, so callers can test for null
            // alone.
            string r = c.Text.Trim();
            if (r.Length > 0) return r;
            return null;
        }

        public static string GetTextBoxStringNoNull(TextBox c)
        {
            return c.Text.Trim();
        }

        public static string GetControlTextCap(Control c)
        {
            string r = c.Text.Trim();
            // Blank input gives null here. TextCap below returns an empty string instead.
            if (string.IsNullOrEmpty(r)) return null;
            TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
            // Lowering first matters because ToTitleCase leaves all-uppercase words as they are.
            // For example, " jEAN DUPONT " becomes "Jean Dupont" under the current culture.
            return textInfo.ToTitleCase(r.ToLower());
        }
        public static string TextCap(string text)
        {
            TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
            return textInfo.ToTitleCase(text.Trim().ToLower());
        }

        public static int GetTextBoxInt(TextBox c)
        {
            int ret = 0;
            string r = c.Text.Trim();
            if (r.Length > 0)
            {
                // Parsing uses the current culture. Non-numeric or out-of-range text such as "12a"
                // returns 0, the same as a typed "0".
                if (int.TryParse(r, out ret)) return ret;
            }
            return 0;
        }
        public static double GetTextBoxDouble(TextBox c)
        {
            double ret = 0;
            string r = c.Text.Trim();
            if (r.Length > 0)
            {
                // Every comma becomes a dot, so "3,5" and "3.5" both give 3.5 under the invariant
                // culture. A value like "1,234.5" turns into "1.234.5", fails to parse and returns
                // 0.
                r = r.Replace(',', '.');
                if (double.TryParse(r, NumberStyles.Number, CultureInfo.InvariantCulture, out ret)) return ret;
            }
            return 0;
        }
        public static string GetComboBoxString(ComboBox c)
        {
            string r = c.Text.Trim();
            if (r.Length > 0) return r;
            return null;
        }

        public static string GetComboBoxStringNoNull(ComboBox c)
        {
            return c.Text.Trim();
        }

        public static void AddIfNotIn(this List<string> list, string value)
        {
            // Contains compares strings case-sensitively with a linear scan, so "A" and "a" are
            // both kept.
            if (!list.Contains(value)) list.Add(value);
        }
        public static void AddIfNotIn(this List<string> list, params string[] values)
        {
            foreach (string s in values)
            {
                // Each value is added before the next is checked, so duplicates inside values are
                // also added only once.
                if (!list.Contains(s)) list.Add(s);
            }
        }

        public static void ControlRecursiveClickEvent(EventHandler eh, Control c, bool add)
        {
            // Only descendants are touched, not c itself. Calling twice with add true subscribes
            // the handler twice, and removal needs the same delegate instance.
            foreach (Control control in c.Controls)
            {
                if (add) control.Click += eh; else control.Click -= eh;
                if (control.Controls.Count > 0) ControlRecursiveClickEvent(eh, control, add);
            }
        }
        public static void ControlRecursiveDoubleClickEvent(EventHandler eh, Control c, bool add)
        {
            foreach (Control control in c.Controls)
            {
                if (add) control.DoubleClick += eh; else control.DoubleClick -= eh;
                if (control.Controls.Count > 0) ControlRecursiveDoubleClickEvent(eh, control, add);
            }
        }
        public static void ControlRecursiveEnable(Control c, bool enabled)
        {
            foreach (Control control in c.Controls)
            {
                // The root control c keeps its own Enabled state. Only controls inside it change.
                control.Enabled = enabled;
                if (control.Controls.Count > 0) ControlRecursiveEnable(control, enabled);
            }
        }
        /// <summary>
        /// colunmms definition [n][0] -> name; [n][1] -> heading; [n][2] -> type (t,b,c,B); [n][3] -> width; [n][4] -> style = l, c, r, w, o, f=Fill
        /// </summary>
        public static void InitializeGridColunms(DataGridView grid, string[,] colunms)
        {
            DataGridViewColumn c;
            // A row whose type code is not t, b, c or B leaves c null and is skipped entirely.
            for (int i = 0; i < colunms.GetLength(0); i++)
            {
                c = null;
                switch (colunms[i, 2])
                {
                    case "t":
                        c = new DataGridViewTextBoxColumn();
                        break;
                    case "b":
                        c = new DataGridViewCheckBoxColumn();
                        break;
                    case "c":
                        c = new DataGridViewComboBoxColumn();
                        break;
                    case "B":
                        c = new DataGridViewButtonColumn();
                        break;
                }
                if (c != null)
                {
                    c.DataPropertyName = colunms[i, 0];
                    c.Name = colunms[i, 0];
                    c.HeaderText = colunms[i, 1];
                    grid.Columns.Add(c);
                    // A width of 0 hides the column instead of sizing it. The column is already
                    // added to the grid at this point.
                    int width = Util.Parse(colunms[i, 3]);
                    if (width == 0) c.Visible = false; else c.Width = width;

                    string style = colunms[i, 4];
                    // Flags are found by substring, so their order does not matter. "r" wins over
                    // "c", and anything else aligns left.
                    if (style.Contains("r")) c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    else if (style.Contains("c")) c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
                    else c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

                    if (style.Contains("w"))
                    {
                        c.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                        c.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    }
                    // "f" is checked after "w", so "wf" keeps the wrapping but sizes the column to
                    // fill.
                    if (style.Contains("f")) c.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                    if (style.Contains("o")) c.ReadOnly = true;
                    if (style.Contains("s"))
                    {
                        // "s" lets the grid sort on header click, "p" keeps the column's own sort
                        // mode, and otherwise sorting is left to code. For example, "rwo" gives
                        // right alignment, wrapping, read-only and programmatic sorting.
                        c.SortMode = DataGridViewColumnSortMode.Automatic;
                    }
                    else if (!style.Contains("p"))
                    {
                        c.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                    if (style.Contains("m")) c.DefaultCellStyle.Format = "c";
                }
            }
        }


        public static Control FindFocusedControl(Control control)
        {
            IContainerControl container = control as IContainerControl;
            // The loop descends through ActiveControl of nested containers such as forms and user
            // controls. If a container has no active control, the result is null.
            while (container != null)
            {
                control = container.ActiveControl;
                container = control as IContainerControl;
            }
            return control;
        }
        private static char[] smartsep = new char[] { ' ', '.', '-' };

        /// <summary>
        /// The window is created on the worker thread but read from calling threads. This is why
        /// changes to it go through Invoke.
        /// </summary>
        private static Working _WorkForm;
        private static Thread _WorkThread;
        public static bool WorkIsDone;
        private delegate void WorkDelegate();
        /// <summary>
        /// The busy window runs its own message loop on a separate STA thread, so it keeps
        /// repainting while the calling thread is busy. Calling again while it is showing, or
        /// while its thread is opening it, only resets the flag.
        /// </summary>
        public static void ShowWork()
        {
            WorkIsDone = false;
            if (_WorkForm != null || (_WorkThread != null && _WorkThread.IsAlive)) return;
            // As a background thread it cannot keep the process alive if the application exits
            // while the window is up.
            _WorkThread = new Thread(ShowForm) { IsBackground = true };
            // The apartment must be set before Start, and Windows Forms needs STA on the thread
            // that runs the window.
            _WorkThread.SetApartmentState(ApartmentState.STA);
            _WorkThread.Start();
        }
        private static void ShowForm()
        {
            // WorkDone may run before this thread starts. The flag check then skips creating the
            // window at all; when it runs before the window is shown, the window closes on showing.
            if (WorkIsDone) return;
            _WorkForm = new Working();
            _WorkForm.Shown += (s, e) => { if (WorkIsDone) CloseFormInternal(); };
            // Application.Run blocks this thread and pumps its messages until the window closes.
            // That loop is what executes the Invoke calls from other threads.
            Application.Run(_WorkForm);
        }
        public static void WorkDone()
        {
            WorkIsDone = true;
            try
            {
                // Invoke waits until the window thread has run the close. Failures, for example
                // before the window handle exists, are swallowed, and in that case the Shown
                // handler closes the window.
                if (_WorkForm != null) _WorkForm.Invoke(new WorkDelegate(CloseFormInternal));
            }
            catch { }
        }
        /// <summary>
        /// This runs on the window's thread, either through Invoke or the Shown handler. Closing
        /// the form ends Application.Run, and clearing the field lets ShowWork open a new window.
        /// </summary>
        public static void CloseFormInternal()
        {
            try
            {
                if (_WorkForm != null)
                {
                    _WorkForm.Close();
                    _WorkForm.Dispose();
                }
                _WorkForm = null;
            }
            catch { }
        }
        public static void WorkMessage(string message)
        {
            try
            {
                // The caller blocks until the text is set. With no window showing, the message is
                // simply dropped.
                if (_WorkForm != null) _WorkForm.Invoke(new MethodInvoker(() => { WorkMessageInternal(message); }));
            }
            catch { }
        }
        private static void WorkMessageInternal(string message)
        {
            try
            {
                if (_WorkForm != null) _WorkForm.Message = message;
            }
            catch { }
        }

        public static void Shake(Control control, int msDuration)
        {
            // The starting position is saved so the control returns to it after the loop.
            int left = control.Left;
            int top = control.Top;
            int leftTemp = 0;
            Random random = new Random();
            DateTime startDateTime = DateTime.Now;

            for (int i = 0; i < 50000; i++)
            {
                // Next excludes its upper bound, so each step offsets the control by -20 to +19
                // pixels.
                leftTemp = random.Next(left - 20, left + 20);
                control.Left = leftTemp;

                leftTemp = random.Next(top - 20, top + 20);
                control.Top = leftTemp;

                // The loop blocks the calling thread, so Refresh forces each repaint instead of
                // waiting for the message loop. The loop stops after msDuration or 50000 steps,
                // whichever comes first.
                control.Refresh();

                if ((DateTime.Now - startDateTime).TotalMilliseconds > msDuration) break;
            }

            control.Left = left;
            control.Top = top;
        }
        public static void Blink(Control control, int msDuration, int msBlink)
        {
            System.Drawing.Color color1 = control.ForeColor;
            System.Drawing.Color color2 = control.BackColor;
            Random random = new Random();
            DateTime startDateTime = DateTime.Now;

            for (int i = 0; i < 5000; i++)
            {
                // Even steps swap the fore and back colors, and odd steps restore them.
                control.ForeColor = (i % 2 == 0) ? color2 : color1;
                control.BackColor = (i % 2 == 0) ? color1 : color2;

                control.Refresh();

                System.Threading.Thread.Sleep(msBlink);

                // The time check comes after each sleep. With msDuration 1000 and msBlink 200, the
                // loop runs about five or six steps before the colors are restored.
                if ((DateTime.Now - startDateTime).TotalMilliseconds > msDuration) break;
            }

            control.ForeColor = color1;
            control.BackColor = color2;
        }


        public static void ContactSupport(string Message)
        {
            // The caption is the localized common text "Support", shown with the Stop icon.
            MessageBox.Show(Message, PelritixLib.LanguageManager.Instance.GetCommonText("Support"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

    }
}
