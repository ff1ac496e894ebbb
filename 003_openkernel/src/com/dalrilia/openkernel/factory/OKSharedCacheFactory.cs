/*
 * Creates the shared caching service for a configuration context. Under a lock on this factory's
 * type, it reads the shared-cache component. It then hands the context's log, counter and pmb
 * services to the AOKFactory base getInstance as extra constructor arguments, and rethrows all
 * failures through XPException.GetInstance.
 */
namespace com.dalrilia.openkernel.factory
{
    using com.dalrilia.openfoundation.util;
    using com.dalrilia.openkernel.config;
    using com.dalrilia.openkernel.exceptions;
    using com.dalrilia.openkernel.sharedcache;
    using System;

    public class OKSharedCacheFactory : AOKFactory
    {
        private static readonly string ASSEMBLY_CONTAINING_CLASS = "opensharedcache";
        private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKSharedCache);
        private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.sharedcache.SharedCachingService";
        private static readonly string COMPONENT_TYPE = "http://www.dalrilia.com/config/component/types/sharedcache";

        private OKSharedCacheFactory()
        {
        }

        public static IOKSharedCachingService getInstance(IOKContext icmContext)
        {
            try
            {
                if (icmContext == null)
                {
                    throw new OKInvalidParamException("OKSharedCacheFactory.getInstance: icmContext was null.");
                }
                lock (typeof(OKSharedCacheFactory))
                {
                    // Unlike the pmb factories, this only looks the component up and does not
                    // create it.
                    IOKComponent component = icmContext.getComponentByType(COMPONENT_TYPE);
                    // Built in the order log, counter, pmb; each of these factory calls takes its
                    // own type lock while this one is held.
                    object[] extraClassArgs = new object[] { OKLogFactory.getInstance(icmContext), OKCounterFactory.getInstance(icmContext), OKPmbFactory.getInstance(icmContext) };
                    return (IOKSharedCachingService) getInstance(component, CLASS_TYPE_FOR_CACHING, "com.dalrilia.openkernel.impl.sharedcache.SharedCachingService", ASSEMBLY_CONTAINING_CLASS, extraClassArgs);
                }
            }
            catch (Exception exception)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(exception);
            }
        }
    }
}
