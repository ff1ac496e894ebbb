/*
 * SQL text templates for string.Format, used to count items and to list object ids beneath portal
 * containers. In every template {0} is text placed immediately before each table name, and {1} is
 * substituted into an IN (...) list, so callers pass a comma-separated id list such as the
 * "12,15,40" that HelperMethods.Join(",", 12, 15, 40) produces. The Get...Count queries return a
 * single COUNT column; the id queries return an OBJECTID column, so one reader loop can consume
 * any of them.
 */
namespace Talnelio.Common.EcmAquaLogic.Constants
{
#pragma warning disable 1591
    public static class DBQuery
    {

        #region public constants

        /// <summary>
        /// {1} must hold at least one id: an empty string would leave "IN ()", which is not valid
        /// SQL.
        /// </summary>
        public const string GetKDSubFolderCountQuery = "SELECT COUNT(*) AS COUNT FROM {0}PTFOLDERS WHERE PARENTFOLDERID " +
                                                       "IN ({1})";

        public const string GetAllUserCountQuery = "SELECT COUNT(*) AS COUNT FROM {0}PTUSERS";

        /// <summary>
        /// UNION ALL yields two rows, the folder count first and the project count second, so a
        /// caller has to add both rows to get the total number of children.
        /// </summary>
        public const string GetProjectsSubFolderQuery = "SELECT COUNT(*) AS count FROM {0}csprojectfolder WHERE parentid " +
                                                        "IN ({1}) AND type NOT IN (3, 4, 5, 6) UNION ALL SELECT COUNT(*) as" +
                                                        " count FROM {0}csprojects WHERE projectfolderid IN ({1})";

        public const string GetDataItemCountQuery = "SELECT COUNT(*) AS COUNT FROM {0}ptfoldercards t1 JOIN " +
                                                    "{0}PTCARDS t2 ON t1.cardid = t2.objectid WHERE " +
                                                    "t1.folderid IN ({1})";

        /// <summary>
        /// DISTINCT counts each task once even when the history table holds several rows for it.
        /// </summary>
        public const string GetTaskListCountQuery = "SELECT count(DISTINCT(taskid)) as COUNT FROM " +
                                                    "{0}cstasklisthistory WHERE tasklistid IN ({1})";

        public const string GetDiscussionCountQuery = "SELECT COUNT(*) AS COUNT FROM {0}csforummessage WHERE " +
                                                     "forumid IN ({1}) AND tid=2";

        /// <summary>
        /// ABS(projectid) lets a positive id in {1} match rows whose projectid is stored with
        /// either sign.
        /// </summary>
        public const string GetCalendarItemCountQuery = "SELECT COUNT(*) AS COUNT FROM {0}cscalendaritems where " +
                                                        "ABS(projectid) IN ({1}) and tid=2";

        public const string GetAnnouncementCountQuery = "SELECT COUNT(*) AS COUNT FROM {0}CSANNOUNCEMENTS WHERE " +
                                                        "ABS(projectid) IN ({1}) AND TID = 2";

        public const string GetDocumentSizeWithoutVersionQuery = "SELECT NUMBYTES FROM {0}csfiles WHERE parentid " +
                                                                  "IN ({1}) AND TID = 2";

        /// <summary>
        /// Returns two size columns per row, NUMBYTES from the history table and NUMBYTES2 from the
        /// current file; history values are null for files with no history rows, and the WHERE
        /// filter on t1 drops any history row that has no current file.
        /// </summary>
        public const string GetDocumentSizeWithVersionQuery = "SELECT t2.NUMBYTES AS NUMBYTES, " +
                                                              "t1.NUMBYTES AS NUMBYTES2 FROM {0}csfiles t1 FULL JOIN " +
                                                              "{0}csfilehistory t2 ON t1.objectid = t2.objectid " +
                                                              "WHERE t1.parentid IN ({1}) AND t1.TID = 2";

        public const string GetSubProjectFolderIdQuery = "SELECT OBJECTID FROM {0}CSFOLDERS WHERE parentid IN ({1})";

        public const string GetInnerProjectFolderQuery = "SELECT OBJECTID FROM {0}CSFOLDERS WHERE ABS(projectid) IN ({1}) and parentid=0";

        public const string GetProjectsQuery = "SELECT OBJECTID FROM {0}csprojects WHERE projectfolderid IN ({1})";

        public const string GetArchivedProjectsQuery = "SELECT OBJECTID FROM {0}csprojects WHERE abs(projectid) IN ({1})";

        public const string GetProjectFoldersQuery = "SELECT OBJECTID FROM {0}csprojectfolder WHERE parentid IN ({1}) AND type NOT IN (3, 4, 5, 6)";

        /// <summary>
        /// Same as GetProjectFoldersQuery except that type 5 is not excluded, so the archived
        /// variant returns a superset of those rows.
        /// </summary>
        public const string GetArchivedProjectFoldersQuery = "SELECT OBJECTID FROM {0}csprojectfolder WHERE parentid IN ({1}) AND type NOT IN (3, 4, 6)";

        public const string GetUsersQuery = "SELECT OBJECTID FROM {0}PTUSERS";

        public const string GetSchedulesQuery = "SELECT OBJECTID FROM {0}CSSCHEDULES WHERE ABS(projectid) IN ({1})";

        public const string GetDiscussionQuery = "SELECT OBJECTID FROM {0}CSFORUM WHERE ABS(projectid) IN ({1})";

        public const string GetKDSubFolderQuery = "SELECT OBJECTID FROM {0}PTFOLDERS WHERE PARENTFOLDERID IN ({1})";

        /// <summary>
        /// CARDID is aliased to OBJECTID so the result reads the same way as the other id queries.
        /// </summary>
        public const string GetKDDocumentsQuery = "SELECT CARDID AS OBJECTID FROM {0}ptfoldercards WHERE folderid in ({1})";

        /// <summary>
        /// Here {1} sits inside quotes as one uuid value, for example one returned by
        /// HelperMethods.GetUUID, not a list of ids.
        /// </summary>
        public const string GetKDDocumentSizeWithoutVersion = "SELECT b.numbytes FROM {0}csobjectmap a JOIN {0}csfiles b ON A.objectid = b.objectid WHERE uuid = '{1}'";

        public const string GetKDDocumentSizeWithVersion = "SELECT c.numbytes, b.numbytes AS numbytes2 FROM {0}csobjectmap a JOIN {0}csfiles b ON A.objectid = b.objectid FULL JOIN {0}csfilehistory c ON b.objectid=c.objectid WHERE uuid= '{1}'";

        #endregion
    }
#pragma warning restore 1591
}
