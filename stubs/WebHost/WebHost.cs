// Stand-in web server: Debian's xsp4 4.2 does not start under Debian's Mono 6.8 (TypeLoadException on Mono.Security.Protocol.Tls.PrivateKeySelectionCallback), so this short program serves the web root on 127.0.0.1 through HttpListener and System.Web.Hosting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Microsoft.Win32.SafeHandles;

namespace WebHost
{
    public static class Program
    {
        static string root;
        static Host host;
        static readonly object hostLock = new object();

        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono WebHost.exe <port> [webroot]");
                return 2;
            }
            root = Path.GetFullPath(args.Length > 1 ? args[1] : "src").TrimEnd(Path.DirectorySeparatorChar);
            // ApplicationHost loads the Host type's assembly from <webroot>/bin, so put a copy there.
            string bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            string exe = Path.GetFullPath(typeof(Program).Assembly.Location);
            string copy = Path.Combine(bin, Path.GetFileName(exe));
            if (exe != copy) File.Copy(exe, copy, true);
            GetHost(null);

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + root + " on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                new Thread(() => Handle(ctx)) { IsBackground = true }.Start();
            }
        }

        // Returns the current host, creating a new one if there is none or if `stale` is current (its domain was unloaded).
        static Host GetHost(Host stale)
        {
            lock (hostLock)
            {
                if (host == null || host == stale)
                    host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
                return host;
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse resp = ctx.Response;
            try
            {
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    if (req.HasEntityBody) req.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                var headers = new List<string[]>();
                foreach (string name in req.Headers.AllKeys)
                    headers.Add(new[] { name, req.Headers[name] });
                string[] requestLine = {
                    req.HttpMethod, req.RawUrl, req.ProtocolVersion.ToString(),
                    req.LocalEndPoint.Address.ToString(), req.LocalEndPoint.Port.ToString(),
                    req.RemoteEndPoint.Address.ToString(), req.RemoteEndPoint.Port.ToString() };
                Response r;
                Host h = GetHost(null);
                try { r = h.Process(requestLine, headers.ToArray(), body); }
                catch (AppDomainUnloadedException) { r = GetHost(h).Process(requestLine, headers.ToArray(), body); }
                catch (System.Runtime.Remoting.RemotingException) { r = GetHost(h).Process(requestLine, headers.ToArray(), body); }

                resp.StatusCode = r.Status;
                resp.StatusDescription = r.Description ?? "";
                foreach (string[] hv in r.Headers)
                {
                    string n = hv[0].ToLowerInvariant();
                    // Framing and server headers from ASP.NET are dropped because HttpListener
                    // writes its own, with Content-Length set from the buffered body.
                    if (n == "content-length" || n == "transfer-encoding" || n == "connection" || n == "keep-alive" || n == "server" || n == "date") continue;
                    if (n == "content-type") resp.ContentType = hv[1];
                    else resp.Headers.Add(hv[0], hv[1]);
                }
                resp.ContentLength64 = r.Body.Length;
                // A HEAD reply keeps the Content-Length of the full body but sends no bytes.
                if (req.HttpMethod != "HEAD") resp.OutputStream.Write(r.Body, 0, r.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { resp.StatusCode = 500; } catch { }
            }
            finally
            {
                try { resp.Close(); } catch { }
            }
        }
    }

    [Serializable]
    public class Response
    {
        public int Status = 200;
        public string Description = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    // Lives in the ASP.NET application domain.
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public Response Process(string[] requestLine, string[][] headers, byte[] body)
        {
            var wr = new WorkerRequest(requestLine, headers, body);
            HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne();
            wr.Result.Body = wr.Output.ToArray();
            return wr.Result;
        }
    }

    public class WorkerRequest : HttpWorkerRequest
    {
        readonly string verb, rawUrl, query, path, filePath, pathInfo, protocol, localAddr, remoteAddr;
        readonly int localPort, remotePort;
        readonly string[][] headers;
        readonly byte[] body;
        readonly string appRoot = HttpRuntime.AppDomainAppPath.TrimEnd(Path.DirectorySeparatorChar);
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public readonly MemoryStream Output = new MemoryStream();
        public readonly Response Result = new Response();

        public WorkerRequest(string[] requestLine, string[][] headers, byte[] body)
        {
            verb = requestLine[0]; rawUrl = requestLine[1]; protocol = "HTTP/" + requestLine[2];
            localAddr = requestLine[3]; localPort = int.Parse(requestLine[4]); remoteAddr = requestLine[5]; remotePort = int.Parse(requestLine[6]);
            this.headers = headers; this.body = body;
            int q = rawUrl.IndexOf('?');
            query = q < 0 ? "" : rawUrl.Substring(q + 1);
            path = Uri.UnescapeDataString(q < 0 ? rawUrl : rawUrl.Substring(0, q));
            if (!path.StartsWith("/")) path = "/" + path;
            // Split /dir/page.aspx/extra into file path /dir/page.aspx and path info /extra.
            filePath = path; pathInfo = "";
            for (int i = path.IndexOf('/', 1); i > 0; i = path.IndexOf('/', i + 1))
                if (File.Exists(MapPath(path.Substring(0, i)))) { filePath = path.Substring(0, i); pathInfo = path.Substring(i); break; }
        }

        string Header(string name)
        {
            foreach (string[] h in headers)
                if (string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase)) return h[1];
            return null;
        }

        public override string GetHttpVerbName() { return verb; }
        public override string GetHttpVersion() { return protocol; }
        public override string GetRawUrl() { return rawUrl; }
        public override string GetUriPath() { return path; }
        public override string GetQueryString() { return query; }
        public override byte[] GetQueryStringRawBytes() { return System.Text.Encoding.UTF8.GetBytes(query); }
        public override string GetFilePath() { return filePath; }
        public override string GetPathInfo() { return pathInfo; }
        public override string GetFilePathTranslated() { return MapPath(filePath); }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return appRoot + Path.DirectorySeparatorChar; }
        public override string GetLocalAddress() { return localAddr; }
        public override int GetLocalPort() { return localPort; }
        public override string GetRemoteAddress() { return remoteAddr; }
        public override int GetRemotePort() { return remotePort; }
        public override string GetRemoteName() { return remoteAddr; }
        public override string GetServerName() { return localAddr; }
        public override string GetProtocol() { return "http"; }
        public override bool IsSecure() { return false; }

        public override string MapPath(string virtualPath)
        {
            string rel = (virtualPath ?? "").TrimStart('~').TrimStart('/');
            return rel.Length == 0 ? appRoot : Path.Combine(appRoot, rel.Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }
        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (string[] h in headers)
                if (GetKnownRequestHeaderIndex(h[0]) < 0) list.Add(new[] { h[0], h[1] });
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return body; }
        public override int GetPreloadedEntityBodyLength() { return body.Length; }
        public override int GetTotalEntityBodyLength() { return body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        /// <summary>
        /// Always reads nothing, since IsEntireEntityBodyIsPreloaded reports the whole body as
        /// given by GetPreloadedEntityBody.
        /// </summary>
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Result.Status = statusCode; Result.Description = statusDescription;
        }
        public override void SendKnownResponseHeader(int index, string value)
        {
            Result.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
        }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            Result.Headers.Add(new[] { name, value });
        }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) Copy(fs, offset, length);
        }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var fs = new FileStream(new SafeFileHandle(handle, false), FileAccess.Read)) Copy(fs, offset, length);
        }
        void Copy(FileStream fs, long offset, long length)
        {
            if (length < 0) length = fs.Length - offset;
            fs.Seek(offset, SeekOrigin.Begin);
            var buf = new byte[65536];
            int n;
            while (length > 0 && (n = fs.Read(buf, 0, (int)Math.Min(buf.Length, length))) > 0) { Output.Write(buf, 0, n); length -= n; }
        }
        /// <summary>
        /// Sends nothing early, unlike a streaming server. All output stays in Output until
        /// EndOfRequest releases Process, so a response goes out only once the request is finished.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
