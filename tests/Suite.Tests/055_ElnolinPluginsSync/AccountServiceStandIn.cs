/*
 * Serves a small XML-over-HTTP account API for tests on a free loopback port. The constructor
 * starts an HttpListener and arms an asynchronous accept. Each callback re-arms the next accept,
 * then answers one request while holding a lock on the account table, which also guards the
 * recorded paths and profiles. Sessions link to accounts only through the uid: register and login
 * hand out "S" plus the uid, and /user looks for the account whose uid matches the cookie.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace Suite.Tests.P055
{
    // Test-only stand-in of the account (sign-in) REST service on 127.0.0.1: /user/register adds an
    // account and opens its session (the Set-Cookie value), /user takes the profile (forename and
    // surname) of the session's account, /user/login checks the nickname and password against the
    // accounts added, /user/logout ends the session; the paths asked are recorded.
    sealed class AccountServiceStandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Maps a nickname to { password, email, uid }, and OnContext reads these slots by index.
        /// </summary>
        readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>();
        public readonly Dictionary<string, string> Profiles = new Dictionary<string, string>();
        public readonly List<string> Requests = new List<string>();
        public readonly string BaseAddress;

        public AccountServiceStandIn()
        {
            // Binding port 0 makes the system choose a free port, which is read back and released
            // before HttpListener binds it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseAddress = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseAddress + "/");
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void AddAccount(string nickname, string password, string email, string uid)
        {
            lock (accounts) accounts[nickname] = new[] { password, email, uid };
        }

        void OnContext(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            // EndGetContext throws once Dispose has closed the listener, and returning here
            // without re-arming ends the callback chain.
            try { ctx = listener.EndGetContext(ar); } catch (Exception) { return; }
            // Armed before this request is handled, so further requests are accepted while this
            // one is answered.
            listener.BeginGetContext(OnContext, null);
            string path = ctx.Request.Url.AbsolutePath, reply;
            lock (accounts)
            {
                Requests.Add(path);
                if (path == "/user/register")
                {
                    var data = XDocument.Load(ctx.Request.InputStream).Root.Element("data");
                    // The uid is the account count plus 100 at registration. With only the preset
                    // alice, the first registered account gets "101" and the cookie "S101".
                    string uid = (accounts.Count + 100).ToString();
                    accounts[(string)data.Element("nickname")] = new[] { (string)data.Element("passwordnew"), (string)data.Element("email"), uid };
                    ctx.Response.AddHeader("Set-Cookie", "S" + uid);
                    reply = "<status>OK</status><data><uid>" + uid + "</uid></data>";
                }
                else if (path == "/user")
                {
                    var data = XDocument.Load(ctx.Request.InputStream).Root.Element("data");
                    string session = ctx.Request.Headers["Cookie"], nickname = null;
                    // Only a Cookie header exactly equal to "NCSS=S" plus an account's uid
                    // matches, for example "NCSS=S101". With no match, no profile is stored and
                    // the status is failed.
                    foreach (var account in accounts)
                        if (session == "NCSS=S" + account.Value[2]) nickname = account.Key;
                    if (nickname != null) Profiles[nickname] = (string)data.Element("forename") + " " + (string)data.Element("surname");
                    reply = nickname != null ? "<status>OK</status><data><authenticated>true</authenticated></data>" : "<status>failed</status>";
                }
                else if (path == "/user/login")
                {
                    var data = XDocument.Load(ctx.Request.InputStream).Root.Element("data");
                    string[] account;
                    // Succeeds only when the nickname exists and the password equals the stored
                    // one. The session_id is the same "S" plus uid value that /user matches.
                    reply = accounts.TryGetValue((string)data.Element("nickname"), out account) && account[0] == (string)data.Element("password")
                        ? "<status>OK</status><data><uid>" + account[2] + "</uid><email>" + account[1] + "</email><nickname>" + (string)data.Element("nickname")
                          + "</nickname><authenticated>true</authenticated><session_id>S" + account[2] + "</session_id></data>"
                        : "<status>failed</status><errors><error><status>failed</status><code>login:4</code><message>wrong user or password</message><field>password</field></error></errors>";
                }
                else reply = path == "/user/logout" ? "<status>OK</status><data><authenticated>false</authenticated></data>" : "<status>error</status>";
            }
            // Every branch's reply is wrapped in one <response> root, and the length is set from
            // the UTF-8 bytes before they are written.
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><response>" + reply + "</response>");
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
