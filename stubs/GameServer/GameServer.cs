// Stand-in for the game's web server: HttpListener on 127.0.0.1, form fields i1..i7 in, JSON rows of strings out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public partial class GameServer
{
    public State Data = new State();
    readonly string stateFile;
    readonly object gate = new object();
    HttpListener listener;
    Thread loop;
    static readonly JsonSerializerOptions jsonOpt = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

    public GameServer(string stateFile = null)
    {
        this.stateFile = stateFile;
        if (stateFile != null && File.Exists(stateFile)) Data = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), jsonOpt) ?? new State();
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        loop = new Thread(Serve) { IsBackground = true };
        loop.Start();
    }

    public void Stop()
    {
        try { listener?.Stop(); listener?.Close(); } catch (ObjectDisposedException) { }
        loop?.Join(2000);
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try { Handle(ctx); } catch (ObjectDisposedException) { } catch (Exception ex) { Console.Error.WriteLine(ex); try { ctx.Response.Abort(); } catch (Exception) { } }
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.Trim('/');
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> f = ParseForm(ctx.Request.ContentType ?? "", body);
        string text; int code = 200; string type = "application/json; charset=utf-8";
        if (path.StartsWith("notice/"))
        {
            int n = int.TryParse(path.Substring(7), out int k) ? k : -1;
            text = n >= 0 && n < Notices.Length ? Notices[n] : "not found"; type = "text/plain; charset=utf-8";
        }
        else
        {
            List<string[]> rows;
            lock (gate) rows = Route(path, f, ctx.Request.Url.GetLeftPart(UriPartial.Authority));
            if (rows == null) { code = 404; rows = new List<string[]>(); }
            text = JsonSerializer.Serialize(rows);
        }
        byte[] b = Encoding.UTF8.GetBytes(text);
        ctx.Response.StatusCode = code;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = b.Length;
        ctx.Response.OutputStream.Write(b, 0, b.Length);
        ctx.Response.Close();
    }

    static Dictionary<string, string> ParseForm(string contentType, string body)
    {
        Dictionary<string, string> f = new Dictionary<string, string>();
        int bi = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
        if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && bi >= 0)
        {
            string boundary = "--" + contentType.Substring(bi + 9).Split(';')[0].Trim().Trim('"');
            foreach (string part in body.Split(boundary))
            {
                int h = part.IndexOf("\r\n\r\n");
                int ni = part.IndexOf("name=\"");
                if (h < 0 || ni < 0 || ni > h) continue;
                string name = part.Substring(ni + 6, part.IndexOf('"', ni + 6) - ni - 6);
                string val = part.Substring(h + 4);
                if (val.EndsWith("\r\n")) val = val.Substring(0, val.Length - 2);
                f[name] = val;
            }
            return f;
        }
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            f[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
        }
        return f;
    }

    // mg_b's encoding: Base64 of the UTF-8 of the invariant-culture text.
    public static string E(object x) => Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToString(x, CultureInfo.InvariantCulture)));

    public static string D(string v)
    {
        if (string.IsNullOrEmpty(v)) return "";
        try { return Encoding.UTF8.GetString(Convert.FromBase64String(v.Replace(' ', '+'))); } catch (FormatException) { return ""; }
    }

    void Save()
    {
        if (stateFile != null) File.WriteAllText(stateFile, JsonSerializer.Serialize(Data, jsonOpt));
    }
}
