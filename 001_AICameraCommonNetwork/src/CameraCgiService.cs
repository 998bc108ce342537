/*
 * Sends camera CGI requests with account fallback, either in the background with one callback per
 * request or as one synchronous batch. Both paths go through MilestoneHttpClient, which takes one
 * of ten shared slots for each client it creates, so background requests past ten wait their turn.
 * The single CgiProcessor field is handed to every outgoing message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AICameraCommon.Network {
    public class CameraCgiService {
        private readonly CgiProcessor m_cgiProcessor = new CgiProcessor();

        public delegate void OnCgiResponseDelegate(CgiResponse cgiResponse, CancellationToken ct);

        /// <summary>
        /// Returns at once, and a background task hands each request to its own task, so callbacks
        /// run concurrently on pool threads in no set order. Once ct is cancelled no further
        /// requests start, but those already started still call onCgiResponse, possibly with null.
        /// </summary>
        public void GetCgiStringBulk(List<CgiRequest> cgiRequests, OnCgiResponseDelegate onCgiResponse, CancellationToken ct, int timeout = 2000)
        {
            if (ct.IsCancellationRequested)
                return;

            if (cgiRequests == null || cgiRequests.Count == 0)
                return;

            Task.Run(() =>
            {
                var queue = new ConcurrentQueue<CgiRequest>(cgiRequests);

                using (var collection = new BlockingCollection<CgiRequest>(queue, queue.Count))
                {
                    while (collection.Count > 0)
                    {
                        if (ct.IsCancellationRequested)
                            return;

                        var cgiRequest = collection.Take();

                        Task.Run(() =>
                        {
                            var cgiResponse = GetCgiString(cgiRequest, ct, timeout);
                            onCgiResponse(cgiResponse, ct);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Tries accounts in list order and stops at the first success: with three accounts where
        /// the first gets Unauthorized and the second succeeds, the second's response is returned
        /// and the third is never sent. Otherwise the last non-null failure comes back. Null comes
        /// back for an empty account list, when no send returns anything, or when cancellation
        /// comes first.
        /// </summary>
        public CgiResponse GetCgiString(CgiRequest cgiRequest, CancellationToken ct, int timeout = 2000)
        {   
            CgiResponse cgiResponse = null;

            foreach (var accountInfo in cgiRequest.AccountInfoList)
            {
                if (ct.IsCancellationRequested)
                    break;

                var responseMessage = (CgiResponseMessage)MilestoneHttpClient.SendMessage(new CgiRequestMessage
                {
                    AccountInfo = accountInfo,
                    MessageTypeVal = MessageType.Cgi,
                    MessageProcessor = m_cgiProcessor,
                    CgiRequest = cgiRequest,
                    ContentsFormat = cgiRequest.ContentsFormat
                }, timeout);

                if (responseMessage != null)
                {
                    cgiResponse = responseMessage.CgiResponse;
                    if (cgiResponse.Success)
                    {
                        break;
                    }
                }
            }

            return cgiResponse;
        }

        public List<CgiResponse> GetCgiStringListBulk(List<CgiRequest> cgiRequests, CancellationToken ct, int timeout = 2000)
        {
            if (ct.IsCancellationRequested)
                return null;

            if (cgiRequests == null || cgiRequests.Count == 0)
                return null;

            return GetCgiStringList(cgiRequests, ct, timeout);
        }

        /// <summary>
        /// Every account of every request becomes its own message, so the result has one entry per
        /// account, not per request: two requests with three and two accounts give five responses
        /// in that order, sent one after another over one client.
        /// </summary>
        public List<CgiResponse> GetCgiStringList(List<CgiRequest> cgiRequestList, CancellationToken ct, int timeout)
        {
            var requestMessageList = new List<RequestMessage>(cgiRequestList.Count);

            foreach (CgiRequest cgiRequest in cgiRequestList)
            {
                if (ct.IsCancellationRequested)
                    break;

                foreach (var accountInfo in cgiRequest.AccountInfoList)
                {
                    var cgiRequestMessage = new CgiRequestMessage
                    {
                        AccountInfo = accountInfo,
                        MessageTypeVal = MessageType.Cgi,
                        MessageProcessor = m_cgiProcessor,
                        CgiRequest = cgiRequest,
                        ContentsFormat = cgiRequest.ContentsFormat
                    };

                    requestMessageList.Add(cgiRequestMessage);
                }
            }

            var responseMessageList = MilestoneHttpClient.SendMessageList(requestMessageList, timeout);
            // A null batch result, such as from an unknown message type, becomes null here too.
            if (responseMessageList == null)
                return null;

            var cgiResponseList = new List<CgiResponse>(responseMessageList.Count);
            foreach (CgiResponseMessage responseMessage in responseMessageList)
            {
                cgiResponseList.Add(responseMessage.CgiResponse);
            }

            return cgiResponseList;
        }
    }
}
