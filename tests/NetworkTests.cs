using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AICameraCommon.Network;
using Xunit;

namespace Tests
{
    public class NetworkTests : IDisposable
    {
        private readonly int m_port = Support.FreePort();
        private readonly CameraStandIn.Camera m_camera;
        private readonly CameraCgiService m_service = new CameraCgiService();

        public NetworkTests()
        {
            m_camera = new CameraStandIn.Camera(m_port, "admin", "4321", "Image=SimpleFocus");
            m_camera.Start();
        }

        public void Dispose() => m_camera.Stop();

        private static AccountInfo Login(string password) => new AccountInfo { Id = "admin", Password = password };

        private CgiRequest Request(params AccountInfo[] logins) => new CgiRequest
        {
            Guid = Guid.NewGuid(),
            Ip = "127.0.0.1",
            Url = $"http://127.0.0.1:{m_port}/stw-cgi/system.cgi?msubmenu=specialbehavior&action=view&Channel=0",
            AccountInfoList = logins.ToList()
        };

        [Fact]
        public void GetCgiString_tries_each_login_until_one_is_accepted()
        {
            var request = Request(Login("wrong"), Login("4321"));
            var response = m_service.GetCgiString(request, CancellationToken.None);

            Assert.True(response.Success);
            Assert.Equal("{\"Image\":[\"SimpleFocus\"]}", response.Contents);
            Assert.Same(request.AccountInfoList[1], response.AccountInfo);
            Assert.Equal(request.Guid, response.Guid);
        }

        [Fact]
        public void GetCgiString_fails_as_unauthorized_or_unreachable()
        {
            var refused = m_service.GetCgiString(Request(Login("wrong"), Login("bad")), CancellationToken.None);
            Assert.False(refused.Success);
            Assert.Equal(CgiErrorType.Unauthorized, refused.ErrorStatus);

            var request = Request(Login("4321"));
            request.Url = $"http://127.0.0.1:{Support.FreePort()}/stw-cgi/system.cgi";
            var unreachable = m_service.GetCgiString(request, CancellationToken.None);
            Assert.False(unreachable.Success);
            Assert.Equal(string.Empty, unreachable.Contents);

            Assert.Null(m_service.GetCgiString(Request(), CancellationToken.None));
        }

        [Fact]
        public void GetCgiStringBulk_hands_one_response_per_request_to_the_callback()
        {
            var requests = new List<CgiRequest> { Request(Login("4321")), Request(Login("wrong")), Request(Login("4321")) };
            var responses = new ConcurrentBag<CgiResponse>();
            using (var done = new CountdownEvent(requests.Count))
            {
                m_service.GetCgiStringBulk(requests, (response, ct) => { responses.Add(response); done.Signal(); }, CancellationToken.None);
                Assert.True(done.Wait(10000));
            }

            Assert.Equal(requests.Select(r => r.Guid).OrderBy(g => g), responses.Select(r => r.Guid).OrderBy(g => g));
            Assert.Equal(2, responses.Count(r => r.Success));
        }

        [Fact]
        public void GetCgiStringListBulk_returns_one_response_per_login_and_null_when_cancelled_or_empty()
        {
            var requests = new List<CgiRequest> { Request(Login("4321"), Login("wrong")), Request(Login("4321")) };
            var responses = m_service.GetCgiStringListBulk(requests, CancellationToken.None);

            // Each message is sent with its own login.
            Assert.Equal(new[] { requests[0].Guid, requests[0].Guid, requests[1].Guid }, responses.Select(r => r.Guid));
            Assert.Equal(new[] { true, false, true }, responses.Select(r => r.Success));
            Assert.Equal(CgiErrorType.Unauthorized, responses[1].ErrorStatus);
            Assert.Empty(m_service.GetCgiStringListBulk(new List<CgiRequest> { Request() }, CancellationToken.None));

            Assert.Null(m_service.GetCgiStringListBulk(requests, new CancellationToken(true)));
            Assert.Null(m_service.GetCgiStringListBulk(new List<CgiRequest>(), CancellationToken.None));
        }

        /// <summary>Answers 401 as if redirected to https, then 200 once the Url says https.</summary>
        private class RedirectedHandler : HttpMessageHandler
        {
            public List<string> Urls = new List<string>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Urls.Add(request.RequestUri.ToString());
                var https = new UriBuilder(request.RequestUri) { Scheme = "https", Port = 443 }.Uri;
                var status = request.RequestUri.Scheme == "https" ? HttpStatusCode.OK : HttpStatusCode.Unauthorized;
                return Task.FromResult(new HttpResponseMessage(status) { RequestMessage = new HttpRequestMessage(HttpMethod.Get, https), Content = new StringContent("ok") });
            }
        }

        [Fact]
        public void CgiProcessor_retries_a_401_over_https_once_and_rewrites_the_url()
        {
            var handler = new RedirectedHandler();
            var message = new CgiRequestMessage { CgiRequest = new CgiRequest { Url = "http://camera.test/stw-cgi/system.cgi" }, AccountInfo = Login("4321") };

            var response = new CgiProcessor().Process(new HttpClient(handler), message);

            Assert.True(response.CgiResponse.Success);
            Assert.Equal("https://camera.test/stw-cgi/system.cgi", message.CgiRequest.Url);
            Assert.Equal(2, handler.Urls.Count);

            // A scheme in capitals is rewritten too, not retried again and again.
            message.CgiRequest.Url = "HTTP://camera.test/stw-cgi/system.cgi";
            Assert.True(new CgiProcessor().Process(new HttpClient(handler), message).CgiResponse.Success);
            Assert.Equal("https://camera.test/stw-cgi/system.cgi", message.CgiRequest.Url);
        }
    }
}
