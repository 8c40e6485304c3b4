/*
 * Web admin tests against a running host. A fixture starts the host service by calling its
 * non-public start method through reflection and stops it on dispose. Each test then sends real
 * HTTP requests to the admin site. Because the licensing runtime refuses the services, pages that
 * need a service redirect to a not-running page, and the tests check redirects, form markup and
 * error messages. Redirects are not followed, so their targets can be asserted.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Host;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    /// <summary>
    /// The host with its services and the web admin, started as HostService.OnStart starts them
    /// and stopped on Dispose.
    /// </summary>
    public sealed class RunningHost : IDisposable
    {
        /// <summary>
        /// The host logs through the trace log sink.
        /// </summary>
        private readonly HostService _host = new HostService(SystemDiagnosticsTraceLogSinkFactory.Instance);

        public RunningHost()
        {
            // OnStart takes the service's start arguments, and an empty array passes none.
            Run("OnStart", new object[] { new string[0] });
        }

        private void Run(string method, object[] args)
        {
            // OnStart and OnStop are looked up as non-public instance methods and invoked on the
            // wrapped host.
            typeof(HostService).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_host, args);
        }

        public void Dispose()
        {
            Run("OnStop", new object[0]);
        }
    }

    /// <summary>
    /// This class is in the same collection as the host tests, so the two never run at once. The
    /// fixture host starts once for all tests in this class.
    /// </summary>
    [Collection("Host")]
    public class WebTests : IClassFixture<RunningHost>
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so cookies are kept only across the requests
        /// of one test.
        /// </summary>
        private readonly CookieContainer _cookies = new CookieContainer();

        private HttpWebResponse Send(string path, string method = "GET", string contentType = null, byte[] body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://localhost:8732" + path);
            request.Method = method;
            // Redirects are returned to the caller so that tests can read the Location header.
            request.AllowAutoRedirect = false;
            request.CookieContainer = _cookies;
            if (body != null)
            {
                // The content type is set only when there is a body to send.
                request.ContentType = contentType;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return (HttpWebResponse)e.Response;
            }
        }

        private string Page(string path)
        {
            using (var response = Send(path))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return reader.ReadToEnd();
            }
        }

        private string RedirectOf(HttpWebResponse response)
        {
            using (response)
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                // Strips the scheme and host so the redirect compares as a plain path.
                return response.Headers["Location"].Replace("http://localhost:8732", "");
            }
        }

        private HttpWebResponse Post(string path, string form)
        {
            return Send(path, "POST", "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form));
        }

        [Fact]
        public void HomePageRenders()
        {
            Assert.Contains("License distribution", Page("/"));
        }

        [Fact]
        public void UnknownPagesEndOnTheNotFoundPage()
        {
            // An unknown controller is redirected to the static not-found page, which must then
            // load itself.
            Assert.Equal("/content/404.htm", RedirectOf(Send("/NoSuchController/Index")));
            Assert.Contains("not here", Page("/content/404.htm"));
        }

        /// <summary>
        /// Every page that calls a service: the runtime refuses each service host, so none answers.
        /// A product name with a space reaches its controller rather than ASP.NET's path validation.
        /// </summary>
        [Theory]
        [InlineData("/Product/Select")]
        [InlineData("/Product/For/Demo%20Product/1.0")]
        [InlineData("/Pool/For/Pro/1.0")]
        [InlineData("/Usage/Select")]
        [InlineData("/Usage/PoolUsageTable/Pro/1.0")]
        [InlineData("/NamedUser")]
        [InlineData("/NamedUser/Assign/Pro/1.0?username=ann&days=1")]
        [InlineData("/NamedUser/Unassign/Pro/1.0?username=ann")]
        [InlineData("/Activation/History")]
        public void PagesThatCallTheServicesSayTheServiceIsNotRunning(string path)
        {
            // Each path must end in a redirect to the not-running page rather than an error page.
            Assert.Equal("/content/servicenotrunning.htm", RedirectOf(Send(path)));
        }

        [Theory]
        [InlineData("/Activation/Add", "ActivationKey=ABCDE-FGHIJ-KLMNO-PQRST&PostToken=5e3b8a4e-0f43-4c21-9c59-5a0b8d6f2e11&OnlineActivation=true")]
        [InlineData("/Activation/Manual", "ActivationKey=ABCDE-FGHIJ-KLMNO-PQRST")]
        public void ActivationFormsSayTheServiceIsNotRunningWhenPosted(string path, string form)
        {
            // The GET must render a form that posts back to the same path before the POST is
            // tried.
            Assert.Contains("<form action=\"" + path + "\" method=\"post\">", Page(path));
            Assert.Equal("/content/servicenotrunning.htm", RedirectOf(Post(path, form)));
        }

        [Fact]
        public void RequestDownloadWithoutARequestMadeGoesBackToManualActivation()
        {
            // Asking to download a request file when no request was made redirects back to the
            // manual activation page.
            Assert.Equal("/Activation/Manual", RedirectOf(Post("/Activation/DownloadRequestFile", "ManualActivationRequest=abc")));
        }

        [Fact]
        public void UploadedLicenseThatCannotBeInstalledIsReportedAsAnInvalidFile()
        {
            // A hand-built multipart body with boundary b and one file field whose content is not
            // a license.
            var body = Encoding.UTF8.GetBytes("--b\r\nContent-Disposition: form-data; name=\"LicenseFile\"; filename=\"license.slm\"\r\nContent-Type: application/octet-stream\r\n\r\nnot a license\r\n--b--\r\n");

            Assert.Equal("/Activation/Manual", RedirectOf(Send("/Activation/Upload", "POST", "multipart/form-data; boundary=b", body)));
            // The error shows on the page that the upload redirected to, requested with the same
            // cookies.
            Assert.Contains("The file is not a valid license file.", Page("/Activation/Manual"));
        }
    }
}
