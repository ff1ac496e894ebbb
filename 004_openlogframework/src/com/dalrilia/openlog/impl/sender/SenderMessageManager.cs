/*
 * Checks that each call comes from a sender and passes it on to MessageTransport. Each public
 * static method first throws OpenLogException unless the application reports it is running on a
 * sender. Registration hooks a FilterMessageHandler to the application's filter channel, joins
 * discovery and logs the result. Unregistering leaves that channel. Filter and log bytes are sent
 * unchanged, with the local-machine flag passed through.
 */
using System;
using com.dalrilia.openlog.impl.transport;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog.impl.sender
{

    /// <summary>
    /// handles incoming filter messages to the sender
    /// </summary>
    public class SenderMessageManager
    {
        
		////////////////////////////////////////////////////////////////////////
		//
		//                constructors
		//
		////////////////////////////////////////////////////////////////////////
		public SenderMessageManager()
		{}


		public static void  registerSenderApplication(SenderApplication application)
		{
			if ( !application.isRunningOnSender() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a sender.");
			
			com.dalrilia.openlog.impl.messages.FilterMessageHandler filterMessageHandler = new com.dalrilia.openlog.impl.messages.FilterMessageHandler(application); // pass reference in so that FilterMessageHandler can call methods that are protected to package com.dalrilia.openlog.messages.
			
			// Because isRunningOnSender is true here, MessageTransport joins the channel named
			// application name plus "2S" and routes its "FilterMsg" messages to this handler.
			MessageTransport.registerForFilterMessages(application, filterMessageHandler);
			
			// register on well-known subject for a discovery response from the receivers
			// so that we can sync defined flags
			com.dalrilia.openlog.impl.messages.DiscoveryMessages.registerAsSender();
			
			// Stays empty unless the application is restricted, so the log line ends with no
			// suffix.
			String restrictedInfo = "";
			if ( application.isRestrictedToLocal() )
				restrictedInfo += " (local machine only)";
			
			com.dalrilia.openlog.impl.util.LogLogger.logMessage(LogLogger.INFO, "Registered application name: ", application.GetApplicationName(), restrictedInfo);

		}// registerSenderApplication()
		

		public static void  unRegisterSenderApplication(SenderApplication application)
		{
			if ( !application.isRunningOnSender() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a sender.");
			
			// Leaves the same "2S" channel that registration joined.
			MessageTransport.unregisterForMessages(application);
		}// unRegisterSenderApplication()

		
		
		public static void sendFilterMessage(SenderApplication application, byte[] arrbMessage, bool restrictToLocalMachine)
		{
			if ( !application.isRunningOnSender() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a sender.");
			
			// Because the application is a sender, MessageTransport addresses filter messages to
			// the receiver channel, the application name plus "2C".
			com.dalrilia.openlog.impl.transport.MessageTransport.sendFilterMessage(application, arrbMessage, restrictToLocalMachine);
		}// sendFilterMessage()


		public static void sendLogMessage(SenderApplication application, byte[] arrbMessage, bool restrictToLocalMachine)
		{
			if ( !application.isRunningOnSender() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a sender.");
			
			// Log messages always go to the "2C" receiver channel. MessageTransport drops them,
			// logging only a debug note, when messaging is disabled on the application.
			com.dalrilia.openlog.impl.transport.MessageTransport.sendLogMessage(application, arrbMessage, restrictToLocalMachine);
		}// sendLogMessage()
    }// class:SenderMessageManager
}// ns:com.dalrilia.openlog.impl.sender
