using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openlog.impl.util
{
	

	/// <summary>
	/// utility methods for object arrays.
	/// </summary>
	public class ArrayUtils
	{
		////////////////////////////////////////////////////////////////////////
		//
		//                constructor
		//
		////////////////////////////////////////////////////////////////////////
		public ArrayUtils()
		{}// ArrayUtils()

		
		////////////////////////////////////////////////////////////////////////
		//
		//                public static method - addToSortedList
		//
		////////////////////////////////////////////////////////////////////////
		public static void  addToSortedList(XPArrayList sortedList, OLObject newObject)
		{
			// Keeps the list ordered by name, ignoring case. A new name ties ahead of an equal
			// first or middle entry, but after an equal last entry.
			int numElements = sortedList.GetSize();
			if (numElements == 0)
				sortedList.Add(newObject);
			else
			{
				String newObjectName = newObject.GetName();
				OLObject firstElement = (OLObject) sortedList.GetElement(0);
				String firstElementName = (String) firstElement.GetName();
				// The first and last entries are checked first, so inserting at either end skips
				// the scan.
				if (XPStringUtility.CompareIgnoreCase(newObjectName, firstElementName) <= 0)
					sortedList.Insert(0, newObject);
				else
				{
					OLObject lastElement = (OLObject) sortedList.GetElement(numElements - 1);
					String lastElementName = (String) lastElement.GetName();
					if (XPStringUtility.CompareIgnoreCase(newObjectName, lastElementName) >= 0)
						sortedList.Add(newObject);
					else
					{
						// The scan starts at 1 because index 0 is already known to sort lower. It
						// always stops because the last entry sorts higher. Example: [b, d] plus
						// "C" gives [b, C, d].
						int nElementPosition = 1;
						bool bStop = false;
						
						do 
						{
							OLObject curElement = (OLObject) sortedList.GetElement(nElementPosition);
							String curElementName = curElement.GetName();
							if (XPStringUtility.CompareIgnoreCase(newObjectName, curElementName) <= 0)
							{
								sortedList.Insert(nElementPosition, newObject);
								bStop = true;
								continue;
							}
							nElementPosition++;
						}
						while (!bStop);
					}
				}
			}
		}// addToSortedList()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public static method - removeElement
		//
		////////////////////////////////////////////////////////////////////////
        /// <param name="list">
        /// the list whence to remove the element.
        /// </param>
        /// <param name="o">
        /// the instance that is to be removed from the list.
        /// </param>
        /// <returns>
        /// <code>true</code> if the element was found and removed.
        /// </returns>
        public static bool removeElement(XPArrayList list, object o)
		{
			// Only the first matching entry is removed.
			int nPos = list.IndexOf(o);
			if ( nPos < 0 )
				return false;
			
			list.RemoveAt(nPos);
			return true;
		}// removeElement()
	}// class:ArrayUtils
}// ns:com.dalrilia.openlog.impl.util
