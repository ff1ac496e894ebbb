/*
 * Callback contract that receives a raw message as bytes, plus its source address string.
 */
namespace com.dalrilia.openlog.impl.messages
{
	public interface IMessageHandler
	{
		void OnMessageReceived(byte[] arrbMessage, string sourceAddress);
	}
}
