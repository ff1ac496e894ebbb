/*
 * Declares a registry of counter patrons. RegisterInstance turns an IOKCounterCategoryInstance
 * into a category instance patron. The GetCCID overloads build identifiers from a string, from
 * three names or from any patron type. Those identifiers then drive lookups, registration checks
 * and unregistration at the category, category instance or counter instance level. GetCount and
 * IsUpdated let a caller poll the registry by passing the XPDateTime of its last query.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.counters
{
    public interface IOKCounterSystem
    {
        IOKCategoryInstancePatron UnregisterInstance(IOKCounterCollectionIdentifier ccid);
        IOKCategoryInstancePatron[] UnregisterCategory(IOKCounterCollectionIdentifier ccid);
        IOKCategoryInstancePatron RegisterInstance(IOKCounterCategoryInstance category);
        bool IsRegisteredCategory(IOKCounterCollectionIdentifier targetCounters);
        bool IsRegisteredCategoryInstance(IOKCounterCollectionIdentifier targetCounters);
        bool IsRegisteredCounterInstance(IOKCounterCollectionIdentifier targetCounters);
        IOKCounterInstancePatron GetCounterInstance(IOKCounterCollectionIdentifier targetCounter);
        IOKCounterInstancePatron[] GetCounterInstances(IOKCounterCollectionIdentifier targetCounters);
        IOKCounterInstancePatron[] GetCounterInstances();
        IXPEnumerator GetCounterInstancesEnum();
        IOKCounterCollectionIdentifier GetCCID(string ccidString);
        /// <summary>
        /// The arguments come in the order category, counter, category instance. This differs from
        /// the category, instance, counter order of IOKCounterCollectionIdentifier's getters, so
        /// swapping them compiles silently.
        /// </summary>
        IOKCounterCollectionIdentifier GetCCID(string categoryName, string counterName, string categoryInstanceName);
        IOKCounterCollectionIdentifier GetCCID(IOKCategoryInfoPatron categoryInfoPatron);
        IOKCounterCollectionIdentifier GetCCID(IOKCategoryInstancePatron categoryInstancePatron);
        IOKCounterCollectionIdentifier GetCCID(IOKCounterInfoPatron counterInfoPatron);
        IOKCounterCollectionIdentifier GetCCID(IOKCounterInstancePatron counterInstancePatron);
        int GetCount();
        bool IsUpdated(XPDateTime lastQueryTime);
    }
}
