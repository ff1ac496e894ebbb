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
	/// The OKDBFactory is responsible for creating new IOKDatabaseServices. They are
	/// created cached by the factory so that repeated calls to "getInstance" to
	/// do not result in "require new database connection" calls to occur.
	/// </summary>
	public class OKDBFactory : AOKFactory
	{
		/// assembly (or jar file) that contains the IOKDatabaseService class file or service definition file.
		private static readonly string ASSEMBLY_CONTAINING_CLASS = "opendb";
		/// the type of the class the the service will be cached under.
		private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKDatabaseService);
		/// comonent type of the DatabaseService in the configuration system
		private static readonly string COMPONENT_TYPE = BASE_COMPONENT_TYPE + "opendb";
		// Full name of the IOKDatabaseService class to create
		private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.db.DatabaseService";

		private OKDBFactory() { }

		/// <summary>
		/// Used to allocate and cache the IOKDatabaseService.
		/// </summary>
		/// <param name="icmContext">The context that the IOKDatabaseService should be initialized to.</param>
		/// <returns>the IOKDatabaseService</returns>
		public static IOKDatabaseService getInstance(IOKContext icmContext)
		{
			try
			{
				if(icmContext == null)
					throw new OKInvalidParamException("OKDBFactory.getInstance: icmContext was null.");

				// lock, so that if another thread is trying to allocate the same object, the 2
				// threads will not collide.
				lock(typeof(OKDBFactory))
				{
					// Unlike most factories here, no component is generated: a missing opendb
					// component makes the lookup throw, and that exception propagates.
					IOKComponent myComponentConfig = icmContext.getComponentByType(COMPONENT_TYPE);

					// With the config prepended, init receives (component, log service, counter
					// system).
					object[] arrayArgs = new object[] {OKLogFactory.getInstance(icmContext), OKCounterFactory.getInstance(icmContext)};
					return (IOKDatabaseService) getInstance(myComponentConfig, CLASS_TYPE_FOR_CACHING, CLASS_NAME_TO_CREATE, ASSEMBLY_CONTAINING_CLASS, arrayArgs);
				}
			}
			catch(Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
