using System;
using System.Runtime.CompilerServices;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.reflect;

using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.exceptions;

namespace com.dalrilia.openkernel.factory
{
	/// <summary>
	/// This is the abstract base class for all factories.
	/// </summary>
	public abstract class AOKFactory
	{
		/// <summary>
		/// Factories expose only static members; the constructor carries no state.
		/// </summary>
		public AOKFactory()
		{
		}

		/// <summary>
		/// Every factory calls its created object's initializer by this name through reflection, so
		/// implementations must provide a matching public method.
		/// </summary>
		protected const string INIT_METHOD_NAME = "init";
		/// <summary>
		/// Each factory appends its own suffix, such as "opencache", to form the component type it
		/// looks up in the context.
		/// </summary>
		protected const string BASE_COMPONENT_TYPE = "http://www.dalrilia.com/config/component/types/";
		/// <summary>
		/// Name given to components and contexts that a factory generates itself instead of loading
		/// from configuration.
		/// </summary>
		protected const string GENERATED_CONFIG_ITEM_NAME = "[generated]";

		/// <summary>
		/// Maps classes to a cache, which holds the instances of that class. This allows us to have a cache for each class.
		/// </summary>
		private static XPHashtable m_xphContextMap = new XPHashtable();

		/// <summary>
		/// Two-level lookup: class FullName selects a per-class table, then the component key
		/// selects the instance. Returns null when either level is missing; a null componentConfig
		/// is allowed and maps to a shared key.
		/// </summary>
		protected static object getCachedInstance(IOKComponent componentConfig, System.Type clKey)
		{
			if (clKey == null)
				throw new OKInvalidParamException("GetCachedInstance: clKey was null.");
			
			// Keyed by FullName, so the same type always reaches the same table regardless of
			// which factory asks.
			XPHashtable hash = (XPHashtable)m_xphContextMap.GetElement(clKey.FullName);
			if(hash == null)
				return null;
			
			string sComponentUID = GetCacheKeyFromComponent(componentConfig);
			return hash.GetElement(sComponentUID);
		}

		/// <summary>
		/// Caching is insert-only: a second instance for the same class and component key is
		/// rejected, not replaced.
		/// </summary>
		protected static void cacheInstance(IOKComponent componentConfig, System.Type clKey, object objInstance)
		{
			if(clKey == null)
				throw new OKInvalidParamException("cacheInstance: clKey is null.");
			if(objInstance == null)
				throw new OKInvalidParamException("cacheInstance: objInstance is null. Cannot cache null instances.");
			
			//verify that the object is not already in the cache.
			if(getCachedInstance(componentConfig, clKey) != null)
				throw new OKFactoryException(XPFormat.Format("cacheInstance: Unique Key Violation. Cannot cache object ({0}). Instance based on this config object already exists. If you want a new instance, use a config component with a different unique ID.", 
				                                             new object[] {clKey.FullName}));

			// The per-class table is created lazily on the first instance cached for that class.
			XPHashtable hash = (XPHashtable)m_xphContextMap.GetElement(clKey.FullName);
			if(hash == null)
			{
				hash = new XPHashtable();
				m_xphContextMap.PutElement(clKey.FullName, hash);
			}
			
			string sComponentUID = GetCacheKeyFromComponent(componentConfig);
			hash.PutElement(sComponentUID, objInstance);
		}

		/// <summary>
		/// Creates an object instance & calls the expected 'init' method on it, passing in the initArgs.
		/// </summary>
		/// <param name="className">to be created</param>
		/// <param name="sAssemblyName">in which object resides</param>
		/// <param name="arrInitArgs">to be passed to the 'init' method</param>
		/// <returns></returns>
		protected static object createAndInitializeInstance(string sClassName, string sAssemblyName, object[] arrInitArgs)
		{
			// Not cached; every call builds and initializes a new object.
			object instance = null;
			
			//attempt to find object
			try {
				instance = XPDynamicDiscovery.GetObject(sClassName, sAssemblyName);
			}
			catch(Exception e)
			{
				// The full exception text goes only to XPSystem.Out; the thrown exception keeps it
				// as the inner exception but leaves it out of the message.
				XPSystem.Out.WriteLine(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.  Exception is: {2}", 
				                                       new object[] { sClassName, sAssemblyName, XPException.ExceptionToString(e)}));
				throw new OKFactoryException(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.", 
				                                             new object[] { sClassName, sAssemblyName}), e);
			}
			// Discovery can return null without throwing; that is treated as a failure so init is
			// never invoked on null.
			if(instance == null)
			{
				throw new OKFactoryException(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'- result was null", 
				                                             new object[] { sClassName, sAssemblyName}));
			}
				
			//call init method 
			if(arrInitArgs == null) 
			{
				try { 
					XPReflect.InvokeMethod(instance, INIT_METHOD_NAME);
				} 
				catch (XPNoSuchMethodException e) 
				{
					XPSystem.Out.WriteLine(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance calling {0} method of {1} class with no arguments.  Exception is: {2}", 
					                                       new object[] { INIT_METHOD_NAME, sClassName, XPException.ExceptionToString(e)}));
					throw new OKFactoryException(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance calling {0} method of {1} class with no arguments.", 
					                                             new object[] { INIT_METHOD_NAME, sClassName}), e);
				} 
				catch (XPInvocationTargetException ite) 
				{
					// Rethrows the exception raised inside init itself, so callers see the
					// initializer's failure rather than the reflection wrapper.
					throw ite.GetCauseException();
				} 
			}
			else 
			{
				//build a string representing the Types of the arguments
				string argTypes;

				try { 
					XPReflect.InvokeMethod(instance, INIT_METHOD_NAME, arrInitArgs);
				} 
				catch (XPNoSuchMethodException e) 
				{
					// The type description is built only on this failure path, to name the
					// signature that could not be matched.
					argTypes = DescribeTypes(arrInitArgs);

					XPSystem.Out.WriteLine(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance calling {0} method of {1} class with argument(s) of type {2}.  Exception is: {3}", 
					                                       new object[] { INIT_METHOD_NAME, sClassName, argTypes, XPException.ExceptionToString(e)}));
					throw new OKFactoryException(XPFormat.Format("Error in AOKFactory.createAndInitializeInstance calling {0} method of {1} class with argument(s) of type {2}.", 
						new object[] { INIT_METHOD_NAME, sClassName, argTypes}), e);
				}
				catch (XPInvocationTargetException ite) 
				{
					throw ite.GetCauseException();
				}
			} 
			return instance;
		}

		/// <summary>
		/// Creates an object instance & calls the expected 'init' method on it, passing in the initArgs. The Config item is always passed
		///     as the first parameter, followed by passed arguments. The resultant object is stored in an instance cache.
		/// </summary>
		/// <param name="className">to be created</param>
		/// <param name="sAssemblyName">in which object resides</param>
		/// <param name="arrInitArgs">to be passed to the 'init' method</param>
		/// <returns></returns>
		protected static object createAndInitializeCachedInstance(string sClassName, string sAssemblyName, IOKComponent componentConfig, System.Type clsKey,
		                                                          object[] arrInitArgs)
		{
			// The component config is always the first init argument, so the resulting init call
			// always has at least one argument. For example, init args {log, counters} become
			// {config, log, counters}.
			object[] arrArgs;
			
			if(arrInitArgs == null)
			{
				arrArgs = new object[1];
				arrArgs[0] = componentConfig;
			} 
			else
			{
				arrArgs = new object[arrInitArgs.Length + 1];
				arrArgs[0] = componentConfig;
				for(int i = 0; i < arrInitArgs.Length; i++)
				{
					arrArgs[i+1] = arrInitArgs[i];
				}
			}
			
			// The instance is cached only after init succeeds; if init throws, nothing is stored
			// and the next call tries creation again.
			object instance = createAndInitializeInstance(sClassName, sAssemblyName, arrArgs);

			cacheInstance(componentConfig, clsKey, instance);

			return instance;
		}
		
		/// <summary>
		/// Gets (or creates) an object instance & calls the expected 'init' method on it, passing in the configuration and some initArgs that follow.
		/// </summary>
		/// <param name="icmContext">the context of the configuration</param>
		/// <param name="cacheName">-- note, only used by caching/data factories -- name of a cache within configuration which
		/// can be used to retrieve and cache instances (or the config id for other types)</param>
		/// <param name="clsKey">the name of the class the context will be stored under</param>
		/// <param name="className">the class that holds the object that will be created, if the object has not already been created</param>
		/// <param name="sAssemblyName">the assembly that holds the class to be created</param>
		/// <param name="arrInitArgs">arguments to be passed to the 'init' method, the predeeding argument will be the configuration for the
		///         service in all cases.</param>
		/// <returns>The IOKService instance. It has been created, initialized, and cached. Future calls will return the cached version of the instance.</returns>
		protected static object getInstance(IOKComponent componentConfig, System.Type clKey, string sClassName, string sAssemblyName, object[] arrInitArgs)
		{
			// On a cache hit the class name, assembly and init args are ignored, so later callers
			// with different arguments receive the first instance.
			object objInstance = getCachedInstance(componentConfig, clKey);
			if(objInstance == null)
				objInstance = createAndInitializeCachedInstance(sClassName, sAssemblyName, componentConfig, clKey, arrInitArgs);
			
			return objInstance;
		}

		/// <summary>
		/// Generate a cache key from the config item. The key is a combination of the unique ID of the config item and the name of the config component.
		/// This is done so that 2 services can have same config component name, but a different component type, and both can be retreived from a context.
		/// </summary>
		/// <param name="componentConfig"></param>
		/// <returns></returns>
		private static string GetCacheKeyFromComponent(IOKComponent componentConfig)
		{
			// All null components share this one key, so for a given class they map to a single
			// cached instance.
			if(componentConfig == null)
				return "***null***";
			// Key is the unique ID followed by the name with no separator. For example, ID "abc"
			// and name "log" give "abclog".
			string configName = componentConfig.getName();
			string cachekey = componentConfig.getConfig().getUniqueID();
			cachekey += configName;
			return cachekey;
		}

		/// <summary>
		/// Falls back to a generated component only when the lookup throws
		/// OKConfigItemNotFoundException; other lookup failures propagate.
		/// </summary>
		protected static IOKComponent GetOrCreateComponent(IOKContext icmContext, string sComponentType)
		{
			IOKComponent result;
			try 
			{
				result = icmContext.getComponentByType(sComponentType); 
			}
			catch(OKConfigItemNotFoundException)
			{
				IOKConfig config = icmContext.getConfig();

				// The generated component gets a fresh UUID, the generated-item name and the
				// requested type, and the context is subscribed to it.
				result = config.createComponent(XPUUID.GenerateUUID(), GENERATED_CONFIG_ITEM_NAME);
				result.setType(sComponentType);
				result.addSubscriber(icmContext);
			}
			return result;
		}

		/// <summary>
		/// One argument yields a bare type name, for example "System.String"; two or more are
		/// bracketed, for example "[System.String, System.Boolean]". An empty array yields an empty
		/// string, and null entries are shown as "[null- type unknown]".
		/// </summary>
		protected static string DescribeTypes(object[] arrInitArgs)
		{
			string argTypes;
			XPStringBuilder strBuffer = new XPStringBuilder();
			
			for(int i=0; i < arrInitArgs.Length; i++)
			{
				// Brackets are added only when there are at least two arguments.
				if(i == 0 && 1 < arrInitArgs.Length)
					strBuffer.Append("[");
				if(i != 0)
					strBuffer.Append(", ");
				if(arrInitArgs[i] == null) 
					strBuffer.Append("[null- type unknown]");
				else
					strBuffer.Append(arrInitArgs[i].GetType().FullName);
				if(1 < arrInitArgs.Length && i == arrInitArgs.Length - 1)
					strBuffer.Append("]");
			}
			argTypes = strBuffer.ToString(); 
			return argTypes;
		}
	}
}
