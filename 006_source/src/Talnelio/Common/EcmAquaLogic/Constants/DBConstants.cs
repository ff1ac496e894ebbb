/*
 * Table names used by the portal and collaboration queries, kept as plain strings. The casing is
 * not uniform (some lower, some upper) and is kept as written; the inline SQL in DBQuery spells
 * these same names directly instead of using these constants.
 */
namespace Talnelio.Common.EcmAquaLogic.Constants
{
#pragma warning disable 1591
    public static class DBConstants
    {
        public const string CS_PROJECT_FOLDER = "csprojectfolder";
        public const string CS_PROJECTS = "csprojects";
        public const string CS_FILE_HISTORY = "csfilehistory";
        public const string CS_FILES = "csfiles";
        public const string CS_TASK_LIST_HISTORY = "cstasklisthistory";
        public const string CS_FORUM_MESSAGE = "csforummessage";
        public const string CS_CALENDAR_ITEMS = "cscalendaritems";
        /// <summary>
        /// From here the names are upper case, unlike the lower-case entries above; keep each
        /// spelling as it stands when reusing it.
        /// </summary>
        public const string CS_ANNOUNCEMENTS = "CSANNOUNCEMENTS";
        public const string CS_FOLDER = "CSFOLDERS";
        public const string CS_SCHEDULES = "CSSCHEDULES";
        public const string CS_FORUM = "CSFORUM";
        public const string CS_OBJECT_MAP = "csobjectmap";
        public const string CARDS = "PTCARDS";
        public const string FOLDER_CARDS = "ptfoldercards";
        public const string FOLDERS = "PTFOLDERS";
        public const string PT_USERS = "PTUSERS";
    }
#pragma warning restore 1591
}
