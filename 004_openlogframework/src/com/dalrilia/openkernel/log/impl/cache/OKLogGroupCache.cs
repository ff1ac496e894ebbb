using System;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.impl.util.cache;
namespace com.dalrilia.openkernel.log.impl.cache
{
    /// <summary>
    /// Description of OKLogGroupCache.
    /// </summary>
    public class OKLogGroupCache : SortedObjectCache
    {
        /// <summary>
        /// Handed to each OKLogGroup created here, so all groups share this service.
        /// </summary>
        internal OKLogService m_service;

        /// <summary>
        /// This constructor is used if you want to specify the initial size for the cache.
        /// Specifying the initial size can improve performance if you know the size that the cache
        /// will be.
        /// </summary>
        /// <param name="capacity">The initial size to dimension the internal arrays.</param>
        /// <param name="service">The log service that owns the groups.</param>
        public OKLogGroupCache (int capacity, OKLogService service)
            : base(capacity)
        {
            m_service = service;
        }

        /// <summary>
        /// Create a new group or return an existing group.  This creates the OLGroup the
        /// first time this call is made.  Since OLGroups cannot be cached in the native
        /// OpenLog interface, this object constructs one and caches it for infinity.  This
        /// makes it a bit faster when subsequent calls are made to retrieve the Group.
        /// </summary>
        /// <param name="groupName">The name of the group being created or retrieved.</param>
        public virtual OKLogGroup defineGroup(System.String groupName)
        {
            // Groups are keyed by their name and kept in the sorted array as well as the
            // hashtable, so getGroups lists every defined group.
            OKLogGroup oklogGroup = (OKLogGroup) defineObjectOnly(groupName);

            return oklogGroup;
        }

        /// <summary>
        /// Overrides their createNewObject.  This is the implementation for creating a newobject in this
        /// cache.  Using this method, you don't have to worry about locking problem because the create
        /// is controlled via the lock in the superclass.  Also, this cache will only create
        /// the underlying group once.
        /// </summary>
        /// <param name="groupName">The name of the group to create.</param>
        protected override OLObject createNewObject(System.String groupName)
        {
            // Called by the base class with its lock held, and only when the name is not yet
            // cached, so each group name maps to a single instance until removed.
            OKLogGroup group = new OKLogGroup(m_service, groupName);
            return group;
        }

        /// <summary>
        /// Returns null when the name is not cached; the next defineGroup with that name creates a
        /// new group.
        /// </summary>
        public virtual OKLogGroup removeGroup(System.String groupName)
        {
            return (OKLogGroup) removeObject(groupName);
        }

        public virtual OKLogGroup getGroup(System.String groupName)
        {
            return (OKLogGroup) getObject(groupName);
        }

        public virtual OKLogGroup[] getGroups()
        {
            // The cast holds only because newObjectArray below allocates an OKLogGroup[].
            return (OKLogGroup[]) getObjects();
        }

        protected override OLObject[] newObjectArray(int numObjects)
        {
            return new OKLogGroup[numObjects];
        }
    }
}
