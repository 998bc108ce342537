// Stand-in for the VMS SDK (VideoOS.Platform): messages between the plug-in and the host, in process.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Messaging
{
    public delegate object MessageReceiver(Message message, FQID destination, FQID source);

    public static class MessageId
    {
        public static class System
        {
            public const string SystemConfigurationChangedIndication = "System.SystemConfigurationChangedIndication";
        }

        public static class SmartClient
        {
            public const string SelectedCameraChangedIndication = "SmartClient.SelectedCameraChangedIndication";
        }
    }

    public class Message
    {
        public Message(string messageId) { MessageId = messageId; }

        public string MessageId { get; }
        public FQID RelatedFQID { get; set; }
        /// <summary>Who sent it; its ServerId.ServerType names the side, e.g. "ADMINISTRATION".</summary>
        public FQID ExternalMessageSourceEndPoint { get; set; }
    }

    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId) { MessageId = messageId; }
        public string MessageId { get; }
    }

    public class CommunicationIdFilter : MessageIdFilter
    {
        public CommunicationIdFilter(string messageId) : base(messageId) { }
    }

    public static class MessageCommunicationManager
    {
        private static readonly Dictionary<Guid, MessageCommunication> s_started = new Dictionary<Guid, MessageCommunication>();

        public static void Start(ServerId serverId)
        {
            lock (s_started)
                if (!s_started.ContainsKey(serverId.Id))
                    s_started[serverId.Id] = new MessageCommunication();
        }

        public static MessageCommunication Get(ServerId serverId)
        {
            lock (s_started) return s_started[serverId.Id];
        }

        public static void Stop(ServerId serverId)
        {
            lock (s_started) s_started.Remove(serverId.Id);
        }
    }

    public class MessageCommunication
    {
        private readonly List<Tuple<MessageReceiver, MessageIdFilter>> m_filters = new List<Tuple<MessageReceiver, MessageIdFilter>>();

        public object RegisterCommunicationFilter(MessageReceiver receiver, MessageIdFilter filter)
        {
            var token = Tuple.Create(receiver, filter);
            lock (m_filters) m_filters.Add(token);
            return token;
        }

        public void UnRegisterCommunicationFilter(object token)
        {
            lock (m_filters) m_filters.Remove(token as Tuple<MessageReceiver, MessageIdFilter>);
        }

        /// <summary>Hands the message to every receiver whose filter names its id.</summary>
        public void TransmitMessage(Message message, FQID destination, FQID source)
        {
            List<Tuple<MessageReceiver, MessageIdFilter>> targets;
            lock (m_filters) targets = m_filters.Where(f => f.Item2.MessageId == message.MessageId).ToList();
            foreach (var target in targets)
                target.Item1(message, destination, source);
        }
    }
}
