namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// IOKPmbMessageListner receives messages addressed to it due to its registration
    /// with an OKPmbGroup.  Implementations of this interface recieve all messages 
    /// addressed to the OKPmbGroup with which they are registered.
    /// </summary>
    public interface IOKPmbMessageListener
    {
        /// <summary>
        /// called when a message addressed to the IOKPmbGroup with which 
        /// this listner is registered is recieved
        /// </summary>
        /// <param name="message">the message that was received</param>
        void OnMessageReceived(IOKPmbMessage message);
    }
}
