using System;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.factory;
using com.dalrilia.openkernel.log.impl;
using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.exceptions;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openlog.impl.util;

namespace com.dalrilia.openlog
{
	/// <summary>
	/// Static facade over one shared IOKLogService. Every public member goes through
	/// getServiceInstance, so nothing here can run without an instance existing.
	/// </summary>
	public abstract class OpenLogService
	{
		/// <summary>
		/// Null until first use or initialize, and again after forTestingOnlyRemoveServiceInstance.
		/// All paths that create an instance assign it here.
		/// </summary>
		private static IOKLogService m_serviceInstance = null;

		/// <summary>
		/// If nothing was configured first, a do-nothing instance is built lazily, so callers never
		/// have to call initialize before logging.
		/// </summary>
		private static IOKLogService getServiceInstance()
		{
			if (m_serviceInstance == null)
				defaultConfigureServiceInstance();
			return m_serviceInstance;
		} //end getServiceInstance

		private static void defaultConfigureServiceInstance()
		{
			try
			{
				// A null context with no instance yet always leads to the do-nothing branch.
				configureServiceInstance(null);
			}
			catch(Exception e)
			{
				//no other exceptions can be generated in this code path so
				//we will just log this exception. It should never happen.
				LogLogger.printStackTrace(2, e);
			}
		} //end defaultConfigureServiceInstance

		/// <summary>
		/// There are four cases. Existing instance with a context: it is re-initialized in place,
		/// so references already returned by GetInternalInstance still point to it. Existing
		/// instance with null: nothing changes. No instance with a context: the factory builds one.
		/// No instance with null: a do-nothing instance is built.
		/// </summary>
		private static void configureServiceInstance(IOKContext context)
		{
			if (m_serviceInstance != null)
			{
				if (context != null)
				{
					try
					{
						//reconfigure the existing service instance
						IOKComponent component;
						// Throws OKConfigItemNotFoundException when the context holds no log
						// component.
						component = context.getComponentByType(OKLogFactory.COMPONENT_TYPE);

						((OKLogService)m_serviceInstance).init(component, OKPmbFactory.getInstance(context));
					}
					catch (OKConfigItemNotFoundException)
					{
						// An instance already exists here, so the null-context call changes
						// nothing and the current configuration stays in force.
						configureServiceInstance(null);
					}
				}
			}
			else
			{
				if (context != null)
					//create and configure the service instance
					m_serviceInstance = OKLogFactory.getInstance(context);
				else
				{
					//create and disable the service instance
					OKLogService logService = new OKLogService();
					// Assigned before initAsDoNothing runs, so the field is set even if that call
					// throws, and later calls do not retry.
					m_serviceInstance = logService;
					logService.initAsDoNothing();
				}
			}
		} //end configureServiceInstance

		/// <summary>
		/// With no instance, an empty context is created only to supply the PMB service that init
		/// depends on. Otherwise the existing instance is reconfigured.
		/// </summary>
		private static void deprecatedConfigureServiceInstance(String appName, bool restrictToLocalMachine)
		{
			if (m_serviceInstance == null) 
			{
				//create and configure the service instance
				OKLogService logService = new OKLogService();

				// create an empty context so that we can do a limited amount
				// of configuration of the service instance
				IOKContext context = OKConfigFactory.createEmptyInstance("*Empty Context For OpenLogService*");

				// the PMB service instance is needed since the log service
				// requires a dependency on this component.
				IOKPmbService pmbService = OKPmbFactory.getInstance(context);

				//this leads to deprecated constructs being called. These should
				//continue to work in PE 5.*
				logService.init(appName, restrictToLocalMachine, pmbService);

				// Assigned only after init returns. If init throws, the field stays null and the
				// next call starts over.
				m_serviceInstance = logService;
			} 
			else 
			{
				//reconfigure the existing service instance
				m_serviceInstance.Reconfigure(appName, restrictToLocalMachine);
			}
		}

		///<summary>
		///WARNING: Used for testing only.  Only use this method if you know what you're doing!
		///</summary>
		public static void forTestingOnlyRemoveServiceInstance()
		{
			// The next access builds a fresh do-nothing instance unless initialize is called
			// first.
			m_serviceInstance = null;
		}

		/// <summary>
		/// Initializes the log service with the specified configuration context.
		/// </summary>
		/// <param name="context">The configuration context to initialize the log service with.</param>
		public static void initialize(IOKContext context)
		{
			// Passing null has no effect once an instance exists.
			configureServiceInstance(context);
		}//end initialize

		/// <summary>
		/// Initializes the log service using the specified Application Name and Machine Setting.
		/// </summary>
		/// <param name="applicationName">The name of the application using the framework.</param>
		/// <param name="localMachineOnly">True to restrict the application to only log messages from the local machine.  False to allow the application to accept messages from remote machines.</param>
		/// <remarks>This method is deprecated. Their behavior is tied into the legacy configuration API.
		/// It's functionality is different for the PE 5 release because of the configuration refactoring. Please consult the migration notes when porting code 
		/// to the PE 5 release</remarks>
		/// <deprecated/>
		[Obsolete("Initialization should be done using the initialize() method")]
		public static void deprecatedInitialize(String applicationName, Boolean localMachineOnly)
		{
			deprecatedConfigureServiceInstance(applicationName, localMachineOnly);
		}//end initialize

		/// <summary>
		/// Returns a reference to the specified component.
		/// </summary>
		/// <param name="componentName">The name of the component that is being requested.</param>
		/// <returns>A reference to the OpenLogComponent.</returns>
		public static OpenLogComponent GetComponent(String componentName)
		{
			try 
			{
				// The cast assumes the service returns OpenLogComponent objects. Any other type
				// throws InvalidCastException, which is not caught here.
				return (OpenLogComponent) getServiceInstance().GetComponent(componentName);
			} 
			catch(OKLogInvalidNameException e) 
			{
				// An invalid name is logged and turned into null instead of being rethrown.
				LogLogger.printStackTrace(2, e);
				// Callers must handle null. The string-based GetLogger overloads pass it on
				// unchecked.
				return null;
			}
		} //end GetComponent

		/// <summary>
		/// Returns a reference to the specified group.
		/// </summary>
		/// <param name="groupName">The name of the group that is being requested.</param>
		/// <returns>A reference to the OpenLogGroup.</returns>
		public static OpenLogGroup GetGroup(String groupName)
		{
			try 
			{
				return (OpenLogGroup) getServiceInstance().GetGroup(groupName);
			} 
			catch(OKLogInvalidNameException e) 
			{
				LogLogger.printStackTrace(2, e);
				return null;
			}
		}// end GetGroup

		/// <summary>
		/// Returns a reference to the root group.
		/// </summary>
		/// <returns>A reference to the OpenLogGroup.</returns>
		public static OpenLogGroup GetRootGroup()
		{
			return (OpenLogGroup) getServiceInstance().GetRootGroup();
		}// end GetRootGroup

		/// <summary>
		/// Returns an instance of the OpenLogger matching the specified strLocation.
		/// </summary>
		/// <param name="strLocation">The location value of the message.  This is usually a class name.</param>
		/// <returns>A reference to the OpenLogger instance.</returns>
		public static OpenLogger GetLogger(OpenLogComponent component, String strLocation)
		{
			return (OpenLogger)getServiceInstance().GetLogger((IOKLogComponent) component, strLocation);
		}//end GetLogger - by location string

		/// <summary>
		/// Returns an instance of the OpenLogger matching the specified strLocation.
		/// </summary>
		/// <param name="strLocation">The location value of the message.  This is usually a class name.</param>
		/// <returns>A reference to the OpenLogger instance.</returns>
		public static OpenLogger GetLogger(String strComponentName, String strLocation)
		{
			// If the name is unknown, GetComponent returns null and that null goes to the service
			// as the component.
			return GetLogger(GetComponent(strComponentName), strLocation);
		}//end GetLogger - by location string
		
		/// <summary>
		/// Returns an instance of the OpenLogger matching the specified classLocation.
		/// </summary>
		/// <param name="classLocation">The type value of the message.  This is usually a class.</param>
		/// <returns>A reference to the OpenLogger instance.</returns>
		public static OpenLogger GetLogger(OpenLogComponent component, Type classLocation)
		{
			// classLocation must not be null. A class Bar in namespace Foo gives the location
			// "Foo.Bar".
			return GetLogger(component, classLocation.FullName);
		}//end GetLogger - by type

		/// <summary>
		/// Returns an instance of the OpenLogger matching the specified classLocation.
		/// </summary>
		/// <param name="classLocation">The type value of the message.  This is usually a class.</param>
		/// <returns>A reference to the OpenLogger instance.</returns>
		public static OpenLogger GetLogger(String strComponentName, Type classLocation)
		{
			return GetLogger(GetComponent(strComponentName), classLocation.FullName);
		}//end GetLogger - by type

		/// <summary>
		/// Exposes the shared instance itself, creating the do-nothing one if none was configured.
		/// </summary>
		public static IOKLogService GetInternalInstance()
		{
			return getServiceInstance();
		}
	} // end class OpenLogService

} // end namespace com.dalrilia.openlog
