/*
 * Tests for WebUtility run against a small HTTP server started per test instance on a free
 * loopback port. The server echoes each request's method, Referer, Cookie, X-Test header and body
 * as five consecutive <p> elements. Each test calls WebUtility, then reads the echo back with
 * GetValues or GetValue in that fixed order. Dispose closes the listener and stops serving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using WebUtility = Adviser.NetStd.Library.Utilities.WebUtility;
using Xunit;

namespace Adviser.NetStd.Library.Tests
{
    public class WebTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string url;

        public WebTests()
        {
            // Binding to port 0 makes the OS pick a free port. The probe is stopped so the
            // HttpListener can claim that port under the same URL.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            // Serve runs in the background for the whole test, so requests made by the test are
            // answered while it waits.
            _ = Task.Run(Serve);
        }

        // Echoes what the request carried: method, referer, cookies, header X-Test and body.
        async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var request = context.Request;
                var body = new StreamReader(request.InputStream).ReadToEnd();
                // The field order is fixed, so tests can index it: 0 method, 1 referer, 2 cookie,
                // 3 X-Test, 4 body. A missing header yields an empty element.
                var bytes = Encoding.UTF8.GetBytes(
                    $"<p>{request.HttpMethod}</p><p>{request.Headers["Referer"]}</p><p>{request.Headers["Cookie"]}</p><p>{request.Headers["X-Test"]}</p><p>{body}</p>");
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();

        [Fact]
        public void GetsThePageWithRefererCookiesAndEncoding()
        {
            var cookies = new CookieContainer();
            cookies.Add(new Uri(url), new Cookie("session", "abc"));

            var content = WebUtility.GetPageContent(url, "http://127.0.0.1/from", cookies, Encoding.UTF8);

            Assert.Equal(new List<string> { "GET", "http://127.0.0.1/from", "session=abc", "", "" }, WebUtility.GetValues(content, "<p>", "</p>"));
            // An empty URL yields an empty string.
            Assert.Equal(string.Empty, WebUtility.GetPageContent(string.Empty));
        }

        [Fact]
        public void DownloadsAndKeepsAnExistingFileWithoutOverwrite()
        {
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "page.html");
            File.WriteAllText(path, "old");

            // With overwrite false the call still reports true, but the existing file keeps "old".
            Assert.True(WebUtility.Download(url, path, false));
            Assert.Equal("old", File.ReadAllText(path));
            Assert.True(WebUtility.Download(url, path));
            Assert.StartsWith("<p>GET</p>", File.ReadAllText(path));
        }

        [Fact]
        public void PostsFormDataSynchronously()
        {
            var content = WebUtility.Post(url, "a=1&b=2", "http://127.0.0.1/form", new CookieContainer());

            // Without a start index the first element, the method, is returned.
            Assert.Equal("POST", WebUtility.GetValue(content, "<p>", "</p>"));
            Assert.Equal("a=1&b=2", WebUtility.GetValues(content, "<p>", "</p>")[4]);
            // Nothing listens on port 1, so the synchronous Post fails with WebException.
            Assert.Throws<WebException>(() => WebUtility.Post("http://127.0.0.1:1/", "a=1", null, null));
        }

        [Fact]
        public async Task PostsFormDataWithHeadersAndCookies()
        {
            var cookies = new CookieContainer();
            cookies.Add(new Uri(url), new Cookie("session", "xyz"));

            var content = await WebUtility.Post(cookies, url, new Dictionary<string, string> { ["name"] = "a b" },
                new Dictionary<string, string> { ["X-Test"] = "yes" });

            // No referer is sent here, and the form value "a b" arrives encoded as "a+b".
            Assert.Equal(new List<string> { "POST", "", "session=xyz", "yes", "name=a+b" }, WebUtility.GetValues(content, "<p>", "</p>"));
            await Assert.ThrowsAsync<HttpRequestException>(() => WebUtility.Post(null, "http://127.0.0.1:1/", new Dictionary<string, string>(), new Dictionary<string, string>()));
        }

        [Fact]
        public void ReadsValuesBetweenTags()
        {
            // Starting at index 3 skips the first "<i>" at 0, so the search lands on the second
            // tag and returns "b".
            Assert.Equal("b", WebUtility.GetValue("<i>a</i><i>b</i>", "<i>", "</i>", 3));
            // Without a closing tag, the rest after the start tag is returned.
            Assert.Equal("tail", WebUtility.GetValue("<i>tail", "<i>", "</i>"));
            Assert.Equal(string.Empty, WebUtility.GetValue("none", "<i>", "</i>"));
        }
    }
}
