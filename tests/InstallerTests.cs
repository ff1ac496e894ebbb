using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Talnelio.Common.EcmAquaLogic;
using Xunit;

namespace Tests
{
	public class InstallerTests
	{
		const string AL6 = "opencache.dll openconfig.dll opencounters.dll openfoundation.dll openhttp.dll openkernel.dll openkernelsearch.dll openkernelsearchimpl.dll openlog-framework.dll opensharedcache.dll opentempfile.dll plumtreeserver.dll portal.dll pthome.dll ptportalobjects.dll dbutils.dll opendb.dll DDTek.DB2.dll DDTek.Oracle.dll DDTek.SQLServer.dll opensslchannel.dll";
		const string AL5 = "plumtreeserver.dll pthome.dll GUIDHelper.net.dll marshalers.dll";

		// as the host does: Mono's installutil on the installer assembly in a fresh install folder, PORTAL_HOME at a portal install of the version (none: unset)
		static string InstallUtil(string version, out string[] copied)
		{
			string root = Path.Combine(Path.GetTempPath(), "installer-" + Guid.NewGuid().ToString("N")), dest = Path.Combine(root, "exporter");
			// A null version gives a "none" folder, and PORTAL_HOME stays unset.
			string installer = typeof(SetupDllCopyUtil).Assembly.Location, portal = Path.Combine(root, "ptportal", version ?? "none"), dlls = Path.Combine(portal, "bin", "assemblies");
			Directory.CreateDirectory(dest);
			Directory.CreateDirectory(dlls);
			File.Copy(installer, Path.Combine(dest, Path.GetFileName(installer)));
			// The DLLs of both versions plus other.dll are all present, so the copied set shows
			// the installer picks only its own version's list. Each file holds its own name.
			foreach (string dll in (AL6 + " " + AL5 + " other.dll").Split(' '))
				File.WriteAllText(Path.Combine(dlls, dll), dll);
			// Mono's installutil reads an argument starting with '/' as an option: the assembly is named relative to the install folder
			var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "installutil.exe") + "\" /LogToConsole " + Path.GetFileName(installer))
				{ WorkingDirectory = dest, UseShellExecute = false, RedirectStandardOutput = true };
			// The runner's own PORTAL_HOME is removed first so it cannot leak into the unset case.
			start.EnvironmentVariables.Remove("PORTAL_HOME");
			if (version != null)
				start.EnvironmentVariables["PORTAL_HOME"] = portal;
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				// The installer itself is excluded. An ordinal sort makes the comparison
				// independent of directory listing order and culture.
				copied = Directory.GetFiles(dest).Select(Path.GetFileName).Where(f => f != Path.GetFileName(installer)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
				// Everything is deleted before returning, so each call starts from an empty
				// folder.
				Directory.Delete(root, true);
				return output;
			}
		}

		[Fact]
		public void SetupDllCopyUtilCopiesThePortalDllsOfItsVersionUnderInstallUtil()
		{
			foreach (var portal in new[] { new[] { "6.5", AL6 }, new[] { "5.0", AL5 } })
			{
				string output = InstallUtil(portal[0], out string[] copied);
				Assert.Contains("Portal path read: ", output);
				Assert.DoesNotContain("Unable to copy file", output);
				Assert.Equal(portal[1].Split(' ').OrderBy(f => f, StringComparer.Ordinal), copied);
			}
			Assert.Contains("Portal path could not be read.", InstallUtil(null, out string[] none));
			Assert.Empty(none);
		}
	}
}
