using System;
using System.Linq;
using HtmlAgilityPack;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// Makes seller-written HTML (listing templates, store texts) safe to show to buyers: removes
    /// active content (scripts, frames, plug-ins, forms), the on... event attributes and
    /// javascript: links, and keeps the rest (layout, styles, text, {PLACEHOLDERS}) as written.
    /// </summary>
    public static class HtmlSanitizer
    {
        private static readonly string[] _removedElements = { "script", "iframe", "frame", "frameset", "object", "embed", "applet", "form", "base" };

        public static string Sanitize(string html)
        {
            if (string.IsNullOrEmpty(html) || html.IndexOf('<') < 0)
                return html;

            var doc = new HtmlDocument { OptionOutputOriginalCase = true };
            doc.LoadHtml(html);
            foreach (HtmlNode node in doc.DocumentNode.Descendants().ToList())
            {
                if (node.NodeType != HtmlNodeType.Element)
                    continue;
                if (_removedElements.Contains(node.Name.ToLowerInvariant()))
                {
                    node.Remove();
                    continue;
                }
                foreach (HtmlAttribute a in node.Attributes.ToList())
                {
                    string value = (a.Value ?? "").Trim();
                    if (a.Name.StartsWith("on", StringComparison.OrdinalIgnoreCase)
                        || value.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase)
                        || value.StartsWith("vbscript:", StringComparison.OrdinalIgnoreCase))
                        a.Remove();
                }
            }
            return doc.DocumentNode.OuterHtml;
        }
    }
}
