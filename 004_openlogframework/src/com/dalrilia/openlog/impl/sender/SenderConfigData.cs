using System;

namespace com.dalrilia.openlog.impl.sender
{
	

	/// <summary>
	/// simple class to hold the config portal server communication information
	/// from the registry
	/// </summary>
	public class SenderConfigData
	{
		/// <summary>
		/// Both values are set only by the constructor, with no setters and no checks. A null
		/// application name is stored as given.
		/// </summary>
		private String m_applicationName;
        private bool m_networkEnabled;
        

		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//                constructor
		//
		////////////////////////////////////////////////////////////////////////
		public SenderConfigData(String applicationName, bool networkEnabled)
		{
			m_applicationName = applicationName;
			m_networkEnabled = networkEnabled;
		}//  SenderConfigData()
		
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//             method - getApplicationName
		//
		////////////////////////////////////////////////////////////////////////
		public virtual String getApplicationName()
		{
			return m_applicationName;
		}
		
		////////////////////////////////////////////////////////////////////////
		//
		//                public
		//             method - isNetworkEnabled
		//
		////////////////////////////////////////////////////////////////////////
		public virtual bool isNetworkEnabled()
		{
			return m_networkEnabled;
		}
	}// class:SenderConfigData
}// ns:com.dalrilia.openlog.impl.sender
