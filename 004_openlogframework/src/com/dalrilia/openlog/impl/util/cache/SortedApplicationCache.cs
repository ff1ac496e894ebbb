using System;
using com.dalrilia.openlog.impl.sender;

namespace com.dalrilia.openlog.impl.util.cache
{
	/// <summary>
	/// Name-keyed cache of SenderApplication. Every application it creates shares the handle given
	/// to the constructor.
	/// </summary>
	public class SortedApplicationCache : SortedObjectCache
	{
		private IAppManagerHandle m_handle;
		

		////////////////////////////////////////////////////////////////////////
		//
		//                constructors
		//
		////////////////////////////////////////////////////////////////////////
		public SortedApplicationCache(int capacity,  IAppManagerHandle handle):base(capacity)
		{
			   // Passed unchanged to each new SenderApplication. OLSendManager supplies a handle
			   // that answers true to isRunningOnSender.
			   m_handle  = handle;
		}// SortedApplicationCache()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - defineApplication
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// defines an application in the cache.  if an
		/// application with the supplied name exists, it is returned and
		/// <code>false</code>
		/// is returned as the second part of the {@link ObjectBooleanPair}
		/// return result, otherwise the application is created and {@link true}
		/// is returned as indication that this object was just created.
		/// </summary>
        /// <param name="applicationName">application name</param>
        /// <returns>
        /// the return value is an {@link ObjectBooleanPair}.  <p>
        /// </returns>
		////////////////////////////////////////////////////////////////////////
		public virtual ObjectBooleanPair defineApplication(String applicationName)
		{
			// A name already cached returns the existing instance with false. No second
			// application is created.
			return defineObject(applicationName);
		}// defineApplication()
		

		////////////////////////////////////////////////////////////////////////
		//
		//                protected
		//                method - createNewObject
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// override method in abstract parent class.  this simply creates
		/// a new application instance.
        /// </summary>
		////////////////////////////////////////////////////////////////////////
		protected override OLObject createNewObject(String applicationName)
		{
			// Supplies the instance for a name not yet cached.
			return new SenderApplication(applicationName, m_handle);
		}// createNewObject()
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - removeApplication
		//
		////////////////////////////////////////////////////////////////////////
		public virtual SenderApplication removeApplication(String applicationName)
		{
			return (SenderApplication) removeObject(applicationName);
		}// removeApplication()
		
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getApplication
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
        /// gets the application with the supplied name.
		/// </summary>
		////////////////////////////////////////////////////////////////////////
		public virtual SenderApplication getApplication(String applicationName)
		{
			return (SenderApplication) getObject(applicationName);
		}// getApplication()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getApplications
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
        /// gets an array of all currently defined applications.s
        /// </summary>
        /// <returns>
        /// an array of all currently defined applications.  the return 
        /// value may not be <code>null</code> and may not be empty.
        /// </returns>
		public virtual SenderApplication[] getApplications()
		{
			// The cast relies on newObjectArray below producing SenderApplication arrays.
			return (SenderApplication[]) getObjects();
		}// getApplications()

        /// <summary>
        /// Must return SenderApplication[], otherwise the casts in getApplications fail at run
        /// time.
        /// </summary>
        protected override OLObject[] newObjectArray(int numObjects)
		{
			return new SenderApplication[numObjects];
		}// newObjectArray()
		
	}// class:SortedApplicationCache
}// ns:com.dalrilia.openlog.impl.util.cache
