using System;

namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// IOKPmbListener receives messages together with a parameter supplied at registration.
    /// </summary>
    public interface IOKPmbListener
    {
        /// <summary>
        /// Called once per message; param is the object given when registering.
        /// </summary>
        void OnMessageReceived(IOKPmbMessage message, Object param);
    }
}
