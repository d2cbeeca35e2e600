// Stand-in route group for the currency rates service (fixer), which can't be had here: answers
// GET <prefix>latest?base=X&symbols=Y,Z from a rates file, in fixer's form. The file is fixer's own
// answer form: {"base":"EUR","date":"2026-12-13","rates":{"USD":1.08,"CAD":1.47,...}}; a rate from
// another base is worked out through the file's base. With no date the file's day is today.
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    public class FixerResources : IRouteGroup
    {
        private readonly string _prefix;

        /// <summary>The rates file; every answer is an error while it is null.</summary>
        public string RatesFile { get; set; }

        public FixerResources(string prefix) { _prefix = prefix; }

        public bool Handle(HttpListenerContext ctx, string path, string body)
        {
            if (!path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase)) return false;
            string from = ctx.Request.QueryString["base"];
            string[] symbols = (ctx.Request.QueryString["symbols"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            JObject file = RatesFile != null && File.Exists(RatesFile) ? JObject.Parse(File.ReadAllText(RatesFile)) : null;
            var rates = (JObject)file?["rates"];
            string fileBase = (string)file?["base"];
            if (rates != null && fileBase != null) rates[fileBase] = 1m;
            if (rates == null || from == null || rates[from] == null || symbols.Any(s => rates[s] == null))
            {
                Server.Reply(ctx, 200, new JObject { ["success"] = false, ["error"] = new JObject { ["code"] = 202, ["type"] = "invalid_currency_codes" } }.ToString());
                return true;
            }
            var answer = new JObject();
            foreach (string s in symbols)
                answer[s] = Math.Round((decimal)rates[s] / (decimal)rates[from], 6);
            Server.Reply(ctx, 200, new JObject
            {
                ["success"] = true, ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["base"] = from,
                ["date"] = (string)file["date"] ?? DateTime.Now.ToString("yyyy-MM-dd"), ["rates"] = answer
            }.ToString());
            return true;
        }
    }
}
