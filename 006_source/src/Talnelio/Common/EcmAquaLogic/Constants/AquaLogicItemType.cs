/*
 * Numbered kinds of portal items, with NONE as zero for anything unrecognised;
 * AquaLogicItemTypeHelpers.FromString maps type names onto these values and returns NONE when no
 * name matches.
 */
namespace Talnelio.Common.EcmAquaLogic.Constants
{
#pragma warning disable 1591
    public enum AquaLogicItemType
    {
        NONE = 0, HOME = 1, PROJECT_ROOT_FOLDER = 2, TOP_FOLDER = 3, PROJECT = 4, ARCHIEVED_PROJECTS_ROOT = 5,
        KNOWLEDGE_DIRECTORY = 6, COMMUNITIES_ROOT = 7, COMMUNITY = 8, MY_PROJECTS_ROOT = 9, MY_PROJECT_USER = 10,
        PROJECT_FOLDER = 11, MY_PROJECT = 12, TASKS_ROOT = 13, DISCUSSION_ROOT = 14, COMMUNITY_PAGE = 15,
        MY_PAGE = 16, TASK_LIST = 17, DISCUSSION = 18, CALENDAR = 19, ANNOUNCEMENT = 20
    }
#pragma warning restore 1591
}
