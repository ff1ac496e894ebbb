/*
 * Exports content from a version 5 portal installation. Connect locates the install folders and
 * reads their settings files. It opens a remote API session and a portal object session, then
 * opens separate SQL Server or Oracle connections to the portal, Collaboration and Publisher
 * databases, each with a schema prefix for later queries. The export calls walk Knowledge
 * Directory folders through the catalog, read their ACLs, sum file sizes and download documents.
 * For each card the code picks a plain file on disk, a Publisher transfer path or Collaboration,
 * and falls back to the remote API or HTTP when a direct copy cannot be made. The sessions, schema
 * prefixes and connections set during Connect are shared state that every later method relies on,
 * and Close drops the sessions and closes all three connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;

using System.IO;
using System.Text;
using System.Xml.Xsl;
using System.Xml.XPath;

using System.Diagnostics;
using System.Reflection;
using System.Globalization;

using Talnelio.Common;
using Talnelio.Common.ExecutionReport;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmAquaLogic.Models;
using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Content;
using Plumtree.Remote.PRC.Content.Item;
using Plumtree.Remote.PRC.Content.Property;
using Plumtree.Remote.PRC.Collaboration.Document;
using com.dalrilia.server;
using com.dalrilia.openfoundation;
using com.dalrilia.openfoundation.util;
using com.dalrilia.xpshared.config;

using Microsoft.Win32;



namespace Talnelio.Common.EcmAquaLogicV5Exporter
{
    /// <summary>
    /// Portal exporter whose two sessions and three database connections live from a successful
    /// Connect until Close; long loops poll the shared pause and stop signals so an export can be
    /// suspended or cancelled.
    /// </summary>
    public class AquaLogicV5Exporter : AquaLogicBase
    {
        /// <summary>
        /// Does no work; all setup happens in Connect and in the option setters.
        /// </summary>
        public AquaLogicV5Exporter()
        {
            
        }

        /// <summary>
        /// Vendor of the portal and Collaboration databases; it picks the SqlClient or OracleClient
        /// path in every connection and record-set method below.
        /// </summary>
        public enum DBProvider { SQLServer, Oracle }
        /// <summary>
        /// The Publisher database is tracked separately because its vendor is read from its own
        /// parameters or settings file; UnKnown means neither source named Oracle or SQL Server,
        /// and then no Publisher schema prefix is set.
        /// </summary>
        public enum DBProviderPublisher { SQLServer, Oracle, UnKnown }
        /// <summary>
        /// Portal object session used for catalog and user-group queries; IsConnected needs it
        /// together with the remote session, and GetRemoteSession recreates it whenever it renews
        /// the remote session.
        /// </summary>
        private IPTSession _ptsession;

		/// <summary>
		/// Catalog taken from the portal session, filled on first use by GetCatalog and cleared by
		/// Close.
		/// </summary>
		private IPTCatalog _ptcatalog;
		/// <summary>
		/// Collaboration database connection opened by OpenCollabConnection; GetRecordSet runs
		/// every Collaboration query on it, including the schema probes in SetCollabDBSchema.
		/// </summary>
		private DbConnection _dbConnection;
        /// <summary>
        /// Portal database connection opened by OpenPortalConnection; only GetRecordSetPortal uses
        /// it, for pick-list data.
        /// </summary>
        private DbConnection _dbConnectionPortal;

        /// <summary>
        /// Publisher database connection; SetPublisherDBSchema sets it back to null when opening
        /// fails, and GetPublisherDocumentFilePath checks for null to skip Publisher lookups.
        /// </summary>
        private DbConnection _dbConnectionPublisher;

		/// <summary>
		/// Portal install path; its last segment is the version folder checked in Connect, and it
		/// is also used to find the properties file and to derive the dr path.
		/// </summary>
		private string _portalPath;
        /// <summary>
        /// Portal database name, from the properties file, then the exporter parameters, then the
        /// Collaboration settings file, in that order of precedence.
        /// </summary>
        private string _portalDBName;
        /// <summary>
        /// Portal database host; only the SQL Server connection string uses it, but
        /// GetPortalProperties still requires it before opening a connection.
        /// </summary>
        private string _portalHostName;

        /// <summary>
        /// Set only by SetPublisherDBSchema; GetRecordSetPublisher returns null while it is
        /// UnKnown.
        /// </summary>
        private DBProviderPublisher _dbproviderPublisher;


        /// <summary>
        /// Database engine used by Aqualogic.
        /// </summary>
        public DBProvider ALDBProvider
        {
            // Holds the enum's first member, SQLServer, until GetPortalProperties reads a
            // PORTAL_DB_VENDOR line naming ORACLE or SQLSERVER; any other vendor text leaves the
            // current value in place.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets exporter-specific options.
        /// </summary>
        public override object CustomOptions
        {
            get
            {
                // Returns the stored options; the type is object so the base class and wizard can
                // handle every exporter's options alike.
                return _customOptions;
            }

            set
            {
                // A null value also fails this test, so the setter never stores null and always
                // throws ArgumentException for it.
                if (!(value is CustomOptionsV5))
                {
                    throw new ArgumentException("Value is not of type CustomOptionsV5", "value");
                }

                // The check above guarantees the value is CustomOptionsV5, so the cast succeeds.
                _customOptions = value as CustomOptionsV5;
            }
        }

        /// <summary>
        /// Gets or sets src-specific connection information.
        /// </summary>
        public override string CustomOptionsData
        {
            get
            {
                // Serialization is left to the base class; only the setter is specialised, so it
                // can rebuild the version-specific options type.
                return base.CustomOptionsData;
            }
            set
            {
                // A null value keeps whatever options are already set.
                if (value == null)
                {
                    return;
                }
 
                // Any failure while decoding or deserializing is swallowed, and the options held
                // before the call stay in place.
                try
                {
                    // The value is Base64 text whose bytes are UTF-8 XML for a CustomOptionsV5
                    // object.
                    byte[] bytes = Convert.FromBase64String(value);
                    string xml = System.Text.Encoding.UTF8.GetString(bytes);

                    _customOptions = Utils.DeserializeFromXml(xml, typeof(CustomOptionsV5)) as CustomOptionsV5;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the array of wizard panels dedicated to exporter-specific options.
        /// </summary>
        /// <returns></returns>
		public override CustomOptionsWizardPanel[] GetCustomOptionsPanels(object options)
		{
			// Builds a new single panel on every call, so the wizard never shares panel state
			// between runs.
			return new CustomOptionsWizardPanel[] { new WizardPanelCustomOptionsV5() };
		}

        /// <summary>
        /// Gets a value indicating whether the exporter is connected to Aqualogic. 
        /// </summary>
        public sealed override bool IsConnected
        {
            // Both sessions are needed: the remote session serves content and document APIs, and
            // the portal session serves catalog and group queries.
            get { return _session != null && _ptsession != null; }
        }

        /// <summary>
        /// Connects to Aqualogic.
        /// </summary>
        /// <param name="connection">The connection to Aqualogic</param>
        /// <param name="username">The Aqualogic username.</param>
        /// <param name="password">The Aqualogic password.</param>
        /// <param name="runAsCommandLine">command line or UI?</param>
        /// <returns></returns>
        public sealed override bool Connect(string connection, string username, 
            string password, bool runAsCommandLine)
        {
            // Records the failure for the finally block; it stays null on success and is reset to
            // null after an ALDBAccessException so that case is not logged twice.
            Exception ex = null;
            try
            {
                // An empty product path means no portal install is registered on this machine, and
                // Connect fails with a message set in the error fields.
                _portalPath = ConfigPathResolver.GetProductPath("portal");


                if (string.IsNullOrEmpty(_portalPath))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "AquaLogic installation is not found in this machine.");
                    _lastErrorSource = "AquaLogic Exporter";
                    _lastError = "AquaLogic installation is not found in this machine.";
                    return false;
                }

                // The version is the last folder of the install path; for example, a path ending
                // in ptportal followed by a 5.0 folder gives "5.0", which passes the
                // StartsWith("5") check.
                string portalVersion = _portalPath.Substring(_portalPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                if (portalVersion.StartsWith("5"))
                {
                    // The caller's connection string is replaced: for version 5 the API URL is
                    // always built from GetAPIServiceHostName plus the fixed query interface path.
                    connection = "http://" + GetAPIServiceHostName() + "/ptapi/QueryInterfaceAPI.asmx";
                }
                else
                {
                    Log.WriteLine(LogLevel.ERROR, this, "This exporter only supports AquaLogic 5.0");
                    _lastErrorSource = "AquaLogic Exporter";
                    _lastError = string.Format("This exporter does not support AquaLogic Version {0}.", portalVersion);
                    return false;
                }

                Log.WriteLine(LogLevel.INFO, this, "Checking for exporter pre-requisites.");
                _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Checking for exporter pre-requisites.");

                // On failure, IsOracleInstalledAndCompatible may already have set _lastError, and
                // the finally block logs and reports that failure before false is returned.
                if(!CheckExporterPrerequisites())
                {
                    return false;
                }
                Log.WriteLine(LogLevel.INFO, this, "Exporter pre-requisites met.");
                _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Exporter pre-requisites met.");

                // A null password becomes an empty string so that base.Connect, the login context
                // and the stored password used for later re-logins all receive a string.
                if (password == null)
                {
                    password = "";
                }

                // A malformed URL throws here and ends in the general catch with "See logs for
                // details."
                Uri remoteUri = new Uri(connection);

                // The base class connects first; if it refuses, neither session is created and
                // IsConnected stays false.
                if (!base.Connect(remoteUri.AbsoluteUri, username, password, runAsCommandLine))
                {
                    return false;
                }

                // Remote API session; GetRemoteSession replaces it after the expiry time held in
                // _sessionLiveTill.
                _session = RemoteSessionFactory.GetExplicitLoginContext(remoteUri, username, password);

                Log.WriteLine(LogLevel.INFO, this, "Connecting to AquaLogic server '{0}' using user '{1}'",
                    connection, username);

                // The portal object session logs in with the same credentials; a login failure
                // surfaces as PortalException and is mapped to a message below.
                _ptsession = PortalObjectsFactory.CreateSession();
                _ptsession.Connect(username, password, null);

                Log.WriteLine(LogLevel.INFO, this, "Connections to AquaLogic Portal succeed.");

                // Stored so GetRemoteSession can log in again without asking the user.
                _serverURL = connection;
                _aquaLogicUserName = username;
                _aquaLogicUserPassword = password;

                /// Determine portal base url.
                InitPortalServerUrl();

                /// Retrieve database information.
                GetPortalProperties();
                
                /// Determine collaboration install path.
                string drPath = ConfigPathResolver.GetProductPath("dr");
                // With no registered dr path, it is derived from the portal path by renaming the
                // folder, so a path like X\ptportal\5.0 becomes X\ptdr\5.0.
                if (string.IsNullOrEmpty(drPath))
                {
                    drPath = _portalPath.Replace("ptportal", "ptdr");
                }

                // The document path must be set before downloads; RetriveNormalKDDocumentFilePath
                // joins .ACT file names onto the portal document path.
                base.SetPortalDocumentPath(drPath, ConfigPathResolver.GetProductPath("collab"));

                // A Collaboration schema failure is only logged and Connect goes on; the exception
                // is an ALDBAccessException, which is rethrown and makes Connect return false.
                if (!SetCollabDBSchema())
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Collaboration DB schema.");
                }
                else
                {
                    Log.WriteLine(LogLevel.INFO, this, "Retrieved Collaboration DB schema: '{0}'", _dbCollabSchema);
                }

                // Runs only when GetPortalProperties could not build the portal schema, for
                // example when the properties file lacked the host, name or login line.
                if (string.IsNullOrEmpty(_dbPortalSchema))
                {
                    if (SetPortalDBSchemaFromParameters())
                    {
                        Log.WriteLine(LogLevel.INFO, this, "Retrieved Portal DB schema: {0}",
                            _dbPortalSchema);
                    }
                }

                // The Collaboration document path is set only once a working schema is known, so a
                // failed probe leaves it unset.
                if (!string.IsNullOrEmpty(_dbCollabSchema))
                {
                    base.SetCollabDocumentPath(drPath, ConfigPathResolver.GetProductPath("collab"));
                }

                // The Publisher install path may be empty; SetPublisherDBSchema then relies on the
                // exporter parameters alone.
                string publisherInstallationPath = ConfigPathResolver.GetProductPath("ptcs");

                base.InitPublisherUrl(publisherInstallationPath);
                SetPublisherDBSchema(publisherInstallationPath);

                /// Log connections.
                LogDataSources();

                // Connection succeeded. Clear error data
                _lastErrorSource = null;
                // Clearing both error fields makes the finally block skip its failure logging.
                _lastError = null;

                return true;
            }
            catch (PortalException pex)
            {
                // The inner exception, when present, carries the message text searched for error
                // codes below.
                Exception innerException;
                if (pex.InnerException != null)
                {
                    innerException = pex.InnerException;
                }
                else
                {
                    innerException = pex;
                }

                ex = innerException;
                _lastErrorSource = innerException.Source;

                // Each code is looked for in the message both as signed decimal text and as eight
                // lowercase hex digits; three of the four codes map to bad credentials, one to an
                // unreachable database, and any other message gets the generic text.
                if (innerException.Message.Contains((-2147204094).ToString()) ||
                    innerException.Message.Contains((-2147204094).ToString("x8")))
                {
                    _lastError = "Invalid user name or password.";
                }
                else if (innerException.Message.Contains((-2147204095).ToString()) ||
                    innerException.Message.Contains((-2147204095).ToString("x8")))
                {
                    _lastError = "Invalid user name or password.";
                }
                else if (innerException.Message.Contains((-2147204864).ToString()) ||
                    innerException.Message.Contains((-2147204864).ToString("x8")))
                {
                    _lastError = "Database cannot be accessed. Please check that the database server is up and running.";
                }
                else if (innerException.Message.Contains((-2147024809).ToString()) ||
                    innerException.Message.Contains((-2147024809).ToString("x8")))
                {
                    _lastError = "Invalid user name or password.";
                }
                else
                {
                    _lastError = "See logs for details.";
                }
            }
            catch (ALDBAccessException dbaex)
            {
                // ALDBAccessException has its own dialog, so the error fields and ex are cleared
                // to keep the finally block from logging it again; Connect then returns false.
                _lastErrorSource = null;
                _lastError = null;
                ex = null;
                ShowALDBAccessException(dbaex);
            }
            catch (Exception e)
            {
                ex = e;
                // A failed Oracle prerequisite throws with this Source tag, and the message
                // already set in _lastError is kept instead of the generic text.
                _lastErrorSource = e.Source;
                if(_lastErrorSource.CompareTo("ALPreReqFailException") != 0)
                {
                    _lastError = "See logs for details.";
                }
            }
            finally
            {
                // Runs on every exit, including the early return false paths inside try that set
                // _lastError, so each of those failures is logged and added to the report.
                if (!(string.IsNullOrEmpty(_lastError)) || ex != null)
                {
                    if(!(ex is ALDBAccessException))
                    {
                        Log.WriteLine(this, "Failed connecting to AquaLogic. Error source: {0}", 
                        _lastErrorSource, ex);

                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                            "Failed connecting to AquaLogic. {0}", _lastError );
                    }
                    
                }
            }

            // Reached after any of the catch blocks above; every successful path has already
            // returned true.
            return false;
        }
        /// <summary>
        /// Closes the connection to Aqualogic.
        /// </summary>
        public sealed override void Close()
        {

            // Sessions are dropped after the base class closes; each connection is then closed in
            // its own try so that one failure does not leave the others open.
            base.Close();
            _ptsession = null;
            _ptcatalog = null;

            try
            {
                if (_dbConnection != null && _dbConnection.State == ConnectionState.Open)
                {
                    _dbConnection.Close();
                }
            }
            catch
            { }

            try
            {
                if (_dbConnectionPublisher != null && _dbConnectionPublisher.State == ConnectionState.Open)
                {
                    _dbConnectionPublisher.Close();
                }
                
            }
            catch
            { }

            try
            {
                if (_dbConnectionPortal != null && _dbConnectionPortal.State == ConnectionState.Open)
                {
                    _dbConnectionPortal.Close();
                }

            }
            catch
            { }

        }

        /// <summary>
        /// Gets the portal properties by reading portal's config.properties file.
        /// </summary>
        protected sealed override void GetPortalProperties()
        {
           // The properties file sits beside the ptportal folder: the path is cut just before
           // "ptportal", so X\ptportal\5.0 looks in X\. A path without "ptportal" makes Substring
           // throw, and the exception reaches Connect's catch.
           using(StreamReader sr = new StreamReader(Path.Combine(
                 _portalPath.Substring(0,_portalPath.IndexOf("ptportal")),"PlumtreePortal_v5-0.properties")))
           {
               // Peek returns -1 at end of stream, so the loop reads every line once.
               while (sr.Peek() >= 0)
               {
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    string line = sr.ReadLine();

                    // Keys are matched with Contains and the value is taken after the key's length
                    // plus '=', which assumes lines of the form KEY=value; for example
                    // PORTAL_DB_HOST=dbsrv gives "dbsrv".
                    if (line.Contains("PORTAL_DB_VENDOR"))
                    {
                        // The vendor is upper-cased, so "oracle" and "Oracle" both select Oracle.
                        string dbvendor = line.Substring("PORTAL_DB_VENDOR=".Length).ToUpperInvariant();
                        if (dbvendor.CompareTo("ORACLE") == 0)
                        {
                            ALDBProvider = DBProvider.Oracle;
                        }
                        else if (dbvendor.CompareTo("SQLSERVER") == 0)
                        {
                            ALDBProvider = DBProvider.SQLServer;
                        }
                    }
                    else if (line.Contains("PORTAL_DB_HOST"))
                    {
                        _portalHostName = line.Substring("PORTAL_DB_HOST=".Length);
                    }
                    else if (line.Contains("PORTAL_DB_NAME"))
                    {
                        _portalDBName = line.Substring("PORTAL_DB_NAME=".Length);
                    }
                    else if (line.Contains("PORTAL_DB_LOGIN"))
                    {
                        _portalDBUser = line.Substring("PORTAL_DB_LOGIN=".Length);
                    }
                    

               }
           }

          // The schema and connection are set up only when the login, name and host are all known;
          // otherwise Connect later tries SetPortalDBSchemaFromParameters.
          if ((!string.IsNullOrEmpty(_portalDBUser)) && (!string.IsNullOrEmpty(_portalDBName))
             && (!string.IsNullOrEmpty(_portalHostName)))
          {
              try
              {
                  if (SetPortalDBSchema())
                  {
                      Log.WriteLine(LogLevel.ERROR, this, "Retrieved Portal DB schema: {0}",
                _dbPortalSchema);
                  }
              }
              catch(Exception e)
              {
                  // The schema is cleared before the exception goes back to Connect, so no
                  // half-set prefix is used by pick-list queries.
                  _dbPortalSchema = null;
                  throw e;
              }
          }

           
        }

        /// <summary>
        /// Builds the prefix added before portal table names: Oracle uses "user." and SQL Server
        /// uses "db.user."; for example, database PDB and login pu give "PDB.pu." on SQL Server and
        /// "pu." on Oracle.
        /// </summary>
        private bool SetPortalDBSchema()
        {
            Log.WriteLine(LogLevel.Debug, this, "Retrieving portal database schema.");
            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Retrieving portal database schema.");

            if ((ALDBProvider == DBProvider.Oracle))
            {
                _dbPortalSchema = _portalDBUser + ".";
            }
            else
            {
                _dbPortalSchema = _portalDBName + "." + _portalDBUser + ".";
            }

            // OpenPortalConnection throws ALDBAccessException on the first failure and returns
            // false on later ones.
            return OpenPortalConnection(_portalHostName, _portalDBName, _portalDBUser);
        }

        private bool SetPortalDBSchemaFromParameters()
        {
            // First make an attempt to read the portal database collab user name from the parameters in exporter config file.
            Log.WriteLine(LogLevel.Debug, this, "Retrieving portal database schema.");
            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Retrieving portal database schema.");

            // Each value is filled from the exporter parameters only when it is still empty, so
            // values read from the portal properties file take precedence.
            if (string.IsNullOrEmpty(_portalDBUser))
            {
                _portalDBUser = GetParamValue("PortalDBUser");
                if (!string.IsNullOrEmpty(_portalDBUser))
                {
                    Log.WriteLine(LogLevel.INFO, this, "Portal database user '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalDBUser);
                    _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal database user  '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalDBUser);
                }
            }

            if (string.IsNullOrEmpty(_portalDBName))
            {
                _portalDBName = GetParamValue("PortalDBName");
                if (!string.IsNullOrEmpty(_portalDBName))
                {
                    Log.WriteLine(LogLevel.INFO, this, "Portal database name '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalDBName);
                    _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal database name  '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalDBName);
                }
            }

            if (string.IsNullOrEmpty(_portalHostName))
            {
                _portalHostName = GetParamValue("PortalDBHostName");
                if (!string.IsNullOrEmpty(_portalHostName))
                {
                    Log.WriteLine(LogLevel.INFO, this, "Portal host name '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalHostName);
                    _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal host name '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalHostName);
                }
            }

            // The settings file is needed when the login or name is missing, or on SQL Server when
            // the host is missing; Oracle needs no host because the database name is the Data
            // Source.
            bool needToReadFromSetting = false;
            XPathNavigator nav = null;
            string collabSettingPath = "";


            if (string.IsNullOrEmpty(_portalDBUser) || (string.IsNullOrEmpty(_portalDBName)))
            {
                needToReadFromSetting = true;
            }
            else if ((ALDBProvider == DBProvider.SQLServer) && string.IsNullOrEmpty(_portalHostName))
            {
                 needToReadFromSetting = true;
            }

            /// Parameters for collab database not set in exporter config file, so attempt to read from collaboration database settings file.
            if (needToReadFromSetting)
            {
                // GetCollabSettingPath returns null when Collaboration is not registered or its
                // database.xml is missing, and the portal schema then stays unset.
                collabSettingPath = GetCollabSettingPath();
                if (!string.IsNullOrEmpty(collabSettingPath))
                {
                    XPathDocument doc = new XPathDocument(collabSettingPath);
                    nav = doc.CreateNavigator();
                }
                else
                {
                    return false;
                }
            }
            try
            {
                // When nav was loaded above, the linked-database-alias element gives the full
                // schema text.
                if (string.IsNullOrEmpty(_portalDBUser) || (string.IsNullOrEmpty(_portalDBName)))
                {

                    XPathNavigator navNode = nav.SelectSingleNode("//plumtree//databases//collaboration//linked-database-alias");
                    if (navNode == null)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading portal database schema from the settings file '{0}'.", collabSettingPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading portal database schema from the settings file '{0}'.", collabSettingPath);
                        return false;
                    }

                    // The alias text is kept as the schema prefix as-is, so it should already end
                    // with a dot.
                    _dbPortalSchema = navNode.Value;

                    // A trailing dot adds an empty last part: "PDB.pu." splits into three parts,
                    // giving login parts[1] = "pu" and name "PDB", while "pu." splits into two
                    // parts and gives only the login.
                    string[] parts = _dbPortalSchema.Split(new char[] { '.' });
                    if (parts.Length > 2)
                    {
                        if (string.IsNullOrEmpty(_portalDBUser))
                        {
                            _portalDBUser = parts[parts.Length - 2];
                        }
                        if (string.IsNullOrEmpty(_portalDBName))
                        {
                            // The name is everything before the first occurrence of the login,
                            // minus the separating dot; "PDB.pu." gives "PDB".
                            _portalDBName = _dbPortalSchema.Substring(0, _dbPortalSchema.IndexOf(_portalDBUser) - 1);
                        }
                    }
                    else if (parts.Length == 2)
                    {
                        if (string.IsNullOrEmpty(_portalDBUser))
                        {
                            _portalDBUser = parts[parts.Length - 2];
                        }
                    }
                    else
                    {
                        // An alias with no dot splits into one part and is rejected as an invalid
                        // schema.
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading portal database schema from the settings file '{0}'. The settings file contains invalid database schema '{1}'", collabSettingPath, _dbPortalSchema);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading portal database schema from the settings file '{0}'. The settings file contains invalid database schema '{1}'", collabSettingPath, _dbPortalSchema);
                        return false;
                    }
                    if (!string.IsNullOrEmpty(_portalDBUser) && !string.IsNullOrEmpty(_portalDBName))
                    {
                        Log.WriteLine(LogLevel.INFO, this, "Portal database name '{0}' and user name '{1}' read from database settings file '{2}'.",
                           _portalDBName, _portalDBUser, collabSettingPath);

                        _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal database name '{0}' and user name '{1}' read from database settings file '{2}'.",
                           _portalDBName, _portalDBUser, collabSettingPath);
                    }
                }
                else
                {
                    // With both values known, the prefix follows the same vendor rules as
                    // SetPortalDBSchema.
                    if ((ALDBProvider == DBProvider.Oracle))
                    {
                        _dbPortalSchema = _portalDBUser + ".";
                    }
                    else
                    {
                        _dbPortalSchema = _portalDBName + "." + _portalDBUser + ".";
                    }
                }

                // The host comes from the Collaboration host element, and only when the settings
                // file was loaded; nav is null when the parameters were complete.
                if (string.IsNullOrEmpty(_portalHostName) && nav != null)
                {

                    XPathNavigator navNode = nav.SelectSingleNode("//plumtree//databases//collaboration//host");
                    if (navNode == null)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading portal hostname from the settings file '{0}'.", collabSettingPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading portal hostname from the settings file '{0}'.", collabSettingPath);
                        return false;
                    }

                    _portalHostName = navNode.Value;

                    if (!string.IsNullOrEmpty(_portalHostName))
                    {
                        Log.WriteLine(LogLevel.INFO, this, "Portal host name '{0}' read from database settings file '{1}'.",
                           _portalHostName, collabSettingPath);

                        _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal host name '{0}' read from database settings file '{1}'.",
                           _portalHostName, collabSettingPath);
                    }
                }
                // A name is required even on Oracle, where it serves as the Data Source; the
                // two-part alias case without a name parameter ends here with false.
                if (!string.IsNullOrEmpty(_portalDBName))
                {
                    return OpenPortalConnection(_portalHostName, _portalDBName, _portalDBUser);
                }
                else
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed reading portal database schema from the settings file '{0}'. The settings file contains invalid database schema '{1}'.", collabSettingPath, _dbPortalSchema);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading portal database schema from the settings file '{0}'. The settings file contains invalid database schema '{1}'.", collabSettingPath, _dbPortalSchema);
                    return false;
                }
            }
            catch (ALDBAccessException dbaex)
            {
                // Access failures go back to Connect, which shows them in a dialog; any other
                // exception is reported and gives false.
                Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Portal database.", dbaex);
                throw dbaex;
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Portal database.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Portal database. See logs for details.");
            }
            return false;
        }

        private string GetCollabSettingPath()
        {
            // The Collaboration install path; empty means Collaboration is not registered, which
            // is reported as a warning rather than an error.
            string collabDrPath = ConfigPathResolver.GetProductPath("collab");
            if (string.IsNullOrEmpty(collabDrPath))
            {
                Log.WriteLine(LogLevel.INFO, this, "Collaboration path not found in the configuration file. Collaboration might not be installed in this machine.");
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Collaboration path not found in the configuration file. Collaboration might not be installed in this machine. Please confirm.");
                return null;
            }

            // The version is the text after the last backslash, and the relative config path for
            // that version is appended directly before database.xml is joined on.
            string version = collabDrPath.Substring(collabDrPath.LastIndexOf("\\") + 1);
            string collabSettingPath = Path.Combine(collabDrPath +
                ConfigPathResolver.GetProductConfigPath("collab", version), "database.xml");
            // A missing file is an error, since the path was computed from a registered install.
            if (!File.Exists(collabSettingPath))
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading collaboration settings file. The file '{0}' not found.", collabSettingPath);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading collaboration settings file. The file '{0}' not found.", collabSettingPath);
                return null;
            }
            return collabSettingPath;
        }

        /// <summary>
        /// Finds the Collaboration schema prefix and opens its connection, trying the exporter
        /// parameters first, then database.xml, and probing the linked-database alias if direct
        /// access fails.
        /// </summary>
        private bool SetCollabDBSchema()
        {
            Log.WriteLine(LogLevel.Debug, this, "Retrieving collaboration database schema.");
            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Retrieving collaboration database schema.");

            // Each value may be null or empty when the parameter is absent; the tests below decide
            // whether database.xml is needed.
            string CollabDBName = GetParamValue("CollabDBName");
            string CollabDBUser = GetParamValue("CollabDBUser");
            string CollabDBHostName = GetParamValue("CollabDBHostName");

            bool needToReadFromSetting = false;
            XPathNavigator nav = null;
            string collabSettingPath = "";


            // As for the portal: the name and login are always needed, and the host is needed only
            // on SQL Server.
            if (string.IsNullOrEmpty(CollabDBUser) || (string.IsNullOrEmpty(CollabDBName)))
            {
                needToReadFromSetting = true;
            }
            else if ((ALDBProvider == DBProvider.SQLServer) && string.IsNullOrEmpty(CollabDBHostName))
            {
                needToReadFromSetting = true;
            }

            try
            {
                /// Parameters for collab database not set in exporter config file, so attempt to read from collaboration database settings file.
                if (needToReadFromSetting)
                {
                    // Reading database.xml is all-or-nothing for name and login; a missing element
                    // stops the method with false.
                    collabSettingPath = GetCollabSettingPath();
                    if(!string.IsNullOrEmpty(collabSettingPath))
                    {
                        XPathDocument doc = new XPathDocument(collabSettingPath);
                        nav = doc.CreateNavigator();
                    }
                    else
                    {
                        return false;
                    }

                    XPathNavigator navNode = nav.SelectSingleNode("//plumtree//databases//collaboration//name");
                    if (navNode == null)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading collaboration database name from the settings file '{0}'.", collabSettingPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading collaboration database name from the settings file '{0}'.", collabSettingPath);
                        return false;
                    }

                    CollabDBName = navNode.Value;

                    navNode = nav.SelectSingleNode("//plumtree//databases//collaboration//login");
                    if (navNode == null)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading username of collaboration database '{0}' from the settings file '{1}'.",
                            CollabDBName, collabSettingPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading username of collaboration database '{0}' from the settings file '{1}'.",
                           CollabDBName, collabSettingPath);
                        return false;
                    }

                    CollabDBUser = navNode.Value;

                    navNode = nav.SelectSingleNode("//plumtree//databases//collaboration//host");

                    if (navNode == null)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading hostname of collaboration from the settings file '{0}'.", collabSettingPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading hostname of collaboration from the settings file '{0}'.", collabSettingPath);
                        // A missing host is fatal only on SQL Server; on Oracle the database name
                        // serves as the Data Source, so the host stays null.
                        if(ALDBProvider == DBProvider.SQLServer)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        CollabDBHostName = navNode.Value;
                    }

                    string settingMsg = string.Format("Collaboration database name '{0}', user name '{1}' and host name '{2}' read from database settings file '{3}'.", CollabDBName, CollabDBUser, CollabDBHostName, collabSettingPath);
                    Log.WriteLine(LogLevel.INFO, this, settingMsg);

                    _executionReport.AddEntry(ExecutionReportEntryType.INFO, settingMsg);

                }
                else
                {
                    string settingMsg;
                    if(ALDBProvider == DBProvider.Oracle)
                    {
                        // On Oracle the host is left out of the message because the connection
                        // does not use it.
                        settingMsg = string.Format("Collaboration database name '{0}' and user name '{1}' read from exporter configuration file (TalnelioExporter.exe.config).", CollabDBName, CollabDBUser);
                    }
                    else
                    {
                        settingMsg = string.Format("Collaboration database name '{0}', user name '{1}' and host name '{2}' read from exporter configuration file (TalnelioExporter.exe.config).", CollabDBName, CollabDBUser, CollabDBHostName);
                    }
                    Log.WriteLine(LogLevel.INFO, this, settingMsg);
                    _executionReport.AddEntry(ExecutionReportEntryType.INFO, settingMsg);
                }

                // This opens _dbConnection, which the probe queries below run on through
                // GetRecordSet.
                if (!OpenCollabConnection(CollabDBHostName, CollabDBName, CollabDBUser))
                {
                    return false;
                }

                string schema;
                // Same vendor rules as the portal prefix: SQL Server "db.user.", Oracle "user.".
                if ((ALDBProvider == DBProvider.SQLServer))
                {
                    schema = CollabDBName + "." + CollabDBUser + ".";
                }
                else
                {
                    schema = CollabDBUser + ".";
                }

                // A probe against a Collaboration table through the new connection; if it opens,
                // the direct schema is used as-is.
                string sqlTest = "SELECT roleid, accesslevel FROM " + schema +
                    "cscalitemsecurity WHERE objectid = 1";

                using (IALRecordSet rs = GetRecordSet(sqlTest))
                {
                    if (rs.OpenRecordSet())
                    {
                        /// Portal connection succeeded using collab database info.
                        /// This is possible if the portal and collab database schemas are the same.

                        _dbCollabSchema = schema;
                    }
                    else
                    {
                        // Otherwise the tables are reached through the linked-database alias,
                        // taken from the parameters or from database.xml.
                        string linkedDatabaseAlias = GetParamValue("LinkedDatabaseAlias");

                        /// If linkedDatabaseAlias is empty, read it from Collaboration settings file.
                        if (string.IsNullOrEmpty(linkedDatabaseAlias))
                        {
                            /// LinkedDatabaseAlias not available in exporter configuration file, so read it from Collaboration settings file.
                            if (nav == null)
                            {
                                // nav is still null when the parameters were complete, so
                                // database.xml is loaded only at this point.
                                collabSettingPath = GetCollabSettingPath();
                                if (string.IsNullOrEmpty(collabSettingPath))
                                {
                                    return false;
                                }
                                nav = new XPathDocument(collabSettingPath).CreateNavigator();
                            }
                            XPathNavigator navNode = nav.SelectSingleNode("//plumtree//databases//collaboration//linked-database-alias");
                            if (navNode == null)
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Failed reading linked-database-alias from the settings file '{0}'.", collabSettingPath);
                                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading linked-database-alias from the settings file '{0}'.", collabSettingPath);
                                return false;
                            }

                            linkedDatabaseAlias = navNode.Value;
                            Log.WriteLine(LogLevel.INFO, this, "Collaboration linked-database-alias '{0}'read from database settings file '{1}'.", linkedDatabaseAlias, collabSettingPath);
                            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Collaboration linked-database-alias '{0}'read from database settings file '{1}'.", linkedDatabaseAlias, collabSettingPath);
                        }
                        else
                        {
                            Log.WriteLine(LogLevel.INFO, this, "Collaboration linked-database-alias '{0}'read from exporter configuration file (TalnelioExporter.exe.config).", linkedDatabaseAlias);
                            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Collaboration linked-database-alias '{0}'read from exporter configuration file (TalnelioExporter.exe.config).", linkedDatabaseAlias);

                        }

                        // Keeps the text after the first dot, so "CDB.cu." gives "cu.", and an
                        // alias without a dot is kept whole because IndexOf returns -1.
                        string schemaAlias = linkedDatabaseAlias.Substring(linkedDatabaseAlias.IndexOf("." , StringComparison.OrdinalIgnoreCase) + 1);

                        // The new prefix is the Collaboration database name followed by the alias
                        // remainder, for example "CDB" + "." + "cu." = "CDB.cu.".
                        schema = CollabDBName + "." + schemaAlias;

                        string sqlWithAlias = "SELECT roleid, accesslevel FROM " + schema +
                            "cscalitemsecurity WHERE objectid = 1";

                        using (IALRecordSet rs2 = GetRecordSet(sqlWithAlias))
                        {
                            if (rs2.OpenRecordSet())
                            {
                                _dbCollabSchema = schema;
                            }
                            else
                            {
                                // The login shown is the alias remainder without its trailing dot.
                                Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to collaboration database '{0}' as user '{1}'.", CollabDBName, schemaAlias.Substring(0, schemaAlias.Length - 1));
                                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to collaboration database '{0}' as user '{1}'.", CollabDBName, schemaAlias.Substring(0, schemaAlias.Length - 1));
                                return false;
                            }


                        }
                    }

                }
            }
            catch (ALDBAccessException dbaex)
            {
                // Rethrown so Connect can show the access dialog; every other failure is reported
                // and gives false.
                Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Collaboration database.", dbaex);
                throw dbaex;
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to collaboration database.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to collaboration database. See logs for details.");
                return false;
            }

            return true;
        }


        private bool OpenCollabConnection(string host, string db, string login)
        {
            // SQL Server uses host, database and login; the Oracle branch uses the database name
            // as the Data Source and ignores the host.
            if (ALDBProvider == DBProvider.SQLServer)
            {
                try
                {
                    string connString = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};", host, db, login, _customOptions.CollabDBPassword);

                    _dbConnection = new System.Data.SqlClient.SqlConnection(connString);
                    _dbConnection.ConnectionString = connString;

                    _dbConnection.Open();
                    return true;
                }
                catch(Exception sqlex)
                {
                    // The first failure sets the flag in the options and throws
                    // ALDBAccessException, so Connect shows one dialog and returns false; once the
                    // flag is set, later attempts only log and return false.
                    if (!_customOptions.NotWarnOnCollabDBAccessErr)
                    {
                        _customOptions.NotWarnOnCollabDBAccessErr = true;
                        ALDBAccessException ex = new ALDBAccessException("Failed connecting to Collaboration database '" + db +
                        "' as user '" + login + "'. The database is either down or the supplied password is incorrect or empty. Please check. You can still continue but unless this is resolved, Collaboration contents including those published to Knowledge Directory will not be exported.");
                        Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Collaboration database '{0}' as user '{1}'. The database is either down or the supplied password is incorrect or empty.", db, login, sqlex);
                        throw ex;
                    }
                    Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Collaboration database '{0}' as user '{1}'.", db, login, sqlex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Collaboration database '{0}' as user '{1}'. See logs for details.", db, login);
                }
            }
            else
            {
                try
                {
                    // Same connection rules as the SQL Server branch, but the database name is the
                    // Oracle Data Source.
                    string oraconnString = string.Format("Data Source={0};User Id={1};Password={2};", db, login, _customOptions.CollabDBPassword);

                    _dbConnection = new System.Data.OracleClient.OracleConnection(oraconnString);

                    _dbConnection.Open();
                    return true;
                }
                catch (Exception sqlex)
                {
                    // Same warn-once rule as the SQL Server branch.
                    if (!_customOptions.NotWarnOnCollabDBAccessErr)
                    {
                        _customOptions.NotWarnOnCollabDBAccessErr = true;
                        ALDBAccessException ex = new ALDBAccessException("Failed connecting to Collaboration database '" + db +
                        "' as user '" + login + "'. The database is either down or the supplied password is incorrect or empty. Please check. You can still continue but unless this is resolved, Collaboration contents including those published to Knowledge Directory will not be exported.");
                        Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Collaboration database '{0}' as user '{1}'. The database is either down or the supplied password is incorrect or empty.", db, login, sqlex);
                        throw ex;
                    }
                    Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Collaboration database '{0}' as user '{1}'.", db, login, sqlex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Collaboration database '{0}' as user '{1}'. See logs for details.", db, login);
                }
            }
            return false;
        }  

        private bool OpenPortalConnection(string host, string db, string login)
        {
            // Mirrors OpenCollabConnection but fills _dbConnectionPortal and reads the portal
            // password from the version-specific options.
            if (ALDBProvider == DBProvider.SQLServer)
            {
                try
                {
                    string connString = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};", host, db, login, ((CustomOptionsV5)_customOptions).PortalDBPassword);

                    _dbConnectionPortal = new System.Data.SqlClient.SqlConnection(connString);
                    _dbConnectionPortal.Open();
                    return true;
                }
                catch (System.Data.SqlClient.SqlException sqlex)
                {
                    // Warn-once rule: the first failure throws for Connect's dialog, and later
                    // failures, with the flag already set, log and return false.
                    if (!_customOptions.NotWarnOnPortalDBAccessErr)
                    {
                        _customOptions.NotWarnOnPortalDBAccessErr = true;
                        ALDBAccessException ex = new ALDBAccessException("Failed connecting to Portal database '" + db +
                       "' as user '" + login + "'. The database is either down or the supplied password is incorrect or empty. Please check. You can still continue but unless this is resolved, Portal contents will not be exported properly.");
                        Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Portal database '{0}' as user '{1}'. The database is either down or the supplied password is incorrect or empty.", db, login, sqlex);
                        throw ex;
                    }
                    Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Portal database '{0}' as user '{1}'.", db, login, sqlex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Portal database '{0}' as user '{1}'. See logs for details.", db, login);
                }
            }
            else
            {
                try
                {
                    // The Oracle branch handles every exception type, with the same warn-once
                    // rule.
                    string oraconnString = string.Format("Data Source={0};User Id={1};Password={2};", db, login, ((CustomOptionsV5)_customOptions).PortalDBPassword);

                    _dbConnectionPortal = new System.Data.OracleClient.OracleConnection(oraconnString);
                    _dbConnectionPortal.Open();
                    return true;
                }
                catch (Exception sqlex)
                {
                    if (!_customOptions.NotWarnOnPortalDBAccessErr)
                    {
                        _customOptions.NotWarnOnPortalDBAccessErr = true;
                        ALDBAccessException ex = new ALDBAccessException("Failed connecting to Portal database '" + db +
                        "' as user '" + login + "'. The database is either down or the supplied password is incorrect or empty. Please check. You can still continue but unless this is resolved, Portal contents will not be exported properly.");
                        Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Portal database '{0}' as user '{1}'. The database is either down or the supplied password is incorrect or empty.", db, login, sqlex);
                        throw ex;
                    }
                    Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Portal database '{0}' as user '{1}'.", db, login, sqlex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Portal database '{0}' as user '{1}'. See logs for details.", db, login);
                }
            }
            return false;
        } 


        #region Exporter's overriden methods

		/// <summary>
		/// Gets the record set object to the Aqualogic database using the specified sql query. 
		/// </summary>
		/// <param name="strSQL"></param>
		/// <returns></returns>
		protected sealed override IALRecordSet GetRecordSet(string strSQL)
		{
            // The adaptor type matches the provider, and the cast matches the concrete connection
            // that OpenCollabConnection created for that same provider.
            if (ALDBProvider == DBProvider.SQLServer)
            {
                return new AL5SQLAdaptorRecordSet((System.Data.SqlClient.SqlConnection)_dbConnection, strSQL);
            }
            else if (ALDBProvider == DBProvider.Oracle)
            {
                return new AL5OracleAdaptorRecordSet((System.Data.OracleClient.OracleConnection)_dbConnection, strSQL); 
            }

            return null;
		}

        /// <summary>
        /// Same dispatch as GetRecordSet, but on the portal database connection.
        /// </summary>
        protected sealed override IALRecordSet GetRecordSetPortal(string strSQL)
        {
            if (ALDBProvider == DBProvider.SQLServer)
            {
                return new AL5SQLAdaptorRecordSet((System.Data.SqlClient.SqlConnection)_dbConnectionPortal, strSQL);
            }
            else if (ALDBProvider == DBProvider.Oracle)
            {
                return new AL5OracleAdaptorRecordSet((System.Data.OracleClient.OracleConnection)_dbConnectionPortal, strSQL);
            }

            return null;
        }

      
        /// <summary>
        /// Gets the IPTSession instance connected to Aqualogic.
        /// </summary>
        /// <returns></returns>
        protected sealed override IRemoteSession GetRemoteSession()
        {
            // Renews once the current time is past _sessionLiveTill: it clears cached objects,
            // logs in again with the stored credentials, sets a new expiry five minutes ahead and
            // recreates the portal session.
            if(DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                ResetCachedObjects();

                _session = RemoteSessionFactory.GetExplicitLoginContext(new System.Uri(_serverURL), _aquaLogicUserName, _aquaLogicUserPassword);
                _sessionLiveTill = DateTime.Now.AddMinutes(5);

                _ptsession = PortalObjectsFactory.CreateSession();
                _ptsession.Connect(_aquaLogicUserName, _aquaLogicUserPassword, null); 

                return _session;
            }
            return _session;
        }

		/// <summary>
		/// Gets the IPTCatalog instance connected to Aqualogic.
		/// </summary>
		/// <returns></returns>
		private IPTCatalog GetCatalog()
		{
			// Fetched once per connection and reused; Close sets it back to null.
			if (_ptcatalog == null)
			{
				_ptcatalog = _ptsession.GetCatalog();
			}

			return _ptcatalog;
		}
        #endregion

        #region Root Level Methods
        /// <summary>
        /// Gets the repository's root folder.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="outFolders"></param>
        protected override void GetKnowledgeDirectoryRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // The Knowledge Directory root is catalog folder 1; only its name is read here.
                string rootFolderTitle = GetCatalog().OpenFolder(1, false).GetName();

                // An existing child with href KD1 is reused, so repeated calls do not add a second
                // root folder.
                Folder folder = parent.GetSubfolderByHref("KD1");

                if (folder == null)
                {
                    folder = new Folder(parent, GetValidName(rootFolderTitle, parent, true), "KD1",
                        AquaLogicPropertySets.KDDocumentFolderPropertySet, null);

                    // Stored IdProperty values are what GetSubKnowledgeDirectories later parses to
                    // open each folder.
                    AddPropertyValue(folder, AquaLogicProperties.IdProperty, "1");
                    AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "KnowledgeDirectory");
                    AddPropertyValue(folder, AquaLogicProperties.TitleProperty, rootFolderTitle);
                }

                outFolders.Add(folder);
            }
            catch (Exception ex)
            {
                // On failure nothing is added to outFolders, and the export goes on without a
                // Knowledge Directory root.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Knowledge Directory root folder.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Knowledge Directory root folder. See logs for details.");
            }
        }
        #endregion

        #region Sub Level Methods
        /// <summary>
        /// Gets the repository folders (for the specified folder).
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="outFolders"></param>
        protected sealed override void GetSubKnowledgeDirectories(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // The parent's stored IdProperty selects the catalog folder, and QuerySubfolders
                // is called with its argument values as written; each result row is read below by
                // numeric column keys.
                IPTQueryResult result = GetCatalog().OpenFolder(Convert.ToInt32(parent.GetPropertyValue(
                    AquaLogicProperties.IdProperty)), false).QuerySubfolders(33533, 0, 1, 0, -1, null);

                // The row count is read once; a stop signal returns at once, keeping the folders
                // already added.
                for (int i = 0, rowCount = result.RowCount(); i < rowCount; i++)
                {
                    if (_psi.StopSignaled)
                    {
                        return;
                    }

                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }
                    string title = "";
                    try
                    {
                        // The title is read first so the error message below can name the folder
                        // if a later column fails.
                        title = result.ItemAsString(i, 16);
                        string folderId = result.ItemAsInt(i, 1).ToString();

                        // Folder hrefs are "KD" plus the id, for example 42 gives "KD42", and an
                        // existing folder with that href is reused without refreshing its
                        // properties.
                        Folder folder = parent.GetSubfolderByHref("KD" + folderId);

                        if (folder == null)
                        {
                            folder = new Folder(parent, GetValidName(title, parent, true), "KD" + folderId,
                                AquaLogicPropertySets.KDDocumentFolderPropertySet, null);

                            AddPropertyValue(folder, AquaLogicProperties.IdProperty, folderId);
                            AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "KnowledgeDirectory");
                            AddPropertyValue(folder, AquaLogicProperties.TitleProperty, title);

                            DateTime dateTime = result.ItemAsXPDateTime(i, 64).GetUnderlyingObject();
                            // Dates are stored in UTC.
                            AddPropertyValue(folder, AquaLogicProperties.CreatedDateProperty, dateTime.ToUniversalTime());
                            
                            dateTime = result.ItemAsXPDateTime(i, 128).GetUnderlyingObject();
                            AddPropertyValue(folder, AquaLogicProperties.LastModifiedDateProperty, dateTime.ToUniversalTime());

                            SetUserProperty(folder, AquaLogicProperties.OwnerIdProperty, result.ItemAsInt(i, 4));
                            SetUserProperty(folder, AquaLogicProperties.LastModifiedByProperty, result.ItemAsInt(i, 32768));
                            AddPropertyValue(folder, AquaLogicProperties.DescriptionProperty, result.ItemAsString(i, 32));

                            // The folder counts as localized only when that column equals 1.
                            bool localized = result.ItemAsInt(i, 8) == 1;
                            AddPropertyValue(folder, AquaLogicProperties.IsLocalizedProperty, localized);
                            AddPropertyValue(folder, AquaLogicProperties.LanguageProperty, result.ItemAsString(i, 512));

                            // Directory Base Url
                            if (string.IsNullOrEmpty(_baseKDURL))
                            {
                                SetKnowledgeDirectoryBaseUrl();
                            }

                            // Every "###" in the template becomes the folder id.
                            AddPropertyValue(folder, AquaLogicProperties.TargetUrlProperty, _baseKDURL.Replace("###", folderId));
                        }

                        outFolders.Add(folder);
                    }
                    catch (Exception ex)
                    {
                        // One failed row is reported and the loop goes on with the next row.
                        string excMsg;
                        if (!string.IsNullOrEmpty(title))
                        {
                              excMsg = string.Format("Failed reading a Sub Knowledge Directory '{0}' of Knowledge Directory {1} Handle: {2}", title, (parent.Name), (parent.Href));
                        }
                        else
                        {
                            excMsg = string.Format("Failed reading a Sub Knowledge Directory of Knowledge Directory {0} Handle: {1}", (parent.Name), (parent.Href));
                        }
                        
                        Log.WriteLine(LogLevel.ERROR, this, excMsg, ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, excMsg + " See logs for details.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Sub Knowledge Directories of Knowledge Directory '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Sub Knowledge Directories of Knowledge Directory '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// Gets the ACL of the spceified folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="outACL"></param>
        protected sealed override void GetACLKnowledgeDirectory(Folder folder, AccessControlList outACL)
        {
            try
            {
                // The id is the href after its "KD" prefix, so "KD42" opens folder 42; parsing
                // uses the invariant culture.
                IPTFolder ptFolder = GetCatalog().OpenFolder(int.Parse(folder.Href.Substring(2), CultureInfo.InvariantCulture), false);

				// With no folder, outACL stays empty.
				if (ptFolder == null)
				{
					return;
				}

                IPTAccessList acl = (ptFolder.GetInterfaces(typeof(IPTServerContext).Name) as IPTServerContext).GetACL();
                
                // The ACL is compared with the parent only when the parent was exported, because
                // inheritance means nothing for a parent that is not in the output.
                if (folder.Parent != null && folder.Parent.Exported)
                {
                    int parentFolderId;
                    // A parent href may be a bare number or carry the "KD" prefix, and both forms
                    // give the numeric id.
                    if(!folder.Parent.Href.StartsWith("KD"))
                    {
                        parentFolderId = int.Parse(folder.Parent.Href, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        parentFolderId = int.Parse(folder.Parent.Href.Substring(2), CultureInfo.InvariantCulture);
                    }

                    if (parentFolderId >= 0)
                    {
                        IPTAccessList parentAcl = (GetCatalog().OpenFolder(parentFolderId, false).GetInterfaces(typeof(IPTServerContext).Name) as IPTServerContext).GetACL();

                        // An ACL identical to the parent's marks the folder as inheriting, and no
                        // explicit entries are written.
                        if (!acl.IsDifferent(parentAcl))
                        {
                            folder.InheritSecurity = true;
                            return;
                        }
                    }
                }

                IXPEnumerator en = acl.GetEnumerator();

                while (en.MoveNext())
                {
                    if (_psi.StopSignaled)
                    {
                        return;
                    }

                    try
                    {
                        IPTAccessListEntry entry = en.GetCurrent() as IPTAccessListEntry;
                        int classId = entry.GetClassID();
                        // Entries with class ID 1 are resolved as users and class ID 2 as groups;
                        // any other class ID is skipped.
                        if (classId == 1)
                        {
                            User user = GetUserDetails(entry.GetObjectID());
                            // Principals that cannot be resolved are left out of the ACL rather
                            // than failing it.
                            if (user == null)
                            {
                                continue;
                            }

                            AccessControlEntry ace = new AccessControlEntry(
                                AquaLogicPermissions.GetPermissionMask(entry.GetAccessLevel()), user);

                            outACL.AddEntry(ace);
                        }
                        else if (classId == 2)
                        {
                            Group group = GetGroupDetails(entry.GetObjectID());
                            if (group == null)
                            {
                                continue;
                            }

                            AccessControlEntry ace = new AccessControlEntry(
                                AquaLogicPermissions.GetPermissionMask(entry.GetAccessLevel()), group);

                            outACL.AddEntry(ace);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed entry is reported, and the remaining entries are still read.
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading an ACL Entry of knowledge directory '{0}' (Handle: '{1}').", folder.Name, folder.Href, ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading an ACL Entry of knowledge directory '{0}' (Handle: '{1}'). See logs for details.", folder.Name, folder.Href);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of knowledge directory '{0}' (Handle: '{1}').", folder.Name, folder.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading ACL of knowledge directory '{0}' (Handle: '{1}'). See logs for details.", folder.Name, folder.Href);
            }
        }

        /// <summary>
        /// Downloads an item to the specified path.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="destinationPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        protected sealed override bool DownloadKnowledgeDirectoryDocument(Item item, string destinationPath, string filename)
        {
            // Item hrefs hold the bare card id, with no "KD" prefix.
            IPTCard card = GetCatalog().OpenCard(int.Parse(item.Href, CultureInfo.InvariantCulture), false);

            string sourceUUID = HelperMethods.GetUUID(card);

            string docId = card.GetDocumentLocation().ReadAsString("PTC_DOC_ID");

            // The string value of card property 106 is treated as the document URL and used to
            // classify the document below.
            string docUrl = card.GetPropertyValues().GetItem(106).GetFieldValueAsString();

            Log.WriteLine(LogLevel.INFO, this, "The document '{0}' has sourceUUID='{1}', DataSourceID='{2}', sourceDocID='{3}' and its docUrl='{4}'.",
                                                item.Name, sourceUUID, card.GetDataSourceID(), docId, docUrl);

            KDDocType docType;

            // Not published means a normal Knowledge Directory file; a published document whose
            // URL ends with its document id, compared case-insensitively, counts as from
            // Publisher, for example id "123" and a URL ending "/123"; any other published
            // document counts as from Collaboration.
            if (!IsPublishedDocument(sourceUUID))
            {
                docType = KDDocType.Normal;
            }
            else if (docUrl.EndsWith(docId, StringComparison.InvariantCultureIgnoreCase))
            {
                docType = KDDocType.PublishedFromPublisher;
            }
            else
            {
                docType = KDDocType.PublishedFromCollab;
            }

            switch (docType)
            {
                case KDDocType.PublishedFromPublisher:
                    {
                        Log.WriteLine(LogLevel.INFO, this, "The document '{0}' has been identified as a published document from Publisher.", item.Name);

                        // The direct copy uses the Publisher transfer path; only a missing path
                        // returns false here, while copy errors propagate out of this method.
                        if (!DirectDownloadKDDocPublishedFromPublisher(destinationPath, filename, item))
                        {
                            Log.WriteLine(LogLevel.INFO, this, "Direct download did not succeed as the source file seems to have been removed from original path. Trying to download using remote API.");
                            if (!DownloadPublishedDocFromPublisherUsingRemoteAPI(item, destinationPath, filename, sourceUUID))
                            {
                                return false;
                            }
                        }
                        break;
                    }
                case KDDocType.PublishedFromCollab:
                    {
                        Log.WriteLine(LogLevel.INFO, this, "The document '{0}' was identified as a published document from Collaboration. Proceeding for download.", item.Name);

                        // The base class tries a direct copy from Collaboration storage first; the
                        // remote API fallback takes the document id from the document URL.
                        if (!base.DirectDownloadKDDocPublishedFromCollab(item, destinationPath, filename, sourceUUID))
                        {
                            Log.WriteLine(LogLevel.INFO, this, "Direct download did not succeed. Trying to download through remote API.");
                            if (!DownloadDocPublishedFromCollabUsingRemoteAPI(item, destinationPath, filename, docUrl))
                            {
                                return false;
                            }
                        }
                        break;
                    }
                case KDDocType.Normal:
                    {
                        Log.WriteLine(LogLevel.INFO, this, "The document '{0}' has been identified as a normal KD document. Proceeding for download.", item.Name);

                        // plist collects every card property as "[id] value, " so a failed
                        // download can log what the card held.
                        StringBuilder plist = new StringBuilder();
                        string filePath = RetriveNormalKDDocumentFilePath(card, ref plist);

                        // When no .ACT property is found, the source UUID is used as the path if
                        // it names an existing file.
                        if (string.IsNullOrEmpty(filePath) && File.Exists(sourceUUID))
                        {
                            filePath = sourceUUID;
                            Log.WriteLine(LogLevel.INFO, this, "The document's sourceFilePath is found from sourceUUID '{0}'", sourceUUID);
                        }

                        if (string.IsNullOrEmpty(filePath))
                        {
                            Log.WriteLine(LogLevel.INFO, this, "Direct download did not succeed as the source file path could not be determined.Trying to download through http channel.");
                            if (!DownloadFileUsingHttpChannel(card, destinationPath, filename))
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory document '{0}' from '{1}'. ",
                                    item.Name, item.Parent.Path);
                                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Knowledge Directory document '{0}' from '{1}'. ",
                                    item.Name, item.Parent.Path);

                                Log.WriteLine(LogLevel.ERROR, this, "Property value list at the point of failure: '{0}'",
                                plist.ToString().TrimEnd(new char[] {',', ' '}));

                                return false;
                            }
                        }
                        else
                        {
                            if (File.Exists(filePath))
                            {
                                // The copy overwrites any file already at the destination.
                                File.Copy(filePath, Path.Combine(destinationPath, filename), true);
                            }
                            else
                            {
                                // The computed path may be stale, so a missing file falls back to
                                // HTTP through the card's document URL.
                                Log.WriteLine(LogLevel.INFO, this, "Direct download did not succeed as the source file was not found in the path {0}. Trying to download through http channel.", filePath);
                                if (!DownloadFileUsingHttpChannel(card, destinationPath, filename))
                                {
                                    Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory document '{0}' from '{1}'.",
                                    item.Name, item.Parent.Path);
                                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Knowledge Directory document '{0}' from '{1}'.",
                                        item.Name, item.Parent.Path);
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                        break;
                    }
                case KDDocType.Undetermined:
                    {
                        // Downloads through the card's document URL over HTTP, with no direct copy
                        // attempt.
                        Log.WriteLine(LogLevel.INFO, this, "Direct download did not succeed as the source of the document could not be determined. Trying to download through http channel.");
                        if (!DownloadFileUsingHttpChannel(card, destinationPath, filename))
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory document '{0}' from '{1}' to '{2}'.",
                                item.Name, item.Parent.Path);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Knowledge Directory document '{0}' from '{1}' to '{2}'.",
                                item.Name, item.Parent.Path);
                            return false;
                        }
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Gets total file size of KD documents.
        /// </summary>
        /// <param name="cardIds"></param>
        /// <returns></returns>
        public override long GetKDFileSize(IEnumerable<int> cardIds, bool allVersion = false)
        {
            // A null list counts as nothing to size.
            if (cardIds == null)
            {
                return 0;
            }

            long totalFileSize = 0L;
            // Each card is classified by the same rules as DownloadKnowledgeDirectoryDocument, and
            // its size is found the same way the download would reach the file.
            foreach (int cardId in cardIds)
            {
                if (_psi.PausedSignaled)
                {
                    WaitOne();
                }

                IPTCard card = GetCatalog().OpenCard(cardId, false);

                string sourceUUID = HelperMethods.GetUUID(card);

                string docId = card.GetDocumentLocation().ReadAsString("PTC_DOC_ID");

                string docUrl = card.GetPropertyValues().GetItem(106).GetFieldValueAsString();

                // Cards whose document id contains "text/html" are skipped and add nothing to the
                // total.
                if (docId.Contains("text/html"))
                {
                    continue;
                }

                KDDocType docType;

                if (!IsPublishedDocument(sourceUUID))
                {
                    docType = KDDocType.Normal;
                }
                else if (docUrl.EndsWith(docId, StringComparison.InvariantCultureIgnoreCase))
                {
                    docType = KDDocType.PublishedFromPublisher;
                }
                else
                {
                    docType = KDDocType.PublishedFromCollab;
                }

                switch (docType)
                {
                    case KDDocType.PublishedFromPublisher:
                        {
                            string filePath = GetPublisherDocumentFilePath(cardId);

                            if (string.IsNullOrEmpty(filePath))
                            {
                                // Without a transfer path, the size comes from GetFileSizeFromUrl
                                // on the document URL.
                                long size = GetFileSizeFromUrl(docUrl);
                                totalFileSize += size;
                                continue;
                            }

                            string locFile = filePath.Substring(filePath.LastIndexOf(":/") - 1);

                            // Files missing on disk are skipped rather than counted as zero-size
                            // errors.
                            if (!File.Exists(locFile))
                            {
                                continue;
                            }

                            long fileSize = new FileInfo(locFile).Length;
                            totalFileSize += fileSize;
                        }
                        break;
                    case KDDocType.PublishedFromCollab:
                        {
                            // Single quotes are doubled so the UUID stays inside one SQL string
                            // literal.
                            string safeUUID = sourceUUID == null ? null : sourceUUID.Replace("'", "''");
                            string strSQL = string.Empty;
                            // With allVersion, the full join to csfilehistory returns the current
                            // and history byte counts for the document; otherwise only the current
                            // file's byte count is read.
                            if (allVersion)
                            {
                                strSQL = string.Format(@"SELECT c.numbytes, b.numbytes AS numbytes2 FROM {0}csobjectmap a JOIN
                                        {0}csfiles b ON A.objectid = b.objectid FULL JOIN {0}csfilehistory c 
                                        ON b.objectid=c.objectid WHERE uuid= '{1}'", _dbCollabSchema, safeUUID);
                            }
                            else
                            {
                                strSQL = string.Format(@"SELECT b.numbytes FROM {0}csobjectmap a JOIN
                                        {0}csfiles b ON A.objectid = b.objectid WHERE uuid = '{1}'", _dbCollabSchema, safeUUID);
                            }
                            
                            // GetSizeAndCount runs the query on the Collaboration connection, and
                            // its result is added to the total; the count callback is left empty,
                            // so counts are dropped.
                            totalFileSize += AnalyzerHelpers.GetSizeAndCount(GetRecordSet, strSQL, count => { });
                            
                        }
                        break;
                    case KDDocType.Normal:
                        {
                            StringBuilder plist = new StringBuilder();
                            string filePath = RetriveNormalKDDocumentFilePath(card, ref plist);

                            if (string.IsNullOrEmpty(filePath) && File.Exists(sourceUUID))
                            {
                                filePath = sourceUUID;
                            }

                            // With no local path, the URL size is added; File.Exists is then false
                            // for the empty path, so nothing is counted twice.
                            if (string.IsNullOrEmpty(filePath))
                            {
                                string realUrl = card.GetDocumentURL();
                                long size = GetFileSizeFromUrl(realUrl);
                                totalFileSize += size;
                            }

                            if (!File.Exists(filePath))
                            {
                                continue;
                            }

                            long fileSize = new FileInfo(filePath).Length;
                            totalFileSize += fileSize;
                        }
                        break;
                    case KDDocType.Undetermined:
                        {
                            string realUrl = card.GetDocumentURL();
                            long size = GetFileSizeFromUrl(realUrl);
                            totalFileSize += size;
                        }
                        break;
                }
            }

            return totalFileSize;
        }


        /// <summary>
        /// Returns the first card property whose value ends in ".ACT", ignoring case, joined onto
        /// the portal document path, or null when none does.
        /// </summary>
        private string RetriveNormalKDDocumentFilePath(IPTCard card, ref StringBuilder propertyList)
        {
            string filePath = null;
            IXPEnumerator en = card.GetPropertyValues().GetEnumerator();
            while (en.MoveNext())
            {
                IPTCardPropertyValue pv = en.GetCurrent() as IPTCardPropertyValue;
                try
                {
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    // The field value is used, or the override value when the field is empty.
                    string propname = pv.GetFieldValueAsString();
                    if (string.IsNullOrEmpty(propname))
                    {
                        propname = pv.GetOverrideValueAsString();
                    }
                    string currProperty = "[" + pv.GetPropertyID().ToString() +  "] " + propname + ", ";
                    // Every property read before the match is appended, so on failure the log
                    // shows what was scanned.
                    propertyList.Append(currProperty);
                    
                    if (propname.EndsWith(".ACT", true, CultureInfo.InvariantCulture))
                    {
                        // Path.Combine returns the property value unchanged if it is already a
                        // rooted path.
                        filePath = Path.Combine(_portalDocumentPath, propname);
                        break;
                    }
                }
                catch { }
            }

            return filePath;
        }


        private bool DirectDownloadKDDocPublishedFromPublisher(string destinationPath, string filename, Item item)
        {
            // Item hrefs are bare card ids; with no Publisher connection or no row the path is
            // null and the method returns false.
            string filePath = GetPublisherDocumentFilePath(int.Parse(item.Href, CultureInfo.InvariantCulture));

            if (!string.IsNullOrEmpty(filePath))
            {
                // Same local-path rule as in GetKDFileSize; copy failures are not caught here.
                string locFile = filePath.Substring(filePath.LastIndexOf(":/") - 1);
                Log.WriteLine(LogLevel.INFO, this, "The document location is calculated to be '{0}'. Proceeding for download.", locFile);
                File.Copy(locFile, Path.Combine(destinationPath, filename), true);
                return true;
            }

            return false;
        }

        private bool DownloadPublishedDocFromPublisherUsingRemoteAPI(Item item, string destinationPath, string filename, string sourceUUID)
        {
            bool downloaded = false;
            try
            {
                // The published content item is looked up by the card's source UUID.
                IContentItem myitem = _session.GetContentFactory().GetContentItemManager().GetContentItem(sourceUUID);

                if (myitem != null)
                {
                    IBaseProperty[] props = myitem.GetAllProperties();
                    foreach (IBaseProperty property in props)
                    {
                        // Only properties named "File" carry content; with none, downloaded stays
                        // false and the caller reports failure.
                        if (property.Name == "File")
                        {
                            if (_psi.PausedSignaled)
                            {
                                WaitOne();
                            }

                            IBaseProperty bp2 = property;
                            Stream s = myitem.GetFilePropertyValue(bp2);
                            long dataLength = s.Length;
                            // An unknown length (-1) or one above Int32.MaxValue is capped, so the
                            // buffer is min(8192, length); a 500-byte file gets a 500-byte buffer.
                            dataLength = (dataLength == -1 || dataLength > Int32.MaxValue) ? Int32.MaxValue : dataLength;
                            byte[] filebyte = new byte[Math.Min(8192, (int)dataLength)];

                            // FileMode.Create overwrites the target, so if several "File"
                            // properties exist the last one written wins.
                            using (Stream outStream = new FileStream(Path.Combine(destinationPath, filename), FileMode.Create, FileAccess.Write))
                            {
                                int readBytes = s.Read(filebyte, 0, filebyte.Length);
                                while (readBytes != 0)
                                {
                                    outStream.Write(filebyte, 0, readBytes);
                                    readBytes = s.Read(filebyte, 0, filebyte.Length);
                                }

                                outStream.Close();
                            }
                            downloaded = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed downloading Knowledge Directory Document '{0}' published from Publisher.", item.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed downloading Knowledge Directory Document '{0}' published from Publisher.See log for details.", item.Name);
                return false;
            }

            return downloaded;
        }


        private bool DownloadDocPublishedFromCollabUsingRemoteAPI(Item item, string destinationPath, string filename, string docUrl)
        {
            // The document id is the third '/'-separated part of the URL, for example "a/b/57/c"
            // gives 57; this parsing runs outside the try, so a bad value throws to the caller.
            string[] docurl = docUrl.Split(new char[] { '/' });
            int cardId = Convert.ToInt32(docurl.GetValue(2));
            try
            {
                IDocument doc = _session.GetCollaborationFactory().GetDocumentManager().GetDocument(cardId);
                if (doc != null)
                {
                    using (FileStream fileStream = new FileStream(Path.Combine(destinationPath, filename), FileMode.Create, FileAccess.Write))
                    {
                        using (Stream inStream = doc.GetContentAsInputStream())
                        {
                            long dataLength = inStream.Length;
                            // Same buffer sizing as the Publisher download; a zero-length stream
                            // writes an empty file.
                            dataLength = (dataLength == -1 || dataLength > Int32.MaxValue) ? Int32.MaxValue : dataLength;
                            byte[] filebyte = new byte[Math.Min(8192, (int)dataLength)];

                            int readBytes = inStream.Read(filebyte, 0, filebyte.Length);
                            while (readBytes != 0)
                            {
                                if (_psi.PausedSignaled)
                                {
                                    WaitOne();
                                }

                                fileStream.Write(filebyte, 0, readBytes);
                                readBytes = inStream.Read(filebyte, 0, filebyte.Length);
                            }

                            fileStream.Close();
                            inStream.Close();
                        }
                    }

                }
                else
                {
                    // A missing document gives false without any log entry here.
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed downloading Knowledge Directory Document '{0}' published from Collaboration.", item.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed downloading Knowledge Directory Document '{0}' published from Collaboration.See log for details.", item.Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Downloads through the card's document URL over HTTP into destinationPath joined with
        /// filename; the third argument is passed as true.
        /// </summary>
        private bool DownloadFileUsingHttpChannel(IPTCard card, string destinationPath, string filename)
        {
            // Download proper version of file using http channel (item.Href contains ID of document).
            return DownloadNormalKDDocument(card.GetDocumentURL(), Path.Combine(destinationPath, 
                filename), true);
        }

        #endregion

        protected sealed override void InitPortalServerUrl()
        {
            _portalBaseUrl = "http://";
            try
            {
                XPathDocument jconfigDoc = new XPathDocument(ConfigPathResolver.GetProductPath("portal")
                    + "/settings/config/j_config.xml");
                XPathNavigator jconfigNav = jconfigDoc.CreateNavigator();

                XPathNavigator navNode = jconfigNav.SelectSingleNode("//PortalConfig//SystemProperties//ServerName");
                if (navNode != null && navNode.HasAttributes)
                {
                    _portalBaseUrl += navNode.GetAttribute("value", "");
                }

                navNode = jconfigNav.SelectSingleNode("//PortalConfig//SystemProperties//HTTPPort");
                // Port 80 is left out of the URL, since it is the HTTP default.
                if (navNode != null && navNode.HasAttributes && string.Compare(navNode.GetAttribute("value", ""), "80") != 0)
                {
                    _portalBaseUrl = _portalBaseUrl + ":" + navNode.GetAttribute("value", "");
                }
                 
                navNode = jconfigNav.SelectSingleNode("//PortalConfig//SystemProperties//VirtualDirectoryPath");
                if (navNode != null && navNode.HasAttributes)
                {
                    _portalBaseUrl += navNode.GetAttribute("value", "");
                }

                navNode = jconfigNav.SelectSingleNode("//PortalConfig//SystemProperties//HTTPEntryPoint");
                if (navNode != null && navNode.HasAttributes)
                {
                    // The server URL is the base URL plus the entry point, and it is set only when
                    // that element exists.
                    _portalServerUrl = _portalBaseUrl + navNode.GetAttribute("value", "");
                }

            }
            catch (Exception ex)
            {
                // A failure leaves whatever part of the base URL was built so far.
                Log.WriteLine(LogLevel.ERROR, this, "Failed constructing Portal Server Url.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed constructing Portal Server Url. See log for details.");
            }
        }

        protected sealed override int[] GetMemberUsers(int groupId)
        {
            // Returns the ids of the group's member users, read from column 1 of each result row;
            // a group that cannot be opened throws to the caller.
            IPTQueryResult result = ((_ptsession.GetUserGroups().Open(groupId, false) as IPTUserGroup).QueryUsers());
            int[] users = new int[result.RowCount()];

            for (int i = 0; i < result.RowCount(); i++)
            {
                users[i] = result.ItemAsInt(i, 1);
            }

            return users;
        }

        protected sealed override int[] GetMemberGroups(int groupId)
        {
            // Returns the ids of the group's direct parent groups, read from column 1 of each
            // result row.
            IPTQueryResult result = ((_ptsession.GetUserGroups().Open(groupId, false) as IPTUserGroup).QueryDirectParentGroups());
            int[] groups = new int[result.RowCount()];

            for (int i = 0; i < result.RowCount(); i++)
            {
                groups[i] = result.ItemAsInt(i, 1);
            }

            return groups;
        }

        protected sealed override string GetCrawlerContentTag(int cardId)
        {
            // Opens the card and returns its crawler tag; a card that cannot be opened throws to
            // the caller.
            return GetCatalog().OpenCard(cardId, false).GetCrawlerTag();
        }

        protected sealed override object[] GetPickListData(int propertyId)
        {
            try
            {
                // The property id is an integer, so formatting it into the SQL text adds only
                // digits; the portal schema prefix picks the right owner.
                string strSQL = string.Format("SELECT pickdata FROM {0}ptpicklistdata WHERE propertyid = {1}", _dbPortalSchema, propertyId);
                using (IALRecordSet rs = GetRecordSetPortal(strSQL))
                {
                    rs.OpenRecordSet();

                    // The array is sized from the row count before reading, and each PICKDATA
                    // value fills the next slot.
                    object[] pickdata = new object[rs.GetNumRows()];

                    int i = 0;

                    while (rs.MoveNext())
                    {
                        pickdata[i++] = rs.GetString("PICKDATA");
                    }

                    return pickdata;
                }
            }
            catch
            { }

            // Any failure, including a missing portal connection, gives null rather than an empty
            // array.
            return null;
        }

        protected sealed override Dictionary<int, object> GetPropertiesValueOfKDDocument(int cardId)
        {
            // The dictionary maps each property id to its override value when set, otherwise to
            // its field value; properties with neither are left out.
            IPTCardPropertyValues pvs = GetCatalog().OpenCard(cardId, false).GetPropertyValues();
            object[] ids = pvs.GetPropertyIDs();

            Dictionary<int, object> propertiesValue = new Dictionary<int, object>();

            // foreach unboxes each id object to int.
            foreach (int id in ids)
            {
                IPTCardPropertyValue pv = pvs.GetItem(id);
                try
                {
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    if (pv.GetOverrideValueAsObject() != null)
                    {
                        propertiesValue.Add(id, pv.GetOverrideValueAsObject());
                        continue;
                    }

                    if (pv.GetFieldValueAsString() != null)
                    {
                        propertiesValue.Add(id, pv.GetFieldValueAsString());
                        continue;
                    }
                }
                catch { }
            }

            return propertiesValue;
        }

        private bool IsOracleInstalledAndCompatible()
        {
            try
            {
                 string sqlplusPath;
                
                // ORACLE_HOME under HKLM\SOFTWARE\ORACLE locates sqlplus.exe; if the key or value
                // is absent, the exception ends in the catch below, which reports it and still
                // returns true.
                RegistryKey hklm = Registry.LocalMachine;
                using (RegistryKey softwareKey = hklm.OpenSubKey(@"SOFTWARE\ORACLE"))
                {
                    sqlplusPath = Path.Combine(softwareKey.GetValue("ORACLE_HOME").ToString(), @"BIN\sqlplus.exe");

                    if(string.IsNullOrEmpty(sqlplusPath))
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Oracle client not detected on this machine. You will need to have a compatible Oracle client installed and configured on this machine before proceeding with the export. Please refer to the AquaLogic Exporter Guide for details on exporter pre-requisites.");
                        _lastError = "Oracle client not detected on this machine. You will need to have a compatible Oracle client installed and configured on this machine before proceeding with the export. Please refer to the AquaLogic Exporter Guide for details on exporter pre-requisites.";
                        return false;
                    }
                }

                // sqlplus is started without a window, and its output is read until a line
                // containing "Release" appears.
                Process p = new Process();
                p.StartInfo.FileName = sqlplusPath;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                StreamReader reader = p.StandardOutput;
                string versionString = reader.ReadLine();
                while (!(versionString.Contains("Release")))
                {
                    versionString = reader.ReadLine();
                }
                int i = versionString.IndexOf("Release");
                string version = versionString.Substring(i + 7, versionString.IndexOf(" ", i));
                Log.WriteLine(LogLevel.ERROR, this, "Oracle version " + version + " found installed on this machine.");
                // The first two dotted parts are the major and minor numbers; for example "9.2.0"
                // passes silently, while "9.0.1" passes with a warning.
                string majVersion = version.Trim().Split(new char[] { '.' })[0];
                string minVersion = version.Trim().Split(new char[] { '.' })[1];

                if (int.Parse(majVersion) >= 9)
                {
                    if (int.Parse(minVersion) >= 2)
                    {
                        Log.WriteLine(LogLevel.INFO, this, "Minimum required Oracle version found installed on this machine.");
                    }
                    else
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Minimum required Oracle version not found on this machine.");
                        _executionReport.AddEntry(ExecutionReportEntryType.Warning, "The installed Oracle version is older than 9.2. This may affect the export.");
                    }
                    return true;
                }
                else
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Oracle version installed on this machine is old. You will need to have a compatible Oracle client installed and configured on this machine before proceeding with the export. Please refer to the AquaLogic Exporter Guide for details on exporter pre-requisites.");
                    _lastError = "Oracle version installed on this machine is old. You will need to have a compatible Oracle client installed and configured on this machine before proceeding with the export. Please refer to the AquaLogic Exporter Guide for details on exporter pre-requisites.";
                    // A major version below 9 fails with this Source tag; the catch rethrows it
                    // and Connect keeps _lastError as the user-facing message.
                    throw new Exception(){Source = "ALPreReqFailException"};     
                }
            }
            catch (Exception ex)
            {
                // Any other failure only adds an error to the report, and the prerequisite check
                // still passes.
                if(ex.Source.CompareTo("ALPreReqFailException") == 0)
                {
                    throw;
                }
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Oracle version on this machine.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Oracle version on this machine. The export will be affected if compatible version of Oracle is not installed.");
            }

            return true;
        }

        protected sealed override bool CheckExporterPrerequisites()
        {
            // Both checks must pass: the required .NET Framework, and the Oracle client when the
            // portal database is Oracle.
            bool prereqMet=false;
            if (base.IsRequiredNetFxInstalled())
            {
                if (ALDBProvider == DBProvider.Oracle)
                {
                    if (IsOracleInstalledAndCompatible())
                    {
                        prereqMet = true; 
                    }
                }
                else
                {
                    prereqMet = true;
                }
            }
            return prereqMet;
        }

        private void SetPublisherDBSchema(string publisherInstallationPath)
        {
            // Parameters come first; a missing value or an unrecognised vendor sends the method to
            // the Publisher settings file.
            string dbUser = GetParamValue("PublisherDBUserName");
            string dbHost = GetParamValue("PublisherDBHostName");
            string dbName = GetParamValue("PublisherDBName");
            string dbVendor =  GetParamValue("PublisherDBVendor");

            // The comparison ignores case, and a null vendor matches neither value, so it becomes
            // UnKnown.
            if(string.Compare(dbVendor, "Oracle", true) == 0)
            {
                _dbproviderPublisher = DBProviderPublisher.Oracle;
            }
            else if (string.Compare(dbVendor, "SQLServer", true) == 0)
            {
                _dbproviderPublisher = DBProviderPublisher.SQLServer;
            }
            else
            {
                _dbproviderPublisher = DBProviderPublisher.UnKnown;
            }

            bool needToReadFromSetting = false;
           
            if(_dbproviderPublisher == DBProviderPublisher.UnKnown)
            {
                needToReadFromSetting = true;
            }
            else if (string.IsNullOrEmpty(dbUser) || (string.IsNullOrEmpty(dbName)))
            {
                needToReadFromSetting = true;
            }
            else if ((_dbproviderPublisher == DBProviderPublisher.SQLServer) && string.IsNullOrEmpty(dbHost))
            {
                needToReadFromSetting = true;
            }

            if (needToReadFromSetting)
            {
                // Without a Publisher install the method returns early: no prefix is set and no
                // connection is attempted.
                if (string.IsNullOrEmpty(publisherInstallationPath))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Publisher is probably not installed on this machine. Exporter could not automatically detect settings for the Publisher. Publisher (if one is installed and connected to this portal) parameters will need to be configured in exporter configuration file (TalnelioExporter.exe.config) in the AquaLogic exporter installation directory to enable the exporter to extract contents from it.");
                    return;
                }

                /// Read Publisher's database settings.
                string dbContentSettingsFile = publisherInstallationPath + @"\settings\config\database.content.properties";

                // With no settings file, the values from the parameters are used as they are for
                // the prefix and connection below.
                if (File.Exists(dbContentSettingsFile))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Retrieiving Publisher's database setting parameters from the settings file '{0}'.", dbContentSettingsFile);

                    using (StreamReader sr = new StreamReader(dbContentSettingsFile))
                    {
                        while (sr.Peek() >= 0)
                        {
                            string line = sr.ReadLine();
                            // Lines starting with '#' are skipped; each key is tested separately
                            // and its value taken after "key=", so
                            // com.plumtree.content.rdbms.ConnectionUser=pub gives "pub".
                            if (!line.StartsWith("#"))
                            {
                                if (line.Contains("com.plumtree.content.rdbms.ConnectionUser"))
                                {
                                    dbUser = line.Substring("com.plumtree.content.rdbms.ConnectionUser=".Length);
                                }
                                if (line.Contains("com.plumtree.content.rdbms.ConnectionHost"))
                                {
                                    dbHost = line.Substring("com.plumtree.content.rdbms.ConnectionHost=".Length);
                                }
                                if (line.Contains("com.plumtree.content.rdbms.ConnectionDatabase"))
                                {
                                    dbName = line.Substring("com.plumtree.content.rdbms.ConnectionDatabase=".Length);
                                }
                                if (line.Contains("com.plumtree.content.rdbms.DatabaseVendor"))
                                {
                                   // The vendor from the file replaces the parameter's only when
                                   // it is oracle or sqlserver, compared case-insensitively.
                                   if((string.Compare(line.Substring("com.plumtree.content.rdbms.DatabaseVendor=".Length), 
                                       "oracle", StringComparison.InvariantCultureIgnoreCase)) == 0)
                                   {
                                       _dbproviderPublisher = DBProviderPublisher.Oracle;
                                   }
                                   else if ((string.Compare(line.Substring("com.plumtree.content.rdbms.DatabaseVendor=".Length),
                                      "sqlserver", StringComparison.InvariantCultureIgnoreCase)) == 0)
                                   {
                                       _dbproviderPublisher = DBProviderPublisher.SQLServer;

                                   }
                                }
                            }
                        }

                        string settingMsg;
                        if (ALDBProvider == DBProvider.Oracle)
                        {
                            settingMsg = string.Format("Publisher DB name '{0}', user name '{1}' and DBVendor '{2}' read from database settings file '{3}'.", dbName, dbUser,dbVendor,dbContentSettingsFile);
                        }
                        else
                        {
                            settingMsg = string.Format("Publisher DB name '{0}', user name '{1}', host name '{2}' and DBVendor '{3}' read from database settings file '{4}'.", dbName, dbUser, dbHost,dbVendor,dbContentSettingsFile);
                        }
                        Log.WriteLine(LogLevel.INFO, this, settingMsg);

                        _executionReport.AddEntry(ExecutionReportEntryType.INFO, settingMsg);
                    }
                }
            }
            else
            {
                string settingMsg;
                if (ALDBProvider == DBProvider.Oracle)
                {
                    settingMsg = string.Format("Publisher DB name '{0}', user name '{1}' and DBVendor '{2}' read from exporter configuration file (TalnelioExporter.exe.config).", dbName, dbUser, dbVendor);
                }
                else
                {
                    settingMsg = string.Format("Publisher DB name '{0}', user name '{1}', host name '{2}' and DBVendor '{3}' read from exporter configuration file (TalnelioExporter.exe.config).", dbName, dbUser, dbHost,dbVendor);
                }
                Log.WriteLine(LogLevel.INFO, this, settingMsg);
                _executionReport.AddEntry(ExecutionReportEntryType.INFO, settingMsg);
            }

            // Prefix rules match the portal's: Oracle "user.", SQL Server "db.user."; an UnKnown
            // vendor sets no prefix.
            if (_dbproviderPublisher == DBProviderPublisher.Oracle)
            {
                _dbPublisherSchema = dbUser + ".";
            }
            else if (_dbproviderPublisher == DBProviderPublisher.SQLServer)
            {
                _dbPublisherSchema = dbName + "." + dbUser + ".";
            }
            // A failed open leaves the connection null, so GetPublisherDocumentFilePath skips
            // Publisher lookups; the first failure instead throws out through Connect.
            if (!OpenPublisherConnection(dbHost, dbName, dbUser))
            {
                _dbConnectionPublisher = null;
            }
        }

        private bool OpenPublisherConnection(string host, string db, string login)
        {
            // The SQL Server branch uses host, database and login; the else branch serves both
            // Oracle and UnKnown vendors.
            if (_dbproviderPublisher == DBProviderPublisher.SQLServer)
            {
                try
                {
                    string connString = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};", host, db, login, _customOptions.PublisherDBPassword);

                    _dbConnectionPublisher = new System.Data.SqlClient.SqlConnection(connString);
                    _dbConnectionPublisher.Open();
                    return true;
                }
                catch (Exception sqlex)
                {
                    // Warn-once rule as for the other databases: the first failure throws for
                    // Connect's dialog, and later failures only log and return false.
                    if (!_customOptions.NotWarnOnPublisherDBAccessErr)
                    {
                        _customOptions.NotWarnOnPublisherDBAccessErr = true;
                        ALDBAccessException ex = new ALDBAccessException("Failed connecting to Publisher database '" + db +
                        "' as user '" + login + "'. The database is either down or the supplied password is incorrect or empty. Please check. You can still continue but unless this is resolved, Knowledge Directory documents published from Publisher will not be exported.");
                        throw ex;
                    }

                    Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Publisher database '{0}' as user '{1}'.", db, login, sqlex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Publisher database '{0}' as user '{1}'. See logs for details.", db, login);
                }
            }
            else
            {
                try
                {
                    // The database name is the Oracle Data Source, and the host is not used.
                    string oraconnString = string.Format("Data Source={0};User Id={1};Password={2};", db, login, _customOptions.PublisherDBPassword);
                   
                    _dbConnectionPublisher = new System.Data.OracleClient.OracleConnection(oraconnString);
                    _dbConnectionPublisher.Open();
                    return true;
                }
                catch (Exception sqlex)
                {
                    if (!_customOptions.NotWarnOnPublisherDBAccessErr)
                    {
                        _customOptions.NotWarnOnPublisherDBAccessErr = true;
                        ALDBAccessException ex = new ALDBAccessException("Failed connecting to Publisher database '" + db +
                        "' as user '" + login + "'. The database is either down or the supplied password is incorrect or empty. Please check. You can still continue but unless this is resolved,  Knowledge Directory documents published from Publisher will not be exported.");
                        throw ex;
                    }

                    Log.WriteLine(LogLevel.ERROR, this, "Failed connecting to Publisher database '{0}' as user '{1}'.", db, login, sqlex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Publisher database '{0}' as user '{1}'. See logs for details.", db, login);
                }
            }
            return false;
        } 

        protected sealed override IALRecordSet GetRecordSetPublisher(string strSQL)
        {
            // An UnKnown vendor gives null; GetPublisherDocumentFilePath's catch handles the
            // failure that follows.
            if (_dbproviderPublisher == DBProviderPublisher.SQLServer)
            {
                return new AL5SQLAdaptorRecordSet((System.Data.SqlClient.SqlConnection)_dbConnectionPublisher, strSQL);
            }
            else if (_dbproviderPublisher == DBProviderPublisher.Oracle)
            {
                return new AL5OracleAdaptorRecordSet((System.Data.OracleClient.OracleConnection)_dbConnectionPublisher, strSQL);
            }

            return null;
        }



        protected string GetPublisherDocumentFilePath(int cardId)
        {
            // With no Publisher connection, no query is made and the result is null.
            if (_dbConnectionPublisher != null)
            {
                try
                {
                    // The card id is an integer, so only digits reach the SQL text.
                    string strSQL = "SELECT publishedtransferurl FROM " + _dbPublisherSchema + "pcsdirectory WHERE cardid = " + cardId.ToString();

                    using (IALRecordSet rs = GetRecordSetPublisher(strSQL))
                    {
                        rs.OpenRecordSet();
                        // Only the first row's transfer URL is used; no row gives null.
                        if (rs.MoveNext())
                        {
                            return rs.GetString("PUBLISHEDTRANSFERURL");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are reported and give null, which sends callers to their remote API
                    // or URL fallback.
                    Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Path of document with ID '{0}' published from Publisher.", cardId, ex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed retrieving Path of document with ID '{0}' published from Publisher. See logs for details.", cardId);
                }
            }

            return null;
        }

        protected override bool IsDBSqlServer()
        {
            // Reflects the portal database vendor, not the Publisher's.
            return (ALDBProvider == DBProvider.SQLServer); 
        }

        /// <summary>
        /// The override is empty, so the call near the end of Connect writes nothing from this
        /// class.
        /// </summary>
        protected sealed override void LogDataSources()
        {
        }
    }
}
