using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog;
using com.dalrilia.openlog.impl.messages;
using com.dalrilia.openlog.impl.transport;
using com.dalrilia.openlog.receiver;
using com.dalrilia.pmb.impl;

namespace com.dalrilia.openlog.impl.receiver
{
	/// <summary>
	/// This class manages the incoming filter and log messages at the receiver.
	/// </summary>
	public class ReceiverMessageManager
	{
        /// <summary>
        /// Shared by every application registered on this receiver. It is set only through
        /// setReceiverInterface and stays null until that method gets a non-null interface.
        /// </summary>
        private static LogMessageHandler m_logMessageHandler;

		
		//	=====================
		//	public 
		//	constructors
		//	=====================
		
        public ReceiverMessageManager()
		{
		}// ReceiverMessageManager() 
		
		
		
		//	=====================
		//	public 
		//	static methods
		//	=====================
		
		
        /// <summary>
        /// Register the application for message transport.
        /// </summary>
		public static void  registerSenderApplication(SenderApplication application)
		{
			if ( !application.isRunningOnReceiver() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a receiver.");
			
			// The log handler must exist before registering. registerForLogMessages would
			// otherwise get a null handler, and registerWithPMB would then join the channel
			// without attaching any listener.
			if ( m_logMessageHandler == null )
				throw new OpenLogException("Before this method is called, the method setReceiverInterface() must be called with a non-null instance.");

			// Each registration gets its own filter handler bound to this application, while the
			// log handler below is shared by all applications.
			FilterMessageHandler filterMessageHandler = new FilterMessageHandler(application); // passed application reference to constructor so it can call methods that are protected to package com.dalrilia.openlog.message
			
			MessageTransport.registerForFilterMessages(application, filterMessageHandler);
			MessageTransport.registerForLogMessages(application, m_logMessageHandler);
			
		}// registerSenderApplication()
		
		
        /// <summary>
        /// Unregister the application from message transport.
        /// </summary>
		public static void  unRegisterSenderApplication(SenderApplication application)
		{
			if ( !application.isRunningOnReceiver() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a receiver.");
			
			// Leaves the application's receiver-side channel. Filter and log handlers both listen
			// on that one channel, so both stop together.
			MessageTransport.unregisterForMessages(application);
			
		}// unRegisterSenderApplication()
		
		
		
		public static void  setReceiverInterface(OpenLogReceiverInterface receiverInterface)
		{
            // A null interface leaves any previously set handler in place rather than clearing it.
            if ( receiverInterface == null )
				// not really sure what we could do here.
				return;
			
			// Replacing the handler affects only applications registered after this call. Earlier
			// registrations keep the handler instance they were given.
			m_logMessageHandler = new LogMessageHandler(receiverInterface);
			
		}// setReceiverInterface()
		
		
		public static void  sendFilterMessage(SenderApplication application, byte[] arrbMessage, bool restrictToLocalMachine)
		{
			if ( !application.isRunningOnReceiver() )
				throw new OpenLogException("This method may only be called with an applicaiton that is running on a receiver.");
			
			MessageTransport.sendFilterMessage(application, arrbMessage, restrictToLocalMachine);
		}
	}// class:ReceiverMessageManager
    
}// ns:com.dalrilia.openlog.impl.receiver
