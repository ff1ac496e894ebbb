/*
 * Reads archived project content straight from the collaboration database and turns it into
 * exporter items: discussion messages, a Calendar root folder, access control entries, and helper
 * values such as project leaders, task assignees, moderators and task notes. Most methods build a
 * SQL string, open a record set from GetRecordSet, walk the rows with MoveNext, and on failure log
 * an error and add a warning to the execution report instead of throwing, so one bad row or query
 * does not end the export. Role membership queries are limited to community 0 plus the communities
 * listed by GetCommunityList, and each id they return is resolved through GetGroupDetails or
 * GetUserDetails. Several loops check the shared _psi signals to stop early or to wait in WaitOne
 * while paused. The download helpers locate a stored document under _collabDocumentPath and copy
 * it to a destination, and LoadCustomProperties fills _customPropertiesInfo from the remote
 * property objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;

using Plumtree.Remote.PRC;
using Plumtree.Remote.PRC.Collaboration;
using Plumtree.Remote.PRC.Collaboration.Security;

using Talnelio.Common.Branding;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;

using Thread = System.Threading.Thread;

namespace Talnelio.Common.EcmAquaLogic
{
    public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
    {
        #region Discussion Archived Visit

        /// <summary>
        /// Appends one DataItem per message row of the archived discussion whose forum id is
        /// parent.Href, then optionally the discussion's container attachments. A numberOfItems of
        /// -1 means no limit; otherwise reading stops once outItems holds that many items, counting
        /// items that were already in the collection before the call.
        /// </summary>
        private void GetArchivedProjectDiscussionMessages(Folder parent, ICollection<Item> outItems, int numberOfItems)
        {
            try
            {
                string strSQL;

                // Only for the source whose Name matches this string is body3 wrapped in
                // Convert(ntext, ...); every other source reads the column unchanged. Both queries
                // return the same column names, so the row reading below is shared.
                if (Name == "Oracle WCI")
                {
                    strSQL = string.Format("SELECT objectid, name, description, ownerid, created, modified,parentid, body1, body2, Convert(ntext, body3) as body3, approved" +
                                           " FROM {0} csforummessage WHERE forumid = {1}", _dbCollabSchema, parent.Href);
                }
                else
                {
                    strSQL = string.Format("SELECT objectid, name, description, ownerid, created, modified,parentid, body1, body2,body3, approved" +
                                           " FROM {0} csforummessage WHERE forumid = {1}", _dbCollabSchema, parent.Href);
                }

                using (IALRecordSet oRS = GetRecordSet(strSQL))
                {
                    oRS.OpenRecordSet();
                    while (oRS.MoveNext())
                    {
                        // A stop request returns straight out of the method, which also skips the
                        // container attachments step at the end.
                        if (_psi.StopSignaled)
                            return;

                        if ((numberOfItems != -1) && (outItems.Count >= numberOfItems))
                            return;

                        // Set before the inner try so the catch can name the message in its
                        // warning when the subject was read before the failure.
                        string messageSubject = "";
                        try
                        {
                            messageSubject = oRS.GetString("NAME");
                            bool success;
                            string messageId = oRS.GetInt("OBJECTID").ToString();
                            string parentId = oRS.GetInt("PARENTID").ToString();

                            // A parentId of "0" marks a top-level message, for which the last
                            // argument is ""; a reply gets its parent message's id, e.g. parentId
                            // "37" links the reply to message 37.
                            DataItem message = new DataItem(
                                                            parent,
                                                            GetValidName(messageSubject, parent, false),
                                                            messageId,
                                                            AquaLogicPropertySets.DiscussionMessagePropertySet,
                                                            messageId,
                                                            (parentId.CompareTo("0") != 0) ? parentId : "");

                            AddPropertyValue(message, AquaLogicProperties.IdProperty, messageId);
                            // Only top-level messages take the discussion folder's moderator list;
                            // replies get just the reply type.
                            if (parentId.CompareTo("0") == 0)
                            {
                                AddPropertyValue(message, AquaLogicProperties.TypeProperty, "DiscussionMessage");
                                AddPropertyValue(message, AquaLogicProperties.ModeratorProperty, (string[])parent.GetPropertyValue(AquaLogicProperties.ModeratorProperty));
                            }
                            else
                                AddPropertyValue(message, AquaLogicProperties.TypeProperty, "DiscussionMessageReply");
                            AddPropertyValue(message, AquaLogicProperties.TitleProperty, messageSubject);

                            // Dates are added only when the read succeeds, so an unreadable
                            // CREATED or MODIFIED leaves the property unset rather than storing a
                            // default date; stored values are converted to UTC.
                            DateTime dtValue = oRS.GetDate("CREATED", out success);
                            if (success) AddPropertyValue(message, AquaLogicProperties.CreatedDateProperty, dtValue.ToUniversalTime());

                            dtValue = oRS.GetDate("MODIFIED", out success);
                            if (success) AddPropertyValue(message, AquaLogicProperties.LastModifiedDateProperty, dtValue.ToUniversalTime());

                            AddPropertyValue(message, AquaLogicProperties.DescriptionProperty, oRS.GetString("DESCRIPTION"));

                            SetUserProperty(message, AquaLogicProperties.OwnerIdProperty, oRS.GetInt("OWNERID"));

                            // The body is held across three columns and joined in the order BODY1,
                            // BODY2, BODY3 to rebuild the full text.
                            AddPropertyValue(message, AquaLogicProperties.BodyProperty, oRS.GetString("BODY1") + oRS.GetString("BODY2") + oRS.GetString("BODY3"));
                            // Any non-zero APPROVED value counts as approved: 1 becomes "1", which
                            // differs from "0", giving true, while 0 gives false.
                            AddPropertyValue(message, AquaLogicProperties.ApprovedProperty, oRS.GetInt("APPROVED").ToString().CompareTo("0") != 0);

                            // In Metadata mode attachments are recorded only as a property value
                            // on the message; in any other mode the attachment objects themselves
                            // are added to the message.
                            if (_customOptions.Attachments == AttachmentsHandling.Metadata)
                                AddPropertyValue(message, AquaLogicProperties.AttachmentsProperty, GetAttachmentsValues(Convert.ToInt32(messageId)));
                            else
                                message.Attachments.AddRange(GetAttachments(Convert.ToInt32(messageId)));

                            // Status and folder name are copied from the discussion folder so each
                            // message carries them on its own.
                            AddPropertyValue(message, AquaLogicProperties.IsArchivedProperty, true);
                            AddPropertyValue(message, AquaLogicProperties.DiscussionStatusProperty, parent.GetPropertyValue(AquaLogicProperties.DiscussionStatusProperty));
                            AddPropertyValue(message, AquaLogicProperties.ParentFolderName, parent.Name);

                            outItems.Add(message);
                        }
                        catch (Exception ex)
                        {
                            // A failure on one row is logged and reported as a warning and the
                            // loop moves to the next row, so one unreadable message does not end
                            // the discussion.
                            string strError;
                            if (!string.IsNullOrEmpty(messageSubject))
                                strError = string.Format("Failed reading archived project's Discussion Message with subject '{0}' of discussion '{1}' (Handle: '{2}').",
                                                                            messageSubject, parent.Name, parent.Href);
                            else
                                strError = string.Format("Failed reading archived project's Discussion Message of discussion '{0}' (Handle: '{1}').",
                                                                            parent.Name, parent.Href);

                            Log.WriteLine(LogLevel.ERROR, this, strError, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.Warning, strError + " See logs for details.");
                        }
                    }
                }

                // Runs only after the row loop finishes normally; an early return for a stop
                // request or the item limit bypasses it.
                if (_customOptions.ExportFolderAttachments)
                    GetContainerAttachments(parent, outItems, "Discussion");
            }
            catch (Exception ex)
            {
                // Reached when the query itself or the container attachments step fails; messages
                // already added to outItems stay there.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading archived project's Discussion Messages of discussion '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading archived project's Discussion Messages of discussion '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }

        #endregion

        #region Calendar Archived Visit

        /// <summary>
        /// Supplies the single Calendar folder of an archived project. Its Href is the project's
        /// Href plus "#Calendar", e.g. "42#Calendar" for project "42", and an existing subfolder
        /// with that Href is reused, so repeated visits return the same folder instead of building
        /// another.
        /// </summary>
        private void GetArchivedCalendarsRootFolder(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                Folder root = parent.GetSubfolderByHref(parent.Href + "#Calendar");
                if (root == null)
                {
                    root = new Folder(parent, "Calendar", parent.Href + "#Calendar", AquaLogicPropertySets.RootPropertySet, null);
                    // The Id property holds the project's Href, not the folder's "#Calendar" Href.
                    AddPropertyValue(root, AquaLogicProperties.IdProperty, parent.Href);
                    AddPropertyValue(root, AquaLogicProperties.TypeProperty, "Calendar");
                    AddPropertyValue(root, AquaLogicProperties.TitleProperty, "Calendar");
                    AddPropertyValue(root, AquaLogicProperties.IsArchivedProperty, true);
                }
                // Added to outFolders whether it was found or newly built.
                outFolders.Add(root);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading root Calendar Folder of archived project '{0}'.", parent.Name, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading root Calendar Folder of archived project '{0}'. See logs for details.", parent.Name);
            }
        }

        #endregion

        #region Access Control Archived Visit

        /// <summary>
        /// Fills outACL for an archived item from the security table chosen by functionalArea and
        /// sets item.InheritSecurity. Each row names a role and an access level; every member of
        /// that role gets an entry carrying the permission mask for that level.
        /// </summary>
        private void GetArchivedProjectsACLObjects(Item item, AccessControlList outACL, int functionalArea)
        {
            string strSQL = "SELECT roleid, accesslevel, isdefault FROM " + _dbCollabSchema;

            try
            {
                // Codes map to tables: 100 project, 500 folder, 400 file, 200 forum, 300 schedule
                // and 600 calendar item security.
                if (functionalArea == 100)
                    strSQL += "csprojectsecurity";
                else if (functionalArea == 500)
                    strSQL += "csfoldersecurity";
                else if (functionalArea == 400)
                    strSQL += "csfilesecurity";
                else if (functionalArea == 200)
                    strSQL += "csforumsecurity";
                else if (functionalArea == 300)
                    strSQL += "csschedsecurity";
                else if (functionalArea == 600)
                    strSQL += "cscalitemsecurity";

                // The item's Id property value is inserted directly as the object id.
                strSQL += " WHERE objectid = " + item.GetPropertyValue(AquaLogicProperties.IdProperty);
                using (IALRecordSet oRS = GetRecordSet(strSQL))
                {
                    oRS.OpenRecordSet();
                    while (oRS.MoveNext())
                    {
                        // A default row leads to inheritance only when the item has an exported
                        // parent; it then sets InheritSecurity and returns at once, so later rows
                        // are not read, while entries already added from earlier rows stay in
                        // outACL. When no rows come back, InheritSecurity is left as it was.
                        if (item.Parent != null && item.Parent.Exported && oRS.GetInt("ISDEFAULT") == 1)
                        {
                            item.InheritSecurity = true;
                            return;
                        }

                        item.InheritSecurity = false;
                        ulong permissionMask = AquaLogicPermissions.GetPermissionMask(oRS.GetInt("ACCESSLEVEL"));
                        // GetProjectRoleMembers does not catch its own query errors, so a failed
                        // membership query lands in the catch below and ends the ACL reading for
                        // this item.
                        foreach (SecurityEntity user in GetProjectRoleMembers(oRS.GetInt("ROLEID")))
                            outACL.AddEntry(new AccessControlEntry(permissionMask, user));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading ACL of archived project object '{0}' (Handle: '{1}').", item.Name, item.Href, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading ACL of archived project object '{0}' (Handle: '{1}'). See logs for details.", item.Name, item.Href);
            }
        }

        /// <summary>
        /// Returns the ids of all portal communities as a comma-separated string for SQL IN
        /// clauses, e.g. ids 5, 9 and 12 give "5,9,12". The portal is queried again on every call.
        /// </summary>
        private string GetCommunityList()
        {
            string commsSQL = "SELECT objectid FROM " + _dbPortalSchema + "ptcommunities";
            string communityList = "";
            try
            {
                using (IALRecordSet commsRs = GetRecordSetPortal(commsSQL))
                {
                    commsRs.OpenRecordSet();
                    while (commsRs.MoveNext())
                    {
                        communityList += commsRs.GetInt("OBJECTID").ToString() + ",";
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the method still returns the ids read before the error, or an empty
                // string if none were read.
                Log.WriteLine(LogLevel.ERROR, this, "Failed reading a one or more community IDs.");
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a one or more community IDs. See logs for details.", ex);
            }

            // Each id is written with a trailing comma, so the last comma is cut off: "5,9,12,"
            // becomes "5,9,12". An empty result has no comma and stays "".
            if (communityList.Contains(","))
                communityList = communityList.Remove(communityList.LastIndexOf(","));

            return communityList;
        }

        /// <summary>
        /// Resolves a role's members into Group and User entities. roleId goes through Math.Abs
        /// before querying, so -7 and 7 read the same role.
        /// </summary>
        private ICollection<SecurityEntity> GetProjectRoleMembers(int roleId)
        {
            List<SecurityEntity> sEntities = new List<SecurityEntity>();
            // Rows are limited to community 0, plus the GetCommunityList communities when there
            // are any; the open parenthesis is closed in both branches below, giving either
            // "(communityid = 0)" or "(communityid = 0 OR communityid IN (5,9,12))". Rows whose
            // ptgroupid is 2147483647 are left out.
            string strMemberSQL = string.Format("SELECT distinct ptgroupid FROM {0}csrolemembership WHERE objectid = {1} AND ptgroupid != 2147483647 AND (communityid = 0", _dbCollabSchema, Math.Abs(roleId));
            string communityList = GetCommunityList();
            if (string.IsNullOrEmpty(communityList))
                strMemberSQL = strMemberSQL + ")";
            else
                strMemberSQL = strMemberSQL + " OR communityid IN (" + communityList + "))";

            // This query has no catch of its own, so its errors propagate to the caller.
            using (IALRecordSet oMemRS = GetRecordSet(strMemberSQL))
            {
                oMemRS.OpenRecordSet();
                while (oMemRS.MoveNext())
                {
                    // A stop request returns the entities gathered so far.
                    if (_psi.StopSignaled)
                        return sEntities;

                    int currentID = oMemRS.GetInt("PTGROUPID");
                    // A positive id is a group id; zero or a negative id is a negated user id,
                    // e.g. -15 is looked up as user 15.
                    if (currentID > 0)
                    {
                        // A failed lookup for one id is logged and reported, and the loop
                        // continues with the next row.
                        try
                        {
                            Group groupDetails = GetGroupDetails(currentID);
                            if (groupDetails == null) continue; // Skip "Logged in User" stuff, etc.
                            // Add the group as a security entity
                            sEntities.Add(groupDetails);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed reading a Group (Id: '{0}') while fetching project role membership.", currentID, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a Group (Id: '{0}') while fetching project role membership. See logs for details.", currentID);
                        }
                    }
                    else
                    {
                        try
                        {
                            User userDetails = GetUserDetails(Math.Abs(currentID));
                            if (userDetails == null) continue; // Skip "Anonymous Group" stuff, etc.
                            // Add the user independently
                            sEntities.Add(userDetails);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed reading a User (Id: '{0}') while fetching project role membership.", currentID, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a User (Id: '{0}') while fetching project role membership. See logs for details.", currentID);
                        }
                    }
                }
            }

            return sEntities;
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Maps the stored project status code to a text value: 0 to 4 step from NotStarted through
        /// the quarter percentages to Completed, and any other code gives "UnKnown".
        /// </summary>
        private static string GetProjectStatus(int status)
        {
            switch (status)
            {
                case 0:
                    return "NotStarted";
                case 1:
                    return "TwentyFivePercentCompleted";
                case 2:
                    return "FiftyPercentCompleted";
                case 3:
                    return "SeventyFivePercentCompleted";
                case 4:
                    return "Completed";
                default:
                    return "UnKnown";
            }
        }

        /// <summary>
        /// Returns the group and user ids of members of the project's role with type 0, limited to
        /// community 0 and the listed communities as in GetProjectRoleMembers. Unlike that method
        /// it returns string ids rather than entities, removes duplicate ids itself and waits while
        /// the process is paused.
        /// </summary>
        private string[] GetProjectLeaders(int projectId)
        {
            string strSQL = string.Format("SELECT ptgroupid FROM {0}csrolemembership WHERE projectid = {1} AND objectid = (SELECT objectid FROM {0}csroles WHERE projectid = {1} AND type = 0) AND ptgroupid != 2147483647 AND (communityid = 0", _dbCollabSchema, projectId);
            string communityList = GetCommunityList();
            if (string.IsNullOrEmpty(communityList))
                strSQL = strSQL + ")";
            else
                strSQL = strSQL + " OR communityid IN (" + communityList + "))";
            List<string> members = new List<string>();
            using (IALRecordSet oRS = GetRecordSet(strSQL))
            {
                oRS.OpenRecordSet();
                while (oRS.MoveNext())
                {
                    // Stop returns the ids read so far; a pause blocks in WaitOne until resumed,
                    // after which this row is still processed.
                    if (_psi.StopSignaled)
                        return members.ToArray();
                    if (_psi.PausedSignaled)
                        WaitOne();

                    int currentID = oRS.GetInt("PTGROUPID");
                    if (currentID > 0)
                    {
                        try
                        {
                            Group groupDetails = GetGroupDetails(currentID);
                            if (groupDetails == null) continue; // Skip "Logged in User" stuff, etc.
                            // The same group can come from several membership rows, so ids already
                            // in the list are skipped.
                            if (!members.Contains(groupDetails.Id))
                                members.Add(groupDetails.Id);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed reading a Group (Id: '{0}') while fetching project leaders for project (Id: '{1}').", currentID, projectId, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a Group (Id: '{0}') while fetching project leaders for project (Id: '{1}'). See logs for details.", currentID, projectId);
                        }
                    }
                    else
                    {
                        try
                        {
                            // As in GetProjectRoleMembers, non-positive ids are negated user ids,
                            // so Math.Abs gives the user id.
                            User userDetails = GetUserDetails(Math.Abs(currentID));
                            if (userDetails == null) continue; // Skip "Anonymous Group" stuff, etc.
                            if (!members.Contains(userDetails.Id))
                                members.Add(userDetails.Id);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Failed reading a User (Id: '{0}') while fetching project leaders for project (Id: '{1}').", currentID, projectId, ex);
                            _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a User (Id: '{0}') while fetching project leaders for project (Id: '{1}'). See logs for details.", currentID, projectId);
                        }
                    }
                }
            }
            return members.ToArray();
        }

        /// <summary>
        /// AssignTo ID for a User starts with 'u' e.g. 'u1', 'u1000'.
        /// </summary>
        private string[] GetAssignedToInfo(string taskId, string taskName)
        {
            // Only rows with a positive userid are read. The loop waits while paused but has no
            // stop check, and on an error the ids read before it are still returned.
            List<string> members = new List<string>();
            try
            {
                string assignmentSql = string.Format("SELECT userid FROM {0}cstaskassignment WHERE taskid = {1} AND userid > 0",
                                                     _dbCollabSchema, taskId);
                using (IALRecordSet assignmentRs = GetRecordSet(assignmentSql))
                {
                    assignmentRs.OpenRecordSet();
                    while (assignmentRs.MoveNext())
                    {
                        if (_psi.PausedSignaled)
                            WaitOne();
                        members.Add("u" + assignmentRs.GetInt("USERID").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving AssignedTo members of the task '{0}'.", taskName, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed retrieving AssignedTo members of the task '{0}'. See logs for details.", taskName);
            }
            return members.ToArray();
        }

        /// <summary>
        /// Returns the discussion's moderator user ids in the same "u"-prefixed form as
        /// GetAssignedToInfo, e.g. user 8 becomes "u8". On an error the ids read so far are
        /// returned and a warning is reported.
        /// </summary>
        private string[] GetModeratorIDs(string discussionId, string discussionSubject)
        {
            List<string> members = new List<string>();
            try
            {
                string moderatorsSql = "SELECT userid FROM " + _dbCollabSchema + "csdiscussionmoderators WHERE discussionid = " + discussionId;
                using (IALRecordSet moderatorsRs = GetRecordSet(moderatorsSql))
                {
                    moderatorsRs.OpenRecordSet();
                    while (moderatorsRs.MoveNext())
                    {
                        if (_psi.PausedSignaled)
                            WaitOne();
                        members.Add("u" + moderatorsRs.GetInt("USERID").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Moderator IDs for the discussion '{0}'.", discussionSubject, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed retrieving Moderator IDs for the discussion '{0}'.", discussionSubject);
            }

            return members.ToArray();
        }

        /// <summary>
        /// Joins every note-history entry of the task, the rows with actiontype 4, into one string
        /// in the order the query returns them, with a dashed line between entries; notes "A" and
        /// "B" give "A", a CRLF, the dashes, a CRLF, then "B". No rows yield "".
        /// </summary>
        private string GetTaskAllNotesById(string taskId, string taskName)
        {
            StringBuilder values = new StringBuilder();
            try
            {
                string notesSql = string.Format("SELECT newvalue notes FROM {0}cstasklisthistory WHERE taskid = {1} AND actiontype = 4", _dbCollabSchema, taskId);
                using (IALRecordSet notesRs = GetRecordSet(notesSql))
                {
                    notesRs.OpenRecordSet();
                    while (notesRs.MoveNext())
                    {
                        if (_psi.PausedSignaled)
                            WaitOne();
                        // The separator goes before every entry except the first, so there is none
                        // at the start or the end.
                        if (values.Length > 0)
                            values.Append("\r\n--------------------\r\n");
                        values.Append(notesRs.GetString("notes"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.ERROR, this, "Failed retrieving Task's Notes history for the task '{0}'.", taskName, ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed retrieving Task's Notes history for the task '{0}'. See logs for details.", taskName);
            }

            return values.ToString();
        }
        #endregion Support Methods

        #region Protected Content Node Download Support Methods

        /// <summary>
        /// Gets the collab file path of specific version from CSFILEHISTORY or latest from CSFILES.
        /// </summary>
        private string GetSourceFilePath(string sDocumentId, string sDocumentVersion)
        {
            // Stays "" unless the query yields exactly one row.
            string sourceFilePath = "";
            try
            {
                string strSQL;

                // Without a version the current file is read from csfiles; with one, the history
                // row is read and "000" is appended to the version, so version "2" matches stored
                // version 2000.
                if (string.IsNullOrEmpty(sDocumentVersion))
                {
                    strSQL = "SELECT location, imagefileid FROM " + _dbCollabSchema + "csfiles WHERE objectid = " + sDocumentId;
                }
                else
                {
                    // The history query returns imagefileid as -1, so a versioned lookup resolves
                    // to a location directly.
                    strSQL = "SELECT location, -1 as imagefileid FROM " + _dbCollabSchema + "csfilehistory WHERE objectid = " + sDocumentId + " AND version = " + sDocumentVersion + "000";
                }

                using (IALRecordSet oRS = GetRecordSet(strSQL))
                {
                    oRS.OpenRecordSet();
                    // Only the first row is read; GetNumRows then checks that the result had
                    // exactly one row.
                    oRS.MoveNext();

                    if (oRS.GetNumRows() == 1)
                    {
                        // An imagefileid of -1 means this row holds the location, taken from the
                        // first column; any other value names another file id, which is looked up
                        // recursively with the same version argument, e.g. file 120 pointing at 95
                        // resolves to the location of 95.
                        if (oRS.GetInt("IMAGEFILEID") == -1)
                            sourceFilePath = _collabDocumentPath + "/" + oRS.GetString(0);
                        else
                            sourceFilePath = GetSourceFilePath(oRS.GetInt("IMAGEFILEID").ToString(), sDocumentVersion);
                    }
                }

                return sourceFilePath;
            }
            catch (Exception ex)
            {
                // Errors are rethrown, so callers see query and lookup failures.
                throw ex;
            }
        }

        /// <summary>
        /// Copies the file behind a published document straight from the collaboration store to
        /// destinationPath/filename, overwriting any file already there. Returns true after a copy,
        /// and false when the file cannot be located, is marked removed, or any step throws,
        /// leaving the caller to download it another way.
        /// </summary>
        protected bool DirectDownloadKDDocPublishedFromCollab(Item item, string destinationPath, string filename, string sourceUUID)
        {
            try
            {
                string strSQL = String.Format("SELECT location, tid FROM {0}csfiles WHERE portalcardid = {1}", _dbCollabSchema, item.Href);
                string filePathUrl;
                IALRecordSet oRS;

                using (oRS = GetRecordSet(strSQL))
                {
                    oRS.OpenRecordSet();
                    oRS.MoveNext();

                    // The first lookup is by portal card id equal to item.Href and is used only
                    // when exactly one row matches.
                    if (oRS.GetNumRows() == 1)
                    {
                        // A negative TID marks the file as removed from its stored location, so no
                        // copy is attempted.
                        if (oRS.GetInt("TID") < 0)
                        {
                            Log.WriteLine(LogLevel.ERROR, this, "Direct download 1 did not succeed as the source file seems to have been removed from original path.");
                            return false;
                        }

                        filePathUrl = _collabDocumentPath + "/" + oRS.GetString("LOCATION");
                    }
                    else
                    {
                        // Fallback lookup through the object map by sourceUUID. Single quotes are
                        // doubled so the value stays inside the SQL string literal, and a null
                        // UUID becomes "".
                        oRS.CloseRecordSet();
                        strSQL = "SELECT location, tid FROM " + _dbCollabSchema + "csfiles a, " + _dbCollabSchema + "csobjectmap b WHERE a.objectid = b.objectid AND b.UUID = '" + (sourceUUID ?? "").Replace("'", "''") + "'";

                        using (oRS = GetRecordSet(strSQL))
                        {
                            oRS.OpenRecordSet();
                            oRS.MoveNext();

                            // Here one or more matching rows are accepted and the first row's
                            // location is used.
                            if (oRS.GetNumRows() >= 1)
                            {
                                if (oRS.GetInt("TID") < 0)
                                {
                                    Log.WriteLine(LogLevel.ERROR, this, "Direct download 2 did not succeed as the source file seems to have been removed from original path.");
                                    return false;
                                }

                                filePathUrl = _collabDocumentPath + "/" + oRS.GetString("LOCATION");
                            }
                            else
                            {
                                Log.WriteLine(LogLevel.ERROR, this, "Direct download 3 did not succeed as the source file seems to have been removed from original path.");
                                return false;
                            }
                        }
                    }
                }

                Log.WriteLine(LogLevel.Debug, this, "The document location is calculated to be '{0}'. Proceeding for download.", filePathUrl);
                // Any failure in the copy, such as a missing source path, is caught below and
                // turns into false.
                File.Copy(filePathUrl, Path.Combine(destinationPath, filename), true);
            }
            catch (Exception ex)
            {
                // Only the exception's message is logged, not the exception object.
                Log.WriteLine(LogLevel.ERROR, this, "Direct download did not succeed. Error message: {0}. Alternate download attempt will be made.", ex.Message);

                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the current version of the document with this id, since an empty version makes
        /// GetSourceFilePath read csfiles. Exceptions are not caught here.
        /// </summary>
        protected void DirectDownloadProjectDocument(string itemId, string destinationPath, string filename)
        {
            File.Copy(GetSourceFilePath(itemId, ""), Path.Combine(destinationPath, filename), true);
        }

        /// <summary>
        /// The Href carries the document id and an optional version after '#': "123#4" copies
        /// version 4, matched as 4000 in the history table, while "123" copies the current file.
        /// Only the first two segments are used.
        /// </summary>
        protected void DirectDownloadProjectDocument(Item item, string destinationPath, string filename)
        {
            string docId, docVersion;
            string[] segments = item.Href.Split(new char[] { '#' });
            docId = segments[0];
            if (segments.Length > 1)
                docVersion = segments[1];
            else
                docVersion = "";

            File.Copy(GetSourceFilePath(docId, docVersion), Path.Combine(destinationPath, filename), true);
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Registers custom property definitions read from the remote property objects into
        /// _customPropertiesInfo, after first extending the link property set when links are not
        /// exported as files or shortcuts are exported as links.
        /// </summary>
        private void LoadCustomProperties()
        {
            if ((!_customOptions.ExportLinksAsFiles) || _customOptions.ExportShortcutsAsLink)
            {
                // The Contains checks keep the three properties from being added twice when this
                // runs more than once.
                if (!AquaLogicPropertySets.LinkPropertySet.Contains(AquaLogicProperties.ContentTagProperty))
                    AquaLogicPropertySets.LinkPropertySet.AddProperty(AquaLogicProperties.ContentTagProperty);
                if (!AquaLogicPropertySets.LinkPropertySet.Contains(AquaLogicProperties.UUIDProperty))
                    AquaLogicPropertySets.LinkPropertySet.AddProperty(AquaLogicProperties.UUIDProperty);
                if (!AquaLogicPropertySets.LinkPropertySet.Contains(AquaLogicProperties.ClassIdProperty))
                    AquaLogicPropertySets.LinkPropertySet.AddProperty(AquaLogicProperties.ClassIdProperty);
            }


            try
            {
                // Asks for every property object with a non-zero id, with the id, name, card flag,
                // value type, URL flag, mandatory flag and pick type columns that are read below.
                IObjectManager oManger = GetRemoteSession().GetObjectManager(ObjectClass.PROPERTY);

                IObjectQuery oQuery = oManger.QueryObjects(
                    -1,
                    0,
                    -1,
                    ObjectProperty.ObjectID,
                    true,
                    new ObjectProperty[]
                        {
                            ObjectProperty.ObjectID,
                            ObjectProperty.Name,
                            PropertyProperty.CardProperty,
                            PropertyProperty.ValueType,
                            PropertyProperty.Href,
                            PropertyProperty.Mandatory,
                            PropertyProperty.PickType
                        }
                    ,
                    new QueryFilter[]
                        {new IntQueryFilter(ObjectProperty.ObjectID, Operator.NotEqualTo, 0)}
                        );

                int count = oQuery.GetRowCount();
                for (int i = 0; i < count; i++)
                {
                    // A stop request returns at once; properties already registered stay in
                    // _customPropertiesInfo.
                    if (_psi.StopSignaled)
                        return;
                    try
                    {
                        IObjectQueryRow oRow = oQuery.GetRow(i);

                        int iD = oRow.GetID();
                        string name = oRow.GetName();
                        // The card flag is checked for null before the integer read, so a missing
                        // value counts as not a card property.
                        bool isCardProperty = oRow.GetValue(PropertyProperty.CardProperty) != null &&
                                              (int)oRow.GetIntegerValue(PropertyProperty.CardProperty) == 1;

                        // A property is registered when its id is above 199, its name is one of
                        // the listed names compared without regard to case, or it is a card
                        // property; all others are skipped.
                        if (iD > 199 || string.Compare(name, "Keywords", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(name, "Comments", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "author", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "Open Document URL", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "URL", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "subject", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "category", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "Checked in By", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "Full Text Content", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "title", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "Document Title", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "Document Upload Repository Server", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(name, "Document Upload DocID", StringComparison.OrdinalIgnoreCase) == 0 ||
                            isCardProperty
                            )
                        {
                            CustomProperty customProperty = new CustomProperty();
                            customProperty.Id = iD;
                            // If the name clashes with an existing property name compared in lower
                            // case, a counter is appended until it no longer clashes: "Title"
                            // becomes "Title1", then "Title2" if "title1" is also taken.
                            int counter = 1;
                            string customPropNameToUse = name;
                            while (AllProperties.Contains(customPropNameToUse.ToLowerInvariant()))
                                customPropNameToUse = name + (counter++).ToString();
                            customProperty.Name = customPropNameToUse;
                            
                            customProperty.IsRequired = (int)oRow.GetIntegerValue(PropertyProperty.Mandatory) == 1;
                            // Pick-type 1 properties become Enum with the pick list values as
                            // choices, falling back to the stored value type when the pick list is
                            // null or empty. Otherwise an Href flag of 1 makes the type Url, and
                            // any other value keeps the stored value type.
                            if ((int)oRow.GetValue(PropertyProperty.PickType) == 1)
                            {
                                object[] data = GetPickListData(iD);
                                if (data == null || data.Length == 0)
                                {
                                    customProperty.Type = (int)oRow.GetIntegerValue(PropertyProperty.ValueType);
                                }
                                else
                                {
                                    customProperty.Choices = data;
                                    customProperty.Type = (int)AquaLogicPropertySets.PropertyType.Enum;
                                }
                            }
                            else
                            {
                                customProperty.Type = (int)oRow.GetIntegerValue(PropertyProperty.Href) == 1
                                        ? (int)AquaLogicPropertySets.PropertyType.Url
                                        : (int)oRow.GetIntegerValue(PropertyProperty.ValueType);
                            }
                            // Entries are keyed by the property's object id.
                            _customPropertiesInfo.Add(customProperty.Id, customProperty);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one property is reported and the loop goes on to the next
                        // one.
                        Log.WriteLine(LogLevel.ERROR, this, "Failed initializing a custom property.", ex);
                        _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed initializing a custom property. See logs for details.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the session or the query fails; nothing is registered from the
                // query then, though the link property set changes above have already been made.
                Log.WriteLine(LogLevel.ERROR, this, "Failed initializing custom properties.", ex);
                _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed initializing custom properties. See logs for details.");
            }
        }
        #endregion
    }
}
