/*
 * Caps how many HttpClients from this class exist at once at ten, using a semaphore that callers
 * take in CreateTimeoutHttpClient and give back in ReleaseClient.
 */
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace AICameraCommon.Network {
    public class MilestoneNetworkClientManager {
        private const int s_numAtOnce = 10;
        private static SemaphoreSlim m_semaphoreSlim;

        static MilestoneNetworkClientManager()
        {
            m_semaphoreSlim = new SemaphoreSlim(0, s_numAtOnce);

            m_semaphoreSlim.Release(s_numAtOnce);
        }

        public static HttpClient CreateTimeoutHttpClient(int timeout, NetworkCredential credential)
        {
            m_semaphoreSlim.Wait();

            return TimeoutHttpClient.CreateTimeoutHttpClient(timeout, credential);
        }

        public static void ReleaseClient()
        {
            // The check keeps the count from passing ten, where Release would throw
            // SemaphoreFullException.
            if (m_semaphoreSlim.CurrentCount < s_numAtOnce)
            {
                m_semaphoreSlim.Release();
            }
        }
    }
}
