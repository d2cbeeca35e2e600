using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using log4net;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// Form whose visibility is decided asynchronously after construction: callers create it, and
    /// it shows or closes itself once the page check finishes.
    /// </summary>
    public class AideHtml : Form
    {
        IniWrapper _ini;
        String _OriUrl;
        private String _htmlName; 
        private PageType _pageType;
        /// <summary>
        /// One static HttpClient shared by every instance, used for the check request made before
        /// navigation.
        /// </summary>
        private static HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// Recomputed from FilesAddress on each access, so a later change to that address is picked
        /// up by forms created afterwards.
        /// </summary>
        private static string baseVideoUrl => Valrovex.CommLib.WebConnection.FilesAddress + "media/evvavia-videos/";
        private static string baseMessageUrl => Valrovex.CommLib.WebConnection.FilesAddress + "media/evvavia-messages/";
        private static string baseHelpUrl => Valrovex.CommLib.WebConnection.FilesAddress + "media/evvavia-help/";

        private WebView2 webView2;

        /// <summary>
        /// The page URL is base + htmlName + "-" + language + ".html"; a Help page "intro" with
        /// language value L becomes {FilesAddress}media/evvavia-help/intro-L.html. A page type
        /// outside the three cases throws ArgumentException before any request is made.
        /// </summary>
        public AideHtml(PageType pageType, string htmlName)
        {
            InitializeComponent();
            string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CustomWebView2");
            _htmlName = htmlName;
            _pageType = pageType;
            string iniDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            this._ini = new IniWrapper(iniDir, iniDir + @"\Valrovex\Pelritix\Pelritix.ini");

            switch (pageType)
            {
                case PageType.VideoTutorial:
                    this._OriUrl = $"{baseVideoUrl}{htmlName}-{ValrovexMain.Language}.html";
                    break;
                case PageType.Message:
                    this._OriUrl = $"{baseMessageUrl}{htmlName}-{ValrovexMain.Language}.html";
                    break;
                case PageType.Help:
                    this._OriUrl = $"{baseHelpUrl}{htmlName}-{ValrovexMain.Language}.html";
                    break;
                default:
                    throw new ArgumentException("Unsupported PageType");
            }

            // Async void call: the constructor returns before the request completes, so the form
            // is still hidden when the caller receives it.
            CheckUrlAndShow(this._OriUrl);
        }

        private async void CheckUrlAndShow(string url)
        {
            try
            {
                var response = await _httpClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    var statusIni = this._ini.Read(ResNames.I_MESSAGES, this._htmlName);
                    if (statusIni != "0")
                    {
                        this.webView2.Source = new Uri(url);  // WebView2's way of navigating
                        this.Show();  // Only show the form if the URL is valid
                    }
                    else
                    {
                        Close();
                    }
                }
                else
                {
                    this._OriUrl = $"{baseHelpUrl}no-information-yet-{ValrovexMain.Language}.html";
                }
            }
            catch (Exception)
            {
                // Request or navigation errors close the form, because an async void method has no
                // caller that could catch them.
                Close();
            }
        }

        public string NoShow { get; set; }

        private void WebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            string url = e.Uri;

            // Only URLs containing "://" are inspected; anything else navigates normally.
            int index = url.IndexOf("://");

            if (index > -1)
            {
                string scheme = url.Substring(0, index);

                switch (scheme)
                {
                    case "http":
                    case "https":
                        break;
                    // Setting e.Cancel stops WebView2 from trying to load the custom scheme after
                    // the form has been closed.
                    case "close":
                        this.Close();
                        e.Cancel = true;
                        return;
                    case "noshow":
                        NoShow = url.Substring(index + 3).Trim();
                        if (NoShow.EndsWith("/"))
                        {
                            NoShow = NoShow.Substring(0, NoShow.Length - 1);
                        }
                        if (this._ini != null)
                        {
                            this._ini.Write(ResNames.I_MESSAGES, this._htmlName, "0");
                            this._ini.Save();
                        }
                        this.Close();
                        e.Cancel = true;
                        return;
                    default:
                        break;
                }
            }
        }

        private void WebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                AdjustFormSize();  // Call the method to adjust the form size
            }
        }

        /// <summary>
        /// ExecuteScriptAsync returns the result JSON-encoded, so the string arrives wrapped in
        /// double quotes that are trimmed before parsing. The new height is the body height plus a
        /// fixed 65, capped at 1000: a 400 px body gives 465 and a 1200 px body gives 1000.
        /// Failures are swallowed, leaving the current height.
        /// </summary>
        private async void AdjustFormSize()
        {
            try
            {
                var heightString = await webView2.ExecuteScriptAsync("document.body.offsetHeight.toString()");
                heightString = heightString.Trim(new char[] { '\"' });

                if (int.TryParse(heightString, out int contentHeight))
                {
                    int height = contentHeight + 65;

                    if (height > 1000)
                        this.Height = 1000;
                    else
                        this.Height = height;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the browser control and the tool-window settings. TopMost starts true and is
        /// cleared in AideHtml_Load once the form has been activated.
        /// </summary>
        private void InitializeComponent()
        {
            this.webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.SuspendLayout();

            // Initialize WebView2 with a custom user data folder
            this.webView2.CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = Path.GetTempPath() };
            this.webView2.EnsureCoreWebView2Async();

            // 
            // webView2
            // 
            this.webView2.Source = new Uri("about:blank");
            this.webView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView2.Name = "webView2";
            this.webView2.PointToScreen(new System.Drawing.Point(100, 100));
            this.webView2.Size = new System.Drawing.Size(1024, 100);
            this.webView2.TabIndex = 0;
            this.webView2.NavigationStarting += this.WebView2_NavigationStarting;
            this.webView2.NavigationCompleted += this.WebView2_NavigationCompleted;


            // 
            // AideHtml
            // 

            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 100);
            this.Controls.Add(this.webView2);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Evvavia Helper";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Text = "Evvavia Helper";
            // this is important for the movecursor to work
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.AideHtml_Load);

            this.ResumeLayout(false);
        }
        /// <summary>
        /// Runs when the form is first shown: it is raised and activated while still TopMost, then
        /// TopMost is cleared so it comes to the front once without staying above other windows.
        /// </summary>
        private void AideHtml_Load(object sender, System.EventArgs e)
        {
            // Bring the form to the front and make it the active window
            this.BringToFront();
            this.Activate();
            MoveCursorToCenter();

            // Disable TopMost to allow other windows to receive focus and input
            this.TopMost = false;
        }
        // This is to prevent a crash with the helpmode
        private void MoveCursorToCenter()
        {
            // Centres the cursor on the form's screen rectangle: a form at (200, 100) that is 1024
            // wide and 100 high puts the cursor at (712, 150).
            Point formPoint = this.Location;
            int formCenterX = formPoint.X + this.Width / 2;
            int formCenterY = formPoint.Y + this.Height / 2;

            // Move the cursor to the center of the form
            Cursor.Position = new Point(formCenterX, formCenterY);
        }

    }
}
