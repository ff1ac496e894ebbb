using System;
namespace com.dalrilia.openlog.impl
{
    public abstract class OLObject
    {
        protected int m_objectID;
        protected System.String m_objectName;

        public OLObject ()
        {
        }

        /// <summary>Returns the name of the current object. </summary>
        public virtual System.String GetName()
        {
            // Virtual so a wrapper such as OKLogComponent can answer from another object instead
            // of this field.
            return m_objectName;
        }

        /// <summary>
        /// Returns a unique identifier for this object that can be used in an application
        /// if the object becomes garbage collected.
        /// </summary>
        public virtual int getID()
        {
            return m_objectID;
        }
    }
}
