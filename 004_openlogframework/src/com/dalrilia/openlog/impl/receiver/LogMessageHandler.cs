using com.dalrilia.openlog.impl.messages;
using com.dalrilia.openlog.receiver;

namespace com.dalrilia.openlog.impl.receiver
{
	/// <summary>
	/// Handles the log messages arriving at the receiver: builds each message
	/// again and hands it to the receiver interface.
	/// </summary>
	public class LogMessageHandler : IMessageHandler
	{
		private OpenLogReceiverInterface m_receiverInterface;

		public LogMessageHandler(OpenLogReceiverInterface receiverInterface)
		{
			m_receiverInterface = receiverInterface;
		}

		public virtual void OnMessageReceived(byte[] arrbMessage, string sourceAddress)
		{
			// The bytes must be in the OpenLogMessageImpl.Serialize format. A malformed body
			// throws here, before the receiver interface sees anything.
			m_receiverInterface.OnMessageReceived(new OpenLogMessageImpl(arrbMessage));
		}
	}
}
