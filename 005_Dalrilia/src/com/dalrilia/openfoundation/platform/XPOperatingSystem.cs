/*
 * Enumerates known operating systems as fixed singleton instances, each with a numeric id, display
 * name, XPOSFamily and Linux flag, and detects the running one. GetOperatingSystem computes the
 * current instance once from Environment.OSVersion. computeOSName stores it in the static current
 * field as a side effect, and GetOperatingSystem fills the static name, architecture and version
 * strings. Every later call and every static query such as IsWindows or GetOSName goes through
 * that cache, while GetOS maps an id back to an instance by scanning platformList.
 */
using System;
namespace com.dalrilia.openfoundation.platform {
	
	/// <summary>
	/// Enumerates the platforms that can be identified by This Class
	/// </summary>
	public class XPOperatingSystem {
		/// <summary>
		/// WINDOWS_UNKNOWN shares id 1 with WINDOWSNT and is absent from platformList, so GetOS(1)
		/// returns WINDOWSNT and Equals treats the two as equal; only computeOSName's fallback
		/// branch yields it.
		/// </summary>
		public static readonly XPOperatingSystem WINDOWS_UNKNOWN = new XPOperatingSystem(1, "Windows (UnknownVersion)", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWSNT = new XPOperatingSystem(1, "Windows NT", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWS95 = new XPOperatingSystem(2, "Windows 95", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWS98 = new XPOperatingSystem(3, "Windows 98", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWSME = new XPOperatingSystem(4, "Windows ME", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWS2000 = new XPOperatingSystem(5, "Windows 2000", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWSXP = new XPOperatingSystem(6, "Windows XP", XPOSFamily.WINDOWS, false);
		public static readonly XPOperatingSystem WINDOWS2003 = new XPOperatingSystem(7, "Windows 2003", XPOSFamily.WINDOWS, false);

		public static readonly XPOperatingSystem MACOSX = new XPOperatingSystem(10, "Mac OS X", XPOSFamily.UNIX, false);
		public static readonly XPOperatingSystem OLDMAC = new XPOperatingSystem(11, "Macintosh System 9", XPOSFamily.OLDMAC, false);

		public static readonly XPOperatingSystem SUNOS_SPARC = new XPOperatingSystem(20, "Solaris (Sparc)", XPOSFamily.UNIX, false);
		public static readonly XPOperatingSystem SUNOS_X86 = new XPOperatingSystem(21, "Solaris (x86)", XPOSFamily.UNIX, false);
		
		public static readonly XPOperatingSystem AIX = new XPOperatingSystem(30, "AIX", XPOSFamily.UNIX, false);
		public static readonly XPOperatingSystem HPUX = new XPOperatingSystem(40, "HPUX", XPOSFamily.UNIX, false);
		
		public static readonly XPOperatingSystem LINUX_SUSE = new XPOperatingSystem(50, "Linux (SuSE)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_REDHAT = new XPOperatingSystem(51, "Linux (Red Hat)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_FEDORA = new XPOperatingSystem(52, "Linux (Fedora)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_SLACKWARE = new XPOperatingSystem(53, "Linux (Slackware)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_DEBIAN = new XPOperatingSystem(54, "Linux (Debian)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_MANDRAKE = new XPOperatingSystem(55, "Linux (Mandrake)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_YELLOWDOG = new XPOperatingSystem(56, "Linux (Yellow Dog)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_SUNJDS = new XPOperatingSystem(57, "Linux (Sun JDS)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_GENTOO = new XPOperatingSystem(58, "Linux (Gentoo)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_STANDARDBASE = new XPOperatingSystem(59, "Linux (Unknown, Standard Base)", XPOSFamily.UNIX, true);
		public static readonly XPOperatingSystem LINUX_UNIDENTIFIED = new XPOperatingSystem(60, "Linux (Unknown Distro)", XPOSFamily.UNIX, true);
		
		public static readonly XPOperatingSystem UNIDENTIFIED = new XPOperatingSystem(-1, "Unidentified", XPOSFamily.UNIX, false);
		
		public int m_id = 0;
		public string m_name = "";
		public XPOSFamily m_osFamily;
		public bool m_linux;
		/// <summary>
		/// Cached detection result; null until the first GetOperatingSystem call. It is protected,
		/// so subclasses may also assign it.
		/// </summary>
		protected static XPOperatingSystem current;

        /// <summary>
        /// Filled by the first detecting GetOperatingSystem call and read back by GetOSName,
        /// GetOSArch and GetOSVersion.
        /// </summary>
        public static string m_osName;
        public static string m_osArch;
        public static string m_osVersion;
		
		/// <summary>
		/// Leaves id 0, an empty name, a null family and a false Linux flag.
		/// </summary>
		protected XPOperatingSystem(){
		}
		
		private XPOperatingSystem(int id, string name, XPOSFamily osFamily, bool linux) {
			m_id = id;
			m_name = name;
			m_osFamily = osFamily;
			m_linux = linux;
		}
		
		/// <summary>
		/// Static initializers run in textual order, so the entries above already exist when this
		/// array is built; placing it above them would fill it with nulls.
		/// </summary>
		public static XPOperatingSystem[] platformList = {WINDOWSNT, WINDOWS95, WINDOWS98, WINDOWSME, WINDOWS2000, WINDOWSXP, WINDOWS2003, MACOSX, OLDMAC, SUNOS_SPARC, SUNOS_X86, AIX, HPUX, LINUX_SUSE, LINUX_REDHAT, LINUX_FEDORA, LINUX_SLACKWARE, LINUX_DEBIAN, LINUX_MANDRAKE, LINUX_YELLOWDOG, LINUX_SUNJDS, LINUX_GENTOO, LINUX_STANDARDBASE, LINUX_UNIDENTIFIED, UNIDENTIFIED};
		
		/// <summary>
		/// Given a known platform ID, returns the associated platform object.
		/// </summary>
		/// <param name="id"> Platform ID </param>
		/// <returns> Platform object </returns>
		public static XPOperatingSystem GetOS(int id) {
			// Linear scan that returns the first entry with a matching id, or null when none
			// matches.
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
		public virtual bool Equals(XPOperatingSystem osFamily) {
			// Compares ids only; a null argument throws NullReferenceException.
			return (m_id == osFamily.m_id);
		}

		public override string ToString() {
			return m_name;
		}
		
		/// <summary>
		/// Determine which platform Foundation is currently running on
		/// </summary>
		public static new XPOperatingSystem GetOperatingSystem() {
			// Detection runs once. If current was set by a subclass before the first call, this
			// early return leaves the static strings null.
			if (current != null) {
				return current;
			}
			m_osVersion = Environment.OSVersion.Version.ToString();
			// computeOSName assigns current as a side effect, so the return below is non-null
			// after this call.
			m_osName = computeOSName(m_osVersion);
			// The architecture is a fixed literal, not detected.
			m_osArch = "x86";
			return current;
		}
		
		protected static string computeOSName(string osVersion) {
			// The Unix test comes before any version test, so every host reported as Unix maps to
			// LINUX_UNIDENTIFIED whatever its version string.
			if (Environment.OSVersion.Platform == PlatformID.Unix) {
				current = LINUX_UNIDENTIFIED;
				return "linux";
			} else if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "4.0")) {
				if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "4.0.1381")) {
					current = WINDOWSNT;
					return "windows nt";
				} else {
					current = WINDOWS95;
					return "windows 95";
				}
			} else if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "4.1")) {
				current = WINDOWS98;
				return "windows 98";
			} else if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "4.9")) {
				current = WINDOWSME;
				return "windows me";
			} else if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "5.0")) {
				current = WINDOWS2000;
				return "windows 2000";
			} else if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "5.1")) {
				current = WINDOWSXP;
				return "windows xp";
			} else if (com.dalrilia.openfoundation.util.XPStringUtility.StartsWith(osVersion, "5.2")) {
				current = WINDOWS2003;
				return "windows 2003";
			} else {
				// Any other version, such as 6.1.7601.0, yields WINDOWS_UNKNOWN and the name
				// "windows 6.1.7601.0".
				current = WINDOWS_UNKNOWN;
				return "windows " + osVersion;
			}
		}

        public virtual XPOSFamily GetOSFamily()
        {
			return m_osFamily;
		}
        public static bool IsWindows()
        {
			// Reference comparison works because XPOSFamily values are singletons built by its
			// private constructor.
			return (GetOperatingSystem().GetOSFamily() == XPOSFamily.WINDOWS);
		}
        public static bool IsUnix()
        {
			return (GetOperatingSystem().GetOSFamily() == XPOSFamily.UNIX);
		}
        public static bool IsLinux()
        {
			// True only for the LINUX_ entries, which detection reaches through LINUX_UNIDENTIFIED
			// on Unix hosts.
			return GetOperatingSystem().m_linux;
		}

        public static bool IsSolaris()
        {
            return ((GetOperatingSystem() == XPOperatingSystem.SUNOS_SPARC) || (GetOperatingSystem() == XPOperatingSystem.SUNOS_X86));
        }
		
		/// <summary>
		/// Each of these three getters calls GetOperatingSystem first so that the static strings
		/// are filled before being read.
		/// </summary>
		public static string GetOSName(){
			GetOperatingSystem();
			return m_osName;
		}
		
		public static string GetOSArch(){
			GetOperatingSystem();
			return m_osArch;
		}
		
		public static string GetOSVersion(){
			GetOperatingSystem();
			return m_osVersion;
		}
	}
}
