using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openlog.impl.sender;

namespace com.dalrilia.openlog.impl.util.cache
{
	

	/// <summary>
	/// cache of components.
	/// </summary>
	public class SortedComponentCache:SortedOLCGObjectCache
	{
		private IApplicationHandle m_applicationHandle;
		/// <summary>
		/// Highest component ID handed out so far. It starts at 0 and is never lowered by removal.
		/// </summary>
		private int m_maxComponentID;
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                constructor
		//
		////////////////////////////////////////////////////////////////////////
		public SortedComponentCache(int capacity, IApplicationHandle applicationHandle):base(capacity)
		{
			// Every component created by this cache gets this same handle.
			m_applicationHandle = applicationHandle;
			m_maxComponentID = 0;
		}// ComponentCache()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - defineComponent
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// defines a <code>OLComponent</code> with the passed in
		/// component name.  this method will return a {@link ObjectBooleanPair}
		/// instance.  if the component was previously defined, then the component 
		/// will be returned as the <code>OLComponent</code> field of the
		/// {@link ObjectBooleanPair} return value and <code>false</code> 
		/// will be the boolean value.  if the component was not previously 
		/// defined then the component will be created and <code>true</code> 
		/// will be the boolean value of the {@link ObjectBooleanPair}
		/// result.
        /// </summary>
		////////////////////////////////////////////////////////////////////////
		public virtual ObjectBooleanPair defineComponent(String componentName)
		{
			// A duplicate name returns the existing component with false and uses no new ID.
			return defineObject(componentName);
		}// defineComponent()
		

		////////////////////////////////////////////////////////////////////////
		//
		//                protected
		//                method - createNewObject
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// factory method to create a component.  
		/// </summary>
		////////////////////////////////////////////////////////////////////////
		protected override OLObject createNewObject(String componentName)
		{
			// Pre-increment, so the first component gets ID 1. IDs are not reused: after removing
			// ID 2, the next component still gets 3.
			int componentID = ++m_maxComponentID;
			
			return new OLComponent(componentID, componentName, m_applicationHandle);
		}// createNewObject()
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - removecomponent
		//
		////////////////////////////////////////////////////////////////////////
		public virtual OLComponent removecomponent(String componentName)
		{
			return (OLComponent) removeObject(componentName);
		}// removecomponent()
		
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getcomponent
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
        /// gets the component with the supplied name if it exists, otherwise <code>null</code> is returned.
		/// </summary>
		////////////////////////////////////////////////////////////////////////
		public virtual OLComponent getcomponent(String componentName)
		{
			return (OLComponent) getObject(componentName);
		}// getcomponent()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getcomponents
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
        /// gets the list of currently defined component.s
        /// </summary>
        /// <returns>
        /// gets the list of currently defined components.  the return value
        /// will never be <code>null</code>.
        /// </returns>
		public virtual OLComponent[] getcomponents()
		{
			// The cast relies on newObjectArray below producing OLComponent arrays.
			return (OLComponent[]) getObjects();
		}// getcomponents()

        protected override OLObject[] newObjectArray(int numObjects)
		{
			return new OLComponent[numObjects];
		}// newObjectArray()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getComponentSubset
		//
		////////////////////////////////////////////////////////////////////////
		public virtual OLComponent[] getComponentSubset(XPHashtable setOfIDs)
		{
			// setOfIDs must be keyed by component ID, as returned by getID.
			return (OLComponent[]) getObjectSubset(setOfIDs);
		}// getComponentSubset()
	}// class:ComponentCache
}// ns:com.dalrilia.openlog.impl.util.cache
