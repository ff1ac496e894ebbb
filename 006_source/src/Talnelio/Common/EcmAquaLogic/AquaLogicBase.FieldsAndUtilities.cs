using Microsoft.Win32;
using Talnelio.Common;
using Talnelio.Common.Branding;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Talnelio.Common.MessageBoxes;
using Talnelio.Common.EcmAquaLogic.Constants;
using System.Collections.Generic;
using System.Collections;
using System;
 using System.Net;
 using System.Text;
using System.IO;
 using Plumtree.Remote.PRC.Collaboration.Security;
 using Plumtree.Remote.PRC.Collaboration.Project;
 using Plumtree.Remote.PRC.Collaboration.Tasklist;
 using Plumtree.Remote.PRC.Collaboration.Discussion;
 using Plumtree.Remote.PRC.Collaboration.Document;
 using Document = Talnelio.Common.EcmExporter.Document;
 using IDocumentManager = Plumtree.Remote.PRC.IDocumentManager;
 using IUserGroupManager = Plumtree.Remote.PRC.IUserGroupManager;
 using IObjectManager = Plumtree.Remote.PRC.IObjectManager;
 using IDocumentFolderManager = Plumtree.Remote.PRC.IDocumentFolderManager;
 using IProjectManager = Plumtree.Remote.PRC.Collaboration.Project.IProjectManager;
 using IDocumentManager_Collaboration = Plumtree.Remote.PRC.Collaboration.Document.IDocumentManager;
 using System.Threading;
using System.Net;
using System.Configuration;

namespace Talnelio.Common.EcmAquaLogic
{
    public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
    {
        #region Fields
        private struct CustomProperty
        {
            public int Id;
            public string Name;
            public int Type;
            public bool IsRequired;
            public object[] Choices;
        }

        /// <summary>
        /// Enumeration for different types of KD documents
        /// </summary>
        public enum KDDocType
        {
            /// <summary>
            /// Only the first value is numbered. The rest follow as 1, 2 and 3, so stored numbers
            /// depend on this order.
            /// </summary>
            PublishedFromPublisher = 0,
            PublishedFromCollab,
            Normal,
            Undetermined,
        }
        #endregion

		#region Field accessors

		private IEnumerable<SecurityEntity> GetProjectRoleMembers(IRole role)
		{
			ICollection<SecurityEntity> entities;
			var groupIDs = new List<int>(0);
			var userIDs = new List<int>(0);
			// Results are cached per role. A cached entry is returned as is, including a list that
			// is empty because every lookup failed.
			if (_projectRolesMembers.TryGetValue(role, out entities))
			{
				return entities;
			}

			var result = new List<SecurityEntity>();
			try
			{
				groupIDs.AddRange(role.GetMemberIDs(MemberQueryTypes.Group));
				userIDs.AddRange(role.GetMemberIDs(MemberQueryTypes.User));

				// Groups are always added before users, so the result keeps that order.
				for (var j = 0; j < groupIDs.Count; j++)
				{
					// Stopping returns the partial list before the caching step, so a stopped read
					// is never cached and is read again next time.
					if (_psi.StopSignaled)
						return result;

					try
					{
						Group group = GetGroupDetails(groupIDs[j]);
						if (group == null)
							continue;
						result.Add(group);
					}
					catch (Exception e)
					{
						// A failure for one member is logged and reported, and the loop goes on
						// with the next id. Only a CollaborationException from the role itself
						// triggers the fallback below.
						Log.WriteLine(LogLevel.ERROR, this, "Failed reading a Group (Id: '{0}') of project (Id: '{1}' Name: '{2}').", groupIDs[j],
							role.BelongingProject.ID, role.BelongingProject.Name, e);
						_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading a Group (Id: '{0}') of project (Id: '{1}' Name: '{2}').",  groupIDs[j],
							role.BelongingProject.ID, role.BelongingProject.Name, e);
					}
				}

				for (var j = 0; j < userIDs.Count; j++)
				{
					if (_psi.StopSignaled)
						return result;

					try
					{
						Talnelio.Common.EcmExporter.User user = GetUserDetails(userIDs[j]);
						if (user == null)
							continue;
						result.Add(user);
					}
					catch (Exception e)
					{
						Log.WriteLine(LogLevel.ERROR, this, "Failed reading a User (Id: '{0}') of project (Id: '{1}' Name: '{2}').", userIDs[j],
							role.BelongingProject.ID, role.BelongingProject.Name, e);
						_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading a User (Id: '{0}') of project (Id: '{1}' Name: '{2}').",  userIDs[j],
							role.BelongingProject.ID, role.BelongingProject.Name, e);
					}
				}
			}
			catch (Plumtree.Remote.PRC.Collaboration.CollaborationException)
			{
				// The partial list is thrown away and replaced by the id-based overload's result,
				// which is cast to List, and that result is what gets cached.
				result.Clear();
				result = (List<SecurityEntity>)GetProjectRoleMembers(role.ID);

			}
			_projectRolesMembers[role] = result;
			return result;
		}

		#endregion Field accessors

		#region Util functions
		/// <summary>
		/// Generates a valid name for the folder, with exporter deafult name as FolderTitle (number)
		/// </summary>
		/// <param name="title">Folder title</param>
		/// <param name="parent">EContent folder parent</param>
		protected static string GetValidName(string title, Folder parent, bool isFolder)
		{
			string validName = FileUtil.GetValidFileSystemName(title);
			// The length is cut before GetUnusedName adds its counter, so a suffixed name can be
			// longer than the limit.
			validName = GetValidLengthName(validName, isFolder);
			if (isFolder)
			{
				// Folders get the counter after a space, as "Title 2". Files get it straight
				// before the extension, as "Name2.ext".
				validName = parent.GetUnusedName(validName, validName + " {0}", true);
			}
			else
			{
				int extensionIndex = validName.LastIndexOf('.');
				string nameFormat;
				// An index of 0 (a leading dot) does not count as an extension, so the counter
				// goes at the end of the name.
				if (extensionIndex > 0)
				{
					string extension = validName.Substring(extensionIndex);
					nameFormat = validName.Substring(0, extensionIndex) + "{0}" + extension;
				} // eo has extension
				else
				{
					nameFormat = validName + "{0}";
				} // eo does not have extension
				validName = parent.GetUnusedName(validName, nameFormat, false);
			} // eo Document

			return validName;
		}

		private static string GetValidLengthName(string name, bool isFolder)
		{

			if (isFolder)
			{
				if (name.Length > SP_COLL_MAX_TITLE_LENGTH)
				{
					return name.Substring(0, SP_COLL_MAX_TITLE_LENGTH);
				}
			}
			else
			{
				if (name.Length > SP_FILE_MAX_TITLE_LENGTH)
				{
					// A leading dot at index 0 does not count as an extension, so ".profile" is
					// cut like a name with no extension.
					int extensionIndex = name.LastIndexOf('.');
					string extension = String.Empty;
					if (extensionIndex > 0)
					{
						extension = name.Substring(extensionIndex);
					}

					// The extension is kept whole and the base name is shortened. For example,
					// with a limit of 20 and ".docx", the first 15 characters of the base are kept
					// and then ".docx" is added.
					return name.Substring(0, SP_FILE_MAX_TITLE_LENGTH - extension.Length) + extension;
				}
			}
			return name;
		}

		private PropertySet GetPropertySet(string profile)
		{
			PropertySet set;
			if (AquaLogicPropertySets.PropertySets.TryGetValue(profile, out set)) return set;
			return null;
		}

		/// <summary>
		/// Returns the numeric text of an object id for use in a query,
		/// or an empty string if the id is not numeric.
		/// </summary>
		private static string ToSqlId(object value)
		{
			long id;
			// Parsing to long and formatting back with the invariant culture means only digits,
			// with an optional sign, are concatenated into the SQL text. Any other value yields an
			// empty string.
			if (value != null && long.TryParse(value.ToString(), out id))
				return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
			return string.Empty;
		}

		#endregion Util functions

        /// <summary>
        /// Adds the value to the item's property, skipping empty values.
        /// </summary>
        protected void AddPropertyValue(Item item, Property property, object value)
        {
            try
            {
                if (value == null)
                    return;

                if (value is string && string.IsNullOrEmpty(value.ToString()))
                    return;

                // For Integer properties -1 counts as "no value" and is skipped, like null and the
                // empty string. An empty array is not skipped.
                if (property.PropertyType == PropertyType.Integer && value is int && (int)value == -1)
                    return;

                item.AddPropertyValue(property, value);
            }
            catch (Exception e)
            {
                // Errors are logged and reported but never rethrown, so one bad value does not
                // stop the item.
                Log.WriteLine(LogLevel.ERROR, this, string.Format("An error occurred at Item '{0}' when setting property '{1}' to '{2}'.", item.Href, property.Title, value ?? "(null)"), e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "An error occurred at Item '{0}' when setting property '{1}' to '{2}'. See logs for details.", item.Href, property.Title, value ?? "(null)");
            }
        }

		#region Talnelio.Common.Delegates.IEcmXmlStoreExporter

		/// <summary>
		/// For internal use <see cref="INotifyLongAction"/>
		/// </summary>
		public event PauseAndResumeDelegate pauseAndResumeEvent;

        public bool IsDBConnected
        {
            get
            {
                // Always reports connected. No check is made here.
                return true;
            }
        }

        public bool IsFolderAnalyzable
        {
            get
            {
                return true;
            }
        }

		public void GetFoldersize(Folder folder, AnalysisReport analysisReport)
		{

			try
			{
                string export = folder.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
                if (string.IsNullOrEmpty(export)) return;
				var itemType = AquaLogicItemTypeHelpers.FromString(export);

				string id = folder.GetPropertyValue(AquaLogicProperties.IdProperty) == null ? null : folder.GetPropertyValue(AquaLogicProperties.IdProperty).ToString();
				if (id == null)
				{
					// With no id, the archived projects root gets "5" and every other folder gets
					// "0".
					if (itemType == AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT)
						id = "5";
					else
						id = "0";
				}

                // The folder is passed as a single id, and the totals are added into the caller's
                // report, so one report can gather results from several folders.
                var analysisReport1 = AnalyzerHelpers.AnalyzeAquaLogic(itemType, new List<string>() { id }, _dbCollabSchema, _dbPortalSchema, _customOptions, GetRecordSet, GetKDFileSize, !folder.HasChildFolders);
                analysisReport.FolderCount += analysisReport1.FolderCount;
                analysisReport.DataItemCount += analysisReport1.DataItemCount;
                analysisReport.ItemCountWithVersion += analysisReport1.ItemCountWithVersion;
                analysisReport.ItemCountWithoutVersion += analysisReport1.ItemCountWithoutVersion;
                analysisReport.SizeWithVersion += analysisReport1.SizeWithVersion;
                analysisReport.SizeWithOutVersion += analysisReport1.SizeWithOutVersion;
            }
			catch (Exception ex)
			{
				// Any failure is logged only, and the caller's report is left with whatever was
				// added before the error.
				const string EXPORTER = "EcmAquaLogicExporter";
				Log.WriteLine(EXPORTER, ex);

			}
        }

        /// <summary>
        /// The argument is ignored. Every call just turns the analyzer flag on.
        /// </summary>
        public void IsAnalyzableFolder(Folder[] folder)
        {
            _analyzerShowHideStatus = true;
        }

        /// <summary>
        /// <see cref="INotifyLongAction"/>
        /// </summary>
        public void Pause()
        {
            // Only the signal change is done under the lock. PauseAll runs after the lock is
            // released.
            lock (this._psi)
            {
                _psi.SignalPause();
            }
            PauseAll();
        }

        /// <summary>
        /// <see cref="INotifyLongAction"/>
        /// </summary>
        public void Resume()
        {
            lock (this._psi)
            {
                _psi.SignalResume();
            }
            ResumeAll();
        }

        /// <summary>
        /// Fire pause and resume event.
        /// </summary>
        public void PauseAndResumeDelegate()
        {
            if (pauseAndResumeEvent != null)
                pauseAndResumeEvent();
        }

        /// <summary>
        /// Return list of groups that has been skipped
        /// for not having Sub-Groups among other items.
        /// </summary>
        public Dictionary<string, List<string>> SkippedGroupsWithTheirSubGroupCount { get; set; }

        /// <summary>
        /// Return dictionary of group names and count
        /// of the users in the group with maximum number of users.
        /// </summary>
        public Dictionary<string, int> GroupWithMaximumUsers { get; set; }

        /// <summary>
        /// Gets or sets array of folders to exrport. 
        /// This is reccomended by the analysiser result
        /// files which this exporter should not export.
        /// </summary>
        public string[] FoldersToExport { get; set; }

        /// <summary>
        /// Contains the location where the previous report 
        /// with folders to exclude is stored.
        /// </summary>
        public string PreviousRePortLoacation { get; set; }

        /// <summary>
        /// <see cref="IEcmXmlStoreExporter"/>
        /// </summary>
        public bool SupportOrFilteringCondition
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// <see cref="IEcmXmlStoreExporter"/>
        /// </summary>
        public bool SupportsPauseResume
        {
            get { return true; }
        }

        /// <summary>
        /// Set or get the bool value
        /// determining if this exporter
        /// is set for partial migration or not.
        /// </summary>
        public bool IsPartialMigration { get; set; }

        public bool SuportsPartialMigration
        {
            // Partial migration is reported as unsupported even though IsPartialMigration can be
            // set.
            get { return false; }
        }

		void IEcmXmlStoreExporter.SetMRE(ManualResetEvent mre)
		{
			base.SetMRE(mre);
		}

		#endregion Talnelio.Common.Delegates.IEcmXmlStoreExporter



        private bool IsInheritParentSecuritySet(Item item, int itemType)
        {
            string query = "SELECT isdefault FROM " + _dbCollabSchema;

            switch (itemType)
            {
                case 1:
                    // itemType 1 reads the forum security table and 2 the calendar item table. No
                    // other value adds a table name.
                    query = query + "csforumsecurity WHERE objectid = " + ToSqlId(item.GetPropertyValue(AquaLogicProperties.IdProperty));
                    break;
                case 2:
                    query = query + "cscalitemsecurity WHERE objectid = " + ToSqlId(item.GetPropertyValue(AquaLogicProperties.IdProperty));
                    break;
            }
            try
            {
                using (var recordSet = GetRecordSet(query))
                {
                    recordSet.OpenRecordSet();
                    recordSet.MoveNext();

                    int securityDefault = recordSet.GetInt("ISDEFAULT");
                    // Only ISDEFAULT = 1 turns inheritance on. Any other value, a read error, or
                    // an exception leaves InheritSecurity false.
                    if (securityDefault == 1)
                    {
                        item.InheritSecurity = true;
                        return true;

                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Security Inheritence Status of project object '{0}' (Handle: '{1}').", item.Name, item.Href, e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Security Inheritence Status of project object '{0}' (Handle: '{1}'). See logs for details.", item.Name, item.Href);
            }
            item.InheritSecurity = false;
            return false;
        }

        /// <summary>
        /// Check if the document is a Published one.
        /// </summary>
        protected static bool IsPublishedDocument(string sourceUUID)
        {
            // Only the textual GUID shape is checked: 36 characters and five dash-separated parts.
            // The characters themselves are not checked to be hex.
            if (sourceUUID.Length != 36)
            {
                return false;
            }

            if (sourceUUID.Split('-').Length != 5)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the KD base url which would be used for all Normal type KD documents.
        /// </summary>
        protected void SetKnowledgeDirectoryBaseUrl()
        {
            StringBuilder baseKDurl = new StringBuilder();
            // AppendFormat with no arguments treats any brace in the text as a format item.
            baseKDurl.AppendFormat(_portalServerUrl, new object[] { });
            baseKDurl.AppendFormat("?space=Dir&control=OpenSubFolder&subfolderID=", new object[] { });
            // The literal "###" fills the position of the subfolder id value, between subfolderID=
            // and &DirMode=1.
            baseKDurl.AppendFormat("###", new object[] { });
            baseKDurl.AppendFormat("&DirMode=1", new object[] { });
            _baseKDURL = baseKDurl.ToString();
        }
        private void SetProjectsBaseUrl()
        {
            try
            {
                // Only one project is queried, because its details URL is used only as a template
                // for the base URL.
                IProjectFilter projectFilter = GetProjectManager().CreateProjectFilter();
                projectFilter.MaximumResults = 1;
                var proj = GetProjectManager().QueryProjects(projectFilter);

                if (proj.Length > 0)
                {
                    string detailUrl = proj[0].DetailsURL.Replace("initialize", "overview");
                    // Keeps the text up to and including '?' plus the next seven characters. If
                    // there is no '?', IndexOf gives -1 and only the first seven characters are
                    // kept.
                    _projectBaseURL = detailUrl.Substring(0, detailUrl.IndexOf('?') + 8);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Get the portal server url
        /// </summary>
        protected virtual void InitPortalServerUrl()
        {
            try
            {
				// With no matching row, _portalBaseUrl stays empty and _portalServerUrl keeps its
				// previous value.
				_portalBaseUrl = string.Empty;
                using (var recordSet = GetRecordSet("SELECT value FROM ptserverconfig WHERE settingid = 2"))
                {
                    recordSet.OpenRecordSet();

                    while (recordSet.MoveNext())
                    {
                        // Only the first row is used. For a value X the base becomes "X/" and the
                        // server URL "X/server.pt".
                        _portalBaseUrl = _portalBaseUrl + recordSet.GetString("VALUE") + "/";
                        _portalServerUrl = _portalBaseUrl + "server.pt";
                        break;
                    }
                }
            }
            catch (Exception e)
            {
				// Failure is reported but not thrown, so later URL building runs with whatever
				// values are set.
				Log.WriteLine(LogLevel.ERROR, this, "Failed constructing Portal Server Url.", e);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed constructing Portal Server Url. See log for details.");
            }
        }

        /// <summary>
        /// In order for the exporter to work with AquaLogic portal correctly
        /// we need a specific version of the .NET framework to be installed on this machine.
        /// This method checks for that version and returns true if it is found otherwise returns false.
        /// </summary>
        protected bool IsRequiredNetFxInstalled()
        {
            bool netframeworkFound = false;
            try
            {
                int value;
                // A missing key, a value of another kind, or any value other than 1 all count as
                // not installed.
                if (GetRegistryValue(Microsoft.Win32.RegistryHive.LocalMachine, @"Software\Microsoft\NET Framework Setup\NDP\v2.0.50727", "Install", RegistryValueKind.DWord, out value))
                {
                    if (value == 1)
                        netframeworkFound = true;
                }
            }
            catch (Exception ex)
            {
                // The prerequisite failure is marked by its Source text, so only that marker is
                // rethrown. Any other error while reading the registry becomes a warning and a
                // true result.
                if (ex.Source.CompareTo("ALPreReqFailException") == 0)
                {
                    throw;
                }

                Log.WriteLine(LogLevel.ERROR, this, "Failed reading .NET framework version on this machine.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading .NET framework version on this machine. The export will be affected if required version of .NET framework is not installed. Please refer to the " + this.Name + " Exporter Guide for details on the exporter pre-requisites." + ex.Message);
                return true;
            }

            if (!netframeworkFound)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Required .NET framework is not installed on this machine. Export cannot proceed.");
                _lastError = "Required .NET framework was not found on this machine. Please install it before proceeding. Refer to the " + Name + " Exporter Guide for details on the exporter pre-requisites.";
                // Fail with this exception only if the required version is not installed.
                throw new Exception() { Source = "ALPreReqFailException" };
            }

            return true;
        }

        /// <summary>
        /// Reads the given value from the give key
        /// in the local registry.
        /// </summary>
        /// <param name="hive">The registry hive under which the given key is located</param>
        /// <param name="key">The key whose value needs to be read from the registry</param>
        /// <param name="value">The value to be read from the registry</param>
        /// <param name="kind">The registry keys value kind</param>
        /// <param name="data">returned data</param>
        /// <returns>True if the value was read into data; false if the key does not exist or does not contain the value.</returns>
        private static bool GetRegistryValue<T>(RegistryHive hive, string key, string value, RegistryValueKind kind, out T data)
        {
            bool bRet = false;
            data = default(T);
            try
            {
                // RegistryView.Default reads the view that matches this process's bitness.
                using (var rk = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, Microsoft.Win32.RegistryView.Default))
                {

                    using (var rkValue = rk.OpenSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree))
                    {
                        if (rkValue != null)
                        {
                            // GetValueKind throws when the value name does not exist. The catch
                            // below turns that into false.
                            if (rkValue.GetValueKind(value) == kind)
                            {
                                object o = rkValue.GetValue(value, null);
                                if (o != null)
                                {
                                    // The value is converted with the invariant culture into T. A
                                    // failed conversion is caught and yields false, with data left
                                    // at default(T).
                                    data = (T)Convert.ChangeType(o, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                                    bRet = true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return bRet;
        }

        /// <summary>
        /// Reads and returns the value of the given parameter name from
        /// the exporter configuration file (TalnelioExporter.exe.config). 
        /// If the parameter is not found an empty string is returned.
        /// </summary>
        /// <param name="paramName">The parameter name whose value should be returned</param>
        /// <returns>A string object containing the value of the parameter found in the exporter configuration file. 
        /// If the parameter is not found an empty string is returned.</returns>
        public string GetParamValue(string paramName)
        {

            try
            {
                Log.WriteLine(LogLevel.TRACE, this, "Reading parameter '{0}' from exporter configuration file (TalnelioExporter.exe.config).", paramName);

                // Open the configuration files if it is not open already.
                // We need to iterate the parameters at this point often
                // so opening the file will save from its overhead.
                if (_config == null)
                {
                    try
                    {
                        ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                        // The file is looked up beside the executing assembly, not in the current
                        // directory.
                        fileMap.ExeConfigFilename = Path.Combine(Path.GetDirectoryName((System.Reflection.Assembly.GetExecutingAssembly().Location)), "TalnelioExporter.exe.config");
                        _config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading exporter configuration file (TalnelioExporter.exe.config). The file might be corrupted.", ex);
                        return string.Empty;
                    }
                }

                // A missing key makes Settings[paramName] null, so the catch below returns an
                // empty string and logs an error even for optional parameters.
                return _config.AppSettings.Settings[paramName].Value;
            }
            catch
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading parameter '{0}' from exporter configuration file (TalnelioExporter.exe.config).", paramName);
                return string.Empty;
            }
        }

        /// <summary>
        /// Intialize the publisher Installation url
        /// </summary>
        /// <param name="publisherInstallationPath"></param>
        protected void InitPublisherUrl(string publisherInstallationPath)
        {
            //First try to get the value of the publisher server url from 
            // the new Exporter Configuration placed in File installdrive:\TalnelioExporter\TalnelioExporter.exe.config.  
            _publisherUrl = GetParamValue("PublisherURL");
            if (!string.IsNullOrEmpty(_publisherUrl))
            {
                Log.WriteLine(LogLevel.TRACE, this, "Publisher URL '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _publisherUrl);
                _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Publisher URL '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _publisherUrl);
                return;
            }

            if (string.IsNullOrEmpty(publisherInstallationPath))
            {
                Log.WriteLine(LogLevel.ERROR, this, "Publisher might not be installed on this machine. Exporter could not automatically detect settings for the Publisher. Publisher (if one is installed and connected to this portal) parameters will need to be configured in exporter configuration file TalnelioExporter.exe.config located in the exporter installation directory to enable content extraction from it.");
                return;
            }

            // Try to read the publisher settings file.
            string fileName = publisherInstallationPath + @"/settings/config/content.properties";
            if (File.Exists(fileName))
            {
                // Clearing the value first means an empty config setting does not survive when the
                // properties file has no matching line.
                _publisherUrl = null;
                using (StreamReader sr = new StreamReader(fileName))
                {
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();
                        // The prefix match ignores case, but the value is cut at the fixed length
                        // of "ContentServerUrl=", so the line must have '=' straight after the
                        // key.
                        if (line != null && line.StartsWith("ContentServerUrl", StringComparison.OrdinalIgnoreCase))
                        {
                            string val = line.Substring("ContentServerUrl=".Length);
                            // Drops everything from the last '/' on. For example,
                            // "ContentServerUrl=A/B/" gives "A/B".
                            _publisherUrl = val.Substring(0, val.LastIndexOf("/"));
                            Log.WriteLine(LogLevel.ERROR, this, "Publisher url: '{0}' read from setting file : '{1}'.", _publisherUrl, fileName);
                            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Publisher url: '{0}' read from setting file : '{1}'.", _publisherUrl, fileName);
                            // Only the first matching line is used.
                            break;
                        }
                    }
                }

                if (string.IsNullOrEmpty(_publisherUrl))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Publisher url from the settings file: '{0}'.", fileName);
                    _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed retrieving Publisher url from the settings file: '{0}'.", fileName);
                }
            }
            else
            {
                Log.WriteLine(LogLevel.ERROR, this, "Publisher settings file '{0}' not found. Please verify.", fileName);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Publisher settings file '{0}' not found. Please verify.", fileName);
            }
        }

        /// <summary>
        /// Sets the project leader property for a progect folder.
        /// </summary>
        /// <param name="folder"></param>
        public void SetProjectLeadersProperty(Folder folder)
        {
            try
            {
                // Group and user ids share one list with no duplicates. An empty role still sets
                // the property, with an empty array.
                List<string> leadUserIDs = new List<string>();
                IRole projectLeaderRole = GetProjectRole(Convert.ToInt32(folder.GetPropertyValue(AquaLogicProperties.IdProperty)), RoleTypes.ProjectLeader);
                foreach (SecurityEntity se in GetProjectRoleMembers(projectLeaderRole))
                {
                    // Pauses are honoured between members.
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    if (se is Group)
                    {
                        Group group = se as Group;
                        if (!leadUserIDs.Contains(group.Id))
                        {
                            leadUserIDs.Add(group.Id);
                        }
                    }
                    else if (se is Talnelio.Common.EcmExporter.User)
                    {
                        var user = se as Talnelio.Common.EcmExporter.User;
                        if (!leadUserIDs.Contains(user.Id))
                        {
                            leadUserIDs.Add(user.Id);
                        }
                    }
                }
                AddPropertyValue(folder, AquaLogicProperties.ProjectLeadersProperty, leadUserIDs.ToArray());

            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed setting Leader's property of Project '{0}'.", folder.Name, e);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed setting Leader's property of Project '{0}'. See logs for details.", folder.Name);
            }

        }

		/// <summary>
		/// Gets the name of the machine to loacte the APIservice from. 
		/// This is the machine on which the Aqualogic server is installed. 
		/// Because we have Exporter installed on the same machine the API service gets hosted we will try to find the 
		/// API service hostname from the Exporter Configuration file (TalnelioExporter.exe.config). If it is not found we will make the assumption
		///  that the API service is hosted on the local machine only.
		/// </summary>
		/// <returns>A string containing the machine on which the API service is to be located.</returns>
		public string GetAPIServiceHostName()
		{
			//we have to do this so that we have reduced the dependency on the Talnelio.EExport project completely. 
			//otherwise we have to introduce an another new interface or something.
			Log.WriteLine(LogLevel.TRACE, this, "Reading portal API service host name from exporter configuration file (TalnelioExporter.exe.config).");
			_executionReport.AddEntry(ExecutionReportEntryType.INFO, "Reading portal API service host name from exporter configuration file (TalnelioExporter.exe.config).");
			//Exporter Configuration placed in File installdrive:\TalnelioExporter\TalnelioExporter.exe.config.
			string apiServiceHostName = GetParamValue("PortalAPIServiceHostName");

			// When no host is configured, the local machine's DNS host name is used.
			if (string.IsNullOrEmpty(apiServiceHostName))
			{
				Log.WriteLine(LogLevel.TRACE, this, "Portal API service host name not provided in exporter configuration file (TalnelioExporter.exe.config). Trying to build API service URL using local host name.");
				_executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal API service host name not provided in exporter configuration file (TalnelioExporter.exe.config). Trying to build API service URL using local host name.");
				//If it was not provided in the configuration file we will handle it by using the local host name.
				apiServiceHostName = Dns.GetHostName();
			}
			else
			{
				Log.WriteLine(LogLevel.TRACE, this, "Portal API service host name '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", apiServiceHostName);
				_executionReport.AddEntry(ExecutionReportEntryType.INFO, "Portal API service host name '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", apiServiceHostName);
			}

			return apiServiceHostName;
		}

        /// <summary>
        /// Display the alert to the user when we encounter the null pointer exception thrown by underlying API functions
        /// since the API depends on Oracle.We have the requirement to display these exception in a pop up.
        /// </summary>
        /// <param name="dbException"></param>
        public void ShowALDBAccessException(ALDBAccessException dbException)
        {
            // In command mode nothing is shown, and the exception is not logged here either.
            if (!_customOptions.IsCommandMode)
            {
                Talnelio.Common.MessageBoxes.MessageBoxManager.Instance.Show(null, dbException.Message, Name + " Exporter", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Downloada a normal KD document
        /// </summary>
        protected bool DownloadNormalKDDocument(string sourceUrl, string destinationFileName, bool forceFetch)
        {
            Uri url = new Uri(sourceUrl);
            if (!OpenAquaLogicSession(url, false))
                return false;

            try
            {

                var objHttpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                if (objHttpWebRequest == null) return false;
                objHttpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
                objHttpWebRequest.Method = "GET";
                objHttpWebRequest.KeepAlive = true;
                objHttpWebRequest.CookieContainer = _sessionCookie;
                // All download requests share the connection group "LLDL", which keeps them on
                // their own pooled connections, separate from requests without a group name.
                objHttpWebRequest.ConnectionGroupName = "LLDL";

                using (HttpWebResponse response = (HttpWebResponse)objHttpWebRequest.GetResponse())
                {

                    // The request has already been sent by this point, but without forceFetch the
                    // method returns false and writes nothing.
                    if (!forceFetch)
                    {
                        // Returns false when the session cannot be opened, when no fetch is
                        // forced, or on any exception. Returns true after a full download or after
                        // an unsupported content type.
                        return false; // Exporter did not fetch it.
                    } // eo no fetch

                    if (response.ContentType != "application/octet-stream")
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed to download Knowledge Directory Document '{0}'. The source file seems to be a crawled item from an external source, which is currently not supported by the exporter.", sourceUrl, response.ContentType);
                        _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Could not download Knowledge Directory Document '{0}'. Unsupported content type was returned. See log for details.", sourceUrl);

                        // Returning true here tells the caller a fetch was attempted, even though
                        // no file was written for a non-binary content type.
                        return true; // We tried to fetch it, but failed due to unsupported ContentType.
                    }


                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        Log.WriteLine(this, "The requested document '{0}' does not exist.", url);
                        return false;
                    }
                    else if (response.StatusCode == HttpStatusCode.BadGateway)
                    {
                        Log.WriteLine(this, "The requested document '{0}' could be retrieved from the Portal gateway.", url);
                        return false;
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        Log.WriteLine(this, "Unknown response is sent from remote server for requested docuemnt '{0}'.", url);
                        return false;
                    }
                    long fileLength = response.ContentLength;
                    // ContentLength is -1 when the server sends no length, and values above
                    // Int32.MaxValue cannot size an array, so both are capped before the buffer is
                    // sized. The buffer is then at most 8192 bytes. A length of 0 gives a
                    // zero-length buffer, so the first Read returns 0 and an empty file is
                    // written.
                    fileLength = (fileLength == -1 || fileLength > Int32.MaxValue) ? Int32.MaxValue : fileLength;
                    byte[] buffer = new byte[Math.Min(8192, (int)fileLength)];

                    using (Stream strm = response.GetResponseStream())
                    {
                        int bytesRead = strm.Read(buffer, 0, buffer.Length);
                        using (FileStream outputStream = new FileStream(destinationFileName, FileMode.Create, FileAccess.Write))
                        {
                            while (bytesRead != 0)
                            {
                                // A pause is honoured between chunks, so the output file stays
                                // open while paused.
                                if (_psi.PausedSignaled)
                                {
                                    WaitOne();
                                }

                                outputStream.Write(buffer, 0, bytesRead);
                                bytesRead = strm.Read(buffer, 0, buffer.Length);
                            }
                            outputStream.Close();
                            strm.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Error downloading file '{0}'", sourceUrl, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the size for a given files url
        /// </summary>
        protected long GetFileSizeFromUrl(string sourceUrl)
        {
            Uri url = new Uri(sourceUrl);
            if (!OpenAquaLogicSession(url, false))
                return 0;

            try
            {
                var objHttpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                if (objHttpWebRequest == null) return 0;
                objHttpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
                objHttpWebRequest.Method = "GET";
                objHttpWebRequest.KeepAlive = true;
                objHttpWebRequest.CookieContainer = _sessionCookie;
                objHttpWebRequest.ConnectionGroupName = "LLDL";

                using (HttpWebResponse response = (HttpWebResponse) objHttpWebRequest.GetResponse())
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        Log.WriteLine(LogLevel.WARN, "EcmAquaLogic", "Failed to load size of file with url: {0}. Content Type: {1}, Status Code: {2}", sourceUrl, response.ContentType, response.StatusCode);
                        _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed to load size of file with url: {0}", sourceUrl);
                        return 0;
                    }

                    long fileLength = response.ContentLength;
                    // An unknown or oversized length is reported as Int32.MaxValue, not 0, so
                    // callers can tell it apart from the 0 that every failure path returns.
                    fileLength = (fileLength == -1 || fileLength > Int32.MaxValue) ? Int32.MaxValue : fileLength;
                    return fileLength;
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Error getting size of file '{0}'", sourceUrl, e);
                return 0;
            }
        }
        private bool OpenAquaLogicSession(Uri url, bool renewSession)
        {
            try
            {
                // The cookie container is reused for every later request until renewSession is
                // passed or a failure clears it.
                if (_sessionCookie != null && !renewSession)
                {
                    return true;
                }

                var objHttpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                if (objHttpWebRequest == null) return false;
                objHttpWebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
                objHttpWebRequest.Method = "GET";
                objHttpWebRequest.AllowAutoRedirect = true;
                objHttpWebRequest.UnsafeAuthenticatedConnectionSharing = true;

                // A fresh container is created before the request so that cookies set along the
                // redirect chain are collected into it.
                _sessionCookie = new System.Net.CookieContainer();
                objHttpWebRequest.CookieContainer = _sessionCookie;
                objHttpWebRequest.UnsafeAuthenticatedConnectionSharing = true;

				using (HttpWebResponse response = (HttpWebResponse)objHttpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), true))
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            // The body is read to the end so the response is fully consumed before
                            // it is disposed.
                            streamReader.ReadToEnd();
                        }
                        else
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "There was an error while opening HTTP session with the server.\u0008Server URL: '{0}'\nStatusCode:{1}", url, response.StatusCode);
                            // Clearing the cookie makes the next call try a new session instead of
                            // reusing one that never opened.
                            _sessionCookie = null;
                            return false;
                        }
 
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "There was an error while opening HTTP session with the server. Server URL: '{0}'", url, e);
                _sessionCookie = null;
                return false;
            }
            return true;
        }

        public void ResetCachedObjects()
        {
            // Drops every cached manager and factory reference held by this exporter, together.
            _docFolderManager = null;
            _collabFactory = null;
            _projectManager = null;
            _docManager = null;
            _taskListManager = null;
            _discussionManager = null;
            _userGroupManager = null;
            _userManager = null;
            _collaborationDocManager = null;
        }
    }
}
