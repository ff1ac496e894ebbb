using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl.levels;
using com.dalrilia.openlog.impl.receiver;
using com.dalrilia.openlog.impl.sender;

namespace com.dalrilia.openlog.impl.messages
{
	/// <summary>
	///  Sends the filter messages between receiver and sender, as UTF-8 text,
	///  and processes the ones received.
	/// </summary>
	public class FilterMessageUtilities
	{
		/// <summary>
		/// Both ends encode and decode with this one encoding, so changing it breaks filter traffic
		/// with peers that still use the old one.
		/// </summary>
		private const string ENCODING = "UTF-8";

		public static void sendFlagSetMessageToSender(OLComponent component, IOKLogLevel level)
		{
			// If the level is not enabled on the component, constructMessage returns null and
			// nothing is sent.
			string message = SetComponentMessages.constructMessage(new OLComponent[] { component }, new IOKLogLevel[] { level });
			sendMessageToSender(component.getOwningApplication(), message);
		}

		public static void sendFlagSetMessageToSender(OLGroup group, IOKLogLevel level)
		{
			sendMessageToSender(group.getOwningApplication(), SetGroupMessages.constructMessage(group, level));
		}

		public static void sendGetGroupMessageToSender(OLGroup group)
		{
			sendMessageToSender(group.getOwningApplication(), GetGroupMessages.constructMessage(group));
		}

		public static void sendDefineGroupMessageToReceivers(OLGroup group)
		{
			// This is the only message here that goes to the receivers rather than to the sender.
			byte[] arrbMessage = XPEncoding.GetBytes(DefineGroupMessages.constructMessage(group), ENCODING);
			OLSendManager.sendFilterMessageToReceivers(group.getOwningApplication(), arrbMessage);
		}

		/// <summary>
		/// Sends every level set at the receiver, so that the sender does not let them expire.
		/// </summary>
		public static void sendAllFlagsMessageToSender(SenderApplication application)
		{
			IOKLogLevel[] standardLevels = OKLogLevels.GetLevels();
			CustomLogLevel[] customLevels = application.getCustomFlags();
			// Standard levels come first, then custom ones. For example, 5 standard and 2 custom
			// levels give 7 slots, with the custom levels from index 5.
			IOKLogLevel[] levels = new IOKLogLevel[standardLevels.Length + customLevels.Length];
			standardLevels.CopyTo(levels, 0);
			customLevels.CopyTo(levels, standardLevels.Length);
			sendMessageToSender(application, SetComponentMessages.constructMessage(application.getAllComponents(), levels));
		}

		/// <summary>
		/// Processes a filter message; returns the responses to send back, or null.
		/// </summary>
		public static byte[][] processMessage(SenderApplication application, byte[] arrbMessage)
		{
			string response = FilterMessages.processMessage(application, XPEncoding.GetString(arrbMessage, ENCODING));
			// An empty response counts as none, so the caller sends nothing back.
			if (response == null || response.Length == 0)
				return null;
			return new byte[][] { XPEncoding.GetBytes(response, ENCODING) };
		}

		private static void sendMessageToSender(SenderApplication application, string message)
		{
			// A null message means no level was enabled, and it is not sent.
			if (message != null)
				OLReceiveManager.sendFilterMessageToSender(application, XPEncoding.GetBytes(message, ENCODING));
		}
	}
}
