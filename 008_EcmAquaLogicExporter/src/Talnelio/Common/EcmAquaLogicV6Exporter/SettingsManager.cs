/*
 * Reads portal, ALI API and collaboration database settings from installed product files and
 * exposes them through read-only properties. InitSettings picks the source by the last folder of
 * the portal path: "6.5" reads one namespaced configuration.xml through XPath queries, while any
 * other value reads a silent-install properties file, the web service application.xml and the
 * collaboration database.xml. Each reader sets its field only when its entry is found, so missing
 * entries leave fields null and usually produce a warning log. ExecutionReport must be set before
 * InitSettings on the non-6.5 path, because GetCollabSettings writes report entries.
 */
using System;
using System.IO;
using com.dalrilia.xpshared.config;
using com.dalrilia.server.impl.core;
using Talnelio.Common;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.ExecutionReport;
using System.Xml;
using System.Xml.XPath;

namespace Talnelio.Common.EcmAquaLogicV6Exporter
{
    /// <summary>
    /// Fields start null and are only written by InitSettings; calling it again overwrites only the
    /// values it finds.
    /// </summary>
    public class SettingsManager : ISettingsManager
    {
        #region Data Members
        /// <summary>
        /// Portal installed location
        /// </summary>
        private string _portalPath;

        /// <summary>
        /// Portal database username
        /// </summary>
        private string _portalDBUser;

        /// <summary>
        /// Alapi port number
        /// </summary>
        private string _aliApiPortNo;

        /// <summary>
        /// Host name of collaboration database
        /// </summary>
        private string _collabDBHostName;

        /// <summary>
        /// collaboration database name
        /// </summary>
        private string _collabDB;

        /// <summary>
        /// collaboration database login name
        /// </summary>
        private string _collabLogin;

        /// <summary>
        /// collaboration linked database alias
        /// </summary>
        private string _linkedDatabaseAlias;

        /// <summary>
        /// Execution report
        /// </summary>
        private IExecutionReport _executionReport;
        #endregion

        #region ISettingsManager implementation
        /// <summary>
        /// The 6.5 branch logs no report entries and writes nothing when configuration.xml is
        /// absent, while the other branch reports collaboration problems to the execution report.
        /// </summary>
        public void InitSettings()
        {
            _portalPath = ConfigPathResolver.GetProductPath("portal");

            // The final path segment is taken as the version and compared exactly, so
            // "...\ptportal\6.5" takes the 6.5 branch, while "6.5.1" or a path ending in a
            // separator (empty last segment) takes the else branch.
            if (_portalPath.Substring(_portalPath.LastIndexOf(Path.DirectorySeparatorChar) + 1).Equals("6.5"))
            {
                string config = Path.Combine(ConfigPathResolver.GetOpenConfigPath(), "configuration.xml");
                if (!File.Exists(config))
                {
                    Log.WriteLine(LogLevel.WARN, this, "Portal application configuration file '{0}' not found. Trying to read value from exporter configuration file (TalnelioExporter.exe.config).", config);
                    // Returning here leaves all six settings unset.
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(config);

                XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
                // The prefix lets the queries in the *65 helpers match elements in this namespace;
                // unprefixed names would not match namespaced elements.
                xnm.AddNamespace("nmsp", "http://www.plumtree.com/xmlschemas/config/1.0");
                
                if (doc.DocumentElement != null)
                {
                    // Each helper writes only its own field, so their order does not matter.
                    GetPortalDBUser65(doc, xnm);
                    GetAliApiPortNo65(doc, xnm);
                    GetLinkedDatabaseAlias65(doc, xnm);
                    GetCollabDB65(doc, xnm);
                    GetCollabDBHostName65(doc, xnm);
                    GetCollabLogin65(doc, xnm);
                }
            }
            else
            {
                GetPortalDBUser();
                GetAliApiPortNo();
                // GetCollabSettings uses _executionReport, so the report must already be assigned.
                GetCollabSettings();
            }
        }

        public string PortalDBUser
        {
            get
            {
                return _portalDBUser;
            }
        }

        public string AliApiPortNo
        {
            get
            {
                return _aliApiPortNo;
            }
        }

        public string CollabDBHostName
        {
            get
            {
                return _collabDBHostName;
            }
        }

        public string CollabDB
        {
            get
            {
                return _collabDB;
            }
        }

        public string CollabLogin
        {
            get
            {
                return _collabLogin;
            }
        }

        public string LinkedDatabaseAlias
        {
            get
            {
                return _linkedDatabaseAlias;
            }
        }

        /// <summary>
        /// Explicit implementation: the report can only be read or set through an ISettingsManager
        /// reference.
        /// </summary>
        IExecutionReport ISettingsManager.ExecutionReport
        {
            get
            {
                return _executionReport;
            }
            set
            {
                _executionReport = value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Get portal database user
        /// </summary>
        private void GetPortalDBUser()
        {
            // The base folder is the part of the portal path before the first "ptportal", e.g.
            // "C:\x\ptportal\10.3" gives "C:\x\", where the silent-install properties file is
            // expected.
            string sBaseFolder = _portalPath.Substring(0, _portalPath.IndexOf("ptportal"));
            string sSilentInstallFile = Path.Combine(sBaseFolder, "AquaLogicInteraction_silent.properties");

            using (StreamReader sr = new StreamReader(sSilentInstallFile))
            {
                while (sr.Peek() >= 0)
                {
                    string sLine = sr.ReadLine();
                    if (sLine != null && !sLine.StartsWith("#"))
                    {
                        // The first non-comment line containing the key wins; the value is taken
                        // by skipping the key's length from the start of the line, so
                        // "install.portal.db.login.str=ptuser" gives "ptuser" and the line is
                        // expected to begin with the key.
                        if (sLine.Contains("install.portal.db.login.str"))
                        {
                            _portalDBUser = sLine.Substring("install.portal.db.login.str=".Length);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get ALI API port number
        /// </summary>
        private void GetAliApiPortNo()
        {
            string sWSServerPath = ConfigPathResolver.GetProductPath("wsserver");
            if (String.IsNullOrEmpty(sWSServerPath))
            {
                // Without a registered wsserver path, every "ptportal" in the portal path is
                // replaced by "ptws", e.g. "C:\x\ptportal\10.3" becomes "C:\x\ptws\10.3".
                sWSServerPath = _portalPath.Replace("ptportal", "ptws");
            }
            
            // Built by concatenation with backslashes, so the folder path must not end in a
            // separator.
            string sApplicationFile = sWSServerPath + @"\settings\config\application.xml";
            if (!File.Exists(sApplicationFile))
            {
                Log.WriteLine(LogLevel.WARN, this, "Portal application configuration file '{0}' not found. Trying to read value from exporter configuration file (TalnelioExporter.exe.config).", sApplicationFile);
                return;
            }

            XPathDocument VConfigDoc = new XPathDocument(sApplicationFile);
            XPathNavigator navigatorConfig = VConfigDoc.CreateNavigator();

            // The descendant axes match the first port element under any http element under any
            // application element, however deeply nested.
            XPathNavigator vPortNode = navigatorConfig.SelectSingleNode("//application//http//port");
            if (vPortNode == null)
            {
                Log.WriteLine(LogLevel.WARN, this, "Portal API service port entry not found in the configuration file '{0}'. Trying to read value from exporter configuration file (TalnelioExporter.exe.config).", sApplicationFile);
                return;
            }

            // Value is the node's text content, kept as a string.
            _aliApiPortNo = vPortNode.Value;
        }
        private void GetCollabSettings()
        {

            // Only the host is cleared up front; on an early return the other collaboration fields
            // keep whatever they held before.
            _collabDBHostName = String.Empty;
            string strCollabPath = com.dalrilia.xpshared.config.ConfigPathResolver.GetProductPath("collab");
            if (String.IsNullOrEmpty(strCollabPath))
            {
                // A missing collaboration product is logged as information rather than a warning.
                Log.WriteLine(LogLevel.INFO, this, "Collaboration path not found in the configuration file. Collaboration might not be installed in this machine.");
                _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Collaboration path not found in the configuration file. Collaboration might not be installed in this machine. Please confirm.");
                return;
            }

            // The product folder name is the segment after the last backslash, e.g.
            // "...\ptcollab\10.3" gives "10.3", which selects the config subpath.
            string strCollabProductFolderName = strCollabPath.Substring(strCollabPath.LastIndexOf("\\") + 1);
            // The config subpath is appended to the collaboration path with no separator added,
            // then database.xml is combined onto the result.
            string sCollabDatabasePath = Path.Combine(strCollabPath + com.dalrilia.xpshared.config.ConfigPathResolver.GetProductConfigPath("collab", strCollabProductFolderName), "database.xml");

            if (!File.Exists(sCollabDatabasePath))
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading collaboration settings file. The settings file '{0}' not found.", sCollabDatabasePath);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading collaboration settings file. The settings file '{0}' not found.", sCollabDatabasePath);
                return;
            }

            XPathDocument VConfigDoc = new XPathDocument(sCollabDatabasePath);
            XPathNavigator navigatorConfig = VConfigDoc.CreateNavigator();

            // Entries are read in order name, login, host, alias, and a missing one ends the
            // method, so a missing login leaves the host empty and the alias unset.
            XPathNavigator nav = navigatorConfig.SelectSingleNode("//plumtree//databases//collaboration//name");

            if (nav == null)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading collaboration database name from the settings file '{0}'.", sCollabDatabasePath);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning,
                                          "Failed reading collaboration database name from the settings file '{0}'.",
                                          sCollabDatabasePath);
                return;
            }

            _collabDB = nav.Value;

            nav = navigatorConfig.SelectSingleNode("//plumtree//databases//collaboration//login");

            if (nav == null)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading username of collaboration database '{0}' from the settings file '{1}'.", _collabDB, sCollabDatabasePath);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning,
                                          "Failed reading username of collaboration database '{0}' from the settings file '{1}'.",
                                          _collabDB, sCollabDatabasePath);
                return;
            }

            _collabLogin = nav.Value;

            nav = navigatorConfig.SelectSingleNode("//plumtree//databases//collaboration//host");

            if (nav == null)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading Host of collaboration database '{0}' from the settings file '{1}'.", _collabDB, sCollabDatabasePath);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning,
                                          "Failed reading Host of collaboration database '{0}' from the settings file '{1}'.",
                                          _collabDB, sCollabDatabasePath);
                return;
            }

            _collabDBHostName = nav.Value;

            // The summary entry is written only when a database service is available; on Oracle it
            // leaves out the host name.
            if (InternalSession.GetDatabaseService() != null)
            {
                string oracle;
                if (InternalSession.GetDatabaseService().IsOracle())
                {
                    oracle = String.Format("Collaboration database name '{0}' and user name '{1}' read from database settings file '{2}'.",
                        _collabDB, _collabLogin, sCollabDatabasePath);
                }
                else
                    oracle = String.Format("Collaboration database name '{0}' , user name '{1}' and host name '{2}' read from database settings file '{3}'.",
                        _collabDB, _collabLogin, _collabDBHostName, sCollabDatabasePath);
                Log.WriteLine(LogLevel.INFO, this, oracle);
                _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, oracle);
            }

            // The alias is read after the success entry, so the report can show success followed
            // by an alias warning.
            nav = navigatorConfig.SelectSingleNode("//plumtree//databases//collaboration//linked-database-alias");

            if (nav == null)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading linked-database-alias from the settings file '{0}'.", sCollabDatabasePath);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning,
                                          "Failed reading linked-database-alias from the settings file '{0}'.",
                                          sCollabDatabasePath);
                return;
            }

            _linkedDatabaseAlias = nav.Value;

        }

        /// <summary>
        /// Selects the first setting named "database-connection:username" inside the
        /// "Collab-DB-Settings" component; if absent, _collabLogin keeps its previous value and
        /// nothing is logged.
        /// </summary>
        private void GetCollabLogin65(XmlDocument doc, XmlNamespaceManager xnm)
        {
            string colLogin = string.Format("//nmsp:component[@name=\"{0}\"]/nmsp:setting[@name=\"{1}\"]", "Collab-DB-Settings", "database-connection:username");
            XmlNode colLoginNode = doc.DocumentElement.SelectSingleNode(colLogin, xnm);
            if (colLoginNode != null)
            {
                // InnerText joins all text under the setting element.
                _collabLogin = colLoginNode.InnerText;
            }
        }

        /// <summary>
        /// Reads the "database-connection:dbhost" setting of the same component; a missing node
        /// leaves _collabDBHostName unchanged, which on this path is null unless set earlier.
        /// </summary>
        private void GetCollabDBHostName65(XmlDocument doc, XmlNamespaceManager xnm)
        {
            string colDBHostName = string.Format("//nmsp:component[@name=\"{0}\"]/nmsp:setting[@name=\"{1}\"]", "Collab-DB-Settings", "database-connection:dbhost");
            XmlNode colDBHostNameNode = doc.DocumentElement.SelectSingleNode(colDBHostName, xnm);
            if (colDBHostNameNode != null)
            {
                _collabDBHostName = colDBHostNameNode.InnerText;
            }
        }

        /// <summary>
        /// Reads the "database-connection:dbname" setting of "Collab-DB-Settings"; a missing node
        /// leaves _collabDB unchanged.
        /// </summary>
        private void GetCollabDB65(XmlDocument doc, XmlNamespaceManager xnm)
        {
            string colDB = string.Format("//nmsp:component[@name=\"{0}\"]/nmsp:setting[@name=\"{1}\"]", "Collab-DB-Settings", "database-connection:dbname");
            XmlNode colDBNode = doc.DocumentElement.SelectSingleNode(colDB, xnm);
            if (colDBNode != null)
            {
                _collabDB = colDBNode.InnerText;
            }
        }

        /// <summary>
        /// The alias lives in a different component, "settings:collab", under the setting
        /// "linked_database_alias".
        /// </summary>
        private void GetLinkedDatabaseAlias65(XmlDocument doc, XmlNamespaceManager xnm)
        {
            string linkedDBAias = string.Format("//nmsp:component[@name=\"{0}\"]/nmsp:setting[@name=\"{1}\"]", "settings:collab", "linked_database_alias");
            XmlNode linkedDBAiasNode = doc.DocumentElement.SelectSingleNode(linkedDBAias, xnm);
            if (linkedDBAiasNode != null)
            {
                _linkedDatabaseAlias = linkedDBAiasNode.InnerText;
            }
        }

        /// <summary>
        /// Only the Oracle connection component is queried, so a portal configured with another
        /// database component leaves _portalDBUser unset.
        /// </summary>
        private void GetPortalDBUser65(XmlDocument doc, XmlNamespaceManager xnm)
        {
            string portalDBUser = string.Format("//nmsp:component[@name=\"{0}\"]/nmsp:setting[@name=\"{1}\"]", "opendb:DBConnection/oracle", "database-connection:username");
            XmlNode portalDBUserNode = doc.DocumentElement.SelectSingleNode(portalDBUser, xnm);
            if (portalDBUserNode != null)
            {
                _portalDBUser = portalDBUserNode.InnerText;
            }
        }

        /// <summary>
        /// The port is read from the "EAS:httpport" setting of "EAS:aliapi_config" and kept as
        /// text; a missing node leaves _aliApiPortNo unchanged.
        /// </summary>
        private void GetAliApiPortNo65(XmlDocument doc, XmlNamespaceManager xnm)
        {
            string portNo = string.Format("//nmsp:component[@name=\"{0}\"]/nmsp:setting[@name=\"{1}\"]", "EAS:aliapi_config", "EAS:httpport");
            XmlNode portNoNode = doc.DocumentElement.SelectSingleNode(portNo, xnm);
            if (portNoNode != null)
            {
                _aliApiPortNo = portNoNode.InnerText;
            }
        }

        #endregion
    }
}
