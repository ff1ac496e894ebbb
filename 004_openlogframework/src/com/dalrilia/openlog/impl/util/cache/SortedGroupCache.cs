using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.sender;

namespace com.dalrilia.openlog.impl.util.cache
{
	

	/// <summary>
	/// cache for groups.
	/// </summary>
	public class SortedGroupCache:SortedOLCGObjectCache
	{
		/// <summary>
		/// The root group is the group with the empty name.
		/// </summary>
		public const String ROOT_GROUP_NAME = "";

		private IApplicationHandle m_applicationHandle;
		private int m_maxGroupID;
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                constructor
		//
		////////////////////////////////////////////////////////////////////////
		public SortedGroupCache(int capacity, IApplicationHandle applicationHandle):base(capacity)
		{
			m_applicationHandle = applicationHandle;
			m_maxGroupID = 0;
		}// SortedGroupCache()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - defineGroup
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// defines an <code>OLGroup</code> with the passed in
		/// group name.  this method will return a {@link ObjectBooleanPair}
		/// instance.  if the group was previously defined, then the group will be
		/// returned as the <code>OLGroup</code> field of the 
		/// {@link ObjectBooleanPair} return value and <code>false</code> 
		/// will be the boolean value.  if the group was not previously defined then
		/// the group will be created and <code>true</code> will be the
		/// boolean value of the {@link ObjectBooleanPair} result.
		///</summary>
		////////////////////////////////////////////////////////////////////////
		public virtual ObjectBooleanPair defineGroup(String groupName)
		{
			// Equals is called on the constant, so a null groupName yields false instead of
			// throwing.
			bool bRootGroup = ROOT_GROUP_NAME.Equals(groupName);
			// The root group is the only group defined with bDefined false. Every named group is
			// marked defined.
			bool bDefined = !bRootGroup;
			string version = null;
			// The group name is used both as the cache key and as the object's name.
			return defineObject(groupName, groupName, version, bDefined);
		}// defineGroup()

		////////////////////////////////////////////////////////////////////////
		//
		//                protected
		//                method - createNewObject
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// factory method to create a group.
		/// </summary>
		////////////////////////////////////////////////////////////////////////
		protected override OLObject createNewObject(String groupName)
		{
			// IDs follow creation order from 1. The root group gets whatever ID is next when it is
			// first defined, not necessarily 1.
			int groupID = ++m_maxGroupID;

            // Root status is derived from the name again, because this factory receives only the
            // name.
            bool rootGroup = ROOT_GROUP_NAME.Equals(groupName);

			return new OLGroup(groupID, groupName, rootGroup, m_applicationHandle);
		}// createNewObject()
		
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - removeGroup
		//
		////////////////////////////////////////////////////////////////////////
		public virtual OLGroup removeGroup(String GroupName)
		{
			return (OLGroup) removeObject(GroupName);
		}// removeGroup()
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getGroup
		//
		////////////////////////////////////////////////////////////////////////
		public virtual OLGroup getGroup(String GroupName)
		{
			return (OLGroup) getObject(GroupName);
		}// getGroup()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getGroups
		//
		////////////////////////////////////////////////////////////////////////
		/// <returns>
		/// gets the list of currently defined groups.  the return value
		/// will never be <code>null</code>.
        /// </returns>
		public virtual OLGroup[] getGroups()
		{
			return (OLGroup[]) getObjects();
		}// getGroups()

        protected override OLObject[] newObjectArray(int numObjects)
		{
			return new OLGroup[numObjects];
		}// newObjectArray()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getGroupSubset
		//
		////////////////////////////////////////////////////////////////////////
		public virtual OLGroup[] getGroupSubset(XPHashtable setOfIDs)
		{
			return (OLGroup[]) getObjectSubset(setOfIDs);
		}// getGroupSubset()
	}// class:SortedGroupCache
}// ns:com.dalrilia.openlog.impl.util.cache
