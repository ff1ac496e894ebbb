using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.sharedcache
{
	/// <summary>
    /// A node in a cache for caching elements where the key isn't known ahead of
    /// time.  The <code>IOKSharedCacheNode</code> provides an isolated place
    /// to store elements, generally to be used as a parent node in a parse tree.  
    /// Elements stored in one node won't interfere with elements stored in another, and
    /// as a result the number of tree elements in a cache can grow larger than
    /// the size of the cache itself.
    /// 
    /// </summary>
	///<remarks>
	/// See also:
	/// IOKSharedCache
	///</remarks>
    public interface IOKSharedCacheNode
    {
        /// <summary>
        /// Associates the given key with the given <code>Object</code> in the cache.
        /// 
        /// </summary>
        /// <param name="cacheValue">the object to be stored in the cache under the
        /// given key</param>
        /// <param name="key">the key to store the object under</param>
        /// <throws>PDSException
        /// If an PDS error occurs puts the element in the cache.
        /// </throws>
        void PutElement(String key, Object cacheValue);
        
        /// <summary>
        /// Returns the <code>Object</code> associated with this node and the input
        /// key.
        /// 
        /// </summary>
        /// <param name="key">the key that we desire the <code>Object</code> from</param>
        /// <returns>the retrieved <code>Object</code></returns>
        /// <throws>PDSException
        /// If an PDS error occurs retrieving the element.
        /// </throws>
        Object GetElement(String key);
        
        /// <summary>
        /// Removes the <code>Object</code> associated with that key from this node.
        /// 
        /// </summary>
        /// <param name="key">the key to remove the value for</param>
        void RemoveElement(String key);
        
        /// <summary>
        /// Removes all elements from this node.
        /// </summary>
        void Clear();
        
        /// <summary>
        /// Returns the keys for this node.  Note that this is not consistent with
        /// enumerations of the values from the <code>GetElements</code> method.
        /// </summary>
        IXPEnumerator GetKeys();
        
        /// <summary>
        /// Returns an enumeration consisting of the Values of this node.  Note that this
        /// is not consistent with enumerations of the keys from the <code>GetKeys</code>
        /// method.
        /// </summary>
        IXPEnumerator GetElements();
        
        /// <summary>
        /// Determines if this node contains the specified key.
        /// 
        /// </summary>
        /// <param name="key">the key to check for</param>
        /// <returns>true or false depending on whether the key is found</returns>
        Boolean ContainsKey(String key);
        
        /// <summary>
        /// Determines if this node contains the specified value.
        /// 
        /// </summary>
        /// <param name="cacheValue">the value to check for</param>
        /// <returns>true or false depending on whether the value is found</returns>
        Boolean ContainsValue(Object cacheValue);
        
        /// <summary>
        /// Returns the number of <code>Object</code> stored in this node.
        /// 
        /// </summary>
        /// <returns>the number of elements stored in this node.</returns>
        int GetSize();
        
        /// <summary>
        /// Determines if this node is empty or not.
        /// 
        /// </summary>
        /// <returns>true if this node is empty, or false if there are values stored in this node.</returns>
        Boolean IsEmpty();
    }
}
