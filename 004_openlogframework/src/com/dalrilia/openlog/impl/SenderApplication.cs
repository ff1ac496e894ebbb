/*
 * Holds one named application's log components, groups and custom levels, and controls whether the
 * application takes part in messaging on the sender or the receiver. All name lookups go through a
 * private container that keeps sorted caches of components, groups and custom levels. At
 * construction the container creates the root group, named by the empty string. New components and
 * non-root groups are reported to the send manager on the sender, while on the receiver each new
 * component gets the application's per-level default settings. The expiry, messaging and
 * local-only settings and the defaults are read and written under a lock on the application
 * object, and the container takes the same lock while it applies the defaults.
 */
using System;
using XPArrayList = com.dalrilia.openfoundation.util.XPArrayList;
using XPHashtable = com.dalrilia.openfoundation.util.XPHashtable;
using XPStringUtility = com.dalrilia.openfoundation.util.XPStringUtility;
using OKLogLevels = com.dalrilia.openkernel.log.OKLogLevels;
using OKLogBadParameterException = com.dalrilia.openkernel.log.OKLogBadParameterException;
using IOKLogMetadataCallback = com.dalrilia.openkernel.log.metadata.IOKLogMetadataCallback;
using StringUtils = com.dalrilia.openlog.impl.util.StringUtils;
using XPUtils = com.dalrilia.openlog.impl.util.XPUtils;
using LogLogger = com.dalrilia.openlog.impl.util.LogLogger;
using SortedComponentCache = com.dalrilia.openlog.impl.util.cache.SortedComponentCache;
using SortedGroupCache = com.dalrilia.openlog.impl.util.cache.SortedGroupCache;
using SortedFlagCache = com.dalrilia.openlog.impl.util.cache.SortedFlagCache;
using ObjectBooleanPair = com.dalrilia.openlog.impl.util.cache.ObjectBooleanPair;
using CustomLogLevel = com.dalrilia.openlog.impl.levels.CustomLogLevel;
using StandardLevelUtils = com.dalrilia.openlog.impl.levels.StandardLevelUtils;
using OLReceiveManager = com.dalrilia.openlog.impl.receiver.OLReceiveManager;
using OLSendManager = com.dalrilia.openlog.impl.sender.OLSendManager;
using IOKLogLevel = com.dalrilia.openkernel.log.IOKLogLevel;
using OpenLogServer = com.dalrilia.openlog.receiver.OpenLogServer;
using OpenLogServerComponent = com.dalrilia.openlog.receiver.OpenLogServerComponent;
using OpenLogServerGroup = com.dalrilia.openlog.receiver.OpenLogServerGroup;

namespace com.dalrilia.openlog.impl
{
	public class SenderApplication:OLObject, OpenLogServer
	{
		/// <summary>
		/// The name must pass validation with empty content disallowed and must not contain '/'.
		/// Flag expiry starts on only when running on the sender.
		/// </summary>
		public SenderApplication(System.String applicationName, IAppManagerHandle appManager)
		{
			bool bAllowEmptyContent = false;
			StringUtils.validateOpenLogName(applicationName, bAllowEmptyContent);
			
			if(- 1 != XPStringUtility.IndexOf(applicationName, '/'))
				throw new com.dalrilia.openkernel.log.OKLogInvalidNameException("The name of an OpenLog application may not include the forward slash character.");
			
			m_objectName = applicationName;
			m_runningOnSender = appManager.isRunningOnSender();
			
			// The container builds the root group right away, so by the time the constructor
			// returns the application already has it.
			m_componentContainer = new ApplicationComponents(this);
			
			m_doFlagsExpire = m_runningOnSender;
			m_isMessagingEnabled = true;
			m_isRestrictedToLocal = false;
			m_metadataCallbackList = new XPArrayList(10);
		}

		virtual public bool doFlagsExpire()
		{
			lock(this)
			{
				return m_doFlagsExpire;
			}
		}
		
		virtual public void  setFlagsExpire(bool b)
		{
			lock(this)
			{
				m_doFlagsExpire = b;
			}
		}
		
		virtual public bool isMessagingEnabled()
		{
			lock(this)
			{
				return m_isMessagingEnabled;
			}
		}
		
		/// <summary>
		/// The old value is swapped under the lock, but registration runs outside it. Going from
		/// enabled to disabled unregisters the application, going from disabled to enabled
		/// registers it, and setting the same value again does nothing. The sender or receive
		/// manager is used depending on where this runs. Manager exceptions are only logged at
		/// debug level, so the flag stays changed even when registration fails.
		/// </summary>
		virtual public void  setMessagingEnabled(bool b)
		{
			bool wasEnabled;
			lock(this)
			{
				wasEnabled = m_isMessagingEnabled;
				m_isMessagingEnabled = b;
			}
			
			try
			{
				// If is no longer enable, unregister.
				if(wasEnabled && !b)
				{
					if(m_runningOnSender)
						OLSendManager.unregisterApplication(this.m_objectName);
					else
						OLReceiveManager.unregisterApplication(this.m_objectName);
				}
				
				// If was disabled and is now enabled, re-register.
				if(!wasEnabled)
				{
					if(b)
					{
						if(m_runningOnSender)
							OLSendManager.registerApplication(m_objectName);
						else
							OLReceiveManager.registerApplication(m_objectName);
					}
				}
			}
			catch (System.Exception ex)
			{
				LogLogger.printStackTrace(LogLogger.DEBUG, ex);
			}
		}
		
		virtual public bool isRestrictedToLocal()
		{
			lock(this)
			{
				return m_isRestrictedToLocal;
			}
		}
		
		virtual public void setRestrictedToLocal(bool b)
		{
			lock(this)
			{
				m_isRestrictedToLocal = b;
			}
		}
		
		/// <summary>
		/// If the process user name comes back null, "Uninitialized" is used instead.
		/// </summary>
		public static System.String getDefaultApplicationName()
		{
			System.String name;
			
			if(null == (name = XPUtils.GetUserNameProcessIsRunningUnder()))
				name = "Uninitialized";
			
			return name;
		}
		
		/// <summary>
		/// Ignored on the sender. Only the eight standard levels, compared by reference, have a
		/// default; any other level is ignored. The new value affects only components created
		/// later, in defineComponent.
		/// </summary>
		public virtual void SetDefaultEnabled(IOKLogLevel level, bool enabled)
		{
			if( m_runningOnSender )
				return;
			
			lock(this)
			{
				if( OKLogLevels.ACTION == level )
					m_defaultActionEnabled = enabled;
				else if( OKLogLevels.DEBUG == level )
					m_defaultDebugEnabled = enabled;
				else if( OKLogLevels.ERROR == level )
					m_defaultErrorEnabled = enabled;
				else if( OKLogLevels.FATAL == level )
					m_defaultFatalEnabled = enabled;
				else if( OKLogLevels.FUNCTION == level )
					m_defaultFunctionEnabled = enabled;
				else if( OKLogLevels.INFO == level )
					m_defaultInfoEnabled = enabled;
				else if( OKLogLevels.PERFORMANCE == level )
					m_defaultPerformanceEnabled = enabled;
				else if( OKLogLevels.WARN == level )
					m_defaultWarningEnabled = enabled;
			}
		}

        /// <summary>
        /// Goes through defineComponent, so asking for a name that doesn't exist yet creates that
        /// component.
        /// </summary>
        public virtual OpenLogServerComponent GetServerComponent(System.String strComponentName)
        {
            return this.defineComponent(strComponentName);
        }

        public virtual System.String GetApplicationName()
        {
            return this.GetName();
        }

        /// <summary>
        /// Sender only: on the receiver this throws. Returns the sum of the counts cleared by each
        /// component.
        /// </summary>
        public virtual int clearExpiredFlags(int expiredSeconds)
		{
			if(!m_runningOnSender)
				throw new OpenLogException("This method may only be called on a SenderApplication that is running on a sender.");
			
			return m_componentContainer.clearExpiredFlags(expiredSeconds);
		}


        public virtual OpenLogServerGroup GetServerRootGroup()
        {
            return this.getRootGroup();
        }

        /// <summary>
        /// Goes through the root group, so on the receiver this may also send a throttled GET GROUP
        /// request.
        /// </summary>
        public virtual OpenLogServerComponent[] GetComponents()
        {
            return this.getRootGroup().GetServerComponents();
        }

		virtual public bool isRunningOnSender()
		{
			return m_runningOnSender;
		}


		virtual public bool isRunningOnReceiver()
		{
			return (!m_runningOnSender);
		}
		
		virtual public OLComponent defineComponent(System.String componentName)
		{
			return this.m_componentContainer.defineComponent(componentName);
		}

		virtual public OLGroup defineGroup(System.String groupName)
		{
			return this.m_componentContainer.defineGroup(groupName);
		}

		virtual public IOKLogLevel defineFlag(System.String flagName)
		{
			return this.m_componentContainer.defineFlag(flagName);
		}

		virtual public OLGroup getRootGroup()
		{
			return this.m_componentContainer.getRootGroup();
		}
		
		virtual public CustomLogLevel[] getCustomFlags()
		{
			return this.m_componentContainer.getCustomFlags();
		}
		
		virtual public OLComponent[] getAllComponents()
		{
			return this.m_componentContainer.getAllComponents();
		}

		virtual public OLGroup[] getAllNonRootGroups()
		{
			return this.m_componentContainer.getAllNonRootGroups();
		}
		
		/// <summary>
		/// Same as setMessagingEnabled, including registering or unregistering with the manager.
		/// </summary>
		virtual public void Enable(bool enable)
		{
			this.setMessagingEnabled(enable);
		}
		
		virtual public bool IsEnabled()
		{
			return this.isMessagingEnabled();
		}
		
		internal virtual OLComponent[] getComponentSubset(XPHashtable setOfIDs)
		{
			return this.m_componentContainer.getComponentSubset(setOfIDs);
		}
		
		internal virtual OLGroup[] getGroupSubset(XPHashtable setOfIDs)
		{
			return this.m_componentContainer.getGroupSubset(setOfIDs);
		}

		/// <summary>
		/// Null is rejected with OKLogBadParameterException; anything else is appended to the list.
		/// </summary>
		virtual public void addMetadataCallback(IOKLogMetadataCallback callback)
		{
			if( null == callback )
				throw new OKLogBadParameterException("callback is null");

			m_metadataCallbackList.Add(callback);
		}

		virtual public void removeMetadataCallback(IOKLogMetadataCallback callback)
		{
			if( null == callback )
				throw new OKLogBadParameterException("callback is null");

			m_metadataCallbackList.Remove(callback);
		}

		virtual public XPArrayList getMetadataCallbacks()
		{
			// Returns the field itself, so callers see later additions and removals.
			return m_metadataCallbackList;
		}


		/// <summary>
		/// Receiver-side defaults given to each new component: warn, error, fatal and action start
		/// on; debug, info, function and performance start off.
		/// </summary>
		private bool m_defaultDebugEnabled = false;
		private bool m_defaultInfoEnabled = false;
		private bool m_defaultWarningEnabled = true;
		private bool m_defaultErrorEnabled = true;
		private bool m_defaultFatalEnabled = true;
		private bool m_defaultActionEnabled = true;
		private bool m_defaultFunctionEnabled = false;
		private bool m_defaultPerformanceEnabled = false;

		private bool m_runningOnSender;
		private ApplicationComponents m_componentContainer;
		private XPArrayList m_metadataCallbackList;

		/// <summary>
		/// Read and written only under lock(this) in their accessors.
		/// </summary>
		private bool m_doFlagsExpire;
		private bool m_isMessagingEnabled;
		private bool m_isRestrictedToLocal;
		
		
		// Manages OpenLog components for this application.
		private class ApplicationComponents
		{
			private SenderApplication m_owningApplication;
			private SortedComponentCache m_componentCache;
			private SortedGroupCache m_groupCache;
			private OLGroup m_rootGroup;
			private SortedFlagCache m_customFlagCache;
			/// <summary>
			/// Both caches get an ApplicationHandle, the same handle type that OLGroup's
			/// constructor uses to reach its application.
			/// </summary>
			internal ApplicationComponents(SenderApplication owningApplication)
			{
				m_componentCache = new SortedComponentCache(50, new ApplicationHandle(owningApplication));
				m_groupCache = new SortedGroupCache(50, new ApplicationHandle(owningApplication));
				m_customFlagCache = new SortedFlagCache(20);
				
				m_owningApplication = owningApplication;
				// m_rootGroup is still null here, so defineGroup skips its early return and
				// creates the root group through the cache.
				m_rootGroup = this.defineGroup("");
			}
			
			internal virtual OLGroup getRootGroup()
			{
				return m_rootGroup;
			}
			
			internal virtual OLComponent[] getComponentSubset(XPHashtable setOfIDs)
			{
				return m_componentCache.getComponentSubset(setOfIDs);
			}
			
			internal virtual OLGroup[] getGroupSubset(XPHashtable setOfIDs)
			{
				return m_groupCache.getGroupSubset(setOfIDs);
			}
			
			
			internal virtual CustomLogLevel[] getCustomFlags()
			{
				return m_customFlagCache.getFlags();
			}
			
			/// <summary>
			/// A null name gives null. The name is upper-cased before the standard-level lookup, so
			/// "debug" returns the standard DEBUG level. Other names go to the custom-level cache
			/// with both the upper-case form and the original spelling.
			/// </summary>
			internal virtual IOKLogLevel defineFlag(System.String flagName)
			{
				if(null == flagName)
					return null;
				
				System.String upperCase = XPStringUtility.ToUpperCase(flagName);
				IOKLogLevel existingLevel = StandardLevelUtils.getStandardLevelByName(upperCase);
				if(null != existingLevel)
					return existingLevel;
				
				ObjectBooleanPair pair = m_customFlagCache.defineFlag(upperCase, flagName);
				existingLevel = (CustomLogLevel) pair.getObject();
				bool bWasCreated = pair.getBoolean();
				return existingLevel;
			}
			
			internal virtual OLComponent defineComponent(System.String componentName)
			{
				// The pair holds the component and whether this call created it; an existing
				// component is returned without changes.
				ObjectBooleanPair p = m_componentCache.defineComponent(componentName);
				OLComponent nextComponent = (OLComponent) p.getObject();
				
				if(p.getBoolean())
				{
					// On the sender a new component is reported to the send manager; on the
					// receiver it gets the per-level defaults instead.
					if(m_owningApplication.m_runningOnSender)
						OLSendManager.onComponentCreated(nextComponent);
					else
					{
						// Component is new and we are running on the receiver.
						lock(m_owningApplication)
						{
							// Holding the application lock stops SetDefaultEnabled from changing
							// defaults partway through, so the component gets one consistent set.
							nextComponent.EnableDebug(m_owningApplication.m_defaultDebugEnabled);
							nextComponent.EnableInfo(m_owningApplication.m_defaultInfoEnabled);
							nextComponent.EnableWarn(m_owningApplication.m_defaultWarningEnabled);
							nextComponent.EnableError(m_owningApplication.m_defaultErrorEnabled);
							nextComponent.EnableFatal(m_owningApplication.m_defaultFatalEnabled);
							nextComponent.EnableAction(m_owningApplication.m_defaultActionEnabled);
							nextComponent.EnableFunction(m_owningApplication.m_defaultFunctionEnabled);
							nextComponent.EnablePerformance(m_owningApplication.m_defaultPerformanceEnabled);
						}
					}
				}
				return nextComponent;
			}
			
			internal virtual OLGroup defineGroup(System.String groupName)
			{
				// Null is treated as the empty name, which means the root group.
				if(null == groupName)
					groupName = "";
				
				bool isRootGroup = "".Equals(groupName);
				
				// After construction the empty name always maps to the stored root group.
				if(isRootGroup && m_rootGroup != null)
				{
					return m_rootGroup;		// Return the root group unless this function was called from constructor.
				}
				
				ObjectBooleanPair p = m_groupCache.defineGroup(groupName);
				OLGroup theGroup = (OLGroup) p.getObject();
				bool boolIsNewObject = p.getBoolean();
				
				// Only new non-root groups on the sender are reported; the root group never is.
				if(boolIsNewObject && !isRootGroup && m_owningApplication.m_runningOnSender)
				{
					OLSendManager.onGroupCreated(theGroup);
				}

				return theGroup;
			}
			
			internal virtual int clearExpiredFlags(int expiredSeconds)
			{
				// Walks every component of the application, not only the members of some group.
				OLComponent[] arrComponents = this.getAllComponents();
				int numComponents = arrComponents.Length;
				
				int totalNumCleared = 0;
				
				for(int i = 0; i < numComponents; i++)
				{
					OLComponent currentComponent = arrComponents[i];
					totalNumCleared += currentComponent.clearExpiredFlags(expiredSeconds);
				}
				
				return totalNumCleared;
			}
			
			internal virtual OLComponent[] getAllComponents()
			{
				return m_componentCache.getcomponents();
			}
			
			internal virtual OLGroup[] getAllNonRootGroups()
			{
				return m_groupCache.getGroups();
			}
		}
		
		/// <summary>
		/// Lets the caches and groups reach the application through IApplicationHandle.
		/// </summary>
		private class ApplicationHandle : IApplicationHandle
		{
			private SenderApplication m_application;
			internal ApplicationHandle(SenderApplication application)
			{
				m_application = application;
			}
			
			public virtual SenderApplication getApplication()
			{
				return m_application;
			}
		} // ApplicationHandle
	}
}
