// Stand-in route group for the files server (the version file and the message file the main window
// reads): answers GET <prefix><path> with the file of that path under the folder it is given.
using System;
using System.IO;
using System.Net;

namespace LocalServer
{
    public class FileResources : IRouteGroup
    {
        private readonly string _prefix;

        /// <summary>The folder the files are served from; nothing is served while it is null.</summary>
        public string Folder { get; set; }

        public FileResources(string prefix) { _prefix = prefix; }

        public bool Handle(HttpListenerContext ctx, string path, string body)
        {
            if (!path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase)) return false;
            string rel = Uri.UnescapeDataString(path.Substring(_prefix.Length));
            string file = Folder == null || rel.Contains("..") ? null : Path.Combine(Folder, rel);
            if (ctx.Request.HttpMethod != "GET" || file == null || !File.Exists(file))
                Server.Reply(ctx, 404, "not found", "text/plain");
            else
                Server.Reply(ctx, 200, File.ReadAllText(file), "text/plain");
            return true;
        }
    }
}
