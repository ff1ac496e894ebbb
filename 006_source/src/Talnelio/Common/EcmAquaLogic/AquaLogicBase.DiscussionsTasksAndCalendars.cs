/*
 * Exports discussions, discussion messages, tasks and calendar events from the collaboration
 * server into Folder and DataItem objects with property values. Data comes from two sources: the
 * Remote API managers (projects, discussions, tasklists) and direct SQL against the collaboration
 * schema tables (status, parent links, notes, milestone flags, events). Each loop follows the same
 * pattern. A stop signal returns at once, a pause signal blocks on WaitOne, and a numberOfItems of
 * -1 means no cap. A per-record try/catch logs a warning to the log and the execution report, so
 * one bad record never aborts its siblings. Lookup dictionaries keyed by object ID are filled by
 * one query before the main loop and read inside it, and GetDiscussionMessages copies moderator
 * and status values from the discussion folder that GetDiscussions populates.
 */
namespace Talnelio.Common.EcmAquaLogic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using ExecutionReport;
    using EcmExporter;
    using Plumtree.Remote.PRC;
    using Plumtree.Remote.PRC.Collaboration.Calendar;
    using Plumtree.Remote.PRC.Collaboration.Discussion;
    using Plumtree.Remote.PRC.Collaboration.Project;
    using Plumtree.Remote.PRC.Collaboration.Tasklist;

    /// <summary>
    /// Provides the base exporter from AquaLogic product.
    /// </summary>
    public abstract partial class AquaLogicBase : PauseAndResume, IEcmXmlStoreExporter
    {
        #region Discussion and Discussion Messages
        /// <summary>
        /// Builds one folder per discussion of the project whose ID is held in the parent's Id
        /// property and appends each to outFolders. An existing subfolder with the same href is
        /// reused untouched, so properties are only written when the folder is first created. A
        /// failure before the loop (project lookup, query, status fetch) logs one warning and
        /// leaves outFolders with nothing added.
        /// </summary>
        private void GetDiscussions(Folder parent, ICollection<Folder> outFolders)
        {
            try
            {
                // The project is located through the Id property rather than the parent's Href; a
                // value Convert.ToInt32 can't convert throws and is reported by the outer catch.
                IProject associatedProject = this.GetProjectManager().GetProject(Convert.ToInt32(parent.GetPropertyValue(AquaLogicProperties.IdProperty)));
                // The filter is used exactly as created, with no settings changed, before querying
                // the project's discussions.
                IDiscussionFilter filter = this.GetDiscussionManager().CreateDiscussionFilter();
                IDiscussion[] discussions = this.GetDiscussionManager().QueryDiscussions(associatedProject, filter);

                // Status and resolution for every discussion of the project are loaded in one call
                // keyed by discussion ID, so the loop does dictionary lookups instead of a query
                // per discussion.
                Dictionary<int, int> discussionStatus = new Dictionary<int, int>();
                Dictionary<int, string> resolution = new Dictionary<int, string>();
                this.GetDiscussionStatusResolution(associatedProject.ID, discussionStatus, resolution);

                // Get a list of discussions
                var numberOfDiscussions = discussions.Length;
                for (var count = 0; count < numberOfDiscussions; count++)
                {
                    // Stopping returns immediately; folders already added stay in outFolders for
                    // the caller.
                    if (this._psi.StopSignaled)
                    {
                        return;
                    }

                    // Pausing blocks here until resumed, then processing continues with the same
                    // discussion.
                    if (this._psi.PausedSignaled)
                    {
                        base.WaitOne();
                    }

                    try
                    {
                        IDiscussion discussion = discussions[count];
                        // The discussion ID as text serves as the folder href, which is both the
                        // key for finding an existing subfolder and the href of a new one.
                        string discussionHref = discussion.ID.ToString();
                        Folder folder = parent.GetSubfolderByHref(discussionHref);
                        if (folder == null)
                        {
                            folder = new Folder(parent, GetValidName(discussion.Name, parent, true), discussionHref, AquaLogicPropertySets.DiscussionPropertySet);

                            this.AddPropertyValue(folder, AquaLogicProperties.IdProperty, discussionHref);
                            this.AddPropertyValue(folder, AquaLogicProperties.TypeProperty, @"Discussion");
                            this.AddPropertyValue(folder, AquaLogicProperties.TitleProperty, discussion.Name);

                            // Dates are only written when the API reports them, so a missing date
                            // leaves the property absent instead of a default value.
                            if (discussion.HasCreatedDate())
                            {
                                this.AddPropertyValue(folder, AquaLogicProperties.CreatedDateProperty, discussion.CreatedDate);
                            }

                            this.AddPropertyValue(folder, AquaLogicProperties.DescriptionProperty, discussion.Description);

                            if (discussion.HasLastModifiedDate())
                            {
                                this.AddPropertyValue(folder, AquaLogicProperties.LastModifiedDateProperty, discussion.LastModifiedDate);
                            }

                            this.SetUserProperty(folder, AquaLogicProperties.OwnerIdProperty, discussion.OwnerUserID);

                            int status;
                            // A stored status of 1 maps to "Open" and any other value to "Close";
                            // a discussion with no entry gets no status property at all.
                            if (discussionStatus.TryGetValue(discussion.ID, out status))
                            {
                                this.AddPropertyValue(folder, AquaLogicProperties.DiscussionStatusProperty, status == 1 ? @"Open" : @"Close");
                                discussionStatus.Remove(discussion.ID);
                            }

                            string resol;
                            // Only a non-empty resolution is written and removed from the map; a
                            // null or empty one leaves the entry in place and adds no property.
                            if (resolution.TryGetValue(discussion.ID, out resol))
                            {
                                if (!string.IsNullOrEmpty(resol))
                                {
                                    this.AddPropertyValue(folder, AquaLogicProperties.ResolutionProperty, resol);
                                    resolution.Remove(discussion.ID);
                                }
                            }

                            // Moderator IDs become strings with a "u" prefix, e.g. ID 42 becomes
                            // "u42"; unlike task assignees, no ID is filtered out, and an empty ID
                            // array yields an empty array property.
                            var modUserIDs = discussion.GetModeratorIDs();
                            var moderators = new List<string>(modUserIDs.Length);
                            for (int i = 0; i < modUserIDs.Length; i++)
                            {
                                moderators.Add(@"u" + modUserIDs[i]);
                            }

                            this.AddPropertyValue(folder, AquaLogicProperties.ModeratorProperty, moderators.ToArray());

                            // Discussions are always marked as not archived.
                            this.AddPropertyValue(folder, AquaLogicProperties.IsArchivedProperty, false);

                        }

                        // Added whether the folder was just created or reused, so reused folders
                        // still appear in the output.
                        outFolders.Add(folder);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one discussion is logged with the parent project's name and
                        // href, and the loop moves on to the next discussion.
                        Log.WriteLine(LogLevel.WARN, this, "Failed reading project's Discussion of '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                        this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading project's Discussion of '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the project or the discussion query fails, so no discussion of this
                // project is exported.
                Log.WriteLine(LogLevel.WARN, this, "Failed reading project's Discussions of '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading project's Discussions of '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }
        #endregion Discussion and Discussion Messages

        #region Task and TaskList
        /// <summary>
        /// Returns true when the TYPE column of the last calendar-item row read for the task equals
        /// 1, and false when there are no rows. Exceptions while reading rows are swallowed and the
        /// result reached so far is kept. GetRecordSet and OpenRecordSet sit outside the try, so
        /// their failures propagate to the caller's per-task catch.
        /// </summary>
        private bool CheckTaskMileStone(int taskId)
        {
            var result = false;
            // The schema prefix is placed directly before the table name, so it must carry any
            // separator itself.
            string strSql = string.Format(@"SELECT type FROM {0}cscalendaritems WHERE objectid = {1}", this._dbCollabSchema, taskId);
            using (IALRecordSet recordSet = this.GetRecordSet(strSql))
            {
                recordSet.OpenRecordSet();

                try
                {
                    while (recordSet.MoveNext())
                    {
                        if (this._psi.PausedSignaled)
                        {
                            base.WaitOne();
                        }

                        // Each row overwrites the result, so with several rows only the last one
                        // decides.
                        result = recordSet.GetInt(@"TYPE") == 1;
                    }
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// Concatenates the newvalue column of every history row for the task with action type 4,
        /// in the order the query returns them. Entries are separated by a dashed line, e.g. rows
        /// "a" and "b" give "a", CRLF, twenty dashes, CRLF, "b". On failure it logs a warning and
        /// returns whatever was gathered before the error, or an empty string.
        /// </summary>
        private string GetTaskAllNotes(ITask task)
        {
            var notes = new StringBuilder();

            try
            {
                var strSql = string.Format(
                    @"SELECT newvalue notes FROM {0}cstasklisthistory WHERE taskid ={1} AND actiontype=4",
                    this._dbCollabSchema, task.ID);

                using (var recordSet = this.GetRecordSet(strSql))
                {
                    recordSet.OpenRecordSet();

                    while (recordSet.MoveNext())
                    {
                        if (this._psi.PausedSignaled)
                        {
                            base.WaitOne();
                        }

                        // The separator goes only between entries, never before the first or after
                        // the last.
                        if (notes.Length > 0)
                        {
                            notes.Append("\r\n--------------------\r\n");
                        }

                        // Reads the column through the "notes" alias given in the SELECT.
                        notes.Append(recordSet.GetString("notes"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading Task's Notes history of task '{0}'.", task.Name, ex);
                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Task's Notes history of task '{0}'. See logs for details.", task.Name);
            }

            return notes.ToString();
        }

        /// <summary>
        /// Fills taskStatus with the calendar-item status of each task that has at least one
        /// history row in the given tasklist, keyed by object ID. Dictionary.Add throws on a
        /// repeated ID; the catch then logs a warning and the map keeps only the rows read before
        /// it. A stop signal returns with the map partly filled.
        /// </summary>
        private void GetTaskStatus(int taskListId, IDictionary<int, int> taskStatus)
        {
            try
            {
                var strSql = string.Format(
                    @"SELECT objectid, status FROM {0}cscalendaritems WHERE objectid IN (SELECT DISTINCT (taskid) FROM {0}cstasklisthistory WHERE tasklistid = {1})",
                    this._dbCollabSchema, taskListId);

                using (var recordSet = this.GetRecordSet(strSql))
                {
                    recordSet.OpenRecordSet();

                    while (recordSet.MoveNext())
                    {
                        if (this._psi.StopSignaled)
                        {
                            return;
                        }

                        if (this._psi.PausedSignaled)
                        {
                            base.WaitOne();
                        }

                        // The subquery's DISTINCT keeps task IDs unique, and each task ID maps to
                        // the status the caller later turns into progress.
                        taskStatus.Add(recordSet.GetInt("OBJECTID"), recordSet.GetInt("STATUS"));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading status of Tasks in a tasklist (Id: '{0}').", taskListId, ex);
                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading status of Tasks in a tasklist (Id: '{0}'). See logs for details.", taskListId);
            }
        }

        /// <summary>
        /// Exports the tasks of the tasklist whose numeric ID is the parent's Href. Tasks are
        /// queried through the API, the status map is loaded once, and then each task becomes a
        /// DataItem with dates, progress, risk, notes, attachments and assignees. The numberOfItems
        /// cap counts everything already in outItems, including items added before this call.
        /// Returning early on stop or cap skips the container attachments at the end.
        /// </summary>
        private void GetTasks(Folder parent, ICollection<Item> outItems, int numberOfItems)
        {
            try
            {
                // The Href is parsed with the invariant culture; a non-numeric Href throws
                // FormatException, which the outer catch reports.
                ITaskList taskList = this.GetTaskListManager().GetTaskList(int.Parse(parent.Href, CultureInfo.InvariantCulture));
                ITaskFilter filter = this.GetTaskListManager().CreateTaskFilter();
                filter.CompletionType = TaskCompletionFilterTypes.FilterIgnored;
                filter.MaximumResults = 0;
                filter.RestoreSecurity = false;
                // Results are ordered by task name, and this single order is the only one passed
                // to the query.
                var tQOrder = new TaskQueryOrder(TaskAttributes.Name, true);

                filter.QueryOrders = new[] { tQOrder };

                ITask[] tasks = this.GetTaskListManager().QueryTasks(taskList, filter);

                Dictionary<int, int> taskStatus = new Dictionary<int, int>();
                // The same Href is parsed again to key the status lookup by tasklist ID.
                int taskListId = int.Parse(parent.Href);
                this.GetTaskStatus(taskListId, taskStatus);

                // Get a list of tasks
                int numberOfTasks = tasks.Length;
                for (int count = 0; count < numberOfTasks; count++)
                {
                    if (this._psi.StopSignaled)
                    {
                        return;
                    }

                    if (this._psi.PausedSignaled)
                    {
                        base.WaitOne();
                    }

                    // Checked before each task, e.g. with numberOfItems 10 and outItems already
                    // holding 10, the method returns without reading another task.
                    if (numberOfItems != -1)
                    {
                        // total number of export items requested by user
                        if (outItems.Count >= numberOfItems)
                        {
                            return;
                        }
                    }

                    try
                    {
                        ITask task = tasks[count];

                        // The task ID is used for both identifying arguments, and the last
                        // argument is empty because tasks have no parent handle, unlike message
                        // replies.
                        var item = new DataItem(parent, GetValidName(task.Name, parent, false), task.ID.ToString(CultureInfo.InvariantCulture), AquaLogicPropertySets.TaskPropertySet, task.ID.ToString(CultureInfo.InvariantCulture), string.Empty);

                        this.AddPropertyValue(item, AquaLogicProperties.IdProperty, task.ID);
                        this.AddPropertyValue(item, AquaLogicProperties.TypeProperty, @"Task");
                        this.AddPropertyValue(item, AquaLogicProperties.TitleProperty, task.Name);
                        if (task.HasCreatedDate())
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.CreatedDateProperty, task.CreatedDate);
                        }
                        this.AddPropertyValue(item, AquaLogicProperties.DescriptionProperty, task.Description);

                        // Get TaskList (Name of which the Task belongs to)
                        this.AddPropertyValue(item, AquaLogicProperties.TaskListProperty, task.ContainingTaskList.Name);

                        int completionKey;
                        // Status is scaled to a fraction, e.g. 75 becomes 0.75; a task missing
                        // from the map gets no progress property, and its entry is removed once
                        // used.
                        if (taskStatus.TryGetValue(task.ID, out completionKey))
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.ProgressProperty, completionKey / 100d);
                            taskStatus.Remove(task.ID);
                        }

                        if (task.HasLastModifiedDate())
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.LastModifiedDateProperty, task.LastModifiedDate);
                        }

                        this.SetUserProperty(item, AquaLogicProperties.OwnerIdProperty, task.OwnerUserID);

                        // The task is cast to ICalendarItem for its end time; if it didn't
                        // implement that interface, the InvalidCastException would be caught by
                        // the per-task handler.
                        this.AddPropertyValue(item, AquaLogicProperties.DueDateProperty, ((ICalendarItem)task).EndTime);

                        // Milestones get no start date; this runs one SQL query per task.
                        if (!this.CheckTaskMileStone(task.ID))
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.StartDateProperty, ((ICalendarItem)task).StartTime);
                        }

                        // Starts as "Moderate", so any Risk value not matched by the switch also
                        // exports as "Moderate".
                        var risk = @"Moderate";
                        switch (task.Risk)
                        {
                            case TaskRisks.High:
                                risk = @"High";
                                break;
                            case TaskRisks.None:
                                risk = @"No Risk";
                                break;
                            case TaskRisks.Moderate:
                                risk = @"Moderate";
                                break;
                        }

                        this.AddPropertyValue(item, AquaLogicProperties.RiskProperty, risk);


                        // Always written, as an empty string when the task has no matching history
                        // rows.
                        this.AddPropertyValue(item, AquaLogicProperties.NotesProperty, this.GetTaskAllNotes(task));

                        // In Metadata mode attachments are recorded only as a property value; in
                        // every other mode the attachment objects themselves are added to the
                        // item.
                        if (this._customOptions.Attachments == AttachmentsHandling.Metadata)
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.AttachmentsProperty, this.GetAttachmentsValues(task.ID));
                        }
                        else
                        {
                            item.Attachments.AddRange(this.GetAttachments(task.ID));
                        }

                        var assignedUserIDs = task.GetAssignedUserIDs();
                        var assignedTo = new List<string>();
                        for (int i = 0; i < assignedUserIDs.Length; i++)
                        {
                            if (this._psi.PausedSignaled)
                            {
                                base.WaitOne();
                            }

                            // Only positive user IDs are kept, e.g. IDs [5, 0, -1] give ["u5"].
                            if (assignedUserIDs[i] > 0)
                            {
                                assignedTo.Add(@"u" + assignedUserIDs[i]);
                            }
                        }

                        this.AddPropertyValue(item, AquaLogicProperties.AssignedToProperty, assignedTo.ToArray());

                        this.AddPropertyValue(item, AquaLogicProperties.IsArchivedProperty, false);

                        // Add all enumerated property values to a list of properties
                        outItems.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.WARN, this, "Failed reading a Task of tasklist '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                        this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a Task of tasklist '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
                    }
                }

                // Attachments of the tasklist itself are appended after its tasks under the
                // container type "TaskList"; this runs only when the loop finished without an
                // early return.
                if (this._customOptions.ExportFolderAttachments)
                {
                    this.GetContainerAttachments(parent, outItems, "TaskList");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading Tasks of tasklist '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Tasks of tasklist '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }
        #endregion Task and TaskList

        #region Discussion and Discussion Messages
        /// <summary>
        /// Exports the messages of the discussion whose numeric ID is the parent's Href. Messages
        /// come from the API, while each message's parent ID comes from a separate SQL query.
        /// Top-level messages (parent 0) are typed DiscussionMessage and inherit the discussion's
        /// moderators. Replies are typed DiscussionMessageReply and carry their parent message ID
        /// as the item's handle.
        /// </summary>
        private void GetDiscussionMessages(Folder parent, ICollection<Item> outItems, int numberOfItems)
        {
            try
            {
                IDiscussion discussion = this.GetDiscussionManager().GetDiscussion(int.Parse(parent.Href, CultureInfo.InvariantCulture));
                var f = this.GetDiscussionManager().CreateDiscussionMessageFilter();

                IDiscussionMessage[] messages = this.GetDiscussionManager().QueryDiscussionMessages(discussion, f);

                // ABS(projectid) matches the project ID whatever the sign stored in the column,
                // and forumid restricts rows to this discussion.
                var strSqlMessageParent = @"SELECT objectid, parentid FROM " + this._dbCollabSchema + "csforummessage WHERE forumid=" + discussion.ID + " AND ABS(projectid)=" + discussion.ContainingProject.ID;

                // Indexer assignment means a repeated objectid keeps its last parent instead of
                // throwing; errors while reading rows are swallowed, leaving the map partly
                // filled.
                var iMessageParentID = new Dictionary<int, int>();
                using (var recordSet = this.GetRecordSet(strSqlMessageParent))
                {
                    recordSet.OpenRecordSet();
                    try
                    {
                        while (recordSet.MoveNext())
                        {
                            if (this._psi.PausedSignaled)
                            {
                                base.WaitOne();
                            }

                            iMessageParentID[recordSet.GetInt("objectid")] = recordSet.GetInt("parentid");
                        }
                    }
                    catch
                    {
                    }
                }

                // Get a list of Discussion messages
                var numberOfItemsCopied = messages.Length;
                for (var count = 0; count < numberOfItemsCopied; count++)
                {
                    if (this._psi.StopSignaled)
                    {
                        return;
                    }

                    if (this._psi.PausedSignaled)
                    {
                        base.WaitOne();
                    }

                    if (numberOfItems != -1)
                    {
                        // total number of export items requested by user
                        if (outItems.Count >= numberOfItems)
                        {
                            return;
                        }
                    }

                    try
                    {
                        IDiscussionMessage message = messages[count];

                        // A message with no row in the map makes the indexer throw
                        // KeyNotFoundException, so that message is skipped with a warning.
                        int parentID = iMessageParentID[message.ID];
                        // Top-level messages get an empty handle; a reply whose parent is 812 gets
                        // the handle "812".
                        var handle = parentID != 0 ? parentID.ToString() : "";

                        var item = new DataItem(parent, GetValidName(message.Subject, parent, false), message.ID.ToString(CultureInfo.InvariantCulture), AquaLogicPropertySets.DiscussionMessagePropertySet, message.ID.ToString(CultureInfo.InvariantCulture), handle);

                        this.AddPropertyValue(item, AquaLogicProperties.IdProperty, message.ID);
                        if (parentID == 0)
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.TypeProperty, @"DiscussionMessage");
                            // The moderator list is read from the discussion folder and cast to
                            // string[]; only top-level messages receive it.
                            this.AddPropertyValue(item, AquaLogicProperties.ModeratorProperty, (string[])parent.GetPropertyValue(AquaLogicProperties.ModeratorProperty));
                        }
                        else
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.TypeProperty, @"DiscussionMessageReply");
                        }

                        this.AddPropertyValue(item, AquaLogicProperties.TitleProperty, message.Subject);
                        if (message.HasCreatedDate())
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.CreatedDateProperty, message.CreatedDate);
                        }

                        this.AddPropertyValue(item, AquaLogicProperties.DescriptionProperty, message.Description);

                        if (message.HasLastModifiedDate())
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.LastModifiedDateProperty, message.LastModifiedDate);
                        }

                        this.SetUserProperty(item, AquaLogicProperties.OwnerIdProperty, message.OwnerUserID);

                        this.AddPropertyValue(item, AquaLogicProperties.BodyProperty, message.Body);

                        this.AddPropertyValue(item, AquaLogicProperties.ApprovedProperty, message.Approved);

                        if (this._customOptions.Attachments == AttachmentsHandling.Metadata)
                        {
                            this.AddPropertyValue(item, AquaLogicProperties.AttachmentsProperty, this.GetAttachmentsValues(message.ID));
                        }
                        else
                        {
                            item.Attachments.AddRange(this.GetAttachments(message.ID));
                        }

                        this.AddPropertyValue(item, AquaLogicProperties.IsArchivedProperty, false);

                        // Every message carries the same open/close status as its discussion
                        // folder.
                        this.AddPropertyValue(item, AquaLogicProperties.DiscussionStatusProperty, parent.GetPropertyValue(AquaLogicProperties.DiscussionStatusProperty));

                        outItems.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(LogLevel.WARN, this, "Failed reading a Discussion Message of discussion '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                        this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading a Discussion Message of discussion '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
                    }
                }

                // Attachments of the discussion itself are appended under the container type
                // "Discussion", again only when the loop finished without an early return.
                if (this._customOptions.ExportFolderAttachments)
                {
                    this.GetContainerAttachments(parent, outItems, "Discussion");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.WARN, this, "Failed reading Discussion Messages of discussion '{0}' (Handle: '{1}').", parent.Name, parent.Href, ex);
                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Discussion Messages of discussion '{0}' (Handle: '{1}'). See logs for details.", parent.Name, parent.Href);
            }
        }
        #endregion Discussion and Discussion Messages

        #region Calendar and Calendar Events

        /// <summary>
        /// Exports the calendar events of a project straight from the calendar-items table. The
        /// project ID is the part of the parent's Href before the first '#'. Rows are read ordered
        /// by recurrence period, then object ID, and each becomes a DataItem with dates,
        /// attachments and, for recurring events, a recurrence string built from the current row.
        /// </summary>
        private void GetCalendarEvents(Folder parent, ICollection<Item> outItems, int numberOfItems)
        {
            try
            {
                // With no '#' in the Href, Split returns the whole Href as the project ID.
                var parentID = parent.Href.Split('#')[0];
                var strSql = new StringBuilder();
                strSql.Append(@"SELECT objectid, name, description, ownerid, created, startdate, enddate, ");
                strSql.Append(@" recurrenceperiod, recurrenceenddate, location, ");
                strSql.Append(@" recurrencefrequency, recurrencemonthlytype, recurrencemonthlytypeday FROM ");
                strSql.Append(this._dbCollabSchema);
                strSql.Append(@"cscalendaritems WHERE ABS(projectid) = ");
                strSql.Append(parentID);
                // Only rows with tid 2 are read, ordered so non-recurring rows (period 0) come
                // before recurring ones when periods are non-negative.
                strSql.Append(@" and  tid = 2 ORDER BY recurrenceperiod, objectid");

                using (var recordSet = this.GetRecordSet(strSql.ToString()))
                {
                    recordSet.OpenRecordSet();
                    // Errors from moving through the record set are outside the per-event try and
                    // end the whole read through the outer catch.
                    while (recordSet.MoveNext())
                    {
                        if (this._psi.StopSignaled)
                        {
                            return;
                        }

                        if (this._psi.PausedSignaled)
                        {
                            base.WaitOne();
                        }

                        if (numberOfItems != -1)
                        {
                            // total number of export items requested by user
                            if (outItems.Count >= numberOfItems)
                            {
                                return;
                            }
                        }

                        try
                        {
                            var objId = recordSet.GetInt("OBJECTID");
                            var name = recordSet.GetString("NAME");
                            var item = new DataItem(
                                            parent,
                                            GetValidName(name, parent, false),
                                            objId.ToString(CultureInfo.InvariantCulture),
                                            AquaLogicPropertySets.CalendarEventPropertySet,
                                            objId.ToString(CultureInfo.InvariantCulture),
                                            string.Empty,
                                            null,
                                            true);

                            this.AddPropertyValue(item, AquaLogicProperties.IdProperty, objId);
                            this.AddPropertyValue(item, AquaLogicProperties.TypeProperty, "Event");

                            // The parent must carry a bool IsArchived property, because the
                            // unboxing cast throws on a missing or non-bool value; every event
                            // would then be skipped with a warning.
                            if ((bool)parent.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.IsArchivedProperty, true);
                            }
                            else
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.IsArchivedProperty, false);
                            }

                            this.AddPropertyValue(item, AquaLogicProperties.TitleProperty, name);
                            this.AddPropertyValue(item, AquaLogicProperties.DescriptionProperty, recordSet.GetString("Description"));
                            this.AddPropertyValue(item, AquaLogicProperties.LocationProperty, recordSet.GetString("LOCATION"));
                            this.SetUserProperty(item, AquaLogicProperties.OwnerIdProperty, recordSet.GetInt("OWNERID"));
                            bool recordTest;
                            // GetDate reports through recordTest whether a value was read; a
                            // missing start date leaves the start property unset.
                            var tempDate = recordSet.GetDate("STARTDATE", out recordTest);

                            // Falls back to the current UTC time as the recurrence start when the
                            // row has no start date.
                            var recurrencestartDate = DateTime.Now.ToUniversalTime();
                            if (recordTest)
                            {
                                recurrencestartDate = tempDate;
                                // ToUniversalTime treats a value of unspecified kind as local time
                                // before converting it.
                                this.AddPropertyValue(item, AquaLogicProperties.StartDateProperty, tempDate.ToUniversalTime());
                            }

                            tempDate = recordSet.GetDate("ENDDATE", out recordTest);
                            if (recordTest)
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.EndDateProperty, tempDate.ToUniversalTime());
                            }

                            if (this._customOptions.Attachments == AttachmentsHandling.Metadata)
                            {
                                this.AddPropertyValue(item, AquaLogicProperties.AttachmentsProperty, this.GetAttachmentsValues(objId));
                            }
                            else
                            {
                                item.Attachments.AddRange(this.GetAttachments(objId));
                            }

                            // A recurrence period of 0 marks a single event; any other value makes
                            // the event recurring.
                            int recurrencePeriod = recordSet.GetInt("RECURRENCEPERIOD");
                            var tempRDate = recordSet.GetDate("RECURRENCEENDDATE", out recordTest);

                            // Stays DateTime.MinValue when the row has no recurrence end date, and
                            // is passed on that way to the recurrence builder.
                            var recurrenceEndDate = DateTime.MinValue;
                            if (recordTest)
                            {
                                recurrenceEndDate = tempRDate;
                                // Compared by calendar day only. A recurrence end on the same day
                                // as RecurrenceUtil.NoEnd adds nothing, while any other recurrence
                                // end is written to EndDateProperty after the ENDDATE value above.
                                if (recurrenceEndDate.Date != RecurrenceUtil.NoEnd.Date)
                                {
                                    this.AddPropertyValue(item, AquaLogicProperties.EndDateProperty, recurrenceEndDate.ToUniversalTime());
                                }
                            }

                            this.AddPropertyValue(item, AquaLogicProperties.IsRecurringProperty, recurrencePeriod != 0);
                            if (recurrencePeriod != 0)
                            {
                                // The record set is passed still positioned on the current row,
                                // along with the period, the start and the end, to build the
                                // recurrence string.
                                RecurrenceUtil recurUtil = new RecurrenceUtil();
                                string recurrenceString = recurUtil.GetRecurrenceStr(
                                                                                            recurrencePeriod,
                                                                                            recordSet,
                                                                                            recurrencestartDate,
                                                                                            recurrenceEndDate);

                                this.AddPropertyValue(item, AquaLogicProperties.RecurrenceProperty, recurrenceString);
                            }

                            // Stores the parent folder's name on each event.
                            this.AddPropertyValue(item, AquaLogicProperties.ParentFolderName, parent.Name);

                            // Add all enumerated property values to a list of properties
                            outItems.Add(item);
                        }
                        catch (Exception ex)
                        {
                            // Failures are reported against the project, the parent's own parent,
                            // when there is one, and with a generic message otherwise.
                            if (parent.Parent != null)
                            {
                                Log.WriteLine(LogLevel.WARN, this, "Failed reading an Event of project '{0}' (Handle: '{1}').", parent.Parent.Name, parent.Parent.Href, ex);
                                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading an Event of project '{0}' (Handle: '{1}'). See logs for details.", parent.Parent.Name, parent.Parent.Href);
                            }
                            else
                            {
                                Log.WriteLine(LogLevel.WARN, this, "Failed reading an Event.", ex);
                                this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading an Event. See logs for details.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when building or running the query fails, so no event of this project is
                // exported.
                if (parent.Parent != null)
                {
                    Log.WriteLine(LogLevel.WARN, this, "Failed reading Events of project '{0}' (Handle: '{1}').", parent.Parent.Name, parent.Parent.Href, ex);
                    this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Events of project '{0}' (Handle: '{1}'). See logs for details.", parent.Parent.Name, parent.Parent.Href);
                }
                else
                {
                    Log.WriteLine(LogLevel.WARN, this, "Failed reading Events.", ex);
                    this._executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading Events. See logs for details.");
                }
            }
        }
        #endregion Calendar and Calendar Events
    }
}
