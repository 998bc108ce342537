namespace AICameraCommon.Network {
    /// <summary>
    /// Turns a request message into a response; the sender casts it to the processor of the
    /// message's type.
    /// </summary>
    public interface IMessageProcessor {
    }
}
