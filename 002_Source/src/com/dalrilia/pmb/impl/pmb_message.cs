namespace com.dalrilia.pmb.impl
{
    /// <summary> The data of a PMB message, contains the destination (the full signature), 
    /// the sender and the message in bytes
    /// </summary>
    public class pmb_message
    {
        /// <summary>
        /// The arguments are stored as given, without null checks. The byte array is kept by
        /// reference, so later changes made by the caller show through GetMessage.
        /// </summary>
        public pmb_message(byte[] msg, string sender, string dest)
        {
            Destination = dest;
            Sender = sender;
            Message = msg;
        }

        /// <summary> Returns Destination (applicable destination signature for the messgage)
        /// 
        /// </summary>
        /// <returns> The GetDestination value
        /// </returns>
        public virtual string GetDestinationName()
        {
            return Destination;
        }
        /// <summary> Returns Sender (the pmb name of the sender)
        /// 
        /// </summary>
        /// <returns> The GetSender value
        /// </returns>
        public virtual string GetSenderName()
        {
            return Sender;
        }
        /// <summary> Return the message data
        /// 
        /// </summary>
        /// <returns> The GetMessage value
        /// </returns>
        public virtual byte[] GetMessage()
        {
            // Returns the stored array itself rather than a copy, so a receiver that changes it
            // also changes this message.
            return Message;
        }

        //instance variables
        internal string Sender;
        internal string Destination;
        internal byte[] Message;
    }
}
