using System;

namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// The IOKPmbApplication represents an application that sends and receives messages through message groups.
    /// </summary>

    public interface IOKPmbApplication
    {
        /// <summary>
        /// Returns the name of the application that the process is currently running under
        /// </summary>
        /// <returns>returns the name of the application that the process is currently running on </returns>
        string GetApplicationName();

        /// <summary>
        /// joins a message group with the specified name 
        /// </summary>
        /// <param name="strGroupName">name of the group that the application will be joining</param>
        /// <returns>returns the group name that has been joined</returns>
        IOKPmbGroup Join(string strGroupName);
                      
        /// <summary>
        /// joins a message group with the specified name to a particular PMB transport channel
        /// </summary>
        /// <param name="strGroupName">name of the group the application will be joining</param>
        /// <param name="strAddress">PMB transport channel that the specified group will be joining</param>
        /// <returns>returns the group that has been joined</returns>
        IOKPmbGroup Join(string strGroupName, string strAddress);

        /// <summary>
        /// leaves a message group
        /// </summary>
        /// <param name="strGroupName">Group name to be left</param>     
        void Leave(string strGroupName);

        /// <summary>
        /// Registers a handler to listen to messages from a particular message group and of a certain type
        /// </summary>
        /// <param name="strGroupName">name of the group that the handler is registering to listen to. </param>
        /// <param name="strMessageType">the message type that the handler is registering to listen to</param>
        /// <param name="handler">handler type</param>
        void RegisterHandler(string strGroupName, string strMessageType, IOKPmbMessageListener handler);

        /// <summary>
        /// sends a message to a specified group and with a specified message type
        /// </summary>
        /// <param name="strGroupName">name of the group that the message is going to be sent to</param>
        /// <param name="strMessageType">Type of the message that is being sent</param>
        /// <param name="arrbyteMessage">bytes contained in the message</param>
        void Send(string strGroupName, string strMessageType, byte[] arrbyteMessage);

        /// <summary>
        /// sends the message to a specified group, to be received by a specific message type, to a specified machine
        /// </summary>
        /// <param name="strGroupName">the group to which the application sends the message to</param>
        /// <param name="strMachineName">specifies the machine where the application intends to send the message to</param>
        /// <param name="strMessageType">specifies the type of the message</param>
        /// <param name="arrbyteMessage">contains a byte array to be sent as the message</param>
        void SendToMachine(string strGroupName, string strMachineName, string strMessageType, byte[] arrbyteMessage);

        /// <summary>
        /// get the naming service that supports locating OK services running in different JVM
        /// </summary>
        /// <returns>IOKPmbNaming </returns>
     	IOKPmbNaming GetNamingService();
        
        /// <summary>
        /// Returns true if the two objects are the same, according to .equals which is the the default reference-based comparison
        /// </summary>
        /// <param name="obj">object being tested for equality</param>
        /// <returns>boolean value returning the equality of the two objects</returns>
        Boolean Equals(Object obj);
        
        /// <summary>
        /// Returns the "fully qualified" name of the class implementing this feature
        /// </summary>
        /// <returns>returns the handle to the class implementing this feature</returns>
        string ToString();
    }
}
