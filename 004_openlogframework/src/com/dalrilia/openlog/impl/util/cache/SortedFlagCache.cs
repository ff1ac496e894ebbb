using System;
using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl.levels;

namespace com.dalrilia.openlog.impl.util.cache
{
	public class SortedFlagCache:SortedObjectCache
	{
		private IApplicationHandle m_applicationHandle;
		private int m_maxFlagID;
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public 
		//                constructors
		//
		////////////////////////////////////////////////////////////////////////
		public SortedFlagCache(int capacity):base(capacity)
		{
            // Custom flag IDs continue after the built-in levels. With 6 levels the counter starts
            // at 5, so the first custom flag gets ID 6.
            m_maxFlagID = OKLogLevels.GetLevels().Length - 1;
		}// SortedFlagCache()
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - defineFlag
		//
		////////////////////////////////////////////////////////////////////////
		public virtual ObjectBooleanPair defineFlag(String mapKey, String flagName)
		{
			// Flags are always marked defined. The map key and the flag name are passed separately
			// and may differ.
			bool bDefined = true;
			string version = null;
			return defineObject(mapKey, flagName, version, bDefined);
		}// defineFlag()


		////////////////////////////////////////////////////////////////////////
		//
		//                protected
		//                method - createNewObject
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		///factory method to create a flag.  
		///</summary>
		////////////////////////////////////////////////////////////////////////
		protected override OLObject createNewObject(String flagName)
		{
			// IDs only grow; a removed flag's ID is never handed out again.
			int nFlagID = ++m_maxFlagID;
			
			return new CustomLogLevel(nFlagID, flagName);
		}// createNewObject()
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - removeFlag
		//
		////////////////////////////////////////////////////////////////////////
		public virtual CustomLogLevel removeFlag(String flagName)
		{
			return (CustomLogLevel) removeObject(flagName);
		}// removeFlag()
		
		
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getFlag
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// gets the flag with the supplied name if it exists, otherwise
		/// <code>null</code> is returned.
		/// </summary>
		////////////////////////////////////////////////////////////////////////
		public virtual CustomLogLevel getFlag(String flagName)
		{
			return (CustomLogLevel) getObject(flagName);
		}// getFlag()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                method - getFlags
		//
		////////////////////////////////////////////////////////////////////////
		/// <summary>
        /// gets the list of currently defined flags.
		/// </summary>
		/// <returns>
        /// gets the list of currently defined flags.  the return value
        /// will never be <code>null</code>.
		/// </returns>
		////////////////////////////////////////////////////////////////////////
		public virtual CustomLogLevel[] getFlags()
		{
			return (CustomLogLevel[]) getObjects();
		}// getFlags()

        /// <summary>
        /// Must return CustomLogLevel[], otherwise the cast in getFlags fails at run time.
        /// </summary>
        protected override OLObject[] newObjectArray(int numObjects)
		{
			return new CustomLogLevel[numObjects];
		}// newObjectArray()
		
		
	}// class:SortedFlagCache
}// ns:com.dalrilia.openlog.impl.util.cache
