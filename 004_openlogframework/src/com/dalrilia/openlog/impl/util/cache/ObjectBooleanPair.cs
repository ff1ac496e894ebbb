using System;
using com.dalrilia.openlog.impl.receiver;
using com.dalrilia.openlog.impl.sender;
using Object = System.Object;

namespace com.dalrilia.openlog.impl.util.cache
{
	
	/// <summary>
	/// simple class to hold returned object with a boolean flag saying whether the object was
	/// just created or not.
	/// </summary>
	public class ObjectBooleanPair
	{
		private OLObject m_obj;
        private bool m_bool;


        /// <summary>
        /// Only this assembly creates pairs. The flag is true when the call created the object, and
        /// false when it was already cached.
        /// </summary>
        internal ObjectBooleanPair(OLObject obj, bool b)
		{
			m_obj  = obj;
			m_bool = b;
		}// ObjectBooleanPair()
		
		/// <summary>
		/// returns the OLObject instance contained in this object
		/// </summary>
		public virtual OLObject getObject()
		{
			return m_obj;
		}
		
		/// <summary>
		/// returns whether this object was just created.
		/// </summary>
		public virtual bool getBoolean()
		{
			return m_bool;
		}
	}// class:ObjectBooleanPair
}// ns:com.dalrilia.openlog.impl.util.cache
