using System;

namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// IOKPmbGroup represents a named group that an application has joined.  Messages send to the group will be received by all others
    /// that have joined the group.
    /// </summary>
    public interface IOKPmbGroup
    {
        /// <summary>
        /// gets the name of this group
        /// </summary>
        string GetGroupName();

        /// <summary>
        /// leave this group.  Sending messages to the group after leaving will have no effect
        /// </summary>
        void Leave();

        /// <summary>
        /// register to receive messages of the specified type send to this group
        /// </summary>
        /// <param name="strMessageType">the type of message that will be received</param>
        /// <param name="handler">the callback that will receive the message when it's received</param>
        void RegisterHandler(String strMessageType, IOKPmbMessageListener handler);

        /// <summary>
        /// send a message of the specified type containing specified bytes to the specified group
        /// </summary>
        /// <param name="strMessageType">the type of the message</param>
        /// <param name="arrbyteMessage">the body of the message</param>
        void Send(String strMessageType, Byte[] arrbyteMessage);

        /// <summary>
        /// Returns true if the two objects are the same, according to .equals which is the the default reference-based comparison
        /// </summary>
        /// <param name="obj">object being tested for equality</param>
        /// <returns>boolean value returning the equality of the two objects</returns>
        bool Equals(Object obj);


        /// <summary>
        /// send a message of the specified type to the specified group
        /// </summary>
        /// <param name="strMachineName">the specific machine in the group to send to</param>
        /// <param name="strMessageType">the type of the message</param>
        /// <param name="arrbyteMessage">the body of the message. Body of 0 length is valid</param>
        void SendToMachine(String strMachineName, String strMessageType, Byte[] arrbyteMessage);

        /// <summary>
        /// Returns the "fully qualified" name of the class implementing this feature
        /// </summary>
        /// <returns>returns the handle to the class implementing this feature</returns>
        string ToString();
    }
}
