using System;
namespace com.dalrilia.openfoundation.platform {
	
	/// <summary>
	/// Encapsulates the various vendor version of Java
	/// symbolically. This contains an internal data structure
    /// to map the version id to version name.
	/// </summary>
	public class XPVendor {
		
		public static readonly XPVendor UNKNOWN = new XPVendor(0, "(unknown)");
		public static readonly XPVendor MICROSOFT = new XPVendor(1, ".NET");
		public static readonly XPVendor SUN = new XPVendor(2, "sunJRE");
		public static readonly XPVendor IBM = new XPVendor(3, "ibmJRE");
		public static readonly XPVendor BEA = new XPVendor(4, "beaJRE");
		
		/// <summary>
		/// Lookup order for GetVendor(int). UNKNOWN holds id 0, which is also the default m_id, so
		/// GetVendor(0) returns UNKNOWN.
		/// </summary>
		public static XPVendor[] platformList = {MICROSOFT, SUN, IBM, BEA, UNKNOWN};
		
		public int m_id = 0;
		public string m_name = "";
		
		/// <summary>
		/// Instances made through this constructor keep m_id 0 and an empty name, so Equals reports
		/// them equal to UNKNOWN.
		/// </summary>
		protected XPVendor(){
		}
				
		private XPVendor(int id, string name) {
			m_id = id;
			m_name = name;
		}

		/// <summary>
		/// Given version id
		/// returns version name.
		/// </summary>
		public static XPVendor GetVendor(int id) {
			// Returns null for any id other than 0 to 4.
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
		public virtual bool Equals(XPVendor vendor) {
			return (m_id == vendor.m_id);
		}
		
		public override string ToString() {
			return m_name;
		}
		
		/// <summary>
		/// Determine which vendor lib is available
		/// </summary>
		public new static XPVendor GetVendor(){
			// Always returns MICROSOFT. No check of the running environment is made.
			return XPVendor.MICROSOFT;
		}

        public static string GetFullName()
        {
			return "Microsoft Corporation";
		}
	}	
}
