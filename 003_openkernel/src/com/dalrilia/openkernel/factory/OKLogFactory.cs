using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.reflect;
using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.db;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openkernel.exceptions;

namespace com.dalrilia.openkernel.factory
{
	/// <summary>
	/// Provides an IOKLogService (a logging service). The first call to the class object will create the
	/// object, calling the init() method on the object, which will initialize it to a valid state. Subsequent
	/// calls to the getInstance method will return the same object.
	/// </summary>
	public class OKLogFactory : AOKFactory
	{
		/// assembly (or jar file) that contains IOKLogService class file or service definition file
		private static readonly string ASSEMBLY_CONTAINING_CLASS = "openlog-framework";
		/// the type of the class the the service will be cached under.
		private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKLogService);
		/// comonent type of the Log service in the configuration system
		public static readonly string COMPONENT_TYPE = BASE_COMPONENT_TYPE + "openlog";
		// full name of the IOKLogService class to create
		private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.log.impl.OKLogService";
		// name of the init method on IOKLogService which initializes as a do nothing log service
		private const string DO_NOTHING_INIT_METHOD_NAME = "initAsDoNothing";
	
		/// <summary>
		/// Factories expose only static members.
		/// </summary>
		private OKLogFactory() {}
		/// <summary>
		/// Used to allocate the IOKLogService and cache it.
		/// </summary>
		public static IOKLogService getInstance(IOKContext icmContext)
		{
			try
			{
				if(icmContext == null)
					throw new OKInvalidParamException("OKLogFactory.getInstance: icmContext was null.");

				// lock, so that if another thread is trying to allocate the same object, the 2
				// threads will not collide.
				lock(typeof(OKLogFactory))
				{
					// A missing openlog component is generated instead of failing.
					IOKComponent myComponentConfig = GetOrCreateComponent(icmContext, COMPONENT_TYPE);
					// The pmb service is resolved inside this lock, which means the pmb factory
					// runs while the log factory lock is held.
					IOKPmbService pmbService = OKPmbFactory.getInstance(icmContext);
				
					// With the config prepended, init receives (component, pmb service).
					object[] arrayArgs = new object[] {pmbService};
					return (IOKLogService) getInstance(myComponentConfig, CLASS_TYPE_FOR_CACHING, CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, arrayArgs);
				}
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	
		/// <summary>
		/// Used to allocate an IOKLogService that is not cached.
		/// sAppName is used along with a possible global logging configuration item to set up IOKLogService
		/// bRestrictToThisMachine indicates whether the global log configuration should be restricted to this machine
		/// </summary>
		public static IOKLogService getInstance(string sAppName, bool bRestrictToThisMachine) 
		{
			// Builds a new, uncached log service on every call, initialized with (app name,
			// restrict flag) rather than a context component. This allows logging before any
			// configuration or context exists.
			try 
			{
				IOKLogService instance = null;
				try {
					// Created directly instead of through createAndInitializeInstance, because the
					// init arguments here do not start with a component config.
					instance = (IOKLogService)(XPDynamicDiscovery.GetObject(CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS));
				} 
				catch(Exception e)
				{
					XPSystem.Out.WriteLine(XPFormat.Format("Error in OKLogFactory.getInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.  Exception is: {2}", 
						new object[] { CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, XPException.ExceptionToString(e)}));
					throw new OKFactoryException(XPFormat.Format("Error in OKLogFactory.getInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.", 
						new object[] { CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS}), e);
				}
			
				// The flag is boxed as a bool, so reflection has to find init(string, bool).
				object[] args = new object[] {sAppName, (bool)bRestrictToThisMachine};
				try {
					XPReflect.InvokeMethod(instance, INIT_METHOD_NAME, args);
				} 
				catch (XPNoSuchMethodException e) 
				{
					string argTypes = DescribeTypes(args);

					XPSystem.Out.WriteLine(XPFormat.Format("Error in OKLogFactory.getInstance calling {0} method of {1} class with argument(s) of type {2}.  Exception is: {3}", 
						new object[] { INIT_METHOD_NAME, CLASS_NAME_TO_CREATE, argTypes, XPException.ExceptionToString(e)}));
					throw new OKFactoryException(XPFormat.Format("Error in OKLogFactory.getInstance calling {0} method of {1} class with argument(s) of type {2}.", 
						new object[] { INIT_METHOD_NAME, CLASS_NAME_TO_CREATE, argTypes}), e);
				}
				catch (XPInvocationTargetException ite) 
				{
					// Rethrows the exception raised inside init itself; the outer catch then
					// passes it through XPException.GetInstance like every other failure.
					throw ite.GetCauseException();
				} 
				return instance;

			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns a log service instance initialized as a do-nothing log service.
		/// This instance is not cached.
		/// </summary>
		/// <returns>a disabled IOKLogService instance</returns>
		public static IOKLogService getDisabledInstance() 
		{
			// Returns a new, uncached instance on every call.
			try 
			{
				IOKLogService instance = null;
				try {
					instance = (IOKLogService)(XPDynamicDiscovery.GetObject(CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS));
				} 
				catch(Exception e)
				{
					XPSystem.Out.WriteLine(XPFormat.Format("Error in OKLogFactory.getInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.  Exception is: {2}", 
						new object[] { CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, XPException.ExceptionToString(e)}));
					throw new OKFactoryException(XPFormat.Format("Error in OKLogFactory.getInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.", 
						new object[] { CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS}), e);
				}
			
				try {
					// This calls the do-nothing initializer with no arguments instead of the
					// normal init method.
					XPReflect.InvokeMethod(instance, DO_NOTHING_INIT_METHOD_NAME);
				} 
				catch (XPNoSuchMethodException e) 
				{
					XPSystem.Out.WriteLine(XPFormat.Format("Error in OKLogFactory.getDisabledInstance calling {0} method of {1} class with no arguments.  Exception is: {2}", 
						new object[] { INIT_METHOD_NAME, CLASS_NAME_TO_CREATE, XPException.ExceptionToString(e)}));
					throw new OKFactoryException(XPFormat.Format("Error in OKLogFactory.getInstance calling {0} method of {1} class with no arguments.", 
						new object[] { INIT_METHOD_NAME, CLASS_NAME_TO_CREATE}), e);
				}
				catch (XPInvocationTargetException ite) 
				{
					throw ite.GetCauseException();
				} 
				return instance;

			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
