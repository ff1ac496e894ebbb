/*
 * Turns a textual portal item type name into an AquaLogicItemType value. FromString compares the
 * input against one fixed name per enum member, in sequence, and returns the first match. Because
 * every test is a full equality check rather than a prefix test, the order of the checks never
 * changes the result: "ProjectFolder" can only match PROJECT_FOLDER, never PROJECT. No state is
 * kept, so the method can be called from anywhere without setup.
 */
namespace Talnelio.Common.EcmAquaLogic.Constants
{
#pragma warning disable 1591
    public static class AquaLogicItemTypeHelpers
    {
        #region Statics

        #region Public Methods

        public static AquaLogicItemType FromString(string type)
        {
            // Comparison is ordinal and ignores case, so "home", "HOME" and "Home" all give HOME;
            // culture settings play no part.
            if (string.Equals(type, "Home", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.HOME;
            if (string.Equals(type, "ProjectsRootFolder", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.PROJECT_ROOT_FOLDER;
            if (string.Equals(type, "TopFolder", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.TOP_FOLDER;
            if (string.Equals(type, "Project", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.PROJECT;
            if (string.Equals(type, "ArchievedProjectsRoot", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.ARCHIEVED_PROJECTS_ROOT;
            if (string.Equals(type, "KnowledgeDirectory", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.KNOWLEDGE_DIRECTORY;
            if (string.Equals(type, "CommunitiesRoot", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.COMMUNITIES_ROOT;
            if (string.Equals(type, "Community", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.COMMUNITY;
            if (string.Equals(type, "MyProjectsRoot", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.MY_PROJECTS_ROOT;
            // The accepted name here is "MyProjectsUser" (plural Projects), which differs from the
            // enum member name MY_PROJECT_USER; input spelled "MyProjectUser" falls through to
            // NONE.
            if (string.Equals(type, "MyProjectsUser", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.MY_PROJECT_USER;
            if (string.Equals(type, "ProjectFolder", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.PROJECT_FOLDER;
            if (string.Equals(type, "MyProject", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.MY_PROJECT;
            if (string.Equals(type, "TasksRoot", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.TASKS_ROOT;
            // Likewise the accepted name is "DiscussionsRoot" with a plural, mapped to the
            // singular DISCUSSION_ROOT member.
            if (string.Equals(type, "DiscussionsRoot", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.DISCUSSION_ROOT;
            if (string.Equals(type, "CommunityPage", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.COMMUNITY_PAGE;
            if (string.Equals(type, "MyPage", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.MY_PAGE;
            if (string.Equals(type, "TaskList", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.TASK_LIST;
            if (string.Equals(type, "Discussion", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.DISCUSSION;
            if (string.Equals(type, "Calendar", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.CALENDAR;
            if (string.Equals(type, "Announcement", System.StringComparison.OrdinalIgnoreCase))
                return AquaLogicItemType.ANNOUNCEMENT;
            // Reached for null, empty or unknown input: string.Equals with a null argument returns
            // false instead of throwing, so null also ends up as NONE.
            return AquaLogicItemType.NONE;
        }

        #endregion

        #endregion
    }
#pragma warning restore 1591
}
