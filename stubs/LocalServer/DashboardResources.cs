// Stand-in route group for the dashboard API (the program's event reports, ApiCallService): keeps
// each report it is sent under its route. POST <prefix><route> stores the JSON body;
// GET <prefix><route> answers the reports received on that route, oldest first.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    public class DashboardResources : IRouteGroup
    {
        private readonly string _prefix;
        private readonly Dictionary<string, List<JToken>> _reports = new Dictionary<string, List<JToken>>(StringComparer.OrdinalIgnoreCase);

        public DashboardResources(string prefix) { _prefix = prefix; }

        public bool Handle(HttpListenerContext ctx, string path, string body)
        {
            if (!path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase)) return false;
            string route = path.Substring(_prefix.Length).Trim('/');
            lock (_reports)
            {
                if (!_reports.TryGetValue(route, out var list))
                    _reports[route] = list = new List<JToken>();
                if (ctx.Request.HttpMethod == "POST")
                {
                    list.Add(JsonConvert.DeserializeObject<JToken>(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));
                    Server.Reply(ctx, 200, "{}");
                }
                else if (ctx.Request.HttpMethod == "GET")
                    Server.Reply(ctx, 200, new JArray(list).ToString(Formatting.None));
                else
                    Server.Reply(ctx, 405, "{\"error\":\"method not allowed\"}");
            }
            return true;
        }
    }
}
