// Stand-in for the organiser's server (its MobUbiq XmlQuery service, which can't be had here):
// answers GET and HEAD /MobUbiq/XmlQuery.aspx?user=...&query=NAME with <Root> and the rows of the
// tables that the query names (data/queries.xml, data/tables.xml), and serves the files under
// data/files/ at /services/. Listens on http://127.0.0.1:80/ unless an argument names a prefix.
using System.Net;
using System.Xml.Linq;

namespace XmlQuery;

public static class Program
{
    public static void Main(string[] args)
    {
        using var server = XmlQueryServer.Start(args.Length > 0 ? args[0] : "http://127.0.0.1:80/");
        Console.WriteLine("XmlQuery server listening on " + server.Prefix);
        Thread.Sleep(Timeout.Infinite);
    }
}

public sealed class XmlQueryServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string data = Path.Combine(AppContext.BaseDirectory, "data");
    readonly XElement tables, queries;

    XmlQueryServer(string prefix)
    {
        Prefix = prefix;
        tables = XElement.Load(Path.Combine(data, "tables.xml"));
        queries = XElement.Load(Path.Combine(data, "queries.xml"));
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(Serve);
    }

    public string Prefix { get; }

    public static XmlQueryServer Start(string prefix) => new XmlQueryServer(prefix);

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) when (!listener.IsListening) { return; }
            _ = Task.Run(() => Answer(context));
        }
    }

    void Answer(HttpListenerContext context)
    {
        var response = context.Response;
        var path = context.Request.Url!.AbsolutePath;
        byte[] body;
        if (path.Equals("/MobUbiq/XmlQuery.aspx", StringComparison.OrdinalIgnoreCase))
        {
            response.ContentType = "text/xml; charset=utf-8";
            body = System.Text.Encoding.UTF8.GetBytes(Query(context.Request.QueryString["query"] ?? "").ToString(SaveOptions.DisableFormatting));
        }
        else
        {
            var file = Path.GetFullPath(Path.Combine(data, "files", Uri.UnescapeDataString(path.Substring(path.IndexOf('/', 1) + 1))));
            if (!path.StartsWith("/services/") || !file.StartsWith(Path.Combine(data, "files")) || !File.Exists(file))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            body = File.ReadAllBytes(file);
        }
        response.ContentLength64 = body.Length;
        if (context.Request.HttpMethod != "HEAD") response.OutputStream.Write(body);
        response.Close();
    }

    // <Root> with the rows of each table that the query names, under the query's element name if it gives one;
    // a match's <MatchStats> goes into its xmlScore attribute, where the organiser's database keeps it.
    XElement Query(string name)
    {
        var root = new XElement("Root");
        var query = queries.Elements("Query").FirstOrDefault(q => (string?)q.Attribute("Name") == name);
        if (query == null) return root;
        foreach (var table in ((string)query.Attribute("Tables")!).Split(','))
        {
            foreach (var row in tables.Elements(table.Trim()))
            {
                var copy = new XElement(row) { Name = (string?)query.Attribute("As") ?? row.Name.LocalName };
                var stats = copy.Element("MatchStats");
                if (stats != null)
                {
                    copy.SetAttributeValue("xmlScore", stats.ToString(SaveOptions.DisableFormatting));
                    stats.Remove();
                }
                root.Add(copy);
            }
        }
        return root;
    }

    public void Dispose() => listener.Close();
}
