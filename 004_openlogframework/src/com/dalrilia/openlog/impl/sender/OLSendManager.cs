using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.messages;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.impl.util.cache;

namespace com.dalrilia.openlog.impl.sender
{
	

	/// <summary>
	/// sender side entry in to openlog.
	/// </summary>
	public class OLSendManager
	{
		////////////////////////////////////////////////////////////////////////
		//
		//                Private Member Variables
		//
		////////////////////////////////////////////////////////////////////////
		private const int EXPIRED_FLAG_CLEANUP_LOOP_SLEEP_MILLIS = 5000;
        /// <summary>
        /// Passed to clearExpiredFlags on every pass. With the 5000 ms loop, a stale flag survives
        /// about four passes before it is cleared.
        /// </summary>
        private const int EXPIRED_FLAG_ALLOWED_STALE_SECONDS = 22;
        /// <summary>
        /// Every sender application defined in this process, looked up by name. It is created with
        /// capacity 50 in the static constructor.
        /// </summary>
        private static SortedApplicationCache m_applicationCache;
		private static XPThread m_CleanUpThread;


		////////////////////////////////////////////////////////////////////////
		//
		//                constructor
		//
		////////////////////////////////////////////////////////////////////////
		public OLSendManager()
		{}// OLSendManager()


		////////////////////////////////////////////////////////////////////////
		//
		//          initialize static - OLSendManager
		//
		////////////////////////////////////////////////////////////////////////
		static OLSendManager()
		{
			// since the pmb might not get initialized, the logger call will be
			// ignored.
			m_applicationCache = new SortedApplicationCache(50, new SendManagerHandle());

			// The thread object must exist before startExpiredFlagsCleanupThread runs, because
			// that method locks on it.
			m_CleanUpThread = new XPThread(new ExpiredFlagsCleanUpThread());
			
			LogLogger.isDebugEnabled();
			startExpiredFlagsCleanupThread();
		}// 


		////////////////////////////////////////////////////////////////////////
		//
		//                public static methods
		//
		////////////////////////////////////////////////////////////////////////
		
        /// <summary>
		/// called to fire a log message.
        /// </summary>
		public static void sendLogMessage(SenderApplication application, OpenLogMessageImpl message)
		{
			byte[] byteArray = message.Serialize();
			bool restrictToLocal = application.isRestrictedToLocal();
			
			// SenderMessageManager throws OpenLogException for an application not running on a
			// sender. Unlike the filter path below, this method lets that exception reach the
			// caller.
			SenderMessageManager.sendLogMessage(application, byteArray, restrictToLocal);
		}// sendLogMessage()
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public static
		//                method - sendFilterMessageToReceiver
		//
		////////////////////////////////////////////////////////////////////////
		public static void  sendFilterMessageToReceivers(SenderApplication application, byte[] arrbMessage)
		{
			bool restrictToLocal = application.isRestrictedToLocal();
			try
			{
				SenderMessageManager.sendFilterMessage(application, arrbMessage, restrictToLocal);
			}
			catch (OpenLogException e)
			{
				// A failed filter send is only logged at DEBUG; the caller never sees the
				// exception.
				LogLogger.printStackTrace(LogLogger.DEBUG, e);
			}
		}// sendFilterMessageToReceiver()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public static
		//                method - onComponentCreated
		//
		////////////////////////////////////////////////////////////////////////
		
        /// <summary>
		/// called at component creation to send out any global configuration/
		/// filtering that should apply to all openlog components like
		/// <li>how to treat a component with no configuration/filtering assigned</li>
		/// <li>should we filter on thread name or thread group name and what is the criteria</li>
		/// <li>should we send log messages as the below message using packetize</li>
		/// <li>should our log messages be sent using serialize</li>
        /// </summary>
		public static void  onComponentCreated(OLComponent component)
		{
			// this method can only be called before the component is returned to the user in
			// order to eliminate any weird timing issues.  Therefore we will absolutely have a handle on
			// the application instance.
			if (component == null)
				return;

			SenderApplication application = component.getOwningApplication();
			// Applications not running on a sender get no global configuration here.
			if ( ! application.isRunningOnSender() )
				return;
			
			String applicationName = application.GetName();

			// Reference comparison. A component whose application is not the exact instance cached
			// under its name is ignored. This includes instances from
			// getDisabledApplicationInstance, which are never cached.
			if ( application != m_applicationCache.getApplication(applicationName) )
				return;

			if ( application.isMessagingEnabled() )
			{
				// this is a special case required by BS/Agent communication, where the component
				// is defined before the Agent comes online.
				string componentName = component.GetName();
				LogLogger.logMessage(LogLogger.DEBUG, "Sending DEFINE GROUP message because new component was created: ", componentName);
				// The define-group message goes out before the component's levels are enabled.
				FilterMessageUtilities.sendDefineGroupMessageToReceivers(application.getRootGroup());

				LogLogger.logMessage(LogLogger.DEBUG, "Enabling all flags on newly created component: ", componentName);
				component.EnableAllLevels(true);
			}// if ( application.isMessagingEnabled() )
		}// onComponentCreated()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public static
		//                method - onGroupCreated
		//
		////////////////////////////////////////////////////////////////////////
		
        /// <summary>
		/// Called when a group is created.
        /// </summary>
		public static void onGroupCreated(OLGroup group)
		{
		}


        /// <summary>
        /// returns a new application instance with messaging disabled.
        /// </summary>
        public static SenderApplication getDisabledApplicationInstance()
        {
            // The millisecond time makes the name differ between calls, e.g. "Disabled-123456".
            // The instance is not added to the cache, so two calls in the same millisecond do not
            // collide there.
            var strTime = XPSystem.GetCurrentTimeMilliSec();
            String name = "Disabled-" + strTime;
            
            SenderApplication senderApp = new SenderApplication(name, new SendManagerHandle());
            senderApp.setMessagingEnabled(false);
            return senderApp;
        }// getDisabledApplicationInstance()


        public static SenderApplication defineApplication(String applicationName, bool messagingEnabled, bool restrictedToLocal)
		{
            // Slashes become dots before the lookup, so "a/b" and "a.b" resolve to the same cached
            // application.
            if (-1 != XPStringUtility.IndexOf(applicationName, '/'))
                applicationName = StringUtils.replaceChar(applicationName, '/', '.');
				

			ObjectBooleanPair defineApplication = m_applicationCache.defineApplication(applicationName);
			SenderApplication application = (SenderApplication)defineApplication.getObject();
			bool bCreated = defineApplication.getBoolean();
			
			// Both flags are applied on every call, also to an existing application. A later
			// define therefore overwrites the settings of an earlier one.
			application.setMessagingEnabled(messagingEnabled);
			application.setRestrictedToLocal(restrictedToLocal);
			
			// Transport registration happens only when this call created the application and
			// messaging is enabled. Redefining an existing application with messaging turned on
			// does not register it.
			if ( bCreated )
			{
				if ( messagingEnabled )
				{
					try
					{
						registerApplication(application);
					}
					catch (Exception e)
					{
						// On a registration failure the application is still cached and returned,
						// but it is not registered.
						LogLogger.printStackTrace(LogLogger.INFO, e);
					}
				}// if ( messagingEnabled )
			}// if ( bCreated )
			
			return application;
		}// defineApplication()
		
		
		public static void registerApplication(String applicationName)
		{
			// Unknown names are ignored without error.
			SenderApplication application = getApplication(applicationName);
			if ( application != null )
				registerApplication(application);
		}// registerApplication()
		
		
		/// <summary>
        /// Register a sender application for message transport
        /// </summary>
		private static void registerApplication(SenderApplication application)
		{
            SenderMessageManager.registerSenderApplication(application);
        }


		public static void unregisterApplication(String applicationName)
		{
			SenderApplication application = getApplication(applicationName);
			if ( application != null )
				unregisterApplication(application);
		}// unregisterApplication()
		
		
		/// <summary>
		/// Unregister a sender application from message transport
		/// </summary>
		private static void unregisterApplication(SenderApplication application)
		{
			SenderMessageManager.unRegisterSenderApplication(application);
		}

		/// <summary>
		/// Remove a sender application from the cache and unregister it from message transport
		/// </summary>
		private static void  removeApplication(SenderApplication application)
		{
			// The cache entry under this name is removed whatever instance it holds. The
			// application leaves transport only when the removed entry is this very instance.
			SenderApplication removedApp = m_applicationCache.removeApplication(application.GetName());
			if ( application == removedApp )
			{
				try
				{
					unregisterApplication(application);
				}
				catch (Exception e)
				{
					// Unregister errors are logged at DEBUG and swallowed, so the cache removal
					// still stands.
					LogLogger.printStackTrace(LogLogger.DEBUG, e);
				}
			}
		}// removeApplication()
		
		
		public static SenderApplication getApplication(String applicationName)
		{
			return m_applicationCache.getApplication(applicationName);
		}// getApplication()
		
		
		public static SenderApplication[] getApplications()
		{
			return m_applicationCache.getApplications();
		}// getApplications()
		

		////////////////////////////////////////////////////////////////////////
		//
		//                private static methods
		//
		////////////////////////////////////////////////////////////////////////
		private static void startExpiredFlagsCleanupThread()
		{
			// Locks on the thread object, and the IsAlive check keeps a repeated call from
			// starting the thread twice.
			lock (m_CleanUpThread)
			{
				if (!m_CleanUpThread.IsAlive())
				{
					// A background thread, so it does not keep the process alive, and it runs at
					// lowest priority.
					m_CleanUpThread.SetBackground(true);
					m_CleanUpThread.SetName("Expired flag clean-up thread");
					m_CleanUpThread.SetPriority(XPThreadPriority.LOWEST);
					m_CleanUpThread.Start();
				}
			}
		}
		
		


		////////////////////////////////////////////////////////////////////////
		//
		//          inner class ExpiredFlagsCleanUpThread
		//
		////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////
		//
		/// <summary>
		/// expired flag cleanup thread
		/// </summary>
		//
		////////////////////////////////////////////////////////////////////////
		private class ExpiredFlagsCleanUpThread: IXPRunnable
		{
			////////////////////////////////////////////////////////////////////////
			//
			//                public methods
			//
			////////////////////////////////////////////////////////////////////////
			////////////////////////////////////////////////////////////////////////
			//
			/// <summary>
			/// does the work for the expired flags cleanup thread.  at the
			/// moment, this runs every 5 seconds.
			/// </summary>
			//
			////////////////////////////////////////////////////////////////////////
			public virtual void run()
			{
				// The first scan waits twice the loop interval, 10 seconds.
				XPThread.Sleep(EXPIRED_FLAG_CLEANUP_LOOP_SLEEP_MILLIS * 2);
					
				// Runs for the life of the process. Every exception is caught, so a failure on one
				// pass does not end the thread.
				while (true)
				{
					try
					{
						SenderApplication[] applications = getApplications();
						
						// A null array counts as zero applications.
						int count = (applications == null ? 0 : applications.Length);
						for (int i = 0; i < count; i++)
						{
							SenderApplication application = applications[i];
							if (application.doFlagsExpire())
							{
								int numFlagsCleared = application.clearExpiredFlags(EXPIRED_FLAG_ALLOWED_STALE_SECONDS);
								if (LogLogger.isDebugEnabled())
								{
									LogLogger.logMessage(LogLogger.DEBUG, "Cleared " + numFlagsCleared + " flags in " + application.GetName());
								}
							}
						}
						
						// The sleep is inside the try. If a pass throws before reaching it, the
						// next pass starts without waiting.
						XPThread.Sleep(EXPIRED_FLAG_CLEANUP_LOOP_SLEEP_MILLIS);
					}
					catch (Exception)
					{
					}
				}
			}// end public void run()
		}// end private class ExpiredFlagsCleanUpThread
		
		
		/// <summary>
		/// Handle given to every application created by this manager. It answers true to
		/// isRunningOnSender in every case.
		/// </summary>
		private class SendManagerHandle : IAppManagerHandle
		{
			public virtual bool isRunningOnSender()
			{
				return true;
			}// isRunningOnSender()
		}// inner class SendManagerHandle
	}// class:OLSendManager
}// ns:com.dalrilia.openlog.impl.sender
