using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.reflect;

using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.db;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.cache;
using com.dalrilia.openkernel.counters;
using com.dalrilia.openkernel.http;
using com.dalrilia.openkernel.exceptions;

namespace com.dalrilia.openkernel.factory
{
	/// <summary>
	/// Provides an IOKHttpService (http service). 
	/// </summary>
	public class OKHttpFactory : AOKFactory
	{
		/// assembly (or jar file) that contains the IOKHttpService class file or service definition file.
		private static readonly string ASSEMBLY_CONTAINING_CLASS = "openhttp";
		/// the type of the class the the service will be cached under.
		private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKHttpService);
		/// comonent type of the service in the configuration system
		private static readonly string COMPONENT_TYPE = BASE_COMPONENT_TYPE + "openhttp";
		// Full name of the service class to create
		private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.openhttp.core.PTOpenHttpService";

		private OKHttpFactory() { }

		public static IOKHttpService getInstance(IOKContext icmContext)
		{
			try
			{
				// Passing nulls makes the private overload resolve logging, counters and caching
				// from the context.
				return getInstance(icmContext, null, null, null);
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Used to allocate the IOKHttpService.
		/// </summary>
		/// <param name="icmContext">The context that the IOKHttpService should be initialized to.</param>
		/// <returns>the IOKHttpService</returns>
		private static IOKHttpService getInstance(IOKContext icmContext, IOKLogService myLog, IOKCounterSystem myCounters, IOKCachingService myCache)
		{
			try
			{
				if(icmContext == null)
					throw new OKInvalidParamException("OKHttpFactory.getInstance: icmContext was null.");

				// Looked up directly with no generated fallback, so a context without an openhttp
				// component fails here.
				IOKComponent myComponentConfig = icmContext.getComponentByType(COMPONENT_TYPE);
				// Caller-supplied services are used as given; only null ones are resolved from the
				// context's factories. These calls run before this factory's lock is taken.
				myLog = (myLog == null) ? OKLogFactory.getInstance(icmContext) : myLog;
				myCounters = (myCounters == null) ? OKCounterFactory.getInstance(icmContext) : myCounters;
				myCache = (myCache == null) ? OKCacheFactory.getInstance(icmContext) : myCache;

				// lock, so that if another thread is trying to allocate the same object, the 2
				// threads will not collide.
				lock(typeof(OKHttpFactory))
				{
					// With the config prepended, init receives (component, log service, counter
					// system, caching service).
					object[] arrayArgs = new object[] {myLog, myCounters, myCache};
					return (IOKHttpService) getInstance(myComponentConfig, CLASS_TYPE_FOR_CACHING, CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, arrayArgs);
				}
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public static IOKHttpService getInstance()
		{
			try
			{
				// A fresh empty context is created for each call.
				IOKContext context = OKConfigFactory.createEmptyInstance("HTTP Config");
				// Gives the empty context an openhttp component through the generate-on-miss path,
				// because the overload below uses getComponentByType with no fallback.
				IOKComponent componentConfig = OKHttpFactory.GetOrCreateComponent(context, COMPONENT_TYPE);
				return getInstance(context, null, null, null);
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
