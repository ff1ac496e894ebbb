/*
 * Declares a service that creates IOKCache instances from an entry limit plus an optional byte
 * limit, name and LRU-disable flag, and a call that clears all caches.
 */
namespace com.dalrilia.openkernel.cache
{
    public interface IOKCachingService
    {
        void ClearAllCaches();
        IOKCache CreateCache(int Size);
        IOKCache CreateCache(int Size, int SizeInBytes, string Name);
        IOKCache CreateCache(int Size, int SizeInBytes, string Name, bool DisableLRU);
        IOKCache CreateCache(int Size, string Name);
        IOKCache CreateCache(int Size, string Name, bool DisableLRU);
    }
}
