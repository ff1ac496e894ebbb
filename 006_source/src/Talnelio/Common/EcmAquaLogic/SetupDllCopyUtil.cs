/*
 * Installer step that copies the portal's DLLs next to this assembly. After the base installation,
 * it finds the portal home folder from the PORTAL_HOME environment variable, reads a version from
 * the last segment of that path, picks one of three fixed DLL lists from the leading version
 * digits, and copies each listed file out of the portal's bin/assemblies folder. Failures are
 * written to the console and the event log rather than thrown, so a missing variable, an
 * unsupported version or an uncopyable file never aborts the install.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling discover and run this class during setup.
    /// </summary>
    [RunInstaller(runInstaller: true)]
    public class SetupDllCopyUtil : Installer
    {
        private const string PORTAL_HOME = "PORTAL_HOME";
        private const string ASSEMBLY_PATH = "assemblypath";
        private const string PORTAL_DLL_PATH = "bin/assemblies";

        private const string InstallerName = "Talnelio AquaLogic Exporter setup";

        private IContainer components;

        /// <summary>
        /// Chosen for versions starting with "6"; the ssl channel library is a single file here,
        /// unlike the 32- and 64-bit pair in the "10" list.
        /// </summary>
        private readonly List<string> dllsToCopyAL6 = new List<string>()
            {
                "opencache.dll", 
                "openconfig.dll", 
                "opencounters.dll",
                "openfoundation.dll", 
                "openhttp.dll", 
                "openkernel.dll", 
                "openkernelsearch.dll",
                "openkernelsearchimpl.dll", 
                "openlog-framework.dll", 
                "opensharedcache.dll",
                "opentempfile.dll", 
                "plumtreeserver.dll", 
                "portal.dll", 
                "pthome.dll",
                "ptportalobjects.dll", 
                "dbutils.dll", 
                "opendb.dll", 
                "DDTek.DB2.dll",
                "DDTek.Oracle.dll", 
                "DDTek.SQLServer.dll", 
                "opensslchannel.dll"
            };

        /// <summary>
        /// Chosen for versions starting with "5"; a much shorter set.
        /// </summary>
        private readonly List<string> dllsToCopyAL5 = new List<string>()
            {
                "plumtreeserver.dll", "pthome.dll", "GUIDHelper.net.dll", "marshalers.dll"
            };

        /// <summary>
        /// Chosen for versions starting with "10"; it includes both the 32-bit and 64-bit ssl
        /// channel files.
        /// </summary>
        private readonly List<string> dllsToCopyOracleWCI = new List<string>()
            {
                "dbutils.dll", 
                "DDTek.DB2.dll", 
                "DDTek.Oracle.dll", 
                "DDTek.SQLServer.dll",
                "opencache.dll",
                "openconfig.dll", 
                "opencounters.dll", 
                "opendb.dll", 
                "openfoundation.dll", 
                "openhttp.dll",
                "openkernel.dll", 
                "openkernelsearch.dll", 
                "openkernelsearchimpl.dll", 
                "openlog-framework.dll",
                "opensharedcache.dll", 
                "opentempfile.dll", 
                "plumtreeserver.dll", 
                "pmb.dll", 
                "portal.dll",
                "pthome.dll", 
                "ptportalobjects.dll", 
                "opensslchannel64.dll", 
                "opensslchannel32.dll"
            };

        public SetupDllCopyUtil()
        {
            this.InitializeComponent();
        }

        public override void Install(IDictionary savedState)
        {
            // Base installation runs first, so the DLL copy happens only after it completes
            // without throwing.
            base.Install(savedState);
            CopyRequiredALDlls();
        }

        private void CopyRequiredALDlls()
        {
            // Looked up at machine level first, then user level, then in the current process
            // environment.
            string alPath = Environment.GetEnvironmentVariable(PORTAL_HOME, EnvironmentVariableTarget.Machine);
            if (string.IsNullOrEmpty(alPath))
            {
                // The ?? fallback triggers only on null: a user-level variable that exists but is
                // empty stops the search there and ends in the error below.
                alPath = Environment.GetEnvironmentVariable(PORTAL_HOME, EnvironmentVariableTarget.User) ?? Environment.GetEnvironmentVariable(PORTAL_HOME);
                if (string.IsNullOrEmpty(alPath))
                {
                    LogInstallMessage(EventLogEntryType.Error, "Portal path could not be read.");
                    return;
                }
            }

            LogInstallMessage(EventLogEntryType.Information, "Portal path read: {0}", alPath);            

            // Takes the text after the last directory separator: "D:\portal\6.1" gives "6.1",
            // while a path ending in a separator gives an empty string and stops here.
            string version = alPath.Substring(alPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            if (string.IsNullOrEmpty(version))
            {
                LogInstallMessage(EventLogEntryType.Error, "Version could not be read from the path.");
                return;
            }

            List<string> dllsToCopy;
            // Prefix matches, so "10.3" selects the "10" list and "6.1" the AL6 list; a version
            // such as "7.0" matches nothing and is reported as unsupported.
            if (version.StartsWith(@"10"))
            {
                dllsToCopy = this.dllsToCopyOracleWCI;
            }
            else if (version.StartsWith(@"5"))
            {
                dllsToCopy = this.dllsToCopyAL5;
            }
            else if (version.StartsWith(@"6"))
            {
                dllsToCopy = this.dllsToCopyAL6;
            }
            else
            {
                LogInstallMessage(EventLogEntryType.Error, "Version {0} not supported.", version);
                return;
            }

            string portalDll = Path.Combine(alPath, PORTAL_DLL_PATH); 
            // Uses the installer's assemblypath parameter when present, otherwise this assembly's
            // own location; GetDirectoryName reduces either one to its folder.
            string destFolder = Path.GetDirectoryName(Context?.Parameters[ASSEMBLY_PATH] ?? GetType().Assembly.Location);
            CopyDlls(portalDll, destFolder, dllsToCopy);
        }

        private static void CopyDlls(string sourceFolder, string destinationFolder, IEnumerable<string> dllsToCopy)
        {
            foreach (string fileName in dllsToCopy)
            {
                try
                {                    
                    // Overwrite is enabled, so existing copies are replaced; each file is tried on
                    // its own, and a failure is logged while the loop goes on to the next name.
                    File.Copy(Path.Combine(sourceFolder, fileName), Path.Combine(destinationFolder, fileName), true);
                }
                catch (Exception ex)
                {
                    LogInstallMessage(
                        EventLogEntryType.Error, "Unable to copy file: {0}\r\nReason: {1}", fileName, ex.Message);
                }
            }
        }

        private static void LogInstallMessage(EventLogEntryType logLevel, string format, params object[] args)
        {
            // Formatted once and written to the console before the event log, so the message still
            // appears when the event log write fails.
            string message = string.Format(format, args);
            Console.WriteLine(message);
            try
            {
                // Any exception from writing the event log entry is caught and printed, so logging
                // can never stop the installation.
                EventLog.WriteEntry(InstallerName, message, logLevel);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed component container is released, and only when called from Dispose
            // rather than a finaliser.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion
    }
}
