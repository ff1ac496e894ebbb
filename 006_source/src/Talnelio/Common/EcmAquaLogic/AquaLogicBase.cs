/*
 * Serves as the abstract base for exporting content from an AquaLogic portal and its collaboration
 * projects into the exporter's folder and item model. GetRootFolders builds a single "Home"
 * folder. GetSubFolders and GetFolderItems then walk the tree by reading each folder's type
 * property and dispatching to a loader for that type; derived classes supply the database queries,
 * knowledge directory reads and prerequisite checks through the abstract members. DownloadItem
 * uses the same type-string dispatch to write each item to disk. Custom options must be set before
 * Connect. Close clears the cached users, groups, roles and properties and drops every API manager
 * reference except _userManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Collaboration;
using Plumtree.Remote.PRC.Collaboration.Discussion;
using Plumtree.Remote.PRC.Collaboration.Project;
using Plumtree.Remote.PRC.Collaboration.Security;
using Plumtree.Remote.PRC.Collaboration.Tasklist;
using Property = Talnelio.Common.EcmExporter.Property;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Talnelio.Common.EcmExporterWizard;
using IDocumentManager = Plumtree.Remote.PRC.IDocumentManager;
using System.Configuration;
using System.Diagnostics;
using System.Text;
using Microsoft.Win32;


namespace Talnelio.Common.EcmAquaLogic
{
    public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
    {
        private IDocumentFolderManager _docFolderManager;                                                                  //to provide Document Folder specific services for the user.
        private ICollaborationFactory  _collabFactory;                                                                      // Factory for Collaboration API
        private IProjectManager        _projectManager;                                                                     // For services related to projects entity type. 
        private IDocumentManager       _docManager;                                                                         // provides services related to document entity type.       
        private ITaskListManager       _taskListManager;                                                                    // For services related to TaskList entity type
        private IDiscussionManager     _discussionManager;                                                                  // For services related to Discussion entity type
        private IUserGroupManager      _userGroupManager;                                                                   // For services related to User Group entity type
        private IObjectManager         _userManager;                                                                        // For services related to  User entity type.
        /// <summary>
        /// This is a different interface from _docManager: that field uses the IDocumentManager
        /// alias, which points at Plumtree.Remote.PRC, while this one is the Collaboration.Document
        /// interface.
        /// </summary>
        private Plumtree.Remote.PRC.Collaboration.Document.IDocumentManager _collaborationDocManager;                      // For services related to document entity type.

        /// <summary>
        /// Both custom property caches are keyed by an int id and are emptied in Close, so they
        /// must be reloaded after a reconnect.
        /// </summary>
        private readonly Dictionary<int, CustomProperty> _customPropertiesInfo                 = new Dictionary<int, CustomProperty>();
        private readonly Dictionary<int, Property>       _customProperties                     = new Dictionary<int, Property>();

        /// <summary>
        /// Two-level role lookup: the int key maps to a table of roles indexed by RoleTypes. Close
        /// clears each inner table before the outer one.
        /// </summary>
        private readonly Dictionary<int, Dictionary<RoleTypes, IRole>> _projectRoles = new Dictionary<int, Dictionary<RoleTypes, IRole>>();
        /// <summary>
        /// Keyed by the IRole object itself, so lookups match only the role instances stored in
        /// _projectRoles, not other instances with equal data.
        /// </summary>
        private readonly Dictionary<IRole, ICollection<SecurityEntity>> _projectRolesMembers = new Dictionary<IRole, ICollection<SecurityEntity>>();
        private readonly Dictionary<int, Group> _groups = new Dictionary<int, Group>();
        private readonly Dictionary<int, User>  _users  = new Dictionary<int, User>();

        /// <summary>
        /// Must be non-null before Connect succeeds; set it through CustomOptions or
        /// CustomOptionsData.
        /// </summary>
        protected CustomOptions _customOptions;
        private CookieContainer _sessionCookie;

        /// <summary>
        /// Collects user-facing warnings and errors; the catch blocks throughout add short entries
        /// here, while full exception details go only to the log.
        /// </summary>
        protected readonly IExecutionReport _executionReport = new EcmExecutionReport();

        protected string _serverURL;
        protected string _aquaLogicUserName;
        protected string _aquaLogicUserPassword;
        protected string _dbCollabSchema;
        protected string _dbPortalSchema;
        /// <summary>
        /// _lastError holds the message and _lastErrorSource the kind of failure; TestConnection
        /// reads both to decide its result.
        /// </summary>
        protected string _lastError;
        protected string _lastErrorSource;

        protected IRemoteSession _session;
        /// <summary>
        /// Set in the past by the constructor so that it already lies before DateTime.Now when the
        /// instance is created.
        /// </summary>
        protected DateTime       _sessionLiveTill;

        private string           _collabDocumentPath;
        protected string         _portalDocumentPath;
        protected string         _portalServerUrl;
        protected string         _portalDBUser;
        protected string         _portalBaseUrl;
        private string           _projectBaseURL;
        protected string         _baseKDURL;
        protected string         _publisherUrl;
        protected string         _dbPublisherSchema;

        /// <summary>
        /// Replaced by Connect and signalled to stop by Close; GetRootFolders checks its pause flag
        /// before loading.
        /// </summary>
        protected ProgressStatusIndicator _psi = new ProgressStatusIndicator();
        /// <summary>
        /// Filled lazily by AllProperties with lowercased property ids and then reused.
        /// </summary>
        private readonly List<string> _allProperties = new List<string>(0);

        /// <summary>
        /// Maps a numeric content type id to a file extension that includes the leading dot; ids
        /// not listed here have no entry.
        /// </summary>
        protected Dictionary<int, string> _contentTypeIDToExtension = new Dictionary<int, string> {    {211,".docx"},
                                                                                                        {101,".xls"}, 
                                                                                                        {100,".doc"},
                                                                                                        {102,".ppt"},
                                                                                                        {103,".pdf"},
                                                                                                        {104,".txt"},
                                                                                                        {108,".mpp"},
                                                                                                        {109,".vsd"},
                                                                                                        {110,".ost"}
                                                                                                    };

        private const int SP_COLL_MAX_TITLE_LENGTH = 126;
        private const int SP_FILE_MAX_TITLE_LENGTH = 123;

        /// <summary>
        /// Each instance sets up its own log file and then calls the shared AquaLogic initializers,
        /// so the tables behind AllProperties, GetPropertiesSets and IconsImageList are prepared
        /// before any exporter member runs.
        /// </summary>
        protected AquaLogicBase()
        {
            // Log output for this exporter goes to a file tied to the concrete derived type name,
            // so each subclass writes to its own file.
            Log.SetSeparateLogFile(GetType().FullName, Name + " Exporter");
            Log.WriteLine(LogLevel.ERROR, this, "Initialize " + Name + " Exporter");

            // 25 hours earlier than now; the session timestamp therefore starts out already past.
            _sessionLiveTill = DateTime.Now.AddHours(-25);

            AquaLogicImageList.InitializeImageList();
            AquaLogicPermissions.InitializeAquaLogicPermissions();
            AquaLogicRoles.InitializeAquaLogicRoles();
            AquaLogicProperties.InitializeAquaLogicProperties();
            AquaLogicPropertySets.InitializeAquaLogicPropertySets();
        }

        #region IExporter Members
       
        /// <summary>
        /// Virtual so derived exporters can rename themselves; the name appears in log lines and in
        /// TestConnection messages.
        /// </summary>
        public virtual string Name { get { return "AquaLogic"; } }

        public string Version { get { return "0.8"; } }

        public bool RequiresAuthentication { get { return true; } }

        public bool RequiresOpenAuthentication { get { return false; } }
                
        public bool RequiresStaThreadModelExport { get { return false; } }
        
        public bool SupportsRemoteAccess { get { return false; } }
      
        public bool SupportLiteExport { get { return false; } }
      
        public bool SupportFullExport { get { return true; } }
       
        public bool SupportsFiltering { get { return false; } }
       
        public bool SupplyFilters { get { return true; } }
      
        public bool SupportsCounting { get { return false; } }
       
        public bool SupportsThreads { get { return false; } }
       
        public bool AppsRunning { get { return false; } }
       
        public string[] RunningApps { get { return new string[] { }; } }
      
        public string TypePropertyName { get { return "type"; } }
       
        public bool HasUniqueVersionComments { get { return true; } }
       
        /// <summary>
        /// The getter always reports support; assigning the property throws.
        /// </summary>
        public bool SupportsCustomOptions 
        {
            get { return true; }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public virtual CustomOptionsWizardPanel[] GetCustomOptionsPanels(object options)
        {
            return new CustomOptionsWizardPanel[] { new WizardPanelCustomOptions() };
        }
              
        /// <summary>
        /// Only CustomOptions instances are accepted. A null value also fails the is check and
        /// throws ArgumentException, so this setter can never clear the options.
        /// </summary>
        public virtual object CustomOptions
        {
            get
            {
                return _customOptions;
            }
            set
            {
                if (!(value is CustomOptions))
                {
                    throw new ArgumentException("Value is not of type CustomOptions", "value");
                }
                _customOptions = value as CustomOptions;
            }
        }
               
        /// <summary>
        /// Round-trips the options as text: serialize to XML, encode as UTF-8, then Base64. The
        /// setter reverses those steps.
        /// </summary>
        public virtual string CustomOptionsData
        {
            get
            {
                string res = Utils.SerializeToXml(_customOptions);
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(res));
            }
            set
            {
                // A null string leaves the current options unchanged; malformed Base64 or XML is
                // swallowed by the empty catch, which keeps the previous options as well.
                if (value == null) return;
                try
                {
                    byte[] arrRes = Convert.FromBase64String(value);
                    string res = Encoding.UTF8.GetString(arrRes);
                    // If deserialization yields an object that is not CustomOptions, the as cast
                    // stores null here instead of throwing.
                    _customOptions = Utils.DeserializeFromXml(res, typeof(CustomOptions)) as CustomOptions;
                }
                catch
                {
                }
            }
        }
      
        public string ExportSpecData
        {
            get;
            set;
        }
       
        /// <summary>
        /// Performs no setup and always reports success; the connection work is done through
        /// Connect.
        /// </summary>
        public bool Init()
        {
            return true;
        }
      
        /// <summary>
        /// Reports connection health from the recorded error state rather than by opening a new
        /// connection.
        /// </summary>
        public bool TestConnection(out string errorMessage)
        {
            // Database access or prerequisite failures take priority: the match is by substring
            // for ALDBAccessException but by exact text for ALPreReqFailException, and either
            // returns the raw last error even when connected.
            if (!string.IsNullOrEmpty(_lastErrorSource) && (_lastErrorSource.Contains("ALDBAccessException") || _lastErrorSource.CompareTo("ALPreReqFailException") == 0))
            {
                errorMessage = _lastError;
                return false;
            }
            // A live connection still fails the test if any error source was recorded, passing
            // that error through unchanged.
            if (IsConnected)
            {
                if (!string.IsNullOrEmpty(_lastErrorSource))
                {
                    errorMessage = _lastError;
                    return false;
                }
                errorMessage = "";
                return true;
            } 
            try
            {
                if (!string.IsNullOrEmpty(_lastErrorSource))
                {
                    // When not connected, the last error is included only if it is non-empty and
                    // shorter than 256 characters. A 300-character error, for example, produces
                    // the generic "See logs for details." message instead.
                    if (!string.IsNullOrEmpty(_lastError) && _lastError.Length < 256)
                        errorMessage = string.Format("Failed connecting to " + Name + ". {0}", _lastError);
                    else
                        errorMessage = "Failed connecting to " + Name + ". See logs for details.";
                }
                else
                {
                    errorMessage = "Failed connecting to " + Name + ". See logs for details.";
                }
            }
            catch(Exception exp)
            {
                errorMessage = exp.Message;
            }
            return false;
        }
       
        public abstract bool IsConnected { get; }

        /// <summary>
        /// The base implementation only validates that custom options exist and resets the progress
        /// indicator. It returns false and adds an error entry to the execution report when the
        /// options are missing.
        /// </summary>
        public virtual bool Connect(string connection, string username, string password, bool runAsCommandLine)
        {
            if (_customOptions == null)
            {
                Log.WriteLine(LogLevel.ERROR, this, "No custom options were specified");
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "No custom options were specified");
                return false;
            }           
            // A fresh indicator is created so the stop that Close signalled on the previous one is
            // not inherited by the new run.
            _psi = new ProgressStatusIndicator();
            return true;
        }

        /// <summary>
        /// Stops progress reporting, then releases cached data and API references so a later
        /// Connect starts from empty caches.
        /// </summary>
        public virtual void Close()
        {
            _psi.SignalStop();

            // Each clear runs in its own try block so a failure on one collection does not prevent
            // the others from being cleared.
            try { _users.Clear(); } catch { }
            try { _groups.Clear(); } catch { }
            try { _customProperties.Clear(); } catch { }
            try { _customPropertiesInfo.Clear(); } catch { }
            
            // Inner role tables and member collections are emptied before their containing
            // dictionaries are cleared.
            try 
            {
                foreach (KeyValuePair<int, Dictionary<RoleTypes, IRole>> kvp in _projectRoles)
                {
                    kvp.Value.Clear();
                }
                _projectRoles.Clear();
            }
            catch 
            { }
            try
            {
                foreach (KeyValuePair<IRole, ICollection<SecurityEntity>> kvp in _projectRolesMembers)
                {
                    kvp.Value.Clear();
                }
                _projectRolesMembers.Clear();
            }
            catch 
            { }
            try { _usedPropertiesNames.Clear(); } catch { }

            // Dropping these references makes the managers and session unusable until they are
            // created again.
            _projectManager = null;
            _docManager = null;
            _taskListManager = null;
            _discussionManager = null;
            _userGroupManager = null;
            _collaborationDocManager = null;
            _sessionCookie = null;
            _collabFactory = null;
            _docFolderManager = null;
            _session = null;
        }

        /// <summary>
        /// Returns the distinct, lowercased ids of every property in every registered property set.
        /// </summary>
        public List<string> AllProperties
        {
            get
            {
                // The list is built once and then cached. Property sets changed afterwards, for
                // example by custom properties added in GetRootFolders, are not reflected, so the
                // first non-empty read fixes the list. If no sets are registered yet, the list
                // stays empty and is rebuilt on the next read.
                if (_allProperties.Count > 0)
                {
                    return _allProperties;
                }    
                foreach (KeyValuePair<string, PropertySet> ps in AquaLogicPropertySets.PropertySets)
                {
                    foreach (Property p in ps.Value.Properties)
                    {
                        // Ids are lowercased with the invariant culture before the duplicate
                        // check, so "Title" and "title" count as one entry.
                        string propName = p.Id.ToLowerInvariant();
                        if (!_allProperties.Contains(propName))
                            _allProperties.Add(propName);
                    }
                }
                return _allProperties;
            }
        }

        #endregion IExporter Members

        #region IEcmExporter Members

        public System.Windows.Forms.ImageList  IconsImageList
        {
            get { return AquaLogicImageList.ImageList; }
        }

        public int GetImageListIconIndex(int itemType)
        {
            return AquaLogicImageList.GetImageListIconIndex(itemType);
        }

        public int GetImageListIconIndex(Item item)
        {
            return AquaLogicImageList.GetImageListIconIndex(item);
        }

        /// <summary>
        /// Entry point of the folder tree: loads custom properties, then returns a one-element
        /// array holding the synthetic "Home" root, or an empty array if building the root fails.
        /// </summary>
        public Folder[] GetRootFolders()
        {
            try
            {
                // When a pause has been signalled, the call waits through the inherited WaitOne
                // before it starts loading.
                if (_psi.PausedSignaled)
                {
                    WaitOne();
                }
                // Custom property loading must happen before the root is built, so the property
                // sets include them. Failures here are ignored so the root folder is still
                // returned.
                LoadCustomProperties();
                AddCustomPropertiesToPropertySets();
            }
            catch
            {
                // Ignored 
            }
            try
            {
                // The root has no parent and the handle "-1". Its type "Home" is the value
                // GetSubFolders switches on to produce the top-level containers.
                Folder root = new Folder(null, "Home", "-1", AquaLogicPropertySets.RootPropertySet);
                AddPropertyValue(root, AquaLogicProperties.TypeProperty, "Home");
                AddPropertyValue(root, AquaLogicProperties.TitleProperty, "Root Site");
                AddPropertyValue(root, AquaLogicProperties.TargetUrlProperty, _portalServerUrl);
                return new Folder[] { root };
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading the Root Site.", e);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading the Root Site. See logs for details.");
                return new Folder[] { };
            }
        }

        /// <summary>
        /// Lite folders are completed here on demand by filling the project leaders property, then
        /// marked as no longer lite so later calls skip the work.
        /// </summary>
        public void GetFolder(Folder folder)
        {
            if (folder.IsLite)
            {
                SetProjectLeadersProperty(folder);

                folder.IsLite = false;
            }
        }

        public Folder[] GetSubFoldersLite(Folder parent)
        {
            return GetSubFolders(parent, getLite:true);
        }

        public Folder[] GetSubFolders(Folder parent)
        {
            return GetSubFolders(parent, getLite: false);
        }

        /// <summary>
        /// Both public overloads funnel here; getLite only affects the top-folder branch.
        /// </summary>
        public Folder[] GetSubFolders(Folder parent, bool getLite)
        {
            Log.WriteLine(LogLevel.Debug, this, "Retrieving sub folders of folder '{0}' (Handle: '{1}').", parent.Name, parent.Href);

            // Children already attached to the parent are returned as is, so each folder is loaded
            // from the server at most once.
            if (parent.HasChildFolders)
            {
                return parent.ChildFolders.ToArray();
            }

            List<Folder> folders = new List<Folder>();
            try
            {
                // The folder's type property selects the loader. Types not listed in the switch,
                // and an empty type, return no subfolders.
                var objType = parent.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
                if (string.IsNullOrEmpty(objType))
                    return folders.ToArray();

                switch (objType)
                {
                    // Home assembles up to four containers according to the custom options. The
                    // three project containers also require a non-empty collaboration schema name,
                    // so they are skipped when no collaboration database is configured.
                    case "Home":
                        if (_customOptions.ExportKnowledgeDocuments)
                        {
                            GetKnowledgeDirectoryRootFolder(parent, folders);
                        }
                        if (_customOptions.ExportMyProjects && !string.IsNullOrEmpty(_dbCollabSchema))
                        {
                            GetMyProjectsRootFolder(parent, folders);
                        }
                        if (_customOptions.ExportProjects && !string.IsNullOrEmpty(_dbCollabSchema))
                        {
                            GetProjectsRootFolder(parent, folders);
                        }
                        if (_customOptions.ExportArchiveProjectsFolder && !string.IsNullOrEmpty(_dbCollabSchema))
                        {
                            GetArchivedProjectsRootFolder(parent, folders);
                        }
                        break;
                    case "ProjectsRootFolder":
                    case "TopFolder":
                        GetTopFolders(parent, folders, getLite);
                        break;
                    case "ArchievedProjectsRoot":
                        GetArchivedProjects(parent, folders);
                        break;
                    case "KnowledgeDirectory":
                        GetSubKnowledgeDirectories(parent, folders);
                        break;
                    case "MyProjectsRoot":
                        GetMyProjectsAllUsers(parent, folders);
                        break;
                    case "MyProjectsUser":
                        GetMyProjects(parent, folders);
                        break;
                    case "Project":
                        // The archived flag must be stored as a bool. Archived projects, folders,
                        // task lists and discussions go to separate loaders from live ones.
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectObjects(parent, folders);
                        else
                            GetProjectObjects(parent, folders);
                        break;
                    case "ProjectFolder":
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectFolders(parent, folders);
                        else
                            GetProjectFolders(parent, folders);
                        break;
                    case "MyProject":
                        GetMyProjectObjects(parent, folders);
                        break;
                    case "TasksRoot":
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectTaskLists(parent, folders);
                        else
                            GetTaskLists(parent, folders);
                        break;
                    case "DiscussionsRoot":
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectDiscussions(parent, folders);
                        else
                            GetDiscussions(parent, folders);
                        break;
                }
            }
            catch (Exception e)
            {
                // On failure, any folders collected before the exception are still returned, so
                // the caller may get a partial list together with a warning.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Sub Folders of folder '{0}' (Handle: '{1}').", parent.Name, parent.Href, e);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Sub Folders of folder '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
                return folders.ToArray();
            }

            return folders.ToArray();
        }

        /// <summary>
        /// Builds a new filter set on each call from eight fixed AquaLogic properties.
        /// </summary>
        public PropertySet GetFilterFields()
        {
            PropertySet filter = new PropertySet("filter", "Filter");
            filter.AddProperty(AquaLogicProperties.ItemType);
            filter.AddProperty(AquaLogicProperties.AuthorProperty);
            filter.AddProperty(AquaLogicProperties.CreatedDateProperty);
            filter.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            filter.AddProperty(AquaLogicProperties.TitleProperty);
            filter.AddProperty(AquaLogicProperties.OwnerIdProperty);
            filter.AddProperty(AquaLogicProperties.IdProperty);
            filter.AddProperty(AquaLogicProperties.DescriptionProperty);

            return filter;
        }

        public string GetFilterXmlForItem(Item item)
        {
            return string.Empty;
        }

        public int GetItemCount(Folder parent)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Mirrors GetSubFolders for items. numberOfItems is passed to each loader; the filter
        /// arguments are not used in this dispatch.
        /// </summary>
        public Item[] GetFolderItems(Folder parent, PropertyValuePair[] filters, bool useORcondtion, int numberOfItems)
        {
            Log.WriteLine(LogLevel.Debug, this, "Retrieving items of folder '{0}' (Handle: '{1}').", parent.Name, parent.Href);

            // The item cache is used only when the folder already has items. A folder with zero
            // items is queried again on every call.
            if (parent.ChildItems.Count > 0)
            {
                return parent.ChildItems.ToArray();
            }

            List<Item> items = new List<Item>();
            try
            {
                // Only the six types in the switch yield items; any other folder type returns an
                // empty array.
                var objType = parent.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
                if (string.IsNullOrEmpty(objType))
                    return items.ToArray();
                switch (objType)
                {
                    case "KnowledgeDirectory":
                        GetKnowledgeDirectoryDocuments(parent, items, numberOfItems);
                        break;
                    case "ProjectFolder":
                        // Archived project folders, task lists and discussions use separate
                        // loaders, selected by the bool archived flag.
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectFolderDocuments(parent, items, numberOfItems);
                        else
                            GetProjectFolderDocuments(parent, items, numberOfItems);
                        break;
                    case "TaskList":
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectTasks(parent, items, numberOfItems);
                        else
                            GetTasks(parent, items, numberOfItems);
                        break;
                    case "Discussion":
                        if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            GetArchivedProjectDiscussionMessages(parent, items, numberOfItems);
                        else
                            GetDiscussionMessages(parent, items, numberOfItems);
                        break;
                    case "Calendar":
                        GetCalendarEvents(parent, items, numberOfItems);
                        break;
                    case "Announcement":
                        GetAnnouncements(parent, items, numberOfItems);
                        break;
                }
            }
            catch (Exception e)
            {
                // As in GetSubFolders, items gathered before the exception are returned alongside
                // the warning.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Items of collection '{0}' (Id: '{1}').", parent.Name, parent.Href, e);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Items of collection '{0}'. See logs for details.", parent.Name);
                return items.ToArray();
            }

            return items.ToArray();
        }

        /// <summary>
        /// Copies the values of the shared property set dictionary into a new array, so callers
        /// cannot change the dictionary through it.
        /// </summary>
        public PropertySet[] GetPropertiesSets()
        {
            return new List<PropertySet>(AquaLogicPropertySets.PropertySets.Values).ToArray(); ;
        }

        public EcmView[] GetViews()
        {
            return null;
        }

        /// <summary>
        /// Dispatches on the item's type property. Knowledge directory documents and links return
        /// their own result; project documents and any unmatched type fall through and return true.
        /// </summary>
        public bool DownloadItem(Folder parent, Item item, string destinationPath, string filename, out string errorMessage)
        {
            errorMessage = string.Empty;

            bool bRet;
            try
            {
                // An empty type is logged and reported, and the item counts as a failed download.
                string objType = item.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
                if (string.IsNullOrEmpty(objType))
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed downloading of Item '{0}' from '{1}' to '{2}' (Handle: '{3}'). Document type could not be read.", item.Name, parent.Path, destinationPath, item.Href);
                    _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed downloading of Item '{0}' from '{1}' to '{2}' (Handle: '{3}'). Document type could not be read.", item.Name, parent.Path, destinationPath, item.Href);
                    return false;
                }
                switch (objType)
                {
                    case "KnowledgeDirectoryDocument":
                        bRet = DownloadKnowledgeDirectoryDocument(item, destinationPath, filename);
                        // The recorded size comes from the file at destinationPath and filename
                        // when it exists; otherwise the size is recorded as the string "0".
                        if (File.Exists(Path.Combine(destinationPath, filename)))
                            AddPropertyValue(item, AquaLogicProperties.DocumentSizeProperty, new FileInfo(Path.Combine(destinationPath, filename)).Length);
                        else
                            AddPropertyValue(item, AquaLogicProperties.DocumentSizeProperty, "0");
                        return bRet;
                    case "KnowledgeDirectoryLinkAsFile":
                        bRet = CreateLinkDocument(item, destinationPath, filename);
                        if (File.Exists(Path.Combine(destinationPath, filename)))
                            AddPropertyValue(item, AquaLogicProperties.DocumentSizeProperty, new FileInfo(Path.Combine(destinationPath, filename)).Length);
                        else
                            AddPropertyValue(item, AquaLogicProperties.DocumentSizeProperty, "0");
                        return bRet;
                    // This branch ignores the download method's result; only an exception marks
                    // the item as failed.
                    case "ProjectDocument":
                        DirectDownloadProjectDocument(item, destinationPath, filename);
                        break;
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed downloading of Item '{0}' from '{1}' to '{2}' (Handle: '{3}')", item.Name, parent.Path, destinationPath, item.Href, e);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed downloading of Item '{0}' from '{1}' to '{2}' (Handle: '{3}'). See logs for details.", item.Name, parent.Path, destinationPath, item.Href);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a small redirect file that stands in for a link item. When link export is
        /// switched off, nothing is written and the method still returns true.
        /// </summary>
        private bool CreateLinkDocument(Item item, string destinationPath, string filename)
        {
            if (_customOptions.ExportLinksAsFiles)
            {
                LinksType lkType = _customOptions.LinksAsFilesType;
                try
                {
                    // The enum name is appended as an extension unless the name already ends with
                    // it, ignoring case. For example, with LinksType.HTML, "report" becomes
                    // "report.HTML" while "report.html" is kept.
                    if (!filename.EndsWith("." + lkType, true, System.Globalization.CultureInfo.InvariantCulture))
                        filename = filename + "." + lkType;

                    string destinationFilePath = Path.Combine(destinationPath, filename);
                    string[] splted = item.GetPropertyValue(AquaLogicProperties.TargetUrlProperty).ToString().Split(new[] { ',' }, 2);
                    string targetUrl = splted[0];
                    string description = splted[1];

                    // File.Create overwrites any existing file of the same name at the
                    // destination.
                    using (FileStream fs = File.Create(destinationFilePath))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            // HTML output redirects the browser to the target after 3 seconds and
                            // shows a clickable anchor with the description as its text.
                            if (lkType == LinksType.HTML)
                            {

                                sw.WriteLine("<HTML>");
                                sw.WriteLine("\t<HEAD>");
                                sw.WriteLine("\t\t<meta http-equiv=\"refresh\" content=\"3;url={0}\">", targetUrl);
                                sw.WriteLine("\t</HEAD>");
                                sw.WriteLine("\t<BODY>");
                                sw.WriteLine("\t\t<A HREF='{0}'>{1}</A>", targetUrl, description);
                                sw.WriteLine("\t</BODY>");
                                sw.WriteLine("</HTML>");
                            }
                            else
                            {
                                // Any other link type produces a SharePoint link page that carries
                                // the target URL in its Office document properties and redirects
                                // through the UrlRedirector control.
                                sw.WriteLine("<%@ Assembly Name='Microsoft.SharePoint, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c' %>");
                                sw.WriteLine("<%@ Register TagPrefix='SharePoint' Namespace='Microsoft.SharePoint.WebControls' Assembly='Microsoft.SharePoint' %>");
                                sw.WriteLine("<%@ Import Namespace='System.IO' %>");
                                sw.WriteLine("<%@ Import Namespace='Microsoft.SharePoint' %>");
                                sw.WriteLine("<%@ Import Namespace='Microsoft.SharePoint.Utilities' %>");
                                sw.WriteLine("<%@ Import Namespace='Microsoft.SharePoint.WebControls' %>");
                                sw.WriteLine("<html xmlns:mso=\"urn:schemas-microsoft-com:office:office\" xmlns:msdt=\"uuid:C2F41010-65B3-11d1-A29F-00AA00C14882\">");
                                sw.WriteLine("<head> <META Name='progid' Content='SharePoint.Link'>");
                                sw.WriteLine("<!--[if gte mso 9]><xml><mso:CustomDocumentProperties>");
                                sw.WriteLine("<mso:ContentType msdt:dt=\"string\">Link to a Document</mso:ContentType>");
                                sw.WriteLine("<mso:URL msdt:dt=\"string\">{0}</mso:URL>", targetUrl);
                                sw.WriteLine("</mso:CustomDocumentProperties></xml><![endif]-->");
                                sw.WriteLine("</head><body>");
                                sw.WriteLine("<form id='Form1' runat='server'>");
                                sw.WriteLine("<SharePoint:UrlRedirector id='Redirector1' runat='server' />");
                                sw.WriteLine("</form>");
                                sw.WriteLine("</body>");
                                sw.WriteLine("</html>");
                            }
                            sw.Flush();
                            sw.Close();
                        }
                        fs.Close();
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed creating '{0}' for item '{1}'.", lkType, item.Name, e);
                    _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed creating '{0}' for item '{1}'. See logs for details.", lkType, item.Name);
                    return false;
                }
            }

            // Also reached when ExportLinksAsFiles is false, in which case no file was created.
            return true;
        }

        #endregion IEcmExporter Members

        #region AquaLogic Methods

        /// <summary>
        /// The database access hooks below are implemented by derived classes; GetRecordSet queries
        /// the collaboration data, and the Portal and Publisher variants query those databases.
        /// </summary>
        protected abstract bool IsDBSqlServer();

        protected abstract IALRecordSet GetRecordSet(string strSQL);

        protected abstract IALRecordSet GetRecordSetPortal(string strSQL);

        protected abstract IALRecordSet GetRecordSetPublisher(string strSQL);


        #region Knowledge Directories

        protected abstract void GetSubKnowledgeDirectories(Folder parent, ICollection<Folder> outFolders);

        protected abstract bool DownloadKnowledgeDirectoryDocument(Item item, string destinationPath, string filename);
        #endregion

        #region Common

        protected abstract void GetACLKnowledgeDirectory(Folder folder, AccessControlList outACL);
        #endregion
        #endregion
        
        #region AquaLogicAPI

        /// <summary>
        /// Prerequisite checking, group membership, crawler tags, pick lists and portal settings
        /// are all left to derived classes.
        /// </summary>
        protected abstract bool CheckExporterPrerequisites();
        protected abstract int[] GetMemberUsers(int groupId);
        protected abstract int[] GetMemberGroups(int groupId);

        protected abstract string GetCrawlerContentTag(int cardId);

        protected abstract object[] GetPickListData(int propertyId);

        /// <summary>
        /// Returns the property values of one knowledge directory document keyed by int property
        /// id.
        /// </summary>
        protected abstract Dictionary<int, object> GetPropertiesValueOfKDDocument(int cardId);

        protected abstract void GetPortalProperties();

        /// <summary>
        /// Sums file sizes over the given card ids; allVersion defaults to false when omitted.
        /// </summary>
        public abstract long GetKDFileSize(IEnumerable<int> cardIds, bool allVersion = false);

        #endregion

        /// <summary>
        /// Three fixed AquaLogic object type names.
        /// </summary>
        private readonly string[] _sAquaLogicObjectType = new string[]
            {
                "KnowledgeDirectory",
                "KnowledgeDocument",
                "Link"            
            };

        /// <summary>
        /// Index in this array is the lookup key: index 0 is "Normal" and index 5 is "Low
        /// Importance".
        /// </summary>
        private readonly string[] _statusDesc = new string[]
                    {
                        "Normal",           
                        "Action Required",   
                        "Information",       
                        "Warning",           
                        "High Importance",   
                        "Low Importance"    
                    };

        /// <summary>
        /// Three role types, in fixed order: project leader, owner/administrator team, contributor
        /// team.
        /// </summary>
        private readonly RoleTypes[] _roleTypes = new RoleTypes[]
                    {
                        RoleTypes.ProjectLeader,
                        RoleTypes.OwnerAdministratorTeam,
                        RoleTypes.ContributorTeam
                    };

        Configuration _config;

        public bool _analyzerShowHideStatus;

        /// <summary>
        /// Emptied in Close along with the other caches.
        /// </summary>
        private readonly List<string> _usedPropertiesNames = new List<string>();
    }
}
