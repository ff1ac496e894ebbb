using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.log.impl.cache;
using com.dalrilia.openkernel.log.metadata;
using com.dalrilia.openkernel.log.synchronous;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.impl.messages;
using com.dalrilia.openlog.impl.metadata;
using com.dalrilia.openlog.impl.sender;
using com.dalrilia.openlog.impl.transport;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.impl.util.cache;

namespace com.dalrilia.openkernel.log.impl
{

	/// <summary>
	/// Note:
	/// 
	/// The method of enfocing parent groups automatically is not yet implemented, so is used neither by this implementation,
	/// nor by any other pieces connected with OKLog.
	/// </summary>
	/// <seealso cref= IOKLogService </seealso>
	public class OKLogService : IOKLogService
	{
		/// <summary>
		/// Both keys are required by init(IOKComponent, IOKPmbService) whenever the component has
		/// any settings at all.
		/// </summary>
		public static string SETTING_APPLICATION_NAME = "logging:server-name";

		public static string SETTING_RESTRICT_TO_LOCAL = "logging:local-only";

		/// <summary>
		/// Starts as the disabled application and is replaced by configure. OKLogGroup instances
		/// compare their cached application against this reference to detect a change.
		/// </summary>
		private SenderApplication m_application = null;

		private OKLogRootGroup m_rootGroup = null;

		private OKLogComponentCache m_componentCache = null;

		private OKLogGroupCache m_groupCache = null;

		private OKLoggerCache m_loggerCache = null;

		// ordered set
		private XPArrayList m_metadataCallbackList = null;

		public virtual SenderApplication getApplication()
		{
			return m_application;
		}


		/// <summary>
		/// Create a new OpenKernel Logging Service. A new instance of an OpenLog Service
		/// associated with this process, but without a properly configured SenderApplication.
		/// So log messages will not be trasmitted.
		/// 
		/// NB: If you intend using this always call "init" right after instantiation, otherwise instance will be disabled.
		/// 
		/// NB: An "enabled" service will be required for much of the lifetime of the framework (ie see ConsoleLogging)
		/// </summary>

		private IOKLogSynchReceiver m_consoleReceiver = null;


		/// <summary>
		/// Order matters. The caches must exist before EnableConsoleLogging, because that call
		/// registers its receiver with m_loggerCache.
		/// </summary>
		public OKLogService()
		{
			m_application = OLSendManager.getDisabledApplicationInstance();

			m_componentCache = new OKLogComponentCache(50, this);
			m_groupCache = new OKLogGroupCache(50, this);
			m_loggerCache = new OKLoggerCache(200, this);

			m_metadataCallbackList = new XPArrayList(10);

			// Any debugging mode above 0 turns on console logging at construction, before any init
			// call.
			int debuggingMode = EnvironmentUtil.getDebuggingMode();
			if (debuggingMode > 0)
			{
				EnableConsoleLogging(true, debuggingMode);
			}
		}


		/// <summary>
		/// Initialize the instance as disabled, ie do nothing
		/// </summary>
		public virtual void initAsDoNothing()
		{
		}


		/// <summary>
		/// Initialize the instance to the provided component configuration.
		/// <p>
		///   The <code>component</code> param must come from the same OKLoggingComponent instance as the invoking object
		/// </p>
		/// <p>
		///   If no app name (ie the empty string), the VM name is used.  If no app name and running in LensServer, \
		///   the product item label is used. The local host name gets appended to the app name, \
		///   "@hostname" to be precise.
		/// </p>
		/// <p>
		///   Once set, this cannot be changed in the VM
		/// </p>
		/// 
		/// </summary>

		public virtual void init(IOKComponent component, IOKPmbService pmb)
		{
			if (component == null)
			{
				throw new OKLogBadParameterException("component is null");
			}
			IOKSetting[] settings = component.querySettings();
			// A component with no settings at all is accepted. The name then stays null and
			// configure falls back to the default application name.
			int numSettings = (settings == null) ? 0 : settings.Length;
			string strApplicationName = null;
			bool bRestrictToLocal = false;
			if (numSettings > 0)
			{

				IOKSetting settingApplicationName = component.getSetting(SETTING_APPLICATION_NAME);
				if (settingApplicationName == null)
				{
					throw new OKLogBadParameterException("missing setting: " + SETTING_APPLICATION_NAME);
				}
				strApplicationName = settingApplicationName.getStringValue();

				IOKSetting settingRestrictToLocal = component.getSetting(SETTING_RESTRICT_TO_LOCAL);
				if (settingRestrictToLocal == null)
				{
					throw new OKLogBadParameterException("missing setting: " + SETTING_RESTRICT_TO_LOCAL);
				}
				bRestrictToLocal = settingRestrictToLocal.getBooleanValue();
			}

			configure(strApplicationName, bRestrictToLocal, pmb);
		}


		/// <summary>
		/// Initializes the OpenLogging Service
		/// <p>
		///   If no app name (ie the empty string), the VM name is used  There is no host name appended to this app name
		/// </p>
		/// <p>
		///   Once set, this cannot be changed in the VM, unless this method is used to specifically Reinitialize.
		/// </p>
		/// </summary>
		public virtual void init(string applicationName, bool restrictToLocalHost)
		{
			configure(applicationName, XPConvert.ToBoolean(restrictToLocalHost), null);
		}


		/// <summary>
		/// Initializes the OpenLogging Service. Same as simpler version, but also accepts an instance of
		/// IOKPmbService to be used if the application is distributed.
		/// </summary>
		public virtual void init(string applicationName, bool restrictToLocalHost, IOKPmbService pmb)
		{
			configure(applicationName, XPConvert.ToBoolean(restrictToLocalHost), pmb);
		}


		/// <summary>
		/// Reconfigure the instance. If any changes are made, meta data callbacks are transfered accross.
		/// </summary>

		public virtual void Reconfigure(string newName, bool restrictToLocalHost)
		{
			try
			{
				configure(newName, restrictToLocalHost, null);
			}
			catch (OKLogInvalidNameException e)
			{
				throw e;
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// A null or empty name becomes the default application name.
		/// </summary>
		private void configure(string applicationName, bool restrictToLocalHost, IOKPmbService pmb)
		{
			bool bIsSender = true;
			if (applicationName == null || applicationName.Equals(""))
			{
				applicationName = SenderApplication.getDefaultApplicationName();
			}

			SenderApplication previousApplication = m_application;

			// defineApplication may hand back the current instance. The restriction flag is set on
			// whatever comes back, so it always follows the latest call.
			m_application = OLSendManager.defineApplication(applicationName, bIsSender, restrictToLocalHost);
			m_application.setRestrictedToLocal(restrictToLocalHost);

			// we have to transfer meta data callbacks, if the most recently defined app and the previous one are different
			bool reconfigured = (!Object.ReferenceEquals(previousApplication, m_application));
			// Callbacks move only when a different instance was returned and at least one callback
			// is registered.
			if (reconfigured && m_metadataCallbackList.GetSize() > 0)
			{
				transferMetadataCallbacks(previousApplication);
			}

			// sets a pmb if this instance is distributed
			if (pmb != null)
			{
				// A null pmb leaves any transport set by an earlier call in place.
				MessageTransport.SetPMB(pmb);
			}
		}


		/// <summary>
		/// Returns a reference to a named OKLogComponent, creating the component only it does not yet exist.
		/// All components with the given name will share the same status from this invocation, ie the underlying
		/// OLComponent objects will be the same (and the objects return are different for different threads)
		/// 
		/// NB: Current implementation returns the components named component. This is an enhancement to be built on top
		/// of the current implemenation.  In the meantime, use groups to group the components.
		/// </summary>

		public virtual IOKLogComponent GetComponent(string name)
		{
			// The empty string is rejected too, with the same message as null.
			if (name == null || "".Equals(name))
			{
				throw new OKLogInvalidNameException("name is null");
			}
			try
			{
				return m_componentCache.defineComponent(name);
			}
			catch (OKLogInvalidNameException e)
			{
				throw e;
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Returns a reference to a named OpenLogGroup, creating the group only if it does not yet exist.
		/// All OpenLogGroups with the given name will share the same enable attributes.
		/// Specifying null returns the default OpenLogGroup.
		/// </summary>

		public virtual IOKLogGroup GetGroup(string name)
		{
			// Null and empty names both map to the root group, which is created on first use and
			// reused afterwards.
			if (name == null || "".Equals(name))
			{
				// this call actually creates the underlying group
				return GetRootGroup();
			}
			else
			{
				try
				{
					return m_groupCache.defineGroup(name);
				}
				catch (OKLogInvalidNameException e)
				{
					throw e;
				}
				catch (OKLogException e)
				{
					throw e;
				}
				catch (Exception t)
				{
					throw new OKLogException(t);
				}
			}
		}


		/// <summary>
		/// Convenience method to return root group
		/// </summary>

		public virtual IOKLogGroup GetRootGroup()
		{
			try
			{
				if (m_rootGroup == null)
				{
					m_rootGroup = new OKLogRootGroup(this);
				}
				return m_rootGroup;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Returns a reference to an OKLogger for logging trace messages
		/// that will be associated with the component and specified location. The component does not need to have been predefined.
		/// </summary>

		public virtual IOKLogger GetLogger(IOKLogComponent component, Type location)
		{
			// The type's full name becomes the location string.
			if (location == null)
			{
				throw new OKLogBadParameterException("location is null");
			}
			return GetLogger(component, location.FullName);
		}


		/// <summary>
		/// Returns a reference to an OKLogger for logging messages that will be
		/// associated with the given component and specified location.
		/// </summary>

		public virtual IOKLogger GetLogger(IOKLogComponent component, string location)
		{
			if (component == null)
			{
				throw new OKLogBadParameterException("component is null");
			}
			if (location == null)
			{
				throw new OKLogBadParameterException("location is null");
			}

			try
			{
				ObjectBooleanPair result = m_loggerCache.defineLogger(component.GetName(), location);

				IOKLogger logger = (IOKLogger) result.getObject();

				bool appliedHotReceiver = result.getBoolean();
				// The receiver is attached only when the cache reports true for this logger. The
				// null check and the add run under the same lock as EnableConsoleLogging, so the
				// receiver cannot be removed between them.
				if (appliedHotReceiver)
				{
					lock (this)
					{
						if (m_consoleReceiver != null)
						{
							logger.AddSynchronousReceiver(m_consoleReceiver);
						}
					}
				}

				return logger;
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		public virtual string GetName()
		{
			return m_application.GetName();
		}


		/// <summary>
		/// Is restricted to local host.
		/// </summary>

		public virtual bool IsRestrictedToLocalHost()
		{
			return m_application.isRestrictedToLocal();
		}


		/// <summary>
		/// Same as the two argument version, where the mode is defaulted
		/// </summary>
		public virtual void EnableConsoleLogging(bool enable)
		{

			// 3 is above the threshold of 1 checked below, so enable = true here always registers
			// or keeps a receiver.
			int defaultDebuggingMode = 3;
			EnableConsoleLogging(enable, defaultDebuggingMode);
		}


		/// <summary>
		/// Registers or removes a hot receiver, depending on whether enable is true.
		/// Any attempts to utilize this capability are ignored if the debugging mode is lt. 1.
		/// </summary>
		/// <param name="enable"> </param>
		/// <param name="debuggingMode"> </param>
		public virtual void EnableConsoleLogging(bool enable, int debuggingMode)
		{

			// A mode below 1 turns an enable request into a disable, which removes any existing
			// receiver.
			if (debuggingMode < 1)
			{
				enable = false;
			}

			try
			{
				lock (this)
				{
					if (enable)
					{
						// An existing receiver's mode is only ever raised. For example, with the
						// current mode at 3, a request for 2 keeps 3 and a request for 5 sets 5.
						// If the receiver is not a DebugSynchronousReceiver, the cast failure is
						// swallowed and the receiver is left as it is.
						if (m_consoleReceiver != null)
						{
							DebugSynchronousReceiver cr = null;
							try
							{
								cr = (DebugSynchronousReceiver) m_consoleReceiver;
							}
							catch (Exception)
							{
							}

							if (cr != null)
							{
								int crMode = cr.getDebuggingMode();

								if (debuggingMode > crMode)
								{
									cr.setDebuggingMode(debuggingMode);
								}
							}

						}
						else
						{

							DebugSynchronousReceiver logSynchReceiver = new DebugSynchronousReceiver(null, debuggingMode);
							logSynchReceiver.setFull(true);
							m_consoleReceiver = logSynchReceiver;

							// Registering with the logger cache covers loggers that already exist.
							// GetLogger covers loggers created later.
							m_loggerCache.addSynchronousReceiver(m_consoleReceiver);
						}
					}
					else
					{
						if (m_consoleReceiver == null)
						{
							return;
						}
						// The receiver is unregistered from the cache before the field is cleared,
						// so GetLogger cannot attach it afterwards.
						m_loggerCache.removeSynchronousReceiver(m_consoleReceiver);
						m_consoleReceiver = null;
					}
				}
			}
			catch (Exception t)
			{
				// All failures are only traced, so the caller never sees one.
				LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_TRACE, t);
			}
		}


		/// <summary>
		/// Adds a metadata callback for execution while creating loggers
		/// </summary>
		/// <param name="callback"> The routine to add </param>
		/// <exception cref="OKLogBadParameterException">
		///  If the callback is null</exception>
		/// <seealso cref= IOKLogMetadataCallback </seealso>

		public virtual void AddMetadataCallback(IOKLogMetadataCallback callback)
		{
			if (callback == null)
			{
				throw new OKLogBadParameterException("callback is null");
			}

			// The callback goes on the current application and is also recorded, so configure can
			// move it when the application is replaced.
			m_application.addMetadataCallback(callback);
			m_metadataCallbackList.Add(callback);
		}


		/// <summary>
		/// Removes a metadata callback 
		/// </summary>
		/// <param name="callback"> The routine to remove </param>
		/// <exception cref="OKLogBadParameterException">
		///  If the callback is null</exception>
		/// <seealso cref= IOKLogMetadataCallback </seealso>

		public virtual void RemoveMetadataCallback(IOKLogMetadataCallback callback)
		{
			if (callback == null)
			{
				throw new OKLogBadParameterException("callback is null");
			}

			m_application.removeMetadataCallback(callback);
			m_metadataCallbackList.Remove(callback);
		}


		/// <summary>
		/// Transfers all the current meta data callbacks from the supplied application
		/// to this application. Used when the configuration (eg the log location) is change.
		/// </summary>
		private void transferMetadataCallbacks(SenderApplication previousApp)
		{
			// Callbacks are moved in the order they were added: each is removed from the old
			// application and added to the new one.
			int N = m_metadataCallbackList.GetSize();
			for (int i = 0; i < N; i++)
			{
				IOKLogMetadataCallback cb = (IOKLogMetadataCallback) m_metadataCallbackList.GetElement(i);

				previousApp.removeMetadataCallback(cb);
				m_application.addMetadataCallback(cb);
			}
		}


		/// <summary>
		/// Creates a metadata instance. This can then be populated and attached ot an events.
		/// <p>
		///   A metdata instance can be reused on multiple events. Once attached to an events it cannot be changed.
		///   It does not need to be attached to an event; it can be used as a means to create new metadata instances
		/// </p>
		/// </summary>
		/// <param name="initialCapacity"> </param>
		/// <returns> A new metadata instance
		///  </returns>
		/// <seealso cref= IOKLogMetadata </seealso>
		public virtual IOKLogMetadata GetMetadataInstance(int initialCapacity)
		{
			return new OLMetadata(initialCapacity);
		}


		/// <summary>
		/// Used in testing
		/// </summary>
		/// <returns> the current number of cached committed loggers.
		///    (This number reflects the cache's internal structure, and so
		///    may not reflect the most current state if another thread is making changes.)
		///  </returns>
		public virtual int getNumCachedLoggers()
		{
			return m_loggerCache.getCacheSize();
		}
	}

}
