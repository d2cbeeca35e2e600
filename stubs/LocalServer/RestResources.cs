// Stand-in route group for the GarteLix REST resources: keeps the records it is sent, per resource,
// and answers GET <prefix><Res>/{id}, GET <prefix><Res> and POST <prefix><Res> from them.
// A record's key is its first property (Id, Guid, Mot, OrderId, CardGuid...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    public class RestResources : IRouteGroup
    {
        private readonly string _prefix;
        private readonly Dictionary<string, List<JObject>> _records = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);

        public RestResources(string prefix) { _prefix = prefix; }

        public bool Handle(HttpListenerContext ctx, string path, string body)
        {
            if (!path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase)) return false;
            var parts = path.Substring(_prefix.Length).Trim('/').Split('/');
            if (parts[0].Length == 0 || parts.Length > 2) return false;
            string method = ctx.Request.HttpMethod;
            lock (_records)
            {
                if (!_records.TryGetValue(parts[0], out var list))
                    _records[parts[0]] = list = new List<JObject>();
                if (method == "POST" && parts.Length == 1)
                {
                    var rec = JsonConvert.DeserializeObject<JObject>(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                    list.Add(rec);
                    Server.Reply(ctx, 201, rec.ToString(Formatting.None));
                }
                else if (method == "GET" && parts.Length == 1)
                    Server.Reply(ctx, 200, new JArray(list).ToString(Formatting.None));
                else if (method == "GET")
                {
                    string id = Uri.UnescapeDataString(parts[1]);
                    var rec = list.LastOrDefault(r => string.Equals(KeyOf(r), id, StringComparison.OrdinalIgnoreCase));
                    if (rec == null) Server.Reply(ctx, 404, "{\"error\":\"no such record\"}");
                    else Server.Reply(ctx, 200, rec.ToString(Formatting.None));
                }
                else Server.Reply(ctx, 405, "{\"error\":\"method not allowed\"}");
            }
            return true;
        }

        private static string KeyOf(JObject rec)
        {
            var first = rec.Properties().FirstOrDefault();
            return first == null ? null : (string)first.Value;
        }
    }
}
