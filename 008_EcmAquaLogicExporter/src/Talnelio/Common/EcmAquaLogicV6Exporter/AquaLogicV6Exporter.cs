/*
 * Connects to a portal installation and exposes its knowledge-directory content to the exporter
 * base class through two channels. One is a remote login context, used for remote-API downloads;
 * the other is a local portal-object session, which supplies the catalog, the user groups and the
 * raw SQL access that every record set here runs on. Connect must run first: it configures
 * settings, opens both sessions, and settles the Collaboration and Publisher table prefixes. For
 * each database it builds candidate schema prefixes, tests them against a known table, and can
 * grant SELECT rights to the portal database user. The remaining overrides read folders, ACLs,
 * card properties and file sizes, and download documents through the sessions and prefixes that
 * Connect stored.
 */
using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Collaboration.Document;
using Plumtree.Remote.PRC.Content.Item;
using Plumtree.Remote.PRC.Content.Property;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmAquaLogic.Models;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Talnelio.Common.IoC;
using Item = Talnelio.Common.EcmExporter.Item;
using com.dalrilia.server;
using com.dalrilia.openfoundation.util;
using com.dalrilia.server.impl.core;
using com.dalrilia.server.impl.directory;
using com.dalrilia.xpshared.config;
using com.dalrilia.server.treeiterator;

namespace Talnelio.Common.EcmAquaLogicV6Exporter
{
    /// <summary>
    /// Keeps both sessions, a cached catalog and internal session, and the discovered database
    /// settings in fields that Connect fills; the overridden base methods read them later. The
    /// schema prefix fields inherited from the base class (_dbCollabSchema, _dbPublisherSchema) end
    /// up either null or a tested prefix that ends in a dot, so a table name can be appended
    /// directly.
    /// </summary>
    public class AquaLogicV6Exporter : AquaLogicBase
    {
        /// <summary>
        /// Portal-object session opened in Connect with the same credentials as the remote login.
        /// IsConnected requires it, Close clears it, and GetInternalSession, GetCatalog, group,
        /// property and data-source lookups all go through it.
        /// </summary>
        private IPTSession _ptsession;
        /// <summary>
        /// Cached catalog from _ptsession; GetCatalog renews it when it is null or when the
        /// base-class _sessionLiveTill time has passed.
        /// </summary>
        private IPTCatalog _ptcatalog;
        /// <summary>
        /// Cached internal session that runs every SQL statement in this class, both schema tests
        /// and record sets; it is refreshed on the same expiry rule as the catalog.
        /// </summary>
        private InternalSession _internalSession;
        /// <summary>
        /// Install path of the portal product. Its last path segment becomes _versionNo, and when
        /// no separate document-repository path is configured, the repository path is derived from
        /// it by replacing "ptportal" with "ptdr".
        /// </summary>
        private string _portalPath;

        /// <summary>
        /// Candidate Collaboration schema prefixes in the order they were found.
        /// TestAndSetCollabSchemas tries them in that order and keeps the first that works. For
        /// example, an Oracle user "collab" gives "collab.", while a SQL Server database "CollabDb"
        /// with user "dbo" gives "CollabDb.dbo.".
        /// </summary>
        private List<string> _collabSchemaList;
        /// <summary>
        /// Candidate Publisher schema prefixes, built the same way as the Collaboration list and
        /// tested in order by TestAndSetPublisherSchema against the pcsdirectory table.
        /// </summary>
        private List<string> _publisherSchemaList;
        /// <summary>
        /// Collaboration database name, taken from the exporter parameters or the settings manager.
        /// It is used in schema prefixes, connection strings, grant error messages and the
        /// information_schema lookup.
        /// </summary>
        private string _collabDB;
        /// <summary>
        /// Collaboration database login. It serves both as the connection user and, on SQL Server,
        /// as the owner qualifier in the grant statements and the built schema prefix.
        /// </summary>
        private string _collabLogin;
        /// <summary>
        /// Collaboration database host. It is needed only for SQL Server connection strings, which
        /// is why a missing host counts as a missing value only there.
        /// </summary>
        private string _collabDBHostName;
        /// <summary>
        /// Publisher database name, from the exporter parameters or from the Publisher properties
        /// file.
        /// </summary>
        private string _publisherDB;
        /// <summary>
        /// Publisher database vendor text, compared case-insensitively with "Oracle" and
        /// "SQLServer". Any other value skips the table-owner lookup and is treated as non-Oracle
        /// when the prefix is built.
        /// </summary>
        private string _publisherDBVendor;
        /// <summary>
        /// Publisher database host. It is read from the properties file only while the vendor has
        /// not yet been seen as Oracle.
        /// </summary>
        private string _publisherDBHostName;
        /// <summary>
        /// Publisher database login, used for the connection, the owner-qualified grant, and the
        /// Oracle or SQL Server prefix.
        /// </summary>
        private string _publisherLogin;
        /// <summary>
        /// Last segment of the portal install path. Connect accepts it only when it starts with "6"
        /// or "10".
        /// </summary>
        private string _versionNo;
        /// <summary>
        /// Resolved from the IoC container at the start of Connect and initialised there. It
        /// supplies fallback values wherever an exporter parameter is empty, so the methods that
        /// read it must not run before Connect.
        /// </summary>
        private ISettingsManager _settingsManager;

        /// <summary>
        /// conntion status
        /// </summary>
        public sealed override bool IsConnected
        {
            // Both sessions must exist; the remote context alone is not enough. After Close clears
            // _ptsession, this reports false.
            get { if (_session != null && _ptsession!=null)return true;return false; }
        }

        /// <summary>
        /// Friendly Name of the exporter.
        /// </summary>
        public override string Name
        {
            get { return "AquaLogic"; }
        }

        /// <summary>
        /// Returns true only at the end of the try block, once both sessions are open and the
        /// schema discovery has run. Unsupported versions, a missing install, failed prerequisites
        /// or a failed base.Connect return false early, and any caught exception also ends in
        /// false. The connection argument is discarded and rebuilt from the configured API host and
        /// port.
        /// </summary>
        public sealed override bool Connect(string connection, string username, string password, bool runAsCommandLine)
        {
            bool bConnected = false;
            Exception exception = null;
            try
            {
                // The container must be configured from the "unity" section before
                // ISettingsManager can be resolved. The execution report is attached before
                // InitSettings so that settings messages reach the report.
                ConfigurationSection unityConfig = ConfigurationManager.GetSection("unity") as ConfigurationSection;
                Container.Current.Configure(unityConfig);
                this._settingsManager = Container.Current.Resolve<ISettingsManager>();
                this._settingsManager.ExecutionReport = _executionReport;
                this._settingsManager.InitSettings();

                Log.WriteLine(LogLevel.Debug, this, "Checking for exporter pre-requisites.");
                this._executionReport.AddEntry(ExecutionReportEntryType.INFO, "Checking for exporter pre-requisites.");

                if (!CheckExporterPrerequisites())
                {
                    return false;
                }

                Log.WriteLine(LogLevel.Debug, this, "Exporter pre-requisites met.");
                this._executionReport.AddEntry(ExecutionReportEntryType.INFO, "Exporter pre-requisites met.");
                
               // AquaLogic 6 connector
                this._portalPath = ConfigPathResolver.GetProductPath("portal");
                // Takes the text after the last directory separator. For example, a path ending in
                // a separator followed by "6.5" yields "6.5". With no separator, LastIndexOf
                // returns -1 and the whole path is kept.
                this._versionNo = string.IsNullOrEmpty(_portalPath) ? null : _portalPath.Substring(_portalPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
               
                // An empty path leaves _versionNo null, so returning here keeps the StartsWith
                // calls below from running on null.
                if (string.IsNullOrEmpty(this._portalPath))
                {
                    Log.WriteLine(LogLevel.ERROR, this, Name + " installation is not found in this machine.");
                    _lastErrorSource = Name + " Exporter";
                    _lastError = Name + " installation is not found in this machine.";
                    return false;
                }

                // Fills _portalDBUser, which the grant statements and the mandatory-parameter
                // checks later depend on.
                this.GetPortalProperties();
                if (_versionNo.StartsWith("6") || _versionNo.StartsWith("10"))
                {
                    connection = "http://" + this.GetAPIServiceHostName() + ":" + this.GetAPIServicePort() + "/ptapi/services/QueryInterfaceAPI";
                }

                else
                {
                    Log.WriteLine(LogLevel.ERROR, this, "This exporter only supports AquaLogic 6.x and Oracle WebCenter Interaction 10.x");
                    _lastErrorSource = "AquaLogic Exporter";
                    _lastError = string.Format("This exporter does not support AquaLogic Version {0}", _versionNo);
                    return false;
                }

                
                    
                    // A null password becomes an empty string, so the Uri-based login and both
                    // session connects always get a non-null value.
                    if (password == null)
                    {
                        password = "";
                    }

                    // A malformed host or port makes this constructor throw; the general catch
                    // below turns that into a logged failure and a false result.
                    Uri url = new Uri(connection);

                    // On failure this returns false directly, without setting _lastError here.
                    if (!base.Connect(url.AbsoluteUri, username, password, runAsCommandLine))
                    {
                        return false;
                    }

                    // recieving error of "The request was aborted: The request was canceled." exception while importing with large number of folders and documents
                    // need to set expect 100 continue property of the service point manager to false
                    ServicePointManager.Expect100Continue = false;
                    // The remote login context is kept in _session. Later, the content and
                    // collaboration factories use it for remote-API downloads.
                    this._session = RemoteSessionFactory.GetExplicitLoginContext(url, username, password, 1440);

                    Log.WriteLine(LogLevel.Debug, this, "Connecting to " + Name + " server '{0}' using user '{1}'", connection, username);

                    // The portal-object factory must be initialised with the local configuration
                    // path before CreateSession; otherwise no local session can be created.
                    PortalObjectsFactory.InitLight(com.dalrilia.openkernel.factory.OKConfigFactory.createInstance(ConfigPathResolver.GetOpenConfigPath(), "portal"));

                    _ptsession = PortalObjectsFactory.CreateSession();
                      // Bad credentials here raise a PortalException, which the first catch block
                      // maps to a readable message.
                      _ptsession.Connect(username, password, null);

               

                Log.WriteLine(LogLevel.Debug, this, "Connections to " + Name + " Portal succeed.");

                // The connection details are stored only after both sessions have succeeded, so a
                // failed attempt does not overwrite them.
                this._serverURL = connection;
                this._aquaLogicUserName = username;
                this._aquaLogicUserPassword = password;

                InitPortalServerUrl();

                string drPath = ConfigPathResolver.GetProductPath("dr");
                // Falls back to the portal path with "ptportal" replaced by "ptdr". For example, a
                // path ending in ptportal followed by a separator and "6.5" becomes the same path
                // ending in ptdr followed by "6.5".
                if (string.IsNullOrEmpty(drPath))
                {
                    drPath = this._portalPath.Replace("ptportal", "ptdr");
                }

                SetPortalDocumentPath(drPath, ConfigPathResolver.GetProductPath("collab"));

                // Fresh lists on every Connect, so candidate prefixes from an earlier attempt are
                // never retested or duplicated.
                this._collabSchemaList = new List<string>(0);
                this._publisherSchemaList = new List<string>(0);

                // A false result only logs; the connect continues. SetCollabDBSchema can also
                // throw ALDBAccessException, which the dedicated catch below handles.
                if (!this.SetCollabDBSchema())
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Collaboration DB schema.");
                }
                else
                {
                    Log.WriteLine(LogLevel.Debug, this, "Retrieved Collaboration DB schema: '{0}'", this._dbCollabSchema);
                    this._executionReport.AddEntry(ExecutionReportEntryType.INFO, "Retrieved Collaboration database schema: '{0}'", this._dbCollabSchema);
                }

                // The Collaboration document path is set only when a prefix passed its test, since
                // a null _dbCollabSchema means Collaboration tables cannot be read.
                if (!string.IsNullOrEmpty(this._dbCollabSchema))
                {
                    base.SetCollabDocumentPath(drPath, ConfigPathResolver.GetProductPath("collab"));
                }

                // The Publisher path may be empty. FindPublisherDBSchemaFromConfig then depends
                // only on exporter parameters, or logs that Publisher settings must be configured.
                string publisherInstallationPath = ConfigPathResolver.GetProductPath("ptcs");

                this.InitPublisherUrl(publisherInstallationPath);

                // Like the Collaboration step, this may throw ALDBAccessException when a
                // permission problem is first met.
                this.SetPublisherDBSchema(publisherInstallationPath);

                // Write the internal properties into the log.
                this.LogDataSources();

                // Clearing both error fields signals success. The finally block then has nothing
                // to log, because no exception was recorded either.
                _lastErrorSource = null;
                _lastError = null;
                return true;
            }
            catch (Plumtree.Remote.PRC.PortalException ex)
            {
                // The portal API often wraps the real failure, so the inner exception supplies the
                // message and source when one exists.
                Exception finalException;
                if (ex.InnerException != null)
                {
                    finalException = ex.InnerException;
                }
                else
                {
                    finalException = ex;
                }
                exception = finalException;
                _lastErrorSource = finalException.Source;

                // Each known code is matched in both its decimal text and its eight-digit
                // lowercase hex text, since the message may carry either form.
                if (finalException.Message.Contains((-2147204094).ToString()) ||
                    finalException.Message.Contains((-2147204094).ToString("x8")))
                {
                    _lastError = "Invalid password.";
                }
                else if (finalException.Message.Contains((-2147204095).ToString()) ||
                         finalException.Message.Contains((-2147204095).ToString("x8")))
                {
                    _lastError = "Invalid user name.";
                }
                else if (finalException.Message.Contains("Error establishing socket to host and port")                )
                {
                    _lastError = "Database access error. Please check that the database server is up and running. See logs for details.";
                }
                else if (username == null)
                {
                    _lastError = "Invalid user name or password.";
                }
                else
                {
                    _lastError = "See logs for details.";
                }
            }
            catch (ALDBAccessException alex)
            {
                // exception stays null on this path, so the finally block logs and reports only if
                // _lastError already holds text from an earlier step.
                this.ShowALDBAccessException(alex);
                return false;

            }
            catch (Exception ex)
            {
                exception = ex;
                _lastErrorSource = ex.Source;

                // Exceptions whose Source is exactly "ALPreReqFailException" keep whatever
                // _lastError already holds; every other source gets the generic message.
                if ((string.IsNullOrEmpty(ex.Source)) || (ex.Source.CompareTo("ALPreReqFailException") != 0))
                {
                    _lastError = "See logs for details.";
                }
            }
            finally
            {
                // Runs on every exit, including the early returns. An early return that set
                // _lastError, such as an unsupported version, therefore also writes a failure
                // entry to the log and the report.
                if (!string.IsNullOrEmpty(_lastError) || exception != null)
                {
                    if (!(exception is ALDBAccessException))
                    {
                        Log.WriteLine(this, "Failed connecting to " + Name + ". Error source: {0}", this._lastErrorSource, exception);
                        this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to " + Name + ". {0}", this._lastError);
                    }
                }
            }

            // Reached only after the PortalException or general catch blocks, so bConnected is
            // still false here.
            return bConnected;
        }
       
        public sealed override void Close()
        {
            // The base class is closed first; the local references are then dropped, so
            // IsConnected becomes false and the cached catalog and internal session are not
            // reused.
            base.Close();
            this._ptsession = (IPTSession)null;
            this._ptcatalog = (IPTCatalog)null;
            this._internalSession = (InternalSession)null;
        }

        protected sealed override void GetPortalProperties()
        {
            // The exporter parameter takes priority; the settings manager value is used only when
            // the parameter is null or empty.
            this._portalDBUser = base.GetParamValue("PortalDBUser");
            if (!string.IsNullOrEmpty(this._portalDBUser))
                return;
            this._portalDBUser = this._settingsManager.PortalDBUser;
        }

        /// <summary>
        /// Fills the Collaboration name, login and host, and adds the first candidate prefix. If
        /// the user or database is missing, or the host is missing on SQL Server, each empty value
        /// is filled from the settings manager while given values are kept. Only when every needed
        /// value came from the parameters is that source logged.
        /// </summary>
        private void FindCollabDBSchemaFromConfig()
        {
            string collabDb = this.GetParamValue("CollabDBName");
            string collabDBUser = this.GetParamValue("CollabDBUser");
            string collabDBHostName = this.GetParamValue("CollabDBHostName");
            bool hasEmptyVal = false;
            if (string.IsNullOrEmpty(collabDBUser) || string.IsNullOrEmpty(collabDb))
                hasEmptyVal = true;
            // The host matters only for SQL Server connection strings, so a missing host is
            // ignored on Oracle.
            if (string.IsNullOrEmpty(collabDBHostName) && InternalSession.GetDatabaseService().IsMSSQL())
                hasEmptyVal = true;
            if (hasEmptyVal)
            {
                if (string.IsNullOrEmpty(collabDBUser))
                    collabDBUser = this._settingsManager.CollabLogin;
                if (string.IsNullOrEmpty(collabDb))
                    collabDb = this._settingsManager.CollabDB;
                if (string.IsNullOrEmpty(collabDBHostName))
                    collabDBHostName = this._settingsManager.CollabDBHostName;
            }
            else
            {
                // The Oracle message omits the host, since Oracle connections here are built
                // without one.
                string logMsg;
                if (InternalSession.GetDatabaseService().IsOracle())
                {
                    logMsg = string.Format("Collaboration database name '{0}' and user name '{1}' read from exporter configuration file (TalnelioExporter.exe.config).", collabDb, collabDBUser);
                }
                else
                {
                    logMsg = string.Format("Collaboration database name '{0}' , user name '{1}' and host name '{2}' read from exporter configuration file (TalnelioExporter.exe.config).", collabDb, collabDBUser, collabDBHostName);
                }
                Log.WriteLine(LogLevel.Debug, this, logMsg);
                this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg);
            }
            // These fields are written before any prefix test, so the connection strings and grant
            // helpers later use the same values as the prefix.
            this._collabDB = collabDb;
            this._collabLogin = collabDBUser;
            this._collabDBHostName = collabDBHostName;

            //build collab db schema from database settings
            string dbSchemaFromConfig;
            // On Oracle the prefix is the user schema alone. Elsewhere it is database, then user.
            // For example, database "Collab" with user "dbo" gives "Collab.dbo.".
            if (InternalSession.GetDatabaseService().IsOracle())
            {
                dbSchemaFromConfig = collabDBUser + ".";
            }
            else
            {
                dbSchemaFromConfig = collabDb + "." + collabDBUser + ".";
            }
            this._collabSchemaList.Add(dbSchemaFromConfig);
            string eLogMessage = string.Format("Collaboration DB schema built from configuration: '{0}'", dbSchemaFromConfig);
            Log.WriteLine(LogLevel.Debug, this, eLogMessage);
            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, eLogMessage);

            // The settings-manager alias is consulted only when values were missing and the
            // database is SQL Server. When the LinkedDatabaseAlias parameter is set, this block
            // adds nothing; FindCollabSchemaFromLinkDBAlias covers that case.
            if (hasEmptyVal && InternalSession.GetDatabaseService().IsMSSQL())
            {
                //build collab db schema from linked database
                string linkedDatabaseSchema = this.GetParamValue("LinkedDatabaseAlias");
                if (string.IsNullOrEmpty(linkedDatabaseSchema))
                {
                    linkedDatabaseSchema = this._settingsManager.LinkedDatabaseAlias;
                    if (!string.IsNullOrEmpty(linkedDatabaseSchema))
                    {
                        // Keeps the text after the first dot. For example, alias "srv.x.y." with
                        // database "Collab" gives "Collab.x.y.". No dot is appended, so the alias
                        // itself must end with one for the table name to join correctly.
                        string linkedDBAlias = linkedDatabaseSchema.Substring(linkedDatabaseSchema.IndexOf(".", StringComparison.OrdinalIgnoreCase) + 1);
                        dbSchemaFromConfig = collabDb + "." + linkedDBAlias;
                        if (!this._collabSchemaList.Contains(dbSchemaFromConfig))
                            this._collabSchemaList.Add(dbSchemaFromConfig);
                        eLogMessage = string.Format("Collaboration DB schema built from LinkedDatabaseAlias: '{0}'", dbSchemaFromConfig);
                        Log.WriteLine(LogLevel.Debug, this, eLogMessage);
                        this._executionReport.AddEntry(ExecutionReportEntryType.INFO, eLogMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a prefix built from the LinkedDatabaseAlias exporter parameter. It relies on
        /// _collabDB having been set by FindCollabDBSchemaFromConfig, so it must run after that
        /// method.
        /// </summary>
        private void FindCollabSchemaFromLinkDBAlias()
        {
            //build collab db schema from exporter config file
            string linkedDatabaseSchema = this.GetParamValue("LinkedDatabaseAlias");
            if (string.IsNullOrEmpty(linkedDatabaseSchema))
                return;
            // Same trimming rule as the settings-manager alias: the text after the first dot is
            // kept, or the whole value when there is no dot.
            string linkedDBAlias = linkedDatabaseSchema.Substring(linkedDatabaseSchema.IndexOf(".", StringComparison.OrdinalIgnoreCase) + 1);
            string dbSchemaFromConfig = this._collabDB + "." + linkedDBAlias;
            // Duplicates are skipped, so each distinct prefix is tested once.
            if (!this._collabSchemaList.Contains(dbSchemaFromConfig))
                this._collabSchemaList.Add(dbSchemaFromConfig);
            Log.WriteLine(LogLevel.Debug, this, "Collaboration linked-database-alias '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", linkedDatabaseSchema);
            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, "Collaboration linked-database-alias '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", linkedDatabaseSchema);
            string eLogMessage = string.Format("Collaboration DB schema built from linked-database-alias: '{0}'", dbSchemaFromConfig);
            Log.WriteLine(LogLevel.Debug, this, eLogMessage);
            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, eLogMessage);
        }

        /// <summary>
        /// Asks the Collaboration database itself which schema owns cscalitemsecurity, connecting
        /// with the Collaboration login and the password from the custom options. When no owner is
        /// returned, no candidate is added.
        /// </summary>
        private void FindCollabSchemaFromMSSQLDatabase()
        {
            // The database name is embedded as a quoted literal, so each single quote is doubled.
            // For example, a name a'b becomes a''b.
            string strSQL = string.Format("SELECT table_schema FROM information_schema.tables WHERE table_catalog = '{0}' AND table_name = 'cscalitemsecurity'", EscapeSqlLiteral(this._collabDB));
            Log.WriteLine(LogLevel.ERROR, this, "Starting to get TABLE_SCHEMA from Collaboration database using query: '{0}'", strSQL);
            string tableOwner = this.GetTableOwnerFromMSSQL(this.GetCollabDBConnectionStringMSSQL(), strSQL);
            if (string.IsNullOrEmpty(tableOwner))
                return;
            string dbSchemaFromTableOwner = this._collabDB + "." + tableOwner + ".";
            if (!this._collabSchemaList.Contains(dbSchemaFromTableOwner))
                this._collabSchemaList.Add(dbSchemaFromTableOwner);
            string eLogMessage = string.Format("Collaboration DB schema built from owner of table: '{0}'", dbSchemaFromTableOwner);
            Log.WriteLine(LogLevel.Debug, this, eLogMessage);
            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, eLogMessage);
        }

        /// <summary>
        /// Runs a probe query on each candidate through the portal internal session, so it tests
        /// both the prefix and the portal user's rights. The first prefix that runs without an
        /// exception is stored. An empty list, or a list where every probe fails, leaves the schema
        /// null and returns false.
        /// </summary>
        private bool TestAndSetCollabSchemas()
        {
            foreach (string schemaFromConfig in this._collabSchemaList)
            {
                // The pause check comes before each database round trip, so a paused export stops
                // between probes.
                if (this._psi.PausedSignaled)
                    this.WaitOne();
                // The rows are never read; only whether the statement can be opened matters.
                string strQuery = "SELECT roleid, accesslevel FROM " + schemaFromConfig + "cscalitemsecurity WHERE objectid = 1";
                try
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Testing collab DB schema: '{0}'", schemaFromConfig);
                    this.ExecuteInternalSessionQuery(strQuery);
                    Log.WriteLine(LogLevel.ERROR, this, "Test successful with collab DB schema: '{0}'", schemaFromConfig);
                    this._dbCollabSchema = schemaFromConfig;
                    return true;
                }
                catch (Exception ex)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed to execute SQL query: '{0}' using schema '{1}'", strQuery, schemaFromConfig, ex);
                }
            }
            this._dbCollabSchema = null;
            return false;
        }

        /// <summary>
        /// Finds and tests the prefixes and, when the grant option is set and every test failed,
        /// tries to grant SELECT rights and tests again. NotWarnOnCollabDBAccessErr makes each
        /// problem throw ALDBAccessException only the first time. Once the flag is set, later calls
        /// log instead of throwing.
        /// </summary>
        private bool SetCollabDBSchema()
        {
            this.FindCollabDBSchemas();
            //Test on collaboration DB schema. 
            bool testStatus = this.TestAndSetCollabSchemas();
           
            // Granting is attempted only when the test failed and the grant-permission option is
            // chosen; otherwise the code skips straight to the final failure handling.
            if (!testStatus && this._customOptions.GrantPermissionOnCollabTables)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Checking mandatory parameters for granting permission on Collaboration tables.");
                string errMessage;
                // Missing parameters throw on the first run. On later runs the error is only
                // logged, and the grant attempt still proceeds.
                if (!this.CollabMandatoryParametersProvided(out errMessage))
                {
                    if (!this._customOptions.NotWarnOnCollabDBAccessErr)
                    {
                        this._customOptions.NotWarnOnCollabDBAccessErr = true;
                        throw new ALDBAccessException(errMessage + " Please refer to " + this.Name + " Exporter Guide for more details on how to grant this. You can still continue but unless this is resolved, Collaboration contents including those published to Knowledge Directory will not be exported.");
                    }
                    Log.WriteLine(LogLevel.ERROR, this, errMessage);
                }
                // Granting needs the Collaboration database password from the custom options;
                // without it, the first run throws.
                if (string.IsNullOrEmpty(this._customOptions.CollabDBPassword))
                {
                    if (!this._customOptions.NotWarnOnCollabDBAccessErr)
                    {
                        this._customOptions.NotWarnOnCollabDBAccessErr = true;
                        errMessage = "Grant permission on Collaboration tables to portal user option is selected but collaboration database pasword is not provided. Please refer to " + this.Name + " Exporter Guide for more details on how to set database password. Unless it is supplied, required permission cannot be granted to Portal database user on Collaboration tables.";
                        throw new ALDBAccessException(errMessage + " You can still continue but unless this is resolved, Collaboration contents including those published to Knowledge Directory will not be exported.");
                    }
                    Log.WriteLine(LogLevel.ERROR, this, errMessage);
                }
                Log.WriteLine(LogLevel.ERROR, this, "Portal database user '{0}' does not have select permission on Collaboration tables. Trying to grant the permission to Portal database user.", this._portalDBUser);
                // Stops without granting when the warning flag is still unset and no password is
                // given.
                if (!this._customOptions.NotWarnOnCollabDBAccessErr && string.IsNullOrEmpty(this._customOptions.CollabDBPassword))
                    return false;
                // A successful grant is followed by a second round of prefix tests; testStatus
                // reflects only that retest.
                if (this.GrantCollabPermissionToPortalUser(out errMessage))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Test collab schema after granting permission to portal database user.");
                    testStatus = this.TestAndSetCollabSchemas();
                }
                else
                {
                    // A failed grant throws on the first occurrence; afterwards it is only
                    // reported, and false is returned.
                    if (!this._customOptions.NotWarnOnCollabDBAccessErr)
                    {
                        this._customOptions.NotWarnOnCollabDBAccessErr = true;
                        throw new ALDBAccessException(errMessage + " Please refer to " + this.Name + "  Exporter Guide for more details on how to grant this. You can still continue but unless this is resolved, Collaboration contents including those published to Knowledge Directory will not be exported.");
                    }
                    this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to grant permission on Collaboration tables to Portal database user.");
                    return false;
                }
            }
            // Final handling when no prefix works. Without the grant option, the first occurrence
            // just sets the flag and returns false with no message. With the option, it throws.
            // Once the flag is set, failures are logged and reported.
            if (!testStatus)
            {
                if (!this._customOptions.NotWarnOnCollabDBAccessErr)
                {
                    if (!this._customOptions.GrantPermissionOnCollabTables)
                    {
                        this._customOptions.NotWarnOnCollabDBAccessErr = true;
                        return false;
                    }
                    this._customOptions.NotWarnOnCollabDBAccessErr = true;
                    ALDBAccessException accessException = new ALDBAccessException("Failed connecting to Collaboration database '" + this._collabDB + "' as Portal database user. The user does not have required privilege on the Collaboration database. Please refer to " + this.Name + " Exporter Guide for more details on how to grant this. You can still continue but unless this is resolved, Collaboration contents including those published to Knowledge Directory will not be exported.");
                    Log.WriteLine(LogLevel.ERROR, this, "Failed to connect to Collaboration database '{0}' as user Portal database user.", this._collabDB);
                    throw accessException;
                }
                Log.WriteLine(LogLevel.ERROR, this, "Failed to connect to Collaboration database '{0}' as user Portal database user.", this._collabDB);
                this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed connecting to Collaboration database. See logs for details.");
            }
            return testStatus;
        }

        /// <summary>
        /// The order sets the test priority: first the configured values, then, on SQL Server only,
        /// the owner read from information_schema, and last the linked-database alias parameter.
        /// </summary>
        private void FindCollabDBSchemas()
        {
            this.FindCollabDBSchemaFromConfig(); //find collab schema from exporter config file   
            if (!InternalSession.GetDatabaseService().IsMSSQL())
                return;
            this.FindCollabSchemaFromMSSQLDatabase();  //find collab schema from collab mssql database       
            this.FindCollabSchemaFromLinkDBAlias(); // find collab schema from collaboration config                                 
        }

        /// <summary>
        /// Executes a SQL query against using the current internal session.
        /// </summary>
        /// <param name="strQuery"></param>
        private void ExecuteInternalSessionQuery(string strQuery)
        {
            // Only opening the cursor is needed. A missing table or a missing permission surfaces
            // as an exception, which the prefix tests catch.
            IPTCursor cursor = null;
            cursor = this.GetInternalSession().CreateCursor(strQuery);
            cursor.Open(1);
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The password comes from the custom options, not the configuration, so it may be empty
        /// when no grant was requested.
        /// </summary>
        private string GetCollabDBConnectionStringMSSQL()
        {
            return this.GetSQLConnctionString(this._collabDBHostName, this._collabDB, this._collabLogin, this._customOptions.CollabDBPassword);
        }

        private string GetCollabDBConnectionStringOracle()
        {
            return this.GetOracleConnectionString(this._collabDB, this._collabLogin, this._customOptions.CollabDBPassword);
        }

        /// <summary>
        /// Produces a SqlClient-style string. For example, host "h", database "d", login "u" and
        /// password "p" give Data Source=h;Initial Catalog=d;User Id=u;Password=p;.
        /// </summary>
        private string GetSQLConnctionString(string dbHostName, string dbName, string login, string password)
        {
            return string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};", dbHostName, dbName, login, password);
        }

        /// <summary>
        /// For Oracle the database name is used as the data source, and no host is included.
        /// </summary>
        private string GetOracleConnectionString(string dbName, string userId, string password)
        {
            return string.Format("Data Source={0};User Id={1};Password={2};", dbName, userId, password);
        }

        /// <summary>
        /// Connects as the Collaboration login and grants SELECT on the Collaboration tables to the
        /// portal database user. On SQL Server, owner-qualified statements are tried first; the
        /// unqualified set runs only if any statement in the first set failed. errMessage reflects
        /// the last attempt.
        /// </summary>
        private bool GrantCollabPermissionToPortalUser(out string errMessage)
        {
            // The portal database vendor decides the dialect; the Collaboration database is
            // assumed to use the same vendor.
            if (InternalSession.GetDatabaseService().IsOracle())
                return this.ExecuteQuery(this.GetCollabDBConnectionStringOracle(), (ICollection<string>)this.GrantQueriesForCollabTable(this._portalDBUser), this._collabDB, out errMessage);
            string connectionString = this.GetCollabDBConnectionStringMSSQL();
            // The || short-circuits, so the unqualified grants run only when the owner-qualified
            // batch did not fully succeed.
            return this.ExecuteQuery(connectionString, (ICollection<string>)this.GrantQueriesForCollabTable(this._collabLogin, this._portalDBUser), this._collabDB, out errMessage) || this.ExecuteQuery(connectionString, (ICollection<string>)this.GrantQueriesForCollabTable(this._portalDBUser), this._collabDB, out errMessage);
        }

        private string GetPublisherDBConnectionStringOracle()
        {
            return this.GetOracleConnectionString(this._publisherDB, this._publisherLogin, this._customOptions.PublisherDBPassword);
        }

        private string GetPublisherDBConnectionStringMSSQL()
        {
            return this.GetSQLConnctionString(this._publisherDBHostName, this._publisherDB, this._publisherLogin, this._customOptions.PublisherDBPassword);
        }

        /// <summary>
        /// Grants SELECT on pcsdirectory to the portal database user. On SQL Server it first tries
        /// the owner-qualified form (for example, login "pub" gives "grant select on
        /// pub.pcsdirectory to …") and falls back to the unqualified statement.
        /// </summary>
        private bool GrantPublisherPermissionToPortalUser(out string errMessage)
        {
            bool ret;
            if (InternalSession.GetDatabaseService().IsOracle())
            {
                string connectionString = this.GetPublisherDBConnectionStringOracle();
                string[] strQuery = new string[1]
                  {
          string.Format("grant select on pcsdirectory  to {0}", this._portalDBUser)
                  };
                ret = this.ExecuteQuery(connectionString, (ICollection<string>)strQuery, this._publisherDB, out errMessage);
                return ret;
            }
            // The portal database vendor, not _publisherDBVendor, chooses the handler and the
            // statement form.
            string connectionString1 = this.GetPublisherDBConnectionStringMSSQL();
            string[] strQuery1 = new string[1]
              {
        string.Format("grant select on {0}.pcsdirectory  to {1}", this._publisherLogin, this._portalDBUser)
              };
            ret = this.ExecuteQuery(connectionString1, (ICollection<string>)strQuery1, this._publisherDB, out errMessage);
            // The same one-element array is reused, with its statement replaced by the unqualified
            // form before the retry.
            if (!ret)
            {
                strQuery1[0] = string.Format("grant select on pcsdirectory  to {0}", this._portalDBUser);
                ret = this.ExecuteQuery(connectionString1, (ICollection<string>)strQuery1, this._publisherDB, out errMessage);
            }
            return ret;
        }

        /// <summary>
        /// The statements qualify each table with the owning login. ExecuteQuery compares its
        /// success count with the array length, so every entry must run successfully for the batch
        /// to count as granted.
        /// </summary>
        private string[] GrantQueriesForCollabTable(string collabDBUser, string portalDBUser)
        {
            // The array size must equal the number of entries listed; otherwise the initializer
            // does not compile.
            return new string[24]
              {
         string.Format("grant select on {0}.cscalitemsecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.cscalitemsecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csprojects to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csprojectfolder to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csfolders to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csfiles to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csfilehistory to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csschedules to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.cscalendaritems to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.cstasklisthistory to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csforum to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csforummessage to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csprojectsecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csfoldersecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csfilesecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csforumsecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csschedsecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.cscalitemsecurity to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csrolemembership to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csroles to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.cstaskassignment to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csdiscussionmoderators to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csannouncements to {1}", collabDBUser, portalDBUser) ,
        string.Format("grant select on {0}.csobjectreference to {1}", collabDBUser, portalDBUser)
              };
        }

        /// <summary>
        /// Same table list without an owner qualifier, for a login whose default schema already
        /// holds the tables, or for Oracle, where the connection user owns them.
        /// </summary>
        private string[] GrantQueriesForCollabTable(string portalDBUser)
        {
            return new string[24]
              {
         string.Format("grant select on cscalitemsecurity to {0}", portalDBUser) ,
         string.Format("grant select on cscalitemsecurity to {0}", portalDBUser) ,
         string.Format("grant select on csprojects to {0}", portalDBUser) ,
         string.Format("grant select on csprojectfolder to {0}", portalDBUser) ,
         string.Format("grant select on csfolders to {0}", portalDBUser) ,
         string.Format("grant select on csfiles to {0}", portalDBUser) ,
         string.Format("grant select on csfilehistory to {0}", portalDBUser) ,
         string.Format("grant select on csschedules to {0}", portalDBUser) ,
         string.Format("grant select on cscalendaritems to {0}", portalDBUser) ,
         string.Format("grant select on cstasklisthistory to {0}", portalDBUser) ,
         string.Format("grant select on csforum to {0}", portalDBUser) ,
         string.Format("grant select on csforummessage to {0}", portalDBUser) ,
         string.Format("grant select on csprojectsecurity to {0}", portalDBUser) ,
         string.Format("grant select on csfoldersecurity to {0}", portalDBUser) ,
         string.Format("grant select on csfilesecurity to {0}", portalDBUser) ,
         string.Format("grant select on csforumsecurity to {0}", portalDBUser) ,
         string.Format("grant select on csschedsecurity to {0}", portalDBUser) ,
         string.Format("grant select on cscalitemsecurity to {0}", portalDBUser) ,
         string.Format("grant select on csrolemembership to {0}", portalDBUser) ,
         string.Format("grant select on csroles to {0}", portalDBUser) ,
         string.Format("grant select on cstaskassignment to {0}", portalDBUser) ,
         string.Format("grant select on csdiscussionmoderators to {0}", portalDBUser) ,
         string.Format("grant select on csannouncements to {0}", portalDBUser) ,
         string.Format("grant select on csobjectreference to {0}", portalDBUser)
              };
        }

        /// <summary>
        /// Opens one connection for the detected vendor and runs each statement separately. A
        /// failing statement is logged and skipped, so later grants still run. It returns true only
        /// when every statement succeeded; an empty collection also counts as success, since zero
        /// equals zero. A failure to open the connection is caught by the outer block and turned
        /// into a descriptive message.
        /// </summary>
        private bool ExecuteQuery(string connectionString, ICollection<string> strQuery, string databaseName, out string errMessage)
        {
            bool ret = false;
            int executionCount = 0;
            try
            {
                // The portal database service decides the handler type for every connection string
                // passed in, whether it targets Collaboration or Publisher.
                if (InternalSession.GetDatabaseService().IsOracle())
                {
                    using (AL6OracleDBHandler dbHandler = new AL6OracleDBHandler(connectionString))
                    {
                        foreach (string query in (IEnumerable<string>)strQuery)
                        {
                            try
                            {
                                if (this._psi.PausedSignaled)
                                    this.WaitOne();
                                dbHandler.ExecuteNonQuery(query);
                                ++executionCount;
                                Log.WriteLine(LogLevel.ERROR, this, "Successfully executed query: '{0}'", query);
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Failed to execute query: '{0}'", new object[2]
                                {
                  query,
                  ex
                                });
                            }
                        }
                    }
                }
                else
                {
                    using (AL6SQLDBHandler dbHandler = new AL6SQLDBHandler(connectionString))
                    {
                        foreach (string query in (IEnumerable<string>)strQuery)
                        {
                            try
                            {
                                dbHandler.ExecuteNonQuery(query);
                                ++executionCount;
                                Log.WriteLine(LogLevel.ERROR, this, "Successfully executed query: '{0}'", query);
                            }
                            catch (Exception ex)
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Failed to execute query: '{0}'", new object[2]
                                {
                  query,
                  ex
                                });
                            }
                        }
                    }
                }
                // Partial success counts as failure. For example, 23 of 24 grants succeeding
                // yields false with the generic "Failed to grant permission" message.
                if (executionCount == strQuery.Count)
                {
                    ret = true;
                    errMessage = "";
                }
                else
                    errMessage = string.Format("Failed to grant permission on tables of '{0}' database to Portal database user '{1}'.", databaseName, this._portalDBUser);
            }
            catch (Exception ex)
            {
                // The error message starts with the database and portal user, then gets a reason
                // chosen from known Oracle or SQL Server error texts, or the raw exception
                // message.
                errMessage = "Unable to grant required SELECT permission on '" + databaseName + "' database tables to Portal database user '" + this._portalDBUser + "'. \r\nReason: ";
                // ORA-01017 and the SQL Server "Login failed" text are both reported as bad
                // credentials; ORA-12154 is reported as a bad Oracle SID.
                if (ex.Message.Contains("ORA-01017") || ex.Message.Contains("Login failed for user"))
                {
                    errMessage = errMessage + "Invalid username or password.";
                }
                else if (ex.Message.Contains("ORA-12154"))
                {
                    errMessage = errMessage + "Invalid Oracle SID (TNS Name).";
                }
                else
                {
                    errMessage = errMessage + ex.Message;
                }
                Log.WriteLine(LogLevel.ERROR, this, errMessage + " Failed opening database connection.", ex);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Mirrors SetCollabDBSchema for the Publisher tables. It returns nothing; instead it
        /// leaves _dbPublisherSchema null on every failure path and a tested prefix on success.
        /// NotWarnOnPublisherDBAccessErr limits each thrown ALDBAccessException to the first
        /// occurrence.
        /// </summary>
        private void SetPublisherDBSchema(string publisherInstallationPath)
        {
            // Candidates come from the configuration or properties file, plus the SQL Server table
            // owner when the vendor is SQLServer.
            this.FindPublisherDBSchemas(publisherInstallationPath);
            bool testStatus = this.TestAndSetPublisherSchema();
            // The grant branch runs only when the test failed and the Publisher grant option is
            // chosen.
            if (!testStatus && this._customOptions.GrantPermissionOnPubliserTables)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Checking mandatory parameters for granting permission on Publisher table.");
                string errMessage;
                if (!this.PublisherMandatoryParametersProvided(publisherInstallationPath, out errMessage))
                {
                    if (!this._customOptions.NotWarnOnPublisherDBAccessErr)
                    {
                        this._customOptions.NotWarnOnPublisherDBAccessErr = true;
                        throw new ALDBAccessException(errMessage + " Please refer to " + this.Name + " Exporter Guide for more details on how to grant this. You can still continue but unless this is resolved, Knowledge Directory documents published from Publisher will not be exported.");
                    }
                    Log.WriteLine(LogLevel.ERROR, this, errMessage);
                }
                if (string.IsNullOrEmpty(this._customOptions.PublisherDBPassword))
                {
                    if (!this._customOptions.NotWarnOnPublisherDBAccessErr)
                    {
                        this._customOptions.NotWarnOnPublisherDBAccessErr = true;
                        errMessage = "Grant permission on Publisher tables to portal user option is selected but Publisher database password is not provided. Please refer to " + this.Name + " Exporter Guide for more details on how to set database password. Unless it is supplied, required permission cannot be granted to  Portal database user on Publisher tables.";
                        ALDBAccessException ex = new ALDBAccessException(errMessage + " You can still continue but unless this is resolved, Knowledge Directory documents published from Publisher will not be exported.");
                        this._customOptions.NotWarnOnPublisherDBAccessErr = true;
                        throw ex;
                    }
                    Log.WriteLine(LogLevel.ERROR, this, errMessage);
                }
                Log.WriteLine(LogLevel.ERROR, this, "Portal database user '{0}' does not have select permission on Publisher tables. Trying to grant the permission to Portal database user.", this._portalDBUser);
                // Stops without granting and clears the schema while the flag is unset and no
                // password is available.
                if (!this._customOptions.NotWarnOnPublisherDBAccessErr && string.IsNullOrEmpty(this._customOptions.PublisherDBPassword))
                {
                    this._dbPublisherSchema = null;
                    return;
                }
                // After a successful grant the prefixes are tested again, and testStatus reflects
                // only that retest.
                if (this.GrantPublisherPermissionToPortalUser(out errMessage))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Testing Publisher schema after granting permission to portal database user.");
                    testStatus = this.TestAndSetPublisherSchema();
                }
                else
                {
                    if (!this._customOptions.NotWarnOnPublisherDBAccessErr)
                    {
                        this._customOptions.NotWarnOnPublisherDBAccessErr = true;
                        throw new ALDBAccessException(errMessage + " Please refer to " + this.Name + " Exporter Guide for more details on how to grant this. You can still continue but unless this is resolved, Knowledge Directory documents published from Publisher will not be exported.");
                    }
                    Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Publisher database schema.");
                    this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed retrieving Publisher database schema. See logs for details.");
                }
            }
            // A tested prefix has already been stored by TestAndSetPublisherSchema, so nothing
            // remains to do.
            if (testStatus)
                return;
            // Without the grant option, the first failure is silent apart from setting the flag;
            // with it, the first failure throws. After the flag is set, failures are logged and
            // reported.
            if (!this._customOptions.NotWarnOnPublisherDBAccessErr)
            {
                if (!this._customOptions.GrantPermissionOnPubliserTables)
                {
                    this._customOptions.NotWarnOnPublisherDBAccessErr = true;
                    this._dbPublisherSchema = null;
                }
                else
                {
                    this._customOptions.NotWarnOnPublisherDBAccessErr = true;
                    throw new ALDBAccessException("Failed connecting to Publisher database. This may either be because the database is down or Portal database user does not have required privilege on the database. Please refer to " + this.Name + " Exporter Guide for more details on how to grant this. You can still continue but unless this is resolved, Knowledge Directory documents published from Publisher will not be exported.");
                }
            }
            else
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Publisher database schema.");
                this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed retrieving Publisher database schema. See logs for details.");
                this._dbPublisherSchema = null;
            }
        }

        private void FindPublisherDBSchemas(string publisherInstallationPath)
        {
            this.FindPublisherDBSchemaFromConfig(publisherInstallationPath);//find publisher schemas from exporter config file   
            // The information_schema lookup only makes sense for SQL Server, so an empty or other
            // vendor stops after the configured candidate.
            if (string.IsNullOrEmpty(this._publisherDBVendor) || string.Compare(this._publisherDBVendor, "SQLServer", true) != 0)
                return;
            this.FindPublisherSchemaFromMSSQLDatabase();  //find publisher schema from publisher mssql database         
        }

        /// <summary>
        /// Gathers the Publisher name, login, vendor and host, and adds one candidate prefix. When
        /// all the needed parameters are present they are used as given. Otherwise, values are read
        /// from the Publisher properties file under the install path. If the install path is empty
        /// as well, the method returns without adding a candidate, so the later test fails on an
        /// empty list.
        /// </summary>
        private void FindPublisherDBSchemaFromConfig(string publisherInstallationPath)
        {
            string publisherDB = this.GetParamValue("PublisherDBName");
            string publisherDBUserName = this.GetParamValue("PublisherDBUserName");
            string publisherDBVendor = this.GetParamValue("PublisherDBVendor");
            string publisherDBHostName = this.GetParamValue("PublisherDBHostName");
            bool hasEmptyVal = false;
            // The vendor comparison is case-insensitive. A null or empty vendor gives false here,
            // so the host is then treated as required.
            bool isOracle = string.Compare(publisherDBVendor, "Oracle", true) == 0;
            // User, vendor and database are always required; the host is required only when the
            // vendor is not Oracle.
            if (string.IsNullOrEmpty(publisherDBUserName) || string.IsNullOrEmpty(publisherDBVendor) || string.IsNullOrEmpty(publisherDB))
            {
                hasEmptyVal = true;
            }
            else if (string.IsNullOrEmpty(publisherDBHostName) && !isOracle)
            {
                hasEmptyVal = true;
            }
            // Without an install path there is no properties file to fall back on, so nothing is
            // stored or added.
            if (string.IsNullOrEmpty(publisherInstallationPath) && hasEmptyVal)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Publisher is probably not installed on this machine. Exporter could not automatically detect settings for the Publisher. Publisher (if one is installed and connected to this portal) parameters will need to be configured in exporter configuration file (TalnelioExporter.exe.config) in the " + this.Name + " exporter installation directory to enable the exporter to extract contents from it.");
                return;
            }
            else
            {
                if (hasEmptyVal)
                {
                    // Properties are read only when values are missing. If the file does not
                    // exist, the parameter values (possibly empty) are still stored and used to
                    // build the prefix.
                    string publisherDatabaseSettingsFilePath = Path.Combine(publisherInstallationPath, "settings/config/database.content.properties");
                    if (File.Exists(publisherDatabaseSettingsFilePath))
                    {
                        this._executionReport.AddEntry(ExecutionReportEntryType.INFO, "Retrieving Publisher database schema.");
                        //read properties from the file
                        using (StreamReader streamReander = new StreamReader(publisherDatabaseSettingsFilePath))
                        {
                            // Reads line by line and skips lines starting with "#". A value is the
                            // text after the key and "=". For example, a ConnectionUser line
                            // ending in "=pub" yields "pub". Keys found in the file overwrite the
                            // parameter values.
                            while (streamReander.Peek() >= 0)
                            {
                                if (this._psi.PausedSignaled)
                                    this.WaitOne();
                                string srLine = streamReander.ReadLine();
                                if (!srLine.StartsWith("#"))
                                {
                                    // Substring assumes the line starts with the key, since the
                                    // key's length plus one is skipped.
                                    if (srLine.Contains("com.plumtree.content.rdbms.ConnectionUser"))
                                        publisherDBUserName = srLine.Substring("com.plumtree.content.rdbms.ConnectionUser=".Length);
                                    // A vendor of "oracle" in any letter case sets isOracle. The
                                    // flag is never set back to false, so an Oracle vendor from
                                    // the parameters stays in effect.
                                    if (srLine.Contains("com.plumtree.content.rdbms.DatabaseVendor"))
                                    {
                                        if (string.Compare(srLine.Substring("com.plumtree.content.rdbms.DatabaseVendor=".Length), "oracle", StringComparison.InvariantCultureIgnoreCase) == 0)
                                            isOracle = true;
                                        publisherDBVendor = srLine.Substring("com.plumtree.content.rdbms.DatabaseVendor=".Length);
                                    }
                                    if (srLine.Contains("com.plumtree.content.rdbms.ConnectionDatabase"))
                                        publisherDB = srLine.Substring("com.plumtree.content.rdbms.ConnectionDatabase=".Length);
                                    // The host is read only while isOracle is false, so a host
                                    // line that comes after an Oracle vendor line is ignored.
                                    if (!isOracle && srLine.Contains("com.plumtree.content.rdbms.ConnectionHost"))
                                        publisherDBHostName = srLine.Substring("com.plumtree.content.rdbms.ConnectionHost=".Length);
                                }
                            }
                            string logMsg;
                            if (isOracle)
                            {
                                logMsg = string.Format("Publisher DB name '{0}' , user name '{1}' and DBVendor '{2}' read from database settings file '{3}'.", publisherDB, publisherDBUserName, publisherDBVendor, publisherDatabaseSettingsFilePath);
                            }
                            else
                            {
                                logMsg = string.Format("Publisher DB name '{0}' , user name '{1}' , DBVendor '{2}' and DBHost '{3}' read from database settings file '{4}'.", publisherDB, publisherDBUserName, publisherDBVendor, publisherDBHostName, publisherDatabaseSettingsFilePath);
                            }
                            Log.WriteLine(LogLevel.Debug, this, logMsg);
                            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg);
                        }
                    }
                }
                else
                {
                    string logMsg;
                    if (isOracle)
                    {
                        logMsg = string.Format("Publisher database user name '{0}' and host name '{1}' read from exporter configuration file (TalnelioExporter.exe.config).", publisherDBUserName, publisherDBHostName);
                    }
                    else
                    {
                        logMsg = string.Format("Publisher database name '{0}' , user name '{1}' , host name '{2}' and vendor '{3}' read from exporter configuration file (TalnelioExporter.exe.config).", publisherDB, publisherDBUserName, publisherDBHostName, publisherDBVendor);
                    }
                    Log.WriteLine(LogLevel.Debug, this, logMsg);
                    this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg);
                }
            }
            // The fields are stored whether or not the file supplied every value, so the
            // mandatory-parameter check later sees exactly what was used here.
            this._publisherDB = publisherDB;
            this._publisherLogin = publisherDBUserName;
            this._publisherDBVendor = publisherDBVendor;
            this._publisherDBHostName = publisherDBHostName;
            //build publisher db schema from database settings 
            string dbSchemaFromConfig;
            // On Oracle the prefix is the user schema alone; otherwise it is database, then user.
            // For example, database "Pub" with user "dbo" gives "Pub.dbo.".
            if (isOracle)
            {
                dbSchemaFromConfig = publisherDBUserName + ".";
            }
            else
            {
                dbSchemaFromConfig = publisherDB + "." + publisherDBUserName + ".";
            }
            this._publisherSchemaList.Add(dbSchemaFromConfig);
            string logMsg1 = string.Format("Publisher DB schema built from configuration: '{0}'", dbSchemaFromConfig);
            Log.WriteLine(LogLevel.Debug, this, logMsg1);
            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg1);
        }

        private void FindPublisherSchemaFromMSSQLDatabase()
        {
            // Looks up the schema that owns pcsdirectory in the Publisher catalog, with the
            // database name escaped for the quoted literal.
            string strQuery = string.Format("SELECT table_schema FROM information_schema.tables WHERE table_catalog='{0}' AND table_name='pcsdirectory'", EscapeSqlLiteral(this._publisherDB));
            Log.WriteLine(LogLevel.ERROR, this, "Starting to get TABLE_SCHEMA from Publisher database. The query: '{0}'", strQuery);
            string tableOwner = this.GetTableOwnerFromMSSQL(this.GetPublisherDBConnectionStringMSSQL(), strQuery);
            if (string.IsNullOrEmpty(tableOwner))
                return;
            string dbSchemaFromTableOwner = this._publisherDB + "." + tableOwner + ".";
            if (!this._publisherSchemaList.Contains(dbSchemaFromTableOwner))
                this._publisherSchemaList.Add(dbSchemaFromTableOwner);
            string logMsg = string.Format("Publisher DB schema built from owner of table: '{0}'", dbSchemaFromTableOwner);
            Log.WriteLine(LogLevel.Debug, this, logMsg);
            this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg);
        }

        //Execute the provided query on MSsql database.
        private string GetTableOwnerFromMSSQL(string connectionString, string strQuery)
        {
            // Runs only when the portal database is SQL Server. It returns the first column of the
            // first row, or null when the lookup fails, returns no row, or the database is not SQL
            // Server; errors are logged rather than thrown.
            if (InternalSession.GetDatabaseService().IsMSSQL())
            {
                try
                {
                    using (AL6SQLDBHandler dbHandler = new AL6SQLDBHandler(connectionString, strQuery))
                    {
                        if (dbHandler.OpenRecordSet(1))
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Succeed to execute query: " + strQuery);
                            if (dbHandler.MoveNext())
                            {
                                string tableOwner = Convert.ToString(dbHandler.GetString((short)0));
                                Log.WriteLine(LogLevel.ERROR, this, "TABLE_SCHEMA read from database: " + tableOwner);
                                return tableOwner;
                            }
                            else
                                Log.WriteLine(LogLevel.ERROR, this, "Failed to read TABLE_SCHEMA from database.");
                        }
                        else
                            Log.WriteLine(LogLevel.ERROR, this, "Failed to open recordset to get table_schema.");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed to execute query: " + strQuery, ex);
                }
            }
            return null;
        }

        private bool TestAndSetPublisherSchema()
        {
            // Tries each candidate in order through the portal internal session and keeps the
            // first one whose count query opens. An empty list or all failures leaves the schema
            // null and returns false.
            foreach (string schemaFromConfig in this._publisherSchemaList)
            {
                if (this._psi.PausedSignaled)
                    this.WaitOne();
                // The count itself is never read; the query only checks that the portal user can
                // reach the table through this prefix.
                string strQuery = "SELECT count(*) FROM " + schemaFromConfig + "pcsdirectory";
                try
                {

                    Log.WriteLine(LogLevel.ERROR, this, "Testing Publisher DB database schema: '{0}'", schemaFromConfig);
                    this.ExecuteInternalSessionQuery(strQuery);
                    Log.WriteLine(LogLevel.ERROR, this, "Test successful with Publisher DB schema: '{0}'", schemaFromConfig);
                    this._dbPublisherSchema = schemaFromConfig;
                    this._executionReport.AddEntry(ExecutionReportEntryType.INFO, "Retrieved Publisher database schema: {0}", this._dbPublisherSchema);
                    return true;
                }
                catch (Exception ex)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed to execute SQL query: '{0}'", new object[2]
                    {
            strQuery,
            ex
                    });
                }
            }
            this._dbPublisherSchema = null;
            return false;
        }

        /// <summary>
        /// Checks the Publisher values that a grant needs. When no Publisher install path is known,
        /// it returns true without checking. Missing names are collected with ", " separators and
        /// the final separator is trimmed. For example, a missing vendor and database give
        /// 'PublisherDBVendor, PublisherDBName'.
        /// </summary>
        private bool PublisherMandatoryParametersProvided(string publisherInstallationPath, out string errMessage)
        {
            errMessage = "";
            if (string.IsNullOrEmpty(publisherInstallationPath))
                return true;
            bool hasParams = true;
            string mendatoryParams = "";
            if (string.IsNullOrEmpty(this._publisherDBVendor))
            {
                hasParams = false;
                mendatoryParams += "PublisherDBVendor, ";
            }
            // A host is mandatory only for the SQLServer vendor, matching how the MSSQL connection
            // string is built.
            if (string.Compare(this._publisherDBVendor, "SQLServer", true) == 0 && string.IsNullOrEmpty(this._publisherDBHostName))
            {
                hasParams = false;
                mendatoryParams += "PublisherDBHostName, ";
            }
            if (string.IsNullOrEmpty(this._publisherDB))
            {
                hasParams = false;
                mendatoryParams += "PublisherDBName, ";
            }
            if (string.IsNullOrEmpty(this._publisherLogin))
            {
                hasParams = false;
                mendatoryParams += "PublisherDBUserName, ";
            }
            if (string.IsNullOrEmpty(this._portalDBUser))
            {
                hasParams = false;
                mendatoryParams += "PortalDBUser, ";
            }
            // Substring removes the trailing ", ". It runs only when at least one name was added,
            // so the string is never too short.
            if (!hasParams)
                errMessage = string.Format("Value(s) for '{0}' are not provided in TalnelioExporter.exe.config file. Unless these are supplied, required permission cannot be granted to  Portal database user on Publisher tables.", mendatoryParams.Substring(0, mendatoryParams.Length - 2));
            return hasParams;
        }

        /// <summary>
        /// Same check for Collaboration. It is skipped, returning true, when no Collaboration
        /// product path is registered, and the host is required only on SQL Server.
        /// </summary>
        private bool CollabMandatoryParametersProvided(out string errMessage)
        {
            errMessage = "";
            if (string.IsNullOrEmpty(ConfigPathResolver.GetProductPath("collab")))
                return true;
            bool hasParams = true;
            string mendatoryParams = "";
            if (InternalSession.GetDatabaseService().IsMSSQL() && string.IsNullOrEmpty(this._collabDBHostName))
            {
                hasParams = false;
                mendatoryParams += "CollabDBHostName, ";
            }
            if (string.IsNullOrEmpty(this._collabDB))
            {
                hasParams = false;
                mendatoryParams += "CollabDBName, ";
            }
            if (string.IsNullOrEmpty(this._collabLogin))
            {
                hasParams = false;
                mendatoryParams += "CollabDBUser, ";
            }
            if (string.IsNullOrEmpty(this._portalDBUser))
            {
                hasParams = false;
                mendatoryParams += "PortalDBUser, ";
            }
            if (!hasParams)
                errMessage = string.Format("Value(s) for '{0}' are not provided in TalnelioExporter.exe.config file. Unless these are supplied, required permission cannot be granted to  Portal database user on Collaboration tables.", mendatoryParams.Substring(0, mendatoryParams.Length - 2));
            return hasParams;
        }

        private InternalSession GetInternalSession()
        {
            // Reuses the cached internal session until the base-class expiry time passes. It
            // requires _ptsession to be the concrete PTSession type created in Connect.
            if (this._internalSession == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
                this._internalSession = (_ptsession as PTSession).GetInternalSession();
            return this._internalSession;
        }

        private IPTCatalog GetCatalog()
        {
            // Same expiry rule as the internal session, so catalog and SQL access are refreshed
            // together.
            if (this._ptcatalog == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
                this._ptcatalog = this._ptsession.GetCatalog();
            return this._ptcatalog;
        }

        /// <summary>
        /// Gets the data record set from the database.
        /// </summary>
        /// <param name="strSQL">The SQL statement to execute.</param>
        /// <returns>The data record set.</returns>
        protected sealed override IALRecordSet GetRecordSet(string strSQL)
        {
            // Every record set, whether for the portal, Publisher or Collaboration, runs on the
            // portal internal session; other databases are reached only through the stored schema
            // prefixes.
            return (IALRecordSet)new AL6RecordSet(this.GetInternalSession(), strSQL);
        }

        /// <summary>
        /// Lists the child knowledge directories of a parent whose Href is "KD" followed by a
        /// numeric ID. A child that the parent already holds is reused. Otherwise a new folder is
        /// built with its ID, type, title, dates, owner, description, localisation and target URL.
        /// A failure on one row is reported and the loop moves on; a failure before the loop, such
        /// as a bad Href, is reported once.
        /// </summary>
        protected sealed override void GetSubKnowledgeDirectories(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // The first two characters of the Href are skipped. For example, "KD42" gives
                // folder ID 42.
                IObjectQuery folder = base.GetDocumentFolderManager().GetSubFolders(int.Parse(parent.Href.Substring(2), CultureInfo.InvariantCulture));
                int folderCount = folder.GetRowCount();
                for (int index = 0; index < folderCount; ++index)
                {
                    // A stop signal ends the listing immediately; folders already added stay in
                    // outFolders.
                    if (this._psi.StopSignaled)
                        return;
                    if (this._psi.PausedSignaled)
                        this.WaitOne();
                    string name = "";
                    try
                    {
                        IObjectQueryRow docFolder = folder.GetRow(index);
                        name = docFolder.GetName();
                        string oid = docFolder.GetID().ToString();
                        // Looking up by "KD" plus the ID keeps a folder from being created twice
                        // when the same parent is listed again.
                        Folder folder1 = parent.GetSubfolderByHref("KD" + oid);
                        if (folder1 == null)
                        {
                            // The display name goes through GetValidName with the parent as
                            // context; the Href keeps the raw ID.
                            folder1 = new Folder(parent, AquaLogicBase.GetValidName(name, parent, true), "KD" + oid, AquaLogicPropertySets.KDDocumentFolderPropertySet, (AccessControlList)null);
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.IdProperty, oid);
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.TypeProperty, (object)"KnowledgeDirectory");
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.TitleProperty, name);
                            DateTime dateValueTime;
                            // Created and modified times are stored in UTC.
                            dateValueTime = (DateTime) docFolder.GetCreated();
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.CreatedDateProperty, dateValueTime.ToUniversalTime());
                            dateValueTime = (DateTime) docFolder.GetLastModified();
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.LastModifiedDateProperty, dateValueTime.ToUniversalTime());
                            base.SetUserProperty((Item)folder1, AquaLogicProperties.OwnerIdProperty, (int) docFolder.GetIntegerValue(ObjectProperty.OwnerID));
                            base.SetUserProperty((Item)folder1, AquaLogicProperties.LastModifiedByProperty, (int) docFolder.GetIntegerValue(ObjectProperty.LastModifiedBy));
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.DescriptionProperty, docFolder.GetDescription());
                            // Only the integer 1 counts as localized; any other value is stored as
                            // false.
                            bool isLocalized = (int) docFolder.GetIntegerValue(ObjectProperty.IsLocalized) == 1;
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.IsLocalizedProperty, isLocalized);
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.LanguageProperty, docFolder.GetStringValue(ObjectProperty.Language));
                            // The base knowledge-directory URL is set lazily on first use, then
                            // reused for every later folder.
                            if (string.IsNullOrEmpty(this._baseKDURL))
                                this.SetKnowledgeDirectoryBaseUrl();
                            // The "###" placeholder is replaced by the folder ID. For example, a
                            // template ending in "ID=###" becomes "ID=42".
                            base.AddPropertyValue((Item)folder1, AquaLogicProperties.TargetUrlProperty, this._baseKDURL.Replace("###", oid));          
                        }
                        outFolders.Add(folder1);
                    }
                    catch (Exception ex)
                    {
                        // The folder name is included only if it was read before the failure.
                        string str;
                        if (!string.IsNullOrEmpty(name))
                            str = string.Format("Failed reading a Sub Knowledge Directory '{0}' of Knowledge Directory {1} Handle: {2}", name, parent.Name, parent.Href);
                        else
                            str = string.Format("Failed reading a Sub Knowledge Directory of Knowledge Directory {0} Handle: {1}", parent.Name, parent.Href);
                        Log.WriteLine(LogLevel.ERROR, this, str, new object[1]
                        {
              ex
                        });
                        this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, str + " See logs for details.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the sub-folder query itself fails; the folders already added to
                // outFolders remain.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading sub Knowledge Directories of Knowledge Directory {0} Handle: {1}", parent.Name, parent.Href, ex);
                this._executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading sub Knowledge Directories of Knowledge Directory {0} Handle: {1}. See logs for details.", parent.Name, parent.Href);
            }
        }

        /// <summary>
        /// The portal and Publisher record sets share the portal connection; Publisher tables are
        /// addressed through _dbPublisherSchema in the SQL text.
        /// </summary>
        protected sealed override IALRecordSet GetRecordSetPortal(string strSQL)
        {
            return this.GetRecordSet(strSQL);
        }

        protected sealed override IALRecordSet GetRecordSetPublisher(string strSQL)
        {
            return this.GetRecordSet(strSQL);
        }

        /// <summary>
        /// Fills outACL from the knowledge directory's access list. When the parent was exported
        /// and both lists match, it marks the folder as inheriting and adds no entries. Otherwise
        /// each entry of class 1 becomes a user entry and each entry of class 2 a group entry.
        /// Other classes, and users or groups that cannot be resolved, are skipped.
        /// </summary>
        protected sealed override void GetACLKnowledgeDirectory(Folder folder,AccessControlList outACL)
        {    
            try
            {
                // The folder ID comes from the Href after the "KD" prefix, as in
                // GetSubKnowledgeDirectories.
                IPTFolder ptDocFolder = GetCatalog().OpenFolder(int.Parse(folder.Href.Substring(2), CultureInfo.InvariantCulture), false);
                // A folder that cannot be opened leaves the ACL empty.
                if (ptDocFolder == null)
                    return;
                IPTAccessList fldACL = ptDocFolder.GetACL();
                IXPEnumerator xpEnumerator;

                //if ACL not same as parent folder,so permission to be exported as members of acl
                if (folder.Parent != null && folder.Parent.Exported)              
                {
                    int parentFolderId;
                    // A parent Href may come with or without the "KD" prefix. For example, "KD7"
                    // gives 7 and "15" gives 15.
                    if (!folder.Parent.Href.StartsWith("KD"))
                        parentFolderId = int.Parse(folder.Parent.Href, CultureInfo.InvariantCulture);
                    else
                        parentFolderId = int.Parse(folder.Parent.Href.Substring(2), CultureInfo.InvariantCulture);

                    // A negative parent ID skips the comparison, so the folder's own entries are
                    // exported.
                    if (parentFolderId >= 0)
                    {
                        IPTAccessList parentACL = GetCatalog().OpenFolder(parentFolderId, false).GetACL();
                        // When the lists match, only the inherit flag is set. Exporting the
                        // entries as well would duplicate the parent's permissions.
                        if (!fldACL.IsDifferent(parentACL))
                        {
                            //if acl is the same as its parent, inherits same permission as the parent 
                            folder.InheritSecurity = true;
                            return;
                        }
                    }
                }
                xpEnumerator = fldACL.GetEnumerator();
                while (xpEnumerator.MoveNext())
                {
                    if (_psi.StopSignaled)
                        return;

                    if (_psi.PausedSignaled)
                        WaitOne();

                    try
                    {
                        IPTAccessListEntry ace = (IPTAccessListEntry)xpEnumerator.GetCurrent();
                      
                        // The class ID chooses how the entry's object ID is resolved; any value
                        // other than 1 or 2 adds nothing.
                        int objectClassId = ace.GetClassID();

                        if (objectClassId == 1)
                        {
                            User user = GetUserDetails(ace.GetObjectID());
                            // GetUserDetails returning null skips the entry without an error, so
                            // the rest of the list is still exported.
                            if (user == null)
                                continue;
                            outACL.AddEntry(new AccessControlEntry(AquaLogicPermissions.GetPermissionMask(ace.GetAccessLevel()), user));
                        }
                        else if (objectClassId == 2)
                        {
                            Group group = GetGroupDetails(ace.GetObjectID());
                            if (group == null)
                                continue;
                            outACL.AddEntry(new AccessControlEntry(AquaLogicPermissions.GetPermissionMask(ace.GetAccessLevel()), group));
                        }                    
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading an ACL Entry of knowledge directory '{0}' (Handle: '{1}').", folder.Name, folder.Href, ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading an ACL Entry of knowledge directory '{0}' (Handle: '{1}'). See logs for details.", folder.Name, folder.Href);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of knowledge directory '{0}' (Handle: '{1}').", folder.Name, folder.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading ACL of knowledge directory {0} (Handle: '{1}'). See logs for details.", folder.Name, folder.Href);
            }
        }

        protected sealed override bool DownloadKnowledgeDirectoryDocument(Item item, string destinationPath, string filename)
        {
            // Unlike folders, document Hrefs are plain card IDs with no prefix.
            IPTCard card = GetCatalog().OpenCard(int.Parse(item.Href, CultureInfo.InvariantCulture), false);
            // The unique location value is used as the document's UUID for the published-document
            // check and the remote-API lookups; the doc ID value is compared against the source
            // path.
            string sourceUUID = card.GetDocumentLocation().ReadAsString("PTC_UNIQUE");
            string docUrl = card.GetDocumentLocation().ReadAsString("PTC_DOC_ID");
            // Property 106 supplies the source path that decides between Publisher and
            // Collaboration and that the Collaboration remote-API fallback parses.
            string sourceFilePath = card.GetPropertyValues().GetItem(106).GetFieldValueAsString();

            Log.WriteLine(LogLevel.Debug, this, "The document '{0}' has sourceUUID='{1}', DataSourceID='{2}', sourceDocID='{3}' and its docUrl='{4}'.", item.Name, sourceUUID, card.GetDataSourceID(), docUrl, sourceFilePath);

            string strGuidPart;
            // A UUID longer than 36 characters is cut to its last 36, but only if those form a
            // GUID. For example, a 40-character value ending in a GUID becomes that GUID.
            if (sourceUUID.Length > 36)
            {
                strGuidPart = sourceUUID.Substring(sourceUUID.Length - 36);
                if (Utils.IsGuid(strGuidPart))
                {
                    sourceUUID = strGuidPart;
                    Log.WriteLine(LogLevel.Debug, this, "The guid part retrieved from sourceUUID is '{0}'", sourceUUID);
                }
            }

            //Check if the uuid is in the content database of the Collaboration
            CheckUuidInCollabTable(sourceUUID);

            // Let's (re)confirm the document type.
            KDDocType docType;

            // Unpublished documents are normal. Published ones count as from Publisher when the
            // source path ends with the doc ID value, compared case-insensitively; all others
            // count as from Collaboration.
            if (!IsPublishedDocument(sourceUUID))
            {
                docType = KDDocType.Normal; // It's a normal document.
            }
            else
            {
                docType = sourceFilePath.EndsWith(docUrl, StringComparison.InvariantCultureIgnoreCase) ? KDDocType.PublishedFromPublisher : KDDocType.PublishedFromCollab; //Published From Publisher Or Collab
            }
            switch (docType)
            {
                case KDDocType.PublishedFromPublisher:
                    Log.WriteLine(LogLevel.Debug, this, "The document '{0}' has been identified as a published document from Publisher.", item.Name);
                    // A direct file copy is tried first. The remote API is used only when no
                    // Publisher path is recorded, and its failure returns false.
                    if (!DirectDownloadKDDocPublishedFromPublisher(destinationPath, filename, item))
                    {
                        Log.WriteLine(LogLevel.Debug, this, "Direct download did not succeed as the source file seems to have been removed from original path. Trying to download using remote API.");
                        if (!DownloadKDDocPublishedFromPublisherUsingRemoteAPI(item, destinationPath, filename, sourceUUID))
                            return false;
                    }
                    break;
                case KDDocType.PublishedFromCollab:
                    Log.WriteLine(LogLevel.Debug, this, "The document '{0}' was identified as a published document from Collaboration. Proceeding for download.", item.Name);
                    // Falls back to the Collaboration remote API, passing the property-106 source
                    // path, from which a document ID is parsed.
                    if (!DirectDownloadKDDocPublishedFromCollab(item, destinationPath, filename, sourceUUID))
                    {
                        Log.WriteLine(LogLevel.Debug, this, "Direct download did not succeed. Trying to download using remote API.");
                        if (!DownloadKDDocPublishedFromCollabUsingRemoteAPI(item, destinationPath, filename, sourceFilePath))
                            return false;
                    }
                    break;
                case KDDocType.Normal:
                    Log.WriteLine(LogLevel.Debug, this, "The document '{0}' has been identified as a normal KD document. Proceeding for download.", item.Name);
                    // Order of attempts: a path built from the card properties, then the UUID if
                    // it names an existing file, then the card's document URL over HTTP.
                    string tempFilePath = RetrieveNormalKDDocumentFilePath(card);
                    // The UUID is used as a path only when no path was found and a file actually
                    // exists there.
                    if (string.IsNullOrEmpty(tempFilePath) && File.Exists(sourceUUID))
                    {
                        tempFilePath = sourceUUID;
                        Log.WriteLine(LogLevel.Debug, this, "The document's sourceFilePath is found from sourceUUID '{0}'", sourceUUID);
                    }
                    // With no path at all, the HTTP download is the only option; its failure is
                    // logged, reported and returns false.
                    if (string.IsNullOrEmpty(tempFilePath))
                    {
                        // Filepath or source is not set even after further checking. Let's download using HTTP channel.
                        Log.WriteLine(LogLevel.Debug, this, "Direct download did not succeed as the source file path could not be determined.Trying to download through http channel.");
                        if (!DownloadFileUsingHttpChannel(card, destinationPath, filename))
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory document '{0}' from '{1}'. ", item.Name, item.Parent.Path);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Knowledge Directory document '{0}' from '{1}'. ", item.Name, item.Parent.Path);
                            return false;
                        }
                        else
                            break;
                    }
                    else if (!File.Exists(tempFilePath))
                    {
                        // The path was found but no file exists there, so the document is fetched
                        // over HTTP instead.
                        Log.WriteLine(LogLevel.Debug, this, "Direct download did not succeed as the source file was not found in the path {0}.Trying to download through http channel.", tempFilePath);
                        if (!DownloadFileUsingHttpChannel(card, destinationPath, filename))
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory document '{0}' from '{1}'.", item.Name, item.Parent.Path);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Knowledge Directory document '{0}' from '{1}'.", item.Name, item.Parent.Path);
                            return false;
                        }
                        else
                            break;
                    }
                    else
                        File.Copy(tempFilePath, Path.Combine(destinationPath, filename), true);
                    break;
                // Downloads over HTTP as the last resort when the document type is undetermined.
                case KDDocType.Undetermined:
                    // Last resort, try downloading through HTTP channel.
                    Log.WriteLine(LogLevel.Debug, this, "Direct download did not succeed as the source of the document could not be determined.Trying to download through http channel.");
                    if (!DownloadFileUsingHttpChannel(card, destinationPath, filename))
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory document '{0}' from '{1}' to '{2}'.", item.Name, item.Parent.Path);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Knowledge Directory document '{0}' from '{1}' to '{2}'.", item.Name, item.Parent.Path);
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// cardId-file size
        /// </summary>
        /// <param name="cardIds"></param>
        /// <param name="allVersion"></param>
        /// <returns></returns>
        public override long GetKDFileSize(IEnumerable<int> cardIds, bool allVersion = false)
        {
            // Adds up byte sizes for the given card IDs; a null sequence gives 0. Cards whose doc
            // ID value contains "text/html" are skipped. Missing files add nothing, and URL sizes
            // come from GetFileSizeFromUrl. With allVersion, Collaboration sizes also cover
            // history rows.
            if (cardIds == null)
                return 0;

            long contentFileSize = 0;
            foreach (int itemId in cardIds)
            {
                if (_psi.PausedSignaled)
                    WaitOne();                
                // Each card is opened through the cached catalog, so the catalog's expiry rule
                // also applies during long size scans.
                IPTCard portalCard = GetCatalog().OpenCard(itemId, false);
                // The UUID comes from HelperMethods.GetUUID here, not from the 36-character
                // trimming used in DownloadKnowledgeDirectoryDocument.
                string sourceUUID = HelperMethods.GetUUID(portalCard);
                string docUrl = portalCard.GetDocumentLocation().ReadAsString("PTC_DOC_ID");
                string sourceFilePath = portalCard.GetPropertyValues().GetItem(106).GetFieldValueAsString();
                // Cards whose doc ID value marks them as HTML contribute no size.
                if (docUrl.Contains("text/html"))
                    continue;
                KDDocType docType;
                //Let's (re)confirm the document type.
                if (!IsPublishedDocument(sourceUUID))
                {
                    docType = KDDocType.Normal;// It's a normal document.
                }
                else
                {
                    //Published From Publisher Or Collab
                    docType = sourceFilePath.EndsWith(docUrl, StringComparison.InvariantCultureIgnoreCase) ? KDDocType.PublishedFromPublisher : KDDocType.PublishedFromCollab;
                }
                // Same type rule as in DownloadKnowledgeDirectoryDocument: unpublished documents
                // are normal; published ones are split by whether the source path ends with the
                // doc ID value.
                switch (docType)
                {
                    case KDDocType.PublishedFromPublisher:
                        // With a recorded path, the local file size is used. Without one, the size
                        // is taken from the property-106 source path as a URL.
                        string publisherPath = GetPublisherDocumentFilePath(itemId);
                        if (!string.IsNullOrEmpty(publisherPath))
                        {
                            //this path in  database is illegal, something like "file://localhost/C:/Program Files/Plumtree/ptpublisher/p02b791ceb23fca82ae0544cfd518e60c.doc",so trim file://lo..
                            string filePath = publisherPath.LastIndexOf(":/") > 5 ? publisherPath.Substring(publisherPath.LastIndexOf(":/") - 1) : new Uri(publisherPath).LocalPath;
                            if (!File.Exists(filePath))
                                continue;
                            FileInfo f = new FileInfo(filePath);
                            long filesize = f.Length;
                            contentFileSize = contentFileSize + filesize;
                            
                        }
                        else
                        {
                            long url = GetFileSizeFromUrl(sourceFilePath);
                            contentFileSize = contentFileSize + url;

                            continue;
                        }

                        break;
                    case KDDocType.PublishedFromCollab:
                        //collab
                        string sqlQuery = string.Empty;
                        //if export collaboration history version.
                        if (allVersion)
                        {                       
                            // With allVersion, the query returns both the history byte count and
                            // the current file's byte count per UUID match; the full join keeps
                            // files that have no history rows.
                            sqlQuery = string.Format(
                                "SELECT c.numbytes, b.numbytes AS numbytes2 FROM {0}csobjectmap a JOIN {0}csfiles b ON A.objectid = b.objectid FULL JOIN {0}csfilehistory c ON b.objectid=c.objectid WHERE uuid= '{1}'", _dbCollabSchema, EscapeSqlLiteral(sourceUUID));

                        }
                        else
                        {
                            sqlQuery = string.Format(
                                "SELECT b.numbytes FROM {0}csobjectmap a JOIN {0}csfiles b ON A.objectid = b.objectid WHERE uuid = '{1}'", _dbCollabSchema, EscapeSqlLiteral(sourceUUID));
                        }
                        // The value returned by GetSizeAndCount for the query is added; the count
                        // callback does nothing.
                        contentFileSize = contentFileSize + AnalyzerHelpers.GetSizeAndCount(GetRecordSet, sqlQuery, (int count) => { });


                        break;
                    case KDDocType.Normal:
                        //Portal install directory
                        string tempFilePath = RetrieveNormalKDDocumentFilePath(portalCard);
                        // Same path fallback as the download: card properties first, then the UUID
                        // if it names an existing file, otherwise the document URL's size.
                        if (string.IsNullOrEmpty(tempFilePath) && File.Exists(sourceUUID))
                        {
                            tempFilePath = sourceUUID;
                        }
                        if (string.IsNullOrEmpty(tempFilePath))
                        {
                            string filePath = portalCard.GetDocumentURL();
                            long url = GetFileSizeFromUrl(filePath);
                            contentFileSize = contentFileSize + url;
                        }
                        else if (File.Exists(tempFilePath))
                        {
                            FileInfo f = new FileInfo(tempFilePath);
                            long filesize = f.Length;
                            contentFileSize = contentFileSize + filesize;
                        }

                        break;
                    case KDDocType.Undetermined:
                        //  Anywhere
                        string filePathDefault = portalCard.GetDocumentURL();
                        // Undetermined documents are sized only through their document URL.
                        long urlSize = GetFileSizeFromUrl(filePathDefault);
                        contentFileSize = contentFileSize + urlSize;
                        
                        break;

                }

            }
            return contentFileSize;
        }

        /// <summary>
        /// Logs whether the UUID appears in csobjectmap under the Collaboration prefix; it changes
        /// no state and returns nothing, and every failure is logged at debug level only.
        /// </summary>
        private void CheckUuidInCollabTable(string uuid)
        {
            try
            {                
                // With a null Collaboration prefix the table is referenced without a schema, and a
                // failure lands in the outer catch.
                const string strSQLFormat = @"SELECT count(*) cn FROM {0}csobjectmap WHERE UUID = '{1}'";
                string strQuery = string.Format(strSQLFormat, _dbCollabSchema, EscapeSqlLiteral(uuid));
                using (IALRecordSet rs = GetRecordSet(strQuery))
                {
                    // Each row's count is checked; a positive count logs a match and returns
                    // early, otherwise the "not found" message follows.
                    rs.OpenRecordSet(-1);
                    while (rs.MoveNext())
                    {
                        try
                        {
                            if (_psi.PausedSignaled)
                                WaitOne();

                            if (rs.GetInt("cn") > 0)
                            {
                                Log.WriteLine(LogLevel.Debug, this, "The document uuid='{0}' is found in csobjectmap table", uuid);
                                return;
                            }
                            
                        }
                        catch(Exception ex)
                        {
                            Log.WriteLine(LogLevel.Debug, this, "Failed to query on csobjectmap table for uuid='{0}'", uuid, ex); 
                        }
                    }
                    Log.WriteLine(LogLevel.Debug, this, "The document uuid='{0}' is not found in csobjectmap table", uuid);
                }
            }
            catch(Exception ex)
            {
                Log.WriteLine(LogLevel.Debug, this, "Failed to find the document uuid '{0}' on csobjectmap table", uuid,ex); 
            }                 
        }

        /// <summary>
        /// Scans the card's properties for a path to the stored document file. Only the first
        /// URL-type property that yields a path is used. A value ending in ".ACT" is joined to the
        /// portal document path. For property 106, the value is split on "/" and each piece is used
        /// as-is if it ends in ".ACT", or Base64-decoded and checked again. It returns null when
        /// nothing matches.
        /// </summary>
        private string RetrieveNormalKDDocumentFilePath(IPTCard card)
        {
            string tempFilePath = null;
            // The loop runs over every property because the path can sit in any URL-type property,
            // not only property 106.
            IXPEnumerator enumerator = card.GetPropertyValues().GetEnumerator();
            while (enumerator.MoveNext())
            {
                IPTCardPropertyValue propValue = (IPTCardPropertyValue)enumerator.GetCurrent();
                // Starting from an empty string means a property whose value cannot be read is
                // logged and then skipped by the checks below.
                string propertyValue = String.Empty; // This makes sure we have the variable initialized in case we get an execption when we call GetPropertyValueAsString();
                try
                {    
                    if (_psi.PausedSignaled)
                        WaitOne();

                    // An empty field value falls back to the override value, which can hold the
                    // file path instead.
                    propertyValue = propValue.GetFieldValueAsString();
                    //Sometimes the card has its Override Value as the path to the file, contentbody is two parts divided by a comma
                    if (string.IsNullOrEmpty(propertyValue))
                        propertyValue = propValue.GetOverrideValueAsString();
                }
                catch (Exception e)
                {
                    Log.WriteLine(this, "Failed getting value of property Id {0} (type {1})", propValue.GetPropertyID(), propValue.GetPropertyType(), e);
                }
                // Every property is logged with its ID, type and value, which shows how the path
                // was chosen.
                Log.WriteLine(this, "Property Id {0} (type {1}) has the value: {2}", propValue.GetPropertyID(), propValue.GetPropertyType(), propertyValue);
                // Getting filepath for Native case
                if (propertyValue != null)
                {
                    // Let's try parse and build the source file path of the document
                    // We need to make sure we dont overwrite the variable other wise we end up generating a wrong path 
                    if (String.IsNullOrEmpty(tempFilePath) && GetPropertyType(propValue.GetPropertyType()) == PropertyType.Url)
                    {
                        try
                        {
                            // A whole value ending in ".ACT" (any letter case) is taken as a
                            // relative file name under _portalDocumentPath, and the property scan
                            // stops.
                            if (propertyValue.EndsWith(".ACT", true, CultureInfo.InvariantCulture))
                            {
                                // For example, the value "a.ACT" with document path "D:\docs"
                                // gives "D:\docs\a.ACT".
                                tempFilePath = Path.Combine(_portalDocumentPath, propertyValue);
                                // This break leaves the property loop entirely, so later
                                // properties are not examined.
                                break;
                            }
                            else if (propValue.GetPropertyID() == 106)
                            {
                                //In some instances the attribute value seems to be a contigous string resembling base64encoded string without padding
                                //We need to break it up based on '/'
                                string[] urlTokens = propertyValue.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                                // A break inside this loop only ends the token loop. The non-empty
                                // tempFilePath then keeps later properties from overwriting the
                                // result.
                                foreach (string token in urlTokens)
                                {
                                    if (_psi.PausedSignaled)
                                        WaitOne();

                                    //sometimes the token already has .ACT in which case there is no need for decoding
                                    if (token.EndsWith(".ACT", true, CultureInfo.InvariantCulture))
                                    {
                                        tempFilePath = Path.Combine(_portalDocumentPath, token);
                                        break;
                                    }
                                    
                                    // A token that is not valid Base64 throws here. The empty
                                    // catch below then abandons the rest of this property's
                                    // tokens, and the scan moves on to the next property.
                                    byte[] data = Convert.FromBase64String(token);
                                    string decodedToken = Encoding.UTF8.GetString(data);
                                    //Fianlly lets add another check for the decoded token
                                    if (decodedToken.EndsWith(".ACT", true, CultureInfo.InvariantCulture))
                                    {
                                        Log.WriteLine(this, "Property Id {0} (type {1}) was encoded in UTF8: {2}", propValue.GetPropertyID(), propValue.GetPropertyType(), decodedToken);
                                        // The decoded name is joined to the portal document path
                                        // just like a plain ".ACT" value.
                                        tempFilePath = Path.Combine(_portalDocumentPath, decodedToken);
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            // Null when no property produced a path; the callers then fall back to the UUID or to
            // HTTP.
            return tempFilePath;
        }

        /// <summary>
        /// Copies a Publisher-published document straight from the transfer path recorded in
        /// pcsdirectory. It returns false only when no path is recorded; copy failures, such as a
        /// missing file, propagate to the caller.
        /// </summary>
        private bool DirectDownloadKDDocPublishedFromPublisher(string destinationPath, string filename, Item item)
        {
            // The card ID comes from the item Href, which for documents is a plain number.
            string path = GetPublisherDocumentFilePath(int.Parse(item.Href, CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(path))
            {
                //this path in  database is illegal, something like "file://localhost/C:/Program Files/Plumtree/ptpublisher/p02b791ceb23fca82ae0544cfd518e60c.doc",so trim file://lo..
                string filePath = path.LastIndexOf(":/") > 5 ? path.Substring(path.LastIndexOf(":/") - 1) : new Uri(path).LocalPath;
                Log.WriteLine(LogLevel.Debug, this, "The document location is calculated to be '{0}'. Proceeding for download.", filePath);
                // An existing destination file is overwritten.
                File.Copy(filePath, Path.Combine(destinationPath, filename), true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Download file using Http
        /// </summary>
        /// <param name="card">IPTCard</param>
        /// <param name="destinationPath">destination folder</param>
        /// <param name="filename">file name</param>
        /// <returns></returns>
        private bool DownloadFileUsingHttpChannel(IPTCard card, string destinationPath, string filename)
        {
            // Downloads from the card's document URL through the base-class HTTP download,
            // overwriting any existing file.
            return base.DownloadNormalKDDocument(card.GetDocumentURL(), Path.Combine(destinationPath, filename), true);
        }

        /// <summary>
        /// Finds the Publisher content item by UUID through the remote session and streams each
        /// property named "File" to the destination file. It returns true once a "File" property
        /// was written, false when the item is null or has no such property, and false with a
        /// report on any exception.
        /// </summary>
        private bool DownloadKDDocPublishedFromPublisherUsingRemoteAPI(Item item, string destinationPath, string filename, string sourceUUID)
        {
            bool written = false;
            try
            {
                // A null content item leaves written false, so the caller treats the download as
                // failed.
                IContentItem contentItem = _session.GetContentFactory().GetContentItemManager().GetContentItem(sourceUUID);

                if (contentItem != null)
                {
                    foreach (IBaseProperty bp in contentItem.GetAllProperties())
                    {
                        if (_psi.PausedSignaled)
                            WaitOne();

                        // Every property named "File" is copied to the same destination file, so a
                        // later one overwrites an earlier one.
                        if (bp.Name == "File")
                        {
                            IBaseProperty p = bp;
                            Stream sourceStream = contentItem.GetFilePropertyValue(p);

                            // Sizes the read buffer from the stream length: an unknown length (-1)
                            // or one above Int32.MaxValue is capped, and the buffer never exceeds
                            // 8192 bytes.
                            long readLength = sourceStream.Length;
                            readLength = readLength == -1 || readLength > Int32.MaxValue ? Int32.MaxValue : readLength;
                            // For example, a 3000-byte stream gets a 3000-byte buffer, while a 1
                            // MB stream gets 8192 bytes. A zero-length stream gets a zero-size
                            // buffer, so Read returns 0 at once and an empty file is written.
                            var buffer = new Byte[Math.Min(8192, readLength)];
                            using (Stream fileStream = new FileStream(Path.Combine(destinationPath, filename), FileMode.Create, FileAccess.Write))
                            {
                                // Copies until Read returns 0, writing only the bytes read each
                                // time so the last partial chunk is exact.
                                int count = sourceStream.Read(buffer, 0, buffer.Length);
                                while (count != 0)
                                {
                                    if (_psi.PausedSignaled)
                                        WaitOne();

                                    fileStream.Write(buffer, 0, count);
                                    count = sourceStream.Read(buffer, 0, buffer.Length);
                                }
                                fileStream.Close();
                            }
                            written = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed downloading Knowledge Directory Document '{0}' published from Publisher.", item.Name, e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed downloading Knowledge Directory Document '{0}' published from Publisher.See log for details.", item.Name);
                return false;
            }

            return written;
        }

        /// <summary>
        /// Reads a Collaboration document by the ID parsed from the given path and copies its
        /// content stream to the destination with the same bounded buffer as the Publisher
        /// download. It returns false when no document comes back or when an exception is caught.
        /// </summary>
        private bool DownloadKDDocPublishedFromCollabUsingRemoteAPI(Item item, string destinationPath, string filename, string docUrl)
        {
            // Splits on "/" with empty parts kept and takes index 2. For example, "x/y/57/z" gives
            // 57. This conversion runs outside the try block, so a non-numeric segment propagates
            // to the caller.
            int docId = System.Convert.ToInt32(docUrl.Split(new char[] { '/' }).GetValue(2));

            try
            {
                // The remote session created in Connect supplies the collaboration document
                // manager.
                IDocument document = _session.GetCollaborationFactory().GetDocumentManager().GetDocument(docId);

                if (document != null)
                {
                    using (FileStream destinationStream = new FileStream(Path.Combine(destinationPath, filename), FileMode.Create, FileAccess.Write))
                    {
                        using (Stream sourceStream = document.GetContentAsInputStream())
                        {
                            long readLength = sourceStream.Length;
                            readLength = readLength == -1 || readLength > Int32.MaxValue ? Int32.MaxValue : readLength;
                            // Buffer sizing matches the Publisher download: capped at 8192 bytes,
                            // and zero for an empty stream.
                            var buffer = new Byte[Math.Min(8192, readLength)];

                            int count = sourceStream.Read(buffer, 0, buffer.Length);
                            while (count != 0)
                            {
                                if (_psi.PausedSignaled)
                                    WaitOne();

                                destinationStream.Write(buffer, 0, count);
                                count = sourceStream.Read(buffer, 0, buffer.Length);
                            }
                            destinationStream.Close();
                            sourceStream.Close();
                        }
                    }
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed downloading Knowledge Directory Document '{0}' published from Collaboration.", item.Name, e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed downloading Knowledge Directory Document '{0}' published from Collaboration.See log for details.", item.Name);
                return false;
            }

            // Success means a document was found and streamed without an exception; the copied
            // byte count is not checked.
            return true;
        }

        /// <summary>
        /// Returns the recorded transfer URL of a Publisher-published card, or null when no row
        /// matches or the query fails. Failures are logged and reported, not thrown.
        /// </summary>
        protected string GetPublisherDocumentFilePath(int cardId)
        {
            try
            {
                // The table is addressed through the tested Publisher prefix; a null prefix
                // formats as nothing, leaving the table unqualified.
                const string strSQLFormat = @"SELECT publishedtransferurl FROM {0}pcsdirectory WHERE cardid = {1}";
                // The card ID is an integer, so it goes into the SQL without quoting or escaping.
                string strQuery = string.Format(strSQLFormat, _dbPublisherSchema, cardId.ToString());
                using (IALRecordSet rs = GetRecordSetPublisher(strQuery))
                {
                    // Only the first row is read, so a card with several rows yields just the
                    // first URL.
                    rs.OpenRecordSet();
                    if (rs.MoveNext())
                    {
                        return rs.GetString("PUBLISHEDTRANSFERURL");
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Path of document with ID '{0}' published from Publisher.", cardId, e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed retrieving Path of document with ID '{0}' published from Publisher. See logs for details.", cardId);
            }

            return null;
        }

        /// <summary>
        /// Opens the group through the portal session and returns the integer in column 1 of each
        /// row of its user query, in row order.
        /// </summary>
        protected sealed override int[] GetMemberUsers(int groupId)
        {
            IPTQueryResult groupUsers = (_ptsession.GetUserGroups().Open(groupId, false) as IPTUserGroup).QueryUsers();

            int[] users = new int[groupUsers.RowCount()];
            for (int i = 0; i < groupUsers.RowCount(); i++)
            {
                // The array is sized from RowCount before the loop, so each row maps to exactly
                // one slot.
                users[i] = groupUsers.ItemAsInt(i, 1);
            }
            return users;
        }

        /// <summary>
        /// Despite the name, this queries the group's direct parent groups and returns the integer
        /// in column 1 of each result row.
        /// </summary>
        protected sealed override int[] GetMemberGroups(int groupId)
        {
            IPTQueryResult groupOfGroup = (_ptsession.GetUserGroups().Open(groupId, false) as IPTUserGroup).QueryDirectParentGroups();

            int[] groups = new int[groupOfGroup.RowCount()];
            for (int i = 0; i < groupOfGroup.RowCount(); i++)
            {
                groups[i] = groupOfGroup.ItemAsInt(i, 1);
            }
            return groups;
        }

        /// <summary>
        /// Reads the crawler tag straight from the card on each call; nothing is cached apart from
        /// the catalog.
        /// </summary>
        protected sealed override string GetCrawlerContentTag(int cardId)
        {
            return GetCatalog().OpenCard(cardId, false).GetCrawlerTag();
        }

        /// <summary>
        /// Gets the values of the pick list of a property.
        /// </summary>
        /// <param name="propertyId"></param>
        /// <returns></returns>
        protected sealed override object[] GetPickListData(int propertyId)
        {
            // Children returns the pick-list data as an array of column arrays. When the first
            // column has entries, the third column is returned as the values; otherwise null.
            object[][] childs = ((IPTTreeIterator)(_ptsession.GetProperties().Open(propertyId, false) as IPTProperty).GetPickList()).Children(0, -1);
          
            if (childs != null && childs[0].Length != 0)
                return childs[2];
            return null;
        }

        /// <summary>
        /// Maps each property ID on the card to one value. The override object comes first, then
        /// the field string, then a typed read for integer, float or date properties. Properties
        /// with none of these are left out, and any error on a single property silently drops it.
        /// </summary>
        protected sealed override Dictionary<int, object> GetPropertiesValueOfKDDocument(int cardId)
        {
            IPTCardPropertyValues cardPropertyValues = GetCatalog().OpenCard(cardId, false).GetPropertyValues();
            // The IDs arrive as objects, so each one is converted to an int for the lookup and as
            // the dictionary key.
            object[] propValuesIds = cardPropertyValues.GetPropertyIDs();
            Dictionary<int, object> props = new Dictionary<int, object>();

            foreach (var itemPropId in propValuesIds)
            {
                IPTCardPropertyValue itemPropValue = cardPropertyValues.GetItem(Convert.ToInt32(itemPropId));
                try
                {
                    if (_psi.PausedSignaled)
                        WaitOne();

                    // The override value wins even when a field value is also present.
                    if (itemPropValue.GetOverrideValueAsObject() != null)
                    {
                        props.Add(Convert.ToInt32(itemPropId), itemPropValue.GetOverrideValueAsObject());          
                    }
                    else if (itemPropValue.GetFieldValueAsString() != null)
                    {
                        props.Add(Convert.ToInt32(itemPropId), itemPropValue.GetFieldValueAsString());   
                    }
                    else
                    {
                        // Typed reads are reached only when both the override and the string field
                        // are null.
                        int itemPropType = itemPropValue.GetPropertyType();
                        if (itemPropType == (int)AquaLogicPropertySets.PropertyType.Integer)
                        {
                            props.Add(Convert.ToInt32(itemPropId),
                                Convert.ToInt32(itemPropValue.GetFieldValueAsInt()));
                        }
                        else if (itemPropType == (int)AquaLogicPropertySets.PropertyType.Float)
                        {
                            props.Add(Convert.ToInt32(itemPropId), itemPropValue.GetFieldValueAsFloat());
                        }
                        else if (itemPropType == (int)AquaLogicPropertySets.PropertyType.XPDate)
                        {
                            // Dates are converted to UTC and stored as text formatted by the
                            // current culture, not as DateTime.
                            DateTime dResult = itemPropValue.GetFieldValueAsXPDateTime().GetUnderlyingObject();
                            props.Add(Convert.ToInt32(itemPropId), dResult.ToUniversalTime().ToString());
                        }
                    }
                        
                }
                catch { }
            }
            return props;
        }

        /// <summary>
        /// The only prerequisite checked is the base-class test for the required .NET Framework.
        /// </summary>
        protected sealed override bool CheckExporterPrerequisites()
        {
            return base.IsRequiredNetFxInstalled();
        }

        /// <summary>
        /// Reads the API port from the exporter parameters. When the parameter is empty, it logs
        /// that the default is used and takes the settings manager's port, or "11905" when that is
        /// null.
        /// </summary>
        private string GetAPIServicePortFromConfigFile()
        {
            string apiServicePort = this.GetParamValue("PortalAPIServicePort");
            if (string.IsNullOrEmpty(apiServicePort))
            {
                string logMsg = string.Format("Portal API service port entry not found exporter configuration file (TalnelioExporter.exe.config). Trying to connect using default portal API port '{0}'.", "11905");
                Log.WriteLine(LogLevel.ERROR, this, logMsg);
                this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg);
                // The ?? only replaces null; an empty AliApiPortNo string passes through
                // unchanged.
                apiServicePort = this._settingsManager.AliApiPortNo ?? "11905";
            }
            else
            {
                string logMsg = string.Format("Portal API service port entry '{0}' read from exporter configuration file (TalnelioExporter.exe.config). ", apiServicePort);
                Log.WriteLine(LogLevel.Debug, this, logMsg);
                this._executionReport.AddEntry(ExecutionReportEntryType.INFO, logMsg);
            }
            return apiServicePort;
        }

        private string GetAPIServicePort()
        {
            string apiServicePort = this.GetAPIServicePortFromConfigFile();
            // Because GetAPIServicePortFromConfigFile already substitutes a value, this branch
            // runs only when AliApiPortNo is an empty string; it then falls back to the settings
            // manager's PortalDBUser value.
            if (string.IsNullOrEmpty(apiServicePort))
                apiServicePort = this._settingsManager.PortalDBUser;
            return apiServicePort;
        }

        /// <summary>
        /// Reports the portal database vendor, the same service every vendor choice in this class
        /// relies on.
        /// </summary>
        protected override bool IsDBSqlServer()
        {
            return com.dalrilia.server.impl.core.InternalSession.GetDatabaseService().IsMSSQL();
        }

        /// <summary>
        /// Prints information about the data sources into the log.
        /// </summary>
        protected sealed override void LogDataSources()
        {
            // The base class logs its own sources first; the portal data sources follow.
            base.LogDataSources();

            // Write the internal properties into the log.
            try
            {
                // The as-cast yields null when the session returns a different manager type, in
                // which case nothing is listed.
                PTDataSourceManager dataSourceManager = _ptsession.GetDataSources() as PTDataSourceManager;
                if (dataSourceManager != null)
                {
                    // Each row of the query result supplies an ID from column 1 and a name and
                    // description from columns 16 and 32, which are logged.
                    com.dalrilia.server.IPTQueryResult top = ((PTBaseObjectManager)dataSourceManager).Query(49, -1, 1, 0, -1, (object[][])null);
                    // Any failure while listing is logged at debug level only, so it never affects
                    // the connection result.
                    for (int row = 0; row < top.RowCount(); ++row)
                    {
                        int ds_id = top.ItemAsInt(row, 1);
                        string ds_name = top.ItemAsString(row, 16);
                        string ds_desc = top.ItemAsString(row, 32);
                        Log.WriteLine(LogLevel.Debug, this, "DataSource ID = '{0}' Name = '{1}' Description = '{2}'", new object[3]
                        {
              ds_id,
              ds_name,
              ds_desc
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.Debug, this, "Failed to get the Data Sources", new object[1]
                {
          ex
                });
            }

        }

    }
}
