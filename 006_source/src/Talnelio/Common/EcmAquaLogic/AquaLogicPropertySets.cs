/*
 * Builds the fixed catalogue of property sets that describe each kind of portal item the exporter
 * handles, and makes them reachable both through named static fields and through a dictionary
 * keyed by set Id. InitializeAquaLogicPropertySets must run before any of these are read; until
 * then every field is null and PropertySets is empty. Each call empties the dictionary and builds
 * fourteen new PropertySet objects from the shared definitions in AquaLogicProperties. It gives
 * every one Title as its display-name property and registers all of them at the very end.
 */
using System.Collections.Generic;
using Talnelio.Common.EcmExporter;
namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Static, so the sets are process-wide; a second run of the initializer points every field at
    /// new objects, and any reference kept from an earlier run still holds the old set.
    /// </summary>
    internal static class AquaLogicPropertySets
    {
        /// <summary>
        /// Each of the fourteen set fields below stays null until InitializeAquaLogicPropertySets
        /// assigns it, and every one of them is also registered in PropertySets under its Id.
        /// </summary>
        internal static PropertySet AnnouncementPropertySet;
        internal static PropertySet CalendarEventPropertySet;
        internal static PropertySet DiscussionMessagePropertySet;
        internal static PropertySet DiscussionPropertySet;
        /// <summary>
        /// This field is built with the set name "KnowledgeDirectory", not a name matching the
        /// field, so code that looks it up in PropertySets must use that set's Id rather than the
        /// field name.
        /// </summary>
        internal static PropertySet KDDocumentFolderPropertySet;
        internal static PropertySet ProjectDocumentFolderPropertySet;
        internal static PropertySet KnowledgeDocumentPropertySet;
        internal static PropertySet ProjectDocumentPropertySet;
        internal static PropertySet LinkPropertySet;
        internal static PropertySet ProjectPropertySet;
        internal static PropertySet RootPropertySet;
        internal static PropertySet TaskListPropertySet;
        internal static PropertySet TaskPropertySet;
        internal static PropertySet FolderAttachmentPropertySet;

        /// <summary>
        /// The portal's property value types (ptproperties.valuetype, read by AquaLogicBase.GetPropertyType); a pick list reads as EDT_Boolean with its choices, Url marks an href property
        /// </summary>
        internal enum PropertyType { XPDate = 5, Integer = 8, Float = 9, Enum = 10, Url = -1 }

        /// <summary>
        /// Keyed by each set's Id with the default case-sensitive string comparison. The reference
        /// is readonly but the contents are cleared and refilled on each initialization, so a
        /// lookup made before the first call finds nothing.
        /// </summary>
        internal static readonly Dictionary<string, PropertySet> PropertySets = new Dictionary<string, PropertySet>();
        /// <summary>
        /// Rebuilds all fourteen sets from scratch: each is created with a name, a description and
        /// a flag, filled through AddProperty, and given Title as DisplayNameProperty. The sets are
        /// registered in PropertySets only after every one is built, so if a constructor or
        /// AddProperty throws, the dictionary stays empty while the fields built so far already
        /// point at new objects.
        /// </summary>
        internal static void InitializeAquaLogicPropertySets()
        {
            // Clearing first lets the method be called again; without it, the Add calls at the end
            // would meet the keys from the previous run and Dictionary.Add would throw
            // ArgumentException.
            PropertySets.Clear();
            // The third constructor argument is true for Root, both document-folder sets, Project,
            // TaskList and Discussion, and false for every other set. Root carries only five
            // members: Id, Type, TargetUrl, Title and IsArchived.
            RootPropertySet = new PropertySet("Root", "Properties of root or top Level folder", true);
            RootPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            RootPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            RootPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            RootPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            RootPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            // Every set in this method names Title as its display-name property and also adds
            // Title as a member; Id and Type are always its first two members.
            RootPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Project document folders differ from the knowledge-directory folders below by also
            // carrying CreatedBy and IsArchived.
            ProjectDocumentFolderPropertySet = new PropertySet("ProjectDocumentFolder", "Properties of Project Document Folder", true);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.CreatedByProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.LastModifiedByProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.IsLocalizedProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.LanguageProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            ProjectDocumentFolderPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            ProjectDocumentFolderPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;


            // Knowledge-directory folders carry neither CreatedBy nor IsArchived, unlike
            // ProjectDocumentFolder; otherwise the two folder sets hold the same members.
            KDDocumentFolderPropertySet = new PropertySet("KnowledgeDirectory",
                                                   "Properties of Knowledge Directory Document Folder", true);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.LastModifiedByProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.IsLocalizedProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.LanguageProperty);
            KDDocumentFolderPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            KDDocumentFolderPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Project documents are the only set with CheckedInBy, CheckedOutBy, PublishedDate and
            // IsCurrentVersion. Unlike the other sets built with false, they get no
            // ParentFolderName.
            ProjectDocumentPropertySet = new PropertySet("ProjectDocument", "Properties of Project Document", false);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.AuthorProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.ContentLanguageProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.LastModifiedByProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.CreatedByProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.IsLocalizedProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.LanguageProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.LastAccessProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.DocumentTypeIdProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.DocumentSizeProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.CheckedInByProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.CheckedOutByProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.PublishedDateProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.ApprovedProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            ProjectDocumentPropertySet.AddProperty(AquaLogicProperties.IsCurrentVersionProperty);

            ProjectDocumentPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Knowledge documents add usage and classification members such as Popularity,
            // NumberOfTimesAccessed, MoreDocumentsLikeThis, ContentTag, UUID and ClassId; the last
            // three appear in no other set. Unlike project documents, they have no IsArchived,
            // Author or Attachments.
            KnowledgeDocumentPropertySet = new PropertySet("KnowledgeDocument",
                                                   "Properties of Knowledge Directory Document", false);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.LastModifiedByProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.IsLocalizedProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.LanguageProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.PopularityProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.LastAccessProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.NumberOfTimesAccessedProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.MoreDocumentsLikeThisProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.DocumentTypeIdProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.ContentLanguageProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.ContentTagProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.UUIDProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.ClassIdProperty);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.ApprovedProperty);
            // ParentFolderName is added to KnowledgeDocument, Link, Task, DiscussionMessage,
            // FolderAttachment, Announcement and CalendarEvent, and to none of the sets built with
            // true.
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            KnowledgeDocumentPropertySet.AddProperty(AquaLogicProperties.DocumentSizeProperty);
            KnowledgeDocumentPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Links share most of the knowledge-document members and add Author, Attachments and
            // IsArchived. Like Root and FolderAttachment, they place TargetUrl before Title.
            LinkPropertySet = new PropertySet("Link", "Properties of Link", false);
            LinkPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.LastModifiedByProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.IsLocalizedProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.LanguageProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.PopularityProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.LastAccessProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.NumberOfTimesAccessedProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.MoreDocumentsLikeThisProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.DocumentTypeIdProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.ContentLanguageProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.AuthorProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.ApprovedProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            LinkPropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            LinkPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Project and Task are the only sets with Risk. Project adds ProjectStatus and
            // ProjectLeaders, and shares StartDate with Task and CalendarEvent.
            ProjectPropertySet = new PropertySet("Project", "Properties of Project", true);
            ProjectPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.StartDateProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.ProjectStatusProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.RiskProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.ProjectLeadersProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.LanguageProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            ProjectPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            ProjectPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // TaskList is a short container set: beyond Id, Type and Title it carries only the
            // created and modified dates, Description, OwnerId, Attachments and IsArchived.
            TaskListPropertySet = new PropertySet("TaskList", "Properties of TaskList", true);
            TaskListPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            TaskListPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            TaskListPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Task is the only set with Progress, TaskList, DueDate, Notes and AssignedTo.
            TaskPropertySet = new PropertySet("Task", "Properties of Task", false);
            TaskPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.StartDateProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.ProgressProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.TaskListProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.DueDateProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.RiskProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.NotesProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.AssignedToProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            TaskPropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            TaskPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Discussion and DiscussionMessage both carry Moderator and DiscussionStatus.
            // Resolution appears only on the discussion itself, while Body appears on the message
            // and on Announcement but not here.
            DiscussionPropertySet = new PropertySet("Discussion", "Properties of Discussion", true);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.ModeratorProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.ResolutionProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.DiscussionStatusProperty);
            DiscussionPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            DiscussionPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            DiscussionMessagePropertySet = new PropertySet("DiscussionMessage",
                                                    "Properties of Discussion Message", false);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.IdProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.BodyProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.ApprovedProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.ModeratorProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.DiscussionStatusProperty);
            DiscussionMessagePropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            DiscussionMessagePropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // FolderAttachment is the smallest item set, with six members: Id, Type, TargetUrl,
            // Title, Attachments and ParentFolderName. It has no dates, owner or description.
            FolderAttachmentPropertySet = new PropertySet("FolderAttachment", "Attachments of folder", false);
            FolderAttachmentPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            FolderAttachmentPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            FolderAttachmentPropertySet.AddProperty(AquaLogicProperties.TargetUrlProperty);
            FolderAttachmentPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            FolderAttachmentPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            FolderAttachmentPropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            FolderAttachmentPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Apart from Root and FolderAttachment, Announcement is the only set without OwnerId
            // and Description. It records its author through PostedBy and carries StatusType and
            // Body instead.
            AnnouncementPropertySet = new PropertySet("Announcement", "Properties of Announcement", false);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.BodyProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.StatusTypeProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.PostedByProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.CreatedDateProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.LastModifiedDateProperty);
            AnnouncementPropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            AnnouncementPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // CalendarEvent is the only set with EndDate, Recurrence, IsRecurring and Location,
            // and it has neither CreatedDate nor LastModifiedDate.
            CalendarEventPropertySet = new PropertySet("CalendarEvent", "Properties of Event", false);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.IdProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.TypeProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.TitleProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.DescriptionProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.StartDateProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.EndDateProperty);

            CalendarEventPropertySet.AddProperty(AquaLogicProperties.RecurrenceProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.IsRecurringProperty);

            CalendarEventPropertySet.AddProperty(AquaLogicProperties.LocationProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.AttachmentsProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.OwnerIdProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.IsArchivedProperty);
            CalendarEventPropertySet.AddProperty(AquaLogicProperties.ParentFolderName);
            CalendarEventPropertySet.DisplayNameProperty = AquaLogicProperties.TitleProperty;

            // Registration happens last, keyed by each set's Id. Two sets sharing an Id would make
            // Dictionary.Add throw ArgumentException partway through, leaving only the earlier
            // sets registered. A new set needs its own field, its own construction above and its
            // own Add here, or it cannot be reached through PropertySets.
            PropertySets.Add(RootPropertySet.Id, RootPropertySet);
            PropertySets.Add(KDDocumentFolderPropertySet.Id, KDDocumentFolderPropertySet);
            PropertySets.Add(ProjectDocumentFolderPropertySet.Id, ProjectDocumentFolderPropertySet);
            PropertySets.Add(ProjectDocumentPropertySet.Id, ProjectDocumentPropertySet);
            PropertySets.Add(KnowledgeDocumentPropertySet.Id, KnowledgeDocumentPropertySet);
            PropertySets.Add(LinkPropertySet.Id, LinkPropertySet);
            PropertySets.Add(ProjectPropertySet.Id, ProjectPropertySet);
            PropertySets.Add(TaskListPropertySet.Id, TaskListPropertySet);
            PropertySets.Add(TaskPropertySet.Id, TaskPropertySet);
            PropertySets.Add(DiscussionPropertySet.Id, DiscussionPropertySet);
            PropertySets.Add(DiscussionMessagePropertySet.Id, DiscussionMessagePropertySet);
            PropertySets.Add(FolderAttachmentPropertySet.Id, FolderAttachmentPropertySet);
            PropertySets.Add(AnnouncementPropertySet.Id, AnnouncementPropertySet);
            PropertySets.Add(CalendarEventPropertySet.Id, CalendarEventPropertySet);
        }
    }
}
