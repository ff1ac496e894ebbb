/*
 * Measures how much content a tree of items holds. It builds SQL queries over id lists, runs them
 * through a caller-supplied record-set factory, and sums counts and byte sizes into an
 * AnalysisReport. AnalyzeAquaLogic handles the current level, then asks GetSubFolders which child
 * item types and ids lie below it. GetSubFolders reports each child group through a callback, and
 * AnalyzeAquaLogic recurses on that group and merges the child report into its own. GetCount,
 * GetSizeAndCount and GetObjectId each open one record set, walk every row and dispose it. Id
 * lists from callers pass through SanitizeIdList before they are put into a query.
 */
using System;
using System.Collections.Generic;
using Talnelio.Common.EcmAquaLogic.Constants;
using Talnelio.Common.EcmAquaLogic.Models;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
    public static class AnalyzerHelpers
    {
        /// <summary>
        /// Returns an empty report for NONE, or when the id list holds no numeric entries. A null
        /// ids list is treated as the single id 0. The switch fills counts and sizes for the
        /// current type only, and GetSubFolders then supplies the child groups. collabDb and
        /// portalDb are prefixes pasted directly in front of each table name. readAllSubFolders is
        /// passed down unchanged, so it governs every level of the recursion.
        /// </summary>
        public static IAnalysisReport AnalyzeAquaLogic(AquaLogicItemType type, IEnumerable<string> ids, string collabDb, string portalDb, CustomOptions option, Func<string, IALRecordSet> GetRecordSet, Func<IEnumerable<int>, bool, long> GetKDFileSize, bool readAllSubFolders = false)
        {
            AnalysisReport output = new AnalysisReport();

            if (type == AquaLogicItemType.NONE)
                return output;

            // Example: ids {"12", " 7", "abc"} are joined with commas and sanitized to "12,7".
            string idList = ids == null ? "0" : SanitizeIdList(HelperMethods.Join(",", ids));

            // When no entry parses as a number, nothing is queried and the empty report is
            // returned. This also ends the recursion for child groups that hold no ids.
            if (String.IsNullOrEmpty(idList))
                return output;

            string qString = string.Empty;
            switch (type)
            {
                // it's a folder
                case AquaLogicItemType.KNOWLEDGE_DIRECTORY:
                    qString = string.Format("SELECT CARDID AS OBJECTID FROM {0}ptfoldercards WHERE folderid in ({1})", portalDb, idList);
                    // Card ids in the given folders. The count and both size lookups use this same
                    // list, so the with-version count equals the without-version count. Only the
                    // size differs, through the flag passed to GetKDFileSize.
                    var kdDocInfo = GetObjectId<int>(qString, GetRecordSet);

                    output.ItemCountWithoutVersion += HelperMethods.Count(kdDocInfo);
                    var kdDocInfoFileSize = GetKDFileSize(kdDocInfo, false);
                    output.SizeWithOutVersion += kdDocInfoFileSize;

                    output.ItemCountWithVersion += HelperMethods.Count(kdDocInfo);
                    var kdDocInfoFileSizeWithVersion = GetKDFileSize(kdDocInfo, true);
                    output.SizeWithVersion += kdDocInfoFileSizeWithVersion;

                    break;

                case AquaLogicItemType.TASK_LIST:
                    // Counts distinct task ids in the history table, so a task with several
                    // history rows is counted once.
                    qString = string.Format("SELECT count(DISTINCT(taskid)) as COUNT FROM {0}cstasklisthistory WHERE tasklistid IN ({1})", collabDb, idList);
                    output.DataItemCount = GetCount(GetRecordSet, qString);
                    break;

                case AquaLogicItemType.DISCUSSION:
                    qString = string.Format("SELECT COUNT(*) AS COUNT FROM {0}csforummessage WHERE forumid IN ({1}) AND tid=2", collabDb, idList);
                    output.DataItemCount = GetCount(GetRecordSet, qString);
                    break;

                case AquaLogicItemType.CALENDAR:
                    // ABS lets a project id match whether it is stored as a positive or a negative
                    // number.
                    qString = string.Format("SELECT COUNT(*) AS COUNT FROM {0}cscalendaritems where ABS(projectid) IN ({1}) and tid=2", collabDb, idList);
                    output.DataItemCount = GetCount(GetRecordSet, qString);
                    break;

                case AquaLogicItemType.ANNOUNCEMENT:
                    qString = string.Format("SELECT COUNT(*) AS COUNT FROM {0}CSANNOUNCEMENTS WHERE ABS(projectid) IN ({1}) AND TID = 2", collabDb, idList);
                    output.DataItemCount = GetCount(GetRecordSet, qString);
                    break;

                case AquaLogicItemType.PROJECT_FOLDER:
                    // Sums the current file sizes. The count callback stores the number of file
                    // rows as the item count without versions.
                    qString = string.Format("SELECT NUMBYTES FROM {0}csfiles WHERE parentid IN ({1}) AND TID = 2", collabDb, idList);

                    output.SizeWithOutVersion = GetSizeAndCount(GetRecordSet, qString, count => { output.ItemCountWithoutVersion = count; });

                    // The join yields one row per history entry of a file, or one row for a file
                    // that has none. In GetSizeAndCount, a row whose numbytes read throws is sized
                    // from numbytes2, the current file's size. A file with two history entries
                    // therefore adds two rows here.
                    qString = string.Format("SELECT t2.NUMBYTES AS NUMBYTES, t1.NUMBYTES AS NUMBYTES2 FROM {0}csfiles t1 FULL JOIN {0}csfilehistory t2 ON t1.objectid = t2.objectid WHERE t1.parentid IN ({1}) AND t1.TID = 2", collabDb, idList);

                    output.SizeWithVersion = GetSizeAndCount(GetRecordSet, qString, count => { output.ItemCountWithVersion = count; });
                    break;

                default:
                    break;
            }

            // Runs after the current level has been counted. The callback does work only when
            // readAllSubFolders is set: it adds the group's id count to FolderCount and merges the
            // child report using the report's + operator.
            GetSubFolders(type, idList, collabDb, portalDb, GetRecordSet, option, (itemType, subFolderIds) =>
                {
                    if (readAllSubFolders)
                    {
                        output.FolderCount += HelperMethods.Count(subFolderIds);

                        switch (itemType)
                        {
                            case AquaLogicItemType.PROJECT:
                                output += AnalyzeAquaLogic(AquaLogicItemType.PROJECT, subFolderIds, collabDb, portalDb, option, GetRecordSet, GetKDFileSize, readAllSubFolders);
                                break;
                            case AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT:
                                // Trace: HOME reports the archived root with id 5, and because
                                // type is HOME that call stays ARCHIEVED_PROJECTS_ROOT. Inside it,
                                // GetSubFolders reports that root's project ids under the same
                                // type, and because type is no longer HOME they are analyzed as
                                // PROJECT.
                                output += AnalyzeAquaLogic(type == AquaLogicItemType.HOME ? AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT : AquaLogicItemType.PROJECT, subFolderIds, collabDb, portalDb, option, GetRecordSet, GetKDFileSize, readAllSubFolders);
                                break;
                            default:
                                output += AnalyzeAquaLogic(itemType, subFolderIds, collabDb, portalDb, option, GetRecordSet, GetKDFileSize, readAllSubFolders);
                                break;
                        }
                    }
                });
            return output;
        }

        /// <summary>
        /// Reports the child groups of the given items by calling Body once per group, with the
        /// child item type and ids; it returns nothing itself. Types that fall to the default
        /// branch produce no calls, which stops the recursion in AnalyzeAquaLogic. These include
        /// the task list, discussion, calendar and announcement leaves.
        /// </summary>
        public static void GetSubFolders(AquaLogicItemType type, string id, string collabDb, string portalDb, Func<string, IALRecordSet> GetRecordSet, CustomOptions option, Action<AquaLogicItemType, IEnumerable<string>> Body)
        {
            id = SanitizeIdList(id);
            if (String.IsNullOrEmpty(id)) return;

            string qString = string.Empty;
            IEnumerable<string> folders = new List<string>();
            switch (type)
            {
                case AquaLogicItemType.HOME:
                    // Without options, no children are reported. Each enabled flag passes the same
                    // home id on under a different type. The archived root always uses the fixed
                    // id 5 instead of the incoming id.
                    if (option == null) return;
                    {
                        if (option.ExportKnowledgeDocuments) Body(AquaLogicItemType.KNOWLEDGE_DIRECTORY, new string[] { id });
                        if (option.ExportMyProjects) Body(AquaLogicItemType.MY_PROJECTS_ROOT, new string[] { id });
                        if (option.ExportProjects) Body(AquaLogicItemType.PROJECT_ROOT_FOLDER, new string[] { id });
                        if (option.ExportArchiveProjectsFolder) Body(AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT, new string[] { "5" });
                    }
                    break;

                case AquaLogicItemType.MY_PROJECTS_ROOT:
                    // Lists every user's object id; the incoming id is not used in this query.
                    qString = string.Format("SELECT OBJECTID FROM {0}PTUSERS", portalDb);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.MY_PROJECT_USER, folders);
                    break;

                case AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT:
                    qString = string.Format("SELECT OBJECTID FROM {0}csprojects WHERE projectfolderid IN ({1})", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT, folders);

                    // Unlike the project-root case, this keeps subfolders of type 5.
                    qString = string.Format("SELECT OBJECTID FROM {0}csprojectfolder WHERE parentid IN ({1}) AND type NOT IN (3, 4, 6)", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.TOP_FOLDER, folders);
                    break;

                case AquaLogicItemType.PROJECT_ROOT_FOLDER:
                case AquaLogicItemType.TOP_FOLDER:
                    qString = string.Format("SELECT OBJECTID FROM {0}csprojects WHERE projectfolderid IN ({1})", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.PROJECT, folders);

                    qString = string.Format("SELECT OBJECTID FROM {0}csprojectfolder WHERE parentid IN ({1}) AND type NOT IN (3, 4, 5, 6)", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.TOP_FOLDER, folders);
                    break;

                case AquaLogicItemType.KNOWLEDGE_DIRECTORY:
                    qString = string.Format("SELECT OBJECTID FROM {0}PTFOLDERS WHERE PARENTFOLDERID IN ({1})", portalDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.KNOWLEDGE_DIRECTORY, folders);
                    break;

                case AquaLogicItemType.PROJECT:
                    if (option == null) return;
                    {
                        if (option.ExportProjectDocuments) { qString = string.Format("SELECT OBJECTID FROM {0}CSFOLDERS WHERE ABS(projectid) IN ({1}) and parentid=0", collabDb, id); folders = GetObjectId(qString, GetRecordSet); Body(AquaLogicItemType.PROJECT_FOLDER, folders); }
                        // The task, discussion, calendar and announcement groups take the project
                        // ids themselves, because the queries for those types filter by project
                        // id.
                        if (option.ExportTaskLists) Body(AquaLogicItemType.TASKS_ROOT, id.Split(','));
                        if (option.ExportDiscussions) Body(AquaLogicItemType.DISCUSSION_ROOT, id.Split(','));
                        if (option.ExportCalendars) Body(AquaLogicItemType.CALENDAR, id.Split(','));
                        if (option.ExportAnnouncements) Body(AquaLogicItemType.ANNOUNCEMENT, id.Split(','));
                    }
                    break;

                case AquaLogicItemType.PROJECT_FOLDER:
                    // Child folders stay PROJECT_FOLDER, so AnalyzeAquaLogic sizes each nesting
                    // level and then descends again.
                    qString = string.Format("SELECT OBJECTID FROM {0}CSFOLDERS WHERE parentid IN ({1})", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.PROJECT_FOLDER, folders);
                    break;

                case AquaLogicItemType.TASKS_ROOT:
                    qString = string.Format("SELECT OBJECTID FROM {0}CSSCHEDULES WHERE ABS(projectid) IN ({1})", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.TASK_LIST, folders);
                    break;

                case AquaLogicItemType.DISCUSSION_ROOT:
                    qString = string.Format("SELECT OBJECTID FROM {0}CSFORUM WHERE ABS(projectid) IN ({1})", collabDb, id);
                    folders = GetObjectId(qString, GetRecordSet);
                    Body(AquaLogicItemType.DISCUSSION, folders);
                    break;

                case AquaLogicItemType.COMMUNITIES_ROOT:
                case AquaLogicItemType.COMMUNITY:
                case AquaLogicItemType.MY_PROJECT_USER:
                case AquaLogicItemType.MY_PROJECT:
                default:
                    break;
            }
        }

        /// <summary>
        /// Sums the COUNT column over every returned row; a query that returns no rows gives 0.
        /// </summary>
        public static int GetCount(Func<string, IALRecordSet> GetRecordSet, string query)
        {
            int count = 0;
            using (var rs = GetRecordSet(query))
            {
                rs.OpenRecordSet();
                while (rs.MoveNext())
                {
                    count += rs.GetInt("COUNT");
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the summed byte size and passes the row count to the Count callback. A null
        /// factory or a null record set returns 0 without calling Count. Each row first reads
        /// numbytes; if that read throws, numbytes2 is read instead, and an error there propagates.
        /// </summary>
        public static long GetSizeAndCount(Func<string, IALRecordSet> GetRecordSet, string query, Action<int> Count)
        {
            long total = 0;
            int count = 0;

            using (var rs = GetRecordSet?.Invoke(query))
            {
                if (rs == null) return total;
                rs.OpenRecordSet();

                while (rs.MoveNext())
                {
                    try
                    {
                        int size = rs.GetInt("numbytes");
                        total += size;
                    }
                    catch (Exception)
                    {
                        int size = rs.GetInt("numbytes2");
                        total += size;
                    }
                    count++;
                }
            }
            Count?.Invoke(count);
            return total;
        }

        /// <summary>
        /// Collects OBJECTID values as strings. Returns an empty list for an empty query, a null
        /// factory or a null record set. The record set is disposed when the return leaves the
        /// using block.
        /// </summary>
        public static IEnumerable<string> GetObjectId(string query, Func<string, IALRecordSet> GetRecordSet)
        {
            var ids = new List<string>();

            if (String.IsNullOrEmpty(query)) return ids;

            using (var rs = GetRecordSet?.Invoke(query))
            {
                if (rs == null) return ids;

                rs.OpenRecordSet();

                while (rs.MoveNext())
                {
                    ids.Add(rs.GetInt("OBJECTID").ToString());
                }
                return ids;
            }
        }

        /// <summary>
        /// Typed variant that converts each integer OBJECTID to T with Convert.ChangeType, so T
        /// must be a type that conversion supports, such as int. Unlike the string version, it does
        /// not check the query, the factory or the record set for null.
        /// </summary>
        public static IEnumerable<T> GetObjectId<T>(string query, Func<string, IALRecordSet> GetRecordSet)
        {
            var ids = new List<T>();

            using (var rs = GetRecordSet(query))
            {
                rs.OpenRecordSet();

                while (rs.MoveNext())
                {
                    ids.Add((T)Convert.ChangeType(rs.GetInt("OBJECTID"), typeof(T)));
                }
                return ids;
            }
        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as a long, trimmed and rewritten in
        /// normal form; for example, " 007,x,-3" becomes "7,-3". Null or empty input is returned as
        /// is.
        /// </summary>
        private static string SanitizeIdList(string idList)
        {
            if (String.IsNullOrEmpty(idList)) return idList;

            var valid = new List<string>();
            foreach (var part in idList.Split(','))
            {
                long value;
                if (long.TryParse(part.Trim(), out value))
                    valid.Add(value.ToString());
            }
            return String.Join(",", valid);
        }
    }
}
