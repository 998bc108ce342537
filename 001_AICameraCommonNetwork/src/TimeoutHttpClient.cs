/*
 * Builds an HttpClient with the given credential and a timeout in milliseconds, so 2000 gives two
 * seconds; disposing it also disposes its handler.
 */
using System;
using System.Net;
using System.Net.Http;

namespace AICameraCommon.Network {
    public class TimeoutHttpClient {
        public static HttpClient CreateTimeoutHttpClient(int timeout, NetworkCredential credential)
        {
            var httpClient = new HttpClient(
                                    new HttpClientHandler { Credentials = credential },
                                    true);

            httpClient.Timeout = TimeSpan.FromMilliseconds(timeout);

            return httpClient;
        }
    }
}
