using System;

namespace com.dalrilia.openkernel.sharedcache.messages
{
    /// <summary>
    /// IOKMessageHandler receives cache messages delivered by the message transport.
    /// </summary>
    public interface IOKMessageHandler
    {
        /// <summary>
        /// called when a message is received
        /// </summary>
        /// <param name="sourceAddress">the address of the sender</param>
        /// <param name="destinationAddress">the address of the receiver</param>
        /// <param name="messageBytes">the body of the message</param>
        void OnMessageReceived(String sourceAddress, String destinationAddress, Byte[] messageBytes);
    }
}
