using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.reflect;

using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.db;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openkernel.counters;
using com.dalrilia.openkernel.exceptions;

namespace com.dalrilia.openkernel.factory
{
	/// <summary>
	/// Provides an IOKCounterSystem (a counter system).
	/// </summary>
	public class OKCounterFactory : AOKFactory
	{
		/// assembly (or jar file) that contains the IOKCounterSystem class file or service definition file.
		private static readonly string ASSEMBLY_CONTAINING_CLASS = "opencounters";
		/// the type of the class the the service will be cached under.
		private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKCounterSystem);
		/// comonent type of the IOKCounterSystem in the configuration system
		private static readonly string COMPONENT_TYPE = BASE_COMPONENT_TYPE + "opencounters";
		// Full name of the IOKCounterSystem class to create
		private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.counters.OCSystem";

		private OKCounterFactory() { }

		/// <summary>
		/// Used to allocate the IOKCounterSystem.
		/// </summary>
		/// <param name="icmContext">The context that the IOKCounterSystem should be initialized to.</param>
		/// <returns>the IOKCounterSystem</returns>
		public static IOKCounterSystem getInstance(IOKContext icmContext)
		{
			try
			{
				if(icmContext == null)
					throw new OKInvalidParamException("OpenCountersFactory.getInstance: icmContext was null.");

				// lock, so that if another thread is trying to allocate the same object, the 2
				// threads will not collide.
				lock(typeof(OKCounterFactory))
				{
					// A missing opencounters component is generated instead of failing.
					IOKComponent myComponentConfig = GetOrCreateComponent(icmContext, COMPONENT_TYPE);

					// With the config prepended, init receives (component, context name, log
					// service, pmb service). The counter system depends on logging and pmb, and
					// logging also depends on pmb.
					object[] arrayArgs = new object[] {icmContext.getName(), OKLogFactory.getInstance(icmContext), OKPmbFactory.getInstance(icmContext)};
					return (IOKCounterSystem) getInstance(myComponentConfig, CLASS_TYPE_FOR_CACHING, CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, arrayArgs);
				}
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public static IOKCounterSystem getInstance()
		{
			try
			{
				// Each call builds a new empty context named "Counter Config".
				IOKContext context = OKConfigFactory.createEmptyInstance("Counter Config");
				return getInstance(context);
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
