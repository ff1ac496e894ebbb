using System;

using com.dalrilia.openkernel.sharedcache.messages;

namespace com.dalrilia.openkernel.sharedcache.transport
{
    /// <summary>
    /// IOKMessageTransport sends and receives cache messages between the members of a group.
    /// </summary>
    public interface IOKMessageTransport
    {
        /// <summary>
        /// joins the group with the specified name
        /// </summary>
        /// <param name="groupName">the name of the group</param>
        void JoinGroup(String groupName);

        /// <summary>
        /// leaves the group with the specified name
        /// </summary>
        /// <param name="groupName">the name of the group</param>
        void LeaveGroup(String groupName);

        /// <summary>
        /// sends a message of the specified type to all members of the group
        /// </summary>
        /// <param name="groupName">the name of the group</param>
        /// <param name="messageType">the type of the message</param>
        /// <param name="bytes">the body of the message</param>
        void Send(String groupName, String messageType, Byte[] bytes);

        /// <summary>
        /// sends a message of the specified type to a single member of the group
        /// </summary>
        /// <param name="groupName">the name of the group</param>
        /// <param name="destination">the member to send to</param>
        /// <param name="messageType">the type of the message</param>
        /// <param name="bytes">the body of the message</param>
        void Send(String groupName, String destination, String messageType, Byte[] bytes);

        /// <summary>
        /// registers a handler for messages of the specified type sent to the group
        /// </summary>
        /// <param name="groupName">the name of the group</param>
        /// <param name="messageType">the type of message that will be received</param>
        /// <param name="cacheUpdateHandler">the callback that will receive the message</param>
        void RegisterHandler(String groupName, String messageType, IOKMessageHandler cacheUpdateHandler);
    }
}
