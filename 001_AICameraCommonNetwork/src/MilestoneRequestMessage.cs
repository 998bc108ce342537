/*
 * Declares the message, account, and CGI request and response types that the service, HTTP client
 * and processor pass among themselves.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

namespace AICameraCommon.Network {
    public enum MessageType {
        None,
        Cgi,
    }

    /// <summary>
    /// Unauthorized comes from HTTP 401, Timeout from a cancelled task, and UnknownError from every
    /// other failure.
    /// </summary>
    public enum CgiErrorType {
        None,
        Unauthorized,
        Timeout,
        UnknownError,
    }

    public enum ContentsFormat
    {
        None,
        /// <summary>
        /// Json makes CgiProcessor send an application/json Accept header; None sends no Accept
        /// header.
        /// </summary>
        Json,
    }

    public class AccountInfo {
        public string Id { get; set; }
        public string Password { get; set; }
    }

    public class RequestMessage {
        public AccountInfo AccountInfo { get; set; }
        public MessageType MessageTypeVal { get; set; }
        public IMessageProcessor MessageProcessor { get; set; }
        public ContentsFormat ContentsFormat { get; set; }
    }

    public class ResponseMessage
    {
        public ContentsFormat ContentsFormat { get; set; }
    }

    public class CgiRequestMessage : RequestMessage {
        public CgiRequest CgiRequest { get; set; }
    }

    public class CgiResponseMessage : ResponseMessage {
        public CgiResponse CgiResponse { get; set; }
    }

    public class CgiRequest {
        public Guid Guid { get; set; }
        public string Ip { get; set; }
        /// <summary>
        /// May be rewritten from http to https by CgiProcessor when it retries after a 401.
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Each account is tried in turn by GetCgiString, or expanded into one message each by
        /// GetCgiStringList.
        /// </summary>
        public List<AccountInfo> AccountInfoList { get; set; }
        public ContentsFormat ContentsFormat { get; set; }
    }

    public class CgiResponse {
        public Guid Guid { get; set; }
        public string Ip { get; set; }
        public bool Success { get; set; }
        public CgiErrorType ErrorStatus { get; set; }
        public string Contents { get; set; }
        public AccountInfo AccountInfo { get; set; }
        public CgiRequest CgiRequest { get; set; }
    }
}
