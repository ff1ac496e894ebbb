/*
 * Keeps key/value pairs in a System.Collections.SortedList, so keys stay in sorted order and every
 * enumeration (keys, values or entries) follows that order. Each member forwards to the list and
 * rethrows any exception through XPException.GetInstance. Reading an absent key yields null rather
 * than throwing, and PutElement and RemoveElement use that to return the earlier value, or null.
 */
using System;
using System.Collections;
using com.dalrilia.openfoundation;
namespace com.dalrilia.openfoundation.util
{
	/// <summary>Utility that wraps the native .NET SortedList collection class</summary>
	/// <remarks>
	/// Utility that wraps the native .NET SortedList collection class
	/// </remarks>
	public class XPSortedDictionary : IXPDictionary
	{
		/// <summary>
		/// Holds the pairs; SortedList orders keys by comparing them, so all keys must be
		/// comparable with one another.
		/// </summary>
		private SortedList sortedList;

		public XPSortedDictionary()
		{
			try
			{
				this.sortedList = new SortedList();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Wraps the given list itself rather than a copy, so changes made here and through the
		/// caller's reference affect the same data.
		/// </summary>
		public XPSortedDictionary(SortedList sortedList)
		{
			try
			{
				this.sortedList = sortedList;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public void Clear()
		{
			try
			{
				sortedList.Clear();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public bool ContainsKey(object key)
		{
			try
			{
				return sortedList.ContainsKey(key);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public bool ContainsValue(object _value)
		{
			try
			{
				return sortedList.ContainsValue(_value);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public IXPEnumerator GetElements()
		{
			try
			{
				// Values are enumerated in key order; changing the dictionary while an enumerator
				// is in use makes the SortedList enumerator throw.
				return new XPEnumerator(sortedList.Values.GetEnumerator());
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public IXPDictionaryEnumerator GetEnumerator()
		{
			try
			{
				return new XPDictionaryEnumerator(sortedList.GetEnumerator());
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public IXPEnumerator GetKeys()
		{
			try
			{
				return new XPEnumerator(sortedList.Keys.GetEnumerator());
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public object GetElement(object key)
		{
			try
			{
				// Returns null both for an absent key and for a key stored with a null value.
				return sortedList[key];
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public bool IsEmpty()
		{
			try
			{
				return (sortedList.Count == 0);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public object PutElement(object key, object _value)
		{
			try
			{
				// Reads the old value first; for a new key this is null, so the caller gets null
				// back.
				object old = sortedList[key];
				sortedList[key] = _value;
				return old;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public object RemoveElement(object key)
		{
			try
			{
				// Read before Remove because Remove returns nothing; removing an absent key is a
				// no-op and the method returns null.
				object _value = sortedList[key];
				sortedList.Remove(key);
				return _value;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <seealso cref="com.dalrilia.openfoundation.util.XPMap#GetSize()">
		/// com.dalrilia.openfoundation.util.XPMap#GetSize()
		/// </seealso>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public int GetSize()
		{
			try
			{
				return sortedList.Count;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
