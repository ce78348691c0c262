/*
 * Serves set HTTP answers on a loopback port: tests register a status and body per path, and each
 * request is logged with its method, path, query and body before its answer is looked up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Suite.Tests.P009
{
    // Test-only stand-in of the phone's HTTP service on 127.0.0.1: answers each path
    // ("FileService/browseByPath") with what the test put in, and records the requests.
    sealed class PhoneServiceStandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, KeyValuePair<int, string>> answers = new Dictionary<string, KeyValuePair<int, string>>();
        public readonly List<string> Requests = new List<string>();
        public readonly Uri BaseUri;

        public PhoneServiceStandIn()
        {
            // Port 0 lets the system pick a free port; the probe is stopped at once so the
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUri = new Uri("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add(BaseUri.ToString());
            listener.Start();
            // Arms the first asynchronous accept; OnContext re-arms it for each later request.
            listener.BeginGetContext(OnContext, null);
        }

        public void Answer(string path, int status, string body)
        {
            // Locked because OnContext reads the table on a thread-pool thread.
            lock (answers) answers[path] = new KeyValuePair<int, string>(status, body);
        }

        void OnContext(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            // Once Dispose closes the listener, EndGetContext throws and the accept loop ends
            // here.
            try { ctx = listener.EndGetContext(ar); } catch (Exception) { return; }
            // Re-armed before this request is handled, so a further request can be accepted
            // meanwhile.
            listener.BeginGetContext(OnContext, null);
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            KeyValuePair<int, string> answer;
            lock (answers)
            {
                Requests.Add(ctx.Request.HttpMethod + " " + path + ctx.Request.Url.Query + (body.Length > 0 ? "\n" + body : ""));
                // A path with no registered answer gets 404 with an empty body.
                if (!answers.TryGetValue(path, out answer)) answer = new KeyValuePair<int, string>(404, "");
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.Value);
            ctx.Response.StatusCode = answer.Key;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
