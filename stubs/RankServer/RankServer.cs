// Stand-in for the game's rank server, on this machine's loopback address. It takes the posted
// form (uid, score), keeps each uid's best score and answers, as plain text, the rank of that
// uid's best among all kept (1 for the best); a post without a uid or a number score gets "error".
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public class RankServer
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, int> best = new Dictionary<string, int>();

    public string url { get; private set; }

    public RankServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Serve();
    }

    async void Serve()
    {
        while (listener.IsListening)
        {
            try
            {
                HttpListenerContext context = await listener.GetContextAsync();
                var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                byte[] reply = Encoding.UTF8.GetBytes(Rank(form["uid"], form["score"]));
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
            catch (System.Exception)
            {
            }
        }
    }

    string Rank(string uid, string score)
    {
        if (string.IsNullOrEmpty(uid) || !int.TryParse(score, out int value))
            return "error";
        lock (best)
        {
            if (!best.TryGetValue(uid, out int kept) || value > kept)
                best[uid] = kept = value;
            return (1 + best.Values.Count(v => v > kept)).ToString();
        }
    }

    public void Stop()
    {
        listener.Stop();
    }
}
