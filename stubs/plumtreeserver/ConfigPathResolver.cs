// Stand-in for the AquaLogic portal's install paths: the setting PORTAL_HOME names the portal product folder
// (<install folder>/ptportal/<version>); the other products are its siblings (ptdr, ptcollab, ptcs, ptws) of the same version.
using System;
using System.IO;

namespace com.dalrilia.xpshared.config
{
	public static class ConfigPathResolver
	{
		private static string PortalHome
		{
			get { return Environment.GetEnvironmentVariable("PORTAL_HOME"); }
		}

		private static string InstallFolder
		{
			get { return Path.GetDirectoryName(Path.GetDirectoryName(PortalHome)); }
		}

		// the product's folder, or null when the product is not installed
		public static string GetProductPath(string product)
		{
			if (string.IsNullOrEmpty(PortalHome))
				return null;
			string folder;
			switch (product)
			{
				case "portal": folder = "ptportal"; break;
				case "dr": folder = "ptdr"; break;
				case "collab": folder = "ptcollab"; break;
				case "wsserver": folder = "ptws"; break;
				default: folder = product; break;
			}
			string path = Path.Combine(InstallFolder, folder, Path.GetFileName(PortalHome));
			return Directory.Exists(path) ? path : null;
		}

		// the settings folder under a product's folder, to append to the product path
		public static string GetProductConfigPath(string product, string version)
		{
			return Path.DirectorySeparatorChar + Path.Combine("settings", "config");
		}

		// the openconfig folder (configuration.xml)
		public static string GetOpenConfigPath()
		{
			return Path.Combine(InstallFolder, "settings");
		}
	}
}
