using System;
using System.Collections;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// <para><code>XPSynchronizedHashtable</code> provides an easy way to synchronize access to
	/// any instance of XPHashtable or classes that extend it. It does so by acquiring the hashtable
	/// lock before it performs any operation.
	/// </para>
	/// 
	/// <para>In J2SE, XPSynchronizedHashtable is equivalent to using java.util.Collections.synchronizedMap(Map) 
	/// or XPCollections.synchronizedMap(XPMap) to synchronize an XPHashtable.
	/// </para>
	/// </summary>
	public class XPSynchronizedHashtable : XPHashtable,IXPDictionary
	{
		/// <summary>
		/// All reads and writes go to this wrapped table, not to the storage inherited from
		/// XPHashtable. Every member locks on this same object, so outside code that locks the
		/// wrapped instance is serialized with these calls.
		/// </summary>
		private XPHashtable hashtable;

		/// <summary>
		/// Constructs a XPSynchronizedHashtable from an existing XPHashtable
		/// </summary>
		/// <param name="ht">XPHashtable</param>
		public XPSynchronizedHashtable( XPHashtable ht):base()
		{
			// The caller's table is shared, not copied. Changes made through the original
			// reference skip this wrapper's lock unless that caller also locks the same table.
			this.hashtable = ht;
		}

		/// <summary>
		/// Constructs a XPSynchronizedHashtable.
		/// </summary>
		public XPSynchronizedHashtable():base()
		{
			// This table is created here, so only this wrapper can reach it.
			this.hashtable = new XPHashtable();
		}

		/// <summary>
		/// Constructs a XPSynchronizedHashtable with the given capacity.
		/// </summary>
		/// <param name="capacity">The initial storage capacity of the HashTable object. </param>
		public XPSynchronizedHashtable(int capacity):base()
		{
			this.hashtable = new XPHashtable(capacity);
		}

		/// <summary>
		/// Constructs a XPSynchronizedHashtable with the given capacity and load factor.
		/// </summary>
		/// <param name="capacity">The initial storage capacity of the XPSynchronizedHashtable object. </param>
		/// <param name="loadFactor">A number in the range 0.0 through 1.0 that determines at what percentage of maximum capacity the table will be grown.
		/// When the table is grown, the capacity will be doubled. </param>
		public XPSynchronizedHashtable(int capacity, float loadFactor):base()
		{
			// Capacity and load factor go straight to XPHashtable, which applies its own rules to
			// them.
			this.hashtable = new XPHashtable(capacity,loadFactor);
		}


		/// <summary>
		/// Clears out the hashtable completely (irrevocably deletes everything).
		/// <para>Corresponds to <code>Vector::clear()</code> in PTVector.</para>
		/// </summary>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override void Clear()
		{
			// Any failure, including one from the wrapped table, is rethrown through
			// XPException.GetInstance. Every operation below follows the same pattern.
			try
			{
				lock(hashtable)
				{
					this.hashtable.Clear();
					return;
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Customized form of equals where the definition of equals is done by the class implementing the interface. 
		/// In this case, it is comparing identity between the PTHashtable result set's PTHashtableID field for source document id.
		/// <para>Corresponds to <code>Vector::contains()</code> in PTVector.</para>
		/// </summary>
		/// <param name="_value">_value to compare with in _list</param>
		/// <returns>true if _value is contained in the vector (a _value's PTHashtableID is customEquals with the sources PTHashtableID), 
		/// false if no match.</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override bool Contains(Object _value)
		{
			try 
			{
				lock(hashtable)
				{
					return this.hashtable.Contains(_value);
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Tests if the specified object is a key in this hashtable.
		/// <para>Corresponds to <code>XPHashtable::containsKey()</code> in PTVector.</para>
		/// </summary>
		/// <param name="key">The key to be found</param>
		/// <returns>true if there is an object with this key, false otherwise </returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override bool ContainsKey(Object key)
		{
			try 
			{
				lock(hashtable)
				{
					return this.hashtable.ContainsKey(key);
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Tests if some key maps into the specified value in this hashtable. Note calling this method
		/// is linear in time.
		/// <para>Corresponds to <code>XPHashtable::containsValue()</code> in PTVector.</para>
		/// </summary>
		/// <param name="_value"> value to search for</param>
		/// <returns>true if value is found, false otherwise</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override bool ContainsValue(Object _value)
		{
			try 
			{
				lock(hashtable)
				{
					// The lock is held for the whole scan. A large table therefore blocks other
					// callers for time linear in its size.
					return this.hashtable.ContainsValue(_value);
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Gets an enumeration of all elements stored in this hashtable.
		/// <para>Corresponds to <code>XPHashtable::get_elements()</code> in PTVector.</para>
		/// </summary>
		/// <returns>An enumeration of all elements</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override IXPEnumerator GetElements()
		{
			try 
			{
				lock(hashtable)
				{
					// Only creating the enumeration is guarded. Walking it afterwards runs outside
					// this lock.
					return this.hashtable.GetElements();
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Returns the element in the hashtable at the specified Key.
		/// <para>Corresponds to <code>XPHashtable::getElement(Key)</code> in PTVector.</para>
		/// </summary>
		/// <param name="key">Key</param>
		/// <returns>Object - or null</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override Object GetElement(Object key)
		{
			try 
			{
				lock(hashtable)
				{
					return this.hashtable.GetElement(key);
				}
			}
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Tests if this hashtable maps no keys to values.
		/// <para>Corresponds to <code>XPHashtable::is_empty()</code> in PTVector.</para>
		/// </summary>
		/// <returns>true if hashtable contains no elements, false if it does contain some elements</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override bool IsEmpty()
		{
			try 
			{
				lock(hashtable)
				{
					return this.hashtable.IsEmpty();
				}
			}
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Returns an enumeration (of type PTEnumeration) of all keys in this hashtable
		/// <para>Corresponds to <code>XPHashtable::get_keys()</code> in PTVector.</para>
		/// </summary>
		/// <returns>a pointer to a IXPEnumerator - null if error</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override IXPEnumerator GetKeys()
		{
			try 
			{
				lock(hashtable)
				{
					// As with GetElements, the lock covers creating the enumeration but not
					// iterating it.
					return this.hashtable.GetKeys();
				}
			}
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Gets an array containing all the keys or string representation of all the elements in the hashtable.
		/// <para>Corresponds to <code>XPHashtable::GetArray()</code> in PTVector.</para>
		/// </summary>
		/// <param name="type"> T_MKEYLIST - returns array containing all keys in the hashtable. (Does  not return _values - just keys.)
		/// T_MVALUELIST - returns array of _values  in the hashtable. The values are returned  as little strings.</param>
		/// <returns>An array containing all the keys or string representation of all the _values in the hashtable.</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override Object [] GetArray(int type)
		{
			try 
			{
				lock(hashtable)
				{
					// The type code is interpreted by the wrapped table; this wrapper adds only
					// the lock.
					return this.hashtable.GetArray(type);
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Maps the specified key to the specified value in this hashtable. Neither the key nor the value can be null.
		/// <para>Corresponds to <code>XPHashtable::putElement(Key, _value)</code> in PTVector.</para>
		/// <para><strong>WARNING:</strong> Using null as key or _value will generate a null pointer exception. This is not an RT exception and will therefore bring the program to a standstill. Do not use nulls!!!</para>
		/// </summary>
		/// <param name="key">The hashtable key.</param>
		/// <param name="_value">The _value.</param>
		/// <returns>the previous _value of the specified key in this hashtable, or null if it did not have one </returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override Object PutElement(Object key, Object _value)
		{
			try 
			{
				lock(hashtable)
				{
					// Only this single call is atomic. A check with ContainsKey followed by
					// PutElement is two separate locked steps, and another thread can act between
					// them.
					return this.hashtable.PutElement(key,_value);
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Removes and returns the element from the Hashtable at the given Key. This method also deletes the element from the hashtable (WARNING: will change size of the hashtable!).
		/// <para>Corresponds to <code>PTHashtable::RemoveElement(Key)</code> in PTVector.</para>
		/// </summary>
		/// <param name="key">key</param>
		/// <returns>Object - or null</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override Object RemoveElement(Object key)
		{
			try 
			{
				lock(hashtable)
				{
					return this.hashtable.RemoveElement(key);
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Returns the number of elements in the hashtable.
		/// <para>Corresponds to <code>XPHashtable::GetSize()</code> in PTVector</para>
		/// </summary>
		/// <returns>count of the number of elements in the hashtable.</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override int GetSize()
		{
			try 
			{
				lock(hashtable)
				{
					return this.hashtable.GetSize();
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Used for doing a deep copy of the object. Typically, it creates a new empty instance of the hashtable. The intended use is that after a hashtable has been cloned, it can be repopulated with values.
		/// <para>Corresponds to <code>XPHashtable::clone()</code> in PTVector</para>
		/// </summary>
		/// <returns>A clone of the PTHashtable</returns>
		/// <exception cref="XPRTException">XPRTException Any exception that occurs performing this operation.</exception>
		public override Object Clone()
		{
			try 
			{
				lock(hashtable)
				{
					// The copy comes from the wrapped table and is returned as is. This method
					// adds no synchronizing wrapper around it.
					return this.hashtable.Clone();
				}
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Returns an instance of IXPDictionaryEnumerator that can enumerate
		/// the key/value pairs in this dictionary.
		/// </summary>
		/// <returns>An enumerator over the key/value pairs</returns>
		public override IXPDictionaryEnumerator GetEnumerator()
		{
			try 
			{
				lock(hashtable)
				{
					// Same limit as GetElements: the returned enumerator is used outside this
					// lock.
					return this.hashtable.GetEnumerator();
				}
			}
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

	}
}
