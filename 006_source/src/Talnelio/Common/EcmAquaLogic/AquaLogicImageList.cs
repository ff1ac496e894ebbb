/*
 * Builds a shared image list of tree icons and maps tree items to positions in it.
 * InitializeImageList loads eleven bitmaps from embedded resources in a fixed order. Both
 * GetImageListIconIndex overloads return indexes that depend on that order, so InitializeImageList
 * must run before either of them is called.
 */
using System.Drawing;
using System.Windows.Forms;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
    internal static class AquaLogicImageList
    {
        /// <summary>
        /// Images in list
        /// </summary>
        internal static ImageList ImageList;

        public static void InitializeImageList()
        {
            ImageList = new ImageList { ColorDepth = ColorDepth.Depth16Bit };

            // Images.Add treats Fuchsia pixels as transparent. Positions: 0 home, 1 folder, 2
            // community, 3 my page, 4 user, 5 project, 6 task list, 7 discussion, 8 calendar, 9
            // announcement, 10 archive. Adding, removing or reordering these calls shifts every
            // index returned below.
            var home = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Home");
            ImageList.Images.Add(home, Color.Fuchsia);
            var folder = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Folder");
            ImageList.Images.Add(folder, Color.Fuchsia);
            var community = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Community");
            ImageList.Images.Add(community, Color.Fuchsia);
            var mypage = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "MyPage");
            ImageList.Images.Add(mypage, Color.Fuchsia);
            var user = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "User");
            ImageList.Images.Add(user, Color.Fuchsia);
            var project = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "CommunityProject");
            ImageList.Images.Add(project, Color.Fuchsia);

            var taskList = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "TaskList");
            ImageList.Images.Add(taskList, Color.Fuchsia);
            var discussion = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Discussion");
            ImageList.Images.Add(discussion, Color.Fuchsia);
            var calendar = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Calendar");
            ImageList.Images.Add(calendar, Color.Fuchsia);
            var announcement = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Announcement");
            ImageList.Images.Add(announcement, Color.Fuchsia);
            var archived = EmbeddedResourcesManager.GetBitmap(typeof(AquaLogicBase), "Archive");
            ImageList.Images.Add(archived, Color.Fuchsia);
        }

        /// <summary>
        /// Returns the number unchanged when it is a valid position, otherwise falls back to the
        /// home icon at 0. With eleven images, 10 returns 10, while 11 or -1 returns 0.
        /// </summary>
        public static int GetImageListIconIndex(int itemType)
        {
            if (itemType >= 0 && itemType < ImageList.Images.Count)
            {
                return itemType;
            }
            return 0;
        }

        /// <summary>
        /// AquaLogic image list
        /// </summary>
        /// <param name="item">Item for showing in tree</param>
        public static int GetImageListIconIndex(Item item)
        {
            // Null items, empty type names and unknown type names all get the home icon at 0.
            if (item == null)
                return 0;

            string type = item.GetPropertyValue(AquaLogicProperties.TypeProperty).ToString();
            if (string.IsNullOrEmpty(type))
                return 0;

            switch (type)
            {
                case "Home":
                    return 0;
                case "KnowledgeDirectory":
                case "ProjectFolder":
                    return 1;
                case "CommunitiesRoot":
                case "Community":
                    return 2;
                case "CommunityPage":
                case "MyProjectsRoot":
                case "MyPage":
                    return 3;
                case "MyProjectsUser":
                    return 4;
                case "ProjectsRootFolder":
                case "ArchievedProjectsRoot":
                    // Root folders get the archive icon (10) when their archived flag is set, and
                    // the project icon (5) otherwise. The property must hold a bool for this cast
                    // to succeed.
                    if ((bool)item.GetPropertyValue(AquaLogicProperties.IsArchivedProperty))
                        return 10;
                    return 5;
                case "MyProject":
                case "Project":
                    return 5;
                case "TasksRoot":
                case "TaskList":
                    return 6;
                case "DiscussionsRoot":
                case "Discussion":
                    return 7;
                case "Calendar":
                    return 8;
                case "Announcement":
                    return 9;

                default:
                    return 0;
            }
        }
    }
}
