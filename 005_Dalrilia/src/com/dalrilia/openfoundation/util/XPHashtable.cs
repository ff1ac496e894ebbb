using System;
using System.Collections;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// Wraps a non-generic Hashtable. Every call delegates to p and routes failures through
	/// XPException.GetInstance.
	/// </summary>
	public class XPHashtable : IXPDictionary
	{
		protected Hashtable p = null;

		/// <summary>Initializes a new instance of the XPHashtable class.</summary>
		public XPHashtable()
		{
			try
			{
				p = new Hashtable();
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPHashtable(Hashtable hashtable)
		{
			try
			{
				// The given table is stored as is, not copied, so later changes through either
				// reference show in both.
				this.p = hashtable;
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}


		/// <summary>Initializes a new instance of the XPHashtable class.</summary>
		/// <param name="capacity">The initial number of elements that the hashtable 
		/// can contain.</param>
		public XPHashtable(int capacity)
		{
			try
			{
				p = new Hashtable(capacity);
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}


		public XPHashtable(int capacity, float loadFactor)
		{
			try
			{
				p = new Hashtable(capacity, loadFactor);
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPHashtable(XPHashtable hashtable)
		{
			try
			{
				// This is a shallow copy: the new table is separate, but its keys and values are
				// shared with the source.
				p = (Hashtable)hashtable.GetUnderlyingObject().Clone();
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		#region IXPDictionary Members

		public virtual void Clear()
		{
			try
			{
				p.Clear();
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		public virtual bool Contains(Object _value)
		{
			try
			{
				// Searches values, not keys, exactly as ContainsValue does, so the scan grows with
				// the size of the table.
				return p.ContainsValue(_value);
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>Determines whether this XPHashtable contains the specified key.</summary>
		/// <param name="key">The key for which to check.</param>
		/// <returns>true if the XPHashTable contains the specified key; otherwise, false.</returns>
		/// <exception cref="XPOutOfMemoryException">The XPHashTable is too big to
		/// fit into memory.</exception>
		public virtual bool ContainsKey(Object key)
		{
			try
			{
				return p.ContainsKey(key);
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual bool ContainsValue(Object _value)
		{
			try
			{
				return p.ContainsValue(_value);
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual IXPEnumerator GetElements()
		{
			try
			{
				return new XPEnumerator(p.Values.GetEnumerator());
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Gets the value associated with the specified key.</summary>
		/// <param name="key">The key for which to retrieve the value.</param>
		/// <returns>The value associated with the specified key, or null, 
		/// if the specified key does not exist in the XPHashtable.</returns>
		public virtual Object GetElement(Object key)
		{
			try
			{
				// Hashtable rejects a null key, so this returns null instead of throwing.
				if (key == null) 
				{
					return null;
				}
				return p[key];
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
				return (p.Count == 0);
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual IXPEnumerator GetKeys()
		{
			try
			{
				return new XPEnumerator(p.Keys.GetEnumerator());
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns an array of objects in the XPHashtable.</summary>
		/// <param name="type">Specify XPHashtable.KEYS to return an array of all
		/// of the keys in the XPHashtable or XPHashtable.VALUES to return an array
		/// containing all of the values in the XPHashtable</param>
		/// <returns>An array of objects containing the keys or values in the XPHashtable.</returns>
		/// <exception cref="XPOutOfMemoryException">The XPHashtable is too big to
		/// fit into memory.</exception>
		/// <exception cref="XPIllegalArgumentException">The type parameter is neither
		/// XPHashtable.KEYS or VALUES.</exception>
		public virtual Object[] GetArray(int type)
		{
			Object[] result = null;
			try
			{
				// Values are looked up through this same key enumeration. A KEYS array and a
				// VALUES array therefore line up index by index if the table is unchanged between
				// the calls.
				IEnumerator en = p.Keys.GetEnumerator();
				result = new Object[p.Count];
				int i = 0;
				switch (type) 
				{
					case KEYS:
						while (en.MoveNext())  
						{
							result[i++] = en.Current;
						}
						break;
					case VALUES:
						while (en.MoveNext()) 
						{
							result[i++] = p[en.Current];
						}
						break;
					default:
						throw new XPIllegalArgumentException("type must be either KEYS or VALUES");
				}
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
			return result;
		}

		/// <summary>Adds the provided key and value to this XPHashtable.</summary>
		/// <param name="key">The key for the element that you want to add to the 
		/// XPHashtable.</param>
		/// <param name="_value">The value to associate with the provided key.</param>
		/// <returns>If the given key already has an associated value in the XPHashtable,
		/// this method returns the previous value and adds the new pair to the XPHashtable.  
		/// Otherwise this method returns null.</returns>
		public virtual Object PutElement(Object key, Object _value)
		{
			try
			{
				// Reading first gives null for a missing key. A null result is also returned when
				// the old value was itself null.
				Object result = p[key];
				p[key] = _value;
				return result;
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual Object RemoveElement(Object key)
		{
			try
			{
				// The value is read before removal. A missing key yields null, and Remove then
				// does nothing.
				Object result = p[key];
				p.Remove(key);
				return result;
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual IXPDictionaryEnumerator GetEnumerator()
		{
			try
			{
				return new XPDictionaryEnumerator(p.GetEnumerator());
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual int GetSize()
		{
			try
			{
				return p.Count;
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		#endregion

		/// <summary>Creates a shallow copy of this XPHashtable.</summary>
		/// <returns>The shallow copy of this XPHashtable.</returns>
		public virtual Object Clone()
		{
			// This empty table is discarded once the clone is assigned to h.p.
			XPHashtable h = new XPHashtable();
			try
			{
				Hashtable cloned = (Hashtable)p.Clone();
				h.p = cloned;
				return h;
			} 
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public Hashtable GetUnderlyingObject()
		{
			// Returns the live table, so changes made through it bypass this wrapper.
			return p;
		}

		public static XPSynchronizedHashtable GetSynchronized(XPHashtable hashtable)
		{
			return new XPSynchronizedHashtable(hashtable);
		}

		/// <summary>
		/// Selectors for GetArray; any other value is rejected.
		/// </summary>
		public const int KEYS = 0;
		public const int VALUES = 1;
	}
}
