using System;
using System.Collections.Generic;
using System.Linq;

namespace AICameraCommon.Network {
    public class MilestoneHttpClient {
        /// <summary>
        /// Returns null for an unknown message type or an exception thrown outside the processor.
        /// Each call uses one concurrency slot.
        /// </summary>
        public static ResponseMessage SendMessage(RequestMessage message, int timeout)
        {
            ResponseMessage response = null;

            try
            {
                // A new client is built for each message, with the message's own login as its
                // credentials.
                using (var httpClient = MilestoneNetworkClientManager.CreateTimeoutHttpClient(timeout,
                                            new System.Net.NetworkCredential(message.AccountInfo.Id,
                                                        message.AccountInfo.Password)))
                {
                    switch (message.MessageTypeVal)
                    {
                        case MessageType.Cgi:
                            response = ((CgiProcessor)message.MessageProcessor).Process(httpClient, (CgiRequestMessage)message);
                            break;
                        default:
                            return null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Runs on every exit path, so the slot taken in CreateTimeoutHttpClient is
                // returned.
                MilestoneNetworkClientManager.ReleaseClient();
            }

            return response;
        }

        /// <summary>
        /// All messages share one client and one slot. The credentials come from the first message
        /// only, so the list must not be empty. If any message has an unknown type, the whole batch
        /// returns null.
        /// </summary>
        public static List<ResponseMessage> SendMessageList(List<RequestMessage> messageList, int timeout)
        {
            var responseList = new List<ResponseMessage>(messageList.Count);

            var id = messageList[0].AccountInfo.Id;
            var pw = messageList[0].AccountInfo.Password;

            try
            {
                using (var httpClient = MilestoneNetworkClientManager.CreateTimeoutHttpClient(timeout,
                                                new System.Net.NetworkCredential(id, pw)))
                {
                    foreach (RequestMessage message in messageList)
                    {
                        switch (message.MessageTypeVal)
                        {
                            case MessageType.Cgi:
                                {
                                    var cgiRes = ((CgiProcessor)message.MessageProcessor).Process(httpClient, (CgiRequestMessage)message);
                                    responseList.Add(cgiRes);
                                }
                                break;
                            default:
                                return null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                MilestoneNetworkClientManager.ReleaseClient();
            }

            return responseList;
        }
    }
}
