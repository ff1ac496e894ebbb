using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.platform {
	
	/// <summary>
	/// Enumeration of OS families to discern difference in
	/// programming conventions.
	/// </summary>
    public class XPOSFamily
    {
		
		public static readonly XPOSFamily WINDOWS = new XPOSFamily(1, "Windows");
		
		public static readonly XPOSFamily UNIX = new XPOSFamily(2, "Unix");
		
		public static readonly XPOSFamily OLDMAC = new XPOSFamily(3, "Macintosh System 9");
		
		public static XPOSFamily[] platformList = {WINDOWS, UNIX, OLDMAC};
		
		public int m_id = 0;
		
		public string m_name = "";
		
		private XPOSFamily(int id, string name) {
			m_id = id;
			m_name = name;
		}

		/// <summary>
		/// Linear search over platformList. An id that matches no entry returns null, so callers
		/// must check the result before using it.
		/// </summary>
		public static XPOSFamily GetOSFamily(int id) {
			for (int j = 0; j < platformList.Length; j++)
				if (platformList[j].m_id == id)
					return platformList[j];
					
			return null;
		}

		public virtual string GetName() {
			return m_name;
		}

		/// <summary>
		/// Object equalization overriden for enumeration class
		/// </summary>
		public virtual bool Equals(XPOSFamily osFamily) {
			// Compares ids only. The constructor is private, so only the three static instances
			// exist and each id maps to exactly one of them.
			return (m_id == osFamily.m_id);
		}
		
		public override string ToString() {
			return m_name;
		}	
		
		/// <summary>
		/// Determine which OS family Foundation is currently running on
		/// </summary>
		public static new XPOSFamily GetOSFamily() {
			return XPOperatingSystem.GetOperatingSystem().GetOSFamily();
		}
	}
}
