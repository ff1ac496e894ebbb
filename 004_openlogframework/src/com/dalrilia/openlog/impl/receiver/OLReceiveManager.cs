/*
 * Keeps a process-wide, static registry of sender applications on the receiving side and connects
 * it to ReceiverMessageManager and a background flag broadcaster. Applications come into the cache
 * through defineApplication. They are registered with ReceiverMessageManager only when three
 * things hold: a receiver interface has been set, the global switch is on, and the application has
 * messaging enabled. Because of that, setReceiverInterface and globalOverrideEnable re-run
 * registration for every cached application. The first successful registration starts a daemon
 * thread that pushes every application's flags every three seconds. That thread can be paused but
 * never stops.
 */
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.impl.util.cache;
using com.dalrilia.openlog.impl.messages;
using System;
namespace com.dalrilia.openlog.impl.receiver {
	public class OLReceiveManager {
		private const int FLAG_BROADCAST_LOOP_SLEEP_MILLIS = 3000;
		/// <summary>
		/// Besides running the broadcast loop, this thread object is the lock that guards the pause
		/// flag and the start check.
		/// </summary>
		private static XPThread m_flagBroadcastThread = new XPThread(new FlagBroadcastThread());
		private static bool m_isFlagBroadCastThreadPaused = false;
		private static SortedApplicationCache m_applicationCache = new SortedApplicationCache(50, new ReceiveManagerHandle());
		private static bool m_isReceiverInterfaceSet = false;
		private static bool m_globallyEnabled = true;
		private static Object m_globalEnableLock = new Object();
		static OLReceiveManager()
		{
			LogLogger.isDebugEnabled();
		}
		/// <summary>
		/// The loop never exits. It sleeps before each round, so the first broadcast comes 3000 ms
		/// after start, and any exception is logged and the loop continues.
		/// </summary>
		private class FlagBroadcastThread : IXPRunnable {
			public virtual void run() {
				while (true) {
					try {
						XPThread.Sleep(FLAG_BROADCAST_LOOP_SLEEP_MILLIS);
						// The lock is held for the whole broadcast, so calls to pause or unpause
						// wait until a round in progress finishes.
						lock (m_flagBroadcastThread) {
							if (!m_isFlagBroadCastThreadPaused) {
								sendFlagSetMessages();
							} else {
								LogLogger.logMessage(LogLogger.DEBUG, "Flag broadcast thread is paused.");
							}
						}
					} catch (Exception e) {
						LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_WARN, e);
					}
				}
			}
		}
		/// <summary>
		/// Reports false from isRunningOnSender, which marks applications built here as
		/// receiver-side.
		/// </summary>
		private class ReceiveManagerHandle : IAppManagerHandle {
			public virtual bool isRunningOnSender() {
				return false;
			}
		}
		/// <summary>
		/// Builds an application directly rather than through the cache, with messaging off and a
		/// name made of "Disabled-" plus the current time in milliseconds.
		/// </summary>
		public static SenderApplication getDisabledApplicationInstance() {
			String name = "Disabled-" + XPSystem.GetCurrentTimeMilliSec();
			SenderApplication returnedApplication = null;
			returnedApplication = new SenderApplication(name, new ReceiveManagerHandle());
			returnedApplication.setMessagingEnabled(false);
			return returnedApplication;
		}
		public static SenderApplication defineApplication(String applicationName, bool messagingEnabled, bool restrictedToLocal) {
			// Any '/' in the name is passed to replaceChar to become '.', so both spellings
			// resolve to the same cache entry.
			if ((XPStringUtility.IndexOf(applicationName, '/') != -1)) {
				applicationName = StringUtils.replaceChar(applicationName, '/', '.');
			}
			// The pair holds the cached or new application and whether this call created it.
			ObjectBooleanPair returnValue = m_applicationCache.defineApplication(applicationName);
			SenderApplication returnedApplication = (SenderApplication)returnValue.getObject();
			bool appCreated = returnValue.getBoolean();
			// The settings are applied even to an existing entry, so redefining a name overwrites
			// its flags. Registration happens only when the entry is newly created; a failure
			// there is logged, not thrown.
			returnedApplication.setMessagingEnabled(messagingEnabled);
			returnedApplication.setRestrictedToLocal(restrictedToLocal);
			if (appCreated) {
				if (messagingEnabled) {
					try {
						registerApplication(returnedApplication);
					} catch (Exception ex) {
						LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_WARN, ex);
					}
				}
			}
			return returnedApplication;
		}
		public static void registerApplication(String applicationName) {
			SenderApplication application = getApplication(applicationName);
			if (application != null) registerApplication(application);
		}
		/// <summary>
		/// If any of the three conditions is false, this silently does nothing.
		/// setReceiverInterface and globalOverrideEnable call it again later.
		/// </summary>
		private static void registerApplication(SenderApplication application) {
			if (m_isReceiverInterfaceSet && m_globallyEnabled && application.isMessagingEnabled()) {
				ReceiverMessageManager.registerSenderApplication(application);
				application.GetComponents();
				// Only the first start has an effect, because the helper checks IsAlive.
				startFlagBroadcastThread();
			}
		}
		public static void unregisterApplication(String applicationName) {
			SenderApplication application = getApplication(applicationName);
			if (application != null) unregisterApplication(application);
		}
		/// <summary>
		/// An OpenLogException from unregistering is logged at DEBUG and swallowed.
		/// </summary>
		private static void unregisterApplication(SenderApplication application) {
			try {
				ReceiverMessageManager.unRegisterSenderApplication(application);
			} catch (OpenLogException ex) {
				LogLogger.printStackTrace(LogLogger.DEBUG, ex);
			}
		}
		public static SenderApplication getApplication(String applicationName) {
			return m_applicationCache.getApplication(applicationName);
		}
		public static SenderApplication[] getApplications() {
			return m_applicationCache.getApplications();
		}
		public static void removeApplication(String applicationName) {
			// The entry is taken out of the cache first; only a name that was actually found gets
			// unregistered.
			SenderApplication application = m_applicationCache.removeApplication(applicationName);
			if (application != null) unregisterApplication(application);
		}
		public static void removeAllApplications() {
			// Works on the array returned at this moment, so removing entries does not disturb the
			// iteration.
			SenderApplication[] allApps = getApplications();
			int size = (allApps == null) ? 0 : allApps.Length;
			for (int i = 0; i < size; i++) {
				SenderApplication application = allApps[i];
				removeApplication(application.GetName());
			}
		}
		public static void setReceiverInterface(com.dalrilia.openlog.receiver.OpenLogReceiverInterface receiver) {
			// A null receiver leaves all state unchanged.
			if (receiver==null)
			  return;
		  ReceiverMessageManager.setReceiverInterface(receiver);
	    // This flag is set before the loop so that the registration check in registerApplication
	    // passes for each cached application.
	    m_isReceiverInterfaceSet = true;
			// register all current configured applications with new interface
			SenderApplication[] allApps = getApplications();
			int size = (allApps == null) ? 0 : allApps.Length;
			for (int i = 0; i < size; i++) {
				SenderApplication application = allApps[i];
				registerApplication(application);
			}
	  }
		public static void sendFilterMessageToSender(SenderApplication application, byte[] arrbMessage) {	
			// Filter messages from here are always sent with local-only false.
			bool bLocalOnly = false;
			try {
				ReceiverMessageManager.sendFilterMessage(application, arrbMessage, bLocalOnly);
			} catch (OpenLogException ex) {
				LogLogger.printStackTrace(LogLogger.DEBUG, ex);
			} 
		}
		/**
		 * Loads a receivers log information from the configuration file specified. 
		 * Will also start a background thread that monitors the file for changes 
		 * if bMonitorForChanges specified to true.
		 */
		public static bool loadFromConfigFile(String strFileName, bool bMonitorForChanges) {
			bool bReturn = ReceiverConfigFile.loadFromConfigFile(strFileName);
			if (bReturn) {
				if (bMonitorForChanges) ReceiverConfigFile.startFileMonitoringThread(strFileName);
			}
			// finally send out flag messages
			if (bReturn) sendFlagSetMessages();
			return bReturn;
		}
		/**
		 * Writes the current log configuration to the file specified.
		 */
		public static void saveToConfigFile(String strFileName) {
			ReceiverConfigFile.saveToConfigFile(strFileName);
		}
		/**
		 * Use to enable or disable logging for all applications.  Turns off filter broadcast
		 * thread when set to disabled.  Sends filter messages over all when enabled.
		 */
		 public static void globalOverrideEnable(bool enable) {
			lock (m_globalEnableLock) {
				// Asking for the state that is already current returns without any work.
				if (m_globallyEnabled) if (enable) return;
				if (!m_globallyEnabled && !enable) return;
				// The flag is stored before looping because registerApplication reads it and would
				// skip every application while it is still false.
				m_globallyEnabled=enable;
				SenderApplication[] allApps = getApplications();
				int size = (allApps == null) ? 0 : allApps.Length;
				if (enable) {
					for (int i = 0; i < size; i++) {
						SenderApplication application = allApps[i];
						if (application.isMessagingEnabled()) {
							try {
								registerApplication(application);
							} catch (Exception ex) {
								LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_WARN, ex);
							}
						}
					}
					unPauseFlagBroadcastThread();
				} else {
					for (int i = 0; i < size; i++) {
						unregisterApplication(allApps[i]);
					}
					pauseFlagBroadcastThread();
				}
			}
		}
		/**
		 * Return true if logging for all applications is enabled.  All applications are
		 * enabled by default.
		 */		
		 public static bool isGloballyEnabled() {
			lock (m_globalEnableLock) {
				return m_globallyEnabled;
			}
		}
		/// <summary>
		/// A single try surrounds the loop, so an exception for one application ends this round for
		/// all the applications after it.
		/// </summary>
		private static void sendFlagSetMessages() {
			try {
					SenderApplication[] allApps = getApplications();
					int size = (allApps == null) ? 0 : allApps.Length;
					for (int i = 0; i < size; i++) {
						SenderApplication application = allApps[i];
						FilterMessageUtilities.sendAllFlagsMessageToSender(application);
					}
				} catch (Exception ex) {
					LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_WARN, ex);
				}
		}
		private static void startFlagBroadcastThread() {
			lock (m_flagBroadcastThread) {
				if (!m_flagBroadcastThread.IsAlive()) {
					m_flagBroadcastThread.SetBackground(true);
					m_flagBroadcastThread.SetPriority(XPThreadPriority.BELOW_NORMAL);
					m_flagBroadcastThread.SetName("Flag Broadcast Thread");
					m_flagBroadcastThread.Start();
				}
			}
		}
		public static void pauseFlagBroadcastThread() {
			lock (m_flagBroadcastThread) {
				m_isFlagBroadCastThreadPaused = true;
			}
		}
		public static void unPauseFlagBroadcastThread() {
			lock (m_flagBroadcastThread) {
				m_isFlagBroadCastThreadPaused = false;
			}
	   }
   }
}
