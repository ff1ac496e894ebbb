using System;

using com.dalrilia.openkernel.counters;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.sharedcache.serialization;
using com.dalrilia.openkernel.sharedcache.transport;

namespace com.dalrilia.openkernel.sharedcache
{
    /// <summary>
    /// IOKSharedCachingService creates caches that are shared across the cluster and
    /// gives access to the services the caches rely on.
    /// </summary>
    public interface IOKSharedCachingService
    {
        /// <summary>
        /// creates a shared cache for the specified group
        /// </summary>
        /// <param name="groupName">the name of the group the cache is shared in</param>
        /// <returns>the newly created cache</returns>
        IOKSharedCache CreateCache(String groupName);

        /// <summary>
        /// returns the log service used by this service
        /// </summary>
        IOKLogService GetLogService();

        /// <summary>
        /// returns the counter system used by this service
        /// </summary>
        IOKCounterSystem GetCounterSystem();

        /// <summary>
        /// returns the serializer used to encode cached values
        /// </summary>
        IOKSerializer GetSerializer();

        /// <summary>
        /// returns the transport used to send cache messages within the cluster
        /// </summary>
        IOKMessageTransport GetMessageTransport();
    }
}
