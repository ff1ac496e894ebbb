using System;
using com.dalrilia.openkernel.factory;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openlog.impl.messages;
using com.dalrilia.openlog.impl.receiver;
using com.dalrilia.openlog.impl.sender;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.pmb.impl;

namespace com.dalrilia.openlog.impl.transport
{

	/// <summary>
	/// the message transport interface for openlog.
	/// </summary>
	public class MessageTransport
	{
		/// <summary>
		/// PMB application namespace. It is also used to build the channel names printed in debug
		/// output.
		/// </summary>
		private const string STR_OPENLOG_NAMESPACE = "OpenLog";

		private const string PMB_MACHINE_NAME_TOKEN = "*";
		/// <summary>
		/// Appended to the machine token when sending is restricted to the local machine, giving
		/// "*|ttl=0".
		/// </summary>
		private const string PMB_TTL_RESTRICTION_TOKEN = "|ttl=0";
		/// <summary>
		/// A channel name is the application name plus a suffix. For application "Foo", traffic to
		/// receivers uses "Foo2C" and traffic to senders uses "Foo2S".
		/// </summary>
		private const string MESSAGE_SUFFIX_TO_RECEIVER = "2C";
		private const string MESSAGE_SUFFIX_TO_SENDER   = "2S";

		private static IOKPmbApplication m_pmb;


		public static void SetPMB(IOKPmbService pmbserv)
		{
			// Uses the same type lock as GetPMB, so an explicit set and a lazy creation cannot
			// interleave.
			lock (typeof(MessageTransport))
			{
				try
				{
					// On failure m_pmb keeps its previous value. If that is null, GetPMB later
					// falls back to the factory default.
					m_pmb = pmbserv.createApplication(STR_OPENLOG_NAMESPACE);
				}
				catch (Exception e)
				{
					LogLogger.logMessage(LogLogger.INFO, "Error while creating PMB instance.", e);
				}
			}
		}


		private static IOKPmbApplication GetPMB()
		{
			lock (typeof(MessageTransport))
			{
				// Lazy fallback for when SetPMB was never called or its creation failed.
				if (m_pmb == null)
				{
					// It's very important that this is never null.  Evidently
					// when we're not in a portal process our hook don't always work, so
					// we need a default implementation.  In this case we load up the default implementation
					// first.

					IOKPmbService pmbserv = OKPmbFactory.getInstance();

					try
					{
						m_pmb = pmbserv.createApplication(STR_OPENLOG_NAMESPACE);
					}
					catch (Exception e)
					{
						LogLogger.logMessage(LogLogger.INFO, "Error while creating PMB instance.", e);
					}
				}
            
				// Still null if the factory's createApplication threw.
				return m_pmb;
			}
		}
	
     
		

		////////////////////////////////////////////////////////////////////////
		//
		//                registerForFilterMessages
		//                public static
		//                method - registerForMessages
		//
		////////////////////////////////////////////////////////////////////////
        
		/// <param name="application">
		/// the application.
		/// </param>
		/// <param name="handler">
        /// a filter message handler instance.
		/// </param>
		////////////////////////////////////////////////////////////////////////
		public static void  registerForFilterMessages(SenderApplication application, FilterMessageHandler handler)
		{
			// A filter handler listens on its own side's channel. A sender listens on "2S", a
			// receiver on "2C".
			bool toSender = application.isRunningOnSender(); // argument is true if running on sender

            string messageCategory = "FilterMsg";

			registerForMessages(application, handler, toSender, messageCategory);

		}// registerForFilterMessages()
		

		////////////////////////////////////////////////////////////////////////
		//
		//                public static
		//                method - registerForLogMessages
		//
		////////////////////////////////////////////////////////////////////////
		//
		////////////////////////////////////////////////////////////////////////
		public static void registerForLogMessages(SenderApplication application, LogMessageHandler handler)
		{
			// Log handlers always listen on the receiver channel "2C", whatever side the
			// application runs on.
			bool toSender = false; // argument is true if running on sender

			string messageCategory = "LogMsg";

			registerForMessages(application, handler, toSender, messageCategory);

		}// registerForLogMessages()


		////////////////////////////////////////////////////////////////////////
		//
		//                private static
		//                method - registerForMessages
		//
		////////////////////////////////////////////////////////////////////////
		private static void registerForMessages(SenderApplication application, IMessageHandler handler, bool toSender, string messageCategory)
		{
			string appName =  application.GetApplicationName();
			
			// Example: application "Foo" with toSender false gives channel "Foo2C".
			string messageSuffix = toSender ? MESSAGE_SUFFIX_TO_SENDER : MESSAGE_SUFFIX_TO_RECEIVER;
			
			string applicationMessageChannelName = appName + messageSuffix;

			registerWithPMB(applicationMessageChannelName, handler, messageCategory);
		}// registerForMessages()
		

        /// <summary>
        /// Register the message handler with the PMB.
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="handler"></param>
        /// <param name="messageCategory"></param>
		public static void registerWithPMB(string groupName, IMessageHandler handler, string messageCategory)
		{
			// always should be able to join, since registering for messages is happening
			// in the constructor for the wrapper classes
			Object joinedKey = GetPMB().Join(groupName);
			
			// not sure what we could do here, because this should really never happen, but if
			// it does at least we have some diagnostic information
			if ( joinedKey == null )
			{
				// A failed join is only logged. No handler is registered and no exception reaches
				// the caller.
				Exception e = new Exception("pmb.join() failed for group name: " + groupName);
				LogLogger.printStackTrace(LogLogger.INFO, e);
			}
			else
			{
				if (LogLogger.isDebugEnabled())
				{
					string pmbChannel = Channel.ReceiverChannel(STR_OPENLOG_NAMESPACE, groupName);
					LogLogger.logMessage(LogLogger.DEBUG, "Joined PMB channel: ", pmbChannel);
				}//if (LogLogger.isDebugEnabled())


				// A null handler leaves the channel joined with no listener attached.
				if (handler != null)
				{ 
					PmbListener2OpenLogHandler listener = new PmbListener2OpenLogHandler(handler);
	
					// Handlers are keyed by channel and category. "FilterMsg" and "LogMsg" on the
					// same channel reach different handlers.
					GetPMB().RegisterHandler(groupName, messageCategory, listener);

					if (LogLogger.isDebugEnabled())
					{
						LogLogger.logMessage(LogLogger.DEBUG, "Registered PMB handler. Key=" + groupName + "." + messageCategory + " handler=" + handler.ToString());
					}
					// else LogLogger will ignore these log messages

				}// if ( handler != null )
			}// else

		}// registerWithPMB()
		



		
		////////////////////////////////////////////////////////////////////////
		//
		//                public static
		//                method - unregisterForMessages
		//
		////////////////////////////////////////////////////////////////////////
		//
		////////////////////////////////////////////////////////////////////////
		public static void unregisterForMessages(SenderApplication application)
		{
			String applicationName = application.GetApplicationName();

			bool sender = application.isRunningOnSender();
			
			// The channel is picked by the side the application runs on, matching the filter
			// registration. On a receiver this is "2C", which also carries the log handler.
			String messageSuffix = sender ? MESSAGE_SUFFIX_TO_SENDER : MESSAGE_SUFFIX_TO_RECEIVER;
			
			String applicationMessageChannelName = applicationName + messageSuffix;

			// Leave takes only the channel name, so every category registered on that channel
			// stops together.
			GetPMB().Leave(applicationMessageChannelName);

			if ( LogLogger.isDebugEnabled() )
			{ 
				String pmbChannel = Channel.ReceiverChannel(STR_OPENLOG_NAMESPACE, applicationMessageChannelName);
				LogLogger.logMessage(LogLogger.DEBUG, "Leaving PMB group: ", pmbChannel);
			}
		}// unregisterForMessages()
		


		
		////////////////////////////////////////////////////////////////////////
		//
		//                sendFilterMessage
		//                public static
		//                method - sendFilterMessage
		//
		////////////////////////////////////////////////////////////////////////
		//	
		////////////////////////////////////////////////////////////////////////
		public static void sendFilterMessage(SenderApplication application, byte[] arrbMessage, bool restrictToLocalHost)
		{
			// Filter messages go to the opposite side. A sender writes to "2C", a receiver writes
			// to "2S".
			bool toSender = !application.isRunningOnSender();
			
			string messageCategory = "FilterMsg";
			
			sendMessage(application, toSender, messageCategory, arrbMessage, restrictToLocalHost);
		}// sendFilterMessage()
		
		

		////////////////////////////////////////////////////////////////////////
		//
		//                sendLogMessage
		//                public static
		//                method - sendLogMessage
		//
		////////////////////////////////////////////////////////////////////////
		//	
		////////////////////////////////////////////////////////////////////////
		public static void sendLogMessage(SenderApplication application, byte[] arrbMessage, bool restrictToLocalHost)
		{
			// Log messages always go to the receiver channel.
			bool toSender = false;

			string messageCategory = "LogMsg";

			sendMessage(application, toSender, messageCategory, arrbMessage, restrictToLocalHost);
		}// sendLogMessage()


		////////////////////////////////////////////////////////////////////////
		//
		//                private static
		//                method - sendMessage
		//
		////////////////////////////////////////////////////////////////////////
		private static void sendMessage(SenderApplication application, bool toSender, string messageCategory, byte[] msgContents, bool restrictToLocalHost)
		{
			string appName =  application.GetApplicationName();
			string messageSuffix = toSender ? MESSAGE_SUFFIX_TO_SENDER : MESSAGE_SUFFIX_TO_RECEIVER;
			string applicationMessageChannelName = appName + messageSuffix;



			// With messaging disabled, the message is dropped. Its size is logged only when debug
			// is on.
			if ( !application.isMessagingEnabled() )
			{
				if ( LogLogger.isDebugEnabled() )
				{
					int len = msgContents.Length;
					LogLogger.logMessage(LogLogger.DEBUG, "Messaging is disabled on application " + appName + ". NOT SENDING " + len + " bytes to " + applicationMessageChannelName);

				} // if ( LogLogger.isDebugEnabled() )
			}
			else if (application.isRunningOnReceiver() && !OLReceiveManager.isGloballyEnabled())
			{
				// Receiver-side sends are dropped while the receive manager is globally disabled,
				// even if the application itself has messaging enabled.
				if (LogLogger.isDebugEnabled())
				{
					int len = msgContents.Length;
					LogLogger.logMessage(LogLogger.DEBUG, "Messaging is globally disabled on the receiver. NOT SENDING " + len + " bytes to " + applicationMessageChannelName);

				}//if (LogLogger.isDebugEnabled())
			}
			else
			{ 
				// this is where the PMB interface is used
				
				sendOnPMB(applicationMessageChannelName, restrictToLocalHost, messageCategory, msgContents);
			}

		}// sendMessage()


		////////////////////////////////////////////////////////////////////////
		//
		//                public static
		//                method - sendOnPMB
		//
		////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// sends a message to a pmb client.
        /// </summary>
        /// <param name="destinationName">
        /// the destination channel name
        /// </param>
        /// <param name="restrictToLocalHost">
        /// whether to restrict to local machine
        /// </param>
        /// <param name="messageCategory">
        /// the pmb message category
        /// </param>
        /// <param name="arrbMessage">
        /// the message itself
        /// </param>
		////////////////////////////////////////////////////////////////////////
		public static void sendOnPMB(string destinationName, bool restrictToLocalHost, string messageCategory, byte[] arrbMessage)
		{
			// Example: restrictToLocalHost true gives machine "*|ttl=0", and false gives "*".
			string machine = PMB_MACHINE_NAME_TOKEN;

			if ( restrictToLocalHost )
				machine += PMB_TTL_RESTRICTION_TOKEN;

			GetPMB().SendToMachine(destinationName, machine, messageCategory, arrbMessage);

            if (LogLogger.isDebugEnabled())
            {
                int len = arrbMessage.Length;
                // The Channel object exists only to format this debug line; sending does not use
                // it.
                Channel channel = new Channel(STR_OPENLOG_NAMESPACE, destinationName, machine, messageCategory);
                string pmbChannel = channel.GetChannelName();
                
                string currentThreadName = XPUtils.GetThreadName();

                string strDebugMessage = "(thread " + currentThreadName + ") Sent " + len + " bytes to " + pmbChannel;
                LogLogger.logMessage(LogLogger.DEBUG, strDebugMessage);
            }
		}// sendOnPMB()
	}// class:MessageTransport



	////////////////////////////////////////////////////////////////////////
	//
	//          class - PmbListener2OpenLogHandler
	//          internal static
	//
	////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// listens for message in pmb and hands off to openlog filter message handler.
	/// </summary>
	////////////////////////////////////////////////////////////////////////
	internal class PmbListener2OpenLogHandler : IOKPmbMessageListener
	{
		private IMessageHandler m_openLogHandler;
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                constructor - PmbListener2OpenLogHandler
		//
		////////////////////////////////////////////////////////////////////////
		public PmbListener2OpenLogHandler(IMessageHandler openLogHandler)
		{
			// A null handler is rejected here, so OnMessageReceived never dereferences null.
			if (openLogHandler == null)
			{
				OpenLogException e = new OpenLogException("parameter openLogHandler is null");
				throw e;
			}
			
			m_openLogHandler = openLogHandler;
		}// PmbListener2OpenLogHandler()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - OnMessageReceived
		//
		////////////////////////////////////////////////////////////////////////
		public virtual void OnMessageReceived(IOKPmbMessage message)
		{
			byte[] byteMessage = message.GetMessage();
			string strSourceAddress = message.GetSourceName();

			if (LogLogger.isDebugEnabled())
			{
				int len = byteMessage.Length;
				LogLogger.logMessage(LogLogger.DEBUG, "Received " + len + " bytes for " + m_openLogHandler.ToString() + " from source address " + strSourceAddress);
			}
			
			// The bytes and source name are passed through unchanged, on the thread the PMB
			// delivers on.
			m_openLogHandler.OnMessageReceived(byteMessage, strSourceAddress);
		}// OnMessageReceived()
	}// class:PmbListener2OpenLogHandler
}// ns:com.dalrilia.openlog.impl.transport
