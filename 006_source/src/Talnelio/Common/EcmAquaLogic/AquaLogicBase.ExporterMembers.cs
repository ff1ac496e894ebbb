/*
 * Turns a collaboration database and its object model into the folders, items, attachments and
 * access lists an export run asks for, as one part of the shared base class for the two
 * collaboration variants. The ACL methods read each object's type property and send it to a lookup
 * that matches the object kind and whether it is archived. The archived-project readers run SQL
 * against the collaboration schema and build Folder, Document and DataItem objects on a parent
 * folder, reusing any child already present under the same href. Every loop checks the shared
 * pause/stop state `_psi` before each row, and every failure is written both to the log and to
 * `_executionReport`, so one bad row or object does not end the whole run.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

using Plumtree.Remote.PRC.Collaboration;
using Plumtree.Remote.PRC.Collaboration.Security;

using Talnelio.Common;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;

namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// This is abstract class of ALER and ALSP.
    /// </summary>
	public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
	{
        /// <summary>
        /// This function will download attachments of the item.
        /// </summary>
		public bool DownloadAttachments(Item item, string destinationBasePath, string destinationFolder, bool useRealNames)
		{
			// The outer try covers the walk over item.Attachments itself; only a failure there
			// makes the method return false, because each attachment has its own try below.
			try
			{
				foreach (Attachment attachment in item.Attachments)
				{
					try
					{
                        // Each attachment is saved under a new GUID rather than its title, so two
                        // attachments with the same title in one folder cannot overwrite each
                        // other; useRealNames does not change this.
                        string tempFileName = Guid.NewGuid().ToString();
						string fp = Path.Combine(destinationBasePath, destinationFolder);
						DirectDownloadProjectDocument(attachment.Id, fp, tempFileName);
                        // PhysicalPath is kept relative to destinationBasePath: with folder
                        // "files" it becomes "files" plus the GUID, while the file itself is
                        // written under the combined base and folder path.
                        attachment.PhysicalPath = Path.Combine(destinationFolder, tempFileName);
					}
					catch (Exception ex)
					{
						// A failed attachment is logged and reported, and the loop goes on with
						// the next one; the item keeps any PhysicalPath values already set on
						// other attachments.
						Log.WriteLine(LogLevel.ERROR, this, "Failed to download Attachment '{0}' for item '{1}' (Id: '{2}').", attachment.Title, item.Name, item.GetPropertyValue(Talnelio.Common.EcmAquaLogic.AquaLogicProperties.IdProperty).ToString(), ex);
						_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Attachment '{0}' for item '{1}'. See log for details.", attachment.Title, item.Name);
					}
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed to download Attachments for item '{0}' (Id: '{1}').", item.Name, item.GetPropertyValue(Talnelio.Common.EcmAquaLogic.AquaLogicProperties.IdProperty).ToString(), ex);
				_executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed to download Attachments for item '{0}'. See log for details.", item.Name);
				return false;
			}
			// True means the attachment list was walked, not that every download worked; single
			// failures show only in the log and the execution report.
			return true;
		}

        /// <summary>
        /// This function will download item.
        /// </summary>
		public Boolean DownloadItem(string uniqueId, string destinationPath, string filename)
		{
			throw new Exception("The method or operation is not implemented.");
		}

        /// <summary>
        /// This function will download attachment of an item.
        /// </summary>
		public Boolean DownloadAttachment(string itemId, string attachmentId, string destinationPath, string filename)
		{
			throw new Exception("The method or operation is not implemented.");
		}

        /// <summary>
        /// This function will return ACL of the desired collection.
        /// </summary>
        /// <param name="folder">Folder whose ACL has been required.</param>
        /// <returns>Access Control List</returns>
        public AccessControlList GetFolderACL(Folder folder)
		{
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			//***** Private folders such as My Pages/My Projects may contain empty href
			if (string.IsNullOrEmpty(folder.Href))
			{
				// An object with no handle cannot be looked up, so it gets an empty list instead
				// of null, which callers could read as a failure.
				return new AccessControlList();
			}

			// The lookups below fill this list in place, so any folder type that reaches no case
			// is returned with an empty list.
			AccessControlList acl = new AccessControlList();
			try
			{
                // The type property picks the ACL source; an empty type string returns the empty
                // list without any lookup.
                string folderType = folder.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
                if (string.IsNullOrEmpty(folderType))
                {
                    return acl;
                }
                switch (folderType)
                {
                    // Each case sends the folder to the lookup for its kind; the names are the
                    // type strings the folder readers set, such as "Project" and "ProjectFolder".
                    case "KnowledgeDirectory":
                        this.GetACLKnowledgeDirectory(folder, acl);
                        break;
                    case "MyProjectsUser":
                        this.GetACLMyProjectsUser(folder, acl);
                        break;
                    case "MyProject":
                        this.GetACLMyPage(folder, acl);
                        break;
                    case "Project":
                        // Archived objects use a separate lookup that takes the functional area as
                        // a plain int, while live ones take the FunctionalAreas value itself; the
                        // same pattern repeats for every project-related case below.
                        if ((bool)folder.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            this.GetArchivedProjectsACLObjects(folder, acl, Convert.ToInt32(FunctionalAreas.ProjectDotElement));
                        else
                            this.GetACLProjectObjects(folder, acl, FunctionalAreas.ProjectDotElement);
                        break;
                    case "ProjectFolder":
                        if ((bool)folder.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            this.GetArchivedProjectsACLObjects(folder, acl, Convert.ToInt32(FunctionalAreas.MyPlaceDocManDotFolder));
                        else
                            this.GetACLProjectObjects(folder, acl, FunctionalAreas.MyPlaceDocManDotFolder);
                        break;
                    case "TaskList":
                        if ((bool)folder.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            this.GetArchivedProjectsACLObjects(folder, acl, Convert.ToInt32(FunctionalAreas.TaskMgtDotTaskList));
                        else
                            this.GetACLProjectObjects(folder, acl, FunctionalAreas.TaskMgtDotTaskList);
                        break;
                    case "Discussion":
                        if ((bool)folder.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            this.GetArchivedProjectsACLObjects(folder, acl, Convert.ToInt32(FunctionalAreas.ConferenceDotThread));
                        else
                            this.GetACLProjectObjects(folder, acl, FunctionalAreas.ConferenceDotThread);
                        break;
                }
			}
			catch (Exception ex)
			{
                // Any failure inside a lookup is logged with the folder's handle and reported.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of Collection '{0}' (Handle: '{1}').", folder.Name, folder.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading ACL of Collection '{0}' (Handle: '{1}'). See logs for details.", folder.Name, folder.Href);
				// Null, not an empty list, marks a failed read, so callers can tell "no entries"
				// from "could not read".
				return null;
			}
			return acl;
		}

        /// <summary>
        /// This function will return ACL of the desired item.
        /// </summary>
        /// <param name="item">Item whose ACL has been required.</param>
        /// <returns>Access Control List</returns>
        public AccessControlList GetItemACL(Item item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			//*** Private folders such as My Projects/My Pages may contain empty href
			if (string.IsNullOrEmpty(item.Href) || string.Compare(item.Href, "-1", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// An href of "-1", compared without regard to case, is treated the same as a
				// missing handle and gives an empty list.
				return new AccessControlList();
			}

			AccessControlList acl = new AccessControlList();
			try
			{
                // As with folders, the type property decides which lookup runs, and an empty type
                // gives the empty list.
                string itemType = item.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
                if (string.IsNullOrEmpty(itemType))
                {
                    return acl;
                }
                switch (itemType)
                {
                    // All three Knowledge Directory item types share one document ACL lookup.
                    case "KnowledgeDirectoryLink":
                    case "KnowledgeDirectoryDocument":
                    case "KnowledgeDirectoryLinkAsFile":
                        this.GetACLKnowledgeDirectoryDocument(item, acl);
                        break;
                    case "ProjectDocument":
                        // A project document whose href contains "#" takes the empty branch, so it
                        // is returned with an empty list and no lookup is made.
                        if (item.Href.Contains("#"))
                        {
                        }
                        else if ((bool)item.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                        {
                            this.GetArchivedProjectsACLObjects(item, acl, Convert.ToInt32(FunctionalAreas.MyPlaceDocManDotDocument));
                        }
                        else
                        {
                            this.GetACLProjectObjects(item, acl, FunctionalAreas.MyPlaceDocManDotDocument);
                        }
                        break;
                    // A live event uses the calendar event lookup, while an archived one goes
                    // through the archived-project lookup with the calendar event functional area.
                    case "Event":
                        if ((bool)item.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            this.GetArchivedProjectsACLObjects(item, acl, Convert.ToInt32(FunctionalAreas.CalendarDotEvent));
                        else
                            this.GetACLCalendarEvent(item, acl);
                        break;
                    // MyPage items and any type not listed here are returned with an empty list.
                    case "MyPage":
                        break;
                }
			}
			catch (Exception ex)
			{
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of Item '{0}' (Handle: '{1}').", item.Name, item.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading ACL of Item '{0}' (Handle: '{1}'). See logs for details.", item.Name, item.Href);
				// As in GetFolderACL, null tells the caller that the read failed rather than that
				// the item has no entries.
				return null;
			}
			return acl;
		}

        /// <summary>
        /// This function will return permissions.
        /// </summary>
        public Permission[] GetPermissions()
		{
			// Hands back the fixed permission set held by AquaLogicPermissions; no database or
			// server call is made.
			return AquaLogicPermissions.Permissions;
		}

        /// <summary>
        /// This function will return roles.
        /// </summary>
		public Role[] GetRoles()
		{
			// Hands back the full role list held by AquaLogicRoles.
			return AquaLogicRoles.AllRoles;
		}

        /// <summary>
        /// This function will return UserDetails based upon the users id.
        /// </summary>
		public SecurityEntity GetEntityDetails(string id)
		{
			try
			{
				// The id carries a one-letter kind prefix followed by a number: "u42" looks up
				// user 42 and "g7" looks up group 7.
				if (id.StartsWith("u"))
				{
					return GetUserDetails(Convert.ToInt32(id.Substring(1)));
				}
				else if (id.StartsWith("g"))
				{
					// Convert.ToInt32 throws on a suffix that is not numeric, such as "gx"; that
					// error and the one from a null id both land in the catch below.
					return GetGroupDetails(Convert.ToInt32(id.Substring(1)));
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine(LogLevel.ERROR, this, "Failed getting entity details of '{0}'.", id, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed getting entity details of '{0}'. See logs for details.", id);
			}
			// Null comes back for a failed lookup and also for an id whose prefix is neither "u"
			// nor "g", with no report entry in the second case.
			return null;
		}

        /// <summary>
        /// Exposes the same report object that every method here adds its error, warning and info
        /// entries to.
        /// </summary>
        public IExecutionReport ExecutionReport
        {
            get
            {
                return _executionReport;
            }
        }

        /// <summary>
        /// If the run is paused it is resumed first, so loops blocked in base.WaitOne can move on
        /// to their next StopSignaled check and leave.
        /// </summary>
        public IExecutionReport Stop()
        {
            if (_psi.PausedSignaled)
                this.Resume();
            // The stop signal is set while holding a lock on `_psi`, the same object the read
            // loops poll.
            lock (_psi)
            {
                _psi.SignalStop();
            }
            // The report gets an INFO entry for the user stop, and the same report object is
            // returned to the caller.
            _executionReport.AddEntry(ExecutionReportEntryType.INFO, "Execution stopped by user");
            return _executionReport;
        }

        /// <summary>
        /// This function will recurse into the Archived Projects folder and gets all the Archived Project folders.
        /// </summary>
        /// <param name="parent">Parent Archived Project Folder</param>
        /// <param name="outFolders">Output folders</param>
        private void GetArchivedProjects(Folder parent, ICollection<Folder> outFolders)
		{
			// The outer try catches failures of the query as a whole; each row below has its own
			// try, so one bad project row is skipped while the rest are still read.
			try
			{
                // Type 2 rows of csprojects are the archived projects here; `_dbCollabSchema` is
                // put in front of the table name as a schema prefix.
                string strSQL = "SELECT objectid, name, description, created, startdate, ownerid, language, modified, status "
                            + "FROM " + _dbCollabSchema + "csprojects WHERE type = 2";
                using (IALRecordSet rs = GetRecordSet(strSQL))
                {
                    rs.OpenRecordSet();
                    while (rs.MoveNext())
                    {
                        // A stop returns at once and leaves outFolders with only the projects read
                        // so far; a pause blocks here until the run goes on.
                        if (_psi.StopSignaled) return;
                        if (_psi.PausedSignaled) base.WaitOne();
                        // Set to empty before the read so the error message can tell whether the
                        // name had already been read when the failure happened.
                        string projectName = "";
                        try
                        {
                            projectName = rs.GetString("NAME");
                            string objId = rs.GetInt("OBJECTID").ToString();
                            string projectStatus = GetProjectStatus(rs.GetInt("STATUS"));
                            //** If folder was previously fetched through GetObjects, then instead fo creating it again we just add it to the 
                            //** output folder list
                            Folder folder = parent.GetSubfolderByHref(objId);
                            // A project already under the parent with this object id is reused
                            // without any change to its properties, so it is not created a second
                            // time.
                            if (folder == null)
                            {
                                // GetValidName adjusts the display name against the parent's
                                // existing children, while the raw name is still kept in the Title
                                // property.
                                folder = new Folder(parent, GetValidName(projectName, parent, true),
                                                    objId, AquaLogicPropertySets.ProjectPropertySet, null);
                                this.AddPropertyValue(folder, AquaLogicProperties.IdProperty, objId);
                                this.AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "Project");
                                this.AddPropertyValue(folder, AquaLogicProperties.TitleProperty, projectName);
                                bool hasValue;
                                // Each date is added only when the column holds a value, and it is
                                // converted to UTC first; a missing CREATED, STARTDATE or MODIFIED
                                // simply leaves that property out.
                                DateTime dt = rs.GetDate("CREATED", out hasValue);
                                if (hasValue)
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.CreatedDateProperty, dt.ToUniversalTime());
                                }
                                dt = rs.GetDate("STARTDATE", out hasValue);
                                if (hasValue)
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.StartDateProperty, dt.ToUniversalTime());
                                }
                                dt = rs.GetDate("MODIFIED", out hasValue);
                                if (hasValue)
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.LastModifiedDateProperty, dt.ToUniversalTime());
                                }
                                this.AddPropertyValue(folder, AquaLogicProperties.DescriptionProperty, rs.GetString("DESCRIPTION"));
                                // The owner is stored through SetUserProperty with the numeric
                                // user id from OWNERID rather than added as a plain value.
                                this.SetUserProperty(folder, AquaLogicProperties.OwnerIdProperty, rs.GetInt("OWNERID"));
                                this.AddPropertyValue(folder, AquaLogicProperties.ProjectStatusProperty, projectStatus);
                                string projectLang = rs.GetString("LANGUAGE");
                                // Language is only added when the column is not empty.
                                if (!string.IsNullOrEmpty(projectLang))
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.LanguageProperty, projectLang);
                                }
                                // Project leaders come from a separate lookup keyed by the numeric
                                // project id.
                                this.AddPropertyValue(folder, AquaLogicProperties.ProjectLeadersProperty, this.GetProjectLeaders(Convert.ToInt32(objId)));

                                // IsArchived true is what later sends this folder to the
                                // archived-project ACL lookup in GetFolderACL.
                                this.AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, true);
                            }
                            // Both newly built and reused folders are added to the output list.
                            outFolders.Add(folder);
                        }
                        catch (Exception ex)
                        {
                            // The message names the project when its name was read before the
                            // failure, and otherwise names only the parent path.
                            string eMsg = "";
                            if (!string.IsNullOrEmpty(projectName))
                            {
                                eMsg = string.Format("Failed reading an Archived Project '{0}' from '{1}'.", projectName, parent.Path);
                            }
                            else
                            {
                                eMsg = string.Format("Failed reading an Archived Project from '{0}'.", parent.Path);
                            }
                            Log.WriteLine(LogLevel.ERROR, this, eMsg, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, eMsg + " See logs for details.");
                        }
                    }
                }
			}
			catch (Exception ex)
			{
                // Reached when the query or recordset itself fails; any folders added before the
                // failure stay in outFolders.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading Archived Projects from '{0}'.", parent.Path, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading Archived Projects from '{0}'. See logs for details.", parent.Path);
			}
		}

        /// <summary>
        /// This function will get Document Folder of archived project.
        /// </summary>
        /// <param name="parent">Parent Archived Project Folder</param>
        /// <param name="outFolders">Output folders</param>
		private void GetArchivedProjectDocumentsRootFolder(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
                // Picks the top-level folders (parentid 0) of the project whose id is in the
                // parent's Id property; ABS makes the match work whether projectid is stored as a
                // positive or a negative number. An Id that is not an integer makes int.Parse
                // throw into the outer catch.
                string strSQL = "SELECT objectid, name, created, ownerid, modified "
                            + "FROM " + _dbCollabSchema + "csfolders WHERE parentid = 0 and ABS(projectid) = " + int.Parse(Convert.ToString(parent.GetPropertyValue(AquaLogicProperties.IdProperty)), CultureInfo.InvariantCulture);
                using (IALRecordSet rs = GetRecordSet(strSQL))
                {
                    rs.OpenRecordSet();
                    while (rs.MoveNext())
                    {
                        // There is no per-row try here, so any row failure jumps to the outer
                        // catch and ends the read for this project.
                        if (_psi.StopSignaled) return;
                        if (_psi.PausedSignaled) base.WaitOne();
                        string objId = rs.GetInt("OBJECTID").ToString();
                        string strName = rs.GetString("NAME");
                        //** If folder was previously fetched through GetObjects, then instead fo creating it again we just add it to the 
                        //** output folder list
                        Folder folder = parent.GetSubfolderByHref(objId);
                        // An existing child with the same object id is reused untouched, as in
                        // GetArchivedProjects.
                        if (folder == null)
                        {
                            // Unlike the other readers, the raw NAME is used as the folder name
                            // without passing through GetValidName.
                            folder = new Folder(parent, strName, objId, AquaLogicPropertySets.ProjectDocumentFolderPropertySet, null);
                            this.AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "ProjectFolder");
                            this.AddPropertyValue(folder, AquaLogicProperties.TitleProperty, strName);
                            this.AddPropertyValue(folder, AquaLogicProperties.IdProperty, objId);
                            bool hasValue;
                            DateTime dt = rs.GetDate("CREATED", out hasValue);
                            if (hasValue)
                            {
                                this.AddPropertyValue(folder, AquaLogicProperties.CreatedDateProperty, dt.ToUniversalTime());
                            }
                            dt = rs.GetDate("MODIFIED", out hasValue);
                            if (hasValue)
                            {
                                this.AddPropertyValue(folder, AquaLogicProperties.LastModifiedDateProperty, dt.ToUniversalTime());
                            }
                            this.SetUserProperty(folder, AquaLogicProperties.OwnerIdProperty, rs.GetInt("OWNERID"));

                            // The root folder is marked archived so that its ACL and its child
                            // reads take the archived paths.
                            this.AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, true);
                        }
                        // Both new and reused root folders go to the output list.
                        outFolders.Add(folder);
                    }
                }
			}
			catch (Exception ex)
			{
                // The report line names the project only, while the log line also gives its
                // handle.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root document folder of Archive Project '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading root document folder of Archive Project '{0}'. See logs for details.", parent.Name);
			}
		}

        /// <summary>
        /// This function will get document folders of a archived project folder.
        /// </summary>
        /// <param name="parent">Parent Archived Project Folder</param>
        /// <param name="outFolders">Output folders</param>
		private void GetArchivedProjectFolders(Folder parent, ICollection<Folder> outFolders)
		{
			try
			{
                // The parent's href is its numeric object id, as every folder reader here uses
                // objId for the href, so the query finds the folders directly below it; an href
                // that is not an integer makes int.Parse throw into the outer catch.
                string strSQL = "SELECT objectid, name, description, created, ownerid, modified FROM " + _dbCollabSchema + "csfolders WHERE parentid = " + int.Parse(parent.Href, CultureInfo.InvariantCulture);
                using (IALRecordSet rs = GetRecordSet(strSQL))
                {
                    rs.OpenRecordSet();
                    while (rs.MoveNext())
                    {
                        if (_psi.StopSignaled) return;
                        if (_psi.PausedSignaled) base.WaitOne();
                        string strName = "";
                        try
                        {
                            strName = rs.GetString("NAME");
                            string objId = rs.GetInt("OBJECTID").ToString();
                            //** If folder was previously fetched through GetObjects, then instead fo creating it again we just add it to the 
                            //** output folder list
                            Folder folder = parent.GetSubfolderByHref(objId);
                            if (folder == null)
                            {
                                // The name passes through GetValidName with true, the same value
                                // used for project folders, while documents use false.
                                folder = new Folder(parent, GetValidName(strName, parent, true), objId, AquaLogicPropertySets.ProjectDocumentFolderPropertySet);
                                this.AddPropertyValue(folder, AquaLogicProperties.IdProperty, objId);
                                this.AddPropertyValue(folder, AquaLogicProperties.TypeProperty, "ProjectFolder");
                                this.AddPropertyValue(folder, AquaLogicProperties.TitleProperty, strName);
                                bool hasValue;
                                DateTime dt = rs.GetDate("CREATED", out hasValue);
                                if (hasValue)
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.CreatedDateProperty, dt.ToUniversalTime());
                                }
                                dt = rs.GetDate("MODIFIED", out hasValue);
                                if (hasValue)
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.LastModifiedDateProperty, dt.ToUniversalTime());
                                }
                                this.AddPropertyValue(folder, AquaLogicProperties.DescriptionProperty, rs.GetString("DESCRIPTION"));
                                this.SetUserProperty(folder, AquaLogicProperties.OwnerIdProperty, rs.GetInt("OWNERID"));

                                this.AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, true);
                            }
                            // A reused folder is added here just as a newly built one is, so
                            // outFolders lists every child folder of the row set.
                            outFolders.Add(folder);
                        }
                        catch (Exception ex)
                        {
                            string eMsg = "";
                            if (!string.IsNullOrEmpty(strName))
                            {
                                eMsg = string.Format("Failed reading an archived project's Sub Folder '{0}' of folder '{1}' (Handle: '{2}').", strName, parent.Name, parent.Href);
                            }
                            else
                            {
                                eMsg = string.Format("Failed reading an archived project's Sub Folder of folder '{0}' (Handle: '{1}').", parent.Name, parent.Href);
                            }
                            Log.WriteLine(LogLevel.ERROR, this, eMsg, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, eMsg + " See logs for details.");
                        }
                    }
                }
			}
			catch (Exception ex)
			{
                // A query-level failure is reported with the parent's name and handle; rows added
                // before it remain in outFolders.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading an archived project's Sub Folders of folder '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading an archived project's Sub Folders of folder '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}

        /// <summary>
        /// This function will get document items of an archived project folder.
        /// </summary>
        /// <param name="parent">Parent Archived Project Folder</param>
        /// <param name="outItems">Output items</param>
        /// <param name="numberOfItems">Number of items to be read</param>
		private void GetArchivedProjectFolderDocuments(Folder parent, ICollection<Item> outItems, int numberOfItems)
		{
			try
			{
                // Reads every file row whose parent is this folder; the href again gives the
                // numeric folder id.
                string strSQL = "SELECT objectid, name, author, description, created, ownerid, modified, currentversion, numbytes, highestversion, lastcheckinid, checkedoutbyid, lastpublisheddate, language, approved, imagefileid "
                            + "FROM " + _dbCollabSchema + "csfiles WHERE parentid = " + int.Parse(parent.Href, CultureInfo.InvariantCulture);
                using (IALRecordSet rs = GetRecordSet(strSQL))
                {
                    rs.OpenRecordSet();
                    while (rs.MoveNext())
                    {
                        if (_psi.StopSignaled) return;
                        if (_psi.PausedSignaled) base.WaitOne();
                        // A limit of -1 means no limit; the count is checked only before each row,
                        // so the versions added for one row can take outItems past numberOfItems.
                        if (numberOfItems != -1 && outItems.Count >= numberOfItems) return;
                        // Kept empty until NAME is read so the error message below knows whether
                        // it can name the item.
                        string strName = "";
                        try
                        {
                            strName = rs.GetString("NAME");
                            bool hasValue;
                            string objId = rs.GetInt("OBJECTID").ToString();
                            int curVersion = rs.GetInt("CURRENTVERSION");
                            int highVersion = rs.GetInt("HIGHESTVERSION");
                            int numBytes = rs.GetInt("NUMBYTES");
                            string name = GetValidName(strName, parent, false);
                            int checkedInBy = rs.GetInt("LASTCHECKINID");
                            int checkedOutBy = rs.GetInt("CHECKEDOUTBYID");
                            // hasValue holds the LASTPUBLISHEDDATE result until the document
                            // branch reads it; the CREATED and MODIFIED reads further down reuse
                            // the variable.
                            DateTime publishedDate = rs.GetDate("LASTPUBLISHEDDATE", out hasValue);
                            Item item;
                            // With link export turned on, a row whose IMAGEFILEID is not -1
                            // becomes a link DataItem instead of a Document, and it gets no size,
                            // version or check-in data.
                            if (_customOptions.ExportShortcutsAsLink && (rs.GetInt("IMAGEFILEID") != -1))
                            {
                                item = new DataItem(parent, name, objId, AquaLogicPropertySets.LinkPropertySet, "", "");
                                StringBuilder sb = new StringBuilder();
                                // The project base URL is looked up once and kept in
                                // `_projectBaseURL` for later rows; if it is still empty, the link
                                // item gets no target URL.
                                if (string.IsNullOrEmpty(_projectBaseURL))
                                    this.SetProjectsBaseUrl();
                                if (!string.IsNullOrEmpty(_projectBaseURL))
                                {
                                    // The base URL is cut just before "do/project", then
                                    // "docman/download/", the object id, "/0/0/0/" and the name
                                    // are added.
                                    sb.Append(_projectBaseURL.Substring(0, _projectBaseURL.IndexOf("do/project")));
                                    sb.Append("docman/download/");
                                    sb.Append(objId + "/0/0/0/" + name);

                                    // The property value is the built URL, a comma and a space,
                                    // and then the item name.
                                    this.AddPropertyValue(item, AquaLogicProperties.TargetUrlProperty, string.Format("{0}, {1}", sb, name));
                                }
                            }
                            else
                            {
                                // CURRENTVERSION divided by 1000 gives the version number that is
                                // compared and shown: with 3 versions allowed and HIGHESTVERSION
                                // 10, the lowest kept version is 10 - 3 + 1 = 8, so a current
                                // value of 7000 (version 7) is out of range. A limit of 0 turns
                                // the check off.
                                if (_customOptions.MaxNosOfVersions != 0 && (curVersion / 1000) < (highVersion - _customOptions.MaxNosOfVersions + 1))
                                {
                                    _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Preferred version (Version: {0}) of document '{1}' not exported as it does not fall in the selected range.", (curVersion / 1000), name);
                                    // When the preferred version is out of range, only the older
                                    // versions are read, with no current Document passed in, and
                                    // the row is then left without adding a current item.
                                    this.GetArchivedProjectFolderDocumentVersions(parent, outItems, name, null, objId, highVersion);
                                    continue;
                                }
                                // The version label is the same quotient, so 4000 gives "4".
                                item = new Document(parent, name, objId, AquaLogicPropertySets.ProjectDocumentPropertySet, "", "" + (curVersion / 1000));
                                ((Document)item).Size = numBytes;
                                this.AddPropertyValue(item, AquaLogicProperties.DocumentSizeProperty, numBytes);
                                if (checkedInBy != 0)
                                {
                                    this.SetUserProperty(item, AquaLogicProperties.CheckedInByProperty, checkedInBy);
                                }
                                if (checkedOutBy != 0)
                                {
                                    this.SetUserProperty(item, AquaLogicProperties.CheckedOutByProperty, checkedOutBy);
                                }
                                if (hasValue)
                                {
                                    this.AddPropertyValue(item, AquaLogicProperties.PublishedDateProperty, publishedDate.ToUniversalTime());
                                }
                                this.AddPropertyValue(item, AquaLogicProperties.IsArchivedProperty, true);
                                // Author is only recorded for rows whose IMAGEFILEID is -1; other
                                // rows that take this branch, because link export is off, get no
                                // author.
                                if (rs.GetInt("IMAGEFILEID") == -1)
                                {
                                    this.AddPropertyValue(item, AquaLogicProperties.AuthorProperty, rs.GetString("AUTHOR"));
                                }

                                this.AddPropertyValue(item, AquaLogicProperties.IsCurrentVersionProperty, true);
                            }

                            // These common properties are set on both link items and documents.
                            this.AddPropertyValue(item, AquaLogicProperties.IdProperty, objId);
                            this.AddPropertyValue(item, AquaLogicProperties.TypeProperty, "ProjectDocument");
                            this.AddPropertyValue(item, AquaLogicProperties.TitleProperty, strName);
                            DateTime dt = rs.GetDate("CREATED", out hasValue);
                            if (hasValue)
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.CreatedDateProperty, dt.ToUniversalTime());
                            }
                            this.AddPropertyValue(item, AquaLogicProperties.DescriptionProperty, rs.GetString("DESCRIPTION"));
                            dt = rs.GetDate("MODIFIED", out hasValue);
                            if (hasValue)
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.LastModifiedDateProperty, dt.ToUniversalTime());
                            }
                            this.SetUserProperty(item, AquaLogicProperties.OwnerIdProperty, rs.GetInt("OWNERID"));
                            // In Metadata mode attachments are stored as a property value; in any
                            // other mode they are added to the item's Attachments list, which
                            // DownloadAttachments later walks.
                            if (_customOptions.Attachments == AttachmentsHandling.Metadata)
                            {
                                // retrieve the attachements as properties of the object
                                this.AddPropertyValue(item, AquaLogicProperties.AttachmentsProperty, this.GetAttachmentsValues(Convert.ToInt32(objId)));
                            }
                            else
                            {
                                ((List<Attachment>)item.Attachments).AddRange(this.GetAttachments(Convert.ToInt32(objId)));
                            }
                            // APPROVED is stored as a bool that is true only when the column is
                            // exactly 1.
                            this.AddPropertyValue(item, AquaLogicProperties.ApprovedProperty, (rs.GetInt("APPROVED") == 1));
                            string language = rs.GetString("LANGUAGE");
                            if (!string.IsNullOrEmpty(language))
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.LanguageProperty, language);
                            }
                            // Add an "Archived" Property used for data filtering in 3rd party systems
                            this.AddPropertyValue(item, AquaLogicProperties.IsArchivedProperty, true);
                            // The item is added before its versions, so the current version comes
                            // ahead of the older ones in outItems.
                            outItems.Add(item);
                            // A limit of one version means only the current one is exported, so no
                            // version read is made.
                            if (_customOptions.MaxNosOfVersions == 1)
                            {
                                continue;
                            }
                            // Only Documents get versions; link DataItems never reach the version
                            // reader.
                            if (_customOptions.ExportVersions && item is Document)
                            {
                                this.GetArchivedProjectFolderDocumentVersions(parent, outItems, name, (Document)item, objId, highVersion);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed row is logged and reported, and the loop goes on with the
                            // next file row.
                            string eMsg = "";
                            if (!string.IsNullOrEmpty(strName))
                            {
                                eMsg = string.Format("Failed reading an Item '{0}' of project sub folder '{1}' (Handle: '{2}').", strName, parent.Name, parent.Href);
                            }
                            else
                            {
                                eMsg = string.Format("Failed reading an Item of project sub folder '{0}' (Handle: '{1}').", parent.Name, parent.Href);
                            }
                            Log.WriteLine(LogLevel.ERROR, this, eMsg, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.ERROR, eMsg + " See logs for details.");
                            continue;
                        }
                    }
                }
			}
			catch (Exception ex)
			{
                // A failure of the query or recordset ends the read for this folder; items added
                // before it stay in outItems.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading items of project sub folder '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, "Failed reading items of project sub folder '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
			}
		}
	}
}
