// Stand-in for the back-office hosts that EDI calls (the data service's bill upload and the member
// service's purchase notice): an HttpListener on 127.0.0.1 that the test starts, keeps every request
// it gets and answers each with the JSON the test gives.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace EDI.Tests
{
    public sealed class FakeServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public List<(string Path, NameValueCollection Query, byte[] Body)> Requests { get; } = new List<(string, NameValueCollection, byte[])>();

        public string Url { get; }

        public FakeServer(string answer)
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    var body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    Requests.Add((ctx.Request.Url.AbsolutePath, ctx.Request.QueryString, body.ToArray()));
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
