using System;
using System.Collections;

using com.dalrilia.openkernel.sharedcache;
using com.dalrilia.openkernel.counters;

using com.dalrilia.openfoundation.util;
 
namespace com.dalrilia.openkernel.sharedcache
{
	/// <summary>
	/// 
	/// A FlatCache stores objects in a simple flat map, accessible via a unique
    /// key string.  Other than that it behaves exactly like a Hashtable.  Get and
    /// Put are the equivalent methods to those of a Hashtable.  However, storage is
    /// shared across the cluster for all created IOKSharedCache instances 
    /// of the same name.  Additionally, the values stored actually are just
    /// that - values.  The proper encoding of the data for transport within the cluster
    /// is the responsibility of the Service implementation to whom the cache was created.
    ///  
    /// IOKSharedCache instances are created with the 
    /// IOKSharedCachingService.CreateCache
    /// method.
	/// </summary>
	public interface IOKSharedCache
	{
        /// <summary>
        /// Determines if this cache is empty.
        /// 
        /// </summary>
        /// <returns>returns true if the cache is empty and false if it is not empty.</returns>
        bool IsEmpty();
		
		/// <summary>
		/// Determines if there is an element in the cache for the specified key.
		/// 
		/// </summary>
		/// <param name="key">the key to look for in the cache</param>
		/// <returns>true if an element is stored for the specified key, false otherwise.</returns>
		/// <throws>PDSException
		/// If a PDS error occurs retrieving the keys.
		/// </throws>
		bool ContainsKey(Object key);
		
		/// <summary>
		/// Determins if this cache has an element equal to the specified element stored under the specified key.
        /// The ordering of the elements is not significant.  Thus, two caches are equal if they contain the same
        /// elements stored under the same keys.
		/// 
		/// </summary>
		/// <param name="cacheValue">the cached value to search for</param>
		/// <returns>true if the value equals the element stored for the specified key, and false otherwise.</returns>
		bool ContainsValue(Object cacheValue);
        
        /// <summary>
        /// Returns the element stored in this cache for the specified key.
        /// 
        /// </summary>
        /// <param name="key">the key of the element to return</param>
        /// <returns>the element</returns>
		/// <throws>PDSException
		/// If an PDS error occurs retrieving the element.
		/// </throws>
		Object GetElement(Object key);
		
		/// <summary>
		/// Stores an element in this cache under the specified key.  An element already stored for this key is
		/// overwritten.
		/// 
		/// </summary>
		/// <param name="key">the key to store the element under</param>
        /// <param name="cacheValue">the element to store</param>
        /// <throws>PDSException
        /// If an PDS error occurs putting the element in the cache.
        /// </throws>
        void PutElement(Object key, Object cacheValue);

		/// <summary>
		/// Removes a key and value from this cache.  Does nothing if the key was not already in the cache.
		/// 
		/// </summary>
		/// <param name="key">the key to remove the value for</param>
		void RemoveElement(Object key);
        
        /// <summary>
		/// Returns the number of entries in this cache.
        /// 
        /// </summary>
		int GetSize();
		
        /// <summary>
        /// Removes all entries from this cache.
        /// </summary>
        void Clear();

		/// <summary>
		/// Returns the cache keys.  It is NOT guaranteed that an enumerator of the keys retreivd from here is consistent
		/// with enumerations of the cached values from the {@link #GetElements()} method.  A caller may Remove the
		/// keys of this cache whilst still enumerating.  However, should any ConcurrentModificationException occur, the
		/// Caller should discard the enumerator and re-request all keys.  As mentioned generally in the
		/// class header, sorting order is unspecified by this class.
		/// 
		/// </summary>
		/// <returns>a collection of the keys stored in this cache</returns>
		/// <throws>PDSException
		/// If an PDS error occurs retrieving the keys.
		/// </throws>
		IXPEnumerator GetKeys();
		
		/// <summary>
		/// Returns the cached value elements.  It is NOT guaranteed that an enumerator of the cached values
		/// retrieved from here is consistent with enumerations of the cached keys from the {@link #GetKeys()} method.
		/// A caller may Remove the values of this cache whilst still enumerating.  However, should any
		/// ConcurrentModificationException occur, the Caller should discard the enumerator and re-request all
		/// cache elements. As mentioned generally in the
		/// class header, sorting order is unspecified by this class.
		/// 
		/// </summary>
		/// <returns>a collection of the elements stored in this cache</returns>
		/// <throws>PDSException
		/// If an PDS error occurs retrieving the elements.
		/// </throws>
		IXPEnumerator GetElements();
    
        /// <summary>
        /// Creates a node.  All elements stored in the node are stored within the context of the cache such that
        /// removal of the parse node removes all set elements.
        /// 
        /// </summary>
        /// <returns>the node created</returns>
        /// <throws>PDSException
        /// If an PDS error occurs.
        /// </throws>
        IOKSharedCacheNode CreateNode();
        
        /// <summary>
        /// Leaves this cache group.
        /// </summary>
        /// <throws>PDSException
        /// If an PDS error occurs leaving the group.
        /// </throws> 
        void LeaveGroup();
	}
}
