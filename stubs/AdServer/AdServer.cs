// Stand-in for the promotional-banner server, on loopback: serves one ad with a blank image, and
// prints each tap (r=1) or close (r=2) report it gets.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class AdServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly TextWriter output;
    private readonly byte[] image = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "ad.png"));
    public readonly string url;

    public AdServer(int port, TextWriter output)
    {
        url = "http://127.0.0.1:" + port;
        this.output = output;
        listener.Prefixes.Add(url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 8765;
        AdServer server = new AdServer(port, Console.Out);
        Console.WriteLine("ad server on " + server.url + " (Ctrl+C to stop)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop() { listener.Close(); }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            string path = context.Request.RawUrl;
            byte[] body;
            string type = "application/json";
            if (path.StartsWith("/api-server/api/dtb_ad/ad/"))
            {
                body = Encoding.UTF8.GetBytes("{\"err_code\":\"0\",\"data\":{\"uuid\":\"" + Guid.NewGuid().ToString("N")
                    + "\",\"items\":[{\"link_url\":\"" + url + "/landing\",\"img_url\":\"" + url
                    + "/ad.png\",\"img_width\":\"600\",\"img_height\":\"100\"}]}}");
            }
            else if (path == "/ad.png")
            {
                body = image;
                type = "image/png";
            }
            else if (path.StartsWith("/api-server/api/dtb_ad/adst/"))
            {
                string query = path.Substring("/api-server/api/dtb_ad/adst/".Length);
                lock (output) output.WriteLine((query.EndsWith("&r=1") ? "tap report: " : query.EndsWith("&r=2") ? "close report: " : "report: ") + query);
                body = Encoding.UTF8.GetBytes("{\"err_code\":\"0\"}");
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            context.Response.ContentType = type;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
