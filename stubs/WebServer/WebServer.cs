// Stand-in for Mono's XSP web server: Debian's mono-xsp4 does not load on this Mono (the TLS types
// it was built against are gone from Mono.Security). It serves one ASP.NET application on
// loopback: HttpListener takes the requests and hands each one to ASP.NET in the application's
// own domain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebServer
{
    public sealed class AspNetServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly RequestHost _host;

        /// <summary>
        /// The application's bin folder must hold this assembly, since ASP.NET loads RequestHost there.
        /// </summary>
        public AspNetServer(int port, string virtualDir, string physicalDir)
        {
            // Only loopback prefixes are registered below, so unlike XSP this server cannot be
            // reached from other machines.
            _host = (RequestHost)ApplicationHost.CreateApplicationHost(typeof(RequestHost), virtualDir, physicalDir);
            _listener.Prefixes.Add("http://localhost:" + port + virtualDir.TrimEnd('/') + "/");
            _listener.Prefixes.Add("http://127.0.0.1:" + port + virtualDir.TrimEnd('/') + "/");
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
            }
            catch (Exception)
            {
                return;
            }
            _listener.BeginGetContext(OnContext, null);
            using (context.Response)
            {
                var request = context.Request;
                var body = new MemoryStream();
                request.InputStream.CopyTo(body);
                var response = _host.Process(request.HttpMethod, Uri.UnescapeDataString(request.Url.AbsolutePath), request.Url.Query.TrimStart('?'),
                    request.Headers.AllKeys, request.Headers.AllKeys.Select(k => request.Headers[k]).ToArray(), body.ToArray(), request.RemoteEndPoint.Address.ToString());
                context.Response.StatusCode = response.Status;
                for (var i = 0; i < response.HeaderNames.Length; i++)
                {
                    if (!string.Equals(response.HeaderNames[i], "Content-Length", StringComparison.OrdinalIgnoreCase))
                    {
                        context.Response.AddHeader(response.HeaderNames[i], response.HeaderValues[i]);
                    }
                }
                context.Response.ContentLength64 = response.Body.Length;
                context.Response.OutputStream.Write(response.Body, 0, response.Body.Length);
            }
        }

        public void Dispose()
        {
            _listener.Close();
            _host.Unload();
        }
    }

    [Serializable]
    public class Response
    {
        public int Status;
        public string[] HeaderNames;
        public string[] HeaderValues;
        public byte[] Body;
    }

    public class RequestHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public Response Process(string verb, string path, string query, string[] headerNames, string[] headerValues, byte[] body, string remoteAddress)
        {
            var page = path.Substring(Math.Min(path.Length, HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length)).TrimStart('/');
            var request = new WorkerRequest(path, page, query, verb, headerNames, headerValues, body, remoteAddress);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            return new Response { Status = request.Status, HeaderNames = request.Headers.Select(h => h.Key).ToArray(), HeaderValues = request.Headers.Select(h => h.Value).ToArray(), Body = request.Body.ToArray() };
        }

        public void Unload()
        {
            HttpRuntime.UnloadAppDomain();
        }
    }

    internal class WorkerRequest : SimpleWorkerRequest
    {
        private readonly string _path;
        private readonly string _page;
        private readonly string _verb;
        private readonly Dictionary<string, string> _requestHeaders;
        private readonly byte[] _requestBody;
        private readonly string _remoteAddress;

        public WorkerRequest(string path, string page, string query, string verb, string[] headerNames, string[] headerValues, byte[] body, string remoteAddress)
            : base(page, query, TextWriter.Null)
        {
            _path = path;
            _page = page;
            _verb = verb;
            _requestHeaders = headerNames.Zip(headerValues, (n, v) => new KeyValuePair<string, string>(n, v)).ToDictionary(h => h.Key, h => h.Value, StringComparer.OrdinalIgnoreCase);
            _requestBody = body;
            _remoteAddress = remoteAddress;
            Status = 200;
        }

        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public readonly MemoryStream Body = new MemoryStream();
        public int Status;

        public override string GetUriPath() { return _path; }

        public override string GetFilePath() { return _path; }

        /// <summary>
        /// Path info is always empty here, so any trailing segment after a page stays part of the
        /// file path. XSP splits path info off the file path.
        /// </summary>
        public override string GetPathInfo() { return string.Empty; }

        public override string GetFilePathTranslated() { return Path.Combine(GetAppPathTranslated(), _page.Replace('/', Path.DirectorySeparatorChar)); }

        public override string GetHttpVerbName() { return _verb; }

        public override string GetRemoteAddress() { return _remoteAddress; }

        public override string GetKnownRequestHeader(int index) { return GetUnknownRequestHeader(GetKnownRequestHeaderName(index)); }

        public override string GetUnknownRequestHeader(string name)
        {
            string value;
            return _requestHeaders.TryGetValue(name, out value) ? value : null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            return _requestHeaders.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return _requestBody; }

        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override int GetTotalEntityBodyLength() { return _requestBody.Length; }

        public override int GetPreloadedEntityBodyLength() { return _requestBody.Length; }

        public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }

        public override void SendKnownResponseHeader(int index, string value) { Headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value)); }

        public override void SendUnknownResponseHeader(string name, string value) { Headers.Add(new KeyValuePair<string, string>(name, value)); }

        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var data = new byte[length < 0 ? file.Length - offset : length];
                file.Read(data, 0, data.Length);
                Body.Write(data, 0, data.Length);
            }
        }

        public override void EndOfRequest() { Done.Set(); }
    }
}
