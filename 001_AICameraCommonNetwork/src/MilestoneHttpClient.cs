/*
 * Sends request messages through short-lived HttpClients, one per single message and one per
 * batch, each taken from MilestoneNetworkClientManager's limited slots and given back in a finally
 * block. Work is dispatched by message type to the message's processor, and any exception or
 * unknown type turns into a null result rather than a throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AICameraCommon.Network {
    public class MilestoneHttpClient {
        /// <summary>
        /// The client carries the message's account as its credential and is disposed before the
        /// slot is released. Null means the send could not be made, for example an unknown type or
        /// a processor that is not a CgiProcessor; HTTP failures still come back as a
        /// CgiResponseMessage.
        /// </summary>
        public static ResponseMessage SendMessage(RequestMessage message, int timeout)
        {
            ResponseMessage response = null;

            try
            {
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
                MilestoneNetworkClientManager.ReleaseClient();
            }

            return response;
        }

        /// <summary>
        /// All messages share one client and one slot; the client's credentials are set to each
        /// message's own login before it is sent. If any message has an unknown type, the whole
        /// batch returns null.
        /// </summary>
        public static List<ResponseMessage> SendMessageList(List<RequestMessage> messageList, int timeout)
        {
            var responseList = new List<ResponseMessage>(messageList.Count);

            // This same credential object is handed to the client's handler, which is why changing
            // its fields per message switches the login.
            var credential = new System.Net.NetworkCredential();

            try
            {
                using (var httpClient = MilestoneNetworkClientManager.CreateTimeoutHttpClient(timeout, credential))
                {
                    foreach (RequestMessage message in messageList)
                    {
                        credential.UserName = message.AccountInfo.Id;
                        credential.Password = message.AccountInfo.Password;
                        switch (message.MessageTypeVal)
                        {
                            case MessageType.Cgi:
                                responseList.Add(((CgiProcessor)message.MessageProcessor).Process(httpClient, (CgiRequestMessage)message));
                                break;
                            default:
                                return null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Responses already collected are discarded; the caller gets null for the whole
                // batch.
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
