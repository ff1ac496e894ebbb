/*
 * Offers a string-typed view of an XPHashtable: keys and values go in as strings and values come
 * out cast back to string. Each member forwards to the hashtable and rethrows any exception
 * through XPException.GetInstance. The hashtable can be supplied or fetched through
 * GetUnderlyingObject, and in both cases it is shared rather than copied, so writes made through
 * it act on this dictionary too. All members are virtual, so subclasses can replace any one of
 * them.
 */
using System;
using com.dalrilia.openfoundation;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>The Class XPStringDictionary</summary>
	/// <remarks>The Class XPStringDictionary</remarks>
	public class XPStringDictionary
	{
		/// <summary>
		/// Backing table for all members; it may also hold non-string values if callers write to it
		/// directly.
		/// </summary>
		private XPHashtable properties;

		public XPStringDictionary()
		{
			try
			{
				properties = new XPHashtable();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Stores the caller's table as is; entries already in it are visible at once.
		/// </summary>
		public XPStringDictionary(XPHashtable properties)
		{
			try
			{
				this.properties = properties;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual bool ContainsKey(string key)
		{
			try
			{
				return properties.ContainsKey(key);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual bool ContainsValue(string _value)
		{
			try
			{
				return properties.ContainsValue(_value);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual IXPEnumerator GetKeys()
		{
			try
			{
				return properties.GetKeys();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual string GetElement(string key)
		{
			try
			{
				// The cast throws for a stored value that is not a string, and that is rethrown as
				// an XPException; a null result passes through the cast as null.
				return (string)properties.GetElement(key);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual string PutElement(string key, string value)
		{
			try
			{
				// Returns whatever the table's PutElement returns, cast to string.
				return (string)properties.PutElement(key, value);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual void RemoveElement(string key)
		{
			try
			{
				// The value returned by the table is ignored; callers who need the removed value
				// must read it first with GetElement.
				properties.RemoveElement(key);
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
		public virtual int GetSize()
		{
			try
			{
				return properties.GetSize();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public virtual XPHashtable GetUnderlyingObject()
		{
			try
			{
				// Hands out the live table, not a copy.
				return properties;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual void Clear()
		{
			try
			{
				properties.Clear();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual bool IsEmpty()
		{
			try
			{
				return properties.IsEmpty();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
