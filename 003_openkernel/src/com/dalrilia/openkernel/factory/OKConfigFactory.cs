using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.reflect;
using com.dalrilia.openkernel.config;

using com.dalrilia.openkernel.log;

namespace com.dalrilia.openkernel.factory
{
	/// <summary>
	/// Provides an IOKContext (a configuration context). The configuration has also been
	/// initialized with the root from a local directory, via the file system.
	/// </summary>
	public class OKConfigFactory : AOKFactory
	{
		/// assembly (or jar file) that contains the implementation class for configuration.
		private static readonly string ASSEMBLY_CONTAINING_CLASS = "openconfig";
		/// Full name of the IOKConfig class to create
		private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.config.Config";
		// name of the setLogService method in IOKConfig
		private const string SETLOGSERVICE_FUNCTION_NAME = "setLogService";
		/// <summary>
		/// Name passed as the application name to the uncached logger used while the configuration
		/// is still loading.
		/// </summary>
		private const string CONFIG_INIT_LOGGER_NAME = "ConfigInitialization";

		private OKConfigFactory() {}


		/// <summary>
		/// Used to allocate the IOKContext. Implicitly allocates an IOKConfig object.
		/// </summary>
		/// <param name="sRootPath">The root from which to load the configuration.</param>
		/// <param name="sContextName">The context in the configuration to create.</param>
		/// <returns>an IOKContext</returns>
		public static IOKContext createInstance(string sRootPath, string sContextName)
		{
			try 
			{
				//we need a logger for the configuration, before we have a configuration. Therefore, use a special logging 
				//mechanism. 
				IOKLogService configLogger = OKLogFactory.getInstance(CONFIG_INIT_LOGGER_NAME, false);
			
				// The configuration object is created fresh on each call and is not cached; its
				// init receives (root path, bootstrap logger).
				IOKConfig config = (IOKConfig)createAndInitializeInstance(CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, 
				                                                          new object[] {sRootPath, configLogger});
				// The context-based logger below needs a context, which needs the config, so the
				// config has to start with the bootstrap logger.
				IOKContext context = config.getContext(sContextName);

				// After the context exists, a cached, context-based logger replaces the bootstrap
				// one in the config, set through reflection by method name.
				IOKLogService logger = OKLogFactory.getInstance(context);
				//now that we have a configuration, such that logging should be available, give the logging service 
				//to the configuration
				XPReflect.InvokeMethod(config, SETLOGSERVICE_FUNCTION_NAME, new object[] {logger});

				return context;
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Used to allocate the IOKContext. Implicitly allocates an IOKConfig object.
		/// </summary>
		/// <returns>an IOKContext</returns>
		public static IOKContext createEmptyInstance(string sContextName, IOKLogService logger) 
		{
			try 
			{
				// Created and initialized directly rather than through
				// createAndInitializeInstance, so an exception thrown inside init is not unwrapped
				// here; it reaches the outer catch.
				IOKConfig config = (IOKConfig)(XPDynamicDiscovery.GetObject(CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS));
			
				// initialize with only the logger, to signify no config root
				object[] args = new object[] {logger};
				XPReflect.InvokeMethod(config, INIT_METHOD_NAME, args);
				// The new context is named by the caller and carries the generated-item name,
				// marking it as not loaded from configuration.
				IOKContext context = config.createContext(sContextName, GENERATED_CONFIG_ITEM_NAME);
				return context;

			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// Used to allocate the IOKContext. Implicitly allocates an IOKConfig object.
		/// </summary>
		/// <returns>an IOKContext</returns>
		public static IOKContext createEmptyInstance(string sContextName) 
		{
			try 
			{
				//we need a logger for the configuration, before we have a configuration. Therefore, use a special logging 
				//mechanism. 
				IOKLogService configLogger = OKLogFactory.getInstance("", true);

				return createEmptyInstance(sContextName, configLogger);
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
