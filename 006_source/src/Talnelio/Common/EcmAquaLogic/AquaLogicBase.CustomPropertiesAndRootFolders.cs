/*
 * Builds the custom property definitions and the upper levels of the folder tree for an export,
 * from remote API objects and direct database queries. AddCustomPropertiesToPropertySets attaches
 * each custom property to the property set of every object type. It keeps one Property per custom
 * property id and one lower-case name registry, which all object types share. The folder methods
 * each take a parent folder and an output collection, reuse a subfolder already found under the
 * parent's href or create one, and append it to the output. A "MP" + user id href made by
 * GetMyProjectsAllUsers is read back by GetMyProjects as the owner id. Failures are logged and
 * added to the execution report instead of being thrown, and loops check the pause and stop
 * signals.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Collaboration.Project;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;

namespace Talnelio.Common.EcmAquaLogic
{
    public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
    {
        /// <summary>
        /// For each object type, adds every custom property to its property set and stores the set
        /// back in the shared PropertySets dictionary. The Property objects are built once and then
        /// shared by all object types.
        /// </summary>
        private void AddCustomPropertiesToPropertySets()
        {
            for (int i = 0; i < this._sAquaLogicObjectType.Length; i++)
            {
                try
                {
                    // A null set means the type has no property set, so no custom properties are
                    // added to it and it is not stored back.
                    PropertySet propertySet = GetPropertySet(this._sAquaLogicObjectType[i]);
                    if (propertySet == null)
                    {
                        continue;
                    }

                    // Each custom property is wrapped in its own try, so one failure is logged and
                    // the remaining properties are still added to this set.
                    foreach (KeyValuePair<int, CustomProperty> item in this._customPropertiesInfo)
                    {
                        try
                        {
                            // When a pause has been signalled, WaitOne is called before the next
                            // property is handled.
                            if (_psi.PausedSignaled) WaitOne();

                            #region Read Property Info
                            CustomProperty currentProperty = item.Value;
                            #endregion

                            #region Add to desired PropertySet (and MetaData manager)

                            Property property;
                            string propertyName = currentProperty.Name;
                            int propertyNameNum = 1;

                            // The check is case-insensitive because the registry holds lower-case
                            // names. The suffix is always added to the original name, not to the
                            // last try. For example, if "status" and "status1" are taken, "Status"
                            // becomes "Status1" and then "Status2".
                            while (_usedPropertiesNames.Contains(propertyName.ToLower()))
                            {
                                propertyName = currentProperty.Name + propertyNameNum++;
                            }

                            // The rename is reported when the final name differs from the
                            // original, ignoring case.
                            if (currentProperty.Name.ToLower() != propertyName.ToLower())
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "The custom property '{0}' has been renamed to '{1}' due to duplicity", currentProperty.Name, propertyName);
                            }

                            // When an earlier object type already created the Property for this
                            // id, the cached instance is reused and the name computed above is not
                            // applied.
                            if (!this._customProperties.TryGetValue(currentProperty.Id, out property))
                            {
                                // A Boolean property that has choices is built with those choices
                                // and marked Restricted. Every other type gets a plain property.
                                if (GetPropertyType(currentProperty.Type) == PropertyType.Boolean && currentProperty.Choices != null && currentProperty.Choices.Length > 0)
                                {
                                    property = new Property(propertyName, propertyName, GetPropertyType(currentProperty.Type), currentProperty.IsRequired, currentProperty.Choices) { Restricted = true };
                                }
                                else
                                {
                                    property = new Property(propertyName, propertyName, GetPropertyType(currentProperty.Type), currentProperty.IsRequired);
                                }
                                // The name is registered only when a new Property is created, so
                                // that later properties with the same name get a suffix.
                                _usedPropertiesNames.Add(propertyName.ToLower());
                                this._customProperties[currentProperty.Id] = property;
                            }

                            propertySet.AddProperty(property);
                            #endregion

                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed loading a custom property of '{0}' ", this._sAquaLogicObjectType[i], ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed loading a custom property of '{0}'. See logs for details.", this._sAquaLogicObjectType[i]);
                        }
                    }
                    // The set is stored back even when some of its properties failed above, so it
                    // holds whatever was added.
                    AquaLogicPropertySets.PropertySets[this._sAquaLogicObjectType[i]] = propertySet;
                }
                catch (Exception ex)
                {
                    // This catches failures outside the per-property loop, such as GetPropertySet
                    // throwing, and moves on to the next object type.
                    Log.WriteLine(LogLevel.ERROR, this, "Failed loading custom properties of '{0}' ", this._sAquaLogicObjectType[i], ex);
                    _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed loading custom properties of '{0}'. See logs for details.", this._sAquaLogicObjectType[i]);
                }
            }
        }

        /// <summary>
        /// Maps a numeric type code to a PropertyType. Codes 8 and 9 both give Number, and any code
        /// not listed also falls through to Number.
        /// </summary>
        public static PropertyType GetPropertyType(int type)
        {
            switch (type)
            {
                case 3:  //EDT_String
                    return PropertyType.String;
                case 5: //EDT_Date
                    return PropertyType.Date;
                case 7: //EDT_Array   
                    return PropertyType.Text;
                case 8: //EDT_Long
                    return PropertyType.Number;
                case 9: //EDT_Double
                    return PropertyType.Number;
                case 10: //EDT_Boolean
                    return PropertyType.Boolean;
                case 72: //ObjectReferenceByID
                    return PropertyType.Link;
                // This case takes its value from the Url member of
                // AquaLogicPropertySets.PropertyType, cast to int.
                case (int)AquaLogicPropertySets.PropertyType.Url:
                    return PropertyType.Url;
                default:
                    return PropertyType.Number;
            }
        }

        /// <summary>
        /// Makes a value usable as a numeric SQL literal. "42" gives "42", while "abc" or an empty
        /// string gives "NULL". A comparison such as "ParentId= NULL" matches no rows in SQL.
        /// </summary>
        private static string ToSqlId(string value)
        {
            long id;
            return long.TryParse(value, out id) ? id.ToString() : "NULL";
        }

        #region Read Folder Methods

        #region Knowledge Directory folders

        /// <summary>
        /// Adds the Knowledge Directory root to the output. Its href is "KD" plus the root id, so
        /// id 1 gives "KD1". Properties are set only when the folder is new.
        /// </summary>
        protected virtual void GetKnowledgeDirectoryRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                IObjectQueryRow row = GetDocumentFolderManager().GetRootFolder();
                string folderName = row.GetName();
                string rootId = row.GetID().ToString();

                // Reusing an existing subfolder with the same href keeps repeated reads from
                // making duplicate folders.
                Folder folder = parent.GetSubfolderByHref("KD" + rootId);
                if (folder == null)
                {
                    folder = new Folder(parent, GetValidName(folderName, parent, true), "KD" + rootId, AquaLogicPropertySets.KDDocumentFolderPropertySet);
                    AddPropertyValue(folder, AquaLogicProperties.IdProperty, rootId);
                    AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "KnowledgeDirectory");
                    AddPropertyValue(folder, AquaLogicProperties.TitleProperty, folderName);

                    // The base URL is loaded lazily, on the first folder that needs it.
                    if (string.IsNullOrEmpty(this._baseKDURL)) SetKnowledgeDirectoryBaseUrl();
                    // The "###" in the base URL is replaced with the root id to form this folder's
                    // target URL.
                    AddPropertyValue(folder, AquaLogicProperties.TargetUrlProperty, _baseKDURL.Replace("###", rootId));
                }

                outFolders.Add(folder);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Knowledge Directory root folder.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading Knowledge Directory root folder. See logs for details.");
            }
        }

        #endregion

        #region Projects folders

        /// <summary>
        /// Adds the fixed "Projects" root, with href "-1" and IsArchived false. It is reused when
        /// the parent already has it.
        /// </summary>
        private void GetProjectsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder projectsRoot = parent.GetSubfolderByHref("-1");
                if (projectsRoot == null)
                {
                    projectsRoot = new Folder(parent, "Projects", "-1", AquaLogicPropertySets.RootPropertySet);
                    AddPropertyValue(projectsRoot, AquaLogicProperties.TypeProperty, "ProjectsRootFolder");
                    AddPropertyValue(projectsRoot, AquaLogicProperties.TitleProperty, "Projects");
                    AddPropertyValue(projectsRoot, AquaLogicProperties.IsArchivedProperty, false);
                }

                outFolders.Add(projectsRoot);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Projects folder.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading root Projects folder. See logs for details.");
            }
        }

        /// <summary>
        /// Lists the project folders under the parent's id and then calls GetProjects with the same
        /// id. Projects placed directly in this folder therefore follow its subfolders in the
        /// output. GetProjects runs after the recordset below is disposed.
        /// </summary>
        private void GetTopFolders(Folder parent, ICollection<Folder> outFolders, bool getLite)
        {
            // A parent without an Id property, such as the projects root, is treated as id "0".
            string parentId = ((((parent).GetPropertyValue(AquaLogicProperties.IdProperty)) == null )? "0": ((parent).GetPropertyValue(AquaLogicProperties.IdProperty)).ToString());
            // The parent id goes through ToSqlId, so a non-numeric id compares with NULL and
            // returns no folders.
            var strSQL = "SELECT OBJECTID, Name, ParentId FROM " + _dbCollabSchema + "CSPROJECTFOLDER WHERE TYPE not in ('3','4','5','6') and ParentId= " + ToSqlId(parentId);

            using (IALRecordSet recordSet = GetRecordSet(strSQL))
            {
                recordSet.OpenRecordSet();

                while (recordSet.MoveNext())
                {
                    string name = recordSet.GetString("Name");

                    try
                    {
                        if (_psi.PausedSignaled) WaitOne();

                        // Unlike the other methods, this one does not look up an existing
                        // subfolder first: a new folder is created for each row. Its href is "F-"
                        // plus OBJECTID, so 17 gives "F-17".
                        Folder topFolder = new Folder(parent, name, "F-" + recordSet.GetInt("OBJECTID").ToString(), AquaLogicPropertySets.RootPropertySet);
                        AddPropertyValue(topFolder, AquaLogicProperties.TypeProperty, "TopFolder");
                        AddPropertyValue(topFolder, AquaLogicProperties.TitleProperty, name);
                        AddPropertyValue(topFolder, AquaLogicProperties.TargetUrlProperty, _portalServerUrl);
                        AddPropertyValue(topFolder, AquaLogicProperties.IdProperty, recordSet.GetInt("OBJECTID"));
                        outFolders.Add(topFolder);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, "Failed reading the Root Site.", ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading the Root Site. See logs for details.");
                    }
                }
            }

            //searching for projects                                   
            GetProjects(parent, getLite, parentId, outFolders);
        }


        /// <summary>
        /// Adds the fixed "Archived Projects" root, with href "-4" and IsArchived true. It is
        /// reused when the parent already has it.
        /// </summary>
        private void GetArchivedProjectsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder archivedProjectsRoot = parent.GetSubfolderByHref("-4");
                if (archivedProjectsRoot == null)
                {
                    archivedProjectsRoot = new Folder(parent, "Archived Projects", "-4", AquaLogicPropertySets.RootPropertySet);
                    AddPropertyValue(archivedProjectsRoot, AquaLogicProperties.TypeProperty, "ArchievedProjectsRoot");
                    AddPropertyValue(archivedProjectsRoot, AquaLogicProperties.TitleProperty, "Archived Projects");
                    AddPropertyValue(archivedProjectsRoot, AquaLogicProperties.IsArchivedProperty, true);
                }

                outFolders.Add(archivedProjectsRoot);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Archived Projects folder", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading root Archived Projects folder. See logs for details.");
            }
        }

        /// <summary>
        /// Loads each project in the given folder through the project manager. It then reads all
        /// their languages with one query and builds one folder per project. The href is the
        /// project ID, and properties are set only for new folders.
        /// </summary>
        private void GetProjects(Folder parent, bool getLite, string parentId, ICollection<Folder> outFolders)
        {
            // All projects are collected first, so the recordset is closed before the language
            // query opens another one.
            var projects = new List<IProject>();

            string strSQL = "SELECT OBJECTID, Name, ProjectFolderId FROM " + _dbCollabSchema + "CSPROJECTS WHERE ProjectFolderId= " + ToSqlId(parentId);

            using (IALRecordSet recordSet = GetRecordSet(strSQL))
            {
                recordSet.OpenRecordSet();

                while (recordSet.MoveNext())
                {
                    var i = recordSet.GetInt("OBJECTID");
                    // A failure here, in the query or in GetProject, is not caught in this method
                    // and goes to the caller.
                    projects.Add(GetProjectManager().GetProject(i));
                }
            }

            // GetProjectLanguages reads projects[0] without a check, so it must not be called with
            // an empty array.
            if (projects.Count < 1) return;

            try
            {
                var projectLanguages = new Dictionary<int, string>();
                GetProjectLanguages(projects.ToArray(), projectLanguages);

                foreach (IProject project in projects)
                {
                    // On stop, the method returns at once, so the projects not yet handled get no
                    // folders.
                    if (_psi.StopSignaled) return;

                    try
                    {
                        Folder topFolder = parent.GetSubfolderByHref(project.ID.ToString());
                        if (topFolder == null)
                        {
                            topFolder = new Folder(parent, GetValidName(project.Name, parent, true), "" + project.ID, AquaLogicPropertySets.ProjectPropertySet);
                            AddPropertyValue(topFolder, AquaLogicProperties.IdProperty, project.ID);
                            AddPropertyValue(topFolder, AquaLogicProperties.TypeProperty, "Project");
                            AddPropertyValue(topFolder, AquaLogicProperties.TitleProperty, project.Name);

                            if (project.HasCreatedDate())
                                AddPropertyValue(topFolder, AquaLogicProperties.CreatedDateProperty, project.CreatedDate);

                            AddPropertyValue(topFolder, AquaLogicProperties.DescriptionProperty, project.Description);

                            if (project.HasStartDate())
                                AddPropertyValue(topFolder, AquaLogicProperties.StartDateProperty, project.StartDate);
                            if (project.HasLastModifiedDate())
                                AddPropertyValue(topFolder, AquaLogicProperties.LastModifiedDateProperty, project.LastModifiedDate);

                            SetUserProperty(topFolder, AquaLogicProperties.OwnerIdProperty, project.OwnerUserID);

                            AddPropertyValue(topFolder, AquaLogicProperties.ProjectStatusProperty, project.Status);

                            // In lite mode, the project leaders are not looked up and the folder
                            // is flagged IsLite instead.
                            if (!getLite)
                            {
                                SetProjectLeadersProperty(topFolder);
                            }
                            else topFolder.IsLite = true;

                            string language;
                            // Each language entry is removed once used. A project missing from the
                            // map, for example because the language query failed, just gets no
                            // Language property.
                            if (projectLanguages.TryGetValue(project.ID, out language))
                            {
                                AddPropertyValue(topFolder, AquaLogicProperties.LanguageProperty, language);
                                projectLanguages.Remove(project.ID);
                            }

                            // The details URL is changed to its "overview" form before being
                            // stored as the target URL.
                            var url = project.DetailsURL.Replace("initialize", "overview");
                            AddPropertyValue(topFolder, AquaLogicProperties.TargetUrlProperty, url);
                            // The base URL is set once, from the first project: the text up to and
                            // including '?' plus the next 7 characters. For example, with '?' at
                            // index 30, the first 38 characters are kept. GetMyProjects later
                            // appends a project id to this value.
                            if(string.IsNullOrEmpty(_projectBaseURL))_projectBaseURL = url.Substring(0, (url.IndexOf('?') + 8));
                            AddPropertyValue(topFolder, AquaLogicProperties.IsArchivedProperty, false);
                        }

                        outFolders.Add(topFolder);
                    }
                    catch (Exception ex)
                    {
                        string message;
                        // The project name is put in the message only when it is not empty.
                        if (!string.IsNullOrEmpty(project.Name))
                        {
                            message = string.Format("Failed reading a Project '{0}' from '{1}'.", project.Name, parent.Path);
                        }
                        else
                        {
                            message = string.Format("Failed reading a Project from '{0}'.", parent.Path);
                        }

                        Log.WriteLine(LogLevel.ERROR, this, message, ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, message + @" See logs for details.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Projects from '{0}'.", parent.Path, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading Projects from '{0}'. See logs for details.", parent.Path);
            }
        }

        /// <summary>
        /// Lists the personal projects of one user. The owner id comes from the parent href with
        /// "MP" removed, so "MP42" queries owner 42. Each row becomes a folder whose href is the
        /// project object id.
        /// </summary>
        private void GetMyProjects(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                string strSQL = "SELECT objectid, name, description, created, startdate, status, ownerid, language, modified FROM " + _dbCollabSchema + "csprojects " +
                             "WHERE type = 4 and ownerid = " + ToSqlId(parent.Href.Replace("MP", ""));
                using (IALRecordSet recordset = GetRecordSet(strSQL))
                {
                    recordset.OpenRecordSet();

                    while (recordset.MoveNext())
                    {
                        if (_psi.StopSignaled)
                            return;

                        if (_psi.PausedSignaled) WaitOne();

                        try
                        {
                            string id = recordset.GetInt("OBJECTID").ToString();

                            Folder topFolder = parent.GetSubfolderByHref(id);
                            if (topFolder == null)
                            {
                                // If no user details come back, reading FullName fails, and the
                                // row is logged by the per-row catch and skipped.
                                User owner = this.GetUserDetails(recordset.GetInt("OWNERID"));
                                string projectName = "Personal Project: " + owner.FullName;

                                // Several projects of one owner share the same title.
                                // GetUnusedName is given a "{0}" pattern for making the folder
                                // name distinct under the parent.
                                topFolder = new Folder(parent, parent.GetUnusedName(projectName, projectName + " {0}"), id, AquaLogicPropertySets.ProjectPropertySet);
                                AddPropertyValue(topFolder, AquaLogicProperties.IdProperty, id);
                                AddPropertyValue(topFolder, AquaLogicProperties.TypeProperty, "MyProject");
                                AddPropertyValue(topFolder, AquaLogicProperties.TitleProperty, projectName);

                                bool isDateValid;
                                // Each date is added only when the recordset marks it valid, and
                                // it is converted to UTC first.
                                DateTime date = recordset.GetDate("CREATED", out isDateValid);

                                if (isDateValid)
                                    AddPropertyValue(topFolder, AquaLogicProperties.CreatedDateProperty, date.ToUniversalTime());

                                date = recordset.GetDate("MODIFIED", out isDateValid);
                                if (isDateValid) AddPropertyValue(topFolder, AquaLogicProperties.LastModifiedDateProperty, date.ToUniversalTime());

                                AddPropertyValue(topFolder, AquaLogicProperties.DescriptionProperty, recordset.GetString("DESCRIPTION"));

                                SetUserProperty(topFolder, AquaLogicProperties.OwnerIdProperty, recordset.GetInt("OWNERID"));

                                AddPropertyValue(topFolder, AquaLogicProperties.ProjectStatusProperty, GetProjectStatus(recordset.GetInt("STATUS")));

                                string language = recordset.GetString("LANGUAGE");
                                if (!string.IsNullOrEmpty(language))
                                {
                                    AddPropertyValue(topFolder, AquaLogicProperties.LanguageProperty, language);
                                }
                                // When GetProjects has not set the base URL yet, it is loaded
                                // here. If it is still empty afterwards, no target URL is added.
                                if (string.IsNullOrEmpty(this._projectBaseURL)) this.SetProjectsBaseUrl();                                  
                                if (!string.IsNullOrEmpty(_projectBaseURL)) AddPropertyValue(topFolder, AquaLogicProperties.TargetUrlProperty, _projectBaseURL + id);

                                // The leaders are always computed here. There is no lite mode as
                                // there is in GetProjects.
                                AddPropertyValue(topFolder, AquaLogicProperties.ProjectLeadersProperty, GetProjectLeaders(Convert.ToInt32(id)));
                            }

                            outFolders.Add(topFolder);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed reading My Project.", ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading My Project. See logs for details.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading My Projects.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading My Projects. See logs for details.");
            }
        }

        /// <summary>
        /// Fills the map with language by object id for the given projects, using one IN query. The
        /// projects array must hold at least one entry.
        /// </summary>
        private void GetProjectLanguages(IProject[] projects, IDictionary<int, string> projectLanguages)
        {
            // The ids are joined with ", " and the last one is added without a separator, so ids
            // 3, 5 and 9 give "3, 5, 9".
            var sb = new StringBuilder();
            int i = 0;
            for (; i < projects.Length - 1; i++)
            {
                sb.Append(projects[i].ID + ", ");
            }
            sb.Append(projects[i].ID);
                

            try
            {
                string strSQL = "SELECT objectid, language FROM " + _dbCollabSchema + "csprojects WHERE objectid IN (" + sb + ")";
                using (IALRecordSet recordset = GetRecordSet(strSQL))
                {
                    recordset.OpenRecordSet();

                    while (recordset.MoveNext())
                    {
                        // A stop while reading leaves the map only partly filled, and the projects
                        // left out just get no language.
                        if (_psi.StopSignaled) return;

                        // A repeated OBJECTID would make Add throw. The catch below then logs it,
                        // and the read ends with the rows gathered so far.
                        projectLanguages.Add(recordset.GetInt("OBJECTID"), recordset.GetString("LANGUAGE"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading projects languages.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading projects languages. See logs for details.");
            }
        }

        /// <summary>
        /// Sets the property only when the user can be resolved. It stores the resolved user's Id
        /// rather than the id passed in.
        /// </summary>
        protected void SetUserProperty(Item item, Property property, int userId)
        {
            User user = GetUserDetails(userId);
            if (user != null)
            {
                AddPropertyValue(item, property, user.Id);
            }
        }

        /// <summary>
        /// Adds the fixed "All Users My Projects" root, with href "-2". No IsArchived value is set
        /// on it.
        /// </summary>
        private void GetMyProjectsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder myProjectsRoot = parent.GetSubfolderByHref("-2");
                if (myProjectsRoot == null)
                {
                    myProjectsRoot = new Folder(parent, "All Users My Projects", "-2", AquaLogicPropertySets.RootPropertySet);
                    AddPropertyValue(myProjectsRoot, AquaLogicProperties.TypeProperty, "MyProjectsRoot");
                    AddPropertyValue(myProjectsRoot, AquaLogicProperties.TitleProperty, "All Users My Projects");
                }

                outFolders.Add(myProjectsRoot);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root of My Projects folder.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading root of My Projects folder. See logs for details.");
            }
        }

        /// <summary>
        /// Makes one folder per user returned by the user query, with href "MP" plus the user id.
        /// GetMyProjects later removes that prefix to find the owner.
        /// </summary>
        private void GetMyProjectsAllUsers(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // A failure in the query itself is caught by the outer handler, and then no user
                // folders are produced.
                var objectQuery = GetUserManager().QueryObjects();
                int allUsersCount = objectQuery.GetRowCount();

                for (int i = 0; i < allUsersCount; i++)
                {
                    if (_psi.StopSignaled) return;

                    if (_psi.PausedSignaled) WaitOne();

                    try
                    {
                        IObjectQueryRow row = objectQuery.GetRow(i);
                        string userName = row.GetStringValue(ObjectProperty.Name);
                        string userID = row.GetIntegerValue(ObjectProperty.ObjectID).ToString();

                        // An existing folder for this user is reused, and its properties are left
                        // as they are.
                        Folder folder = parent.GetSubfolderByHref("MP" + userID);
                        if (folder == null)
                        {
                            folder = new Folder(parent, userName, "MP" + userID, AquaLogicPropertySets.RootPropertySet);
                            AddPropertyValue(folder, AquaLogicProperties.IdProperty, userID);
                            AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "MyProjectsUser");
                            // A failure in setting the title is ignored, so the folder is still
                            // added without a Title.
                            try { AddPropertyValue(folder, AquaLogicProperties.TitleProperty, userName); }
                            catch { }
                        }
                        outFolders.Add(folder);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Failed reading a User of My Projects.", ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading a User of My Projects. See logs for details.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, @"Failed reading Users of My Projects.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading Users of My Projects. See logs for details.");
            }
        }

        #endregion

        #endregion

    }
}
