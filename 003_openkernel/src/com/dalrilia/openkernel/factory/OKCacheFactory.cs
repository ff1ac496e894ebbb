using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.reflect;

using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.db;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.cache;
using com.dalrilia.openkernel.counters;
using com.dalrilia.openkernel.exceptions;

namespace com.dalrilia.openkernel.factory
{
	/// <summary>
	/// Provides an IOKCachingService (cache service). The first call to the class object will create the
	/// object, calling the init() method on the object, which will initialize it to a valid state. Subsequent
	/// calls to the getInstance method will return the same object.
	/// </summary>
	public class OKCacheFactory : AOKFactory
	{
		/// assembly (or jar file) that contains the IOKCachingService class file or service definition file.
		private static readonly string ASSEMBLY_CONTAINING_CLASS = "opencache";
		/// the type of the class the the service will be cached under.
		private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKCachingService);
		/// comonent type of the DataCachingService in the configuration system
		private static readonly string COMPONENT_TYPE = BASE_COMPONENT_TYPE + "opencache";
		// Full name of the IOKCachingService class to create
		private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.cache.CachingService";

		private OKCacheFactory() { }

		/// <summary>
		/// Used to allocate the IOKCachingService.
		/// </summary>
		/// <param name="icmContext">The context that the IOKCachingService should be initialized to.</param>
		/// <returns>the IOKCachingService</returns>
		public static IOKCachingService getInstance(IOKContext icmContext)
		{
			// Every failure, including the null-context check, leaves through
			// XPException.GetInstance.
			try
			{
				if(icmContext == null)
					throw new OKInvalidParamException("OKCacheFactory.getInstance: icmContext was null.");

				// lock, so that if another thread is trying to allocate the same object, the 2
				// threads will not collide.
				lock(typeof(OKCacheFactory))
				{
					// A missing opencache component is generated instead of failing.
					IOKComponent myComponentConfig = GetOrCreateComponent(icmContext, COMPONENT_TYPE);

					// Together with the config that is prepended, init receives (component, log
					// service, counter system). Those factories take their own class locks while
					// this lock is held.
					object[] arrayArgs = new object[] {OKLogFactory.getInstance(icmContext), OKCounterFactory.getInstance(icmContext)};
					return (IOKCachingService) getInstance(myComponentConfig, CLASS_TYPE_FOR_CACHING, CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, arrayArgs);
				}
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public static IOKCachingService getInstance()
		{
			try
			{
				// Each call builds a new empty context named "Cache Config", so the component used
				// is whichever one GetOrCreateComponent finds or generates in that context.
				IOKContext context = OKConfigFactory.createEmptyInstance("Cache Config");
				return getInstance(context);
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
