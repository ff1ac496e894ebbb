/*
 * Lets processes find the names of sending applications over the PMB transport. A receiver calls
 * broadcastDiscoveryMessage, which registers it on the receiver channel and sends GET SENDERS on
 * the sender channel. Each process that has called registerAsSender answers by announcing every
 * eligible sender application, and the receiver's handler records each announced name with its
 * arrival time. getDiscoveredNames then returns the names seen within a chosen staleness window.
 * Registration state is static and shared by the whole process.
 */
using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.sender;
using com.dalrilia.openlog.impl.transport;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.messages
{

	public abstract class DiscoveryMessages
	{
		private static bool registeredAsSender = false;
		private static bool registeredAsReceiver = false;

		private static DiscoveredNameCache ms_discoveredNameCache = new DiscoveredNameCache();

		private const string DISCOVERY_APP_NAME_TO_SENDER = "OpenLog.Name.Discovery.2s";
		private const string DISCOVERY_APP_NAME_TO_RECEIVER = "OpenLog.Name.Discovery.2r";
		private const string DISCOVERY_MESSAGE_CATEGORY = "DiscoveryMsg";

		private const string TITLE_DELIMITER = "\n";
		private const string DELIMITER_CR = "\r";

		private static string MESSAGE_GET_SENDERS = "GET SENDERS";
		private static string MESSAGE_ANNOUNCE_APPLICATION = "ANNOUNCE APPLICATION";

		public static void broadcastDiscoveryMessage()
		{
			// Registering as receiver first puts a handler in place to record the announcements
			// that the request below triggers.
			registerAsReceiver();

			const bool bRestrictedToLocalhost = false;
			byte[] requestSenders = XPEncoding.GetBytes(MESSAGE_GET_SENDERS, "UTF-8");

			MessageTransport.sendOnPMB(DISCOVERY_APP_NAME_TO_SENDER, bRestrictedToLocalhost, DISCOVERY_MESSAGE_CATEGORY, requestSenders);
		}

		/// <summary>
		/// A negative allowedStaleMillis returns every name ever cached; with no names the result
		/// is an empty array, not null.
		/// </summary>
		public static string[] getDiscoveredNames(long allowedStaleMillis)
		{
			XPArrayList cachedNames = ms_discoveredNameCache.getEntries(allowedStaleMillis);
			int size = (cachedNames == null) ? 0 : cachedNames.GetSize();
			string[] names = new string[size];
			if (size > 0)
			{
				cachedNames.ToArray(names);
			}
			return names;
		}

		public static void registerAsSender()
		{
			// The flag is set only after both registrations succeed, so a failed attempt is logged
			// and retried on the next call.
			if (registeredAsSender)
			{
				return;
			}
			try
			{
				MessageTransport.registerWithPMB(DISCOVERY_APP_NAME_TO_SENDER, new DiscoveryMessageHandler(), DISCOVERY_MESSAGE_CATEGORY);
				MessageTransport.registerWithPMB(DISCOVERY_APP_NAME_TO_RECEIVER, null, null);
			}
			catch (Exception t)
			{
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Error while registering Discovery Message Handler", t);
				return;
			}
			registeredAsSender = true;
		}

		private static void registerAsReceiver()
		{
			if (registeredAsReceiver)
			{
				return;
			}
			try
			{
				MessageTransport.registerWithPMB(DISCOVERY_APP_NAME_TO_RECEIVER, new DiscoveryMessageHandler(), DISCOVERY_MESSAGE_CATEGORY);
			}
			catch (Exception t)
			{
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Error while registering Discovery Message Handler", t);
				return;
			}
			registeredAsReceiver = true;

			// The first successful receiver registration is followed by a 100 ms pause before
			// broadcastDiscoveryMessage sends its request.
			XPThread.Sleep(100);
		}

		private static void sendAnnounceApplicationMessage(SenderApplication application)
		{
			if (application == null)
			{
				return;
			}
			// Only applications running on a sender with messaging enabled are announced; others
			// are skipped silently.
			if (!application.isRunningOnSender())
			{
				return;
			}
			if (!application.isMessagingEnabled())
			{
				return;
			}

			XPStringBuilder messageBuffer = new XPStringBuilder(500);
			messageBuffer.Append(MESSAGE_ANNOUNCE_APPLICATION);
			messageBuffer.Append(TITLE_DELIMITER);
			messageBuffer.Append(application.GetApplicationName());
			messageBuffer.Append(DELIMITER_CR); //just for future compatibility. Using a cr as a delimiter
			string message = messageBuffer.ToString();

			byte[] payload = XPEncoding.GetBytes(message, "UTF-8");

			// The announcement honours the application's own local-only setting, unlike the
			// discovery request, which is never restricted.
			bool restrictedToLocalHost = application.isRestrictedToLocal();

			MessageTransport.sendOnPMB(DISCOVERY_APP_NAME_TO_RECEIVER, restrictedToLocalHost, DISCOVERY_MESSAGE_CATEGORY, payload);
		}

		// -------------------------------------------------
		// discovery message handler

		private class DiscoveryMessageHandler : IMessageHandler
		{
			public virtual void OnMessageReceived(byte[] arrbMessage, string sourceAddress)
			{
				string message = XPEncoding.GetString(arrbMessage, "UTF-8");
				if (message == null)
				{
					return;
				}
				if (message.Length == 0)
				{
					return;
				}

				if (XPStringUtility.StartsWith(message, MESSAGE_GET_SENDERS))
				{
					// Both roles share this handler class, so each branch checks the static flag
					// for its role and ignores messages for a role this process has not
					// registered.
					if (!registeredAsSender)
					{
						return;
					}

					SenderApplication[] senderApps = OLSendManager.getApplications();
					int numSenderApps = (senderApps == null) ? 0 : senderApps.Length;
					for (int i = 0; i < numSenderApps; i++)
					{
						sendAnnounceApplicationMessage(senderApps[i]);
					}
				}
				else if (XPStringUtility.StartsWith(message, MESSAGE_ANNOUNCE_APPLICATION))
				{
					if (!registeredAsReceiver)
					{
						return;
					}

					// The title plus its newline is 21 characters, so at least 22 are needed for a
					// name of one character or more; the name is the text up to the first carriage
					// return.
					int titleLength = MESSAGE_ANNOUNCE_APPLICATION.Length + 1;

					//Don't have to continue test because just looking for an (empty) app name anyway
					// if it is in fact malformed, we'll just be left with the empty name
					if (message.Length < (titleLength + 1))
					{
						return;
					}


					string restOfMessage = XPStringUtility.Substring(message, titleLength);
					string[] parts = StringUtils.splitOnOneDelimiter(restOfMessage, DELIMITER_CR, false);
					string discoveredName = parts[0];

					// cache this app name
					ms_discoveredNameCache.add(discoveredName);
				}
			}
		}

		private class DiscoveredNameCache
		{
			private XPHashtable m_map = new XPHashtable(100);

			/// <summary>
			/// Adds an entry for this name to the cache
			/// </summary>
			/// <param name="applicatioName">  The name to add </param>
			public virtual void add(string applicatioName)
			{
				long now = XPSystem.GetCurrentTimeMilliSec();

				lock (this)
				{
					// Re-announcing a name overwrites its timestamp, so the cache holds one entry
					// per name with its latest arrival time.
					m_map.PutElement(applicatioName, now);
				}
			}

			/// <summary>
			/// Returns all the entries added since a certain time </summary>
			/// <param name="allowedStaleMillis">  How stale can they be </param>
			/// <returns> Array of application names </returns>
			public virtual XPArrayList getEntries(long allowedStaleMillis)
			{
				long timeNow = XPSystem.GetCurrentTimeMilliSec();
				long earliestTime = timeNow - allowedStaleMillis;

				XPArrayList entries;
				// The lock serialises this scan with add, so the map is not changed while it is
				// enumerated.
				lock (this)
				{
					int size = m_map.GetSize();
					entries = new XPArrayList(size);
					IXPDictionaryEnumerator pairs = m_map.GetEnumerator();
					while (pairs.MoveNext())
					{
						IXPDictionaryEntry pair = pairs.GetCurrentDictionaryEntry();

						string name = (string) pair.GetKey();
						object entryTime = pair.GetValue();
						long entryTimeVal = XPConvert.ToLong(entryTime);
						// For example, at time 10000 with allowedStaleMillis 3000 the cutoff is
						// 7000: a name last seen at 7000 is kept and one seen at 6999 is dropped.
						if (allowedStaleMillis < 0 || entryTimeVal >= earliestTime)
						{
							entries.Add(name);
						}
					}
				}
				return entries;
			}
		}
	}

}
