using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.sender;

namespace com.dalrilia.openlog.impl.util.cache
{
	/// <summary>
	/// cache of objects that carry an id, such as components and groups.
	/// </summary>
	public abstract class SortedOLCGObjectCache:SortedObjectCache
	{
		////////////////////////////////////////////////////////////////////////
		//
		//                protected
		//                constructor
		//
		////////////////////////////////////////////////////////////////////////
		protected SortedOLCGObjectCache(int capacity):base(capacity)
		{
		}// SortedOLCGObjectCache()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                protected
		//                method - getObjectSubset
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// gets the cached objects whose ids are keys of the supplied table.
		/// </summary>
		////////////////////////////////////////////////////////////////////////
		protected virtual OLCGObject[] getObjectSubset(XPHashtable setOfIDs)
		{
			// The array is sized by the number of requested IDs, not by matches. When fewer
			// objects match, the trailing entries stay null; a null or empty table gives an empty
			// array.
			int numIDs = (setOfIDs == null ? 0 : setOfIDs.GetSize());
			OLCGObject[] subset = (OLCGObject[]) newObjectArray(numIDs);
			
			if (numIDs > 0)
			{
				// The scan runs under m_objectLock, and the results keep the cache's name order.
				lock (m_objectLock)
				{
					int numObjects = (m_sortedArrayOfObjects == null ? 0 : m_sortedArrayOfObjects.GetSize());
					int nextIndex = 0;
					for (int i = 0; i < numObjects; i++)
					{
						OLCGObject curObject = (OLCGObject) m_sortedArrayOfObjects.GetElement(i);
						// Only the table's keys are used for matching; its values are never read.
						if (setOfIDs.ContainsKey(curObject.getID()))
							subset[nextIndex++] = curObject;
					}
				}
			}
			
			return subset;
		}// getObjectSubset()
	}// class:SortedOLCGObjectCache
}// ns:com.dalrilia.openlog.impl.util.cache
