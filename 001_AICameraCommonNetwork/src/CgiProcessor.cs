/*
 * Performs one CGI GET over a given HttpClient and turns every outcome, whether success, HTTP
 * error or exception, into a CgiResponseMessage rather than throwing. A 401 that arrives after the
 * request ended up on https while its Url still says http causes the Url to be rewritten to https
 * and the call repeated once. The exception overloads map a cancelled task to Timeout and anything
 * else to UnknownError.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace AICameraCommon.Network {
    public class CgiProcessor : IMessageProcessor {
        public CgiResponseMessage Process(HttpClient httpClient, CgiRequestMessage cgiRequestMessage)
        {
            try
            {
                // Cleared on every call because the same client serves a whole batch in
                // SendMessageList; without this, a JSON Accept header from one message would stay
                // on the next.
                httpClient.DefaultRequestHeaders.Accept.Clear();
                if (cgiRequestMessage.ContentsFormat == ContentsFormat.Json)
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                }

                // Result blocks the calling thread, and a fault, including the client timeout,
                // arrives wrapped in an AggregateException.
                var response = httpClient.GetAsync(cgiRequestMessage.CgiRequest.Url).Result;
                if (response.IsSuccessStatusCode == false)
                {
                    return ProcessFailedResponse(httpClient, response, cgiRequestMessage);
                }

                var ret = response.Content.ReadAsStringAsync().Result;

                var cgiRes = new CgiResponse
                {
                    Guid = cgiRequestMessage.CgiRequest.Guid,
                    Ip = cgiRequestMessage.CgiRequest.Ip,
                    Success = true,
                    ErrorStatus = CgiErrorType.None,
                    Contents = ret,
                    AccountInfo = cgiRequestMessage.AccountInfo,
                    CgiRequest = cgiRequestMessage.CgiRequest,
                };

                return new CgiResponseMessage { CgiResponse = cgiRes };
            }
            catch (AggregateException aggEx)
            {
                return Process(aggEx, cgiRequestMessage);
            }
            catch (Exception exception)
            {
                return Process(exception, cgiRequestMessage);
            }
        }

        /// <summary>
        /// Only a 401 can lead to a retry; other status codes give UnknownError. A retry that fails
        /// is discarded so the caller sees Unauthorized rather than the retry's own error. The
        /// retry cannot loop: the rewritten Url is https, so CheckAvailableReRequest refuses a
        /// second time.
        /// </summary>
        private CgiResponseMessage ProcessFailedResponse(HttpClient httpClient, HttpResponseMessage response, CgiRequestMessage cgiRequestMessage)
        {
            CgiResponseMessage cgiResponseMessage = null;
            var errorType = CgiErrorType.UnknownError;

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                errorType = CgiErrorType.Unauthorized;

                if (CheckAvailableReRequest(response, cgiRequestMessage))
                {
                    // This changes the shared CgiRequest, so later accounts tried in GetCgiString
                    // and the returned response also carry the https Url.
                    ChangeHttpToHttps(cgiRequestMessage);
                    cgiResponseMessage = Process(httpClient, cgiRequestMessage);
                    if (cgiResponseMessage != null && !cgiResponseMessage.CgiResponse.Success)
                    {
                        cgiResponseMessage = null;
                    }
                }
            }

            if (cgiResponseMessage == null)
            {
                // Failure responses leave AccountInfo unset and Contents empty.
                var cgiRes = new CgiResponse
                {
                    Guid = cgiRequestMessage.CgiRequest.Guid,
                    Ip = cgiRequestMessage.CgiRequest.Ip,
                    Success = false,
                    ErrorStatus = errorType,
                    Contents = string.Empty,
                    CgiRequest = cgiRequestMessage.CgiRequest,
                };

                return new CgiResponseMessage { CgiResponse = cgiRes };
            }

            return cgiResponseMessage;
        }

        public CgiResponseMessage Process(AggregateException aggEx, CgiRequestMessage cgiRequestMessage)
        {
            var errorType = CgiErrorType.UnknownError;

            // HttpClient reports its timeout as a TaskCanceledException, which is how Timeout is
            // told apart from other faults.
            if (aggEx.InnerExceptions.OfType<TaskCanceledException>().Any())
            {
                errorType = CgiErrorType.Timeout;
            }

            var cgiRes = new CgiResponse
            {
                Guid = cgiRequestMessage.CgiRequest.Guid,
                Ip = cgiRequestMessage.CgiRequest.Ip,
                Success = false,
                ErrorStatus = errorType,
                Contents = string.Empty,
                CgiRequest = cgiRequestMessage.CgiRequest,
            };

            return new CgiResponseMessage { CgiResponse = cgiRes };
        }

        public CgiResponseMessage Process(Exception exception, CgiRequestMessage cgiRequestMessage)
        {
            var cgiRes = new CgiResponse
            {
                Guid = cgiRequestMessage.CgiRequest.Guid,
                Ip = cgiRequestMessage.CgiRequest.Ip,
                Success = false,
                ErrorStatus = CgiErrorType.UnknownError,
                Contents = string.Empty,
                CgiRequest = cgiRequestMessage.CgiRequest,
            };

            return new CgiResponseMessage { CgiResponse = cgiRes };
        }

        /// <summary>
        /// True only when the request actually sent ended on https, such as after a redirect, while
        /// the configured Url is plain http; an https Url or any other scheme returns false.
        /// </summary>
        private bool CheckAvailableReRequest(HttpResponseMessage response, CgiRequestMessage cgiRequestMessage)
        {
            if (!response.RequestMessage.RequestUri.Scheme.Equals("https", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var uri = new Uri(cgiRequestMessage.CgiRequest.Url);
            if (uri.Scheme.Equals("https", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            if (!uri.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        private void ChangeHttpToHttps(CgiRequestMessage cgiRequestMessage)
        {
            int baseUrlIndex = cgiRequestMessage.CgiRequest.Url.IndexOf("http://", StringComparison.OrdinalIgnoreCase);
            if (baseUrlIndex == -1)
            {
                return;
            }

            cgiRequestMessage.CgiRequest.Url = "https://" + cgiRequestMessage.CgiRequest.Url.Substring(baseUrlIndex + "http://".Length);
        }
    }
}
