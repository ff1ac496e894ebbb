/*
 * Offers receiver-side operations as static methods: setting the receiver interface, adding,
 * listing and removing server applications, saving and loading settings, a global enable switch,
 * and discovery broadcasts. Each call passes through to the receive manager, the config file
 * reader or the discovery messages. Some methods catch exceptions, log them and return null or
 * nothing instead of throwing.
 */
using System;
using XPElement = com.dalrilia.openfoundation.xml.dom.XPElement;
using ReceiverConfigFile = com.dalrilia.openlog.impl.receiver.ReceiverConfigFile;
using OLReceiveManager = com.dalrilia.openlog.impl.receiver.OLReceiveManager;
using OpenLogException = com.dalrilia.openlog.impl.OpenLogException;
using LogLogger = com.dalrilia.openlog.impl.util.LogLogger;
using SenderApplication = com.dalrilia.openlog.impl.SenderApplication;
using DiscoveryMessages = com.dalrilia.openlog.impl.messages.DiscoveryMessages;

namespace com.dalrilia.openlog.receiver
{
	abstract public class OpenLogClientService
	{
		public OpenLogClientService()
		{
		}

		/// <summary>
		/// An OpenLogException from the manager is logged at error level and not rethrown.
		/// </summary>
		public static void SetReceiverInterface(OpenLogReceiverInterface receiver)
		{
			try
			{
				OLReceiveManager.setReceiverInterface(receiver);
			}
			catch(OpenLogException e)
			{
				LogLogger.printStackTrace(LogLogger.ERROR, e);
			}
		}

        /// <summary>
        /// A null or empty name falls back to the process user name. The server is defined enabled
        /// and not restricted to local, and any exception is logged and gives null.
        /// </summary>
        public static OpenLogServer AddServer(System.String applicationName)
		{
			if(null == applicationName || applicationName.Equals(""))
				applicationName = SenderApplication.getDefaultApplicationName();
			
			try
			{
				bool isEnabled = true;
				bool restrictedToLocal = false;
				OpenLogServer appHandle = OLReceiveManager.defineApplication(applicationName, isEnabled, restrictedToLocal);
				return appHandle;
			}
			catch(System.Exception ex)
			{
				LogLogger.printStackTrace(LogLogger.ERROR, ex);
				return null;
			}
		}

		public static void  RemoveServer(System.String strOpenLogApplication)
		{
			OLReceiveManager.removeApplication(strOpenLogApplication);
		}
		
		public static void  RemoveAllServers()
		{
			OLReceiveManager.removeAllApplications();
		}

        public static OpenLogServer[] GetServers()
		{
			return OLReceiveManager.getApplications();
		}

		/// <summary>
		/// Any exception is logged at error level and not rethrown.
		/// </summary>
		public static void  SaveSettings(System.String strFileName)
		{
			try
			{
				OLReceiveManager.saveToConfigFile(strFileName);
			}
			catch(System.Exception e)
			{
				LogLogger.logMessage(LogLogger.ERROR, "Exception while saving settings.", e);
			}
		}

		/// <summary>
		/// Unlike SaveSettings, exceptions are not caught here.
		/// </summary>
		public static bool LoadSettings(System.String strFileName, bool bMonitorForChanges)
		{
			return OLReceiveManager.loadFromConfigFile(strFileName, bMonitorForChanges);
		}

		public static void Enable(bool enable)
		{
			OLReceiveManager.globalOverrideEnable(enable);
		}
		
		public static bool IsEnabled()
		{
			return OLReceiveManager.isGloballyEnabled();
		}
		
        /// <summary>
        /// Builds an application from a filters XML element in the disabled state; any exception is
        /// logged and gives null.
        /// </summary>
        public static OpenLogServer constructDisabledServerInstance(XPElement filtersElement)
		{
			try
			{
				bool isEnabledOnCreation = false;
				return ReceiverConfigFile.defineApplicationFromElement(filtersElement, isEnabledOnCreation);
			}
			catch(System.Exception ex)
			{
				LogLogger.logMessage(LogLogger.ERROR, "Processing filters XML element", ex);
				return null;
			}
		}

		public static void BroadcastDiscoveryMessage()
		{
			DiscoveryMessages.broadcastDiscoveryMessage();
		}

		/// <summary>
		/// The staleness limit is in milliseconds and is passed straight through to the discovery
		/// lookup.
		/// </summary>
		public static System.String [] GetDiscoveredNames(long allowedStaleMillis)
		{
			return DiscoveryMessages.getDiscoveredNames(allowedStaleMillis);
		}
	}
}
