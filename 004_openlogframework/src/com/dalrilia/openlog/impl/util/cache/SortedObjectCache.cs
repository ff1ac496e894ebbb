using System;
using com.dalrilia.openfoundation.util;
namespace com.dalrilia.openlog.impl.util.cache
{
	/// <summary>
	/// This class is used as a general mechanism to cache objects.
	/// <p />
	/// It is optimized so that a single iteration on the underlying array can be 
	/// performed much faster than a Hashtable iteration that has to forward through 
	/// all the empty hashbuckets.
	/// <p />
	/// The constructor capacity is a guidance on the initial size of the array.  This
	/// initial size is only used if the number of objects exceeds the capacity.
	/// Typically, you should set this value equal to 75% of the total number of
	/// objects that can reasonably be expected since this is also the default of
	/// load level of the Hashtable. <p />
	/// 
	/// <p />
	/// 
	/// A naturual strength of this implementation is that you do not have to synchronize
	/// the access to this data structure.
	/// 
	/// </summary>
	abstract public class SortedObjectCache
	{
		// Hashtable maps the object HashKey to their native object.
		// This class assumes that the hashKeys are unique and so there is
		// no additional nesting within individual entries.

		/// <summary> Hashtable mapping name to object.
		/// </summary>
		protected XPHashtable m_nameToObjectMap;

		/// <summary> Sorted array of objects.
		/// </summary>
		protected XPArrayList m_sortedArrayOfObjects;

		/// <summary> Object used as lock when scoping required for blocking, e.g. when
		/// mutating the size of the array or Hashtable
		/// </summary>
		protected System.Object m_objectLock;

		/// <summary> This function returns an Array of the Objects of the specified Class.
		/// It is to be implemented by the subclasses.
		/// </summary>
		protected abstract OLObject[] newObjectArray(int numObjects);

		/// <summary> This constructor is protected to prevent anyone instantiating this class
		/// without a subclass.
		/// </summary>
		protected SortedObjectCache(int capacity)
		{
			// Capacity below 20 is raised to 20; e.g. 5 gives collections sized 20, while 100
			// stays 100. The same value sizes both the hashtable and the list.
			if (capacity < 20)
				capacity = 20;

			m_nameToObjectMap = new XPHashtable(capacity);
			m_sortedArrayOfObjects = new XPArrayList(capacity);
			// One lock guards both collections, so the hashtable and the sorted array are always
			// changed together.
			m_objectLock = new System.Object();
		}

		/// <summary> This function lazily instantiates the object components, if required.
		/// The ArrayList is guaranteed to be sorted according to implementation of
		/// compareTo() method in Component.
		/// Object and ObjectNameSpace are made into one parameter since objectName is
		/// also appended to the ObjectNameSpace -- so not much to be gained.
		/// 
		/// </summary>
		protected virtual ObjectBooleanPair defineObject(System.String objectName)
		{
			// Single-name form: the name is the key, there is no second name, and the object is
			// listed in the sorted array.
			System.String hashKey = objectName;
			System.String objectSecondName = null;
			const bool includeInArray = true;
			return defineObject(hashKey, objectName, objectSecondName, includeInArray);
		}

		/// <summary> 
		/// This function lazily instantiates the object components, if required.
		/// The ArrayList is guaranteed to be sorted according to implementation of
		/// compareTo() method in Component.
		/// Object and ObjectNameSpace are made into one parameter since objectName is
		/// also appended to the ObjectNameSpace -- so not much to be gained.
		/// 
		/// </summary>
		protected virtual ObjectBooleanPair defineObject(System.String hashKey, System.String objectName, System.String objectSecondName, bool includeInArray)
		{
			// Returns the object together with a flag that is true only when this call created it.
			const bool returnBooleanAlso = true;
			ObjectBooleanPair objectBooleanPair = (ObjectBooleanPair) internalDefineObject(returnBooleanAlso, hashKey, objectName, objectSecondName, includeInArray);
			return objectBooleanPair;
		}


		/// <summary> 
		/// This function exists for subclasses, so that they can get an object without 
		/// creating a pair object.
		/// 
		/// </summary>
		protected virtual OLObject defineObjectOnly(System.String objectName)
		{
			System.String hashKey = objectName;
			System.String objectSecondName = null;
			const bool includeInArray = true;
			return defineObjectOnly(hashKey, objectName, objectSecondName, includeInArray);
		}

		/// <summary> 
		/// This function exists for subclasses, so that they can get an object without
		/// creating a pair object.
		/// 
		/// </summary>
		protected virtual OLObject defineObjectOnly(System.String hashKey, System.String objectName, System.String objectSecondName, bool includeInArray)
		{
			const bool returnBooleanAlso = false;
			OLObject olObject = (OLObject) internalDefineObject(returnBooleanAlso, hashKey, objectName, objectSecondName, includeInArray);
			return olObject;
		}

		/// <summary> 
		/// This function lazily instantiates the object components, if required.
		/// The ArrayList is guaranteed to be sorted according to implementation of
		/// compareTo() method in Component.
		/// Object and ObjectNameSpace are made into one parameter since objectName is
		/// also appended to the ObjectNameSpace -- so not much to be gained.
		/// 
		/// </summary>
		/// <param name="returnBooleanAlso">true - tells us that the return type is an ObjectBooleanPair object
		/// false - tells us that the return type is an OLObject object
		/// </param>
		private System.Object internalDefineObject(bool returnBooleanAlso, System.String hashKey, System.String objectName, 
			System.String objectSecondName, bool includeInArray)
		{
			OLObject olObject;
			bool newObject = false;

			// Lookup, creation and insertion happen under one lock, so two threads defining the
			// same key get the same instance and createNewObject runs at most once per key. While
			// creation runs, all other access to this cache waits.
			lock (m_objectLock)
			{
				olObject = (OLObject) m_nameToObjectMap.GetElement(hashKey);

				if (olObject == null)
				{
					olObject = createNewObject(objectName, objectSecondName);

					// Add to hashtable for fast object retrieval
					m_nameToObjectMap.PutElement(hashKey, olObject);

					// Add sorted to array for ordered retrieval
					if (includeInArray)
						ArrayUtils.addToSortedList(m_sortedArrayOfObjects, olObject);
					newObject = true;
				}
			}

			// The pair is built after the lock is released, keeping the locked section short.
			if (returnBooleanAlso)
				return new ObjectBooleanPair(olObject, newObject);
			return olObject;
		}

		/// <summary> Subclasses should implement this method to create a new instance
		/// of the object.
		/// 
		/// </summary>
        protected virtual OLObject createNewObject(System.String objectName)
		{
			// The default creates nothing; a subclass must override this or the two-argument
			// overload, which forwards here when not overridden.
			return null;
		}

		/// <summary> 
		/// This is a a helper function that is called by create function in the subclass. 
		/// </summary>
        protected virtual OLObject createNewObject(System.String objectName, System.String ObjectSecondName)
		{
			return createNewObject(objectName);
		}

		/// <summary> This function removes the specified object from the cache.
		/// 
		/// </summary>
		protected virtual OLObject removeObject(System.String hashKey)
		{
			// Returns null and changes nothing when the key is absent.
			OLObject returnObject = null;
			lock (m_objectLock)
			{
				// Remove from Hash
				returnObject = (OLObject) m_nameToObjectMap.GetElement(hashKey);
				if (returnObject != null)
				{
					m_nameToObjectMap.RemoveElement(hashKey);
					m_sortedArrayOfObjects.Remove(returnObject);
				}
			}
			return returnObject;
		}

		/// <summary> This function gets the specified object from the cache.
		/// 
		/// </summary>
		protected virtual OLObject getObject(System.String hashKey)
		{
			lock (m_objectLock)
			{
				return (OLObject) m_nameToObjectMap.GetElement(hashKey);
			}
		}

		/// <summary> This function gets an Array of all of the objects in the cache.
		/// The array is returned in sorted order.
		/// 
		/// </summary>
		protected virtual OLObject[] getObjects()
		{
			int arraySize;
			OLObject[] returnArray;
			lock (m_objectLock)
			{
				// Sorted when additions are made
				arraySize = m_sortedArrayOfObjects.GetSize();
				// The subclass builds the array, so its element type matches and callers can cast
				// the result to their own array type.
				returnArray = newObjectArray(arraySize);
				// An empty cache yields an empty array without calling ToArray.
				if (arraySize > 0)
					m_sortedArrayOfObjects.ToArray((System.Object[]) returnArray);
				return returnArray;
			}
		}


		/// <summary> 
		/// This function is useful for subclasses to minimize synchronization required.
		/// This returns the current size of the CachedObject.
		/// It is useful for initializing a Vector or similar class that would
		/// need to be synchronized.
		/// </summary>
		public virtual int getCacheSize()
		{
			lock (m_objectLock)
			{
				// Counts hashtable entries, which include objects kept out of the sorted array, so
				// this can exceed the length of getObjects().
				return m_nameToObjectMap.GetSize();
			}
		}
	}
}
