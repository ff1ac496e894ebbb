using System;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.impl.util.cache;
namespace com.dalrilia.openkernel.log.impl.cache
{
    /// <summary>
    /// Description of OKLogComponentCache.
    /// </summary>
    public class OKLogComponentCache : SortedObjectCache
    {
        /// <summary>
        /// Passed to every OKLogComponent this cache creates, so all of them follow the same
        /// service's application.
        /// </summary>
        internal OKLogService m_service;

        /// <summary>
        /// This constructor is used if you want to specify the initial size for the cache.
        /// Specifying the initial size can improve performance if you know the size that the cache
        /// will be.
        /// </summary>
        /// <param name="capacity">The initial size to dimension the internal arrays.</param>
        /// <param name="service">The log service that owns the components.</param>
        public OKLogComponentCache (int capacity, OKLogService service)
            : base(capacity)
        {
            m_service = service;
        }

        /// <summary>
        /// Create a new component or return an existing component.  This creates the OLComponent
        /// lazily so that they are not created until someone actually needs them.
        /// </summary>
        /// <param name="componentName">The name of the component being created or retrieved.</param>
        public virtual OKLogComponent defineComponent(System.String componentName)
        {
            // Test if one component with this name already exists
            OKLogComponent oklogComponent =
                (OKLogComponent) defineObjectOnly(componentName);

            return oklogComponent;
        }

        /// <summary>
        /// Overrides their createNewObject.  This is the implementation for creating a newobject in this
        /// cache.  Using this method, you don't have to worry about locking problem because the create
        /// is controlled via the lock in the superclass.  Also, this cache will only create
        /// the underlying OpenLogComponent once.
        /// </summary>
        /// <param name="componentName">The name of the component to create.</param>
        protected override OLObject createNewObject(System.String componentName)
        {
            // Called by the base class with its lock held, and only when no entry with this name
            // exists, so there is one wrapper per name until it is removed.
            OKLogComponent component =
                new OKLogComponent(m_service, componentName);
            return component;
        }

        /// <summary>
        /// Returns null when the name is not cached; a later defineComponent with the same name
        /// builds a fresh wrapper.
        /// </summary>
        public virtual OKLogComponent removeComponent(System.String componentName)
        {
            return (OKLogComponent) removeObject(componentName);
        }

        public virtual OKLogComponent getComponent(System.String componentName)
        {
            return (OKLogComponent)getObject(componentName);
        }

        public virtual OKLogComponent[] getComponents()
        {
            // The cast holds only because newObjectArray below allocates an OKLogComponent[]; the
            // result is a snapshot in sorted order.
            return (OKLogComponent[]) getObjects();
        }

        protected override OLObject[] newObjectArray(int numObjects)
        {
            return new OKLogComponent[numObjects];
        }
    }
}
