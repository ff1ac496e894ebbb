/*
 * Installer custom action that copies portal assemblies into the exporter's install folder.
 * ActionToCopyDll is the entry point the installer calls; it hands the session to
 * CopyRequiredALDlls, which finds the portal root from the PORTAL_HOME environment variable, takes
 * the last path segment as a version, picks one of the three static DLL lists by that version's
 * prefix, and passes source folder, destination and list to CopyDlls. Every step reports through
 * LogInstallMessage, which writes to the console and the Windows event log. Only exceptions that
 * escape CopyRequiredALDlls make the action fail; a missing path, an unsupported version and
 * per-file copy errors are logged and the action still succeeds.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Talnelio.Common.EcmAquaLogic
{
    public static class CustomActionToCopyDLLs
    {
        #region VariablesAndConst

        /// <summary>
        /// Name of the environment variable holding the portal root; the machine scope is read
        /// first, then the user scope.
        /// </summary>
        private const string PORTAL_HOME = "PORTAL_HOME";
        private const string ASSEMBLY_PATH = "assemblypath";
        // bin\assemblies folder contains all the .NET dlls
        private const string PORTAL_DLL_PATH = @"bin\assemblies";
        // given the name for the exporter installer
        private const string InstallerName = "Talnelio AquaLogic Exporter setup";

        // list of the dlls required for AL6.0
        private static readonly List<string> dllsToCopyAL6 = new List<string>()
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
                                                                        "opensslchannel.dll",
                                                                        "pmb.dll"
                                                                    };

        // list of the dlls required for AL5.0
        private static readonly List<string> dllsToCopyAL5 = new List<string>()
                                                                        {
                                                                            "plumtreeserver.dll", 
                                                                            "pthome.dll", 
                                                                            "GUIDHelper.net.dll", 
                                                                            "marshalers.dll"
                                                                        };

        // list of the dlls required for AL7.0 - Oracle WCI
        private static readonly List<string> dllsToCopyOracleWCI = new List<string>()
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

        #endregion

        /// <summary>
        /// Function to copy dlls while calling from an installer's action
        /// custom action to copy the required dlls from portal -> bin\assemblies to {exporter installer folder}
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult ActionToCopyDll(Session session)
        {
            // Any exception thrown while resolving paths or reading CustomActionData is turned
            // into Failure for the installer; nothing is logged for it here.
            try
            {
                CopyRequiredALDlls(session);
            }
            catch (Exception)
            {
                return ActionResult.Failure;
            }

            // Also reached when CopyRequiredALDlls returned early after logging a missing path or
            // unsupported version, and when some files failed to copy, since those cases are
            // handled without throwing.
            return ActionResult.Success;
        }

        /// <summary>
        /// Function which copies required dlls
        /// </summary>
        /// <param name="session"></param>
        private static void CopyRequiredALDlls(Session session)
        {
            // read Portal_Home environment variable from Machine
            string portalHome = Environment.GetEnvironmentVariable(PORTAL_HOME, EnvironmentVariableTarget.Machine);
            // if it is not found from the machine then look in the user
            if (string.IsNullOrEmpty(portalHome))
            {
                // Fallback to the current user's environment, so a PORTAL_HOME set only for the
                // installing user is still found.
                portalHome = Environment.GetEnvironmentVariable(PORTAL_HOME, EnvironmentVariableTarget.User);
                // if no portal home found then simply return
                if (string.IsNullOrEmpty(portalHome))
                {
                    // Returning without throwing leaves the install successful with no DLLs
                    // copied.
                    LogInstallMessage(EventLogEntryType.Error, "Portal path could not be read.");
                    return;
                }
            }

            LogInstallMessage(EventLogEntryType.Information, "Portal path read: {0}", portalHome);

            // retrieve the version number of the portal setup to which Exporter is getting installed
            string version = portalHome.Substring(portalHome.LastIndexOf(@"\") + 1);

            // if no version found then simply exit
            if (string.IsNullOrEmpty(version))
            {
                // Empty when PORTAL_HOME ends with a backslash, e.g. D:\portal\6.0\ yields "", so
                // a trailing separator stops the copy here.
                LogInstallMessage(EventLogEntryType.Error, "Version could not be read from the path.");
                return;
            }

            // select the list of the Dlls to be copied based on the version read from the Portal_Home 
            List<string> dllsToCopy;
            // Prefix test on the last path segment: D:\portal\10.3 gives "10.3" and the Oracle WCI
            // list, D:\portal\6.0 gives "6.0" and the AL6 list; a value with no backslash is used
            // whole, because LastIndexOf returns -1 and Substring(0) keeps everything.
            if (version.StartsWith("10"))
            {
                dllsToCopy = dllsToCopyOracleWCI;
            }
            else if (version.StartsWith("5"))
            {
                dllsToCopy = dllsToCopyAL5;
            }
            else if (version.StartsWith("6"))
            {
                dllsToCopy = dllsToCopyAL6;
            }
            else
            {
                // Any other segment, e.g. "7.0" or "11" (which starts with "1", not "10"), ends
                // the action here with nothing copied.
                LogInstallMessage(EventLogEntryType.Error, "Version {0} not supported.", version);
                return;
            }

            // source of the dlls
            string sourceFolder = Path.Combine(portalHome, PORTAL_DLL_PATH);
            // destination of the dlls, where to copy
            string destinationFolder = session.CustomActionData[@"INSTALLLOCATION"];
            // INSTALLLOCATION is read from CustomActionData rather than a session property, so the
            // installer has to supply it in that data; the source is the portal root plus
            // bin\assemblies, e.g. D:\portal\6.0\bin\assemblies.
            CopyDlls(sourceFolder, destinationFolder, dllsToCopy);
        }

        /// <summary>
        /// Function to copy dlls
        /// </summary>
        /// <param name="sourceFolder"></param>
        /// <param name="destinationFolder"></param>
        /// <param name="dllsToCopy"></param>
        private static void CopyDlls(string sourceFolder, string destinationFolder, IEnumerable<string> dllsToCopy)
        {
            LogInstallMessage(EventLogEntryType.Information, "Starting copying Dlls");

            // The same file name is used at source and destination, so DLLs land flat in the
            // install folder.
            foreach (string dll in dllsToCopy)
            {
                // Each copy has its own try, so a missing or locked file is logged and the loop
                // moves on to the next name; a copy failure never leaves this method as an
                // exception.
                try
                {
                    // Overwrite is true, so an existing DLL of the same name in the install folder
                    // is replaced.
                    File.Copy(Path.Combine(sourceFolder, dll), Path.Combine(destinationFolder, dll), true);
                }
                catch (Exception ex)
                {
                    LogInstallMessage(EventLogEntryType.Error, "Unable to copy file: {0}\r\nReason: {1}", dll, ex.Message);
                }
            }

            // Logged even when some or all copies failed; the preceding error entries show which
            // files were skipped.
            LogInstallMessage(EventLogEntryType.Information, "Finished copying Dlls");
        }

        /// <summary>
        /// Reason function is created because session.Log() doesn't write anything to a log file
        /// Hence it has become the messenger method to log
        /// and also to write into EventLog
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        private static void LogInstallMessage(EventLogEntryType logLevel, string format, params object[] args)
        {
            // format is always parsed as a composite format string, even with no args, so a
            // literal brace in it must be doubled or string.Format throws before anything is
            // written.
            string message = string.Format(format, args);

            // write to console
            Console.WriteLine(message);

            try
            {
                // InstallerName is used as the event source; writing can fail, for instance when
                // that source is not registered and cannot be created under the current rights,
                // and that failure is only printed so logging never stops the copy.
                EventLog.WriteEntry(InstallerName, message, logLevel);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
