using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.receiver;
using com.dalrilia.openlog.impl.sender;
using com.dalrilia.openlog.impl.transport;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.messages
{

	/// <summary>
	/// <code>FilterMessageHandler</code> handles the filter messages
	/// sent from the sender to the receiver.  The messages sent
	/// from the sender to the receiver include
	/// 
	/// 1. Enabling and Disabling of Components
	/// 2. Enabling and Disabling of Groups
	/// 
	/// On Sender:
	///  FilterMessageHandler#OnMessageReceived(byte[]) receives filter message from Receiver.
	///  The filter message handlers create the response
	///  which is returned to FilterMessageHandler#OnMessageReceived(byte[]).
	/// 
	///  FilterMessageHandler#OnMessageReceived(byte[]) sends response message to receivers.
	/// 
	/// On Receiver:
	///  FilterMessageHandler#OnMessageReceived(byte[]) receives response message from Sender.
	/// </summary>
	public class FilterMessageHandler : IMessageHandler
	{
		public const string FILTER_MESSAGE_CATEGORY = "FilterMsg";

		private static bool isAddressLocal(string ipAddress)
		{
			if (ipAddress == null)
			{
				return true;
			}

			// Anything shorter than seven characters cannot be a dotted quad, so it is taken as
			// local.
			if (ipAddress.Length < "a.b.c.d".Length)
			{
				return true;
			}

			if (XPStringUtility.StartsWith(ipAddress, "/"))
			{
				ipAddress = XPStringUtility.Substring(ipAddress, 1);
			}

			if (XPStringUtility.StartsWith(ipAddress, "127."))
			{
				return true;
			}

			if ("0.0.0.0".Equals(ipAddress))
			{
				return true;
			}

			if (ms_numLocalAddresses == 0)
			{
				return true;
			}

			for (int i = 0; i < ms_numLocalAddresses; i++)
			{
				string localAddress = ms_localIPAddresses[i];
				if (localAddress.Equals(ipAddress))
				{
					return true;
				}
			}

			// Host names and other non-dotted forms fall through to here and count as local.
			if (!StringUtils.isDottedQuad(ipAddress))
			{
				return true;
			}

			return false;
		}

		private SenderApplication m_app;
		private bool m_runningOnReceiver;

		private static string[] ms_localIPAddresses = null;
		private static int ms_numLocalAddresses = 0;

		public FilterMessageHandler(SenderApplication app)
		{
			m_app = app;
			// Read once, so the direction of every response is fixed when the handler is built.
			m_runningOnReceiver = m_app.isRunningOnReceiver();
		}

		public virtual void OnMessageReceived(byte[] arrbMessage, string sourceAddress)
		{
			// Messages for an application with messaging off are dropped without a response.
			if (!m_app.isMessagingEnabled())
			{
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_TRACE, "Messaging is not enabled on applicaion ", m_app.GetApplicationName(), ". Ignoring message");
				return;
			}

			byte[][] responses;
			try
			{
				responses = FilterMessageUtilities.processMessage(m_app, arrbMessage);
			}
			catch (OpenLogException e)
			{
				LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_WARN, e);
				return;
			}
			int numResponses = (responses == null) ? 0 : responses.Length;
			for (int i = 0; i < numResponses; i++)
			{
				byte[] response = responses[i];
				if (response != null)
				{
					//send the response back
					if (m_runningOnReceiver)
					{
						OLReceiveManager.sendFilterMessageToSender(m_app, response);
					}
					else
					{
						OLSendManager.sendFilterMessageToReceivers(m_app, response);
					}
				}
			}
		}
	}

}
