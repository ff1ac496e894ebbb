/*
 * Declares a keyed object cache whose entries are addressed by either int or string keys. The
 * insert overloads combine an optional per-entry byte size, a time-to-live in milliseconds and an
 * overwrite flag. The other members look up, erase and clear entries, report current and maximum
 * entry counts and byte totals, return a resized cache, and tell whether LRU is enabled.
 */
namespace com.dalrilia.openkernel.cache
{
    public interface IOKCache
    {
        void Clear();
        bool Erase(int key);
        bool Erase(string key);
        object Find(int key);
        object Find(string key);
        int GetMaxSize();
        int GetMaxSizeInBytes();
        IOKCache GetResized(int newSize);
        int GetSize();
        int GetSizeInBytes();
        void InsertNew(int key, object value);
        void InsertNew(int key, object value, int size);
        void InsertNew(int key, object value, bool overwrite);
        void InsertNew(int key, object value, long TTLms);
        void InsertNew(string key, object value);
        void InsertNew(string key, object value, int size);
        void InsertNew(string key, object value, bool overwrite);
        void InsertNew(string key, object value, long TTLms);
        void InsertNew(int key, object value, long TTLms, bool overwrite);
        void InsertNew(string key, object value, long TTLms, bool overwrite);
        bool IsLRUEnabled();
        /// <summary>
        /// Only a string-key overload exists, so this interface gives entries stored under int keys
        /// no way to report a size change.
        /// </summary>
        void NotifyEntrySizeChanged(string key, int nNewSizeInBytes);
    }
}
