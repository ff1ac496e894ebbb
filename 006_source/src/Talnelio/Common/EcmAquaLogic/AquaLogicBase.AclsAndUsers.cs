/*
 * Reads access-control data through the Plumtree remote (PRC) API and turns it into exporter ACL
 * entries for users and groups, and also works out where the document repositories live on disk.
 * The ACL readers cover My Pages, project objects, calendar events and plain IACL lists. They
 * resolve principals through GetUserDetails and GetGroupDetails, or through GetProjectRoleMembers
 * for project roles, and append the results to the caller's AccessControlList. Users, groups and
 * project roles are cached in _users, _groups and _projectRoles. Remote managers are created
 * lazily and rebuilt once _sessionLiveTill has passed, which also renews the session. Long loops
 * poll _psi to stop early or block while paused. Failures are written to the log and the execution
 * report instead of being thrown, so a caller may receive a partially filled ACL.
 */
using System;
using Talnelio.Common;
using System.Data.Common;
using Plumtree.Remote.PRC;
using System.Xml.XPath;
using Talnelio.Common.EcmAquaLogic;
using System.Collections.Generic;
using Plumtree.Remote.PRC.Collaboration;
using Talnelio.Common.ExecutionReport;
using Plumtree.Remote.PRC.Collaboration.Security;
using Plumtree.Remote.PRC.Collaboration.Document;
using Plumtree.Remote.PRC.Collaboration.Project;
using Plumtree.Remote.PRC.Collaboration.Tasklist;
using Collaboration = Plumtree.Remote.PRC.Collaboration;
using Plumtree.Remote.PRC.Collaboration.Discussion;

namespace Talnelio.Common.EcmAquaLogic
{
    public abstract partial class AquaLogicBase : Talnelio.Common.EcmExporter.PauseAndResume, Talnelio.Common.EcmExporter.IEcmXmlStoreExporter
    {
        #region PRIVATE ACL Functions

        private void GetACLMyPage(Talnelio.Common.EcmExporter.Item item, Talnelio.Common.EcmExporter.AccessControlList outACL)
        {
            // The owner's object ID comes from the parent item's Href with "MP" removed, so a
            // parent Href of "MP42" resolves user 42. A parent that is not an Item, or an Href
            // that does not parse, throws here and is handled by the catch below.
            try
            {
                // Read the Owner details.
                Talnelio.Common.EcmExporter.User ownerUser = GetUserDetails(
                        int.Parse(((Talnelio.Common.EcmExporter.Item)item.Parent).Href.Replace("MP", ""),
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat)
                        );
                // Avoid Null Valued Owners.
                if (ownerUser == null) { return; }
                // The owner is the only principal added, and it always receives the full admin
                // mask. No other permissions are read for a My Page.
                outACL.AddEntry(new Talnelio.Common.EcmExporter.AccessControlEntry(AquaLogicPermissions.PermissionAdmin.Mask, ownerUser));
            }
            catch (Exception ex)
            {
                // Every failure path ends here: the error is logged with the exception and
                // reported without it, and outACL is left as it was.
                Log.WriteLine(LogLevel.ERROR, this,
                    "Failed reading ACL of My Pages '{0}' (Handle: '{1}') of User '{2}'.",
                    item.Name, item.Href, ((Talnelio.Common.EcmExporter.Item)item.Parent).Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                          @"Failed reading ACL of My Pages '{0}' (Handle: '{1}') of User '{2}'. See logs for details.",
                                          item.Name, item.Href, ((Talnelio.Common.EcmExporter.Item)item.Parent).Name);
            }
        }

        /// <summary>
        /// Builds the ACL of a project, document folder, document, task list or discussion thread
        /// from the project's role types. Each role's access level is converted to a mask, and that
        /// mask is granted to every member of the role. When the object keeps default security, the
        /// method instead sets item.InheritSecurity and adds no entries.
        /// </summary>
        private void GetACLProjectObjects(Talnelio.Common.EcmExporter.Item item, Talnelio.Common.EcmExporter.AccessControlList outACL, Plumtree.Remote.PRC.Collaboration.Security.FunctionalAreas functionalArea)
        {
            try
            {
                // Only the variable matching functionalArea is filled in. The second area test
                // inside the role loop relies on that same variable being non-null.
                IProject project = null;
                ITaskList taskList = null;
                Plumtree.Remote.PRC.Collaboration.Document.IDocumentFolder docFolder = null;
                Plumtree.Remote.PRC.Collaboration.Document.IDocument doc = null;
                IDiscussion dsn = null;

                // A project is its own container, so no inheritance check applies and its roles
                // are read directly.
                if (functionalArea == FunctionalAreas.ProjectDotElement)
                {
                    project = GetProjectManager().GetProject(int.Parse(item.Href, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                }
                else if (functionalArea == FunctionalAreas.MyPlaceDocManDotFolder)
                {
                    // A folder inherits only if its parent was exported too and the folder still
                    // uses default security. The early return leaves outACL untouched.
                    docFolder = GetCollaborationDocumentManager().GetDocumentFolder(int.Parse(item.Href, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                    if ((item.Parent != null) && (item.Parent.Exported) && docFolder.DefaultSecurity)
                    {
                        item.InheritSecurity = true;
                        return;
                    }
                    project = docFolder.ContainingProject;
                }
                else if (functionalArea == FunctionalAreas.MyPlaceDocManDotDocument)
                {
                    // Unlike the other areas, a document's default security is honoured even when
                    // the parent was not exported.
                    doc = GetCollaborationDocumentManager().GetDocument(int.Parse(item.Href, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                    // Find the doc object through its parent folder, if it fails to get the object.
                    if (doc == null)
                    {
                        // Fallback when the direct lookup returns null: list every document in the
                        // parent folder with an empty filter, then find the one whose ID matches
                        // item.Href as a string, compared case-insensitively.
                        Plumtree.Remote.PRC.Collaboration.Document.IDocumentFolder parentFolder = GetCollaborationDocumentManager().GetDocumentFolder(Convert.ToInt32(((Talnelio.Common.EcmExporter.Item)item.Parent).Href));
                        Plumtree.Remote.PRC.Collaboration.Document.IDocumentFilter docFilter = GetCollaborationDocumentManager().CreateDocumentFilter();

                        foreach (Plumtree.Remote.PRC.Collaboration.Document.IDocument d in GetCollaborationFactory().GetDocumentManager().QueryDocuments(parentFolder, docFilter))
                        {
                            if (String.Compare(item.Href, d.ID.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // The same default-security rule as the direct lookup applies to a
                                // document found in the folder listing.
                                if (d.DefaultSecurity)
                                {
                                    item.InheritSecurity = true;
                                    return;
                                }
                                else
                                {
                                    doc = d;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (doc.DefaultSecurity)
                        {
                            item.InheritSecurity = true;
                            return;
                        }
                    }
                    // If neither lookup finds the document, doc is still null here, and the
                    // resulting exception is caught and logged below.
                    project = doc.ContainingProject;
                }
                else if (functionalArea == FunctionalAreas.TaskMgtDotTaskList)
                {
                    // Task lists follow the folder rule: inherit only when the parent was exported
                    // and default security is set.
                    taskList = GetTaskListManager().GetTaskList(int.Parse(item.Href, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                    if ((item.Parent != null) && (item.Parent.Exported) && taskList.DefaultSecurity)
                    {
                        item.InheritSecurity = true;
                        return;
                    }
                    project = taskList.ContainingProject;
                }
                else if (functionalArea == FunctionalAreas.ConferenceDotThread)
                {
                    // For threads, IsInheritParentSecuritySet decides whether to inherit. When it
                    // returns true, nothing is added here.
                    dsn = GetDiscussionManager().GetDiscussion(int.Parse(item.Href, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                    if ((item.Parent != null) && (item.Parent.Exported) && IsInheritParentSecuritySet(item, 1))
                    {
                        return;
                    }
                    project = dsn.ContainingProject;
                }

                // Any other functionalArea leaves project null, so the first GetProjectRole call
                // throws into the catch, unless _roleTypes is empty.
                AccessLevels accessLevel;
                foreach (RoleTypes roleType in _roleTypes)
                {
                    // Stopping returns at once, so outACL keeps whatever entries were added for
                    // earlier roles.
                    if (_psi.StopSignaled)
                    {
                        return;
                    }
                    // WaitOne blocks this thread while the pause signal is set, and work resumes
                    // with the same role.
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    // Roles are cached per project and role type, so reading many objects of one
                    // project asks the server for each role only once.
                    IRole role = GetProjectRole(project, roleType);
                    // Reset on every pass so a level from the previous role never carries over.
                    accessLevel = AccessLevels.NONE;

                    if (functionalArea == FunctionalAreas.ProjectDotElement)
                    {
                        // For a project, the level comes from the role itself. The other areas ask
                        // the object for the level it grants to the role type.
                        accessLevel = role.GetAccessLevel(FunctionalAreas.ProjectDotElement);
                    }
                    else if (functionalArea == FunctionalAreas.MyPlaceDocManDotFolder)
                    {
                        accessLevel = docFolder.GetAccessLevel(roleType);

                    }
                    else if (functionalArea == FunctionalAreas.MyPlaceDocManDotDocument)
                    {
                        accessLevel = doc.GetAccessLevel(roleType);

                    }
                    else if (functionalArea == FunctionalAreas.TaskMgtDotTaskList)
                    {
                        accessLevel = taskList.GetAccessLevel(roleType);

                    }
                    else if (functionalArea == FunctionalAreas.ConferenceDotThread)
                    {
                        accessLevel = dsn.GetAccessLevel(roleType);

                    }
                    
                    // One mask per role is computed before the member loop, so all members of a
                    // role receive identical permissions.
                    ulong mask = AquaLogicPermissions.GetPermissionMask(accessLevel);
                    // Pause is checked per member, but stop is only checked per role, so a large
                    // role is always finished before stopping.
                    foreach (Talnelio.Common.EcmExporter.SecurityEntity principal in GetProjectRoleMembers(role))
                    {
                        if (_psi.PausedSignaled)
                        {
                            WaitOne();
                        }
                        outACL.AddEntry(new Talnelio.Common.EcmExporter.AccessControlEntry(mask, principal));
                    }
                }
            }
            catch (Exception ex)
            {
                // The log call gets the exception as an extra format argument. The report entry
                // omits it and points to the logs.
                Log.WriteLine(LogLevel.ERROR, this,
                    "Failed reading ACL of Project Object '{0}' (Handle: '{1}').",
                    item.Name, item.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                          @"Failed reading ACL of Project Object '{0}' (Handle: '{1}'). See logs for details.",
                                          item.Name, item.Href);
            }
        }

        /// <summary>
        /// Reads a calendar event's ACL straight from the cscalitemsecurity table. Each row maps a
        /// role to an access level, and that level is then granted to the role's members in the
        /// event's project.
        /// </summary>
        private void GetACLCalendarEvent(Talnelio.Common.EcmExporter.Item item, Talnelio.Common.EcmExporter.AccessControlList outACL)
        {
            // This check sits outside the try, so an exception from IsInheritParentSecuritySet
            // reaches the caller and is not logged here.
            if ((item.Parent != null) && (item.Parent.Exported) && IsInheritParentSecuritySet(item, 2))
            {
                return;
            }

            try
            {
                // The project ID is the part of the parent Href before the first '#'. For example,
                // "17#cal" gives project 17.
                int projectId = int.Parse(((Talnelio.Common.EcmExporter.Item)item.Parent).Href.Split('#')[0]);

                IProject project = GetProjectManager().GetProject(projectId);

                // item.Href is parsed to int and reformatted, so a non-numeric Href throws
                // FormatException before any SQL is run.
                string strSql = "SELECT roleid, accesslevel FROM " + _dbCollabSchema + "cscalitemsecurity WHERE objectid=" + int.Parse(item.Href, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture) + " AND projectid=" + projectId.ToString();
                // Keyed by the value derived from ROLEID and holding the permission mask for that
                // role.
                Dictionary<int, ulong> aclEntries = new Dictionary<int, ulong>();

                using (IALRecordSet sqlResults = GetRecordSet(strSql))
                {
                    // The record set must be opened before MoveNext is called, and the using block
                    // disposes it even on early return.
                    sqlResults.OpenRecordSet();
                    while (sqlResults.MoveNext())
                    {
                        if (_psi.StopSignaled)
                        {
                            return;
                        }
                        if (_psi.PausedSignaled)
                        {
                            WaitOne();
                        }

                        // The key is ROLEID minus projectId minus 1. With projectId 17 and ROLEID
                        // 20 the key is 2, which is later matched against (int)roleType. Two rows
                        // yielding the same key make Add throw, and the whole event ACL is then
                        // logged as failed.
                        aclEntries.Add(sqlResults.GetInt("ROLEID") - projectId - 1, AquaLogicPermissions.GetPermissionMask(sqlResults.GetInt("ACCESSLEVEL")));
                    }
                }

                // Roles are walked in _roleTypes order, and each matching role's members are
                // appended in that order.
                foreach (RoleTypes roleType in _roleTypes)
                {
                    if (_psi.StopSignaled)
                    {
                        return;
                    }
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    IRole role = GetProjectRole(project, roleType);
                    ulong mask;

                    // A role with no row in the table contributes no entries. It is not given a
                    // NONE mask.
                    if (aclEntries.TryGetValue((int)roleType, out mask))
                    {
                        foreach (Talnelio.Common.EcmExporter.SecurityEntity principal in GetProjectRoleMembers(role))
                        {
                            outACL.AddEntry(new Talnelio.Common.EcmExporter.AccessControlEntry(mask, principal));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch covers parsing, the SQL query, role lookup and member reading. Entries
                // already added before a failure remain in outACL.
                Log.WriteLine(LogLevel.ERROR, this,
                    "Failed reading ACL of Event '{0}' (Handle: '{1}').",
                    item.Name, item.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                          @"Failed reading ACL of Event '{0}' (Handle: '{1}'). See logs for details.",
                                          item.Name, item.Href);
            }
        }

        /// <summary>
        /// Copies a native IACL into outACL. Each entry is resolved to an exporter Group or User
        /// and given the mask derived from that entry.
        /// </summary>
        private void GetACL(Talnelio.Common.EcmExporter.Item item, Talnelio.Common.EcmExporter.AccessControlList outACL, IACL iACL)
        {
            try
            {
                // Entries() is read once into an array, so stop, pause and the loop index all work
                // on a fixed snapshot.
                IACLEntry[] entries = iACL.Entries();
                for (int i = 0, length = entries.Length; i < length; i++)
                {
                    if (_psi.StopSignaled)
                    {
                        return;
                    }
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    // A failure on one entry is reported, and the loop then moves on to the next
                    // entry.
                    try // Inner Try: One Entry could fail, but no need to throw the
                    {   // entire ACL away!!
                        IACLEntry aclEntry = entries[i];

                        // For Groups
                        if (aclEntry.GetPrincipalObjectClass() == ObjectClass.USERGROUP)
                        {
                            // Resolving a group also loads its nested users and groups, which can
                            // take many remote calls.
                            Talnelio.Common.EcmExporter.Group group = GetGroupDetails(aclEntry.GetPrincipalID());
                            if (group != null)
                            {
                                outACL.AddEntry(new Talnelio.Common.EcmExporter.AccessControlEntry(AquaLogicPermissions.GetPermissionMask(aclEntry), group));
                            }
                        }
                        // For Users
                        else if (aclEntry.GetPrincipalObjectClass() == ObjectClass.USER)
                        {
                            // Get the User object.
                            Talnelio.Common.EcmExporter.User user = GetUserDetails(aclEntry.GetPrincipalID());
                            // Principals of any other object class, and users or groups that
                            // cannot be resolved, are skipped without a report.
                            if (user != null)
                            {
                                outACL.AddEntry(new Talnelio.Common.EcmExporter.AccessControlEntry(AquaLogicPermissions.GetPermissionMask(aclEntry), user));
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        // The message calls a Folder a "Collection" and anything else an "Item".
                        bool tIsFolder = item is Talnelio.Common.EcmExporter.Folder;
                        Log.WriteLine(LogLevel.ERROR, this,
                            "Failed reading an ACL Entry of '{0}' '{1}' (Handle: '{2}').",
                            tIsFolder ? "Collection" : "Item",
                            item.Name, item.Href, ex2);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                                  @"Failed reading an ACL Entry of '{0}' '{1}' (Handle: '{2}'). See logs for details.",
                                                  tIsFolder ? "Collection" : "Item",
                                                  item.Name, item.Href);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reaching this catch means Entries() itself failed, so nothing from this ACL was
                // added.
                bool tIsFolder = item is Talnelio.Common.EcmExporter.Folder;
                Log.WriteLine(LogLevel.ERROR, this,
                    "Failed reading Groups of '{0}' '{1}' (Handle: '{2}').",
                    tIsFolder ? "Collection" : "Item",
                    item.Name, item.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR,
                                          @"Failed reading ACL of '{0}' '{1}' (Handle: '{2}'). See logs for details.",
                                          tIsFolder ? "Collection" : "Item",
                                          item.Name, item.Href);
            }
        }

        #endregion PRIVATE ACL Functions

        #region Protected Methods for reading users / groups.

        /// <summary>
        /// Returns the cached exporter User for a portal user ID, building and caching it on first
        /// request. It returns null for non-positive IDs, missing objects or missing properties.
        /// </summary>
        protected Talnelio.Common.EcmExporter.User GetUserDetails(int objectId)
        {
            // IDs of zero or below are rejected before the cache or the server is touched.
            if (objectId <= 0) { return null; }

            Talnelio.Common.EcmExporter.User user;
            // The whole lookup, query and insert run under the _users lock, so concurrent callers
            // asking for the same ID query the server only once.
            lock (_users)
            {
                // 1. Check if it already exists in the cache
                if (_users.TryGetValue(objectId, out user)) { return user; }

                // 2. Query it
                IObjectQueryRow df2Row = GetUserManager().QuerySingleObject(objectId);

                // 3. Sanity check
                if (df2Row == null)
                {
                    // A missing row is not cached, so a later call for the same ID queries the
                    // server again.
                    Log.WriteLine(LogLevel.ERROR, this, "Failed reading a User (objectId: '{0}') while fetching project role membership. The parent community might have been deleted.", objectId);
                    return null;
                }

                // 4. Create object
                try
                {
                    // The exporter ID is "u" plus the object ID, for example "u42", which keeps
                    // user IDs apart from the "g"-prefixed group IDs.
                    user = new Talnelio.Common.EcmExporter.User(
                        "u" + objectId.ToString(),
                        df2Row.GetStringValue(UserProperty.LoginName),
                        df2Row.GetStringValue(ObjectProperty.Name),
                        ""
                        /* This is supposed to be the Email address but the Email property is always blank in Aqualogic regardless of Default / Custom Schema / External (OpenLDAP) user stores! */
                        );
                }
                catch (PropertyNotRequestedException)
                {
                    // A row lacking the requested properties yields null, and the user is not
                    // cached.
                    return null;
                }

                // 5. Since we've just pulled it add it to the cache
                // Add the object to the dictionary so the next time this method is called for the same object it can just read from the memory.
                // Since we are awaiting the lock before calling this method only one thread will be able to access this at at time. So no threat
                // of concurrancy yet.
                try { _users.Add(objectId, user); }
                catch { }
            }
            // The returned instance is the one held in the cache, so every ACL that refers to a
            // user shares the same object.
            return user;
        }

        /// <summary>
        /// Returns the cached exporter Group for a group ID. On first request it also fills in the
        /// group's member users and nested groups, recursing through GetGroupDetails.
        /// </summary>
        protected Talnelio.Common.EcmExporter.Group GetGroupDetails(int objectId)
        {

            // Check if the group is already read.
            Talnelio.Common.EcmExporter.Group tGroup;
            // The lock covers only the cache lookup, the query and the insert. Member reading
            // happens after the lock is released.
            lock (_groups)
            {
                // A cached group is returned as it is, with no members reloaded.
                if (_groups.TryGetValue(objectId, out tGroup)) { return tGroup; } //FAST!!


                // The user-group manager is cast to IObjectManager to run the single-object query.
                IObjectQueryRow df2Row = ((IObjectManager)(GetUserGroupManager())).QuerySingleObject(objectId);
                if (df2Row == null)
                {
                    // A missing group is not cached and is returned as null, so callers skip it.
                    Log.WriteLine(LogLevel.ERROR, this, string.Format("Failed reading a Group (objectId: '{0}') while fetching project role membership. The parent community might have been deleted.", objectId));
                    return null;
                }
                string strGroupName = df2Row.GetStringValue(ObjectProperty.Name);
                // The exporter ID is "g" plus the object ID, for example "g7".
                tGroup = new Talnelio.Common.EcmExporter.Group("g" + objectId.ToString(), strGroupName, df2Row.GetDescription());


                // The group is cached before its members are read. A nested group that leads back
                // to this one therefore finds the cached instance instead of recursing forever.
                _groups.Add(objectId, tGroup);
            } //FOR LOCK OPTIMIZATION!!!

            // Read the Users in the group
            foreach (int mempId in GetMemberUsers(objectId))
            {
                if (_psi.PausedSignaled)
                {
                    WaitOne();
                }

                // Users that cannot be resolved return null and are left out of the group.
                Talnelio.Common.EcmExporter.User user = GetUserDetails(mempId);
                if (user != null) { tGroup.AddUser(user); } //BIG CARE!!! : USER CANNOT BE "NULL" !!!!!
            }

            // Read the Groups in the group
            foreach (int mempId in GetMemberGroups(objectId))
            {
                if (_psi.PausedSignaled)
                {
                    WaitOne();
                }

                // Nested groups are fully resolved recursively, including their own members,
                // before being attached.
                Talnelio.Common.EcmExporter.Group group = GetGroupDetails(mempId);
                if (group != null) { tGroup.AddGroup(group); }
            }

            // Returns the same instance that was cached above, now holding the members it could
            // resolve.
            return tGroup;
        }

        #endregion

        #region Import specific properties and methods

        /// <summary>
        /// Creates a new remote session.
        /// </summary>
        /// <returns>A new remote session.</returns>
        protected virtual IRemoteSession GetRemoteSession()
        {
            // After _sessionLiveTill has passed, a new login is made. Until then, every caller
            // shares the same session.
            if (DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                // Reset all the cached managers since the session has been renewed and reset the session.
                ResetCachedObjects();
                // Cached managers are reset before logging in again, because they belong to the
                // old session. The login asks for a 1440-minute (24-hour) lifetime.
                _session = RemoteSessionFactory.GetExplicitLoginContext(new Uri(_serverURL), _aquaLogicUserName, _aquaLogicUserPassword, (int)TimeSpan.FromHours(24).TotalMinutes);
                // The local expiry is set to 22 hours, two hours before the requested 24-hour
                // lifetime runs out, so renewal happens while the old session still has time left.
                _sessionLiveTill = DateTime.Now.AddHours(22);
                return _session;
            }
            else
            {
                return _session;
            }
        }

        #endregion

        #region Export specific properties and methods

        /// <summary>
        /// Sets _collabDocumentPath in this order: the "CollabDocumentRepositoryPath" parameter;
        /// then the active path of the 'ptcollab' application in dr-server.xml; then a location
        /// derived from strCollabPath. The field ends up null when no existing directory is found
        /// or any step throws.
        /// </summary>
        protected void SetCollabDocumentPath(string docRepoConfigPath, string strCollabPath)
        {
            // A non-empty configured value wins outright, and it is not checked for existence.
            _collabDocumentPath = GetParamValue("CollabDocumentRepositoryPath");
            if (!string.IsNullOrEmpty(_collabDocumentPath))
            {
                Log.WriteLine(LogLevel.WARN, this, @"Collaboration document repository path '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _collabDocumentPath);
                _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, @"Collaboration document repository path '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _collabDocumentPath);
                return;
            }

            #region Get Collab Document Repository Path from Config file
            try
            {
                // For example, a docRepoConfigPath of "C:/dr" reads
                // "C:/dr/settings/config/dr-server.xml".
                string docRepoFilePath = System.IO.Path.Combine(docRepoConfigPath, @"settings/config/dr-server.xml");
                XPathDocument doc_dr_cfg;
                // DTDs are ignored and no external resources are resolved while reading the
                // settings file.
                using (System.Xml.XmlReader drReader = System.Xml.XmlReader.Create(docRepoFilePath, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
                {
                    doc_dr_cfg = new XPathDocument(drReader);
                }
                // Matches every application element whose name child contains 'ptcollab', anywhere
                // under dr-server, provider and applications.
                XPathNodeIterator docRepoCfgItr = doc_dr_cfg.CreateNavigator().Select(@"//dr-server//provider//applications//application[contains(child::name, 'ptcollab')]");
                bool found = false;
                while (docRepoCfgItr.MoveNext())
                {
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    // SelectDescendants returns all element descendants, not just children, so the
                    // two nested walks find an element named "active" at least two levels below
                    // the application.
                    XPathNodeIterator children1 = docRepoCfgItr.Current.SelectDescendants(XPathNodeType.Element, false);
                    while (children1.MoveNext())
                    {
                        if (_psi.PausedSignaled)
                        {
                            WaitOne();
                        }

                        XPathNodeIterator children2 = children1.Current.SelectDescendants(XPathNodeType.Element, false);
                        while (children2.MoveNext())
                        {
                            if (_psi.PausedSignaled)
                            {
                                WaitOne();
                            }

                            // The comparison is exact and case-sensitive. The first "active" hit
                            // breaks both inner loops.
                            if (children2.Current.Name.CompareTo("active") == 0)
                            {
                                _collabDocumentPath = children2.Current.Value;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
                // Without a match, the path is cleared so the directory check below moves straight
                // to the fallback.
                if (!found)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed reading collaboration document path. Document path not found in settings file '{0}'.", docRepoFilePath);
                    _collabDocumentPath = null;
                }

                // Directory.Exists returns false for null, so a missing setting also reaches the
                // fallback. The warning is only written when a non-empty path was found but does
                // not exist.
                if (!System.IO.Directory.Exists(_collabDocumentPath))
                {
                    if (!string.IsNullOrEmpty(_collabDocumentPath))
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Default collaboration document repository path '{0}' not valid. Trying alternate location.", _collabDocumentPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.Warning, @"Default collaboration document repository path '{0}' not valid. Trying alternate location.", _collabDocumentPath);
                    }

                    // Everything before the last "ptcollab" in strCollabPath is kept. For example,
                    // "C:/alui/ptcollab/bin" gives "C:/alui/ptdr/documents/PTCollab/Active".
                    // Without "ptcollab", Substring gets -1 and throws into the catch below.
                    _collabDocumentPath = strCollabPath.Substring(0, strCollabPath.LastIndexOf(@"ptcollab")) + @"ptdr/documents/PTCollab/Active";
                    if (!System.IO.Directory.Exists(_collabDocumentPath))
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Failed reading collaboration document repository path. Document path '{0}' does not exist.", _collabDocumentPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading collaboration document repository path. Document path '{0}' does not exist.", _collabDocumentPath);
                        _collabDocumentPath = null;
                    }
                    else
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Collaboration document repository path '{0}' successfully read.", _collabDocumentPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, @"Collaboration document repository path '{0}' successfully read.", _collabDocumentPath);
                    }
                }
                else
                {
                    Log.WriteLine(LogLevel.WARN, this, @"Collaboration document repository path '{0}' read from settings file '{1}'.", _collabDocumentPath, docRepoFilePath);
                    _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, @"Collaboration document repository path '{0}' read from settings file '{1}'.", _collabDocumentPath, docRepoFilePath);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading collaboration document path.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading collaboration document path. See logs for details.");
                // Any exception, including a missing or malformed dr-server.xml, leaves the path
                // null.
                _collabDocumentPath = null;
            }
            #endregion
        }

        /// <summary>
        /// Works like SetCollabDocumentPath but sets _portalDocumentPath from
        /// "PortalDocumentRepositoryPath", the 'ptupload' application, and the PTUpload fallback
        /// folder.
        /// </summary>
        protected void SetPortalDocumentPath(string docRepoConfigPath, string strCollabPath)
        {
            _portalDocumentPath = GetParamValue("PortalDocumentRepositoryPath");
            if (!string.IsNullOrEmpty(_portalDocumentPath))
            {
                Log.WriteLine(LogLevel.WARN, this, @"Portal document repository path '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalDocumentPath);
                _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, @"Portal document repository path '{0}' read from exporter configuration file (TalnelioExporter.exe.config).", _portalDocumentPath);
                return;
            }

            #region Get Portal Document Repository Path from Config file
            try
            {
                string docRepoFilePath = System.IO.Path.Combine(docRepoConfigPath, @"settings/config/dr-server.xml");
                XPathDocument doc_dr_cfg;
                using (System.Xml.XmlReader drReader = System.Xml.XmlReader.Create(docRepoFilePath, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
                {
                    doc_dr_cfg = new XPathDocument(drReader);
                }
                // Only application elements whose name contains 'ptupload' are searched. Their
                // "active" element is found by the same two-level walk as for the collaboration
                // path.
                XPathNodeIterator docRepoCfgItr = doc_dr_cfg.CreateNavigator().Select(@"//dr-server//provider//applications//application[contains(child::name, 'ptupload')]");
                bool found = false;
                while (docRepoCfgItr.MoveNext())
                {
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }

                    XPathNodeIterator children1 = docRepoCfgItr.Current.SelectDescendants(XPathNodeType.Element, false);
                    while (children1.MoveNext())
                    {
                        if (_psi.PausedSignaled)
                        {
                            WaitOne();
                        }

                        XPathNodeIterator children2 = children1.Current.SelectDescendants(XPathNodeType.Element, false);
                        while (children2.MoveNext())
                        {
                            if (_psi.PausedSignaled)
                            {
                                WaitOne();
                            }

                            if (children2.Current.Name.CompareTo("active") == 0)
                            {
                                _portalDocumentPath = children2.Current.Value;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
                if (!found)
                {
                    Log.WriteLine(LogLevel.ERROR, this, "Failed reading portal document path. Document repository path not found in settings file '{0}'.", docRepoFilePath);
                    _portalDocumentPath = null;
                }

                if (!System.IO.Directory.Exists(_portalDocumentPath))
                {
                    if (!string.IsNullOrEmpty(_portalDocumentPath))
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Default portal document repository path '{0}' not valid. Trying alternate location.", _portalDocumentPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.Warning, @"Default portal document repository path '{0}' not valid. Trying alternate location.", _portalDocumentPath);
                    }

                    // The fallback is still derived from strCollabPath. For example,
                    // "C:/alui/ptcollab/bin" gives "C:/alui/ptdr/documents/PTUpload/Active".
                    _portalDocumentPath = strCollabPath.Substring(0, strCollabPath.LastIndexOf(@"ptcollab")) + @"ptdr/documents/PTUpload/Active";
                    if (!System.IO.Directory.Exists(_portalDocumentPath))
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Failed reading portal document repository path. Document path '{0}' does not exist.", _portalDocumentPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading portal document repository path. Document path '{0}' does not exist.", _portalDocumentPath);
                        _portalDocumentPath = null;
                    }
                    else
                    {
                        Log.WriteLine(LogLevel.ERROR, this, @"Portal document repository path '{0}' successfully read.", _portalDocumentPath);
                        _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, @"Portal document repository path '{0}' successfully read.", _portalDocumentPath);
                    }
                }
                else
                {
                    Log.WriteLine(LogLevel.WARN, this, @"Portal document repository path '{0}' read from settings file '{1}'.", _portalDocumentPath, docRepoFilePath);
                    _executionReport.AddEntry(ExecutionReportEntryType.SUCCESS, @"Portal document repository path '{0}' read from settings file '{1}'.", _portalDocumentPath, docRepoFilePath);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading portal document path.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.ERROR, @"Failed reading portal document path. See log for details.");
                _portalDocumentPath = null;
            }
            #endregion
        }

        /// <summary>
        /// Gets or creates a IDocumentFolderManager instance.
        /// </summary>
        protected IDocumentFolderManager GetDocumentFolderManager()
        {
            // Each manager getter follows one pattern: reuse the cached manager unless it is null
            // or the session has expired. An expired session is renewed by GetRemoteSession, which
            // resets the cached managers.
            if (_docFolderManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                _docFolderManager = GetRemoteSession().GetDocumentFolderManager();
            }

            return _docFolderManager;
        }

        /// <summary>
        /// Gets or creates a ICollaborationFactory instance.
        /// </summary>
        private ICollaborationFactory GetCollaborationFactory()
        {
            // Project, task-list, discussion and collaboration-document managers all come from
            // this factory, so they are rebuilt from whichever factory is current.
            if (_collabFactory == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                _collabFactory = GetRemoteSession().GetCollaborationFactory();
            }

            return _collabFactory;
        }

        /// <summary>
        /// Gets or creates a IProjectManager instance.
        /// </summary>
        private IProjectManager GetProjectManager()
        {
            if (_projectManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                // The factory call inside this getter may renew the session first, so the new
                // manager always comes from a live factory.
                _projectManager = GetCollaborationFactory().GetProjectManager();
            }

            return _projectManager;
        }

        /// <summary>
        /// Gets or creates a IDocumentManager instance.
        /// </summary>
        private Plumtree.Remote.PRC.IDocumentManager GetDocumentManager()
        {
            if (_docManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                _docManager = GetRemoteSession().GetDocumentManager();
            }

            return _docManager;
        }

        /// <summary>
        /// Gets or creates a ITaskListManager instance.
        /// </summary>
        private ITaskListManager GetTaskListManager()
        {
            if (_taskListManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                _taskListManager = GetCollaborationFactory().GetTaskListManager();
            }

            return _taskListManager;
        }

        /// <summary>
        /// Gets or creates a IDiscussionManager instance.
        /// </summary>
        private IDiscussionManager GetDiscussionManager()
        {
            if (_discussionManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                _discussionManager = GetCollaborationFactory().GetDiscussionManager();
            }

            return _discussionManager;
        }

        /// <summary>
        /// Gets or creates a IUserGroupManager instance.
        /// </summary>
        private IUserGroupManager GetUserGroupManager()
        {
            if (_userGroupManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                // The "as" cast gives null when the object manager is not an IUserGroupManager.
                // The null is cached and retried on the next call.
                _userGroupManager = GetRemoteSession().GetObjectManager(ObjectClass.USERGROUP) as IUserGroupManager;
            }

            return _userGroupManager;
        }

        /// <summary>
        /// Gets or creates a IObjectManager instance.
        /// </summary>
        private IObjectManager GetUserManager()
        {
            if (_userManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                // Users are read through the generic object manager for the USER class, which
                // GetUserDetails queries one object at a time.
                _userManager = GetRemoteSession().GetObjectManager(ObjectClass.USER);
            }

            return _userManager;
        }

        /// <summary>
        /// Gets or creates a ICollaborationDocumentManager instance.
        /// </summary>
        private Plumtree.Remote.PRC.Collaboration.Document.IDocumentManager GetCollaborationDocumentManager()
        {
            if (_collaborationDocManager == null || DateTime.Now.CompareTo(_sessionLiveTill) > 0)
            {
                _collaborationDocManager = GetCollaborationFactory().GetDocumentManager();
            }

            return _collaborationDocManager;
        }

        #endregion

        #region Cache

        /// <summary>
        /// Two-level cache: project ID to role type to IRole. Entries are created on first use and
        /// kept until the cache is reset.
        /// </summary>
        private IRole GetProjectRole(IProject project, RoleTypes roleType)
        {
            Dictionary<RoleTypes, IRole> projectRoleDict;
            if (!_projectRoles.TryGetValue(project.ID, out projectRoleDict))
            {
                projectRoleDict = new Dictionary<RoleTypes, IRole>();
                _projectRoles[project.ID] = projectRoleDict;
            }
            IRole projectRole;
            if (!projectRoleDict.TryGetValue(roleType, out projectRole))
            {
                projectRole = project.GetRole(roleType);
                projectRoleDict[roleType] = projectRole;
            }
            return projectRole;
        }

        /// <summary>
        /// Same cache as the IProject overload, but the project is fetched from the server only
        /// when the role is not yet cached.
        /// </summary>
        private IRole GetProjectRole(int projectId, RoleTypes roleType)
        {
            Dictionary<RoleTypes, IRole> projectRoleDict;
            if (!_projectRoles.TryGetValue(projectId, out projectRoleDict))
            {
                projectRoleDict = new Dictionary<RoleTypes, IRole>();
                _projectRoles[projectId] = projectRoleDict;
            }
            IRole projectRole;
            if (!projectRoleDict.TryGetValue(roleType, out projectRole))
            {
                projectRole = GetProjectManager().GetProject(projectId).GetRole(roleType);
                projectRoleDict[roleType] = projectRole;
            }
            return projectRole;
        }

        #endregion
    }
}
