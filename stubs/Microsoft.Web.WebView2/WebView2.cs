// Stand-in for Microsoft.Web.WebView2 (the WinForms browser control and its Core types): a plain
// control with the members the program calls, no browser engine. Setting Source raises
// NavigationStarting (which may cancel), then loads the page over HTTP and shows its text, with
// one link per <a href> of the page that navigates the same way, and raises NavigationCompleted.
// Scripts do not run: ExecuteScriptAsync answers the JSON "null".
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// This class has no members here, while the real CoreWebView2Environment carries the browser
    /// runtime and is created with its CreateAsync method.
    /// </summary>
    public class CoreWebView2Environment
    {
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        public CoreWebView2NavigationStartingEventArgs(string uri) { Uri = uri; }
        public string Uri { get; private set; }
        public bool Cancel { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public CoreWebView2NavigationCompletedEventArgs(bool isSuccess) { IsSuccess = isSuccess; }
        public bool IsSuccess { get; private set; }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly TextBox _text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        private readonly FlowLayoutPanel _links = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
        private Uri _source;

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public WebView2()
        {
            Controls.Add(_text);
            Controls.Add(_links);
        }

        public Uri Source
        {
            get { return _source; }
            set { Navigate(value); }
        }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        /// <summary>
        /// Completes at once and starts no browser, ignoring the environment and
        /// CreationProperties, while the real control creates its CoreWebView2 first.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            return Task.FromResult(0);
        }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            return Task.FromResult("null");
        }

        private async void Navigate(Uri uri)
        {
            var starting = new CoreWebView2NavigationStartingEventArgs(uri.OriginalString);
            NavigationStarting?.Invoke(this, starting);
            if (starting.Cancel) return;
            _source = uri;

            bool ok = true;
            string html = "";
            // A URI that is not http or https loads nothing here: the page shows empty and
            // NavigationCompleted still reports success, while the real control loads such URIs
            // too.
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                try
                {
                    html = await _http.GetStringAsync(uri);
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            if (IsDisposed) return;
            ShowPage(html);
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(ok));
        }

        private void ShowPage(string html)
        {
            _links.Controls.Clear();
            foreach (Match m in Regex.Matches(html, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']+)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string href = m.Groups[1].Value;
                var link = new LinkLabel { AutoSize = true, Text = StripTags(m.Groups[2].Value).Trim() };
                if (link.Text.Length == 0) link.Text = href;
                link.LinkClicked += (s, e) => Navigate(new Uri(href, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(href) : new Uri(_source, href));
                _links.Controls.Add(link);
            }
            string body = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            _text.Text = System.Net.WebUtility.HtmlDecode(Regex.Replace(StripTags(body), "[ \\t]*(\\r?\\n[ \\t]*)+", Environment.NewLine)).Trim();
        }

        private static string StripTags(string html)
        {
            return Regex.Replace(html, "<[^>]+>", " ");
        }
    }
}
