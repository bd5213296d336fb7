using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace BackOffice
{
    /// <summary>
    /// HttpListener on 127.0.0.1:port; each request is answered by the handler of its path (one at a
    /// time, so the handlers share the data file safely). A handler returns an object, sent as JSON.
    /// </summary>
    public class Server
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<Request, object>> _routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase);
        private readonly object _lock = new object();

        public string BaseUrl { get; }

        public Server(int port, Store store)
        {
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
            new SsoService(store, BaseUrl).Register(_routes);
            new PosService(store, BaseUrl).Register(_routes);
            new MemberService(store).Register(_routes);
            new PayService(store).Register(_routes);
            new DataService(store).Register(_routes);
            new FrxsService(store).Register(_routes);
            new DoorService(store, BaseUrl).Register(_routes);
        }

        /// <summary>
        /// Takes the port (throws when it is in use)
        /// </summary>
        public void Start()
        {
            _listener.Start();
        }

        /// <summary>
        /// Answers requests until the process ends
        /// </summary>
        public void Run()
        {
            while (true)
            {
                HttpListenerContext context = _listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            int status = 200;
            object reply;
            try
            {
                var request = new Request(context.Request, path);
                if (_routes.TryGetValue(path, out Func<Request, object> handler))
                {
                    lock (_lock)
                    {
                        reply = handler(request);
                    }
                    if (reply is Status s)
                    {
                        status = s.Code;
                        reply = s.Body;
                    }
                }
                else
                {
                    status = 404;
                    reply = Reply.Fail("未知的服务路径 " + path);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                reply = Reply.Fail(ex.Message);
                Console.WriteLine(ex);
            }
            string json = reply as string ?? JsonConvert.SerializeObject(reply);
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {context.Request.HttpMethod} {path} {status} {(json.Length > 200 ? json.Substring(0, 200) + "..." : json)}");
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("     reply not sent: " + ex.Message);
            }
        }
    }
}
