using System;

namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// Represents a message that can be passed through the OKPmb.  The default message body encoding is
    /// UTF-8 as per IETF RFC-2279, because that's virtually guaranteed to be correct. As long as the send, 
    /// the receive, to the network admin, and all infrastructure in-between all use UTF-8, you can stuff bytes in here and 
    /// expect them to come out the other side in place and uncorrupted.Obviously, if any 
    /// designated participant lies, you're toast.
    /// </summary>
    public interface IOKPmbMessage
    {
        /// <summary>
        /// gets the application object that the messages originates from
        /// </summary>
        IOKPmbApplication GetApplication();

        /// <summary>
        /// gets the group object that the message originates from
        /// </summary>
        IOKPmbGroup GetGroup();

        /// <summary>
        /// gets the type of the message
        /// </summary>
        String GetMessageType();

        /// <summary>
        /// gets the bytes containing the body of the message
        /// </summary>
        Byte[] GetMessage();

        /// <summary>
        /// gets the host name or ip address of the destination
        /// </summary>
        String GetDestinationName();

        /// <summary>
        /// get the host name or ip address of the source
        /// </summary>
        String GetSourceName();
    }
}
